/*
 * Reads one fixed 20-byte ICAO entry: indexes into the region, country, state, city and airport
 * lists, then a packed ICAO code, then 8 skipped bytes. The skip leaves the reader at the start of
 * the next entry.
 */
using System;
using System.IO;

namespace BglAnalyser
{
    class NamelistRecordICAO
    {
        private Byte _indexRegion;
        private Byte _indexCountry;
        private UInt16 _indexState;
        private UInt16 _indexCity;
        private UInt16 _indexAirport;
        private UInt32 _ICAOCoded;

        public NamelistRecordICAO(BinaryReader reader)
        {
            decompile(reader);
        }

        protected void decompile(BinaryReader reader)
        {
            _indexRegion = reader.ReadByte();
            _indexCountry = reader.ReadByte();
            _indexState = reader.ReadUInt16();
            _indexCity = reader.ReadUInt16();
            _indexAirport = reader.ReadUInt16();
            _ICAOCoded = reader.ReadUInt32();

            // The state index occupies the upper 12 bits, so a raw 0x0035 becomes 3.
            _indexState >>= 4;

            reader.BaseStream.Seek(8, SeekOrigin.Current);
        }

        /// <summary>
        /// Byte indexes are widened to UInt16 so that all five index properties have the same type.
        /// </summary>
        public UInt16 indexRegion
        {
            get { return (_indexRegion); }
        }
        public UInt16 indexCountry
        {
            get { return (_indexCountry); }
        }
        public UInt16 indexState
        {
            get { return (_indexState); }
        }
        public UInt16 indexCity
        {
            get { return (_indexCity); }
        }
        public UInt16 indexAirport
        {
            get { return (_indexAirport); }
        }

        public string icao
        {
            // A shift of 5 drops the low 5 bits before the base-38 decoding in BglConverter.icao.
            get { return(BglConverter.icao(_ICAOCoded, 5)); }
        }
    }
}
