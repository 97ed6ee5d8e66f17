/*
 * Shows the player's overview, a form for founding a new company, and a list of saved profiles to
 * switch to, with buttons for the logbook and the financial department. Before a new company is
 * created or another profile is loaded, the current player is saved under its current file prefix,
 * so switching keeps the active game. Both actions end with showScreen, which rebuilds the
 * overview and every combo box and list from CPPlayer and the aircraft and airport catalogues.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using CPilot;
using MsgFile;
using ZenlavoUtils;

namespace CargoPilot
{
    /// <summary>
    /// Company management: the overview, a new company, another profile, the logbook and the way to
    /// the financial department.
    /// </summary>
    public class frmCompany : frmScreen
    {
        TextBox playerName, companyName, callsign;
        ComboBox aircraft, homeBase, careerMode, difficulty;
        ListBox profiles;

        public frmCompany() : base("moduleCompanyManagement")
        {
            addLabel("frmCompany_PlayerName", 600, 60);
            playerName = add(new TextBox(), null, 810, 58, 200, 24);
            addLabel("frmCompany_CompanyName", 600, 90);
            companyName = add(new TextBox(), null, 810, 88, 200, 24);
            addLabel("frmCompany_Callsign", 600, 120);
            callsign = add(new TextBox(), null, 810, 118, 200, 24);
            addLabel("frmCompany_Aircraft", 600, 150);
            aircraft = add(new ComboBox(), null, 810, 148, 200, 24);
            addLabel("frmCompany_HomeBase", 600, 180);
            homeBase = add(new ComboBox(), null, 810, 178, 200, 24);
            addLabel("frmProfileManagement_CareerMode", 600, 210);
            careerMode = add(new ComboBox(), null, 810, 208, 200, 24);
            addLabel("frmProfileManagement_Difficulty", 600, 240);
            difficulty = add(new ComboBox(), null, 810, 238, 200, 24);
            // With DropDownList the boxes accept only listed entries, so SelectedItem is either
            // null or an object from the catalogue, which newCompany casts directly.
            foreach (ComboBox box in new ComboBox[] { aircraft, homeBase, careerMode, difficulty })
                box.DropDownStyle = ComboBoxStyle.DropDownList;
            addButton("frmCompany_NewCompany", 820, 270, newCompany);

            addLabel("frmCompany_Profiles", 600, 330);
            profiles = add(new ListBox(), null, 600, 355, 410, 150);
            addButton("frmCompany_LoadProfile", 820, 510, loadProfile);
            addButton("frmCompany_Logbook", 600, 600, delegate
            {
                List<string> lines = new List<string>();
                CPPlayer.PlayerFlightlog.showEntries(ref lines);
                showLines(lines);
            });
            addButton("frmCompany_FinancialDepartment", 820, 600, delegate
            {
                Program.frmFinancialDept.Show();
                Hide();
            });
        }

        protected override void showScreen()
        {
            List<string> lines = new List<string>();
            CPPlayer.showData_Ovw(ref lines);
            showLines(lines);

            aircraft.Items.Clear();
            aircraft.Items.AddRange(CPAircraftList.AcftIx.ToArray());
            homeBase.Items.Clear();
            foreach (CPAirport apt in CPAirportList.AptIx.Values)
                homeBase.Items.Add(apt);
            careerMode.Items.Clear();
            difficulty.Items.Clear();
            // Each box gets three entries, and an entry's position doubles as its enum value,
            // which is why newCompany can cast SelectedIndex straight to careerMode and
            // difficulty.
            for (int i = 0; i < 3; i++)
            {
                careerMode.Items.Add(MsgMgr.getMsg("CareerMode" + i));
                difficulty.Items.Add(MsgMgr.getMsg("Difficulty1" + i));
            }
            // Every refresh resets the choices to regular career mode and medium difficulty.
            careerMode.SelectedIndex = (int)CPPlayer.careerMode.regular;
            difficulty.SelectedIndex = (int)CPPlayer.difficulty.medium;

            // profileIx is refilled before it is read; its values are listed in enumeration order,
            // and loadProfile maps a selected row back to the key at the same position.
            CPPlayer.getAllProfiles();
            profiles.Items.Clear();
            foreach (string line in CPPlayer.profileIx.Values)
                profiles.Items.Add(line);
        }

        void newCompany(object sender, EventArgs e)
        {
            // The callsign may be blank, but the player and company names must contain more than
            // whitespace, and both an aircraft and a home base must be chosen.
            if (playerName.Text.Trim() == "" || companyName.Text.Trim() == "" || aircraft.SelectedItem == null || homeBase.SelectedItem == null)
            {
                tell(MsgMgr.getMsg("CompanyMessage_FillInAllFields"));
                return;
            }
            CPPlayer.save(CPPlayer.filePrefix);
            // The profile prefix joins the trimmed names with two dashes, so player X and company
            // Sky Freight give X--Sky Freight; the data and flights directories for that prefix
            // exist before init runs.
            string prefix = playerName.Text.Trim() + "--" + companyName.Text.Trim();
            Directory.CreateDirectory(FileMgr.getPath(FileMgr.DirType.CPDirPlayerProfileData, prefix));
            Directory.CreateDirectory(FileMgr.getPath(FileMgr.DirType.CPDirPlayerProfileFlights, prefix));
            // The company starts with a Clone of the chosen catalogue aircraft rather than the
            // listed entry itself.
            CPPlayer.init(playerName.Text.Trim(), companyName.Text.Trim(), callsign.Text.Trim(),
                          (CPAircraft)((CPAircraft)aircraft.SelectedItem).Clone(), (CPAirport)homeBase.SelectedItem,
                          (CPPlayer.careerMode)careerMode.SelectedIndex, (CPPlayer.difficulty)difficulty.SelectedIndex);
            showScreen();
        }

        void loadProfile(object sender, EventArgs e)
        {
            if (profiles.SelectedIndex < 0)
                return;
            string name, company;
            CPPlayer.save(CPPlayer.filePrefix);
            // The keys are copied into a list so the selected row can be used as an index; this
            // relies on the keys enumerating in the same order as the values listed in showScreen.
            // The qualifier is then split into the player and company names that load expects.
            CPPlayer.profileQualifierToNames(new List<string>(CPPlayer.profileIx.Keys)[profiles.SelectedIndex], out name, out company);
            CPPlayer.load(name, company);
            showScreen();
        }
    }
}
