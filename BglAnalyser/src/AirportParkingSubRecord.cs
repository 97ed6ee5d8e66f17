/*
 * Reads one parking-spot record from a binary stream at construction. The record is a packed
 * 32-bit flags word, then radius, heading and packed longitude and latitude. The reader is left
 * just past the record's airline-code strings. Getters return the raw number, type, name and
 * heading, and convert radius and coordinates through BglConverter.
 */
using System;
using System.IO;

namespace BglAnalyser
{
    class AirportParkingSubRecord
    {
        private UInt32 _flags;
        private BglParkingData.ParkName _parkName;
        private BglParkingData.Pushback _pushback;
        private BglParkingData.ParkType _parkType;
        private UInt16 _parkingNumber;
        private UInt16 _nrAirlineCodes;
        private float _radius;
        private float _heading;
        private Int32 _longitude;
        private Int32 _latitude;

        public AirportParkingSubRecord(BinaryReader reader)

        {
            decompile(reader);
        }

        protected void decompile(BinaryReader reader)
        {
            _flags = reader.ReadUInt32();
            // Flag layout: bits 0-5 name, 6-7 pushback, 8-11 type, 12-23 number, 24-31 airline
            // code count.
            _parkName = (BglParkingData.ParkName)(byte)(_flags & 0x3f);
            // Example: flags 0x02005280 gives name 0, pushback 2, type 2, parking number 5 and two
            // airline codes.
            _pushback = (BglParkingData.Pushback)(byte)((_flags >> 6) & 3);
            _parkType = (BglParkingData.ParkType)(byte)((_flags >> 8) & 0xf);
            _parkingNumber = (UInt16)((_flags >> 12) & 0xfff);
            // The top byte caps the airline-code count at 255; a zero count reads nothing more.
            _nrAirlineCodes = (UInt16)((_flags >> 24) & 0xff);
            _radius = reader.ReadSingle();
            _heading = reader.ReadSingle();
            // Coordinates stay in their packed integer form and become degrees only in the
            // longitude and latitude getters.
            _longitude = reader.ReadInt32();
            _latitude = reader.ReadInt32();

            // Airline codes are zero-terminated strings that are skipped only to leave the reader
            // after the record.
            for (int loop = 0; loop < _nrAirlineCodes; loop++)
                while (reader.ReadChar() != (char)0x00) ;
        }

        public UInt16 parkingNumber
        {
            get { return (_parkingNumber); }
        }

        public BglParkingData.ParkType parkType
        {
            get { return (_parkType); }
        }
        public BglParkingData.ParkName parkName
        {
            get { return (_parkName); }
        }
        public float radiusInMeters
        {
            get { return (_radius); }
        }
        /// <summary>
        /// The radius is converted to whole feet on each call, while radiusInMeters keeps the
        /// stored float.
        /// </summary>
        public int radiusInFeet
        {
            get { return (BglConverter.metersToFeet(_radius)); }
        }
        public float heading
        {
            get { return (_heading); }
        }
        public double longitude
        {
            get { return (BglConverter.longitude(_longitude)); }
        }
        public double latitude
        {
            get { return (BglConverter.latitude(_latitude)); }
        }
    }
}
