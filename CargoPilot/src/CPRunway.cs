/*
 * Presents a BglRunwayData record with a normalised identifier and heading. It supplies the
 * per-runway price and category that CPAirport aggregates, and the text rows that its listings
 * print.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MsgFile;
using BglAnalyser;
using CargoPilot;


class CPRunway
{
    private BglRunwayData _bglRwyDat;


    public CPRunway(BglRunwayData r)
    {
        _bglRwyDat = r;
    }

    public CPRunway()
    {
        _bglRwyDat = new BglRunwayData();
    }


    //Accesseurs
    public string ident
    {
        get
        {
            // Pads the identifier with leading zeros to at least two characters, then adds one
            // more zero if the second character is not a digit. So "9" becomes "09", "9L" becomes
            // "09L", and "27R" stays unchanged.
            string s = _bglRwyDat.ident;
            while (s.Length < 2)
            {
                s = "0" + s;
            }

            if (s[1] < '0' || s[1] > '9')
            {
                s = "0" + s;
            }

            return s;
        }
    }

    public string surface
    {
        get { return _bglRwyDat.surfaceStr; }
    }

    public string ILS_Fq
    {
        get
        {
            if (_bglRwyDat.hasILS)
            {
                return _bglRwyDat.ilsFrequency.ToString("F2", CPStrings.englishCulture);
            }
            else
            {
                return "";
            }
        }
    }

    public double hdg
    {
        get
        {
            // Only values above 360 are reduced, so 360 itself is kept.
            double h = _bglRwyDat.hdg;

            while (h > 360)
            {
                h -= 360;
            }

            //Vérifie que la piste n'est pas finalement à l'envers
            string s = "";
            // The identifier's leading digits times ten give the heading it names. A difference
            // between 90 and 270, both excluded, means the stored heading points toward the
            // opposite end, so 180 is added: identifier "09" with 270 stored returns 90.
            string id = this.ident;
            for (int i = 0; i < id.Length; i++)
            {
                if (id[i] < '0' || id[i] > '9')
                {
                    break;
                }
                s += id[i].ToString();
            }
            double idHdg = double.Parse(s) * 10;

            double d = Math.Abs(idHdg - h);
            if (d > 90 && d < 270)
            {
                h += 180;
                while (h > 360)
                {
                    h -= 360;
                }

            }


            return h;
        }
    }

    public double lat
    {
        get { return _bglRwyDat.lat; }
    }

    public double lon
    {
        get { return _bglRwyDat.lon; }
    }

    public int length
    {
        get { return _bglRwyDat.length; }
    }

    public int width
    {
        get { return _bglRwyDat.width; }
    }

    public bool hasILS
    {
        get { return _bglRwyDat.hasILS; }
    }


    //Affiche toutes les données de la piste
    public void showAllData(ref List<string> OutList)
    {
        OutList.Add("  ID: " + ident);
        OutList.Add("  Surface: " + surface);
        OutList.Add("  ILS: " + ILS_Fq);
        OutList.Add("  Hdg: " + hdg.ToString());
        OutList.Add("  Lat: " + lat.ToString());
        OutList.Add("  Lon: " + lon.ToString());
        OutList.Add("  Length: " + length.ToString());
        OutList.Add("  Width: " + width.ToString());
        OutList.Add("  HasILS: " + hasILS.ToString());
        OutList.Add("");
    }


    //Affiche ID, longueur et surface de la piste en fonction de toutes les pistes de l'aéroport
    public void showData_Ovw(ref List<string> OutList, int space1, int space2, int space3)
    {
        string s1, s2, s3, s4;

        s1 = ident.PadRight(space1);
        s2 = length.ToString().PadRight(space2);
        s3 = surface.PadRight(space3);
        s4 = this.ILS_Fq;

        OutList.Add(s1 + s2 + s3 + s4);
    }


    //Affiche informations résumées de la piste
    public void showData_Brf(ref CPList<string> OutList)
    {
        string s1, s2, s3, s4, s5;

        //RWY 08   ILS 111.95  HDG 084
        s1 = "RWY ";
        s2 = this.ident.PadRight(4);
        s3 = " ILS ";
        // Shows "------" when there is no ILS. The "000" format pads the heading, so 84 prints as
        // "084".
        s4 = hasILS ? this.ILS_Fq : "------";
        s5 = "  HDG " + this.hdg.ToString("000");

        OutList.Add(s1 + s2 + s3 + s4 + s5);
    }

    public int price()
    {
        // The length times the per-foot rate for ILS or non-ILS runways, truncated to an integer.
        return (int)(this.length * (this.hasILS ? CPConstants.ppft_ILS : CPConstants.ppft_noILS));
    }

    public int category()
    {
        // A lower category is better. With ILS, a length of 10100 or more gives 1 and 4000 or more
        // gives 2. Without ILS, the limits are 13000 and 7000. Anything shorter gives 3 from 3000
        // up and 4 below that, so an ILS runway of 3500 gets 3.
        if (this.hasILS)
        {
            if (this.length >= 10100)
            {
                return 1;
            }
            else if (this.length >= 4000)
            {

                return 2;
            }
        }
        else
        {
            if (this.length >= 13000)
            {
                return 1;
            }
            else if (this.length >= 7000)
            {
                return 2;
            }
        }

        if (this.length >= 3000)
        {
            return 3;
        }

        return 4;
    }
}
