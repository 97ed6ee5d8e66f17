using System.IO;

namespace BglAnalyser
{
    /// <summary>
    /// Header of a name list record; counts and offsets locate the region, country, state, city,
    /// airport and ICAO tables.
    /// </summary>
    internal class NamelistRecordHeader
    {
        ushort  _id;
        ushort _nrRegions;
        ushort _nrContries;
        ushort _nrStates;
        ushort _nrCities;
        ushort _nrAiports;
        ushort _nrIcaos;
        uint _offsetRegions;
        uint _offsetContries;
        uint _offsetStates;
        uint _offsetCities;
        uint _offsetAiports;
        uint _offsetIcaos;
    
        public NamelistRecordHeader(BinaryReader reader)
        {
            decompile(reader);
        }
        protected  void decompile(BinaryReader reader)
        {
            // The record must carry id 39, otherwise the stream is not positioned at a name list
            // and a FileLoadException is thrown.
            _id = reader.ReadUInt16();
            if (_id != 39)
                throw new FileLoadException(BglFile.getExceptionStrExpectedFound(this, "Id", "0x" + ((ushort)39).ToString("X04"), "0x" + _id.ToString("X04")));
        
            // The four skipped bytes keep the following reads aligned to the count fields.
            reader.BaseStream.Seek(4, SeekOrigin.Current); // skip record size & header size            
            _nrRegions = reader.ReadUInt16();
            _nrContries = reader.ReadUInt16();
            _nrStates = reader.ReadUInt16();
            _nrCities = reader.ReadUInt16();
            _nrAiports = reader.ReadUInt16();
            _nrIcaos = reader.ReadUInt16();
            // The offsets are kept as read; callers decide what base they are relative to.
            _offsetRegions = reader.ReadUInt32();
            _offsetContries =  reader.ReadUInt32();
            _offsetStates = reader.ReadUInt32();
            _offsetCities= reader.ReadUInt32();
            _offsetAiports = reader.ReadUInt32();
            _offsetIcaos = reader.ReadUInt32();
        }

        public ushort nrRegions {  get { return _nrRegions; } }
        public ushort nrContries {  get { return _nrContries; } }
        public ushort nrStates {  get { return _nrStates; } }
        public ushort nrCities {  get { return _nrCities; } }
        public ushort nrAiports {  get { return _nrAiports; } }
        public ushort nrIcaos {  get { return _nrIcaos; } }
        public uint offsetRegions {  get { return _offsetRegions; } }
        public uint offsetContries {  get { return _offsetContries; } }
        public uint offsetStates { get { return _offsetStates; } }
        public uint offsetCities { get { return _offsetCities; } }
        public uint offsetAiports { get { return _offsetAiports; } }
        public uint offsetIcaos { get { return _offsetIcaos; } }
    }

    /// <summary>
    /// Header of an ILS record; reading it always leaves the stream at the end of the whole record,
    /// whatever its size.
    /// </summary>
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
            // Remembered so the record can be skipped by its declared size, even if it holds more
            // than the fields read here.
            long startBytes = reader.BaseStream.Position;

            _id = reader.ReadUInt16();
            // Id 19 marks an ILS record; any other id throws.
            if (_id != 19)
                throw new FileLoadException(BglFile.getExceptionStrExpectedFound(this, "Id", "0x" + ((ushort)19).ToString("X04"), "0x" + _id.ToString("X04")));

            _size = reader.ReadUInt32();
            _type = (IlsRecord.IlsType)reader.ReadByte();
            _flags = reader.ReadByte();
            _longitude = BglConverter.longitude(reader.ReadInt32());
            _latitude = BglConverter.latitude(reader.ReadInt32());
            _elevation = BglConverter.elevation(reader.ReadInt32());
            _frequency = BglConverter.frequency(reader.ReadInt32());
            _range = reader.ReadSingle();
            _magVar = reader.ReadSingle();
            // The second argument to BglConverter.icao differs between the two identifiers, 5 here
            // and 11 below, so the two calls are not interchangeable.
            _ilsIcao = BglConverter.icao(reader.ReadUInt32(), 5);           // icao is in the upper 20 bits of the identifier
            _airportIcao = BglConverter.icao(reader.ReadUInt32(), 11);      // icao is in the upper 20 bits of the identifier
            // Jumps past any trailing data, so the next record starts right at startBytes + _size.
            reader.BaseStream.Seek(startBytes + _size, SeekOrigin.Begin);
        }
        public IlsRecord.IlsType type { get { return _type; } }
        public string ilsIcao { get { return _ilsIcao; } }
        public string airportIcao { get { return _airportIcao; } }
        public double frequency { get { return _frequency; } }
        internal uint size { get { return _size; } }
    }
}
