/*
 * Starts the add-in the way the host does, then runs rules in a part both directly and through
 * host events. The add-in is created from its type name by reflection and activated with a site
 * whose Application is a desktop application tied to HostEvents. Rules run directly through
 * RuleRunManager, or because a test raises an event handler the add-in attached to HostEvents.
 * Each test gets a fresh part whose Width parameter starts at 3 ul and records writes in _store.
 * Dispose deactivates the add-in after every test. ListRuleForEvent adds a rule and saves an
 * events model in the part that lists it for one event, which is what the event-driven tests
 * depend on.
 */
using System;
using System.Collections.Generic;
using RulesOnEvents = Autodesk.iLogic.Core.EventsFireRules.Model.RulesOnEvents;
using RulesOnEvent = Autodesk.iLogic.Core.EventsFireRules.Model.RulesOnEvent;
using RuleOnEvent = Autodesk.iLogic.Core.EventsFireRules.Model.RuleOnEvent;
using Autodesk.iLogic.Core.RuleProcessing;
using Autodesk.iLogic.Interfaces;
using Inventor;
using iLogic;
using iLogic.InventorEvents;
using iLogic.RuleStorage;
using Xunit;

namespace Autodesk.iLogic.Core.Tests
{
    /// <summary>
    /// Rules run the way the add-in runs them once the host has started it: explicitly through
    /// the rule run manager (edit and run), and triggered by the host's events.
    /// </summary>
    [Collection("iLogicCentral")]
    public class RuleRunningTests : IDisposable
    {
        /// <summary>
        /// Shared with the part and the application, so handlers the add-in attaches can be fetched
        /// and raised here.
        /// </summary>
        private readonly HostEvents _events = new HostEvents();
        private readonly Dictionary<string, object> _store = new Dictionary<string, object>();
        private readonly PartDocument _part;
        private readonly ApplicationAddInServer _addIn;

        public RuleRunningTests()
        {
            Parameter width = RuleParameterTests.NewParameter("Width", "ul", 3.0, _store);
            // Forwards every member to width except GetReferenceKey, which hands back the UTF-8
            // bytes of "Width" through the first argument as the key.
            _part = Host.NewPart("/parts/Plate.ipt", _events, HostObject.Create<Parameter>((name, args) =>
            {
                if (name != "GetReferenceKey")
                    return typeof(Parameter).GetMethod(name).Invoke(width, args);
                args[0] = System.Text.Encoding.UTF8.GetBytes("Width");
                return null;
            }));
            Application app = Host.NewDesktopApplication(_events);
            var site = HostObject.Create<ApplicationAddInSite>((name, args) =>
                name == "get_Application" ? app : throw new NotSupportedException(name));

            // The host's part: it creates the add-in by the class name the add-in registers,
            // from the add-in's assembly, and starts it.
            Type addInType = Type.GetType("Autodesk.iLogic.Core.iLogicAddIn, Autodesk.iLogic.Core", true);
            _addIn = (ApplicationAddInServer)Activator.CreateInstance(addInType);
            _addIn.Activate(site, true);
        }

        public void Dispose()
        {
            _addIn.Deactivate();
        }

        private RuleInDocument Add(string name, string text)
        {
            return DocumentRuleListUtil.AddRuleWithoutRunning(_part, name, text, "", new RuleOptions(), true);
        }

        private void ListRuleForEvent(InventorEventCode eventCode, string ruleName, string ruleText)
        {
            Add(ruleName, ruleText);
            var model = new RulesOnEvents(InventorDocumentTypes.None);
            var onEvent = new RulesOnEvent(eventCode);
            onEvent.Rules.Add(new RuleOnEvent(ruleName, true, false));
            model.RulesCollection.Add(onEvent);
            // Saves the model into the part, where the event handling looks up which rules to run.
            new EventsRulesStorage(_part).Save(model);
        }

        [Fact]
        public void RunRuleRunsTheDocumentRuleAndSavesItsCodeAndParameters()
        {
            Add("Double", "Width = Width * 2\r\n");

            // Width is 3 ul, so "Double" makes it 6 and the stored expression "6 ul".
            int status = new RuleRunManager(_part, iLogicCentral.Instance).RunRule("Double", null);

            Assert.Equal(0, status);
            Assert.Equal("6 ul", _store["Width.Expression"]);
            RuleInDocument rule = new DocumentRuleList(_part).GetRuleByName("Double");
            // After a run the rule's stored executable text holds generated class code.
            Assert.Contains("Public Class", rule.RuleExecText);
            // The rule is no longer marked as running once RunRule returns.
            Assert.False(iLogicCentral.Instance.RunningRules.Contains(rule, _part));
            List<CadParamWithName> cached = null;
            Assert.True(iLogicCentral.Instance.RuleParamsCache.GetRuleParams(rule, ref cached));
            // The parameter cache holds exactly the one parameter the rule uses.
            Assert.Equal("Width", Assert.Single(cached).CadParam.Name);
        }

        [Fact]
        public void RuleOnAnEventRunsWhenTheHostRaisesIt()
        {
            ListRuleForEvent(InventorEventCode.AfterModelStateActivated, "OnState", "Width = 10\r\n");

            var raise = _events.Handler<ModelStateEventsSink_OnActivateModelStateEventHandler>("OnActivateModelState");
            // The before-timing call must not run the rule: Width is still the raw 3.0.
            raise(_part, null, EventTimingEnum.kBefore, null, out HandlingCodeEnum _);
            Assert.Equal(3.0, _store["Width"]);
            // The after-timing call runs it, reports the event as handled, and leaves the
            // expression "10 ul".
            raise(_part, null, EventTimingEnum.kAfter, null, out HandlingCodeEnum handling);

            Assert.Equal(HandlingCodeEnum.kEventHandled, handling);
            Assert.Equal("10 ul", _store["Width.Expression"]);
        }

        [Fact]
        public void BodyChangeRunsThePartsRulesUnlessUndoOrRedoMadeIt()
        {
            ListRuleForEvent(InventorEventCode.PartBodyChanged, "OnBody", "Width = 10\r\n");
            var manager = new PartEventsManager();
            manager.DocEventsAttach(_part);
            var raise = _events.Handler<PartEventsSink_OnSurfaceBodyChangedEventHandler>("OnSurfaceBodyChanged");
            // Builds a context map with one entry named "Undo", which marks the change as coming
            // from undo or redo.
            var names = HostObject.Create<NameValueMapNames>((name, args) => name == "get_Item" ? "Undo" : throw new NotSupportedException(name));
            var undoContext = HostObject.Create<NameValueMap>((name, args) =>
                name == "get_Count" ? 1 : name == "get_Name" ? (object)names : throw new NotSupportedException(name));

            // With the undo context the rule is skipped; with a null context it runs.
            raise(undoContext, EventTimingEnum.kAfter, out HandlingCodeEnum _);
            Assert.Equal(3.0, _store["Width"]);
            raise(null, EventTimingEnum.kAfter, out HandlingCodeEnum _);
            Assert.Equal("10 ul", _store["Width.Expression"]);

            manager.DocEventsDetach(_part);
            // Detaching removes the handler from the host events.
            Assert.Null(_events.Handler<PartEventsSink_OnSurfaceBodyChangedEventHandler>("OnSurfaceBodyChanged"));
        }

        [Fact]
        public void PropertyEditRunsThePropertyChangeRules()
        {
            ListRuleForEvent(InventorEventCode.AfterAnyiPropertyChange, "OnProps", "Width = 10\r\n");
            var manager = new DocumentEventsManager();
            manager.DocEventsAttach(_part);
            var raise = _events.Handler<DocumentEventsSink_OnChangeEventHandler>("OnChange");

            // A shape edit, even after the fact, and a property edit before the fact both leave
            // Width unchanged.
            raise(CommandTypesEnum.kShapeEditCmdType, EventTimingEnum.kAfter, null, out HandlingCodeEnum _);
            raise(CommandTypesEnum.kFilePropertyEditCmdType, EventTimingEnum.kBefore, null, out HandlingCodeEnum _);
            Assert.Equal(3.0, _store["Width"]);
            // The command type is checked as a flag: a property edit combined with a shape edit,
            // after the fact, still runs the rule.
            raise(CommandTypesEnum.kFilePropertyEditCmdType | CommandTypesEnum.kShapeEditCmdType, EventTimingEnum.kAfter, null, out HandlingCodeEnum _);
            Assert.Equal("10 ul", _store["Width.Expression"]);

            manager.DocEventsDetach(_part);
            Assert.Null(_events.Handler<DocumentEventsSink_OnChangeEventHandler>("OnChange"));
        }

        [Fact]
        public void UndoOfTheRunDropsTheRulesCachedParameters()
        {
            RuleInDocument rule = Add("Double", "Width = Width * 2\r\n");
            var central = iLogicCentral.Instance;
            new RuleRunManager(_part, central).RunRule("Double", null);
            List<CadParamWithName> cached = null;
            Assert.True(central.RuleParamsCache.GetRuleParams(rule, ref cached));
            var undo = _events.Handler<TransactionEventsSink_OnUndoEventHandler>("OnUndo");
            // Id 99 stands for an unrelated transaction; undoing it leaves the cache as it was.
            var transaction = HostObject.Create<Transaction>((name, args) => name == "get_Id" ? (object)99 : throw new NotSupportedException(name));

            undo(transaction, null, EventTimingEnum.kBefore, out HandlingCodeEnum _);
            Assert.True(central.RuleParamsCache.GetRuleParams(rule, ref cached));

            // LastTransactionId is taken as the run's transaction; undoing that one must drop the
            // cached parameters.
            int ranId = _events.LastTransactionId;
            var ran = HostObject.Create<Transaction>((name, args) => name == "get_Id" ? (object)ranId : throw new NotSupportedException(name));
            undo(ran, null, EventTimingEnum.kBefore, out HandlingCodeEnum _);
            Assert.False(central.RuleParamsCache.GetRuleParams(rule, ref cached));
        }

        [Fact]
        public void RuleThatFailsReportsItAndCanRunAgain()
        {
            var manager = new RuleRunManager(_part, iLogicCentral.Instance);
            RuleInDocument broken = Add("Broken", "Width = NoSuchThing(\r\n");
            Add("Throws", "Throw New InvalidOperationException(\"stop\")\r\n");

            // A compile error leaves the rule's executable text empty.
            Assert.Equal(RuleEvalStatus.CompileError, manager.RunRule("Broken", null));
            Assert.True(string.IsNullOrEmpty(broken.RuleExecText));
            Assert.Equal(RuleVisitorRunner.RuleRuntimeError, manager.RunRule("Throws", null));
            // The rule fails the same way on a second run, so a failure must not leave it stuck.
            Assert.Equal(RuleVisitorRunner.RuleRuntimeError, manager.RunRule("Throws", null));
            Assert.Equal(0, iLogicCentral.Instance.RunningRules.Count);
            // The log holds two entries, and the second must be the runtime failure of "Throws"
            // with its message, document path, context and exception type.
            Assert.Equal(2, iLogicCentral.Instance.RuleExceptionsLog.Count);
            ExceptionLogEntryImplementation logged = iLogicCentral.Instance.RuleExceptionsLog.Exceptions[1];
            Assert.Equal(new object[] { "Throws", "stop", "/parts/Plate.ipt", ExceptionContext.Runtime, typeof(InvalidOperationException).ToString() },
                new object[] { logged.RuleName, logged.Message, logged.DocumentPath, logged.Context, logged.ExceptionType });
            // Asking for a rule the document does not have throws instead of returning a status.
            Assert.Throws<ArgumentException>(() => manager.RunRule("Missing", null));
        }

        [Fact]
        public void SuppressedRuleIsSkippedWhenAsked()
        {
            Add("Double", "Width = Width * 2\r\n").Suppressed = true;
            var manager = new RuleRunManager(_part, iLogicCentral.Instance) { DoNotRunSuppressedRule = true };

            // A suppressed rule reports success, but Width stays at its raw 3.0 because the rule
            // did not run.
            Assert.Equal(0, manager.RunRule("Double", null));
            Assert.Equal(3.0, _store["Width"]);
        }
    }
}
