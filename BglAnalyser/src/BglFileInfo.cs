/*
 * Records a file's name, its UTC last-write time stored as a DateTime.ToBinary value, and its
 * length. dump and the stream constructor use the same order. CompareTo returns 0 only when all
 * three values match.
 */
using System;
using System.IO;

namespace BglAnalyser
{
    class BglFileInfo : IComparable
    {
        private String _filename;
        private Int64 _lastWriteTimeUtc;
        private Int64 _length;

        public BglFileInfo(FileInfo f)
        {
            _filename = f.Name;
            // ToBinary keeps the DateTime kind, so the timeStamp property's FromBinary returns the
            // same instant.
            _lastWriteTimeUtc = f.LastWriteTimeUtc.ToBinary();
            _length = f.Length;
        }

        public BglFileInfo(BinaryReader stream)
        {
            _filename = stream.ReadString();
            _lastWriteTimeUtc = stream.ReadInt64();
            _length = stream.ReadInt64();
        }

        public void dump(BinaryWriter stream)
        {
            stream.Write(_filename);
            stream.Write(_lastWriteTimeUtc);
            stream.Write(_length);
        }

        public int CompareTo(object o)
        {
            // Any object of another type makes this return -1; a null argument throws at
            // o.GetType().
            if (GetType() != o.GetType())
            {
                return (-1);
            }

            BglFileInfo ref_bfi = (BglFileInfo)o;

            // Fields are compared in priority order (name, then time, then length), and the first
            // one that differs decides the result.
            if (this.filename != ref_bfi.filename) { return (this.filename.CompareTo(ref_bfi.filename)); }
            if (this.timeStamp_binary != ref_bfi.timeStamp_binary) { return (this.timeStamp_binary.CompareTo(ref_bfi.timeStamp_binary)); }
            if (this.length != ref_bfi.length) { return (this.length.CompareTo(ref_bfi.length)); }

            return(0);
        }

        public String filename
        {
            get { return(_filename); }
        }
        public DateTime timeStamp
        {
            get { return (DateTime.FromBinary(_lastWriteTimeUtc)); }
        }
        public Int64 timeStamp_binary
        {
            get { return (_lastWriteTimeUtc); }
        }
        public Int64 length
        {
            get { return (_length); }
        }
    }
}
