/*
 * Parses one delete record from a binary reader: it checks the id, reads the flags and a count,
 * then reads that many runway entries and keeps both idents of each in one flat list. Two flag
 * bits are exposed as delete-all switches, one for runways and one for taxiways.
 */
using System.Collections.Generic;

using System.IO;

namespace BglAnalyser
{
    internal class AirportDeleteRecord
    {
        ushort _id;
        uint _size;
        ushort _deleteFlags;
        List<string> _runwaysToDelete = new List<string>();

        public AirportDeleteRecord(BinaryReader reader)
        {
            decompile(reader);
        }
        protected void decompile(BinaryReader reader)
        {
            _id = reader.ReadUInt16();
            if (_id != 51)
                throw new FileLoadException(BglFile.getExceptionStrExpectedFound(this, "Id", "0x" + 51.ToString("X02"), "0x" + _id.ToString("X02")));
            _size = reader.ReadUInt32();
            _deleteFlags=reader.ReadUInt16();
            // This is a single byte, so at most 255 runway entries are read, and the list then
            // holds twice that many idents.
            byte nrObjectsToDelete = reader.ReadByte();
            reader.BaseStream.Seek(3, SeekOrigin.Current);     // skip unused

            for (int i = 0; i < nrObjectsToDelete; i++)
            {
                AirportDeleteRunway adr = new AirportDeleteRunway(reader);
                _runwaysToDelete.Add(adr.primaryIdent);
                _runwaysToDelete.Add(adr.secondaryIdent);
            }
        }
        public bool deleteAllRunways { get { return ((_deleteFlags & 0x020) != 0); } }
        public bool deleteAllTaxiways { get { return ((_deleteFlags & 0x080) != 0); } }
        public List<string> runwaysToDelete { get { return _runwaysToDelete; } }
    }
}
