/*
 * Drives the Windows Forms screens as a user would. Controls are reached by field name through
 * Game.Field and handlers are run through Game.Click with a handler name. The results are then
 * checked both on the screen and in the static CPPlayer, CPConstants and file state. The
 * constructor calls Game.Screens for each test instance. The tests cover founding a company,
 * opening and closing a base, buying and selling aircraft, the options dialog, planning a flight
 * from cargo packages, handing it to the simulator, closing it off after debriefing, and the
 * weather briefing text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CPilot;
using ZenlavoUtils;
using Xunit;

namespace CargoPilot.Tests
{
    public class ScreenTests
    {
        public ScreenTests()
        {
            Game.Screens();
        }

        /// <summary>
        /// Sets the selection on a named list box or combo box. SelectedItem is declared on ListBox
        /// and ComboBox, not on their base ListControl, so the control is cast to whichever it is;
        /// any other ListControl fails the ComboBox cast.
        /// </summary>
        static void Select(Form screen, string list, object item)
        {
            ListControl control = Game.Field<ListControl>(screen, list);
            if (control is ListBox)
                ((ListBox)control).SelectedItem = item;
            else
                ((ComboBox)control).SelectedItem = item;
        }

        [Fact]
        public void CompanyScreenMakesANewCompany()
        {
            // The form instances come from Program and are reused across tests, and the tests hide
            // what they show.
            frmCompany screen = Program.frmCompany;
            screen.Show();
            Game.Field<TextBox>(screen, "playerName").Text = Game.Player;
            Game.Field<TextBox>(screen, "companyName").Text = Game.Company;
            Select(screen, "aircraft", Game.Aircraft("Beechcraft"));
            Select(screen, "homeBase", CPAirportList.AptIx["KAWO"]);

            // Founding from the screen lists the new profile in the text box and the profile list,
            // and gives the fleet a copy of the chosen market aircraft, not the market object.
            Game.Click(screen, "frmCompany_NewCompany");

            Assert.Contains("Test - Air", Game.Field<RichTextBox>(screen, "textBox").Lines);
            Assert.Contains("Test - Air", Game.Field<ListBox>(screen, "profiles").Items.Cast<string>());
            Assert.Equal("Beechcraft King Air 350 Freighter", CPPlayer.PlayerAcftIx.Single().qualifName());
            Assert.NotSame(Game.Aircraft("Beechcraft"), CPPlayer.PlayerAcftIx[0]);
            screen.Hide();
        }

        [Fact]
        public void BaseScreenOpensAndClosesABase()
        {
            Game.NewCompany("Cessna", "KAWO");
            frmBase screen = Program.frmBase;
            screen.Show();
            Select(screen, "inRange", CPAirportList.AptIx["KPWT"]);
            Game.Click(screen, "frmBase_OpenBase");
            // The handler refreshes the bases list, so its item count follows CPPlayer after each
            // click.
            Assert.Equal(2, Game.Field<ListBox>(screen, "bases").Items.Count);

            Select(screen, "bases", CPAirportList.AptIx["KPWT"]);
            Game.Click(screen, "frmBase_CloseBase");
            Assert.Equal(new[] { "KAWO" }, CPPlayer.PlayerAptIx.Keys.ToArray());
            Assert.Single(Game.Field<ListBox>(screen, "bases").Items);
            screen.Hide();
        }

        [Fact]
        public void FleetScreenBuysAndSells()
        {
            Game.NewCompany("Cessna", "KAWO");
            frmFleet screen = Program.frmFleet;
            screen.Show();
            Select(screen, "market", Game.Aircraft("Beechcraft"));
            Game.Click(screen, "frmFleet_Buy");
            ListBox fleet = Game.Field<ListBox>(screen, "fleet");
            Assert.Equal(2, fleet.Items.Count);

            // The sell handler acts on the owned King Air selected here, not on the market one.
            fleet.SelectedItem = CPPlayer.PlayerAcftIx.First(a => a.qualifName().StartsWith("Beechcraft"));
            Game.Click(screen, "frmFleet_Sell");
            Assert.Equal("Cessna Grand Caravan Cargo", CPPlayer.PlayerAcftIx.Single().qualifName());
            Assert.Single(fleet.Items);
            screen.Hide();
        }

        [Fact]
        public void OptionsScreenSetsTheSettings()
        {
            frmOpts screen = Program.frmOpts;
            // formUpdate is set beforehand so the next assert shows that showing the form clears
            // it.
            screen.formUpdate = true;
            screen.Show();
            Assert.False(screen.formUpdate);
            // The values are not stored as entered: 23 becomes 20 and trackbar position 4 becomes
            // a ratio of 7, both in CPConstants and in the saved config.
            Game.Field<NumericUpDown>(screen, "prepTime").Value = 23;
            Game.Field<TrackBar>(screen, "generationRatio").Value = 4;

            Game.Click(screen, "Buttons_OK");
            // OK applies the values and closes the dialog; the explicit CPConfig.save writes the
            // file the asserts read.
            CPConfig.save();

            Assert.Equal(20, CPConstants.preflightPrepTime);
            Assert.Equal(7, CPConstants._flightGenerationRatio);
            string cfg = File.ReadAllText(FileMgr.getFilename(FileMgr.FileType.CPConfig));
            Assert.Contains("preflightPreparationTime=20", cfg);
            Assert.Contains("flightGenerationRatio=7", cfg);
            Assert.False(screen.Visible);
        }

        [Fact]
        public void PlanningCreatesAFlightFromCheckedPackages()
        {
            Game.NewCompany("Cessna", "KAWO");
            // wxBuild is switched on before planning, and the weather file is among the files
            // expected after creation.
            CPConstants.wxBuild = true;
            frmFlight screen = Program.frmFlight;
            screen.Show();
            CheckedListBox packages = Game.Field<CheckedListBox>(screen, "packages");
            List<CPCargoPackage> listed = Game.Field<List<CPCargoPackage>>(screen, "_listed");
            Assert.NotEmpty(listed);
            // Once the screen is shown, packages are listed and the generateCargo flag is off.
            Assert.False(CPPlayer.generateCargo);
            // other is the first package bound for a destination different from package 0's, or -1
            // if all share it.
            int first = 0, other = listed.FindIndex(p => p.destApt != listed[0].destApt);
            packages.SetItemChecked(first, true);
            if (other >= 0)
            {
                packages.SetItemChecked(other, true);     // another destination is refused
                Assert.Single(packages.CheckedIndices);
            }
            // second is the next package after index 0 with the same destination, so the two
            // checked packages form one flight.
            int second = listed.FindIndex(1, p => p.destApt == listed[0].destApt);
            packages.SetItemChecked(second, true);

            Game.Click(screen, "frmFlight_CreateFlight");

            // Creating the flight loads both packages as cargo, writes the cargo, tracker flight
            // plan, briefing and weather files under the profile prefix, and marks the flight
            // Pending.
            Assert.Equal(2, CPPlayer.PlayerCargoIx.cargoIx.Count);
            foreach (FileMgr.FileType file in new[] { FileMgr.FileType.CPPlayerCargoDat, FileMgr.FileType.CPTrackerFP, FileMgr.FileType.CPBriefingTxt, FileMgr.FileType.CPWXFile })
                Assert.True(File.Exists(FileMgr.getFilename(file, CPPlayer.filePrefix)), file.ToString());
            Assert.Equal(CP.ProfileStatus.Pending, CPPlayer.flightStatus);
            string[] briefing = Game.Field<RichTextBox>(Program.frmFlightBriefing, "textBox").Lines;
            // KAWO's runway 16 has no ILS ident in the scenery, hence the dashes; KAWO has no
            // weather station, hence the NO OBSERVATION line.
            Assert.Contains(briefing, l => l.StartsWith("RWY 16   ILS ------"));
            Assert.Contains(briefing, l => l == "KAWO      NO OBSERVATION");
            Assert.True(Program.frmFlightBriefing.Visible);
            Program.frmFlightBriefing.Hide();
        }

        [Fact]
        public void BriefingHandsTheFlightToTheSimulatorAsTheSettingSays()
        {
            Game.NewCompany("Cessna", "KAWO");
            Flights.Create("KSFO");
            // The briefing is started once without and once with the tracker gauge setting, and
            // each start hides it.
            foreach (bool gauge in new[] { false, true })
            {
                CPConstants.useTrackerGauge = gauge;
                Program.frmFlightBriefing.Show();
                Game.Click(Program.frmFlightBriefing, "frmBriefing_StartFlight");
                Assert.False(Program.frmFlightBriefing.Visible);
            }
            // After both runs the simulator folder holds the module and gauge files, and the
            // installed module flight plan matches the profile's tracker flight plan.
            foreach (string file in new[] { "Modules/CPTracker.fp", "Modules/CPTracker.dll", "Gauges/CPTracker.fp", "Gauges/CPTracker.gau" })
                Assert.True(File.Exists(Path.Combine(Game.FS, file)), file);
            Assert.Equal(File.ReadAllText(FileMgr.getFilename(FileMgr.FileType.CPTrackerFP, CPPlayer.filePrefix)), File.ReadAllText(Path.Combine(Game.FS, "Modules/CPTracker.fp")));
            Program.frmMain.Hide();
        }

        [Fact]
        public void DebriefingClosesTheFlightOffIntoLogbookAndCashflow()
        {
            Game.NewCompany("Cessna", "KAWO");
            Flights.Create("KSFO");
            Flights.WriteTrackerLog(Game.Prefix, -1000, 0);
            // Once a tracker log is written for the pending flight, its status reads Complete.
            Assert.Equal(CP.ProfileStatus.Complete, CPPlayer.flightStatus);
            // With generateDebriefing set, showing the form builds the debriefing text.
            CPPlayer.generateDebriefing = true;

            Program.frmFlightDebriefing.Show();
            Assert.Contains(Game.Field<RichTextBox>(Program.frmFlightDebriefing, "textBox").Lines, l => l.StartsWith("GRAND TOTAL"));
            Game.Click(Program.frmFlightDebriefing, "frmDebriefing_CloseOff");

            // Closing off resets the status to Initial and logs the flight; logbook keys start at
            // 1 here.
            Assert.Equal(CP.ProfileStatus.Initial, CPPlayer.flightStatus);
            Assert.Equal("KSFO", CPPlayer.PlayerFlightlog.entryIx[1].destICAO);
            // a save that fails on an entry with no aircraft leaves the saved logbook whole
            CPPlayer.PlayerFlightlog.addEntry(new GalbeZa.FlightSim.CPFlightlog.logEntry(DateTime.Now, DateTime.Now, TimeSpan.Zero, "KSFO", "KAWO", null, 1));
            CPPlayer.PlayerFlightlog.save(CPPlayer.filePrefix);
            // init rereads the logbook from disk, so the single remaining entry is what the
            // earlier close-off wrote.
            CPPlayer.PlayerFlightlog.init(CPPlayer.filePrefix);
            Assert.Equal("KSFO", CPPlayer.PlayerFlightlog.entryIx.Values.Single().destICAO);
            CPPlayer.PlayerFinances.cashflow.load(CPPlayer.filePrefix);
            // The close-off posts one cashflow entry whose cargo income is the cargo's total
            // price. It also takes one flight's wear from system 0.
            Assert.Equal(CPPlayer.PlayerCargoIx.priceTotal, CPPlayer.PlayerFinances.cashflow.cashflowIx.Values.Single().income_Cargo);
            Assert.Equal(1 - CPConstants.mechanicalWearPerFlight, CPPlayer.PlayerAcftIx[0].acSystemCondition[0].condition, 6);
            Program.frmMain.Hide();
        }

        [Fact]
        public void WeatherBriefingOfAStationReportAndOfAStationWithout()
        {
            var report = new CPList<string>();
            // A comma-separated station report whose first field is the station ident, which
            // addStationBriefing matches against the requested station.
            report.Add("KSEA,0,0,0,500,1500,3,2000,2500,6,0,0,0,0,0,0,15,1013,270,1,12,light rain,1,9,0,0,0,0,0");
            var lines = new List<string>();

            // A known station returns 0 and adds its block of lines. An unknown one returns -1 and
            // still adds a NO OBSERVATION line.
            Assert.Equal(0, CPWeather.addStationBriefing(lines, report, "KSEA", 1015));
            Assert.Equal(-1, CPWeather.addStationBriefing(lines, report, "KLAX", 1015));

            Assert.Equal("KSEA      1015Z", lines[0]);
            Assert.Contains("CLOUDS     1600       4900    3/8 SCATTERED", lines);
            Assert.Contains("WINDS     270/12 GUSTS", lines);
            // The pressure in millibars is shown with its inHg equivalent: 1013 / 33.864 ≈ 29.91.
            Assert.Contains("PRESSURE  1013MB/29.91INHG", lines);
            Assert.Contains("PRECIP    LIGHT", lines);
            Assert.Equal("KLAX      NO OBSERVATION", lines.Last());
        }
    }
}
