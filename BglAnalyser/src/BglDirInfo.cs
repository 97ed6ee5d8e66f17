using System;
using System.Collections.Generic;
using System.IO;

namespace BglAnalyser
{
    /// <summary>
    /// The scenery files of one folder, sorted by name, as stored at the head of its cache file.
    /// </summary>
    internal class BglDirInfo : IComparable
    {
        List<BglFileInfo> _files = new List<BglFileInfo>();

        public BglDirInfo(FileInfo[] files)
        {
            foreach (FileInfo f in files)
                _files.Add(new BglFileInfo(f));
            _files.Sort(delegate(BglFileInfo a, BglFileInfo b) { return string.CompareOrdinal(a.filename, b.filename); });
        }

        public BglDirInfo(BinaryReader stream)
        {
            int count = stream.ReadInt32();
            for (int i = 0; i < count; i++)
                _files.Add(new BglFileInfo(stream));
        }

        public void dump(BinaryWriter stream)
        {
            stream.Write(_files.Count);
            foreach (BglFileInfo f in _files)
                f.dump(stream);
        }

        /// <summary>
        /// 0 when both hold the same files with the same times and lengths.
        /// </summary>
        public int CompareTo(object o)
        {
            BglDirInfo other = (BglDirInfo)o;
            if (_files.Count != other._files.Count)
                return _files.Count.CompareTo(other._files.Count);
            for (int i = 0; i < _files.Count; i++)
            {
                int cmp = _files[i].CompareTo(other._files[i]);
                if (cmp != 0)
                    return cmp;
            }
            return 0;
        }
    }
}
