/*
 * Shows the briefing prepared by frmFlight. On start, it copies the tracker files and any
 * generated weather into the simulator's folders and launches the simulator if autostart is
 * enabled. Because of the generateBriefing flag, the text is loaded once per new flight, and later
 * visits keep what is already shown.
 */
using System;
using System.Diagnostics;
using System.IO;
using CPilot;
using ZenlavoUtils;

namespace CargoPilot
{
    /// <summary>
    /// The briefing, and the hand-off of the flight to the simulator.
    /// </summary>
    public class frmFlightBriefing : frmScreen
    {
        public frmFlightBriefing() : base("moduleFlightBriefing")
        {
            textBox.Width = 984;
            addButton("frmBriefing_StartFlight", 680, 730, startFlight);
        }

        protected override void showScreen()
        {
            if (!CPPlayer.generateBriefing)
                return;
            textBox.Lines = CPPlayer.PlayerFPBriefing.ToArray();
            CPPlayer.generateBriefing = false;
        }

        /// <summary>
        /// The tracker's flight plan with its module (or gauge) into the simulator's folders, the
        /// generated weather into its flights folder, then the simulator is started.
        /// </summary>
        void startFlight(object sender, EventArgs e)
        {
            string fp = FileMgr.getFilename(FileMgr.FileType.CPTrackerFP, CPPlayer.filePrefix);
            // Either the gauge or the module variant is installed, and the tracker flight plan is
            // copied to the matching location each time.
            if (CPConstants.useTrackerGauge)
            {
                copy(fp, FileMgr.getFilename(FileMgr.FileType.FSTrackerGaugeFP));
                copy(FileMgr.getFilename(FileMgr.FileType.CPTrackerGauge), FileMgr.getFilename(FileMgr.FileType.FSTrackerGaugeGAU));
            }
            else
            {
                copy(fp, FileMgr.getFilename(FileMgr.FileType.FSTrackerModuleFP));
                copy(FileMgr.getFilename(FileMgr.FileType.CPTrackerModule), FileMgr.getFilename(FileMgr.FileType.FSTrackerModuleDLL));
            }
            string wx = FileMgr.getFilename(FileMgr.FileType.CPWXFile, CPPlayer.filePrefix);
            // The weather file is copied only if one was generated for this profile.
            if (File.Exists(wx))
                copy(wx, FileMgr.getFilename(FileMgr.FileType.FSWXFile));
            // The working directory is the simulator folder, with backslashes replaced by the
            // platform's directory separator.
            if (CPConstants.FSautostart)
                Process.Start(new ProcessStartInfo(FileMgr.getFilename(FileMgr.FileType.FSExe)) { WorkingDirectory = FileMgr.getPath(FileMgr.DirType.FSDir).Replace('\\', Path.DirectorySeparatorChar) });
            goBack();
        }

        static void copy(string source, string target)
        {
            // The target directory is created first because File.Copy fails if it is missing;
            // passing true overwrites files left by an earlier flight.
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(source, target, true);
        }
    }
}
