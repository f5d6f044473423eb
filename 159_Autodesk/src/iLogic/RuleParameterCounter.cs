/*
 * Records which Inventor parameters are referenced by the rules reachable from a document, and for
 * each parameter the rules that use it and whether each use is as an output. GetUsedParams empties
 * the map and passes this visitor to DocumentRuleListTraverse. The traversal calls back into
 * VisitRule for each rule, asks WantParentDocs and WantSuppressed what to include, and
 * NoMorePlease whether to stop. VisitRule fills the map, and GetParameterNameRuleMap then flattens
 * it into a NameValueMap keyed by parameter name.
 */
using Inventor;
using System.Collections.Generic;
using System.Text;
using iLogic.RuleStorage;

namespace iLogic
{
    /// <summary>
    /// Count references to parameter names in any rules within a document / and sub documents  ( in assembly  ) (optionally suppressed rules)
    /// </summary>
    internal class RuleParameterCounter:IRuleVisitor
    {
        private InventorServerObject m_inventorServer;
        private bool m_useOutputOnly;
        private bool m_useSuppressedRules;
        /// <summary>
        /// Set once in the constructor and not refreshed, so it reflects the undo history at the
        /// moment the counter was created.
        /// </summary>
        private bool m_haveUndoneTransactions= false;

        /// <summary>
        /// Keyed by the Parameter object itself, so same-named parameters from different documents
        /// stay separate here; every qualifying reference from a visited rule appends one
        /// connection.
        /// </summary>
        private Dictionary<Parameter, List<RuleWithParameterConnection>> m_params
            = new Dictionary<Parameter, List<RuleWithParameterConnection>>();

        internal RuleParameterCounter(InventorServerObject server, bool useOutputOnly, bool useSuppressedRules)
        {
            m_inventorServer = server;
            m_useOutputOnly = useOutputOnly;
            m_useSuppressedRules = useSuppressedRules;

            m_haveUndoneTransactions = server.TransactionManager.UndoneTransactions.Count > 0;
        }

        public void GetUsedParams(Document doc)
        {
           // Clearing first keeps results from an earlier call on another document from mixing
           // into this one.
           m_params.Clear();
            DocumentRuleListTraverse.VisitAllRules(doc, 0, this, null);
        }

        public bool WantParentDocs()
        {
            return true;
        }

        public bool WantSuppressed()
        {
            return m_useSuppressedRules;

        }

        /// <summary>
        /// Visit an ILmiRule in a (possibly parent) document
        /// </summary>
        /// <param name="rule">rule to look at</param>
        /// <param name="doc">document containing rule (possibly not the cdoc visited)</param>
        /// <returns></returns>
        public int VisitRule(ILmiRule rule, Document doc)
        {
            // Rules are preprocessed only when there are no undone transactions; a nonzero
            // preprocessing status is returned to the traversal and this rule adds nothing.
            if (!m_haveUndoneTransactions)
            {
                RuleEvalStatus status = RuleRunningContext.PreProcessIfNeeded(rule, doc, null);
                if (status.status != 0)
                    return status.status;
            }

            var list = new List<CadParamWithName>();

            // A nonzero result from GetParamList skips the rule silently: VisitRule still returns
            // 0, so the traversal carries on.
            int iret = rule.GetParamList(ref list, m_inventorServer);
            if (iret == 0)
            {
                foreach (CadParamWithName paramN in list)
                {
                    // if not only our output params, or if is our output param
                    if (!m_useOutputOnly || paramN.IsOutput)
                    {
                        // When m_useOutputOnly is true, only references the rule makes as output
                        // reach this point.
                        Parameter param = paramN.CadParam;
                        if (!m_params.ContainsKey(param))
                        {
                            m_params[param] = new List<RuleWithParameterConnection>();
                        }
                        m_params[param].Add(new RuleWithParameterConnection(rule, paramN.IsOutput));
                    }

                }
            }
            return 0;
        }

        /// <summary>
        /// Always false, so the traversal is never cut short by this visitor.
        /// </summary>
        public bool NoMorePlease() { return false; }

        public int ParameterCount { get { return m_params.Count ; } }


        public void DebugPrintRulesForParameters()
        {
            foreach (Parameter param in m_params.Keys)
            {
                List<RuleWithParameterConnection>? ruleWithParameters = m_params[param];
                if (ruleWithParameters != null)
                {
                    int rwCount = ruleWithParameters.Count;
                }
            }
        }

        internal NameValueMap GetParameterNameRuleMap()
        {
            NameValueMap ret = m_inventorServer.TransientObjects.CreateNameValueMap();
            Dictionary<string, StringBuilder> byName = new Dictionary<string, StringBuilder>();
           

            if (m_params.Count > 0)
            {
                foreach (Parameter param in m_params.Keys)
                {
                    List<RuleWithParameterConnection>? ruleList = m_params[param];
                    if (ruleList!=null && ruleList.Count > 0)
                    {
                        // The first parameter seen with a given name creates the builder, and
                        // later parameters with that name append to it.
                        if (!byName.TryGetValue(param.Name, out StringBuilder? sb))
                        {
                            sb = new StringBuilder();
                            byName[param.Name] = sb;
                        }
                        foreach (RuleWithParameterConnection ruleWithParam in ruleList)
                        {
                            // Each rule is written as optional flags, then tab, name, tab; for
                            // example, a suppressed rule R1 that writes the parameter gives
                            // "so\tR1\t", and an unsuppressed input use by R2 gives "\tR2\t".
                            if (ruleWithParam.Rule.Suppressed)
                                sb.Append('s');

                            if (ruleWithParam.ParameterIsOutput)
                                sb.Append('o');

                            sb.Append('\t'); // tab
                            sb.Append(ruleWithParam.Rule.Name);
                            sb.Append('\t'); // tab
                        }
                    }
                 }
                // Keyed by parameter name; rules for parameters with the same name from
                // different documents are combined in one entry.
                foreach (KeyValuePair<string, StringBuilder> entry in byName)
                    ret.Add(entry.Key, entry.Value.ToString());
            }

            return ret;

        }

    }

    /// <summary>
    /// Immutable pairing of a rule with whether that rule uses the parameter as an output.
    /// </summary>
    internal class RuleWithParameterConnection
    {
        internal ILmiRule Rule { get; }
        internal bool ParameterIsOutput { get; }

        internal RuleWithParameterConnection(ILmiRule rule, bool isOutput)
        {
            this.Rule = rule;
            this.ParameterIsOutput = isOutput;
        }

    }
}
