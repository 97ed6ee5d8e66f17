using System.IO;

namespace BglAnalyser
{
    /// <summary>
    /// One 20 byte entry of the section table: type, subsection size flags, number of subsection
    /// headers, file offset of the first one and the total size.
    /// </summary>
    internal class BglSectionPointer
    {
        uint _type;
        uint _nrSectionHeaders;
        uint _offset;

        public BglSectionPointer(BinaryReader reader)
        {
            _type = reader.ReadUInt32();
            reader.BaseStream.Seek(4, SeekOrigin.Current);
            _nrSectionHeaders = reader.ReadUInt32();
            _offset = reader.ReadUInt32();
            reader.BaseStream.Seek(4, SeekOrigin.Current);
        }

        public uint type { get { return _type; } }
        public uint nrSectionHeaders { get { return _nrSectionHeaders; } }
        public uint offset { get { return _offset; } }
    }
}
