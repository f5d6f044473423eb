using System.Runtime.InteropServices;
using Autodesk.iLogic.Core;
using Autodesk.iLogic.Core.LogWrapper;
using Autodesk.iLogic.Core.RuleProcessing;
using Inventor;
using iLogic.RuleStorage;

namespace iLogic
{
    /// <summary>
    /// A document rule as the automation API hands it out; RunFromAuto runs it at once, as
    /// RunRuleDirect asks.
    /// </summary>
    [ComVisible(true)]
    public class iLogicAutoRule : Autodesk.iLogic.Interfaces.iLogicRule
    {
        private readonly Document m_doc;
        private readonly InventorServerObject m_server;

        internal iLogicAutoRule(RuleInDocument rule, Document doc, InventorServerObject server)
        {
            RuleInDocument = rule;
            m_doc = doc;
            m_server = server;
        }

        internal RuleInDocument RuleInDocument { get; }

        public string Name => RuleInDocument.Name;

        /// <summary>
        /// Runs the rule now, also when rules would otherwise be delayed, in its own document.
        /// </summary>
        internal int RunFromAuto(iLogicCentral iLogicCentral, NameValueMap ruleArguments)
        {
            RuleContextLogger.EnterExplicitRun(m_doc);
            try
            {
                var runner = new RuleVisitorRunner(iLogicCentral, null, m_doc, false, false)
                {
                    RunImmediately = true,
                    RuleArguments = ruleArguments
                };
                return runner.VisitRule(RuleInDocument, m_doc);
            }
            finally
            {
                RuleContextLogger.ExitCurrentContext();
            }
        }
    }
}
