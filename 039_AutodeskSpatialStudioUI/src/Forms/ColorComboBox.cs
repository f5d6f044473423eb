using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Autodesk.Gis.Map.HiPPI;

namespace Autodesk.Spatial.Studio.UI.Forms
{
    /// <summary>
    /// This control provides a drop-down list of color widgets into which the user
    /// can enter a color.  Alternatively, the user can click on "More Colors..." to browse
    /// for a (presumably custom) color.
    /// </summary>
    [ToolboxItem(false)]
    public class ColorComboBox : System.Windows.Forms.UserControl
    {
		#region Public Members
        /// <summary>
        /// The color of this control's associated value, or Color.Empty if the control
        /// has no color set.
        /// </summary>
        [Browsable(false)]
        public Color Color
        {
            // With no selection this reads as Color.Empty, the same value the empty entry returns
            // and the custom slot returns before any custom color is chosen.
            get
            {
                if( comboBox.SelectedIndex == -1 )
                    return Color.Empty;

                int ndx = ColorIndex; 
                switch( ndx )
                {
                    case kIndexColorEmpty:
                        return Color.Empty;
                    case kIndexColorTransparent:
                        return Color.Transparent;
                    case kIndexColorCustom:
                        return customColor;
                    default:
                        return colors[ndx];
                }
            }
            set
            {
                // Items.IndexOf uses Color.Equals, which also compares known-color and name state.
                // So a named color such as Color.White does not match the FromArgb palette entry
                // with the same RGB, and it ends up in the custom slot.
                int ndx = comboBox.Items.IndexOf(value);

                // This keeps comboBox_SelectedIndexChanged from reacting to the change below.
                // Without it, selecting the last item here would open the color dialog and raise
                // ColorChanged.
                ignoreSelect = true;

                bool colorChanged = false;
                if( ndx > -1 )
                {
                    if( ndx == comboBox.Items.Count-1 )
                        customColor = value;
                    colorChanged = (comboBox.SelectedIndex != ndx);
                    comboBox.SelectedIndex = ndx;
                }
                else
                {
                    customColor = value;
                    // The custom slot is always the last item, whatever leading entries are shown.
                    colorChanged = (comboBox.SelectedIndex != comboBox.Items.Count-1);
                    comboBox.SelectedIndex = comboBox.Items.Count-1;
                }

                // Only SelectedIndexChanged is raised here, and only when the selected position
                // moved. ColorChanged is never raised by this setter.
                if( colorChanged && (SelectedIndexChanged != null) )
                    SelectedIndexChanged(this,EventArgs.Empty);

                // previousIndex is what a cancelled color dialog restores, and what seeds that
                // dialog, so it must follow programmatic changes too.
                ignoreSelect = false;

                // Store the previous item
                previousIndex = comboBox.SelectedIndex;
            }
        }

        /// <summary>
        /// The index in the underlying combo box of this control of the control's
        /// associated value.  
        /// </summary>
        public int ColorIndex
        {
            get
            {
                // Item layout is [empty][transparent] palette... custom. For example, with both
                // leading entries shown, combo index 2 gives palette index 0 and combo index 32
                // gives colors.Length (30), the custom slot.
                int ndx = comboBox.SelectedIndex;
                if( showEmpty )
                {
                    if( ndx == 0 )
                        return kIndexColorEmpty;
                    ndx--;
                }

                if( showTransparent )
                { 
                    if( ndx == 0 )
                        return kIndexColorTransparent;
                    ndx--;
                }

                // The position just past the palette is the custom slot.
                if( ndx == colors.Length )
                    return kIndexColorCustom;
                
                // index out of range -- shouldn't happen
                if (ndx > colors.Length - 1)
                    ndx = colors.Length - 1;  

                // With no selection the result is negative (-1 minus the number of leading entries
                // shown). That is why Color tests SelectedIndex first.
                return ndx;
            }
            set
            {
                int ndx = value;
                // This setter leaves ignoreSelect false, so the combo's handler runs. Selecting
                // the custom slot here opens the color dialog when the list is closed, and
                // ColorChanged is raised for other entries.
                switch( ndx )
                {
                    // Asking for a hidden empty or transparent entry leaves the selection
                    // unchanged.
                    case kIndexColorEmpty:
                        if( showEmpty )
                            comboBox.SelectedIndex = 0;
                        break;
                    case kIndexColorTransparent:
                        if( showTransparent )
                        {
                            if( showEmpty )
                                comboBox.SelectedIndex = 1;
                            else
                                comboBox.SelectedIndex = 0;
                        }
                        break;
                    case kIndexColorCustom:
                        comboBox.SelectedIndex = comboBox.Items.Count-1;
                        break;
                    default:
                        // Palette indexes are shifted past the shown leading entries, then clamped
                        // to the item range. So colors.Length, or anything larger, lands on the
                        // custom slot.
                        if( showEmpty )
                            ndx++;
                        if( showTransparent )
                            ndx++;

                        if (ndx < 0) 
                            ndx = 0; 
                        if (ndx > comboBox.Items.Count-1) 
                            ndx = comboBox.Items.Count-1;  

                        comboBox.SelectedIndex = ndx;
                        break;
                }
            }
        }

        /// <summary>
        /// Indicates whether a Transparent entry appears in the list
        /// </summary>
        [System.ComponentModel.Description("Indicates whether a Transparent entry appears in the list")]
        public bool ShowTransparent
        {
            get
            {
                return showTransparent;
            }

            set
            {
                if( value != showTransparent )
                {
                    showTransparent = value;
                    // Repopulating clears the items and the selection, and shifts every palette
                    // position. The caller has to set Color or ColorIndex again.
                    PopulateComboBox();
                }
            }

        }

        /// <summary>
        /// Indicates whether an Empty Color entry appears in the list
        /// </summary>
        [System.ComponentModel.Description("Indicates whether an Empty Color entry appears in the list")]
        public bool ShowDefault
        {
            get
            {
                return showEmpty;
            }

            set
            {
                if( value != showEmpty)
                {
                    showEmpty = value;
                    // Same effect as ShowTransparent: the items are rebuilt and the selection is
                    // lost.
                    PopulateComboBox();
                }
            }
        }

        /// <summary>
        /// The text that is displayed when the Empty Color entry is selected
        /// </summary>
        [System.ComponentModel.Description("The text that is displayed when the Empty Color entry is selected")]
        [System.ComponentModel.Localizable(true)]
        public string DefaultText
        {
            get
            {
                return defaultText;
            }
            set
            {
                // No repaint is requested, so the new text appears the next time the empty entry
                // is drawn.
                defaultText = value;
            }
        }

        /// <summary>
        /// Specifies the tooltip that is displayed for this control
        /// </summary>
        [System.ComponentModel.Description("Specifies the tooltip that is displayed for this control")]
        public String Tooltip
        {
            get
            {
                // The tooltip is attached to the inner combo box, not to this UserControl.
                return toolTip.GetToolTip(comboBox);
            }
            set
            {
                toolTip.SetToolTip( comboBox, value );
            }
        }

        // Indexes into the colors array for the standard colors that this control uses for display

        /// <summary>
        /// The index of the White color in the array of predefined colors
        /// </summary>
        public const int kIndexColorWhite = 0;
        /// <summary>
        /// The index of the Black color in the array of predefined colors
        /// </summary>
        public const int kIndexColorBlack = 1;
        /// <summary>
        /// The index of the Red color in the array of predefined colors
        /// </summary>
        public const int kIndexColorRed = 2;
        /// <summary>
        /// The index of the Orange color in the array of predefined colors
        /// </summary>
        public const int kIndexColorOrange = 3;
        /// <summary>
        /// The index of the Yellow color in the array of predefined colors
        /// </summary>
        public const int kIndexColorYellow = 4;
        /// <summary>
        /// The index of the Blue color in the array of predefined colors
        /// </summary>
        public const int kIndexColorBlue = 5;
        /// <summary>
        /// The index of the Grey (240/255) color in the array of predefined colors
        /// </summary>
        public const int kIndexColorLightGrey = 6;
        /// <summary>
        /// The index of the Grey (175/255) color in the array of predefined colors
        /// </summary>
        public const int kIndexColorMediumGrey = 7;
        /// <summary>
        /// The index of the Grey (110/255) color in the array of predefined colors
        /// </summary>
        public const int kIndexColorDarkGrey = 8;
        /// <summary>
        /// The index of the Pink (255/255) color in the array of predefined colors
        /// </summary>
        public const int kIndexColorLightPink = 9;
        /// <summary>
        /// The index of the Pink (190/255) color in the array of predefined colors
        /// </summary>
        public const int kIndexColorMediumPink = 10;
        /// <summary>
        /// The index of the Pink (125/255) color in the array of predefined colors
        /// </summary>
        public const int kIndexColorDarkPink = 11;
        /// <summary>
        /// The index of the Beige (255/255) color in the array of predefined colors
        /// </summary>
        public const int kIndexColorLightBeige = 12;
        /// <summary>
        /// The index of the Beige (225/255) color in the array of predefined colors
        /// </summary>
        public const int kIndexColorMediumBeige = 13;
        /// <summary>
        /// The index of the Beige (195/255) color in the array of predefined colors
        /// </summary>
        public const int kIndexColorDarkBeige = 14;
        /// <summary>
        /// The index of the Brown (240/255) color in the array of predefined colors
        /// </summary>
        public const int kIndexColorLightBrown = 15;
        /// <summary>
        /// The index of the Brown (175/255) color in the array of predefined colors
        /// </summary>
        public const int kIndexColorMediumBrown = 16;
        /// <summary>
        /// The index of the Brown (110/255) color in the array of predefined colors
        /// </summary>
        public const int kIndexColorDarkBrown = 17;
        /// <summary>
        /// The index of the Green (200/255) color in the array of predefined colors
        /// </summary>
        public const int kIndexColorLightGreen = 18;
        /// <summary>
        /// The index of the Green (100/255) color in the array of predefined colors
        /// </summary>
        public const int kIndexColorMediumGreen = 19;
        /// <summary>
        /// The index of the Green (0/255) color in the array of predefined colors
        /// </summary>
        public const int kIndexColorDarkGreen = 20;
        /// <summary>
        /// The index of the Blue (220/255) color in the array of predefined colors
        /// </summary>
        public const int kIndexColorLightBlue = 21;
        /// <summary>
        /// The index of the Blue (110/255) color in the array of predefined colors
        /// </summary>
        public const int kIndexColorMediumBlue = 22;
        /// <summary>
        /// The index of the Blue (0/255) color in the array of predefined colors
        /// </summary>
        public const int kIndexColorDarkBlue = 23;
        /// <summary>
        /// The index of the Indigo (230/255) color in the array of predefined colors
        /// </summary>
        public const int kIndexColorLightIndigo = 24;
        /// <summary>
        /// The index of the Indigo (145/255) color in the array of predefined colors
        /// </summary>
        public const int kIndexColorMediumIndigo = 25;
        /// <summary>
        /// The index of the Indigo (60/255) color in the array of predefined colors
        /// </summary>
        public const int kIndexColorDarkIndigo = 26;
        /// <summary>
        /// The index of the Violet (250/255) color in the array of predefined colors
        /// </summary>
        public const int kIndexColorLightViolet = 27;
        /// <summary>
        /// The index of the Violet (175/255) color in the array of predefined colors
        /// </summary>
        public const int kIndexColorMediumViolet = 28;
        /// <summary>
        /// The index of the Violet (100/255) color in the array of predefined colors
        /// </summary>
        public const int kIndexColorDarkViolet = 29;
        
        // Arbitrary indexes for the custom colors

        /// <summary>
        /// The index of the "empty" color
        /// </summary>
        public const int kIndexColorEmpty = 1000;
        /// <summary>
        /// The index of the "transparent" color 
        /// </summary>
        public const int kIndexColorTransparent = 1001;
        /// <summary>
        /// The index of a custom color
        /// </summary>
        public const int kIndexColorCustom = 1002;

        /// <summary>
        /// Occurs when the selected color has changed.
        /// </summary>
        public event EventHandler SelectedIndexChanged;
        /// <summary>
        /// Occurs when the selected color has changed.
        /// </summary>
        public event EventHandler ColorChanged;

        /// <summary>
        /// Indicates that the drop-down has just opened.
        /// </summary>
        public event EventHandler ComboboxDropDown;
        /// <summary>
        /// Indicates that the drop down is about to close.
        /// </summary>
        public event EventHandler ComboboxDropDownClose;

        /// <summary>
        /// The set of colors that appears in the drop down of this control
        /// </summary>
        public static Color[] colors = new Color[] {
                                                    Color.FromArgb(255,255,255),
                                                    Color.FromArgb(0,0,0),
                                                    Color.FromArgb(255,0,0),			
                                                    Color.FromArgb(255,150,0),		
                                                    Color.FromArgb(255,255,0),		
                                                    Color.FromArgb(0,0,255),			
                                                    Color.FromArgb(240,240,240),
                                                    Color.FromArgb(175,175,175),		
                                                    Color.FromArgb(110,110,110),			
                                                    Color.FromArgb(255,220,220),
                                                    Color.FromArgb(190,110,110),			
                                                    Color.FromArgb(125,0,0),		
                                                    Color.FromArgb(255,255,200),
                                                    Color.FromArgb(225,175,100),		
                                                    Color.FromArgb(195,95,0),			
                                                    Color.FromArgb(240,225,200),		
                                                    Color.FromArgb(175,140,110),			
                                                    Color.FromArgb(110,60,20),			
                                                    Color.FromArgb(200,230,200),
                                                    Color.FromArgb(100,160,120),			
                                                    Color.FromArgb(0,90,40),			
                                                    Color.FromArgb(220,240,250),	
                                                    Color.FromArgb(110,175,215),			
                                                    Color.FromArgb(0,110,180),		
                                                    Color.FromArgb(230,210,250),	
                                                    Color.FromArgb(145,105,175),			
                                                    Color.FromArgb(60,0,100),			
                                                    Color.FromArgb(250,200,230),	
                                                    Color.FromArgb(175,100,165),			
                                                    Color.FromArgb(100,0,100)		
                                            };


		#endregion

        #region Private Members

        /// <summary>
        /// All item text is drawn in this fixed font, independent of the control's Font. It is
        /// disposed in Dispose.
        /// </summary>
        private Font fontText = new Font("Tahoma", 8, FontStyle.Regular);
        private System.Windows.Forms.ComboBox comboBox;

        private Color customColor = Color.Empty;

        /// <summary>
        /// This is a combo position (leading entries included), not a palette index. It is -1 until
        /// something is selected.
        /// </summary>
        private int    previousIndex = -1;     // Last index of our control
        private System.ComponentModel.Container components;
        private bool showTransparent;
        private bool showEmpty;

        /// <summary>
        /// This is true only while the Color setter is changing the selection.
        /// </summary>
        private bool ignoreSelect;

        private ToolTip toolTip = new ToolTip();

        // Default text
        private string defaultText = LocalizedStrings.GetString("ColorComboBox.KeepColorText");
        #endregion Private Members

        /// <summary>
        /// Default constructor
        /// </summary>
        public ColorComboBox()
        {
            // InitializeComponent must run first because it assigns comboBox and loads ItemHeight
            // from resources. InitCombobox then scales that height, so calling it a second time
            // would scale it twice.
            InitializeComponent(new System.Windows.Forms.ComboBox());

            InitCombobox();

            PopulateComboBox();
        }

        /// <summary>
        /// Constructor using a custom combobox. The existing combobox (presumably from the UI)
        /// is assigned to the internal combobox of this control and inherits the combobox's parent.
        /// </summary>
        /// <param name="customBox">A customizable combobox.</param>
        public ColorComboBox(System.Windows.Forms.ComboBox customBox)
        {
            // The supplied box has most of its layout and appearance properties overwritten from
            // this control's resources. It is also added to this control's Controls, which moves
            // it out of its former parent.
            InitializeComponent(customBox);

            InitCombobox();

            PopulateComboBox();
        }

        private void InitCombobox()
        {
            // The height is multiplied by the HiDpi Y scale and rounded, e.g. 16 at a factor of
            // 1.25 gives 20.
            comboBox.ItemHeight = Convert.ToInt32(comboBox.ItemHeight * HiDpi.GetMonitorDpiYScale(System.IntPtr.Zero));
            comboBox.DropDown += new EventHandler(ComboboxDropDownHandler);
            comboBox.DropDownClosed += new EventHandler(ComboboxDropDownCloseHandler);
        }

        /// <summary>
        /// The resulting layout is [Color.Empty if showEmpty][Color.Transparent if
        /// showTransparent][the 30 palette colors][Color.Empty placeholder for the custom slot].
        /// With both leading entries shown that makes 33 items. The placeholder is never read as a
        /// color; drawing and Color use customColor instead.
        /// </summary>
        private void PopulateComboBox()
        {
            // clear old items from combo box list.
            comboBox.Items.Clear();
            previousIndex = -1;

            // add "empty" choice if any.
            if( showEmpty )
                comboBox.Items.Add(Color.Empty);

            // add "transparent" choice if any.
            if( showTransparent )
                comboBox.Items.Add( Color.Transparent );

            // add predefined colors.
            foreach( Color i in colors )
                comboBox.Items.Add( i );
            
            // add "Custom..." choice. 
            comboBox.Items.Add( Color.Empty );
        }

        protected void comboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if( ignoreSelect )
                return;

            // The dialog opens only once the list is closed. Arrowing onto "More colors" in an
            // open list just highlights it; Enter is handled in comboBox_KeyDown.
            if( comboBox.SelectedIndex == comboBox.Items.Count-1 )
            {
                // be happy if user cancels out of dialog box.
                // NOTE: comboBox.SelectedIndex is already set to the clicked on entry.
                if( !comboBox.DroppedDown)
                {
                    // Color.Transparent serves as the cancel marker, so a dialog result of
                    // Transparent is treated as a cancel and cannot become the custom color.
                    Color newColor = Color.Transparent;

                    // At design time newColor stays Transparent, so the selection is reverted as
                    // if the dialog had been cancelled.
                    if( !DesignMode ) // borks at design time
                        newColor = ShowFdoColorDialog();
                    // On cancel the restore assignment re-enters this handler through the combo's
                    // event when the restored entry differs. That call raises SelectedIndexChanged
                    // and ColorChanged for the restored entry.
                    if( newColor != Color.Transparent) // only if Cancel wasn't pressed
                    {
                        customColor = newColor;

                        // Store the previous item
                        previousIndex = comboBox.SelectedIndex;

                        if( SelectedIndexChanged != null )
                            SelectedIndexChanged( this, e );
                        if( ColorChanged != null )
                            ColorChanged(this,e);
                    }
                    // restore the old value.
                    else
                        comboBox.SelectedIndex = previousIndex;
                }
            }
            // Anybody can click on any other entry.
            else
            {
                // Store the previous item
                previousIndex = comboBox.SelectedIndex;

                if( SelectedIndexChanged != null )
                    SelectedIndexChanged( this, e );
                if( ColorChanged != null )
                    ColorChanged(this,e);
            }

        }

        private Color ShowFdoColorDialog()
        {
            // The dialog opens on the color that was selected before. For example, with only the
            // empty entry shown, previousIndex 0 (empty) gives -1, which is clamped to 0 and opens
            // on white. A previousIndex of -1 does the same.
            int ndx = previousIndex;
            if( showEmpty )
                ndx--;
            if( showTransparent )
                ndx--;

            if( ndx == colors.Length)
            {
                return Autodesk.Spatial.Studio.Fdo.FdoUtil.ShowColorDialog(customColor);
            }
            else
            {
                // index out of range -- shouldn't happen
                if (ndx < 0)
                    ndx = 0;  

                // index out of range -- shouldn't happen
                if (ndx > colors.Length - 1)
                    ndx = colors.Length - 1;  

                return Autodesk.Spatial.Studio.Fdo.FdoUtil.ShowColorDialog(colors[ndx]);
            }
         }

        private void DrawText( Graphics g, Rectangle bounds, string text, bool disabled)
        {
            SizeF stringSize = g.MeasureString(text, fontText);
            
            SolidBrush txtBrush;
            
            if( disabled )
            {
                txtBrush = new SolidBrush(Color.FromKnownColor(KnownColor.ControlDark));
            }
            else
            {
                txtBrush = new SolidBrush(Color.Black);
            }

            // The text is inset 4 px and centered vertically, e.g. a height of 20 with text 13
            // high gives a top offset of 3.5.
            g.DrawString(
                text,
                fontText,
                txtBrush,
                bounds.Left + 4,
                (bounds.Top + (bounds.Height - stringSize.Height)/2) );
            txtBrush.Dispose();
        }

        /// <summary>
        /// The background is filled before the -1 check, so the edit area is cleared even when
        /// nothing is selected.
        /// </summary>
        protected void comboBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            SolidBrush br;

            // fill background first of combobox (and its items).
            if( (e.State & DrawItemState.Disabled) != 0 )
                br = new SolidBrush(Color.FromKnownColor(KnownColor.ControlLight));
            else
                br = new SolidBrush(BackColor);
            e.Graphics.FillRectangle(br,e.Bounds);
            br.Dispose();

            if( e.Index == -1 )
                return;

            // draw a grey border around selected items.
            if ((e.State & DrawItemState.Selected) != 0)
            {
                Rectangle bounds = new Rectangle(
                    e.Bounds.Left, 
                    e.Bounds.Top+1, 
                    e.Bounds.Width, e.Bounds.Height-2);
                Pen p= new Pen( Color.FromArgb(0,0,0), 1);
                e.Graphics.DrawRectangle(p,bounds);
                p.Dispose();
            }

            bool disabled = ((e.State & DrawItemState.Disabled) != 0);
            // The index test matters because the custom slot also holds Color.Empty. Without it,
            // the slot would be labelled with DefaultText.
            if( e.Index == 0 && (Color)comboBox.Items[e.Index] == Color.Empty )
            {
                DrawText(e.Graphics, e.Bounds, defaultText, disabled);
            }
            else if( (Color)comboBox.Items[e.Index] == Color.Transparent )
            {
                DrawText(e.Graphics, e.Bounds, LocalizedStrings.GetString("ColorComboBox.TransparentText"), disabled);
            }
            else if( e.Index == comboBox.Items.Count-1 && ((e.State & DrawItemState.ComboBoxEdit) == 0) )
            {
                DrawText(e.Graphics, e.Bounds, LocalizedStrings.GetString("ColorComboBox.MoreColorsText"), disabled);
            }
            else
            {
                // In the edit area the custom slot is drawn as a swatch of customColor rather than
                // as "More colors" text.
                Color c;
                if( disabled )
                    c = Color.FromKnownColor(KnownColor.ControlLight);
                else if( e.Index < comboBox.Items.Count-1 )
                    c = (Color)comboBox.Items[e.Index];
                else
                    c = customColor;

                string colorText = ARGBtoRGBString(c);
                // The widest possible RGB label is measured, so swatches line up across rows
                // whatever the actual values are.
                SizeF txtSize = e.Graphics.MeasureString("255,255,255", fontText);
                
                // kIndexColorLightBeige is used here for its value 12 as a pixel width, not as a
                // palette index. For example, a row 150 wide with a label width of 60 gets a
                // swatch 78 wide at x+2. Renumbering the palette constants changes this layout.
                Rectangle fillRectangle = new Rectangle(
                    e.Bounds.Left + 2, 
                    e.Bounds.Top + 2, 
                    e.Bounds.Width - ((int)kIndexColorLightBeige + (int)txtSize.Width), 
                    e.Bounds.Height - 4);
                Rectangle txtRectangle = new Rectangle(
                    fillRectangle.Left + fillRectangle.Width,  
                    fillRectangle.Top, 
                    e.Bounds.Width - fillRectangle.Width, 
                    e.Bounds.Height);
                
                SolidBrush sBrush = new SolidBrush(c);
                e.Graphics.FillRectangle(sBrush,fillRectangle);
                sBrush.Dispose();

                Pen p= new Pen( Color.FromArgb(0,0,0), 1);
                e.Graphics.DrawRectangle(p,fillRectangle);
                
                DrawText(e.Graphics, txtRectangle, colorText, false); 

                p.Dispose();
            }
        }

        /// <summary>
        /// Converts an ARGB value to an RGB string.
        /// </summary>
        /// <param name="c">The color to be converted.</param>
        /// <returns></returns>
        public string ARGBtoRGBString(Color c)
        {           
            // Alpha is dropped, e.g. FromArgb(128,255,150,0) gives "255,150,0".
            string s = c.R.ToString("D") + "," + 
                c.G.ToString("D") + "," + 
                c.B.ToString("D");
            return s;
        }

        /// <summary>
        /// Releases the resources used by the control.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose( bool disposing )
        {
            if(disposing)
            {
                if(components != null)
                {
                    components.Dispose();
                }
                if( fontText != null )
                {
                    fontText.Dispose();
                    // Nulling the font makes a repeated Dispose call skip it.
                    fontText = null;
                }
            }
            base.Dispose(disposing);
        }


        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent(System.Windows.Forms.ComboBox customBox)
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ColorComboBox));

            this.comboBox = customBox;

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
            this.comboBox.SelectedIndexChanged += new EventHandler(this.comboBox_SelectedIndexChanged);
            this.comboBox.DrawItem += new DrawItemEventHandler(this.comboBox_DrawItem);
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

        private void comboBox_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // kIndexColorMediumBeige is used for its value 13 as a key code, the Enter key.
            // Renumbering the palette constants changes which key is handled here.
            if( e.Modifiers == Keys.None && e.KeyCode == (Keys)kIndexColorMediumBeige && comboBox.DroppedDown )
            {
                if( comboBox.SelectedIndex == comboBox.Items.Count-1 )
                {
                    comboBox.DroppedDown = false;
                    // The list is closed first so the handler's DroppedDown test passes and the
                    // dialog opens. Subscribers receive null EventArgs on this path.
                    comboBox_SelectedIndexChanged(this,null);
                }
            }
        }
        
        private void ComboboxDropDownHandler(object sender, EventArgs e)
        {
            // The sender forwarded to subscribers is the inner combo box, not this control.
            if( ComboboxDropDown != null )
                ComboboxDropDown(sender,e);
        }

        private void ComboboxDropDownCloseHandler(object sender, EventArgs e)
        {
            if( ComboboxDropDownClose != null )
                ComboboxDropDownClose(sender,e);
        }
    }
}
