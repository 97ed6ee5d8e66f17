/*
 * Holds the parsed parking, airport and ILS data and writes it to, and reads it back from, the
 * binary cache. Each class has one constructor that takes a parsed record and one that takes a
 * BinaryReader and mirrors its dump method, so field order and types must stay identical on both
 * sides. BglAirportData starts its block with a fixed id that is checked on reading, and nests the
 * delete, runway and parking collections after its own fields. setIls joins ILS frequencies onto
 * an airport's runways, using the same key shape that IlsData builds.
 */
using System;
using System.Collections.Generic;
using System.Text;

using System.IO;

namespace BglAnalyser
{
    public class BglParkingData
    {
        #region parkingNames
        /// <summary>
        /// Stored as one byte. Its member names, with underscores turned into spaces, become the
        /// display name.
        /// </summary>
        public enum ParkName : byte
        {
            None = 0x00,
            Parking = 0x01,
            N_Parking = 0x02,
            NE_Parking = 0x03,
            E_Parking = 0x04,
            SE_Parking = 0x05,
            S_Parking = 0x06,
            SW_Parking = 0x07,
            W_Parking = 0x08,
            NW_Parking = 0x09,
            Gate = 0x0A,
            Dock = 0x0B,
            Gate_A = 0x0C,
            Gate_B = 0x0D,
            Gate_C = 0x0E,
            Gate_D = 0x0F,
            Gate_E = 0x10,
            Gate_F = 0x11,
            Gate_G = 0x12,
            Gate_H = 0x13,
            Gate_I = 0x14,
            Gate_J = 0x15,
            Gate_K = 0x16,
            Gate_L = 0x17,
            Gate_M = 0x18,
            Gate_N = 0x19,
            Gate_O = 0x1A,
            Gate_P = 0x1B,
            Gate_Q = 0x1C,
            Gate_R = 0x1D,
            Gate_S = 0x1E,
            Gate_T = 0x1F,
            Gate_U = 0x20,
            Gate_V = 0x21,
            Gate_W = 0x22,
            Gate_X = 0x23,
            Gate_Y = 0x24,
            Gate_Z = 0x25,
        }
        #endregion
        #region parkingTypes
        /// <summary>
        /// Also one byte in the cache. A byte with no matching member still casts, and ToString
        /// then yields the number instead of a name.
        /// </summary>
        public enum ParkType : byte
        {
            Ramp_GA = 0x01,
            Ramp_GA_Small = 0x02,
            Ramp_GA_Medium = 0x03,
            Ramp_GA_Large = 0x04,
            Ramp_Cargo = 0x05,
            Ramp_Mil_Cargo = 0x06,
            Ramp_Mil_Combat = 0x07,
            Gate_Small = 0x08,
            Gate_Medium = 0x09,
            Gate_Heavy = 0x0A,
            Dock_GA = 0x0B,
        }
        public enum Pushback : byte
        {
            None = 0x00,
            Left = 0x01,
            Right = 0x02,
            Both = 0x03,
        }
        #endregion
        protected ParkType _parkType;
        protected ParkName _parkName;
        protected ushort _parkingNumber;
        protected double _latitude;
        protected double _longitude;
        protected double _heading;
        protected int _radius;

        public double hdg { get {return _heading; } }
        public double lat { get { return _latitude; } }
        public double lon { get { return _longitude; } }
        public int radius { get { return _radius; } }
        /// <summary>
        /// Computed on each read from the radius, which is stored in feet.
        /// </summary>
        public float radiusInMeters {get { return BglConverter.feetToMeters(_radius); } }
        public string name { get { return _name; } }
        public string type { get { return _type; } }
        protected string _name="";
        protected string _type="";
        public BglParkingData()
        {
        }
        internal BglParkingData(AirportParkingSubRecord parking)
        {
            _parkType = parking.parkType;
            _parkName = parking.parkName;
            _parkingNumber = parking.parkingNumber;
            _longitude = parking.longitude;
            _latitude = parking.latitude;
            _heading = parking.heading;
            _radius = parking.radiusInFeet;
            fillMembers();
        }
        /// <summary>
        /// Builds the display strings from the enum names: park name Gate_A with number 12 gives
        /// "Gate A 12", and type Ramp_GA_Small gives "Ramp GA Small". Both constructors call it
        /// last, after the fields it reads are set.
        /// </summary>
        private void fillMembers()
        {
            StringBuilder sb = new StringBuilder(_parkName.ToString()); 
            _name = sb.Replace('_', ' ').ToString() + " " + _parkingNumber.ToString();
            sb = new StringBuilder(_parkType.ToString());
            _type = sb.Replace('_', ' ').ToString();
        }
        /// <summary>
        /// Writes 1+1+2+8+8+8+4 = 32 bytes, in the same order the BinaryReader constructor reads
        /// them back. Changing one side without the other misreads every cache file.
        /// </summary>
        internal void dump(BinaryWriter stream)
        {
            stream.Write((byte)_parkType);
            stream.Write((byte)(_parkName));
            stream.Write(_parkingNumber);
            stream.Write(_latitude);
            stream.Write(_longitude);
            stream.Write(_heading);
            stream.Write(_radius);
        }
        /// <summary>
        /// Mirror of dump. The derived name and type are rebuilt here rather than stored.
        /// </summary>
        internal BglParkingData(BinaryReader stream)
        {
            _parkType = (ParkType)stream.ReadByte();
            _parkName = (ParkName)stream.ReadByte();
            _parkingNumber = stream.ReadUInt16();
            _latitude = stream.ReadDouble();
            _longitude=stream.ReadDouble();
            _heading=stream.ReadDouble();
            _radius = stream.ReadInt32();
            fillMembers();
        }
    }

    public class BglAirportData
    {
        /// <summary>
        /// Written first by dump and checked on reading, so a misaligned or foreign stream fails
        /// with FileLoadException.
        /// </summary>
        const short _id=83;
        double _lat;
        double _lon;
        double _elev;
        string _ICAO="";
        string _name="";
        string _city="";
        string _country="";
        string _state_Prov="";
        DirDeleteData _delIx = new DirDeleteData();
        DirRunwayData _rwyIx = new DirRunwayData();
        DirParkingData _parkIx = new DirParkingData();

        public BglAirportData()
        {
        }
        internal BglAirportData(AirportRecordHeader head)
        {
            _ICAO = head.ICAO;
            _lat = head.latitude;
            _lon = head.longitude; 
            _elev = head.altitude;
        }
        /// <summary>
        /// Uses entries 1 to 4 only, so the array needs at least five elements; entry 0 is not read
        /// here.
        /// </summary>
        internal void setNames(string[] names)
        {
            _country=names[1];
            _state_Prov= names[2];
            _city = names[3];
            _name= names[4];
        }
        /// <summary>
        /// For each runway flagged with ILS, looks up the key ICAO + "_" + the runway's ILS ident;
        /// airport "ABCD" with ILS "IXY" gives "ABCD_IXY". A missing key makes the dictionary
        /// indexer throw, which is caught, so that runway keeps its previous frequency.
        /// </summary>
        internal void setIls(DirIls ilsData)
        {
            foreach (KeyValuePair<string, BglRunwayData> r in RwyIx)
            {
				if (r.Value.hasILS)
				{
					try
					{
						r.Value.ilsFrequency = ilsData[ICAO + "_" + r.Value.ilsICAO].frequency;
					}
					catch 
					{
					}
				}
			}
        }
        /// <summary>
        /// Exposes the same runway collection as runwayList, here typed as its SortedDictionary
        /// base.
        /// </summary>
        public SortedDictionary<string, BglRunwayData> RwyIx { get { return _rwyIx; } }
        internal DirRunwayData runwayList {get { return _rwyIx; }}
        public List<BglParkingData> ParkIx{ get { return _parkIx; } }
        public List<BglDeleteData> delIx { get { return _delIx; } }
        public string ICAO{ get { return _ICAO; } }
        public string name{ get { return _name; } }
        public string city { get { return _city; } }
        public string country { get { return _country; } }
        public string state_Prov { get { return _state_Prov; } }
        public double lat { get { return _lat; } }
        public double lon { get { return _lon; } }
        public double elev{ get { return _elev; } }
        internal double setLat { set { _lat = value; } }
        internal double setLon { set { _lon = value; } }
        internal double setElev { set { _elev = value; } }
        /// <summary>
        /// BinaryWriter writes the strings length-prefixed. The three collections follow the scalar
        /// fields in delete, runway, parking order, and the reading constructor repeats that order.
        /// </summary>
        internal void dump(BinaryWriter stream)
        {
            stream.Write(_id);
            stream.Write(_ICAO);
            stream.Write(_name);
            stream.Write(_city);
            stream.Write(_country);
            stream.Write(_state_Prov);
            stream.Write(_lat);
            stream.Write(_lon);
            stream.Write(_elev);
            _delIx.dump(stream);
            _rwyIx.dump(stream);
            _parkIx.dump(stream);
        }
        internal BglAirportData(BinaryReader stream)
        {
            short id = stream.ReadInt16();
            if (id != _id)
                throw new FileLoadException(BglFile.getExceptionStrExpectedFound(this, "ID", "0x" + _id.ToString("X02"), "0x" + id.ToString("X02")));
            _ICAO = stream.ReadString();
            _name = stream.ReadString();
            _city = stream.ReadString();
            _country = stream.ReadString();
            _state_Prov = stream.ReadString();
            _lat = stream.ReadDouble();
            _lon = stream.ReadDouble();
            _elev = stream.ReadDouble();
            // Each collection is cleared before loading, so it holds only what this block
            // contains.
            _delIx.Clear();
            _delIx.load(stream);
            _rwyIx.Clear();
            _rwyIx.load(stream);
            _parkIx.Clear();
            _parkIx.load(stream);
        }
    }

    public class IlsData
    {
        protected string _icaoAirport;
        protected string _icaoIls;
        protected double _frequency;
        internal IlsData(IlsRecordHeader ils)
        {
            _icaoAirport = ils.airportIcao;
            _icaoIls = ils.ilsIcao;
            _frequency = ils.frequency;
        }

        /// <summary>
        /// Reads the two length-prefixed strings and the double in the order dump writes them.
        /// </summary>
        internal IlsData(BinaryReader stream)
        {
            _icaoAirport = stream.ReadString();
            _icaoIls = stream.ReadString();
            _frequency = stream.ReadDouble();
        }
        internal void dump(BinaryWriter stream)
        {
            stream.Write(_icaoAirport);
            stream.Write(_icaoIls);
            stream.Write(_frequency);
        }
        public string airport { get { return _icaoAirport;  } }
        public string ILS{ get { return _icaoIls;  } }
        /// <summary>
        /// Key form used when ILS records are collected; setIls rebuilds the same form to find a
        /// runway's frequency.
        /// </summary>
        public string airport_ILS { get { return _icaoAirport + "_" + _icaoIls;  } }
        public double frequency { get { return _frequency;  } }

    }
}
