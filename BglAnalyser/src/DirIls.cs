/*
 * ILS entries keyed by airport and ILS ident. The cache format is a fixed short id 71, an int
 * count, then each key followed by the entry's own fields. Add called on this type assigns by key,
 * so a duplicate key replaces the earlier entry instead of throwing.
 */
using System.Collections.Generic;
using System.IO;



namespace BglAnalyser
{
    public class DirIls : Dictionary<string, IlsData>
    {
        const short _id=71;
        public void Add(string key, IlsData value)
        {
            base[key] = value;
        }
        internal void dump(BinaryWriter stream)
        {
            stream.Write(_id);
            stream.Write(Count);
            foreach (KeyValuePair<string, IlsData> item in this)
            {
                stream.Write(item.Key);
                item.Value.dump(stream);
            }
        }
        internal void load(BinaryReader stream)
        {
            short id = stream.ReadInt16();
            if (id != _id)
                throw new FileLoadException(BglFile.getExceptionStrExpectedFound(this, "ID", "0x" + _id.ToString("X02"), "0x" + id.ToString("X02")));
            int count = stream.ReadInt32();

            // Entries are added to whatever is already present; nothing is cleared first.
            for (int i = 0; i < count; i++)
            {
                string airport = stream.ReadString();
                IlsData data = new IlsData(stream);
                this.Add(airport, data);
            }
        }
    }
}
