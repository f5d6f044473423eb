/*
 * Parses a filter string made of a keyword (aspect, slope or height, in any letter case) followed
 * by a bracketed band name, such as "(Aspect(b1))". FindType scans from a start index, and
 * FindBandName continues from the index it returns. Both must run on one instance in that order,
 * because the brackets FindType records before the keyword are consumed by the closing brackets
 * FindBandName meets after the name. Errors are thrown as exceptions, which the two static helpers
 * turn into an empty string.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Spatial.Studio.UI.StyleEditor 
{
    public class FilterParser 
    {

        /// <summary>
        /// Holds the positions of '(' seen before the keyword. Only the count is used, so that each
        /// ')' after the band name can be matched against one of them.
        /// </summary>
        private Stack     m_typeBracketStack     = new Stack();
        /// <summary>
        /// Holds the positions of '(' seen between the keyword and the band name. Exactly one must
        /// be open when the name starts, and it is popped once the name has been read.
        /// </summary>
        private Stack     m_bandNameBracketStack = new Stack();

        public FilterParser() {}

        /// <summary>
        /// Runs FindType and then FindBandName on a fresh parser, so both bracket stacks start
        /// empty. Returns the trimmed band name, or an empty string when the filter is null or
        /// malformed.
        /// </summary>
        public static string GetBandName(string filter)
        {
            try
            {
                int nStart = 0;
                int nEnd   = filter.Length;

                FilterParser parser = new FilterParser();

                string type;
                nStart = parser.FindType(out type, filter, nStart);

                string band;
                nStart = parser.FindBandName(out band, filter, nStart);

                return band;
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Returns the keyword in its stored lowercase form, for example "aspect" for "ASPECT(b)",
        /// or an empty string on any failure. Only the text up to the keyword is checked.
        /// </summary>
        public static string FindType(string filter)
        {
            try
            {
                string type = "";

                FilterParser parser = new FilterParser();
                parser.FindType(out type, filter, 0);

                return type;
            }
            catch(Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Skips spaces and records each '(' until it reaches another character, which must begin
        /// one of the three keywords; any other character, ')' included, throws. Returns the index
        /// just past the keyword, for example 7 for "(Aspect(b1))" when starting at 0.
        /// </summary>
        public int FindType(out string type, string filter, int nStart)
        {
            type     = "";
            bool bOk = false;

            int nEnd = filter.Length;
            int index = nStart;
            for(; index < nEnd ; index++)
            {
                if(filter[index] == '(')
                {
                    m_typeBracketStack.Push(index);
                    continue;
                }
                else if(filter[index] == ' ')
                {
                    continue;
                }
                else if((filter[index] == toupper(sm_AspectType[0])) || (filter[index] == tolower(sm_AspectType[0])))
                {
                    // Keeps Substring below from running past the end of the input, as with "asp".
                    if(nEnd < index+sm_AspectType.Length)
                    {
                        throw new Exception("Too Short");
                    }

                    // A matching first letter that does not spell the whole keyword, as in
                    // "apple", is an error rather than a reason to keep scanning.
                    if( String.Compare(filter.Substring(index, sm_AspectType.Length), sm_AspectType, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        type = sm_AspectType;
                        index += sm_AspectType.Length;
                        bOk = true;
                        break;
                    }

                    throw new Exception("Unmatch Aspect");
                }
                else if((filter[index] == toupper(sm_SlopeType[0])) || (filter[index] == tolower(sm_SlopeType[0])))
                {
                    if(nEnd < index+sm_SlopeType.Length)
                    {
                        throw new Exception("Too Short");
                    }

                    if( String.Compare(filter.Substring(index, sm_SlopeType.Length), sm_SlopeType, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        type = sm_SlopeType;
                        index += sm_SlopeType.Length;
                        bOk = true;
                        break;
                    }

                    throw new Exception("Unmatch Slope");
                }
                else if((filter[index] == toupper(sm_HeightType[0])) || (filter[index] == tolower(sm_HeightType[0])))
                {
                    if(nEnd < index+sm_HeightType.Length)
                    {
                        throw new Exception("Too Short");
                    }

                    if( String.Compare(filter.Substring(index, sm_HeightType.Length), sm_HeightType, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        type = sm_HeightType;
                        index += sm_HeightType.Length;
                        bOk = true;
                        break;
                    }

                    throw new Exception("Unmatch Height");
                }

                throw new Exception("Unmatch Height");
            }

            // Reached when the input holds only spaces and brackets from nStart to the end.
            if( ! bOk )
            {
                throw new Exception("Not Found Type");
            }

            return index;
        }

        /// <summary>
        /// Converts ASCII letters only; it is used to match a keyword's first letter in either
        /// case.
        /// </summary>
        private char toupper(char c)
        {
            if( (c >= 'a') && (c <= 'z') )
            {
                return (char)(c - 'a' + 'A');
            }

            return c;
        }

        private char tolower(char c)
        {
            if( (c >= 'A') && (c <= 'Z') )
            {
                return (char)(c - 'A' + 'a');
            }

            return c;
        }

        /// <summary>
        /// Starting where FindType stopped, skips spaces and requires exactly one '(' before the
        /// name. The name runs up to the next ')', with leading spaces skipped and trailing spaces
        /// trimmed. After it, spaces and any ')' that close brackets recorded by FindType are
        /// consumed. For "(Aspect(b1))" starting at 7, the name is "b1" and the result is 12.
        /// </summary>
        public int FindBandName(out string bandname, string filter, int nStart)
        {
            bandname = "";
            bool bOk = false;

            int nEnd = filter.Length;
            int index = nStart;
            for(; index < nEnd ; index++)
            {
                if(filter[index] == ' ')
                {
                    continue;
                }
                else if(filter[index] == '(')
                {
                    m_bandNameBracketStack.Push(index);
                    continue;
                }
                else if(filter[index] == ')')
                {
                    throw new Exception("No Brackets around Band Name");
                }
                else if(m_bandNameBracketStack.Count == 0)
                {
                    throw new Exception("No Bracket around Band Name");
                }

                // The name ends at the first ')', so it cannot contain one.
                int endIndex = index + 1;
                for(; endIndex < nEnd; endIndex++)
                {
                    if(filter[endIndex] == ')')
                    {
                        break;
                    }
                }

                if(endIndex == nEnd)
                {
                    throw new Exception("Unmatch brackets around Band Name");
                }

                bandname = filter.Substring(index, endIndex - index);

                bOk = true;

                // バンド名の切り出し
                int nLen = endIndex-index-1;
                // Cannot go below zero, because the name starts with a non-space and index 0
                // always stops the scan. For "(b1  )" nLen starts at 3 and stops at 1, which gives
                // "b1".
                for(; nLen >= 0; nLen--)
                {
                    if(bandname[nLen] != ' ')
                    {
                        break;
                    }
                }
                bandname = bandname.Substring(0, nLen+1);

                // Aspect ( Band [カッコを追加 ])
                //                       ^^^^
                // をチェック
                index = endIndex + 1;

                m_bandNameBracketStack.Pop();

                // More than one '(' before the name leaves this stack non-empty, as in
                // "aspect((b))", and such input is rejected.
                if(m_bandNameBracketStack.Count == 0)
                {
                    while(index < nEnd)
                    {
                        if(filter[index] == ' ')
                        {
                            index++;
                            continue;
                        }
                        else if(filter[index] == ')')
                        {
                            // A ')' with no '(' before the keyword to match it, as in
                            // "aspect(b))", is an error.
                            if(m_typeBracketStack.Count == 0)
                            {
                                throw new Exception("Unmatch brackets around Type and Band Name");
                            }
                            m_typeBracketStack.Pop();
                        }
                        else
                        {
                            // Other text stops the scan without an error and is left for the
                            // caller at the returned index.
                            break;
                        }
                        index++;
                    }
                }
                else
                {
                    throw new Exception("Additional brackets around band name");
                }
                break;
            }

            if( ! bOk )
            {
                throw new Exception("Not Found Band Name");
            }

            return index;
        }

        /// <summary>
        /// Keywords are stored in lowercase, and the matched type is returned in this form whatever
        /// case the input used.
        /// </summary>
        private static string sm_AspectType = "aspect";
        private static string sm_SlopeType  = "slope";
        private static string sm_HeightType = "height";

    }
}
