/*
 * Presents the acceptance folders as lists of AcceptedItem and writes back the user's edits.
 * GetAcceptedItems loads the top-level files of one scope's folder and merges SingleRule grants
 * for the same rule into a single row. SaveAcceptedItems compares the original and modified lists
 * by key. It deletes the files of removed rows, drops compiled code for revoked rule grants, and
 * writes files for added rows. The RuleUpdate scope always yields an empty list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Autodesk.iLogic.Common.Utility;

namespace Autodesk.iLogic.Core.Security
{
    public class AcceptedRulesLists
    {
        /// <summary>
        /// Returns as soon as the enumeration yields its first matching file, so a large folder is
        /// never listed in full.
        /// </summary>
        public static bool HasAcceptedSingleRuleGrants()
        {
            string folderPath = AcceptedRules.GetHashFolderPath(AcceptedScope.SingleRule);
            if (!Directory.Exists(folderPath))
            {
                return false;
            }
            foreach (string file in Directory.EnumerateFiles(folderPath, "*" + AcceptedRules.AcceptItemFileExtension,
                SearchOption.TopDirectoryOnly))
            {
                return true;
            }
            return false;
        }

        public static List<AcceptedItem> GetAcceptedItems(AcceptedScope scope)
        {
            var result = new List<AcceptedItem>();
            // RuleUpdate has no grant folder of its own, so no files are read for it.
            if (scope != AcceptedScope.RuleUpdate)
            {
                string folderPath = AcceptedRules.GetHashFolderPath(scope);
                if (Directory.Exists(folderPath))
                {
                    foreach (string file in Directory.EnumerateFiles(folderPath, "*" + AcceptedRules.AcceptItemFileExtension,
                        SearchOption.TopDirectoryOnly))
                    {
                        try
                        {
                            // Unreadable or missing files are skipped, so one bad file does not
                            // hide the rest of the list.
                            result.Add(new AcceptedItem(file));
                        }
                        catch { }
                    }
                }
            }
            if (scope == AcceptedScope.SingleRule)
            {
                return GroupSingleRuleItems(result);
            }
            return result;
        }

        /// <summary>
        /// Merges <see cref="AcceptedScope.SingleRule"/> grant files that target the same rule
        /// (matching <see cref="AcceptedItem.Path"/> and <see cref="AcceptedItem.Name"/>) into one
        /// row with multiple on-disk references, so each content variant can be removed independently.
        /// </summary>
        private static List<AcceptedItem> GroupSingleRuleItems(List<AcceptedItem> items)
        {
            // Keys are compared without regard to case. The first item for a key is copied, and
            // later items only add their reference paths. Example: two grant files whose contents
            // are both "C:\A.ipt" and "Rule0" but whose source ids differ become one row with two
            // reference paths.
            var byKey = new Dictionary<string, AcceptedItem>(StringComparer.OrdinalIgnoreCase);
            foreach (AcceptedItem item in items)
            {
                string key = item.GetSingleRuleGroupKey();
                if (byKey.TryGetValue(key, out AcceptedItem existing))
                {
                    existing.AddReferenceFilePath(item.ReferenceFilePath);
                }
                else
                {
                    // The row is a copy, so the items read from disk are not changed when later
                    // paths are added to the row.
                    byKey[key] = new AcceptedItem(item);
                }
            }
            return new List<AcceptedItem>(byKey.Values);
        }

        public static void SaveAcceptedItems(AcceptedScope scope, List<AcceptedItem> originalList, List<AcceptedItem> modifiedList)
        {
            switch (scope)
            {
                case AcceptedScope.InventorDocument:
                // For these scopes the reference file name does not come from hashing Path, so no
                // name is generated for items that lack one.
                case AcceptedScope.SingleRule:
                    //Path is used by some scopes as a reference, the real value is already in the ReferencePath
                    break;
                default:
                    // TrustedRule is also left out: its file names come from the owner key, not
                    // from Path.
                    if (scope != AcceptedScope.TrustedRule)
                    {
                        foreach (AcceptedItem item in modifiedList)
                        {
                            if (string.IsNullOrEmpty(item.ReferenceFilePath))
                            {
                                //This is a new item: create the reference file name
                                item.ReferenceFilePath = AcceptedRules.GetHashFilePath(scope, item.Path);
                            }
                        }
                    }
                    break;
            }

            // SingleRule rows are keyed by owner path plus name, so a merged row is compared as a
            // whole; other scopes are keyed by ReferenceFilePath. Removing a merged row deletes
            // every grant file in it.
            var originalDictionary = CreateDictionary(scope, originalList);
            var modifiedDictionary = CreateDictionary(scope, modifiedList);
            //Remove items in the original list that are not in the modified list
            foreach (KeyValuePair<string, AcceptedItem> keyValue in originalDictionary)
            {
                if(!modifiedDictionary.ContainsKey(keyValue.Key))
                {
                    try
                    {
                        foreach (string referencePath in keyValue.Value.GetReferenceFilePaths())
                        {
                            // One try covers the whole row, so a failed delete skips the row's
                            // remaining files and its cache invalidation.
                            File.Delete(referencePath);
                        }
                        // Clear compiled code so a revoked grant takes effect immediately
                        if (scope == AcceptedScope.SingleRule || scope == AcceptedScope.TrustedRule)
                        {
                            // For rule grants, Path holds the owner file path written as the first
                            // line of the grant file.
                            InvalidateCompiledCodeForOwnerPath(keyValue.Value.Path);
                        }
                    }
                    catch { }
                }
            }

            //Add items in the modified list that are not in the original list
            foreach (KeyValuePair<string, AcceptedItem> keyValue in modifiedDictionary)
            {
                if (!originalDictionary.ContainsKey(keyValue.Key))
                {
                    // Writes the file only if it is absent (see
                    // AcceptedRules.WriteAcceptanceFile), with Path as its content.
                    WriteAcceptanceFile(keyValue.Value);
                }
            }
        }

        private static void InvalidateCompiledCodeForOwnerPath(string ownerPath)
        {
            if (string.IsNullOrEmpty(ownerPath))
            {
                return;
            }
            // An ".iLogicVb" owner is an external rule file, so only that rule's compiled code is
            // cleared. Any other owner is a host document, so all internal code is marked for
            // removal.
            if (string.Equals(Path.GetExtension(ownerPath), ".iLogicVb", StringComparison.OrdinalIgnoreCase))
            {
                iLogicCentral.Instance.ExternalRules.ClearCompiledCode(
                    rulePath => string.Equals(rulePath, ownerPath, StringComparison.OrdinalIgnoreCase));
            }
            else
            {
                iLogicCentral.Instance.CodeTable.MarkForRemoveAll();
            }
        }

        private static Dictionary<string, AcceptedItem> CreateDictionary(AcceptedScope scope, List<AcceptedItem> list)
        {
            var result = new Dictionary<string, AcceptedItem>(StringComparer.OrdinalIgnoreCase);
            foreach (AcceptedItem item in list)
            {
                string key = scope == AcceptedScope.SingleRule
                    ? item.GetSingleRuleGroupKey()
                    : item.ReferenceFilePath;
                // A later item with the same key replaces the earlier one.
                result[key] = item;
            }
            return result;
        }

        private static void WriteAcceptanceFile(AcceptedItem item)
        {
            AcceptedRules.WriteAcceptanceFile(item.ReferenceFilePath, item.Path);
        }
    }
}
