/*
 * Provides a labelled editor for one UI dimension: a text box for the number and a combo box for
 * choosing em or pixel units. A caller loads a DimensionWithUnitsForEditor through
 * DimensionWithUnits, which sets units and then value while unit conversion is suppressed. Reading
 * that property builds a fresh object from the current value and units. Typed text is checked on
 * Validating and committed on Validated, and switching units converts the current value through
 * the stored calculator; both paths end by raising OnDimensionChanged.
 */
using Autodesk.iLogic.UiBuilderCore.Data;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using System;
using System.Windows.Forms;
using Autodesk.iLogic.UiBuilder.Resources;

namespace Autodesk.iLogic.UiBuilder
{
    public class DimensionWithUnitsEditorControl : UserControl
    {

        /// <summary>
        /// Holds the unrounded value, while the text box may show a rounded form of it, so reads
        /// use this field rather than the text.
        /// </summary>
        double _dimensionValue = 0;

        /// <summary>
        /// Supplies IsWidth and UnitsCalculator for unit conversion and for the DimensionWithUnits
        /// getter; it stays null until that setter runs.
        /// </summary>
        DimensionWithUnitsForEditor _dimensionWithUnits;

        System.ComponentModel.IContainer components;

        CommonUI.UI.CommonTextEdit valueTextBox;

        ComboBoxEdit unitsComboBox;

        Label label1;

        FlowLayoutPanel flowLayoutPanel1;

        ErrorProvider errorProvider1;

        /// <summary>
        /// Cleared only while DimensionWithUnits is being loaded, so the units handler skips
        /// conversion during that programmatic change.
        /// </summary>
        bool _selectedUnitsChangedEnabled = true;

        public DimensionWithUnitsEditorControl()
        {
            InitializeComponent();
            // Runs after InitializeComponent because the combo box must exist, and by then its
            // SelectedIndexChanged handler is already attached.
            InitializeUnitsList();
        }

        void InitializeUnitsList()
        {
            unitsComboBox.Properties.Items.Add(new UiDimensionUnitsWithToString(UiDimensionUnits.Em));
            unitsComboBox.Properties.Items.Add(new UiDimensionUnitsWithToString(UiDimensionUnits.Pixels));
            // If this fires the units handler, the value is still 0, so no conversion is
            // attempted.
            unitsComboBox.SelectedIndex = 0; // default
        }

        public string LabelText
        {
            get
            {
                return label1.Text;
            }
            set
            {
                label1.Text = value;
            }
        }

        public double DimensionValue
        {
            get
            {
                return _dimensionValue;
            }
            set
            {
                _dimensionValue = value;
                // Rounds by the current units: in em, 12.34567 shows as 12.346; in pixels, 12.6
                // shows as 13. Math.Round by default rounds halves to even, so 12.5 pixels shows
                // as 12.
                valueTextBox.Text = string.Format("{0}", Math.Round(value, DimensionWithUnitsForEditor.NumberOfDecimalPlacesToDisplay(UiDimensionUnits)));
                RaiseDimensionChanged();
            }
        }

        public UiDimensionUnits UiDimensionUnits
        {
            get
            {
                UiDimensionUnitsWithToString selectedUnits = unitsComboBox.SelectedItem as UiDimensionUnitsWithToString;
                return selectedUnits.Units;
            }
            set
            {
                // Uses the enum's numeric value as the list position, so it relies on Em being 0
                // and Pixels being 1, matching the order in InitializeUnitsList.
                object selecteditem = unitsComboBox.Properties.Items[(int)value];
                unitsComboBox.SelectedItem = selecteditem;
            }
        }

        internal DimensionWithUnitsForEditor DimensionWithUnits
        {
            get
            {
                // Needs the setter to have run first, because the width flag and calculator come
                // from _dimensionWithUnits; the value and units are the control's current ones.
                return new DimensionWithUnitsForEditor(new DimensionWithUnits(DimensionValue, UiDimensionUnits), _dimensionWithUnits.IsWidth, _dimensionWithUnits.UnitsCalculator);
            }
            set
            {
                try
                {
                    _selectedUnitsChangedEnabled = false;  // prevent changes to _dimension units dimension value from being trapped as an indication the user wants to
                                                           // change which units are selected and to adjust the dimension values to keep the same actual real dimensions
                    _dimensionWithUnits = value;
                    // Units are set before the value because the DimensionValue setter takes its
                    // decimal places from the selected units.
                    UiDimensionUnits = value.DimensionWithUnits.Units;
                    DimensionValue = value.DimensionWithUnits.Value;
                }
                finally
                {
                    _selectedUnitsChangedEnabled = true;
                }
            }
        }

        private void valueTextBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            var textControl = sender as TextEdit;
            string text = textControl.Text;
            // An empty box is treated as 0 and rewritten, not flagged as an error.
            if (string.IsNullOrEmpty(text))
            {
                textControl.Text = "0";
                _dimensionValue = 0;
            }
            else
            {
                double val;
                if (!double.TryParse(text, out val))
                {

                    // Cancelling keeps focus in the box and leaves _dimensionValue unchanged until
                    // a valid number is entered.
                    e.Cancel = true;
                    errorProvider1.SetError(textControl, UiStrings.ValueMustBeANumber);
                }
                else
                {
                    // Zero passes; only negative numbers are rejected.
                    if (val < 0)
                    {
                        e.Cancel = true;
                        errorProvider1.SetError(textControl, UiStrings.ValueMustBePositive);
                    }
                    else
                    {
                        _dimensionValue = val;
                    }
                }
            }
        }

        private void valueTextBox_Validated(object sender, EventArgs e)
        {
            // Validated runs only when Validating did not cancel, so any earlier error is cleared
            // here and the new value is announced.
            errorProvider1.SetError(sender as Control, null);
            RaiseDimensionChanged();
        }


        private void SelectedUnitsChanged(object sender, EventArgs e)
        {
            if (_selectedUnitsChangedEnabled)
            {
                double currentVal = DimensionValue;
                // Zero and negative values skip conversion and only raise the change event.
                if (currentVal > 0)
                {
                    double newVal;
                    // The combo box already holds the new units when this runs, so Em here means
                    // the value held is still in pixels and must be converted to ems, and the
                    // reverse.
                    if (UiDimensionUnits == UiDimensionUnits.Em)
                    {
                        // convert from pixels to ems
                        newVal = _dimensionWithUnits.UnitsCalculator.DipToEms(currentVal, _dimensionWithUnits.IsWidth);
                    }
                    else
                    {
                        // convert from ems to pixels
                        newVal = _dimensionWithUnits.UnitsCalculator.EmsToDip(currentVal, _dimensionWithUnits.IsWidth);
                    }
                    // Goes through the setter so the text box is reformatted with the new units'
                    // decimal places.
                    DimensionValue = newVal;
                }

                RaiseDimensionChanged();
            }
        }

        public event EventHandler OnDimensionChanged;


        void RaiseDimensionChanged()
        {
            if (OnDimensionChanged != null)
            {
                OnDimensionChanged(this, EventArgs.Empty);
            }
        }

        public void ApplyTheme()
        {
            // The backgrounds are made transparent so the host's background shows through, and
            // only the edit area takes the theme's edit colour.
            BackColor = System.Drawing.Color.Transparent;
            flowLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
            label1.BackColor = System.Drawing.Color.Transparent;
            valueTextBox.Properties.Appearance.BackColor = CommonUI.UI.ThemeState.EditBackgroundColor;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                // The container disposes the components added to it, including errorProvider1.
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DimensionWithUnitsEditorControl));
            valueTextBox = new CommonUI.UI.CommonTextEdit();
            unitsComboBox = new ComboBoxEdit();
            label1 = new Label();
            flowLayoutPanel1 = new FlowLayoutPanel();
            errorProvider1 = new ErrorProvider(components);
            ((System.ComponentModel.ISupportInitialize)valueTextBox.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)unitsComboBox.Properties).BeginInit();
            flowLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)errorProvider1).BeginInit();
            SuspendLayout();
            // 
            // valueTextBox
            // 
            resources.ApplyResources(valueTextBox, "valueTextBox");
            valueTextBox.Name = "valueTextBox";
            valueTextBox.Validating += new System.ComponentModel.CancelEventHandler(valueTextBox_Validating);
            valueTextBox.Validated += new EventHandler(valueTextBox_Validated);
            // 
            // unitsComboBox
            // 
            resources.ApplyResources(unitsComboBox, "unitsComboBox");
            unitsComboBox.Name = "unitsComboBox";
            unitsComboBox.Properties.AllowFocused = false;
            unitsComboBox.Properties.Buttons.AddRange(new EditorButton[] {
                new EditorButton((ButtonPredefines)resources.GetObject("unitsComboBox.Properties.Buttons"))});
            unitsComboBox.Properties.TextEditStyle = TextEditStyles.HideTextEditor;
            unitsComboBox.SelectedIndexChanged += new EventHandler(SelectedUnitsChanged);
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(flowLayoutPanel1, "flowLayoutPanel1");
            flowLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
            flowLayoutPanel1.Controls.Add(label1);
            flowLayoutPanel1.Controls.Add(valueTextBox);
            flowLayoutPanel1.Controls.Add(unitsComboBox);
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // errorProvider1
            // 
            errorProvider1.ContainerControl = this;
            // 
            // DimensionWithUnitsEditorControl
            // 
            AutoScaleMode = AutoScaleMode.Inherit;
            resources.ApplyResources(this, "$this");
            Controls.Add(flowLayoutPanel1);
            Name = "DimensionWithUnitsEditorControl";
            ((System.ComponentModel.ISupportInitialize)valueTextBox.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)unitsComboBox.Properties).EndInit();
            flowLayoutPanel1.ResumeLayout(false);
            flowLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)errorProvider1).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

    }

    // just to get the Display name we want to see, since there's no way to specifiy how the name is written.  You get what you see.
    public class UiDimensionUnitsWithToString
    {
        public UiDimensionUnits Units { get; private set; }

        public string DisplayName { get { return ToString(); } }

        public UiDimensionUnitsWithToString(UiDimensionUnits units)
        {
            this.Units = units;
        }

        /// <summary>
        /// Any value other than Em gets the pixels name.
        /// </summary>
        internal static string GetDisplayName(UiDimensionUnits units)
        {
            if (units == UiDimensionUnits.Em)
            {
                return UiStrings.Em;
            }
            else
            {
                return UiStrings.Pixels;
            }
        }

        /// <summary>
        /// The combo box displays each item through ToString, so each entry shows its name from
        /// UiStrings.
        /// </summary>
        public override string ToString()
        {
            return GetDisplayName(Units);
        }
    }

}
