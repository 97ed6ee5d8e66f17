/*
 * Static conversions from raw scenery-file integers to degrees, meters, feet and MHz, plus
 * decoding of ICAO codes packed as base-38 digits.
 */
using System.Text;

namespace BglAnalyser
{
    class BglConverter
    {
        public static int metersToFeet(float meters)
        {
            // The cast truncates toward zero: 10 m becomes 32.8084, which becomes 32 ft.
            return (int)(meters * 3.28084);
        }

        public static float feetToMeters(int feet)
        {
            // Integer division is avoided because 3.28084 is a double; 328 ft gives about 99.98 m.
            return (float)(feet / 3.28084);
        }

        public static double longitude(int bglLon)
        {
            // The full raw range maps onto 360 degrees starting at -180: 0 gives -180, and
            // 0x18000000 gives 180 - 180 = 0.
            return (bglLon * 360.0 / 0x30000000) - 180.0;
        }

        public static double latitude(int bglLat)
        {
            // Latitude runs downward from +90: 0 gives 90, and 0x10000000 gives 90 - 90 = 0.
            return 90.0 - (bglLat * 180.0 / 0x20000000);
        }

        public static double elevation(int bglAlt)
        {
            return bglAlt / 1000.0;
        }

        public static double frequency(int bglFreq)
        {
            return bglFreq / 1000000.0;
        }

        /// <summary>
        /// Entry index is the base-38 digit value; digit 0 ends decoding in icao, so only digits 1
        /// to 37 ever produce a character.
        /// </summary>
        static private char[] codetab = { ' ', ' ', '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', 'A', 'B', 'C', 'D', 'E', 'F', 'G', 'H', 'I', 'J', 'K', 'L', 'M', 'N', 'O', 'P', 'Q', 'R', 'S', 'T', 'U', 'V', 'W', 'X', 'Y', 'Z' };

        public static string icao(uint codedICAO,ushort shift)
        {
            StringBuilder icao = new StringBuilder();

            // Drops low bits that are not part of the code; NamelistRecordICAO passes 5, runway
            // headers pass 0.
            codedICAO >>= shift;

            uint idxFiller = 1;
            uint idx;

            // Digits are taken least significant first and each is prepended, stopping at the
            // first zero digit. Example: 88 gives 88 % 38 = 12 ('A'), then 2 ('0'), then 0, so the
            // result is "0A"; an input of 0 returns "".
            while ((idx = (codedICAO / idxFiller)%38)>0)
            {
                icao.Insert(0, codetab[idx]);
                idxFiller *= 38;
            }

            return icao.ToString();
        }
    }
}
