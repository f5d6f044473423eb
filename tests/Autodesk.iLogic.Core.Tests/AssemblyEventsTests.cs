/*
 * Builds an assembly document through HostObject, whose delegate answers each member call by name,
 * and drives an assembly event handler of the add-in directly. ConditionalAddDocument attaches
 * nothing to the occurrence-change event while the assembly lists no rule for suppression changes,
 * and attaches a handler once it does. Raising the event runs the rule for a "Suppressed" context
 * but not for "Replace", and RemoveDocument detaches the handler again. The add-in is activated in
 * the constructor and deactivated in Dispose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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
    /// An assembly's rules for component suppression: they run when the host reports a component
    /// of a handled assembly suppressed.
    /// </summary>
    [Collection("iLogicCentral")]
    public class AssemblyEventsTests : IDisposable
    {
        private readonly HostEvents _events = new HostEvents();
        private readonly Dictionary<string, object> _store = new Dictionary<string, object>();
        private readonly AssemblyDocument _assembly;
        private readonly ApplicationAddInServer _addIn;

        public AssemblyEventsTests()
        {
            // One parameter, Width, in unit "ul" at 3.0, backed by _store and reached through the
            // assembly's parameter list.
            Parameter width = RuleParameterTests.NewParameter("Width", "ul", 3.0, _store);
            _assembly = NewAssembly("/assemblies/Frame.iam", null, Host.WithReferenceKey(width));
            Application app = Host.NewDesktopApplication(_events);
            var site = HostObject.Create<ApplicationAddInSite>((name, args) =>
                name == "get_Application" ? app : throw new NotSupportedException(name));
            Type addInType = Type.GetType("Autodesk.iLogic.Core.iLogicAddIn, Autodesk.iLogic.Core", true);
            _addIn = (ApplicationAddInServer)Activator.CreateInstance(addInType);
            _addIn.Activate(site, true);
        }

        public void Dispose()
        {
            _addIn.Deactivate();
        }

        /// <summary>
        /// Answers the members the tests ask of an assembly here and forwards every other call by
        /// reflection to a plain host document of the assembly type. Parameters enumerate the given
        /// list, occurrences are empty, and model states and the reference key manager are null.
        /// </summary>
        internal static AssemblyDocument NewAssembly(string fullFileName, AttributeManager attributes, params Parameter[] parameters)
        {
            Document doc = Host.NewDocument(fullFileName, DocumentTypeEnum.kAssemblyDocumentObject);
            var list = HostObject.Create<Inventor.Parameters>((name, args) =>
                name == "GetEnumerator" ? parameters.ToList().GetEnumerator() : throw new NotSupportedException(name));
            var occurrences = HostObject.Create<ComponentOccurrences>((name, args) =>
                name == "GetEnumerator" ? new object[0].GetEnumerator() : name == "get_Count" ? (object)0 : throw new NotSupportedException(name));
            var definition = HostObject.Create<AssemblyComponentDefinition>((name, args) =>
                name == "get_Parameters" ? list : name == "get_Occurrences" ? (object)occurrences : name == "get_ModelStates" ? null : throw new NotSupportedException(name));
            return HostObject.Create<AssemblyDocument>((name, args) =>
            {
                switch (name)
                {
                    case "get_ComponentDefinition": return definition;
                    case "get_ReferenceKeyManager": return null;
                    case "get_AttributeManager": return attributes;
                    // The method is looked up by name on Document's interfaces first and on
                    // Document itself last, and First throws when no type declares it, so a member
                    // nothing answers fails the test.
                    default: return typeof(Document).GetInterfaces().Concat(new[] { typeof(Document) })
                        .Select(t => t.GetMethod(name)).First(m => m != null).Invoke(doc, args);
                }
            });
        }

        /// <summary>
        /// A context with one entry that has the given name and a null value, so the entry's name
        /// is what tells one occurrence change from another.
        /// </summary>
        private static NameValueMap Context(string entryName)
        {
            return HostObject.Create<NameValueMap>((name, args) =>
            {
                switch (name)
                {
                    case "get_Count": return 1;
                    case "get_Name": return entryName;
                    case "get_Item": return null;
                    default: throw new NotSupportedException(name);
                }
            });
        }

        [Fact]
        public void SuppressedComponentRunsTheAssemblysRules()
        {
            // The assembly event handler is created here directly, on the host server object of
            // the central instance.
            var assemblyEvents = new AppAssemblyEvents(iLogicCentral.Instance.InventorServerObject);
            assemblyEvents.ConditionalAddDocument(_assembly);
            // With no rule listed for the assembly, adding it attaches no handler.
            Assert.Null(_events.Handler<AssemblyEventsSink_OnOccurrenceChangeEventHandler>("OnOccurrenceChange"));

            DocumentRuleListUtil.AddRuleWithoutRunning(_assembly, "OnSuppress", "Width = 10\r\n", "", new RuleOptions(), true);
            var model = new RulesOnEvents(InventorDocumentTypes.None);
            var onEvent = new RulesOnEvent(InventorEventCode.AfterComponentSuppressionChange);
            onEvent.Rules.Add(new RuleOnEvent("OnSuppress", true, false));
            model.RulesCollection.Add(onEvent);
            new EventsRulesStorage(_assembly).Save(model);
            // Added again after the rule is listed, the assembly now gets an occurrence-change
            // handler.
            assemblyEvents.ConditionalAddDocument(_assembly);
            var raise = _events.Handler<AssemblyEventsSink_OnOccurrenceChangeEventHandler>("OnOccurrenceChange");

            // A "Replace" change isn't a suppression, so the rule doesn't run and Width stays 3.0.
            raise(_assembly, null, EventTimingEnum.kAfter, Context("Replace"), out HandlingCodeEnum _);
            Assert.Equal(3.0, _store["Width"]);
            raise(_assembly, null, EventTimingEnum.kAfter, Context("Suppressed"), out HandlingCodeEnum _);
            // A "Suppressed" change runs the rule, which sets the expression to "10 ul".
            Assert.Equal("10 ul", _store["Width.Expression"]);

            assemblyEvents.RemoveDocument(_assembly);
            // Removing the assembly detaches its handler, so none remains.
            Assert.Null(_events.Handler<AssemblyEventsSink_OnOccurrenceChangeEventHandler>("OnOccurrenceChange"));
        }
    }
}
