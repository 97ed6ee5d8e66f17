using System;
using System.Collections.Generic;
using System.IO;

namespace BglAnalyser
{
    /// <summary>
    /// Reads one scenery file section by section, and joins names and ILS frequencies to the
    /// airports once every file is read.
    /// </summary>
    public class BglFile
    {
        /// <summary>
        /// Returns false when the file does not start with a scenery file header.
        /// </summary>
        public static bool extractAirports(string file, DirAirportData airports, DirNamelist namelist, DirIls ilsData)
        {
            using (BinaryReader reader = new BinaryReader(new FileStream(file, FileMode.Open, FileAccess.Read)))
            {
                if (reader.BaseStream.Length < 2)
                    return false;
                BglFileHeader header = new BglFileHeader(reader);
                if (!header.isValid)
                    return false;
                header.decompile();
                for (uint i = 0; i < header.nrSectionPointers; i++)
                {
                    BglSection section = new BglSection(reader);
                    section.extractAirportData(airports);
                    section.extractIlsData(ilsData);
                    section.extractNamelist(namelist);
                }
            }
            return true;
        }

        public static void combineAirportData(DirAirportData airports, DirNamelist namelist, DirIls ilsData)
        {
            foreach (KeyValuePair<string, BglAirportData> airport in airports)
            {
                string[] names;
                if (namelist.TryGetValue(airport.Key, out names))
                    airport.Value.setNames(names);
                airport.Value.setIls(ilsData);
            }
        }

        public static string getExceptionStrExpectedFound(object source, string field, string expected, string found)
        {
            return source.GetType().Name + ": " + field + " expected " + expected + ", found " + found;
        }
    }
}
