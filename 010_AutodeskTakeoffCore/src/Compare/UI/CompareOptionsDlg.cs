/*
 * A modal dialog where the user picks the sheet-compare addition and deletion colors plus one
 * opacity that both share. Initialize shows the starting colors as opaque swatches and derives the
 * opacity text from the addition color's alpha. On OK, each color whose value now differs is
 * rebuilt with the parsed alpha, written to the settings if any, and recorded in ChangedColors.
 * Unparseable opacity text shows an error and keeps the dialog open.
 */
namespace Autodesk.Takeoff.Core.Compare.UI
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Globalization;

    using System.Windows.Forms;

    using Autodesk.Takeoff.Common.Data;
    using Autodesk.Takeoff.Common.Interfaces;
    using Autodesk.Takeoff.Utilities.Color;
    using Autodesk.Takeoff.Utilities.Controls;

	public class CompareOptionsDlg : Form
	{
        private IContainer components;
        private GroupBox mGrpColor;
        private Button mBtnOK;
        private Button mBtnCancel;
        private Label mLblOpacity;
        private Label mLblDeletions;
        private Label mLblAdditions;
        private ColorButton mClbAdditions;
        private ColorButton mClbDeletions;
        private PercentageComboBox mComboBoxOpacity;
        /// <summary>
        /// May be null; then colors are only recorded in ChangedColors, not stored.
        /// </summary>
        private ITakeoffSettings mLocalSettings;

		/// <summary>
		/// With null settings the starting colors stay at the Green and Red field defaults.
		/// </summary>
		public CompareOptionsDlg(ITakeoffSettings localSettings)
        {
            if (localSettings != null)
            {
                mOriginalAdditionColor = localSettings.SheetCompareAdditionColor;
                mOriginalDeletionColor = localSettings.SheetCompareDeletionColor;
            }
            Initialize(localSettings);
        }

        /// <summary>
        /// Lets the caller supply starting colors that differ from those held in the settings.
        /// </summary>
        public CompareOptionsDlg(ITakeoffSettings localSettings, Color originalAdditionColor,
            Color originalDeletionColor)
        {
            mOriginalAdditionColor = originalAdditionColor;
            mOriginalDeletionColor = originalDeletionColor;

            Initialize(localSettings);
        }

        /// <summary>
        /// Filled only by a successful OK; holds ARGB ints keyed by difference type and is empty
        /// after Cancel.
        /// </summary>
        public Dictionary<DifferenceType, int> ChangedColors
        {
            get { return mChangedColors; }
        }

        /// <summary>
        /// Field initializers have already run, so the percent symbol and default colors are ready
        /// here.
        /// </summary>
        private void Initialize(ITakeoffSettings localSettings)
        {
            InitializeComponent();
            mLocalSettings = localSettings;

            // Alpha is forced to 255 because transparency is edited separately through the opacity
            // combo.
            mClbAdditions.Color = Color.FromArgb(255, mOriginalAdditionColor);
            mClbDeletions.Color = Color.FromArgb(255, mOriginalDeletionColor);

            // Only the addition color's alpha seeds the opacity; on OK the deletion color gets
            // that same alpha.
            mComboBoxOpacity.Text = OpacityConvertor.AlphaToOpacity(mOriginalAdditionColor.A).ToString(CultureInfo.InvariantCulture) + mPercentSymbol;

        }

        private bool ApplyDeletionColorChanged()
        {
            if (Alpha < 0)
            {
                return false;
            }

            if (mLocalSettings != null)
            {
                mLocalSettings.SheetCompareDeletionColor = Color.FromArgb(Alpha, mClbDeletions.Color);
            }
            // Dictionary.Add throws if the key already exists.
            mChangedColors.Add(DifferenceType.Deletion, Color.FromArgb(Alpha, mClbDeletions.Color).ToArgb());

            return true;
        }

        private bool ApplyAdditionColorChanged()
        {
            if (Alpha < 0)
            {
                return false;
            }
            if (mLocalSettings != null)
            {
                mLocalSettings.SheetCompareAdditionColor = Color.FromArgb(Alpha, mClbAdditions.Color);
            }
            mChangedColors.Add(DifferenceType.Addition, Color.FromArgb(Alpha, mClbAdditions.Color).ToArgb());

            return true;
        }

        /// <summary>
        /// Returns -1 when the text cannot be parsed; for example "50%" splits to "50", which goes
        /// through OpacityConvertor.
        /// </summary>
        private int Alpha
        {
            get
            {
                int alpha = -1;

                // Splits on the first character of the current culture's percent symbol, so text
                // both with and without the sign parses.
                string[] strs = mComboBoxOpacity.Text.Split(new[] { mPercentSymbol.ToCharArray()[0] });
                int opacity;
                if (strs.Length > 0 && int.TryParse(strs[0], out opacity))
                {
                    alpha = OpacityConvertor.OpacityToAlpha((byte)opacity);
                }

                return alpha;
            }
        }

        /// <summary>
        /// An unparseable opacity counts as a change so that OK reaches the apply step, which then
        /// reports the failure.
        /// </summary>
        private bool AdditionColorChanged()
        {
            return Alpha < 0 || mOriginalAdditionColor != Color.FromArgb(Alpha, mClbAdditions.Color);
        }

        private bool DeletionColorChanged()
        {
            return Alpha < 0 || mOriginalDeletionColor != Color.FromArgb(Alpha, mClbDeletions.Color);
        }

        /// <summary>
        /// Both colors share one Alpha, so if the addition step fails the deletion step is skipped
        /// by the changed flag.
        /// </summary>
        private void mBtnOK_Click(object sender, System.EventArgs e)
        {
            bool changed = true;
            if (AdditionColorChanged())
            {
                if (changed)
                {
                    changed = ApplyAdditionColorChanged();
                }
            }
            
            if (DeletionColorChanged())
            {
                if (changed)
                {
                    changed = ApplyDeletionColorChanged();
                }
            }

            // The form keeps DialogResult.None, so the dialog stays open for correction.
            if (!changed)
            {
                ErrMsgReporter.ShowExcliamMsgBox(Core.Properties.Resources.STR_COMPAREOPTIONS_FAILED);

                return;
            }

            // Setting DialogResult is what lets the caller tell OK from Cancel, which the designer
            // wires to DialogResult.Cancel.
            DialogResult = DialogResult.OK;
            Close();
        }


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CompareOptionsDlg));
            this.mGrpColor = new System.Windows.Forms.GroupBox();
            this.mComboBoxOpacity = new Autodesk.Takeoff.Utilities.Controls.PercentageComboBox();
            this.mClbDeletions = new Autodesk.Takeoff.Utilities.Controls.ColorButton();
            this.mClbAdditions = new Autodesk.Takeoff.Utilities.Controls.ColorButton();
            this.mLblOpacity = new System.Windows.Forms.Label();
            this.mLblDeletions = new System.Windows.Forms.Label();
            this.mLblAdditions = new System.Windows.Forms.Label();
            this.mBtnOK = new System.Windows.Forms.Button();
            this.mBtnCancel = new System.Windows.Forms.Button();
            this.mGrpColor.SuspendLayout();
            this.SuspendLayout();
            // 
            // mGrpColor
            // 
            this.mGrpColor.Controls.Add(this.mComboBoxOpacity);
            this.mGrpColor.Controls.Add(this.mClbDeletions);
            this.mGrpColor.Controls.Add(this.mClbAdditions);
            this.mGrpColor.Controls.Add(this.mLblOpacity);
            this.mGrpColor.Controls.Add(this.mLblDeletions);
            this.mGrpColor.Controls.Add(this.mLblAdditions);
            resources.ApplyResources(this.mGrpColor, "mGrpColor");
            this.mGrpColor.Name = "mGrpColor";
            this.mGrpColor.TabStop = false;
            // 
            // mComboBoxOpacity
            // 
            this.mComboBoxOpacity.ErrorMsg = Autodesk.Takeoff.Core.Properties.Resources.STR_OBJECTOPACITY_ERRMSG;
            this.mComboBoxOpacity.Items.AddRange(new object[] {
            resources.GetString("mComboBoxOpacity.Items"),
            resources.GetString("mComboBoxOpacity.Items1"),
            resources.GetString("mComboBoxOpacity.Items2"),
            resources.GetString("mComboBoxOpacity.Items3"),
            resources.GetString("mComboBoxOpacity.Items4"),
            resources.GetString("mComboBoxOpacity.Items5"),
            resources.GetString("mComboBoxOpacity.Items6"),
            resources.GetString("mComboBoxOpacity.Items7"),
            resources.GetString("mComboBoxOpacity.Items8"),
            resources.GetString("mComboBoxOpacity.Items9")});
            resources.ApplyResources(this.mComboBoxOpacity, "mComboBoxOpacity");
            this.mComboBoxOpacity.MinValue = 10;
            this.mComboBoxOpacity.Name = "mComboBoxOpacity";
            // 
            // mClbDeletions
            // 
            this.mClbDeletions.BackColor = System.Drawing.Color.White;
            this.mClbDeletions.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.mClbDeletions.Color = System.Drawing.Color.White;
            this.mClbDeletions.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            resources.ApplyResources(this.mClbDeletions, "mClbDeletions");
            this.mClbDeletions.Name = "mClbDeletions";
            // 
            // mClbAdditions
            // 
            this.mClbAdditions.BackColor = System.Drawing.Color.White;
            this.mClbAdditions.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.mClbAdditions.Color = System.Drawing.Color.White;
            this.mClbAdditions.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            resources.ApplyResources(this.mClbAdditions, "mClbAdditions");
            this.mClbAdditions.Name = "mClbAdditions";
            // 
            // mLblOpacity
            // 
            resources.ApplyResources(this.mLblOpacity, "mLblOpacity");
            this.mLblOpacity.Name = "mLblOpacity";
            // 
            // mLblDeletions
            // 
            resources.ApplyResources(this.mLblDeletions, "mLblDeletions");
            this.mLblDeletions.Name = "mLblDeletions";
            // 
            // mLblAdditions
            // 
            resources.ApplyResources(this.mLblAdditions, "mLblAdditions");
            this.mLblAdditions.Name = "mLblAdditions";
            // 
            // mBtnOK
            // 
            resources.ApplyResources(this.mBtnOK, "mBtnOK");
            this.mBtnOK.Name = "mBtnOK";
            this.mBtnOK.UseVisualStyleBackColor = true;
            this.mBtnOK.Click += new System.EventHandler(this.mBtnOK_Click);
            // 
            // mBtnCancel
            // 
            this.mBtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.mBtnCancel, "mBtnCancel");
            this.mBtnCancel.Name = "mBtnCancel";
            this.mBtnCancel.UseVisualStyleBackColor = true;
            // 
            // CompareOptionsDlg
            // 
            this.AcceptButton = this.mBtnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.mBtnCancel;
            this.Controls.Add(this.mBtnCancel);
            this.Controls.Add(this.mBtnOK);
            this.Controls.Add(this.mGrpColor);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CompareOptionsDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.mGrpColor.ResumeLayout(false);
            this.mGrpColor.PerformLayout();
            this.ResumeLayout(false);

        }
		#endregion

        /// <summary>
        /// Read from the current culture once, when the dialog is created.
        /// </summary>
        private readonly string mPercentSymbol = CultureInfo.CurrentCulture.NumberFormat.PercentSymbol;
		private Dictionary<DifferenceType, int> mChangedColors = new Dictionary<DifferenceType, int>();
		private Color mOriginalAdditionColor = Color.Green;
	    private Color mOriginalDeletionColor = Color.Red;
	}
}
