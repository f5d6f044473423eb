/*
 * Modal dialog that lets the user pick a row size (small, medium or large) with three radio
 * buttons in a group box. Callers set RowSize to check the matching button. Each button's
 * CheckedChanged event runs RowSize_Changed, which writes the chosen size into mRowSize, and
 * callers read it back through the same property. Layout and text come from the form's resources.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace Autodesk.Takeoff.Utilities.Controls
{
    public class DisplayOptionsDlg : Form
    {
        private IContainer components;
        private GroupBox mRowSizeGroupBox;
        private RadioButton mRadioButtonSamll;
        private RadioButton mRadioButtonLarge;
        private RadioButton mRadioButtonMedium;
        private Button mButtonOK;
        private Button mButtonCancel;
        /// <summary>
        /// Starts at the enum's default value. The Medium button is checked before its handler is
        /// attached, so it does not set this field.
        /// </summary>
        private RowSize mRowSize;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DisplayOptionsDlg));
            this.mRowSizeGroupBox = new System.Windows.Forms.GroupBox();
            this.mRadioButtonLarge = new System.Windows.Forms.RadioButton();
            this.mRadioButtonMedium = new System.Windows.Forms.RadioButton();
            this.mRadioButtonSamll = new System.Windows.Forms.RadioButton();
            this.mButtonOK = new System.Windows.Forms.Button();
            this.mButtonCancel = new System.Windows.Forms.Button();
            this.mRowSizeGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // mRowSizeGroupBox
            // 
            this.mRowSizeGroupBox.Controls.Add(this.mRadioButtonLarge);
            this.mRowSizeGroupBox.Controls.Add(this.mRadioButtonMedium);
            this.mRowSizeGroupBox.Controls.Add(this.mRadioButtonSamll);
            resources.ApplyResources(this.mRowSizeGroupBox, "mRowSizeGroupBox");
            this.mRowSizeGroupBox.Name = "mRowSizeGroupBox";
            this.mRowSizeGroupBox.TabStop = false;
            // 
            // mRadioButtonLarge
            // 
            resources.ApplyResources(this.mRadioButtonLarge, "mRadioButtonLarge");
            this.mRadioButtonLarge.Name = "mRadioButtonLarge";
            this.mRadioButtonLarge.Tag = "";
            this.mRadioButtonLarge.UseVisualStyleBackColor = true;
            this.mRadioButtonLarge.CheckedChanged += new System.EventHandler(this.RowSize_Changed);
            // 
            // mRadioButtonMedium
            // 
            resources.ApplyResources(this.mRadioButtonMedium, "mRadioButtonMedium");
            this.mRadioButtonMedium.Checked = true;
            this.mRadioButtonMedium.Name = "mRadioButtonMedium";
            this.mRadioButtonMedium.TabStop = true;
            this.mRadioButtonMedium.Tag = "";
            this.mRadioButtonMedium.UseVisualStyleBackColor = true;
            this.mRadioButtonMedium.CheckedChanged += new System.EventHandler(this.RowSize_Changed);
            // 
            // mRadioButtonSamll
            // 
            resources.ApplyResources(this.mRadioButtonSamll, "mRadioButtonSamll");
            this.mRadioButtonSamll.Name = "mRadioButtonSamll";
            this.mRadioButtonSamll.Tag = "";
            this.mRadioButtonSamll.UseVisualStyleBackColor = true;
            this.mRadioButtonSamll.CheckedChanged += new System.EventHandler(this.RowSize_Changed);
            // 
            // mButtonOK
            // 
            this.mButtonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.mButtonOK, "mButtonOK");
            this.mButtonOK.Name = "mButtonOK";
            this.mButtonOK.UseVisualStyleBackColor = true;
            // 
            // mButtonCancel
            // 
            this.mButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.mButtonCancel, "mButtonCancel");
            this.mButtonCancel.Name = "mButtonCancel";
            this.mButtonCancel.UseVisualStyleBackColor = true;
            // 
            // DisplayOptionsDlg
            // 
            this.AcceptButton = this.mButtonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.mButtonCancel;
            this.Controls.Add(this.mButtonCancel);
            this.Controls.Add(this.mButtonOK);
            this.Controls.Add(this.mRowSizeGroupBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DisplayOptionsDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.mRowSizeGroupBox.ResumeLayout(false);
            this.mRowSizeGroupBox.PerformLayout();
            this.ResumeLayout(false);

        }

        public DisplayOptionsDlg()
        {
            InitializeComponent();
        }

        private void RowSize_Changed(object sender, EventArgs e)
        {
            RadioButton button = sender as RadioButton;
            if (button != null)
            {
                // Unchecking the old button also raises CheckedChanged, so only the newly checked
                // button updates the size.
                if (button.Checked)
                {
                    // Matches on control Name, so renaming a button without changing these strings
                    // sends its choice to the Medium default.
                    switch (button.Name)
                    {
                        case "mRadioButtonSamll":
                            mRowSize = RowSize.Small;
                            break;
                        case "mRadioButtonMedium":
                            mRowSize = RowSize.Medium;
                            break;
                        case "mRadioButtonLarge":
                            mRowSize = RowSize.Large;
                            break;
                        default:
                            mRowSize = RowSize.Medium;
                            break;
                    }
                }
            }
        }

        public RowSize RowSize
        {
            get { return mRowSize; }
            set
            {
                mRowSize = value;
                // Checking a button that was not already checked raises RowSize_Changed, which
                // stores the same size again. An unknown value checks Medium but leaves mRowSize
                // holding the raw value.
                switch (mRowSize)
                {
                    case RowSize.Small:
                        mRadioButtonSamll.Checked = true;
                        break;
                    case RowSize.Medium:
                        mRadioButtonMedium.Checked = true;
                        break;
                    case RowSize.Large:
                        mRadioButtonLarge.Checked = true;
                        break;
                    default:
                        mRadioButtonMedium.Checked = true;
                        break;
                }

            }
        }

    }
}
