/*
 * Shows the player's fleet and the aircraft market, details the selected aircraft with its system
 * conditions and repair prices, and buys, sells or repairs through CPPlayer. showAircraft rebuilds
 * the systems checklist from the aircraft's acSystemCondition, so each checked position equals a
 * system index for repairChecked. Buying and selling rebuild every list, while repairs redraw only
 * the aircraft, so the fleet selection is kept.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CPilot;
using MsgFile;

namespace CargoPilot
{
    /// <summary>
    /// Fleet management: the fleet and the aircraft on the market, buying, selling and repairs.
    /// </summary>
    public class frmFleet : frmScreen
    {
        ListBox fleet, market;
        CheckedListBox systems;

        public frmFleet() : base("moduleFleetManagement")
        {
            addLabel("frmFleet_Fleet", 600, 60);
            fleet = add(new ListBox(), null, 600, 85, 410, 150);
            addButton("frmFleet_Sell", 820, 240, sell);
            addLabel("frmFleet_Systems", 600, 290);
            systems = add(new CheckedListBox(), null, 600, 315, 410, 120);
            // A single click toggles a check, so systems can be marked without first selecting
            // them.
            systems.CheckOnClick = true;
            addButton("frmFleet_RepairAll", 600, 440, repairAll);
            addButton("frmFleet_RepairChecked", 820, 440, repairChecked);
            addLabel("frmFleet_Market", 600, 500);
            market = add(new ListBox(), null, 600, 525, 410, 120);
            addButton("frmFleet_Buy", 820, 650, buy);
            // Both lists describe their selection; when a selection is cleared, the cast passes
            // null and showAircraft ignores it.
            fleet.SelectedIndexChanged += delegate { showAircraft((CPAircraft)fleet.SelectedItem); };
            market.SelectedIndexChanged += delegate { showAircraft((CPAircraft)market.SelectedItem); };
        }

        protected override void showScreen()
        {
            fleet.Items.Clear();
            fleet.Items.AddRange(CPPlayer.PlayerAcftIx.ToArray());
            market.Items.Clear();
            market.Items.AddRange(CPAircraftList.AcftIx.ToArray());
            // The checklist is cleared because its entries belong to whichever aircraft was last
            // shown.
            systems.Items.Clear();
            textBox.Clear();
        }

        void showAircraft(CPAircraft ac)
        {
            if (ac == null)
                return;
            // Labels are padded to 30 characters so that the values start at the same character
            // position.
            int pad = 30;
            List<string> lines = new List<string>();
            lines.Add(ac.qualifName());
            lines.Add("");
            lines.Add(MsgMgr.getMsg("Fleet_Range").PadRight(pad) + ac.range + " NM");
            lines.Add(MsgMgr.getMsg("Fleet_CruiseSpeed").PadRight(pad) + ac.crzSpeed + " kts");
            lines.Add(MsgMgr.getMsg("Fleet_Payload").PadRight(pad) + ac.payloadMax.ToString("F0") + " lbs");
            lines.Add(MsgMgr.getMsg("Fleet_PriceBuy").PadRight(pad) + CPStrings.localCurrency(ac.priceBuy));
            lines.Add(MsgMgr.getMsg("Fleet_PriceSell").PadRight(pad) + CPStrings.localCurrency(ac.priceSell));
            lines.Add("");
            systems.Items.Clear();
            // Each system adds a text line, with its condition as a percentage to one decimal (for
            // example 0.853 shows as 85.3 %) and its repair price, plus a checklist entry at the
            // same index i.
            for (int i = 0; i < ac.acSystemCondition.Count; i++)
            {
                lines.Add(ac.acSystemCondition[i].name.PadRight(pad) + ac.acSystemCondition[i].condition.ToString("P1").PadLeft(8) +
                          CPStrings.localCurrency(ac.systemRepairPrice(i)).PadLeft(16));
                systems.Items.Add(ac.acSystemCondition[i].name);
            }
            lines.Add(MsgMgr.getMsg("Fleet_RepairAll").PadRight(pad) + CPStrings.localCurrency(ac.generalRepairPrice()).PadLeft(24));
            if (ac.grounded)
                lines.Add(MsgMgr.getMsg("Player_Ovw_AircraftGrounded"));
            showLines(lines);
        }

        void buy(object sender, EventArgs e)
        {
            if (market.SelectedItem == null)
                return;
            int result = CPPlayer.buyAircraft((CPAircraft)market.SelectedItem);
            // As with bases, a negative result picks the refusal message by its absolute value, so
            // -1 gives FleetMessage_BuyRefused1.
            if (result < 0)
                tell(MsgMgr.getMsg("FleetMessage_BuyRefused" + (-result)));
            showScreen();
        }

        void sell(object sender, EventArgs e)
        {
            if (fleet.SelectedItem == null)
                return;
            if (CPPlayer.sellAircraft((CPAircraft)fleet.SelectedItem) < 0)
                tell(MsgMgr.getMsg("FleetMessage_SellRefused"));
            showScreen();
        }

        void repairAll(object sender, EventArgs e)
        {
            // Repairs act only on the fleet selection, never on a market aircraft that may be
            // shown in the text area.
            CPAircraft ac = (CPAircraft)fleet.SelectedItem;
            if (ac == null)
                return;
            int result = CPPlayer.repairAircraftAllSystems(ac);
            if (result < 0)
                tell(MsgMgr.getMsg("FleetMessage_RepairRefused" + (-result)));
            // Only this aircraft is redrawn, because showScreen would clear the fleet selection
            // and the checklist.
            showAircraft(ac);
        }

        void repairChecked(object sender, EventArgs e)
        {
            CPAircraft ac = (CPAircraft)fleet.SelectedItem;
            if (ac == null)
                return;
            List<int> checkedSystems = new List<int>();
            // CheckedIndices are positions in the checklist, and these equal system indexes
            // because showAircraft fills the checklist and the system lines in the same loop.
            foreach (int i in systems.CheckedIndices)
                checkedSystems.Add(i);
            CPPlayer.repairAircraftSystems(ac, checkedSystems);
            showAircraft(ac);
        }
    }
}
