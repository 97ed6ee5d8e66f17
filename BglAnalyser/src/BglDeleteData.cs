/*
 * Holds what a delete record removes from an airport: all runways, all taxiways, and a list of
 * runway idents. It is built from an AirportDeleteRecord or read back from a stream. dump writes
 * two bools, an Int32 count and one length-prefixed string per ident, which is exactly the order
 * the stream constructor reads. DirAirportData.mergeData applies these settings to data loaded
 * earlier.
 */
using System;
using System.IO;

namespace BglAnalyser
{
    public class BglDeleteData
    {
        private bool _deleteAllRunways;
        private bool _deleteAllTaxiways;
        /// <summary>
        /// The record constructor replaces this list with the record's own list reference, so that
        /// instance shares the list with the record.
        /// </summary>
        private System.Collections.Generic.List<string> _runwaysToDelete = new System.Collections.Generic.List<string> (5);

        internal BglDeleteData(AirportDeleteRecord rec)
        {
            _deleteAllRunways = rec.deleteAllRunways;
            _deleteAllTaxiways = rec.deleteAllTaxiways;
            _runwaysToDelete = rec.runwaysToDelete;
        }

        internal BglDeleteData(BinaryReader stream)
        {
            this._deleteAllRunways = stream.ReadBoolean();
            this._deleteAllTaxiways = stream.ReadBoolean();

            // A count of 0, or a negative count, skips the loop and leaves the list empty.
            int count = stream.ReadInt32();

            for (int loop = 0; loop < count; loop++)
            {
                this._runwaysToDelete.Add(stream.ReadString());
            }
        }

        internal void dump(BinaryWriter stream)
        {
            stream.Write(this._deleteAllRunways);
            stream.Write(this._deleteAllTaxiways);

            stream.Write(this._runwaysToDelete.Count);

            for (int loop = 0; loop < this._runwaysToDelete.Count; loop++)
            {
                stream.Write(this._runwaysToDelete[loop]);
            }
        }

        public bool deleteAllRunways
        {
            get { return (_deleteAllRunways); }
        }
        public bool deleteAllTaxiways
        {
            get { return (_deleteAllTaxiways); }
        }
        /// <summary>
        /// Returns the live list, so changes made by callers change this object too.
        /// </summary>
        public System.Collections.Generic.List<string> runwaysToDelete
        {
            get { return (_runwaysToDelete); }
        }
    }
}
