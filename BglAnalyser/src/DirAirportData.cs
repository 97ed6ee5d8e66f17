/*
 * A map from airport key to BglAirportData, kept in sorted key order. It is serialized as id 0x51,
 * an Int32 count, and then each key followed by that airport's dump. Add merges a duplicate key
 * into the existing entry instead of throwing, and load goes through this Add, so duplicates in a
 * stream merge too. Add hides the base method rather than overriding it, so only calls made
 * through a DirAirportData reference merge.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace BglAnalyser
{
    public class DirAirportData : SortedDictionary<string, BglAirportData>
    {
        private const short _id = 0x51;

        internal void dump(BinaryWriter stream)
        {
            stream.Write(_id);

            stream.Write(Count);

            foreach (KeyValuePair<string, BglAirportData> item in this)
            {
                stream.Write(item.Key);
                item.Value.dump(stream);
            }
        }

        internal void load(BinaryReader stream)
        {
            short id = stream.ReadInt16();

            // A wrong id throws before the count is read, which catches a stream that is out of
            // position.
            if (id != _id)
                throw new FileLoadException(BglFile.getExceptionStrExpectedFound(this, "ID", "0x" + _id.ToString("X02"), "0x" + id.ToString("X02")));

            int count = stream.ReadInt32();

            for (int loop = 0; loop < count; loop++)
            {
                String key = stream.ReadString();
                this.Add(key, new BglAirportData(stream));
            }
        }

        public void Add(string key, BglAirportData value)
        {
            if (this.ContainsKey(key))
            {
                // entry already existing
                // => merge

                mergeData(this[key], value);
 
                return;
            }

            base.Add(key, value);
        }

        /// <summary>
        /// The new entry's delete records are applied to the old entry first, then its runways
        /// overwrite by ident, then its parking entries are appended. Example: old has 9L and 27R,
        /// new deletes "9L" and brings its own 9L, and the result is the new 9L plus the old 27R.
        /// </summary>
        private static void mergeData(BglAirportData oldValue, BglAirportData newValue)
        {
            foreach (BglDeleteData del in newValue.delIx)
            {
                if (del.deleteAllRunways)
                {
                    oldValue.runwayList.Clear();
                }

                foreach (string runwayToDelete in del.runwaysToDelete)
                {
                    oldValue.runwayList.Remove(runwayToDelete);
                }

                if (del.deleteAllTaxiways)
                {
                    // The all-taxiways flag clears the parking list ParkIx.
                    oldValue.ParkIx.Clear();
                }

                // The old entry keeps every applied delete record.
                oldValue.delIx.Add(del);
            }

            foreach (KeyValuePair<string, BglRunwayData> runway in newValue.runwayList)
            {
                // A runway ident still present after the deletes is replaced by the later file's.
                oldValue.runwayList[runway.Key] = runway.Value;
            }

            // Parking entries are appended with no check for duplicates.
            foreach (BglParkingData park in newValue.ParkIx)
            {
                oldValue.ParkIx.Add(park);
            }
        }
    }
}
