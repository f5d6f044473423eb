using System.Collections.Generic;
using Autodesk.iLogic.Core;
using Inventor;
using iLogic.RuleStorage;

namespace iLogic
{
    /// <summary>
    /// Walks the rules of a document in their listed order, then, for visitors that want them,
    /// the rules of the loaded documents that reference it (the assemblies that hold a part),
    /// each document once.
    /// </summary>
    internal static class DocumentRuleListTraverse
    {
        /// <param name="level">0 for the document itself, one more for each referencing level.</param>
        /// <param name="docsDone">The documents already walked; null to start a walk.</param>
        /// <returns>The first nonzero status a visitor returned, or 0.</returns>
        internal static int VisitAllRules(Document doc, int level, IRuleVisitor visitor, HashSet<Document> docsDone)
        {
            if (doc == null)
                return 0;
            if (docsDone == null)
                docsDone = new HashSet<Document>();
            if (!docsDone.Add(doc))
                return 0;

            int result = 0;
            foreach (RuleInDocument rule in new DocumentRuleList(doc))
            {
                if (rule.Suppressed && !visitor.WantSuppressed())
                    continue;
                int status = visitor.VisitRule(rule, doc);
                if (result == 0)
                    result = status;
                if (visitor.NoMorePlease())
                    return result;
            }

            if (!visitor.WantParentDocs())
                return result;
            DocumentsEnumerator parents = doc.ReferencingDocuments;
            if (parents == null)
                return result;
            foreach (Document parent in parents)
            {
                int status = VisitAllRules(parent, level + 1, visitor, docsDone);
                if (result == 0)
                    result = status;
                if (visitor.NoMorePlease())
                    break;
            }
            return result;
        }

        /// <summary>
        /// Runs the rules that use a changed parameter: those of its document and of the documents
        /// that reference it. Suppressed rules, rules that do not fire on parameter changes and
        /// rules already run for this change are skipped.
        /// </summary>
        /// <param name="alreadyDone">Names of the rules already run for the change; the rules run
        ///   here are added.</param>
        internal static void RunAllRules(_Document doc, Parameter param, int level, HashSet<string> alreadyDone)
        {
            var visitor = new ParamChangeRuleVisitor(iLogicCentral.Instance, param, (Document)doc, alreadyDone ?? new HashSet<string>());
            VisitAllRules((Document)doc, level, visitor, null);
        }

        private class ParamChangeRuleVisitor : IRuleVisitor
        {
            private readonly iLogicCentral m_central;
            private readonly Parameter m_param;
            private readonly Document m_changedDoc;
            private readonly HashSet<string> m_alreadyDone;
            private int m_status;

            internal ParamChangeRuleVisitor(iLogicCentral central, Parameter param, Document changedDoc, HashSet<string> alreadyDone)
            {
                m_central = central;
                m_param = param;
                m_changedDoc = changedDoc;
                m_alreadyDone = alreadyDone;
            }

            public bool WantParentDocs() { return true; }

            public bool WantSuppressed() { return false; }

            /// <summary>
            /// A rule that fails stops the rules after it.
            /// </summary>
            public bool NoMorePlease() { return m_status < 0; }

            public int VisitRule(ILmiRule rule, Document doc)
            {
                if (rule.RuleOptions.DoNotFireOnParamChange || m_alreadyDone.Contains(rule.Name))
                    return 0;
                // A rule that never ran has no parameter list yet.
                if (RuleRunningContext.PreProcessIfNeeded(rule, doc, null).status != 0)
                    return 0;
                if (!rule.HasParam(m_param, doc, m_central.InventorServerObject))
                    return 0;

                m_alreadyDone.Add(rule.Name);
                m_status = new RuleVisitorRunner(m_central, m_param, m_changedDoc, true, true).VisitRule(rule, doc);
                return m_status;
            }
        }
    }
}
