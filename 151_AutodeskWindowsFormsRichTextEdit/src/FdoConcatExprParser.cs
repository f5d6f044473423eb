/*
 * Extracts the field names and quoted literals from an expression such as Concat(a, 'text',
 * Concat(b, c)) and reports a ParseError status. Parsing runs lazily on the first read of Status
 * or Fields. ParseConcatExpr checks for the leading Concat keyword and then hands one shared
 * LookBackCharEnumerator to ParseConcat. ParseConcat walks the remaining characters and calls
 * GetKeyWord for identifiers and literals, stepping back one character first so GetKeyWord sees
 * the character that triggered it. Results land in m_parsedList in input order, nested Concat
 * terms add theirs inline, and m_oStack counts parentheses across all levels so balance is checked
 * once at the end.
 */
using System;
using System.Collections.Generic;

namespace Autodesk.Windows.Forms.RichTextEditor
{
    // Parser for FDO concatenation expression. It uses LookBackCharEnumerator.
    public class FdoConcatExprParser
    {
        /// <summary>
        /// Stays null until a parse gets past the empty-input check; both getters use that null to
        /// decide whether to parse.
        /// </summary>
        private List<string> m_parsedList;
        /// <summary>
        /// Holds one '(' per unclosed parenthesis and is shared by every ParseConcat level, so an
        /// entry left after parsing means the parentheses do not balance.
        /// </summary>
        private Stack<char> m_oStack;
        private ParseError m_ePErrStatus;
        private string m_strConcatExpr = "";

        public FdoConcatExprParser(string expr)
        {
            m_strConcatExpr = expr;
        }

        public ParseError Status
        {
            get
            {
                // A null or empty expression fails before m_parsedList is created, so in that case
                // every read repeats the check.
                if (m_parsedList == null)
                {
                    m_ePErrStatus = ParseConcatExpr();
                }
                return m_ePErrStatus;
            }
        }

        public IList<string> Fields
        {
            get
            {
                if (m_parsedList == null)
                {
                    m_ePErrStatus = ParseConcatExpr();
                }
                // Any failure hides partial results: the caller gets null, not the fields
                // collected before the error.
                if (m_ePErrStatus == ParseError.pe_Ok)
                {
                    return m_parsedList.AsReadOnly();
                }
                return null;
            }
        }

        private ParseError ParseConcatExpr()
        {
            if (string.IsNullOrEmpty(m_strConcatExpr))
            {
                return ParseError.pe_InvalidInput;
            }

            // This function could have been made re-entrant, but currently it
            // is not
            m_oStack = new Stack<char>();
            m_parsedList = new List<string>();

            System.CharEnumerator charEnum = m_strConcatExpr.GetEnumerator();
            LookBackCharEnumerator oLBCharEnum = new LookBackCharEnumerator(charEnum);
            string strKeywrd = "";

            // Only letters, digits and underscores are collected, so for "Concat(a)" this yields
            // "Concat" and leaves '(' to be read again by ParseConcat.
            ParseError oParseStatus = GetKeyWord(ref oLBCharEnum, out strKeywrd, false);

            if (oParseStatus != ParseError.pe_Ok)
            {
                return oParseStatus;
            }

            // The comparison is case-sensitive, so "concat(a)" is rejected.
            if (strKeywrd != "Concat")
            {
                return ParseError.pe_InvalidInput;
            }

            oParseStatus = ParseConcat(ref oLBCharEnum);

            if (oParseStatus != ParseError.pe_Ok)
            {
                return oParseStatus;
            }

            // Example: "Concat(a, b" parses without a character error but leaves one '(' here,
            // which gives pe_InvalidNumber.
            if (m_oStack.Count > 0)
            {
                return ParseError.pe_InvalidNumber;
            }

            return ParseError.pe_Ok;
        }

        /// <summary>
        /// With bEndOfQuote false, collects identifier characters and steps back over the first
        /// other character so the caller reads it next. With it true, copies every character
        /// including both quote marks and stops after the second quote. Always returns pe_Ok; at
        /// end of input it returns whatever was collected, so a literal with no closing quote comes
        /// back without one.
        /// </summary>
        private ParseError GetKeyWord(ref LookBackCharEnumerator oLbcCharItr, 
                                    out string strKeywrd, bool bEndOfQuote)
        {
            strKeywrd = "";
            System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();

            bool bPrevQuote = false;
            while (oLbcCharItr.MoveNext())
            {
                char cChar = oLbcCharItr.Current;
                if ((bEndOfQuote == true) && (cChar != '\''))
                {
                    strBuilder.Append(cChar);
                }
                else if ((bEndOfQuote == true) && (cChar == '\''))
                {
                    // the second quote closes the literal
                    strBuilder.Append(cChar);
                    // The first quote seen here is the opening one the caller stepped back over,
                    // so the break comes on the second.
                    if (bPrevQuote)
                    {
                        break;
                    }
                    bPrevQuote = true;
                }
                else if (Char.IsLetterOrDigit(cChar) || (cChar == '_'))
                {
                    strBuilder.Append(cChar);
                }
                else
                {
                    oLbcCharItr.SetToPrev();
                    break;
                }
            }


            strKeywrd = strBuilder.ToString();
            return ParseError.pe_Ok;
        }

        /// <summary>
        /// Traced for "(Name, ' - ', Id)" after the keyword: '(' is pushed, Name is held as
        /// pending, ',' adds it, the literal is added as "' - '" with its quotes, Id is held, and
        /// ')' adds it and pops. Fields are Name, ' - ', Id. A nested Concat is handled by a
        /// recursive call that runs to the end of the input, not just to its own ')'.
        /// </summary>
        private ParseError ParseConcat(ref LookBackCharEnumerator oLbcCharItr)
        {
            ParseError oParseStatus = ParseError.pe_Ok;
            // These hold an identifier that has been read but not yet ended by ',' or ')'. An
            // identifier still pending when the input ends is never added.
            bool bFdoField = false;
            string strTmpFd = "";

            while (oLbcCharItr.MoveNext())
            {
                char cChar = oLbcCharItr.Current;
                switch (cChar)
                {
                    case '\'':
                        {
                            if (bFdoField)
                            {
                                return ParseError.pe_InvalidInput;
                            }
                            string strFdoField = "";
                            // position back character such that it will be parsed by GetKeyWord
                            // otherwise evalution will be commingled with the part above
                            oLbcCharItr.SetToPrev();
                            oParseStatus = GetKeyWord(ref oLbcCharItr, out strFdoField, true);
                            m_parsedList.Add(strFdoField);
                            break;
                        }
                    case ')':
                        if (bFdoField)
                        {
                            bFdoField = false;
                            m_parsedList.Add(strTmpFd);
                        }

                        if (m_oStack.Count == 0)
                        {
                            return ParseError.pe_InvalidNumber;
                        }
                        m_oStack.Pop();
                        break;
                    case '(':
                        // An identifier directly followed by '(' is a call to something other than
                        // Concat, reported as unsupported.
                        if (bFdoField)
                        {
                            return ParseError.pe_Unsupported_Opcode;
                        }
                        m_oStack.Push(cChar);
                        break;
                    case ',':
                        if (bFdoField)
                        {
                            bFdoField = false;
                            m_parsedList.Add(strTmpFd);
                        }
                        continue;
                    case ' ':
                        continue;
                    case '*':
                    case '+':
                    default:
                        // A second term with one already pending means two terms without a comma,
                        // as in "a + b". A lone '+' fails too: GetKeyWord steps back at once and
                        // returns an empty string, which becomes pending, and the re-read '+' then
                        // fails here.
                        if (bFdoField)
                        {
                            return ParseError.pe_InvalidInput;
                        }
                        string strNxtSbExpr = "";
                        // we have to reposition enumerator to parse the underlying substring
                        oLbcCharItr.SetToPrev();
                        oParseStatus = GetKeyWord(ref oLbcCharItr, out strNxtSbExpr, false);
                        if (strNxtSbExpr == "Concat")
                        {
                            // The inner call shares the enumerator and m_oStack and keeps going
                            // until the input ends; its status becomes the outer result.
                            oParseStatus = ParseConcat(ref oLbcCharItr);
                            if (oParseStatus != ParseError.pe_Ok)
                            {
                                return oParseStatus;
                            }
                        }
                        else
                        {
                            strTmpFd = strNxtSbExpr;
                            bFdoField = true;
                        }
                        continue;        // continue to process the proper case characters
                }
            }

            return ParseError.pe_Ok;
        }
    }


}
