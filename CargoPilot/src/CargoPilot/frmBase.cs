/*
 * Lists the player's bases and the airports in purchase range, shows the overview of whichever
 * airport is selected in the text area, and opens or closes a base through CPPlayer. After every
 * open or close attempt, showScreen rebuilds both lists from CPPlayer, so a refused action still
 * leaves the lists matching the player's state.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CPilot;
using MsgFile;

namespace CargoPilot
{
    /// <summary>
    /// Base management: the player's bases and the airports in purchase range.
    /// </summary>
    public class frmBase : frmScreen
    {
        ListBox bases, inRange;

        public frmBase() : base("moduleBaseManagement")
        {
            addLabel("frmBase_Bases", 600, 60);
            bases = add(new ListBox(), null, 600, 85, 410, 200);
            addButton("frmBase_CloseBase", 820, 290, closeBase);
            addLabel("frmBase_InRange", 600, 350);
            inRange = add(new ListBox(), null, 600, 375, 410, 250);
            addButton("frmBase_OpenBase", 820, 630, openBase);
            // The handler runs for either list; when a selection is cleared, SelectedItem is null
            // and showAirport returns without drawing.
            bases.SelectedIndexChanged += delegate { showAirport(bases); };
            inRange.SelectedIndexChanged += delegate { showAirport(inRange); };
        }

        void showAirport(ListBox list)
        {
            if (list.SelectedItem == null)
                return;
            List<string> lines = new List<string>();
            ((CPAirport)list.SelectedItem).showData_Ovw(ref lines);
            showLines(lines);
        }

        protected override void showScreen()
        {
            // Both lists are refilled from CPPlayer on every refresh and the text area is emptied,
            // so no stale airport overview remains.
            bases.Items.Clear();
            bases.Items.AddRange(CPPlayer.PlayerAptList.ToArray());
            inRange.Items.Clear();
            inRange.Items.AddRange(CPPlayer.PlayerAptInPurchaseRangeList.ToArray());
            textBox.Clear();
        }

        void openBase(object sender, EventArgs e)
        {
            if (inRange.SelectedItem == null)
                return;
            int result = CPPlayer.openAirport((CPAirport)inRange.SelectedItem);
            // openAirport reports a refusal as a negative code, and its absolute value is appended
            // to the message key: -2 looks up BaseMessage_OpenRefused2.
            if (result < 0)
                tell(MsgMgr.getMsg("BaseMessage_OpenRefused" + (-result)));
            showScreen();
        }

        void closeBase(object sender, EventArgs e)
        {
            if (bases.SelectedItem == null)
                return;
            // Only a result of -1 counts as a refusal here; any other result just rebuilds the
            // lists.
            if (CPPlayer.closeAirport((CPAirport)bases.SelectedItem) == -1)
                tell(MsgMgr.getMsg("BaseMessage_CloseRefused"));
            showScreen();
        }
    }
}
