using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CPilot;
using ZenlavoUtils;

namespace CargoPilot.Tests
{
    /// <summary>
    /// The program's folder is the tests' folder (the runner lies beside them); the settings point
    /// at a copy of stubs/FS, so the tests leave the stand-in folder as it is.
    /// </summary>
    static class Game
    {
        public const string Player = "Test", Company = "Air";
        public static readonly string Prefix = Player + "--" + Company;
        public static string FS;
        static bool screens;

        public static string Root
        {
            get
            {
                DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
                while (!Directory.Exists(Path.Combine(dir.FullName, "stubs")))
                    dir = dir.Parent;
                return dir.FullName;
            }
        }

        public static string AppPath { get { return Path.GetDirectoryName(FileMgr.getApp()); } }

        static void copy(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string f in Directory.GetFiles(from))
                File.Copy(f, Path.Combine(to, Path.GetFileName(f)), true);
            foreach (string d in Directory.GetDirectories(from))
                copy(d, Path.Combine(to, Path.GetFileName(d)));
        }

        /// <summary>
        /// A fresh program folder and simulator, with what the start loads from them.
        /// </summary>
        public static void Start()
        {
            if (FS == null)
                FS = Path.Combine(Path.GetTempPath(), "cpfs" + Guid.NewGuid().ToString("N"));
            if (Directory.Exists(FS))
                Directory.Delete(FS, true);
            copy(Path.Combine(Root, "stubs", "FS"), FS);
            foreach (string dir in new[] { "Profiles", "Presets/Data/Airports" })
            {
                if (Directory.Exists(Path.Combine(AppPath, dir)))
                    Directory.Delete(Path.Combine(AppPath, dir), true);
                Directory.CreateDirectory(Path.Combine(AppPath, dir));
            }
            File.WriteAllText(Path.Combine(AppPath, "CargoPilot.cfg"), "[FSSettings]\nPath=" + FS + "\\\n[CargoPilot]\nlanguage=English\nautostartFS=no\nlastProfile=" + Prefix + "\n");
            Environment.CurrentDirectory = AppPath;
            CPConfig.load();
            CPConfig.apply();
            CPAirportList.loadAirports();
            CPCargoCatList.loadCargoTypes();
            CPAircraftList.GetAircraftData(FileMgr.getPath(FileMgr.DirType.FSDirAcft));
            CPsavedFPlightplans.getList();
        }

        public static CPAircraft Aircraft(string titleStart)
        {
            return CPAircraftList.AcftIx.First(a => a.qualifName().StartsWith(titleStart));
        }

        // a new company as the company screen makes it
        public static void NewCompany(string aircraft, string homeBase)
        {
            Directory.CreateDirectory(FileMgr.getPath(FileMgr.DirType.CPDirPlayerProfileData, Prefix));
            Directory.CreateDirectory(FileMgr.getPath(FileMgr.DirType.CPDirPlayerProfileFlights, Prefix));
            CPPlayer.init(Player, Company, "CPX", (CPAircraft)Aircraft(aircraft).Clone(), CPAirportList.AptIx[homeBase],
                          CPPlayer.careerMode.regular, CPPlayer.difficulty.medium);
        }

        // the screens, as Program makes them; the start's own timer is held so only the test runs it
        public static void Screens()
        {
            Start();
            if (screens)
                return;
            screens = true;
            Program.createScreens();
            Field<Timer>(Program.frmMain, "timer1").Enabled = false;
        }

        public static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        public static void Click(Form screen, string buttonKey)
        {
            screen.Controls.Find(buttonKey, false).OfType<Button>().Single().PerformClick();
        }

        /// <summary>
        /// Runs the action, answering every dialog it opens with its first button; returns how many.
        /// </summary>
        public static int Dismissing(Action action)
        {
            int dialogs = 0;
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += delegate
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible).ToList())
                {
                    dialogs++;
                    f.DialogResult = DialogResult.OK;
                    f.Close();
                }
            };
            timer.Start();
            try { action(); }
            finally { timer.Stop(); timer.Dispose(); }
            return dialogs;
        }
    }
}
