/*
 * Lets a toolbar user pick a color from a drop-down of sixteen named color swatches, a default
 * entry that clears the color, and a picker entry that opens a color dialog through the style
 * editor context. Each swatch is a label whose Tag holds a known color name. Every drop-down item
 * is painted by one handler, which draws a thick frame around the entry that matches the current
 * color. Clicks update the color and the custom flag and raise ValueChanged, while setting Value
 * changes only the color and raises nothing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using Autodesk.Gis.Utility;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Gis.Map.HiPPI;

namespace Autodesk.Gis.UI.StyleEditor
{
    /// <summary>
    /// A value editor control for editing the value of color values.
    /// </summary>
    public class ColorEditorSmall : ToolStripDropDownButton, ValueEditor
    {
        // The color
        private Color color = Color.Empty;
        // Indicates if a custom color has been selected
        private bool custom = false;
        // Reference to the style editor context
        private IStyleEditorContext context;

        public ColorEditorSmall()
        {
            InitializeComponent();
            
            // Draw the color value for each of the drop-down items
            foreach (ToolStripItem item in toolStripDropDown.Items)
            {
                // This runs after InitializeComponent because the drop-down items are created
                // there.
                item.Paint += new PaintEventHandler(item_Paint);
                // Scales the 80 by 20 pixel base size by the DPI factor, so a factor of 1.5 gives
                // 120 by 30.
                item.Size = new Size((int)(80 * HiDpi.GetDpiScalingValue()), (int)(20 * HiDpi.GetDpiScalingValue()));
            }


        }

        /// <summary>
        /// The style editor context
        /// </summary>
        public IStyleEditorContext Context
        {
            // Must be set before the picker entry is clicked, because that click calls
            // InvokeColorPicker on it.
            set{ context = value; }
        }

        /// <summary>
        /// Not supported
        /// </summary>
        public LengthUnit Unit
        {
            set
            {
                // No support for value editors that are unit dependent
            }
        }
        
        public string Value
        {
            // An empty color is reported as an empty string, which the setter maps back to
            // Color.Empty.
            get { return color == Color.Empty ? "" : DataConversion.ColorToString(color); }
            set 
            { 
                if (value == "")
                    color = Color.Empty;
                else
                {
                    // Convert the string into a color, if it is successful then set the control
                    Color temp = DataConversion.StringToColor(value);
                    // A string that does not convert leaves the previous color in place instead of
                    // clearing it.
                    if (temp != Color.Empty)
                        color = temp;
                }
            }
        }

        // Event that is raised when the value in the control has changed
        public event ValueChangedDelegate ValueChanged;

        private void ColorEditorSmall_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // This button forwards the drop-down's own click; handle only the drop-down's one.
            if (sender != toolStripDropDown)
                return;

            if (e.ClickedItem == toolStripButtonDefault)
            {
                // Set the color to be empty
                color = Color.Empty;
                custom = false;
                if (ValueChanged != null)
                    ValueChanged(this);
            }
            else if (e.ClickedItem == toolStripButtonPicker)
            {
                // Get a user defined color using the color picker
                DropDown.Hide();
                // The picker opens on the current color; an empty result leaves the color, the
                // flag and the event untouched.
                Color t = context.InvokeColorPicker(color);
                if (t != Color.Empty)
                {
                    color = t;
                    custom = true;

                    // Check if this color is custom
                    foreach (ToolStripItem item in DropDown.Items)
                    {
                        // Custom stays true only if the picked color equals none of the swatch Tag
                        // names; the two buttons fail the ToolStripLabel test and are skipped.
                        if (item is ToolStripLabel && Color.FromName((item as ToolStripLabel).Tag as string) == color)
                            custom = false;
                    }

                    if (ValueChanged != null)
                        ValueChanged(this);
                }
            }
            else
            {
                // Any other clicked item is taken to be a swatch label, and its Tag name becomes
                // the color.
                ToolStripLabel label = e.ClickedItem as ToolStripLabel;
                color = Color.FromName(label.Tag as string);
                custom = false;

                if (ValueChanged != null)
                    ValueChanged(this);
            }
        }

        /// <summary>
        /// The rectangle is inset 3 pixels left and right, 1 on top and 2 at the bottom, so an 80
        /// by 20 clip gives a 74 by 17 swatch at (3, 1); the selected entry gets a 4 pixel frame,
        /// all others 1 pixel.
        /// </summary>
        private void item_Paint(object sender, PaintEventArgs e)
        {
            // Extra padding for the rectangle
            Rectangle rect = new Rectangle(e.ClipRectangle.Left + 3, e.ClipRectangle.Top + 1, e.ClipRectangle.Width - 6, e.ClipRectangle.Height - 3);
            
            // Used to identify the selected color
            float frameSize = 1;

            if (sender is ToolStripLabel)
            {
                ToolStripLabel label = sender as ToolStripLabel;
                Color color = Color.FromName(label.Tag as string);
                SolidBrush brush = new SolidBrush(color);
                
                // Fill the rectangle with the color
                e.Graphics.FillRectangle(brush, rect);
                brush.Dispose();
                
                // Check if this color is selected
                if (color == this.color)
                    frameSize = 4.0f;
            }
            else if (sender == toolStripButtonDefault)
            {
                // The default entry is the selected one whenever no color is set.
                if (this.color == Color.Empty)
                    frameSize = 4.0f;
            }
            else if (sender == toolStripButtonPicker)
            {
                // The picker entry is the selected one only after a picked color that matched no
                // swatch.
                if (this.custom)
                    frameSize = 4.0f;
            }

            // Draw a black frame
            Pen pen = new Pen(Color.FromArgb(0, 0, 0), frameSize);
            e.Graphics.DrawRectangle(pen, rect);
            pen.Dispose();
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
        private ToolStripDropDown toolStripDropDown;
        private ToolStripButton toolStripButtonPicker;
        private ToolStripLabel toolStripLabel4;
        private ToolStripLabel toolStripLabel5;
        private ToolStripLabel toolStripLabel6;
        private ToolStripLabel toolStripLabel7;
        private ToolStripLabel toolStripLabel8;
        private ToolStripLabel toolStripLabel9;
        private ToolStripLabel toolStripLabel10;
        private ToolStripLabel toolStripLabel11;
        private ToolStripLabel toolStripLabel12;
        private ToolStripLabel toolStripLabel13;
        private ToolStripLabel toolStripLabel1;
        private ToolStripLabel toolStripLabel2;
        private ToolStripLabel toolStripLabel3;
        private ToolStripLabel toolStripLabel14;
        private ToolStripLabel toolStripLabel15;
        private ToolStripLabel toolStripLabel16;
        private ToolStripButton toolStripButtonDefault;

        /// <summary>
        /// The handler is wired both to the drop-down's ItemClicked and to this button's
        /// DropDownItemClicked, which is why it checks its sender.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ColorEditorSmall));
            this.toolStripDropDown = new System.Windows.Forms.ToolStripDropDown();
            this.toolStripButtonPicker = new System.Windows.Forms.ToolStripButton();
            this.toolStripLabel4 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripLabel5 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripLabel6 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripLabel7 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripLabel8 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripLabel9 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripLabel10 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripLabel11 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripLabel12 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripLabel13 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripLabel3 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripLabel14 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripLabel15 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripLabel16 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripButtonDefault = new System.Windows.Forms.ToolStripButton();
            this.toolStripDropDown.SuspendLayout();
            //
            // toolStripDropDown
            //
            this.toolStripDropDown.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.toolStripLabel1,
                this.toolStripLabel2,
                this.toolStripLabel3,
                this.toolStripLabel4,
                this.toolStripLabel5,
                this.toolStripLabel6,
                this.toolStripLabel7,
                this.toolStripLabel8,
                this.toolStripLabel9,
                this.toolStripLabel10,
                this.toolStripLabel11,
                this.toolStripLabel12,
                this.toolStripLabel13,
                this.toolStripLabel14,
                this.toolStripLabel15,
                this.toolStripLabel16,
                this.toolStripButtonDefault,
                this.toolStripButtonPicker});
            this.toolStripDropDown.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
            this.toolStripDropDown.Name = "toolStripDropDown";
            resources.ApplyResources(this.toolStripDropDown, "toolStripDropDown");
            this.toolStripDropDown.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.ColorEditorSmall_DropDownItemClicked);
            //
            // toolStripButtonPicker
            //
            resources.ApplyResources(this.toolStripButtonPicker, "toolStripButtonPicker");
            this.toolStripButtonPicker.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.toolStripButtonPicker.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButtonPicker.Name = "toolStripButtonPicker";
            //
            // toolStripLabel4
            //
            resources.ApplyResources(this.toolStripLabel4, "toolStripLabel4");
            this.toolStripLabel4.Name = "toolStripLabel4";
            this.toolStripLabel4.Tag = "DarkGreen";
            //
            // toolStripLabel5
            //
            resources.ApplyResources(this.toolStripLabel5, "toolStripLabel5");
            this.toolStripLabel5.Name = "toolStripLabel5";
            this.toolStripLabel5.Tag = "Olive";
            //
            // toolStripLabel6
            //
            resources.ApplyResources(this.toolStripLabel6, "toolStripLabel6");
            this.toolStripLabel6.Name = "toolStripLabel6";
            this.toolStripLabel6.Tag = "DarkBlue";
            //
            // toolStripLabel7
            //
            resources.ApplyResources(this.toolStripLabel7, "toolStripLabel7");
            this.toolStripLabel7.Name = "toolStripLabel7";
            this.toolStripLabel7.Tag = "DarkMagenta";
            //
            // toolStripLabel8
            //
            resources.ApplyResources(this.toolStripLabel8, "toolStripLabel8");
            this.toolStripLabel8.Name = "toolStripLabel8";
            this.toolStripLabel8.Tag = "DarkCyan";
            //
            // toolStripLabel9
            //
            resources.ApplyResources(this.toolStripLabel9, "toolStripLabel9");
            this.toolStripLabel9.Name = "toolStripLabel9";
            this.toolStripLabel9.Tag = "LightGray";
            //
            // toolStripLabel10
            //
            resources.ApplyResources(this.toolStripLabel10, "toolStripLabel10");
            this.toolStripLabel10.Name = "toolStripLabel10";
            this.toolStripLabel10.Tag = "Gray";
            //
            // toolStripLabel11
            //
            resources.ApplyResources(this.toolStripLabel11, "toolStripLabel11");
            this.toolStripLabel11.Name = "toolStripLabel11";
            this.toolStripLabel11.Tag = "Red";
            //
            // toolStripLabel12
            //
            resources.ApplyResources(this.toolStripLabel12, "toolStripLabel12");
            this.toolStripLabel12.Name = "toolStripLabel12";
            this.toolStripLabel12.Tag = "Green";
            //
            // toolStripLabel13
            //
            resources.ApplyResources(this.toolStripLabel13, "toolStripLabel13");
            this.toolStripLabel13.Name = "toolStripLabel13";
            this.toolStripLabel13.Tag = "Yellow";
            //
            // toolStripLabel1
            //
            resources.ApplyResources(this.toolStripLabel1, "toolStripLabel1");
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Tag = "Black";
            //
            // toolStripLabel2
            //
            resources.ApplyResources(this.toolStripLabel2, "toolStripLabel2");
            this.toolStripLabel2.Name = "toolStripLabel2";
            this.toolStripLabel2.Tag = "White";
            //
            // toolStripLabel3
            //
            resources.ApplyResources(this.toolStripLabel3, "toolStripLabel3");
            this.toolStripLabel3.Name = "toolStripLabel3";
            this.toolStripLabel3.Tag = "DarkRed";
            //
            // toolStripLabel14
            //
            resources.ApplyResources(this.toolStripLabel14, "toolStripLabel14");
            this.toolStripLabel14.Name = "toolStripLabel14";
            this.toolStripLabel14.Tag = "Blue";
            //
            // toolStripLabel15
            //
            resources.ApplyResources(this.toolStripLabel15, "toolStripLabel15");
            this.toolStripLabel15.Name = "toolStripLabel15";
            this.toolStripLabel15.Tag = "Magenta";
            //
            // toolStripLabel16
            //
            resources.ApplyResources(this.toolStripLabel16, "toolStripLabel16");
            this.toolStripLabel16.Name = "toolStripLabel16";
            this.toolStripLabel16.Tag = "Cyan";
            //
            // toolStripButtonDefault
            //
            resources.ApplyResources(this.toolStripButtonDefault, "toolStripButtonDefault");
            this.toolStripButtonDefault.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.toolStripButtonDefault.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButtonDefault.Name = "toolStripButtonDefault";
            //
            // ColorEditorSmall
            //
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.DropDown = this.toolStripDropDown;
            resources.ApplyResources(this, "$this");
            this.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.ColorEditorSmall_DropDownItemClicked);
            this.toolStripDropDown.ResumeLayout(false);
            //
        }
    #endregion
    }
}
