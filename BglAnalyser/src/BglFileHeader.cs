/*
 * Checks the scenery file header and reads the section pointer count. The constructor peeks at the
 * id and rewinds, so BglFile can test isValid without consuming bytes. The second read pass must
 * then run once, with the reader still at the file start. It re-reads the id, checks it and the
 * header size, reads the pointer count, and leaves the stream at offset size, where BglFile starts
 * building one BglSection per pointer.
 */
using System;
using System.IO;

namespace BglAnalyser
{
    class BglFileHeader
    {
        private const UInt16 bglId_valid = 0x0201;
        private const UInt16 size_valid_min = 0x34;
        private const UInt16 size_valid_max = 0x38;

        private BinaryReader _reader;
 
        private UInt16 _bglId;
        private UInt32 _size;
        private UInt32 _nrSectionPointers;

        public BglFileHeader(BinaryReader reader)
        {
            _reader = reader;

            _bglId = _reader.ReadUInt16();

            // Rewinds over the two id bytes so the later full read starts at the id again.
            _reader.BaseStream.Seek(-2, SeekOrigin.Current);
        }

         public void decompile()
        {
            _bglId = _reader.ReadUInt16();

            if (!this.isValid)
                throw new FileLoadException(BglFile.getExceptionStrExpectedFound(this, "Id", "0x" + bglId_valid.ToString("X04"), "0x" + _bglId.ToString("X04")));

            // Skips the 2 bytes that sit between the id and the size.
            _reader.BaseStream.Seek(2, SeekOrigin.Current);

            _size  = _reader.ReadUInt32();
            // Only header sizes from 0x34 to 0x38 are accepted; the error message shows only the
            // maximum as the expected value.
            if (_size < size_valid_min || _size > size_valid_max)
            {
                String str = BglFile.getExceptionStrExpectedFound(this, "header size", "0x" + size_valid_max.ToString("X04"), "0x" + _size.ToString("X04"));

                FileLoadException flEx = new FileLoadException(str);

                throw flEx;
            }

            // Skips the 12 bytes between the size and the section pointer count.
            _reader.BaseStream.Seek(12, SeekOrigin.Current);

            _nrSectionPointers = _reader.ReadUInt32();

            // An absolute seek to the header size places the reader after the whole header, even
            // when the header is longer than the fields read here.
            _reader.BaseStream.Seek(_size, SeekOrigin.Begin);
        }

        public bool isValid
        {
            get { return (_bglId == bglId_valid); }
        }

        public UInt32 size
        {
            get { return (_size); }
        }

        public UInt32 nrSectionPointers
        {
            get { return (_nrSectionPointers); }
        }

    }
}
