/*
 * Edits a length in a text box. Value is a locale-independent millimeter string, while Text shows
 * that length in the current unit and the user's locale. Setting Unit only re-displays the stored
 * millimeters in the new unit; it neither changes Value nor raises events. When focus leaves, the
 * typed number is converted from the current unit back to millimeters and, if its string differs,
 * becomes Value and raises ValueChanged. Text that does not parse is replaced by the stored
 * length.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Gis.Utility;

namespace Autodesk.Gis.UI.StyleEditor
{
    internal class MillimeterEditor : ToolStripTextBox, ValueEditor
    {
        private System.ComponentModel.IContainer components = null;

        public event ValueChangedDelegate ValueChanged;

        public MillimeterEditor()
        {
            InitializeComponent();
        }

        string value = "";
        /// <summary>
        /// Holds default(LengthUnit) until Unit is first set.
        /// </summary>
        LengthUnit unit;

        public LengthUnit Unit
        {
            set
            {
                if (this.unit != value)
                {
                    // The unit is assigned first because the conversion below reads this.unit.
                    this.unit = value;
                    double length = DataConversion.LocaleIndependentStringToDouble(this.value);
                    length = LengthConversion.UnitToMeters(LengthUnit.Millimeters, length);
                    length = LengthConversion.MetersToUnit(this.unit, length);
                    this.Text = DataConversion.DoubleToLocaleSpecificString(length);
                }
            }
        }

        public string Value
        {
            get
            {
                return this.value;
            }
            set
            {
                if (this.value != value)
                {
                    double l = DataConversion.LocaleIndependentStringToDouble(value);
                    // Text that yields NaN is rejected; the stored value and Text stay as they
                    // were.
                    if (!Double.IsNaN(l))
                    {
                        // The caller's string is stored unchanged; only Text is reformatted.
                        this.value = value;
                        l = LengthConversion.UnitToMeters(LengthUnit.Millimeters, l);
                        l = LengthConversion.MetersToUnit(this.unit, l);
                        this.Text = DataConversion.DoubleToLocaleSpecificString(l);
                    }
                }
            }
        }

        private void RealEditor_Leave(object sender, EventArgs e)
        {
            double l = DataConversion.LocaleSpecificStringToDouble(this.Text);
            // For unparseable text, the stored length is shown again and no event fires.
            if (Double.IsNaN(l))
            {
                l = DataConversion.LocaleIndependentStringToDouble(this.value);
                l = LengthConversion.UnitToMeters(LengthUnit.Millimeters, l);
                l = LengthConversion.MetersToUnit(this.unit, l);
                this.Text = DataConversion.DoubleToLocaleSpecificString(l);
            }
            else
            {
                l = LengthConversion.UnitToMeters(this.unit, l);
                l = LengthConversion.MetersToUnit(LengthUnit.Millimeters, l);
                // The strings are compared after normalizing, so retyping an equal number raises
                // no event.
                string valueString = DataConversion.DoubleToLocaleIndependentString(l);
                if (this.value != valueString)
                {
                    this.value = valueString;
                    if (this.ValueChanged != null)
                    {
                        this.ValueChanged(this);
                    }
                }
            }
        }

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RealEditor));
            resources.ApplyResources(this, "$this");
            this.Leave += new System.EventHandler(this.RealEditor_Leave);
        }
    }
}
