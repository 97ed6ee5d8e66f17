/*
 * Wraps one BglAirportData record as an airport that can be priced, ranked and displayed, turning
 * its runways and parkings into CPRunway and CPParking objects once, at construction. Identity and
 * position properties read straight through to the wrapped record. Pricing starts from
 * LeasingRate, which is based on the most expensive runway, and LandingFee, priceOpen and
 * priceClose are all derived from it. The display methods append lines to a list the caller
 * supplies and hand each runway's rows to CPRunway. Airports sort by ICAO code.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MsgFile;
using BglAnalyser;
using CargoPilot;


class CPAirport : IComparable
{
    private BglAirportData _bglAptDat;
    private SortedDictionary<string, CPRunway> _runways;
    private List<CPParking> _parkings;

    /// <summary>
    /// Orders airports by ICAO string and reduces the comparison to exactly -1, 0 or 1. The cast
    /// throws if o is not a CPAirport, and a null o fails when its ICAO is read.
    /// </summary>
    public int CompareTo(Object o)
    {
        CPAirport apt = (CPAirport)o;

        if (ICAO.CompareTo(apt.ICAO) == 0)
        {
            return 0;
        }
        else if (ICAO.CompareTo(apt.ICAO) < 0)
        {
            return -1;
        }
        else
        {
            return 1;
        }
    }

    //Accesseurs
    public SortedDictionary<string, CPRunway> RwyIx
    {
        get { return _runways; }
    }

    public List<CPParking> ParkIx
    {
        get { return _parkings; }
    }

    public string ICAO
    {
        get { return _bglAptDat.ICAO; }
    }

    public string name
    {
        get { return _bglAptDat.name; }
    }

    public string city
    {
        get { return _bglAptDat.city; }
    }

    public string country
    {
        get { return _bglAptDat.country; }
    }

    public string state_Prov
    {
        get { return _bglAptDat.state_Prov; }
    }

    public double lat
    {
        get { return _bglAptDat.lat; }
    }

    public double lon
    {
        get { return _bglAptDat.lon; }
    }

    /// <summary>
    /// The stored elevation is multiplied by ftPerM, and showData_Ovw prints the result with an "
    /// ft" suffix.
    /// </summary>
    public double elev
    {
        get { return _bglAptDat.elev * CPConstants.ftPerM; }
    }

    //Constructeur par copie
    public CPAirport(BglAirportData bapt)
    {
        // The record is kept by reference, so the pass-through properties follow it. Runways and
        // parkings are copied into new collections here, so later changes to the record's own
        // collections are not seen.
        _bglAptDat = bapt;

        _runways = new SortedDictionary<string, CPRunway>();
        foreach (KeyValuePair<string, BglRunwayData> pair in bapt.RwyIx)
        {
            _runways.Add(pair.Key, new CPRunway(pair.Value));
        }

        _parkings = new List<CPParking>();
        foreach (BglParkingData park in bapt.ParkIx)
        {
            _parkings.Add(new CPParking(park));
        }
    }

    //Constructeur par défaut
    public CPAirport()
    {
        _bglAptDat = new BglAirportData();
        _runways = new SortedDictionary<string, CPRunway>();
        _parkings = new List<CPParking>();
    }


    //Nom qualifié de l'aéroport
    public override string ToString()
    {
        return qualifName();
    }


    public string qualifName()
    {
        // When city and name match ignoring case, the name appears once: city and name both "Xyz"
        // give "ICAO Xyz Country".
        string cityName = "";

        if (this.city.ToLower() == this.name.ToLower())
        {
            cityName = this.name + " ";
        }
        else
        {
            cityName = city + " " + name + " ";
        }

        return ICAO + " " + cityName + country;
    }

    //Affiche toutes les données d'un aéroport
    public void showAllData(ref List<string> OutList)
    {
        // Writes the raw fields, then each runway's block in key order, then a separator line that
        // ends this airport's block.
        OutList.Add(ICAO);
        OutList.Add(name);
        OutList.Add(city);
        OutList.Add(country);
        OutList.Add(state_Prov);
        OutList.Add(lat.ToString());
        OutList.Add(lon.ToString());
        OutList.Add(elev.ToString());

        foreach (KeyValuePair<string, CPRunway> pair in RwyIx)
        {
            CPRunway rwy = pair.Value;
            rwy.showAllData(ref OutList);
        }

        OutList.Add("------------------------------");
    }

    //Calcule le leasingrate d'un aéroport
    public double LeasingRate()
    {

        // The daily units come from the single most expensive runway, not from the sum. Runways
        // priced 3000 and 4500 give 4500, doubled to 9000. An airport without runways counts as
        // 5000, which gives 10000.
        int unitsPerDay = 0;

        //5000 par jour si pas de piste
        if (RwyIx.Count == 0)
        {
            unitsPerDay = 5000;
        }
        //Sinon, calcule
        else
        {
            foreach (KeyValuePair<string, CPRunway> pair in RwyIx)
            {
                CPRunway rwy = pair.Value;
                unitsPerDay = Math.Max(unitsPerDay, rwy.price());
            }
        }

        return unitsPerDay * 2;
    }


    //Calcule le landing fee d'un aéroport
    public double LandingFee()
    {
        // One hundredth of the leasing rate, rounded down: 9000 gives 90 and 9950 gives 99.
        return Math.Floor(LeasingRate() / 100);
    }


    public double priceOpen()
    {
        return LeasingRate() * CPConstants.aptOpenFactor;
    }

    public double priceClose()
    {
        return LeasingRate() * CPConstants.aptCloseFactor;
    }

    //Catégorie minimale des pistes de l'aéroport
    public int Category()
    {
        // Starts at 4 and keeps the lowest runway category, so the best runway decides. With no
        // runways the result stays 4.
        int category = 4;

        foreach (KeyValuePair<string, CPRunway> pair in RwyIx)
        {
            CPRunway rwy = pair.Value;
            category = Math.Min(category, rwy.category());
        }

        return category;
    }


    //Affiche quelques données d'un aéroport
    public void showData_Ovw(ref List<string> OutList)
    {
        string s;
        int space1 = 27;
        int space2 = 16;

        s = name + " (" + ICAO + ")";
        OutList.Add(s);
        OutList.Add(city);

        if (state_Prov != "")
        {
            s = state_Prov + ", " + country;
        }
        else
        {
            s = country;
        }
        OutList.Add(s);

        OutList.Add("");

        s = MsgMgr.getMsg("Airport_BaseOpeningPrice").PadRight(space1) + CPStrings.localCurrency(this.priceOpen()).PadLeft(space2);
        OutList.Add(s);

        s = MsgMgr.getMsg("Airport_LeasingPm").PadRight(space1) + CPStrings.localCurrency(this.LeasingRate()).PadLeft(space2);
        OutList.Add(s);

        s = MsgMgr.getMsg("Airport_LandingFee").PadRight(space1) + CPStrings.localCurrency(this.LandingFee()).PadLeft(space2);
        OutList.Add(s);

        s = MsgMgr.getMsg("Airport_BaseClosingPrice").PadRight(space1) + CPStrings.localCurrency(this.priceClose()).PadLeft(space2);
        OutList.Add(s);

        OutList.Add("");

        //Position
        s = MsgMgr.getMsg("Airport_Latitude").PadRight(space1) + CPStrings.latFltToStrDegMin(this.lat).PadLeft(space2);
        OutList.Add(s);

        s = MsgMgr.getMsg("Airport_Longitude").PadRight(space1) + CPStrings.lonFltToStrDegMin(this.lon).PadLeft(space2);
        OutList.Add(s);

        // The value is padded to 13 instead of 16 so that adding " ft" keeps it flush with the
        // other right-aligned values.
        s = MsgMgr.getMsg("Airport_Elevation").PadRight(space1) + this.elev.ToString("F0", CPStrings.englishCulture).PadLeft(space2 - 3) + " ft";
        OutList.Add(s);

        //Infos sur les pistes
        int rID = 9;
        int rL = 13;
        int rS = 13;

        //En-tête
        if (RwyIx.Count != 0)
        {
            OutList.Add("");

            s = MsgMgr.getMsg("Airport_Runway_ID").PadRight(rID);
            s += MsgMgr.getMsg("Airport_Runway_Length").PadRight(rL);
            s += MsgMgr.getMsg("Airport_Runway_Surface").PadRight(rS);
            s += MsgMgr.getMsg("Airport_Runway_ILSFreq");
            OutList.Add(s);
        }

        foreach (KeyValuePair<string, CPRunway> pair in RwyIx)
        {
            CPRunway rwy = pair.Value;
            rwy.showData_Ovw(ref OutList, rID, rL, rS);
        }
    }

    public void setACRadius(double acRadius)
    {
        // Gives every parking the same aircraft radius. The parking setter clears each cached
        // category, so the next sort works it out again from the new radius.
        foreach (CPParking park in this.ParkIx)
        {
            park.acRadius = acRadius;
        }
    }
}
