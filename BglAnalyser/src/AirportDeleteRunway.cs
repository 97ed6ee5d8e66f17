/*
 * Reads a four-byte runway-delete entry: a surface byte, the primary and secondary runway numbers,
 * and one byte that packs both designators. The ident properties combine each number with its
 * designator through BglRunwayData.genIdent. For example, numbers 9 and 27 with designator byte
 * 0x21 give "9L" and "27R", because the low nibble is 1 (Left) and the high nibble is 2 (Right).
 */
using System;
using System.IO;

namespace BglAnalyser
{
    class AirportDeleteRunway
    {
        private BglRunwayData.Surface _surface;
        private Byte _primaryRunwayNumber;
        private Byte _secondaryRunwayNumber;
        /// <summary>
        /// The low nibble holds the primary designator and the high nibble holds the secondary one.
        /// </summary>
        private Byte _designators; // 4 bits per entry

        public AirportDeleteRunway(BinaryReader reader)
        {
            decompile(reader);
        }

        protected void decompile(BinaryReader reader)
        {
            // Surface is a single byte here, while AirportRunwayHeader reads it as a UInt16; both
            // are cast to the same ushort enum.
            _surface = (BglRunwayData.Surface)reader.ReadByte();
            _primaryRunwayNumber = reader.ReadByte();
            _secondaryRunwayNumber = reader.ReadByte();
            _designators = reader.ReadByte();
        }

        public string primaryIdent
        {
            get
            {
                return BglRunwayData.genIdent(this.primaryRunwayNumber, this.primaryRunwayDesignator);
            }
        }
        public string secondaryIdent
        {
            get
            {
                return BglRunwayData.genIdent(this.secondaryRunwayNumber, this.secondaryRunwayDesignator);
            }
        }


        public Byte primaryRunwayNumber
        {
            get { return (_primaryRunwayNumber); }
        }
        public Byte secondaryRunwayNumber
        {
            get { return (_secondaryRunwayNumber); }
        }
        public BglRunwayData.Designator primaryRunwayDesignator
        {
            get { return ((BglRunwayData.Designator)(_designators & 0x0f)); }
        }
        public BglRunwayData.Designator secondaryRunwayDesignator
        {
            // The field is an unsigned byte, so shifting right by 4 leaves only the high nibble
            // and needs no mask.
            get { return ((BglRunwayData.Designator)(_designators >> 4)); }
        }
    }
}
