using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.iLogic.Core;
using Autodesk.iLogic.Runtime;
using Inventor;
using File = System.IO.File;
using Path = System.IO.Path;

namespace iLogic
{
    public static class ExternalRuleFinder
    {
        public const string iLogicVbExtension = ".iLogicVb";
        public const string TxtExtension = ".txt";
        public const string VbExtension = ".vb";

        public static string DefaultExtension
        {
            get { return iLogicVbExtension; }
        }

        public static string FindRuleFile(string partialName, Document doc, InventorServerObject app)
        {
            // Rule files are tried with the accepted rule extensions added; non-rule files are
            // looked up only by the exact name given.
            return FindFile(partialName, true, doc, app);
        }

        internal static string FindNonRuleFile(string partialName, Document doc, InventorServerObject app)
        {
            return FindFile(partialName, false, doc, app);
        }

        /// <summary>
        /// Candidates are tried in the order AddExtensions returns them and the first one found
        /// wins; an empty string, never null, means nothing was found.
        /// </summary>
        private static string FindFile(string partialName, bool isRuleFile, Document doc, InventorServerObject app)
        {
            List<string> allPossibleNames;
            if (isRuleFile)
            {
                allPossibleNames = AddExtensions(partialName);
            }
            else
            {
                allPossibleNames = new List<string>();
                allPossibleNames.Add(partialName);
            }

            foreach (string possibleFileName in allPossibleNames)
            {
                string result = FindRuleFileSingleExtension(possibleFileName, doc, app);
                if (!string.IsNullOrEmpty(result))
                {
                    return result;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Search order: the name resolved against the document context first, then each configured
        /// external rule folder in turn.
        /// </summary>
        public static string FindRuleFileSingleExtension(string partialName, Document doc, InventorServerObject app)
        {
            string result = null;
            if (doc != null)
            {
                result = FileUtil.AbsoluteFileNameRelativeToDoc(partialName, doc, app, true);
            }
            else
            {
                // If we do not have a document context then the full path needs to be supplied.
                result = partialName;
            }

            // With no document, a relative name is checked against the process's current directory
            // before the rule folders are searched.
            if (File.Exists(result))
            {
                return result;
            }
            else
            {
                // Combining keeps partialName unchanged when it is already rooted, so a full path
                // is simply tested again against each folder.
                foreach (string ruleDir in iLogicCentral.Instance.CommonSettings.ExternalRuleDirs)
                {
                    result = Path.Combine(ruleDir, partialName);
                    if (File.Exists(result))
                    {
                        return result;
                    }
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Returns the names to try, in order. For example "Rule1" gives Rule1.iLogicVb, Rule1.txt,
        /// Rule1.vb; "A.B" gives A.B, A.B.iLogicVb, A.B.txt, A.B.vb.
        /// </summary>
        public static List<string> AddExtensions(string fileName)
        {
            // If rule file name already ends in .iLogicVb or .txt or .vb then we read the file exactly as it is.
            // (In future we could add other extensions like .vbs, which we do not allow at the moment because they might
            // be used for other purposes.
            string extension = Path.GetExtension(fileName); // '.iLogicVb'
            if (!string.IsNullOrEmpty(extension))
            {
                // The comparison ignores case, so "RULE1.VB" is also taken exactly as written.
                if (string.Equals(extension, iLogicVbExtension, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(extension, TxtExtension, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(extension, VbExtension, StringComparison.OrdinalIgnoreCase)
                    )
                {
                    return new List<string> { fileName };
                }
            }

            // Otherwise we check first exactly as it is and if that does not exist then we check with .iLogicVb, .txt and .vb
            List<string> result = new List<string>(4);

            // Example: File "Rule1" would not exist. So we would not include the original
            if (fileName.IndexOf('.') >= 0)
            {
                result.Add(fileName); // 'Rule1.StarModel.iLogicVb'
            }

            result.Add(fileName + iLogicVbExtension); // 'Rule1.iLogicVb'
            result.Add(fileName + TxtExtension); // 'Rule1.txt'
            result.Add(fileName + VbExtension); // 'Rule1.vb'
            return result;
        }

        /// <summary>
        /// Replaces any existing extension, so "Rule1.txt" and "Rule1" both give the same three
        /// names.
        /// </summary>
        public static List<string> GetEquivalentNames(string fileName)
        {
            var partialNames = new List<string>(3);
            partialNames.Add(Path.ChangeExtension(fileName, iLogicVbExtension)); // Rule1.iLogicVb
            partialNames.Add(Path.ChangeExtension(fileName, TxtExtension)); // Rule1.txt
            partialNames.Add(Path.ChangeExtension(fileName, VbExtension)); // Rule1.vb
            return partialNames;
        }

        public static bool AnyEquivalentPathExists(string filePath)
        {
            return GetEquivalentNames(filePath).Any(File.Exists);
        }

        /// <summary>
        /// Returns the first configured folder, or an empty string when none are configured.
        /// </summary>
        public static string FirstExternalRuleDirectory
        {
            get
            {
                foreach (string ruleDir in iLogicCentral.Instance.CommonSettings.ExternalRuleDirs)
                {
                    return ruleDir;
                }
                return String.Empty;
            }
        }
    }
}
