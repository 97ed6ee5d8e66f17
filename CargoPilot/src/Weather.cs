/*
 * Drives an external weather generator and turns its output into a text weather briefing, and also
 * supplies flight tolerances and penalties that depend on the player's difficulty. prepareFiles
 * deletes earlier output files, fills a config template and writes a route file from the flight
 * plan. generateWeather then runs the generator executable with a timeout and copies its weather
 * file into a per-player file. generateBriefing reads the generator's report file and calls
 * addStationBriefing for the departure and the destination airport. prepareFiles deletes that
 * report file, so the briefing only has data once a generator run has written it again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using ZenlavoUtils;
using CargoPilot;
using CPilot;


/// <summary>
/// Holds no fields; the methods share state only through files on disk and CPPlayer's static
/// values.
/// </summary>
class CPWeather
{

    /// <summary>
    /// Values 1 to 3 match the range WxDifficulty is clamped to in prepareFiles, so each switch
    /// there hits one of these cases; this enum is separate from CPPlayer.difficulty.
    /// </summary>
    public enum difficulty
    {
        easy = 1,
        medium = 2,
        hard = 3
    };


    /// <summary>
    /// One cloud layer parsed from a report line: bottom and top are in feet after conversion, and
    /// cov is coverage in eighths, where 0 means no layer.
    /// </summary>
    internal class layer
    {
        public int bottom;
        public int top;
        public int cov;
    };



    /// <summary>
    /// Returns -1 when the generator executable is missing, before any file is touched, and 0
    /// otherwise; WxFlightTime is an hour of day and WxFlightSeason an offset from the letter 'a'.
    /// </summary>
    public static int prepareFiles(int WxFlightTime, int WxFlightSeason, int WxDifficulty, CPFlightplan thisFP)
    {
        string wxExe, wxCfg, wxRoute, wxReport, wxFile, wxTempFile, wxFinished;

        string wxFolder;
        CPList<string> dummyList = new CPList<string>();

        wxExe = FileMgr.getFilename(FileMgr.FileType.WXExe);
        wxCfg = FileMgr.getFilename(FileMgr.FileType.WXCfg);
        wxRoute = FileMgr.getFilename(FileMgr.FileType.WXRoute);
        wxReport = FileMgr.getFilename(FileMgr.FileType.WXReport);
        wxFile = FileMgr.getFilename(FileMgr.FileType.WXFile);
        wxTempFile = FileMgr.getFilename(FileMgr.FileType.WXTempFile);
        wxFinished = FileMgr.getFilename(FileMgr.FileType.WXFinishedFlag);
        wxFolder = FileMgr.getPath(FileMgr.DirType.CPDirWeather);


        // Only the final backslash is removed, so the directory written into the config has no
        // trailing separator.
        if (wxFolder.EndsWith("\\"))
        {
            wxFolder = wxFolder.Remove(wxFolder.LastIndexOf("\\"), 1);
        }


        // The check comes before the deletions, so existing files stay in place when -1 is
        // returned.
        if (!File.Exists(wxExe))
        {
            return -1;
        }

        // delete temp files
        if (File.Exists(wxFinished)) File.Delete(wxFinished);
        // Clearing the outputs first means that any weather or report file present after
        // generation was written by the new run.
        if (File.Exists(wxRoute)) File.Delete(wxRoute);
        if (File.Exists(wxReport)) File.Delete(wxReport);
        if (File.Exists(wxFile)) File.Delete(wxFile);
        if (File.Exists(wxTempFile)) File.Delete(wxTempFile);
        if (File.Exists(wxCfg)) File.Delete(wxCfg);

        // create and add config data
        string keyString;
        // load the config template file
        CPList<string> wxConfigData = new CPList<string>();
        // The template is reread on every call, and each section below overwrites the line that
        // follows its header.
        wxConfigData.loadFromFile(FileMgr.getFilename(FileMgr.FileType.CPWXTemplate));

        // find & set "[Main FS Directory]"
        keyString = "[Main FS Directory]";
        // Each header search matches case-insensitively as a substring and stops at the first hit;
        // if the header is absent nothing changes, and the template must have a line after each
        // header for the i + 1 write.
        for (int i = 0; i < wxConfigData.Count; i++)
        {
            if (wxConfigData[i].ToLower().Contains(keyString.ToLower()))
            {
                wxConfigData[i + 1] = FileMgr.getPath(FileMgr.DirType.FSDir);
                break;
            }
        }

        // find & set "[Weather Module Directory]"
        keyString = "[Weather Module Directory]";
        for (int i = 0; i < wxConfigData.Count; i++)
        {
            if (wxConfigData[i].ToLower().Contains(keyString.ToLower()))
            {
                wxConfigData[i + 1] = wxFolder;
                break;
            }
        }

        // find & set "[Time of day]"
        string timeOfDay;
        // Hours 6 to 17 give "a"; any other value, including 18, negatives or values over 23,
        // gives "b".
        if (WxFlightTime >= 6 && WxFlightTime < 18)
        {
            timeOfDay = "a";
        }
        else
        {
            timeOfDay = "b";
        }

        keyString = "[Time of day]";
        for (int i = 0; i < wxConfigData.Count; i++)
        {
            if (wxConfigData[i].ToLower().Contains(keyString.ToLower()))
            {
                wxConfigData[i + 1] = timeOfDay;
                break;
            }
        }

        // find & set "[Season]"
        char season = (char)('a' + (int)WxFlightSeason);

        // The season letter is 'a' plus WxFlightSeason, with no range check: 0 gives "a" and 2
        // gives "c".
        keyString = "[Season]";
        for (int i = 0; i < wxConfigData.Count; i++)
        {
            if (wxConfigData[i].ToLower().Contains(keyString.ToLower()))
            {
                wxConfigData[i + 1] = season.ToString();
                break;
            }
        }


        // Enforce limits for WxDifficulty
        WxDifficulty = Math.Max(1, Math.Min(3, WxDifficulty));

        // find & set "[Haze]"
        keyString = "[Haze]";
        // WxDifficulty was clamped to 1..3 just above, so 0 becomes easy and 7 becomes hard, and
        // every switch below always writes a value.
        for (int i = 0; i < wxConfigData.Count; i++)
        {
            if (wxConfigData[i].ToLower().Contains(keyString.ToLower()))
            {
                switch (WxDifficulty)
                {
                    case (int)difficulty.easy: wxConfigData[i + 1] = "a";
                        break;
                    case (int)difficulty.medium: wxConfigData[i + 1] = "b";
                        break;
                    case (int)difficulty.hard: wxConfigData[i + 1] = "d";
                        break;
                }
                // This break leaves the for loop rather than the switch, so only the first
                // matching header is set.
                break;
            }
        }

        // find & set "[Wind Type]"
        keyString = "[Wind Type]";
        for (int i = 0; i < wxConfigData.Count; i++)
        {
            if (wxConfigData[i].ToLower().Contains(keyString.ToLower()))
            {
                switch (WxDifficulty)
                {
                    case (int)difficulty.easy: wxConfigData[i + 1] = "d";
                        break;
                    case (int)difficulty.medium: wxConfigData[i + 1] = "a";
                        break;
                    case (int)difficulty.hard: wxConfigData[i + 1] = "k";
                        break;
                }
                break;
            }
        }

        // find & set "[Thunderstorm]"
        keyString = "[Thunderstorm]";
        for (int i = 0; i < wxConfigData.Count; i++)
        {
            if (wxConfigData[i].ToLower().Contains(keyString.ToLower()))
            {
                switch (WxDifficulty)
                {
                    case (int)difficulty.easy: wxConfigData[i + 1] = "a";
                        break;
                    case (int)difficulty.medium: wxConfigData[i + 1] = "a";
                        break;
                    case (int)difficulty.hard: wxConfigData[i + 1] = "b";
                        break;
                }
                break;
            }
        }

        // find & set "[Fog]"
        keyString = "[Fog]";
        for (int i = 0; i < wxConfigData.Count; i++)
        {
            if (wxConfigData[i].ToLower().Contains(keyString.ToLower()))
            {
                switch (WxDifficulty)
                {
                    // Fog values are written with a leading space, unlike the single-letter values
                    // of the other sections.
                    case (int)difficulty.easy: wxConfigData[i + 1] = " 0";
                        break;
                    case (int)difficulty.medium: wxConfigData[i + 1] = " 0";
                        break;
                    case (int)difficulty.hard: wxConfigData[i + 1] = " 1";
                        break;
                }
                break;
            }
        }

        // Writes to the config path deleted above, so the file on disk holds exactly this run's
        // settings.
        wxConfigData.saveToFile(wxCfg);




        // build route file
        CPList<string> wxRouteData = new CPList<string>();

        // The route file has a [Route] header, NumberofWP=N, then latK= and lonK= pairs numbered
        // from 1; two waypoints give lat1, lon1, lat2, lon2.
        wxRouteData.Add("[Route]");

        keyString = "NumberofWP=" + thisFP.FPWaypoint.Count.ToString();
        wxRouteData.Add(keyString);

        for (int i = 0; i < thisFP.FPWaypoint.Count; i++)
        {
            // "F0" rounds each coordinate to a whole number, for example 47.6 becomes "48" and
            // -8.4 becomes "-8".
            keyString = "lat" + (i + 1).ToString() + "=" + thisFP.FPWaypoint[i].Lat.ToString("F0");
            wxRouteData.Add(keyString);
            keyString = "lon" + (i + 1).ToString() + "=" + thisFP.FPWaypoint[i].Lon.ToString("F0");
            wxRouteData.Add(keyString);
        }
        wxRouteData.saveToFile(wxRoute);


        return 0;  // success
    }

    /// <summary>
    /// Returns false only when the process cannot be started or waited on, or the copy fails; if no
    /// weather file exists afterwards it skips the copy and still returns true.
    /// </summary>
    public static bool generateWeather()
    {
        string wxExe, wxFile, wxFolder;
        string wxSaveFile;
        wxExe = FileMgr.getFilename(FileMgr.FileType.WXExe);
        wxFile = FileMgr.getFilename(FileMgr.FileType.WXFile);
        wxFolder = FileMgr.getPath(FileMgr.DirType.CPDirWeather);
        // The saved copy's name depends on CPPlayer.filePrefix, so each player prefix gets its own
        // weather file.
        wxSaveFile = FileMgr.getFilename(FileMgr.FileType.CPWXFile, CPPlayer.filePrefix);


        // build start info
        ProcessStartInfo wxExeInfo = new ProcessStartInfo(wxExe);
        // MONO_IOMAP leaves a working directory's backslashes as they are; on Windows this changes nothing
        wxExeInfo.WorkingDirectory = wxFolder.Replace('\\', Path.DirectorySeparatorChar);
        wxExeInfo.WindowStyle = ProcessWindowStyle.Hidden;


        // start wx module
        try
        {
            Process wxProc = Process.Start(wxExeInfo);
            // WaitForExit takes milliseconds, so a wxTimeout of 30 seconds becomes 30000.
            if (!wxProc.WaitForExit(CPConstants.wxTimeout * 1000))
            {
                // On timeout the process is ended, as its hidden window cannot be asked to close;
                // the code then goes on to copy whatever output exists.
                wxProc.Kill();
            }
            // Disposing releases the Process object's resources.
            wxProc.Dispose();
        } // try
        catch (Exception ex)
        {
            // The exception message is joined to the text with no separator.
            MessageBox.Show("Couldn't run weather generator module!" + ex.Message,
                             Application.ProductName,
                             MessageBoxButtons.OK,
                             MessageBoxIcon.Error);
            return false;  // failure
        }

        // save file
        if (File.Exists(wxFile))
        {
            // Reached only when the generator left a weather file; otherwise the method falls
            // through to return true.
            try
            {
                // Overwrite is true, so an earlier saved weather file for this player is replaced.
                File.Copy(wxFile, wxSaveFile, true);
            } // try
            catch (Exception ex)
            {
                MessageBox.Show("Couldn't copy weather file into user folder!" + ex.Message,
                                 Application.ProductName,
                                 MessageBoxButtons.OK,
                                 MessageBoxIcon.Error);
                return false;  // failure
            }
        }

        return true;  // success
    }



    /// <summary>
    /// Appends to thisBrief and never reassigns it; the station report time is taken 45 minutes
    /// before departure, floored to a quarter hour.
    /// </summary>
    public static void generateBriefing(ref CPList<string> thisBrief, DateTime depTime)
    {
        string thisLine;

        string delim = "--------- --------- --------- --------- --------- ---------";
        int reportTime;
        int hour = depTime.Hour;
        int min = depTime.Minute;
        min -= 45;  // we should have the WX props 45 min. before departure
        // Borrowing an hour keeps minutes in 0..59 and wraps past midnight: departure 00:10 gives
        // -35, then 25 minutes of hour 23, floored to 2315.
        if (min < 0)
        {
            min += 60;
            hour--;
            if (hour < 0)
            {
                hour += 24;
            }
        }
        // floor the 15-min interval
        min /= 15;
        min *= 15;
        // build reportTime
        reportTime = hour * 100 + min;


        // reportTime is an HHMM integer such as 1400 for departure 14:50 (05 minutes floors to
        // 00); addStationBriefing pads it to four digits.
        thisBrief.Add(delim);
        // The company name is uppercased to match the all-caps briefing.
        thisLine = CPPlayer.companyName.ToUpper() + "-FOPS WX BRIEFING  1.0  ";
        thisBrief.Add(thisLine);
        thisBrief.Add(delim);

        CPList<string> WXReports = new CPList<string>();
        // Both stations are looked up in this one list read from the generator's report file.
        WXReports.loadFromFile(FileMgr.getFilename(FileMgr.FileType.WXReport));

        // The return values are ignored, so a station without data still gets its NO OBSERVATION
        // line followed by the delimiter.
        addStationBriefing(thisBrief, WXReports, CPPlayer.PlayerFPDepApt.ICAO, reportTime);
        thisBrief.Add(delim);
        addStationBriefing(thisBrief, WXReports, CPPlayer.PlayerFPDestApt.ICAO, reportTime);
        thisBrief.Add(delim);

    }


    /// <summary>
    /// Uses the first report line whose first four characters equal the station ID, ignoring case;
    /// returns -1 after adding a NO OBSERVATION line when none matches, else 0 after adding the
    /// full block. The string variables are reused as generic column pieces, so their names do not
    /// describe what they hold further down.
    /// </summary>
    public static int addStationBriefing(List<string> WXBriefing, CPList<string> WXReport, string MetStationID, int ReportTime)
    {

        string thisLine;
        string stationID;
        string reportData = "";
        string reportTime;
        string reportDelim;
        string cloudsCovLabel = "";
        string wind;
        string TempC, TempF, TempLabel;
        string DewtempC, DewtempF, DewtempLabel;
        string pressMB, pressIN, pressLabel;
        string wxDesc = "";
        int numParameters = 0;
        int Temperature = 0;
        int pressure = 0;
        int windDir = 0;
        int windSpeed = 0;
        int Dewtemp = 0;
        int gusts = 0;
        int wxPrecip = 0;
        int wxThunderstorms = 0;
        int wxFog = 0;
        bool stationFound = false;
        string[] reportFields = new string[29];
        List<layer> layers = new List<layer>();

        for (int i = 0; i < WXReport.Count; i++)
        {
            // Each report line must have at least four characters for Substring, and since the
            // whole ID is compared, only four-character IDs can match.
            if (WXReport[i].ToLower().Substring(0, 4) == MetStationID.ToLower())
            {    // found it
                stationFound = true;
                reportData = WXReport[i];
                // The split yields at most 29 fields, the last keeping any further commas; fields
                // 0 to 3 are skipped, 4 to 15 hold four layers as bottom, top, coverage, and 24,
                // 26 and 27 are not read.
                reportFields = reportData.Split(new char[] { ',' }, 29);
                numParameters = 4;

                for (int layerCount = 0; layerCount <= 3; layerCount++)
                {
                    layer thisLayer = new layer();
                    // Metres are multiplied by ftPerM and the cast truncates the fraction toward
                    // zero.
                    thisLayer.bottom = (int)(int.Parse(reportFields[numParameters]) * CPConstants.ftPerM);
                    numParameters++;
                    thisLayer.top = (int)(int.Parse(reportFields[numParameters]) * CPConstants.ftPerM);
                    numParameters++;
                    thisLayer.cov = Int32.Parse(reportFields[numParameters]);
                    numParameters++;

                    layers.Add(thisLayer);
                }

                Temperature = Int32.Parse(reportFields[16]);
                pressure = Int32.Parse(reportFields[17]);
                windDir = Int32.Parse(reportFields[18]);
                gusts = Int32.Parse(reportFields[19]);
                windSpeed = Int32.Parse(reportFields[20]);
                wxDesc = reportFields[21];
                wxPrecip = Int32.Parse(reportFields[22]);
                Dewtemp = Int32.Parse(reportFields[23]);
                wxFog = Int32.Parse(reportFields[25]);
                wxThunderstorms = Int32.Parse(reportFields[28]);

                break;
            }
        }

        // station identification and time of report
        stationID = MetStationID;
        // Six spaces separate the station ID from the time.
        reportDelim = "".PadLeft(6);
        if (stationFound)
        {
            // "D4" pads the time to four digits, so 915 prints as "ABCD      0915Z".
            reportTime = ReportTime.ToString("D4");
            reportData = "Z";
            WXBriefing.Add(stationID + reportDelim + reportTime + reportData);
        }
        else
        {    // Nothing found so ...
            reportTime = "NO OBSERVATION";
            WXBriefing.Add(stationID + reportDelim + reportTime);
            return -1;
        }

        WXBriefing.Add("");


        // cloud layers
        stationID = "CLOUDS    ";
        // A first layer with zero coverage prints CAVOK instead of the layer columns.
        if (layers[0].cov == 0)
        {
            reportTime = "CAVOK";
            WXBriefing.Add(stationID + reportTime);
        }
        else
        {
            // Integer division floors to the hundred, so 3281 ft prints as 3200; bottom fills 5
            // columns after the 10-character label, top 11 and coverage 5, and coverage outside 1
            // to 8 leaves the label empty.
            int bottom = (layers[0].bottom / 100) * 100;  // Round down to next 100ft
            thisLine = bottom.ToString();
            reportTime = thisLine.PadLeft(5);

            int top = (layers[0].top / 100) * 100;  // Round down to next 100ft
            thisLine = top.ToString();
            reportData = thisLine.PadLeft(11);

            thisLine = layers[0].cov.ToString();
            reportDelim = thisLine.PadLeft(5);

            switch (layers[0].cov)
            {
                case 1:
                case 2:
                    cloudsCovLabel = "/8 FEW";
                    break;
                case 3:
                case 4:
                    cloudsCovLabel = "/8 SCATTERED";
                    break;
                case 5:
                case 6:
                    cloudsCovLabel = "/8 BROKEN";
                    break;
                case 7:
                case 8:
                    cloudsCovLabel = "/8 OVERCAST";
                    break;
            }

            WXBriefing.Add(stationID + reportTime + reportData + reportDelim + cloudsCovLabel);

        }

        // additional cloud layers
        for (int layerCount = 1; layerCount <= 3; layerCount++)
        {
            // The first layer with zero coverage ends the list, so layers after it are never
            // printed.
            if (layers[layerCount].cov == 0)
                break;

            int bottom = (layers[layerCount].bottom / 100) * 100;  // Round down to next 100ft
            thisLine = bottom.ToString();
            // Padding to 15 aligns the bottom altitude under the first layer's column, which is
            // the 10-character label plus 5.
            stationID = thisLine.PadLeft(15);
            int top = (layers[layerCount].top / 100) * 100;  // Round down to next 100ft
            thisLine = top.ToString();
            reportTime = thisLine.PadLeft(11);

            thisLine = layers[layerCount].cov.ToString();
            reportData = thisLine.PadLeft(5);

            switch (layers[layerCount].cov)
            {
                case 1:
                case 2:
                    reportDelim = "/8 FEW";
                    break;
                case 3:
                case 4:
                    reportDelim = "/8 SCATTERED";
                    break;
                case 5:
                case 6:
                    reportDelim = "/8 BROKEN";
                    break;
                case 7:
                case 8:
                    reportDelim = "/8 OVERCAST";
                    break;
            }

            WXBriefing.Add(stationID + reportTime + reportData + reportDelim);
        }


        WXBriefing.Add("");

        // Wind
        stationID = "WINDS     ";
        reportTime = windDir.ToString() + "/" + windSpeed.ToString();
        // A gusts value of 1 gives a line such as "WINDS     270/15 GUSTS"; any other value prints
        // no gust text.
        if (gusts == 1)
        {
            reportData = " GUSTS";
        }
        else
        {
            reportData = "";
        }
        wind = reportTime + reportData;
        WXBriefing.Add(stationID + wind);

        WXBriefing.Add("");

        // Temperature
        stationID = "TEMP      ";
        TempC = Temperature.ToString();
        reportDelim = "C/";
        // Fahrenheit is C times 9/5 plus 32 in double precision and "F0" rounds it: -5 gives 23
        // and 3 gives 37.4, printed as 37.
        double tempTemp = Temperature * 9d / 5d + 32d;
        TempF = tempTemp.ToString("F0");
        TempLabel = "F";
        WXBriefing.Add(stationID + TempC + reportDelim + TempF + TempLabel);


        // Dewpoint
        stationID = "DEWPOINT  ";
        DewtempC = Dewtemp.ToString();
        reportDelim = "C/";
        tempTemp = Dewtemp * 9d / 5d + 32d;
        DewtempF = tempTemp.ToString("F0");
        DewtempLabel = "F";
        WXBriefing.Add(stationID + DewtempC + reportDelim + DewtempF + DewtempLabel);

        WXBriefing.Add("");

        // Pressure
        stationID = "PRESSURE  ";
        // The raw integer is printed with the MB label, then divided by 33.8638814 for inches of
        // mercury with two decimals in English culture so the separator is a dot: 1013 gives
        // "1013MB/29.91INHG".
        pressIN = pressure.ToString();
        reportDelim = "MB/";
        double pressTemp = pressure / 33.8638814d;
        pressMB = pressTemp.ToString("F2", CPStrings.englishCulture);
        pressLabel = "INHG";
        WXBriefing.Add(stationID + pressIN + reportDelim + pressMB + pressLabel);

        WXBriefing.Add("");

        // visibility
        if (wxFog == 1)
        {
            // The fog flag adds to the description, and the whole line is uppercased when added.
            wxDesc += " IN FOG";
        }

        WXBriefing.Add(wxDesc.ToUpper());

        WXBriefing.Add("");

        // Precipitation
        stationID = "PRECIP    ";
        // Precipitation codes 0 to 3 map to NONE, LIGHT, MODERATE and HEAVY.
        switch (wxPrecip)
        {
            case 0:
                reportTime = "NONE";
                break;
            case 1:
                reportTime = "LIGHT";
                break;
            case 2:
                reportTime = "MODERATE";
                break;
            case 3:
                reportTime = "HEAVY";
                break;
        }
        WXBriefing.Add(stationID + reportTime);

        // Only a value of exactly 1 adds the thunderstorm notice, after a blank line.
        if (wxThunderstorms == 1)
        {
            WXBriefing.Add("");
            WXBriefing.Add("THUNDERSTORMS IN THE AREA");
        }

        return 0;
    }
}


/// <summary>
/// Every property reads CPPlayer.playerDifficulty on each access, so a change of difficulty takes
/// effect at once; a value outside the three cases returns the same number as easy.
/// </summary>
class FlightTolerances
{

    /// <summary>
    /// Bank and G-force limits are identical at every difficulty, 45 and plus or minus 2.
    /// </summary>
    public static double tolBank
    {
        get
        {
            switch (CPPlayer.playerDifficulty)
            {
                case CPPlayer.difficulty.easy:
                    return 45;
                case CPPlayer.difficulty.medium:
                    return 45;
                case CPPlayer.difficulty.hard:
                    return 45;
            }
            return 45;
        }
    }
    public static double tolGFmax
    {
        get
        {
            switch (CPPlayer.playerDifficulty)
            {
                case CPPlayer.difficulty.easy:
                    return 2;
                case CPPlayer.difficulty.medium:
                    return 2;
                case CPPlayer.difficulty.hard:
                    return 2;
            }
            return 2;
        }
    }
    public static double tolGFmin
    {
        get
        {
            switch (CPPlayer.playerDifficulty)
            {
                case CPPlayer.difficulty.easy:
                    return -2;
                case CPPlayer.difficulty.medium:
                    return -2;
                case CPPlayer.difficulty.hard:
                    return -2;
            }
            return -2;
        }
    }
    /// <summary>
    /// Pitch minimum is positive and maximum negative: 20 and -30 on easy, 10 and -20 on medium and
    /// hard.
    /// </summary>
    public static double tolPitchmin
    {
        get
        {
            switch (CPPlayer.playerDifficulty)
            {
                case CPPlayer.difficulty.easy:
                    return 20;
                case CPPlayer.difficulty.medium:
                    return 10;
                case CPPlayer.difficulty.hard:
                    return 10;
            }
            return 20;
        }
    }
    public static double tolPitchmax
    {
        get
        {
            switch (CPPlayer.playerDifficulty)
            {
                case CPPlayer.difficulty.easy:
                    return -30;
                case CPPlayer.difficulty.medium:
                    return -20;
                case CPPlayer.difficulty.hard:
                    return -20;
            }
            return -30;
        }
    }
    /// <summary>
    /// Sink rate limits are negative and shrink in size as difficulty rises, from -2000 on easy to
    /// -1000 on hard.
    /// </summary>
    public static double tolSinkrate
    {
        get
        {
            switch (CPPlayer.playerDifficulty)
            {
                case CPPlayer.difficulty.easy:
                    return -2000;
                case CPPlayer.difficulty.medium:
                    return -1500;
                case CPPlayer.difficulty.hard:
                    return -1000;
            }
            return -2000;
        }
    }



    //
    // PENALTIES
    //
    public static int pnltyBank
    {
        // Penalty values grow with difficulty, for example 5, 10 and 20 for bank; the fallback
        // after the switch matches easy.
        get
        {
            switch (CPPlayer.playerDifficulty)
            {
                case CPPlayer.difficulty.easy:
                    return 5;
                case CPPlayer.difficulty.medium:
                    return 10;
                case CPPlayer.difficulty.hard:
                    return 20;
            }
            return 5;
        }
    }
    public static int pnltyGF
    {
        get
        {
            switch (CPPlayer.playerDifficulty)
            {
                case CPPlayer.difficulty.easy:
                    return 5;
                case CPPlayer.difficulty.medium:
                    return 10;
                case CPPlayer.difficulty.hard:
                    return 20;
            }
            return 5;
        }
    }
    public static int pnltyPitch
    {
        get
        {
            switch (CPPlayer.playerDifficulty)
            {
                case CPPlayer.difficulty.easy:
                    return 5;
                case CPPlayer.difficulty.medium:
                    return 10;
                case CPPlayer.difficulty.hard:
                    return 20;
            }
            return 5;
        }
    }
    /// <summary>
    /// Overspeed and stall penalties are higher than bank, G-force and pitch penalties: 10, 20 and
    /// 30.
    /// </summary>
    public static int pnltyOverspeed
    {
        get
        {
            switch (CPPlayer.playerDifficulty)
            {
                case CPPlayer.difficulty.easy:
                    return 10;
                case CPPlayer.difficulty.medium:
                    return 20;
                case CPPlayer.difficulty.hard:
                    return 30;
            }
            return 10;
        }
    }
    public static int pnltyStall
    {
        get
        {
            switch (CPPlayer.playerDifficulty)
            {
                case CPPlayer.difficulty.easy:
                    return 10;
                case CPPlayer.difficulty.medium:
                    return 20;
                case CPPlayer.difficulty.hard:
                    return 30;
            }
            return 10;
        }
    }
    /// <summary>
    /// The general penalty follows the numeric difficulty level: 1, 2 and 3.
    /// </summary>
    public static int pnltyGeneral
    {
        get
        {
            switch (CPPlayer.playerDifficulty)
            {
                case CPPlayer.difficulty.easy:
                    return 1;
                case CPPlayer.difficulty.medium:
                    return 2;
                case CPPlayer.difficulty.hard:
                    return 3;
            }
            return 1;
        }
    }
}
