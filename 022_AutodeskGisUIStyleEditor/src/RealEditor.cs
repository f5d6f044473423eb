/*
 * Edits a plain number without units: Value holds a locale-independent string, and Text shows the
 * same number formatted for the user's locale. Typed text is committed only when focus leaves. A
 * parsable number whose normalized string differs becomes Value and raises ValueChanged, and
 * anything unparsable puts back the stored number.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Gis.Utility;

namespace Autodesk.Gis.UI.StyleEditor
{
    internal class RealEditor : ToolStripTextBox, ValueEditor
    {
        private System.ComponentModel.IContainer components = null;

        public event ValueChangedDelegate ValueChanged;

        public RealEditor()
        {
            InitializeComponent();
        }

        public LengthUnit Unit
        {
            // Plain numbers have no length unit, so the unit is ignored.
            set { }
        }

        string value = "";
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
                    // Input that parses to NaN is ignored by the setter.
                    if (!Double.IsNaN(l))
                    {
                        // The caller's string is stored as given; only Text is reformatted.
                        this.value = value;
                        this.Text = DataConversion.DoubleToLocaleSpecificString(l);
                    }
                }
            }
        }

        private void RealEditor_Leave(object sender, EventArgs e)
        {
            double l = DataConversion.LocaleSpecificStringToDouble(this.Text);
            if (Double.IsNaN(l))
            {
                l = DataConversion.LocaleIndependentStringToDouble(this.Value);
                this.Text = DataConversion.DoubleToLocaleSpecificString(l);
            }
            else
            {
                // The number is normalized before comparing, so retyping the same number raises no
                // event.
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
