/*
 * Activates the add-in against a desktop host built on a HostEvents recorder, then raises host
 * events by invoking the handlers the add-in attached, and watches a parameter store to see which
 * rules ran. Each test gets its own part, store and temporary folder from the constructor. Dispose
 * deactivates the add-in and deletes the folder. Rules are written into the part and listed for
 * one event through ListRuleForEvent before that event is raised. The xUnit collection keeps these
 * tests from running in parallel with the others that share iLogicCentral.Instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using RulesOnEvents = Autodesk.iLogic.Core.EventsFireRules.Model.RulesOnEvents;
using RulesOnEvent = Autodesk.iLogic.Core.EventsFireRules.Model.RulesOnEvent;
using RuleOnEvent = Autodesk.iLogic.Core.EventsFireRules.Model.RuleOnEvent;
using Inventor;
using iLogic;
using iLogic.InventorEvents;
using iLogic.RuleStorage;
using Xunit;

namespace Autodesk.iLogic.Core.Tests
{
    /// <summary>
    /// Rules run by the host's document events once the add-in listens to them: the rules that a
    /// document lists for its opening and closing, and the global rules listed for every part.
    /// </summary>
    [Collection("iLogicCentral")]
    public class ApplicationEventsTests : IDisposable
    {
        /// <summary>
        /// Holds the handlers the add-in attaches to host events, by event name, so tests can fetch
        /// and invoke them or find that none remain.
        /// </summary>
        private readonly HostEvents _events = new HostEvents();
        /// <summary>
        /// Backing values of the part's parameters: a rule that assigns Width leaves an entry
        /// "Width.Expression" such as "10 ul", while "Width" holds the numeric 3.0 until a rule
        /// changes it.
        /// </summary>
        private readonly Dictionary<string, object> _store = new Dictionary<string, object>();
        /// <summary>
        /// A folder unique to each test instance, for the template file and external rule files.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "iLogicAppEvents" + Guid.NewGuid().ToString("N"));
        private readonly PartDocument _part;
        private readonly ApplicationAddInServer _addIn;

        public ApplicationEventsTests()
        {
            Directory.CreateDirectory(_folder);
            // The part carries one parameter, Width, in unit "ul" with value 3.0, backed by
            // _store.
            _part = Host.NewPart("/parts/Plate.ipt", _events, Host.WithReferenceKey(RuleParameterTests.NewParameter("Width", "ul", 3.0, _store)));
            Application app = Host.NewDesktopApplication(_events);
            // The site answers only for the application, and any other member throws, so an
            // unexpected call fails the test.
            var site = HostObject.Create<ApplicationAddInSite>((name, args) =>
                name == "get_Application" ? app : throw new NotSupportedException(name));
            // The add-in type is found by name at run time and made with its parameterless
            // constructor, and true makes a missing type throw instead of giving null.
            _addIn = (ApplicationAddInServer)Activator.CreateInstance(Type.GetType("Autodesk.iLogic.Core.iLogicAddIn, Autodesk.iLogic.Core", true));
            _addIn.Activate(site, true);
        }

        public void Dispose()
        {
            // Deactivation comes first so the add-in detaches from the host, and then the folder
            // is removed with everything in it.
            _addIn.Deactivate();
            Directory.Delete(_folder, true);
        }

        private void ListRuleForEvent(InventorEventCode eventCode, string ruleName, string ruleText)
        {
            // The rule is stored in the part without running it, and saving the event model into
            // the part is what lists it for the one event code.
            DocumentRuleListUtil.AddRuleWithoutRunning(_part, ruleName, ruleText, "", new RuleOptions(), true);
            var model = new RulesOnEvents(InventorDocumentTypes.None);
            var onEvent = new RulesOnEvent(eventCode);
            onEvent.Rules.Add(new RuleOnEvent(ruleName, true, false));
            model.RulesCollection.Add(onEvent);
            new EventsRulesStorage(_part).Save(model);
        }

        private void Open()
        {
            // The open event is raised at the before timing and then the after timing, with no
            // context map, as the two calls a single opening produces.
            var open = _events.Handler<ApplicationEventsSink_OnOpenDocumentEventHandler>("OnOpenDocument");
            open(_part, _part.FullDocumentName, EventTimingEnum.kBefore, null, out HandlingCodeEnum _);
            open(_part, _part.FullDocumentName, EventTimingEnum.kAfter, null, out HandlingCodeEnum _);
        }

        [Fact]
        public void OpeningADocumentRunsTheRulesItListsForOpening()
        {
            ListRuleForEvent(InventorEventCode.AfterDocOpen, "OnOpen", "Width = 10\r\n");

            Open();

            // The rule's assignment is stored in the parameter's own unit, so 10 becomes "10 ul".
            Assert.Equal("10 ul", _store["Width.Expression"]);
        }

        [Fact]
        public void ANewDocumentRunsItsNewDocumentRulesAndKeepsItsTemplateForTheSecurityCheck()
        {
            ListRuleForEvent(InventorEventCode.AfterDocNew, "OnNew", "Width = 4\r\n");
            // With rule inspection on, the add-in records the template of each new document for a
            // later security check.
            iLogicCentral.Instance.CommonSettings.RuleInspectionEnabled = true;
            string template = Path.Combine(_folder, "Standard.ipt");
            File.WriteAllText(template, "");
            var values = new Dictionary<string, object> { { "TemplateFileName", template } };
            // The before-timing context carries the template path, and because Context copies the
            // dictionary, clearing values afterwards leaves beforeContext unchanged.
            NameValueMap beforeContext = Context(values);
            values.Clear();
            // The after-timing context carries only a reason.
            values["Reason"] = "FromAssembly";

            var raise = _events.Handler<ApplicationEventsSink_OnNewDocumentEventHandler>("OnNewDocument");
            raise(_part, EventTimingEnum.kBefore, beforeContext, out HandlingCodeEnum _);
            raise(_part, EventTimingEnum.kAfter, Context(values), out HandlingCodeEnum _);

            Assert.Equal("4 ul", _store["Width.Expression"]);
            // The template is recorded under the part's internal name with the full path that was
            // given.
            Assert.True(Security.NewDocumentManager.TryGetTemplateFileInfo(_part.InternalName, out var info));
            Assert.Equal(template, info.TemplateFilePath);
        }

        /// <summary>
        /// The context of an event: its values by name, read through the indexed property Value.
        /// </summary>
        private static NameValueMap Context(Dictionary<string, object> values)
        {
            // The copy fixes the map's contents at this call, so later edits to the caller's
            // dictionary don't reach it.
            var copy = new Dictionary<string, object>(values);
            // The map gives values through its Value property, an object indexed by name, where an
            // absent name reads as null and any other member throws.
            var byName = HostObject.Create<NameValueMapValues>((name, args) =>
                name == "get_Item" ? (copy.TryGetValue((string)args[0], out object v) ? v : null) : throw new NotSupportedException(name));
            return HostObject.Create<NameValueMap>((name, args) =>
                name == "get_Count" ? copy.Count : name == "get_Value" ? (object)byName : throw new NotSupportedException(name));
        }

        [Fact]
        public void ClosingRunsTheCloseRulesAndDropsTheDocumentsHandlers()
        {
            // A rule listed for body changes makes the open attach a surface-body handler to the
            // part, and the close must detach it.
            ListRuleForEvent(InventorEventCode.PartBodyChanged, "OnBody", "Width = 5\r\n");
            Open();
            Assert.NotNull(_events.Handler<PartEventsSink_OnSurfaceBodyChangedEventHandler>("OnSurfaceBodyChanged"));
            // A second model, listing the close rule, is saved into the part.
            ListRuleForEvent(InventorEventCode.DocClose, "OnClose", "Width = 8\r\n");

            var close = _events.Handler<ApplicationEventsSink_OnCloseDocumentEventHandler>("OnCloseDocument");
            // Only the before timing is raised, and the close rule runs there while the document
            // object is still handed over.
            close(_part, _part.FullDocumentName, EventTimingEnum.kBefore, null, out HandlingCodeEnum _);

            Assert.Equal("8 ul", _store["Width.Expression"]);
            // Once the close detaches the body handler, the recorder has none left for that event
            // and gives null.
            Assert.Null(_events.Handler<PartEventsSink_OnSurfaceBodyChangedEventHandler>("OnSurfaceBodyChanged"));
        }

        [Fact]
        public void APartOpenedAgainListensToItsBodyChangesOnce()
        {
            ListRuleForEvent(InventorEventCode.PartBodyChanged, "OnBody", "Width = 5\r\n");

            Open();
            // The second open must not attach a second handler, or one body change would run the
            // rule twice.
            Open();

            Assert.Single(_events.Handler<PartEventsSink_OnSurfaceBodyChangedEventHandler>("OnSurfaceBodyChanged").GetInvocationList());
        }

        [Fact]
        public void ADocumentOpenedAgainListensToItsPropertyChangesOnce()
        {
            ListRuleForEvent(InventorEventCode.AfterAnyiPropertyChange, "OnProps", "Width = 10\r\n");

            Open();
            Open();

            // Property changes behave the same way, with a single handler in the invocation list
            // after two opens.
            Assert.Single(_events.Handler<DocumentEventsSink_OnChangeEventHandler>("OnChange").GetInvocationList());
        }

        [Fact]
        public void AfterTheCloseTheNewDocumentsTemplateIsForgottenThoughTheDocumentIsGone()
        {
            // Registers a template for the part directly, without raising a new-document event.
            Security.NewDocumentManager.AddDocument(_part.InternalName, Path.Combine(_folder, "Standard.ipt"));

            // At the after timing the host hands no document: it is closed.
            var close = _events.Handler<ApplicationEventsSink_OnCloseDocumentEventHandler>("OnCloseDocument");
            close(_part, _part.FullDocumentName, EventTimingEnum.kBefore, null, out HandlingCodeEnum _);
            close(null, _part.FullDocumentName, EventTimingEnum.kAfter, null, out HandlingCodeEnum _);

            // The entry is gone even though the after call handed no document object.
            Assert.False(Security.NewDocumentManager.TryGetTemplateFileInfo(_part.InternalName, out _));
        }

        [Fact]
        public void GlobalRulesRunForEveryPartUnlessRulesOnEventsAreOff()
        {
            // An external rule file named Widen in the temporary folder, which is added to the
            // external rule folders so the rule can be found by that name.
            File.WriteAllText(Path.Combine(_folder, "Widen.iLogicVb"), "Width = 7\r\n");
            iLogicCentral central = iLogicCentral.Instance;
            central.CommonSettings.ExternalRuleDirs.Add(_folder);
            // A global model for parts that runs the external rule Widen after a document opens.
            var forParts = new RulesOnEvents(InventorDocumentTypes.Part);
            var onOpen = new RulesOnEvent(InventorEventCode.AfterDocOpen);
            onOpen.Rules.Add(new RuleOnEvent("Widen", false, false));
            forParts.RulesCollection.Add(onOpen);
            central.GlobalRulesOnEventsManager.EnsureGlobalRules().Add(forParts);
            CommonSettings settings = central.CommonSettings;

            // With rules on events turned off, the open runs nothing and Width keeps its 3.0.
            settings.RulesOnEventsEnabled = false;
            Open();
            Assert.Equal(3.0, _store["Width"]);

            // The part holds no iLogic data: only the global rules run for it.
            settings.RulesOnEventsEnabled = true;
            // Once turned back on, the same open runs Widen and the expression becomes "7 ul".
            Open();
            Assert.Equal("7 ul", _store["Width.Expression"]);
        }
    }
}
