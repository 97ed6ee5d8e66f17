using System;
using System.Collections.Generic;
using System.IO;
using MsgFile;
using CargoPilot;

/// <summary>
/// An aircraft type read from an aircraft.cfg, or a player's aircraft cloned from one.
/// </summary>
class CPAircraft : ICloneable
{
    /// <summary>
    /// One of the six systems; condition runs from 1 (new) down to 0 (worn out).
    /// </summary>
    internal class ACSystem
    {
        string _nameKey;
        public double condition = 1;
        public ACSystem(string nameKey) { _nameKey = nameKey; }
        public string nameKey { get { return _nameKey; } }
        public string name { get { return MsgMgr.getMsg(_nameKey); } }
    }

    string _title = "";
    double _payloadMax;
    double _priceBase;

    public List<ACSystem> acSystemCondition = new List<ACSystem>();
    public List<CPFlightConnection> acftConnections = new List<CPFlightConnection>();

    public int cstmFuelCapacityLbs;
    public int cstmFuelConsumption;     // lbs per hour
    public int cstmRange;               // NM
    public int cstmCrzSpeed;            // knots
    public int cstmCrzAlt;              // feet
    public int cstmFlapsDamageSpeed;    // knots
    public int cstmGearDamageSpeed;     // knots
    public int cstmWingspan;            // feet

    public CPAircraft()
    {
        // in the order the debriefing charges them
        foreach (string key in new string[] { "ACSystem_Avionics", "ACSystem_ControlSurfaces", "ACSystem_ElectricSystem",
                                              "ACSystem_Engines", "ACSystem_Structure", "ACSystem_Undercarriage" })
            acSystemCondition.Add(new ACSystem(key));
    }

    /// <summary>
    /// Reads an aircraft.cfg. What the file does not hold is derived from what it holds: fuel
    /// weighs 6 lbs per gallon; the engines burn 4 % of the maximum gross weight per hour; the range
    /// is the cruise speed times the hours the usable fuel lasts; the cruise altitude is 100 ft per
    /// knot of cruise speed, at most 37000 ft; the base price is 30 per lb of maximum gross weight.
    /// </summary>
    public CPAircraft(string cfgFile) : this()
    {
        Dictionary<string, string> cfg = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        string section = "";
        foreach (string rawLine in File.ReadAllLines(cfgFile))
        {
            string line = CPStrings.CleanCFGString(rawLine);
            if (line.StartsWith("[") && line.EndsWith("]"))
                section = line.Substring(1, line.Length - 2).Trim();
            else if (line.IndexOf('=') > 0)
                cfg[section + "." + line.Substring(0, line.IndexOf('=')).Trim()] = line.Substring(line.IndexOf('=') + 1).Trim();
        }
        Func<string, string> value = delegate(string key) { string v; return cfg.TryGetValue(key, out v) ? v : ""; };

        _title = value("fltsim.0.title");
        double maxGross = CPStrings.FloatValue(value("WEIGHT_AND_BALANCE.max_gross_weight"));
        double empty = CPStrings.FloatValue(value("WEIGHT_AND_BALANCE.empty_weight"));

        // tanks: "longitudinal, lateral, vertical, usable gal, unusable gal"
        double fuelGal = 0;
        foreach (string tank in new string[] { "LeftMain", "RightMain", "Center1", "Center2", "Center3", "LeftAux", "RightAux", "LeftTip", "RightTip", "External1", "External2" })
        {
            string tankValue = value("fuel." + tank);
            if (tankValue == "")
                continue;
            double vertical, usable, unusable;
            CPStrings.getXYZ(CPStrings.getItem(tankValue, 2, ","), out vertical, out usable, out unusable);
            fuelGal += usable;
        }
        cstmFuelCapacityLbs = (int)(fuelGal * 6);
        cstmCrzSpeed = (int)CPStrings.FloatValue(value("Reference Speeds.cruise_speed"));
        cstmWingspan = (int)CPStrings.FloatValue(value("airplane_geometry.wing_span"));
        cstmFlapsDamageSpeed = (int)CPStrings.FloatValue(value("flaps.0.damaging-speed"));
        // the last field of a gear contact point is the gear's damage speed
        string gear = value("contact_points.point.0");
        cstmGearDamageSpeed = (int)CPStrings.FloatValue(gear.Substring(gear.LastIndexOf(',') + 1));

        cstmFuelConsumption = (int)(maxGross * 0.04);
        cstmRange = cstmFuelConsumption > 0 ? (int)(cstmCrzSpeed * (double)cstmFuelCapacityLbs / cstmFuelConsumption) : 0;
        cstmCrzAlt = Math.Min(cstmCrzSpeed * 100, 37000);
        _priceBase = maxGross * 30;
        _payloadMax = Math.Max(0, maxGross - empty - cstmFuelCapacityLbs - CPConstants.pilotWeightLbs);
    }

    public override string ToString()
    {
        return qualifName();
    }

    public string qualifName()
    {
        return _title;
    }

    public string title { get { return _title; } }
    public int range { get { return cstmRange; } }
    public int crzSpeed { get { return cstmCrzSpeed; } }
    public double payloadMax { get { return _payloadMax; } }
    public double priceBase { get { return _priceBase; } }
    public double priceBuy { get { return _priceBase * CPConstants.ACbuyFactor; } }
    public double priceSell { get { return _priceBase * CPConstants.ACsellFactor; } }

    public static double priceWriteoff(double priceBase)
    {
        return priceBase * CPConstants.ACwriteoffFactor;
    }

    public bool grounded
    {
        get
        {
            foreach (ACSystem system in acSystemCondition)
                if (system.condition <= 0)
                    return true;
            return false;
        }
    }

    // wear times the repair cost factor times the price of a new one
    public double systemRepairPrice(int systemIx)
    {
        return (1 - acSystemCondition[systemIx].condition) * CPConstants.repairCostFactor * priceBuy;
    }

    public double generalRepairPrice()
    {
        double total = 0;
        for (int i = 0; i < acSystemCondition.Count; i++)
            total += systemRepairPrice(i);
        return total;
    }

    public double repairSystem(int systemIx)
    {
        double price = systemRepairPrice(systemIx);
        acSystemCondition[systemIx].condition = 1;
        return price;
    }

    public double repairAll()
    {
        double total = 0;
        for (int i = 0; i < acSystemCondition.Count; i++)
            total += repairSystem(i);
        return total;
    }

    /// <summary>
    /// A copy with its own systems and no connections.
    /// </summary>
    public object Clone()
    {
        CPAircraft copy = (CPAircraft)MemberwiseClone();
        copy.acSystemCondition = new List<ACSystem>();
        foreach (ACSystem system in acSystemCondition)
        {
            ACSystem s = new ACSystem(system.nameKey);
            s.condition = system.condition;
            copy.acSystemCondition.Add(s);
        }
        copy.acftConnections = new List<CPFlightConnection>();
        return copy;
    }
}

/// <summary>
/// The aircraft of the simulator's aircraft folder, one per aircraft.cfg.
/// </summary>
class CPAircraftList
{
    public static List<CPAircraft> AcftIx = new List<CPAircraft>();

    public static void GetAircraftData(string aircraftFolder)
    {
        AcftIx.Clear();
        DirectoryInfo dir = new DirectoryInfo(aircraftFolder);
        if (!dir.Exists)
            return;
        foreach (DirectoryInfo acDir in dir.GetDirectories())
        {
            FileInfo[] cfg = acDir.GetFiles("aircraft.cfg");
            if (cfg.Length > 0)
                AcftIx.Add(new CPAircraft(cfg[0].FullName));
        }
        AcftIx.Sort(new compAcft_qualifName());
    }
}

class compAcft_qualifName : IComparer<CPAircraft>
{
    public int Compare(CPAircraft x, CPAircraft y)
    {
        return string.Compare(x.qualifName(), y.qualifName(), StringComparison.CurrentCultureIgnoreCase);
    }
}

class compCargoPck_generationDate : IComparer<CPCargoPackage>
{
    public int Compare(CPCargoPackage x, CPCargoPackage y)
    {
        return x.generationDate.CompareTo(y.generationDate);
    }
}
