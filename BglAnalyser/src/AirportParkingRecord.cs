/*
 * Reads a parking block in two steps. The constructor reads only the header (id, size and count)
 * and keeps the reader. extractParkings then reads that many sub-records from the current position
 * and turns each into a BglParkingData. The reader must stay where the header left it until
 * extractParkings runs.
 */
using System.Collections.Generic;

using System.IO;

namespace BglAnalyser
{
    internal class AirportParkingRecord
    {
        BinaryReader _reader;
        ushort _id;
        uint _size;
        ushort _nrParkings;

        public AirportParkingRecord(BinaryReader reader)
        {
            this._reader = reader;
            decompileHeader();

        }
        protected void decompileHeader()
        {
            _id = _reader.ReadUInt16();
            if (_id != 27)
                throw new FileLoadException(BglFile.getExceptionStrExpectedFound(this, "Id", "0x" + 27.ToString("X02"), "0x" + _id.ToString("X02")));
            _size = _reader.ReadUInt32();
            _nrParkings = _reader.ReadUInt16();
        }
        /// <summary>
        /// Appends to the caller's list, so entries already in it are kept. A count of zero adds
        /// nothing.
        /// </summary>
        public void extractParkings(List<BglParkingData> parkingList)
        {
            for (int i = 0; i < nrParkings; i++)
            {
                parkingList.Add(new BglParkingData(new AirportParkingSubRecord(_reader)));
            }
        }
        public ushort id { get { return _id; } }
        public uint size { get { return _size; } }
        public ushort nrParkings { get { return _nrParkings; } }
    }
}
