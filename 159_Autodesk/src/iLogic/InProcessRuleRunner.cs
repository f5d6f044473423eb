using System;

namespace iLogic
{
    /// <summary>
    /// Runs a rule for the automation API as a client operation of the host: the host raises
    /// OnClientOperation around it, and its After phase runs the rule (see the other part of this
    /// class in iLogicAutomationApi.cs) and writes the rule's result into the context.
    /// </summary>
    internal partial class InProcessRuleRunner
    {
        internal int RunRule(Inventor.Document doc, string ruleName, bool isExternal, Inventor.NameValueMap ruleArguments)
        {
            Inventor.NameValueMap context = _iLogicCentral.InventorServerObject.TransientObjects.CreateNameValueMap();
            context.Add(DocumentKey, doc);
            context.Add(RuleNameKey, ruleName);
            context.Add(IsExternalKey, isExternal);
            if (ruleArguments != null)
                context.Add(RuleArgumentsKey, ruleArguments);

            _operationEvents.OnClientOperation += OnClientOperation;
            try
            {
                _operationEvents.RunClientOperation(ClientId, OperationName, context);
            }
            finally
            {
                _operationEvents.OnClientOperation -= OnClientOperation;
            }
            return Convert.ToInt32(context.Value[ResultKey]);
        }
    }
}
