/*
 * Removes iLogic management from assembly or drawing items that a rule manages, except those in
 * groups the rule text still opens with BeginManage. ClearManagedItems finds the rule's attribute
 * sets, gets the group names from GetManageGroups, and releases every item whose group is not in
 * that set. In assemblies, constraints are released at once, while patterns and other items are
 * collected and released in two batch calls. In drawings, each item is released on its own.
 */
using System;
using System.Collections.Generic;
using iLogic.RuleStorage;
using Inventor;

namespace iLogic
{
    /// <summary>
    /// Manages the iLogic operation of removing/adding rule attribution to groups
    /// when the rule is being edited.
    /// </summary>
    class ManagedGroupEditing
    {
        /// <summary>
        /// Removes all items managed by the specified rule. Should only be called from a rule's OnEditStart trigger.
        /// </summary>
        /// <param name="rule"></param>
        /// <param name="document"></param>
        internal static void ClearManagedItems(ILmiRule rule, Document document)
        {
            // Only a RuleInDocument has the InternalName used to look up its attribute sets; any
            // other rule type returns with nothing cleared.
            var ruleInDoc = rule as RuleInDocument;
            if (ruleInDoc == null)
            {
                return;
            }

            DocumentTypeEnum docType = document.DocumentType;

            // Parts and all other document types are left untouched.
            if (docType != DocumentTypeEnum.kAssemblyDocumentObject && docType != DocumentTypeEnum.kDrawingDocumentObject)
            {
                return;
            }

            AttributeSetsEnumerator attSets = ManagedComponentsUtil.GetManagedAttributeSets(document, ruleInDoc.InternalName);

            // A null or empty enumerator means the rule manages nothing, so there is nothing to
            // clear.
            if (attSets == null || attSets.Count == 0)
            {
                return;
            }

            // Items in these groups keep their management.
            HashSet<string> groupNames = GetManageGroups(rule.RuleText);

            if (docType == DocumentTypeEnum.kAssemblyDocumentObject)
            {
                var removedCts = new List<AttributeSet>();
                var removedPatterns = new List<AttributeSet>();

                foreach (AttributeSet attSet in attSets)
                {
                    object parentObject = ManagedComponentsUtil.GetParentObject(attSet);

                    // Sets whose parent object resolves to null are skipped along with sets in a
                    // still-active group.
                    if (parentObject == null || ManagedByActiveGroup(groupNames, attSet))
                    {
                        continue;
                    }

                    // Constraints are released one by one here; patterns and the remaining items
                    // wait for the batch calls after the loop.
                    if (ManagedComponentsUtil.IsManagedConstraint(attSet))
                    {
                        ManagedComponentsUtil.UnmanageItem(attSet, true);
                    }
                    else if (ManagedComponentsUtil.IsManagedPattern(attSet))
                    {
                        removedPatterns.Add(attSet);
                    }
                    else
                    {
                        removedCts.Add(attSet);
                    }
                    
                }

                // Patterns are released first, then the remaining collected items.
                ManagedComponentsUtil.UnmanageListOfPatterns(document as AssemblyDocument, removedPatterns);
                ManagedComponentsUtil.UnmanageListOfItems(removedCts, true);
            }
            else // drawing document
            {
                foreach (AttributeSet attSet in attSets)
                {
                    object parentObject = ManagedComponentsUtil.GetParentObject(attSet);
                    if (parentObject == null || ManagedByActiveGroup(groupNames, attSet))
                    {
                        continue;
                    }

                    ManagedComponentsUtil.UnmanageItem(attSet, true);                
                }
            }
        }

        /// <summary>
        /// Returns all group names which are programmed in the rule (made by .BeginManage("GroupName") calls.
        /// </summary>
        /// <param name="ruleText">Text containing rules to be searched for group names and translated into Inventor attribute names.</param>
        private static HashSet<string> GetManageGroups(string ruleText)
        {
            VbCommentState vbComState = new VbCommentState(false, false);
            // The OrdinalIgnoreCase comparer makes group matching ignore case, so "Doors" and
            // "doors" count as the same group.
            HashSet<string> groupNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            char currentChar;
            int kc = 0;
            // Each character is fed to the comment state, so a ".BeginManage" match is only used
            // while that state reports code. The loop stops one character before the end.
            while (kc < ruleText.Length - 1)
            {
                currentChar = ruleText[kc];
                vbComState.AddNextChar(ref currentChar, kc);

                if (vbComState.InCode() && StringUtil.SubStringIsEqual(ruleText, ref kc, ".BeginManage", true))
                {
                    StringUtil.SkipWhiteSpaces(ruleText, ref kc);
                    //BeginManage may be followed by a bracketed group name
                    if (kc < ruleText.Length && ruleText[kc] == '(')
                    {
                        //search for the closing bracket
                        int lastBracket = ruleText.IndexOf(')', kc);
                        // With no closing bracket, scanning resumes at kc and no name is recorded.
                        if (lastBracket < 0)
                        {
                            continue;
                        }
                        string name = ruleText.Substring(kc + 1, lastBracket - kc - 1);
                        // The bracket content is trimmed of spaces and quotes; for example, (
                        // "Doors" ) becomes Doors.
                        name = name.Trim().Trim('"').Trim();
                        groupNames.Add(name);
                        // kc is left on the bracket, and the kc++ below steps past it.
                        kc = lastBracket;
                    }
                    else
                    {
                        // A call without brackets records an empty name, so items whose group name
                        // is empty stay managed.
                        groupNames.Add(String.Empty);
                    }
                }
                kc++;
            }
            return groupNames;
        }

        private static bool ManagedByActiveGroup(HashSet<string> activeGroupNames, AttributeSet attSet)
        {
            string attSetGroupName = ManagedComponentsUtil.GetGroupName(attSet);

            // Membership uses the set's case-insensitive comparer.
            return activeGroupNames.Contains(attSetGroupName);
        }
    }
}
