using System;
using System.Collections.Generic;
using System.IO;
using ZenlavoUtils;
using CPilot;

// Financial class
/* Synopsis:

This class maintains the financial balance for the user during the current session, whether we treat the balance
as a cumulated total over the entire career, or a cumulated total for the current session.
The class maintains a list of all parsed transactions since load/initialisation
and can display them as a list.
 */

namespace CargoPilot
{
    // largely rewritten 2012-10-23
    class CPFinancial
    {
        // balance when the career starts or user initialises the class
        private double _balanceStart;
        /// <summary>
        /// Plain wrapper. init() sets this value, and loadBalance() overwrites the backing field
        /// directly.
        /// </summary>
        public double balanceStart
        {
            set
            {
                _balanceStart = value;
            }

            get
            {
                return _balanceStart;
            }
        }

        // current balance (after all transactions so far)
        private double _balanceEnd;
        /// <summary>
        /// Holds whatever calcBalance() last produced. After loadBalance() it holds the stored
        /// value from the file, not a recalculated one.
        /// </summary>
        public double balanceEnd
        {
            set
            {
                _balanceEnd = value;
            }

            get
            {
                return _balanceEnd;
            }
        }

        // list of individual financial transactions (since currency started
        public SortedDictionary<int, _reportEntry> reportIx = new SortedDictionary<int, _reportEntry>();

        // set starting balance and calculate end balance as base for further additions/subtractions
        public void init(double bs)
        {
            // Clearing comes first, so calcBalance() below sums an empty list and the end balance
            // equals bs. For example, bs 1400000 gives balanceEnd 1400000.
            clear();
            balanceStart = bs;
            calcBalance();
        }

        public void clear()
        {
            reportIx.Clear();
            cashflow.cashflowIx.Clear();
            weeklyReport.ReportIx.Clear();
        }

        /// using newly established format
        // calculate balance by starting with bs as base and then adding up cash flows
        public double calcBalance(double bs)
        {
            double bal = bs;

            // add amounts for all transactions so far
            foreach (KeyValuePair<int, _reportEntry> entry in reportIx)
            {
                bal += entry.Value.getAmount();
            }

            // The end balance is always rebuilt from scratch rather than adjusted, so it cannot
            // drift from the list.
            _balanceEnd = bal;
            return bal;
        }

        // calculate balance using start balance as base; call teh other calcBalance
        public double calcBalance()
        {
            return calcBalance(_balanceStart);
        }

        // This way always uses the current time
        // add an expenditure to current cash flow and re-calculate end balance
        public void addExpenditure(int ac, double am, string rs)
        {
            DateTime dt = DateTime.Now; // System.DateTime
            addExpenditure(dt, ac, am, rs);
        }

        // This way you can specify a time manually
        // add an expenditure to current cash flow and re-calculate end balance
        public void addExpenditure(DateTime dt, int ac, double am, string rs)
        {
            // reverse sign first
            am *= -1;

            addEntry(dt, ac, am, rs);
        }

        // This way always uses the current time
        // add amount to current cash flow and re-calculate end balance
        public void addProceeds(int ac, double am, string rs)
        {
            DateTime dt = DateTime.Now; // System.DateTime

            addProceeds(dt, ac, am, rs);
        }

        // This way you can specify a time manually
        // add amount to current cash flow and re-calculate end balance
        public void addProceeds(DateTime dt, int ac, double am, string rs)
        {
            addEntry(dt, ac, am, rs);
        }

        // private: add entry to containing list and recalc cash flow
        private void addEntry(DateTime dt, int ac, double am, string rs)
        {
            _reportEntry rE = new _reportEntry(dt, ac, am, rs);
            // add to the list of all entries since career start
            reportIx.Add(reportIx.Count + 1, rE);

            // recalculate cumulated balance
            calcBalance();
        }

        // show entries in an output-list
        public void showEntries(ref List<string> OutList)
        {
            OutList.Clear();
            OutList.Add(MsgFile.MsgMgr.getMsg("Financial_StartingBalance",
                                              CPStrings.localCurrency(balanceStart)));
            foreach (KeyValuePair<int, _reportEntry> entry in reportIx)
            {
                OutList.Add("-------------------------------------------------------");
                entry.Value.show(ref OutList);
            }

            OutList.Add("-------------------------------------------------------");
            OutList.Add(MsgFile.MsgMgr.getMsg("Financial_EndBalance",
                                              CPStrings.localCurrency(balanceEnd)));
        }

        /// <summary>
        /// The cashflow file is reloaded before adding, so any unsaved in-memory cashflow entries
        /// are replaced by the file's contents.
        /// </summary>
        public void saveToCashflow(string playerFilePrefix, _cashflow.entry thisCashflowEntry)
        {
            cashflow.init();
            cashflow.load(playerFilePrefix);

            // add new entry to dictionary and save
            try
            {
                // Entries are keyed by timestamp. A second entry with the same timestamp throws
                // here, the empty catch swallows it, and that entry is silently dropped while the
                // file is still rewritten.
                cashflow.cashflowIx.Add(thisCashflowEntry.timeStamp, thisCashflowEntry);
            }
            catch
            {
            }
            cashflow.save(playerFilePrefix);
        }

        /// <summary>
        /// File layout: start balance (double), end balance (double), entry count (int32), then
        /// each entry as written by _reportEntry.save. loadBalance() must read the same fields in
        /// the same order.
        /// </summary>
        private void saveBalance(string playerFilePrefix)
        {
            try
            {
                string filename = FileMgr.getFilename(FileMgr.FileType.CPFinanceDat, playerFilePrefix);
                // A failure part-way leaves the file as it was, and the empty catch reports nothing.
                MemoryStream file = new MemoryStream();
                BinaryWriter btw = new BinaryWriter(file);

                // write starting and ending balance
                btw.Write(_balanceStart);
                btw.Write(_balanceEnd);

                // save number of report entries
                btw.Write(reportIx.Count);
                // save each report entry
                foreach (KeyValuePair<int, _reportEntry> entry in reportIx)
                {
                    entry.Value.save(ref btw);
                }

                File.WriteAllBytes(filename, file.ToArray());   // in one piece, so a failed save leaves the old file
                btw.Close();
                file.Close();
            }
            catch
            {
            }
        }

        /// <summary>
        /// The order matters: update() may post weekly proceeds and expenditures into reportIx.
        /// Loading the balance after it would wipe those postings.
        /// </summary>
        public void load(string playerFilePrefix)
        {
            loadBalance(playerFilePrefix);
            weeklyReport.load(playerFilePrefix);
            // update() ensures that weekly report is added at an appropriate time if flight time justifies it.
            weeklyReport.update();
        }

        public void save(string playerFilePrefix)
        {
            saveBalance(playerFilePrefix);
            weeklyReport.save(playerFilePrefix);
        }

        /// <summary>
        /// The end balance is taken from the file as stored, not recalculated from the entries
        /// read.
        /// </summary>
        private void loadBalance(string playerFilePrefix)
        {
            reportIx.Clear();
            string filename = FileMgr.getFilename(FileMgr.FileType.CPFinanceDat, playerFilePrefix);
            try
            {
                MemoryStream file = new MemoryStream(File.ReadAllBytes(filename));
                BinaryReader btr = new BinaryReader(file);

                // read starting and ending balance
                _balanceStart = btr.ReadDouble();
                _balanceEnd = btr.ReadDouble();

                // read number of report entries
                int repCount = btr.ReadInt32();

                // each report entry, add to report sorted list
                DateTime dt;
                int ac;
                double am;
                string rs;

                for (int i = 0; i < repCount; i++)
                {
                    dt = DateTime.FromBinary(btr.ReadInt64());
                    ac = btr.ReadInt32();
                    am = btr.ReadDouble();
                    rs = btr.ReadString();
                    _reportEntry rE = new _reportEntry(dt, ac, am, rs);
                    // Uses the same Count + 1 keying as addEntry, so keys stay 1..n after a load.
                    reportIx.Add(reportIx.Count + 1, rE);
                }

                btr.Close();
                file.Close();
            }
            catch
            {
                // Any read error (missing file, truncated data) resets to an empty career with
                // zero balances. Entries read before the error are discarded as well.
                _balanceStart = 0;
                _balanceEnd = 0;
                reportIx.Clear();
            }
        }

        /// <summary>
        /// Per-flight cash flows collected between weekly reports, stored in their own file and
        /// keyed by timestamp.
        /// </summary>
        internal class _cashflow
        {
            // individual financial transactions (since cashflow started)
            public SortedDictionary<DateTime, entry> cashflowIx = new SortedDictionary<DateTime, entry>();

            public void init()
            {
                cashflowIx.Clear();
            }

            /// <summary>
            /// A missing file leaves an empty list. A corrupt file also ends empty because of the
            /// init() in the catch.
            /// </summary>
            internal void load(string playerFilePrefix)
            {
                init();
                string filename = FileMgr.getFilename(FileMgr.FileType.CPFinanceCashflow, playerFilePrefix);
                if (System.IO.File.Exists(filename))
                {
                    try
                    {
                        MemoryStream file = new MemoryStream(File.ReadAllBytes(filename));
                        BinaryReader btr = new BinaryReader(file);

                        // read number of report entries
                        int totalEntries = btr.ReadInt32();

                        // each flight report entry, add to report sorted list
                        DateTime _o_timeStamp;
                        double _o_income_Cargo;
                        double _o_expensesFuel;
                        double _o_expensesLandingFees;
                        double _o_expensesSimPenalties;
                        double _o_expensesCargoPenalties;

                        for (int i = 0; i < totalEntries; i++)
                        {
                            _o_timeStamp = DateTime.FromBinary(btr.ReadInt64());
                            _o_income_Cargo = btr.ReadDouble();
                            _o_expensesFuel = btr.ReadDouble();
                            _o_expensesLandingFees = btr.ReadDouble();
                            _o_expensesSimPenalties = btr.ReadDouble();
                            _o_expensesCargoPenalties = btr.ReadDouble();
                            entry G = new entry(_o_timeStamp,
                                                _o_income_Cargo,
                                                _o_expensesFuel,
                                                _o_expensesLandingFees,
                                                _o_expensesSimPenalties,
                                                _o_expensesCargoPenalties);

                            cashflowIx.Add(_o_timeStamp, G);
                        } // for (int i = 0; i < totalEntries; i++)

                        btr.Close();
                        file.Close();
                    }
                    catch
                    {
                        init();
                    }
                }
            }

            /// <summary>
            /// Unlike the other save methods, this one has no try/catch, so I/O errors reach the
            /// caller.
            /// </summary>
            internal void save(string playerFilePrefix)
            {
                string filename = FileMgr.getFilename(FileMgr.FileType.CPFinanceCashflow, playerFilePrefix);
                MemoryStream file = new MemoryStream();
                BinaryWriter btw = new BinaryWriter(file);

                // save number of cashflow entries
                btw.Write(cashflowIx.Count);
                // save each cashflow
                foreach (KeyValuePair<DateTime, entry> entry in cashflowIx)
                {
                    // save cash flow entry
                    entry.Value.save(ref btw);
                }

                File.WriteAllBytes(filename, file.ToArray());   // in one piece, so a failed save leaves the old file
                btw.Close();
                file.Close();
            }

            /// <summary>
            /// Replaces the caller's list contents; the header line comes first.
            /// </summary>
            public void show(ref List<string> OutList)
            {
                OutList.Clear();
                OutList.Add(MsgFile.MsgMgr.getMsg("Financial_cashflow_Report"));
                foreach (KeyValuePair<DateTime, entry> cashflowEntry in cashflowIx)
                {
                    OutList.Add("-------------------------------------------------------");
                    cashflowEntry.Value.show(ref OutList);
                }

                OutList.Add("-------------------------------------------------------");
            }

            // added 2012-10-22
            // encapsulated cashflow entry
            // inner class. the simplest version of this is a Java-style struct, but I have slowly come around to using Properties
            // consequently, the inner class is full of properties
            // Although encapsulation and abstraction is lost (ouch), this allows simple access to these public attributes
            // using direct references to these. In practice, this is no different than if the attributes were stand-alone

            internal class entry
            {
                // time stamp/index value, date-and-time of subsequent transaction
                // this way, the cashflow information will always have to include a date and time
                private DateTime _timeStamp;
                public DateTime timeStamp
                {
                    get { return _timeStamp; }
                    set { _timeStamp = value; }
                }

                // income from cargo sales
                private double _income_Cargo;
                public double income_Cargo
                {
                    get { return _income_Cargo; }
                    set { _income_Cargo = value; }
                }

                // expenses from using aircraft
                private double _expensesFuel;
                public double expensesFuel
                {
                    get { return _expensesFuel; }
                    set { _expensesFuel = value; }
                }

                // expenses from landing at different airports
                private double _expensesLandingFees;
                public double expensesLandingFees
                {
                    get { return _expensesLandingFees; }
                    set { _expensesLandingFees = value; }
                }

                // penalties for flying not following the simulated schedule
                private double _expensesSimPenalties;
                public double expensesSimPenalties
                {
                    get { return _expensesSimPenalties; }
                    set { _expensesSimPenalties = value; }
                }

                // penalties for not delivering cargo on time
                private double _expensesCargoPenalties;
                public double expensesCargoPenalties
                {
                    get { return _expensesCargoPenalties; }
                    set { _expensesCargoPenalties = value; }
                }

                // constructor
                public entry(DateTime dt, double iC, double eF, double eLF, double eSP, double eCP)
                {
                    _timeStamp = dt;
                    _income_Cargo = iC;
                    _expensesFuel = eF;
                    _expensesLandingFees = eLF;
                    _expensesSimPenalties = eSP;
                    _expensesCargoPenalties = eCP;
                }

                // save into binary file as one cashflow entry; called from within cashflow.save()
                internal void save(ref BinaryWriter bw)
                {
                    bw.Write(this.timeStamp.ToBinary());
                    bw.Write((Double)this.income_Cargo);
                    bw.Write((Double)this.expensesFuel);
                    bw.Write((Double)this.expensesLandingFees);
                    bw.Write((Double)this.expensesSimPenalties);
                    bw.Write((Double)this.expensesCargoPenalties);
                }

                // output as string
                internal void show(ref List<string> OutList)
                {
                    // 25-character label and value columns give 50-character lines.
                    int pW = 25;
                    OutList.Add(_timeStamp.ToString("d"));
                    OutList.Add(MsgFile.MsgMgr.getMsg("Financial_weekly_Income").PadRight(pW) +
                                CPStrings.localCurrency(_income_Cargo).PadLeft(pW));
                    OutList.Add(MsgFile.MsgMgr.getMsg("Financial_weekly_FuelCost").PadRight(pW) +
                                CPStrings.localCurrency(_expensesFuel).PadLeft(pW));
                    OutList.Add(MsgFile.MsgMgr.getMsg("Financial_weekly_LandingFees").PadRight(pW) +
                                CPStrings.localCurrency(_expensesLandingFees).PadLeft(pW));
                    OutList.Add(MsgFile.MsgMgr.getMsg("Financial_weekly_SimPenalties").PadRight(pW) +
                                CPStrings.localCurrency(_expensesSimPenalties).PadLeft(pW));
                    OutList.Add(MsgFile.MsgMgr.getMsg("Financial_weekly_CargoPenalties").PadRight(pW) +
                                CPStrings.localCurrency(_expensesCargoPenalties).PadLeft(pW));
                }
            }
        }

        public CPFinancial._cashflow cashflow = new _cashflow();

        // list of report entries since last report
        internal class _weeklyReport
        {
            // time stamp/index value, date-and-time of subsequent calculation/update
            private DateTime nextReport;

            // show in an output-list
            public void show(ref List<string> OutList)
            {
                OutList.Clear();
                OutList.Add(MsgFile.MsgMgr.getMsg("Financial_weekly_Report"));
                foreach (KeyValuePair<DateTime, entry> weeklyEntry in ReportIx)
                {
                    OutList.Add("-------------------------------------------------------");
                    weeklyEntry.Value.show(ref OutList);
                }

                OutList.Add("-------------------------------------------------------");
            }

            // individual financial transactions (since weekly report started
            public SortedDictionary<DateTime, entry> ReportIx = new SortedDictionary<DateTime, entry>();

            /// <summary>
            /// File layout: count (int32), nextReport (int64 ToBinary), then 48-byte entries. The
            /// count is written before nextReport, so it is read in that order too.
            /// </summary>
            internal void load(string playerFilePrefix)
            {
                ReportIx.Clear();
                string filename = FileMgr.getFilename(FileMgr.FileType.CPFinanceWeeklyReport, playerFilePrefix);
                if (System.IO.File.Exists(filename))
                {
                    try
                    {
                        MemoryStream file = new MemoryStream(File.ReadAllBytes(filename));
                        BinaryReader btr = new BinaryReader(file);
                        // read number of report entries
                        int totalEntries = btr.ReadInt32();
                        // When the file is missing, nextReport is not set here and keeps its
                        // previous value, which is DateTime.MinValue on a fresh instance. That
                        // makes isDue() true.
                        nextReport = DateTime.FromBinary(btr.ReadInt64());

                        // each flight report entry, add to report sorted list
                        DateTime _o_timeStamp;
                        double _o_income_Cargo;
                        double _o_expensesFuel;
                        double _o_expensesLandingFees;
                        double _o_expensesSimPenalties;
                        double _o_expensesCargoPenalties;

                        for (int i = 0; i < totalEntries; i++)
                        {
                            _o_timeStamp = DateTime.FromBinary(btr.ReadInt64());
                            _o_income_Cargo = btr.ReadDouble();
                            _o_expensesFuel = btr.ReadDouble();
                            _o_expensesLandingFees = btr.ReadDouble();
                            _o_expensesSimPenalties = btr.ReadDouble();
                            _o_expensesCargoPenalties = btr.ReadDouble();
                            entry G = new entry(_o_timeStamp,
                                                _o_income_Cargo,
                                                _o_expensesFuel,
                                                _o_expensesLandingFees,
                                                _o_expensesSimPenalties,
                                                _o_expensesCargoPenalties);

                            ReportIx.Add(_o_timeStamp, G);
                        } // for (int i = 0; i < totalEntries; i++)

                        btr.Close();
                        file.Close();
                    }
                    catch
                    {
                        // On a corrupt file, init() empties the list and schedules the next report
                        // for the coming Friday.
                        init();
                    }
                }
            }

            internal void save(string playerFilePrefix)
            {
                // With no reports yet, the due date is re-anchored to the next Friday on each
                // save, so the first week starts from the current date.
                if (ReportIx.Count == 0)
                {
                    // let the first week always start next friday from game start;
                    nextReport = nextFriday();
                }

                try
                {
                    string filename = FileMgr.getFilename(FileMgr.FileType.CPFinanceWeeklyReport, playerFilePrefix);
                    MemoryStream file = new MemoryStream();
                    BinaryWriter btw = new BinaryWriter(file);

                    // save number of report entries
                    btw.Write(ReportIx.Count);

                    // save next report date
                    btw.Write(nextReport.ToBinary());

                    // save each flight log
                    foreach (KeyValuePair<DateTime, entry> entry in ReportIx)
                    {
                        // save report entry
                        entry.Value.save(ref btw);
                    }

                    File.WriteAllBytes(filename, file.ToArray());   // in one piece, so a failed save leaves the old file
                    btw.Close();
                    file.Close();
                }
                catch
                {
                }
            }

            /// <summary>
            /// Always returns a date 1 to 7 days after today, never today. A Friday yields the
            /// following Friday, and a Thursday yields tomorrow. The result is at midnight.
            /// </summary>
            public DateTime nextFriday()
            {
                DateTime Today = DateTime.Today;

                switch (Today.DayOfWeek)
                {
                    case DayOfWeek.Friday: Today = Today.AddDays(7); break;
                    case DayOfWeek.Monday: Today = Today.AddDays(4); break;
                    case DayOfWeek.Saturday: Today = Today.AddDays(6); break;
                    case DayOfWeek.Sunday: Today = Today.AddDays(5); break;
                    case DayOfWeek.Thursday: Today = Today.AddDays(1); break;
                    case DayOfWeek.Tuesday: Today = Today.AddDays(3); break;
                    case DayOfWeek.Wednesday: Today = Today.AddDays(2); break;
                }
                // Today is already midnight, so this only rebuilds the same date with a zero time
                // part.
                return new DateTime(Today.Year, Today.Month, Today.Day);
            }

            // Add an entry to finance system when weekly report expires (happens once a week if flight time due)
            public void update()
            {
                // The flag is cleared first, so it reads false both when no report is due and
                // after one is produced.
                CPPlayer.weeklyReportAvailable = false;
                if (!isDue())
                {
                    return;
                }

                string filename = FileMgr.getFilename(FileMgr.FileType.CPFinanceCashflow, CPPlayer.filePrefix);

                CPPlayer.PlayerFinances.cashflow.load(CPPlayer.filePrefix);
                // With no flights in the period, a zero report is still recorded so the weekly
                // sequence has no hole. No money is posted.
                if (CPPlayer.PlayerFinances.cashflow.cashflowIx.Count == 0)
                {
                    // For the first week there will be no cashflow entries. In this case, use this workaround:
                    entry thisWeeklyEntry = new entry(DateTime.Now, 0, 0, 0, 0, 0);
                    ReportIx.Add(DateTime.Now, thisWeeklyEntry);
                    if (System.IO.File.Exists(filename))
                    {
                        System.IO.File.Delete(filename);
                    }
                }
                else
                {
                    // Add all cashflow entries.
                    double inc_Cargo = 0;
                    double exp_Fuel = 0;
                    double exp_LandingFees = 0;
                    double exp_SimPenalties = 0;
                    double exp_CargoPenalties = 0;
                    // Starting at Now means that any cashflow key earlier than now becomes the
                    // start of the period used for flight time and performance.
                    DateTime firstEntry = DateTime.Now;

                    foreach (KeyValuePair<DateTime, CPFinancial._cashflow.entry> entry in
                             CPPlayer.PlayerFinances.cashflow.cashflowIx)
                    {
                        if (entry.Key < firstEntry)
                        {
                            firstEntry = entry.Key;
                        }

                        inc_Cargo += entry.Value.income_Cargo;
                        exp_Fuel += entry.Value.expensesFuel;
                        exp_LandingFees += entry.Value.expensesLandingFees;
                        exp_SimPenalties += entry.Value.expensesSimPenalties;
                        exp_CargoPenalties += entry.Value.expensesCargoPenalties;
                    }
                    {
                        // Now create a weekly report!
                        // for PlayerFlightlog.performancTotal() see comment there; for income see variables etc. in incomeForHours()

                        double income_total;
                        double perfTotalInPeriod = CPPlayer.PlayerFlightlog.performanceTotal(firstEntry, DateTime.Now);
                        double playerIncomeForHours = incomeForHours(CPPlayer.PlayerFlightlog.flightTime(firstEntry, DateTime.Now),
                                                                     CPPlayer.PlayerFlightlog.flightTime());
                        // The income comes from flight hours and performance in the period, not
                        // from the summed income_Cargo, which is not used in the report.
                        double currentPlayerIncomeInPeriod = playerIncomeForHours * perfTotalInPeriod;

                        // convert fees into $
                        exp_LandingFees *= 20;

                        // assert that 20% of flight revenue should go to fuel expenses: Choose the greater of fuel costs and this amount ---- added 2012-10-22
                        exp_Fuel = Math.Max(currentPlayerIncomeInPeriod * 0.2, exp_Fuel);

                        {
                            double totalExpenses = exp_LandingFees
                                                   + exp_Fuel + exp_SimPenalties + exp_CargoPenalties;

                            // Income is grossed up by the expenses, so after they are deducted
                            // below, the net change equals the period income. For example, income
                            // 1000 with fuel 200, landing 100 and penalties 50 gives a total of
                            // 1350 and a net of +1000.
                            income_total = currentPlayerIncomeInPeriod + totalExpenses;

                            // write the weekly report, clear the list of cashflow entries and let the core
                            // of system know that we are done with this!
                            entry thisWeeklyEntry = new entry(DateTime.Now,
                                                              income_total,
                                                              exp_Fuel,
                                                              exp_LandingFees,
                                                              exp_SimPenalties,
                                                              exp_CargoPenalties);
                            ReportIx.Add(DateTime.Now, thisWeeklyEntry);
                            // Only the file is deleted here; cashflowIx in memory still holds the
                            // entries until the next load().
                            if (System.IO.File.Exists(filename))
                            {
                                System.IO.File.Delete(filename);
                            }

                            // update balance
                            CPPlayer.PlayerFinances.addProceeds((int)CPFinancial.Account.Flt_income,
                                                                income_total,
                                                                MsgFile.MsgMgr.getMsg("Financial_FlightRevenue"));
                            CPPlayer.PlayerFinances.addExpenditure((int)CPFinancial.Account.Flt_expenses,
                                                                   exp_Fuel + exp_LandingFees,
                                                                   MsgFile.MsgMgr.getMsg("Financial_FlightExpenses"));
                            CPPlayer.PlayerFinances.addExpenditure((int)CPFinancial.Account.Flt_penalties,
                                                                   exp_SimPenalties + exp_CargoPenalties,
                                                                   MsgFile.MsgMgr.getMsg("Financial_FlightPenalties"));

                            // a report was made: the start tells of it
                            CPPlayer.weeklyReportAvailable = true;
                        }
                    }
                }
                // Only reached when a report was due. The next due date is counted from today, not
                // from the old due date, so missed weeks produce a single report.
                nextReport = nextFriday();
            }
            // check if weekly report is due
            public bool isDue()
            {
                // A strict comparison, so a due date of exactly Now is not yet due.
                if (DateTime.Now > nextReport)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }

            // this one has been moved here so it is close to the other balancing factors
            private double incomeForHours(TimeSpan flightTimeInterval, TimeSpan flightTimeTotal)
            {
                // balancing factors:

                // Income factor for each level (for timeInLevel in hours)
                double incomeFactor;

                // number of hours in each level
                double level_1;
                double level_2;
                double level_3;

                switch (CPPlayer.playerCareerMode)
                {
                    // Any unknown career mode is treated as regular.
                    default:
                    case CPPlayer.careerMode.regular:
                        incomeFactor = 1.0;
                        level_1 = 100;
                        level_2 = 10;
                        level_3 = 60;
                        break;

                    case CPPlayer.careerMode.quick:
                        incomeFactor = 0.5;
                        level_1 = 50;
                        level_2 = 5;
                        level_3 = 30;
                        break;

                    case CPPlayer.careerMode.extended:
                        incomeFactor = 2.0;
                        level_1 = 200;
                        level_2 = 20;
                        level_3 = 120;
                        break;
                }


                // following is $ per level-1 hour.
                double basicWageUnit = CPConstants.incomeTarget / level_1;

                // Rounds total hours up to the next step. In regular mode, 25 h gives floor(2.5) =
                // 2, then 3 * 10 = 30. Exactly 30 h gives 40, and 0 h gives 10.
                double level = Math.Floor(flightTimeTotal.TotalHours / level_2);
                level = (level + 1) * level_2;
                // Capped at level_1, so in regular mode the level never exceeds 100.
                level = Math.Min(level_1, level);

                double divisor;
                // Below level_3 the divisor shrinks as level grows. Regular mode at level 30 gives
                // 110 - 30 = 80; quick mode at level 20 gives 110 - 40 = 70.
                if (level < level_3)
                {
                    divisor = 110 - level / incomeFactor;
                }

                else
                {
                    // From level_3 upward the divisor is fixed at 50. Regular mode at the cap
                    // gives 3050000 * 100 / 50 = 6100000 per hour.
                    divisor = 50;
                }

                // money correction factor
                double correction = basicWageUnit * level / divisor;

                return flightTimeInterval.TotalHours * correction;
            }

            /// <summary>
            /// Empties the reports and restarts the schedule at the next Friday.
            /// </summary>
            public void init()
            {
                ReportIx.Clear();
                nextReport = nextFriday();
            }

            // entry of the weekly financial statement
            internal class entry
            {
                // date-and-time of the report
                private DateTime _timeStamp;

                // income from cargo sales
                private double _income_Cargo;

                // expenses from using aircraft
                private double _expensesFuel;

                // expenses from landing at different airports
                private double _expensesLandingFees;

                // penalties for flying not following the simulated schedule
                private double _expensesSimPenalties;

                // penalties for not delivering cargo on time
                private double _expensesCargoPenalties;

                // constructor
                public entry(DateTime dt, double iC, double eF, double eLF, double eSP, double eCP)
                {
                    _timeStamp = dt;
                    _income_Cargo = iC;
                    _expensesFuel = eF;
                    _expensesLandingFees = eLF;
                    _expensesSimPenalties = eSP;
                    _expensesCargoPenalties = eCP;
                }

                // save into binary file as one report entry; called from within weeklyReport.save()
                internal void save(ref BinaryWriter bw)
                {
                    bw.Write(_timeStamp.ToBinary());
                    bw.Write((Double)_income_Cargo);
                    bw.Write((Double)_expensesFuel);
                    bw.Write((Double)_expensesLandingFees);
                    bw.Write((Double)_expensesSimPenalties);
                    bw.Write((Double)_expensesCargoPenalties);
                }

                // output as string
                internal void show(ref List<string> OutList)
                {
                    int pW = 25;
                    OutList.Add(_timeStamp.ToString("d"));
                    OutList.Add(MsgFile.MsgMgr.getMsg("Financial_weekly_Income").PadRight(pW) +
                                CPStrings.localCurrency(_income_Cargo).PadLeft(pW));
                    OutList.Add(MsgFile.MsgMgr.getMsg("Financial_weekly_FuelCost").PadRight(pW) +
                                CPStrings.localCurrency(_expensesFuel).PadLeft(pW));
                    OutList.Add(MsgFile.MsgMgr.getMsg("Financial_weekly_LandingFees").PadRight(pW) +
                                CPStrings.localCurrency(_expensesLandingFees).PadLeft(pW));
                    OutList.Add(MsgFile.MsgMgr.getMsg("Financial_weekly_SimPenalties").PadRight(pW) +
                                CPStrings.localCurrency(_expensesSimPenalties).PadLeft(pW));
                    OutList.Add(MsgFile.MsgMgr.getMsg("Financial_weekly_CargoPenalties").PadRight(pW) +
                                CPStrings.localCurrency(_expensesCargoPenalties).PadLeft(pW));
                }
            }
        }


        public CPFinancial._weeklyReport weeklyReport = new _weeklyReport();

        // entry for each transaction; only used internally from CPFinancial: therefore "internal"
        internal class _reportEntry
        {
            // transaction details
            private DateTime timeStamp;
            private int account;
            private double amount;
            private string reasonForTransfer;

            // constructor
            public _reportEntry(DateTime dt, int ac, double am, string rs)
            {
                timeStamp = dt;
                account = ac;
                amount = am;
                reasonForTransfer = rs;
            }

            // these is used to calculate balance
            public double getAmount()
            {
                return amount;
            }

            // show transaction details in an output list list
            public void show(ref List<string> OutList)
            {
                // 10-character label column, with the value appended unpadded.
                int pW = 10;
                OutList.Add(timeStamp.ToString("d"));
                OutList.Add(MsgFile.MsgMgr.getMsg("Financial_Account").PadRight(pW) + account.ToString());
                OutList.Add(MsgFile.MsgMgr.getMsg("Financial_Amount").PadRight(pW) + CPStrings.localCurrency(amount));
                OutList.Add(MsgFile.MsgMgr.getMsg("Financial_Reason").PadRight(pW) + reasonForTransfer);
            }

            /// <summary>
            /// Layout: int64 time, int32 account, double amount, length-prefixed string.
            /// loadBalance() reads this order.
            /// </summary>
            internal void save(ref BinaryWriter bw)
            {
                bw.Write(timeStamp.ToBinary());
                bw.Write(account);
                bw.Write((Double)amount);
                // BinaryWriter.Write(string) throws on null, so the reason must not be null or the
                // whole save is lost in the caller's catch.
                bw.Write(reasonForTransfer);
            }
        }
        /// <summary>
        /// Values are saved as raw ints in the finance file, so renumbering changes the meaning of
        /// stored entries. The unassigned members follow their predecessor: AC_purchaseStartup is
        /// 1002, AC_writeoff 1052, Apt_purchaseStartup 2002 and Flt_penalties 3002.
        /// </summary>
        internal enum Account
        {
            AC_purchase = 1001,
            AC_purchaseStartup,
            AC_sale = 1051,
            AC_writeoff,
            AC_repair = 1101,
            Apt_purchase = 2001,
            Apt_purchaseStartup,
            Apt_sale = 2051,
            Flt_expenses = 3001,
            Flt_penalties,
            Flt_income = 3051
        }
    }
}
