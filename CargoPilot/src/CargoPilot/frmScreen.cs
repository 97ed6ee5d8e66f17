/*
 * Base form for the office screens, giving each one the same borderless 1024x768 layout, caption
 * and Back button. Subclasses place their controls with add, addButton or addLabel, and each text
 * key they pass is stored with its control in _texts. Every time the form becomes visible, each
 * stored key is looked up again through MsgMgr.getMsg, the caption is upper-cased, and then the
 * showScreen hook lets the subclass fill in its content.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using MsgFile;

namespace CargoPilot
{
    /// <summary>
    /// The look the office screens share with the financial department: 1024x768 without border,
    /// the caption at the top, Back at the bottom right and the text in a fixed-width box. Texts
    /// come from the message file each time the screen is shown.
    /// </summary>
    public class frmScreen : Form
    {
        protected Label caption = new Label();
        protected Button buttonBack;
        protected RichTextBox textBox = new RichTextBox();
        /// <summary>
        /// Each control is paired with its message key and refilled in list order on every showing;
        /// a control added with a null key is left out, so its text stays whatever code sets.
        /// </summary>
        List<KeyValuePair<Control, string>> _texts = new List<KeyValuePair<Control, string>>();

        public frmScreen(string captionKey)
        {
            ClientSize = new Size(1024, 768);
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            BackColor = Color.FromArgb(178, 194, 219);
            caption.SetBounds(0, 0, 1024, 39);
            caption.BackColor = Color.FromArgb(0, 53, 136);
            caption.Font = new Font("Arial", 13F);
            caption.ForeColor = Color.White;
            caption.TextAlign = ContentAlignment.MiddleCenter;
            textBox.SetBounds(20, 60, 560, 650);
            textBox.Font = new Font("Courier New", 9.75F);
            textBox.ReadOnly = true;
            Controls.Add(caption);
            Controls.Add(textBox);
            _texts.Add(new KeyValuePair<Control, string>(caption, captionKey));
            // Going through addButton registers Back's text and names the button after its key.
            // The narrower width of 128 puts it flush with the corner: 896+128=1024 and
            // 730+38=768.
            buttonBack = addButton("Buttons_Back", 896, 730, delegate { goBack(); });
            buttonBack.Width = 128;
            // This also fires when the form hides, hence the early return. Texts are refreshed
            // before showScreen runs, so a subclass can still overwrite them there.
            VisibleChanged += delegate
            {
                if (!Visible)
                    return;
                foreach (KeyValuePair<Control, string> text in _texts)
                    text.Key.Text = MsgMgr.getMsg(text.Value);
                // The loop above has just reset the caption from its key, so the upper-casing has
                // to come after it.
                caption.Text = caption.Text.ToUpper();
                showScreen();
            };
        }

        // fills the screen each time it is shown
        protected virtual void showScreen()
        {
        }

        // Back: the main office
        protected virtual void goBack()
        {
            Program.frmMain.Show();
            Hide();
        }

        /// <summary>
        /// Replaces the box's whole content rather than appending to it.
        /// </summary>
        protected void showLines(List<string> lines)
        {
            textBox.Lines = lines.ToArray();
        }

        /// <summary>
        /// Shows the shared message box modally with a single OK button (the second label is empty)
        /// and blocks until the box closes.
        /// </summary>
        protected void tell(string msg)
        {
            CPMessageBox.set(msg, MsgMgr.getMsg("Buttons_OK"), "");
            Program.frmMsgBox.ShowDialog();
        }

        /// <summary>
        /// Every control placed this way gets Arial 10 and the given bounds; it is returned with
        /// its own type so the caller can keep setting it up.
        /// </summary>
        protected T add<T>(T control, string textKey, int x, int y, int width, int height) where T : Control
        {
            control.SetBounds(x, y, width, height);
            control.Font = new Font("Arial", 10F);
            if (textKey != null)
                _texts.Add(new KeyValuePair<Control, string>(control, textKey));
            Controls.Add(control);
            return control;
        }

        protected Button addButton(string textKey, int x, int y, EventHandler click)
        {
            Button button = add(new Button(), textKey, x, y, 190, 38);
            // Naming the button after its key lets it be found by that key, as Controls.Find does
            // in Game.Click.
            button.Name = textKey;
            button.BackColor = Color.FromArgb(0, 53, 136);
            button.ForeColor = Color.White;
            button.FlatStyle = FlatStyle.Flat;
            button.Click += click;
            return button;
        }

        protected void addLabel(string textKey, int x, int y)
        {
            add(new Label(), textKey, x, y, 200, 20);
        }
    }
}
