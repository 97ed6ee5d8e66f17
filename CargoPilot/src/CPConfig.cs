/*
 * Holds program settings in static properties, reading them from the CargoPilot INI file and
 * writing them back. load fills the properties from the FSSettings and CargoPilot sections, with
 * some setters clamping the values. It then sets CPConstants.language, loads that language's
 * messages and lists the available languages. apply copies the properties into CPConstants and
 * turns the FSVersion text into a number. save writes FSPath from this class but the rest from
 * CPConstants and CPPlayer, so load must run before apply, and a change reaches the file only once
 * it is in CPConstants or CPPlayer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using ZenlavoUtils.TIniFile;

using ZenlavoUtils;
using CargoPilot;
using CPilot;
using MsgFile;


class CPConfig
{
    static string _FSVersion;

    public static string FSVersion
    {
        get { return _FSVersion; }
        set { _FSVersion = value; }
    }

    static string _FSPath;

    public static string FSPath
    {
      get { return _FSPath; }
      set { _FSPath = value; }
    }

    static string _language;

    public static string language
    {
        get { return _language; }
        set { _language = value; }
    }

    static int _aptBuild;

  public static int aptBuild
  {
    get { return _aptBuild; }
    set { _aptBuild = value; }
  }

  static decimal _currencyConversionFactor;

  public static decimal currencyConversionFactor
  {
    get { return _currencyConversionFactor; }
    set { _currencyConversionFactor = value; }
  }

  public static List<string> allLanguages = new List<string>();

  static int _flightGenerationRatio;

  public static int flightGenerationRatio
  {
    get { return _flightGenerationRatio; }
    set
    {
      // Rounds down to an odd number and clamps to 1..9, with integer division truncating toward
      // zero: 4 gives (3/2)*2+1 = 3, 5 gives 5, 0 gives (-1/2)*2+1 = 1, and 12 gives 11, which is
      // clamped to 9.
      int tmpval = value;
      int rgn = ((tmpval - 1) / 2 * 2) + 1;
      _flightGenerationRatio = Math.Max(Math.Min(rgn, 9), 1);
    }
  }

  static string _lastProfile;

  public static string lastProfile
  {
    get { return _lastProfile; }
    set { _lastProfile = value; }
  }

  static int _lastOfficePoshFactor;

  public static int lastOfficePoshFactor
  {
    get { return _lastOfficePoshFactor; }
    set { _lastOfficePoshFactor = value; }
  }

  public static string lastPlayerName
  {
    get
    {
      // Returns the text of lastProfile before the first "--", so "default--default" gives
      // "default"; with no "--" the result is empty. lastProfile must be set first, as load does.
      string rgn;
      int sep = lastProfile.IndexOf("--");
      if (sep < 0)
        rgn = "";
      else
        rgn = lastProfile.Substring(0, sep);
      return rgn;
    }
  }

  // get the last player company name we played
  public static string lastPlayerCompanyName
  {
    get
    {
      // Returns the text after the first "--" up to the end, so "abc--x--y" gives "x--y"; with no
      // "--" the result is empty.
      string rgn;

      int sep = lastProfile.IndexOf("--");
      if (sep < 0)
        rgn = "";
      else
        rgn = lastProfile.Substring(
            sep + 2, lastProfile.Length - (sep + 2)
        );
      return rgn;
    }
  }
 
  static bool _wxBuild;

  public static bool wxBuild
  {
    get { return _wxBuild; }
    set { _wxBuild = value; }
  }

  static bool _FSautostart;

  public static bool FSautostart
  {
    get { return _FSautostart; }
    set { _FSautostart = value; }
  }

  static bool _useTrackerGauge;

  public static bool useTrackerGauge
  {
    get { return _useTrackerGauge; }
    set { _useTrackerGauge = value; }
  }

  static int _preflightPrepTime;

  public static int preflightPrepTime
  {
    get { return _preflightPrepTime; }
    set
    {
      // Rounds down to a multiple of 5 and clamps to 5..45: 12 gives 10, 3 gives 0 and then 5, and
      // 50 gives 45.
      int tmpval = value;
      int rgn = (tmpval / 5) * 5;
      _preflightPrepTime = Math.Max(Math.Min(rgn, 45), 5);
    }
  }

  static int _wxTimeout;

  public static int wxTimeout
  {
    get { return _wxTimeout; }
    set
    {
      // Clamps to 45..150 without rounding, so 200 is stored as 150.
      _wxTimeout = Math.Max(Math.Min(value, 150), 45);
    }
  }

  static int _wxDifficulty;

  public static int wxDifficulty
  {
    get { return _wxDifficulty; }
    set
    {
      _wxDifficulty = Math.Max(Math.Min(value, 3), 1);
    }
  }

  static int _modFactorMinRange ;

  public static int modFactorMinRange
  {
    get { return _modFactorMinRange; }
    set { _modFactorMinRange = value; }
  }

  public static void load()
  {
    string sVal;

    // The file name comes from FileMgr; each ReadString default is used when its key is missing.
    TIni cfgINI = new TIni(FileMgr.getFilename(FileMgr.FileType.CPConfig));
    # region "FSSettings"
    cfgINI.BufferLen = int.MaxValue;
    FSVersion = cfgINI.ReadString("FSSettings", "Version", "2004");

    FSPath = cfgINI.ReadString(
        "FSSettings", "Path",
        "C:\\Program Files\\Microsoft Games\\Flight Simulator 9\\"
    );
    // Makes sure the path ends in a backslash, whether it came from the file or from the default.
    if (! FSPath.EndsWith("\\")) FSPath += "\\";
    #endregion

    #region "CargoPilot"
    // load CargoPilot stuff from INI
    language = cfgINI.ReadString("CargoPilot", "language", "English");

    // The INI key dbBuild feeds aptBuild. int.Parse throws on a non-numeric value, which ends load
    // before the later keys are read.
    aptBuild = int.Parse(cfgINI.ReadString("CargoPilot", "dbBuild", "1"));

    // Parsed with en-US, so "1.5" means one and a half in any user locale; save writes it with the
    // same culture, so the value reads back unchanged.
    currencyConversionFactor = decimal.Parse(cfgINI.ReadString(
      "CargoPilot", "CurrencyConversionFactor", "1"), CPStrings.englishCulture
    );

    // Goes through the clamping setter, so a stored 4 becomes 3.
    flightGenerationRatio = int.Parse(cfgINI.ReadString(
              "CargoPilot", "flightGenerationRatio", "1")
          );

    lastProfile = cfgINI.ReadString(
      "CargoPilot", "lastProfile", "default--default"
    );

    // Only the exact text "no" turns these off; any other value, including "No", counts as yes.
    sVal = cfgINI.ReadString("CargoPilot", "wxGenerate", "yes");
    if (sVal == "no") wxBuild = false; else wxBuild = true;

    sVal = cfgINI.ReadString("CargoPilot", "autostartFS", "yes");
    if (sVal == "no") FSautostart = false; else FSautostart = true;

    // Unlike the two settings above, this one defaults to off, and only the exact text "yes" turns
    // it on.
    sVal = cfgINI.ReadString("CargoPilot", "useTrackerGauge", "no");
    if (sVal == "yes") useTrackerGauge = true; else useTrackerGauge = false;

    preflightPrepTime = int.Parse(cfgINI.ReadString(
          "CargoPilot", "preflightPreparationTime", "10")
    );

    wxTimeout = int.Parse(cfgINI.ReadString(
              "CargoPilot", "wxGenTimeout", "120")
          );

    wxDifficulty = int.Parse(cfgINI.ReadString(
              "CargoPilot", "wxDifficulty", "1")
          );

    // The key lastOffice feeds lastOfficePoshFactor; save writes it back from
    // CPPlayer.officePoshFactor.
    lastOfficePoshFactor = int.Parse(cfgINI.ReadString(
              "CargoPilot", "lastOffice", "1")
          );

    modFactorMinRange = int.Parse(cfgINI.ReadString(
		"CargoPilot", "modFactorMinRange", "50")
	);
    #endregion

    // apply the language setting to CPConstants
    #region "applySettings"
    CPConstants.language = language;
    // CPConstants.language has to be set just above, because loadLanguageMessages picks the
    // message file from it.
    loadLanguageMessages();

    getAllLanguages();
    #endregion
  }

  /// <summary>
  /// No Version key is written here, so FSVersion is never saved.
  /// </summary>
  public static void save()
  {
    TIni cfgINI = new TIni(FileMgr.getFilename(FileMgr.FileType.CPConfig));

    cfgINI.BufferLen = int.MaxValue;
    cfgINI.WriteValue("FSSettings", "Path", FSPath);

    cfgINI.WriteValue("CargoPilot", "dbBuild", CPConstants.aptBuild.ToString());

    // lastProfile is stored from CPPlayer.filePrefix and is later split at "--" by lastPlayerName
    // and lastPlayerCompanyName.
    cfgINI.WriteValue("CargoPilot", "lastProfile", CPPlayer.filePrefix);

    cfgINI.WriteValue("CargoPilot", "lastOffice",
      CPPlayer.officePoshFactor.ToString()
    );

    if (CPConstants.wxBuild)
      cfgINI.WriteValue("CargoPilot", "wxGenerate", "yes");
    else
      cfgINI.WriteValue("CargoPilot", "wxGenerate", "no");

    if (CPConstants.FSautostart)
      cfgINI.WriteValue("CargoPilot", "autostartFS", "yes");
    else
      cfgINI.WriteValue("CargoPilot", "autostartFS", "no");

    if (CPConstants.useTrackerGauge)
      cfgINI.WriteValue("CargoPilot", "useTrackerGauge", "yes");
    else
      cfgINI.WriteValue("CargoPilot", "useTrackerGauge", "no");

    cfgINI.WriteValue("CargoPilot", "language", CPConstants.language);

    cfgINI.WriteValue("CargoPilot", "preflightPreparationTime",
        CPConstants.preflightPrepTime.ToString()
    );

    cfgINI.WriteValue(
      "CargoPilot", "wxGenTimeout", CPConstants.wxTimeout.ToString()
    );

    cfgINI.WriteValue(
      "CargoPilot", "wxDifficulty", CPConstants.wxDifficulty.ToString()
    );

    // Written with en-US to match the culture load parses it with.
    cfgINI.WriteValue(
      "CargoPilot", "CurrencyConversionFactor",
      CPConstants.currencyConversionFactor.ToString(
        CPStrings.englishCulture
      )
    );

    // Written from the CPConstants field _flightGenerationRatio, which apply fills from the
    // clamped property.
    cfgINI.WriteValue(
      "CargoPilot", "flightGenerationRatio",
      CPConstants._flightGenerationRatio.ToString()
    );

    cfgINI.WriteValue(
      "CargoPilot", "modFactorMinRange",
        CPConstants.modFactorMinRange.ToString()
    );
  }

  /// <summary>
  /// Maps the FSVersion text to a number. An exact "2002" gives 800 and an exact "2004" gives 900,
  /// while "FS2004", "FS9" and "FSX" match in any letter case and give 900, 900 and 1000. Any other
  /// text leaves CPConstants.FSVersion as it was.
  /// </summary>
  public static void apply()
  {
    // We need to do this so we are compatible with old settings
    if (FSVersion == "2002")
      CPConstants.FSVersion = 800;
    if (FSVersion == "2004")
      CPConstants.FSVersion = 900;
    if (FSVersion.ToUpper() == "FS2004")
      CPConstants.FSVersion = 900;
    if (FSVersion.ToUpper() == "FS9")
      CPConstants.FSVersion = 900;
    if (FSVersion.ToUpper() == "FSX")
      CPConstants.FSVersion = 1000;

    // FSPath and lastOfficePoshFactor are not copied into CPConstants here.
    CPConstants.language = language;

    CPConstants.aptBuild = aptBuild;

    CPConstants.wxBuild = wxBuild;

    CPConstants.FSautostart = FSautostart;

    CPConstants.useTrackerGauge = useTrackerGauge;

    CPConstants.currencyConversionFactor = currencyConversionFactor;

    CPConstants._flightGenerationRatio = flightGenerationRatio;

    CPConstants.preflightPrepTime = preflightPrepTime;
    CPConstants.wxTimeout = wxTimeout;
    CPConstants.wxDifficulty = wxDifficulty;

    CPConstants.modFactorMinRange = modFactorMinRange;
  }

  private static void loadLanguageMessages()
  {
    // The file name is built from CPConstants.language, not from the language property.
    string msgFileName = FileMgr.getFilename(
      FileMgr.FileType.CPMessagesINI, CPConstants.language
    );
    // If the chosen language has no message file, the language switches to English. This change is
    // also written to CPConstants and to the setting that apply copies, so save stores "English".
    if (!File.Exists(msgFileName))
    {
      CPConstants.language = language = "English";
      msgFileName = FileMgr.getFilename(
        FileMgr.FileType.CPMessagesINI, CPConstants.language
      );
    }
    MsgMgr.load(msgFileName, CPConstants.language);
  }

  private static void getAllLanguages()
  {
    // Clears the list first so repeated loads don't add duplicates. Each .ini file in the messages
    // folder adds its name without the extension, so x.ini adds x.
    allLanguages.Clear();
    string onlyFilename;

    DirectoryInfo dir = new DirectoryInfo(
        FileMgr.getPath(FileMgr.DirType.CPDirMessages)
    );

    foreach (FileInfo f in dir.GetFiles("*.ini"))
    {
      onlyFilename = Path.GetFileNameWithoutExtension(f.Name);
      allLanguages.Add(onlyFilename);
    }
  }
}
