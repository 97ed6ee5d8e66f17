/*
 * Builds small binary scenery files for the tests from TAirport, TRunway, TParking and TIls
 * objects. Write gathers up to three sections (airports, ILS, and an optional name list), each
 * made of records that Record prefixes with an id and a total length. Header, pointer-table and
 * size fields are reserved as zeros and filled in once their offsets are known. Coordinates are
 * packed by Lon and Lat, identifiers by Code, and each airport record nests its runway, parking
 * and delete records.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

// Writes small FS2004 scenery files in the layout BglAnalyser reads; the stand-in scenery under
// stubs/FS was written with it (StubScenery.Write).
namespace CargoPilot.Tests
{
    class TRunway
    {
        public int Number, Surface; public float LengthM, WidthM, Heading; public double Lat, Lon;
        public string Ils = "", SecIls = "";
    }

    class TParking
    {
        public int Name = 1, Type, Number; public float RadiusM; public double Lat, Lon;
    }

    class TAirport
    {
        public string Icao, Name, City, State = "", Country, Region = "North America";
        public double Lat, Lon, AltM;
        public List<TRunway> Runways = new List<TRunway>();
        public List<TParking> Parkings = new List<TParking>();
        public List<int> DeleteRunways = new List<int>();   // runway numbers (primary end) to delete

        /// <summary>
        /// Takes the airport's Lat and Lon at the time of the call, so they must be set first, as
        /// the object initializers do. The length is converted to metres: 11900 ft gives about
        /// 3627.1 plus 0.5. The heading is the number times 10, so runway 16 gets 160.
        /// </summary>
        public TAirport Rwy(int number, int surface, float lengthFt, string ils = "")
        {
            Runways.Add(new TRunway { Number = number, Surface = surface, LengthM = lengthFt / 3.28084f + 0.5f, WidthM = 45,
                Heading = number * 10, Lat = Lat, Lon = Lon, Ils = ils });
            return this;
        }

        public TAirport Park(int type, float radiusM, int number)
        {
            // Each parking sits 0.001 degree north of the airport.
            Parkings.Add(new TParking { Type = type, RadiusM = radiusM, Number = number, Lat = Lat + 0.001, Lon = Lon });
            return this;
        }
    }

    class TIls
    {
        /// <summary>
        /// Lat and Lon stay 0 unless they are set.
        /// </summary>
        public string Airport, Ident; public double FreqMHz, Lat, Lon; public byte Type = 4;
    }

    static class BglWriter
    {
        /// <summary>
        /// Packs the string in base 38, with digits taking 2 to 11 and capitals 12 and up. "KSEA"
        /// is 22, 30, 16, 12, which gives ((22*38+30)*38+16)*38+12 = 1251124; an empty string gives
        /// 0.
        /// </summary>
        public static uint Code(string s)
        {
            uint v = 0;
            foreach (char c in s)
                v = v * 38 + (uint)(char.IsDigit(c) ? c - '0' + 2 : c - 'A' + 12);
            return v;
        }

        /// <summary>
        /// Maps -180..180 onto 0..0x30000000, so longitude 0 becomes 0x18000000.
        /// </summary>
        static int Lon(double lon) { return (int)Math.Round((lon + 180.0) * 0x30000000 / 360.0); }
        /// <summary>
        /// Latitude counts down from the north: 90 gives 0 and -90 gives 0x20000000.
        /// </summary>
        static int Lat(double lat) { return (int)Math.Round((90.0 - lat) * 0x20000000 / 180.0); }

        public static void Write(string file, IList<TAirport> airports, IList<TIls> ils, bool names)
        {
            var sections = new List<KeyValuePair<uint, byte[][]>>();
            if (airports.Count > 0)
                sections.Add(new KeyValuePair<uint, byte[][]>(0x03, Records(airports, AirportRecord)));
            if (ils.Count > 0)
                sections.Add(new KeyValuePair<uint, byte[][]>(0x13, Records(ils, IlsRecord)));
            if (names && airports.Count > 0)
                sections.Add(new KeyValuePair<uint, byte[][]>(0x27, new[] { NameList(airports) }));

            var ms = new MemoryStream();
            var w = new BinaryWriter(ms);
            // These fields total 2+2+4+12+4 = 24 bytes, and the padding brings the header to 0x38
            // bytes, the value written as its third field.
            w.Write((ushort)0x0201); w.Write((ushort)0x1992); w.Write((uint)0x38);
            w.Write(new byte[12]); w.Write((uint)sections.Count); w.Write(new byte[0x38 - 24]);
            long pointers = ms.Position;
            // Twenty zero bytes per section, filled in after the sections have been written.
            w.Write(new byte[20 * sections.Count]);
            var offsets = new List<uint>();
            foreach (var s in sections)
            {
                offsets.Add((uint)ms.Position);
                long header = ms.Position;
                w.Write(new byte[16]);
                uint dataStart = (uint)ms.Position;
                foreach (byte[] r in s.Value) w.Write(r);
                uint size = (uint)(ms.Position - dataStart);
                long end = ms.Position;
                // Goes back to fill the section's 16-byte header (id, record count, data start,
                // data size), then returns to the end so the next section follows on.
                ms.Position = header;
                w.Write(s.Key); w.Write((uint)s.Value.Length); w.Write(dataStart); w.Write(size);
                ms.Position = end;
            }
            ms.Position = pointers;
            for (int i = 0; i < sections.Count; i++)
            {
                // Each pointer entry holds the id, two 1s, the offset of the section header, and
                // 0.
                w.Write(sections[i].Key); w.Write((uint)1); w.Write((uint)1); w.Write(offsets[i]); w.Write((uint)0);
            }
            File.WriteAllBytes(file, ms.ToArray());
        }

        static byte[][] Records<T>(IList<T> items, Func<T, byte[]> write)
        {
            var list = new List<byte[]>();
            foreach (T item in items) list.Add(write(item));
            return list.ToArray();
        }

        static byte[] Record(ushort id, Action<BinaryWriter> body)
        {
            var ms = new MemoryStream();
            var w = new BinaryWriter(ms);
            w.Write(id); w.Write((uint)0);
            body(w);
            // The size covers the whole record, including its 6-byte id and size prefix; an empty
            // body gives 6.
            ms.Position = 2; w.Write((uint)ms.Length);
            return ms.ToArray();
        }

        static byte[] AirportRecord(TAirport a)
        {
            return Record(0x3C, w =>
            {
                w.Write((byte)a.Runways.Count); w.Write(new byte[5]);
                w.Write(Lon(a.Lon)); w.Write(Lat(a.Lat)); w.Write((int)(a.AltM * 1000));
                w.Write(new byte[16]);
                w.Write(Code(a.Icao) << 5); w.Write((uint)0);
                // Nested records go inside the outer body, so the airport's size includes them.
                foreach (TRunway r in a.Runways)
                    w.Write(Record(0x0004, rw =>
                    {
                        rw.Write((ushort)r.Surface);
                        rw.Write((byte)r.Number); rw.Write((byte)0);
                        // The opposite end of the runway: 16 gives 34, 14 gives 32, 18 gives 36.
                        rw.Write((byte)((r.Number + 18 - 1) % 36 + 1)); rw.Write((byte)0);
                        rw.Write(Code(r.Ils)); rw.Write(Code(r.SecIls));
                        rw.Write(Lon(r.Lon)); rw.Write(Lat(r.Lat)); rw.Write((int)(a.AltM * 1000));
                        rw.Write(r.LengthM); rw.Write(r.WidthM); rw.Write(r.Heading);
                        rw.Write(new byte[8]);
                    }));
                if (a.Parkings.Count > 0)
                    w.Write(Record(27, pw =>
                    {
                        pw.Write((ushort)a.Parkings.Count);
                        foreach (TParking p in a.Parkings)
                        {
                            // Packs name, type and number into one value; type 10, number 1 gives
                            // 1 | 2560 | 4096 = 6657.
                            pw.Write((uint)(p.Name | (p.Type << 8) | (p.Number << 12)));
                            pw.Write(p.RadiusM); pw.Write(0f); pw.Write(Lon(p.Lon)); pw.Write(Lat(p.Lat));
                        }
                    }));
                if (a.DeleteRunways.Count > 0)
                    w.Write(Record(51, dw =>
                    {
                        dw.Write((ushort)0); dw.Write((byte)a.DeleteRunways.Count); dw.Write(new byte[3]);
                        foreach (int n in a.DeleteRunways)
                        {
                            // Each deleted runway is four bytes, holding both ends: 13 is written
                            // as 0, 13, 31, 0.
                            dw.Write((byte)0); dw.Write((byte)n); dw.Write((byte)((n + 18 - 1) % 36 + 1)); dw.Write((byte)0);
                        }
                    }));
            });
        }

        static byte[] IlsRecord(TIls i)
        {
            return Record(19, w =>
            {
                w.Write(i.Type); w.Write((byte)0);
                w.Write(Lon(i.Lon)); w.Write(Lat(i.Lat)); w.Write(0);
                // Hertz as an int, so 111.7 gives 111700000; the rounding guards against the
                // product landing just below.
                w.Write((int)Math.Round(i.FreqMHz * 1000000)); w.Write(20000f); w.Write(0f);
                w.Write(Code(i.Ident) << 5); w.Write(Code(i.Airport) << 11);
            });
        }

        /// <summary>
        /// Builds five string tables (region, country, state, city and name), each holding the
        /// per-string offsets followed by the strings, and then an index entry per airport. A
        /// 24-byte table of six offsets, the fifth table pointing at the index, is written once all
        /// positions are known.
        /// </summary>
        static byte[] NameList(IList<TAirport> airports)
        {
            var tables = new List<string>[5];
            for (int t = 0; t < 5; t++) tables[t] = new List<string>();
            foreach (TAirport a in airports)
            {
                tables[0].Add(a.Region); tables[1].Add(a.Country); tables[2].Add(a.State);
                tables[3].Add(a.City); tables[4].Add(a.Name);
            }
            var ms = new MemoryStream();
            var w = new BinaryWriter(ms, Encoding.ASCII);
            w.Write((ushort)39); w.Write((uint)0);
            for (int t = 0; t < 5; t++) w.Write((ushort)airports.Count);
            w.Write((ushort)airports.Count);
            long offsetPos = ms.Position;
            w.Write(new byte[24]);
            var offsets = new uint[6];
            for (int t = 0; t < 5; t++)
            {
                offsets[t] = (uint)ms.Position;
                var strings = new MemoryStream();
                foreach (string s in tables[t])
                {
                    // The offset into this table's string block, written before the string itself,
                    // so "Seattle" twice gives offsets 0 and 8.
                    w.Write((uint)strings.Length);
                    byte[] b = Encoding.ASCII.GetBytes(s + "\0");
                    strings.Write(b, 0, b.Length);
                }
                w.Write(strings.ToArray());
            }
            offsets[5] = (uint)ms.Position;
            for (int i = 0; i < airports.Count; i++)
            {
                // Each entry is 20 bytes, and entry i points at string i in every table.
                w.Write((byte)i); w.Write((byte)i); w.Write((ushort)(i << 4)); w.Write((ushort)i); w.Write((ushort)i);
                w.Write(Code(airports[i].Icao) << 5); w.Write(new byte[8]);
            }
            ms.Position = offsetPos;
            foreach (uint o in offsets) w.Write(o);
            ms.Position = 2; w.Write((uint)ms.Length);
            return ms.ToArray();
        }
    }
}
