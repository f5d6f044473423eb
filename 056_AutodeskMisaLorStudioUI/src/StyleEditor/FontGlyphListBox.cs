using System;
using System.ComponentModel;
using System.Text;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.MisaLor.Studio.UI.StyleEditor
{
    /// <summary>
    /// This class is used to display TrueType font glyphs  in a list box.
    /// This class derives from the standard list box and owner draws
    /// the glyphs thereby giving the appearance of the specified TrueType
    /// font.
    /// </summary>
    [ToolboxItem(false)]
    public class FontGlyphListBox : ListBox
    {
        /// <summary>
        /// Em size in points for every font CreateFont builds, so glyphs always show at 15 points
        /// whatever size the caller's font has.
        /// </summary>
        private const int SAMPLE_SIZE = 15;
        /// <summary>
        /// GlyphBackgroundMode returns one of these two values. Transparent is also what it returns
        /// for any style string it does not recognise.
        /// </summary>
        private const int TRANSPARENT_MODE = 0;
        private const int OPAQUE_MODE = 1;
        private Font m_glyphFont;
        private Color m_glyphFontColor;
        private Color m_glyphBackgroundColor;
        private string m_glyphBackgroundStyle;
        // The tooltip that will be shown on mouse hover
        private ToolTip m_toolTip = new ToolTip();
        // The last hovered over item
        private int m_lastIndex = -1;

        /// <summary>
        /// Matches the Win32 SIZE layout, two 32-bit ints with cx before cy, so it can be passed by
        /// ref to GetTextExtentPoint32. The field order must not change.
        /// </summary>
        public struct SIZE
        {
            public int cx;
            public int cy;
        }

        /// <summary>
        /// Returns the object that was selected before, which SetFont keeps so it can restore the
        /// DC afterwards.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("Gdi32.dll")]
        static extern IntPtr SelectObject(IntPtr hdc, IntPtr hgdiobj);
        /// <summary>
        /// With a null buffer this returns the number of bytes the GLYPHSET needs. With a buffer it
        /// fills that buffer for the font selected into the DC.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("gdi32.dll")]
        public static extern int GetFontUnicodeRanges(IntPtr hdc, IntPtr lpgs);
        [System.Runtime.InteropServices.DllImport("gdi32.dll")]
        public static extern int GetTextExtentPoint32(IntPtr hdc, string str, 
             int len, ref SIZE size);
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        public static extern IntPtr GetDC(System.IntPtr hWnd);
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        public static extern int ReleaseDC(System.IntPtr hWnd, IntPtr hdc);



        public FontGlyphListBox()
        {
            Initialize();

            this.Show();
        }

        /// <summary>
        /// Virtual so derived lists can change the defaults. Until SetFont is called the glyph font
        /// is the control's own font. The style default comes from the same resource key that
        /// GlyphBackgroundMode compares against, so both must use the same key.
        /// </summary>
        protected virtual void Initialize()
        {
            m_glyphFont = this.Font;
            m_glyphFontColor = Color.Black;
            m_glyphBackgroundColor = Color.White;
            m_glyphBackgroundStyle = LocalizedStrings.GetString("SymbolLibraryEditor.Transparent");

            // Initialize the ToolTip
            m_toolTip.InitialDelay = 500;
            m_toolTip.ReshowDelay = 500;
            m_toolTip.AutoPopDelay = 3000;
            m_toolTip.Active = true;
        }

        /// <summary>
        /// Items must be boxed ushort code points as SetFont adds them. Unboxing to ushort below
        /// throws for any other item type. A focused item gets only its focus rectangle and returns
        /// before the glyph is drawn.
        /// </summary>
        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            
            //For the focused item only the focus rectangle is drawn.
            if ((e.State & DrawItemState.Focus) == DrawItemState.Focus)
            {
                e.DrawFocusRectangle();
                return;
            }

            // Selected items use shared system brushes, which must not be disposed. disposeBrushs
            // limits disposal to the brushes created in this method.
            Brush brush;
            Brush fontBrush;

            //this boolean is to indicate if a brush have been created and should be disposed later.
            bool disposeBrushs = false;
  
            //Check the state of the item and set the font color 
            //accordingly.
            if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
            {
                // The pop up background should be opaque
                brush = SystemBrushes.Highlight;
                fontBrush = SystemBrushes.HighlightText;
                              
            }
            else
            {
                //Set the brush's for later disposal.
                disposeBrushs = true;

                brush = new SolidBrush(m_glyphBackgroundColor);
                fontBrush = new SolidBrush(m_glyphFontColor);
            }

            //unicode value of the current item.
            char currentChar = (char) (ushort) (Items[e.Index]);
           
            //clear a rectangle for each item drawn in the list box.
            //Clear with the specified background color.
            e.Graphics.FillRectangle(brush, e.Bounds);
            
            //the string representing the char value in the list box.
            string value = new string(currentChar,1);
           
            //Setup string forrmat so that the reference point of the displayed string 
            //above the rectangle. we are going to do this so that when the user changes 
            //the size of the font it will remain visible.
            StringFormat fmt = new StringFormat();
            // Centres the glyph horizontally only. Its vertical place comes from the 5-pixel top
            // offset of the drawing rectangle.
            fmt.Alignment = StringAlignment.Center;
           
            //Setup the rectangle in which the string will be drawn.
            Rectangle rectangle = new Rectangle(e.Bounds.X, e.Bounds.Y + 5, e.Bounds.Width - 5, e.Bounds.Height - 5);
            //draw the string in the rectangle.
            e.Graphics.DrawString (value, m_glyphFont, fontBrush, rectangle, fmt);

            if (disposeBrushs)
            {
                brush.Dispose();
                fontBrush.Dispose();
            }
        }

        /// <summary>
        /// Shows the tooltip of the item under the mouse
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseMove(MouseEventArgs e)
        {

            // Try to locaite the item
            int index = IndexFromPoint(e.X, e.Y);

            // Need to show tooltip?
            if (index != -1 && m_lastIndex != index)
            {
                // Get the text
				string itemText = Items[index].ToString();

                //Measure the size of the string
                IntPtr dc = FontGlyphListBox.GetDC(this.Handle);
                // Items are ushort values, so itemText is the decimal code point, for example "65" for
                // 'A'. That number is the tooltip text.
                SIZE size = new SIZE();
                size.cx = 0;
                size.cy = 0;
                FontGlyphListBox.GetTextExtentPoint32(dc, itemText, itemText.Length, ref size);
                //Release the DC
                FontGlyphListBox.ReleaseDC(this.Handle, dc);
                  
                // Show the tooltip
			    m_toolTip.SetToolTip(this, itemText);
                // The tooltip text changes only when the mouse moves onto a different item, not on
                // every mouse move within one item.
                m_lastIndex = index;
            }
        }

        /// <summary>
        /// If the requested style is missing, falls back to the first available style in the order
        /// Regular, Bold, Italic, Underline, Strikeout. Only the Font constructor is guarded, and a
        /// name it rejects yields null.
        /// </summary>
        private Font CreateFont(string fontName, FontStyle fontStyle)
        {
            FontFamily family = new FontFamily(fontName);
            if (!family.IsStyleAvailable(fontStyle))
            {
                //What's available?
                if (family.IsStyleAvailable(FontStyle.Regular))
                    fontStyle = FontStyle.Regular;
                else if (family.IsStyleAvailable(FontStyle.Bold))
                    fontStyle = FontStyle.Bold;
                else if (family.IsStyleAvailable(FontStyle.Italic))
                    fontStyle = FontStyle.Italic;
                else if (family.IsStyleAvailable(FontStyle.Underline))
                    fontStyle = FontStyle.Underline;
                else if (family.IsStyleAvailable(FontStyle.Strikeout))
                    fontStyle = FontStyle.Strikeout;
            }

            Font newFont = null;
            try
            {
                newFont = new Font(fontName, SAMPLE_SIZE, fontStyle);
            }
            catch (ArgumentException)
            {
            }

            return newFont;
        }

        /// <summary>
        /// This method is used to set the Glyph TrueType font. It sets the
        /// TrueType font instance level variable and adds or removes items 
        /// from the list box depending on wether more or less unicode values are
        /// availabe for the specified font.
        /// </summary>
        public void SetFont(string fontName, FontStyle fontStyle)
        {
            m_glyphFont = CreateFont(fontName, fontStyle);
            
            //create a temporary label to create a graphics object
            //to retrieve a DC to call the API GetFontUnicodeRanges
            Label label = new Label();
            // GetFontUnicodeRanges reports on the font selected into the DC, so the label must
            // carry the glyph font before its DC is taken.
            label.Font = m_glyphFont;
            Graphics graphics = label.CreateGraphics();
            // The buffer read below is a GLYPHSET: the range count sits at byte 12, then one
            // 4-byte entry per range starts at byte 16. For example, entry 0x005F0020 starts at
            // U+0020 and holds 95 characters, so it adds items 32 through 126.
            IntPtr hdc = graphics.GetHdc();
            //the temporary label must be selected into the DC to retrieve 
            //the proper unicode values.
            IntPtr ret = SelectObject(hdc, label.Font.ToHfont());
            
            //Call the API to retrieve the number of bytes required
            int count = GetFontUnicodeRanges(hdc, IntPtr.Zero);
            
            //allocate an unmanaged memory block long enough to hold the 
            //retrieved data
            IntPtr ptr = System.Runtime.InteropServices.Marshal.AllocHGlobal(count);

            //call the api to get the data
            GetFontUnicodeRanges(hdc, ptr);
            //the number of unicode rangges are defined in the 3rd long
            //in the GLYPHSET structure.
            int numRanges = System.Runtime.InteropServices.Marshal.ReadInt32(ptr, 12);
            
            //clear the listbox items
            Items.Clear();

            //Iterate through each range an pull the data out from the unmangaged
            //memory and add the each unicode value to the listbox as an item.
            for (int i = 0; i < numRanges; i++)
            {
                //this first 16 bytes of the GLYPHSET structure is for the count
                //cFlags and number of ranges.
                int sequenceInfo = System.Runtime.InteropServices.Marshal.ReadInt32(ptr, 16 + (i * 4));
                
                //the high 16 bits represents the number of characters the sequence contains.
                ushort sequenceCount = (ushort)(sequenceInfo >> 16);
                
                //the low 16 bits contain the unicode value where the sequence starts.
                ushort sequenceStart = (ushort)(sequenceInfo & 0x0000FFFF);

                //Iterate through each character in the sequence and add it to the listbox
                //items.
                for (int j = sequenceStart; j < (sequenceStart + sequenceCount); j++)
                {
                    //add the unicode value as an item to the listbox.
                    Items.Add((ushort)j);
                }

            }

            //this is neccessary because the initial value in the listbox may not be the
            //first item in the listbox.
            SelectedItem = Items[0];

            //Free the unmanaged memory block which was allocated
            System.Runtime.InteropServices.Marshal.FreeHGlobal(ptr);

            //restore and release DC that was allocated.
            SelectObject(hdc, ret);
            // The original font is put back with SelectObject before the DC is handed back.
            // ReleaseHdc must stay last, because the Graphics stays locked between GetHdc and
            // ReleaseHdc.
            graphics.ReleaseHdc(hdc);
        }

        /// <summary>
        /// This method is used to retrieve the glyph font.
        /// </summary>
        public Font GlyphFont
        {
            get { return m_glyphFont; }
        }

        /// <summary>
        /// Property for the Color of the Glyph Font.
        /// </summary>
        public Color GlyphFontColor
        {
            get { return m_glyphFontColor; }
            set { m_glyphFontColor = value; }
        }

        /// <summary>
        /// Property for the Glyph Background Style.
        /// </summary>
        public string GlyphBackgroundStyle
        {
            // Write-only. Its value is read back only through GlyphBackgroundMode.
            set { m_glyphBackgroundStyle = value; }
        }

        /// <summary>
        /// Compares the style against localized text for the current UI culture, so the style must
        /// be set from the same resource strings. Returns 0 for transparent and 1 for opaque.
        /// </summary>
        public int GlyphBackgroundMode
        {
            get
            {
                //return default glyph background mode.
                int glyphBackgroundMode = TRANSPARENT_MODE;

                //Check Transparent or Opaque mode and set the 
                //background mode appropriately.
                if (m_glyphBackgroundStyle == LocalizedStrings.GetString("SymbolLibraryEditor.Transparent"))
                {
                    glyphBackgroundMode = TRANSPARENT_MODE;
                }
                else if (m_glyphBackgroundStyle == LocalizedStrings.GetString("SymbolLibraryEditor.Opaque"))
                {
                    glyphBackgroundMode = OPAQUE_MODE;
                }

                return glyphBackgroundMode;
            }
        }

        /// <summary>
        /// Property for the background color of the Glyph Font.
        /// </summary>
        public Color GlyphBackgroundColor
        {
            get { return m_glyphBackgroundColor; }
            set { m_glyphBackgroundColor = value; }
        }

        
    }
}
