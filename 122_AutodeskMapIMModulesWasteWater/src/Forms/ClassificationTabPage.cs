using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Forms;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.WasteWater.Forms
{
    /// <summary>
    /// Page to edit the classification settings
    /// </summary>
    partial class ClassificationTabPage : System.Windows.Forms.UserControl
    {
        private UnitDefinition lengthUnitDef;

        /// <summary>
        /// Initializes a new instance of the <see cref="ClassificationTabPage"/> class.
        /// </summary>
        public ClassificationTabPage()
        {
            InitializeComponent();

            // Scaling is set after InitializeComponent, with standard DPI as the design baseline,
            // and PerformLayout applies it at once.
            this.AutoScaleDimensions = new SizeF(ControlHiPPIHelper.StandardDPIX, ControlHiPPIHelper.StandardDPIY);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.PerformLayout();

            // Replaces both error icons with DPI-aware ones; the fields are passed by ref because
            // the helper may assign them.
            ControlHiPPIHelper.LoadErrorIconDPIAware(ref errorProviderForTolerance);
            ControlHiPPIHelper.LoadErrorIconDPIAware(ref errorProviderForMinLength);

            // Classification combo
            List<string> classNames = new List<string>(Autodesk.Map.IM.Modules.WasteWater.Classification.ClassificationRegistry.RegisteredClassifier);
            // Sort class names to make the combo more readable
            classNames.Sort(System.StringComparer.CurrentCultureIgnoreCase);

            // Combo items are the registered classifier names, sorted case-insensitively in the
            // current culture.
            this.cboxClassifier.Items.Clear();
            foreach (string className in classNames)
            {
                this.cboxClassifier.Items.Add(className);
            }

            // Bind the checkboxes to enable/disable the textboxes
            this.tbxErrorTolerance.DataBindings.Add("Enabled", this.cbxEnableToleranceInspectionLengthCheck, "Checked");
            // The whole minimum-section panel, its checkbox included, follows the tolerance
            // checkbox. The minimum length box also needs its own checkbox, so both must be
            // checked to edit it.
            this.tableLayoutPanel2.DataBindings.Add("Enabled", this.cbxEnableToleranceInspectionLengthCheck, "Checked");
            this.tbxMinSectionLength.DataBindings.Add("Enabled", this.cbxEnableMinSectionLengthInspectionLengthCheck, "Checked");
        }


        /// <summary>
        /// Gets or sets the currently selected classification unit.
        /// </summary>
        /// <value>The  classification unit.</value>
        [CanBeNull]
        internal UnitDefinition SelectedClassificationUnit
        {
            get { return lengthUnitDef; }
            set
            {
                lengthUnitDef = value;
                // Sets the unit next to the minimum section length
                UnitDefinition unitToUseForLabel = lengthUnitDef;
                // With no unit or an unspecified unit, the label shows the meter symbol. The field
                // still keeps the value as given, including null.
                if (unitToUseForLabel == null || unitToUseForLabel.Unit == MeasuringUnit.Unknown)
                {
                    unitToUseForLabel = UnitDefinitions.UnitDef(MeasuringUnit.Meter);
                }

                this.minSectionLabel.Text = string.Format(Autodesk.Map.IM.Modules.WasteWater.Properties.Resources.SectionMinimumLength, unitToUseForLabel.DefaultSymbol);
            }
        }

        /// <summary>
        /// Gets or sets the currently selected classification.
        /// </summary>
        /// <value>The classification.</value>
        [CanBeNull]
        internal string SelectedClassification
        {
            // Null when nothing is selected.
            get { return (string)this.cboxClassifier.SelectedItem; }
            set { this.cboxClassifier.SelectedItem = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this classification inspection lengths %age tolerance enabled.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if enabled; otherwise, <c>false</c>.
        /// </value>
        internal bool InspectionLengthCheckErrorToleranceEnabled
        {
            get { return this.cbxEnableToleranceInspectionLengthCheck.Checked; }
            set { this.cbxEnableToleranceInspectionLengthCheck.Checked = value; }
        }

        /// <summary>
        /// Gets or sets the % age tolerance how different the measured inspection length can be 
        /// from the one calculated by Infrastructure Modeler.
        /// </summary>
        /// <value>The % age tolerance.</value>
        internal double? InspectionLengthCheckErrorTolerance
        {
            // Parsed and formatted in the current culture so text written by the setter reads
            // back. Empty or unparsable text gives null.
            get
            {
                double? result = null;
                double value;
                if (double.TryParse(this.tbxErrorTolerance.Text, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.CurrentCulture, out value))
                {
                    result = value;
                }
                return result;
            }
            set
            {
                this.tbxErrorTolerance.Text = value.HasValue ? value.Value.ToString(System.Globalization.NumberFormatInfo.CurrentInfo) : string.Empty;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this classification inspection lengths minimum section length enabled.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if enabled; otherwise, <c>false</c>.
        /// </value>
        internal bool InspectionLengthCheckMinSectionLengthEnabled
        {
            get { return this.cbxEnableMinSectionLengthInspectionLengthCheck.Checked; }
            set { this.cbxEnableMinSectionLengthInspectionLengthCheck.Checked = value; }
        }

        /// <summary>
        /// Gets or sets the minimum length a section of the pipe can have.
        /// </summary>
        /// <value>The length of the min.</value>
        internal double? InspectionLengthCheckMinSectionLength
        {
            // Same parsing rules as the tolerance: current culture, and null for empty or
            // unparsable text.
            get
            {
                double? result = null;
                double value;
                if (double.TryParse(this.tbxMinSectionLength.Text, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.CurrentCulture, out value))
                {
                    result = value;
                }
                return result;
            }
            set
            {
                this.tbxMinSectionLength.Text = value.HasValue ? value.Value.ToString(System.Globalization.NumberFormatInfo.CurrentInfo) : string.Empty;
            }
        }

        /// <summary>
        /// Checked when focus leaves the box. Missing or negative values show the error icon, zero
        /// is accepted, and an empty message clears the icon.
        /// </summary>
        private void tbxErrorTolerance_Leave(object sender, EventArgs e)
        {
            double? value = this.InspectionLengthCheckErrorTolerance;
            string errorText = string.Empty;
            if (!value.HasValue || value.Value < 0d)
            {
                errorText = Properties.Resources.ValueShouldBeInRange;
            }
            errorProviderForTolerance.SetError(tbxErrorTolerance, errorText);
        }

        /// <summary>
        /// Same rule as the tolerance box: missing or negative is an error, zero is accepted.
        /// </summary>
        private void tbxMinSectionLength_Leave(object sender, EventArgs e)
        {
            double? value = this.InspectionLengthCheckMinSectionLength;
            string errorText = string.Empty;
            if (!value.HasValue || value.Value < 0d)
            {
                errorText = Properties.Resources.ValueShouldBeInRange;
            }
            errorProviderForMinLength.SetError(tbxMinSectionLength, errorText);
        }
    }
}
