/*
 * Holds one assigned flight and produces its two text outputs. loadACforFlight stores a copy of
 * the cargo list and its total weight. AssignFlight then sets the aircraft, airports, departure
 * time, flight number, waypoints and parking spot. From those fields it writes the briefing into
 * the caller's list and the tracker flight plan to a file. On a fresh instance, calling
 * AssignFlight before loadACforFlight gives a briefing with no cargo and a payload of 0.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using MsgFile;
using CargoPilot;
using CPilot;
using ZenlavoUtils;

/// <summary>
/// The flight to be flown: aircraft, airports, departure time, waypoints, the briefing and the
/// flight plan that the simulator's tracker module reads.
/// </summary>
class CPFlightplan
{
    internal class Waypoint
    {
        public double Lat;
        public double Lon;
        public Waypoint(double lat, double lon) { Lat = lat; Lon = lon; }
    }

    public List<Waypoint> FPWaypoint = new List<Waypoint>();
    public CPAircraft aircraft;
    public CPAirport depApt;
    public CPAirport destApt;
    public DateTime departureTime;
    public string flightNumber = "";
    public CPParking parking;
    double _payload;
    List<CPCargoPackage> _cargo = new List<CPCargoPackage>();

    // great circle distance in NM
    public static double GCDistance(double lat1, double lon1, double lat2, double lon2)
    {
        // Uses the haversine formula on degrees turned into radians, and the last line scales the
        // central angle to nautical miles. Example: one degree of latitude along a meridian gives
        // an angle of 0.01745 rad and about 60.04 NM.
        double rad = Math.PI / 180;
        double dLat = (lat2 - lat1) * rad;
        double dLon = (lon2 - lon1) * rad;
        double a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) +
                   Math.Cos(lat1 * rad) * Math.Cos(lat2 * rad) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
        return 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a)) * 3440.065;
    }

    public void loadACforFlight(CPAircraft ac, List<CPCargoPackage> cargo)
    {
        // The list is copied, so later changes to the caller's list do not change what the
        // briefing lists.
        _cargo = new List<CPCargoPackage>(cargo);
        _payload = 0;
        foreach (CPCargoPackage pck in cargo)
            _payload += pck.weight;
    }

    public void AssignFlight(CPAircraft ac, CPAirport dep, CPAirport dest, DateTime gameTime, int prepTime, ref CPList<string> briefing)
    {
        aircraft = ac;
        depApt = dep;
        destApt = dest;
        // prepTime counts minutes after the game time.
        departureTime = gameTime.AddMinutes(prepTime);
        // Next with an exclusive upper bound gives 100 to 999, so the number always has three
        // digits.
        flightNumber = CPConstants.random.Next(100, 1000).ToString();
        FPWaypoint.Clear();
        FPWaypoint.Add(new Waypoint(dep.lat, dep.lon));
        FPWaypoint.Add(new Waypoint(dest.lat, dest.lon));

        // the smallest spot that takes the aircraft's wing span comes first
        parking = null;
        // The radius is half the wing span, converted from feet by ftPerM. An airport with no
        // parking spots leaves parking null, which the briefing shows as the no parking message.
        dep.setACRadius(ac.cstmWingspan / CPConstants.ftPerM / 2);
        dep.ParkIx.Sort();
        if (dep.ParkIx.Count > 0)
            parking = dep.ParkIx[0];

        // Both writers read the fields set above, so these calls must stay after them.
        writeBriefing(briefing);
        writeTrackerFlightplan();
    }

    void writeBriefing(CPList<string> briefing)
    {
        string delim = "--------- --------- --------- --------- --------- ---------";
        // Labels are padded to 20 columns so that the values line up, and the weights in the cargo
        // lines are right aligned in 10 columns.
        int pad = 20;
        briefing.Clear();
        briefing.Add(CPPlayer.companyName.ToUpper() + "-FOPS FLIGHT BRIEFING  1.0");
        briefing.Add(delim);
        briefing.Add(MsgMgr.getMsg("Briefing_Flight").PadRight(pad) + CPPlayer.callsign + flightNumber);
        briefing.Add(MsgMgr.getMsg("Briefing_Route").PadRight(pad) + depApt.ICAO + "-" + destApt.ICAO + "  " +
                     CPAirportList.GCDistance(depApt, destApt).ToString("F0") + " NM");
        briefing.Add(MsgMgr.getMsg("Briefing_Departure").PadRight(pad) + departureTime.ToString("g"));
        briefing.Add(MsgMgr.getMsg("Briefing_Aircraft").PadRight(pad) + aircraft.qualifName());
        briefing.Add(MsgMgr.getMsg("Briefing_Payload").PadRight(pad) + _payload.ToString("F0") + " lbs");
        briefing.Add(MsgMgr.getMsg("Briefing_Parking").PadRight(pad) +
                     (parking == null ? MsgMgr.getMsg("Briefing_NoParking") : parking.ToString()));
        briefing.Add(delim);
        foreach (CPAirport apt in new CPAirport[] { depApt, destApt })
        {
            briefing.Add(apt.qualifName());
            foreach (CPRunway rwy in apt.RwyIx.Values)
                rwy.showData_Brf(ref briefing);
            briefing.Add("");
        }
        briefing.Add(delim);
        briefing.Add(MsgMgr.getMsg("Briefing_Cargo"));
        foreach (CPCargoPackage pck in _cargo)
            briefing.Add(pck.category.name.PadRight(pad) + (pck.weight.ToString() + " lbs").PadLeft(10) + "  " +
                         pck.deliverBy.ToString("g") + "  " + CPStrings.localCurrency(pck.price));
    }

    /// <summary>
    /// One value a line: profile, aircraft name and title, flight number, departure and
    /// destination, the tolerances (bank, G max, G min, pitch up, pitch down, sink rate), then the
    /// flaps and gear damage speeds.
    /// </summary>
    void writeTrackerFlightplan()
    {
        // Tolerances are formatted with the English culture so that the tracker gets a decimal
        // point whatever the user's locale is.
        CultureInfo en = CPStrings.englishCulture;
        CPList<string> fp = new CPList<string>();
        fp.Add("StartOfTrackerFP");
        fp.Add(CPPlayer.filePrefix);
        fp.Add(aircraft.qualifName());
        fp.Add(aircraft.title);
        fp.Add(flightNumber);
        fp.Add(depApt.ICAO);
        fp.Add(destApt.ICAO);
        foreach (double tolerance in new double[] { FlightTolerances.tolBank, FlightTolerances.tolGFmax, FlightTolerances.tolGFmin,
                                                   FlightTolerances.tolPitchmin, FlightTolerances.tolPitchmax, FlightTolerances.tolSinkrate })
            fp.Add(tolerance.ToString(en));
        fp.Add(aircraft.cstmFlapsDamageSpeed.ToString());
        fp.Add(aircraft.cstmGearDamageSpeed.ToString());
        // The file name depends on the player's file prefix, which is also the second line of the
        // file.
        fp.saveToFile(FileMgr.getFilename(FileMgr.FileType.CPTrackerFP, CPPlayer.filePrefix));
    }
}
