/*
 * Picks a rotation angle in a combo box with seven items loaded from resources. Indices 0 to 4
 * stand for 0, 30, 45, 60 and 90 degrees, index 5 opens an angle picker dialog, and index 6 holds
 * any other value. Value is a locale-independent angle string, and its setter selects the matching
 * item. Selection changes, the picker and the Leave handler each update the stored value and raise
 * ValueChanged.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using Autodesk.Gis.Utility;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Gis.Forms;
using System.Drawing;

namespace Autodesk.Gis.UI.StyleEditor
{
    internal class RotationEditor : ToolStripComboBox, ValueEditor
    {
        private System.ComponentModel.IContainer components = null;

        public event ValueChangedDelegate ValueChanged;
        /// <summary>
        /// Created on first use and then reused.
        /// </summary>
        AnglePicker anglePicker;
        string value = "";

        public RotationEditor()
        {
            InitializeComponent();
        }

        public LengthUnit Unit
        {
            set { }
        }

        public string Value
        {
            get
            {
                return this.value;
            }
            set
            {
                if (value != this.value)
                {
                    double l = DataConversion.LocaleIndependentStringToDouble(value);
                    // The string is stored even when it does not parse; NaN equals none of the
                    // presets, so such a string lands in slot 6.
                    this.value = value;

                    if (0 == l)
                    {
                        this.SelectedIndex = 0;
                    }
                    else if (30 == l)
                    {
                        this.SelectedIndex = 1;
                    }
                    else if (45 == l)
                    {
                        this.SelectedIndex = 2;
                    }
                    else if (60 == l)
                    {    
                        this.SelectedIndex = 3;
                    }
                    else if (90 == l)
                    {
                        this.SelectedIndex = 4;
                    }
                    else
                    {
                        // The text of slot 6 is replaced by the raw value string.
                        this.Items[6] = this.value;
                        this.SelectedIndex = 6;
                    }
                }
            }
        }

        private void RotationEditor_Leave(object sender, EventArgs e)
        {
            // Empty text clears Value and always raises ValueChanged.
            if (this.Text == "")
            {
                this.Value = "";
                if (ValueChanged != null)
                {
                    ValueChanged(this);
                }
                return;
            }

            double l = DataConversion.LocaleSpecificStringToDouble(this.Text);
            if (Double.IsNaN(l))
            {
                // For unparseable text, value is swapped for a placeholder so the setter's change
                // check passes and reselects the item for the saved value.
                string tmp = value;
                value = "____";
                Value = tmp;
            }
            else
            {
                // Typed numbers are stored normalized; the selected item is not changed here.
                string valueString = DataConversion.DoubleToLocaleIndependentString(l);
                if (this.value != valueString)
                {
                    this.value = valueString;
                    if (ValueChanged != null)
                    {
                        ValueChanged(this);
                    }
                }
            }
        }

        private void RotationEditor_SelectedIndexChanged(object sender, EventArgs e)
        {   // handle changes on the combobox with a dropdown... not changes on the text
            switch (this.SelectedIndex)
            {
                case 0:
                case 1:
                case 2:
                case 3:
                case 4:
                // For a preset, the value is taken as the text before the first space of the item
                // text.
                string subText = this.Text.Substring(0, this.Text.IndexOf(" ", StringComparison.Ordinal));
                if (value != subText)
                {
                    value = subText;
                    if (ValueChanged != null)
                    {
                        ValueChanged(this);
                        return;
                    }
                }
                    break;
                case 5:
                    // Index 5 does not change the value itself; the dialog does.
                    this.DisplayAnglePicker();
                    break;
                case 6:
                    // Slot 6 adopts its shown text directly as the value.
                    if (this.value != this.Text)
                    {
                        this.value = this.Text;
                        if (ValueChanged != null)
                        {
                            ValueChanged(this);
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        private void DisplayAnglePicker()
        {
            if (anglePicker == null)
            {
                anglePicker = new AnglePicker(null);
            }

            // Start at the control's right edge and walk up from the toolstrip's parent, adding
            // each parent's location to get screen coordinates.
            Point tmp = new Point(this.Width, 0);
            Control c = this.Parent.Parent; // parent is the toolstrip
            while (c != null)
            {
                tmp.X += c.Location.X;
                tmp.Y += c.Location.Y;

                if (c is Form)
                {
                    // Border estimate for a form: side = (Width - DisplayRectangle.Width) / 2, and
                    // bottom = the remaining height minus side. Example: width 816 with a client
                    // width of 800 gives 8; height 639 with a client height of 600 gives 639 - 600
                    // - 8 = 31.
                    int sideBorder = (c.Width - c.DisplayRectangle.Width) / 2;
                    int bottomBorder = c.Height - c.DisplayRectangle.Height - sideBorder;

                    tmp.X += sideBorder;
                    tmp.Y += bottomBorder;
                }

                c = c.Parent;
            }

            if (tmp.X + anglePicker.Width > System.Windows.Forms.SystemInformation.VirtualScreen.Width)
            {   // dialog will be offscreen: move it back on
                // Place the picker to the left of the combo box instead.
                tmp.X = tmp.X - this.Width - anglePicker.Width;
            }
            if (tmp.Y + anglePicker.Height > System.Windows.Forms.Screen.GetWorkingArea(this.Parent.Parent).Height)
            {
                // Shift the picker up by its own height, less twice the control height.
                tmp.Y = tmp.Y - anglePicker.Height + this.Height + this.Height;
            }
            anglePicker.Location = tmp;

            // give it the current value
            anglePicker.Angle = this.value;

            if (anglePicker.ShowDialog() == DialogResult.OK)
            {
                if (this.value != anglePicker.Angle)
                {
                    // Going through Value updates the selected item before the event is raised.
                    this.Value = anglePicker.Angle;
                    if (ValueChanged != null)
                    {
                        ValueChanged(this);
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

        /// <summary>
        /// The item order set here defines the indices used by the Value setter and the selection
        /// handler.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RotationEditor));
            resources.ApplyResources(this, "$this");
            this.Items.AddRange(new object[] {
            resources.GetString("$this.Items"),
            resources.GetString("$this.Items1"),
            resources.GetString("$this.Items2"),
            resources.GetString("$this.Items3"),
            resources.GetString("$this.Items4"),
            resources.GetString("$this.Items5"),
            resources.GetString("$this.Items6")});
            this.Leave += new System.EventHandler(this.RotationEditor_Leave);
            this.SelectedIndexChanged += new System.EventHandler(this.RotationEditor_SelectedIndexChanged);
        }
    }
}
