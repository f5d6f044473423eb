using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Autodesk.Map.IM.BaseFeatureRules.PointNumbering.Layer;
using Autodesk.Map.IM.BaseFeatureRules.PointNumbering.Util;
using Autodesk.Map.IM.Data.Doc.PointNumbering;
using Autodesk.Map.IM.Forms;
using Label = System.Windows.Forms.Label;
using Panel = System.Windows.Forms.Panel;
using TextBox = System.Windows.Forms.TextBox;

namespace Autodesk.Map.IM.BaseFeatureRules.PointNumbering.Administrator
{
    /// <summary>
    /// Part of Engineering Desktop point number administrator UI: Editing attributes.
    /// </summary>
    public class GroupSettingsProperties : UserControl
    {
        private PointNumberGroup pointNumberGroup;
        private PointNumberManageLayer pointNumberManageLayer;

        /// <summary>
        /// Negative numbers are refused for both range boxes.
        /// </summary>
        private const int textBoxMinRange = 0;
        /// <summary>
        /// The upper bound equals int.MaxValue, so values parsed as long still stay within the int
        /// range; this is also why MaxLength is 10.
        /// </summary>
        private const int textBoxMaxRange = 2147483647;

        private IContainer components;
        private Panel panelPrefixPerGroup;
        private TextBox textBoxPrefixPerLot;
        private Label lblPrefixPerLot;
        private TextBox textBoxMaxValue;
        private Label lblMaxValue;
        private TextBox textBoxMinValue;
        private Label lblMinValueTitle;
        private ErrorProvider pnErrorProvider;
        private Label lblSelectedGroup;
        private Panel panelGroupProperties;
        private Label lblExample;
        private TextBox textBoxExample;

        /// <summary>
        /// Initializes a new instance of the <see cref="GroupSettingsProperties" /> class.
        /// </summary>
        public GroupSettingsProperties()
        {
            InitializeComponent();

            // Must follow InitializeComponent, which creates pnErrorProvider.
            ControlHiPPIHelper.LoadErrorIconDPIAware(ref this.pnErrorProvider);
        }

        /// <summary>
        /// Handles the Load event of the GroupSettingsProperties control.
        /// Set dynamic dialog layout (like dpi awareness).
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">the <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void GroupSettingsProperties_Load(object sender, EventArgs e)
        {
            if (this.DesignMode)
                return;

            // Reads PointNumberLayer, which throws unless Initialize was called before the control
            // loads.
            this.SetVisibilityOfPrefixPerGroupPanel();

            // TextBox -> 10 digits because int.MaxValue has 10 digits
            this.textBoxMinValue.MaxLength = 10;
            // TextBox -> 10 digits because int.MaxValue has 10 digits
            this.textBoxMaxValue.MaxLength = 10;

            this.textBoxPrefixPerLot.MaxLength = 15;
        }

        private void textBoxMinValue_Validated(object sender, EventArgs e)
        {
            ValidateMinValue();
        }

        private void textBoxMaxValue_Validated(object sender, EventArgs e)
        {
            ValidateMaxValue();
        }

        private void textBoxPrefixPerLot_Validated(object sender, EventArgs e)
        {
            ValidatePrefixPerGroup();
        }

        /// <summary>
        /// Gets or sets the minimum value.
        /// </summary>
        /// <value>The minimum value.</value>
        public string MinValue
        {
            get { return this.textBoxMinValue.Text; }
            set { this.textBoxMinValue.Text = value; }
        }

        /// <summary>
        /// Gets or sets the maximum value.
        /// </summary>
        /// <value>The maximum value.</value>
        public string MaxValue
        {
            get { return this.textBoxMaxValue.Text; }
            set { this.textBoxMaxValue.Text = value; }
        }

        /// <summary>
        /// Gets or sets the prefix per group.
        /// </summary>
        /// <value>The prefix per group.</value>
        public string PrefixPerGroup
        {
            get { return this.textBoxPrefixPerLot.Text; }
            set { this.textBoxPrefixPerLot.Text = value; }
        }

        /// <summary>
        /// Gets the point number layer.
        /// </summary>
        /// <value>The point number layer.</value>
        private PointNumberLayer PointNumberLayer
        {
            get
            {
                // Initialize must run before Load and SetPointNumberGroup, as both read this
                // property.
                if (this.pointNumberManageLayer == null)
                    throw new InvalidOperationException("The point number manager layer is null.");

                return this.pointNumberManageLayer.PointNumberLayer;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the panel group properties is enabled.
        /// </summary>
        /// <value><c>true</c> if [panel group properties enabled]; otherwise, <c>false</c>.</value>
        private bool PanelGroupPropertiesEnabled
        {
            get { return this.panelGroupProperties.Enabled; }
            set { this.panelGroupProperties.Enabled = value; }
        }

        /// <summary>
        /// Sets a value indicating whether the prefix per group.
        /// </summary>
        /// <value><c>true</c> if [prefix per group visible]; otherwise, <c>false</c>.</value>
        private bool PrefixPerGroupPanelVisible
        {
            set { this.panelPrefixPerGroup.Visible = value; }
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        /// <param name="pointNumberManageLayer">The point number manager layer.</param>
        /// <exception cref="ArgumentNullException"><paramref name="pointNumberManageLayer"/> is <see langword="null" />.</exception>
        public void Initialize(PointNumberManageLayer pointNumberManageLayer)
        {
            if (pointNumberManageLayer == null)
                throw new ArgumentNullException(nameof(pointNumberManageLayer));

            this.pointNumberManageLayer = pointNumberManageLayer;
            // A change of increment size re-runs the max check, since a max that passed before can
            // fail ValidateIncrementSizeRangeMax under the new size.
            this.pointNumberManageLayer.PropertyChanged += this.PointNumberManageLayer_PropertyChanged;
            // The read-only example box follows ExampleNumber whenever the manage layer raises
            // PropertyChanged for it.
            this.textBoxExample.DataBindings.Add("Text", pointNumberManageLayer, "ExampleNumber");
        }

        /// <summary>
        /// Call this method in order to validate control's content even when the control doesn't have focus yet.
        /// </summary>
        public void ValidateContent()
        {
            ValidateMinValue();
            ValidateMaxValue();
            ValidatePrefixPerGroup();
        }

        /// <summary>
        /// Sets the point number group.
        /// </summary>
        /// <param name="pointNumberGroup">The point number group.</param>
        public void SetPointNumberGroup(PointNumberGroup pointNumberGroup)
        {
            // Clears marks left over from the previously selected group.
            this.pnErrorProvider.Clear();

            if (pointNumberGroup != null)
            {
                this.pointNumberGroup = pointNumberGroup;
                this.PanelGroupPropertiesEnabled = true;
                this.lblSelectedGroup.Text = string.Format(Properties.Resources.SettingsForSelectedGroup, this.pointNumberGroup.Name);

                this.MinValue = this.pointNumberGroup.RangeMinimum.HasValue
                    ? this.pointNumberGroup.RangeMinimum.ToString() : string.Empty;

                this.MaxValue = this.pointNumberGroup.RangeMaximum.HasValue
                    ? this.pointNumberGroup.RangeMaximum.ToString() : string.Empty;

                // The prefix is only read when the active type is Group, the same condition that
                // shows its panel.
                if (this.PointNumberLayer.ActiveType == PointNumberType.Group)
                {
                    this.PrefixPerGroup = this.pointNumberGroup.GetGenericFieldValue("LMCHGROUP");
                }

                // Stored values that fail the checks get marked at once. The range Save methods
                // write only on a real change, so reloaded values are not written back.
                this.ValidateContent();
            }
            else
            {
                this.lblSelectedGroup.Text = Properties.Resources.NoPointNumberGroupSelected;
                // With the panel disabled every Validate method does nothing, so the emptied boxes
                // are not flagged.
                this.PanelGroupPropertiesEnabled = false;
                this.MinValue = null;
                this.MaxValue = null;
                this.PrefixPerGroup = null;
            }
        }

        /// <summary>
        /// Sets the visibility of prefix per group panel.
        /// </summary>
        public void SetVisibilityOfPrefixPerGroupPanel()
        {
            switch (this.PointNumberLayer.ActiveType)
            {
                // Prefix per group is visible if and only if point number type is 'Group'.
                case PointNumberType.Group:
                    this.PrefixPerGroupPanelVisible = true;
                    break;
                default:
                    this.PrefixPerGroupPanelVisible = false;
                    break;
            }
        }

        /// <summary>
        /// Re-Layouts child controls under HiPPI.
        /// </summary>
        public void ReLayoutUnderHiPPI()
        {
            // The panel fills the height below the label and leaves 25 standard-DPI pixels of
            // width, scaled to the current DPI.
            this.panelGroupProperties.Height = this.Height - this.lblSelectedGroup.Height;
            this.panelGroupProperties.Width = this.Width - ControlHiPPIHelper.ReCalcValueUnderHiPPI(25);
            this.panelGroupProperties.Anchor = AnchorStyles.Bottom | AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        }

        /// <summary>
        /// Validates the minimum value.
        /// </summary>
        private void ValidateMinValue()
        {
            // Saving needs a selected group; the panel is enabled only while SetPointNumberGroup
            // holds a non-null group.
            if(this.PanelGroupPropertiesEnabled)
            {
                string errorMessage;
                long minValue;

                // Must be numeric
                if (PointNumberHelper.IsNumberValidationSucceeded(this.MinValue, textBoxMinRange, textBoxMaxRange, out minValue, out errorMessage))
                {
                    // no error
                    this.pnErrorProvider.SetError(this.textBoxMinValue, null);
                }
                else
                {
                    // Without a valid number the range comparison and saving are skipped.
                    this.pnErrorProvider.SetError(this.textBoxMinValue, errorMessage);
                    return;
                }

                // Min value must be smaller than max value
                if(!IsMinValueSmallerThanMaxValue(this.MinValue, this.MaxValue, out errorMessage))
                {
                    this.SaveMinValue(minValue);

                    long maxValue;
                    if (PointNumberHelper.IsNumberValidationSucceeded(this.MaxValue, textBoxMinRange, textBoxMaxRange, out maxValue, out errorMessage))
                    {
                        this.SaveMaxValue(maxValue); // Save it again if previous changed
                        // Clear removes the marks from every box, the one not just edited
                        // included.
                        this.pnErrorProvider.Clear();
                    }
                }
                else
                {
                    this.pnErrorProvider.SetError(this.textBoxMinValue, errorMessage);
                }
            }
        }

        private void SaveMinValue(long newValue)
        {
            // Save only if value changed
            if (this.pointNumberGroup.RangeMinimum != newValue)
            {
                this.pointNumberGroup.RangeMinimum = newValue;
                this.pointNumberGroup.Update();
                this.pointNumberManageLayer.NotifyGroupValueChanged("RangeMinimum");
            }
        }

        /// <summary>
        /// Validates the maximum value.
        /// </summary>
        private void ValidateMaxValue()
        {
            if(this.PanelGroupPropertiesEnabled)
            {
                string errorMessage;
                long maxValue;

                // Must be numeric
                if (PointNumberHelper.IsNumberValidationSucceeded(this.MaxValue, textBoxMinRange, textBoxMaxRange, out maxValue, out errorMessage))
                {
                    // no error
                    this.pnErrorProvider.SetError(this.textBoxMaxValue, null);
                }
                else
                {
                    this.pnErrorProvider.SetError(this.textBoxMaxValue, errorMessage);
                    // Without a valid number the range comparison and saving are skipped.
                    return;
                }

                // Needed digits of current increment size must be equal or smaller than digits of new max value.
                if (!this.IsMinValueSmallerThanMaxValue(this.MinValue, this.MaxValue, out errorMessage))
                {
                    // Besides being above min, the new max must pass the manage layer's increment
                    // size check before it is saved.
                    if (this.pointNumberManageLayer.ValidateIncrementSizeRangeMax(maxValue))
                    {
                        this.SaveMaxValue(maxValue);

                        // Min value must be smaller than max value
                        long minValue;
                        if (PointNumberHelper.IsNumberValidationSucceeded(this.MinValue, textBoxMinRange, textBoxMaxRange, out minValue, out errorMessage))
                        {
                            // The min is written again because it may have been refused earlier
                            // for not being below the old max.
                            this.SaveMinValue(minValue); // Save it again if previous changed
                            this.pnErrorProvider.Clear();
                        }
                    }
                    else
                    {
                        this.pnErrorProvider.SetError(this.textBoxMaxValue, Properties.Resources.IncrementMaxValueExceedsNumberOfDigitsOfIncrementSize);
                        return;
                    }
                }
                else
                {
                    this.pnErrorProvider.SetError(this.textBoxMaxValue, errorMessage);
                }
            }
        }

        private void SaveMaxValue(long newValue)
        {
            // Save only if value changed
            if (this.pointNumberGroup.RangeMaximum != newValue)
            {
                this.pointNumberGroup.RangeMaximum = newValue;
                this.pointNumberGroup.Update();
                this.pointNumberManageLayer.NotifyGroupValueChanged("RangeMaximum");
            }
        }

        /// <summary>
        /// Validates the minimum and maximum value to find out whether minimum value is smaller than maximum value.
        /// </summary>
        /// <param name="minValue">Minimum value.</param>
        /// <param name="maxValue">Maximum value.</param>
        /// <param name="errorMessage">Error message if minimum value isn't smaller than maximum value.</param>
        /// <returns><c>false</c> when minimum value is smaller than maximum value; otherwise, <c>true</c>.</returns>
        private bool IsMinValueSmallerThanMaxValue(string minValue, string maxValue, out string errorMessage)
        {
            errorMessage = null;

            long minValueAsLong;
            long maxValueAsLong;
            if (PointNumberHelper.IsNumeric(minValue, NumberStyles.Number, out minValueAsLong) &&
                PointNumberHelper.IsNumeric(maxValue, NumberStyles.Number, out maxValueAsLong))
            {
                // Equal values count as an error: min 5 with max 5 is refused.
                if(minValueAsLong < maxValueAsLong)
                {
                    // If minimum value is smaller than maximum value, return false (no error)
                    return false;
                }

                // else return true and the error message
                errorMessage = Properties.Resources.MinValueHasToBeSmallerThanMaxValue;
                return true;
            }
            // When either string fails to parse, true comes back with errorMessage still null. The
            // caller then passes null to SetError, which leaves the box unmarked, and nothing is
            // saved.
            return true;
        }

        /// <summary>
        /// Validates the prefix per group.
        /// </summary>
        private void ValidatePrefixPerGroup()
        {
            if(this.PanelGroupPropertiesEnabled && this.PointNumberLayer.ActiveType == PointNumberType.Group)
            {
                string errorMessage;
                if (PointNumberHelper.IsStringValidationSucceeded(this.PrefixPerGroup, out errorMessage))
                {
                    this.pnErrorProvider.SetError(this.textBoxPrefixPerLot, null);
                    // Unlike the range values, the prefix is written, updated and announced on
                    // every successful check, with no change test.
                    this.pointNumberGroup.SetGenericFieldValue("LMCHGROUP", this.textBoxPrefixPerLot.Text);
                    this.pointNumberGroup.Update();
                    this.pointNumberManageLayer.NotifyGroupValueChanged("GenericField");
                }
                else
                {
                    this.pnErrorProvider.SetError(this.textBoxPrefixPerLot, errorMessage);
                }
            }
        }

        private void PointNumberManageLayer_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only the increment size affects the range checks; other property changes are
            // ignored.
            if (e.PropertyName == "IncrementSize")
                ValidateMaxValue();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(GroupSettingsProperties));
            this.panelPrefixPerGroup = new Panel();
            this.textBoxPrefixPerLot = new TextBox();
            this.lblPrefixPerLot = new Label();
            this.textBoxMaxValue = new TextBox();
            this.lblMaxValue = new Label();
            this.textBoxMinValue = new TextBox();
            this.lblMinValueTitle = new Label();
            this.pnErrorProvider = new ErrorProvider(this.components);
            this.lblSelectedGroup = new Label();
            this.panelGroupProperties = new Panel();
            this.lblExample = new Label();
            this.textBoxExample = new TextBox();
            this.panelPrefixPerGroup.SuspendLayout();
            ((ISupportInitialize)this.pnErrorProvider).BeginInit();
            this.panelGroupProperties.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelPrefixPerGroup
            // 
            resources.ApplyResources(this.panelPrefixPerGroup, "panelPrefixPerGroup");
            this.panelPrefixPerGroup.Controls.Add(this.textBoxPrefixPerLot);
            this.panelPrefixPerGroup.Controls.Add(this.lblPrefixPerLot);
            this.panelPrefixPerGroup.Name = "panelPrefixPerGroup";
            // 
            // textBoxPrefixPerLot
            // 
            resources.ApplyResources(this.textBoxPrefixPerLot, "textBoxPrefixPerLot");
            this.textBoxPrefixPerLot.Name = "textBoxPrefixPerLot";
            this.textBoxPrefixPerLot.Validated += new EventHandler(this.textBoxPrefixPerLot_Validated);
            // 
            // lblPrefixPerLot
            // 
            resources.ApplyResources(this.lblPrefixPerLot, "lblPrefixPerLot");
            this.lblPrefixPerLot.Name = "lblPrefixPerLot";
            // 
            // textBoxMaxValue
            // 
            resources.ApplyResources(this.textBoxMaxValue, "textBoxMaxValue");
            this.textBoxMaxValue.Name = "textBoxMaxValue";
            this.textBoxMaxValue.Validated += new EventHandler(this.textBoxMaxValue_Validated);
            // 
            // lblMaxValue
            // 
            resources.ApplyResources(this.lblMaxValue, "lblMaxValue");
            this.lblMaxValue.Name = "lblMaxValue";
            // 
            // textBoxMinValue
            // 
            resources.ApplyResources(this.textBoxMinValue, "textBoxMinValue");
            this.textBoxMinValue.Name = "textBoxMinValue";
            this.textBoxMinValue.Validated += new EventHandler(this.textBoxMinValue_Validated);
            // 
            // lblMinValueTitle
            // 
            resources.ApplyResources(this.lblMinValueTitle, "lblMinValueTitle");
            this.lblMinValueTitle.Name = "lblMinValueTitle";
            // 
            // pnErrorProvider
            // 
            this.pnErrorProvider.ContainerControl = this;
            // 
            // lblSelectedGroup
            // 
            resources.ApplyResources(this.lblSelectedGroup, "lblSelectedGroup");
            this.lblSelectedGroup.Name = "lblSelectedGroup";
            // 
            // panelGroupProperties
            // 
            resources.ApplyResources(this.panelGroupProperties, "panelGroupProperties");
            this.panelGroupProperties.Controls.Add(this.lblExample);
            this.panelGroupProperties.Controls.Add(this.textBoxExample);
            this.panelGroupProperties.Controls.Add(this.lblMinValueTitle);
            this.panelGroupProperties.Controls.Add(this.textBoxMinValue);
            this.panelGroupProperties.Controls.Add(this.lblMaxValue);
            this.panelGroupProperties.Controls.Add(this.textBoxMaxValue);
            this.panelGroupProperties.Controls.Add(this.panelPrefixPerGroup);
            this.panelGroupProperties.Name = "panelGroupProperties";
            // 
            // lblExample
            // 
            resources.ApplyResources(this.lblExample, "lblExample");
            this.lblExample.Name = "lblExample";
            // 
            // textBoxExample
            // 
            resources.ApplyResources(this.textBoxExample, "textBoxExample");
            this.textBoxExample.Name = "textBoxExample";
            this.textBoxExample.ReadOnly = true;
            // 
            // GroupSettingsProperties
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.panelGroupProperties);
            this.Controls.Add(this.lblSelectedGroup);
            this.MinimumSize = new Size(150, 0);
            this.Name = "GroupSettingsProperties";
            this.Load += new EventHandler(this.GroupSettingsProperties_Load);
            this.panelPrefixPerGroup.ResumeLayout(false);
            this.panelPrefixPerGroup.PerformLayout();
            ((ISupportInitialize)this.pnErrorProvider).EndInit();
            this.panelGroupProperties.ResumeLayout(false);
            this.panelGroupProperties.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
