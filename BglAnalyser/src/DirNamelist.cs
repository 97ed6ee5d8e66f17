using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.IO;

namespace BglAnalyser
{
    /// <summary>
    /// Code to five names: region, country, state, city, airport.
    /// </summary>
    public class DirNamelist : Dictionary<string, string[]>
    {
        private const short _id = 0x45;

        internal void dump(BinaryWriter stream)
        {
            stream.Write(_id);

            int count = Count;

            stream.Write(count);

            foreach (KeyValuePair<string, string[]> item in this)
            {
                stream.Write(item.Key);

                // The string count is stored so load can check it equals NrValueStrings.
                stream.Write(item.Value.Length);

                foreach (string child in item.Value)
                {
                    stream.Write(child);
                }
            }
        }

        internal void load(BinaryReader stream)
        {
            short id;

            id = stream.ReadInt16();

            if (id != _id)
            {
                String str;

                str = BglFile.getExceptionStrExpectedFound(this, "ID", "0x" + _id.ToString("X02"), "0x" + id.ToString("X02"));

                FileLoadException flEx = new FileLoadException(str);

                throw flEx;
            }

            int count;
            int loop;
            int valueCnt;

            count = stream.ReadInt32();

            for (loop = 0; loop < count; loop++)
            {
                string key;

                key = stream.ReadString();

                valueCnt = stream.ReadInt32();
                // Any other count means the cache does not match this layout.
                if (valueCnt != NamelistRecord.NrValueStrings)
                {
                    String str;

                    str = BglFile.getExceptionStrExpectedFound(this, "size of namelist", NamelistRecord.NrValueStrings.ToString(), valueCnt.ToString());

                    FileLoadException flEx = new FileLoadException(str);

                    throw flEx;
                }
                string[] value = new string[NamelistRecord.NrValueStrings];
                for (int curChild = 0; curChild < value.Length; curChild++)
                {
                    value[curChild] = stream.ReadString();
                }

                this.Add(key, value);
            }
        }

        /// <summary>
        /// Duplicate codes keep the first value and only log the second, so file order decides
        /// which names win.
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
