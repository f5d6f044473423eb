using System;
using System.Collections.Generic;
using System.Diagnostics;

using Inventor;
using iLogic;
using iLogic.RuleStorage;


namespace Autodesk.iLogic.Core.RuleProcessing
{
    /// <summary>
    /// Maintains a static hash table that tracks which rules have been triggered during the current run.  This
    /// is used to detect infinite loops, such as where Rule A triggers Rule B which triggers Rule A.
    /// 
    /// Uses static method and properties so that calls in different instances of other classes will update the 
    /// same array.
    /// 
    /// Uses HashSet to avoid multiple additions and removals, which could have an undefined effect when looping.
    /// </summary>
    internal class AllTriggeredRules
    {
        /// <summary>
        /// Keyed by each rule's attribute set, and shared by every caller because it is static;
        /// Clear has to run between runs or entries carry over.
        /// </summary>
        private static readonly HashSet<AttributeSet> TriggeredRules = new HashSet<AttributeSet>();


        internal static void Add(AttributeSet attribSet)
        {
            TriggeredRules.Add(attribSet);
        }

        internal static void Remove(ILmiRule rule)
        {
            // The empty check skips the cast and lookup in the common case.
            if (TriggeredRules.Count == 0) return;

            // Only document rules are tracked; other rule types, or a rule without an attribute
            // set, are ignored.
            Remove(rule as RuleInDocument);
        }

        private static void Remove(RuleInDocument rule)
        {
            if (rule == null) return;

            AttributeSet attribSet = rule.AttributeSet;
            if (attribSet == null) return;

            TriggeredRules.Remove(attribSet);
        }

        internal static bool Contains(AttributeSet attribSet)
        {
            return TriggeredRules.Contains(attribSet);
        }

        internal static void Clear()
        {
            TriggeredRules.Clear();
        }

        /// <summary>
        /// Removes triggered rules that are in the given document.
        /// </summary>
        /// <param name="doc">The document.</param>
        internal static void RemoveThoseInDocument(Document doc)
        {
            // The triggered rules are ordinarily those that get that status via TriggerOthers, chained through
            // to each other, but a user rule could also trigger a rule in another document.  So each triggered
            // rule is matched against the given document.

            if (TriggeredRules.Count == 0) return;

            // Matches are collected first, because removing from the set while enumerating it
            // would throw.
            List<AttributeSet> remove = new List<AttributeSet>();
            foreach (AttributeSet ruleSet in TriggeredRules)
            {
                try
                {
                    //get document
                    object ruleDoc = ((AttributeSets)ruleSet.Parent).Parent;
                    // This compares references, so it depends on the same document being returned
                    // as the same COM object.
                    if (ruleDoc == doc)
                    {
                        remove.Add(ruleSet);
                    }
                }
                catch (Exception e)
                {
                    System.Diagnostics.Trace.WriteLine("Error in AllTriggeredRules.Remove: could not get the document. " + e.Message);
                }
            }
            foreach (AttributeSet ruleSet in remove)
            {
                TriggeredRules.Remove(ruleSet);
            }
        }
    }
}
