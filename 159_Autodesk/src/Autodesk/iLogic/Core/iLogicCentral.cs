using Autodesk.iLogic.Core.EventsFireRules.Model;
using Autodesk.iLogic.Core.RuleProcessing;
using iLogic;
using iLogic.InventorEvents;

namespace Autodesk.iLogic.Core
{
    /// <summary>
    /// The one iLogic object of a host session: the host's application object, the options, the
    /// external rules and the global event triggers. The add-in makes it when the host starts it.
    /// </summary>
    internal class iLogicCentral
    {
        internal static iLogicCentral Instance { get; private set; }

        internal iLogicCentral(Inventor.InventorServerObject server, CommonSettings settings, string globalRulesFilePath)
        {
            InventorServerObject = server;
            CommonSettings = settings;
            ExternalRules = new ExternalRuleManager();
            TransactionIds = new TransactionIdCollection();
            GlobalRulesOnEventsManager = new GlobalRulesOnEventsManager(globalRulesFilePath);
            Instance = this;
        }

        internal Inventor.InventorServerObject InventorServerObject { get; }

        internal Inventor.Application Application { get { return InventorServerObject as Inventor.Application; } }

        /// <summary>
        /// True when the host runs without user interface (the server form of the host).
        /// </summary>
        internal bool IsInventorServer { get { return !(InventorServerObject is Inventor.Application); } }

        internal CommonSettings CommonSettings { get; }

        internal ExternalRuleManager ExternalRules { get; }

        internal TransactionIdCollection TransactionIds { get; }

        internal GlobalRulesOnEventsManager GlobalRulesOnEventsManager { get; }

        /// <summary>
        /// True while iLogic runs without showing dialogs (batch runs).
        /// </summary>
        internal bool iLogicSilentOperation { get; set; }

        /// <summary>
        /// True while events must not run rules.
        /// </summary>
        internal bool RulesDisabled { get; set; }

        internal UpdateErrorMessageDisabler UpdateErrorMessageDisabler { get; } = new UpdateErrorMessageDisabler();

        internal CodeAssemTable CodeTable { get; } = new CodeAssemTable();

        internal ModelStatesRulesScope ModelStatesRulesScope { get; } = new ModelStatesRulesScope();
    }
}
