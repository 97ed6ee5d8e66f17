/*
 * Describes one runway end: surface, position, heading, length and width in feet, and the decoded
 * ICAO id and frequency of any ILS on it. One instance is built per end from an
 * AirportRunwayHeader, or read back from a stream in the same order dump writes. The parameterless
 * constructor leaves every field at its default, with empty ident and ILS strings. genIdent
 * produces the dictionary key for runways and is also used by AirportDeleteRunway.
 */
using System;
using System.Text;
using System.IO;

namespace BglAnalyser
{
    public class BglRunwayData
    {
        /// <summary>
        /// Backed by ushort to match the UInt16 read in AirportRunwayHeader and written in dump. A
        /// value not listed here, such as 3, still casts, and surfaceStr then returns its number as
        /// text.
        /// </summary>
        public enum Surface : ushort
        {
            Concrete = 0x00,
            Grass = 0x01,
            Water = 0x02,
            Asphalt = 0x04,
            Clay = 0x07,
            Snow = 0x08,
            Ice = 0x09,
            Dirt = 0x0c,
            Coral = 0x0d,
            Gravel = 0x0e,
            OilTreated = 0x0f,
            StellMats = 0x10,
            Bituminous = 0x11,
            Brick = 0x12,
            Macadam = 0x13,
            Planks = 0x14,
            Sand = 0x15,
            Shale = 0x16,
            Tarmac = 0x17,
            Unknown = 0xfe,
        }

        public enum Designator : byte
        {
            None = 0x00,
            Left = 0x01,
            Right = 0x02,
            Center = 0x03,
            Water = 0x04,
        }

        protected Byte _number;
        protected Designator _designator;
        protected Surface _surface;
        protected double _ilsFrequency;
        private double _longitude;
        private double _latitude;
        private double _heading;
        protected int _length;
        protected int _width;

        /// <summary>
        /// Stays empty for instances made with the parameterless constructor.
        /// </summary>
        protected string _ident = "";

        public string ident
        {
            get { return (_ident); }
        }

        internal short number
        {
            get { return (_number); }
        }

        public Surface surface
        {
            get { return (_surface); }
        }
        public string surfaceStr
        {
            get { return (_surface.ToString()); }
        }

        protected string _ilsIcao = "";

        public double hdg
        {
            get { return (_heading); }
        }

        public double lat
        {
            get { return (_latitude); }
        }

        public double lon
        {
            get { return (_longitude); }
        }

        public int length
        {
            get { return (_length); }
        }
        /// <summary>
        /// The length was already truncated to feet, so 1000 m comes back as 3280 ft and then about
        /// 999.74 m.
        /// </summary>
        public float lengthInMeters
        {
            get {
                return (BglConverter.feetToMeters(_length));
            }
        }

        public int width
        {
            get { return (_width); }
        }
        public float widthInMeters
        {
            get {
                return (BglConverter.feetToMeters(_width));
            }
        }

        /// <summary>
        /// A coded ICAO value of 0 decodes to "" in BglConverter.icao, so such a runway end reports
        /// no ILS.
        /// </summary>
        public bool hasILS
        {
            get { return (_ilsIcao.Length > 0); }
        }

        public string ilsICAO
        {
            get { return (_ilsIcao); }
        }

        public double ilsFrequency
        {
            get { return (_ilsFrequency); }
            set { _ilsFrequency = value; }
        }

        public BglRunwayData()
        {
        }

        internal BglRunwayData(AirportRunwayHeader runway,bool primary)
        {
            // The primary flag picks the end-specific fields; surface, position, heading and size
            // below are copied the same way for both ends.
            _number = primary ? runway.primaryRunwayNumber : runway.secondaryRunwayNumber;
            _designator = primary ? runway.primaryRunwayDesignator : runway.secondaryRunwayDesignator;

            UInt32 coded = primary ? runway.primaryIcaoCoded : runway.secondaryIcaoCoded;

            // A shift of 0 decodes the whole 32-bit value.
            this._ilsIcao = BglConverter.icao(coded,0);

            this._ident = genIdent(this._number, this._designator);

            _surface = runway.surface;
            _longitude = runway.longitude;
            _latitude = runway.latitude;
            _heading = runway.heading;
            _length = runway.lengthInFeet;
            _width = runway.widthInFeet;
        }

        internal static String genIdent(byte num, Designator designator)
        {
            StringBuilder ident = new StringBuilder(num.ToString());

            // None, or any value not listed, adds no letter, so runway 27 with None becomes "27".
            ident.Append(designator == Designator.Center ? "C" :
                    designator == Designator.Left ? "L" :
                    designator == Designator.Right ? "R" :
                    designator == Designator.Water ? "W" : "");

            return (ident.ToString());
        }

        /// <summary>
        /// The write order and types must match the stream constructor below field for field;
        /// strings are written with a length prefix.
        /// </summary>
        internal void dump(BinaryWriter stream)
        {
            stream.Write(this._ident);

            stream.Write(this._number);
            stream.Write((byte)this._designator);
            stream.Write((ushort)this._surface);
            stream.Write(this._ilsIcao);
            stream.Write(this._ilsFrequency);
            stream.Write(this._longitude);
            stream.Write(this._latitude);
            stream.Write(this._heading);
            stream.Write(this._length);
            stream.Write(this._width);
        }

        internal BglRunwayData(BinaryReader stream)
        {
            this._ident = stream.ReadString();

            this._number = stream.ReadByte();
            this._designator = (Designator)stream.ReadByte();
            this._surface = (Surface)stream.ReadUInt16();
            this._ilsIcao = stream.ReadString();
            this._ilsFrequency = stream.ReadDouble();
            this._longitude = stream.ReadDouble();
            this._latitude = stream.ReadDouble();
            this._heading = stream.ReadDouble();
            this._length = stream.ReadInt32();
            this._width = stream.ReadInt32();
        }
    }
}
