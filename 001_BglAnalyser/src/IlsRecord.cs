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
            if (_header.type != IlsType.ILS)
                return null;
            return new IlsData(_header);
        }
    }
}
