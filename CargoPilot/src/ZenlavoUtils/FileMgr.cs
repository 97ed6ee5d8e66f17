/*
 * Builds absolute paths for the program's folders and files from two roots: the folder of the
 * running executable and the simulator folder in CPConfig.FSPath. getPath nests folders: Presets
 * sits under the app folder, and Data, Tracker, Weather and the others sit under Presets.
 * getFilename appends a fixed file name to one of those folders. The overloads that take a string
 * use it as a profile folder name or as a file base name. The class keeps no fields, so every call
 * rebuilds the path, and the flight plan folder is looked up again in its config file each time.
 */
using System;
using System.Windows.Forms;
using CargoPilot;

namespace ZenlavoUtils
{
  class FileMgr
  {
    /// <summary>
    /// Each value is resolved by one of the getPath overloads; CPDirPlayerProfile,
    /// CPDirPlayerProfileData and CPDirPlayerProfileFlights are handled only by the overload taking
    /// a profile name.
    /// </summary>
    public enum DirType
    {
      CPDir,
      CPDirPresets,
      CPDirWeather,
      CPDirFlightplans,
      CPDirAllAirports,
      CPDirProfiles,
      CPDirPlayerProfile,
      CPDirPlayerProfileData,
      CPDirPlayerProfileFlights,
      CPDirTemplates,
      CPDirData,
      CPDirTracker,
      CPDirMessages,
      CPFSLauncher,
      FSDir,
      FSDirAcft,
      FSDirModules,
      FSDirGauges,
      FSDirFlights,
      FSDirFlightsCargoPilot
    }

    /// <summary>
    /// Each value is resolved by one getFilename overload; the finance, flight log, profile data,
    /// messages, flight plan and per-profile flight files need the string argument.
    /// </summary>
    public enum FileType
    {
      CPAircraftDat,
      CPAirportsDat,
      CPAllAirportsDat,
      CPBriefingHtm,
      CPBriefingTxt,
      CPCgoTypes,
      CPCompanyDat,
      CPConfig,
      CPCpMessagesDat,
      CPFinanceDat,
      CPFinanceCashflow,
      CPFinanceWeeklyReport,
      CPFlightlog,
      CPFlightplan,
      CPFltFile,
      CPFltSections,
      CPFltDescTemplate,
      CPFltTemplate,
      CPFSLauncherCfg,
      CPFSLauncherExe,
      CPMessagesINI,
      CPPlayerCargoDat,
      CPPLNFile,
      CPTrackerFP,
      CPTrackerModule,
      CPTrackerGauge,
      CPTrackerLog,
      CPWXFile,
      CPWXTemplate,
      FSExe,
      FSSceneryCFG,
      FSTrackerModuleFP,
      FSTrackerGaugeFP,
      FSTrackerModuleDLL,
      FSTrackerGaugeGAU,
      FSBriefingHtm,
      FSFltFile,
      FSPLNFile,
      FSWXFile,
      FSFltDesc,
      WXCfg,
      WXExe,
      WXFile,
      WXFinishedFlag,
      WXReport,
      WXRoute,
      WXTempFile
    }

    /// <summary>
    /// Full path of the executable, file name included, unlike getAppPath.
    /// </summary>
    public static string getApp()
    {
      return Application.ExecutablePath;
    }

    public static string getAppPath()
    {
      // Cuts everything from the last backslash (or slash, as under Mono) on and adds a backslash,
      // so the result always ends in one. For "C:\CP\CargoPilot.exe" this gives "C:\CP\". Every
      // path built below relies on that trailing separator.
      return Application.ExecutablePath.Remove(Application.ExecutablePath.LastIndexOfAny(new char[] { '\\', '/' })) + @"\";
    }

    /// <summary>
    /// Starts from the app folder, so a type missing from this switch, such as one served by the
    /// two-argument overload, returns the app folder itself rather than a file. For app folder
    /// "C:\CP\", CPCgoTypes gives "C:\CP\Presets\Data\CargoTypes.dat".
    /// </summary>
    public static string getFilename(FileType fileType)
    {
      string p = getAppPath();
      switch (fileType)
      {
        // The only file in this switch placed directly in the app folder.
        case FileType.CPConfig:
          p = p + "CargoPilot.cfg";
          break;
        case FileType.CPCgoTypes:
          p = getPath(DirType.CPDirData) + "CargoTypes.dat";
          break;
        case FileType.CPFSLauncherCfg:
          p = getPath(DirType.CPFSLauncher) + "FSLauncher.cfg";
          break;
        case FileType.CPFSLauncherExe:
          p = getPath(DirType.CPFSLauncher) + "FSLauncher.exe";
          break;

        // All weather files share Presets\Weather\. WXCfg and CPWXTemplate have the same file
        // name, weatherjf.cfg, but lie in Weather and Templates respectively.
        case FileType.WXExe:
          p = getPath(DirType.CPDirWeather) + "weatherjf.exe";
          break;
        case FileType.WXCfg:
          p = getPath(DirType.CPDirWeather) + "weatherjf.cfg";
          break;
        case FileType.WXRoute:
          p = getPath(DirType.CPDirWeather) + "waypoints.txt";
          break;
        case FileType.WXReport:
          p = getPath(DirType.CPDirWeather) + "wetterbe.ric";
          break;
        case FileType.WXFile:
          p = getPath(DirType.CPDirWeather) + "weatherjf.wx";
          break;  
        case FileType.WXTempFile:
          p = getPath(DirType.CPDirWeather) + "wtemp.tmp";
          break;  
        case FileType.WXFinishedFlag:
          p = getPath(DirType.CPDirWeather) + "finished.flg";
          break;  
          
        case FileType.CPFltTemplate:
          p = getPath(DirType.CPDirTemplates) + "CPTemplate.FLT";
          break;
        case FileType.CPFltDescTemplate:
          p = getPath(DirType.CPDirTemplates) + "desc.txt";
          break;
        case FileType.CPWXTemplate:
          p = getPath(DirType.CPDirTemplates) + "weatherjf.cfg";
          break;
        case FileType.CPFltSections:
          p = getPath(DirType.CPDirTemplates) + "FS2004fltsections.txt";
          break;

        // "autostart\\" and @"manualstart\" both yield a single backslash, so the module and the
        // gauge sit in two different subfolders of Tracker.
        case FileType.CPTrackerModule:
          p = getPath(DirType.CPDirTracker) + "autostart\\CPTracker.dll";
          break;
        case FileType.CPTrackerGauge:
          p = getPath(DirType.CPDirTracker) + @"manualstart\CPTracker.gau";
          break;

        case FileType.CPAllAirportsDat:
          p = getPath(DirType.CPDirData) + @"AllAirports.dat";
          break;

        // FSVersion 800 gives fs2002.exe and 1000 gives fsx.exe; any other value, for example 900,
        // gives fs9.exe. FSPath is concatenated without a separator, so it must already end in
        // one.
        case FileType.FSExe:
          switch (CPConstants.FSVersion)
          {
            case 800: // FS2002
              p = CPConfig.FSPath + @"fs2002.exe";
              break;
            case 1000: // FSX
              p = CPConfig.FSPath + @"fsx.exe";
              break;
            default:
              p = CPConfig.FSPath + @"fs9.exe";
              break;
          }
          break;
        case FileType.FSSceneryCFG:
          p = CPConfig.FSPath + "scenery.cfg";
          break;
        // The .fp file and the binary of each kind share a folder: the module's pair goes to
        // Modules, the gauge's pair to Gauges.
        case FileType.FSTrackerModuleFP:
          p = getPath(DirType.FSDirModules) + "CPTracker.fp";
          break;
        case FileType.FSTrackerGaugeFP:
          p = getPath(DirType.FSDirGauges) + "CPTracker.fp";
          break;
        case FileType.FSTrackerModuleDLL:
          p = getPath(DirType.FSDirModules) + "CPTracker.dll";
          break;
        case FileType.FSTrackerGaugeGAU:
          p = getPath(DirType.FSDirGauges) + "CPTracker.gau";
          break;
        // These names match the per-profile Flights files of the two-argument overload
        // (CPFlight.htm, .flt, .wx and the flight plan file), with desc.txt alongside them in the
        // simulator's Flights\JFCargoPilot\ folder.
        case FileType.FSBriefingHtm:
          p = getPath(DirType.FSDirFlightsCargoPilot) + @"CPFlight.htm";
          break;
        case FileType.FSFltFile:
          p = getPath(DirType.FSDirFlightsCargoPilot) + @"CPFlight.flt";
          break;
        // The file name comes from CPConstants.CPFlightPlanName plus ".pln", the same name
        // CPPLNFile uses in the profile's Flights folder.
        case FileType.FSPLNFile:
          p = getPath(DirType.FSDirFlightsCargoPilot) + CPConstants.CPFlightPlanName + ".pln";
          break;
        case FileType.FSWXFile:
          p = getPath(DirType.FSDirFlightsCargoPilot) + @"CPFlight.wx";
          break;
        case FileType.FSFltDesc:
          p = getPath(DirType.FSDirFlightsCargoPilot) + @"desc.txt";
          break;
      }
      return p;
    }

    /// <summary>
    /// The meaning of param depends on the type: a profile folder name for the Data and Flights
    /// files, a file base name for CPMessagesINI and CPFlightplan. A type missing from this switch
    /// returns the app folder and ignores param.
    /// </summary>
    public static string getFilename(FileType fileType, string param)
    {
      string p = getAppPath();
      switch (fileType)
      {
        case FileType.CPFinanceDat:
          p = getPath(DirType.CPDirPlayerProfileData, param) + @"Finance.dat";
          break;
        case FileType.CPFinanceCashflow:
          p = getPath(DirType.CPDirPlayerProfileData, param) + @"FinanceCashflow.dat";
          break;
        case FileType.CPFinanceWeeklyReport:
          p = getPath(DirType.CPDirPlayerProfileData, param) + @"FinanceWeeklyReport.dat";
          break;
        case FileType.CPFlightlog:
          p = getPath(DirType.CPDirPlayerProfileData, param) + @"Flightlog.dat";
          break;

        // param is the base name only; "Welcome" gives Presets\Messages\Welcome.ini under the app
        // folder.
        case FileType.CPMessagesINI:
          p = getPath(DirType.CPDirMessages) + param + ".ini";
          break;

        // The flight plan folder can be redirected by _flightplans.cfg, so this file may lie
        // outside the app folder.
        case FileType.CPFlightplan:
          p = getPath(DirType.CPDirFlightplans) + param + ".txt";
          break;

        case FileType.CPAirportsDat:
          p = getPath(DirType.CPDirPlayerProfileData, param) + @"Airports.dat";
          break;
        case FileType.CPCompanyDat:
          p = getPath(DirType.CPDirPlayerProfileData, param) + @"Company.dat";
          break;
        case FileType.CPCpMessagesDat:
          p = getPath(DirType.CPDirPlayerProfileData, param) + @"CpMessages.dat";
          break;
        case FileType.CPAircraftDat:
          p = getPath(DirType.CPDirPlayerProfileData, param) + @"Aircraft.dat";
          break;

        // Per-flight files of a profile; param "Pilot1" gives Profiles\Pilot1\Flights\Cargo.dat
        // and so on.
        case FileType.CPPlayerCargoDat:
          p = getPath(DirType.CPDirPlayerProfileFlights, param) + @"Cargo.dat";
          break;
        case FileType.CPTrackerFP:
          p = getPath(DirType.CPDirPlayerProfileFlights, param) + @"CPTracker.fp";
          break;
        case FileType.CPTrackerLog:
          p = getPath(DirType.CPDirPlayerProfileFlights, param) + @"CPTracker.log";
          break;
        case FileType.CPBriefingTxt:
          p = getPath(DirType.CPDirPlayerProfileFlights, param) + "Briefing.txt";
          break;
        case FileType.CPBriefingHtm:
          p = getPath(DirType.CPDirPlayerProfileFlights, param) + "CPFlight.htm";
          break;
        case FileType.CPFltFile:
          p = getPath(DirType.CPDirPlayerProfileFlights, param) + "CPFlight.flt";
          break;
        case FileType.CPPLNFile:
          p = getPath(DirType.CPDirPlayerProfileFlights, param) + CPConstants.CPFlightPlanName + ".pln";
          break;
        case FileType.CPWXFile:
          p = getPath(DirType.CPDirPlayerProfileFlights, param) + "CPFlight.wx";
          break;
      }
      return p;
    }

    #region Directorypaths

    /// <summary>
    /// Cases build on each other by recursion, so a change to Presets moves every folder below it.
    /// With app folder "C:\CP\", CPDirAllAirports resolves through CPDirData and CPDirPresets to
    /// "C:\CP\Presets\Data\Airports\". CPDir and the profile types fall through and return the app
    /// folder.
    /// </summary>
    public static string getPath(DirType dirType)
    {
      string p = getAppPath();
      switch (dirType)
      {
        case DirType.CPDirProfiles:
          p = p + @"Profiles\";
          break;
        case DirType.CPDirData:
          p = getPath(DirType.CPDirPresets) + @"Data\";
          break;
        case DirType.CPDirTracker:
          p = getPath(DirType.CPDirPresets) + @"Tracker\";
          break;
        case DirType.CPFSLauncher:
          p = getPath(DirType.CPDirPresets) + @"FSLauncher\";
          break;
        case DirType.CPDirMessages:
          p = getPath(DirType.CPDirPresets) + @"Messages\";
          break;

        case DirType.CPDirAllAirports:
          p = getPath(DirType.CPDirData) + @"Airports\";
          break;
        case DirType.CPDirFlightplans:
          // The config file check runs on every lookup of this folder, so a change to
          // _flightplans.cfg takes effect without a restart.
          p = getFlightplanPath(getPath(DirType.CPDirData) + @"Flightplans\");
          break;

        case DirType.CPDirPresets:
          p = p + @"Presets\";
          break;
        case DirType.CPDirTemplates:
          p = getPath(DirType.CPDirPresets) + @"Templates\";
          break;
        case DirType.CPDirWeather:
          p = getPath(DirType.CPDirPresets) + @"Weather\";
          break;

        // Returned unchanged; every simulator path below is built by plain concatenation onto it.
        case DirType.FSDir:
          p = CPConfig.FSPath;
          break;
        case DirType.FSDirAcft:
          // FSVersion 1000 uses SimObjects\Airplanes\; every other version uses Aircraft\.
          switch (CPConstants.FSVersion)
          {
            case 1000: // FSX
              p = CPConfig.FSPath + @"SimObjects\Airplanes\";
              break;
            default:
              p = CPConfig.FSPath + @"Aircraft\";
              break;
          }
          break;
        case DirType.FSDirModules:
          p = CPConfig.FSPath + @"Modules\";
          break;
        case DirType.FSDirGauges:
          p = CPConfig.FSPath + @"Gauges\";
          break;
        case DirType.FSDirFlights:
          p = CPConfig.FSPath + @"Flights\";
          break;
        case DirType.FSDirFlightsCargoPilot:
          p = getPath(DirType.FSDirFlights) + @"JFCargoPilot\";
          break;
      } // switch
      return p;
    }

    /* Read flightplan path from _flightplans.cfg in base flightplan path */
    public static string getFlightplanPath(string baseFPPath)
    {
      // Without a _flightplans.cfg in the base folder, the base folder is returned as given.
      string FPPath = baseFPPath;
      string FlightplanCfg = baseFPPath + "_flightplans.cfg";
      if (System.IO.File.Exists(FlightplanCfg))
      {
        try
        {
          ZenlavoUtils.TIniFile.TIni fpCFG = new ZenlavoUtils.TIniFile.TIni(FlightplanCfg);
          fpCFG.BufferLen = int.MaxValue;
          // The value read for "Path" and "remote" replaces the base path, with the base path
          // passed as the third argument.
          FPPath = fpCFG.ReadString("Path", "remote", baseFPPath);
          // Adding the backslash keeps the result usable for concatenation like every other folder
          // path here; "D:\Plans" becomes "D:\Plans\".
          if (!FPPath.EndsWith(@"\")) FPPath += @"\";
          // A configured folder that does not exist is discarded in favour of the base folder.
          if (!System.IO.Directory.Exists(FPPath)) FPPath = baseFPPath;
        }
        catch
        {
          // Any exception from opening or reading the config file also falls back to the base
          // folder, so callers always get a path.
          FPPath = baseFPPath;
        }
      }
      return FPPath;
    }

    /// <summary>
    /// param is the profile folder name; "Pilot1" under app folder "C:\CP\" gives
    /// "C:\CP\Profiles\Pilot1\Data\" for CPDirPlayerProfileData. Any other type returns the app
    /// folder and ignores param.
    /// </summary>
    public static string getPath(DirType dirType, string param)
    {
      string p = getAppPath();
      switch (dirType)
      {
        case DirType.CPDirPlayerProfile:
          // Profiles\<NAME>\
          p = getPath(DirType.CPDirProfiles) + param + @"\";
          break;
        case DirType.CPDirPlayerProfileData:
          // Profiles\<NAME>\Data\
          p = getPath(DirType.CPDirProfiles) + param + @"\Data\";
          break;
        case DirType.CPDirPlayerProfileFlights:
          // Profiles\<NAME>\Flights\
          p = getPath(DirType.CPDirProfiles) + param + @"\Flights\";
          break;
      }
      return p;
    }
    #endregion

  }
}
