using System;
using System.Collections.Generic;
using System.Globalization;
using CPilot;
using ZenlavoUtils;

namespace CargoPilot.Tests
{
    static class Flights
    {
        // a flight from the first base with two packages, as the planning screen creates it
        public static void Create(string destination)
        {
            CPAirport dep = CPPlayer.PlayerAptList[0], dest = CPAirportList.AptIx[destination];
            CPPlayer.PlayerFPAircraft = CPPlayer.PlayerAcftIx[0];
            CPPlayer.PlayerCargoIx = new CPCargo { depApt = dep, destApt = dest };
            CPPlayer.PlayerCargoIx.cargoIx.Add(new CPCargoPackage(CPCargoCatList.cargoCatIx[1], dep, dest, 300, DateTime.Now.AddDays(2), false));
            CPPlayer.PlayerCargoIx.cargoIx.Add(new CPCargoPackage(CPCargoCatList.cargoCatIx[4], dep, dest, 500, DateTime.Now.AddDays(2), false));
            CPPlayer.saveCargo();
            CPPlayer.createFlight();
        }

        /// <summary>
        /// The log the tracker module writes: what the flight plan named, the times at the gate,
        /// takeoff and landing (at the destination, an hour after takeoff), fuel, slew, sink rate,
        /// then ten blocks of stress readings (label, count, duration and value pairs), the seventh
        /// being overspeed. The landing may lie north (or south) of the destination's point.
        /// </summary>
        public static void WriteTrackerLog(string profile, double sinkRate, int overspeedSeconds, double landingNorthNm = 0)
        {
            CultureInfo en = CultureInfo.InvariantCulture;
            CPAirport dest = CPPlayer.PlayerCargoIx.destApt;
            DateTime takeoff = DateTime.UtcNow.Date.AddHours(10), landing = takeoff.AddHours(1);
            string ac = CPPlayer.PlayerFPAircraft.ToString();
            var log = new List<string> { "StartOfTrackerLog", profile, ac, ac, ac, ac, CPPlayer.PlayerFP.flightNumber,
                                         CPPlayer.PlayerCargoIx.depApt.ICAO, dest.ICAO, "", "" };
            Action<DateTime> time = t => log.AddRange(new[] { t.Year.ToString(), t.DayOfYear.ToString(), t.Hour.ToString(), t.Minute.ToString() });
            time(takeoff.AddMinutes(-20)); log.AddRange(new[] { "", "" });
            time(takeoff.AddMinutes(-20)); log.AddRange(new[] { "", "" });
            time(takeoff); log.AddRange(new[] { CPPlayer.PlayerCargoIx.depApt.lat.ToString(en), CPPlayer.PlayerCargoIx.depApt.lon.ToString(en), "800", "", "" });
            time(landing); log.AddRange(new[] { (dest.lat + landingNorthNm / 60).ToString(en), dest.lon.ToString(en), "800", "", "" });
            log.AddRange(new[] { "3600", "", "", "100.5", "95", "60", "58", "", "", "", "0", sinkRate.ToString(en), "1" });
            for (int block = 0; block < 10; block++)
            {
                log.Add("block" + block);
                if (block == 6 && overspeedSeconds > 0)
                    log.AddRange(new[] { "1", overspeedSeconds.ToString(), "12.5" });
                else
                    log.Add("0");
            }
            CPList<string> file = new CPList<string>();
            file.AddRange(log);
            file.saveToFile(FileMgr.getFilename(FileMgr.FileType.CPTrackerLog, CPPlayer.filePrefix));
        }
    }
}
