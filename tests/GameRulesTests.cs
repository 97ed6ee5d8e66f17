/*
 * Drives the company rules of the game through the static CPPlayer state: founding a company,
 * saving and reloading it, buying, repairing and selling aircraft, opening and closing bases,
 * generating cargo, posting the weekly report and debriefing a tracker log. Every test begins with
 * Game.NewCompany, so the Cessna at KAWO is the starting fleet and base. The constructor restarts
 * the game first, and xUnit builds a new class instance for each test, so each test sees a freshly
 * started game. The return codes of CPPlayer are pinned here: 0 for success and a negative value
 * for each refusal.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CPilot;
using ZenlavoUtils;
using Xunit;

namespace CargoPilot.Tests
{
    public class GameRulesTests
    {
        public GameRulesTests()
        {
            Game.Start();
        }

        [Fact]
        public void NewCompanyIsSavedAndLoadedWithItsAircraftBaseAndBalance()
        {
            Game.NewCompany("Cessna", "KAWO");
            CPAircraft caravan = Game.Aircraft("Cessna");
            // The opening balance is the seed capital less the first aircraft's buy price and the
            // home base's opening price; the same figure must survive the save and load below.
            double balance = CPConstants.seedCapital - caravan.priceBuy - CPAirportList.AptIx["KAWO"].priceOpen();
            Assert.Equal(balance, CPPlayer.PlayerFinances.balanceEnd, 2);
            // A condition other than the default on system 3 gives the reload something to prove
            // it was written and read back.
            CPPlayer.PlayerAcftIx[0].acSystemCondition[3].condition = 0.5;
            CPPlayer.save(CPPlayer.filePrefix);

            // Reloading reads the files just saved under filePrefix for this player and company,
            // so the asserts below check what was stored.
            CPPlayer.load(Game.Player, Game.Company);

            Assert.Equal("Cessna Grand Caravan Cargo", CPPlayer.PlayerAcftIx.Single().qualifName());
            Assert.Equal(0.5, CPPlayer.PlayerAcftIx[0].acSystemCondition[3].condition);
            Assert.Equal(new[] { "KAWO" }, CPPlayer.PlayerAptIx.Keys.ToArray());
            Assert.Equal("CPX", CPPlayer.callsign);
            Assert.Equal(balance, CPPlayer.PlayerFinances.balanceEnd, 2);
            // the fleet holds a copy: the market's aircraft stays new and can be bought again
            Assert.Equal(1, caravan.acSystemCondition[3].condition);
            // Buying the unchanged market aircraft again succeeds with 0 and adds a second fleet
            // entry.
            Assert.Equal(0, CPPlayer.buyAircraft(caravan));
            Assert.Equal(2, CPPlayer.PlayerAcftIx.Count);
        }

        [Fact]
        public void AircraftAreBoughtSoldAndRepairedWithTheirRefusals()
        {
            Game.NewCompany("Cessna", "KAWO");
            CPAircraft kingAir = Game.Aircraft("Beechcraft"), boeing = Game.Aircraft("Boeing");
            double balance = CPPlayer.PlayerFinances.balanceEnd;

            // Each refusal case has its own code: -3 for the Boeing, -1 for an aircraft already in
            // the fleet, -2 for a clone of the King Air. The market King Air itself is bought with
            // 0.
            Assert.Equal(-3, CPPlayer.buyAircraft(boeing));
            Assert.Equal(-1, CPPlayer.buyAircraft(CPPlayer.PlayerAcftIx[0]));
            Assert.Equal(-2, CPPlayer.buyAircraft((CPAircraft)kingAir.Clone()));
            Assert.Equal(0, CPPlayer.buyAircraft(kingAir));
            // A purchase lowers the balance by exactly priceBuy, and the owned entry is a distinct
            // object from the market one.
            Assert.Equal(balance - kingAir.priceBuy, CPPlayer.PlayerFinances.balanceEnd, 2);
            CPAircraft owned = CPPlayer.PlayerAcftIx.Single(a => a.qualifName() == kingAir.qualifName());
            Assert.NotSame(kingAir, owned);

            // With every system still new, a full repair is refused with -2.
            Assert.Equal(-2, CPPlayer.repairAircraftAllSystems(owned));
            // System 5 at zero grounds the aircraft; system 0 at 0.8 is left for the full repair.
            owned.acSystemCondition[0].condition = 0.8;
            owned.acSystemCondition[5].condition = 0;
            Assert.True(owned.grounded);
            balance = CPPlayer.PlayerFinances.balanceEnd;
            Assert.Equal(0, CPPlayer.repairAircraftSystems(owned, new List<int> { 5 }));
            // The cost per system follows from the asserts as missing condition × repairCostFactor
            // × priceBuy: system 5 goes from 0 to 1, costing 1.0 × factor × priceBuy.
            Assert.Equal(balance - CPConstants.repairCostFactor * owned.priceBuy, CPPlayer.PlayerFinances.balanceEnd, 2);
            Assert.False(owned.grounded);
            Assert.Equal(0, CPPlayer.repairAircraftAllSystems(owned));
            // Measured from the same starting balance, the full repair adds 0.2 for system 0, so
            // the total is 1.0 + 0.2 = 1.2 × factor × priceBuy. After that, generalRepairPrice is
            // 0.
            Assert.Equal(balance - 1.2 * CPConstants.repairCostFactor * owned.priceBuy, CPPlayer.PlayerFinances.balanceEnd, 2);
            Assert.Equal(0, owned.generalRepairPrice());

            balance = CPPlayer.PlayerFinances.balanceEnd;
            // Selling credits the market model's priceSell. A second sale of the same aircraft is
            // refused with -1, since it is no longer in the fleet.
            Assert.Equal(0, CPPlayer.sellAircraft(owned));
            Assert.Equal(-1, CPPlayer.sellAircraft(owned));
            Assert.Equal(balance + kingAir.priceSell, CPPlayer.PlayerFinances.balanceEnd, 2);
        }

        [Fact]
        public void BasesOpenInPurchaseRangeAndTheLastOneStays()
        {
            Game.NewCompany("Cessna", "KAWO");
            CPAirport bremerton = CPAirportList.AptIx["KPWT"], arlington = CPAirportList.AptIx["KAWO"];
            // From KAWO, Bremerton is within purchase range and San Francisco is not.
            Assert.Contains(bremerton, CPPlayer.PlayerAptInPurchaseRangeList);
            Assert.DoesNotContain(CPAirportList.AptIx["KSFO"], CPPlayer.PlayerAptInPurchaseRangeList);
            double balance = CPPlayer.PlayerFinances.balanceEnd;

            Assert.Equal(0, CPPlayer.openAirport(bremerton));
            // Opening a base twice gives -1 and charges the opening price only once.
            Assert.Equal(-1, CPPlayer.openAirport(bremerton));
            Assert.Equal(balance - bremerton.priceOpen(), CPPlayer.PlayerFinances.balanceEnd, 2);
            Assert.Equal(new[] { "KAWO", "KPWT" }, CPPlayer.PlayerAptList.Select(a => a.ICAO).ToArray());

            Assert.Equal(0, CPPlayer.closeAirport(bremerton));
            Assert.Equal(-1, CPPlayer.closeAirport(bremerton));
            // Closing refunds priceClose, so the net change over open and close is priceClose
            // minus priceOpen.
            Assert.Equal(balance - bremerton.priceOpen() + bremerton.priceClose(), CPPlayer.PlayerFinances.balanceEnd, 2);
            int result = 0;
            // Closing the only base shows exactly one dialog, counted by Game.Dismissing. It
            // returns -2 and the base is kept.
            Assert.Equal(1, Game.Dismissing(() => result = CPPlayer.closeAirport(arlington)));
            Assert.Equal(-2, result);
            Assert.Equal(new[] { "KAWO" }, CPPlayer.PlayerAptList.Select(a => a.ICAO).ToArray());
        }

        [Fact]
        public void CargoIsGeneratedOnlyOnLegsBetweenHalfAndMoreThanTheRange()
        {
            Game.NewCompany("Cessna", "KAWO");
            CPAircraft caravan = CPPlayer.PlayerAcftIx[0];

            // Packages are generated around the fleet's single aircraft and its single base.
            CPPlayer.generateCargoPackages();

            Assert.NotEmpty(CPPlayer.PlayerCargoPackagesList);
            foreach (CPCargoPackage pck in CPPlayer.PlayerCargoPackagesList)
            {
                // Every leg must lie between 0.5 and 1.2 times the Caravan's range by great-circle
                // distance and must start or end at KAWO, the only base.
                Assert.InRange(CPAirportList.GCDistance(pck.depApt, pck.destApt), 0.5 * caravan.range, 1.2 * caravan.range);
                Assert.True(pck.depApt.ICAO == "KAWO" || pck.destApt.ICAO == "KAWO");
                Assert.True(pck.price > 0);
            }
            Assert.Contains(CPPlayer.PlayerCargoPackagesList, p => p.destApt.ICAO == "KSAC" || p.destApt.ICAO == "KMRY");
        }

        [Fact]
        public void WeeklyReportDueWithFlightsPostsIncomeAndExpensesAndRaisesTheNotice()
        {
            Game.NewCompany("Cessna", "KAWO");
            DateTime flown = DateTime.Now.AddHours(-2);
            // One flight logged two hours ago gives the report period some activity.
            CPPlayer.PlayerFlightlog.addEntry(new GalbeZa.FlightSim.CPFlightlog.logEntry(flown, flown, TimeSpan.FromHours(2), "KAWO", "KSFO", "Cessna Grand Caravan Cargo", 0.9));
            CPPlayer.save(CPPlayer.filePrefix);
            // A cashflow entry dated at that flight is saved for the report to post.
            CPPlayer.PlayerFinances.saveToCashflow(CPPlayer.filePrefix, new CargoPilot.CPFinancial._cashflow.entry(flown, 5000, 300, 20, 0, 100));
            // the report was due yesterday
            using (BinaryWriter w = new BinaryWriter(File.Create(FileMgr.getFilename(FileMgr.FileType.CPFinanceWeeklyReport, CPPlayer.filePrefix))))
            {
                // The weekly-report file is an Int32 followed by the due time as a
                // DateTime.ToBinary value.
                w.Write(0);
                w.Write(DateTime.Now.AddDays(-1).ToBinary());
            }
            double balance = CPPlayer.PlayerFinances.balanceEnd;

            // Loading finds the report due and builds it from the logged flight and the pending
            // cashflow.
            CPPlayer.load(Game.Player, Game.Company);

            Assert.True(CPPlayer.weeklyReportAvailable);
            Assert.Single(CPPlayer.PlayerFinances.weeklyReport.ReportIx);
            Assert.Equal(3, CPPlayer.PlayerFinances.reportIx.Count - 2);
            // Posting raises the balance, and afterwards the pending cashflow file no longer
            // exists.
            Assert.True(CPPlayer.PlayerFinances.balanceEnd > balance);
            Assert.False(File.Exists(FileMgr.getFilename(FileMgr.FileType.CPFinanceCashflow, CPPlayer.filePrefix)));
        }

        [Fact]
        public void TrackerLogIsDebriefedIntoDamagesFeesAndGrandTotal()
        {
            Game.NewCompany("Cessna", "KAWO");
            // an add-on puts San Francisco's runway 1/19 2.5 NM north of the airport's point
            TAirport sfo = new TAirport { Icao = "KSFO", Lat = 37.6189, Lon = -122.3750 }.Rwy(1, 4, 7650);
            // Adding 2.5/60 degrees of latitude moves the runway 2.5 NM north, since one minute of
            // latitude is one nautical mile.
            sfo.Runways[0].Lat += 2.5 / 60;
            BglWriter.Write(Path.Combine(Game.FS, "Addon Scenery/Scenery/KSFO.bgl"), new[] { sfo }, new TIls[0], false);
            // Airports are reloaded so the add-on file is read before a flight to KSFO is created.
            CPAirportList.loadAirports();
            Flights.Create("KSFO");
            // The tracker log is written under this profile's prefix with the figures -2500 and
            // 30, on which the damage values below are built.
            Flights.WriteTrackerLog(Game.Prefix, -2500, 30);

            List<string> lines = new List<string>();
            var debriefing = new CPDebriefing();
            Assert.True(debriefing.generate(ref lines));

            // Expected damages to three places: undercarriage 1000/1500/3 ≈ 0.222, structure
            // 1000/1500/6 + 30/600 ≈ 0.111 + 0.050 = 0.161.
            Assert.Equal(1000.0 / 1500 / 3, debriefing.dUndercarriage, 3);
            Assert.Equal(1000.0 / 1500 / 6 + 30.0 / 600, debriefing.dStructure, 3);
            // The landing counts as at the airport even though the runway was moved, and the
            // landing fee is KSFO's.
            Assert.True(debriefing.inAirportLanding);
            Assert.Equal(CPAirportList.AptIx["KSFO"].LandingFee(), debriefing.feeLanding);
            // The grand total is the cargo's total price less all flight expenses, and the text
            // line for it ends with the same amount in local currency.
            Assert.Equal(CPPlayer.PlayerCargoIx.priceTotal - debriefing.flightExpensesTotal, debriefing.flightGrandTotal, 2);
            Assert.True(debriefing.pCargoDamaged > 0);
            Assert.Contains(lines, l => l.StartsWith("GRAND TOTAL") && l.EndsWith(CPStrings.localCurrency(debriefing.flightGrandTotal)));
            Assert.Contains(lines, l => l.StartsWith("Undercarriage"));

            // 1.8 NM south, off both runways but nearer than the far runway, is still the airport
            Flights.WriteTrackerLog(Game.Prefix, -1000, 0, -1.8);
            debriefing = new CPDebriefing();
            Assert.True(debriefing.generate(ref lines));
            Assert.True(debriefing.inAirportLanding);

            // a log of another profile is refused
            Flights.WriteTrackerLog("Other--Company", 0, 0);
            // With a log from another profile, generate returns false.
            Assert.False(new CPDebriefing().generate(ref lines));
        }
    }
}
