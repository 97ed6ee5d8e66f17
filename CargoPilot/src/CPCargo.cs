/*
 * Loads the cargo categories from a semicolon separated file, draws a category at random weighted
 * by probWeight, and builds packages whose price is fixed when they are made. Packages are written
 * and read back field by field. Reading looks the category and airports up in the already loaded
 * lists, so loadCargoTypes and the airport load must run first. CPCargo sums the prices and
 * weights of the packages on one flight.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CargoPilot;
using CPilot;
using ZenlavoUtils;

/// <summary>
/// A kind of cargo, one line of CargoTypes.dat.
/// </summary>
class CPCargoCat
{
    public string name;
    public int weightMin;
    public int weightMax;
    public int probWeight;
    public int aptCategory;     // the highest airport category (smallest airport) that takes it
    public bool express;
    public bool sensitive;
    public double priceRate;    // per lb and NM
}

class CPCargoCatList
{
    public static List<CPCargoCat> cargoCatIx = new List<CPCargoCat>();
    public static int totalProbWeight = 0;

    /// <summary>
    /// Lines of "name;weightMin;weightMax;probWeight;aptCategory;express;sensitive;priceRate",
    /// '#' starts a comment line.
    /// </summary>
    public static void loadCargoTypes()
    {
        // Both the list and the running total are reset, so calling this again replaces the
        // categories rather than appending to them.
        cargoCatIx.Clear();
        totalProbWeight = 0;
        foreach (string line in File.ReadAllLines(FileMgr.getFilename(FileMgr.FileType.CPCgoTypes)))
        {
            string[] f = line.Split(';');
            // Lines with fewer than eight fields, blank lines included, are skipped as well as
            // comment lines.
            if (line.Trim().StartsWith("#") || f.Length < 8)
                continue;
            CPCargoCat cat = new CPCargoCat();
            cat.name = f[0].Trim();
            cat.weightMin = int.Parse(f[1]);
            cat.weightMax = int.Parse(f[2]);
            cat.probWeight = int.Parse(f[3]);
            cat.aptCategory = int.Parse(f[4]);
            cat.express = f[5].Trim() == "1";
            cat.sensitive = f[6].Trim() == "1";
            // The English culture makes the rate parse with a decimal point whatever the user's
            // locale is.
            cat.priceRate = double.Parse(f[7], CPStrings.englishCulture);
            cargoCatIx.Add(cat);
            totalProbWeight += cat.probWeight;
        }
    }

    /// <summary>
    /// Draws by probability weight among the categories that the airport category takes and whose
    /// minimum weight fits the payload; the index is into cargoCatIx.
    /// </summary>
    public static int randomCategory(int payloadMax, int aptCategory)
    {
        return draw(aptCategory, payloadMax);
    }

    public static int randomCategoryForAptCat(int aptCategory)
    {
        return draw(aptCategory, int.MaxValue);
    }

    static int draw(int aptCategory, int payloadMax)
    {
        List<int> fitting = new List<int>();
        int total = 0;
        for (int i = 0; i < cargoCatIx.Count; i++)
        {
            // A category fits when the airport's category is at most the category's own limit and
            // its minimum weight fits the payload; randomCategoryForAptCat passes int.MaxValue, so
            // only the airport test applies there.
            if (aptCategory <= cargoCatIx[i].aptCategory && cargoCatIx[i].weightMin <= payloadMax)
            {
                fitting.Add(i);
                total += cargoCatIx[i].probWeight;
            }
        }
        // Example: two fitting categories weighted 3 and 1 give a total of 4. A pick of 0, 1 or 2
        // drops below zero at the first category. A pick of 3 reaches 0 there and -1 at the
        // second.
        int pick = CPConstants.random.Next(total);
        foreach (int i in fitting)
        {
            pick -= cargoCatIx[i].probWeight;
            if (pick < 0)
                return i;
        }
        return fitting[fitting.Count - 1];
    }
}

/// <summary>
/// One package to fly; its price comes from weight, distance and category, express at double rate.
/// </summary>
class CPCargoPackage
{
    CPCargoCat _category;
    CPAirport _depApt;
    CPAirport _destApt;
    int _weight;
    DateTime _deliverBy;
    DateTime _generationDate;
    bool _delayed;
    double _price;

    public CPCargoPackage(CPCargoCat category, CPAirport depApt, CPAirport destApt, int weight, DateTime deliverBy, bool delayed)
    {
        _category = category;
        _depApt = depApt;
        _destApt = destApt;
        _weight = weight;
        _deliverBy = deliverBy;
        _delayed = delayed;
        _generationDate = CPPlayer.gameTime;
        // Example: 100 lbs over 200 NM at a rate of 0.01 gives 200, or 400 for an express
        // category; the result is rounded to a whole number.
        _price = Math.Round(weight * CPAirportList.GCDistance(depApt, destApt) * category.priceRate * (category.express ? 2 : 1));
    }

    public CPCargoCat category { get { return _category; } }
    public CPAirport depApt { get { return _depApt; } }
    public CPAirport destApt { get { return _destApt; } }
    public int weight { get { return _weight; } }
    public DateTime deliverBy { get { return _deliverBy; } }
    public DateTime generationDate { get { return _generationDate; } }
    public double price { get { return _price; } }
    public bool delayed { get { return _delayed; } set { _delayed = value; } }

    public void save(ref BinaryWriter writer)
    {
        writer.Write(_category.name);
        writer.Write(_depApt.ICAO);
        writer.Write(_destApt.ICAO);
        writer.Write(_weight);
        writer.Write(_deliverBy.ToBinary());
        writer.Write(_generationDate.ToBinary());
        writer.Write(_delayed);
        writer.Write(_price);
    }

    public static CPCargoPackage load(BinaryReader reader)
    {
        string categoryName = reader.ReadString();
        // An unknown name gives a null category, and the constructor's price calculation then
        // throws; an unknown ICAO code makes the AptIx lookup throw.
        CPCargoCat category = CPCargoCatList.cargoCatIx.Find(delegate(CPCargoCat c) { return c.name == categoryName; });
        // Arguments are evaluated left to right, so the reads follow the order in which save wrote
        // them. The price, generation date and delay flag that the constructor sets are replaced
        // below by the stored values.
        CPCargoPackage pck = new CPCargoPackage(category, CPAirportList.AptIx[reader.ReadString()], CPAirportList.AptIx[reader.ReadString()],
                                                reader.ReadInt32(), DateTime.FromBinary(reader.ReadInt64()), false);
        pck._generationDate = DateTime.FromBinary(reader.ReadInt64());
        pck._delayed = reader.ReadBoolean();
        pck._price = reader.ReadDouble();
        return pck;
    }
}

/// <summary>
/// The packages of the flight, with its departure and destination.
/// </summary>
class CPCargo
{
    public List<CPCargoPackage> cargoIx = new List<CPCargoPackage>();
    public CPAirport depApt;
    public CPAirport destApt;

    public double priceTotal
    {
        get
        {
            double total = 0;
            foreach (CPCargoPackage pck in cargoIx)
                total += pck.price;
            return total;
        }
    }

    public double grossWeightTotal
    {
        get
        {
            double total = 0;
            foreach (CPCargoPackage pck in cargoIx)
                total += pck.weight;
            return total;
        }
    }
}
