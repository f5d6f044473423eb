using System;
using System.ComponentModel;
using System.Windows.Forms;

using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Gis.Utility;

namespace Autodesk.Gis.UI.StyleEditor
{
    /// <summary>
    /// A value editor control for editing the value of font heights
    /// </summary>
    public class FontHeightEditor : ToolStripComboBox, ValueEditor
    {
        // The preset values in the combo-box of the control
        private double[] points = {8,9,10,11,12,14,16,18,20,22,24,26,28,36,48,72};
        /// <summary>
        /// Presets for each unit. Only the units handled in PopulateCombobox have a list.
        /// </summary>
        private double[] millimeters = { 2.5, 3, 3.5, 4, 5, 6, 7, 8, 9, 10, 12, 15, 20, 25 };
        private double[] centimeters = { 0.25, 0.3, 0.35, 0.4, 0.5, 0.6, 0.7, 0.8, 0.9, 1, 1.2, 1.5, 2, 2.5};
        private double[] meters = { 0.0025, 0.003, 0.0035, 0.004, 0.005, 0.006, 0.007, 0.008, 0.009, 0.01, 0.012, 0.015, 0.02, 0.025};
        private double[] inches = { 0.1, 0.12, 0.14, 0.16, 0.18, 0.2, 0.25, 0.3, 0.35, 0.4, 0.5, 0.75, 1};
        // The unit used in the value editor control
        private LengthUnit unit;
        // The (last) string value set in the control - MUST BE IN MILLIMETERS
        private string value = "";
        
        public FontHeightEditor()
        {
            InitializeComponent();

            // Outside design mode the control starts in millimetres with an empty value, so the
            // text box starts blank.
            if (!this.DesignMode)
            {
                // Set the initial value
                unit = LengthUnit.Millimeters;

                // Populate and display the value in the combo-box
                PopulateCombobox();
                DisplayValue();
            }
        }

        /// <summary>
        /// Set the length unit
        /// </summary>
        public LengthUnit Unit
        {
            set
            {
                unit = value;

                // Populate and display the value in the combo-box
                PopulateCombobox();
                DisplayValue();
            }
        }

        public string Value
        {
            get { return this.value; }
            set
            {
                // The value is redisplayed only when it changes. Selecting a matching preset can
                // still raise ValueChanged through SelectedIndexChanged.
                if (this.value != value)
                {
                    this.value = value;
                    DisplayValue();
                }
            }
        }

        // Event that is raised when the value in the control has changed
        public event ValueChangedDelegate ValueChanged;

        // Populate the combo-box with the appropriate unit values
        private void PopulateCombobox()
        {
            Items.Clear();

            // Any unit not handled below leaves the list empty, so every height is shown as typed
            // text.
            if (unit == LengthUnit.Points)
            {
                for (int i = 0; i < points.Length; i++)
                    Items.Add(points[i]);           
            }
            else if (unit == LengthUnit.Inches)
            {
                for (int i = 0; i < inches.Length; i++)
                    Items.Add(inches[i]);
            }
            else if (unit == LengthUnit.Millimeters)
            {
                for (int i = 0; i < millimeters.Length; i++)
                    Items.Add(millimeters[i]);
            }
            else if (unit == LengthUnit.Centimeters)
            {
                for (int i = 0; i < centimeters.Length; i++)
                    Items.Add(centimeters[i]);
            }
            else if (unit == LengthUnit.Meters)
            {
                for (int i = 0; i < meters.Length; i++)
                    Items.Add(meters[i]);
            }          
        }

        // Display the value as a string in the control
        private void DisplayValue()
        {
            // An empty value means no height is set; it is shown blank and not converted.
            if (value == "")
            {
                Text = "";
                return;
            }

            // The stored value is always millimetres in locale-independent form. It is converted
            // to the current unit for display, e.g. "3.5" mm in centimetres is 0.35.
            double height = DataConversion.LocaleIndependentStringToDouble(value);
            height = LengthConversion.UnitToMeters(LengthUnit.Millimeters, height);
            height = LengthConversion.MetersToUnit(unit, height);

            // The match uses exact double equality, so a converted height off in the last bit
            // shows as text rather than as a selected preset.
            if (Items.Contains(height))
                SelectedItem = height;
            else
            {
                SelectedIndex = -1;
                Text = DataConversion.DoubleToLocaleSpecificString(height);
            }
        }

        /// <summary>
        /// SelectedIndex is -1 while text is typed and after DisplayValue clears the selection, so
        /// those cases do not store anything.
        /// </summary>
        private void FontHeightEditor_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only act on a selected item
            if (SelectedIndex != -1)
            {
                // Store the number as a locale independent string in mm
                double height = LengthConversion.UnitToMeters(unit, (double)SelectedItem);
                // A preset is converted back to millimetres before storing, e.g. 0.5 cm is stored
                // as 5 mm.
                height = LengthConversion.MetersToUnit(LengthUnit.Millimeters, height);
                this.value = DataConversion.DoubleToLocaleIndependentString(height);

                if (ValueChanged != null)
                    ValueChanged(this);
            }
        }

        private void FontHeightEditor_Validating(object sender, CancelEventArgs e)
        {
            // Typed text is read with the current culture. A NaN result is ignored: the value
            // stays and the text is not reverted.
            double height = DataConversion.LocaleSpecificStringToDouble(this.Text);
            
            // If the string is a valid number then update the value
            if (!double.IsNaN(height))
            {
                // Store the number as a locale independent string in mm
                height = LengthConversion.UnitToMeters(unit, height);
                height = LengthConversion.MetersToUnit(LengthUnit.Millimeters, height);
                string result = DataConversion.DoubleToLocaleIndependentString(height);
                
                // Retyping the same height produces the same string, so no event is raised.
                if (value != result)
                {
                    value = result;

                    if (ValueChanged != null)
                        ValueChanged(this);
                }
            }
        }

    #region Windows designer generated
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private IContainer components;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FontHeightEditor));

            //
            // FontHeightEditor
            //
            resources.ApplyResources(this, "$this");
            this.SelectedIndexChanged += new System.EventHandler(this.FontHeightEditor_SelectedIndexChanged);
            this.Validating += new System.ComponentModel.CancelEventHandler(this.FontHeightEditor_Validating);
            //
        }
    #endregion
    }
}
