using System;
using System.Collections;
using System.Collections.Generic;

namespace iLogic.RuleStorage
{
    /// <summary>
    /// The rules stored in one document, in the order of the document's rule name list. Each rule
    /// has its own attribute set, named by the list.
    /// </summary>
    class DocumentRuleList : IEnumerable<RuleInDocument>
    {
        readonly Inventor.Document m_doc;
        readonly DocAttributeSets m_attribSets;
        RuleNameListAttributeSet m_nameList;
        List<RuleInDocument> m_rules;

        public DocumentRuleList(Inventor.Document doc)
        {
            m_doc = doc;
            m_attribSets = new DocAttributeSets(doc);
            Refresh(true);
        }

        public Inventor.Document Document { get { return m_doc; } }

        internal RuleNameListAttributeSet RuleNameList { get { return m_nameList; } }

        internal DocAttributeSets AttributeSets { get { return m_attribSets; } }

        public int Count { get { return Rules.Count; } }

        public bool HasRules { get { return Count > 0; } }

        public RuleInDocument this[int index] { get { return Rules[index]; } }

        /// <summary>
        /// Reads the name list again; with reloadRules the rule objects are made anew on the next
        /// access as well.
        /// </summary>
        public void Refresh(bool reloadRules)
        {
            m_nameList = new RuleNameListAttributeSet(m_attribSets);
            if (reloadRules)
                m_rules = null;
        }

        List<RuleInDocument> Rules
        {
            get
            {
                if (m_rules == null)
                {
                    var rules = new List<RuleInDocument>();
                    foreach (var name in m_nameList.NameList)
                    {
                        var set = m_attribSets.FindAttributeSet(name.AttributeName, string.Empty);
                        // A name whose set is gone (for example removed by hand) is skipped.
                        if (set != null)
                            rules.Add(new RuleInDocument(set, name, m_doc, this));
                    }
                    m_rules = rules;
                }
                return m_rules;
            }
        }

        /// <summary>
        /// Finds a rule by name, ignoring case; null when there is none.
        /// </summary>
        public RuleInDocument GetRuleByName(string ruleName)
        {
            foreach (var rule in Rules)
            {
                if (string.Equals(rule.Name, ruleName, StringComparison.OrdinalIgnoreCase))
                    return rule;
            }
            return null;
        }

        public bool Rename(string oldName, string newName)
        {
            if (!new RuleNaming(this, GetRuleByName(oldName)).CheckName(newName))
                return false;
            return m_nameList.Rename(oldName, newName);
        }

        /// <summary>
        /// The name of the rule whose attribute set has the internal name; null when there is none.
        /// </summary>
        public string GetRuleNameFromInternalName(string internalName)
        {
            return m_nameList.FindInternalName(internalName)?.RuleName;
        }

        /// <summary>
        /// The name itself when no other rule has it; else a copy name made from it.
        /// </summary>
        public string EnsureUniqueName(string ruleName)
        {
            var naming = new RuleNaming(this);
            if (string.IsNullOrWhiteSpace(ruleName))
                return naming.AutoName();
            return naming.NameForCopy(ruleName);
        }

        /// <summary>
        /// Adds a new rule with the given name, which must be free; its set gets an attribute name
        /// not used in the document yet.
        /// </summary>
        internal RuleInDocument AddRule(string ruleName, bool isCodeblocks)
        {
            int number = m_nameList.Count;
            string attribName;
            do
            {
                attribName = RuleAttributeNames.RuleAttribSetName + number.ToString(System.Globalization.CultureInfo.InvariantCulture);
                number++;
            } while (m_attribSets.FindAttributeSet(attribName, string.Empty) != null);

            var nameWithAttrib = new RuleNameWithAttributeName(ruleName, attribName);
            var rule = new RuleInDocument(m_attribSets, nameWithAttrib, isCodeblocks, RuleAttributes.CurrentVersion, m_doc, this);
            m_nameList.Add(nameWithAttrib);
            m_rules = null;
            return rule;
        }

        /// <summary>
        /// Removes one rule: its name from the list and its set from the document.
        /// </summary>
        internal bool Remove(RuleInDocument rule)
        {
            bool removed = m_nameList.Remove(rule.Name);
            rule.DeleteAttributes();
            m_rules = null;
            return removed;
        }

        /// <summary>
        /// Removes every rule and the name list from the document.
        /// </summary>
        public void Clear()
        {
            foreach (var rule in Rules)
                rule.DeleteAttributes();
            m_nameList.Delete();
            m_rules = null;
        }

        public IEnumerator<RuleInDocument> GetEnumerator()
        {
            return Rules.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// Operations on the rules of a document that also keep the document's other iLogic data in step.
    /// </summary>
    static class DocumentRuleListUtil
    {
        /// <summary>
        /// The language (culture name, "en-US") that the document's rules name content center
        /// families and columns in: the language of the application the rules are written with.
        /// The document keeps no language of its own, so nothing is stored whatever
        /// storeIfMissing says.
        /// </summary>
        internal static string RuleLanguage(Inventor.Document doc, Inventor.InventorServerObject app, bool storeIfMissing)
        {
            return Autodesk.iLogic.Core.Utility.LanguageUtil.SystemLanguageName;
        }

        /// <summary>
        /// The three-letter language (all capitals, "ENG") that the document's rules name assets in.
        /// </summary>
        internal static string RuleThreeLetterLanguage(Inventor.Document doc, Inventor.InventorServerObject app, bool storeIfMissing)
        {
            return Autodesk.iLogic.Core.Utility.LanguageUtil.SystemLanguage.ToUpperInvariant();
        }

        /// <summary>
        /// Adds a rule without running it. Returns null when the name is taken or the rule cannot
        /// be stored.
        /// </summary>
        internal static RuleInDocument AddRuleWithoutRunning(Inventor.Document doc, string ruleName, string ruleText, string codeblocksData, RuleOptions ruleOptions, bool setCurrentVersion)
        {
            var ruleList = new DocumentRuleList(doc);
            if (!new RuleNaming(ruleList).CheckName(ruleName))
                return null;
            var rule = ruleList.AddRule(ruleName, !string.IsNullOrEmpty(codeblocksData));
            if (!rule.IsValid())
                return null;
            rule.RuleText = ruleText;
            if (!string.IsNullOrEmpty(codeblocksData))
                rule.CodeblocksData = codeblocksData;
            rule.RuleOptions = ruleOptions;
            if (setCurrentVersion)
                rule.SetCurrentVersion();
            return rule;
        }

        /// <summary>
        /// Adds a rule and runs it once, as a rule added in the editor is. Returns null when the
        /// rule cannot be added.
        /// </summary>
        internal static RuleInDocument AddRule(Inventor.Document doc, string ruleName, bool isCodeblocks, string ruleText, RuleOptions ruleOptions, bool setCurrentVersion, string codeblocksData)
        {
            var rule = AddRuleWithoutRunning(doc, ruleName, ruleText, isCodeblocks ? codeblocksData : null, ruleOptions, setCurrentVersion);
            if (rule == null)
                return null;
            var runner = new RuleVisitorRunner(Autodesk.iLogic.Core.iLogicCentral.Instance, null, doc, false, false) { RunImmediately = true };
            runner.VisitRule(rule, doc);
            return rule;
        }

        /// <summary>
        /// Deletes a rule of the document; the rule list is refreshed after it.
        /// </summary>
        internal static void DeleteRule(RuleInDocument rule, DocumentRuleList ruleList, Inventor.Document doc, bool notify)
        {
            ruleList.Remove(rule);
            ruleList.Refresh(true);
        }
    }
}
