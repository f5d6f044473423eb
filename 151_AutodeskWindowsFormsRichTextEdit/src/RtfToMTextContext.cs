/*
 * Converts an RTF string into MText by walking it one character at a time. ParseRtfToMText
 * recurses into each brace group and hands each control word to HandleOpcode. HandleOpcode updates
 * a shared FontState, fills the font and colour tables through BuildFontTable and BuildColorTable,
 * or writes MText codes such as \P and \n. Font changes are written lazily: ReportFontChange runs
 * just before the next character that is written out, emits only the fields that differ from the
 * last pushed state, and then pushes. The font table must be read before any \f or \' lookup, and
 * plain text is copied only after \pard.
 */
using System;
using System.Drawing;
using System.Text;
using System.Collections;
using System.Runtime.InteropServices;
using System.Globalization;


namespace Autodesk.Windows.Forms.RichTextEditor
{
    /*
     * RTF to MText context Class declaration.
     *	RtfToMText : Converts an RTF string to MText and returns the result of the parse.
     * 					If conversion was successful, returns pe_Ok
     */
    internal class RtfToMTextContext
    {
        #region Methods
        /// <summary>
        /// This method converts the RTF string sRtf to MText
        /// </summary>
        /// <param name="sRtf">RTF text to convert</param>
        /// <param name="sMText">Resulting MText</param>
        /// <returns>
        /// Returns the ParseError value.
        /// If no error, returns pe_Ok
        /// </returns>
        public ParseError RtfToMText(string sRtf, System.Drawing.Font defaultMTextFont,
                                            System.Drawing.Color defaultColor,
                                            double mTextToPointFontScale,
                                            out string sMText)
        {
            // The output stays empty whenever a parse error is returned.
            sMText = string.Empty;
            m_defaultMTextFont = defaultMTextFont;
            m_defaultColor = defaultColor;

            // This is set before the parse, so it is the base for relative size codes in the text
            // produced by this conversion.
            m_dMtextDefaultSize = mTextToPointFontScale / defaultMTextFont.Size;

            // The look-back enumerator lets the opcode readers step back one character after
            // reading past the end of a token.
            LookBackCharEnumerator chEnum = new LookBackCharEnumerator(sRtf.GetEnumerator());
            StringBuilder sbMText = new StringBuilder();

            ParseError err = ParseRtfToMText(ref chEnum, ref sbMText);

            if (err != ParseError.pe_Ok)
                return err;

            sMText = sbMText.ToString();

            // Trailing CR/LF pairs are stripped first, then trailing \P codes, so "a\P\P\r\n"
            // becomes "a".
            while (sMText.EndsWith("\r\n"))
                sMText = sMText.Substring(0, sMText.Length - 2);

            while (sMText.EndsWith("\\P"))
                sMText = sMText.Substring(0, sMText.Length - 2);

            return ParseError.pe_Ok;
        }

        #endregion

        #region PrivateMembers

        /// <summary>
        /// Consumes characters up to the '}' that closes the current group and returns pe_Ok there.
        /// At end of input it returns the last status seen, so input with no group or control word
        /// gives pe_InvalidInput.
        /// </summary>
        private ParseError ParseRtfToMText(ref LookBackCharEnumerator chEnum, ref StringBuilder sbMText)
        {
            ParseError err = ParseError.pe_InvalidInput;

            while (chEnum.MoveNext())
            {
                char ch = chEnum.Current;
                switch (ch)
                {
                    case '{':
                        // A nested group shares the same font state, because nothing is pushed or
                        // popped at group boundaries.
                        err = ParseRtfToMText(ref chEnum, ref sbMText);
                        if (err != ParseError.pe_Ok)
                            return err;
                        break;
                    case '}':
                        return ParseError.pe_Ok;

                    case '\\':
                        // Steps past the backslash, so HandleOpcode starts on the first character
                        // of the control word.
                        chEnum.MoveNext();
                        err = HandleOpcode(ref chEnum, ref sbMText);
                        if (err != ParseError.pe_Ok)
                            return err;
                        break;

                    default:
                        // Text in the header before \pard is dropped, and so are raw CR and LF,
                        // because line breaks come only from \par and \line.
                        if (m_bPastHeader &&
                             (chEnum.Current != '\r' && chEnum.Current != '\n'))
                        {
                            // In raw mode, pending font codes are held back until raw mode ends.
                            if ((m_bAppendRawMText == false) &&
                                 (m_oFontState.Changed == true))
                            {
                                ReportFontChange(ref sbMText);
                            }
                            sbMText.Append(chEnum.Current);
                        }
                        break;
                }
            }
            return err;
        }

        /// <summary>
        /// Writes one MText code for each changed field, then pushes so the next comparison is made
        /// against what was just written.
        /// </summary>
        private void ReportFontChange(ref StringBuilder sbMText)
        {
            if (m_oFontState.Changed == false)
                return;

            if (m_oFontState.TypefaceChanged || m_oFontState.BoldChanged || m_oFontState.ItalicChanged)
            {
                // A table entry looks like "\fName|b0|i0|p34|c0"; the bold and italic flags are
                // switched only in this local copy, and ';' ends the font code.
                string sFontSpec = (string)m_aFontTable[m_oFontState.Typeface];
                if (m_oFontState.Bold == true)
                {
                    sFontSpec = sFontSpec.Replace("|b0", "|b1");
                }

                if (m_oFontState.Italic == true)
                {
                    sFontSpec = sFontSpec.Replace("|i0", "|i1");
                }
                sbMText.Append(sFontSpec + ';');
            }

            if (m_oFontState.UnderlineChanged)
            {
                // The upper-case code turns the style on and the lower-case code turns it off.
                sbMText.Append(m_oFontState.Underline ? @"\L" : @"\l");
            }

            if (m_oFontState.OverlineChanged)
            {
                sbMText.Append(m_oFontState.Overline ? @"\O" : @"\o");
            }

            if (m_oFontState.SizeChanged)
            {
                // For example, with a base of 12 and a size of 24 this writes "\H2x;" and the base
                // becomes 24; a later size of 12 then gives "\H0.5x;". The invariant culture keeps
                // '.' as the decimal mark.
                double adjustedSize = (double)m_oFontState.Size / m_dMtextDefaultSize;
                if (adjustedSize != 1.0)
                {
                    sbMText.AppendFormat(CultureInfo.InvariantCulture, @"\H{0}x;", adjustedSize);
                }
                m_dMtextDefaultSize = (double)m_oFontState.Size;
            }

            if (m_oFontState.ColorChanged)
            {
                int iColor = m_oFontState.Color;
                // An exact match in the indexed colour table is written as \C with the index; any
                // other colour becomes a true-colour \c code.
                int iACIColor = AutoCADColorIndex(iColor);

                if (iACIColor == -1)
                {
                    // Swaps the red and blue bytes, so 0x112233 becomes 0x332211, which is written
                    // in decimal.
                    int iRGB = (iColor & 0xff0000) >> 16;
                    int iBG = (iColor & 0x0000ff) << 16;
                    int iRB = (iColor & 0x00ff00);
                    int iBGR = iRGB | iBG | iRB;
                    sbMText.AppendFormat(@"\c{0};", iBGR);
                }
                else
                {
                    sbMText.AppendFormat(@"\C{0};", iACIColor);
                }
            }

            m_oFontState.Push();
        }

        /// <summary>
        /// Maps an RTF \fcharset number to a Windows code page; for example, 128 gives 932, and an
        /// unlisted value gives 0.
        /// </summary>
        private int CharSetToCodePage(int charSet)
        {
            switch (charSet)
            {
                case 177:
                    return 1255;
                case 178:
                    return 1256;
                case 161:
                    return 1253;
                case 162:
                    return 1254;
                case 163:
                    return 1258;
                case 0:
                    return 1252;
                case 128:
                    return 932;
                case 129:
                    return 949;
                case 130:
                    return 1361;
                case 134:
                    return 936;
                case 136:
                    return 950;
                case 238:
                    return 1250;
                case 204:
                    return 1251;
                case 186:
                    return 1257;
                case 222:
                    return 874;
                case 2:
                    return 1252;
            }
            return 0;
        }

        /// <summary>
        /// Entered with the enumerator on the character after the backslash. A non-letter is either
        /// a hex byte escape or an escaped symbol; a letter starts a control word with an optional
        /// numeric parameter.
        /// </summary>
        private ParseError HandleOpcode(ref LookBackCharEnumerator chEnum, ref StringBuilder sbMText)
        {
            ParseError err = ParseError.pe_Ok;

            if (Char.IsLetter(chEnum.Current) == false)
            {
                if (chEnum.Current == '\'')
                {
                    // Pending font codes are written before the character itself, so the character
                    // appears in the new font.
                    ReportFontChange(ref sbMText);
                    // NOTE: For DBCS strings we need to see if we got a string
                    // that looks like this: {\'99\'b3} instead of {\'b39}! 
                    // The big difference is that the second 2 bytes belong to the same
                    // character and we must take that into consideration!

                    string sFontSpec = (string)m_aFontTable[m_oFontState.Typeface];
                    // If the entry has no "|c", the parse fails and TryParse leaves 0, which maps
                    // to code page 1252.
                    int iCharSetIdx = sFontSpec.IndexOf("|c") + 2;
                    int iCharSet = 0; // Default font character set

                    Int32.TryParse(sFontSpec.Substring(iCharSetIdx), out iCharSet);
                    int iCodePage = CharSetToCodePage(iCharSet);

                    int iLeadingOctet = ReadHexOctet(ref chEnum);
                    if (IsDBCSLeadByteEx((uint) iCodePage, (byte) iLeadingOctet) == false) // if not single byte
                    {
                        byte[] b = new byte[1];
                        b[0] = (byte)iLeadingOctet;
                        byte[] bUnicode = System.Text.Encoding.Convert(
                                                System.Text.Encoding.GetEncoding(iCodePage),
                                                System.Text.Encoding.Unicode,
                                                b);
                        // The converted bytes are little-endian UTF-16, so the first code unit is
                        // low byte plus high byte times 256.
                        UInt16 uWideChar = (UInt16)(bUnicode[0] + bUnicode[1] * 256);
                        sbMText.Append((Char)uWideChar);
                        return ParseError.pe_Ok;
                    }
                    else
                    {
                        // Check if we have a \\' sequence, if we do
                        // we append the double-byte character and move on
                        // otherwise, we generate the MText literal
                        chEnum.MoveNext();
                        // After a lead byte, the trail byte is expected as a second \' escape.
                        if (chEnum.Current == '\\')
                        {
                            chEnum.MoveNext();
                            // A backslash not followed by ' starts some other control word. The
                            // lead byte is emitted as a \U+00hh literal, and the control word is
                            // then handled as usual.
                            if (chEnum.Current != '\'')
                            {
                                // For example, lead byte 0x81 is written as "\U+0081", and the
                                // following control word is still processed.
                                sbMText.Append(string.Format("\\U+00{0:x}", iLeadingOctet));
                                return HandleOpcode(ref chEnum, ref sbMText);
                            }
                            else
                            {
                                int iSecondOctet = ReadHexOctet(ref chEnum);
                                byte[] b = new byte[2];
                                b[0] = (byte)iLeadingOctet;
                                b[1] = (byte)iSecondOctet;
                                byte[] bUnicode = System.Text.Encoding.Convert(
                                                        System.Text.Encoding.GetEncoding(iCodePage),
                                                        System.Text.Encoding.Unicode,
                                                        b);
                                UInt16 uWideChar = (UInt16)(bUnicode[0] + bUnicode[1] * 256);
                                sbMText.Append((Char)uWideChar);
                                return ParseError.pe_Ok;
                            }
                        }
                        else
                        {
                            sbMText.Append(string.Format("\\U+00{0:x}", iLeadingOctet));
                            // Steps back so the character after the lead byte is handled again by
                            // the caller's loop.
                            chEnum.SetToPrev();
                            return ParseError.pe_Ok;
                        }
                    }
                }
                else
                {
                    // An escaped symbol such as "\{" keeps its backslash in MText; in raw mode
                    // only the character itself is copied.
                    if (m_bAppendRawMText == false)
                    {
                        ReportFontChange(ref sbMText);
                        sbMText.Append('\\');
                    }
                    sbMText.Append(chEnum.Current);
                    return ParseError.pe_Ok;
                }
            }

            int iParam;
            // For example, "fs24" gives "fs" and 24, while a bare "b" gives -1, which the style
            // cases below treat as on because it is nonzero.
            string sOpcode = ReadNextOpcode(ref chEnum, out iParam);

            switch (sOpcode)
            {
                case "deff":
                    m_defaultRtfFontIndex = iParam;
                    break;

                case "fonttbl":
                    err = BuildFontTable(ref chEnum);
                    if (err != ParseError.pe_Ok)
                    {
                        return err;
                    }
                    break;

                case "fs":
                    // The RTF value is stored unscaled; conversion to a relative MText height
                    // happens in ReportFontChange.
                    m_oFontState.Size = iParam;
                    break;

                case "pard":
                    // Marks the end of the header; plain text is copied out from here on.
                    m_bPastHeader = true;
                    break;

                case "par":
                    sbMText.Append(@"\P");
                    break;

                case "colortbl":
                    err = BuildColorTable(ref chEnum);
                    if (err != ParseError.pe_Ok)
                    {
                        return err;
                    }
                    break;

                case "b":
                    m_oFontState.Bold = (iParam == 0) ? false : true;
                    break;
                case "i":
                    m_oFontState.Italic = (iParam == 0) ? false : true;
                    break;
                case "ul":
                    m_oFontState.Underline = (iParam == 0) ? false : true;
                    break;
                case "strike":
                    m_oFontState.Overline = (iParam == 0) ? false : true;
                    break;
                case "ulnone":
                    m_oFontState.Underline = false;
                    break;
                case "cf":
                    // iParam indexes the colour table built earlier, so \cf0 selects the first ';'
                    // entry.
                    m_oFontState.Color = ((Color)m_aColorTable[iParam]).ToArgb() & 0x00ffffff;
                    break;

                case "f":
                    m_oFontState.Typeface = iParam;
                    break;

                case "line":
                    sbMText.Append(@"\n");
                    break;

                case "super":
                    // Raw mode lasts until \nosupersub and copies characters and escaped symbols
                    // without font codes or backslashes.
                    m_bAppendRawMText = true;
                    break;

                case "nosupersub":
                    m_bAppendRawMText = false;
                    break;

                // Header words that are recognised and need no output.
                case "rtf":
                case "ansi":
                case "ansicpg":
                case "deflang":
                case "lang":
                case "viewkind":
                case "uc":
                    break;

                default:
                    // Unknown control words are written as "<word,param>", for example "<tab,-1>".
                    sbMText.Append("<" + sOpcode + "," + iParam + ">");
                    break;
            }

            return err;
        }

        /// <summary>
        /// Each ';' stores the red, green and blue read so far at the next index. Components are
        /// not reset between entries, so an omitted component carries over. It returns pe_Ok at the
        /// closing '}' and pe_InvalidInput if input ends first.
        /// </summary>
        private ParseError BuildColorTable(ref LookBackCharEnumerator chEnum)
        {
            ParseError err = ParseError.pe_InvalidInput;
            int iTableEntry = 0;
            int iRed = 0;
            int iGreen = 0;
            int iBlue = 0;

            while (chEnum.MoveNext())
            {
                switch (chEnum.Current)
                {
                    case '\\':
                        {
                            chEnum.MoveNext();
                            int iParam;
                            string sOpcode = ReadNextOpcode(ref chEnum, out iParam);

                            switch (sOpcode)
                            {
                                case "red":
                                    iRed = iParam;
                                    break;

                                case "green":
                                    iGreen = iParam;
                                    break;

                                case "blue":
                                    iBlue = iParam;
                                    break;
                            }
                            break;
                        }
                    case '}':
                        return ParseError.pe_Ok;

                    default:
                        if (chEnum.Current == ';')
                        {
                            m_aColorTable.Insert(iTableEntry++,
                                                    Color.FromArgb(iRed, iGreen, iBlue));
                        }
                        break;
                }
            }

            return err;
        }

        /// <summary>
        /// Fills m_aFontTable with one spec string per RTF font number. The '{' of each font entry
        /// sets bDontCare and its '}' clears it, so a '}' without a matching '{' ends the table.
        /// </summary>
        private ParseError BuildFontTable(ref LookBackCharEnumerator chEnum)
        {
            ParseError err = ParseError.pe_InvalidInput;

            StringBuilder sbFontName = new StringBuilder();

            bool bDontCare = false; 

            int iDefaultIndex = -1;

            while (chEnum.MoveNext())
            {
                char ch = chEnum.Current;
                switch (ch)
                {
                    case '{':
                        if (bDontCare == false)
                            bDontCare = true;
                        break;

                    case '}':
                        if (bDontCare == true)
                        {
                            bDontCare = false;
                            break;
                        }
                        else
                        {
                            // Finishing the table sets the initial font state from the entry whose
                            // name matched the default font, or from -1 if none did.
                            return HandleDefaultFont(iDefaultIndex);
                        }

                    case '\\':
                        chEnum.MoveNext();
                        err = HandleFontTableOpcode(ref chEnum);
                        if (err != ParseError.pe_Ok)
                            return err;
                        break;

                    default:
                        if (chEnum.Current == ';')
                        {
                            string sFontSpec = (string)m_aFontTable[m_iCurrentFontTableEntry];
                            string sFontName = sbFontName.ToString();

                            // The name comparison is exact and case-sensitive, and the last
                            // matching entry wins.
                            if ((m_defaultMTextFont != null) && (sFontName == m_defaultMTextFont.Name))
                                iDefaultIndex = m_iCurrentFontTableEntry;

                            // For example, "{\f0\fswiss\fprq2\fcharset0 Name;}" turns "\f|c0" into
                            // "\fName|b0|i0|p34|c0".
                            sFontSpec = sFontSpec.Replace(@"\f", @"\f" + sFontName + @"|b0|i0|p" + m_iPitchAndFamily);
                            m_aFontTable[m_iCurrentFontTableEntry] = sFontSpec;
                            // Clears the name buffer for the next entry.
                            sbFontName.Length = 0;
                        }
                        else
                        {
                            sbFontName.Append(chEnum.Current);
                        }
                        break;
                }
            }

            return err;
        }

        /// <summary>
        /// If the matched entry is the \deff font, the initial state comes from the default Font
        /// and colour. Otherwise the baseline has typeface -1, and Typeface is then set to \deff,
        /// so the first text written carries a font code.
        /// </summary>
        private ParseError HandleDefaultFont(int nDefaultFontIndx) 
        {
            if (nDefaultFontIndx == m_defaultRtfFontIndex)
            {
                FontAttributes oFontAttribs = new FontAttributes();
                oFontAttribs.m_bBold = m_defaultMTextFont.Bold;
                oFontAttribs.m_bItalic = m_defaultMTextFont.Italic;
                oFontAttribs.m_bOverline = m_defaultMTextFont.Strikeout;
                oFontAttribs.m_bUnderline = m_defaultMTextFont.Underline;
                oFontAttribs.m_iTypeface = m_defaultRtfFontIndex;
                // The font's point size is truncated to an int here.
                oFontAttribs.m_iSize = (int)m_defaultMTextFont.Size;
                oFontAttribs.m_rgbColor = m_defaultColor.ToArgb() & 0x00ffffff;
                m_oFontState.Initialize(oFontAttribs);
            }
            else
            {
                m_oFontState.Initialize((int)-1, (int)m_dMtextDefaultSize);
                m_oFontState.Typeface = m_defaultRtfFontIndex;
            }
            return ParseError.pe_Ok;
        }

        private ParseError HandleFontTableOpcode(ref LookBackCharEnumerator chEnum)
        {
            ParseError err = ParseError.pe_Ok;

            int iParam = 0;
            string sOpcode = ReadNextOpcode(ref chEnum, out iParam);

            switch (sOpcode)
            {

                // ArrayList.Insert needs iParam to be at most the current count, so font numbers
                // are expected in ascending order from 0.
                case "f":
                    m_iCurrentFontTableEntry = iParam;
                    m_aFontTable.Insert(m_iCurrentFontTableEntry,
                                    @"\f");
                    // Each new font entry starts with a clean pitch-and-family value.
                    m_iPitchAndFamily = 0;
                    break;

                case "fnil":
                    m_iPitchAndFamily |= (int)FontDescription.PitchFamily.nil;
                    break;

                case "froman":
                    m_iPitchAndFamily |= (int)FontDescription.PitchFamily.roman;
                    break;

                case "fswiss":
                    m_iPitchAndFamily |= (int)FontDescription.PitchFamily.swiss;
                    break;

                case "fmodern":
                    m_iPitchAndFamily |= (int)FontDescription.PitchFamily.modern;
                    break;

                case "fscript":
                    m_iPitchAndFamily |= (int)FontDescription.PitchFamily.script;
                    break;

                case "fdecor":
                    m_iPitchAndFamily |= (int)FontDescription.PitchFamily.decor;
                    break;

                case "fprq":
                    // The \fprq pitch fills the low bits beside the family nibble.
                    m_iPitchAndFamily |= iParam;
                    break;

                case "fcharset":
                    string sFontSpec = (string)m_aFontTable[m_iCurrentFontTableEntry];
                    // The charset code is appended while the entry is still "\f", before the name
                    // is substituted at ';'.
                    sFontSpec += "|c" + iParam;
                    m_aFontTable[m_iCurrentFontTableEntry] = sFontSpec;
                    break;
            }

            return err;
        }

        /// <summary>
        /// Starts on the first letter and reads letters, then digits; with no digits the parameter
        /// is -1. A terminating space is consumed, while any other terminator is stepped back so
        /// the caller reads it next.
        /// </summary>
        private string ReadNextOpcode(ref LookBackCharEnumerator chEnum, out int iParam)
        {
            StringBuilder sbOpcode = new StringBuilder();
            while (Char.IsLetter(chEnum.Current))
            {
                sbOpcode.Append(chEnum.Current);
                chEnum.MoveNext();
            }
            if (Char.IsDigit(chEnum.Current))
            {
                iParam = 0;
                while (Char.IsDigit(chEnum.Current))
                {
                    iParam *= 10;
                    iParam += chEnum.Current - '0';
                    chEnum.MoveNext();
                }
            }
            else
                iParam = -1;
            if (chEnum.Current != ' ')
            {
                chEnum.SetToPrev();
            }
            return sbOpcode.ToString();
        }

        /// <summary>
        /// Starts on the quote character and reads at most two hex digits, stopping on the last
        /// one; for example, "'b3" gives 11*16+3 = 179, and a non-hex first character gives 0.
        /// </summary>
        private int ReadHexOctet(ref LookBackCharEnumerator chEnum)
        {
            chEnum.MoveNext();
            char ch = chEnum.Current;

            int iOctetEndIndex = 2;
            int iResult = 0;
            while ((ch >= '0' && ch <= '9') ||
                    (ch >= 'a' && ch <= 'f') ||
                    (ch >= 'A' && ch <= 'F'))
            {
                iResult *= 16;
                if (Char.IsDigit(ch))
                    iResult += (ch - '0');
                else
                    iResult += 10 + (Char.ToLower(ch) - 'a');
                if (--iOctetEndIndex == 0)
                    break;
                if (!chEnum.MoveNext())
                    break;
                ch = chEnum.Current;
            }
            return iResult;
        }

        /// <summary>
        /// A linear search over indices 1 to 255, so index 0 is never returned; -1 means no exact
        /// match.
        /// </summary>
        private int AutoCADColorIndex(int iColor)
        {
            for (int i = 1; i < 256; i++)
            {
                if (iColor == ColorHelper.ACI_Colors[i])
                    return i;
            }
            return -1;
        }

        private System.Drawing.Font m_defaultMTextFont;

        private System.Drawing.Color m_defaultColor = System.Drawing.Color.Black;

        /// <summary>
        /// Stays -1 until \deff is seen.
        /// </summary>
        private int m_defaultRtfFontIndex = -1;

        /// <summary>
        /// Spec strings indexed by RTF font number, later looked up by \f and \' handling.
        /// </summary>
        private ArrayList m_aFontTable = new ArrayList();

        private ArrayList m_aColorTable = new ArrayList();

        private FontState m_oFontState = new FontState();

        /// <summary>
        /// The base for relative height codes; it starts at 24 and is overwritten by RtfToMText and
        /// by every size change.
        /// </summary>
        private double m_dMtextDefaultSize = 24;

        /// <summary>
        /// Set by \super and cleared by \nosupersub.
        /// </summary>
        private bool m_bAppendRawMText;

        private bool m_bPastHeader;

        private int m_iCurrentFontTableEntry;

        private int m_iPitchAndFamily;

        #endregion

        #region PInvokes

        /// <summary>
        /// The Win32 call reports whether a byte is the lead byte of a double-byte character in the
        /// given code page.
        /// </summary>
        [DllImport("Kernel32.dll")]
        private static extern bool IsDBCSLeadByteEx(uint CodePage, byte TestChar);

        #endregion
    }
}
