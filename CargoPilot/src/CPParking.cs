/*
 * Wraps a BglParkingData stand and ranks stands for a given aircraft radius through a cached
 * category. CompareTo computes that category when stands are sorted, and the acRadius setter
 * clears it.
 */
using System;
using System.Windows.Forms;
using MsgFile;
using BglAnalyser;
using CargoPilot;

class CPParking : IComparable
{
    private BglParkingData _bglParkDat;
    /// <summary>
    /// 0 means not yet computed, 1 to 10 is a stand that fits, ranked by its type index, and 100 or
    /// more means the aircraft is too large.
    /// </summary>
    private int _cat;
    private double _acRadius;

    public CPParking(BglParkingData p)
    {
        _bglParkDat = p;
        _cat = 0;
        _acRadius = 0;
    }

    public CPParking()
    {
        _bglParkDat = new BglParkingData();
        _cat = 0;
        _acRadius = 0;
    }

    //Accesseurs
    public int cat
    {
        get { return _cat; }
    }

    public double hdg
    {
        get { return _bglParkDat.hdg; }
    }

    public double lat
    {
        get { return _bglParkDat.lat; }
    }

    public double lon
    {
        get { return _bglParkDat.lon; }
    }

    public double radius
    {
        get { return _bglParkDat.radiusInMeters; }
    }

    public string name
    {
        get { return _bglParkDat.name; }
    }

    public string type
    {
        get { return _bglParkDat.type; }
    }

    public double acRadius
    {
        get { return _acRadius; }
        set
        {
            _acRadius = value;
            this._cat = 0;
        }
    }

    //Affiche nom et type
    public override string ToString()
    {
        return name + " " + type;
    }


    public int CompareTo(Object o)
    {
        // Both sides compute their category before the comparison. This stand sorts before any
        // object of another type.
        this.setCategory();

        //Vérifie que les types sont comparables
        if (this.GetType() != o.GetType())
        {
            return -1;
        }

        CPParking park = (CPParking)o;

        park.setCategory();
        return this._cat.CompareTo(park._cat);
    }

    //Va parcourir les catégories pour savoir où placer le stand
    private void setCategory()
    {
        // The type, upper-cased, is matched against the first ten ppType entries. A match at index
        // 2 gives category 3 when acRadius does not exceed the stand radius. Otherwise the
        // category is 100 plus the truncated excess, so acRadius 30 on a 25.5 stand gives 104 and
        // oversize stands sort after every stand that fits. An unmatched type stays at 0, sorts
        // first and is retried on each comparison.
        if (this.cat != 0)
        {
            return;
        }

        for (int ppType = 0; ppType < 10; ppType++)
        {
            if (type.ToUpper() == CPConstants.ppType[ppType])
            {

                if (this.acRadius <= this.radius)
                {
                    this._cat = ppType + 1;
                }
                else
                {
                    this._cat = 100 + (int)(this.acRadius - this.radius);
                }

                return;
            }
        }

        return;
    }
}
