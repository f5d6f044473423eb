/*
 * Offers the installed font family names in an editable toolbar combo-box and exchanges the chosen
 * name as a string. A picked list entry is reported wrapped in single quotes, while text that
 * matches no entry is reported as typed. ValueChanged is raised on every selection change and on
 * every validation.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Gis.Utility;

namespace Autodesk.Gis.UI.StyleEditor
{
    /// <summary>
    /// A value editor control for editing the value of font names
    /// </summary>
    public class FontNameEditor : ToolStripComboBox, ValueEditor
    {
        public FontNameEditor()
        {
            InitializeComponent();

            if (!this.DesignMode)
            {
                // Populate the font list
                Items.Clear();

                // Fills the list with the name of each installed font family, in the order
                // FontFamily.Families returns them.
                FontFamily[] families = FontFamily.Families;
                string[] familyNames = new string[families.Length];

                for (int i = 0; i < families.Length; i++)
                {
                    familyNames[i] = families[i].Name;
                }

                Items.AddRange(familyNames);
            }
        }

        /// <summary>
        /// Not supported
        /// </summary>
        public LengthUnit Unit
        {
            set{}
        }

        public string Value
        {
            // For example, selecting Arial yields 'Arial' in quotes, but a typed name absent from
            // the list comes back bare.
            get { return (SelectedIndex == -1) ? Text : "'" + SelectedItem?.ToString() + "'"; }
            set 
            {
                // Quotes are stripped first so a quoted value round-trips: 'Arial' becomes Arial
                // and is selected if the list holds it.
                string newValue = DataConversion.StripQuotes(value);

                if (Items.Contains(newValue))
                    SelectedItem = newValue;
                else
                    Text = newValue;
            }
        }

        // Event that is raised when the value in the control has changed
        public event ValueChangedDelegate ValueChanged;

        private void FontNameEditor_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ValueChanged != null)
                    ValueChanged(this);
        }

        private void FontNameEditor_Validating(object sender, CancelEventArgs e)
        {
            // Raised on every validation, even when the text is unchanged, so listeners must cope
            // with repeats.
            if (ValueChanged != null)
                ValueChanged(this);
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FontNameEditor));

            //
            // FontNameEditor
            //
            this.DropDownWidth = 120;
            resources.ApplyResources(this, "$this");
            this.SelectedIndexChanged += new System.EventHandler(this.FontNameEditor_SelectedIndexChanged);
            this.Validating += new System.ComponentModel.CancelEventHandler(this.FontNameEditor_Validating);
            //
        }
    #endregion
    }
}
