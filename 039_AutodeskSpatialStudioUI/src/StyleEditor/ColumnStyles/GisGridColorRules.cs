/*
 * Keeps an ordered list of grid color rules for one band and filter type, and rejects a rule whose
 * range overlaps another one, or a second default rule, while conflict detection is on. AddRule
 * checks a new rule through DetectConflict, which relies on GisGridColorRule.Compare, and then
 * sets the rule's Parent. OnRuleModified repeats that check by removing the rule and reinserting
 * it at its old index. The two static helpers change the inclusive or exclusive ends of
 * neighbouring rules so that a value shared by two rules belongs to only one. They write each
 * changed rule's regenerated filter into destinationRules at the same index, so the two lists must
 * stay aligned.
 */
using System;
using System.Collections;
using Autodesk.Gis.ObjectModels.LayerDefinition;

namespace Autodesk.Spatial.Studio.UI.StyleEditor.ColumnStyles
{
    public class GisGridColorRules
    {
        /// <summary>
        /// When false, DetectConflict reports no conflict for any input, and OnRuleModified
        /// reinserts rules without checking them.
        /// </summary>
        private bool detectConflict = true;

        public bool IsDetectConflict
        {
            get { return detectConflict; }
            set { detectConflict = value; }
        }

        private string m_sBandName;
        private string m_sType;
        private ArrayList m_gridColors;
        /// <summary>
        /// The collection passed to the constructor; it is stored and exposed through Self but not
        /// read anywhere else in this class.
        /// </summary>
        private GridColorRuleCollection m_self; //save the reference to the self.

        public GisGridColorRules(GridColorRuleCollection self)
        {
            m_self = self;
            m_gridColors = new ArrayList();
        }

        /// <summary>
        /// Returns true when rawColorRule would clash with a rule already in the list; skipIndex
        /// names a list position to ignore, and -1 ignores none.
        /// </summary>
        public bool DetectConflict(GisGridColorRule.RawColorRule rawColorRule, int skipIndex)
        {
            if (!IsDetectConflict)
            {
                return false;
            }

            // A default rule clashes only with another default rule, and this branch checks every
            // position, skipIndex included.
            if (rawColorRule.m_bIsDefaultRule)
            {
                for (int i = 0; i < m_gridColors.Count; ++i)
                {
                    if (((GisGridColorRule)m_gridColors[i]).IsDefault)
                    {
                        return true;
                    }
                }

                return false;
            }

            bool bRes = false;

            if (m_gridColors.Count == 0)
            {
                //it is the first one                
                bRes = false;
            }
            else
            {
                for (int i = 0; i < m_gridColors.Count; ++i)
                {
                    // Any Compare result other than kOverlapped is accepted, and the loop stops at
                    // the first overlap.
                    if (i != skipIndex)
                    {
                        GisGridColorRule rule = (m_gridColors[i]) as GisGridColorRule;

                        if (GisGridColorRule.Compare(rawColorRule, rule)
                            == GisGridColorRule.CompareResultType.kOverlapped)
                        {
                            bRes = true;
                            break;
                        }
                    }
                }
            }

            return bRes;
        }

        /// <summary>
        /// Largest EndValue among all rules, default ones included; index 0 is read
        /// unconditionally, so the list must hold at least one rule or the ArrayList indexer
        /// throws.
        /// </summary>
        public double MaxBound
        {
            get
            {

                int i = 0;
                double maxBound = (m_gridColors[i] as GisGridColorRule).EndValue;

                i++;
                for (; i < m_gridColors.Count; ++i)
                {
                    maxBound = Math.Max(maxBound, (m_gridColors[i] as GisGridColorRule).EndValue);
                }

                return maxBound;
            }
        }

        /// <summary>
        /// Smallest StartValue among all rules, with the same non-empty requirement as MaxBound.
        /// </summary>
        public double MinBound
        {
            get
            {
                int i = 0;
                double minBound = (m_gridColors[i] as GisGridColorRule).StartValue;

                i++;
                for (; i < m_gridColors.Count; ++i)
                {
                    minBound = Math.Min(minBound, (m_gridColors[i] as GisGridColorRule).StartValue);
                }

                return minBound;
            }
        }

        public string GenerateUnconflictFilter(string bandName, string filterType)
        {
            double maxBound = MaxBound;
            double unconflictValue = maxBound + 1;

            // Adding 1 leaves a double unchanged once 1 is below its precision or the value is
            // infinite; e.g. a max bound of 1e20 gives 1e20 + 1 == 1e20, so the code tries one
            // below the minimum bound instead and throws only if that fails too.
            if (unconflictValue == maxBound)
            {
                double minBound = MinBound;
                unconflictValue = minBound - 1;

                if (unconflictValue == minBound)
                {
                    throw new Exception("Error messages to be added.");
                }
            }

            // The "R" format keeps the value round-trippable and the invariant culture keeps a dot
            // as the decimal separator; for type T, band B and value 4 the result is (T(B)=4).
            return "(" + filterType + "(" + bandName + ")" + "=" + unconflictValue.ToString("R", System.Globalization.CultureInfo.InvariantCulture) + ")";
        }

        /// <summary>
        /// IndexOf matches by Equals and gives -1 when the rule is not in the list.
        /// </summary>
        public int GetIndexFromRule(GisGridColorRule rule)
        {
            if (m_gridColors != null)
            {
                return m_gridColors.IndexOf(rule);
            }

            return -1;
        }

        public string BandName
        {
            get { return m_sBandName; }
            set { m_sBandName = value; }
        }

        public string Type
        {
            get { return m_sType; }
            set { m_sType = value; }
        }

        public GridColorRuleCollection Self
        {
            get { return m_self; }
            set { m_self = value; }
        }

        public bool AddRule(GisGridColorRule rule, bool detectConflict)
        {
            return AddRule(rule, -1, detectConflict);
        }

        /// <summary>
        /// An index of -1 appends; any other value inserts at that position.
        /// </summary>
        private bool AddRule(GisGridColorRule rule, int index, bool detectConflict)
        {
            bool bRes = false;

            // The first rule in an empty list is accepted without any conflict check.
            if (m_gridColors.Count == 0)
            {
                //it is the first one
                m_gridColors.Add(rule);
                bRes = true;
            }
            else if (!detectConflict || !DetectConflict(rule.RawRule, -1))
            {
                // Reached when the check is off, either through the detectConflict argument or
                // through IsDetectConflict inside DetectConflict, or when no overlap was found.
                if (index == -1)
                {
                    m_gridColors.Add(rule);
                }
                else
                {
                    m_gridColors.Insert(index, rule);
                }

                bRes = true;
            }

            // Parent is set only once the rule is in the list; a rejected rule throws instead, so
            // any value a caller receives is true.
            if (bRes)
            {
                rule.Parent = this;
            }
            else
            {
                throw new Exception(LocalizedStringsS.GetString("GisGridColorRule.Overlap"));
            }

            return bRes;
        }

        public void DeleteRule(int index)
        {
            // Positions at or past the end are ignored, while a negative index reaches RemoveAt,
            // which throws.
            if (index < m_gridColors.Count)
            {
                m_gridColors.RemoveAt(index);
            }
        }

        public void DeleteRule(GisGridColorRule rule)
        {
            // Remove does nothing when the rule is not in the list.
            m_gridColors.Remove(rule);
        }

        /// <summary>
        /// Removing the rule first keeps it from being compared with itself, and reinserting it at
        /// nIndex keeps its position. If the rule was absent, nIndex is -1 and it is appended; if
        /// it now overlaps another rule, AddRule throws after the removal and the rule stays out of
        /// the list.
        /// </summary>
        public void OnRuleModified(GisGridColorRule rule)
        {
            int nIndex = GetIndexFromRule(rule);
            DeleteRule(rule);
            AddRule(rule, nIndex, IsDetectConflict);
        }

        /// <summary>
        /// Returns the live list, not a copy, so items added or removed through it skip the
        /// conflict check and the Parent assignment.
        /// </summary>
        public ArrayList Items
        {
            get { return m_gridColors; }
        }

        /// <summary>
        /// Eliminate overlaped boundaries for the newly added rules        
        /// </summary>
        /// <param name="destinationRules">the destination GridColorRules.  Normally it is ColorionColorStylization.Rules.GridColorRules</param>
        public static void EliminateOverlappedBoundaries(int firstIndexOfNewRule, int numberOfNewRules, GisGridColorRules parsedRules, IList destinationRules)
        {
            // The new rules sit at positions firstIndex..lastIndex, and their joint span runs from
            // the first one's StartValue to the last one's EndValue.
            int firstIndex = firstIndexOfNewRule;
            int lastIndex = firstIndexOfNewRule + numberOfNewRules - 1;

            double firstStartValue = (parsedRules.Items[firstIndex] as GisGridColorRule).StartValue;
            double lastEndValue = (parsedRules.Items[lastIndex] as GisGridColorRule).EndValue;

            for (int i = 0; i < parsedRules.Items.Count; ++i)
            {
                if (i < firstIndex || i > lastIndex)
                {
                    GisGridColorRule rule = parsedRules.Items[i] as GisGridColorRule;

                    if (!rule.IsDefault)
                    {
                        double startValue = rule.StartValue;
                        double endValue = rule.EndValue;

                        // An existing rule starts where the new span ends. If the span is a real
                        // range, the last new rule gives up its end: new [20,30] next to existing
                        // [30,40] becomes [20,30). If the span is a single point, an existing
                        // range gives up its start instead.
                        if (startValue == lastEndValue)
                        {
                            if (firstStartValue != lastEndValue)
                            {
                                (parsedRules.Items[lastIndex] as GisGridColorRule).EqualToEndValue = false;

                                (destinationRules[lastIndex] as GridColorRule).Filter = 
                                    GisGridColorRule.GenerateFilterString(parsedRules.Type, parsedRules.BandName,
                                                                          (parsedRules.Items[lastIndex] as GisGridColorRule)
                                                                              .RawRule);
                            }
                            else
                            {
                                if (startValue != endValue)
                                {
                                    rule.EqualToStartValue = false;

                                    (destinationRules[i] as GridColorRule).Filter = GisGridColorRule.GenerateFilterString(parsedRules.Type, parsedRules.BandName, rule.RawRule);
                                }
                            }
                        }

                        // An existing range that ends where the new span starts gives up its end:
                        // existing [10,20] next to new [20,30] becomes [10,20). An existing point
                        // keeps that value, and the first new rule's start becomes exclusive
                        // unless the new span is a single point. A shared boundary therefore goes
                        // to a point rule when there is one, and otherwise to the start of the
                        // upper range.
                        if (endValue == firstStartValue)
                        {
                            if (startValue != endValue)
                            {
                                rule.EqualToEndValue = false;

                                (destinationRules[i] as GridColorRule).Filter = GisGridColorRule.GenerateFilterString(parsedRules.Type, parsedRules.BandName, rule.RawRule);
                            }
                            else
                            {
                                if (firstStartValue != lastEndValue)
                                {
                                    (parsedRules.Items[firstIndex] as GisGridColorRule).EqualToStartValue = false;

                                    (destinationRules[firstIndex] as GridColorRule).Filter = GisGridColorRule.GenerateFilterString(parsedRules.Type, parsedRules.BandName, (parsedRules.Items[firstIndex] as GisGridColorRule).RawRule);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// When deleting a rule in a Grid Color Rule, some fix work is needed before we delete it
        /// </summary>
        public static void FixBoundaryBeforeDelete(int tobeDeletedIndex, GisGridColorRules parsedRules,
                                                   IList destinationRules)
        {
            // Must run while the rule is still in the list, because the rule is found by
            // tobeDeletedIndex; a default rule causes no change.
            if ((parsedRules.Items[tobeDeletedIndex] as GisGridColorRule).IsDefault)
            {
                //do nothing
                return;
            }

            double startValue = (parsedRules.Items[tobeDeletedIndex] as GisGridColorRule).StartValue;
            double endValue = (parsedRules.Items[tobeDeletedIndex] as GisGridColorRule).EndValue;

            #region Find that if there is another rule with startValue == endValue == (parsedRules.Items[tobeDeletedIndex] as GisGridColorRule).StartValue; 
            // When a point rule elsewhere sits exactly on the deleted rule's start or end, the
            // second pass leaves the range on that side unchanged; this pass does not skip default
            // rules.
            bool bFindAnotherRuleWithTheSameStartValue = false;
            bool bFindAnotherRuleWithTheSameEndValue = false;

            for (int i = 0; i < parsedRules.Items.Count; ++i)
            {
                if (i != tobeDeletedIndex)
                {
                    GisGridColorRule rule = parsedRules.Items[i] as GisGridColorRule;
                    
                    if (rule.StartValue == rule.EndValue)
                    {
                        if (rule.StartValue == startValue)
                        {
                            bFindAnotherRuleWithTheSameStartValue = true;
                        }

                        if (rule.StartValue == endValue)
                        {
                            bFindAnotherRuleWithTheSameEndValue = true;
                        }
                    }                       

                }
            }
            #endregion
            #region For the tobeDeletedIndex rule, its startValue and its endValue are both candidates.  Only one value should exist in all candidates after we delete this rule
            // Hands the deleted rule's boundary values back to touching ranges by making their
            // ends inclusive; deleting [20,30] between [10,20) and (30,40] yields [10,20] and
            // [30,40].
            bool bRuleAlreadyBeenSet = false;
            int indexNeedsToTakeOver = -1;

            for (int i = 0; i < parsedRules.Items.Count; ++i)
            {
                if (i != tobeDeletedIndex)
                {
                    GisGridColorRule rule = parsedRules.Items[i] as GisGridColorRule;

                    if (rule.IsDefault)
                    {
                        continue;
                    }

                    double ruleStartValue = rule.StartValue;
                    double ruleEndValue = rule.EndValue;
                    if (ruleStartValue != ruleEndValue)
                    {
                        if (ruleStartValue == endValue && !bFindAnotherRuleWithTheSameEndValue)
                        {
                            rule.EqualToStartValue = true;

                            (destinationRules[i] as GridColorRule).Filter = GisGridColorRule.GenerateFilterString(parsedRules.Type, parsedRules.BandName, rule.RawRule);

                            // A deleted point goes to only one neighbour: the range starting at it
                            // takes the value and ends the loop, e.g. deleting [20,20] between
                            // [10,20) and (20,30] gives [20,30] and leaves [10,20) as it is.
                            if (startValue == endValue)
                            {
                                bRuleAlreadyBeenSet = true;
                                break;
                            }
                        }

                        if (ruleEndValue == startValue && !bFindAnotherRuleWithTheSameStartValue)
                        {
                            // For a deleted point, the range ending at it is only remembered here,
                            // the last one found winning. After the loop it takes the value if no
                            // range starting at the point did, so [10,20) becomes [10,20].
                            if (startValue == endValue)
                            {
                                indexNeedsToTakeOver = i;
                            }
                            else
                            {
                                rule.EqualToEndValue = true;

                                (destinationRules[i] as GridColorRule).Filter = GisGridColorRule.GenerateFilterString(parsedRules.Type, parsedRules.BandName, rule.RawRule);
                            }
                        }
                    }
                }
            }

            if (!bRuleAlreadyBeenSet)
            {
                if (indexNeedsToTakeOver != -1)
                {
                    GisGridColorRule rule = parsedRules.Items[indexNeedsToTakeOver] as GisGridColorRule;

                    rule.EqualToEndValue = true;

                    (destinationRules[indexNeedsToTakeOver] as GridColorRule).Filter = GisGridColorRule.GenerateFilterString(parsedRules.Type, parsedRules.BandName, rule.RawRule);
                }
            }
            #endregion
        }
    }
}
