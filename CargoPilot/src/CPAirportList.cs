using System.Collections.Generic;
using BglAnalyser;
using CargoPilot;
using ZenlavoUtils;

/// <summary>
/// Every airport of the simulator's scenery, by ICAO code.
/// </summary>
class CPAirportList
{
    public static SortedDictionary<string, CPAirport> AptIx = new SortedDictionary<string, CPAirport>();

    /// <summary>
    /// Reads the scenery in the cache mode that the dbBuild setting numbers, moving the start
    /// screen's progress bar as folders are done.
    /// </summary>
    public static void loadAirports()
    {
        DirAirportData airports = new DirAirportData();
        BglFiles.loadAirports(FileMgr.getFilename(FileMgr.FileType.FSSceneryCFG),
            FileMgr.getPath(FileMgr.DirType.CPDirAllAirports), airports,
            (BglFiles.LoadMode)CPConstants.aptBuild, showProgress);

        AptIx.Clear();
        foreach (KeyValuePair<string, BglAirportData> airport in airports)
        {
            AptIx.Add(airport.Key, new CPAirport(airport.Value));
        }
    }

    static void showProgress(int nrDirsTotal, int nrDirsProcessed)
    {
        if (CPConstants.loadAptProgress == null)
            return;
        CPConstants.loadAptProgress.Maximum = nrDirsTotal;
        CPConstants.loadAptProgress.Value = nrDirsProcessed;
        CPConstants.loadAptProgress.Refresh();
    }

    // great circle distance in NM
    public static double GCDistance(CPAirport apt1, CPAirport apt2)
    {
        return CPFlightplan.GCDistance(apt1.lat, apt1.lon, apt2.lat, apt2.lon);
    }

    public static string fullAirportName(string icao)
    {
        if (AptIx.ContainsKey(icao))
            return AptIx[icao].qualifName();
        return icao;
    }
}
