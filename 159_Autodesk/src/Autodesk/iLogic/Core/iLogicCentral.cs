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
        /// Set by a program that drives rules through the automation API while it calls.
        /// </summary>
        internal bool CallingFromOutside { get; set; }

        /// <summary>
        /// True while events must not run rules.
        /// </summary>
        internal bool RulesDisabled { get; set; }

        /// <summary>
        /// True while changes (of parameters) must not run rules on their own; explicit runs and
        /// event triggers still run.
        /// </summary>
        internal bool AutoRuleRunDisabled { get; set; }

        /// <summary>
        /// The forms part of iLogic: set by the part that holds the form builder.
        /// </summary>
        internal UiBuilderGlue UiBuilderGlue { get; set; }

        internal UpdateErrorMessageDisabler UpdateErrorMessageDisabler { get; } = new UpdateErrorMessageDisabler();

        /// <summary>
        /// Lets update errors be shown again for every document.
        /// </summary>
        internal void ClearErrorDisabling()
        {
            UpdateErrorMessageDisabler.Clear();
        }

        /// <summary>
        /// The thread that made this object: the host's thread, on which rules run.
        /// </summary>
        internal int ManagedThreadId { get; } = System.Threading.Thread.CurrentThread.ManagedThreadId;

        internal CodeAssemTable CodeTable { get; } = new CodeAssemTable();

        internal ModelStatesRulesScope ModelStatesRulesScope { get; } = new ModelStatesRulesScope();

        /// <summary>
        /// The add-in that the host started; it made this object.
        /// </summary>
        internal iLogicAddIn Addin { get; set; }

        /// <summary>
        /// The automation object that the add-in hands to other programs; set by whoever makes it.
        /// </summary>
        internal Autodesk.iLogic.Interfaces.IiLogicAutomation ExternalApi { get; set; }

        internal RunningRulesList RunningRules { get; } = new RunningRulesList();

        /// <summary>
        /// The errors of the rules run in this session.
        /// </summary>
        internal RuleExceptionsLog RuleExceptionsLog { get; } = new RuleExceptionsLog();

        /// <summary>
        /// True while a rule runs.
        /// </summary>
        internal bool RuleIsRunning { get { return RunningRules.Count > 0; } }

        /// <summary>
        /// True once rules' code has been compiled and is kept (see CodeTable).
        /// </summary>
        internal bool DomainManagerLoaded { get { return CodeTable.HasCode; } }

        /// <summary>
        /// What the user does while rules run: the rules run and the commands active.
        /// </summary>
        internal UserInput UserInput { get; set; } = new UserInputState();

        /// <summary>
        /// The rule running now that collects the rules it triggers; null when none does.
        /// </summary>
        internal RuleAndTriggeredEval CurrentRuleAndTriggered { get; set; }

        private DelayedRuleRunner _delayedRuleRunner;

        internal DelayedRuleRunner DelayedRuleRunner
        {
            get { return _delayedRuleRunner ?? (_delayedRuleRunner = new DelayedRuleRunner(this)); }
        }

        private global::iLogic.Utility.CIPManager _cip;

        internal global::iLogic.Utility.CIPManager CIP
        {
            get { return _cip ?? (_cip = new global::iLogic.Utility.CIPManager(Application)); }
        }

        private InventorEvents.TransactionEventsManager _transactionEventsManager;

        internal InventorEvents.TransactionEventsManager TransactionEventsManager
        {
            get { return _transactionEventsManager ?? (_transactionEventsManager = new InventorEvents.TransactionEventsManager(InventorServerObject)); }
        }

        private InventorEventsConnector _eventsConnector;

        /// <summary>
        /// What the host's document events hand on to the rest of the rule runtime.
        /// </summary>
        internal InventorEventsConnector EventsConnector
        {
            get { return _eventsConnector ?? (_eventsConnector = new InventorEventsConnector(InventorServerObject)); }
        }

        private RuleParamsCache _ruleParamsCache;

        /// <summary>
        /// Made on first use, as it listens to the transaction events of this object.
        /// </summary>
        internal RuleParamsCache RuleParamsCache
        {
            get { return _ruleParamsCache ?? (_ruleParamsCache = new RuleParamsCache()); }
        }
    
        /// <summary>
        /// The spreadsheets that the GoExcel objects of rules have read, kept while the add-in runs.
        /// </summary>
        internal global::iLogic.GoExcelCache MyExcelCache { get; } = new global::iLogic.GoExcelCache();
    }
}
