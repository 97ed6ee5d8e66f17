/*
 * Edits the settings. showScreen copies the current CPConstants values into the controls only
 * while formUpdate is set and then clears it, so edits that were not confirmed survive a revisit.
 * OK writes every control into CPConfig, calls apply, and reloads the message file for the new
 * language when it changed. The labels are placed in a second pass that steps down the same column
 * positions as the controls.
 */
using System;
using System.Windows.Forms;
using MsgFile;
using ZenlavoUtils;

namespace CargoPilot
{
    /// <summary>
    /// Options: the settings of CPConfig; OK sets them (CPConfig rounds and clamps) and applies them.
    /// </summary>
    public class frmOpts : frmScreen
    {
        public bool formUpdate = false;

        ComboBox language;
        TextBox fsPath;
        CheckBox wxBuild, fsAutostart, trackerGauge;
        NumericUpDown wxDifficulty, wxTimeout, prepTime, currencyFactor, minRange;
        TrackBar generationRatio;

        public frmOpts() : base("moduleOptions")
        {
            // Each control sits 35 pixels below the previous one, except the one after the taller
            // track bar, which sits 55 pixels below it.
            int y = 60;
            language = add(new ComboBox(), null, 320, y, 200, 24);
            language.DropDownStyle = ComboBoxStyle.DropDownList;
            fsPath = add(new TextBox(), null, 320, y += 35, 600, 24);
            wxBuild = add(new CheckBox(), "frmOpts_WeatherGeneration", 320, y += 35, 400, 24);
            wxDifficulty = add(new NumericUpDown(), null, 320, y += 35, 80, 24);
            wxTimeout = add(new NumericUpDown(), null, 320, y += 35, 80, 24);
            fsAutostart = add(new CheckBox(), "frmOpts_FSAutostart", 320, y += 35, 400, 24);
            trackerGauge = add(new CheckBox(), "frmOpts_TrackerGauge", 320, y += 35, 400, 24);
            prepTime = add(new NumericUpDown(), null, 320, y += 35, 80, 24);
            generationRatio = add(new TrackBar(), null, 320, y += 35, 200, 45);
            currencyFactor = add(new NumericUpDown(), null, 320, y += 55, 100, 24);
            minRange = add(new NumericUpDown(), null, 320, y += 35, 80, 24);
            y = 60;
            // The array has one entry per control in the same order, with null for the check boxes
            // because they carry their own text; this keeps y in step with the controls.
            foreach (string key in new string[] { "frmOpts_Language", "frmOpts_FSPath", null, "frmOpts_WeatherDifficulty", "frmOpts_WeatherTimeout",
                                                  null, null, "frmOpts_PreflightTime", "frmOpts_FlightGenerationRatio", "frmOpts_CurrencyFactor", "frmOpts_MinRange" })
            {
                if (key != null)
                    addLabel(key, 40, y);
                // The extra 20 pixels after the ratio label match the 55-pixel step the controls
                // take after the track bar.
                y += key == "frmOpts_FlightGenerationRatio" ? 55 : 35;
            }
            // These limits set the ranges the user can enter; CPConfig applies its own rounding
            // and clamping when the values are set.
            wxDifficulty.Minimum = 1; wxDifficulty.Maximum = 3;
            wxTimeout.Maximum = 1000;
            prepTime.Maximum = 100;
            generationRatio.Minimum = 1; generationRatio.Maximum = 5;
            currencyFactor.DecimalPlaces = 2; currencyFactor.Maximum = 1000;
            minRange.Maximum = 100;
            textBox.Visible = false;
            addButton("Buttons_OK", 680, 730, ok);
        }

        protected override void showScreen()
        {
            // Without the flag the controls keep whatever the user last entered.
            if (!formUpdate)
                return;
            language.Items.Clear();
            language.Items.AddRange(CPConfig.allLanguages.ToArray());
            language.SelectedItem = CPConstants.language;
            fsPath.Text = CPConfig.FSPath;
            wxBuild.Checked = CPConstants.wxBuild;
            wxDifficulty.Value = CPConstants.wxDifficulty;
            wxTimeout.Value = CPConstants.wxTimeout;
            fsAutostart.Checked = CPConstants.FSautostart;
            trackerGauge.Checked = CPConstants.useTrackerGauge;
            prepTime.Value = CPConstants.preflightPrepTime;
            generationRatio.Value = CPConstants.fGR_Trackbar;
            currencyFactor.Value = CPConstants.currencyConversionFactor;
            minRange.Value = CPConstants.modFactorMinRange;
            formUpdate = false;
        }

        void ok(object sender, EventArgs e)
        {
            if (language.SelectedItem != null)
                CPConfig.language = (string)language.SelectedItem;
            // A trailing backslash is added when it is missing, so a path typed as D:\Sim becomes
            // D:\Sim\.
            CPConfig.FSPath = fsPath.Text.EndsWith("\\") ? fsPath.Text : fsPath.Text + "\\";
            CPConfig.wxBuild = wxBuild.Checked;
            CPConfig.wxDifficulty = (int)wxDifficulty.Value;
            CPConfig.wxTimeout = (int)wxTimeout.Value;
            CPConfig.FSautostart = fsAutostart.Checked;
            CPConfig.useTrackerGauge = trackerGauge.Checked;
            CPConfig.preflightPrepTime = (int)prepTime.Value;
            // Track bar positions 1 to 5 map to the odd ratios 1, 3, 5, 7 and 9; for example,
            // position 3 gives 2 * 3 - 1 = 5.
            CPConfig.flightGenerationRatio = 2 * generationRatio.Value - 1;
            CPConfig.currencyConversionFactor = currencyFactor.Value;
            CPConfig.modFactorMinRange = (int)minRange.Value;
            // The comparison happens before apply, while CPConstants still holds the old language.
            bool newLanguage = CPConfig.language != CPConstants.language;
            CPConfig.apply();
            if (newLanguage)
                MsgMgr.load(FileMgr.getFilename(FileMgr.FileType.CPMessagesINI, CPConstants.language), CPConstants.language);
            goBack();
        }
    }
}
