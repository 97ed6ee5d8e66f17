/*
 * Turns the tracker log of one simulator flight into a debriefing: what the aircraft and cargo
 * suffered, the fees and fines charged, and a fixed-width text report. generate drives the main
 * pass. It loads the player's cargo and this log, links the flight-plan aircraft, then runs
 * calculateDamage, calculateTimes, calculateFees and showTxt in that order, because fees need the
 * dates, offsets and cargo damage the earlier steps set. All results sit in this object's fields
 * and in the static CPPlayer state. closeoffDebriefing must come afterwards: it optionally applies
 * damage and money to the aircraft, flight log and cashflow, then empties the flights folder.
 */
using MsgFile;
using ZenlavoUtils;
using CargoPilot;
using CPilot;
using GalbeZa.FlightSim;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

using static System.Math;

/// <summary>
/// Holds one flight's parsed log values and computed results; each debriefing method reads and
/// writes these fields rather than passing values between calls.
/// </summary>
internal class CPDebriefing
{
    private string _profileName;
    private string _aircraftqualifNameFP;
    private string _aircraftNameFP;
    private string _aircraftNameTO;
    private string _aircraftNameLdg;
    private string _flightNumber;
    private string _dep_ID;
    private string _dest_ID;
    /// <summary>
    /// Zulu dates arrive as a year plus a day of the year, not a month and day; calculateTimes
    /// turns each group into one DateTime.
    /// </summary>
    private int _takeoffZuluYear;
    private int _takeoffZuluDay;
    private int _takeoffZuluHour;
    private int _takeoffZuluMinute;
    private int _takeoffPayload;
    private DateTime _takeoffDateTimeZulu;
    private int _landingZuluYear;
    private int _landingZuluDay;
    private int _landingZuluHour;
    private int _landingZuluMinute;
    private int _landingPayload;
    private DateTime _landingDateTimeZulu;
    /// <summary>
    /// Wall-clock duration read from the log as whole seconds; calculateFees compares it with
    /// _flightTimeSim to detect a faster simulation rate.
    /// </summary>
    private TimeSpan _flightTimeReal;
    private TimeSpan _flightTimeSim; //Elapsed flight time
    private bool _slewActive;
    private double _sinkRate;
    private int _surfaceType;
    private int _sitLocYear;
    private int _sitLocDay;
    private int _sitLocHour;
    private int _sitLocMinute;
    private DateTime _sitDateTimeLoc;
    private int _sitZuluYear;
    private int _sitZuluDay;
    private int _sitZuluHour;
    private int _sitZuluMinute;
    private DateTime _sitDateTimeZulu;
    /// <summary>
    /// Local minus zulu time taken while parked at the gate; calculateFees adds it to the zulu
    /// landing time to compare against cargo deadlines.
    /// </summary>
    private TimeSpan _zOffsetDepApt; //z offset at departure airport
    private double _takeoffLat;
    private double _takeoffLon;
    private double _landingLat;
    private double _landingLon;
    private bool _inAirportLanding;

    /// <summary>
    /// Each list collects (duration, value) samples for one kind of stress; readStressSet appends
    /// to them and the cDamage methods fold them into damage fractions.
    /// </summary>
    public List<stressSet> sPitchUp = new List<stressSet>();
    public List<stressSet> sPitchDown = new List<stressSet>();
    public List<stressSet> sBankangle = new List<stressSet>();
    public List<stressSet> sGForceMin = new List<stressSet>();
    public List<stressSet> sGForceMax = new List<stressSet>();
    public List<stressSet> sStall = new List<stressSet>();
    public List<stressSet> sOverspeed = new List<stressSet>();
    public List<stressSet> sFlaps = new List<stressSet>();
    public List<stressSet> sGear = new List<stressSet>();
    public List<stressSet> sDoor = new List<stressSet>();
    /// <summary>
    /// Fuel quantities at startup, takeoff, landing and shutdown; fuelPrice and fuelRefill work
    /// from these four readings.
    /// </summary>
    private double _fuelStartup;
    private double _fuelTakeoff;
    private double _fuelLanding;
    private double _fuelShutdown;

    /// <summary>
    /// Damage fractions per aircraft system, kept at or below 1.0 by the property setters and
    /// rebuilt from zero by calculateDamage.
    /// </summary>
    private double _dAvionics;
    private double _dControlsurfaces;
    private double _dElectricsystem;
    private double _dEngines;
    private double _dStructure;
    private double _dUndercarriage;
    private double _dCargo; //total weighted damage of all cargo

    private double _lCargo; //Loss of cargo, not delivered and not picked up...

    /// <summary>
    /// Sim penalties and cargo fines in currency; the pSimTotal and pCargoTotal sums feed both the
    /// expense total and performance.
    /// </summary>
    private double _pAircraftChanged; //Flight planned with aircraft that wasn't the aircraft flown.
    private double _pSlew;      //Slew active
    private double _pSimrate;    //FS simulation not in real time
    private double _pCargoDelayed;
    private double _pCargoDamaged;
    private double _pCargoNotDelivered;
    private double _cgoPriceCpl;  //balance between cargo that has been delivered and fines
    private double _feeLanding;  //Landing fee
    private double _flightGrandTotal;
    //Values relevant for cashflow log:
    public TimeSpan flightTimeReal
    { get { return _flightTimeReal; } set { _flightTimeReal = value; } }
    public TimeSpan flightTimeSim
    { get { return _flightTimeSim; } set { _flightTimeSim = value; } }

    public string profileName
    { get { return _profileName; } set { _profileName = value; } }

    public string aircraftqualifNameFP
    { get { return _aircraftqualifNameFP; } set { _aircraftqualifNameFP = value; } }

    public string aircraftNameFP
    { get { return _aircraftNameFP; } set { _aircraftNameFP = value; } }

    public string aircraftNameTO
    { get { return _aircraftNameTO; } set { _aircraftNameTO = value; } }

    public string aircraftNameLdg
    { get { return _aircraftNameLdg; } set { _aircraftNameLdg = value; } }

    public string flightNumber
    { get { return _flightNumber; } set { _flightNumber = value; } }

    public string dep_ID
    { get { return _dep_ID; } set { _dep_ID = value; } }

    public string dest_ID
    { get { return _dest_ID; } set { _dest_ID = value; } }

    public int takeoffZuluYear
    { get { return _takeoffZuluYear; } set { _takeoffZuluYear = value; } }

    public int takeoffZuluDay
    { get { return _takeoffZuluDay; } set { _takeoffZuluDay = value; } }

    public int takeoffZuluHour
    { get { return _takeoffZuluHour; } set { _takeoffZuluHour = value; } }

    public int takeoffZuluMinute
    { get { return _takeoffZuluMinute; } set { _takeoffZuluMinute = value; } }

    public int takeoffPayload
    { get { return _takeoffPayload; } set { _takeoffPayload = value; } }

    public DateTime takeoffDateTimeZulu
    { get { return _takeoffDateTimeZulu; } set { _takeoffDateTimeZulu = value; } }

    public int landingZuluYear
    { get { return _landingZuluYear; } set { _landingZuluYear = value; } }

    public int landingZuluDay
    { get { return _landingZuluDay; } set { _landingZuluDay = value; } }

    public int landingZuluHour
    { get { return _landingZuluHour; } set { _landingZuluHour = value; } }

    public int landingZuluMinute
    { get { return _landingZuluMinute; } set { _landingZuluMinute = value; } }

    public int landingPayload
    { get { return _landingPayload; } set { _landingPayload = value; } }

    public DateTime landingDateTimeZulu
    { get { return _landingDateTimeZulu; } set { _landingDateTimeZulu = value; } }

    public int sitLocYear
    { get { return _sitLocYear; } set { _sitLocYear = value; } }

    public int sitLocDay
    { get { return _sitLocDay; } set { _sitLocDay = value; } }

    public int sitLocHour
    { get { return _sitLocHour; } set { _sitLocHour = value; } }

    public int sitLocMinute
    { get { return _sitLocMinute; } set { _sitLocMinute = value; } }

    public DateTime sitDateTimeLoc
    { get { return _sitDateTimeLoc; } set { _sitDateTimeLoc = value; } }

    public int sitZuluYear
    { get { return _sitZuluYear; } set { _sitZuluYear = value; } }

    public int sitZuluDay
    { get { return _sitZuluDay; } set { _sitZuluDay = value; } }

    public int sitZuluHour
    { get { return _sitZuluHour; } set { _sitZuluHour = value; } }

    public int sitZuluMinute
    { get { return _sitZuluMinute; } set { _sitZuluMinute = value; } }

    public DateTime sitDateTimeZulu
    { get { return _sitDateTimeZulu; } set { _sitDateTimeZulu = value; } }

    public TimeSpan zOffsetDepApt
    { get { return _zOffsetDepApt; } set { _zOffsetDepApt = value; } }

    public double takeoffLat
    { get { return _takeoffLat; } set { _takeoffLat = value; } }

    public double takeoffLon
    { get { return _takeoffLon; } set { _takeoffLon = value; } }

    public double landingLat
    { get { return _landingLat; } set { _landingLat = value; } }

    public double landingLon
    { get { return _landingLon; } set { _landingLon = value; } }

    public bool inAirportLanding
    { get { return _inAirportLanding; } set { _inAirportLanding = value; } }

    public double fuelStartup
    { get { return _fuelStartup; } set { _fuelStartup = value; } }

    public double fuelTakeoff
    { get { return _fuelTakeoff; } set { _fuelTakeoff = value; } }

    public double fuelLanding
    { get { return _fuelLanding; } set { _fuelLanding = value; } }

    public double fuelShutdown
    { get { return _fuelShutdown; } set { _fuelShutdown = value; } }

    /// <summary>
    /// Bills the net change between startup and shutdown, e.g. 500 gal at startup and 320 at
    /// shutdown gives 180 gal times fuelPricePerGal, plus the fixed 1000 gal surcharge when
    /// fuelRefill is true.
    /// </summary>
    public double fuelPrice
    {
        get
        {
            double fuelGal = Math.Abs(fuelShutdown - fuelStartup);
            double fuelPrc = fuelGal * CPConstants.fuelPricePerGal;
            if (fuelRefill) //add 1000 gal if tank has been refilled after startup
                fuelPrc = fuelPrc + 1000d * CPConstants.fuelPricePerGal;
            return fuelPrc;
        }
    }

    /// <summary>
    /// True when any reading is higher than the one before it, taken in the order startup, takeoff,
    /// landing, shutdown, because fuel only rises between stages if tanks were filled.
    /// </summary>
    public bool fuelRefill
    {
        get
        {
            if (fuelStartup < fuelTakeoff || fuelTakeoff < fuelLanding || fuelLanding < fuelShutdown)
                return true;
            else
                return false;
        }
    }

    public bool slewActive
    { get { return _slewActive; } set { _slewActive = value; } }

    public double sinkRate
    { get { return _sinkRate; } set { _sinkRate = value; } }

    public int surfaceType
    { get { return _surfaceType; } set { _surfaceType = value; } }

    /// <summary>
    /// Each damage setter caps its value at 1.0 but not below, so repeated additions in the cDamage
    /// methods can't push a system past total loss.
    /// </summary>
    public double dAvionics
    { get { return _dAvionics; } set { _dAvionics = Min(value, 1.0); } }

    public double dControlsurfaces
    { get { return _dControlsurfaces; } set { _dControlsurfaces = Min(value, 1.0); } }

    public double dElectricsystem
    { get { return _dElectricsystem; } set { _dElectricsystem = Min(value, 1.0); } }

    public double dEngines
    { get { return _dEngines; } set { _dEngines = Min(value, 1.0); } }

    public double dStructure
    { get { return _dStructure; } set { _dStructure = Min(value, 1.0); } }

    public double dUndercarriage
    { get { return _dUndercarriage; } set { _dUndercarriage = Min(value, 1.0); } }

    public double dCargo
    { get { return _dCargo; } set { _dCargo = Min(value, 1.0); } }

    public double lCargo
    { get { return _lCargo; } set { _lCargo = Min(value, 1.0); } }

    public double pSlew
    { get { return _pSlew; } set { _pSlew = value; } }

    public double pSimrate
    { get { return _pSimrate; } set { _pSimrate = value; } }

    public double pAircraftChanged
    { get { return _pAircraftChanged; } set { _pAircraftChanged = value; } }

    /// <summary>
    /// Sum of the three simulator penalties; shown as "total fees" and charged among the flight
    /// expenses.
    /// </summary>
    public double pSimTotal
    { get { return pSlew + pSimrate + pAircraftChanged; } }

    public double pCargoDelayed
    { get { return _pCargoDelayed; } set { _pCargoDelayed = value; } }

    public double pCargoDamaged
    { get { return _pCargoDamaged; } set { _pCargoDamaged = value; } }

    public double pCargoNotDelivered
    { get { return _pCargoNotDelivered; } set { _pCargoNotDelivered = value; } }

    /// <summary>
    /// Sum of the three cargo fines; subtracted from cargo revenue in cgoPriceCpl and counted again
    /// in flightExpensesTotal.
    /// </summary>
    public double pCargoTotal
    { get { return pCargoDelayed + pCargoDamaged + pCargoNotDelivered; } }

    /// <summary>
    /// Cargo revenue left after fines, set by calculateFees; it can go negative when the fines
    /// exceed the cargo price.
    /// </summary>
    public double cgoPriceCpl
    { get { return _cgoPriceCpl; } set { _cgoPriceCpl = value; } }

    /// <summary>
    /// Counts packages whose delayed flag is set and whose category is express; calculateFees sets
    /// that flag, so this gives 0 before it runs.
    /// </summary>
    public int cgoItemsDelayedExpress(List<CPCargoPackage> thisCgoList)
    {
        int xDelayed = 0;
        foreach (CPCargoPackage pkg in thisCgoList)
        {
            if (pkg.category.express && pkg.delayed)
                xDelayed++;
        }
        return xDelayed;
    }

    public int cgoItemsDelayedNormal(List<CPCargoPackage> thisCgoList)
    {
        int yDelayed = 0;
        foreach (CPCargoPackage pkg in thisCgoList)
        {
            if (!pkg.category.express && pkg.delayed)
                yDelayed++;
        }
        return yDelayed;
    }

    /// <summary>
    /// Runs both loops over the list; with express and normal counts split this way, every delayed
    /// package is counted exactly once.
    /// </summary>
    public int cgoItemsDelayed(List<CPCargoPackage> thisCgoList)
    {
        return cgoItemsDelayedExpress(thisCgoList) + cgoItemsDelayedNormal(thisCgoList);
    }

    public double feeLanding
    { get { return _feeLanding; } set { _feeLanding = value; } }

    public double flightGrandTotal
    { get { return _flightGrandTotal; } set { _flightGrandTotal = value; } }

    /// <summary>
    /// Fuel, landing fee, sim penalties and cargo fines together; flightGrandTotal is cargo revenue
    /// minus this value.
    /// </summary>
    public double flightExpensesTotal
    { get { return fuelPrice + feeLanding + pSimTotal + pCargoTotal; } }

    /// <summary>
    /// Score from 0 to 1 for the flight log. Penalties as a share of cargo income and the average
    /// damage of the six aircraft systems are both clamped to 0..1 and subtracted from 1. Example:
    /// income 10000 with 2000 of penalties gives 0.2, average damage 0.1, score 0.7.
    /// </summary>
    public double performance
    {
        get
        {
            double dPerf, dCgo, dAC;
            // With no cargo income the penalty share is set to 0 instead of dividing by zero.
            double incomeTotal = CPPlayer.PlayerCargoIx.priceTotal;

            dPerf = pSimTotal + pCargoTotal;
            if (incomeTotal == 0)
                dCgo = 0;
            else
                dCgo = dPerf / incomeTotal;
            dCgo = Min(1.0, Max(0.0, dCgo));
            // Cargo damage is left out of this average; it already weighs on the score through the
            // damage fine inside pCargoTotal.
            dAC = (dAvionics + dControlsurfaces + dElectricsystem + dEngines + dStructure + dUndercarriage) / 6;
            dAC = Min(1.0, Max(0.0, dAC));

            // Floored at 0, since the two shares can together exceed 1.
            return Max(1.0 - dCgo - dAC, 0);
        }
    }

    //Generates the Debriefing based on the FS session data
    public bool generate(ref List<string> thisList)
    {
        // Returns false when the tracker log fails to load, and also when the flight-plan aircraft
        // is no longer in the fleet; in that second case a write-off entry is booked first and the
        // calculations still run.
        bool aircraftRestored = true;

        // Cargo must be loaded before the calculations, which read destination airport, prices and
        // deadlines from CPPlayer.PlayerCargoIx.
        CPPlayer.loadCargo(CPPlayer.filePrefix);
        // Any nonzero code from loadTrackerLog (-1, -2 or -3) stops the debriefing before any
        // values are computed.
        int loadResult = loadTrackerLog(FileMgr.getFilename(FileMgr.FileType.CPTrackerLog, CPPlayer.filePrefix), CPPlayer.filePrefix);
        if (loadResult != 0) return false; //return error result

        //find the flight plan aircraft
        bool aircraftFound = false;
        // Matches on the aircraft's ToString text against the qualified plan name from the log; on
        // a match CPPlayer.PlayerFPAircraft is set, which processDamagesFees and showTxt later
        // read.
        foreach (CPAircraft ac in CPPlayer.PlayerAcftIx)
        {
            if (aircraftqualifNameFP == ac.ToString())
            {
                aircraftFound = true;
                CPPlayer.PlayerFPAircraft = ac; //found aircraft, assigning pointer
                break;
            }
        }
        if (!aircraftFound)
        {
            // No matching aircraft: a write-off entry with the message "Financial_AC_writeoff" and
            // the plan aircraft name is added to the player's finances.
            CPPlayer.PlayerFinances.addProceeds(1052, 0, MsgMgr.getMsg("Financial_AC_writeoff", aircraftNameFP));
            aircraftRestored = false;
        }

        //calculate debriefing results (Damage, fees, etc.)
        calculateDamage();
        // Must follow calculateDamage and precede calculateFees, which uses the landing DateTime,
        // the zulu offset and the simulated flight time set here.
        calculateTimes();
        calculateFees();
        showTxt(ref thisList); //create list of text lines for the text form
        return aircraftRestored;
    }

    /// <summary>
    /// Pass false to skip charging damage, log and cashflow; the flight files are deleted in either
    /// case.
    /// </summary>
    public void closeoffDebriefing(bool processAircraft)
    {
        if (processAircraft) processDamagesFees(); //save results to plane
        clearFilesFolders(); //clear files
    }
    //--------------------------------------------------------------------------------
    // load tracker log file
    private CPList<string> trackerLog = new CPList<string>();

    public int loadTrackerLog(string logFilename, string profileNameCheck)
    {
        //load and parse tracker log file into array strings
        if (!File.Exists(logFilename)) return -1;
        // A missing line or an unparsable number at any fixed position throws rather than
        // returning an error code.
        trackerLog.loadFromFile(logFilename);
        if (trackerLog[0] != "StartOfTrackerLog") return -2;
        // Guards against reading a log written under another profile; "Pilot" and "pilot" count as
        // the same name.
        if (trackerLog[1].ToLower() != profileNameCheck.ToLower()) return -3;

        int ix = 2;
        //Flight plan
        aircraftqualifNameFP = trackerLog[ix]; ix++;
        aircraftNameFP = trackerLog[ix]; ix++;
        aircraftNameTO = trackerLog[ix]; ix++;
        aircraftNameLdg = trackerLog[ix]; ix++;
        flightNumber = trackerLog[ix]; ix++;
        dep_ID = trackerLog[ix]; ix++;
        // dest_ID ends the flight-plan block at index 8; indices 9 and 10 aren't read, and the
        // gate block starts at 11.
        dest_ID = trackerLog[ix];
        //Sitting around
        ix = 11; sitLocYear = int.Parse(trackerLog[ix]);
        ix++; sitLocDay = int.Parse(trackerLog[ix]);
        ix++; sitLocHour = int.Parse(trackerLog[ix]);
        ix++; sitLocMinute = int.Parse(trackerLog[ix]);
        // Indices 15 and 16 are skipped; zulu gate time sits at 17 to 20.
        ix = 17; sitZuluYear = int.Parse(trackerLog[ix]);
        ix++; sitZuluDay = int.Parse(trackerLog[ix]);
        ix++; sitZuluHour = int.Parse(trackerLog[ix]);
        ix++; sitZuluMinute = int.Parse(trackerLog[ix]);
        //Takeoff
        ix = 23; takeoffZuluYear = int.Parse(trackerLog[ix]);
        ix++; takeoffZuluDay = int.Parse(trackerLog[ix]);
        ix++; takeoffZuluHour = int.Parse(trackerLog[ix]);
        ix++; takeoffZuluMinute = int.Parse(trackerLog[ix]);
        // Coordinates and other decimals are parsed with CPStrings.englishCulture, so the log's
        // decimal separator doesn't depend on the user's locale; the integer fields use int.Parse
        // without a culture.
        ix++; takeoffLat = double.Parse(trackerLog[ix], CPStrings.englishCulture);
        ix++; takeoffLon = double.Parse(trackerLog[ix], CPStrings.englishCulture);
        ix++; takeoffPayload = int.Parse(trackerLog[ix]);
        //Landing
        ix = 32; landingZuluYear = int.Parse(trackerLog[ix]);
        ix++; landingZuluDay = int.Parse(trackerLog[ix]);
        ix++; landingZuluHour = int.Parse(trackerLog[ix]);
        ix++; landingZuluMinute = int.Parse(trackerLog[ix]);
        ix++; landingLat = double.Parse(trackerLog[ix], CPStrings.englishCulture);
        ix++; landingLon = double.Parse(trackerLog[ix], CPStrings.englishCulture);
        ix++; landingPayload = int.Parse(trackerLog[ix]);
        double payloadCalc = CPPlayer.PlayerCargoIx.grossWeightTotal;

        //Flight Time in seconds, calculation into flight time later
        ix = 41; flightTimeReal = TimeSpan.FromSeconds(int.Parse(trackerLog[ix]));
        //Fuel readings
        ix = 44; fuelStartup = double.Parse(trackerLog[ix], CPStrings.englishCulture);
        // Fuel readings occupy 44 to 47, in the startup, takeoff, landing, shutdown order that
        // fuelRefill depends on.
        ix++; fuelTakeoff = double.Parse(trackerLog[ix], CPStrings.englishCulture);
        ix++; fuelLanding = double.Parse(trackerLog[ix], CPStrings.englishCulture);
        ix++; fuelShutdown = double.Parse(trackerLog[ix], CPStrings.englishCulture);
        //other readings
        ix = 51; if (trackerLog[ix] == "1") { slewActive = true; } else { slewActive = false; }
        // Slew is on only for the exact text "1"; any other value counts as off.
        ix++; sinkRate = double.Parse(trackerLog[ix], CPStrings.englishCulture);
        ix++; surfaceType = int.Parse(trackerLog[ix]);

        //start reading hot ones (damage stress data)
        ix = 54;
        // The ten sets are read back to back, each call taking the index returned by the previous
        // one, so their order here must match the order they were written to the log.
        ix = readStressSet(trackerLog, ix, sPitchUp);
        ix = readStressSet(trackerLog, ix, sPitchDown);
        ix = readStressSet(trackerLog, ix, sBankangle);
        ix = readStressSet(trackerLog, ix, sGForceMin);
        ix = readStressSet(trackerLog, ix, sGForceMax);
        ix = readStressSet(trackerLog, ix, sStall);
        ix = readStressSet(trackerLog, ix, sOverspeed);
        ix = readStressSet(trackerLog, ix, sFlaps);
        ix = readStressSet(trackerLog, ix, sGear);
        ix = readStressSet(trackerLog, ix, sDoor);

        return 0;
    }

    /// <summary>
    /// Reads one stress set starting after index ix and returns the index of the first line past
    /// its samples. The layout is one skipped line, a sample count, then count pairs of duration
    /// and value lines. Example: with ix 54 and count 2, the count is at 55, pairs at 56 to 59, and
    /// 60 is returned.
    /// </summary>
    public int readStressSet(CPList<string> thisLog, int ix, List<stressSet> thisStressList)
    {
        //start reading hot ones (damage stress data)
        stressSet thisStressSet = new stressSet();
        // Steps past the line before the count; this is why the next call, handed the index just
        // past the previous set, skips one line before its own count.
        ix++;
        int samples = int.Parse(thisLog[ix]);
        ix++;

        // An empty set takes up only the skipped line and its count line, so the index still moves
        // past both.
        if (samples == 0) return ix; //no stress readings

        for (int i = 0; i < samples; i++)
        {
            // A fresh object for each sample, because the list stores references and reusing one
            // object would make every entry show the last sample.
            thisStressSet = new stressSet();
            thisStressSet.duration = int.Parse(thisLog[ix]);
            ix++;
            thisStressSet.value = double.Parse(thisLog[ix], CPStrings.englishCulture);
            ix++;
            thisStressList.Add(thisStressSet);
        }
        return ix;
    }

    /// <summary>
    /// One stress sample: a duration and the reading during it; the cDamage methods multiply the
    /// two.
    /// </summary>
    internal class stressSet
    {
        private int _duration;
        private double _value;

        public int duration
        { get { return _duration; } set { _duration = value; } }

        public double value
        { get { return _value; } set { _value = value; } }
    }

    //--------------------------------------------------------------------------------
    // Damage calculations
    public void calculateDamage()
    {
        //Set all damages to 0
        dAvionics = dControlsurfaces = dElectricsystem = dEngines = dStructure = dUndercarriage = dCargo = 0d;

        //Do from condition, check tolerances
        cDamageSinkrate();
        // Each method below adds onto the values zeroed above and passes through the 1.0 cap in
        // the setters, so once a system reaches 1.0 any further damage is dropped.
        cDamagePitchUp();
        cDamagePitchDn();
        cDamageBank();
        cDamageGFmax();
        cDamageGFmin();
        cDamageStall();
        cDamageOverspeed();
        cDamageFlapsSpeed();
        cDamageGearSpeed();
        cDamageExitOpen();
    }

    /// <summary>
    /// Turns a landing sink rate beyond FlightTolerances.tolSinkrate into damage on undercarriage,
    /// cargo and structure, with divisors 3, 4 and 6.
    /// </summary>
    private void cDamageSinkrate()
    {
        double xair, xsnd, xland;
        // Negative exceedBy means the reading lies below the tolerance; readings at or above it
        // cause no damage.
        double exceedBy = sinkRate - FlightTolerances.tolSinkrate;
        double cDmg;

        //======================
        //Assignment of damage
        //======================
        xair = 3;
        xsnd = 4;
        xland = 6;

        // Example with a tolerance of -600 and a reading of -900: exceedBy is -300, cDmg 0.5,
        // adding about 0.167 to undercarriage, 0.125 to cargo and 0.083 to structure.
        if (exceedBy < 0)
        {
            //Landing gear
            cDmg = Abs(exceedBy) / Abs(FlightTolerances.tolSinkrate);
            dUndercarriage = dUndercarriage + cDmg / xair;
            dCargo = dCargo + cDmg / xsnd;
            dStructure = dStructure + cDmg / xland;
        }
    }

    /// <summary>
    /// Sums duration times value over all nose-up samples and divides by 2400 for both control
    /// surfaces and cargo; samples (10, 12) and (5, 24) give 240, adding 0.1 to each.
    /// </summary>
    private void cDamagePitchUp()
    {
        if (sPitchUp.Count == 0) return;
        double dDegFrac = 0.0;
        double xControls = 2400.0;
        double xOther = 2400.0;
        for (int i = 0; i < sPitchUp.Count; i++)
        {
            dDegFrac = dDegFrac + (sPitchUp[i].duration * sPitchUp[i].value);
        }
        dControlsurfaces = dControlsurfaces + (dDegFrac / xControls);
        dCargo = dCargo + (dDegFrac / xOther);
    }

    /// <summary>
    /// Same weighting as nose-up, so equal up and down excursions do equal damage.
    /// </summary>
    private void cDamagePitchDn()
    {
        if (sPitchDown.Count == 0) return;
        double dDegFrac = 0.0;
        double xControls = 2400.0;
        double xOther = 2400.0;
        for (int i = 0; i < sPitchDown.Count; i++)
        {
            dDegFrac = dDegFrac + (sPitchDown[i].duration * sPitchDown[i].value);
        }
        dControlsurfaces = dControlsurfaces + (dDegFrac / xControls);
        dCargo = dCargo + (dDegFrac / xOther);
    }

    /// <summary>
    /// Bank excess harms only cargo, with a larger divisor of 4500, so a 4500 duration-times-value
    /// sum counts as full cargo damage.
    /// </summary>
    private void cDamageBank()
    {//Bank angle
        if (sBankangle.Count == 0) return;
        double dDegFrac = 0.0;
        double xOther = 4500.0;
        for (int i = 0; i < sBankangle.Count; i++)
        {
            dDegFrac = dDegFrac + (sBankangle[i].duration * sBankangle[i].value);
        }
        dCargo = dCargo + (dDegFrac / xOther);
    }

    /// <summary>
    /// Positive G spreads one summed load over four systems with rising divisors; a sum of 6000
    /// adds 0.5 to cargo, 0.25 to structure and controls, and about 0.167 to engines.
    /// </summary>
    private void cDamageGFmax()
    {//Positive G force
        if (sGForceMax.Count == 0) return;

        double dDegFrac = 0.0;
        double xCargo = 12000.0;
        double xStructure = 24000.0;
        double xControl = 24000.0;
        double xEngine = 36000.0;

        for (int i = 0; i < sGForceMax.Count; i++)
        {
            dDegFrac = dDegFrac + (sGForceMax[i].duration * sGForceMax[i].value);
        }
        dCargo = dCargo + (dDegFrac / xCargo);
        dStructure = dStructure + (dDegFrac / xStructure);
        dControlsurfaces = dControlsurfaces + (dDegFrac / xControl);
        dEngines = dEngines + (dDegFrac / xEngine);
    }

    /// <summary>
    /// Negative G uses the same divisors as positive G, so either sign of excess load damages the
    /// aircraft alike.
    /// </summary>
    private void cDamageGFmin()
    {//Negative G force
        if (sGForceMin.Count == 0) return;
        double dDegFrac = 0.0;
        double xCargo = 12000.0;
        double xStructure = 24000.0;
        double xControl = 24000.0;
        double xEngine = 36000.0;

        for (int i = 0; i < sGForceMin.Count; i++)
        {
            dDegFrac = dDegFrac + (sGForceMin[i].duration * sGForceMin[i].value);
        }
        dCargo = dCargo + (dDegFrac / xCargo);
        dStructure = dStructure + (dDegFrac / xStructure);
        dControlsurfaces = dControlsurfaces + (dDegFrac / xControl);
        dEngines = dEngines + (dDegFrac / xEngine);
    }

    private void cDamageStall()
    {
        //Stall: each event causes 5% control surface damage
        if (sStall.Count == 0) return;
        // Only the number of stall samples matters here; their durations and values are ignored,
        // so 3 stalls add 0.15.
        dControlsurfaces = dControlsurfaces + sStall.Count * 0.05;
    }

    /// <summary>
    /// Overspeed uses durations alone, not the readings: 300 summed adds 0.5 to structure and
    /// controls and 0.25 to engines.
    /// </summary>
    private void cDamageOverspeed()
    {
        //over speed: engines: Wmax 20s;  structure+Ctrl: Wmax 10s
        if (sOverspeed.Count == 0) return;

        double dDegFrac = 0.0;
        double xStructure = 600.0;
        double xControl = 600.0;
        double xEngine = 1200.0;

        for (int i = 0; i < sOverspeed.Count; i++)
        {
            dDegFrac = dDegFrac + sOverspeed[i].duration;
        }
        dStructure = dStructure + (dDegFrac / xStructure);
        dControlsurfaces = dControlsurfaces + (dDegFrac / xControl);
        dEngines = dEngines + (dDegFrac / xEngine);
    }

    /// <summary>
    /// Flap-speed excess affects only control surfaces, full damage at a duration-times-value sum
    /// of 13500.
    /// </summary>
    private void cDamageFlapsSpeed()
    {//flaps high speed
        if (sFlaps.Count == 0) return;

        double dDegFrac = 0.0;
        double xControls = 13500.0;
        for (int i = 0; i < sFlaps.Count; i++)
        {
            dDegFrac = dDegFrac + (sFlaps[i].duration * sFlaps[i].value);
        }
        dControlsurfaces = dControlsurfaces + (dDegFrac / xControls);
    }

    /// <summary>
    /// Gear-speed excess affects only the undercarriage, with the large divisor 60000, so it builds
    /// up slowly.
    /// </summary>
    private void cDamageGearSpeed()
    {//gear high speed
        if (sGear.Count == 0) return;

        double dDegFrac = 0.0;
        double xUndercarriage = 60000.0;
        for (int i = 0; i < sGear.Count; i++)
        {
            dDegFrac = dDegFrac + (sGear[i].duration * sGear[i].value);
        }
        dUndercarriage = dUndercarriage + (dDegFrac / xUndercarriage);
    }

    /// <summary>
    /// Door-open samples hit cargo and structure equally, each reaching full damage only at a sum
    /// of 300000.
    /// </summary>
    private void cDamageExitOpen()
    {//door open high speed
        if (sDoor.Count == 0) return;

        double dDegFrac = 0.0;
        double xCargo = 300000.0;
        double xStructure = 300000.0;
        for (int i = 0; i < sDoor.Count; i++)
        {
            dDegFrac = dDegFrac + (sDoor[i].duration * sDoor[i].value);
        }
        dCargo = dCargo + (dDegFrac / xCargo);
        dStructure = dStructure + (dDegFrac / xStructure);
    }

    /// <summary>
    /// Builds takeoff, landing and gate DateTimes from year plus day of year, e.g. day 32 is
    /// January 1 plus 31 days, i.e. February 1. It derives the simulated flight time from the zulu
    /// times and the departure time-zone offset from the gate readings. Out-of-range hours or
    /// minutes make the DateTime constructor throw.
    /// </summary>
    public void calculateTimes()
    {
        //landing
        DateTime tstamp = new DateTime(landingZuluYear, 1, 1);
        // Adding days to January 1 turns the day of year into month and day and handles leap years
        // and short months.
        tstamp = tstamp.AddDays(landingZuluDay - 1);
        landingDateTimeZulu = new DateTime(tstamp.Year, tstamp.Month, tstamp.Day, landingZuluHour, landingZuluMinute, 0);

        //takeoff
        tstamp = new DateTime(takeoffZuluYear, 1, 1);
        tstamp = tstamp.AddDays(takeoffZuluDay - 1);
        takeoffDateTimeZulu = new DateTime(tstamp.Year, tstamp.Month, tstamp.Day, takeoffZuluHour, takeoffZuluMinute, 0);

        // Using full DateTimes keeps flights across midnight or the year's end correct; minutes
        // only, so seconds are lost.
        flightTimeSim = landingDateTimeZulu - takeoffDateTimeZulu;

        //Time reading when parked at gate (z offset determination)
        tstamp = new DateTime(sitLocYear, 1, 1);
        tstamp = tstamp.AddDays(sitLocDay - 1);
        sitDateTimeLoc = new DateTime(tstamp.Year, tstamp.Month, tstamp.Day, sitLocHour, sitLocMinute, 0);
        tstamp = new DateTime(sitZuluYear, 1, 1);
        tstamp = tstamp.AddDays(sitZuluDay - 1);
        sitDateTimeZulu = new DateTime(tstamp.Year, tstamp.Month, tstamp.Day, sitZuluHour, sitZuluMinute, 0);
        // Example: parked at 14:00 local and 12:00 zulu gives +2 hours, later added to the zulu
        // landing time.
        zOffsetDepApt = sitDateTimeLoc - sitDateTimeZulu;
    }

    /// <summary>
    /// Needs calculateTimes and calculateDamage to have run. It sets the landing fee, the three sim
    /// penalties, the delay, damage and non-delivery fines, whether the landing was at the
    /// destination, and the two totals. Delayed packages are also flagged on the cargo objects,
    /// which the later counts in showTxt rely on.
    /// </summary>
    public void calculateFees()
    {
        //landing fee
        CPAirport apt = CPPlayer.PlayerCargoIx.destApt;
        // The fee is set first and cleared further down if the touchdown turns out not to be at
        // the destination.
        feeLanding = apt.LandingFee();

        //slew mode charge
        if (slewActive)
        {
            pSlew = 1000;
        }
        else
        {
            pSlew = 0;
        }

        //Charge if aircraft was changed
        if (aircraftNameLdg != aircraftNameFP || aircraftNameTO != aircraftNameFP)
        {
            // Triggered by either the takeoff or landing aircraft name differing from the plan
            // name, compared as exact strings.
            pAircraftChanged = 2000;
        }
        else
        {
            pAircraftChanged = 0;
        }

        //Simulation Rate
        //check to see if sim rate was in real-time i.e. real flight time = simulated flight time
        if (flightTimeReal.TotalMinutes + 5 < flightTimeSim.TotalMinutes)
        {
            // Reached only when simulated time beats real time by more than 5 minutes, e.g. 60
            // real minutes and 70 simulated gives 65 < 70.
            pSimrate = 1000;
        }
        else
        {
            pSimrate = 0;
        }

        //Check Cargo delivered on time
        DateTime xLDT = landingDateTimeZulu + zOffsetDepApt; //landing datetime of zulu + z-offset deparure airport = land DT on airport
        // The departure airport's offset is applied to the landing time, so deadlines are compared
        // in departure-airport local time.
        TimeSpan xTimespan;
        DateTime xDBT;

        // Reset before the loop so that a repeated call rebuilds the fine from scratch.
        pCargoDelayed = 0;
        foreach (CPCargoPackage cgo in CPPlayer.PlayerCargoIx.cargoIx)
        {
            //check if cargo arrived after due time:
            xDBT = cgo.deliverBy;
            xTimespan = xLDT - xDBT;
            // A difference of zero counts as late, so landing at the exact deadline minute is
            // still a delay.
            if (xTimespan.TotalMinutes >= 0)
            {//delayed
                // The flag is only ever set here, never cleared, so packages already flagged stay
                // flagged.
                cgo.delayed = true;
                if (cgo.category.express)
                {//express = full price
                    pCargoDelayed = pCargoDelayed + cgo.price;
                }
                else
                {// = 30% penalization on normal cargo
                    // Example: a normal package priced 400 delivered late adds 120.
                    pCargoDelayed = pCargoDelayed + (cgo.price * 0.3);
                }
            }
        }

        //Check landing position against airport and runways
        double airportRadius = 0; //in NM
        double distanceToAirport = 0;
        double runwayLength; //in NM
        double cgoTotalPrice = 0;

        inAirportLanding = false;
        // Each runway widens the airport radius to at least 1 NM and to its distance from the
        // airport reference point; a touchdown near any runway ends the search early, since the
        // radius then no longer matters.
        foreach (CPRunway rwy in apt.RwyIx.Values)
        {
            //check for max runway radius to determine airport tolerance for landing
            airportRadius = Max(airportRadius, Max(1, CPFlightplan.GCDistance(apt.lat, apt.lon, rwy.lat, rwy.lon))); //in NM

            //check for landing on runway: tolerance: 75% of runway length from touch down
            distanceToAirport = CPFlightplan.GCDistance(landingLat, landingLon, rwy.lat, rwy.lon);
            // Converts runway length from feet to NM; with about 6076 ft per NM an 8000 ft runway
            // gives about 1.32 NM, so touchdowns within 0.99 NM of the runway point count.
            runwayLength = rwy.length / CPConstants.ftPerNm;
            if (distanceToAirport <= runwayLength * 0.75)
            {
                inAirportLanding = true;
                break;
            }
        }

        //if not landing on runway then check for landing within airport
        if (!inAirportLanding && CPFlightplan.GCDistance(landingLat, landingLon, apt.lat, apt.lon) <= airportRadius)
        {
            // Fallback: a touchdown within the largest runway distance found counts as at the
            // airport; with no runways the radius stays 0 and only the exact reference point would
            // pass.
            inAirportLanding = true;
        }

        //no landing fee if landed anywhere else - not the airport
        if (!inAirportLanding)
        {
            // A touchdown away from the destination pays no landing fee but loses the cargo price
            // below.
            feeLanding = 0;
        }

        //Cargo not delivered: when landed outside destination airport, no delay mention!
        cgoTotalPrice = 0;
        // Assigned straight from the cargo index; the zeroing above has no effect on the result.
        cgoTotalPrice = CPPlayer.PlayerCargoIx.priceTotal;
        pCargoNotDelivered = 0;
        if (!inAirportLanding)
        {
            // The whole cargo price becomes a fine, in addition to any delay fines already
            // counted.
            pCargoNotDelivered = cgoTotalPrice;
        }

        //Cargo damaged
        pCargoDamaged = 0;
        // dCargo applies as a share of each package's price; e.g. 0.25 on a sensitive package
        // priced 1000 adds 500.
        if (dCargo > 0)
        {
            foreach (CPCargoPackage cgo in CPPlayer.PlayerCargoIx.cargoIx)
            {
                if (cgo.category.sensitive)
                {//fines double weighted if sensitive
                    pCargoDamaged = pCargoDamaged + cgo.price * dCargo * 2;
                }
                else
                {
                    pCargoDamaged = pCargoDamaged + cgo.price * dCargo;
                }
            }
        }

        //Cargo payment after fines
        cgoPriceCpl = cgoTotalPrice - pCargoTotal;

        // Revenue minus expenses; since the cargo fines sit in the expenses too, this equals
        // cgoPriceCpl minus fuel, landing fee and sim penalties.
        flightGrandTotal = cgoTotalPrice - flightExpensesTotal;
    }

    /// <summary>
    /// Writes the results out: lowers each of the six system conditions on the flight-plan
    /// aircraft, adds a flight log entry with the performance score, and saves the money totals to
    /// the cashflow file. CPPlayer.PlayerFPAircraft must already be set by generate.
    /// </summary>
    public void processDamagesFees()
    {
        //process damages fees
        CPPlayer.PlayerFPAircraft.acSystemCondition[0].condition = CPPlayer.PlayerFPAircraft.acSystemCondition[0].condition - Max(dAvionics, CPConstants.mechanicalWearPerFlight);
        // Slots 0 to 5 follow the order avionics, control surfaces, electrics, engines, structure,
        // undercarriage, the same order showTxt uses for names. Each loses at least
        // mechanicalWearPerFlight even on a flight without damage.
        CPPlayer.PlayerFPAircraft.acSystemCondition[1].condition = CPPlayer.PlayerFPAircraft.acSystemCondition[1].condition - Max(dControlsurfaces, CPConstants.mechanicalWearPerFlight);
        CPPlayer.PlayerFPAircraft.acSystemCondition[2].condition = CPPlayer.PlayerFPAircraft.acSystemCondition[2].condition - Max(dElectricsystem, CPConstants.mechanicalWearPerFlight);
        CPPlayer.PlayerFPAircraft.acSystemCondition[3].condition = CPPlayer.PlayerFPAircraft.acSystemCondition[3].condition - Max(dEngines, CPConstants.mechanicalWearPerFlight);
        CPPlayer.PlayerFPAircraft.acSystemCondition[4].condition = CPPlayer.PlayerFPAircraft.acSystemCondition[4].condition - Max(dStructure, CPConstants.mechanicalWearPerFlight);
        CPPlayer.PlayerFPAircraft.acSystemCondition[5].condition = CPPlayer.PlayerFPAircraft.acSystemCondition[5].condition - Max(dUndercarriage, CPConstants.mechanicalWearPerFlight);

        //append log book
        DateTime transaction = DateTime.Now;
        // The entry carries the local time of processing, not a simulator time, together with the
        // zulu takeoff time and simulated duration.
        CPFlightlog.logEntry logEntry = new CPFlightlog.logEntry(transaction, takeoffDateTimeZulu, flightTimeSim, dep_ID, dest_ID, aircraftqualifNameFP, performance);
        CPPlayer.PlayerFlightlog.addEntry(logEntry);

        //save financial transactions in Cashflow log
        CPFinancial._cashflow.entry CFentry = new CPFinancial._cashflow.entry(transaction, CPPlayer.PlayerCargoIx.priceTotal, fuelPrice, feeLanding, pSimTotal, pCargoTotal);
        // Cashflow receives the cargo base price as income and the four expense groups separately,
        // not the computed grand total.
        CPPlayer.PlayerFinances.saveToCashflow(CPPlayer.filePrefix, CFentry); //save to cashflow.
    }

    /// <summary>
    /// Deletes every file in the profile's flights folder, not only named ones; subfolders are left
    /// alone.
    /// </summary>
    public void clearFilesFolders()
    {
        //clear files off flights directory - tracker log and cargo file
        string strPath = FileMgr.getPath(FileMgr.DirType.CPDirPlayerProfileFlights, CPPlayer.filePrefix);
        // Any exception is swallowed, so a file that can't be deleted silently ends the loop and
        // the remaining files stay.
        try
        {
            DirectoryInfo dirInfo = new DirectoryInfo(strPath);
            FileInfo[] Files = dirInfo.GetFiles();
            foreach (FileInfo objFil in Files)
            {
                objFil.Delete();
            }
        }
        catch { }
    }
    //--------------------------------------------------------------------------------

    public void showTxt(ref List<string> OutList)
    {
        // Appends a fixed-width report, 59 columns wide, to OutList: a header, flight monitoring
        // with damage and delays, sim fees, landing fee, fuel, a cargo summary and the flight
        // total. Labels are padded to 44 and amounts right-aligned in 15, so amounts line up for a
        // monospaced font.
        string prtLine, thisEntry, underln;
        string strMth;

        underln = "--------- --------- --------- --------- --------- ---------";
        // The month name comes from the operating system's installed UI culture, not from the
        // current thread culture.
        strMth = System.Globalization.CultureInfo.InstalledUICulture.DateTimeFormat.GetAbbreviatedMonthName(landingDateTimeZulu.Month);
        strMth = strMth.ToUpper();
        thisEntry = CPPlayer.companyName.ToUpper() + "-DEBRIEFING  1.0  ";
        // Left part padded to 50 so the 9-character day and month fill out the 59 columns, e.g. "
        // 07MAR" style.
        thisEntry = thisEntry.PadRight(50);

        string dateFlight = landingDateTimeZulu.Day.ToString("D2");
        dateFlight = (dateFlight + strMth).PadLeft(9);
        OutList.Add(thisEntry + dateFlight);
        string flightNo = CPPlayer.callsign + flightNumber;
        thisEntry = MsgMgr.getMsg("Debriefing_Flight") + " " + flightNo;
        // Flight label padded to 40 and route to 19, again 59 in total.
        thisEntry = thisEntry.ToUpper().PadRight(40);
        string flightRoute = dep_ID + "-" + dest_ID;
        flightRoute = flightRoute.ToUpper().PadLeft(19);
        OutList.Add(thisEntry + flightRoute);

        OutList.Add(underln);
        OutList.Add(MsgMgr.getMsg("Debriefing_FlightMonitoring").ToUpper());
        // The intro lines appear only when one of the six systems is damaged; cargo damage gets
        // its own block further down.
        double damaged = (dAvionics + dControlsurfaces + dElectricsystem + dEngines + dStructure + dUndercarriage);
        if (damaged > 0)
        {
            OutList.Add("");
            OutList.Add(MsgMgr.getMsg("Debriefing_FlyingACDamage1"));
            OutList.Add(MsgMgr.getMsg("Debriefing_FlyingACDamage2"));
        }

        if (dAvionics > 0)
        {
            // System names come from the flight-plan aircraft's condition list, index 0 to 5 as in
            // processDamagesFees; "P1" prints 0.125 as 12.5 %.
            thisEntry = CPPlayer.PlayerFPAircraft.acSystemCondition[0].name;
            thisEntry = thisEntry.PadRight(20) + dAvionics.ToString("P1").PadLeft(5);
            OutList.Add(thisEntry);
        }

        if (dControlsurfaces > 0)
        {
            thisEntry = CPPlayer.PlayerFPAircraft.acSystemCondition[1].name;
            thisEntry = thisEntry.PadRight(20) + dControlsurfaces.ToString("P1").PadLeft(5);
            OutList.Add(thisEntry);
        }

        if (dElectricsystem > 0)
        {
            thisEntry = CPPlayer.PlayerFPAircraft.acSystemCondition[2].name;
            thisEntry = thisEntry.PadRight(20) + dElectricsystem.ToString("P1").PadLeft(5);
            OutList.Add(thisEntry);
        }

        if (dEngines > 0)
        {
            thisEntry = CPPlayer.PlayerFPAircraft.acSystemCondition[3].name;
            thisEntry = thisEntry.PadRight(20) + dEngines.ToString("P1").PadLeft(5);
            OutList.Add(thisEntry);
        }

        if (dStructure > 0)
        {
            thisEntry = CPPlayer.PlayerFPAircraft.acSystemCondition[4].name;
            thisEntry = thisEntry.PadRight(20) + dStructure.ToString("P1").PadLeft(5);
            OutList.Add(thisEntry);
        }

        if (dUndercarriage > 0)
        {
            thisEntry = CPPlayer.PlayerFPAircraft.acSystemCondition[5].name;
            thisEntry = thisEntry.PadRight(20) + dUndercarriage.ToString("P1").PadLeft(5);
            OutList.Add(thisEntry);
        }

        if (dCargo > 0)
        {
            thisEntry = "";
            OutList.Add(thisEntry);
            thisEntry = MsgMgr.getMsg("Debriefing_FlyingCargoDamage");
            OutList.Add(thisEntry);
            thisEntry = MsgMgr.getMsg("Debriefing_CargoDamage");
            thisEntry = thisEntry.PadRight(20) + dCargo.ToString("P1").PadLeft(5);
            OutList.Add(thisEntry);
        }

        // Relies on the delayed flags set in calculateFees; each count walks the cargo list again.
        int delayed = cgoItemsDelayed(CPPlayer.PlayerCargoIx.cargoIx);
        if (delayed > 0)
        {
            thisEntry = MsgMgr.getMsg("Debriefing_DelayedCargoItems", cgoItemsDelayed(CPPlayer.PlayerCargoIx.cargoIx).ToString());
            OutList.Add(thisEntry);
            thisEntry = MsgMgr.getMsg("Debriefing_DelayedExpressItems", cgoItemsDelayedExpress(CPPlayer.PlayerCargoIx.cargoIx).ToString());
            OutList.Add(thisEntry);
            thisEntry = MsgMgr.getMsg("Debriefing_DelayedNormalItems", cgoItemsDelayedNormal(CPPlayer.PlayerCargoIx.cargoIx).ToString());
            OutList.Add(thisEntry);
        }

        OutList.Add(underln);
        OutList.Add(MsgMgr.getMsg("Debriefing_SimMonitoring").ToUpper());
        OutList.Add("");

        // Each sim penalty line is printed only when charged, while the total line below is always
        // printed, even at zero.
        if (pSimrate > 0)
        {
            thisEntry = MsgMgr.getMsg("Debriefing_SimulationRateCharge");
            prtLine = CPStrings.localCurrency(pSimrate);
            OutList.Add(thisEntry.PadRight(44) + prtLine.PadLeft(15));
        }

        if (pSlew > 0)
        {
            thisEntry = MsgMgr.getMsg("Debriefing_SlewModeCharge");
            prtLine = CPStrings.localCurrency(pSlew);
            OutList.Add(thisEntry.PadRight(44) + prtLine.PadLeft(15));
        }

        if (pAircraftChanged > 0)
        {
            thisEntry = MsgMgr.getMsg("Debriefing_AircraftChangeCharge");
            prtLine = CPStrings.localCurrency(pAircraftChanged);
            OutList.Add(thisEntry.PadRight(44) + prtLine.PadLeft(15));
        }

        // A missed destination gets a message without an amount; its cost shows under the cargo
        // section as the non-delivery fine.
        if (!inAirportLanding)
        {
            thisEntry = MsgMgr.getMsg("Debriefing_DestinationAirportMissed");
            OutList.Add(thisEntry);
        }

        thisEntry = MsgMgr.getMsg("Debriefing_TotalFees").ToUpper();
        prtLine = CPStrings.localCurrency(pSimTotal);
        OutList.Add(thisEntry.PadRight(44) + prtLine.PadLeft(15));

        OutList.Add(underln);
        OutList.Add(MsgMgr.getMsg("Debriefing_LandingFee").ToUpper());
        OutList.Add("");

        // The landing fee line always appears and reads zero after an off-airport touchdown.
        thisEntry = MsgMgr.getMsg("Debriefing_LandingFeeFor", dest_ID);
        prtLine = CPStrings.localCurrency(feeLanding);
        OutList.Add(thisEntry.PadRight(44) + prtLine.PadLeft(15));

        OutList.Add(underln);
        OutList.Add(MsgMgr.getMsg("Debriefing_FuelConsumption").ToUpper());
        OutList.Add("");

        // The price per gallon goes into the label text, and the amount column holds the total
        // fuelPrice.
        thisEntry = MsgMgr.getMsg("Debriefing_FuelPricePerGal", CPStrings.localCurrency(CPConstants.fuelPricePerGal));
        prtLine = CPStrings.localCurrency(fuelPrice);
        OutList.Add(thisEntry.PadRight(44) + prtLine.PadLeft(15));
        // The refill note explains the 1000 gal surcharge already added in fuelPrice.
        if (fuelRefill)
        {
            thisEntry = MsgMgr.getMsg("Debriefing_ExtraChargeForRefuellingAfterStartupIncluded");
            OutList.Add(thisEntry);
        }
        OutList.Add(underln);
        OutList.Add(MsgMgr.getMsg("Debriefing_CargoChargeSummary").ToUpper());
        OutList.Add("");

        thisEntry = MsgMgr.getMsg("Debriefing_CargoBasePrice");
        // Base price from the cargo index, before any fines.
        prtLine = CPStrings.localCurrency(CPPlayer.PlayerCargoIx.priceTotal);
        OutList.Add(thisEntry.PadRight(44) + prtLine.PadLeft(15));

        if (pCargoNotDelivered > 0)
        {
            thisEntry = MsgMgr.getMsg("Debriefing_FineForNotDeliveringCargo");
            prtLine = CPStrings.localCurrency(pCargoNotDelivered);
            OutList.Add(thisEntry.PadRight(44) + prtLine.PadLeft(15));
        }

        if (pCargoDamaged > 0)
        {
            thisEntry = MsgMgr.getMsg("Debriefing_FineForDamagingCargo");
            prtLine = CPStrings.localCurrency(pCargoDamaged);
            OutList.Add(thisEntry.PadRight(44) + prtLine.PadLeft(15));
        }

        if (pCargoDelayed > 0)
        {
            thisEntry = MsgMgr.getMsg("Debriefing_FineForDelayedItems");
            prtLine = CPStrings.localCurrency(pCargoDelayed);
            OutList.Add(thisEntry.PadRight(44) + prtLine.PadLeft(15));
        }

        // Shows cgoPriceCpl, the base price minus all three cargo fines.
        thisEntry = MsgMgr.getMsg("Debriefing_CargoPriceTotal").ToUpper();
        prtLine = CPStrings.localCurrency(cgoPriceCpl);
        OutList.Add(thisEntry.PadRight(44) + prtLine.PadLeft(15));

        OutList.Add(underln);
        OutList.Add(MsgMgr.getMsg("Debriefing_FlightPriceSummary").ToUpper());
        OutList.Add("");
        OutList.Add(MsgMgr.getMsg("Debriefing_Revenue").ToUpper());
        // The revenue section repeats the cargo base price; fines then appear again among the
        // expenses, so the grand total isn't reduced by them twice.
        thisEntry = MsgMgr.getMsg("Debriefing_CargoBasePrice");
        prtLine = CPStrings.localCurrency(CPPlayer.PlayerCargoIx.priceTotal);
        OutList.Add(thisEntry.PadRight(44) + prtLine.PadLeft(15));
        OutList.Add(MsgMgr.getMsg("Debriefing_Expenses").ToUpper());

        thisEntry = MsgMgr.getMsg("Debriefing_FuelPrice");
        prtLine = CPStrings.localCurrency(fuelPrice);
        OutList.Add(thisEntry.PadRight(44) + prtLine.PadLeft(15));
        thisEntry = MsgMgr.getMsg("Debriefing_LandingFee");
        prtLine = CPStrings.localCurrency(feeLanding);
        OutList.Add(thisEntry.PadRight(44) + prtLine.PadLeft(15));
        thisEntry = MsgMgr.getMsg("Debriefing_SimFees");
        prtLine = CPStrings.localCurrency(pSimTotal);
        OutList.Add(thisEntry.PadRight(44) + prtLine.PadLeft(15));
        thisEntry = MsgMgr.getMsg("Debriefing_CargoFines");
        prtLine = CPStrings.localCurrency(pCargoTotal);
        OutList.Add(thisEntry.PadRight(44) + prtLine.PadLeft(15));
        // 15 dashes right-aligned to column 59 to sit over the amount column.
        OutList.Add("---------------".PadLeft(59));

        thisEntry = MsgMgr.getMsg("Debriefing_GrandTotal").ToUpper();
        prtLine = CPStrings.localCurrency(flightGrandTotal);
        // Prints flightGrandTotal from calculateFees, which equals the base price minus the four
        // expense lines above.
        OutList.Add(thisEntry.PadRight(44) + prtLine.PadLeft(15));
        OutList.Add(underln);
        OutList.Add(underln);
    }
}
