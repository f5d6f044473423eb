using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Autodesk.MisaLor.Studio.UI
{
	/// <summary>
    /// Draws a ComboBox with color swatches
	/// </summary>
	/// <example>
    /// <p>Adding a handler for the SelectedIndexChanged event:</p>
	/// <code>
	/// private void colorComboBox_SelectedIndexChanged( object sender, System.EventArgs e )
	/// {
	///     ... handle event here ...
	/// }
	/// </code>
	/// </example>
    [ToolboxItem(false)]
	public class ColorComboBox : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// The index for the White color swatch
		/// </summary>
		public const int kIndexColorWhite = 0;
        
		/// <summary>
		/// The index for the Black color swatch
		/// </summary>        
		public const int kIndexColorBlack = 1;
        
		/// <summary>
		/// The index for the Red color swatch
		/// </summary>        
		public const int kIndexColorRed = 2;

		/// <summary>
		/// The index for the Orange color swatch
		/// </summary>        
		public const int kIndexColorOrange = 3;
        
		/// <summary>
		/// The index for the Yellow color swatch
		/// </summary>        
		public const int kIndexColorYellow = 4;
        
		/// <summary>
		/// The index for the Blue color swatch
		/// </summary>        
		public const int kIndexColorBlue = 5;

		/// <summary>
		/// The index for the Light Grey color swatch
		/// </summary>        
		public const int kIndexColorLightGrey = 6;
        
		/// <summary>
		/// The index for the Medium Grey color swatch
		/// </summary>        
		public const int kIndexColorMediumGrey = 7;
        
		/// <summary>
		/// The index for the Dark Grey color swatch
		/// </summary>        
		public const int kIndexColorDarkGrey = 8;

		/// <summary>
		/// The index for the Light Pink color swatch
		/// </summary>        
		public const int kIndexColorLightPink = 9;
        
		/// <summary>
		/// The index for the Medium Pink color swatch
		/// </summary>        
		public const int kIndexColorMediumPink = 10;
        
		/// <summary>
		/// The index for the Dark Pink color swatch
		/// </summary>        
		public const int kIndexColorDarkPink = 11;

		/// <summary>
		/// The index for the Light Beige color swatch
		/// </summary>        
		public const int kIndexColorLightBeige = 12;
        
		/// <summary>
		/// The index for the Medium Beige color swatch
		/// </summary>        
		public const int kIndexColorMediumBeige = 13;
        
		/// <summary>
		/// The index for the Dark Beige color swatch
		/// </summary>        
		public const int kIndexColorDarkBeige = 14;

		/// <summary>
		/// The index for the Light Brown color swatch
		/// </summary>        
		public const int kIndexColorLightBrown = 15;
        
		/// <summary>
		/// The index for the Medium Brown color swatch
		/// </summary>        
		public const int kIndexColorMediumBrown = 16;
        
		/// <summary>
		/// The index for the Dark Brown color swatch
		/// </summary>        
		public const int kIndexColorDarkBrown = 17;

		/// <summary>
		/// The index for the Light Green color swatch
		/// </summary>        
		public const int kIndexColorLightGreen = 18;
        
		/// <summary>
		/// The index for the Medium Green color swatch
		/// </summary>        
		public const int kIndexColorMediumGreen = 19;
        
		/// <summary>
		/// The index for the Dark Green color swatch
		/// </summary>        
		public const int kIndexColorDarkGreen = 20;

		/// <summary>
		/// The index for the Light Blue color swatch
		/// </summary>        
		public const int kIndexColorLightBlue = 21;
        
		/// <summary>
		/// The index for the Medium Blue color swatch
		/// </summary>        
		public const int kIndexColorMediumBlue = 22;
        
		/// <summary>
		/// The index for the Dark Blue color swatch
		/// </summary>        
		public const int kIndexColorDarkBlue = 23;

		/// <summary>
		/// The index for the Light Indigo color swatch
		/// </summary>        
		public const int kIndexColorLightIndigo = 24;
        
		/// <summary>
		/// The index for the Medium Indigo color swatch
		/// </summary>        
		public const int kIndexColorMediumIndigo = 25;
        
		/// <summary>
		/// The index for the Dark Indigo color swatch
		/// </summary>        
		public const int kIndexColorDarkIndigo = 26;
        
		/// <summary>
		/// The index for the Light Violet color swatch
		/// </summary>        
		public const int kIndexColorLightViolet = 27;
        
		/// <summary>
		/// The index for the Medium Violet color swatch
		/// </summary>        
		public const int kIndexColorMediumViolet = 28;
        
		/// <summary>
		/// The index for the Dark Violet color swatch
		/// </summary>        
		public const int kIndexColorDarkViolet = 29;

		/// <summary>
		/// Specifies the empty color
		/// </summary>
        public const int kIndexColorEmpty = 1000;

		/// <summary>
		/// Specifies the transparent color
		/// </summary>
        public const int kIndexColorTransparent = 1001;

		/// <summary>
		/// Specifies a custom color
		/// </summary>
        public const int kIndexColorCustom = 1002;

		/// <summary>
		/// Event that is fired after the selected index of the combobox changes.
		/// </summary>
		public event System.EventHandler SelectedIndexChanged;

        /// <summary>
        /// Event that is fired after the color changes
        /// </summary>
        public event System.EventHandler ColorChanged;

        private System.Drawing.Font fontText = new Font("Tahoma", 8, FontStyle.Regular);
        /// <summary>
        /// Color of the trailing custom entry. That entry's own item is only a Color.Empty
        /// placeholder.
        /// </summary>
        private System.Drawing.Color customColor = Color.Empty;
        /// <summary>
        /// -1 means nothing has been chosen yet. It is restored when the custom dialog is
        /// cancelled, and seeds the dialog otherwise.
        /// </summary>
        private int previousIndex = -1;

        private string defaultText = LocalizedStrings.GetString("ColorComboBox.KeepColorText");
		
		private System.Windows.Forms.ComboBox comboBox;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
        private bool showTransparent;
        private bool showEmpty;
        /// <summary>
        /// Set while the Color setter changes the index, so the change handler neither opens the
        /// dialog nor raises events a second time.
        /// </summary>
        private bool ignoreSelect;
        private ToolTip toolTip = new ToolTip();

		/// <summary>
		/// Constructor for the control
		/// </summary>        
		public ColorComboBox() 
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
            PopulateComboBox();
		}


        /// <summary>
		/// Get or sets whether the Transparent Color entry is shown in the list of available colors
		/// </summary>
        [Description("Indicates whether a Transparent entry appears in the list")]
        public bool ShowTransparent
        {
            get
            {
                return this.showTransparent;
            }
            set
            {
                if (value != this.showTransparent)
                {
                    this.showTransparent = value;
                    // Rebuilding the list drops the current selection, so set this before Color.
                    PopulateComboBox();
                }
            }
        }

		/// <summary>
		/// Get or sets whether the Empty Color entry is shown in the list
		/// </summary>
        [Description("Indicates whether an Empty Color entry appears in the list")]
        public bool ShowDefault
        {
            get
            {
                return this.showEmpty;
            }
            set
            {
                if (value != this.showEmpty)
                {
                    this.showEmpty = value;
                    // Rebuilding the list drops the current selection, so set this before Color.
                    PopulateComboBox();
                }
            }
        }

        /// <summary>
        /// Get or set the text that is shown when the Empty Color entry is selected
        /// </summary>
        [Description("The text that is displayed when the Empty Color entry is selected")]
        [Localizable(true)]
        public string DefaultText
        {
            get
            {
                return this.defaultText;
            }
            set
            {
                this.defaultText = value;
            }
        }

        /// <summary>
		/// Get or sets the color of the control
		/// </summary>
        [Browsable(false)]
        public Color Color
        {
            get
            {
                // -1 means nothing is selected.
                if (this.comboBox.SelectedIndex == -1)
                    return System.Drawing.Color.Empty;

                // The last item is always the custom entry, whatever the flags.
                if (this.comboBox.SelectedIndex == this.comboBox.Items.Count - 1)
                    return this.customColor;

                return (Color)this.comboBox.SelectedItem;
            }

            set
            {
                // Color equality also compares whether a color is named. A known color such as
                // Color.Red does not match its ARGB swatch here and becomes the custom color.
                // IndexOf returns the first match, so Color.Empty selects the leading Empty entry
                // when ShowDefault is on.
                int index = this.comboBox.Items.IndexOf(value);
                this.ignoreSelect = true;
                bool fire;
                if (index > -1)
                {
                    if (index == this.comboBox.Items.Count - 1)
                        this.customColor = value;
                    // Fire only when the index actually moves. The setter never raises
                    // ColorChanged.
                    fire = (this.comboBox.SelectedIndex != index);
                    this.comboBox.SelectedIndex = index;
                }
                else
                {
                    this.customColor = value;
                    fire = (this.comboBox.SelectedIndex != this.comboBox.Items.Count - 1);
                    this.comboBox.SelectedIndex = this.comboBox.Items.Count - 1;
                }

                // fire off the selected index changed event
                if (fire && SelectedIndexChanged != null)
                    SelectedIndexChanged(this, System.EventArgs.Empty);
                ignoreSelect = false;

                // Keeps the dialog seed and cancel target in step with programmatic changes.
                this.previousIndex = this.comboBox.SelectedIndex;
            }
        }

        /// <summary>
        /// Get or sets the tooltip that is displayed for the control
        /// </summary>
        [Description("Specifies the tooltip that is displayed for this control")]
        public string Tooltip
        {
            get
            {
                return toolTip.GetToolTip(this.comboBox);
            }
            set
            {
                toolTip.SetToolTip(this.comboBox, value);
            }
        }

        /// <summary>
        /// List order of the swatches, placed after the optional Empty and Transparent entries.
        /// </summary>
        public static Color[] colors = new Color[]
                                         {
                                             Color.FromArgb(0, 0, 0),
                                             Color.FromArgb(255, 255, 255),
                                             Color.FromArgb(128, 0, 0),
                                             Color.FromArgb(0, 128, 0),
                                             Color.FromArgb(128, 128, 0),
                                             Color.FromArgb(0, 0, 128),
                                             Color.FromArgb(128, 0, 128),
                                             Color.FromArgb(0, 128, 128),
                                             Color.FromArgb(192, 192, 192),
                                             Color.FromArgb(128, 128, 128),
                                             Color.FromArgb(255, 0, 0),
                                             Color.FromArgb(0, 255, 0),
                                             Color.FromArgb(255, 255, 0),
                                             Color.FromArgb(0, 0, 255),
                                             Color.FromArgb(255, 0, 255),
                                             Color.FromArgb(0, 255, 255)
                                         };

        /// <summary>
        /// Layout is optional Empty, optional Transparent, the 16 swatches, then a Color.Empty
        /// placeholder for the custom entry. For example, with both flags on there are 1+1+16+1 =
        /// 19 items and the custom entry is at index 18.
        /// </summary>
        private void PopulateComboBox()
        {
            this.comboBox.Items.Clear();
            this.previousIndex = -1;
            if (showEmpty)
                this.comboBox.Items.Add(Color.Empty);
            if (showTransparent)
                this.comboBox.Items.Add(Color.Transparent);
            foreach (Color c in colors)
                this.comboBox.Items.Add(c);
            this.comboBox.Items.Add(Color.Empty);
        }

		/// <summary>
		/// Handles the selection of a new color from the list.
        /// Fires the SelectedIndexChanged event after processing.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
        protected void comboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (!ignoreSelect)
            {
                if (comboBox.SelectedIndex == comboBox.Items.Count - 1)
                {
                    // While the list is open, moving onto the custom entry must not pop the
                    // dialog. KeyDown handles Enter on it instead.
                    if (!comboBox.DroppedDown)
                    {
                        // open up the color selector dialog
                        CustomColorDialog dlg = new CustomColorDialog();
                        dlg.FullOpen = true;
                        // Opens the dialog on the current color: the custom one if it was already
                        // chosen, otherwise the previous swatch.
                        if (previousIndex == comboBox.Items.Count - 1)
                        {
                            dlg.Color = customColor;
                        }
                        else
                        {
                            // With no earlier selection the dialog starts from Color.Empty.
                            dlg.Color = previousIndex >= 0 ? (Color)comboBox.Items[previousIndex] : Color.Empty;
                        }

                        if (dlg.ShowDialog() == DialogResult.OK)
                        {
                            dlg.SaveCustomColors();
                            customColor = dlg.Color;
                            previousIndex = comboBox.SelectedIndex;
                            if (SelectedIndexChanged != null)
                                this.SelectedIndexChanged(this, e);
                            if (ColorChanged != null)
                                this.ColorChanged(this, e);
                        }
                        else
                        {
                            // Cancel puts back the previous selection. When that index differs,
                            // the assignment re-enters this handler through the non-custom branch.
                            comboBox.SelectedIndex = previousIndex;
                            return;
                        }
                    }
                }
                else
                {
                    previousIndex = comboBox.SelectedIndex;
                    if (SelectedIndexChanged != null)
                        this.SelectedIndexChanged(this, e);
                    if (ColorChanged != null)
                        this.ColorChanged(this, e);
                }
            }
        }

        private void DrawText(Graphics g, Rectangle bounds, string text, bool disabled)
        {
            SizeF size = g.MeasureString(text, fontText);
            SolidBrush brush;
            if (disabled)
                brush = new SolidBrush(Color.FromKnownColor(KnownColor.ControlDark));
            else
                brush = new SolidBrush(Color.Black);
            // Text is centred vertically. For example, a 20-pixel row and 14-pixel text start 3
            // pixels below the top.
            g.DrawString(text, fontText, brush, bounds.Left + 4, bounds.Top + (bounds.Height - size.Height) / 2);
            brush.Dispose();
        }

        protected void comboBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            // always clear the background
            SolidBrush brush;
            if ((e.State & DrawItemState.Disabled) != 0)
                brush = new SolidBrush(Color.FromKnownColor(KnownColor.Control));
            else
                brush = new SolidBrush(Color.White);
            e.Graphics.FillRectangle(brush, e.Bounds);
            brush.Dispose();

            // -1 is an empty edit area, which only gets its background.
            if (e.Index == -1)
                return;
            
            // if this is the selected swatch then paint a highlight rect
            if ((e.State & DrawItemState.Selected) != 0)
            {
                Rectangle rect = new Rectangle(e.Bounds.Left, e.Bounds.Top + 1, e.Bounds.Width, e.Bounds.Height - 2);
                Pen pen = new Pen(Color.FromArgb(0, 0, 0), 1);
                e.Graphics.DrawRectangle(pen, rect);
                pen.Dispose();
            }

            bool disabled = (e.State & DrawItemState.Disabled) != 0;
            // Index 0 is checked because the trailing custom placeholder is also Color.Empty.
            // Index 0 holds Empty only when ShowDefault is on.
            if (e.Index == 0 && (Color)comboBox.Items[e.Index] == Color.Empty)
            {
                DrawText(e.Graphics, e.Bounds, defaultText, disabled);
            }
            else if ((Color)comboBox.Items[e.Index] == Color.Transparent)
            {
                DrawText(e.Graphics, e.Bounds, LocalizedStrings.GetString("ColorComboBox.TransparentText"), disabled);
            }
            else if (e.Index == comboBox.Items.Count - 1 && (e.State & DrawItemState.ComboBoxEdit) == 0)
            {
                DrawText(e.Graphics, e.Bounds, LocalizedStrings.GetString("ColorComboBox.MoreColorsText"), disabled);
            }
            else
            {
                // the swatch itself
                Rectangle rect = new Rectangle(e.Bounds.Left + 2, e.Bounds.Top + 2, e.Bounds.Width - 4, e.Bounds.Height - 4);
                Color selectColor;
                if (disabled)
                    selectColor = Color.FromKnownColor(KnownColor.ControlLight);
                else if (e.Index < comboBox.Items.Count - 1)
                    selectColor = (Color)comboBox.Items[e.Index];
                else
                    selectColor = this.customColor;
                brush = new SolidBrush(selectColor);
                e.Graphics.FillRectangle(brush, rect);
                brush.Dispose();

                Pen pen = new Pen(Color.FromArgb(0, 0, 0), 1);
                e.Graphics.DrawRectangle(pen, rect);
                pen.Dispose();
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                toolTip.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ColorComboBox));
            this.comboBox = new System.Windows.Forms.ComboBox();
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
            this.comboBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.comboBox_KeyDown);
            this.comboBox.SelectedIndexChanged += new System.EventHandler(this.comboBox_SelectedIndexChanged);
            this.comboBox.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.comboBox_DrawItem);
            // 
            // ColorComboBox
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
            this.Name = "ColorComboBox";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
            this.ResumeLayout(false);

        }
		#endregion

        private void comboBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter on the custom entry while the list is open closes the list and runs the change
            // handler directly. The handler skips changes made while the list is dropped down.
            if (e.Modifiers == Keys.None && e.KeyCode == Keys.Enter &&
                this.comboBox.DroppedDown &&
                this.comboBox.SelectedIndex == this.comboBox.Items.Count - 1)
            {
                this.comboBox.DroppedDown = false;
                // Handlers of SelectedIndexChanged and ColorChanged then receive null EventArgs.
                this.comboBox_SelectedIndexChanged(this, null);
            }
        }
	}
}
