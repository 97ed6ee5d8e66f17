/*
 * Builds the debriefing once for each flight the tracker logged and, on close-off, books the
 * flight, saves the player and returns. The value returned by generate is kept in _processAircraft
 * between these two steps and tells closeoffDebriefing whether to process the aircraft.
 */
using System;
using System.Collections.Generic;
using CPilot;
using MsgFile;

namespace CargoPilot
{
    /// <summary>
    /// The debriefing of the flight the tracker logged; closing it off books the flight.
    /// </summary>
    public class frmFlightDebriefing : frmScreen
    {
        bool _processAircraft;
        System.Windows.Forms.Button buttonCloseOff;

        public frmFlightDebriefing() : base("moduleFlightDebriefing")
        {
            textBox.Width = 984;
            buttonCloseOff = addButton("frmDebriefing_CloseOff", 680, 730, closeOff);
        }

        protected override void showScreen()
        {
            // The flag is cleared before generating, so later visits keep the same debriefing
            // instead of rebuilding it.
            if (!CPPlayer.generateDebriefing)
                return;
            CPPlayer.generateDebriefing = false;
            CPPlayer.PlayerDebriefing = new CPDebriefing();
            List<string> lines = new List<string>();
            _processAircraft = CPPlayer.PlayerDebriefing.generate(ref lines);
            // If generate produced no lines, the log was refused: close-off stays disabled and
            // only the refusal message is shown.
            buttonCloseOff.Enabled = lines.Count > 0;
            if (lines.Count == 0)
                lines.Add(MsgMgr.getMsg("Debriefing_LogRefused"));
            showLines(lines);
        }

        void closeOff(object sender, EventArgs e)
        {
            CPPlayer.PlayerDebriefing.closeoffDebriefing(_processAircraft);
            CPPlayer.save(CPPlayer.filePrefix);
            goBack();
        }
    }
}
