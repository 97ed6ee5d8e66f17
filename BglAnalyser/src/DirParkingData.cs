/*
 * A list of BglParkingData, serialized as id 0x57, an Int32 count and each item's dump. load
 * checks the id and then appends count items to the existing contents.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace BglAnalyser
{
    class DirParkingData : List<BglParkingData>
    {
        private const short _id = 0x57;

        internal void dump(BinaryWriter stream)
        {
            stream.Write(_id);

            stream.Write(Count);

            foreach (BglParkingData item in this)
            {
                item.dump(stream);
            }
        }

        internal void load(BinaryReader stream)
        {
            short id = stream.ReadInt16();

            // A wrong id throws before any items are read.
            if (id != _id)
                throw new FileLoadException(BglFile.getExceptionStrExpectedFound(this, "ID", "0x" + _id.ToString("X02"), "0x" + id.ToString("X02")));

            int count = stream.ReadInt32();

            for (int loop = 0; loop < count; loop++)
            {
                this.Add(new BglParkingData(stream));
            }
        }
    }
}
