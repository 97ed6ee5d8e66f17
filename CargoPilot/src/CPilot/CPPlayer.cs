using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Text.RegularExpressions;
using ZenlavoUtils;
using CargoPilot;
using GalbeZa.FlightSim;

using MsgFile;

namespace CPilot
{
	class CPPlayer
	{
        private static string _name;
        private static string _companyName;
        private static string _callsign;
        private static DateTime _gameTime;

        public enum careerMode { quick = 0, regular = 1, extended = 2 }
        public static careerMode playerCareerMode = careerMode.regular;
        public enum difficulty { easy = 0, medium = 1, hard = 2 }
        public static difficulty playerDifficulty = difficulty.medium;


        /* 
         * CPPlayer contains the information specific to the player and his company
         * 
         * name, company name: About the player
         * gameTime: Game time (based on real time, with some jitter)
         * All of these relate to the player and are needed in a number of places, so they're made accessible explicitly
         * 
         * For the active flight there are active aircraft, departure airport and destination airport
         * 
         * aptConnections is a registry of all possible destinations from any of the player's airports. This allows to
         *     build acftAptsInRangeBuild, match it with the aircraft and find legs that are actually playable
         */
	    
		public static bool playerLoaded = false;
        private static int _officePoshFactor = 1;
        public static DateTime lastGameTime = DateTime.MinValue;
        private static bool _generateProfileOvw = false;

        private static double seedCapital = CPConstants.seedCapital;
        private static int _maxBaseExpansion = 0;               // set by scenario settings
        
        public static List<CPAircraft> PlayerAcftIx = new List<CPAircraft>();
        public static SortedDictionary<string, CPAirport> PlayerAptIx = new SortedDictionary<string, CPAirport>(StringComparer.CurrentCultureIgnoreCase);                                       // key ICAO; elements that are also in CPAirportsList
        public static SortedDictionary<string, CPAirport> PlayerAptInPurchaseRangeIx = new SortedDictionary<string, CPAirport>(StringComparer.CurrentCultureIgnoreCase);      // key ICAO; elements that are in CPAirportsList within purchase range
        public static List<CPFlightConnection> aptConnections = new List<CPFlightConnection>();              // only connections starting at airports in PlayerAptIx
        public static List<CPAirport> PlayerAptList = new List<CPAirport>();
        // Parallel lists of PlayerAptIx and PlayerAptInPurchaseRangeIx, for use from GUI components
        public static List<CPAirport> PlayerAptInPurchaseRangeList = new List<CPAirport>();

        public static SortedDictionary<string, string> profileIx = new SortedDictionary<string, string>(); // key is the complete file name, display string is reformatted

		public static List<CPCargoPackage>     PlayerCargoPackagesList = new List<CPCargoPackage>();	    // list of packages that may be considered while flight planning is underway
		public static CPCargo              	   PlayerCargoIx           = new CPCargo();                     // flight's parameters
        public static CPFinancial              PlayerFinances          = new CPFinancial();
        public static bool                     weeklyReportAvailable   = false;
		public static CPFlightlog              PlayerFlightlog         = new CPFlightlog();

	    //Flight-specific
	    public static CPFlightplan 		 PlayerFP = new CPFlightplan();
        public static CPList<string>     PlayerFPBriefing = new CPList<string>();
        public static CPAircraft         PlayerFPAircraft = new CPAircraft();
        public static CPAirport          PlayerFPDepApt = new CPAirport();
        public static CPAirport          PlayerFPDestApt = new CPAirport();
        public static CPDebriefing       PlayerDebriefing = new CPDebriefing();
        
        /*
         * Properties
         */
       
        public static string name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        public static string companyName
        {
            get
            {
                return _companyName;
            }
            set
            {
                _companyName = value;
            }
        }

        public static string callsign
        {
            get
            {
                return _callsign;
            }
            set
            {
                _callsign = value;
            }
        }

        public static string filePrefix
        {
            get
            {
                return name + "--" + companyName;
            }
        }

        public static CP.ProfileStatus flightStatus
        {

            // checks the existence of files for the monitoring tool in the appropriate directory and based on that returns the flight status
            get
            {
                
                // A flightplan file without a log means the flight is under way; both files mean
                // it is finished; no flightplan means no flight has started.
                string FP = FileMgr.getFilename(FileMgr.FileType.CPTrackerFP, filePrefix);
                string LOG = FileMgr.getFilename(FileMgr.FileType.CPTrackerLog, filePrefix);

                if (File.Exists(FP) && !File.Exists(LOG))
                {
                    return CP.ProfileStatus.Pending;
                }
                else if (File.Exists(FP) && File.Exists(LOG))
                {
                    return CP.ProfileStatus.Complete;
                }
                else
                {
                    return CP.ProfileStatus.Initial;
                }
            }
        }

        /*
         * officePosh relates to the posh factors of all airports; it is currently fixed at 1
         */
        
        public static int officePoshFactor
        {
            get
            {
                // The getter always returns 1, whatever value was set.
                return 1;
            }
            set
            {
                _officePoshFactor = value;
            }
        }

        public static int setOfficePoshFactor()
        {
            return 1;
        }

        /* profileQualifierToNames
         * 
         * Used to convert a combined string to player name and company name on the final sections of all the
         * load operations of the GUI forms
         * 
         * Returns
         * a boolean, which is false if the qualifier is unsuitable as a player/company qualifier
         * in any case the strings in the arguments are exported (and are blank on failure)
         */

        public static bool profileQualifierToNames(string inStr, out string pName, out string pCompanyName)
        {
            // in a string formatted "name--companyName", get name and companyName

            int thisIx = inStr.IndexOf("--");

            // Splits at the first "--", so a name containing "--" is cut short and the rest goes
            // into the company name.
            if (thisIx < 0)
            {
                // error, string does not contain the substring
                pName = "";
                pCompanyName = "";
                return false;
            }
            else
            {
                pName = inStr.Substring(0, thisIx);
                pCompanyName = inStr.Substring(thisIx + 2, inStr.Length - (thisIx + 2));
                return true;
            }
        }

        /* profileQualifierToDisplayLine
         * 
         * Converts a "name--companyName" qualifier to the display format "name - companyName"
         */
        
        public static bool profileQualifierToDisplayLine(string inStr, out string pDisplayLine)
        {
            string thisName;
            string thisCompanyName;

            if (!profileQualifierToNames(inStr, out thisName, out thisCompanyName))
            {
                // error, string does not contain the substring
                pDisplayLine = "";
                return false;
            }
            else
            {
                pDisplayLine = thisName + " - " + thisCompanyName;
                return true;
            }
        }

		public static DateTime gameTime
		{
			get
			{
				return _gameTime;
			}
			set
			{
                DateTime newGameTime;

                // take the latest date and add some jitter
                TimeSpan gaussGameTime = new TimeSpan(12, 0, 0);
                DateTime rangeStart = value.Subtract(gaussGameTime);
                DateTime rangeEnd = value.Add(gaussGameTime);
                // confine the range to the input
                if (lastGameTime > rangeStart)
                {
                    rangeStart = lastGameTime;
                }
                
                TimeSpan fullRange = rangeEnd - rangeStart;
                
                // Range in whole minutes; Random.Next returns 0 when the range is 0 and throws if
                // it is negative, which happens when lastGameTime is later than value plus 12
                // hours.
                int fullRangeInt = (int)fullRange.TotalMinutes;
                int increment = CPConstants.random.Next(0, fullRangeInt);

                newGameTime = rangeStart.AddMinutes(increment);
                // check if the time is now between 2100 and 0500 hours
                if ((newGameTime.Hour) > 20 || (newGameTime.Hour) < 5)
                {
                    // find another time between 0500 and 2100 hours
                    // first go down from the minute that was put out by the random number generator
                    // towards the start of the range; reassigning again if found
                    
                    bool possObs = false;
                    // The loop stops before 0, so rangeStart itself is never tested here.
                    for (int enDwIx = increment; enDwIx > 0; enDwIx--)
                    {
                        newGameTime =   rangeStart.AddMinutes(enDwIx);
                        if ((newGameTime.Hour) < 21 && (newGameTime.Hour > 4))
                        {
                            possObs = true;
                            break;      // break loop and keep the new assignment
                        }
                    }
                    // failing the downwards sweep, try a positive sweep from the initial time 
                    if (!possObs) 
                    {                   
                         for (int enUpIx = increment; enUpIx < fullRangeInt; enUpIx++) {
                                newGameTime =   rangeStart.AddMinutes(enUpIx);
	                            if ((newGameTime.Hour) < 21 && (newGameTime.Hour > 4))	
	                {
	                                possObs = true;
	                                break;      // break loop and keep the new assignment
                            }
                    }
                    }
                    // failing both sweeps, reassign to the closer limit of the range
                    if (!possObs) 
                    {                   
                        // Last resort when the whole range is night: it picks whichever end is
                        // judged nearer to daytime by comparing hour offsets.
                        int endOvliterLow = rangeStart.Hour - 20;
                        int endOvliterHigh = 5 - rangeEnd.Hour;
                        if (endOvliterLow <= endOvliterHigh)
                        {
                            newGameTime = rangeStart;
                        }
                        else
                        {
                            newGameTime = rangeEnd;
                        }
                    }
                    
                }
                
				_gameTime = newGameTime; 
			}
		}

	    private static bool _generateCargo = false;
		private static bool _generateBriefing = false;
		private static bool _generateDebriefing = false;
		
	    
		public static bool generateCargo { get { return _generateCargo; } set { _generateCargo = value; } }
		
		public static bool generateBriefing { get { return _generateBriefing; } set { _generateBriefing = value; } }

		public static bool generateDebriefing { get { return _generateDebriefing; } set { _generateDebriefing = value; } }

        public static bool generateProfileOvw { get { return _generateProfileOvw; } set { _generateProfileOvw = value; } }
        
       	public static int maxBaseExpansion { get { return _maxBaseExpansion; } set { _maxBaseExpansion = value; } }
		
	    public static double maxAcftRange
        {
            get
            {
                int thisMax = 0;
                
                foreach (CPAircraft thisAc in PlayerAcftIx)
                {
                    thisMax = Math.Max(thisAc.range, thisMax);
                }
                
                // Zero when the fleet is empty.
                return thisMax;
            }
        }

        // different helper functions for specific purposes
        public static void aptConnections_build()
        {
            aptConnections.Clear();
            
            foreach (KeyValuePair<string, CPAirport> thisOrigin in PlayerAptIx)
            {
                foreach (KeyValuePair<string, CPAirport> thisDest in CPAirportList.AptIx)
                {
                    aptConnections.Add(new CPFlightConnection(thisOrigin.Value, thisDest.Value));
                }
            }
        }

        public static void aptConnections_build(CPAirport thisApt1)
        {
            foreach (KeyValuePair<string, CPAirport> thisDest in CPAirportList.AptIx)
            {
                aptConnections.Add(new CPFlightConnection(thisApt1, thisDest.Value));
            }
        }
        
       	public static void clear()
       	{
       		callsign = "";
       		companyName = "";
            lastGameTime = DateTime.MinValue;
       		// lastGameTime is reset first so the jitter in the gameTime setter is not held back by
       		// a previous profile's time.
       		gameTime = DateTime.Now;
       		name = "";
            PlayerAcftIx.Clear();
            PlayerAptInPurchaseRangeIx.Clear();
            PlayerAptInPurchaseRangeList.Clear();
            PlayerAptIx.Clear();
            PlayerAptList.Clear();
            PlayerCargoIx.cargoIx.Clear();
            PlayerCargoPackagesList.Clear();
            
       		PlayerFinances.init(seedCapital);
       		// Leaves no aircraft selected for a flight; code that reads PlayerFPAircraft after
       		// this must set it first.
       		PlayerFPAircraft = null;
       		generateCargo = true;
       		
       	}
        /* load
         * 
         * Loads all of the saved info on the selected player
         * 
         * Doesn't load the player's active flightplan
         */
       	
       	public static void load(string playerName, string playerCompanyName)
       	{
            // clear() sets gameTime once, but it is set again at the end after loadCompany has
            // restored lastGameTime, so the final time respects the saved time.
            clear();
            name = playerName;
            companyName = playerCompanyName;

            // The file prefix is built from name and companyName, so both must be set before any
            // load.
            PlayerFlightlog.init(filePrefix);
            PlayerFinances.load(filePrefix);
            loadAircraft(filePrefix);
            loadAirports(filePrefix);
            
            // The company data supplies lastGameTime, which must be loaded before gameTime is set
            // at the end of this method.
            loadCompany(filePrefix);
            
            // Order matters: aircraft connections are filtered from aptConnections, and purchase
            // range is built from the same connections and the fleet.
            aptConnections_build();
            acftAptsInRangeBuild();
            aptsInPurchaseRangeBuild();
            gameTime = DateTime.Now;
            officePoshFactor = setOfficePoshFactor();
       	}

        /* init
         *
         * Collects the steps of personal file and object registration that need to be executed when all the new player data has been set at
         *      the end of a new-enterprise procedure
         *  - Clears the Aircraft and Airport registers
         *  - Loads name (needed for filename creation) and companyName
         *  - Adds the new, seed aircraft and airport and generates a purchase and overhead record on the cash balance
         *  - Load the (still empty) flight logs
         *  - Saves all of the new data
         *  - Creates the packages of aircraft and airports that are available for this player when they're bought
         */
        
        public static void init(string playerName, string playerCompanyName, string playerCallsign, CPAircraft newAircraft, CPAirport newAirport, careerMode plyrCareerMode, difficulty plyrDifficulty)
        {
            clear();
            
            name = playerName;
            companyName = playerCompanyName;
            callsign = playerCallsign;
            playerCareerMode = plyrCareerMode;
            playerDifficulty = plyrDifficulty;

            PlayerAcftIx.Add(newAircraft);
            PlayerAptIx.Add(newAirport.ICAO, newAirport);
            PlayerFlightlog.init(filePrefix);
            PlayerFinances.addExpenditure((int)CPFinancial.Account.AC_purchaseStartup, newAircraft.priceBuy,
                                                     "Company startup: Aircraft purchase " + newAircraft.ToString());
            PlayerFinances.addExpenditure((int)CPFinancial.Account.Apt_purchaseStartup, newAirport.priceOpen(),
                                                          "Company startup: Airport opening " + newAirport.name + " (" + newAirport.ICAO + ")");
            // Saved before connections and game time are built, so the company file holds the
            // gameTime set by clear().
            save(filePrefix);
            
            aptConnections_build();
            acftAptsInRangeBuild();
            aptsInPurchaseRangeBuild();
            gameTime = DateTime.Now;
            officePoshFactor = setOfficePoshFactor();
        }
        
        /* save
         * 
         * Saves all of the data of the loaded or new player 
         * 
         * Doesn't save the player's active flightplan
         */
        
        public static void save(string playerFilePrefix) 
        {
        	PlayerFinances.save(playerFilePrefix);
        	PlayerFlightlog.save(playerFilePrefix);
        	saveAircraft(playerFilePrefix);
        	saveAirports(playerFilePrefix);
        	saveCompany(playerFilePrefix);
        }
        
        
        public static int buyAircraft(CPAircraft AcName)
        {
            // parameter safeguards to not reach member code
            if (PlayerAcftIx.Contains(AcName))
            {
                return -1;
            }

            if (!CPAircraftList.AcftIx.Contains(AcName))
            {
                return -2;
            }

            // Price is checked against the closing balance; a purchase never leaves the balance
            // below zero through this method.
            if (AcName.priceBuy > PlayerFinances.balanceEnd)
            {
                return -3;
            }

            CPAircraft thisClonedAircraft = new CPAircraft();
            // Each owned aircraft is its own copy, so condition and custom values do not alter the
            // shared template in CPAircraftList.
            thisClonedAircraft = (CPAircraft)AcName.Clone();
            // clone the passed piece of aircraft because the original should never be used 
            acftAptsInRangeBuild_forAcft(thisClonedAircraft);
            PlayerAcftIx.Add(thisClonedAircraft);
            
            
            PlayerAcftIx.Sort(new compAcft_qualifName());
            
            PlayerFinances.addExpenditure((int)CPFinancial.Account.AC_purchase, AcName.priceBuy,
                         "Aircraft purchase " + AcName.ToString());
            
            aptsInPurchaseRangeBuild();
            officePoshFactor = setOfficePoshFactor();
            
            return 0;
        }
        
        public static int sellAircraft(CPAircraft AcName)
        {
            if (!PlayerAcftIx.Contains(AcName))
            {
                return -1;
            }

            PlayerAcftIx.Remove(AcName);
            
            PlayerAcftIx.Sort(new compAcft_qualifName());
            
            PlayerFinances.addProceeds((int)CPFinancial.Account.AC_sale, AcName.priceSell,
                                                 "Aircraft sold " + AcName.ToString());
            
            aptsInPurchaseRangeBuild();
            officePoshFactor = setOfficePoshFactor();
            
            return 0;
        }
        
        public static int repairAircraftAllSystems(CPAircraft thisRepairAc) 
        {
            // safeguard parameters to not reach member code
            if (thisRepairAc.generalRepairPrice() > PlayerFinances.balanceEnd)
            {
                return -1;
            }

            // Returns -2 when nothing needs repair, so no zero-cost transaction is recorded.
            if (thisRepairAc.generalRepairPrice() == 0)
            {
                return -2;
            }
            
            double thisTotRepairAmt = thisRepairAc.repairAll();
            
            if (thisTotRepairAmt != 0)
            {
                PlayerFinances.addExpenditure((int)CPFinancial.Account.AC_repair, thisTotRepairAmt, "Aircraft maintenance " + thisRepairAc.ToString());
            }

            return 0;

        }
        
        public static int repairAircraftSystems(CPAircraft thisRepairAc, List<int> systemsIx) 
        {
            double thisTotRepairAmt = 0;
            
            foreach (int thisSystemIx in systemsIx)
            {   
               double thisPrice = thisRepairAc.systemRepairPrice(thisSystemIx);
               // Systems are checked one by one against the balance less the systems repaired
               // before them, as the combined expense is only booked at the end.
               if (thisPrice <= PlayerFinances.balanceEnd - thisTotRepairAmt && thisPrice != 0) 
               {
                    thisTotRepairAmt += thisRepairAc.repairSystem(thisSystemIx);
                }
            }
            
            if (thisTotRepairAmt != 0)
            {
                PlayerFinances.addExpenditure((int)CPFinancial.Account.AC_repair, thisTotRepairAmt, "Aircraft maintenance " + thisRepairAc.ToString());
            }

            // Always returns 0, even when no system could be repaired.
            return 0;
        }
       	
       	public static void saveCompany(string playerFilePrefix) 
       	{
       		
       		// Any write failure is swallowed, so a failed save leaves no sign to the caller.
       		try
       		{
       			string fPathName = FileMgr.getFilename(FileMgr.FileType.CPCompanyDat, playerFilePrefix);
                MemoryStream fStream = new MemoryStream();
                BinaryWriter dataFile = new BinaryWriter(fStream);
       			
                dataFile.Write(callsign);												// Save data
                dataFile.Write((int)playerCareerMode);									// enums are saved as integers
                dataFile.Write((int)playerDifficulty);
                // Stored with ToBinary so the DateTimeKind is kept; loadCompany reads it back with
                // FromBinary.
                dataFile.Write(gameTime.ToBinary());
                
                
                File.WriteAllBytes(fPathName, fStream.ToArray());   // in one piece, so a failed save leaves the old file
                dataFile.Close();														// Finish
                fStream.Close();
                
       		}
       		catch
       		{
       		}
       	}
       	
       	public static void loadCompany(string playerFilePrefix)
       	{
       		
			string fPathName = FileMgr.getFilename(FileMgr.FileType.CPCompanyDat, playerFilePrefix);

           	try
           	{
                   // Fields must be read in the same order and types that saveCompany writes them.
                   MemoryStream fStream = new MemoryStream(File.ReadAllBytes(fPathName));
                   BinaryReader dataFile = new BinaryReader(fStream);

                   callsign = dataFile.ReadString();										// Load data
                   int i = dataFile.ReadInt32();												// enums are loaded as integers...
                   playerCareerMode = (careerMode)i;										// ...and then put back in the enum type
                   int d = dataFile.ReadInt32();
                   playerDifficulty = (difficulty)d;
                   lastGameTime = DateTime.FromBinary(dataFile.ReadInt64());
                   dataFile.Close();														// Finish
                   fStream.Close();

           	}
            catch
            {
                // fall back to defaults
                callsign = " ";
                playerCareerMode = careerMode.regular;
                playerDifficulty = difficulty.medium;
                lastGameTime = DateTime.MinValue;
            }
       	}
       	
       	public static void getAllProfiles()
       	{
            DirectoryInfo profilesDir = new DirectoryInfo(FileMgr.getPath(FileMgr.DirType.CPDirProfiles));
            profileIx.Clear();
            
            foreach (DirectoryInfo thisProfileDir in profilesDir.GetDirectories())
            {
                // Only folders named in the "name--companyName" form are listed; other folders are
                // skipped without a message.
                // the folder's name, which ToString gives on Windows and Mono does not
                string inStr = thisProfileDir.Name;
                string outStr;
                if (profileQualifierToDisplayLine(inStr, out outStr))
                {
                    // SortedDictionary.Add throws on a duplicate key, but folder names in one
                    // directory are distinct.
                    profileIx.Add(inStr, outStr);
                }
            }
       	}
       	
       	public static void saveAircraft(string playerFilePrefix) 
       	{

            try
            {
                string fPathName = FileMgr.getFilename(FileMgr.FileType.CPAircraftDat, playerFilePrefix);
                MemoryStream fStream = new MemoryStream();
                BinaryWriter dataFile = new BinaryWriter(fStream);

               
                // Record layout: count, then per aircraft the name, base price, condition count
                // and values, and eight custom int fields; loadAircraft reads it in exactly this
                // order.
                dataFile.Write(PlayerAcftIx.Count);										// save data
                foreach (CPAircraft thisAcft in PlayerAcftIx)
                {
                    dataFile.Write(thisAcft.ToString());
                    dataFile.Write(thisAcft.priceBase);
                    dataFile.Write(thisAcft.acSystemCondition.Count);
                    for (int i = 0; i < thisAcft.acSystemCondition.Count; i++) 
                    {
                        dataFile.Write(thisAcft.acSystemCondition[i].condition);
                    }
                    dataFile.Write(thisAcft.cstmFuelCapacityLbs);
                    dataFile.Write(thisAcft.cstmFuelConsumption);
                    dataFile.Write(thisAcft.cstmRange);
                    dataFile.Write(thisAcft.cstmCrzSpeed);
                    dataFile.Write(thisAcft.cstmCrzAlt);
                    dataFile.Write(thisAcft.cstmFlapsDamageSpeed);
                    dataFile.Write(thisAcft.cstmGearDamageSpeed);
                    dataFile.Write(thisAcft.cstmWingspan);
                }

                File.WriteAllBytes(fPathName, fStream.ToArray());   // in one piece, so a failed save leaves the old file
                dataFile.Close();														// finish
                fStream.Close();               

           	}
            catch
            {
            }
       	}
       	
       	public static void loadAircraft(string playerFilePrefix) 
       	{
            string fPathName;
            MemoryStream fStream;
            BinaryReader dataFile;
            
            PlayerAcftIx.Clear();

            //Read the player's aircraft

            fPathName = FileMgr.getFilename(FileMgr.FileType.CPAircraftDat, playerFilePrefix);

            try
            {
                fStream = new MemoryStream(File.ReadAllBytes(fPathName));
                dataFile = new BinaryReader(fStream);

                int b = dataFile.ReadInt32();												// load data


                string qualifName;
                int fuelCap = 0;
                int fuelConsump = 0;
                int range = 0;
                int crzSpeed = 0;
                int crzAlt = 0;
                int flapsDam  = 0;
                int gearDam = 0;
                int wspan = 0;

                // Every match is a copy of the template from CPAircraftList, as buyAircraft makes,
                // so loading leaves the shared template's condition and custom values alone.
                CPAircraft matchingAc = new CPAircraft();

                for (int i = 0; i < b; i++)
                {
                    qualifName = dataFile.ReadString();
                    double priceAcquistion = dataFile.ReadDouble();
                    int no = dataFile.ReadInt32();                        
                    List<double> Condition = new List<double>();
                    for (int j = 0; j < no; j++) 
                    {
                        double con = dataFile.ReadDouble();
                        Condition.Add(con);
                    }
                    fuelCap = dataFile.ReadInt32();
                    fuelConsump = dataFile.ReadInt32();
                    range = dataFile.ReadInt32();
                    crzSpeed = dataFile.ReadInt32();
                    crzAlt = dataFile.ReadInt32();
                    flapsDam = dataFile.ReadInt32();
                    gearDam = dataFile.ReadInt32();
                    wspan = dataFile.ReadInt32();

                    // Aircraft whose name is no longer in the aircraft list are written off as
                    // proceeds instead of being loaded.
                    bool foundMatch = false;
                    // occasionally, an aircraft is saved to the files but cannot be referenced in the aircraft list because the dataset has changed 
                    // ideally, the match will be found and loaded to the list of saved aircraft; but if none is found, that entry will be skipped
                    foreach (CPAircraft thisAcTemplate in CPAircraftList.AcftIx)
                    {
                        // finds a matching name in the saved player aircraft
                        if (qualifName == thisAcTemplate.ToString())
                        {
                            foundMatch = true;
                            matchingAc = (CPAircraft)thisAcTemplate.Clone();
                            // and when it was found, assigns the individual condition percentages as saved previously
                            for (int k = 0; k < Condition.Count; k++)
                            {
                                matchingAc.acSystemCondition[k].condition = Condition[k];
                            }

                            matchingAc.cstmFuelCapacityLbs = fuelCap;
                            matchingAc.cstmFuelConsumption = fuelConsump;
                            matchingAc.cstmRange = range;
                            matchingAc.cstmCrzSpeed = crzSpeed;
                            matchingAc.cstmCrzAlt = crzAlt;
                            matchingAc.cstmFlapsDamageSpeed = flapsDam;
                            matchingAc.cstmGearDamageSpeed = gearDam;
                            matchingAc.cstmWingspan = wspan;
                            
                            break;
                            
                        }
                    }
                    // for the outlier case, register a writeoff
                    if (!foundMatch)
                    {
                        PlayerFinances.addProceeds((int)CPFinancial.Account.AC_writeoff,CPAircraft.priceWriteoff(priceAcquistion), MsgMgr.getMsg("Financial_AC_writeoff", qualifName));
                    }
                    else
                    {
                        PlayerAcftIx.Add(matchingAc);
                    }
                }

                dataFile.Close();														// finish
                fStream.Close();
            }
                    
            catch
            {
            }
            // finally sort both lists
            CPAircraftList.AcftIx.Sort(new compAcft_qualifName());
            PlayerAcftIx.Sort(new compAcft_qualifName());
           	}
       	
       	public static void loadAirports(string playerFilePrefix) 
       	{
            string fPathName;
            MemoryStream fStream;
            BinaryReader dataFile;

            PlayerAptIx.Clear();

            fPathName = FileMgr.getFilename(FileMgr.FileType.CPAirportsDat, playerFilePrefix);
            
            try
            {
                fStream = new MemoryStream(File.ReadAllBytes(fPathName));
                dataFile = new BinaryReader(fStream);
                    
                {
                    int b = dataFile.ReadInt32();

                    string ICAO;
                    double priceOpening;

                    for (int i = 0; i < b; i++)
                    {
                        ICAO = dataFile.ReadString();									// Load data
                        priceOpening = dataFile.ReadDouble();
                    
                        // Bases that are no longer in the airport list are refunded at the saved
                        // price and dropped.
                        if (!CPAirportList.AptIx.ContainsKey(ICAO))
                        {
                            PlayerFinances.addProceeds((int)CPFinancial.Account.Apt_sale, priceOpening, MsgMgr.getMsg("Financial_AirportClosure", ICAO));
                        }
                        else
                        {
                            CPAirport thisAir = CPAirportList.AptIx[ICAO];
                            // Dictionary.Add throws on a duplicate ICAO, which the catch below
                            // swallows, ending the load at that point.
                            PlayerAptIx.Add(ICAO, thisAir);
                    
                        }
                    }
                }
                    
                dataFile.Close();														// Finish
                fStream.Close();

            }
            catch
            {
            }

            
       	}
       	
       	public static void saveAirports(string playerFilePrefix) 
       	{
            try
            {
                string fPathName = FileMgr.getFilename(FileMgr.FileType.CPAirportsDat, playerFilePrefix);
                MemoryStream fStream = new MemoryStream();
                BinaryWriter dataFile = new BinaryWriter(fStream);
                
                dataFile.Write(PlayerAptIx.Count);
                foreach (KeyValuePair<string, CPAirport> KV in PlayerAptIx)
                {
                    dataFile.Write(KV.Value.ICAO);
                    // Stores the opening price; loadAirports pays this value back when the airport
                    // is gone.
                    dataFile.Write(KV.Value.priceOpen());
                }

                File.WriteAllBytes(fPathName, fStream.ToArray());   // in one piece, so a failed save leaves the old file
                dataFile.Close();														// Finish
                fStream.Close();

            }
            catch
            {
            }

       	}

        public static int openAirport(CPAirport openAirport)
        {
            if (PlayerAptIx.ContainsValue(openAirport))
            {
                return -1;
            }
            
            if (!CPAirportList.AptIx.ContainsValue(openAirport))
            {
                return -2;
            }

            CPAirport thisAirport = openAirport;
            if (thisAirport.priceOpen() > PlayerFinances.balanceEnd)
            {
                return -3;
            }
            
            PlayerAptIx.Add(thisAirport.ICAO, thisAirport);
            

            // Only the new base's outgoing connections are added; rebuilding everything is not
            // needed when a base is opened.
            aptConnections_build(thisAirport);
            aptsInPurchaseRangeBuild();
            acftAptsInRangeBuild();
            PlayerFinances.addExpenditure((int)CPFinancial.Account.Apt_purchase, thisAirport.priceOpen(), MsgMgr.getMsg("Financial_OpeningBase", thisAirport.ICAO));

            return 0;
        }
        
        public static int closeAirport(CPAirport closeAirport)
        {
            if (!PlayerAptIx.ContainsValue(closeAirport))
            {
                return -1;
            }
            
            // The last remaining base cannot be closed; the user is told by a message box.
            if (PlayerAptIx.Count <= 1)
            {
                MessageBox.Show(MsgMgr.getMsg("CompanyMessage_YouCannotCloseYourOnlyBase"), "Cargo Pilot", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return -2;
            }

            PlayerAptIx.Remove(closeAirport.ICAO);

            // Closing needs a full rebuild, because the closed base's connections must be removed
            // from the list.
            aptConnections_build();
            aptsInPurchaseRangeBuild();
            acftAptsInRangeBuild();
            PlayerFinances.addProceeds((int)CPFinancial.Account.Apt_sale, closeAirport.priceClose(), MsgMgr.getMsg("Financial_BaseClosed", closeAirport.ICAO));
            
            return 0;
        }
        
       	public static void showData_Ovw(ref List<string> OutList)
       	{
            // Prepare for aircraft value and proceeds from airports
            double totAcValue = 0;
            double totAptValue = 0;
            double totMaintCost = 0;

            

            // Firstly the company's name
            string temp = name + " - " + companyName;
            OutList.Add(temp);

            // Secondly the playmode
            string labelStr = MsgMgr.getMsg("frmProfileManagement_CareerMode");
            string valueStr="";
            switch(CPPlayer.playerCareerMode)
            {
                case careerMode.quick:
                    valueStr = MsgMgr.getMsg("CareerMode0");
                    break;
                case careerMode.extended:
                    valueStr = MsgMgr.getMsg("CareerMode2");
                    break;
                default:
                    valueStr = MsgMgr.getMsg("CareerMode1");
                    break;
            }
            
            temp = labelStr + ": " + valueStr;
            OutList.Add(temp);


            // Thirdly the game selection
            labelStr = MsgMgr.getMsg("frmProfileManagement_Difficulty"); 
            valueStr="";
            switch(CPPlayer.playerDifficulty)
            {
                case difficulty.easy:
                    valueStr = MsgMgr.getMsg("Difficulty10");
                    break;
                case difficulty.hard:
                    valueStr = MsgMgr.getMsg("Difficulty12");
                    break;
                default:
                    valueStr = MsgMgr.getMsg("Difficulty11");
                    break;
            }
            
            temp = labelStr + ": " + valueStr;
            OutList.Add(temp);


            
            // Fourth the aircraft
            OutList.Add("");
            OutList.Add(MsgMgr.getMsg("Player_Ovw_AircraftFleet"));
            foreach (CPAircraft thisAc in PlayerAcftIx)
            {
                totAcValue += thisAc.priceSell;
                totMaintCost += thisAc.generalRepairPrice();
                temp = thisAc.qualifName();
                
                if (thisAc.grounded)
                {
                    temp = temp + " " + MsgMgr.getMsg("Player_Ovw_AircraftGrounded");
                }
                OutList.Add(temp);
            }

            OutList.Add("");
            OutList.Add(MsgMgr.getMsg("Player_Ovw_Bases"));

            foreach (CPAirport thisApt in PlayerAptIx.Values)
            {
                totAptValue += thisApt.priceClose();
                
                temp = thisApt.name + " (" + thisApt.ICAO + ")";
                OutList.Add(temp);
            }

            // Last, the financials
            OutList.Add("");
            OutList.Add(MsgMgr.getMsg("Player_Ovw_FinancialReport"));

	        // Labels are padded to 40 characters and amounts to 15, so the columns line up in a
	        // fixed-width font.
	        int thisOffsetLength = 40;                          
	        temp = MsgMgr.getMsg("Player_Ovw_CompanyCapital").PadRight(thisOffsetLength) + CPStrings.localCurrency(PlayerFinances.balanceEnd).PadLeft(15);
	        OutList.Add(temp);
	        temp = MsgMgr.getMsg("Player_Ovw_AircraftValue").PadRight(thisOffsetLength) + CPStrings.localCurrency(totAcValue).PadLeft(15);
	        OutList.Add(temp);
	        temp = MsgMgr.getMsg("Player_Ovw_BaseValue").PadRight(thisOffsetLength) + CPStrings.localCurrency(totAptValue).PadLeft(15);
	        OutList.Add(temp);
	        OutList.Add("");
	        temp = MsgMgr.getMsg("Player_Ovw_CostForPendingMaintenance").PadRight(thisOffsetLength) + CPStrings.localCurrency(totMaintCost).PadLeft(15);
	        OutList.Add(temp);

        }
       
       	public static void acftAptsInRangeBuild()
        {
            foreach (CPAircraft thisAc in PlayerAcftIx)
            {
                acftAptsInRangeBuild_forAcft(thisAc);
            }
        }

        public static void acftAptsInRangeBuild_forAcft(CPAircraft thisAcft)
        // parameter is reference type, the member function acts on the referenced object
        {
            // Any rebuild of an aircraft's connections flags cargo for regeneration, because
            // existing packages may refer to legs that no longer qualify.
            generateCargo = true;   // request cargo generation when the connections change
            
        	// keeps connections between a minimum share of the aircraft's range and its (scaled) full range
        	double thisRangeUp = CPConstants.modFactorRange;	
        	double thisRangeDown =  CPConstants.modFactorMinRange/100.0;
        	
        	// empty the connections list, which will then be repopulated
            thisAcft.acftConnections.Clear();
            // for each airport combination, find the ones where the distance between them is within the aircraft's range
            // and assign this to the aircraft, where they appear as possible destinations from the current airport
            // the Count in the aircraft record will then be the basis for the loop when generating cargo packages
            
            foreach (CPFlightConnection thisApt1Conn in aptConnections)
            {
                // A connection qualifies only if its distance is greater than range times
                // modFactorMinRange/100 and at most range times modFactorRange, which keeps very
                // short hops out.
                if (thisApt1Conn.distance <= thisAcft.range * thisRangeUp
                    && thisApt1Conn.distance > thisAcft.range * thisRangeDown)
                {
                    thisAcft.acftConnections.Add(thisApt1Conn);
                }

            }
        }

        // find all airports within purchase range of the longest-range aircraft
        public static void aptsInPurchaseRangeBuild()
        {
            PlayerAptInPurchaseRangeIx.Clear();
            // add every destination closer than the scaled maximum aircraft range to PlayerAptInPurchaseRangeIx
            foreach (CPFlightConnection thisApt1Conn in aptConnections)
            {
                // Purchase range uses the longest-range aircraft in the fleet; with an empty fleet
                // the maximum is 0 and no airport qualifies.
                if (thisApt1Conn.distance < maxAcftRange * CPConstants.modFactorPurchaseRange  
                &&	!PlayerAptInPurchaseRangeIx.ContainsKey(thisApt1Conn.destApt.ICAO))
                {
                    PlayerAptInPurchaseRangeIx.Add(thisApt1Conn.destApt.ICAO,thisApt1Conn.destApt);
                }
            }
           	// The GUI lists mirror the dictionaries, so they must be refilled after every rebuild.
           	getAptList_ICAO();
            getAptInRangeList_ICAO();
        }
        
        /* getAptList_ICAO
         * 
         * Fills the list of assigned airports for the active pilot
         * 
         */
       
        public static void getAptList_ICAO()
        {
            PlayerAptList.Clear();
            
        	PlayerAptList.AddRange(PlayerAptIx.Values);
        	
        }
        
        public static void getAptInRangeList_ICAO()
        {
            PlayerAptInPurchaseRangeList.Clear();
            
        	PlayerAptInPurchaseRangeList.AddRange(PlayerAptInPurchaseRangeIx.Values);
        	
        }
        
        public static void generateCargoPackages()
        {
            int thisCatNo;
            int thisCatNoOrigin;
            // Slots 2, 3 and 4 (same category as the origin or one away) come first and get a full
            // payload; slots 5, 1, 6 and 0 (two or more categories away) only trigger random
            // single packages.
            int[] thisCatOrder = new int[7] { 2, 3, 4, 5, 1, 6, 0 }; // first is category 2, then 3, 4, 5, 1, 6, 0
            PlayerCargoPackagesList.Clear();

            foreach (CPAircraft thisAc in PlayerAcftIx)
            {
                foreach (KeyValuePair<string,CPAirport> thisOrigin in PlayerAptIx)
                {
                    // Looks the origin up again in the global airport list by ICAO key; this
                    // throws KeyNotFoundException if a player base is not in CPAirportList.AptIx.
                    CPAirport thisOriginRef = CPAirportList.AptIx[thisOrigin.Key];

                    thisCatNoOrigin = thisOriginRef.Category();
                    CPFlightConnection[] furtherestAptPerCat = new CPFlightConnection[7]; // preallocate categories 0-6
                    CPFlightConnection[] furtherestAptScheduled = new CPFlightConnection[7]; // preallocate categories 0-6
                    CPFlightConnection[] furtherestAptPerCat_Set = new CPFlightConnection[7]; // preallocate categories 0-6
                    
                    List<CPFlightConnection> tempFltConnection = new List<CPFlightConnection>();

                    foreach(CPFlightConnection thisLeg in thisAc.acftConnections)
                    {
                        // Compared by reference, so only connections built from this same airport
                        // object match the origin.
                        if (thisLeg.depApt == thisOrigin.Value)
                        {
                            tempFltConnection.Add(thisLeg);
                        }
                    }
                    
                    // figure if the flights exist from the .CargoPilot/Flightplans directory
                    foreach (CPFlightConnection thisLeg in tempFltConnection)
                    {
                        // Saved flightplans are keyed by departure ICAO followed directly by
                        // destination ICAO, with no separator.
                        if (CPsavedFPlightplans.FPList.Contains(thisLeg.depApt.ICAO + thisLeg.destApt.ICAO))
                        {
                             thisLeg.planExists = true;
                        }
                    }
                    
                    // organise the dest airports by order of categories for each origin airport
                    for (int j = tempFltConnection.Count, thisLoopCt = 0; thisLoopCt < j; thisLoopCt++)
                    {
                        // move a randomly picked aircraft connection to the destApt array based on the category of the dest Apt
                        int thisRndIx = CPConstants.random.Next(0, tempFltConnection.Count);
                    
                        CPAirport thisDestApt = tempFltConnection[thisRndIx].destApt;
                        thisCatNo = thisDestApt.Category();
                        if (tempFltConnection[thisRndIx].planExists)
                        {
                            // Index is destination category minus origin category plus 3, so it
                            // stays within 0..6 only while the two categories differ by at most 3;
                            // a larger gap throws IndexOutOfRangeException.
                            furtherestAptScheduled[thisCatNo - thisCatNoOrigin + 3] = tempFltConnection[thisRndIx];
                        }
                        else 
                        {
                            furtherestAptPerCat[thisCatNo - thisCatNoOrigin + 3] = tempFltConnection[thisRndIx];
                        }
                        tempFltConnection.RemoveAt(thisRndIx);
                    }
                    
                    // with a certain probability prefer the destinations that have a .CargoPilot/Flightplan file, otherwise prefer the generated ones
                    for (int thisCatIx = 0; thisCatIx < furtherestAptPerCat_Set.Length; thisCatIx++)
                    {
                        // A category slot is filled only if at least one leg, saved plan or not,
                        // landed in it; otherwise it stays null and the later loop skips it.
                        if (furtherestAptScheduled[thisCatIx] != null || furtherestAptPerCat[thisCatIx] != null)
                        {
                            double thisRndProb = CPConstants.random.NextDouble();
                            
                            // With probability probScheduledFlights a leg with a saved flightplan
                            // is preferred; either way the other kind is used when the preferred
                            // slot is empty.
                            if (thisRndProb < CPConstants.probScheduledFlights)
                            {
                                if (furtherestAptScheduled[thisCatIx] != null)
                                {
                                    furtherestAptPerCat_Set[thisCatIx] = furtherestAptScheduled[thisCatIx];
                                }
                                else
                                {
                                    furtherestAptPerCat_Set[thisCatIx] = furtherestAptPerCat[thisCatIx];
                                }
                            }
                            else
                            {
                                if (furtherestAptPerCat[thisCatIx] != null)
                                {
                                    furtherestAptPerCat_Set[thisCatIx] = furtherestAptPerCat[thisCatIx];                                    
                                }
                                else
                                {
                                    furtherestAptPerCat_Set[thisCatIx] = furtherestAptScheduled[thisCatIx];
                                }
                            }
                        }
                    }

                    for (int thisOffsetCatIx = 0; thisOffsetCatIx < thisCatOrder.Length; thisOffsetCatIx++)
                    {
                        if (furtherestAptPerCat_Set[thisCatOrder[thisOffsetCatIx]] != null)
                        {
                            // The first three entries of thisCatOrder are the slots closest to the
                            // origin's category, so those legs get a full payload and the rest get
                            // random packages.
                            if (thisOffsetCatIx < 3)
                            {
                                // for these ones, fill up the aircraft on the selected leg
                                CPPlayer.generateFullCargoPackages(thisOrigin.Value, furtherestAptPerCat_Set[thisCatOrder[thisOffsetCatIx]].destApt, thisAc, PlayerCargoPackagesList);
                            }
                            else
                            {
                                CPPlayer.generateRandomCargoPackages(thisOrigin.Value, thisAc, PlayerCargoPackagesList);
                            }
                        }
                    }
                }
            }
            // Sorted once after all aircraft and bases are processed, so the list order does not
            // depend on generation order.
            PlayerCargoPackagesList.Sort(new compCargoPck_generationDate());
        }

        public static void generateFullCargoPackages(CPAirport depApt, CPAirport destApt, CPAircraft thisAcft, List<CPCargoPackage> PCPL)
        {
            // create a complete payloadMax worth of cargo packages for a particular combination of origin-destination-aircraft and add them to an externally supplied list of cargo packages
            
            // two variables needed to generate the loop  
            int payloadMax = (int)thisAcft.payloadMax;                  // casting to int required to exclude need for casting each call
            // the outbound per-leg flight time is used as the benchmark for the deadline
            int flightTimeMins = (int)((CPAirportList.GCDistance(depApt, destApt) / thisAcft.crzSpeed) * 60);
        
            // initializations
            int deadlineTimeSpan;
            int totCgoWeight = 0;
            
            int thisCatIx;      // index
            int thisCgoWeight;

            // set the available category based on the airports' categories
            int originCategory = Math.Max(depApt.Category(), destApt.Category());
                
                // start a loop that tracks the total weight 
            while (totCgoWeight <= payloadMax)
            {
                // variables used inside the loop
                DateTime deadlineTime;
                // generate a category ix for this round
                thisCatIx = CPCargoCatList.randomCategory(payloadMax, originCategory);  //CPCargoCatList loaded at program start
                CPCargoCat thisCat = CPCargoCatList.cargoCatIx[thisCatIx];
                // calculate the package weight for the category, limited by the payload
                thisCgoWeight = CPConstants.random.Next(thisCat.weightMin, Math.Min(thisCat.weightMax, payloadMax));
                totCgoWeight += thisCgoWeight;
                    // pick a random deadline time span
                deadlineTimeSpan = CPConstants.random.Next(CPConstants.cgoDeadlineFactorMin * flightTimeMins, CPConstants.cgoDeadlineFactorMax * flightTimeMins);
                // calculate the deadline as a date itself
                deadlineTime = CPPlayer.gameTime.AddMinutes(deadlineTimeSpan);
                        // generate the actual package
                        
                CPCargoPackage newCargoPackage = new CPCargoPackage(thisCat, depApt, destApt, thisCgoWeight, deadlineTime, false);
                        
                PCPL.Add(newCargoPackage);

            } // end of while the payload is filled

            return;
        } // end of function
        
/*---------------------------------------------------------------------------------
 * Generates a number of single packages for random connections of the aircraft;
 * the number depends on CPConstants.flightGenerationRatio and the number of
 * connections, and each package goes in a random direction
*/
        
        public static void generateRandomCargoPackages(CPAirport depApt, CPAircraft thisAcft, List<CPCargoPackage> PCPL)
        {
          
            // two variables needed to generate the loop  
            int flightsToBeGenerated = (int)Math.Sqrt(CPConstants.flightGenerationRatio * thisAcft.acftConnections.Count);

            // initializations
            int deadlineTimeSpan;
            int thisLegIx;

            for (int thisLoopCt = 0; thisLoopCt < flightsToBeGenerated; thisLoopCt++)
            {
                // With no connections, flightsToBeGenerated is 0 and this line never runs;
                // otherwise the index is always valid.
                thisLegIx = CPConstants.random.Next(0, thisAcft.acftConnections.Count);
                CPAirport DestApt = thisAcft.acftConnections[thisLegIx].destApt;
                
                // Picks are made with replacement, and a pick whose ICAO contains a digit adds
                // nothing, so fewer packages than flightsToBeGenerated can come out.
                Match numberMatch = Regex.Match(DestApt.ICAO, @"\d");

                // skip destinations whose ICAO code contains a digit
                if (!numberMatch.Success)
                {

                	
	                // variables used inside the loop
	                DateTime deadlineTime;
	                CPCargoCat thisCat;
	                int thisProbWeight;
	                
	                
	                int endCatIx;
	
	                int thisCgoWeight;
	
	                // set the available category based on the airports' categories
	                int destApt_ix = Math.Max(depApt.Category(), DestApt.Category());
	
	                thisProbWeight = CPConstants.random.Next(1, CPCargoCatList.totalProbWeight);
	                // pick a cargo category fitting the airport category
	                endCatIx = CPCargoCatList.randomCategoryForAptCat(destApt_ix);
	
	                thisCat = CPCargoCatList.cargoCatIx[endCatIx];
	                // calculate the package weight for the category
	                thisCgoWeight = CPConstants.random.Next(thisCat.weightMin, thisCat.weightMax); 
                  
	                // the outbound per-leg flight time is used as the benchmark for the deadline
	                int flightTimeMins = (int)((CPAirportList.GCDistance(depApt,DestApt) / thisAcft.crzSpeed) * 60);
	                // pick a random deadline time span
	                deadlineTimeSpan = CPConstants.random.Next(CPConstants.cgoDeadlineFactorMin * flightTimeMins, CPConstants.cgoDeadlineFactorMax * flightTimeMins);
	                // calculate the deadline as a date itself
	                deadlineTime = CPPlayer.gameTime.AddMinutes(deadlineTimeSpan);
	                
                    // pick the direction of the trip randomly
                    CPCargoPackage newCargoPackage;
                    double thisRndFwdOrRetFlight = CPConstants.random.NextDouble();
                    // Half the packages fly from the random destination back to the base, so jobs
                    // run in both directions.
                    if (thisRndFwdOrRetFlight < .5)
                    {
	                    newCargoPackage = new CPCargoPackage(thisCat, DestApt, depApt, thisCgoWeight, deadlineTime, false);
                    }
                    else
                    {
                    	newCargoPackage = new CPCargoPackage(thisCat, depApt, DestApt, thisCgoWeight, deadlineTime, false);
                    }
	                        
	                PCPL.Add(newCargoPackage);
                }

            } // end of loop through the packages to be generated

            

            return;
        } // end of function
        
       	public static void saveCargo() 
        {
            saveCargo(filePrefix);
        }
       	
       	/// <summary>
       	/// Unlike the other save methods, exceptions here are not caught and reach the caller.
       	/// </summary>
       	public static void saveCargo(string playerFilePrefix) 
        {

            string fPathName = FileMgr.getFilename(FileMgr.FileType.CPPlayerCargoDat, playerFilePrefix);
            MemoryStream fStream = new MemoryStream();
            BinaryWriter dataFile = new BinaryWriter(fStream);

            dataFile.Write(PlayerCargoIx.depApt.ICAO);
            dataFile.Write(PlayerCargoIx.destApt.ICAO);

            dataFile.Write(PlayerCargoIx.cargoIx.Count);
            foreach (CPCargoPackage thisPck in PlayerCargoIx.cargoIx)
            {
                thisPck.save(ref dataFile);
            }

            File.WriteAllBytes(fPathName, fStream.ToArray());   // in one piece, so a failed save leaves the old file
            dataFile.Close();														// Finish
            fStream.Close();

        }

        public static void loadCargo()
        {
            loadCargo(filePrefix);
        }

        public static void loadFPBriefing(ref CPList<string> FPBriefing, string playerFilePrefix)
        {
            FPBriefing.loadFromFile(FileMgr.getFilename(FileMgr.FileType.CPBriefingTxt, playerFilePrefix));
        }

        public static void loadCargo(string playerFilePrefix) 
       	{
            PlayerCargoIx = new CPCargo();
            
            string fPathName = FileMgr.getFilename(FileMgr.FileType.CPPlayerCargoDat, playerFilePrefix);
            // A missing file leaves an empty cargo object, and any flight data held before is
            // discarded.
            if (!File.Exists(fPathName))
            {
                return;
            }
            MemoryStream fStream = new MemoryStream(File.ReadAllBytes(fPathName));
            BinaryReader dataFile = new BinaryReader(fStream);
            
            string depAptICAO = dataFile.ReadString();
            // Throws KeyNotFoundException if the saved airport is no longer in the airport list.
            PlayerCargoIx.depApt = CPAirportList.AptIx[depAptICAO];
            string destAptICAO = dataFile.ReadString();
            PlayerCargoIx.destApt = CPAirportList.AptIx[destAptICAO];
            int cargoIxCt = dataFile.ReadInt32();
            
            // lift a sequence of cargo packages from the file
            for (int i = 0; i < cargoIxCt; i++)
            {
                PlayerCargoIx.cargoIx.Add(CPCargoPackage.load(dataFile));
            }

            dataFile.Close();														// Finish
            fStream.Close();
        }

        public static void createFlight()
        {
            // inputs are in the flight properties of CPPlayer
            PlayerFPDepApt = PlayerCargoIx.depApt;
            PlayerFPDestApt = PlayerCargoIx.destApt;
        	PlayerFP.loadACforFlight(PlayerFPAircraft, PlayerCargoIx.cargoIx);
        	// The aircraft must be loaded with the cargo before the flight is assigned;
        	// PlayerFPAircraft is null after clear() until it is set.
        	PlayerFP.AssignFlight(PlayerFPAircraft, PlayerFPDepApt, PlayerFPDestApt, gameTime, CPConstants.preflightPrepTime, ref PlayerFPBriefing);

        }
	}
	
}
