/*
 * Reads one name-list record starting at the reader's current position. The header gives counts
 * and offsets measured from the record start. The record has five string lists, followed by ICAO
 * entries that index into them. Each ICAO entry becomes a five-string array in region, country,
 * state, city and airport order, and is added to the DirNamelist, which keeps the first value for
 * a repeated code. The reader is left after the last ICAO entry.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace BglAnalyser
{
    class NamelistRecord
    {
        /// <summary>
        /// Must stay equal to the array length that DirNamelist.load requires.
        /// </summary>
        public const int NrValueStrings = 5;

        protected BinaryReader _reader;

        public NamelistRecord(BinaryReader reader)
        {
            _reader = reader;
        }

        public void extractNamelist(DirNamelist namelist)
        {
            List<string> regions = new List<string>();
            List<string> countries = new List<string>();
            List<string> states = new List<string>();
            List<string> cities = new List<string>();
            List<string> airports = new List<string>();

            // Every header offset is added to this start position, so the offsets are relative to
            // the record.
            long hdrOffset = _reader.BaseStream.Position;

            // extract header
            NamelistRecordHeader hdr = new NamelistRecordHeader(_reader);

            // extract stringlists
            _reader.BaseStream.Seek(hdrOffset + hdr.offsetRegions, SeekOrigin.Begin);
            // Each list is read after an absolute seek, so the order of these blocks does not
            // depend on where the previous list ended.
            decompileStringList(regions,_reader, hdr.nrRegions);

            _reader.BaseStream.Seek(hdrOffset + hdr.offsetContries, SeekOrigin.Begin);
            decompileStringList(countries, _reader, hdr.nrContries);

            _reader.BaseStream.Seek(hdrOffset + hdr.offsetStates, SeekOrigin.Begin);
            decompileStringList(states, _reader, hdr.nrStates);

            _reader.BaseStream.Seek(hdrOffset + hdr.offsetCities, SeekOrigin.Begin);
            decompileStringList(cities, _reader, hdr.nrCities);

            _reader.BaseStream.Seek(hdrOffset + hdr.offsetAiports, SeekOrigin.Begin);
            decompileStringList(airports, _reader, hdr.nrAiports);

            // fill hashtable

            _reader.BaseStream.Seek(hdrOffset + hdr.offsetIcaos, SeekOrigin.Begin);
            // Each NamelistRecordICAO consumes exactly 20 bytes (12 read and 8 skipped), so the
            // entries are read one after another.
            for (int loopIC = 0; loopIC < hdr.nrIcaos; loopIC++)
            {
                string[] values = new string[NrValueStrings];

                NamelistRecordICAO icaoRec = new NamelistRecordICAO(_reader);

                // An index at or beyond a list's count throws ArgumentOutOfRangeException from the
                // List indexer.
                values[0] = regions[icaoRec.indexRegion];
                values[1] = countries[icaoRec.indexCountry];
                values[2] = states[icaoRec.indexState];
                values[3] = cities[icaoRec.indexCity];
                values[4] = airports[icaoRec.indexAirport];

                namelist.Add(icaoRec.icao, values);
            }
        }

        /// <summary>
        /// The layout is nrStrings UInt32 offsets followed by the string data, with each offset
        /// measured from the end of the offset table. With 2 strings the table is 8 bytes, and
        /// offsets 0 and 4 point to the table end and 4 bytes after it.
        /// </summary>
        private void decompileStringList(List<string> listToFill, BinaryReader reader, UInt16 nrStrings)
        {
            List<UInt32> offsets = new List<UInt32>();

            for (ushort loopOff = 0; loopOff < nrStrings; loopOff++)
            {
                offsets.Add(reader.ReadUInt32());
            }

            long stringOffset = reader.BaseStream.Position;

            foreach (UInt32 offset in offsets)
            {
                reader.BaseStream.Seek(stringOffset + offset, SeekOrigin.Begin);

                StringBuilder str = new StringBuilder();

                char curChar;

                // ReadChar decodes with the reader's encoding (UTF-8 for the reader BglFile
                // creates) and stops at a NUL character.
                while ((curChar = reader.ReadChar()) != (char)0)
                {
                    str.Append(curChar);
                }
                // Strings are added in offset-table order, so the list position matches the index
                // the ICAO entries use.
                listToFill.Add(str.ToString());
            }
        }
    }

    internal class NamelistRecordHeader
    {
        ushort  _id;
        ushort _nrRegions;
        ushort _nrContries;
        ushort _nrStates;
        ushort _nrCities;
        ushort _nrAiports;
        ushort _nrIcaos;
        uint _offsetRegions;
        uint _offsetContries;
        uint _offsetStates;
        uint _offsetCities;
        uint _offsetAiports;
        uint _offsetIcaos;
    
        public NamelistRecordHeader(BinaryReader reader)
        {
            decompile(reader);
        }
        protected  void decompile(BinaryReader reader)
        {
            _id = reader.ReadUInt16();
            // 39 is 0x27, the same value BglSection checks for name-list sections.
            if (_id != 39)
                throw new FileLoadException(BglFile.getExceptionStrExpectedFound(this, "Id", "0x" + 39.ToString("X04"), "0x" + _id.ToString("X04")));
        
            reader.BaseStream.Seek(4, SeekOrigin.Current); // skip record size & header size            
            _nrRegions = reader.ReadUInt16();
            _nrContries = reader.ReadUInt16();
            _nrStates = reader.ReadUInt16();
            _nrCities = reader.ReadUInt16();
            _nrAiports = reader.ReadUInt16();
            _nrIcaos = reader.ReadUInt16();
            // These offsets are relative to the record start, not to the end of the header.
            _offsetRegions = reader.ReadUInt32();
            _offsetContries =  reader.ReadUInt32();
            _offsetStates = reader.ReadUInt32();
            _offsetCities= reader.ReadUInt32();
            _offsetAiports = reader.ReadUInt32();
            _offsetIcaos = reader.ReadUInt32();
        }

        public ushort nrRegions {  get { return _nrRegions; } }
        public ushort nrContries {  get { return _nrContries; } }
        public ushort nrStates {  get { return _nrStates; } }
        public ushort nrCities {  get { return _nrCities; } }
        public ushort nrAiports {  get { return _nrAiports; } }
        public ushort nrIcaos {  get { return _nrIcaos; } }
        public uint offsetRegions {  get { return _offsetRegions; } }
        public uint offsetContries {  get { return _offsetContries; } }
        public uint offsetStates { get { return _offsetStates; } }
        public uint offsetCities { get { return _offsetCities; } }
        public uint offsetAiports { get { return _offsetAiports; } }
        public uint offsetIcaos { get { return _offsetIcaos; } }
    }
}
