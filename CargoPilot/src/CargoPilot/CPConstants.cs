using System;
using System.Windows.Forms;

namespace CargoPilot
{
    /// <summary>
    /// Global tuning values and settings, all static and shared process-wide.
    /// </summary>
    class CPConstants
    {
        // making progressBar globally available
        public static ProgressBar loadAptProgress;

        // -------------------------------------------------------------------------------
        // Simulator version
        public static int FSVersion = 900;

        // name of generated flight plans
        public static string CPFlightPlanName = "CPFlight";

        // shared random number generator
        public static Random random = new Random(Environment.TickCount);

        // flightGenerationRatio: 10-fold number 
        // examples: 10 - sim only; 5 - "sim 1 cargo 1;" 1 - cargo only
        public static int _flightGenerationRatio;
        // make this independent for slider use; keep within 1 .. 9, increasing by 2
        public static int fGR_Trackbar
        {
            // Maps the stored odd value back to a slider step: 1 to 1, 5 to 3 and 9 to 5.
            get
            {
                return ( (_flightGenerationRatio + 1) / 2 );
            }
            set
            {
                // The inverse mapping: slider values 1..5 become 1, 3, 5, 7, 9. The value is not
                // range-checked here.
                _flightGenerationRatio = 2 * value - 1;
            }
        }

        // ratio as a fraction of 1
        public static double flightGenerationRatio
        {
            get
            {
                // Returns tenths, from 0.1 to 0.9 for valid stored values.
                return (((double)_flightGenerationRatio) / 10);
            }
            set
            {
                // Truncates rather than rounds, so 0.59 becomes 5.
                int preferenceNumber = (int)(value * 10);
                // find closest odd single-digit number below this;
                int newVal = ((preferenceNumber - 1) / 2) * 2 + 1;
                // cludge if something went wrong prevent
                _flightGenerationRatio = Math.Max(Math.Min(newVal, 9), 1);
            }
        }

        // left position of a 1024 wide panel centred on the screen
        public static int panelLeft(int scrWidth)
        {
            // Example: width 1920 gives 448. Screens narrower than 1024 give a negative offset.
            return (scrWidth - 1024) / 2;
        }

        // top position of a 768 high panel centred on the screen
        public static int panelTop(int scrHeight)
        {
            // Example: height 1080 gives 156. Screens shorter than 768 give a negative offset.
            return (scrHeight - 768) / 2;
        }

        // special: "Seed Capital" in $
        public static double seedCapital = 1400000;

        // price factor for any amount, fixed by user
        public static double modFactorRange = 1.2;

        // variable price factor applied at selecting to purchase equipment (assigned randomly between 1 - XXX
        public static double modFactorPurchaseRange = 0.10;

        // Contract quality is decided randomly by the following percentage:
        public static double probScheduledFlights = 0.8;

        // price at $/NM (this does NOT reflect what is being paid for cargo-per-hop, only what cost a hop inflicts upon the aircraft owner)
        public static double pricePerNm = 0.01;

        // weight correction to adjust base weight to equal 1 for Twin Comanche -->
        // necessary to determine income from cargo weight since the reward is based on weight-despite-distance
        public static double weightFactorCorrection = 10;

        // cargoDeadlineFactorMin, too: combined with weight (this is the number to multiply with when deadline is 20%)
        public static int cgoDeadlineFactorMin = 2;

        // ... and same thing with 80%.
        public static int cgoDeadlineFactorMax = 10;

        // the ultimate limit for applying random correction factors is defined by this ratio:
        public static int modFactorMinRange = 50;

        // default language
        public static string language = "English";


        // ************************************************
        // Aircraft cirtual location value factors
        // ************************************************
        // buy factor
        public static double ACbuyFactor = 1.20;

        // sell factor
        public static double ACsellFactor = 0.80;

        // writeoff factor
        public static double ACwriteoffFactor = 0.70;


        // ************************************************
        // Cost of aircraft ops
        // ************************************************

        // fuel price in USD per gal
        public static double fuelPricePerGal = 1.00;

        // wear and tear on mechanical aircraft systems per flight (as fraction of total airframe comp)
        public static double mechanicalWearPerFlight = 0.02;

        // repair cost factor (replacement cost is sales price of equivalent new aircraft at the moment)
        public static double repairCostFactor = 0.05;


        // ************************************************
        // Cargo proceeds
        // ************************************************

        // average weight of pilot in lb
        public static int pilotWeightLbs = 170;

        // timeAreas are recalculated in centiars - 0.01 hour, or approx 0.6-minutes
        // once recalculated, it is multiplied by any flight related nm to charge fee
        public static int timeTaxi = 10;
        /// <summary>
        /// These are in hundredths of an hour, so 30 means 0.3 h, or 18 minutes.
        /// </summary>
        public static int timeHold = 30;
        public static int timeAlt = 20;

        // income target in $ --- hourly income in weekly reports is calculated from this amount
        public static double incomeTarget = 305000000;

        // time in seconds for preflight system check and run-up
        public static int preflightPrepTime;

        // wind timeout in seconds - maximum allowed time to wait for winds to be determined
        public static int wxTimeout;

        // wxdifficulty >>> {0, 1, 2}; 0 = no wx, 1 = staid wind; 2 = wx
        public static int wxDifficulty;

        // temporary boolean - always call FS wx generator unless change in user_pref file
        public static bool wxBuild;

        // use this boolean if user just want one sim and one cargo at all times
        public static bool FSautostart;

        // use tracker gauge or not
        public static bool useTrackerGauge;

        // currency conversion factor - set to default 1 for now - select from accepted currencies
        public static decimal currencyConversionFactor = 1;

        // apt opening/closing constants
        public static int aptOpenFactor = 50;
        public static int aptCloseFactor = 30;
        public static int aptBuild = 1;
        public static double ppft_ILS = 1;
        public static double ppft_noILS = 0.5;
        /// <summary>
        /// An index into this array selects a type name, so reordering changes which name an index
        /// refers to.
        /// </summary>
        public static string[] ppType = new string[] {
                                                     "RAMP GA SMALL",
                                                     "RAMP GA MEDIUM",
                                                     "RAMP GA LARGE",
                                                     "RAMP CARGO",
                                                     "GATE SMALL",
                                                     "GATE MEDIUM",
                                                     "GATE HEAVY",
                                                     "DOCK GA",
                                                     "RAMP MIL CARGO",
                                                     "RAMP MIL COMBAT"
                                                 };

        public static double ftPerM = 3.280839895;


        public static double ftPerNm = 6074.56;

        // ----------------------------------------------------------
    }

    /// <summary>
    /// Static fields pass text to a message box and carry its result back. The state is shared by
    /// all callers.
    /// </summary>
    class CPMessageBox
    {
        public static string mainText = "";
        public static string button1Text = "";
        public static string button2Text = "";
        public static int buttonPress = 0;
        /// <summary>
        /// set() does not reset buttonPress, so the previous press stays until the box writes a new
        /// one.
        /// </summary>
        public static void set(string mainTxt, string b1Txt, string b2Txt)
        {
            mainText = mainTxt;
            button1Text = b1Txt;
            button2Text = b2Txt;
        }
    }
}
