using System;
using System.Text;
using Autodesk.iLogic.Core;
using Inventor;

namespace iLogic
{
    /// <summary>
    /// Writes a parameter's new name into the rules of its document before the host renames it:
    /// each place in a rule's code (not in strings or comments) where the old name stands as a
    /// whole name. The rule's built code is dropped, so that it is built again from the new text.
    /// Plain VB rules do not name parameters directly and are left as they are.
    /// </summary>
    internal class RuleVisitorElemRename : IRuleVisitor
    {
        private readonly iLogicCentral m_central;
        private readonly string m_oldName;
        private readonly string m_newName;

        /// <param name="oldName">The name to replace; empty for the parameter's own name.</param>
        internal RuleVisitorElemRename(iLogicCentral central, Parameter param, string oldName, string newName)
        {
            m_central = central;
            m_oldName = string.IsNullOrEmpty(oldName) ? param.Name : oldName;
            m_newName = newName;
        }

        public bool WantParentDocs() { return false; }

        public bool WantSuppressed() { return true; }

        public bool NoMorePlease() { return false; }

        public int VisitRule(ILmiRule rule, Document doc)
        {
            if (string.IsNullOrEmpty(m_newName) || m_oldName == m_newName || rule.RuleOptions.IsStraightVb)
                return 0;
            string text = rule.RuleText;
            string renamed = RenameInCode(text, m_oldName, m_newName);
            if (renamed == text)
                return 0;
            rule.RuleText = renamed;
            rule.RuleExecText = string.Empty;
            return 0;
        }

        internal static string RenameInCode(string text, string oldName, string newName)
        {
            var output = new StringBuilder(text.Length);
            var commentState = new VbCommentState(false, false);
            char lookBack = ' ';
            int kc = 0;
            while (kc < text.Length)
            {
                char c = text[kc];
                char state = c;
                commentState.AddNextChar(ref state, kc);
                if (commentState.InCode() && !StringUtil.IsCharOfCadParam(lookBack, true)
                    && string.CompareOrdinal(text, kc, oldName, 0, oldName.Length) == 0
                    && (kc + oldName.Length == text.Length || !StringUtil.IsCharOfCadParam(text[kc + oldName.Length], false)))
                {
                    output.Append(newName);
                    kc += oldName.Length;
                    lookBack = oldName[oldName.Length - 1];
                    continue;
                }
                output.Append(c);
                lookBack = c;
                kc++;
            }
            return output.ToString();
        }
    }

    /// <summary>
    /// Takes a deleted parameter out of the parameter lists of the rules that use it, in its
    /// document and in the documents that reference it.
    /// </summary>
    internal class RuleVisitorElemDelete : IRuleVisitor
    {
        private readonly iLogicCentral m_central;
        private readonly Parameter m_param;

        internal RuleVisitorElemDelete(iLogicCentral central, object entity)
        {
            m_central = central;
            m_param = entity as Parameter;
        }

        public bool WantParentDocs() { return true; }

        public bool WantSuppressed() { return true; }

        public bool NoMorePlease() { return m_param == null; }

        public int VisitRule(ILmiRule rule, Document doc)
        {
            if (m_param != null)
                rule.DeleteParam(m_param, doc, m_central.InventorServerObject);
            return 0;
        }
    }
}
