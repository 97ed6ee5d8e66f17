/*
 * Tests BglFiles.loadAirports against small scenery files that BglWriter writes into a fresh
 * temporary folder, together with a scenery.cfg naming three areas. xUnit builds a new instance
 * for each test, so every test gets its own root, which Dispose deletes. Load runs a single load
 * and records what the callbacks report in lists the asserts then check. The last test covers TIni
 * reading and writing on its own.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BglAnalyser;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CargoPilot.Tests
{
    public class BglFilesTests : IDisposable
    {
        readonly string root = Path.Combine(Path.GetTempPath(), "bgltest" + Guid.NewGuid().ToString("N"));
        readonly string cache;
        readonly string cfg;
        /// <summary>
        /// Filled by the callbacks: files loaded, files that are not scenery, and a file path with
        /// its error text.
        /// </summary>
        readonly List<string> ok = new List<string>(), wrong = new List<string>(), errors = new List<string>();
        readonly List<string> progress = new List<string>();

        /// <summary>
        /// A new object on each call, so runways and parkings chained onto one copy never reach
        /// another.
        /// </summary>
        static TAirport Seattle()
        {
            return new TAirport { Icao = "KSEA", Name = "Seattle-Tacoma Intl", City = "Seattle", State = "Washington", Country = "United States", Lat = 47.449, Lon = -122.309, AltM = 131 };
        }

        public BglFilesTests()
        {
            cache = Path.Combine(root, "cache");
            Directory.CreateDirectory(cache);
            foreach (string d in new[] { "World/Scenery", "Addon/Scenery", "Off/Scenery" })
                Directory.CreateDirectory(Path.Combine(root, d));
            // the higher layer comes first in the file, so only sorting by layer merges it last
            cfg = Path.Combine(root, "scenery.cfg");
            // Area.003 is inactive, so its airport KOFF must never show up in a load.
            File.WriteAllText(cfg, "[General]\nTitle=FS9\n[Area.001]\nLocal=Addon\nLayer=2\nActive=TRUE\n" +
                "[Area.002]\nLocal=World\nLayer=1\nActive=TRUE\n[Area.003]\nLocal=Off\nLayer=3\nActive=FALSE\n");
            // KSEA's base layer has runway 16/34 with ILS ident ISNQ, runway 13/31, and two
            // parkings.
            TAirport sea = Seattle().Rwy(16, 0, 11900, "ISNQ").Rwy(13, 4, 5000).Park(10, 30, 1).Park(2, 8, 2);
            TAirport bfi = new TAirport { Icao = "KBFI", Name = "Boeing Fld King Co Intl", City = "Seattle", Country = "United States", Lat = 47.53, Lon = -122.302 }.Rwy(14, 4, 10000);
            // Only this file carries the name list; the two ILS records are tied to KSEA, and ISNQ
            // matches runway 16's ident.
            BglWriter.Write(Path.Combine(root, "World/Scenery/world.bgl"), new[] { sea, bfi },
                new[] { new TIls { Airport = "KSEA", Ident = "ISNQ", FreqMHz = 111.7 }, new TIls { Airport = "KSEA", Ident = "SEA", FreqMHz = 116.8, Type = 1 } }, true);
            // The upper layer adds 14/32 and deletes 13, which takes 13/31 out of the merged
            // airport.
            TAirport seaNew = Seattle().Rwy(14, 4, 8000).Park(5, 20, 7);
            seaNew.DeleteRunways.Add(13);
            BglWriter.Write(Path.Combine(root, "Addon/Scenery/addon.bgl"), new[] { seaNew }, new TIls[0], false);
            BglWriter.Write(Path.Combine(root, "Off/Scenery/off.bgl"), new[] { new TAirport { Icao = "KOFF", Name = "Off", City = "Off", Country = "Off" } }, new TIls[0], true);
        }

        public void Dispose()
        {
            Directory.Delete(root, true);
        }

        DirAirportData Load(BglFiles.LoadMode mode, string cfgFile = null)
        {
            ok.Clear(); wrong.Clear(); errors.Clear(); progress.Clear();
            var airports = new DirAirportData();
            // The progress callback records "done/total"; the second callback is ignored.
            BglFiles.loadAirports(cfgFile ?? cfg, cache, airports, mode, (total, done) => progress.Add(done + "/" + total),
                s => { }, f => ok.Add(f), f => wrong.Add(f), (f, e) => errors.Add(f + ": " + e));
            return airports;
        }

        [Fact]
        public void LoadsActiveAreasInLayerOrderWithNamesIlsParkingAndDeletes()
        {
            // a later file that defines runway 16 again, with no delete record, merges without an error
            BglWriter.Write(Path.Combine(root, "Addon/Scenery/addon2.bgl"), new[] { Seattle().Rwy(16, 0, 11900, "ISNQ") }, new TIls[0], false);
            DirAirportData airports = Load(BglFiles.LoadMode.ReadFiles);

            // KOFF is absent because its area is inactive.
            Assert.Equal(new[] { "KBFI", "KSEA" }, airports.Keys.ToArray());
            BglAirportData sea = airports["KSEA"];
            Assert.Equal("Seattle-Tacoma Intl", sea.name);
            Assert.Equal("Seattle", sea.city);
            Assert.Equal("Washington", sea.state_Prov);
            Assert.Equal("United States", sea.country);
            Assert.Equal(47.449, sea.lat, 4);
            Assert.Equal(-122.309, sea.lon, 4);
            // 16/34 and 13/31 from World, 14/32 added by Addon, 13/31 deleted, and 16 written
            // again by addon2, which leaves {14,16,32,34}.
            Assert.Equal(new[] { "14", "16", "32", "34" }, sea.RwyIx.Keys.ToArray());
            // The frequency comes from the ISNQ ILS record, reaching runway 16 through its ident.
            Assert.Equal(111.7, sea.RwyIx["16"].ilsFrequency, 3);
            // 11900 ft was written in metres, so the range allows for the round trip.
            Assert.InRange(sea.RwyIx["16"].length, 11899, 11901);
            Assert.False(sea.RwyIx["14"].hasILS);
            // Two parkings come from World and one from Addon, in that order.
            Assert.Equal(new[] { "Gate Heavy", "Ramp GA Small", "Ramp Cargo" }, sea.ParkIx.Select(p => p.type).ToArray());
            // The total is 2 because only the World and Addon areas are active, even though Addon
            // holds two files.
            Assert.Equal(new[] { "0/2", "1/2", "2/2" }, progress.ToArray());
            Assert.Empty(errors);
        }

        [Fact]
        public void CacheIsWrittenReadBackAndRenewedWhenAFileChanges()
        {
            Load(BglFiles.LoadMode.ReadFiles);
            // The first load leaves one cache file for each active area.
            Assert.Equal(2, Directory.GetFiles(cache, "*.bin").Length);
            Assert.All(ok, f => Assert.EndsWith(".bgl", f));

            // unchanged files: both folders come from their cache files, kept across runs
            DirAirportData cached = Load(BglFiles.LoadMode.ReadCacheChecked);
            Assert.Equal(2, ok.Count);
            Assert.All(ok, f => Assert.EndsWith(".bin", f));
            Assert.Equal(new[] { "14", "16", "32", "34" }, cached["KSEA"].RwyIx.Keys.ToArray());
            Assert.Equal("Seattle-Tacoma Intl", cached["KSEA"].name);

            // a changed file is parsed again and its cache renewed
            string world = Path.Combine(root, "World/Scenery/world.bgl");
            BglWriter.Write(world, new[] { new TAirport { Icao = "KPAE", Name = "Snohomish Co", City = "Everett", Country = "United States", Lat = 47.9, Lon = -122.28 }.Rwy(16, 0, 9000), Seattle().Rwy(13, 4, 5000) }, new TIls[0], true);
            // Pushes the write time past that of the first load, so the file reads as changed.
            File.SetLastWriteTimeUtc(world, DateTime.UtcNow.AddMinutes(1));
            DirAirportData changed = Load(BglFiles.LoadMode.ReadCacheChecked);
            Assert.Contains(ok, f => f.EndsWith("world.bgl"));
            // KBFI drops out because the rewritten world.bgl no longer holds it.
            Assert.Equal(new[] { "KPAE", "KSEA" }, changed.Keys.ToArray());
            // The cache was renewed in place, not added to: there are still two files.
            Assert.Equal(2, Directory.GetFiles(cache, "*.bin").Length);

            // unchecked: every cache file is loaded without reading the scenery configuration
            DirAirportData unchecked_ = Load(BglFiles.LoadMode.ReadCacheUnchecked, Path.Combine(root, "missing.cfg"));
            Assert.Equal(new[] { "KPAE", "KSEA" }, unchecked_.Keys.ToArray());
            Assert.Equal("Everett", unchecked_["KPAE"].city);
            // the upper layer's delete of 13/31 holds, as in the checked load
            Assert.Equal(new[] { "14", "32" }, changed["KSEA"].RwyIx.Keys.ToArray());
            Assert.Equal(changed["KSEA"].RwyIx.Keys, unchecked_["KSEA"].RwyIx.Keys);
        }

        [Fact]
        public void FilesThatAreNoSceneryOrDamagedGoToTheirCallbacks()
        {
            string dir = Path.Combine(root, "World/Scenery");
            File.WriteAllText(Path.Combine(dir, "readme.bgl"), "not a scenery file");
            byte[] good = File.ReadAllBytes(Path.Combine(dir, "world.bgl"));
            // The first half of a valid file, which should reach the error callback rather than
            // the not-scenery one.
            File.WriteAllBytes(Path.Combine(dir, "broken.bgl"), good.Take(good.Length / 2).ToArray());

            DirAirportData airports = Load(BglFiles.LoadMode.ReadFiles);

            Assert.Equal(new[] { "readme.bgl" }, wrong.Select(Path.GetFileName).ToArray());
            Assert.Single(errors);
            Assert.StartsWith(Path.Combine(dir, "broken.bgl"), errors[0]);
            // KSEA still loads from world.bgl next to the bad files.
            Assert.Contains("KSEA", airports.Keys);
        }

        [Fact]
        public void TIniReadsWhatItWroteAndKeepsTheRest()
        {
            string file = Path.Combine(root, "test.ini");
            var ini = new ZenlavoUtils.TIniFile.TIni(file);
            // The file does not exist yet, so the default comes back.
            Assert.Equal("none", ini.ReadString("Main", "Key", "none"));
            // Holds a leading comment, a spaced key, a quoted value, and a blank line closing
            // [Main].
            File.WriteAllText(file, "; comment\n[Main]\nKey = one\nOther=\"quoted\"\n\n[Next]\nN=5\n");

            ini = new ZenlavoUtils.TIniFile.TIni(file);
            // Different casing still finds the existing section and key.
            ini.WriteValue("main", "KEY", "two");
            ini.WriteValue("Main", "Added", "three");
            // The section does not exist, so it is appended at the end.
            ini.WriteValue("New", "X", "4");

            // A new instance reads from disk, so the asserts check what was actually written.
            ini = new ZenlavoUtils.TIniFile.TIni(file);
            Array sections = new string[0];
            ini.ReadSections(ref sections);
            Assert.Equal(new[] { "Main", "Next", "New" }, (string[])sections);
            Assert.Equal("two", ini.ReadString("MAIN", "key"));
            Assert.Equal("quoted", ini.ReadString("Main", "Other"));
            Assert.Equal("three", ini.ReadString("Main", "Added"));
            Assert.Equal(5, ini.ReadInteger("next", "n", -1));
            Assert.Equal(-1, ini.ReadInteger("Next", "missing", -1));
            Assert.Equal(4, ini.ReadInteger("New", "X", -1));
            // The comment line read at the start survives all three writes.
            Assert.StartsWith("; comment", File.ReadAllText(file));
        }
    }
}
