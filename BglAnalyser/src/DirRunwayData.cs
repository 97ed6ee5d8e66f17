/*
 * Holds runway ends keyed by ident, in key order, and writes or reads them as one tagged binary
 * block so they can be stored in and restored from a stream.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace BglAnalyser
{
    /// <summary>
    /// Runway ends keyed by ident, cached as the 0x53 tag, an Int32 count, then each runway end.
    /// </summary>
    class DirRunwayData : SortedDictionary<string, BglRunwayData>
    {
        private const short _id = 0x53;

        internal void dump(BinaryWriter stream)
        {
            // The tag is written as a 2 byte Int16 and the count as an Int32, and load reads them
            // back in the same order.
            stream.Write(_id);
            stream.Write(Count);
            foreach (BglRunwayData item in Values)
            {
                item.dump(stream);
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
                BglRunwayData item = new BglRunwayData(stream);
                // Entries are added to whatever the dictionary already holds, and a duplicate
                // ident makes Add throw.
                this.Add(item.ident, item);
            }
        }
    }
}
