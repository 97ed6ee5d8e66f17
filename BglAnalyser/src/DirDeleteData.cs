/*
 * A list of BglDeleteData, serialized as id 0x55, an Int32 count and each item's dump. load checks
 * the id and then appends count items to whatever the list already holds.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace BglAnalyser
{
    class DirDeleteData : List<BglDeleteData>
    {
        private const short _id = 0x55;

        internal void dump(BinaryWriter stream)
        {
            stream.Write(_id);

            stream.Write(Count);

            foreach (BglDeleteData item in this)
            {
                item.dump(stream);
            }
        }

        internal void load(BinaryReader stream)
        {
            short id = stream.ReadInt16();

            // A wrong id throws before anything is added to the list.
            if (id != _id)
                throw new FileLoadException(BglFile.getExceptionStrExpectedFound(this, "ID", "0x" + _id.ToString("X02"), "0x" + id.ToString("X02")));

            int count = stream.ReadInt32();

            for (int loop = 0; loop < count; loop++)
            {
                this.Add(new BglDeleteData(stream));
            }
        }

    }
}
