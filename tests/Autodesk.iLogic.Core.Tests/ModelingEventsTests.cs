/*
 * Tests of how the started add-in handles the host's parameter events. Each test builds a part
 * with one parameter, Width, whose value and expression the tests read back from _store under
 * "Width" and "Width.Expression". The add-in is activated against a desktop application that
 * shares _events, and the tests then fetch its handlers from _events by event name and call them
 * the way the host would. The shared "iLogicCentral" collection keeps these tests from running in
 * parallel with others that use the same central instance, and Dispose deactivates the add-in
 * after every test.
 */
using System;
using System.Collections.Generic;
using Autodesk.iLogic.Interfaces;
using Inventor;
using iLogic;
using iLogic.RuleStorage;
using Xunit;

namespace Autodesk.iLogic.Core.Tests
{
    /// <summary>
    /// The host's modeling events as the started add-in handles them: a parameter's new value
    /// runs the rules that use it, a rename is written into the rules, a deletion leaves their
    /// parameter lists; and the count of parameters that rules use.
    /// </summary>
    [Collection("iLogicCentral")]
    public class ModelingEventsTests : IDisposable
    {
        private readonly HostEvents _events = new HostEvents();
        private readonly Dictionary<string, object> _store = new Dictionary<string, object>();
        private readonly Parameter _width;
        private readonly PartDocument _part;
        private readonly ApplicationAddInServer _addIn;

        public ModelingEventsTests()
        {
            // The plain parameter holds the real state; the wrapper below only changes how it
            // identifies itself.
            Parameter width = RuleParameterTests.NewParameter("Width", "ul", 3.0, _store);
            // GetReferenceKey writes the UTF-8 bytes of "Width" into its out argument args[0], and
            // Type reports a model parameter; every other member is forwarded by reflection to the
            // plain parameter.
            _width = HostObject.Create<Parameter>((name, args) =>
            {
                switch (name)
                {
                    case "GetReferenceKey": args[0] = System.Text.Encoding.UTF8.GetBytes("Width"); return null;
                    case "get_Type": return ObjectTypeEnum.kModelParameterObject;
                    default: return typeof(Parameter).GetMethod(name).Invoke(width, args);
                }
            });
            _part = Host.NewPart("/parts/Plate.ipt", _events, _width);
            Application app = Host.NewDesktopApplication(_events);
            var site = HostObject.Create<ApplicationAddInSite>((name, args) =>
                name == "get_Application" ? app : throw new NotSupportedException(name));
            // Passing true makes a missing type throw here instead of returning null and failing
            // later inside Activate.
            Type addInType = Type.GetType("Autodesk.iLogic.Core.iLogicAddIn, Autodesk.iLogic.Core", true);
            _addIn = (ApplicationAddInServer)Activator.CreateInstance(addInType);
            _addIn.Activate(site, true);
        }

        public void Dispose()
        {
            _addIn.Deactivate();
        }

        private RuleInDocument Add(string name, string text, RuleOptions options = null)
        {
            // Adds the rule to _part without running it; a null options argument becomes default
            // RuleOptions, which fire on parameter changes.
            return DocumentRuleListUtil.AddRuleWithoutRunning(_part, name, text, "", options ?? new RuleOptions(), true);
        }

        /// <summary>
        /// A one-entry map: its names indexer returns entryName for any index, its item is value,
        /// and any other member throws so an unexpected call fails the test.
        /// </summary>
        private static NameValueMap Context(string entryName, object value = null)
        {
            var names = HostObject.Create<NameValueMapNames>((name, args) => name == "get_Item" ? entryName : throw new NotSupportedException(name));
            return HostObject.Create<NameValueMap>((name, args) =>
            {
                switch (name)
                {
                    case "get_Count": return 1;
                    case "get_Name": return names;
                    case "get_Item": return value;
                    default: throw new NotSupportedException(name);
                }
            });
        }

        private void RaiseParameterChange(EventTimingEnum timing, NameValueMap context)
        {
            // The handler is called with the same part and parameter objects the rules were added
            // to, and the add-in must report the event as handled.
            var raise = _events.Handler<ModelingEventsSink_OnParameterChangeEventHandler>("OnParameterChange");
            raise(_part, _width, timing, context, out HandlingCodeEnum handling);
            Assert.Equal(HandlingCodeEnum.kEventHandled, handling);
        }

        [Fact]
        public void NewValueRunsTheRulesThatUseTheParameterOnce()
        {
            Add("Double", "Width = Width * 2\r\n");
            Add("Quiet", "Width = 100\r\n", new RuleOptions { DoNotFireOnParamChange = true });

            // At kBefore no rule may run yet, so the stored value is still 3.0.
            RaiseParameterChange(EventTimingEnum.kBefore, Context("Value"));
            Assert.Equal(3.0, _store["Width"]);
            RaiseParameterChange(EventTimingEnum.kAfter, Context("Value"));

            // Double runs exactly once: 3 × 2 = 6. A second run would give 12, and if Quiet had
            // fired the result would have been based on 100.
            Assert.Equal("6 ul", _store["Width.Expression"]);
        }

        [Fact]
        public void NoRuleRunsWhileAutomaticRunsAreOff()
        {
            Add("Double", "Width = Width * 2\r\n");
            // This is a setting on the shared singleton, which is why the test belongs to the
            // shared collection.
            iLogicCentral.Instance.AutoRuleRunDisabled = true;

            RaiseParameterChange(EventTimingEnum.kAfter, Context("Value"));

            // No rule wrote the parameter, so the expression key was never created.
            Assert.False(_store.ContainsKey("Width.Expression"));
        }

        [Fact]
        public void RenameIsWrittenIntoTheRuleCodeAndTheForms()
        {
            // The text holds the parameter as code, inside a comment, inside a string and as part
            // of a longer name; only the code use may change.
            Add("Double", "Width = Width * 2 ' Width\r\nMsgBox(\"Width\")\r\nWidthX = 1\r\n");
            var glue = new RecordingGlue();
            iLogicCentral.Instance.UiBuilderGlue = glue;

            // the new name stands in the second entry, after the value
            var entries = new[] { "Value", "Name" };
            // The names indexer is 1-based, so index 2 gives "Name"; the item is "Breadth" for
            // that key or index and 4.0 otherwise.
            var names = HostObject.Create<NameValueMapNames>((name, args) => name == "get_Item" ? entries[(int)args[0] - 1] : throw new NotSupportedException(name));
            var context = HostObject.Create<NameValueMap>((name, args) =>
                name == "get_Count" ? 2 : name == "get_Name" ? (object)names
                : name == "get_Item" ? (Equals(args[0], "Name") || Equals(args[0], 2) ? "Breadth" : (object)4.0) : throw new NotSupportedException(name));

            // The rename is applied on the kBefore notification.
            RaiseParameterChange(EventTimingEnum.kBefore, context);

            RuleInDocument rule = new DocumentRuleList(_part).GetRuleByName("Double");
            // Only the leading assignment is renamed; the comment, the string literal and WidthX
            // keep "Width".
            Assert.Equal("Breadth = Breadth * 2 ' Width\r\nMsgBox(\"Width\")\r\nWidthX = 1\r\n", rule.RuleText);
            // The forms glue is told the old and the new name.
            Assert.Equal("Width>Breadth", glue.Renamed);
        }

        [Fact]
        public void DeletedParameterLeavesTheRulesParameterLists()
        {
            RuleInDocument rule = Add("Double", "Width = Width * 2\r\n");
            // Counts the parameters that the part's rules use; here Width is the only one, used by
            // Double.
            var counter = new RuleParameterCounter(iLogicCentral.Instance.InventorServerObject, false, false);
            counter.GetUsedParams(_part);
            Assert.Equal(1, counter.ParameterCount);
            Assert.True(rule.HasParam(_width, _part, iLogicCentral.Instance.InventorServerObject));

            var delete = _events.Handler<ModelingEventsSink_OnDeleteEventHandler>("OnDelete");
            // The deletion is raised at kBefore with no context map, and its handling code is not
            // checked.
            delete(_part, _width, EventTimingEnum.kBefore, null, out HandlingCodeEnum _);

            Assert.False(rule.HasParam(_width, _part, iLogicCentral.Instance.InventorServerObject));
            counter.GetUsedParams(_part);
            // After the deletion the rule no longer lists Width, so a fresh count finds none.
            Assert.Equal(0, counter.ParameterCount);
        }

        /// <summary>
        /// Records the last rename as "old&gt;new"; any attempt to create a form throws and fails
        /// the test.
        /// </summary>
        private class RecordingGlue : UiBuilderGlue
        {
            internal string Renamed;

            public void RenameParameter(Document doc, string oldName, string newName)
            {
                Renamed = oldName + ">" + newName;
            }

            public IiLogicForm CreateFormObjectForRuleCode(Document doc, Application app)
            {
                throw new NotSupportedException();
            }
        }
    }
}
