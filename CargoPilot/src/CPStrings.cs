/*
 * Static helpers that format money amounts, parse numbers and comma-separated values from
 * configuration text, and turn decimal latitude and longitude into degree strings. The parsing
 * helpers swallow parse errors and return 0 instead, and englishCulture gives a fixed en-US number
 * format for values stored in files.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Globalization;

using MsgFile;

using BglAnalyser;
using CargoPilot;


class CPStrings
{
    public static CultureInfo englishCulture = CultureInfo.CreateSpecificCulture(
      "en-US"
    );

    // get user's currency symbol
    public static string currencySymbol()
    {
        return CultureInfo.CurrentCulture.NumberFormat.CurrencySymbol;
    }

    public static string localCurrency(double amount)
    {
        // Multiplies by CPConstants.currencyConversionFactor and formats with the current
        // culture's currency symbol and two decimals, so a factor of 1.5 and an amount of 10 give
        // 15.00 with that symbol.
        string theCurr = "";

        theCurr = (CPConstants.currencyConversionFactor * (decimal)amount)
          .ToString("C2");

        return theCurr;
    }

    // convert a string to an INT
    public static int intParse(string str)
    {
        // Returns 0 for any text Int32.Parse rejects, including null, so a real 0 and bad input
        // look the same.
        int returnVal = 0;
        try
        {
            returnVal = Int32.Parse(str);
        }
        catch { }

        return returnVal;
    }

    public static string boolToYN(bool bl)
    {
        if (!bl) return MsgMgr.getMsg("Strings_no");
        return MsgMgr.getMsg("Strings_yes");
    }

    public static double FloatValue(string InString)
    {
        // Drops any // comment and swaps "." for the text from CP.getDecimalSep, then parses in
        // the current culture; empty or unparsable text gives 0.
        InString = CleanCFGString(InString);

        InString = InString.Replace(".", CP.getDecimalSep());

        double result = 0;
        if (InString == "") return result;
        try
        {
            result = Double.Parse(InString);
        }
        catch { }

        return result;
    }

    public static void getXYZ(string inStr, out double x, out double y, out double z)
    {
        // Reads three comma-separated numbers in en-US format, so "1.5, 2, -3" gives 1.5, 2 and
        // -3. Fewer than two commas, or extra text after the third number as in "1,2,3,4", makes a
        // parse fail and sets all three to 0.
        try
        {
            var Val_str = inStr.Substring(0, inStr.IndexOf(",")).Trim();
            x = double.Parse(Val_str, CPStrings.englishCulture);
            inStr = inStr.Remove(0, inStr.IndexOf(",") + 1).Trim();     
            Val_str = inStr.Substring(0, inStr.IndexOf(",")).Trim();
            y = double.Parse(Val_str, CPStrings.englishCulture); 
            inStr = inStr.Remove(0, inStr.IndexOf(",") + 1).Trim();  
            z = double.Parse(inStr, CPStrings.englishCulture);
        }
        catch
        {
            x = y = z = 0f;
        }
    }

    public static string getItem(string inString, int indx, string sep)
    {
        // Returns everything after the indx-th separator, trimmed, not a single field: getItem("a,
        // b, c", 1, ",") gives "b, c". A missing separator removes nothing, and an indx of 0 or
        // less returns the input untrimmed.
        if (indx <= 0) return inString;

        string stripped = inString.Trim();
        for (int i = 0; i < indx; i++)
            stripped = stripped.Remove(0, stripped.IndexOf(sep) + 1).Trim();

        return stripped;
    }

    public static string CleanCFGString(string InString)
    {
        // Trims and cuts at the first "//", so "1.5 // note" gives "1.5".
        string tmp = InString.Trim();
        if (tmp.Contains("//"))
        {
            tmp = tmp.Substring(0, tmp.IndexOf("//"));
            tmp = tmp.Trim();
        }
        return tmp;
    }

    public static string latFltToStrDegMin(double inLat)
    {
        // Gives whole degrees plus minutes rounded to two places, in the current culture's number
        // format: 12.5 gives "N12*30'" and -0.25 gives "S0*15'".
        string latDir;
        if (inLat < 0)
            latDir = "S";
        else
            latDir = "N";

        string latStr;
        int iLatInt = (int)Math.Abs(inLat);
        double iLatRem = Math.Round((Math.Abs(inLat) - iLatInt) * 60, 2);

        latStr = latDir + iLatInt.ToString() + "*" + iLatRem.ToString() + "'";

        return latStr;
    }

    public static string lonFltToStrDegMin(double inLon)
    {
        // Works the same way as latFltToStrDegMin, using W for negative values and E otherwise.
        string lonDir;
        if (inLon < 0)
            lonDir = "W";
        else
            lonDir = "E";

        string lonStr;
        int iLonInt = (int)Math.Abs(inLon);
        double iLonRem = Math.Round((Math.Abs(inLon) - iLonInt) * 60, 2);

        lonStr = lonDir + iLonInt.ToString() + "*" + iLonRem.ToString() + "'";

        return lonStr;
    }

    public static string latFltToStrDegMinSec(double inLat)
    {
        // Pads degrees to three digits and minutes to two, and gives seconds as two digits plus
        // four decimals, followed by a double quote: 12.5125 gives N012* 30' 45.0000. Seconds are
        // rounded to four places before being split into whole and fractional parts.
        string latDir;
        if (inLat < 0)
            latDir = "S";
        else
            latDir = "N";

        string latStr;
        int iLatInt = (int)Math.Abs(inLat);
        int temp1, temp2, temp3;
        double iLatRem = (Math.Abs(inLat) - iLatInt) * 60;

        temp1 = (int)(Math.Abs(iLatRem));
        double iLatInt_ = Math.Round((Math.Abs(iLatRem) - temp1) * 60, 4);
        temp2 = (int)Math.Abs(iLatInt_);
        temp3 = (int)Math.Round((iLatInt_ - temp2) * 10000);

        latStr = latDir + iLatInt.ToString("D3") + "* " + temp1.ToString("D2") + "' " +
                 temp2.ToString("D2") + "." + temp3.ToString("D4") + @"""";

        return latStr;
    }

    public static string lonFltToStrDegMinSec(double inLon)
    {
        // Works the same way as latFltToStrDegMinSec, using W and E; degrees also get three
        // digits.
        string lonDir;
        if (inLon < 0)
            lonDir = "W";
        else
            lonDir = "E";

        string lonStr;
        int iLonInt = (int)Math.Abs(inLon);
        int temp1, temp2, temp3;
        double iLonRem = (Math.Abs(inLon) - iLonInt) * 60;

        temp1 = (int)(Math.Abs(iLonRem));
        double iLonInt_ = Math.Round((Math.Abs(iLonRem) - temp1) * 60, 4);
        temp2 = (int)Math.Abs(iLonInt_);
        temp3 = (int)Math.Round((iLonInt_ - temp2) * 10000);

        lonStr = lonDir + iLonInt.ToString("D3") + "* " + temp1.ToString("D2") + "' " +
                 temp2.ToString("D2") + "." + temp3.ToString("D4") + @"""";

        return lonStr;
    }
}
