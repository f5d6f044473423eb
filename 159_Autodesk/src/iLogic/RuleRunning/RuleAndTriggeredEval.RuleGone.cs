namespace iLogic
{
    /// <summary>
    /// The handlers by which a running rule and its pending triggered rules learn that their
    /// document closes or that rules are deleted.
    /// </summary>
    partial class RuleAndTriggeredEval
    {
        protected void AddRuleGoneHandlers()
        {
            if (m_appEvents != null)
                m_appEvents.OnCloseDocument += OnCloseDocument;
            IlogicBrowserNodeOperations.InternalRuleDeleted += InternalRuleDeleted;
            IlogicBrowserNodeOperations.AllRulesDeleted += AllRulesDeleted;
        }

        protected void RemoveRuleGoneHandlers()
        {
            if (m_appEvents != null)
                m_appEvents.OnCloseDocument -= OnCloseDocument;
            IlogicBrowserNodeOperations.InternalRuleDeleted -= InternalRuleDeleted;
            IlogicBrowserNodeOperations.AllRulesDeleted -= AllRulesDeleted;
        }
    }
}
