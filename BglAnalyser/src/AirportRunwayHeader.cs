/*
 * Parses a runway record from the reader's current position. It first checks the id 0x0004, then
 * reads the fixed fields in order and skips 8 more bytes. The properties hand the raw coordinates
 * to BglConverter to get degrees, and turn the length and width into whole feet. extractRunways
 * builds one BglRunwayData for each runway end, primary first and then secondary, and adds both to
 * the DirRunwayData under their own idents. The reader must sit at the record start, and it is
 * left just past the skipped bytes.
 */
using System;
using System.IO;

namespace BglAnalyser
{
    class AirportRunwayHeader
    {
        private UInt16 _id;
        private UInt32 _size;
        private BglRunwayData.Surface _surface;
        private Byte _primaryRunwayNumber;
        private BglRunwayData.Designator _primaryRunwayDesignator;
        private Byte _secondaryRunwayNumber;
        private BglRunwayData.Designator _secondaryRunwayDesignator;
        private UInt32 _primaryIcaoCoded;
        private UInt32 _secondaryIcaoCoded;
        private Int32 _longitude;
        private Int32 _latitude;
        private Int32 _elevation;
        private float _length;
        private float _width;
        private float _heading;

        public AirportRunwayHeader(BinaryReader reader)
        {
            decompile(reader);
        }

        protected void decompile(BinaryReader reader)
        {
            _id = reader.ReadUInt16();
            // Any other id throws FileLoadException; the two id bytes have already been consumed
            // at that point.
            if (_id != 0x0004)
                throw new FileLoadException(BglFile.getExceptionStrExpectedFound(this, "Id", "0x" + (0x0004).ToString("X02"), "0x" + _id.ToString("X02")));

            _size = reader.ReadUInt32();
            _surface = (BglRunwayData.Surface)reader.ReadUInt16();
            _primaryRunwayNumber = reader.ReadByte();
            _primaryRunwayDesignator = (BglRunwayData.Designator)reader.ReadByte();
            _secondaryRunwayNumber = reader.ReadByte();
            _secondaryRunwayDesignator = (BglRunwayData.Designator)reader.ReadByte();
            _primaryIcaoCoded = reader.ReadUInt32();
            _secondaryIcaoCoded = reader.ReadUInt32();
            _longitude = reader.ReadInt32();
            _latitude = reader.ReadInt32();
            _elevation = reader.ReadInt32();
            _length = reader.ReadSingle();
            _width = reader.ReadSingle();
            _heading = reader.ReadSingle();

            // Moves past 8 bytes after the heading; without this, whatever is read next would
            // start 8 bytes too early.
            reader.BaseStream.Seek(8, SeekOrigin.Current);
        }

        /// <summary>
        /// Each end gets its ident from its own number and designator, so a header with 9/Left and
        /// 27/Right adds "9L" and then "27R".
        /// </summary>
        public void extractRunways(DirRunwayData runwayList)
        {
            BglRunwayData dataPrim = new BglRunwayData(this, true);
            runwayList.Add(dataPrim.ident, dataPrim);

            BglRunwayData dataSec = new BglRunwayData(this, false);
            runwayList.Add(dataSec.ident, dataSec);
        }

        //
        // Property
        //

        public BglRunwayData.Surface surface
        {
            get { return (_surface); }
        }

        public Byte primaryRunwayNumber
        {
            get { return (_primaryRunwayNumber); }
        }
        public BglRunwayData.Designator primaryRunwayDesignator
        {
            get { return (_primaryRunwayDesignator); }
        }
        public UInt32 primaryIcaoCoded
        {
            get { return (_primaryIcaoCoded); }
        }

        public Byte secondaryRunwayNumber
        {
            get { return (_secondaryRunwayNumber); }
        }
        public BglRunwayData.Designator secondaryRunwayDesignator
        {
            get { return (_secondaryRunwayDesignator); }
        }
        public UInt32 secondaryIcaoCoded
        {
            get { return (_secondaryIcaoCoded); }
        }

        public double longitude
        {
            get { return (BglConverter.longitude(_longitude)); }
        }
        public double latitude
        {
            get { return (BglConverter.latitude(_latitude)); }
        }
        public float heading
        {
            get { return (_heading); }
        }
        /// <summary>
        /// metersToFeet truncates, so a length of 1000 m gives 3280.84 and is returned as 3280
        /// feet.
        /// </summary>
        public int lengthInFeet
        {
            get { return (BglConverter.metersToFeet(_length)); }
        }
        public int widthInFeet
        {
            get { return (BglConverter.metersToFeet(_width)); }
        }
    }
}
