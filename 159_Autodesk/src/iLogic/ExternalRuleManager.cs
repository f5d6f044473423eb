using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Autodesk.iLogic.Core;
using Autodesk.iLogic.Interfaces;
using Autodesk.iLogic.Core.Resources;
using Autodesk.iLogic.Runtime;
using Inventor;
using File = System.IO.File;

namespace iLogic
{
    /// <summary>
    /// Cache of loaded external rules. All access to m_rules goes through m_rulesLock, except
    /// AddRule, which must be called with the lock already held.
    /// </summary>
    internal class ExternalRuleManager
    {
        private readonly List<LmiRuleInFile> m_rules = new List<LmiRuleInFile>();

        private readonly Object m_rulesLock = new Object();

        public ExternalRuleManager()
        {
        }

        private LmiRuleInFile AddRule(string fileName)
        {
            LmiRuleInFile nr = new LmiRuleInFile(fileName);
            m_rules.Add(nr);
            return nr;
        }

        public LmiRuleInFile FindRule(string fileName)
        {
            lock (m_rulesLock)
            {
                foreach (LmiRuleInFile rf in m_rules)
                {
                    // Entries that are not up to date are skipped, so a stale entry leads to a new
                    // one being added beside it.
                    if (rf.FileName == fileName && rf.UpToDate)
                    {
                        return rf;
                    }
                }
            }

            return null;
        }

        public LmiRuleInFile FindRuleByPartialPath(string lastLevels)
        {
            lock (m_rulesLock)
            {
                foreach (LmiRuleInFile rf in m_rules)
                {
                    // Returns the first matching entry in insertion order, so when several files
                    // share the same last levels the earliest one wins.
                    if (FileUtil.MatchesPartialPath(lastLevels, rf.FileName) && rf.UpToDate)
                    {
                        return rf;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Creates a new LmiRuleInFile for the full file name if that rule was
        ///  not already in the list of external rules.
        /// </summary>
        /// <param name="fileName">Full file name</param>
        /// <returns>Reference to LmiRuleInFile object</returns>
        public LmiRuleInFile FindOrAddRule(string fileName)
        {
            // The lock is re-entrant on the same thread, so the nested lock in FindRule is safe.
            // Holding it across find-then-add keeps a rule from being added twice.
            lock(m_rulesLock)
            {
                LmiRuleInFile lirf = FindRule(fileName);

                if (lirf != null)
                {
                    return lirf;
                }
                if (!File.Exists(fileName))
                {
                    // The LmiRuleInFile constructor would throw, so just return null
                    //  in case the file does not exist.
                    return null;
                }
                return AddRule(fileName);
            }
        }

        /// <summary>
        /// Creates a new LmiRuleInFile for the external rule with the last file portion lastLevels if that rule was
        ///  not already in the list of external rules.
        /// </summary>
        /// <param name="lastLevels">Last portion of the file name</param>
        /// <param name="doc">Document. For file resolving inside of it rather than globally.</param>
        /// <param name="app">App. For file resolving inside of it rather than globally.</param>
        /// <returns>Reference to LmiRuleInFile object</returns>
        public LmiRuleInFile FindOrAddRuleByPartialPath(string lastLevels, Document doc, InventorServerObject app)
        {
            lock (m_rulesLock)
            {
                LmiRuleInFile lirf = FindRuleByPartialPath(lastLevels);

                if (lirf != null)
                {
                    return lirf;
                }

                // For instance:
                //  Rule is in "C:\Public\iLogicLib\Create Bar.iLogicVb"
                //  lastLevels = "Create Bar"
                //  fileName = "C:\Public\iLogicLib\Create Bar.iLogicVb"

                string fileName = ExternalRuleFinder.FindRuleFile(lastLevels, doc, app);
                if (string.IsNullOrEmpty(fileName))
                {
                    return null;
                }
                return AddRule(fileName);
            }
        }

        /// <summary>
        /// Removes every entry with that exact name, including stale ones; the name comparison is
        /// case-sensitive.
        /// </summary>
        public bool RemoveRule(string fileName)
        {
            bool removed = false;
            lock(m_rulesLock)
            {
                List<LmiRuleInFile> lstRemove = new List<LmiRuleInFile>();

                foreach (LmiRuleInFile rf in m_rules)
                {
                    if (rf.FileName == fileName)
                    {
                        lstRemove.Add(rf);
                        removed = true;
                    }
                }

                // Removal happens in a second pass because a list cannot be modified while it is
                // being enumerated.
                foreach (LmiRuleInFile rfRemove in lstRemove)
                {
                    m_rules.Remove(rfRemove);
                }
            }

            return removed;
        }

        internal void ClearCompiledCode(Func<string, bool> predicate)
        {
            // Make a copy of the rules to avoid a deadlock below
            List<LmiRuleInFile> currentRules;
            lock (m_rulesLock)
            {
                currentRules = new List<LmiRuleInFile>(m_rules);
            }

            // The predicate and the setter run without the lock held.
            foreach (LmiRuleInFile rf in currentRules)
            {
                if (!String.IsNullOrEmpty(rf.AssemblyName) && predicate(rf.FileName))
                {
                    // Set AssemblyName to empty string: The rule is not compiled yet...
                    rf.AssemblyName = String.Empty;
                }
            }
        }

        public void Clear()
        {
            lock(m_rulesLock)
            {
                m_rules.Clear();
            }
        }

        public static string CannotFindRuleFileMessage(string caller, string ruleName)
        {
            return string.Format(CultureInfo.CurrentCulture, ExceptionMsgs.RunExternalRuleCannotFindTheRuleFile, caller, ruleName);
        }

        internal static string CannotFindRuleFileFromDocumentMessage(string caller, string ruleName, Document doc)
        {
            // A null document gives an empty document name in the message.
            string docName = (doc != null) ? CadDocUtil.DisplayNameExt(doc) : "";

            return string.Format(CultureInfo.CurrentCulture, ExceptionMsgs.RunExternalRuleCannotFindTheRuleFileFromDocument, caller, ruleName, docName);
        }
    }
}
