using ZenlavoUtils;
using System;
using System.IO;
using System.Collections.Generic;

namespace GalbeZa.FlightSim
{
    class CPFlightlog
    {
        public SortedDictionary<int, logEntry> entryIx;

        /// <summary>
        /// total flight time of all entries in the logbook
        /// </summary>
        public TimeSpan flightTime()
        {
            TimeSpan totalTime = new TimeSpan(0);
            if (entryIx.Count != 0)          // calculate flight time for every entry in the logbook list
                foreach (KeyValuePair<int, logEntry> item in entryIx)
                {
                    totalTime += item.Value.flightTime;
                }
            return totalTime;
        }

        /// <summary>
        /// total flight time of all entries in the logbook limited by start date and end date
        /// </summary>
        public TimeSpan flightTime(DateTime startDate, DateTime endDate)
        {
            TimeSpan totalTime = new TimeSpan(0);
            if (entryIx.Count == 0)         // if logbook is empty, we are done.
                return totalTime;

            // Both bounds are inclusive and compare full DateTime values, so an endDate at
            // midnight excludes later flights on that day.
            foreach (KeyValuePair<int, logEntry> item in entryIx)    // calculate flight time for every entry in the logbook list
                if ((item.Value.entryDT >= startDate) && (item.Value.entryDT <= endDate))
                    totalTime += item.Value.flightTime;

            return totalTime;
        }

        /// <summary>
        /// total performance of all entries in the logbook.
        /// This total is the average performance score of all flights logged.
        /// </summary>
        public double performanceTotal()
        {
            double perf = 0;
            if (entryIx.Count != 0)          // calculate sum for all performance values in the logbook
            {
                foreach (KeyValuePair<int, logEntry> item in entryIx)
                {
                    perf += item.Value.performance;
                }            
        
                // Example: performances 80 and 100 give (80 + 100) / 2 = 90.
                perf /= entryIx.Count;       // normalize performance with number of entries.
            }
            else
                perf = 100;                 // if logbook is empty, we return 100% performance.

            return perf;
        }

        /// <summary>
        /// total performance of all entries in the logbook limited by start date and end date.
        /// This total is the average performance score of all flights logged (and within start/end date).
        /// </summary>
        public double performanceTotal(DateTime startDate, DateTime endDate)
        {
            double perf = 0;
            int count = 0;

            if (entryIx.Count == 0)         // if logbook is empty, we are done.
                return 100;

            // Filters on entryDT, not takeoffDT, with inclusive bounds, the same as
            // flightTime(startDate, endDate).
            foreach (KeyValuePair<int, logEntry> item in entryIx)    // sum performance for every entry in the logbook list
                if ((item.Value.entryDT >= startDate) && (item.Value.entryDT <= endDate))
                {
                    perf += item.Value.performance;
                    count++;
                }

            // No entries within the range also reports 100, matching the empty-logbook case and
            // avoiding division by zero.
            if (count == 0)
                return 100;

            perf /= count;

            return perf;
        }




        /// <summary>
        /// Initialize the logbook, create new file if not existing
        /// Load file if existing.
        /// </summary>
        public void init(string playerFilePrefix)
        {
            // Index is recreated on every init, so entries from a previous player are never
            // carried over.
            entryIx = new SortedDictionary<int, logEntry>();
        
            if (!File.Exists(FileMgr.getFilename(FileMgr.FileType.CPFlightlog, playerFilePrefix)))
            {
                create(playerFilePrefix);
            }
            else
            {
                load(playerFilePrefix);
            }
        }

        /// <summary>
        /// adds a new logbook entry to the index
        /// </summary>
        public void addEntry(logEntry thisEntry)
        {
            // Keys are Count+1, so they stay contiguous only while no entry is removed; if an
            // entry were removed, the next Add could hit an existing key and throw
            // ArgumentException.
            entryIx.Add(entryIx.Count+1, thisEntry);
        }

        /// <summary>
        /// returns logbook entries as string class to be used in the user interface.
        /// </summary>
        public void showEntries(ref List<string> OutList)
        {
            // The caller's list is cleared, so any previous content is replaced.
            OutList.Clear();
            OutList.Add(MsgFile.MsgMgr.getMsg("Log_FlightLog"));
            OutList.Add("");

            foreach (KeyValuePair<int, logEntry> item in entryIx)
            {
                item.Value.show(ref OutList);
                OutList.Add("");
            }

            OutList.Add("--------------------------------------------");
            OutList.Add(MsgFile.MsgMgr.getMsg("Log_FlyingHoursTotal", flightTime().ToString()));
        }


        /// <summary>
        /// Create a new (empty) logbook file
        /// </summary>
        private void create(string playerFilePrefix)
        {
            try
            {
                string fileName = FileMgr.getFilename(FileMgr.FileType.CPFlightlog, playerFilePrefix);
                FileStream fs = new FileStream(fileName, FileMode.Create);

                // An empty logbook file is just a zero Int32 count, the same header save writes
                // for no entries.
                int myInt = 0;
                BinaryWriter bw = new BinaryWriter(fs);
                bw.Write(myInt);

                bw.Close();
                fs.Close();

            }
            catch
            {
                // Failure to create the file is ignored; the in-memory logbook stays empty and
                // usable.
                return;
            }
        }

        /// <summary>
        /// save logbook file
        /// </summary>
        public void save(string playerFilePrefix)
        {
            try
            {
                string fileName = FileMgr.getFilename(FileMgr.FileType.CPFlightlog, playerFilePrefix);
                // Written in memory first and to the file in one piece, so a save that fails
                // midway leaves the logbook saved before whole.
                MemoryStream fs = new MemoryStream();
                BinaryWriter bw = new BinaryWriter(fs);
                // Count is written first so load knows how many entries follow.
                bw.Write(entryIx.Count);

                foreach (KeyValuePair<int, logEntry> item in entryIx)
                {
                    item.Value.save(ref bw);
                }
                File.WriteAllBytes(fileName, fs.ToArray());
                
                bw.Close();
                fs.Close();
            }
            catch
            {
                return;
            }    
        }

        /// <summary>
        /// load file, save to Index
        /// </summary>
        private void load(string playerFilePrefix)
        {
            entryIx.Clear();

            string fileName = FileMgr.getFilename(FileMgr.FileType.CPFlightlog, playerFilePrefix);
            FileStream fs = null;
            try
            {
                fs = new FileStream(fileName, FileMode.Open);
                BinaryReader br = new BinaryReader(fs);

                // Leading Int32 is the entry count written by save; a negative count skips the
                // loop and yields an empty logbook.
                int size = br.ReadInt32();

                if (size == 0)          // empty logbook, so nothing to do
                {
                    br.Close();
                    fs.Close();
                    return;
                }

                for (int i = 0; i < size; i++)
                {
                    // Field order and types here must match logEntry.save exactly; entryDT,
                    // takeoffDT, flight time in milliseconds, departure, destination, aircraft,
                    // performance.
                    DateTime eDT = DateTime.FromBinary(br.ReadInt64());
                    DateTime toDT = DateTime.FromBinary(br.ReadInt64());
                    // Flight time is stored as a double of total milliseconds, so sub-millisecond
                    // precision can be lost on round trip.
                    TimeSpan fltT = TimeSpan.FromMilliseconds(br.ReadDouble());
                    string depID = br.ReadString();
                    string destID = br.ReadString();
                    string ac = br.ReadString();
                    double perf = br.ReadDouble();

                    logEntry newEntry = new logEntry(eDT, toDT, fltT, depID, destID, ac, perf);
                    // Keys run 1..Count in file order, so a saved and reloaded logbook keeps the
                    // same keys and order.
                    entryIx.Add(entryIx.Count+1, newEntry);        // use count+1 to align with all other planning index enumeration (e.g. training.totalIx)
                }

                br.Close();
                fs.Close();
            }
            catch
            {
                // Any read failure, such as a truncated file, a bad count or a bad string length,
                // discards partially loaded entries and overwrites the file with an empty logbook.
                if (fs != null)
                    fs.Close();
                entryIx.Clear();
                create(playerFilePrefix);
            }
        }




        /// <summary>
        /// inner class to store logbook entry details
        /// </summary>
        internal class logEntry
        {
            DateTime _entryDT;
            DateTime _takeoffDT;
            TimeSpan _flightTime;
            string _depICAO;
            string _destICAO;
            string _aircraft;
            double _performance;

            public logEntry(DateTime eDT, DateTime toDT, TimeSpan fltT, string depID, string destID, string ac, double perf)
            {
                _entryDT = eDT;
                _takeoffDT = toDT;
                _flightTime = fltT;
                _depICAO = depID;
                _destICAO = destID;
                _aircraft = ac;
                _performance = perf;
            }

            public DateTime entryDT { get { return _entryDT; } set { _entryDT = value; } }
            public DateTime takeoffDT { get { return _takeoffDT; } set { _takeoffDT = value; } }
            public TimeSpan flightTime { get { return _flightTime; } set { _flightTime = value; } }
            public string depICAO { get { return _depICAO; } set { _depICAO = value; } }
            public string destICAO { get { return _destICAO; } set { _destICAO = value; } }
            public string aircraft { get { return _aircraft; } set { _aircraft = value; } }
            public double performance { get { return _performance; } set { _performance = value; } }

            /// <summary>
            /// save log entry to binary writer
            /// </summary>
            public void save(ref BinaryWriter bw)
            {
                // ToBinary keeps the DateTimeKind, so FromBinary in load restores local or UTC
                // times as written.
                bw.Write(entryDT.ToBinary());
                bw.Write(takeoffDT.ToBinary());
                bw.Write(flightTime.TotalMilliseconds);
                bw.Write(depICAO);
                bw.Write(destICAO);
                bw.Write(aircraft);
                bw.Write(performance);
            }


            /// <summary>
            /// returns logbook entries as string class to be used in the user interface.
            /// </summary>
            public void show(ref List<string> OutList)
            {
                // Labels are padded to 15 characters so values line up; longer labels are not
                // truncated and push their value right.
                int pad = 15;
                OutList.Add(MsgFile.MsgMgr.getMsg("Log_Depature").PadRight(pad) + CPAirportList.fullAirportName(depICAO));
                OutList.Add(MsgFile.MsgMgr.getMsg("Log_Destination").PadRight(pad) + CPAirportList.fullAirportName(destICAO));
                OutList.Add(MsgFile.MsgMgr.getMsg("Log_Takeoff").PadRight(pad) + takeoffDT.ToString());
                OutList.Add(MsgFile.MsgMgr.getMsg("Log_FlightTime").PadRight(pad) + flightTime.ToString());
                OutList.Add(MsgFile.MsgMgr.getMsg("Log_Aircraft").PadRight(pad) + aircraft);
            }

        }
    }
}
