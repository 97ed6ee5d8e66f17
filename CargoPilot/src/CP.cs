using System;
using System.Globalization;
using System.IO;
using Microsoft.Win32;
using ZenlavoUtils;

class CP
{
    public enum ProfileStatus { Initial, Pending, Complete }

    public static string getDecimalSep()
    {
        return CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
    }

    /// <summary>
    /// True when the files the start reads are in the program's folder.
    /// </summary>
    public static bool programInstalled()
    {
        return File.Exists(FileMgr.getFilename(FileMgr.FileType.CPConfig))
            && File.Exists(FileMgr.getFilename(FileMgr.FileType.CPMessagesINI, "English"))
            && File.Exists(FileMgr.getFilename(FileMgr.FileType.CPCgoTypes))
            && File.Exists(FileMgr.getAppPath() + "CPResources.dll")
            && File.Exists(FileMgr.getAppPath() + "CPScreens01.dll");
    }
}

/// <summary>
/// The demo period: the installer writes its end date (yyyy-MM-dd) as DemoEnd under the program's
/// registry key; nothing here writes it.
/// </summary>
class CPDemo
{
    public const string RegistryKey = @"Software\CargoPilot";

    /// <summary>
    /// Whole days left; a missing or unreadable date counts as expired (0).
    /// </summary>
    public static int registryCheckStatus()
    {
        try
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(RegistryKey))
            {
                DateTime end;
                if (key == null || !DateTime.TryParseExact(Convert.ToString(key.GetValue("DemoEnd")), "yyyy-MM-dd",
                        CultureInfo.InvariantCulture, DateTimeStyles.None, out end))
                    return 0;
                return Math.Max(0, (int)(end - DateTime.Today).TotalDays);
            }
        }
        catch
        {
            return 0;
        }
    }
}
