using System;
using System.Windows.Forms;

namespace CargoPilot
{
    /// <summary>
    /// Starts the main office; every screen is one instance, shown and hidden as needed.
    /// </summary>
    static class Program
    {
        public static frmMainMenu frmMain;
        public static frmMsgBox frmMsgBox;
        public static frmFlight frmFlight;
        public static frmFlightBriefing frmFlightBriefing;
        public static frmFlightDebriefing frmFlightDebriefing;
        public static frmBase frmBase;
        public static frmFleet frmFleet;
        public static frmCompany frmCompany;
        public static frmOpts frmOpts;
        public static frmFinancialDeptMain frmFinancialDept;

        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            createScreens();
            Application.Run(frmMain);
        }

        // the main office first: it loads the settings and messages the others show
        internal static void createScreens()
        {
            frmMain = new frmMainMenu();
            frmMsgBox = new frmMsgBox();
            frmFlight = new frmFlight();
            frmFlightBriefing = new frmFlightBriefing();
            frmFlightDebriefing = new frmFlightDebriefing();
            frmBase = new frmBase();
            frmFleet = new frmFleet();
            frmCompany = new frmCompany();
            frmOpts = new frmOpts();
            frmFinancialDept = new frmFinancialDeptMain();
        }
    }
}
