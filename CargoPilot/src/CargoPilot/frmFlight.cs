/*
 * Plans a flight. The player picks an aircraft that is not grounded and one of their bases, then
 * checks packages leaving that base. The ItemCheck handler keeps every checked package to one
 * destination. createFlight turns the checked packages into the current cargo and flight plan,
 * prepares the weather, writes the briefing and hands over to the briefing screen.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CPilot;
using MsgFile;
using ZenlavoUtils;

namespace CargoPilot
{
    /// <summary>
    /// Flight planning: an aircraft of the fleet, a base, and the packages from there to one
    /// destination.
    /// </summary>
    public class frmFlight : frmScreen
    {
        ComboBox aircraft, baseApt;
        CheckedListBox packages;
        /// <summary>
        /// Holds the package behind each checklist row at the same index; listPackages rebuilds it
        /// together with the rows, so a row index always maps back to its package.
        /// </summary>
        List<CPCargoPackage> _listed = new List<CPCargoPackage>();

        public frmFlight() : base("moduleFlightManagement")
        {
            addLabel("frmFlight_Aircraft", 20, 60);
            aircraft = add(new ComboBox(), null, 230, 58, 350, 24);
            addLabel("frmFlight_Base", 20, 90);
            baseApt = add(new ComboBox(), null, 230, 88, 350, 24);
            aircraft.DropDownStyle = baseApt.DropDownStyle = ComboBoxStyle.DropDownList;
            packages = add(new CheckedListBox(), null, 20, 130, 984, 560);
            // Rows are built as padded text columns, so the checklist uses the text area's font.
            packages.Font = textBox.Font;
            packages.CheckOnClick = true;
            textBox.Visible = false;
            // Changing the base relists the packages, which also drops every check.
            baseApt.SelectedIndexChanged += delegate { listPackages(); };
            packages.ItemCheck += oneDestination;
            addButton("frmFlight_CreateFlight", 680, 730, createFlight);
        }

        protected override void showScreen()
        {
            // Packages are generated only when the flag is set, and the flag is then cleared, so
            // later visits show the same packages.
            if (CPPlayer.generateCargo)
            {
                CPPlayer.generateCargoPackages();
                CPPlayer.generateCargo = false;
            }
            aircraft.Items.Clear();
            foreach (CPAircraft ac in CPPlayer.PlayerAcftIx)
                if (!ac.grounded)
                    aircraft.Items.Add(ac);
            baseApt.Items.Clear();
            baseApt.Items.AddRange(CPPlayer.PlayerAptList.ToArray());
            if (aircraft.Items.Count > 0)
                aircraft.SelectedIndex = 0;
            if (baseApt.Items.Count > 0)
                baseApt.SelectedIndex = 0;
            listPackages();
        }

        void listPackages()
        {
            packages.Items.Clear();
            _listed.Clear();
            foreach (CPCargoPackage pck in CPPlayer.PlayerCargoPackagesList)
            {
                // This is a reference comparison: only packages whose departure is the same
                // airport object as the selected base are listed.
                if (pck.depApt != baseApt.SelectedItem)
                    continue;
                _listed.Add(pck);
                // Each row shows the destination ICAO code padded to 6 characters, the category
                // padded to 22, the weight right-aligned in 10, the deadline in general date
                // format padded to 20, and the price right-aligned in 14.
                packages.Items.Add(pck.destApt.ICAO.PadRight(6) + pck.category.name.PadRight(22) + (pck.weight + " lbs").PadLeft(10) +
                                   "  " + pck.deliverBy.ToString("g").PadRight(20) + CPStrings.localCurrency(pck.price).PadLeft(14));
            }
        }

        // a package to another destination than the checked ones stays unchecked
        void oneDestination(object sender, ItemCheckEventArgs e)
        {
            // Unchecking is never blocked.
            if (e.NewValue != CheckState.Checked)
                return;
            // During ItemCheck the row being changed is not yet in CheckedIndices, so the new row
            // is compared against every row already checked. If any of those has another
            // destination, the check is refused.
            foreach (int i in packages.CheckedIndices)
                if (_listed[i].destApt != _listed[e.Index].destApt)
                    e.NewValue = CheckState.Unchecked;
        }

        void createFlight(object sender, EventArgs e)
        {
            if (aircraft.SelectedItem == null || packages.CheckedIndices.Count == 0)
            {
                tell(MsgMgr.getMsg("FlightMessage_SelectAircraftAndCargo"));
                return;
            }
            CPPlayer.PlayerFPAircraft = (CPAircraft)aircraft.SelectedItem;
            CPPlayer.PlayerCargoIx = new CPCargo();
            foreach (int i in packages.CheckedIndices)
                CPPlayer.PlayerCargoIx.cargoIx.Add(_listed[i]);
            CPPlayer.PlayerCargoIx.depApt = (CPAirport)baseApt.SelectedItem;
            // The handler ensures every checked package has the same destination, so the first
            // package's destination is the flight's destination.
            CPPlayer.PlayerCargoIx.destApt = CPPlayer.PlayerCargoIx.cargoIx[0].destApt;
            CPPlayer.saveCargo();
            CPPlayer.createFlight();

            // Month % 12 / 3 maps the month to a season, for example March gives 3 % 12 / 3 = 1
            // and December gives 12 % 12 / 3 = 0. Weather is generated only when building is
            // enabled and prepareFiles returns 0.
            DateTime departure = CPPlayer.PlayerFP.departureTime;
            // season: 0 winter, 1 spring, 2 summer, 3 autumn
            if (CPConstants.wxBuild &&
                CPWeather.prepareFiles(departure.Hour, departure.Month % 12 / 3, CPConstants.wxDifficulty, CPPlayer.PlayerFP) == 0)
                CPWeather.generateWeather();
            // The briefing is built even when weather was skipped; setting generateBriefing makes
            // the briefing screen load the new text the next time its showScreen runs.
            CPWeather.generateBriefing(ref CPPlayer.PlayerFPBriefing, departure);
            CPPlayer.PlayerFPBriefing.saveToFile(FileMgr.getFilename(FileMgr.FileType.CPBriefingTxt, CPPlayer.filePrefix));
            CPPlayer.generateBriefing = true;
            Program.frmFlightBriefing.Show();
            Hide();
        }
    }
}
