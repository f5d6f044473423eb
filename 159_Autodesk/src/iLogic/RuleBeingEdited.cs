/*
 * Holds an editable copy of a rule's text and options and writes it back on request. The setters
 * raise change flags only when the new value differs. Changed compares the buffered copy with the
 * rule's current stored values. CommitChanges writes the flagged parts to the rule, sends
 * dependency and suppression notices for document rules, then clears both flags.
 */
using System;
using Inventor;
using iLogic.Utility;
using iLogic.RuleStorage;
using Autodesk.iLogic.Core.Resources;
using Autodesk.iLogic.Core;
using Autodesk.iLogic.Core.RuleProcessing;
using Autodesk.iLogic.Core.LogWrapper;

namespace iLogic
{
    class RuleBeingEdited
    {
        ILmiRule m_rule;
        string m_ruleText;
        RuleOptions m_ruleOpts;
        /// <summary>
        /// Set by the RuleText setter and cleared only by CommitChanges.
        /// </summary>
        bool m_ruleChanged;
        /// <summary>
        /// Set by the RuleOptions setter and cleared only by CommitChanges.
        /// </summary>
        bool m_optsChanged;

        internal bool RuleChanged => m_ruleChanged;

        internal RuleBeingEdited(ILmiRule rule)
        {
            m_rule = rule;
            m_ruleText = rule.RuleText;
            m_ruleOpts = rule.RuleOptions;
        }

        internal ILmiRule Rule { get => m_rule; set => m_rule = value; }

        public string RuleText { get => m_ruleText;
            set
            {
                if ( value != m_ruleText )
                {
                    m_ruleText = value;
                    m_ruleChanged = true;
                }
            }
        }

        public RuleOptions RuleOptions { get => m_ruleOpts;
            set
            {
                if ( ! value.IsEqualTo(m_ruleOpts) )
                {
                    m_ruleOpts = value;
                    m_optsChanged = true;
                }
            }
        }

        public bool IsExternal => m_rule is LmiRuleInFile;

        public bool CanHaveRibbonIcons
        {
            get
            {
                var rif = m_rule as LmiRuleInFile;
                return rif != null && LmiRuleInFile.ShouldBeShownAsCommand(rif.FileName);
            }
        }

        public string Filename
        {
            get
            {
                var rif = m_rule as LmiRuleInFile;
                if (rif != null) return rif.FileName;
                return null;
            }
        }

        /// <summary>
        /// Differs from RuleChanged: it compares against the rule's live values, so edits that were
        /// reverted report no change. For example, "a\r\nb" against "a\nb" counts as equal.
        /// </summary>
        internal bool Changed(StringComparison comparison)
        {
            // Compare rule text by ignoring different line endings (\r\n vs. \n).
            if (!StringUtil.StringEqualsIgnoreLineEndings(m_ruleText, m_rule.RuleText, comparison))
            {
                return true;
            }

            if (!m_ruleOpts.IsEqualTo(m_rule.RuleOptions))
            {
                return true;
            }

            return false;
        }

        internal void CommitChanges()
        {
            if (m_ruleChanged)
            {
                m_rule.RuleText = m_ruleText;
                if ((m_rule as RuleInDocument) is RuleInDocument ruleInDocument)
                {
                    string internalName = null;
                    // If reading the internal name fails, the failure is swallowed and the
                    // dependency notice is skipped.
                    try { internalName = ruleInDocument.Document.InternalName; } catch { }
                    if (internalName != null)
                    {
                        RuleDependencyManager.OnInternalRuleModified(internalName, m_rule.Name);
                    }
                }
            }
            m_ruleChanged = false;
            if (m_optsChanged)
            {
                // The check runs before the assignment below, since after it both sides would
                // match. The notice goes out only when the suppression state actually flips.
                if (m_rule.RuleOptions.IsSuppressed != m_ruleOpts.IsSuppressed)
                {
                    if (m_rule is RuleInDocument rid)
                    {
                        IlogicBrowserNodeOperations.RuleSuppressNotify(rid.Document, rid.Name, m_ruleOpts.IsSuppressed);
                    }
                }
                m_rule.RuleOptions = m_ruleOpts;
            }
            m_optsChanged = false;
        }
    }
}
