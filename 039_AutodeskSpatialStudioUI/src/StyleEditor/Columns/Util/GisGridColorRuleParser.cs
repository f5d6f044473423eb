/*
 * Turns the text filters of grid color rules into numeric ranges and keeps those ranges in a
 * collection that can reject overlaps. A filter has the form Type(BandName) op value, optionally
 * followed by And and a second comparison on the same type and band, where Type is Aspect, Slope
 * or Height; brackets may wrap the whole comparison or the value, and an empty filter makes the
 * default rule. The parser walks the text with FindType, FindBandName, FindOperator, FindValue and
 * Find, each taking a start index and returning the index after what it consumed, with three
 * bracket stacks shared between them for one rule. Parsed rules are merged into one
 * GisGridColorRules, whose static helpers keep the inclusive and exclusive ends of neighbouring
 * ranges consistent when rules are added or deleted.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Threading;

using Autodesk.Gis.Map.Utilities;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Gis.StylePreview;
using Autodesk.Gis.UI.ExpressionEditor;
using Autodesk.Gis.UI.StyleEditor;


namespace Autodesk.Spatial.Studio.UI.StyleEditor.Columns.Util
{
    /// <summary>
    ///  parse the filter of the grid color rule
    ///  according to the grammar
    /// </summary>
    public class GisGridColorRuleParser
    {
        /// <summary>
        /// FindType matches these keywords case-insensitively and stores the constant, not the
        /// user's spelling, as the rule type.
        /// </summary>
        public const string kAspect = "Aspect";
        public const string kSlope = "Slope";
        public const string kHeight = "Height";

        public GisGridColorRuleParser()
        {
            m_bandNameBracketStack = new Stack();
            m_typeBracketStack = new Stack();
            m_valueBracketStack = new Stack();
        }

        /// <summary>
        /// return -1 if left is less than right; 0 if equal; 1 if left is greater than right
        /// </summary>
        static public int CompareDoubles(double left, double right)
        {
            double dif = left - right;
            // Uses an absolute tolerance of 1e-10: 1.0 and 1.00000000001 differ by 1e-11 and
            // compare equal, while 1.0 and 1.000000001 give -1. Parse uses this to spot point
            // buckets in And filters.
            if (Math.Abs(dif) > 0.0000000001)
            {
                return dif < 0.0 ? -1 : 1;
            }
            return 0;
        }

        /// <summary>
        /// Fills a blank band name or type on either rule from the other and changes both objects
        /// in place. A default rule, parsed with an empty type and band name, thereby takes them
        /// from a typed rule and passes the consistency check in Parse. If both are blank they stay
        /// blank.
        /// </summary>
        static void AdjustTypeAndBandName(GisGridColorRules rule1, GisGridColorRules rule2)
        {
            if (rule1.BandName == "")
            {
                rule1.BandName = rule2.BandName;
            }

            if (rule2.BandName == "")
            {
                rule2.BandName = rule1.BandName;
            }

            if (rule1.Type == "")
            {
                rule1.Type = rule2.Type;
            }

            if (rule2.Type == "")
            {
                rule2.Type = rule1.Type;
            }
        }

        public GisGridColorRules Parse(GridColorRuleCollection rules)
        {
            return Parse(rules, true);
        }

        /// <summary>
        /// Parses each rule on its own and merges the results. The first rule that parses becomes
        /// the collection and is linked to the source through Self, and each later parsed rule is
        /// moved into it. Rules whose filter fails to parse are skipped without a report. Returns
        /// null when no rule parses, including for an empty collection.
        /// </summary>
        public GisGridColorRules Parse(GridColorRuleCollection rules, bool detectConflict)
        {
            GisGridColorRules ruleCollection = null;
            //parse the first rule
            int count = rules.Count;
            int i = 0;
            for (i = 0; i < count; i++)
            {
                ruleCollection = Parse(rules[i], detectConflict);
                if (ruleCollection != null)
                {
                    break;
                }
            }
            if (ruleCollection == null)
            {
                return ruleCollection;
            }
            ruleCollection.IsDetectConflict = detectConflict;
            ruleCollection.Self = rules;
            //parse the rest rules
            i++;
            // Starts after the rule that became the collection, so that rule is not added twice.
            for (; i < count; i++)
            {
                GisGridColorRules newRule = Parse(rules[i], detectConflict);
                if (newRule != null)
                {
                    // Blanks are filled first, so only two non-empty values that differ count as
                    // inconsistent. That case, like an overlap reported by AddRule, throws out of
                    // this method instead of returning null.
                    AdjustTypeAndBandName(ruleCollection, newRule);
					if(ruleCollection.Type != newRule.Type || newRule.BandName != ruleCollection.BandName)
					{
						throw new Exception(LocalizedStringsS.GetString("GisGridColorRuleParser.InconsistentParam"));
					}
                    // Each single-rule parse yields exactly one item, and adding it here makes the
                    // merged collection its Parent.
                    ruleCollection.AddRule(newRule.Items[0] as GisGridColorRule, detectConflict);
                }
               
            }
            return ruleCollection;
        }

        public GisGridColorRules Parse(GridColorRule rule)
        {
            return Parse(rule, true);
        }

        /// <summary>
        /// Parses one filter into a one-item collection. Any exception raised inside the try, from
        /// a syntax error to a failed number parse, is swallowed and null is returned, so callers
        /// learn only that the filter is invalid, not why.
        /// </summary>
        public GisGridColorRules Parse(GridColorRule rule, bool detectConflict)
        {
            string type = "";
            string bandname = "";
            string op1 = "";
            double value1 = double.MinValue;
            string type2 = "";
            string bandname2 = "";
            string op2 = "";
            double value2 = double.MaxValue;

            // The Find methods share these stacks, so they must be empty before a new filter is
            // scanned; a failed earlier parse may have left entries.
            m_typeBracketStack.Clear();
            m_bandNameBracketStack.Clear();
            m_valueBracketStack.Clear();
            try
            {
                string filter = rule.Filter;
                bool hasAnd = false;
                if (string.Compare(filter, "", StringComparison.OrdinalIgnoreCase) != 0)
                {
                    int start = 0;
                    int end = filter.Length;
                    // Each call starts where the previous one stopped and throws on anything out
                    // of place. For example, "(Height(band1) >= 10) And (Height(band1) < 20)" is
                    // consumed up to "And" by these four calls, with the ')' after 10 closing the
                    // bracket opened before Height.
                    start = FindType(ref type, filter, start);
                    start = FindBandName(ref bandname, filter, start);
                    start = FindOperator(ref op1, filter, start);
                    start = FindValue(ref value1, filter, start);

                    // The "And" clause is optional. Only an empty remainder leaves a
                    // single-comparison rule; any other text after the first comparison must parse.
                    try
                    {
                        start = Find("And", filter, start);
                        hasAnd = true;
                        start = FindType(ref type2, filter, start);
                        start = FindBandName(ref bandname2, filter, start);
                        start = FindOperator(ref op2, filter, start);
                        start = FindValue(ref value2, filter, start);
                    }
                    catch (Exception)
                    {
                        // A failed Find leaves start after the first comparison, so this tests
                        // exactly the remaining text. hasAnd shows whether the failure came after
                        // "And" had matched.
                        if (hasAnd || filter.Substring(start).Trim().Length > 0)
                        {
                            throw;
                        }
                        hasAnd = false;
                    }

                    if (hasAnd == true)
                    {
                        // Both halves must name the same type and band, ignoring case, so
                        // "Height(b1) > 1 And Slope(b1) < 5" is rejected.
                        if (string.Compare(type, type2, StringComparison.OrdinalIgnoreCase) != 0 || string.Compare(bandname, bandname2, StringComparison.OrdinalIgnoreCase) != 0)
                        {
                            throw new Exception(LocalizedStringsS.GetString("GisGridColorRuleParser.UnmatchParam"));
                        }
                    }

                }

                // Builds a fresh collection with no Self; the collection overload sets Self on the
                // one it keeps.
                GisGridColorRules ruleCollection = new GisGridColorRules(null);
                ruleCollection.IsDetectConflict = detectConflict;
                GisGridColorRule newRule = new GisGridColorRule(ruleCollection, rule);
                ruleCollection.BandName = bandname;
                ruleCollection.Type = type;
                //process the default rule
                if (string.Compare(rule.Filter, "", StringComparison.Ordinal) == 0)
                {
                    // Only an exactly empty filter is the default rule, and its type and band name
                    // stay empty. A filter of only spaces is not a default rule: FindType finds no
                    // type, so the parse returns null.
                    newRule.IsDefault = true;
                }
                else if (hasAnd == false)
                {
                    // A single comparison gives a range bounded at the open side by
                    // double.MinValue or double.MaxValue, with that end exclusive. "=" gives the
                    // point range [v, v].
                    if (op1 == "<")
                    {
                        newRule.SetRange(double.MinValue, false, value1, false);
                    }
                    else if (op1 == "<=")
                    {
                        newRule.SetRange(double.MinValue, false, value1, true);
                    }
                    else if (op1 == ">")
                    {
                        newRule.SetRange(value1, false, double.MaxValue, false);
                    }
                    else if (op1 == ">=")
                    {
                        newRule.SetRange(value1, true, double.MaxValue, false);
                    }
                    else if (op1 == "=")
                    {
                        newRule.SetRange(value1, true, value1, true);
                    }
                    else
                    {
                        throw new Exception(LocalizedStringsS.GetString("GisGridColorRuleParser.WrongOperator"));
                    }
                }
                else
                {
                    //process the AND operation
                    int compareResult = CompareDoubles(value1, value2);
                    //process point bucket(i.e. lower limit and upper limit are the same)
                    if (compareResult == 0)
                    {
                        // Equal bounds (within the CompareDoubles tolerance) make a point bucket
                        // only when the operators are <= and >= in either order. For example,
                        // "Height(b) >= 5 And Height(b) <= 5" gives [5, 5], and any strict
                        // operator is rejected.
                        if ((op1 == "<=" && op2 == ">=") || (op1 == ">=" && op2 == "<="))
                        {
                            newRule.SetRange(value1, true, value1, true);
                        }
                        else
                        {
                            throw new Exception(LocalizedStringsS.GetString("GisGridColorRuleParser.WrongOperator"));
                        }

                    }
                    //process normal bucket(normal lower limit and normal upper limit)
                    else if (compareResult < 0)
                    {
                        // Bounds in ascending order need a lower-bound operator first and an
                        // upper-bound operator second, and each end is inclusive when its operator
                        // has '='. For example, "Slope(b) > 10 And Slope(b) <= 30" gives (10, 30].
                        if ((op1 == ">" || op1 == ">=") && (op2 == "<" || op2 == "<="))
                        {
                            newRule.SetRange(value1, op1 == ">=", value2, op2 == "<=");
                        }
                        else
                        {
                            throw new Exception(LocalizedStringsS.GetString("GisGridColorRuleParser.WrongOperator"));
                        }
                    }
                    else
                    {
                        // Bounds in descending order are accepted with the operators swapped, and
                        // the range runs from value2 up to value1. For example, "Slope(b) < 30 And
                        // Slope(b) >= 10" gives [10, 30).
                        if ((op1 == "<" || op1 == "<=") && (op2 == ">" || op2 == ">="))
                        {
                            newRule.SetRange(value2, op2 == ">=", value1, op1 == "<=");
                        }
                        else
                        {
                            throw new Exception(LocalizedStringsS.GetString("GisGridColorRuleParser.WrongOperator"));
                        }
                    }
                }
                if (ruleCollection.AddRule(newRule, detectConflict) == false)
                {
                    throw new Exception(LocalizedStringsS.GetString("GisGridColorRuleParser.WrongBucket"));
                }
                return ruleCollection;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Skips spaces and pushes each '(' before the type onto the type bracket stack. The next
        /// other character must start Aspect, Slope or Height, and the whole word must match
        /// case-insensitively. Any other character throws, and reaching the end without a type
        /// throws NoTypeFound. Returns the index just after the keyword.
        /// </summary>
        private int FindType(ref string type, string filter, int start)
        {
            bool hasType = false;
            int end = filter.Length;

            int tmp = start;
            for (; tmp < end; tmp++)
            {
                if (filter[tmp] == '(')
                {
                    m_typeBracketStack.Push(tmp);
                }
                else if (filter[tmp] == ' ')
                {
                    continue;
                }
                else
                {
                    if (filter[tmp] == char.ToUpper(kAspect[0]) || filter[tmp] == char.ToLower(kAspect[0]))
                    {
                        // Keeps the compare below from running past the end: "Asp" as the last
                        // characters of the filter throws TooShort.
                        if (end < tmp + kAspect.Length)
                        {
                            throw new Exception(LocalizedStringsS.GetString("GisGridColorRuleParser.TooShort"));
                        }

                        if (string.Compare(filter, tmp, kAspect, 0, kAspect.Length, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            type = kAspect;
                            tmp += kAspect.Length;
                            hasType = true;
                            break;
                        }
                        else
                        {
                            throw new Exception(LocalizedStringsS.GetString("GisGridColorRuleParser.UnmatchAspect"));
                        }
                    }
                    else if (filter[tmp] == char.ToUpper(kSlope[0]) || filter[tmp] == char.ToLower(kSlope[0]))
                    {
                        if (end < tmp + kSlope.Length)
                        {
                            throw new Exception(LocalizedStringsS.GetString("GisGridColorRuleParser.TooShort"));
                        }

                        if (string.Compare(filter, tmp, kSlope, 0, kSlope.Length, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            type = kSlope;
                            tmp += kSlope.Length;
                            hasType = true;
                            break;
                        }
                        else
                        {
                            throw new Exception(LocalizedStringsS.GetString("GisGridColorRuleParser.UnmatchSlope"));
                        }
                    }
                    else if (filter[tmp] == char.ToUpper(kHeight[0]) || filter[tmp] == char.ToLower(kHeight[0]))
                    {
                        if (end < tmp + kHeight.Length)
                        {
                            throw new Exception(LocalizedStringsS.GetString("GisGridColorRuleParser.TooShort"));
                        }

                        if (string.Compare(filter, tmp, kHeight, 0, kHeight.Length, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            type = kHeight;
                            tmp += kHeight.Length;
                            hasType = true;
                            break;
                        }
                        else
                        {
                            throw new Exception(LocalizedStringsS.GetString("GisGridColorRuleParser.UnmatchHeight"));
                        }
                    }
                    else
                    {
                        throw new Exception(LocalizedStringsS.GetString("GisGridColorRuleParser.UnmatchHeight"));
                    }
                }
            }
            if (!hasType)
            {
                throw new Exception(LocalizedStringsS.GetString("GisGridColorRuleParser.NoTypeFound"));
            }

            return tmp;
        }

        /// <summary>
        /// Expects '(' and then the band name up to the first ')'. Leading spaces are skipped and
        /// trailing ones trimmed, so "( band 1 )" yields "band 1". Exactly one '(' may wrap the
        /// name, and a second one throws AdditionalBrackets. After the name, spaces and ')' are
        /// consumed, and scanning stops at the first other character, where FindOperator begins.
        /// </summary>
        private int FindBandName(ref string bandname, string filter, int start)
        {
            bool hasBandName = false;
            int end = filter.Length;
            int tmp = start;
            for (; tmp < end; tmp++)
            {
                if (filter[tmp] == ' ')
                {
                    continue;
                }
                else if (filter[tmp] == '(')
                {
                    m_bandNameBracketStack.Push(tmp);
                }
                else if (filter[tmp] == ')')
                {
                    throw new Exception(LocalizedStringsS.GetString("GisGridColorRuleParser.NoBracketsForBandname"));
                }
                else
                {
                    if (m_bandNameBracketStack.Count == 0)
                    {
                        throw new Exception(LocalizedStringsS.GetString("GisGridColorRuleParser.NoBracketFound"));
                    }
                    int match = tmp + 1;
                    for (; match < end; match++)
                    {
                        if (filter[match] == ')')
                        {
                            break;
                        }
                    }
                    if (match == end)
                    {
                        throw new Exception(LocalizedStringsS.GetString("GisGridColorRuleParser.UnmatchedBrackets"));
                    }
                    bandname = filter.Substring(tmp, match - tmp);
                    hasBandName = true;

                    // Trims trailing spaces. The name's first character is never a space, so at
                    // least one character remains.
                    int last = match - tmp - 1;
                    for (; last >= 0; last--)
                    {
                        if (bandname[last] != ' ')
                            break;
                    }
                    bandname = bandname.Substring(0, last + 1);
                    tmp = match + 1;
                    m_bandNameBracketStack.Pop();

                    if (m_bandNameBracketStack.Count > 0)
                    {
                        throw new Exception(LocalizedStringsS.GetString("GisGridColorRuleParser.AdditionalBrackets"));
                    }
                    //check the following is ')' or ' ' only
                    else
                    {
                        while (tmp < end)
                        {
                            if (filter[tmp] == ' ')
                            {
                                ;//do nothing
                            }
                            else if (filter[tmp] == ')')
                            {
                                // A ')' here must close a '(' opened before the type; with none
                                // pending, the brackets are unbalanced and this throws.
                                if (m_typeBracketStack.Count == 0)
                                {
                                    throw new Exception(LocalizedStringsS.GetString("GisGridColorRuleParser.UnmatchedBrackets"));
                                }
                                m_typeBracketStack.Pop();
                            }
                            else
                            {
                                break;
                            }
                            tmp++;
                        }
                        break;
                    }

                }
            }

            if (!hasBandName)
            {
                throw new Exception(LocalizedStringsS.GetString("GisGridColorRuleParser.NoBandName"));
            }
            return tmp;

        }

        /// <summary>
        /// After spaces, the next character must be '&lt;', '&gt;' or '='; '&lt;' and '&gt;' take a
        /// following '=' to form "&lt;=" or "&gt;=". "==" is read as "=", which leaves the second
        /// '=' to FindValue, and FindValue throws NoValue. Any other character, or the end of the
        /// filter, throws NoOperator.
        /// </summary>
        private int FindOperator(ref string soperator, string filter, int start)
        {
            bool hasOperator = false;
            int end = filter.Length;
            int tmp = start;
            for (; tmp < end; tmp++)
            {
                if (filter[tmp] == ' ')
                {
                    continue;
                }
                else if (filter[tmp] == '<')
                {
                    // The bounds test stops filter[tmp + 1] from reading past the end when '<' is
                    // the last character.
                    if (tmp + 1 < end)
                    {
                        if (filter[tmp + 1] == '=')
                        {
                            soperator = filter.Substring(tmp, 2);
                            tmp += 2;
                        }
                        else
                        {
                            soperator = filter[tmp].ToString();
                            tmp++;
                        }
                    }
                    else
                    {
                        soperator = filter[tmp].ToString();
                        tmp++;
                    }
                    hasOperator = true;
                    break;
                }
                else if (filter[tmp] == '>')
                {
                    if (tmp + 1 < end)
                    {
                        if (filter[tmp + 1] == '=')
                        {
                            soperator = filter.Substring(tmp, 2);
                            tmp += 2;
                        }
                        else
                        {
                            soperator = filter[tmp].ToString();
                            tmp++;
                        }
                    }
                    else
                    {
                        soperator = filter[tmp].ToString();
                        tmp++;
                    }
                    hasOperator = true;
                    break;
                }
                else if (filter[tmp] == '=')
                {
                    soperator = filter[tmp].ToString();
                    tmp++;
                    hasOperator = true;
                    break;
                }
                else
                {
                    throw new Exception(LocalizedStringsS.GetString("GisGridColorRuleParser.NoOperator"));
                }
            }
            if (!hasOperator)
            {
                throw new Exception(LocalizedStringsS.GetString("GisGridColorRuleParser.NoOperator"));
            }
            return tmp;
        }

        /// <summary>
        /// Collects a run of sign, exponent, digit and decimal-point characters, then parses the
        /// run with the invariant culture, as filters are written.
        /// </summary>
        private int FindValue(ref double value, string filter, int start)
        {
            bool hasValue = false;
            int end = filter.Length;
            int tmp = start;
            // Filters always use a point, whatever the user's culture.
            CultureInfo culture = CultureInfo.InvariantCulture;
            string decimalSeperator = culture.NumberFormat.NumberDecimalSeparator;
            for (; tmp < end; tmp++)
            {
                if (filter[tmp] == ' ')
                {
                    continue;
                }
                else if (filter[tmp] == '(')
                {
                    // Any number of '(' may come before the value, and ')' must close every one of
                    // them right after the number, with spaces allowed in between.
                    m_valueBracketStack.Push(tmp);
                }
                else
                {
                    // A number starts with a sign, point, exponent letter or digit, and the run
                    // continues over the same set, so "1.5e-3" is taken whole. A run such as "1-2"
                    // is also taken, and double.Parse then throws, which Parse(GridColorRule)
                    // turns into a null result.
                    if (filter[tmp] == '-' || filter[tmp] == '+' || filter[tmp].ToString() == decimalSeperator || filter[tmp] == 'e' || filter[tmp] == 'E' || (char.IsDigit(filter[tmp])))
                    {
                        int match = tmp + 1;
                        while (match < end)
                        {
                            if (filter[match] == '-' || filter[match] == '+' || filter[match].ToString() == decimalSeperator || filter[match] == 'e' || filter[match] == 'E' || (char.IsDigit(filter[match])))
                            {
                                match++;
                            }
                            else
                            {
                                break;
                            }
                        }
                        string svalue = filter.Substring(tmp, match - tmp);
                        tmp = match;
                        value = double.Parse(svalue, culture);
                        hasValue = true;
                        //process the surrounding brackets
                        if (m_valueBracketStack.Count > 0)
                        {
                            // Pops one value bracket for each ')' and stops right after the one
                            // that empties the stack, leaving any further ')' for the type
                            // brackets. For example, "(5))" after a '(' opened before the type
                            // closes both.
                            for (; tmp < end; tmp++)
                            {
                                if (filter[tmp] == ' ')
                                {
                                    ;//do nothing
                                }
                                else if (filter[tmp] == ')')
                                {
                                    m_valueBracketStack.Pop();
                                    if (m_valueBracketStack.Count == 0)
                                    {
                                        tmp++;
                                        break;
                                    }
                                }
                                else
                                {
                                    break;
                                }
                            }
                        }
                        // If another character arrives before every value bracket has closed, the
                        // stack stays non-empty and this throws.
                        if (m_valueBracketStack.Count > 0)
                        {
                            throw new Exception(LocalizedStringsS.GetString("GisGridColorRuleParser.UnmatchedBracketsAroundValue"));
                        }
                        //check the following is ')' or ' ' only
                        else
                        {
                            // As in FindBandName, spaces and ')' after the value close brackets
                            // opened before the type, and scanning stops at the first other
                            // character, normally the A of And.
                            while (tmp < end)
                            {
                                if (filter[tmp] == ' ')
                                {
                                    ;//do nothing
                                }
                                else if (filter[tmp] == ')')
                                {
                                    if (m_typeBracketStack.Count == 0)
                                    {
                                        throw new Exception(LocalizedStringsS.GetString("GisGridColorRuleParser.UnmatchedBrackets"));
                                    }
                                    m_typeBracketStack.Pop();
                                }
                                else
                                {
                                    break;
                                }
                                tmp++;
                            }
                            break;
                        }
                    }
                    else
                    {
                        throw new Exception(LocalizedStringsS.GetString("GisGridColorRuleParser.NoValue"));
                    }

                }
            }
            // Reaching the end of the filter without a number, as in "Height(b) >", throws here.
            if (!hasValue)
            {
                throw new Exception(LocalizedStringsS.GetString("GisGridColorRuleParser.NoOperator"));
            }
            return tmp;

        }

        /// <summary>
        /// Matches findstring case-insensitively after optional spaces. The first non-space
        /// character must begin the word, or NoMatchWord is thrown; running out of text throws
        /// NoString, and Parse relies on that throw to detect a filter with no And. Returns the
        /// index after the word and needs no separator after it, so "AndHeight(b) &lt; 5" is read
        /// like "And Height(b) &lt; 5".
        /// </summary>
        private int Find(string findstring, string filter, int start)
        {
            bool has = false;
            int end = filter.Length;

            int tmp = start;
            for (; tmp < end; tmp++)
            {
                if (filter[tmp] == char.ToUpper(findstring[0]) || filter[tmp] == char.ToLower(findstring[0]))
                {
                    if (end < tmp + findstring.Length)
                    {
                        throw new Exception(LocalizedStringsS.GetString("GisGridColorRuleParser.NoMatchWord"));
                    }

                    if (string.Compare(filter, tmp, findstring, 0, findstring.Length, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        tmp += findstring.Length;
                        has = true;
                        break;
                    }
                    else
                    {
                        throw new Exception(LocalizedStringsS.GetString("GisGridColorRuleParser.NoMatchWord"));
                    }
                }
                else if (filter[tmp] == ' ')
                {
                    continue;
                }
                else
                {
                    throw new Exception(LocalizedStringsS.GetString("GisGridColorRuleParser.NoMatchWord"));
                }
            }

            if(!has)
            {
               throw new Exception(LocalizedStringsS.GetString("GisGridColorRuleParser.NoString"));
            }
            return tmp;
        }

        /// <summary>
        /// Holds the positions of '(' seen before the type; a ')' after the band name or after the
        /// value pops one. Parse(GridColorRule) clears it at the start of each filter, so this
        /// state lasts only for one rule.
        /// </summary>
        private Stack m_typeBracketStack;
        /// <summary>
        /// Holds the brackets directly around the band name; exactly one must be open when the name
        /// starts.
        /// </summary>
        private Stack m_bandNameBracketStack;
        /// <summary>
        /// Holds the brackets around the numeric value; all of them must close right after the
        /// number.
        /// </summary>
        private Stack m_valueBracketStack;
    }

    /// <summary>
    /// A collection about type, band name and a list of GisColorRules
    /// </summary>
    public class GisGridColorRules
    {
        /// <summary>
        /// self is the source GridColorRuleCollection, or null for the one-rule collections that
        /// Parse builds for a single filter.
        /// </summary>
        public GisGridColorRules(GridColorRuleCollection self)
        {
            m_self = self;
            m_gridColors = new ArrayList();
        }

        /// <summary>
        /// A collection-wide switch read by DetectConflict and OnRuleModified; Parse sets it from
        /// its detectConflict argument.
        /// </summary>
        public bool IsDetectConflict
        {
            get
            {
                return detectConflict;
            }
            set  
            {	
                detectConflict = value;
            }
        }

        /// <summary>
        /// check whether the new color rule overlapped existing color rules
        /// if overlapped return true; else return false. 
        /// </summary>
        public bool DetectConflict(GisGridColorRule.RawColorRule rawColorRule, int skipIndex)
        {
            // With checking off, no conflict is reported. A default rule conflicts only with
            // another default rule, whatever skipIndex says. Otherwise the candidate is compared
            // with every stored rule except the one at skipIndex (-1 compares all), and the first
            // kOverlapped result from GisGridColorRule.Compare ends the search.
            if (!IsDetectConflict)
            {
                return false;
            }
            if (rawColorRule.m_bIsDefaultRule == true)
            {
                for (int j = 0; j < this.m_gridColors.Count; j++)
                {
                    if (((GisGridColorRule)m_gridColors[j]).IsDefault == true)
                    {
                        return true;
                    }
                }
                return false;
            }
            else
            {
                bool result = false;
                if (this.m_gridColors.Count == 0)
                {
                    result = false;
                }
                else
                {
                    for (int j = 0; j < this.m_gridColors.Count; j++)
                    {
                        if (j != skipIndex)
                        {
                            GisGridColorRule col = m_gridColors[j] as GisGridColorRule;
                            if (GisGridColorRule.Compare(rawColorRule, col) == GisGridColorRule.CompareResultType.kOverlapped)
                            {
                                result = true;
                                break;
                            }
                        }
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Returns the largest EndValue over all rules, default rules included. It reads index 0
        /// first, so on an empty collection the ArrayList indexer throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public double MaxBound
        {
            get
            {
                int i = 0;
                double max = (m_gridColors[i] as GisGridColorRule).EndValue;
                i++;
                for (; i < m_gridColors.Count; i++)
                {
                    max = Math.Max(max, (m_gridColors[i] as GisGridColorRule).EndValue);
                }
                return max;
            }
        }

        /// <summary>
        /// Returns the smallest StartValue over all rules and, like MaxBound, needs at least one
        /// rule.
        /// </summary>
        public double MinBound
        {
            get
            {
                int i = 0;
                double min = (m_gridColors[i] as GisGridColorRule).StartValue;
                i++;
                for (; i < m_gridColors.Count; i++)
                {
                    min = Math.Min(min, (m_gridColors[i] as GisGridColorRule).StartValue);
                }
                return min;
            }
        }

        /// <summary>
        /// Builds an equality filter one unit above every existing end. When adding 1 no longer
        /// changes MaxBound, as for values of 2^53 or more such as double.MaxValue, it uses one
        /// unit below MinBound, and if both are absorbed it throws. For example, type "Height",
        /// band "b1" and MaxBound 20 give "(Height(b1)=21)", which the parser reads back as the
        /// point range [21, 21].
        /// </summary>
        public string GenerateUnconflictFilter(string bandName, string filterType)
        {
            double newBuketValue = MaxBound + 1;
            if (newBuketValue == MaxBound)
            {
                newBuketValue = MinBound - 1;
                if (newBuketValue == MinBound)
                {
                    throw new Exception("Error messages to be added.");
                }
            }
            // The "R" format with the invariant culture lets the value parse back to the same double.
            string newFilter = "(" + filterType + "(" + bandName + ")=" + newBuketValue.ToString("R", CultureInfo.InvariantCulture) + ")";
            
            return newFilter;
        }

        /// <summary>
        /// Returns the rule's position in the list, or -1 when it is not there.
        /// </summary>
        public int GetIndexFromRule(GisGridColorRule rule)
        {
            int result = -1;
            if (m_gridColors != null)
            {
                result = m_gridColors.IndexOf(rule);
            }

            return result;
        }

        public string BandName
        {
            get
            {
                return m_sBandName;
            }
            set
            {
                m_sBandName = value;
            }
        }
        public string Type
        {
            get
            {
                return m_sType;
            }
            set
            {
                m_sType = value;
            }

        }

        /// <summary>
        /// Holds the GridColorRuleCollection the rules were parsed from, set by
        /// Parse(GridColorRuleCollection, bool).
        /// </summary>
        public GridColorRuleCollection Self
        {
            get
            {
                return m_self;
            }
            set
            {
                m_self = value;
            }
        }

        /// <summary>
        /// Appends the rule and returns true or throws; it never returns false, because the private
        /// overload throws on an overlap.
        /// </summary>
        public bool AddRule(GisGridColorRule rule, bool detectConflict)
        {
            return AddRule(rule, -1, detectConflict);
        }

        /// <summary>
        /// The first rule into an empty list is taken without any check. Later rules are checked
        /// only when both the detectConflict argument and IsDetectConflict are true, with skipIndex
        /// -1 so every stored rule is compared. Index -1 appends and any other index inserts there.
        /// A successful add makes this collection the rule's Parent; a conflict throws
        /// GisGridColorRule.Overlap and leaves the list unchanged.
        /// </summary>
        private bool AddRule(GisGridColorRule rule, int index, bool detectConflict)
        {
            bool result = false;
            if (m_gridColors.Count == 0)
            {
                m_gridColors.Add(rule);
                result = true;
            }
            else
            {

                if (detectConflict == false || this.DetectConflict(rule.RawRule, -1) == false)
                {
                    if (index == -1)
                    {
                        m_gridColors.Add(rule);
                    }
                    else
                    {
                        m_gridColors.Insert(index, rule);
                    }
                    result = true;
                }
            }
            if (result)
            {
                rule.Parent = this;
            }
            else
            {
                throw new Exception(LocalizedStringsS.GetString("GisGridColorRule.Overlap"));
            }
            return result;
        }

        public void DeleteRule(int index)
        {
            // Indexes at or past Count are ignored; a negative index reaches RemoveAt, which
            // throws.
            if (index < m_gridColors.Count)
            {
                m_gridColors.RemoveAt(index);
            }
        }

        public void DeleteRule(GisGridColorRule rule)
        {
            // ArrayList.Remove does nothing when the rule is absent.
            m_gridColors.Remove(rule);
        }

        /// <summary>
        /// Removes the rule and re-inserts it at its old position so that conflict detection runs
        /// against its new range. An overlap throws after the rule is put back at its old position.
        /// </summary>
        public void OnRuleModified(GisGridColorRule rule)
        {
            // If the rule is not in the list, index is -1 and the rule is appended. When the
            // removal leaves the list empty, the re-add skips the conflict check.
            int index = GetIndexFromRule(rule);
            DeleteRule(rule);
            try
            {
                AddRule(rule, index, IsDetectConflict);
            }
            catch (Exception)
            {
                AddRule(rule, index, false);
                throw;
            }
        }

        /// <summary>
        /// Returns the live list, not a copy. The static helpers below index it in step with a
        /// caller's list of GridColorRule objects.
        /// </summary>
        public ArrayList Items
        {
            get
            {
                return m_gridColors;
            }
        }

        /// <summary>
        /// After new rules are placed at Items[firstIndexOfNewRule] through
        /// Items[firstIndexOfNewRule + numberOfNewRules - 1], this makes sure a value shared by the
        /// new span and an existing rule is included by only one side. The span runs from its first
        /// rule's StartValue to its last rule's EndValue, so the new rules are expected in
        /// ascending order. destinationRules must line up with Items index by index, since each
        /// changed bound is written back there as a regenerated Filter. Default rules are skipped,
        /// and bounds are compared exactly, not with CompareDoubles.
        /// </summary>
        public static void EliminateOverlappedBoundaries(int firstIndexOfNewRule, int numberOfNewRules, GisGridColorRules parsedRules, IList destinationRules)
        {
            int lowIdx = firstIndexOfNewRule;
            int highIdx = firstIndexOfNewRule + numberOfNewRules - 1;
            double newMinVal = (parsedRules.Items[lowIdx] as GisGridColorRule).StartValue;
            double newMaxVal = (parsedRules.Items[highIdx] as GisGridColorRule).EndValue;
            for (int i = 0; i < parsedRules.Items.Count; ++i)
            {
                if (i >= lowIdx && i <= highIdx)
                {
                    // skip new-added rules because they will set their boundaries 
                    // while parsing. Here we just process the rules that have been existed.
                    continue;
                }
                GisGridColorRule rule = parsedRules.Items[i] as GisGridColorRule;
                if (rule.IsDefault)
                {
                    continue;
                }
                // For an existing rule that starts where the new span ends, a non-point new span
                // gives up its upper end; otherwise a non-point existing rule gives up its lower
                // end. For example, existing [30, 40] and new [20, 30] become [30, 40] and [20,
                // 30). If both sides are points, nothing changes.
                if (rule.StartValue == newMaxVal)
                {
                    // if not a point type
                    if (newMinVal != newMaxVal)
                    {
                        // set the upper limit of new rule to be false
                        (parsedRules.Items[highIdx] as GisGridColorRule).EqualToEndValue = false;
                        (destinationRules[highIdx] as GridColorRule).Filter = GisGridColorRule.GenerateFilterString(parsedRules.Type, parsedRules.BandName, (parsedRules.Items[highIdx] as GisGridColorRule).RawRule);
                    }
                    // existing rule is not a point
                    else if (rule.StartValue != rule.EndValue)
                    {
                        // set the lower limit of the existing rule to be false
                        rule.EqualToStartValue = false;
                        (destinationRules[i] as GridColorRule).Filter = GisGridColorRule.GenerateFilterString(parsedRules.Type, parsedRules.BandName, (rule as GisGridColorRule).RawRule);
                    }
                }
                // For an existing rule that ends where the new span starts, a non-point existing
                // rule gives up its upper end; otherwise a non-point new span gives up its lower
                // end, so a point keeps its value. For example, existing [10, 20] and new [20, 30]
                // become [10, 20) and [20, 30].
                if (rule.EndValue == newMinVal)
                {
                    // if the existing rule is not point type
                    if (rule.StartValue != rule.EndValue)
                    {
                        // set the upper limit of the existing rule to false
                        rule.EqualToEndValue = false;
                        (destinationRules[i] as GridColorRule).Filter = GisGridColorRule.GenerateFilterString(parsedRules.Type, parsedRules.BandName, (rule as GisGridColorRule).RawRule);
                    }
                    // the existing rule is a point and the new-created rule is not a point
                    else if (newMinVal != newMaxVal)
                    {
                        // set the lowerlimit of the new rule to false
                        (parsedRules.Items[lowIdx] as GisGridColorRule).EqualToStartValue = false;
                        (destinationRules[lowIdx] as GridColorRule).Filter = GisGridColorRule.GenerateFilterString(parsedRules.Type, parsedRules.BandName, (parsedRules.Items[lowIdx] as GisGridColorRule).RawRule);
                    }
                }                
            }
        }

        /// <summary>
        /// Before the rule at tobeDeletedIndex is removed, this hands the values at its ends back
        /// to the neighbouring ranges, reversing what EliminateOverlappedBoundaries took away. A
        /// default rule returns at once. A boundary covered by another point rule stays with that
        /// point, and neighbours that are points or defaults are never changed. Only the filters of
        /// rules whose bounds change are rewritten, at the same index in destinationRules.
        /// </summary>
        public static void FixBoundaryBeforeDelete(int tobeDeletedIndex, GisGridColorRules parsedRules, IList destinationRules)
        {
            if ((parsedRules.Items[tobeDeletedIndex] as GisGridColorRule).IsDefault)
            {
                return;
            }
            double tobeDeletedStart = (parsedRules.Items[tobeDeletedIndex] as GisGridColorRule).StartValue;
            double tobeDeletedEnd = (parsedRules.Items[tobeDeletedIndex] as GisGridColorRule).EndValue;

            // check whether start value or end value is overlapped by other point bucket item            
            bool startValueOverlapped = false;
            bool endValueOverlapped = false;
            // Records whether another point rule sits exactly on the deleted rule's start or end,
            // since such a value must stay excluded from the neighbouring ranges.
            for (int i = 0; i < parsedRules.Items.Count; ++i)
            {                
                if(i == tobeDeletedIndex)
                {
                    continue;
                }
                GisGridColorRule item = parsedRules.Items[i] as GisGridColorRule;
                if (item.StartValue != item.EndValue)
                    continue;
                if (item.StartValue == tobeDeletedStart)
                {
                    startValueOverlapped = true;
                }                
                if(item.StartValue == tobeDeletedEnd)
                {
                    endValueOverlapped = true;
                }
            }
            bool handled = false;
            int handledIndex = -1;
            for (int i = 0; i < parsedRules.Items.Count; ++i)
            {
                if (i == tobeDeletedIndex)
                    continue;
                GisGridColorRule rule = parsedRules.Items[i] as GisGridColorRule;
                if (rule.IsDefault || rule.StartValue == rule.EndValue)
                    continue;  // default rule or point type rule, do nothing
                // The range that starts at the deleted end takes that value. When a point is
                // deleted, this upper neighbour is preferred and the loop stops: deleting [20, 20]
                // between [10, 20) and (20, 30] gives [10, 20) and [20, 30].
                if (rule.StartValue == tobeDeletedEnd)
                {
                    if (!endValueOverlapped)
                    {
                        // must set the bucket value properly, otherwise AddRule may throw exceptions.
                        rule.EqualToStartValue = true;
                        (destinationRules[i] as GridColorRule).Filter = GisGridColorRule.GenerateFilterString(parsedRules.Type, parsedRules.BandName, (rule as GisGridColorRule).RawRule);
                        if (tobeDeletedStart == tobeDeletedEnd)
                        {
                            handled = true;
                            break;
                        }
                    }
                }
                // The range that ends at the deleted start takes that value. For a deleted point,
                // only the index of the last such rule is remembered, so the lower neighbour is
                // used only when no upper one took the value.
                if (rule.EndValue == tobeDeletedStart)
                {
                    if (!startValueOverlapped)
                    {
                        if (tobeDeletedStart == tobeDeletedEnd)
                        {
                            handledIndex = i;
                            continue;
                        }
                        rule.EqualToEndValue = true;
                        (destinationRules[i] as GridColorRule).Filter = GisGridColorRule.GenerateFilterString(parsedRules.Type, parsedRules.BandName, (rule as GisGridColorRule).RawRule);
                    }
                }
            }
            // Deleting [20, 20] when only [10, 20) borders it ends here and gives [10, 20].
            if (handled == false && handledIndex != -1)
            {
                GisGridColorRule item = parsedRules.Items[handledIndex] as GisGridColorRule;
                item.EqualToEndValue = true;
                (destinationRules[handledIndex] as GridColorRule).Filter = GisGridColorRule.GenerateFilterString(parsedRules.Type, parsedRules.BandName, (item as GisGridColorRule).RawRule);
            }
        }
                

        private string m_sBandName;
        private string m_sType;
        /// <summary>
        /// Holds the parsed rules in list order; when built by Parse, they all share this
        /// collection's type and band name.
        /// </summary>
        private ArrayList m_gridColors;
        private GridColorRuleCollection m_self;
        /// <summary>
        /// Starts as true, so conflicts are checked unless a caller turns checking off.
        /// </summary>
        private bool detectConflict = true;
    }
}
