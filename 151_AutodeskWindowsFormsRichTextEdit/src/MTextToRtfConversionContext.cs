/*
 * Converts an already expanded MText string into a complete RTF document. MTextToRtf registers the
 * default font and color, then ParseMTextContent walks the text once. Escapes and plain text are
 * written out, formatting codes only update m_oFontState, braces push and pop it, and
 * DoFontStateChange writes pending formatting just before the next text. The Parse* helpers read a
 * code's argument from the shared CharEnumerator and leave it where the main loop expects. Fonts
 * and colors are deduplicated into lists whose positions become the \fN and \cfN numbers, so both
 * tables are written after the body. LookBackCharEnumerator adds a one-character step back to a
 * CharEnumerator.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Collections.Generic;

namespace Autodesk.Windows.Forms.RichTextEditor
{
   
    // This class encapsulates conversion from MText to RTF. It assumes that Mtext
    // has already being expanded. No paragraph alignment/tab/indentation or definition of points
    // is allowed.
    internal class MtextToRtfContext
    {

        /// <summary>
        /// A color's position in this list is its RTF index, written as \cfN. AddColor fills the
        /// list and ColorTableToRtf writes it.
        /// </summary>
        private List<System.Drawing.Color> m_oColorManager;
        private List<FontDescription> m_oFontManager;       // Fonts correspond to index in RTF
        private FontState m_oFontState = new FontState();   // Managess fonts allow overstrking
        /// <summary>
        /// Set from mTextToPointFontScale. It scales absolute \H heights, together with a factor 2
        /// because RTF \fs counts half points.
        /// </summary>
        private double m_dMtextToRtfFontScale;
        /// <summary>
        /// The current size in half points and the base for \H multipliers. It is set from the
        /// default font and by each \H, and the brace push and pop neither save nor restore it.
        /// </summary>
        private double m_dCurrentRtfFontSize = 8.0;

        /// <summary>
        /// Constructor
        /// </summary>
        public MtextToRtfContext()
        {
            m_oColorManager = new List<System.Drawing.Color>();
            m_oFontManager = new List<FontDescription>();
        }

        /// <summary>
        /// Converts MText to RTF. MText should be already expanded as no deffinition of
        /// tabs/paragraphs or characteristic points is alowed.
        /// </summary>
        public ParseError MTextToRtf(string strInMtext, Font defaultFont,
            Color defaultColor, double mTextToPointFontScale, ref string strOutRtf)
        {
            // Null and empty input are rejected; strOutRtf is only assigned on success.
            if (string.IsNullOrEmpty(strInMtext))
            {
                return ParseError.pe_InvalidInput;
            }

            string strRtfTxt = "";
            m_dMtextToRtfFontScale = mTextToPointFontScale;
            // Must run before parsing. The default font and color are added first so they get
            // index 0, which InitialDefaultsRtf writes as \f0 and \cf0. This holds on a fresh
            // instance, since nothing here clears the lists.
            InitializeDefaultFont(defaultFont, defaultColor);

            ParseError PErr = ParseMTextContent(strInMtext, out strRtfTxt);
            if (PErr != ParseError.pe_Ok)
            {
                return PErr;
            }

            // Assemble RTF
            System.Text.StringBuilder strRtfOutput = new System.Text.StringBuilder();
            // The font and color tables are built only after the body because the \f, \C and \c
            // codes add entries while parsing.
            strRtfOutput.Append("{\\rtf1\\ansi");
            strRtfOutput.Append(FontTableToRtf());
            strRtfOutput.Append("\r\n");
            strRtfOutput.Append(ColorTableToRtf());
            strRtfOutput.Append("\r\n");
            strRtfOutput.Append(InitialDefaultsRtf());
            strRtfOutput.Append(strRtfTxt);
            strRtfOutput.Append("}");
            strOutRtf = strRtfOutput.ToString();

            return ParseError.pe_Ok;
        }

        /// <summary>
        /// Writes paragraph and character defaults from the initial font state. A 10 pt bold
        /// default gives "\pard\plain\f0\cf0\fs20\b ". MText overline is written as RTF
        /// strike-through.
        /// </summary>
        private string InitialDefaultsRtf()
        {
            string strBlIt = "";

            if (m_oFontState.Initial.m_bBold)
            {
                strBlIt = "\\b";
            }

            if (m_oFontState.Initial.m_bItalic)
            {
                strBlIt += "\\i";
            }

            if (m_oFontState.Initial.m_bUnderline)
            {
                strBlIt += "\\ul";
            }


            if (m_oFontState.Initial.m_bOverline)
            {
                strBlIt += "\\strike";
            }
            return string.Format(@"\pard\plain\f0\cf0\fs{0}{1} ",
                m_oFontState.Initial.m_iSize, strBlIt);

        }

        /// <summary>
        /// Registers the default font, with no pitch family and with its GDI character set, and the
        /// default color. It then seeds m_oFontState with these attributes as the initial state.
        /// </summary>
        private void InitializeDefaultFont(Font defaultFont, Color defaultColor)
        {
            FontDescription fntDesc = new FontDescription(defaultFont.Name,
                FontDescription.PitchFamily.nil, defaultFont.GdiCharSet, 0);

            int iTypeFaceIdx = AddFontDescription(fntDesc);

            FontAttributes fntAttrib = new FontAttributes();

            // RTF sizes are in half points and the product is truncated, so 8.25 pt becomes 16.
            int iFontSize = (int)(defaultFont.Size * 2.0f);

            fntAttrib.m_iTypeface = iTypeFaceIdx;
            fntAttrib.m_bBold = defaultFont.Bold;
            fntAttrib.m_bItalic = defaultFont.Italic;
            fntAttrib.m_bOverline = defaultFont.Strikeout;
            fntAttrib.m_bUnderline = defaultFont.Underline;
            fntAttrib.m_iSize = iFontSize;
            // The state stores the color's table index, not the color value.
            fntAttrib.m_rgbColor = AddColor(defaultColor);
            m_oFontState.Initialize(fntAttrib);
            m_dCurrentRtfFontSize = iFontSize;
        }

        /// <summary>
        /// This function will parse default MText as described in 
        /// http://www.codeproject.com/csharp/richtextformat.asp
        /// Unbalanced {} is not corrected.
        /// </summary>
        private ParseError ParseMTextContent(String strInMtext, out string strOutRtf)
        {
            if (strInMtext == null)
            {
                strOutRtf = "";
                return ParseError.pe_InvalidInput;
            }

            System.Text.StringBuilder strBldr = new System.Text.StringBuilder();
            char cChar;

            System.CharEnumerator charEnumer = strInMtext.GetEnumerator();

            while (charEnumer.MoveNext())
            {
                cChar = charEnumer.Current;

                if (cChar == '\\')
                {
                    // Opcodes
                    if (!charEnumer.MoveNext())
                    {
                        // On this and every later error, the text converted so far is returned,
                        // but MTextToRtf discards it.
                        strOutRtf = strBldr.ToString();
                        return ParseError.pe_UndefinedEndOfOpcode;
                    }

                    cChar = charEnumer.Current;
                    switch (cChar)
                    {
                        // The MText escapes for backslash, braces and '~' map onto the matching
                        // RTF escapes; \~ is the RTF non-breaking space.
                        case '\\':
                            AppendData(strBldr, @"\\");
                            break;
                        case '{':
                            AppendData(strBldr, @"\{");
                            break;
                        case '}':
                            AppendData(strBldr, @"\}");
                            break;
                        case '~':
                            AppendData(strBldr, @"\~");
                            break;
                        // Underline and overline codes only change m_oFontState; nothing is
                        // written until text follows.
                        case 'L':
                            m_oFontState.Underline = true;
                            break;
                        case 'l':
                            m_oFontState.Underline = false;
                            break;
                        case 'O':
                            m_oFontState.Overline = true;
                            break;
                        case 'o':
                            m_oFontState.Overline = false;
                            break;
                        case 'C':
                            // ParseInt leaves the first non-digit current and the main loop's
                            // MoveNext then skips it, so the ';' in "\C1;" is consumed. Indexes of
                            // 256 or more fall back to the table's first entry.
                            int nMtextIdx;
                            ParseError PErr = ParseInt(charEnumer, out nMtextIdx);
                            if (PErr != ParseError.pe_Ok)
                            {
                                strOutRtf = strBldr.ToString();
                                return PErr;
                            }
                            int nColInd = AddColor(nMtextIdx);
                            m_oFontState.Color = nColInd;
                            break;
                        case 'c':
                            int nRGB;
                            PErr = ParseInt(charEnumer, out nRGB);
                            if (PErr != ParseError.pe_Ok)
                            {
                                strOutRtf = strBldr.ToString();
                                return PErr;
                            }
                            // Swaps the low and high bytes of the 24-bit value. \c255; gives
                            // 0xFF0000, which Color.FromArgb reads as red 255 with alpha 0, so the
                            // next lines make it opaque.
                            int iAciColor = ((nRGB & 0xFF0000) >> 16) | ((nRGB & 0xFF) << 16) | (nRGB & 0x00FF00);
                            Color colObj = Color.FromArgb(iAciColor);

                            Color colObjOpaque = Color.FromArgb(0xFF, colObj);
                            int nID = AddColor(colObjOpaque);
                            m_oFontState.Color = nID;
                            break;
                        case 'H':
                            bool bIsMultiplier = false;
                            double dFontHeight = 0.0;
                            PErr = ParseRealNumber(charEnumer, out bIsMultiplier, out dFontHeight);

                            if (PErr != ParseError.pe_Ok)
                            {
                                strOutRtf = strBldr.ToString();
                                return PErr;
                            }

                            // Zero and negative heights are parsed but ignored, leaving the size
                            // unchanged.
                            if (dFontHeight <= 0.0)
                            {
                                break;
                            }
                            // Example with scale 10: \H2.5; sets 2 × 10 × 2.5 = 50 half points
                            // (\fs50), and a following \H1.5x; makes it 75.
                            if (bIsMultiplier)
                            {
                                m_dCurrentRtfFontSize *= dFontHeight;
                            }
                            else
                            {
                                m_dCurrentRtfFontSize = 2.0 * m_dMtextToRtfFontScale * dFontHeight;

                            }
                            // The state gets whole half points, while the double keeps the
                            // fraction for later multipliers.
                            m_oFontState.Size = (int)m_dCurrentRtfFontSize;
                            break;
                        // Font-file codes are skipped up to ';' and do not change the typeface.
                        case 'F':
                            ParseError SkErr = SkipTag(charEnumer, ';');
                            if (SkErr != ParseError.pe_Ok)
                            {
                                strOutRtf = strBldr.ToString();
                                return SkErr;
                            }
                            break;
                        case 'f':
                            bool bIsBold = false;
                            bool bIsItalic = false;
                            int iFontIndx = 0;
                            PErr = ParseFontFile(charEnumer, out bIsBold,
                                out bIsItalic, out iFontIndx);

                            if (PErr != ParseError.pe_Ok)
                            {
                                strOutRtf = strBldr.ToString();
                                return PErr;
                            }

                            // A \f code sets typeface, bold and italic together, so a code without
                            // |b1 or |i1 turns bold or italic off.
                            m_oFontState.Typeface = iFontIndx;
                            m_oFontState.Bold = bIsBold;
                            m_oFontState.Italic = bIsItalic;
                            break;
                        case 'P':
                            // Paragraph and line breaks are written at once, without flushing
                            // pending formatting.
                            AppendRtfToken(strBldr, "par");
                            break;
                        case 'n':
                             AppendRtfToken(strBldr, "line");
                            break;

                        case 'U':
                            // Skips the character after U, such as the '+' in \U+00E9, because
                            // ParseHex advances once more before reading. \U+00E9 gives codepoint
                            // 233.
                            charEnumer.MoveNext();
                            int nCodepoint;
                            PErr = ParseHex(charEnumer, 4, out nCodepoint);
                            if (PErr != ParseError.pe_Ok)
                            {
                                strOutRtf = strBldr.ToString();
                                return PErr;
                            }
                            // Pending formatting is flushed first so the character gets the
                            // current state.
                            DoFontStateChange(strBldr);
                            AppendRtfToken(strBldr, RtfUnicode(nCodepoint));
                            break;
                             
                        // These codes are copied literally as superscript text, starting with a
                        // backslash and the code letter and running up to and including ';'.
                        case 'A':
                        case 'Q':
                        case 'S':
                        case 'T':
                             // Append text between \\ delimeters. Its behavior is undefined ATM.
                            AppendUnfilteredMTextData(strBldr, charEnumer, ';');
                            break;
                        // Unknown codes are dropped along with their backslash; any argument after
                        // them is then read as ordinary text.
                        default:
                            break;
                    }
                }
                else
                {
                    // Opening brace
                    if (cChar == '{')
                    {
                        // Braces are not written to the output; they only push and pop
                        // m_oFontState.
                        m_oFontState.Push();
                    }
                    // Closing brace
                    else if (cChar == '}')
                    {
                        m_oFontState.Pop();
                    }
                    else if (cChar > 127)
                    {
                        DoFontStateChange(strBldr);
                        AppendRtfToken(strBldr, RtfUnicode((int)cChar));
                    }
                    // Just an ordinary text character
                    else
                    {
                        // Other characters up to 127 are copied as they are.
                        AppendData(strBldr, cChar);
                    }
                }
            }

            strOutRtf = strBldr.ToString();
            return ParseError.pe_Ok;
        }


        /// <summary>
        /// Every text write goes through these overloads, so pending formatting is always flushed
        /// before the text.
        /// </summary>
        private void AppendData(System.Text.StringBuilder strBldr, string strVal)
        {
            DoFontStateChange(strBldr);
            strBldr.Append(strVal);
        }

        /// <summary>
        /// For "\A1;" this writes "\super \\A1;\nosupersub ", so the RTF shows the literal text
        /// \A1; raised. \nosupersub is written only if endChar is found before the input ends.
        /// </summary>
        private ParseError AppendUnfilteredMTextData(System.Text.StringBuilder strBldr,
            System.CharEnumerator charItr, char endChar)
        {
            DoFontStateChange(strBldr);
            AppendRtfToken(strBldr, "super");
            char c = charItr.Current;
            strBldr.Append(@"\\"); // This is a Mtext token that has to escaped in RTF
            strBldr.Append(c);
            while (charItr.MoveNext())
            {
                c = charItr.Current;
                strBldr.Append(c);
                if (c == endChar)
                {
                    break;
                }
            }

            if (c != endChar)
            {
                return ParseError.pe_UndefinedError;
            }
            AppendRtfToken(strBldr, "nosupersub");
            return ParseError.pe_Ok;
        }

        private void AppendData(System.Text.StringBuilder strBldr, char cChar)
        {
            DoFontStateChange(strBldr);
            strBldr.Append(cChar);
        }

        /// <summary>
        /// Parse integer number. charItr should point to the first leter that is expected to be digit
        /// </summary>
        /// <param name="charItr"></param>
        /// <param name="retVal">ref parameter that will contain return value or 0 in case of failure</param>
        protected ParseError ParseInt(System.CharEnumerator charItr, out int retVal)
        {
            // charItr has to point to a valid character
            charItr.MoveNext();
            // Because of the MoveNext above, the enumerator should sit on the character before the
            // digits, such as the C of \C12;. Reading stops on the first non-digit, which stays
            // current. No digits, or a value beyond int.MaxValue, makes TryParse fail, giving
            // pe_InvalidNumber with retVal 0.
            char cChar = charItr.Current;

            System.Text.StringBuilder strValue = new System.Text.StringBuilder();
            while (Char.IsDigit(cChar))
            {
                strValue.Append(cChar);

                if (!charItr.MoveNext())
                {
                    break;
                }
                cChar = charItr.Current;
            }

            if (int.TryParse(strValue.ToString(), out retVal))
            {
                return ParseError.pe_Ok;
            }
            return ParseError.pe_InvalidNumber;
        }

        /// <summary>
        /// this function expexts hex characters upt to iMax, iterator has to point to the first character
        /// when you call this function.
        /// </summary>
        protected ParseError ParseHex(System.CharEnumerator charItr, int iMax, out int retVal)
        {
            // charItr has to point to a valid character
            charItr.MoveNext();
            // As in ParseInt, the first MoveNext means the enumerator starts one character before
            // the digits. Digits are accumulated most significant first: 00E9 gives
            // ((0·16+0)·16+14)·16+9 = 233.
            char cChar = charItr.Current;

            retVal = 0;
            bool bFound = false;
            while (((cChar >= '0') && (cChar <= '9')) || ((cChar >= 'a') && (cChar <= 'f')) 
                    || ((cChar >= 'A') && (cChar <= 'F')))
            {

                bFound = true;
                retVal *= 16;
                if (Char.IsDigit(cChar))
                {
                    retVal += (cChar - '0');
                }
                else
                {
                    retVal += 10 + (char.ToLower(cChar) - 'a');
                }

                // After iMax digits it stops without advancing, leaving the last digit current so
                // the main loop reads the next character normally. With fewer digits it rests on
                // the first non-hex character, which the main loop then skips.
                if (--iMax == 0 || !charItr.MoveNext()) { break; }
                cChar = charItr.Current;
            }

            // Input with no hex digit is an error, and retVal is then 0.
            if (!bFound) { return ParseError.pe_InvalidNumber; }
            return ParseError.pe_Ok;
        }

        protected string RtfUnicode(int iCodepoint)
        {
            return string.Format("u{0} ", iCodepoint);
        }

        /// <summary>
        /// Reads up to ';', which is consumed, or to the end of input. One '-' and one '.' are kept
        /// wherever they appear, and an 'x' or 'X' anywhere only sets bIsMultiplier. A second '-',
        /// '.' or 'x', or any other character, fails. So 2.5x gives 2.5 as a multiplier, while an
        /// empty value or a misplaced sign such as 3- fails in TryParse.
        /// </summary>
        protected ParseError ParseRealNumber(System.CharEnumerator charItr,
                       out bool bIsMultiplier, out double retVal)
        {
            bool bMinusEncountered = false;
            bIsMultiplier = false;
            bool bDecPointFound = false;

            retVal = 0.0;
            char cChar;
            System.Text.StringBuilder strValue = new System.Text.StringBuilder();
            while (charItr.MoveNext())
            {
                cChar = charItr.Current;
                if ((cChar == '-') && !bMinusEncountered)
                {
                    bMinusEncountered = true;
                    strValue.Append(cChar);
                }
                else if (Char.IsDigit(cChar))
                {
                    strValue.Append(cChar);
                }
                else if ((cChar == '.') && !bDecPointFound)
                {
                    bDecPointFound = true;
                    strValue.Append(cChar);
                }
                else if (((cChar == 'x') || (cChar == 'X')) && !bIsMultiplier)
                {
                    bIsMultiplier = true;
                }
                else if (cChar == ';')
                {
                    break;
                }
                else
                {
                    return ParseError.pe_InvalidInput;
                }
            }

            // Parsing uses the invariant culture, so '.' is always the decimal mark whatever the
            // system settings are.
            if (double.TryParse(strValue.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out retVal))
            {
                return ParseError.pe_Ok;
            }

            return ParseError.pe_InvalidInput;
        }

        /// <summary>
        /// Advances to endChar and leaves it current, so the main loop resumes after it. Reaching
        /// the end first gives pe_UndefinedError; for \F at the very end of input cChar stays 'F'
        /// and the check fails.
        /// </summary>
        protected ParseError SkipTag(System.CharEnumerator charItr, char endChar)
        {
            char cChar = charItr.Current;

            while (charItr.MoveNext())
            {
                cChar = charItr.Current;
                if (cChar == endChar)
                {
                    break;
                }
            }

            if (cChar != endChar)
            {
                return ParseError.pe_UndefinedError;
            }

            return ParseError.pe_Ok;
        }

        /// <summary>
        /// Reads arguments of the form Name|b1|i0|c0|p34; and returns with ';' current. The face
        /// name runs to '|' or ';'; after a '|', single-letter fields are read until ';'. Running
        /// out of input inside the fields gives pe_UndefinedEndOfOpcode, and a name with no
        /// terminator gives pe_InvalidInput.
        /// </summary>
        private ParseError ParseFontFile(System.CharEnumerator charItr, out bool bIsBold,
            out bool bIsItalic, out int iFontIndx)
        {
            int nCharSet = 0;
            int nPitchFamilyVal = 0;
            bIsBold = false;
            bIsItalic = false;
            iFontIndx = -1;

            // Get typeface name
            System.Text.StringBuilder strFaceName = new System.Text.StringBuilder();
            char cChar;
            ParseError PErr = ParseError.pe_UndefinedError;
            
            cChar = charItr.Current;
            while (charItr.MoveNext())
            {
                cChar = charItr.Current;
                if ((cChar == '|') || (cChar == ';'))
                {
                    break;
                }

                strFaceName.Append(cChar);
            }

            // Font attributes follow the vertical bar
            if (cChar == '|')
            {
                if (!charItr.MoveNext())
                {
                    return ParseError.pe_UndefinedEndOfOpcode;
                }
                bool bEndTag = false;
                while (!bEndTag)
                {
                    cChar = charItr.Current;
                    switch (cChar)
                    {
                        case 'b':   // BOLD
                            if (!charItr.MoveNext())
                            {
                                return ParseError.pe_UndefinedEndOfOpcode;
                            }
                            cChar = charItr.Current;
                            // Only '1' turns the flag on; any other value character turns it off.
                            bIsBold = (cChar == '1');
                            if (!charItr.MoveNext())
                            {
                                return ParseError.pe_UndefinedEndOfOpcode;
                            }
                            break;
                        case 'i':  // Italic
                            if (!charItr.MoveNext())
                            {
                                return ParseError.pe_UndefinedEndOfOpcode;
                            }
                            cChar = charItr.Current;
                            bIsItalic = (cChar == '1');
                            if (!charItr.MoveNext())
                            {
                                return ParseError.pe_UndefinedEndOfOpcode;
                            }
                            break;
                        case 'c': // Character set
                            {
                                int nValue;
                                // ParseInt leaves the character after the digits current, so the
                                // loop switches on it next without another MoveNext.
                                PErr = ParseInt(charItr, out nValue);
                                if (PErr != ParseError.pe_Ok)
                                {
                                    return PErr;
                                }
                                nCharSet = nValue;
                            }
                            break;
                        case 'p':
                            {// Pitch family
                                int nValue;
                                PErr = ParseInt(charItr, out nValue);
                                if (PErr != ParseError.pe_Ok)
                                {
                                    return PErr;
                                }
                                nPitchFamilyVal = nValue;
                            }
                            break;
                        case '|':  // ignore vertical bar without field
                            if (!charItr.MoveNext())
                            {
                                return ParseError.pe_UndefinedEndOfOpcode;
                            }
                            break;
                        case ';':
                            bEndTag = true;
                            break;
                        // Unknown field letters are skipped one character at a time, and so are
                        // their value characters, through this same case.
                        default:
                            if (!charItr.MoveNext())
                            {
                                return ParseError.pe_UndefinedEndOfOpcode;
                            }
                            break;

                    }
                     

                }
            }
            else if (cChar != ';')
            {
                iFontIndx = -1;
                return ParseError.pe_InvalidInput;
            }

            // Based on what Word produces check bits 9 register FIXED_PITCH
            // From MS docs Pitch' : prq is the second digit (low nibble),
            // and pb is the first digit (high nibble)
            int nPRQ = 0;
            // Example: p34 is 0x22, so the low nibble 2 is nonzero, nPRQ keeps the whole value 34,
            // and the family part is 0x20.
            if ((nPitchFamilyVal & 0xF) > 0)
            {
                nPRQ = nPitchFamilyVal;
            }

            FontDescription.PitchFamily efamily =
              (FontDescription.PitchFamily)(nPitchFamilyVal & 0xF0);
            FontDescription fntDscr =
                new FontDescription(strFaceName.ToString(),
                efamily, nCharSet, nPRQ);

            // Equal descriptions share one font table index.
            iFontIndx = AddFontDescription(fntDscr);
            return ParseError.pe_Ok;
        }


        /// <summary>
        /// Formatting codes only update m_oFontState. This runs just before text is written, so
        /// codes with no text after them write nothing.
        /// </summary>
        private void DoFontStateChange(System.Text.StringBuilder strBuilderRtf)
        {
            if (!m_oFontState.Changed)
            {
                return;
            }

            // need to add these together, based on http://msdn2.microsoft.com/en-us/library/aa140277.aspx
            if (m_oFontState.TypefaceChanged || m_oFontState.ItalicChanged || m_oFontState.BoldChanged)
            {
                // RTF and Mtext interpret this differently.  When bold is off in mtext, it is also off in RTF.
                //  When bold is off in RTF, it is the same as it being behind from a parent form.
                // So we translate mtext font \fbBoldIndex\fiItalicIndex into the full font index, and the choose
                //  as we move through the state.
                AppendRtfToken(strBuilderRtf, "f", m_oFontState.Typeface);
                AppendRtfToken(strBuilderRtf, "b", m_oFontState.Bold ? 1 : 0);
                AppendRtfToken(strBuilderRtf, "i", m_oFontState.Italic ? 1 : 0);
            }

            if (m_oFontState.UnderlineChanged)
            {
                AppendRtfToken(strBuilderRtf, m_oFontState.Underline ? @"ul" : @"ul0");
            }

            if (m_oFontState.OverlineChanged)
            {
                AppendRtfToken(strBuilderRtf, m_oFontState.Overline ? @"strike" : @"strike0");
            }

            // Color and size are written only when they changed, as \cfN with the color table
            // index and \fsN with the half-point size.
            if (m_oFontState.ColorChanged)
            {
                AppendRtfToken(strBuilderRtf, "cf", m_oFontState.Color);
            }

            if (m_oFontState.SizeChanged)
            {
                AppendRtfToken(strBuilderRtf, "fs", m_oFontState.Size);
            }

            // If anything changed, push it, such that when the state is popped it still remembers it.
            //  so we don't have to keep track of whatever changed.
            if (m_oFontState.Changed)
            {
                m_oFontState.Push();
            }
        }

        /// <summary>
        /// Finds an existing entry with a linear search using ==. The returned index is the \fN
        /// number, since FontTableToRtf numbers entries by list position from 0.
        /// </summary>
        private int AddFontDescription(FontDescription oFontDesc)
        {
            int indx = -1;
            for (int i = 0; i < m_oFontManager.Count; ++i)
            {
                if (m_oFontManager[i] == oFontDesc)
                {
                    indx = i;
                    break;
                }
            }

            if (indx < 0)
            {
                m_oFontManager.Add(oFontDesc);
                indx = m_oFontManager.Count - 1;
            }

            return indx;
        }

        private void AppendRtfToken(System.Text.StringBuilder strBuilder, string strValue)
        {
            // The trailing space ends the control word, so "par" becomes "\par ".
            strBuilder.AppendFormat(@"\{0} ", strValue);
        }

        private void AppendRtfToken(System.Text.StringBuilder strBuilder, string strValue, int nValue)
        {
            strBuilder.AppendFormat(@"\{0}{1} ", strValue, nValue);
        }

        /// <summary>
        /// Each entry reads like {\f1\&lt;PitchType member name&gt;\fcharset0\fprq2 Arial;}. The
        /// PitchType enum member's name is written as a control word, and \fprq appears only when
        /// the pitch value's low nibble is nonzero.
        /// </summary>
        private string FontTableToRtf()
        {
            System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
            strBuilder.Append("{\\fonttbl");
            for (int i = 0; i < m_oFontManager.Count; ++i)
            {
                FontDescription fontDescr = m_oFontManager[i];
                string strPitchType = fontDescr.PitchType.ToString();
                int nCharSet = fontDescr.CharSet;
                strBuilder.Append("{\\f");
                strBuilder.AppendFormat(@"{0}\{1}\fcharset{2}", i, strPitchType, nCharSet);
                if ((fontDescr.PitchValue & 0xF) > 0)
                {
                    strBuilder.AppendFormat(@"\fprq{0}", fontDescr.PitchValue & 0xF);
                }
                strBuilder.AppendFormat(" {0};", fontDescr.FamilyName);
                strBuilder.Append('}');
            }
            strBuilder.Append("}");
            return strBuilder.ToString();
        }


        /// <summary>
        /// Maps an ACI index through ColorHelper.ACI_Colors; indexes of 256 or more use entry 0.
        /// </summary>
        private int AddColor(int nMtextIdx)
        {
            int iAciColor = ColorHelper.ACI_Colors[0];
            if (nMtextIdx < 256)
            {
                iAciColor = ColorHelper.ACI_Colors[nMtextIdx];
            }
            return AddColor(Color.FromArgb(iAciColor));
        }

        /// <summary>
        /// Matches colors with Color's ==, so the returned index is the color's \cfN number.
        /// </summary>
        private int AddColor(System.Drawing.Color color)
        {
            int indx = -1;
            for (int i = 0; i < m_oColorManager.Count; ++i)
            {
                if (m_oColorManager[i] == color)
                {
                    indx = i;
                    break;
                }
            }

            if (indx < 0)
            {
                m_oColorManager.Add(color);
                indx = m_oColorManager.Count - 1;
            }

            return indx;
        }

        /// <summary>
        /// Only R, G and B are written, so alpha is dropped. Entries stay in list order, matching
        /// the indexes AddColor returned.
        /// </summary>
        private string ColorTableToRtf()
        {
            System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
            strBuilder.Append("{\\colortbl ");
            for (int i = 0; i < m_oColorManager.Count; ++i)
            {
                Color color = m_oColorManager[i];
                strBuilder.AppendFormat(@"\red{0}\green{1}\blue{2};", color.R, color.G, color.B);

            }
            strBuilder.Append("}");
            return strBuilder.ToString();
        }
    }

    // This class lets the previous character be read once more.
    internal class LookBackCharEnumerator
    {
        private System.CharEnumerator m_chEnum;
        /// <summary>
        /// True after SetToPrev until the next MoveNext. Current always reads the underlying
        /// enumerator, so while this is set the same character is read again.
        /// </summary>
        private bool m_bPushedBack = false;

        public LookBackCharEnumerator(System.CharEnumerator chEnum)
        {
            m_chEnum = chEnum;
        }

        /// <summary>
        /// Sets iterator to the previous character
        /// </summary>
        public bool SetToPrev()
        {
            // can undo at most 1 MoveNext on underlying enum
            if (m_bPushedBack)
            {
                // A repeated call before MoveNext changes nothing, so stepping back twice still
                // re-reads only one character.
                return false;
            }
            m_bPushedBack = true;
            return true;
        }

        public bool MoveNext()
        {
            // Uses up the step back and reports success without advancing, so Current repeats the
            // previous character.
            if (m_bPushedBack)
            {
                m_bPushedBack = false;
                return true;
            }
            return m_chEnum.MoveNext();
        }

        public char Current
        {
            get
            {
                return m_chEnum.Current;
            }
        }
    }
}
