/*
 * Writes the scenery files the tests read, each through BglWriter: one world file with twelve
 * airports and their ILS table, an add-on file that changes Boeing Field, and an inactive file
 * holding Vancouver.
 */
using System.Collections.Generic;
using System.IO;

namespace CargoPilot.Tests
{
    /// <summary>
    /// The scenery of the stand-in Flight Simulator folder stubs/FS: real airports of the American
    /// north-west, written with BglWriter. Surfaces: 0 concrete, 1 grass, 4 asphalt; parking types:
    /// 2 ramp GA small, 3 medium, 5 ramp cargo, 9 gate medium, 10 gate heavy.
    /// </summary>
    public static class StubScenery
    {
        /// <summary>
        /// Builds an airport with the country fixed to United States; runways and parking are
        /// chained on afterwards with Rwy and Park.
        /// </summary>
        static TAirport Apt(string icao, string name, string city, string state, double lat, double lon, double altM)
        {
            return new TAirport { Icao = icao, Name = name, City = city, State = state, Country = "United States", Lat = lat, Lon = lon, AltM = altM };
        }

        public static void Write(string fsDir)
        {
            // Each Rwy gives a runway number and a surface code, plus an ident when the runway has
            // an ILS; that ident joins it to an entry of the ils list. KAWO's runways carry none,
            // which the flight briefing shows as dashes.
            var world = new List<TAirport>
            {
                Apt("KSEA", "Seattle-Tacoma Intl", "Seattle", "Washington", 47.4490, -122.3093, 131).Rwy(16, 0, 11900, "ISNQ").Rwy(13, 4, 9426).Park(10, 36, 1).Park(9, 25, 2).Park(5, 30, 3),
                Apt("KBFI", "Boeing Fld King Co Intl", "Seattle", "Washington", 47.5300, -122.3020, 6).Rwy(13, 4, 10000, "IBFI").Rwy(14, 4, 3710).Park(2, 10, 1).Park(5, 30, 2),
                Apt("KPWT", "Bremerton National", "Bremerton", "Washington", 47.4902, -122.7648, 135).Rwy(2, 4, 6000).Park(2, 10, 1).Park(3, 15, 2),
                Apt("KPAE", "Snohomish Co", "Everett", "Washington", 47.9063, -122.2816, 185).Rwy(16, 4, 9010, "IPAE").Park(3, 15, 1).Park(5, 30, 2),
                Apt("KAWO", "Arlington Muni", "Arlington", "Washington", 48.1608, -122.1590, 43).Rwy(16, 4, 5332).Rwy(11, 1, 2600).Park(2, 10, 1).Park(3, 15, 2),
                Apt("KPDX", "Portland Intl", "Portland", "Oregon", 45.5887, -122.5975, 9).Rwy(10, 4, 11000, "IPDX").Rwy(3, 4, 6000).Park(9, 25, 1).Park(5, 30, 2),
                Apt("KGEG", "Spokane Intl", "Spokane", "Washington", 47.6199, -117.5338, 723).Rwy(3, 0, 11002, "IGEG").Rwy(8, 4, 8199).Park(9, 25, 1).Park(3, 15, 2),
                Apt("KBOI", "Boise Air Terminal", "Boise", "Idaho", 43.5644, -116.2228, 874).Rwy(10, 4, 10000, "IBOI").Park(5, 30, 1).Park(3, 15, 2),
                Apt("KSAC", "Sacramento Executive", "Sacramento", "California", 38.5125, -121.4935, 7).Rwy(2, 4, 5503).Rwy(12, 1, 2800).Park(2, 10, 1).Park(5, 30, 2),
                Apt("KMRY", "Monterey Peninsula", "Monterey", "California", 36.5870, -121.8430, 78).Rwy(10, 4, 7175, "IMRY").Park(3, 15, 1).Park(5, 30, 2),
                Apt("KSFO", "San Francisco Intl", "San Francisco", "California", 37.6189, -122.3750, 4).Rwy(28, 4, 11870, "ISFO").Rwy(1, 4, 7650).Park(10, 36, 1).Park(5, 30, 2),
                Apt("KLAX", "Los Angeles Intl", "Los Angeles", "California", 33.9425, -118.4081, 38).Rwy(25, 0, 12091, "ILAX").Park(10, 36, 1).Park(5, 30, 2),
            };
            // KSEA's 111.70 here is the value the start-up test reads back as the ILS frequency of
            // runway 16.
            var ils = new List<TIls>
            {
                new TIls { Airport = "KSEA", Ident = "ISNQ", FreqMHz = 111.70 }, new TIls { Airport = "KBFI", Ident = "IBFI", FreqMHz = 110.90 },
                new TIls { Airport = "KPAE", Ident = "IPAE", FreqMHz = 109.30 }, new TIls { Airport = "KPDX", Ident = "IPDX", FreqMHz = 111.30 },
                new TIls { Airport = "KGEG", Ident = "IGEG", FreqMHz = 110.30 }, new TIls { Airport = "KBOI", Ident = "IBOI", FreqMHz = 109.90 },
                new TIls { Airport = "KSFO", Ident = "ISFO", FreqMHz = 109.55 }, new TIls { Airport = "KMRY", Ident = "IMRY", FreqMHz = 110.70 }, new TIls { Airport = "KLAX", Ident = "ILAX", FreqMHz = 111.10 },
            };
            // the add-on layer takes Boeing Field's short runway away and adds a cargo ramp
            TAirport bfi = Apt("KBFI", "Boeing Fld King Co Intl", "Seattle", "Washington", 47.5300, -122.3020, 6).Park(5, 30, 3);
            // Deleting runway 14 in the add-on file is what leaves only 13 and 31 at KBFI once the
            // scenery is loaded.
            bfi.DeleteRunways.Add(14);
            // The three scenery folders are created first, so each file below has a directory to
            // be written into.
            foreach (string dir in new[] { "Scenery/World/Scenery", "Addon Scenery/Scenery", "Inactive Scenery/Scenery" })
                Directory.CreateDirectory(Path.Combine(fsDir, dir));
            // Only the world file carries the ILS table; the add-on and inactive files pass an
            // empty one.
            BglWriter.Write(Path.Combine(fsDir, "Scenery/World/Scenery/APX_NW.bgl"), world, ils, true);
            BglWriter.Write(Path.Combine(fsDir, "Addon Scenery/Scenery/KBFI_update.bgl"), new[] { bfi }, new TIls[0], false);
            // Vancouver sits in the inactive folder, and the start-up test expects it not to be
            // loaded.
            BglWriter.Write(Path.Combine(fsDir, "Inactive Scenery/Scenery/CYVR.bgl"),
                new[] { new TAirport { Icao = "CYVR", Name = "Vancouver Intl", City = "Vancouver", Country = "Canada", Lat = 49.1939, Lon = -123.1844 }.Rwy(8, 4, 11500) }, new TIls[0], true);
        }
    }
}
