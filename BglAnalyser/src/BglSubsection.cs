using System.IO;

namespace BglAnalyser
{
    /// <summary>
    /// Reads one section of a scenery file; each extract method leaves the reader where it was
    /// after the section header.
    /// </summary>
    internal class BglSubsection
    {
        protected BinaryReader _reader;

        public BglSubsection(BinaryReader r)
        {
            _reader=r;
        }
        public void extractAirportData(DirAirportData airports)
        {
            // Reading the header moves the reader past it; the saved position is taken after that.
            BglSectionHeader header = new BglSectionHeader(_reader);       // the airports section

            long startBytes = _reader.BaseStream.Position;                  // remember start of airport section
            // The header offset is taken as absolute from the start of the file.
            _reader.BaseStream.Seek(header.offset, SeekOrigin.Begin);   // seek the start of the airport data
            for (int i = 0; i < header.nrRecords; i++)
            {
                BglAirportData ad = new AirportRecord(_reader).extractAirportData();  // build an airport record
                // Add throws on a duplicate ICAO if DirAirportData keeps the Dictionary Add
                // behaviour.
                airports.Add(ad.ICAO, ad);
            }
            // Restoring the position lets the caller continue with the next section header.
            _reader.BaseStream.Seek(startBytes, SeekOrigin.Begin);  // seek back to section start
        }
        public void extractIls(DirIls ilsData)
        {
            BglSectionHeader header = new BglSectionHeader(_reader);       // the ils section

            long startBytes = _reader.BaseStream.Position;                  // remember start of ils section
            _reader.BaseStream.Seek(header.offset, SeekOrigin.Begin);   // seek the start of the ils data
            for (int i = 0; i < header.nrRecords; i++)
            {
                IlsData ilsDat = new IlsRecord(_reader).extractIlsData();  // get an ils record
                // Records that yield no data are skipped, not added as null.
                if (ilsDat != null)
                    ilsData.Add(ilsDat.airport_ILS, ilsDat);
            }
            _reader.BaseStream.Seek(startBytes, SeekOrigin.Begin);  // seek back to section start
        }

        public void extractNamelist(DirNamelist namelist)
        {
            BglSectionHeader header = new BglSectionHeader(_reader);       // the namelist section

            long startBytes = _reader.BaseStream.Position;                  // remember start of namelist section
            _reader.BaseStream.Seek(header.offset, SeekOrigin.Begin);   // seek the start of the namelist data
            new NamelistRecord(_reader).extractNamelist(namelist);  // get namelist
            _reader.BaseStream.Seek(startBytes, SeekOrigin.Begin);  // seek back to section start 
        }
    }

    /// <summary>
    /// Fixed 16 byte section header made of four unsigned 32 bit fields.
    /// </summary>
    internal class BglSectionHeader
    {
        uint _id;
        uint _nrRecords;
        uint _offset;
        uint _sizeOfSubsection;

        public BglSectionHeader(BinaryReader reader)
        {
            decompile(reader);
        }
        public uint offset { get { return _offset; } }
        public uint nrRecords { get { return _nrRecords; } }
        protected void decompile(BinaryReader reader)
        {
            _id = reader.ReadUInt32();
            _nrRecords = reader.ReadUInt32();
            _offset = reader.ReadUInt32();
            _sizeOfSubsection = reader.ReadUInt32();
        }
    }
}
