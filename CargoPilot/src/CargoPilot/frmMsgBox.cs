/*
 * Acts as a shared dialog box whose texts are read from CPMessageBox each time its visibility
 * changes. It writes the pressed button, 1 or 2, back to CPMessageBox.buttonPress and sets
 * DialogResult to end the dialog.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CargoPilot
{
    /// <summary>
    /// Shows CPMessageBox.mainText with one or two buttons and hands back the one pressed.
    /// </summary>
    public class frmMsgBox : Form
    {
        Label label1 = new Label();
        Button button1 = new Button();
        Button button2 = new Button();

        public frmMsgBox()
        {
            ClientSize = new Size(420, 170);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            // The form has no control box, so its buttons are the way to close it.
            ControlBox = false;
            ShowInTaskbar = false;
            Text = "Cargo Pilot";
            label1.SetBounds(15, 15, 390, 100);
            label1.Font = new Font("Arial", 11F);
            label1.TextAlign = ContentAlignment.MiddleCenter;
            button1.Name = "button1";
            button1.SetBounds(290, 125, 115, 32);
            button1.Click += delegate { close(1); };
            button2.Name = "button2";
            button2.SetBounds(165, 125, 115, 32);
            button2.Click += delegate { close(2); };
            Controls.AddRange(new Control[] { label1, button1, button2 });
            // Enter presses button1, so the default answer is 1.
            AcceptButton = button1;
            VisibleChanged += delegate
            {
                label1.Text = CPMessageBox.mainText;
                button1.Text = CPMessageBox.button1Text;
                button2.Text = CPMessageBox.button2Text;
                // An empty second text hides button2, which leaves a box with a single button.
                button2.Visible = CPMessageBox.button2Text != "";
            };
        }

        void close(int button)
        {
            CPMessageBox.buttonPress = button;
            // Setting DialogResult closes a form that was shown with ShowDialog.
            DialogResult = DialogResult.OK;
        }
    }
}
