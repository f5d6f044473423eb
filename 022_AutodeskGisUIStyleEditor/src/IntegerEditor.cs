/*
 * Edits a whole number in a text box, keeping Value as a locale-independent string while Text
 * shows the number in the user's locale. Typed text is committed only when focus leaves. A number
 * inside MinValue..MaxValue becomes the new Value and raises ValueChanged if it differs. A number
 * outside the range puts back the text of the stored Value.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Gis.Utility;

namespace Autodesk.Gis.UI.StyleEditor
{
    internal class IntegerEditor : ToolStripTextBox, ValueEditor
    {
        private System.ComponentModel.IContainer components = null;

        public event ValueChangedDelegate ValueChanged;

        public IntegerEditor()
        {
            InitializeComponent();

            // The Value setter treats Int32.MinValue as a rejected parse, and the default range
            // starts one above it.
            MinValue = -2147483647;
            MaxValue = 2147483646;
        }

        public LengthUnit Unit
        {
            set { }
        }

        private string value = "";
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
                    int number = DataConversion.LocaleIndependentStringToInteger(value);
                    // A string that parses to Int32.MinValue leaves both the stored value and Text
                    // unchanged.
                    if (Int32.MinValue != number)
                    {
                        // The string is kept exactly as given; only Text gets the reformatted
                        // number.
                        this.value = value;
                        this.Text = DataConversion.IntegerToLocaleSpecificString(number);
                    }
                }
            }
        }

        public int MinValue { get; set; }
        public int MaxValue { get; set; }
        
        private void IntegerEditor_Leave(object sender, EventArgs e)
        {
            int number = DataConversion.LocaleSpecificStringToInteger(this.Text);
            // Example: with MaxValue 100, typing 250 restores the text of the previous Value and
            // raises no event.
            if (this.MinValue > number || this.MaxValue < number)
            {
                number = DataConversion.LocaleIndependentStringToInteger(this.Value);
                this.Text = DataConversion.IntegerToLocaleSpecificString(number);
            }
            else
            {
                // The number is normalized to a string before comparing, so retyping the same
                // number raises no event.
                string valueString = DataConversion.IntegerToLocaleIndependentString(number);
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IntegerEditor));
            resources.ApplyResources(this, "$this");
            this.Leave += new System.EventHandler(this.IntegerEditor_Leave);
        }
    }
}
