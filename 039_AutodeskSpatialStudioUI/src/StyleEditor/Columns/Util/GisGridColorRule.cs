/**************************************************************************
 * DESC:
 *	Wrap the GridColorRule class.
 *	Expose an property that can get/set a range by <startValue, endValue>.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.Text;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Gis.ObjectModels.SymbolDefinition;
using Autodesk.Gis;
using Autodesk.Spatial.Studio.UI.StyleEditor.Theming;
using System.Windows.Forms;

namespace Autodesk.Spatial.Studio.UI.StyleEditor.Columns.Util
{
    /// <summary>
    /// A wrapper class of GridColorRule
    /// </summary>
    public class GisGridColorRule
    {
        public class RawColorRule
        {
            public double m_dStartValue;
            public double m_dEndValue;
            public bool m_bEqualToStartValue;
            public bool m_bEqualToEndValue;
            // When this rule is default, the range related fields are meaningless
            public bool m_bIsDefaultRule;

            public RawColorRule()
            {
            }
        };
        #region Private data members
        //the <startValue, endValue> range.
        //Example : < 0 >
        //          m_dStartValue = -Inf; m_dEndValue = 0; m_bEqualToEndValue is true;
        //          > 2000
        //          m_dStartValue = 2000; m_dEndValue = Inf; m_bEqualToStartValue is false;
        //          > 3000 and < 4000:
        //          m_dStartValue = 3000.0; m_dEndValue = 4000.0; m_bEqualToStartValue is false and m_bEqualToEndValue is false;
        private double m_dStartValue;
        private double m_dEndValue;
        private bool m_bEqualToStartValue;
        private bool m_bEqualToEndValue;

        private GisGridColorRules m_parent;

        private GridColorRule m_self;

        //a flag indicating this is default rule
        //Default rule is created by adding "Else" rule
        private bool m_bIsDefaultRule;

        public const string DEFAULT_STRING = "{Default}";

        public static String DEFAULT_TYPE = "HEIGHT";

        public const string kAspect = "Aspect";

        public const string kSlope = "Slope";

        public const string kHeight = "Height";

        #endregion


        #region Public methods

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="self"></param>
        public GisGridColorRule(GisGridColorRules parent, GridColorRule self)
        {
            m_parent = parent;
            m_self = self;
        }

        // Create a rule snapshot
        public RawColorRule RawRule
        {
            get
            {
                RawColorRule snapShot = new RawColorRule();
                {
                    snapShot.m_dStartValue = m_dStartValue;
                    snapShot.m_dEndValue = m_dEndValue;
                    snapShot.m_bEqualToStartValue = m_bEqualToStartValue;
                    snapShot.m_bEqualToEndValue = m_bEqualToEndValue;
                    snapShot.m_bIsDefaultRule = m_bIsDefaultRule;
                }
                return snapShot;
            }
        }

        // Split two overlapped rule 
        // Will generate new set of ranges after split
        static void SplitOverlappedRule(RawColorRule toBeSplittedRule, GisGridColorRule sourceRule, out RawColorRule newRule1, out RawColorRule newRule2, out bool eraseOriginal)
        {
            // For splitted rule, we use start value and end value to calculate new style
            // Inclusion is ignored
            // sourceRule: finished rule
            // toBeSplittedRule: like a square hole, source rule will split it to two pieces.
            newRule1 = null;
            newRule2 = null;
            eraseOriginal = false;


            // Three kinds of overlap are handled in this order: the source covers the target, the
            // target covers the source, then the two partial cases. The first test that matches
            // returns, so the partial cases never see a containment.
            if (sourceRule.StartValue <= toBeSplittedRule.m_dStartValue
                && sourceRule.EndValue >= toBeSplittedRule.m_dEndValue)
            {
                // Case 1 && Case 7 && Case 10
                // source rule covers the range we are interested
                // need to split, and release the source (erase!)
                if (sourceRule.StartValue == toBeSplittedRule.m_dStartValue
                    && sourceRule.EqualToStartValue == false
                    && toBeSplittedRule.m_bEqualToStartValue == true)
                {
                    // If the source only excludes a shared start value that the target includes,
                    // that single point survives as a degenerate [v, v] rule, so the value keeps a
                    // color.
                    newRule1 = new RawColorRule();
                    newRule1.m_dStartValue = newRule1.m_dEndValue = sourceRule.StartValue;
                    newRule1.m_bEqualToEndValue = newRule1.m_bEqualToStartValue = true;
                    newRule1.m_bIsDefaultRule = false;
                }

                // This mirrors the start-point case for a shared end value that the target
                // includes and the source excludes.
                if (sourceRule.EndValue == toBeSplittedRule.m_dEndValue
                    && sourceRule.EqualToEndValue == false
                    && toBeSplittedRule.m_bEqualToEndValue == true)
                {
                    newRule2 = new RawColorRule();
                    newRule2.m_dStartValue = newRule2.m_dEndValue = sourceRule.EndValue;
                    newRule2.m_bEqualToEndValue = newRule2.m_bEqualToStartValue = true;
                    newRule2.m_bIsDefaultRule = false;
                }

                // The target is fully covered by the source, so it is always erased. Only the
                // point rules above may survive it.
                eraseOriginal = true;
                return;
            }

            if (sourceRule.StartValue >= toBeSplittedRule.m_dStartValue
                && sourceRule.EndValue <= toBeSplittedRule.m_dEndValue)
            {
                // Case 3 && Case 6 && Case 11
                // Source rule is covered by the range we are interested
                // Need to split and release the source
                if (sourceRule.StartValue != toBeSplittedRule.m_dStartValue)
                {
                    newRule1 = new RawColorRule();
                    {
                        newRule1.m_dStartValue = toBeSplittedRule.m_dStartValue;
                        newRule1.m_dEndValue = sourceRule.StartValue;
                        newRule1.m_bEqualToStartValue = toBeSplittedRule.m_bEqualToStartValue;
                        newRule1.m_bEqualToEndValue = !sourceRule.EqualToStartValue;
                    }
                }
                // The right piece starts where the source ends, with the opposite inclusion.
                // Example: target [0,10], source [2,5) gives [5,10].
                if (sourceRule.EndValue != toBeSplittedRule.m_dEndValue)
                {
                    newRule2 = new RawColorRule();
                    {
                        newRule2.m_dStartValue = sourceRule.EndValue;
                        newRule2.m_dEndValue = toBeSplittedRule.m_dEndValue;
                        newRule2.m_bEqualToStartValue = !sourceRule.EqualToEndValue;
                        newRule2.m_bEqualToEndValue = toBeSplittedRule.m_bEqualToEndValue;
                    }
                }

                eraseOriginal = true;

                return;
            }

            // The source overlaps the target's lower end, so the target is trimmed in place and
            // kept. The caller sees the change through the shared reference.
            if (sourceRule.EndValue >= toBeSplittedRule.m_dStartValue
                && sourceRule.EndValue < toBeSplittedRule.m_dEndValue)
            {
                // Case 4 && Case 5
                // Need to update the range of toBeSplittedStyle
                // So update the startValue
                if (sourceRule.EndValue == toBeSplittedRule.m_dStartValue)
                {
                    if (sourceRule.EqualToEndValue == true)
                    {
                        toBeSplittedRule.m_bEqualToStartValue = false;
                    }
                    // Do not care the final result.
                }
                else
                {
                    toBeSplittedRule.m_dStartValue = sourceRule.EndValue;
                    toBeSplittedRule.m_bEqualToStartValue = !sourceRule.EqualToEndValue;
                }

                eraseOriginal = false;
                return;
            }

            // The source overlaps the target's upper end, so the target's end is trimmed in place
            // and kept.
            if (sourceRule.StartValue > toBeSplittedRule.m_dStartValue
                && sourceRule.StartValue <= toBeSplittedRule.m_dEndValue)
            {
                // Case 2 && 9
                // Need to update the range of toBeSplittedStyle
                // So update the endValue
                if (sourceRule.StartValue == toBeSplittedRule.m_dEndValue)
                {
                    if (sourceRule.EqualToStartValue == true)
                    {
                        toBeSplittedRule.m_bEqualToEndValue = false;
                    }
                    // Do not care the final result.
                }
                else
                {
                    toBeSplittedRule.m_dEndValue = sourceRule.StartValue;
                    toBeSplittedRule.m_bEqualToEndValue = !sourceRule.EqualToStartValue;
                }
                eraseOriginal = false;

                return;
            }

        }

        /// <summary>
        /// Default rules count as empty here, so the split results are never added as default
        /// entries. A point range is empty unless both of its ends are inclusive.
        /// </summary>
        static private bool IsEmpty(RawColorRule rule)
        {
            bool bEmpty;

            if (rule.m_bIsDefaultRule)
            {
                bEmpty = true;
            }
            else
            {

                bEmpty = rule.m_dEndValue == rule.m_dStartValue
                    && (rule.m_bEqualToEndValue == false
                    || rule.m_bEqualToStartValue == false);
            }


            return bEmpty;
        }

        /// <summary>
        /// An empty string is returned for a default rule, and callers treat that as the catch-all
        /// filter. The "R" format round-trips doubles exactly, so the filter compares against the
        /// same value stored in the rule.
        /// </summary>
        static public string GenerateFilterString(String type, String name, RawColorRule rule)
        {
            String filterName = "";

            if (rule.m_bIsDefaultRule)
            {
                // Empty filter string means default rule
            }
            else
            {
                // prefix for parameter, a function call
                String parameterName = type + "(" + name + ")";

                // Only check single-item filter now
                // Because we use raw data for calc, we can not make sure the rule can be interpreted without conf
                if (rule.m_dStartValue == rule.m_dEndValue)
                {
                    filterName = "(" + parameterName + "=" + rule.m_dStartValue.ToString("R", CultureInfo.InvariantCulture) + ")";
                }
                else
                {
                    String startToken = ">";
                    String endToken = "<";
                    if (rule.m_bEqualToStartValue)
                    {
                        startToken = ">=";
                    }

                    if (rule.m_bEqualToEndValue)
                    {
                        endToken = "<=";
                    }

                    filterName = "(" + parameterName + startToken + rule.m_dStartValue.ToString("R", CultureInfo.InvariantCulture) + ")"
                        + " AND "
                        + "(" + parameterName + endToken + rule.m_dEndValue.ToString("R", CultureInfo.InvariantCulture) + ")";
                }
            }

            return filterName;
        }

        // defaultDict saves label format, in special for "Less Than" and "Greater Than"
        public static void UpdateDefaultRules(GridLayerDefinition layer, MgdGisGrid grid, List<DefaultRuleInfo> defaultDict)
        {
            // The index i assumes defaultDict has one entry per scale range, in the same order as
            // layer.GridScaleRanges. A shorter list throws.
            int i = 0;
            foreach (GridScaleRange scale in layer.GridScaleRanges)
            {
                DefaultRuleInfo currInfo = null;

                if (defaultDict != null)
                {
                    currInfo = defaultDict[i];
                }
                // Skip unstylized scale
                if (scale.ColorStyle != null && scale.ColorStyle.ColorRules.Count != 0 &&
                    scale.ColorStyle.ColorRules[0].Color.ExplicitColor != "")
                {
                    UpdateDefaultRules(scale.ColorStyle, grid, currInfo);
                }

                i++;
            }
        }

        // defaultInfo contains label text and label format for default range if existed.
        // Theming UI do not set scaleRange.LegendLabel, so it's uncheked.
        public static void UpdateDefaultRules(GridColorStylization colorStyle, MgdGisGrid grid, DefaultRuleInfo defaultInfo)
        {
            try
            {
                if (grid == null)
                {
                    return;
                }

                GridColorStylization newColorStyle = new GridColorStylization();
                foreach (GridColorRule rawRule in colorStyle.ColorRules)
                {
                    newColorStyle.ColorRules.Add(rawRule.Clone() as GridColorRule);
                }

                GisGridColorRuleParser parser = new GisGridColorRuleParser();

                // Deepen the rules. 
                // Case 1 : if default rule is included in the styles, we need to move this "default" rule out, and use it to calc styles for other items
                // Case 2 ; if other styles do not cover a range, we need to modify it to full range, and mark it as default ("Else" in UI).
                GisGridColorRules newItems = parser.Parse(newColorStyle.ColorRules);

                uint Id = 0;
                // The band name falls back in this order: the name parsed from the rules, then the
                // defaultInfo band name, then the name of band 0.
                String BandName = (newItems.BandName != "") ? newItems.BandName :
                    ((defaultInfo != null) ? defaultInfo.BandName : ((grid == null || grid.GetBand(Id) == null) ? "" : grid.GetBand(Id).Name));

                String Type = (newItems.Type != "") ? newItems.Type :
                    ((defaultInfo != null) ? defaultInfo.FilterType : DEFAULT_TYPE);

                // Get the full range of this band
                MgdGisBand band = grid.GetBand(BandName);

                if (band == null)
                {
                    return;
                }

                // Aspect and slope filters use the derived band's MinZ/MaxZ, because their value
                // range differs from the height range.
                if (string.Compare(Type, kAspect, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    band = band.AspectBand;
                }
                else if (string.Compare(Type, kSlope, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    band = band.SlopeBand;
                }

                // This is the final result.
                // If it's empty except for the default one. Then no need to do any extra calc.
                LinkedList<RawColorRule> finalResult = new LinkedList<RawColorRule>();
                // The initial state. 
                //      Assume all default
                //  Then we traverse the items. Update this finalResult by the style of current item
                //  For example, if we have item 1-10, 2-5
                //      First we got "default"
                //      Then we got "1-10", final Result : "-9999 - 1", "1-10", "10 - 9999" (-9999 - 9999 stands for full range)
                //      Then we process "2-5". Final Result: "-9999 - 1", "1 - 2", "2-5", "5-10", "10-9999"
                RawColorRule defaultResult = new RawColorRule();

                // The starting state is one closed rule spanning [MinZ, MaxZ]. Each non-default
                // rule then cuts away the part it covers, so what remains is the data range no
                // rule colors.
                defaultResult.m_bIsDefaultRule = false;
                defaultResult.m_dStartValue = band.MinZ;
                defaultResult.m_dEndValue = band.MaxZ;
                defaultResult.m_bEqualToStartValue = true;
                defaultResult.m_bEqualToEndValue = true;
                finalResult.AddFirst(defaultResult);

                GisGridColorRule defaultItem = null;

                // Assume there are m items.
                // Each item generates n2 result
                // then the complexity is m * n2. 
                foreach (GisGridColorRule rule in newItems.Items)
                {
                    if (rule.IsDefault)
                    {
                        defaultItem = rule;
                    }
                    else
                    {
                        LinkedListNode<RawColorRule> nextNode;
                        for (LinkedListNode<RawColorRule> currNode = finalResult.First;
                            currNode != null;
                            currNode = nextNode)
                        {
                            nextNode = currNode.Next;       // save it, because currNode may be removed in the loop
                            // Pieces added with AddFirst go before currNode, so the loop, which
                            // moves forward through the saved nextNode, never revisits them during
                            // this rule.
                            if (GisGridColorRule.Compare(currNode.Value, rule) == GisGridColorRule.CompareResultType.kOverlapped)
                            {
                                RawColorRule splittedResult1;
                                RawColorRule splittedResult2;
                                bool eraseOriginal = false;
                                SplitOverlappedRule(currNode.Value, rule, out splittedResult1, out splittedResult2, out eraseOriginal);

                                if (splittedResult1 != null)
                                {
                                    if (!IsEmpty(splittedResult1))
                                    {
                                        // Add a LinkedListNode at the head of the list. Because the two nodes do not overlap
                                        currNode.List.AddFirst(splittedResult1);
                                    }
                                }

                                if (splittedResult2 != null)
                                {
                                    if (!IsEmpty(splittedResult2))
                                    {
                                        currNode.List.AddFirst(splittedResult2);
                                    }
                                }

                                if (eraseOriginal)
                                {
                                    currNode.List.Remove(currNode);
                                }
                            }
                        }
                    }
                }

                if (defaultItem != null)
                {
                    // The user's default rule is taken out here and added back after the gap
                    // rules, so that it stays last.
                    newColorStyle.ColorRules.Remove(defaultItem.Self);
                }

                // Each uncovered gap becomes its own rule. It takes the default rule's color and
                // label when one exists, and otherwise the localized default color with the
                // {Default} label.
                foreach (RawColorRule result in finalResult)
                {
                    String foreColor = LocalizedStringsS.GetString("GisGridThemingDialog.DefaultRuleColor");
                    String label;
                    if (defaultItem == null)
                    {
                        label = DEFAULT_STRING;
                    }
                    else
                    {
                        foreColor = defaultItem.ExplicitColor;
                        label = defaultItem.LegendLabel;
                    }

                    GridColorRule self = new GridColorRule();
                    GridColor color = new GridColor();
                    color.ExplicitColor = foreColor;
                    self.Color = color;
                    // The legend label is regenerated from the range, using the defaultInfo label
                    // settings when they are given.
                    self.LegendLabel = GisGridThemingDialog.CreateRangeLegendLabel(result.m_dStartValue,
                        result.m_dEndValue,
                        (defaultInfo != null) ? defaultInfo.LabelText : "",
                        (defaultInfo != null) ? defaultInfo.LabelFormat : 0);
                    self.Filter = GenerateFilterString(Type, BandName, result);

                    newColorStyle.ColorRules.Add(self);
                }

                // Must add default rule at the end of all. This order is important!
                if (defaultItem != null)
                {
                    newColorStyle.ColorRules.Add(defaultItem.Self);
                }

                // Clones are added back so that colorStyle does not share rule objects with
                // newColorStyle.
                colorStyle.ColorRules.Clear();

                foreach (GridColorRule rule in newColorStyle.ColorRules)
                {
                    colorStyle.ColorRules.Add(rule.Clone() as GridColorRule);
                }

            }
            catch (Exception exception)
            {
                StyleUIUtil.HandleError(exception);
            }
        }

        /// <summary>
        /// Sets min and max values of range
        /// </summary>
        /// <param name="dStartValue"></param>
        /// <param name="bEqualStartValue"></param>
        /// <param name="dEndValue"></param>
        /// <param name="bEqualEndValue"></param>
        public void SetRange(
            double dStartValue,
            bool bEqualStartValue,
            double dEndValue,
            bool bEqualEndValue)
        {
            m_dStartValue = dStartValue;
            m_bEqualToStartValue = bEqualStartValue;
            m_dEndValue = dEndValue;
            m_bEqualToEndValue = bEqualEndValue;
        }

        /// <summary>
        /// This is Default rule
        /// </summary>
        public bool IsDefault
        {
            get
            {
                return m_bIsDefaultRule;
            }
            set
            {
                m_bIsDefaultRule = value;
            }
        }

        // StartValue getter
        // get the inner data: m_dStartValue
        public double StartValue
        {
            get
            {
                return m_dStartValue;
            }
            set
            {
                m_dStartValue = value;
            }
        }

        // EndValue getter
        // get the inner data: m_dEndValue
        public double EndValue
        {
            get
            {
                return m_dEndValue;
            }
            set
            {
                m_dEndValue = value;
            }
        }

        // EqualToStartValue getter
        // get the inner data: m_bEqualToStartValue
        public bool EqualToStartValue
        {
            get
            {
                return m_bEqualToStartValue;
            }
            set
            {
                m_bEqualToStartValue = value;
            }
        }

        // m_bEqualToEndValue getter
        // get the inner data: m_bEqualToEndValue
        public bool EqualToEndValue
        {
            get
            {
                return m_bEqualToEndValue;
            }
            set
            {
                m_bEqualToEndValue = value;
            }
        }

        /// <summary>
        /// The explicit color, in hex format.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "0#")]
        public string ExplicitColor
        {
            get
            {
                GridColor color = m_self.Color;
                return color.ExplicitColor;
            }
        }


        /// <summary>
        /// The foreground color as a Drawing.Color object
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "0#")]
        public System.Drawing.Color ForegroundColor
        {
            get
            {
                GridColor color = m_self.Color;
                return Conversion.StringToColor(color.ExplicitColor);
            }
            set
            {
                GridColor color = m_self.Color;
                color.ExplicitColor = Conversion.ColorToString(value);
            }
        }

        /// <summary>
        /// The legend label as a string
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "0#")]
        public string LegendLabel
        {
            get
            {
                return m_self.LegendLabel;
            }
            set
            {
                m_self.LegendLabel = value;
            }
        }

        /// <summary>
        /// The result holds one value for a single number and two for a range. It is empty for null
        /// input or when no dash split parses on both sides.
        /// </summary>
        private static List<double> ParseDisplayFilter(string filter)
        {
            List<double> result = new List<double>();

            if (filter == null)
            {
                return result;
            }
            else
            {
                double startRange = 0;
                double endRange = 0;

                if (double.TryParse(filter, out startRange) == true)
                {
                    result.Add(startRange);
                }
                else
                {

                    // There may be a negative number, so we should start at 1 to avoid the sign
                    // This will support negative-postive-, or negative-negative- range
                    // But TryParse likes "100- -100"
                    // Support forms like "-.25--.5".
                    for (int dashIndex = filter.IndexOf('-', 0);
                        dashIndex >= 0;
                        dashIndex = filter.IndexOf('-', dashIndex + 1))
                    {
                        string start = filter.Substring(0, dashIndex);
                        string end = filter.Substring(dashIndex + 1);

                        if (double.TryParse(start, out startRange) == true
                            && double.TryParse(end, out endRange) == true)
                        {
                            result.Add(startRange);
                            result.Add(endRange);
                            break;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the filter string
        /// </summary>
        public string Filter
        {
            get
            {
                if (m_bIsDefaultRule)
                {
                    return DEFAULT_STRING;
                }
                else
                {
                    // CompareDoubles is used instead of ==, so values the parser counts as equal
                    // are shown as a single number.
                    if (GisGridColorRuleParser.CompareDoubles(m_dStartValue, m_dEndValue) != 0)
                        return String.Format("{0:R} - {1:R}", m_dStartValue, m_dEndValue);
                    else
                        return String.Format("{0:R}", m_dStartValue);
                }
            }
            set
            {
                // When the rule becomes default, its range fields are left as they were but
                // ignored. UpdateToModel writes an empty filter.
                if (string.Compare(value, DEFAULT_STRING, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    m_bIsDefaultRule = true;             // important, m_startValue is useless for this moment.
                    UpdateToModel();
                    m_parent.OnRuleModified(this);
                }
                else
                {
                    // Cancel default rule flag.
                    m_bIsDefaultRule = false;
                    RawColorRule rule = new RawColorRule();
                    bool bIsOverlapped = true;
                    try
                    {
                        List<double> displayFilter = ParseDisplayFilter(value);
                        if (displayFilter.Count != 2 && displayFilter.Count != 1)
                        {
                            // Bad format
                            throw new Exception(LocalizedStringsS.GetString("GisGridColorRule.WrongFormat"));
                        }
                        else
                        {
                            int index = m_parent.GetIndexFromRule(this);

                            if (displayFilter.Count == 1)
                            {
                                rule.m_dStartValue = rule.m_dEndValue = displayFilter[0];
                                rule.m_bEqualToEndValue = rule.m_bEqualToStartValue = true;

                                bIsOverlapped = m_parent.DetectConflict(rule, index);
                            }
                            else if (displayFilter.Count == 2)
                            {
                                rule.m_dStartValue = displayFilter[0];
                                rule.m_dEndValue = displayFilter[1];

                                // Equal bounds are rejected for a typed range. A single value must
                                // be typed without a dash.
                                if (rule.m_dStartValue >= rule.m_dEndValue)
                                {
                                    throw new Exception(LocalizedStringsS.GetString("GisGridColorRules.StartValueCanNotBeGreaterThanEndValue"));
                                }

                                int compareResult = -1;
                                // The inclusion flags are chosen by testing this rule's current
                                // range, not the typed values. When it has start > end, no flags
                                // are tried and bIsOverlapped stays true, so the edit is rejected.
                                if ((compareResult = GisGridColorRuleParser.CompareDoubles(m_dStartValue, m_dEndValue)) <= 0)
                                {
                                    // Case 5 && Case 7
                                    if (compareResult == 0)
                                    {
                                        rule.m_bEqualToStartValue = true;
                                        rule.m_bEqualToEndValue = true;
                                        bIsOverlapped = m_parent.DetectConflict(rule, index);
                                    }
                                    if (bIsOverlapped)
                                    {
                                        // Case 1
                                        rule.m_bEqualToStartValue = rule.m_bEqualToEndValue = true;
                                        if (bIsOverlapped = m_parent.DetectConflict(rule, index))
                                        {
                                            // Case 2
                                            rule.m_bEqualToStartValue = true;
                                            rule.m_bEqualToEndValue = false;
                                            if (bIsOverlapped = m_parent.DetectConflict(rule, index))
                                            {
                                                // Case 4
                                                rule.m_bEqualToStartValue = false;
                                                rule.m_bEqualToEndValue = true;
                                                if (bIsOverlapped = m_parent.DetectConflict(rule, index))
                                                {
                                                    // Case 6
                                                    rule.m_bEqualToEndValue = rule.m_bEqualToStartValue = false;
                                                    bIsOverlapped = m_parent.DetectConflict(rule, index);
                                                }
                                            }
                                        }
                                    }
                                }

                                // If it's not overlapped, update this range
                                // otherwise raise an exception and the old range will be kept
                            }

                            if (bIsOverlapped)
                            {
                                throw new Exception(LocalizedStringsS.GetString("GisGridColorRule.Overlap"));
                            }
                            else
                            {
                                // Fields are only written after every check has passed, so a
                                // rejected edit leaves the rule unchanged.
                                m_dStartValue = rule.m_dStartValue;
                                m_dEndValue = rule.m_dEndValue;
                                m_bEqualToStartValue = rule.m_bEqualToStartValue;
                                m_bEqualToEndValue = rule.m_bEqualToEndValue;

                                UpdateToModel();
                                m_parent.OnRuleModified(this);
                            }

                        }
                    }
                    catch (FormatException)
                    {
                        // Bad format
                        throw new Exception(LocalizedStringsS.GetString("GisGridColorRule.WrongFormat"));
                    }
                }

            }

        }

        /// <summary>
        /// Updates the GridColorRule from the inner data
        /// </summary>
        public void UpdateToModel()
        {
            if (this.m_bIsDefaultRule == true)
            {
                m_self.Filter = "";
            }
            else
            {
                string lessThan;
                string greaterThan;

                // double.MinValue and double.MaxValue act as open ends, so one-sided rules such as
                // "< 0" write a single comparison. Because this is checked first, a MinValue start
                // wins over the MaxValue check.
                if (GisGridColorRuleParser.CompareDoubles(m_dStartValue, double.MinValue) == 0)
                {
                    if (m_bEqualToEndValue == true)
                        lessThan = "<=";
                    else
                        lessThan = "<";

                    m_self.Filter = String.Format("({0}({1}){2}{3})", m_parent.Type, m_parent.BandName, lessThan, m_dEndValue.ToString("R", CultureInfo.InvariantCulture));
                }
                else if (GisGridColorRuleParser.CompareDoubles(m_dEndValue, double.MaxValue) == 0)
                {
                    if (m_bEqualToStartValue == true)
                        greaterThan = ">=";
                    else
                        greaterThan = ">";

                    m_self.Filter = String.Format("({0}({1}){2}{3})", m_parent.Type, m_parent.BandName, greaterThan, m_dStartValue.ToString("R", CultureInfo.InvariantCulture));
                }
                else if (GisGridColorRuleParser.CompareDoubles(m_dStartValue, m_dEndValue) == 0)
                {
                    m_self.Filter = String.Format("({0}({1}){2}{3})", m_parent.Type, m_parent.BandName, "=", m_dStartValue.ToString("R", CultureInfo.InvariantCulture));
                }
                else
                {
                    if (m_bEqualToStartValue == true)
                        greaterThan = ">=";
                    else
                        greaterThan = ">";

                    if (m_bEqualToEndValue == true)
                        lessThan = "<=";
                    else
                        lessThan = "<";

                    // This filter uses " And ", while GenerateFilterString writes " AND ". Both
                    // forms go into the same rule list.
                    m_self.Filter = String.Format("({0}({1}){2}{3} And {0}({1}){4}{5})", m_parent.Type, m_parent.BandName, greaterThan, m_dStartValue.ToString("R", CultureInfo.InvariantCulture), lessThan, m_dEndValue.ToString("R", CultureInfo.InvariantCulture));
                }
            }
        }

        /// <summary>
        /// Returns true if the value is in the bucket's range
        /// </summary>
        /// <param name="data">The value to test</param>
        /// <returns></returns>
        public bool IsValueInBucket(double data)
        {
            int startResult = GisGridColorRuleParser.CompareDoubles(data, m_dStartValue);
            int endResult = GisGridColorRuleParser.CompareDoubles(data, m_dEndValue);

            // isGreaterThanStart is true means startValue <= data
            bool isGreaterThanStart = startResult > 0 || (startResult == 0 && m_bEqualToStartValue == true);
            // isLessThanEnd is true means endValue >= data
            bool isLessThanEnd = endResult < 0 || (endResult == 0 && m_bEqualToEndValue == true);

            return isGreaterThanStart && isLessThanEnd;
        }

        /// <summary>
        /// Parent getter & setter
        /// </summary>
        /// <value></value>
        public GisGridColorRules Parent
        {
            get
            {
                return m_parent;
            }

            set
            {
                m_parent = value;
            }
        }

        /// <summary>
        /// Returns the GridColorRule
        /// </summary>
        public GridColorRule Self
        {
            get
            {
                return m_self;
            }
        }
        #endregion

        public enum CompareResultType
        {
            kLess,
            kGreater,
            kOverlapped
        };

        // A smaller than B means A < B, 
        static public CompareResultType Compare(GisGridColorRule left, GisGridColorRule right)
        {
            if (left.m_bIsDefaultRule
                && right.m_bIsDefaultRule)
            {
                return CompareResultType.kOverlapped;
            }

            if (left.m_bIsDefaultRule)
            {
                return CompareResultType.kGreater;
            }

            if (right.m_bIsDefaultRule)
            {
                return CompareResultType.kLess;
            }

            CompareResultType result = CompareResultType.kOverlapped;

            // When both tests pass, for example with a point range against an equal point, kLess
            // is returned, because it is assigned last.
            int boolean = GisGridColorRuleParser.CompareDoubles(left.StartValue, right.EndValue);
            if (boolean > 0 || boolean == 0)
            {
                result = CompareResultType.kGreater;
            }
            boolean = GisGridColorRuleParser.CompareDoubles(left.EndValue, right.StartValue);
            if (boolean < 0 || boolean == 0)
            {
                result = CompareResultType.kLess;
            }
            return result;
        }

        // A smaller than B means A < B, 
        static public CompareResultType Compare(RawColorRule left, GisGridColorRule right)
        {
            if (left.m_bIsDefaultRule)
            {
                return CompareResultType.kGreater;
            }

            if (right.m_bIsDefaultRule)
            {
                return CompareResultType.kLess;
            }

            CompareResultType result = CompareResultType.kOverlapped;

            int boolean = GisGridColorRuleParser.CompareDoubles(left.m_dStartValue, right.EndValue);
            if (boolean > 0
                || (boolean == 0 && !(left.m_bEqualToStartValue && right.EqualToEndValue)))
            {
                result = CompareResultType.kGreater;
            }
            boolean = GisGridColorRuleParser.CompareDoubles(left.m_dEndValue, right.StartValue);
            if (boolean < 0
                || (boolean == 0 && !(left.m_bEqualToEndValue && right.EqualToStartValue)))
            {
                result = CompareResultType.kLess;
            }
            return result;
        }

    }
}
