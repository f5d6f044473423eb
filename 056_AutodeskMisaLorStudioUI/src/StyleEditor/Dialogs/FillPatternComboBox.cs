/*
 * Shows each FillStyle enum name in an owner-drawn drop-down list, with a preview image to the
 * left of the name. The constructor fills the list from the enum names. The drawing handler uses
 * each item's index both to pick its name and to pick an image from one of two image lists (normal
 * or disabled), so both image lists must hold their images in the same order as the enum names.
 * The Pattern property selects an item by case-insensitive name. A change of selection in the
 * inner combo box updates the tooltip and is passed on to listeners through this control's own
 * SelectedIndexChanged event.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using System.Resources;
using System.Globalization;


namespace Autodesk.MisaLor.Studio.UI.StyleEditor.Dialogs  {

    /// <summary>
    /// A combo box that lists the fill patterns with a preview image of each.
    /// </summary>
    [ToolboxItem(false)]
    public class FillPatternComboBox  : System.Windows.Forms.UserControl  {
        private System.Windows.Forms.ComboBox comboBox;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Holds the same names, in the same order, as the combo box items, so a draw index maps
        /// straight to a name here.
        /// </summary>
        private string[] fillPatternNames;
        /// <summary>
        /// Horizontal pixel offset of the text from the item's left edge, leaving room for the
        /// preview image drawn before it.
        /// </summary>
        private int startStringAt;	// String's start position
        private ToolTip tooltip;
        /// <summary>
        /// Images are looked up by item position, so image 0 belongs to the first enum name.
        /// </summary>
        private ImageList imageListFillPattern;
        /// <summary>
        /// Used instead of the normal list when an item is drawn in the disabled state.
        /// </summary>
        private ImageList imageListFillPatternDisabled;

        /// <summary>
        /// Raised after the inner combo box's selection changes, with this control as sender.
        /// </summary>
        public event System.EventHandler SelectedIndexChanged;

        public FillPatternComboBox() {
            InitializeComponent();

            startStringAt  = 125;
            tooltip = new ToolTip();
            // GetNames returns the names ordered by the enum's underlying values, and that order
            // decides which image each item gets.
            fillPatternNames = System.Enum.GetNames(typeof(FillStyle));

            comboBox.Items.Clear();
            comboBox.Items.AddRange(fillPatternNames);
        }

        /// <summary>
        /// The selected fill pattern
        /// </summary>
        [Browsable(false)]
        public string Pattern {
            // Returns an empty string rather than null when nothing is selected.
            get { return comboBox.SelectedIndex == -1 ? "" : (string)comboBox.SelectedItem; }
            set {
                // Try to see if the pattern string matches one of the patterns
                string patternString = null;
                foreach (string pattern in comboBox.Items) {
                    // The comparison ignores case, so "solid" and "SOLID" both match an item
                    // "Solid". A value that matches no item leaves the selection as it was.
                    if (value.ToUpper(System.Globalization.CultureInfo.InvariantCulture).Equals(pattern.ToUpper(System.Globalization.CultureInfo.InvariantCulture))) {
                        patternString = pattern;
                        break;
                    }
                }
                // If so, make it the selected item
                if (patternString != null) {
                    // Changing the selection here also runs OnSelectedIndexChanged, which updates
                    // the tooltip and forwards the change to listeners.
                    comboBox.SelectedItem = patternString;
                    tooltip.SetToolTip(comboBox, patternString);
                }
            }
        }

        /// <summary>
        /// Wired to the inner combo box in InitializeComponent.
        /// </summary>
        protected void OnSelectedIndexChanged(object sender, System.EventArgs e) {
            
            // Update the tooltip
            tooltip.SetToolTip(comboBox, (string)comboBox.SelectedItem);

            if (SelectedIndexChanged != null) {
                SelectedIndexChanged(this, e);
            }
       }

        /// <summary>
        /// Only indices of 0 or more are drawn, because index -1 comes when the box has no item to
        /// paint.
        /// </summary>
        private void OnDrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e) 
        {
            //don't draw if we're in designer mode
            if(!this.DesignMode && e.Index >= 0) 
            {
                //brush to fill the interior of the controls
                SolidBrush fillBrush;

                //check disabled	
                if((e.State & DrawItemState.Disabled) != 0) 
                {
                    fillBrush = new SolidBrush(Color.FromKnownColor(KnownColor.ControlLight));
                } 
                else 
                {
                    fillBrush = new SolidBrush(Color.White);    
                }

                //clear the background first with either white or the disabled color
                e.Graphics.FillRectangle(fillBrush, e.Bounds);
                fillBrush.Dispose();

                Image image;
                if ((e.State & DrawItemState.Disabled) != 0)
                {
                    image = imageListFillPatternDisabled.Images[e.Index];
                }
                else
                {
                    image = imageListFillPattern.Images[e.Index];
                }
                // Exact equality, so the 4-pixel shift applies only when Selected is the sole
                // state flag; a combined state such as Selected with Focus takes the 2-pixel
                // branch.
                if (e.State == DrawItemState.Selected)
                {
                    e.Graphics.DrawImage(image, e.Bounds.Left - 4, e.Bounds.Top);
                }
                else
                {
                    e.Graphics.DrawImage(image, e.Bounds.Left - 2, e.Bounds.Top);
                }

                // Measure the string.
			    SizeF stringSize = e.Graphics.MeasureString(fillPatternNames[e.Index], comboBox.Font);
			    
			    // create a brush
			    Brush brush = new SolidBrush(Color.Black);
			    
			    // draw string
			    e.Graphics.DrawString( fillPatternNames[e.Index], comboBox.Font, brush,
				    e.Bounds.Left + this.startStringAt,
				    e.Bounds.Top + (e.Bounds.Height-(int)stringSize.Height)/2 );

                // give back the brush
                brush.Dispose();

                //check selected
                if ((e.State & DrawItemState.Selected) != 0 && comboBox.DroppedDown)
                {
                    //create a black rectangle around the item
                    Rectangle rectangle = new Rectangle(e.Bounds.Left + 1, e.Bounds.Top,
                        e.Bounds.Width - 4, e.Bounds.Height - 1);
                    // Reached only for the selected row while the list is open, so the closed box
                    // never shows this outline.
                    Pen selectedPen = new Pen(Color.FromArgb(0,0,0),1);
                    e.Graphics.DrawRectangle(selectedPen, rectangle);
                    selectedPen.Dispose();
                }
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing ) {
            // The container owns both image lists, since they were created with it, so disposing
            // it releases them too.
            if( disposing ) {
                if( components != null ) {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FillPatternComboBox));
            this.comboBox = new System.Windows.Forms.ComboBox();
            this.imageListFillPattern = new System.Windows.Forms.ImageList(this.components);
            this.imageListFillPatternDisabled = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // comboBox
            // 
            this.comboBox.AccessibleDescription = resources.GetString("comboBox.AccessibleDescription");
            this.comboBox.AccessibleName = resources.GetString("comboBox.AccessibleName");
            this.comboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("comboBox.Anchor")));
            this.comboBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("comboBox.BackgroundImage")));
            this.comboBox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("comboBox.Dock")));
            this.comboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.comboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox.DropDownWidth = 230;
            this.comboBox.Enabled = ((bool)(resources.GetObject("comboBox.Enabled")));
            this.comboBox.Font = ((System.Drawing.Font)(resources.GetObject("comboBox.Font")));
            this.comboBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("comboBox.ImeMode")));
            this.comboBox.IntegralHeight = ((bool)(resources.GetObject("comboBox.IntegralHeight")));
            this.comboBox.ItemHeight = ((int)(resources.GetObject("comboBox.ItemHeight")));
            this.comboBox.Location = ((System.Drawing.Point)(resources.GetObject("comboBox.Location")));
            this.comboBox.MaxDropDownItems = ((int)(resources.GetObject("comboBox.MaxDropDownItems")));
            this.comboBox.MaxLength = ((int)(resources.GetObject("comboBox.MaxLength")));
            this.comboBox.Name = "comboBox";
            this.comboBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("comboBox.RightToLeft")));
            this.comboBox.Size = ((System.Drawing.Size)(resources.GetObject("comboBox.Size")));
            this.comboBox.TabIndex = ((int)(resources.GetObject("comboBox.TabIndex")));
            this.comboBox.Text = resources.GetString("comboBox.Text");
            this.comboBox.Visible = ((bool)(resources.GetObject("comboBox.Visible")));
            this.comboBox.SelectedIndexChanged += new System.EventHandler(this.OnSelectedIndexChanged);
            this.comboBox.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.OnDrawItem);
            // 
            // imageListFillPattern
            // 
            this.imageListFillPattern.ImageSize = ((System.Drawing.Size)(resources.GetObject("imageListFillPattern.ImageSize")));
            this.imageListFillPattern.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListFillPattern.ImageStream")));
            this.imageListFillPattern.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // imageListFillPatternDisabled
            // 
            this.imageListFillPatternDisabled.ImageSize = ((System.Drawing.Size)(resources.GetObject("imageListFillPatternDisabled.ImageSize")));
            this.imageListFillPatternDisabled.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListFillPatternDisabled.ImageStream")));
            this.imageListFillPatternDisabled.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // FillPatternComboBox
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Controls.Add(this.comboBox);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.Name = "FillPatternComboBox";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
            this.ResumeLayout(false);
        }
        #endregion
    }
}
