/*
 * Wraps one section pointer read from the reader's current position. Each extract method acts only
 * on its own pointer type (0x03 airports, 0x13 ILS, 0x27 names). It jumps to the section offset,
 * reads nrSectionHeaders subsections one after another, and then seeks back. BglFile calls all
 * three extract methods and then builds the next BglSection, so the restored position is where the
 * next pointer is read.
 */
using System.IO;

namespace BglAnalyser
{
    class BglSection
    {
        protected BinaryReader _reader;
        protected BglSectionPointer _sectionPointer;

        public BglSection(BinaryReader r)
        {
            _reader = r;

            // Reading the pointer moves the reader to where the next pointer starts.
            _sectionPointer = new BglSectionPointer(_reader);
        }

        public void extractAirportData(DirAirportData airports)
        {
            if (_sectionPointer.type != 0x03)
            {
                return;
            }

            // Saves the position just after this pointer so the next BglSection reads from there.
            long backupPos = _reader.BaseStream.Position;

            _reader.BaseStream.Seek(_sectionPointer.offset, SeekOrigin.Begin);

            for (int loop = 0; loop < _sectionPointer.nrSectionHeaders; loop++)
            {
                // Each BglSubsection reads its header from the current position, so the subsection
                // headers are read one after another.
                new BglSubsection(_reader).extractAirportData(airports);
            }

            // Without this seek, the next section pointer would be read from inside this section's
            // data.
            _reader.BaseStream.Seek(backupPos, SeekOrigin.Begin);
        }

        public void extractIlsData(DirIls ilsData)
        {
            if (_sectionPointer.type != 0x13)
            {
                return;
            }

            long backupPos = _reader.BaseStream.Position;

            _reader.BaseStream.Seek(_sectionPointer.offset, SeekOrigin.Begin);

            for (int loop = 0; loop < _sectionPointer.nrSectionHeaders; loop++)
            {
                new BglSubsection(_reader).extractIls(ilsData);
            }

            _reader.BaseStream.Seek(backupPos, SeekOrigin.Begin);
        }

        public void extractNamelist(DirNamelist namelist)
        {
            if (_sectionPointer.type != 0x27)
            {
                return;
            }

            long backupPos = _reader.BaseStream.Position;

            _reader.BaseStream.Seek(_sectionPointer.offset, SeekOrigin.Begin);

            for (int loop = 0; loop < _sectionPointer.nrSectionHeaders; loop++)
            {
                new BglSubsection(_reader).extractNamelist(namelist);
            }

            _reader.BaseStream.Seek(backupPos, SeekOrigin.Begin);
        }
    }
}
