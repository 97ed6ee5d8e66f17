/*
 * Maps an ICAO string to five names, in the region, country, state, city and airport order that
 * NamelistRecord fills. It is serialized as id 0x45, a count, and then for each entry the key, the
 * array length and the strings. Unlike DirAirportData, a duplicate key keeps the first value and
 * drops the later one. Add hides the base method, so that rule holds only for calls made through
 * this type.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.IO;

namespace BglAnalyser
{
    public class DirNamelist : Dictionary<string, string[]>
    {
        private const short _id = 0x45;

        internal void dump(BinaryWriter stream)
        {
            stream.Write(_id);

            stream.Write(Count);

            foreach (KeyValuePair<string, string[]> item in this)
            {
                stream.Write(item.Key);

                // The array length is written so that load can check it.
                stream.Write(item.Value.Length);

                foreach (string child in item.Value)
                {
                    stream.Write(child);
                }
            }
        }

        internal void load(BinaryReader stream)
        {
            short id = stream.ReadInt16();

            if (id != _id)
                throw new FileLoadException(BglFile.getExceptionStrExpectedFound(this, "ID", "0x" + _id.ToString("X02"), "0x" + id.ToString("X02")));

            int count = stream.ReadInt32();

            for (int loop = 0; loop < count; loop++)
            {
                string key = stream.ReadString();

                int valueCnt = stream.ReadInt32();
                // load accepts only arrays of exactly NrValueStrings entries, even though dump
                // writes whatever length the array has.
                if (valueCnt != NamelistRecord.NrValueStrings)
                    throw new FileLoadException(BglFile.getExceptionStrExpectedFound(this, "size of namelist", NamelistRecord.NrValueStrings.ToString(), valueCnt.ToString()));
                string[] value = new string[NamelistRecord.NrValueStrings];
                for (int curChild = 0; curChild < value.Length; curChild++)
                {
                    value[curChild] = stream.ReadString();
                }

                this.Add(key, value);
            }
        }

        /// <summary>
        /// Called by NamelistRecord for every ICAO entry and by load for every stored entry.
        /// </summary>
        public void Add(string key, string[] value)
        {
            if (this.ContainsKey(key))
            {
                // entry already existing
                // => we keep the first one

                Debug.WriteLine("entry " + key + "already existing : " + this[key][0] + " and " + value[0]);

                return;
            }

            base.Add(key, value);
        }
    }
}
