/*
 * A Windows Forms user control that puts a RichTextBox under a toolbar for font name, size, bold,
 * italic, underline, the Overline button (which toggles FontStyle.Strikeout) and color, and
 * converts the box content to and from MText through RtfToMTextContext and MtextToRtfContext,
 * using the default font, color and scale kept here. A token list can also be loaded: the tokens'
 * MText is joined and shown, each token's Mark character is greyed and protected, and the
 * MTextTokens getter later reads the text between marks back into each token's Value. The
 * m_bUpdating flag is shared by every handler that moves the selection by code, so
 * SelectionChanged and the font combo handlers ignore those moves. A mouse-up after a user
 * selection change trims protected characters from the selection, reads its font into the m_Font*
 * fields and pushes them to the toolbar through SynchToolbar.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Drawing.Text;
using System.IO;

using Autodesk.Windows.Forms.RichTextEditor.Properties;

namespace Autodesk.Windows.Forms.RichTextEditor
{
    public partial class RichTextEditor : UserControl
    {
        /// <summary>
        /// Mtext related
        /// </summary>
        private string m_strCachedMText = "";
        /// <summary>
        /// Default font for MText conversion and for new text. If none is set, InitializeRichEditor
        /// builds it from the first listed font name at m_FontSize. Setting MTextFont replaces it
        /// but does not restyle text already in the box.
        /// </summary>
        private Font m_DefaultFont = null;
        /// <summary>
        /// Current size for the toolbar. A mouse-up over mixed fonts sets it to 0, and SynchToolbar
        /// then shows an empty size box.
        /// </summary>
        private float m_FontSize = 8.0f;
        /// <summary>
        /// Re-entrancy guard, set while code selects characters one at a time or rewrites
        /// formatting. SelectionChanged and the font combo handlers return at once while it is
        /// true.
        /// </summary>
        private bool m_bUpdating = false;
        /// <summary>
        /// Scale passed to both converters to map between MText heights and point sizes.
        /// MTextFontScale ignores NaN and infinite values.
        /// </summary>
        private double m_MTextToPointsFontScale = 140.0;
        private Color m_DefaultColor = Color.Black;
        /// <summary>
        /// False after MTextTokens is set and true once the getter has filled the token values.
        /// Later getter calls return the stored values without reading the box again until the next
        /// set.
        /// </summary>
        private bool m_bTokenProcessed = false;
        private bool m_bLockedSelection = false;
        /// <summary>
        /// Set by SelectionChanged and cleared at the end of the mouse-up handler, so the mouse-up
        /// refresh runs only after the selection has moved.
        /// </summary>
        private bool m_bSelectionHasUpdated = false;
        /// <summary>
        /// Style flags the Is* properties read. The mouse-up handler refreshes them from the
        /// selection, and SetFontStyle also writes them. A new FontStyle() is 0, which is
        /// FontStyle.Regular.
        /// </summary>
        private FontStyle m_FontStyle = new FontStyle();
        /// <summary>
        /// Font family name shown in the toolbar. It is empty after a mouse-up over a selection
        /// with more than one font.
        /// </summary>
        private string m_FontFamily = "";

        /// <summary>
        /// Token related
        /// </summary>
        List<StringToken> m_cachedTokens = new List<StringToken>();

        /// <summary>
        /// Order matters: the designer controls must exist first, and InitializeRichEditor needs
        /// both the font name selected by InitializeFontNameControl and m_FontSize set by
        /// InitializeFontSizeControl.
        /// </summary>
        public RichTextEditor()
        {
            InitializeComponent();
            InitializeFontNameControl();
            InitializeFontSizeControl();
            InitializeRichEditor();
        }


        /// <summary>
        /// Gets or sets the content in Rich text format.
        /// </summary>
        public string RTFText
        {
            get

            {
            
                return RtfEditBox.Rtf;
            }

            set
            {
                // A null or empty value is ignored, and the current content stays.
                if ((value != "") && (value != null))
                {
                    RtfEditBox.Rtf = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the content in plain text format.
        /// </summary>
        public string PlainText
        {
            get
            {
                return RtfEditBox.Text;
            }

            set
            {
                RtfEditBox.Text = value;
            }
        }

        /// <summary>
        /// Gets or sets the content in MText format.
        /// </summary>
        public string MText
        {
            get
            {
                // Empty content gives "" without calling the converter.
                if ((RtfEditBox.Text != null) && (RtfEditBox.Text != ""))
                {
                    RtfToMTextContext MTextContext = new RtfToMTextContext();
                    string rtfText = RtfEditBox.Rtf;
                    // The result is stored in m_strCachedMText. The setter compares against it to
                    // skip loading the same MText again, and TextChanged clears it. On a parse
                    // error the getter returns "" instead of partial output.
                    ParseError parseError = MTextContext.RtfToMText(rtfText, m_DefaultFont, m_DefaultColor, m_MTextToPointsFontScale, out m_strCachedMText);
                    if (parseError != ParseError.pe_Ok)
                    {
                        return "";
                    }
                    else
                    {
                        return m_strCachedMText.Clone() as string;
                    }
                }
                return "";
            }

            set
            {
                // The value is skipped when it is null, empty, or equal to the MText last read
                // while the text has not changed since, because TextChanged clears the cache on
                // any edit.
                if ((value != null) && (value != "") && (value != m_strCachedMText))
                {
                    MtextToRtfContext mtextContext = new MtextToRtfContext();
                    string strRtf = "";
                    // On a parse error the box keeps its previous content.
                    ParseError parseError = mtextContext.MTextToRtf(value, m_DefaultFont, m_DefaultColor, m_MTextToPointsFontScale, ref strRtf);
                    if (parseError == ParseError.pe_Ok)
                    {
                        RtfEditBox.Rtf = strRtf;
                    }

                }
                // This runs whether or not the content was replaced, so text typed next at the
                // caret uses the default font and color.
                RtfEditBox.SelectionFont = m_DefaultFont;
                RtfEditBox.SelectionColor = m_DefaultColor;
            }
        }

        /// <summary>
        /// Gets or sets the tokens.
        /// </summary>
        [
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public IList<StringToken> MTextTokens
        {
            get
            {
                // With no tokens loaded, an empty read-only view is returned and nothing is
                // processed.
                if (0 == m_cachedTokens.Count)
                {
                    // Return the Token Stream from the Control.
                    return m_cachedTokens.AsReadOnly();
                }

                if (!m_bTokenProcessed)
                {
                    //form the string to use for search
                    int prevIndex = 0;
                    // The Select calls below would raise SelectionChanged, and the guard keeps
                    // them from reaching OnSelection.
                    m_bUpdating = true;

                    foreach (StringToken token in m_cachedTokens)
                    {
                        int startIndex = -1;
                        // Each Mark is searched for starting just after the previous token's mark,
                        // so tokens are matched in list order.
                        startIndex = RtfEditBox.Text.IndexOf(token.Mark, prevIndex);
                        bool bIsSelectionOK = true;
                        // If the token is readonly, the MText it contains is
                        // NOT editable. In that case we forget about it
                        // right now.
                        if (token.ReadOnly != true)
                        {
                            //form the string to search inside and then insert the selection
                            if (bIsSelectionOK)
                            {
                                // Unprotected copies of the Mark character are ordinary user text
                                // and are passed over. The search stops at the first protected
                                // copy, which the setter placed. Example: text "ab#c#" with only
                                // the second '#' protected gives startIndex 4.
                                while (bIsSelectionOK && (startIndex >= 0))
                                {
                                    RtfEditBox.Select(startIndex, 1);
                                    if (RtfEditBox.SelectionProtected == true)
                                    {
                                        bIsSelectionOK = false;
                                    }
                                    else
                                    {
                                        startIndex = RtfEditBox.Text.IndexOf(token.Mark, startIndex + 1);
                                    }
                                }
                            }
                            // With no protected mark left, this token keeps its old Value and
                            // prevIndex stays put for the next token.
                            if (startIndex < 0)
                            {
                                continue;
                            }
                            // The token's text runs from just after the previous mark up to, not
                            // including, its own mark. Example: prevIndex 0 and a mark at 5 select
                            // characters 0 to 4, whose RTF is converted back to MText.
                            RtfEditBox.SelectionStart = prevIndex;
                            RtfEditBox.SelectionLength = startIndex - prevIndex;
                            RtfToMTextContext rtfContext = new RtfToMTextContext();
                            string strText;
                            ParseError parseError = rtfContext.RtfToMText(RtfEditBox.SelectedRtf, m_DefaultFont, m_DefaultColor, m_MTextToPointsFontScale, out strText);
                            if (parseError != ParseError.pe_Ok)
                            {
                                // A failed conversion stops the getter with an
                                // ApplicationException named after the ParseError value.
                                throw (new ApplicationException(parseError.ToString()));
                            }
                            token.Value = strText;
                        }

                        // Read-only tokens also advance prevIndex, to just past the first Mark
                        // found after the previous one, so their text is not read back.
                        prevIndex = startIndex + 1;
                    }
                    m_bUpdating = false;
                    m_bTokenProcessed = true;

                }

                return m_cachedTokens.AsReadOnly();

            }

            set
            {
                // An empty list changes nothing, and the previously loaded tokens stay.
                if (value.Count > 0)
                {
                    int indexStart = 0;
                    
                    m_bUpdating = true;   // Avoid feedback loop with SelectionChanged event
                    m_cachedTokens.Clear();
                    // Protection from an earlier token set is cleared over the whole content
                    // before it is replaced.
                    this.RtfEditBox.SelectAll();
                    this.RtfEditBox.SelectionProtected = false;
                    
                    // The caller's token objects are kept by reference, so the getter writes its
                    // Value updates into the same objects.
                    m_cachedTokens.AddRange(value);
                    StringBuilder strBuilder = new StringBuilder();

                    foreach (StringToken token in value)
                    {
                        if (token != null)
                        {
                            // Each token's ToString() supplies its MText, Mark included, so the
                            // marks can be found in the box text after loading.
                            strBuilder.Append(token.ToString());
                        }
                    }
                    // This goes through the MText setter, which converts the joined MText to RTF,
                    // loads it and resets the default font and color at the caret.
                    MText = strBuilder.ToString();

                    // Forces the next MTextTokens read to collect the edited text again.
                    m_bTokenProcessed = false;

                    foreach (StringToken token in m_cachedTokens)
                    {
                        string strMText;
                        strMText = token.ToString();
                        // Marks are searched in order after the previous one found. A token whose
                        // mark is missing is skipped without moving indexStart.
                        int index = RtfEditBox.Text.IndexOf(token.Mark, indexStart);
                        if (index >= 0)
                        {
                            // For a read-only token, both the text between the previous mark and
                            // this one and the mark itself are protected. For an editable token
                            // only the mark is protected. Example: an editable mark at 3 and then
                            // a read-only mark at 7 leave characters 0 to 2 editable and protect 3
                            // to 7.
                            if (token.ReadOnly == true)
                            {
                                RtfEditBox.SelectionStart = indexStart;
                                RtfEditBox.SelectionLength = index - indexStart;
                                RtfEditBox.SelectionProtected = true;
                                RtfEditBox.Select(index, 1);
                                // Each mark is shown in gray Arial 12 so it stands apart from the
                                // MText.
                                RtfEditBox.SelectionColor = Color.Gray;
                                RtfEditBox.SelectionFont = new Font("Arial", 12);
                                RtfEditBox.SelectionProtected = true;
                            }
                            else
                            {
                                RtfEditBox.Select(index, 1);
                                RtfEditBox.SelectionColor = Color.Gray;
                                RtfEditBox.SelectionFont = new Font("Arial", 12);
                                RtfEditBox.SelectionProtected = true;
                            }
                            indexStart = index + 1;
                        }
                    }
                    m_bUpdating = false;
                }
            }

        }

        /// <summary>
        /// Gets or sets the font used in the editor to modify Mtext.
        /// </summary>
        public Font MTextFont
        {
            get
            {
                return (m_DefaultFont);
            }
            set
            {
                m_DefaultFont = value;
            }
        }

        /// <summary>
        /// Gets or sets the font color used in the editor to modify Mtext.
        /// </summary>
        public Color MTextColor
        {
            get
            {
                return m_DefaultColor;
            }
            set
            {
                m_DefaultColor = value;
            }
        }

        /// <summary>
        /// Gets or sets the font scale factor used in the editor to modify Mtext.
        /// </summary>
        public double MTextFontScale
        {
            get
            {
                return m_MTextToPointsFontScale;
            }
            set
            {
                // Zero and negative values are accepted; only NaN and infinities are refused.
                if (double.IsNaN(value) == false && double.IsInfinity(value) == false)
                {
                    m_MTextToPointsFontScale = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the Enabled state of the Toolbar.
        /// </summary>
        public bool ToolbarEnabled
        {
            get
            {
                return toolStrip1.Enabled;
            }
            set
            {
                toolStrip1.Enabled = value;
            }
        }

        /// <summary>
        /// Gets or sets the Visibility state of the Toolbar.
        /// </summary>
        public bool ToolBarVisible
        {
            get
            {
                return toolStrip1.Visible;
            }
            set
            {
                toolStrip1.Visible = value;
            }
        }

        /// <summary>
        /// Determines whether the selection font is bold.
        /// </summary>
        public bool IsBold
        {
            get
            {
                // These style properties read m_FontStyle, not the live selection, so they match
                // what the toolbar last showed.
                return FontStyle.Bold == (m_FontStyle & FontStyle.Bold);
            }
        }

        /// <summary>
        /// Determines whether the selection font is italic.
        /// </summary>
        public bool IsItalic
        {
            get
            {
                return FontStyle.Italic == (m_FontStyle & FontStyle.Italic);
            }
        }

        /// <summary>
        /// Determines whether the selection font is underline.
        /// </summary>
        public bool IsUnderline
        {
            get
            {
                return FontStyle.Underline == (m_FontStyle & FontStyle.Underline);
            }
        }

        /// <summary>
        /// Determines whether the selection font is overline.
        /// </summary>
        public bool IsOverline
        {
            get
            {
                // Tests the Strikeout flag, which is what the Overline button toggles.
                return FontStyle.Strikeout == (m_FontStyle & FontStyle.Strikeout);
            }
        }

        /// <summary>
        /// Lists only families that support the Regular style, because InitializeRichEditor builds
        /// the default font in regular style from the first entry.
        /// </summary>
        private void InitializeFontNameControl()
        {
            InstalledFontCollection fontsList = new InstalledFontCollection();
            FontFamily[] FontsFamilies = fontsList.Families;
            int NbFontFamilies = FontsFamilies.Length;

            for (int i = 0; i < NbFontFamilies; i++)
            {
                if (FontsFamilies[i].IsStyleAvailable(FontStyle.Regular))
                {
                    this.toolStripComboBoxFontName.Items.Add(FontsFamilies[i].Name);
                }
            }

            if (NbFontFamilies > 0)
            {
                // Setting SelectedItem raises SelectedIndexChanged, so
                // FontName_SelectedIndexChanged already runs during construction.
                this.toolStripComboBoxFontName.SelectedItem = this.toolStripComboBoxFontName.Items[0];
            }
        }

        /// <summary>
        /// Fills the size list with 16 entries: 8 to 12 in steps of 1, 14 to 28 in steps of 2, then
        /// 36, 48 and 72. FontSize_SelectedIndexChanged parses these strings back as floats.
        /// </summary>
        private void InitializeFontSizeControl()
        {
            int i;
            // adding small sizes font from 8 to 12
            for (i = 8; i <= 12; i++)
            {
                this.toolStripComboBoxFontSize.Items.Add(i.ToString());
            }
            // adding medium sizes font from 14 to 28
            for (i = 14; i <= 28; i += 2)
            {
                this.toolStripComboBoxFontSize.Items.Add(i.ToString());
            }
            // adding large sizes font 36 48 72
            i = 36;
            this.toolStripComboBoxFontSize.Items.Add(i.ToString());
            i = 48;
            this.toolStripComboBoxFontSize.Items.Add(i.ToString());
            i = 72;
            this.toolStripComboBoxFontSize.Items.Add(i.ToString());

            m_FontSize = 8.0f;
            this.toolStripComboBoxFontSize.Text = ((int)m_FontSize).ToString();
        }

        private void InitializeRichEditor()
        {
            // A font already set through MTextFont is kept; otherwise the regular style of the
            // first listed family at m_FontSize is used.
            if (m_DefaultFont == null)
            {
                m_DefaultFont = new Font(toolStripComboBoxFontName.SelectedItem.ToString(), m_FontSize);
            }
            RtfEditBox.SelectionFont = m_DefaultFont;
        }

        /// <summary>
        /// Each style button flips its own checked state first and passes that new state to
        /// SetFontStyle, so the button and the text change together.
        /// </summary>
        private void UnderlineButton_Click(object sender, EventArgs e)
        {
            ButtonUnderline.Checked = !ButtonUnderline.Checked;

            // just change the underline style
            SetFontStyle(FontStyle.Underline, ButtonUnderline.Checked);
        }

        private void BoldButton_Click(object sender, EventArgs e)
        {
            ButtonBold.Checked = !ButtonBold.Checked;
            // just change the bold style
            SetFontStyle(FontStyle.Bold, ButtonBold.Checked);
        }

        private void ItalicButton_Click(object sender, EventArgs e)
        {
            ButtonItalic.Checked = !ButtonItalic.Checked;
            // just change the italic style
            SetFontStyle(FontStyle.Italic, ButtonItalic.Checked);
        }


        private void OverlineButton_Click(object sender, EventArgs e)
        {
            ButtonOverline.Checked = !ButtonOverline.Checked;
            // just change the overline style
            SetFontStyle(FontStyle.Strikeout, ButtonOverline.Checked);
        }



        private void FontName_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Selecting a font name by code while the guard is set does not reformat the text.
            if (m_bUpdating)
                return;
            m_bUpdating = true;
            Font newFont = null;
            m_FontFamily = toolStripComboBoxFontName.SelectedItem.ToString();
            FontFamily fontFamily = new FontFamily(m_FontFamily);
            // RichTextBox gives a null SelectionFont when the selection spans more than one font.
            // In that case each character is changed on its own so that its size and style
            // survive, and the selection is restored afterwards.
            if (RtfEditBox.SelectionFont != null)
            {
                // The family is applied only when it supports the current style and a font can be
                // built. Otherwise that text keeps its font.
                if ((fontFamily != RtfEditBox.SelectionFont.FontFamily) && fontFamily.IsStyleAvailable(RtfEditBox.SelectionFont.Style) && (ConstructFont(ref newFont, fontFamily, RtfEditBox.SelectionFont.Size, RtfEditBox.SelectionFont.Style)==true))
                {
                    RtfEditBox.SelectionFont = newFont;
                }
            }
            else
            {
                int LastSelectionStart = RtfEditBox.SelectionStart;
                int LastSelectionLength = RtfEditBox.SelectionLength;
                int EndCharspace = LastSelectionStart + LastSelectionLength;
                for (int i = LastSelectionStart; i < EndCharspace; i++)
                {
                    RtfEditBox.Select(i, 1);
                    if ((fontFamily != RtfEditBox.SelectionFont.FontFamily) && fontFamily.IsStyleAvailable(RtfEditBox.SelectionFont.Style) && (ConstructFont(ref newFont, fontFamily, RtfEditBox.SelectionFont.Size, RtfEditBox.SelectionFont.Style) == true))
                    {
                        RtfEditBox.SelectionFont = newFont;
                    }
                }
                RtfEditBox.Select(LastSelectionStart, LastSelectionLength);
            }
            m_bUpdating = false;

        }

        /// <summary>
        /// Returns false and sets newFont to null when the Font constructor throws, for example an
        /// ArgumentException when the family lacks the requested style, so callers can leave the
        /// text unchanged.
        /// </summary>
        private bool ConstructFont(ref Font newFont, FontFamily fontFamily, float fontsize, FontStyle fontStyle)
        {
            bool bIsValidConstruction = false;
            try
            {
                newFont = new Font(fontFamily, fontsize, fontStyle);
                bIsValidConstruction = true;
            }
            catch (Exception)
            {
                newFont = null;
            }
            return bIsValidConstruction;
        }


        private void LockSelection()
        {
            if (m_bLockedSelection)
            {
                return;
            }
            m_bUpdating = true;
            m_bLockedSelection = true;
            m_bUpdating = false;
        }

        /// <summary>
        /// Applies a size picked from the list. When the selection has one font the whole selection
        /// changes at once; otherwise each character keeps its own family and style.
        /// </summary>
        private void FontSize_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_bUpdating)
                return;

            Font newFont = null;
            m_FontSize = float.Parse(toolStripComboBoxFontSize.SelectedItem.ToString());

            // Nothing to do when the selection already has the chosen size.
            if (RtfEditBox.SelectionFont != null && m_FontSize == RtfEditBox.SelectionFont.Size)
            {
                return;
            }

            if (RtfEditBox.SelectionFont != null)
            {
                if (m_FontSize != RtfEditBox.SelectionFont.Size && ConstructFont(ref newFont, RtfEditBox.SelectionFont.FontFamily, m_FontSize, RtfEditBox.SelectionFont.Style))
                {
                    RtfEditBox.SelectionFont = newFont;
                    return;
                }
            }
            else
            {
                m_bUpdating = true;
                int LastSelectionStart = RtfEditBox.SelectionStart;
                int LastSelectionLength = RtfEditBox.SelectionLength;
                int EndCharspace = LastSelectionStart + LastSelectionLength;
                for (int i = LastSelectionStart; i < EndCharspace; i++)
                {
                    RtfEditBox.Select(i, 1);
                    if (m_FontSize != RtfEditBox.SelectionFont.Size && ConstructFont(ref newFont, RtfEditBox.SelectionFont.FontFamily, m_FontSize, RtfEditBox.SelectionFont.Style))
                    {
                        RtfEditBox.SelectionFont = newFont;
                    }
                }
                RtfEditBox.Select(LastSelectionStart, LastSelectionLength);
                m_bUpdating = false;
            }
        }


        /// <summary>
        /// Overridable hook called on each user selection change with the whole text, the selected
        /// text, the start and the length. Moves made by code under the guard do not reach it.
        /// </summary>
        public virtual void OnSelection(String Text, string SelectionText, int SelectionStart, int SelectionLength)
        {
        }


        /// <summary>
        /// Returns false instead of throwing when RichTextBox.Select rejects the range, for example
        /// a negative start.
        /// </summary>
        public bool Select(int SelectionStart, int SelectionLength)
        {
            bool Succeded = false;

            try
            {
                RtfEditBox.Select(SelectionStart, SelectionLength);
                Succeded = true;
            }
            catch (Exception)
            {
            }

            return (Succeded);
        }

        private void RtfEditBox_TextChanged(object sender, EventArgs e)
        {
            // Any edit makes the cached MText stale, so the MText setter will load a value again
            // even if it matches the last read.
            m_strCachedMText = "";
        }

        private void RftEditBox_SelectionChanged(object sender, EventArgs e)
        {
            // Only selection moves made while the guard is clear count, so a mouse-up does not
            // refresh the toolbar after a move made by code.
            if (m_bUpdating)
                return;

            OnSelection(RtfEditBox.Text, RtfEditBox.SelectedText, RtfEditBox.SelectionStart, RtfEditBox.SelectionLength);
            m_bSelectionHasUpdated = true;
        }

        private void SynchToolbar()
        {
            // The toolbar is not updated while it is disabled or hidden.
            if (!toolStrip1.Enabled || !toolStrip1.Visible)
            {
                return;
            }

            ButtonBold.Checked = IsBold;
            ButtonItalic.Checked = IsItalic;
            ButtonOverline.Checked = IsOverline;
            ButtonUnderline.Checked = IsUnderline;
            toolStripComboBoxFontName.Text = m_FontFamily;

            // The size is truncated for display: 10.5 shows as "10", and 0 (mixed fonts) shows as
            // an empty box.
            int nFontSize = (int)m_FontSize;
            if (nFontSize > 0)
            {
                toolStripComboBoxFontSize.Text = nFontSize.ToString();
            }
            else
            {
                toolStripComboBoxFontSize.Text = "";
            }
        }

        /// <summary>
        /// Runs as the size box is typed in, and only when the selection has a single font. A valid
        /// positive number is applied at once. Anything else, or a size for which no font can be
        /// built, restores the selection's current size. Example: typing "12.5" sets the font to
        /// 12.5 points, and the box then shows "12".
        /// </summary>
        private void FontSize_TextUpdateChanged(object sender, EventArgs e)
        {
            if (m_bUpdating)
                return;

            if (RtfEditBox.SelectionFont == null)
                return;

            m_bUpdating = true;
            float nFontSize;
            Font newFont = null;
            if (float.TryParse(toolStripComboBoxFontSize.Text, out nFontSize) && (nFontSize > 0))
            {
                // Try to get a new font
                if (nFontSize != RtfEditBox.SelectionFont.Size)
                {
                    if (ConstructFont(ref newFont, RtfEditBox.SelectionFont.FontFamily, nFontSize, RtfEditBox.SelectionFont.Style))
                    {
                        RtfEditBox.SelectionFont = newFont;
                    }
                    else
                    {
                        // Reset old font
                        nFontSize = RtfEditBox.SelectionFont.Size;
                    }
                }
            }
            else
            {
                // Reset old font 
                nFontSize = RtfEditBox.SelectionFont.Size;
            }
            m_FontSize = nFontSize;
            int nComboFontSize = (int)nFontSize;
            // Rewriting the box text here happens under the guard, so this handler does not act on
            // its own update.
            toolStripComboBoxFontSize.Text = nComboFontSize.ToString();

            m_bUpdating = false;
        }


        /// <summary>
        /// Sets or clears one style flag on the selection. If the selection has one font and is
        /// either empty or not plain Regular, the new style is applied in one step; otherwise each
        /// character is changed on its own, keeping its other flags.
        /// </summary>
        public void SetFontStyle(FontStyle fontStyle, bool bValue)
        {
            m_FontStyle = fontStyle;
            // The mask with the target flag removed keeps every other style bit. Example: clearing
            // Italic from Bold|Italic ANDs it with Bold|Underline|Strikeout and leaves Bold.
            FontStyle removeMask = FontStyle.Bold | FontStyle.Italic | FontStyle.Underline | FontStyle.Strikeout;
            Font newFont = null;
            if (RtfEditBox.SelectionFont != null)
            {
                if (RtfEditBox.SelectionType == RichTextBoxSelectionTypes.Empty || RtfEditBox.SelectionFont.Style != FontStyle.Regular)
                {
                    FontStyle newStyle = bValue ? (RtfEditBox.SelectionFont.Style | fontStyle) : (RtfEditBox.SelectionFont.Style & (removeMask ^ fontStyle));
                    if (ConstructFont(ref newFont, RtfEditBox.SelectionFont.FontFamily, RtfEditBox.SelectionFont.Size, newStyle))
                    {
                        RtfEditBox.SelectionFont = newFont;
                    }
                    return;
                }
            }

            m_bUpdating = true;
            int LastSelectionStart = RtfEditBox.SelectionStart;
            int LastSelectionLength = RtfEditBox.SelectionLength;
            int EndCharspace = LastSelectionStart + LastSelectionLength;
            // For an empty selection this loop runs zero times, so only the final Select runs.
            for (int i = LastSelectionStart; i < EndCharspace; i++)
            {
                RtfEditBox.Select(i, 1);
                FontStyle newStyle = bValue ? (RtfEditBox.SelectionFont.Style | fontStyle) : (RtfEditBox.SelectionFont.Style & (removeMask ^ fontStyle));
                if (ConstructFont(ref newFont, RtfEditBox.SelectionFont.FontFamily, RtfEditBox.SelectionFont.Size, newStyle))
                {
                    RtfEditBox.SelectionFont = newFont;
                }
            }
            RtfEditBox.Select(LastSelectionStart, LastSelectionLength);
            m_bUpdating = false;
        }

        private void OnColorDropDownColorClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            OnColorDialog();
        }

        private void DropDownButtonFontColor_Click(object sender, EventArgs e)
        {
            OnColorDialog();
        }

        private void OnColorDialog()
        {
            // Opens the basic color palette, with custom colors turned off, starting from the
            // selection's color. The color is applied only when the dialog closes with OK. Both a
            // click on the button and a click on one of its drop-down items open it.
            ColorDialog dlg = new ColorDialog();
            dlg.AllowFullOpen = false;
            dlg.Color = RtfEditBox.SelectionColor;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                RtfEditBox.SelectionColor = dlg.Color;
            }
        }


        private void toolStripContainer2_ContentPanel_Load(object sender, EventArgs e)
        {

        }

        private void RftEditBox_OnMouseUp(object sender, MouseEventArgs e)
        {
            // Runs only once for each user selection change, so plain clicks that leave the
            // selection where it is do nothing.
            if (m_bSelectionHasUpdated == false)
                return;

            m_bUpdating = true;
            int LastSelectionStart = RtfEditBox.SelectionStart;
            int LastSelectionLength = RtfEditBox.SelectionLength;
            int EndCharspace = LastSelectionStart + LastSelectionLength;
            int SelectionStart = LastSelectionStart;
            int SelectionEnd = EndCharspace;
            bool CountCharacters = false;
            int i;
            // Protected characters at the start push the selection start forward, and protected
            // characters after the first editable one pull the end back. Example: start 0 and
            // length 5 with only character 0 protected become Select(1, 4). If every character is
            // protected, the selection collapses to a caret at the old end.
            for (i = LastSelectionStart; i < EndCharspace; i++)
            {
                RtfEditBox.Select(i, 1);
                if (RtfEditBox.SelectionProtected == true)
                {
                    if (CountCharacters == false)
                    {
                        SelectionStart = i + 1;
                    }
                    else
                    {
                        SelectionEnd = i - 1;
                    }
                }
                else
                {
                    CountCharacters = true;
                }
            }
            RtfEditBox.Select(SelectionStart, SelectionEnd - SelectionStart);

            Font SelectionFont = RtfEditBox.SelectionFont;
            // With a single font, its family, size and style are copied directly for the toolbar.
            if (SelectionFont != null)
            {
                m_FontFamily = SelectionFont.FontFamily.Name;
                m_FontSize = SelectionFont.Size;
                m_FontStyle = SelectionFont.Style;
            }
            else
            {
                // Multiple fonts
                int iStart = RtfEditBox.SelectionStart;
                int iLength = RtfEditBox.SelectionLength;
                int iEnd = iStart + iLength;
                FontStyle CompoundStyle = FontStyle.Regular;

                for (i = iStart; i < iEnd; ++i)
                {
                    RtfEditBox.Select(i, 1);

                    // For mixed fonts the style keeps only the flags every character shares.
                    // Example: one Bold|Italic character and one Bold character give Bold. The
                    // family is left empty and the size 0.
                    CompoundStyle = (i == iStart ? RtfEditBox.SelectionFont.Style : CompoundStyle & RtfEditBox.SelectionFont.Style);
                }

                RtfEditBox.Select(iStart, iLength);

                m_FontFamily = "";
                m_FontSize = 0;
                m_FontStyle = CompoundStyle;
            }

            // The toolbar is synced under the guard, and both flags are cleared last, so the
            // Select calls above neither reach OnSelection nor set up another refresh.
            SynchToolbar();
            m_bSelectionHasUpdated = false;
            m_bUpdating = false;
        }
    }
}
