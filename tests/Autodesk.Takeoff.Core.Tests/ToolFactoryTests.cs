/*
 * Checks the tool factory's token lookup, and how the auto takeoff, text and select tools respond
 * to viewer picks and tool bar edits. Each test builds a Host, whose fakes stand in for the core.
 * The auto takeoff processor and the commands manager write one line per call into Calls, and the
 * tools manager's UpdateUI formats land in Formats. The selection set reads whatever list Selected
 * holds at the moment it is asked. A test drives a tool through Host.Get or through the tool's own
 * methods, then compares Calls, Formats or Grouping with the expected result.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Data;
using Autodesk.Takeoff.Core.ADRTools;
using Autodesk.Takeoff.Core.CommandHandlers;
using Autodesk.Takeoff.Core.Selection;
using Autodesk.Takeoff.DataModel.Entities;
using Autodesk.Takeoff.Interop;
using Autodesk.Takeoff.Utilities.Common;
using Xunit;

namespace Autodesk.Takeoff.Core.Tests
{
    // The tool factory hands out the tool and viewer tool of each token the commands send, and the
    // auto takeoff, text and select tools do their part of a job. The tools are singletons bound to
    // the first instance that asks, so each test here uses tools no other test asks for.
    public class ToolFactoryTests
    {
        private sealed class Host
        {
            /// <summary>
            /// One entry per auto takeoff start or command run, in call order: "search
            /// &lt;args&gt;", "single &lt;args&gt;" or "&lt;command&gt; &lt;control&gt;". Tests
            /// compare the whole sequence, so extra or missing calls show up.
            /// </summary>
            public readonly List<string> Calls = new List<string>();
            /// <summary>
            /// Every tool bar format the tools manager raises through UpdateUI, in the order
            /// raised.
            /// </summary>
            public readonly List<ToolbarFormat> Formats = new List<ToolbarFormat>();
            public readonly ToolsManager Manager = new ToolsManager();
            public readonly CompositeViewer Viewer = new CompositeViewer();
            /// <summary>
            /// Not readonly: tests swap in a new list to change the selection. The selection fake
            /// reads this field anew on each call, so the swap takes effect without rebuilding any
            /// fake.
            /// </summary>
            public List<Observable> Selected = new List<Observable>();
            /// <summary>
            /// Backing value for the processor's GroupSingleClickObjectsBy property. The fake's
            /// getter reads it and its setter writes it, so a test can see what a tool set.
            /// </summary>
            public SingleClickAutoTakeoffOption Grouping = SingleClickAutoTakeoffOption.GroupBySelection;
            public ITakeoffInstance Instance;

            public Host()
            {
                // Subscribed in the constructor, before any tool exists, so formats are recorded
                // from a tool's first use on.
                Manager.UpdateUI += (s, f) => Formats.Add(f);
                // The search and single click starts log their arguments joined by spaces. For
                // example, a pick of ("sheet-1", "42") logs "search sheet-1 42".
                IAutoTakeoffProcessor autoTakeoff = Fake<IAutoTakeoffProcessor>.Of(new Dictionary<string, object>
                {
                    { "StartSearchTakeoff", (Func<object[], object>)(a => { Calls.Add("search " + string.Join(" ", a)); return null; }) },
                    { "StartSingleClickTakeoff", (Func<object[], object>)(a => { Calls.Add("single " + string.Join(" ", a)); return null; }) },
                    { "GroupSingleClickObjectsBy", (Func<object[], object>)(a => Grouping) },
                    { "set_GroupSingleClickObjectsBy", (Func<object[], object>)(a => { Grouping = (SingleClickAutoTakeoffOption)a[0]; return null; }) },
                });
                // The selection answers with new read-only wrappers over Selected. SelectedEntity
                // keeps only the members that are takeoff entities, so a plain Observable counts
                // for SelectedObservable but not for SelectedEntity.
                ITakeoffSelectionSet selection = Fake<ITakeoffSelectionSet>.Of(new Dictionary<string, object>
                {
                    { "Provider", new SelectProvider() },
                    { "SelectedObservable", (Func<object[], object>)(a => new ReadOnlyCollection<Observable>(Selected)) },
                    { "SelectedEntity", (Func<object[], object>)(a => new ReadOnlyCollection<ITakeoffEntity>(Selected.OfType<ITakeoffEntity>().ToList())) },
                });
                // A command run logs its identifier and the Identify of its contextual tool bar
                // context. A context of any other type would make the cast throw.
                ITakeoffCommandsManager commands = Fake<ITakeoffCommandsManager>.Of(new Dictionary<string, object>
                {
                    { "ExcuteCommand", (Func<object[], object>)(a => { Calls.Add(a[0] + " " + ((ContextualToolbarADRCmdContext)a[1]).Identify); return null; }) },
                });
                // The core fake hands out the viewer and the fakes above; its event manager is a
                // fake with no answers of its own.
                ITakeoffCore core = Fake<ITakeoffCore>.Of(new Dictionary<string, object>
                {
                    { "ViewerControl", Viewer },
                    { "AutoTakeoffProcessor", autoTakeoff },
                    { "SelectionSet", selection },
                    { "TakeoffCommandsManager", commands },
                    { "TakeoffEventManager", Fake<Autodesk.Takeoff.Common.Events.ITakeoffEventManager>.Of() },
                });
                // The factory and the tools receive Instance, and everything they reach goes
                // through its TakeoffCore.
                Instance = Fake<ITakeoffInstance>.Of(new Dictionary<string, object> { { "TakeoffCore", core } });
            }

            /// <summary>
            /// Asks the factory for the token's tool, passing 0 as the second argument along with
            /// this host's instance and manager; the token's viewer tool comes back through
            /// viewerTool.
            /// </summary>
            public Tool Get(string token, out ViewerTool viewerTool)
            {
                return ToolFactory.GetTool(token, 0, Instance, Manager, out viewerTool);
            }
        }

        [Fact]
        public void TheCommandsTokensGiveTheirToolAndViewerTool()
        {
            Host host = new Host();
            ViewerTool viewerTool;

            Assert.IsType<LineShapeTool>(host.Get("SHAPEELLIPSE", out viewerTool));
            Assert.Equal(ViewerTool.ShapeEllipse, viewerTool);
            Assert.IsType<CalloutTool>(host.Get("CALLOUT5", out viewerTool));
            Assert.Equal(ViewerTool.ShapeCallOut5, viewerTool);
            Assert.IsType<RectangleZoneTool>(host.Get("TOKEN_RECTANGLEZONE", out viewerTool));
            Assert.Equal(ViewerTool.ZoneTakeOffRectangleArea, viewerTool);
            // Only the turntable's tool type is checked here, not its viewer tool.
            Assert.IsType<TurntableTool>(host.Get("TURNTABLE", out viewerTool));
            Assert.IsType<ModelTakeoffTool>(host.Get("MODELTAKEOFFTOOL", out viewerTool));
            Assert.Equal(ViewerTool.ModelTakeoffTool, viewerTool);

            // The custom scale is a viewer tool with no tool object; an unknown token is neither.
            Assert.Null(host.Get("CUSTOMSCALE", out viewerTool));
            Assert.Equal(ViewerTool.CustomScale, viewerTool);
            Assert.Null(host.Get("SHAPETOOLS_LINE", out viewerTool));
            Assert.Equal(default(ViewerTool), viewerTool);
        }

        // A pick in the viewer starts the auto takeoff of the active auto takeoff tool only.
        [Fact]
        public void AViewerPickStartsTheActiveAutoTakeoffToolsTakeoff()
        {
            Host host = new Host();
            ViewerTool viewerTool;
            // Both tools come from the same host, so they share its processor fake and its Calls
            // list.
            Tool search = host.Get("TOKEN_SEARCHTAKEOFF", out viewerTool);
            Tool single = host.Get("TOKEN_SINGLECLICKAUTOTAKEOFF", out viewerTool);

            // Setting ActiveTool to a tool's Identify is what makes that tool take the next pick.
            host.Manager.ActiveTool = search.Identify;
            host.Viewer.AutoTakeoffMediator.Fire("sheet-1", "42");
            host.Manager.ActiveTool = single.Identify;
            host.Viewer.AutoTakeoffMediator.Fire("sheet-2", "7");
            // The active tool is neither auto takeoff tool, so this third pick must log nothing.
            host.Manager.ActiveTool = "PANTOOL";
            host.Viewer.AutoTakeoffMediator.Fire("sheet-3", "9");

            // Exactly two entries. The third pick added none, and each pick was taken by one tool
            // only, not by both.
            Assert.Equal(new[] { "search sheet-1 42", "single sheet-2 7" }, host.Calls);

            // The grouping choice on the tool bar goes to the auto takeoff processor.
            single.ContextualToolbarValueChanged(ContextualToolbarControlIdentify.GroupSingleClickAutoObjectsBy, SingleClickAutoTakeoffOption.GroupByFamilyName);
            // Grouping changes only through the fake's setter, so this shows the tool wrote the
            // processor's property.
            Assert.Equal(SingleClickAutoTakeoffOption.GroupByFamilyName, host.Grouping);
        }

        // Init enables the hatch and symbol controls, so they can be edited while nothing is selected.
        [Fact]
        public void SingleClickToolIgnoresAToolbarEditWithNothingSelected()
        {
            Host host = new Host();
            // Built by reflection through its non-public constructor with this host's instance and
            // manager, so the test gets its own tool rather than going through the factory.
            Tool single = (Tool)Activator.CreateInstance(typeof(SingleClickAutoTakeoffTool), BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { host.Instance, host.Manager }, null);

            // A hatch scale of 150, set while Selected is empty.
            single.ContextualToolbarValueChanged(ContextualToolbarControlIdentify.HatchScale, 150d);

            // No command ran and no takeoff started.
            Assert.Empty(host.Calls);
        }

        [Fact]
        public void TextToolHandsItsTextSettingsToTheToolbarCommand()
        {
            Host host = new Host();
            ViewerTool viewerTool;
            Tool text = host.Get("TEXTTOOL", out viewerTool);

            // The frame colour is a text setting; the hatch angle edit that follows is not.
            text.ContextualToolbarValueChanged(ContextualToolbarControlIdentify.Text_FrameColor, 3);
            text.ContextualToolbarValueChanged(ContextualToolbarControlIdentify.HatchAngle, 30d);

            Assert.Equal(ViewerTool.TextTool, viewerTool);
            // Only the frame colour edit became a tool bar command, logged as the command
            // identifier and the control; the hatch angle edit added nothing.
            Assert.Equal(new[] { CommandIdentifiers.ContextualToolbarADRCmd + " " + ContextualToolbarControlIdentify.Text_FrameColor }, host.Calls);
        }

        // The select tool passes a control's value to the tool bar for no selection or several
        // takeoff entities, for one entity only the label and fill controls, and nothing for a mixed one.
        [Fact]
        public void SelectToolPassesToolbarValuesByTheSelectionsType()
        {
            Host host = new Host();
            ViewerTool viewerTool;
            Tool select = host.Get("SELECT", out viewerTool);
            // The cast goes through object because the compile-time types don't convert. The
            // runtime object must be an Observable, or the test fails here.
            Observable area = (Observable)(object)TakeoffEntityFactory.CreateAreaItemEntity("Floor");
            Observable count = (Observable)(object)TakeoffEntityFactory.CreateCountItemEntity("Doors");

            // Nothing selected: the value 1 is passed on.
            select.ADRSetValue(ContextualToolbarControlIdentify.HatchAngle, 1d);
            host.Selected = new List<Observable> { area };
            // One entity and a hatch control: the value 2 is not passed on.
            select.ADRSetValue(ContextualToolbarControlIdentify.HatchAngle, 2d);
            // One entity and the fill control: the value 3 is passed on.
            select.ADRSetValue(ContextualToolbarControlIdentify.FillColorPV, 3d);
            host.Selected = new List<Observable> { area, count };
            // Two takeoff entities: the value 4 is passed on.
            select.ADRSetValue(ContextualToolbarControlIdentify.HatchAngle, 4d);
            // A plain Observable is not a takeoff entity, which makes the selection mixed, so the
            // value 5 is dropped.
            host.Selected = new List<Observable> { area, new Observable() };
            select.ADRSetValue(ContextualToolbarControlIdentify.HatchAngle, 5d);

            Assert.Equal(ViewerTool.Select, viewerTool);
            // Formats holds 1, 3 and 4 in that order, so the edits with 2 and 5 raised nothing.
            Assert.Equal(new object[] { 1d, 3d, 4d }, host.Formats.Select(f => f.Value).ToArray());

            // Synchronized to one area item, the tool bar shows its colour and hatch settings.
            ((IAreaTakeoffItem)area).Color = System.Drawing.Color.FromArgb(100, 1, 2, 3);
            ((IAreaTakeoffItem)area).Hatch = new Autodesk.Takeoff.Core.Tools.Hatch.TakeoffHatch();
            // The selection fake is made to agree with the entity handed to
            // SynchronizeToSelection.
            host.Selected = new List<Observable> { area };
            // Cleared so the Single below sees only the formats from the synchronization.
            host.Formats.Clear();
            ((ITakeoffTool)select).SynchronizeToSelection((ITakeoffEntity)area);
            // The colour was set with alpha 100, but the tool bar gets alpha 255 with the same
            // red, green and blue, so the format shows it fully opaque.
            Assert.Equal(System.Drawing.Color.FromArgb(255, 1, 2, 3), host.Formats.Single(f => f.Identify == ToolbarFormat.FormatIdentify.SetValue && f.ControlIdentify == ContextualToolbarControlIdentify.ItemColor).Value);
            // The hatch pattern control is made visible at least once.
            Assert.Contains(host.Formats, f => f.Identify == ToolbarFormat.FormatIdentify.SetVisible && f.ControlIdentify == ContextualToolbarControlIdentify.HatchPattern);
        }
    }
}
