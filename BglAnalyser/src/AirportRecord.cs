using System.IO;

namespace BglAnalyser
{
    /// <summary>
    /// Airport record 0x003C: its header, then sub records up to the record's size; runways,
    /// parking lists and delete records are read, the others skipped by their size.
    /// </summary>
    internal class AirportRecord
    {
        BinaryReader _reader;

        public AirportRecord(BinaryReader reader)
        {
            _reader = reader;
        }

        public BglAirportData extractAirportData()
        {
            long start = _reader.BaseStream.Position;
            AirportRecordHeader header = new AirportRecordHeader(_reader);
            BglAirportData data = new BglAirportData(header);
            long end = start + header.size;

            while (_reader.BaseStream.Position + 6 <= end)
            {
                long subStart = _reader.BaseStream.Position;
                ushort id = _reader.ReadUInt16();
                uint size = _reader.ReadUInt32();
                _reader.BaseStream.Seek(subStart, SeekOrigin.Begin);
                switch (id)
                {
                    case 0x0004:
                        new AirportRunwayHeader(_reader).extractRunways(data.runwayList);
                        break;
                    case 27:
                        new AirportParkingRecord(_reader).extractParkings(data.ParkIx);
                        break;
                    case 51:
                        data.delIx.Add(new BglDeleteData(new AirportDeleteRecord(_reader)));
                        break;
                }
                _reader.BaseStream.Seek(subStart + size, SeekOrigin.Begin);
            }
            _reader.BaseStream.Seek(end, SeekOrigin.Begin);
            return data;
        }
    }

    /// <summary>
    /// Fixed part of an airport record; the code is stored 5 bits up, as in the name lists.
    /// </summary>
    internal class AirportRecordHeader
    {
        uint _size;
        string _icao;
        double _latitude;
        double _longitude;
        double _altitude;

        public AirportRecordHeader(BinaryReader reader)
        {
            ushort id = reader.ReadUInt16();
            if (id != 0x003C)
                throw new FileLoadException(BglFile.getExceptionStrExpectedFound(this, "Id", "0x003C", "0x" + id.ToString("X04")));
            _size = reader.ReadUInt32();
            reader.BaseStream.Seek(6, SeekOrigin.Current);      // numbers of runways, coms, starts, approaches, aprons, helipads
            _longitude = BglConverter.longitude(reader.ReadInt32());
            _latitude = BglConverter.latitude(reader.ReadInt32());
            _altitude = BglConverter.elevation(reader.ReadInt32());
            reader.BaseStream.Seek(16, SeekOrigin.Current);     // tower position and magnetic variation
            _icao = BglConverter.icao(reader.ReadUInt32(), 5);
            reader.BaseStream.Seek(4, SeekOrigin.Current);      // region
        }

        public uint size { get { return _size; } }
        public string ICAO { get { return _icao; } }
        public double latitude { get { return _latitude; } }
        public double longitude { get { return _longitude; } }
        public double altitude { get { return _altitude; } }
    }
}
