using System;
using System.Collections.Generic;
using System.IO;

namespace BglAnalyser
{
    /// <summary>
    /// Parking list cached as the 0x57 tag, an Int32 count, then each entry.
    /// </summary>
    class DirParkingData : List<BglParkingData>
    {
        private const short _id = 0x57;

        internal void dump(BinaryWriter stream)
        {
            stream.Write(_id);

            int count = Count;

            stream.Write(count);

            foreach (BglParkingData item in this)
            {
                item.dump(stream);
            }
        }

        internal void load(BinaryReader stream)
        {
            short id;

            id = stream.ReadInt16();

            // Mismatched tag stops the load so later data is not misread.
            if (id != _id)
            {
                String str;

                str = BglFile.getExceptionStrExpectedFound(this, "ID", "0x" + _id.ToString("X02"), "0x" + id.ToString("X02"));

                FileLoadException flEx = new FileLoadException(str);

                throw flEx;
            }

            int count;
            int loop;

            count = stream.ReadInt32();

            for (loop = 0; loop < count; loop++)
            {
                BglParkingData item;

                item = new BglParkingData(stream);

                this.Add(item);
            }
        }
    }
}
