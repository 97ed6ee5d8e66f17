/*
 * Shows the player's finances in a borderless 1024x768 window with three tab-like buttons that
 * choose which report fills the rich text box. A click on an inactive tab stores the new mode in
 * reportMode and calls updatePage, which reloads the tab background through rcManager and then has
 * the player's finance objects fill a line list that replaces the text box content. The Layout
 * handler rebuilds the report for the stored mode, and Activated reloads all captions from the
 * message catalogue. The Back button shows the company form and hides this one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using MsgFile;

using CPilot;

namespace CargoPilot
{
    /// <summary>
    /// Full-screen financial department window with three report tabs. Only one report is shown at
    /// a time, and the selected tab is kept in reportMode.
    /// </summary>
    public class frmFinancialDeptMain : Form
    {
        /// <summary>
        /// Tab order on screen is all, weekly, cashflow. Background bitmaps are numbered by that
        /// position, not by this enum's order.
        /// </summary>
        private enum repModes { all, cashflow, weekly };

        /// <summary>
        /// InitializeComponent never assigns a container here, so this stays null and the Dispose
        /// branch that releases it is skipped.
        /// </summary>
        private IContainer components = null;
        private Button button1;
        private RichTextBox richTextBox1;
        private Label label7;
        private Button button2;
        private Button button3;
        private Button button4;

        /// <summary>
        /// This survives Hide/Show, so the form reopens on the last selected tab.
        /// </summary>
        private repModes reportMode;
        /// <summary>
        /// Loads the tab background bitmaps by file name from the resource library named in the
        /// constructor.
        /// </summary>
        private resLoader rcManager;

        //----------------------------------------------------
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        //----------------------------------------------------
        private void InitializeComponent()
        {
            ComponentResourceManager resources =
              new ComponentResourceManager(typeof(frmFinancialDeptMain));
            this.button1 = new Button();
            this.richTextBox1 = new RichTextBox();
            this.label7 = new Label();
            this.button2 = new Button();
            this.button3 = new Button();
            this.button4 = new Button();
            this.SuspendLayout();
            //
            // button1
            //
            this.button1.BackColor = Color.FromArgb(178, 194, 219);
            this.button1.FlatAppearance.BorderSize = 0;
            this.button1.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 53, 136);
            this.button1.FlatStyle = FlatStyle.Flat;
            this.button1.Font = new Font("Arial", 12F);
            this.button1.Location = new Point(896, 730);
            this.button1.Name = "button1";
            this.button1.Size = new Size(128, 38);
            this.button1.TabIndex = 0;
            this.button1.Text = "-Back";
            this.button1.UseVisualStyleBackColor = false;
            this.button1.Click += new EventHandler(this.button1_Click);
            //
            // richTextBox1
            //
            this.richTextBox1.BorderStyle = BorderStyle.None;
            this.richTextBox1.Font = new Font("Courier New", 9.75F);
            this.richTextBox1.Location = new Point(97, 223);
            this.richTextBox1.Name = "richTextBox1";
            this.richTextBox1.Size = new Size(830, 416);
            this.richTextBox1.TabIndex = 1;
            this.richTextBox1.Text = "";
            //
            // label7
            //
            this.label7.BackColor = Color.Transparent;
            this.label7.Font = new Font("Arial", 13F);
            this.label7.ForeColor = Color.White;
            this.label7.Location = new Point(0, 0);
            this.label7.Name = "label7";
            this.label7.Size = new Size(1024, 39);
            this.label7.TabIndex = 21;
            this.label7.Text = "-Financial Department";
            this.label7.TextAlign = ContentAlignment.MiddleCenter;
            //
            // button2
            //
            this.button2.BackColor = Color.Transparent;
            this.button2.FlatAppearance.BorderSize = 0;
            this.button2.FlatAppearance.MouseDownBackColor = Color.Transparent;
            this.button2.FlatAppearance.MouseOverBackColor = Color.Transparent;
            this.button2.FlatStyle = FlatStyle.Flat;
            this.button2.Font = new Font("Courier New", 12F, FontStyle.Bold);
            this.button2.Location = new Point(57, 72);
            this.button2.Name = "button2";
            this.button2.Size = new Size(207, 47);
            this.button2.TabIndex = 22;
            this.button2.Text = "-FINANCIAL REPORT";
            this.button2.UseVisualStyleBackColor = false;
            this.button2.MouseLeave += new EventHandler(this.button2_MouseLeave);
            this.button2.Click += new EventHandler(this.button2_Click);
            this.button2.MouseEnter += new EventHandler(this.button2_MouseEnter);
            //
            // button3
            //
            this.button3.BackColor = Color.Transparent;
            this.button3.FlatAppearance.BorderSize = 0;
            this.button3.FlatAppearance.MouseDownBackColor = Color.Transparent;
            this.button3.FlatAppearance.MouseOverBackColor = Color.Transparent;
            this.button3.FlatStyle = FlatStyle.Flat;
            this.button3.Font = new Font("Courier New", 12F, FontStyle.Bold);
            this.button3.Location = new Point(291, 72);
            this.button3.Name = "button3";
            this.button3.Size = new Size(207, 47);
            this.button3.TabIndex = 23;
            this.button3.Text = "-WEEKLY REPORT";
            this.button3.UseVisualStyleBackColor = false;
            this.button3.MouseLeave += new EventHandler(this.button3_MouseLeave);
            this.button3.Click += new EventHandler(this.button3_Click);
            this.button3.MouseEnter += new EventHandler(this.button3_MouseEnter);
            //
            // button4
            //
            this.button4.BackColor = Color.Transparent;
            this.button4.FlatAppearance.BorderSize = 0;
            this.button4.FlatAppearance.MouseDownBackColor = Color.Transparent;
            this.button4.FlatAppearance.MouseOverBackColor = Color.Transparent;
            this.button4.FlatStyle = FlatStyle.Flat;
            this.button4.Font = new Font("Courier New", 12F, FontStyle.Bold);
            this.button4.Location = new Point(523, 72);
            this.button4.Name = "button4";
            this.button4.Size = new Size(207, 47);
            this.button4.TabIndex = 24;
            this.button4.Text = "-CASHFLOW";
            this.button4.UseVisualStyleBackColor = false;
            this.button4.MouseLeave += new EventHandler(this.button4_MouseLeave);
            this.button4.Click += new EventHandler(this.button4_Click);
            this.button4.MouseEnter += new EventHandler(this.button4_MouseEnter);
            //
            // frmFinancialDeptMain
            //
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackgroundImageLayout = ImageLayout.Stretch;
            this.ClientSize = new Size(1024, 768);
            this.Controls.Add(this.button4);
            this.Controls.Add(this.button3);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.richTextBox1);
            this.Controls.Add(this.button1);
            this.DoubleBuffered = true;
            this.FormBorderStyle = FormBorderStyle.None;
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.Name = "frmFinancialDeptMain";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "frmFinancialDept";
            this.Activated += new EventHandler(this.frmFinancialDept_Activated);
            this.Layout += new LayoutEventHandler(this.frmFinancialDept_Layout);
            this.ResumeLayout(false);
        }

        //----------------------------------------------------
        public frmFinancialDeptMain()
        {
            InitializeComponent();

            // The all-entries report is the starting tab, which matches the first-tab bitmap that
            // showScreen loads for it.
            reportMode = repModes.all;
            // This must be assigned before the showScreen call below, which loads the background
            // through it; with the order swapped, that call would dereference a null field.
            rcManager = new resLoader("CPScreens01.dll");

            // This sets only the tab background. The report text is filled by the Layout handler
            // when the form is first laid out.
            showScreen(reportMode);
        }

        //----------------------------------------------------
        private void button1_Click(object sender, EventArgs e)
        {
            // The company screen is shown before this form hides. This form is hidden rather than
            // closed, so the instance is reused.
            Program.frmCompany.Show();
            this.Hide();
        }

        //----------------------------------------------------
        private void frmFinancialDept_Layout(object sender, LayoutEventArgs e)
        {
            // The report is rebuilt on every layout pass, so it shows current figures whenever the
            // form is shown or laid out again.
            showReport(reportMode);
        }

        //----------------------------------------------------
        private void frmFinancialDept_Activated(object sender, EventArgs e)
        {
            // Captions are reloaded from the message catalogue on each activation, replacing the
            // designer texts.
            button1.Text = MsgFile.MsgMgr.getMsg("frmFinancialDept_button1");
            // The tab captions and the title are upper-cased after lookup, while the Back caption
            // keeps the catalogue's casing.
            button2.Text =
              MsgFile.MsgMgr.getMsg("frmFinancialDept_FinancialReport").ToUpper();
            button3.Text =
              MsgFile.MsgMgr.getMsg("frmFinancialDept_WeeklyReport").ToUpper();
            button4.Text =
              MsgFile.MsgMgr.getMsg("frmFinancialDept_Cashflow").ToUpper();
            label7.Text =
              MsgFile.MsgMgr.getMsg("moduleFinancialDepartment").ToUpper();
        }

        //------------------------------------------------------
        private void setMouseHand()
        {
            // The cursor is set on the form itself, and the matching MouseLeave handler restores
            // it.
            this.Cursor = Cursors.Hand;
        }

        //------------------------------------------------------
        private void setMouseDefault()
        {
            this.Cursor = Cursors.Default;
        }

        //------------------------------------------------------
        private void button2_MouseEnter(object sender, EventArgs e)
        {
            // Each tab button pairs MouseEnter with setMouseHand and MouseLeave with
            // setMouseDefault, so the hand cursor shows only while the pointer is over a tab.
            setMouseHand();
        }

        private void button2_MouseLeave(object sender, EventArgs e)
        {
            setMouseDefault();
        }

        private void button3_MouseEnter(object sender, EventArgs e)
        {
            setMouseHand();
        }

        private void button3_MouseLeave(object sender, EventArgs e)
        {
            setMouseDefault();
        }

        private void button4_MouseEnter(object sender, EventArgs e)
        {
            setMouseHand();
        }

        private void button4_MouseLeave(object sender, EventArgs e)
        {
            setMouseDefault();
        }

        //------------------------------------------------------
        private void showScreen(repModes thisMode)
        {
            // Example: repModes.weekly has enum value 2 but loads the tab2 bitmap, because the
            // bitmap number follows the on-screen position and weekly is the second tab.
            switch (thisMode)
            {
                case repModes.cashflow:
                    this.BackgroundImage =
                      rcManager.LoadImage("files3tab3selected.bmp");
                    break;

                case repModes.weekly:
                    this.BackgroundImage =
                      rcManager.LoadImage("files3tab2selected.bmp");
                    break;

                // Any unrecognised mode falls back to the all-entries tab.
                case repModes.all:
                default:
                    this.BackgroundImage =
                      rcManager.LoadImage("files3tab1selected.bmp");
                    break;
            } // switch
        }

        //------------------------------------------------------
        private void showReport(repModes thisMode)
        {
            // A fresh list is used for every call, so the report methods append to an empty list.
            List<string> lTxt = new List<string>();

            switch (thisMode)
            {
                case repModes.cashflow:
                    // Each report method gets the list by ref and adds its lines. The data is read
                    // through CPPlayer.PlayerFinances when the call is made, so the text reflects
                    // the player's state at that moment.
                    CPPlayer.PlayerFinances.cashflow.show(ref lTxt);
                    break;

                case repModes.weekly:
                    CPPlayer.PlayerFinances.weeklyReport.show(ref lTxt);
                    break;

                case repModes.all:
                default:
                    CPPlayer.PlayerFinances.showEntries(ref lTxt);
                    break;
            } // switch

            // Lines replaces the whole content.
            richTextBox1.Clear();
            // If the report method adds no lines, the box is left blank.
            richTextBox1.Lines = lTxt.ToArray();
        }

        //------------------------------------------------------
        private void updatePage(repModes thisMode)
        {
            // The background comes first and the report second. Both take the same mode, so the
            // highlighted tab and the text always match.
            showScreen(thisMode);
            showReport(thisMode);
        }

        //------------------------------------------------------
        private void button2_Click(object sender, EventArgs e)
        {
            // Clicking the active tab does nothing, which avoids reloading the bitmap and
            // rebuilding the report.
            if (reportMode == repModes.all)
                return;

            // reportMode is set before updatePage, so later Layout passes rebuild this same report
            // rather than the previous one.
            reportMode = repModes.all;
            updatePage(reportMode);
        }

        //----------------------------------------------------
        private void button3_Click(object sender, EventArgs e)
        {
            if (reportMode == repModes.weekly)
                return;

            // This is the same pattern as the first tab, applied to the second on-screen tab, the
            // weekly report.
            reportMode = repModes.weekly;
            updatePage(reportMode);
        }

        //----------------------------------------------------
        private void button4_Click(object sender, EventArgs e)
        {
            if (reportMode == repModes.cashflow)
                return;

            // Cashflow is the third tab on screen, so showScreen draws it with the tab3 bitmap.
            reportMode = repModes.cashflow;
            updatePage(reportMode);
        }
    }
}
