/*
 * Reads one navaid record from the current stream position, checks its id, and decodes position,
 * elevation, frequency and idents. It then leaves the reader just past the record. IlsRecord wraps
 * that header and turns it into IlsData only when the type byte marks an ILS.
 */
using System.IO;

namespace BglAnalyser
{
    /// <summary>
    /// A record of the VOR/ILS section; only records of type ILS yield data.
    /// </summary>
    internal class IlsRecord
    {
        public enum IlsType : byte
        {
            Terminal = 1,
            Low = 2,
            High = 3,
            ILS = 4,
            VOT = 5,
        }

        IlsRecordHeader _header;

        public IlsRecord(BinaryReader reader)
        {
            _header = new IlsRecordHeader(reader);
        }

        public IlsData extractIlsData()
        {
            // Any other type, including byte values with no named member, gives null, so callers
            // must check for it.
            if (_header.type != IlsType.ILS)
                return null;
            return new IlsData(_header);
        }
    }

    internal class IlsRecordHeader
    {
        ushort _id;
        uint _size;
        IlsRecord.IlsType _type;
        byte _flags;
        double _longitude;
        double _latitude; 
        double _elevation;
        double _frequency;
        float _range;
        float _magVar;
        string _ilsIcao;
        string _airportIcao;

        public IlsRecordHeader(BinaryReader reader)
        {
            // Kept so that the final Seek can move to start plus the declared size, skipping any
            // bytes after the fields read here.
            long startBytes = reader.BaseStream.Position;

            _id = reader.ReadUInt16();
            // The first UInt16 must be 19; anything else throws FileLoadException before any more
            // bytes are read.
            if (_id != 19)
                throw new FileLoadException(BglFile.getExceptionStrExpectedFound(this, "Id", "0x" + 19.ToString("X04"), "0x" + _id.ToString("X04")));

            _size = reader.ReadUInt32();
            // The raw byte is cast without a range check, so values outside 1 to 5 are kept as
            // they are.
            _type = (IlsRecord.IlsType)reader.ReadByte();
            _flags = reader.ReadByte();
            _longitude = BglConverter.longitude(reader.ReadInt32());
            _latitude = BglConverter.latitude(reader.ReadInt32());
            _elevation = BglConverter.elevation(reader.ReadInt32());
            _frequency = BglConverter.frequency(reader.ReadInt32());
            _range = reader.ReadSingle();
            _magVar = reader.ReadSingle();
            _ilsIcao = BglConverter.icao(reader.ReadUInt32(), 5);           // icao is in the upper 20 bits of the identifier
            _airportIcao = BglConverter.icao(reader.ReadUInt32(), 11);      // icao is in the upper 20 bits of the identifier
            reader.BaseStream.Seek(startBytes + _size, SeekOrigin.Begin);
        }
        public IlsRecord.IlsType type { get { return _type; } }
        public string ilsIcao { get { return _ilsIcao; } }
        public string airportIcao { get { return _airportIcao; } }
        public double frequency { get { return _frequency; } }
        internal uint size { get { return _size; } }
    }
}
