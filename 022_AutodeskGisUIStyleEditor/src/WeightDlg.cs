/*
 * Modal dialog asking for one line weight, with a numeric box and OK and Cancel buttons; the
 * caller shows it, checks for DialogResult.OK and then reads Weight.
 */
using System;
using System.Windows.Forms;

namespace Autodesk.Gis.UI.StyleEditor
{
    /// <summary>
    /// Asks for a line weight that the list of standard weights does not hold.
    /// </summary>
    public class WeightDlg : Form
    {
        private NumericUpDown numericWeight;

        public WeightDlg(string title, double weight)
        {
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(220, 70);

            numericWeight = new NumericUpDown();
            numericWeight.DecimalPlaces = 2;
            numericWeight.Increment = 0.05m;
            numericWeight.Maximum = 1000;
            numericWeight.Location = new System.Drawing.Point(10, 10);
            numericWeight.Width = 200;
            // NumericUpDown throws when Value lies outside Minimum (0 by default) and Maximum, so
            // the start value is clamped first; e.g. -3 shows as 0 and 2500 as 1000.
            numericWeight.Value = Math.Min(numericWeight.Maximum, Math.Max(0, (decimal)weight));

            Button ok = new Button();
            ok.Text = "OK";
            ok.DialogResult = DialogResult.OK;
            ok.Location = new System.Drawing.Point(54, 40);
            Button cancel = new Button();
            cancel.Text = LocalizedStrings.GetString("CloseButton.Title.Cancel");
            cancel.DialogResult = DialogResult.Cancel;
            cancel.Location = new System.Drawing.Point(135, 40);

            Controls.AddRange(new Control[] { numericWeight, ok, cancel });
            // Enter presses OK and Escape presses Cancel; each button's DialogResult closes the
            // form.
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>
        /// The weight entered, never negative.
        /// </summary>
        public double Weight
        {
            // Reads the box whenever it is called, so after Cancel it returns whatever was typed
            // or the clamped start value.
            get { return (double)numericWeight.Value; }
        }
    }
}
