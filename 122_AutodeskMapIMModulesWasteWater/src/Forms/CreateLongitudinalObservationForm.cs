/*
 * Dialog that asks for the length of a longitudinal observation starting at a given position, and
 * accepts it only if it is positive and ends before the inspection length. Keystrokes are limited
 * to digits, the current culture's decimal separator and backspace. Each text change is converted
 * into the length field, and the OK click checks that value against the position and the
 * inspection length. Callers read Length after the dialog returns OK.
 */
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Modules.WasteWater.Forms
{
    public class CreateLongitudinalObservationForm : Form
    {
        /// <summary>
        /// Holds the last value that parsed. It keeps its previous value when the text box is
        /// cleared or its text fails to convert.
        /// </summary>
        double length;
        double position;

        /// <summary>
        /// Upper bound checked in btnOk_Click: the observation must end strictly before this value.
        /// </summary>
        double inspectionLength;
        private System.ComponentModel.IContainer components;
        private Label label1;
        private TextBox tbxLength;
        private Button btnOk;
        private Button btnCancel;
        Regex r = new Regex("^\\d+\\.?\\d+$");

        public CreateLongitudinalObservationForm(double position, double inspectionLength)
        {
            this.InitializeComponent();
            this.position = position;
            this.inspectionLength = inspectionLength;
        }

        /// <summary>
        /// The input handlers are attached on Load rather than in the constructor, so they are only
        /// active once the form is shown.
        /// </summary>
        private void CreateLongitudinalObservationForm_Load(object sender, System.EventArgs e)
        {
            this.tbxLength.KeyPress += new KeyPressEventHandler(tbxLength_KeyPress);
            this.tbxLength.TextChanged += new System.EventHandler(tbxLength_TextChanged);
        }

        private void tbxLength_TextChanged(object sender, System.EventArgs e)
        {
            // Empty text is skipped, so clearing the box leaves the previously parsed length in
            // place.
            if (this.tbxLength.Text != "")
            {
                try
                {
                    this.length = System.Convert.ToDouble(this.tbxLength.Text);
                }
                catch (System.FormatException)
                {
                    System.Windows.Forms.MessageBox.Show(Properties.Resources.MessageBoxTextInvalidNumber);
                    // Drops the last character. The shorter text raises TextChanged again and is
                    // converted once more.
                    this.tbxLength.Text = this.tbxLength.Text.Substring(0, this.tbxLength.Text.Length - 1);
                    this.tbxLength.SelectionStart = this.tbxLength.Text.Length;
                }
            }
        }

        private void tbxLength_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Pasted text does not pass through this filter, which is why tbxLength_TextChanged
            // also handles text that cannot be converted.
            if ((e.KeyChar >= '0' && e.KeyChar <= '9') || System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator.Equals(System.Convert.ToString(e.KeyChar)) || (e.KeyChar == System.Convert.ToChar(Keys.Back)))
            {
                e.Handled = false;
            }
            else
            {
                e.Handled = true;
            }
        }

        #region public properties

        #region Length

        public double Length
        {
            get { return this.length; }
        }

        #endregion

        #endregion

        #region event handlers

        #region btnOk_Click

        private void btnOk_Click(object sender, System.EventArgs e)
        {
            // Example: with position 10 and inspection length 50, a length of 40 is rejected (10 +
            // 40 >= 50) and 39 is accepted. Setting DialogResult to Cancel replaces the OK result
            // that btnOk assigns before Click runs, so the modal dialog closes as cancelled.
            if (this.length <= 0 || (this.position + this.Length) >= this.inspectionLength)
            {
                System.Windows.Forms.MessageBox.Show(
                    Properties.Resources.MessageInvalidLongitudinalOBVLength,
                    Properties.Resources.Warning);
                this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            }
        }

        #endregion

        #endregion

        #region Dispose

        /// <summary>
        /// Disposes the resources
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CreateLongitudinalObservationForm));
            this.label1 = new System.Windows.Forms.Label();
            this.tbxLength = new System.Windows.Forms.TextBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // tbxLength
            // 
            resources.ApplyResources(this.tbxLength, "tbxLength");
            this.tbxLength.Name = "tbxLength";
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.Name = "btnOk";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // CreateLongitudinalObservationForm
            // 
            this.AcceptButton = this.btnOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.tbxLength);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "CreateLongitudinalObservationForm";
            this.Load += new System.EventHandler(this.CreateLongitudinalObservationForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }

}
