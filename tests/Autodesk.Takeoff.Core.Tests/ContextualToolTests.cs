/*
 * Tests the contextual takeoff tools against a Host that fakes the core, project and editor and
 * records what a tool sends out: toolbar updates, initializing names, pushed command blocks,
 * editor calls and executed commands. Each test sets the focused entity, creates a tool with the
 * host's instance and tools manager, calls init or SynchronizeToSelection, then reads the last
 * toolbar value for a format and control and checks the editor calls. Toolbar edits go through
 * ContextualToolbarValueChanged; the pushed blocks are only recorded, so a test calls Execute on a
 * command itself when it needs to see the item change.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Projects;
using Autodesk.Takeoff.Core.ADRTools;
using Autodesk.Takeoff.Core.CommandHandlers;
using Autodesk.Takeoff.Core.Commands;
using Autodesk.Takeoff.Core.Commands.Undoable;
using Autodesk.Takeoff.Core.Commands.Undoable.PropertyModifyCommands;
using Autodesk.Takeoff.DataModel.Entities;
using Xunit;

#pragma warning disable 618 // the factory is marked for builders only

namespace Autodesk.Takeoff.Core.Tests
{
    // The contextual takeoff tools: on init they announce themselves through the tools manager, show the
    // target item's settings on the contextual toolbar and hand them to the drawing editor; a toolbar edit
    // becomes one undoable block of property commands for the target item.
    public class ContextualToolTests
    {
        /// <summary>
        /// Fake environment shared by one tool; every list is filled by a fake member as the tool
        /// calls it, in call order.
        /// </summary>
        private sealed class Host
        {
            public readonly List<ToolbarFormat> Formats = new List<ToolbarFormat>();
            public readonly List<string> Initializing = new List<string>();
            public readonly List<UndoableCommandBlock> Pushed = new List<UndoableCommandBlock>();
            public readonly List<string> Editor = new List<string>();
            public readonly List<KeyValuePair<string, CmdContext>> Executed = new List<KeyValuePair<string, CmdContext>>();
            public readonly ToolsManager Manager = new ToolsManager();
            /// <summary>
            /// Read each time the selection's FocusedEntity is called, so a test can set it after
            /// the host is built.
            /// </summary>
            public ITakeoffEntity Focused;
            public ITakeoffInstance Instance;

            public Host(params ITakeoffItem[] uncategorized)
            {
                Manager.UpdateUI += (s, f) => Formats.Add(f);
                Manager.ToolInitializing += (s, e) => Initializing.Add(e.Identify);
                Dictionary<string, object> editorCalls = new Dictionary<string, object>();
                // Each editor setter is faked by a handler that records a line of the method name
                // followed by its arguments joined with spaces.
                foreach (string name in new[] { "SetFillColorWithAlpha", "SetLineColorWithAlpha", "SetHatchData", "SetLineMode", "SetCountSymbol", "SetCountSymbolSize" })
                {
                    // Gives each handler its own copy of the name to record.
                    string n = name;
                    editorCalls[n] = (Func<object[], object>)(a => { Editor.Add(n + " " + string.Join(" ", a)); return null; });
                }
                // Returns the Focused field at call time, not the value it held when the host was
                // built.
                ITakeoffSelectionSet selection = Fake<ITakeoffSelectionSet>.Of(new Dictionary<string, object> { { "FocusedEntity", (Func<object[], object>)(a => Focused) } });
                ITakeoffCommandsManager commands = Fake<ITakeoffCommandsManager>.Of(new Dictionary<string, object>
                {
                    { "ExcuteCommand", (Func<object[], object>)(a => { Executed.Add(new KeyValuePair<string, CmdContext>((string)a[0], (CmdContext)a[1])); return null; }) },
                });
                ITakeoffCore core = Fake<ITakeoffCore>.Of(new Dictionary<string, object>
                {
                    { "SelectionSet", selection },
                    { "TakeoffEventManager", Fake<ITakeoffEventManager>.Of() },
                    { "SheetLegendProcessor", Fake<ISheetLegendProcessor>.Of() },
                    { "TakeoffInstanceEditor", Fake<ITakeoffInstanceEditor>.Of(editorCalls) },
                    { "TakeoffCommandsManager", commands },
                    { "OnCommandEvent", (Func<object[], object>)(a => { Pushed.Add((UndoableCommandBlock)a[0]); return null; }) },
                });
                IUncategorizedEntityManager uncategorizedManager = Fake<IUncategorizedEntityManager>.Of(new Dictionary<string, object>
                {
                    { "GetUncategorizedItem", (Func<object[], object>)(a => uncategorized.FirstOrDefault(i => i.Type == (TakeoffEntityType)a[0])) },
                });
                ITakeoffEntityProcessor processor = Fake<ITakeoffEntityProcessor>.Of(new Dictionary<string, object> { { "UncategorizedEntityManager", uncategorizedManager } });
                ITakeoffProject project = Fake<ITakeoffProject>.Of(new Dictionary<string, object> { { "EntityProcessor", processor } });
                Instance = Fake<ITakeoffInstance>.Of(new Dictionary<string, object> { { "TakeoffCore", core }, { "ActiveProject", project } });
            }

            /// <summary>
            /// Value of the most recent toolbar update for this format and control; Last throws if
            /// the tool never sent one.
            /// </summary>
            public object Last(ToolbarFormat.FormatIdentify format, ContextualToolbarControlIdentify control)
            {
                return Formats.Last(f => f.Identify == format && f.ControlIdentify == control).Value;
            }
        }

        [Fact]
        public void AreaToolShowsTheFocusedItemAndTurnsAColourEditIntoOneUndoableCommand()
        {
            // The factory warning is switched off at the top of the file, so the test can build
            // entities directly.
            IAreaTakeoffItem item = TakeoffEntityFactory.CreateAreaItemEntity("Floor");
            // Alpha 128, so the test can see how the toolbar and the editor each treat
            // transparency.
            item.Color = Color.FromArgb(128, 10, 20, 30);
            Host host = new Host();
            host.Focused = item;
            Tool tool = AreaTakeoffTool.Factory.GetTool(host.Instance, host.Manager);

            tool.init();

            // Init announces the tool once, under its identifier.
            Assert.Equal(new[] { "AREATAKEOFFTOOL" }, host.Initializing);
            // The toolbar's colour drops the item's alpha: 128,10,20,30 is shown as 255,10,20,30.
            Assert.Equal(Color.FromArgb(255, 10, 20, 30), host.Last(ToolbarFormat.FormatIdentify.SetValue, ContextualToolbarControlIdentify.ItemColor));
            Assert.Equal(true, host.Last(ToolbarFormat.FormatIdentify.SetEnable, ContextualToolbarControlIdentify.HatchPattern));
            // The editor gets the item's colour with its alpha kept, written as the colour's
            // ToString.
            Assert.Contains("SetFillColorWithAlpha " + item.Color, host.Editor);

            tool.ContextualToolbarValueChanged(ContextualToolbarControlIdentify.ItemColor, Color.Red);
            tool.ContextualToolbarValueChanged(ContextualToolbarControlIdentify.ItemColor, Color.FromArgb(10, 20, 30));

            // After both edits exactly one block has been pushed, holding exactly one command, a
            // colour change.
            AUndoableCommand command = Assert.Single(Assert.Single(host.Pushed).CommandList);
            Assert.IsType<TakeoffItemColorModifyCmd>(command);
        }

        // The toolbar is editable only for an unlocked target that holds the focus; an item of another
        // type leads to the uncategorized item of the tool's type, shown but not editable.
        [Fact]
        public void ToolbarIsEditableOnlyForTheUnlockedFocusedTargetAndTheModeIsKept()
        {
            // Given to the host as the uncategorized item of the area type.
            IAreaTakeoffItem uncategorized = TakeoffEntityFactory.CreateAreaItemEntity("Uncategorized");
            uncategorized.Color = Color.Green;
            IAreaTakeoffItem locked = TakeoffEntityFactory.CreateAreaItemEntity("Wall");
            locked.Locked = true;
            Host host = new Host(uncategorized);
            host.Focused = locked;
            PolylineAreaTakeoffTool tool = (PolylineAreaTakeoffTool)PolylineAreaTakeoffTool.Factory.GetTool(host.Instance, host.Manager);

            tool.init();
            // The focused item is locked, so the colour control is disabled.
            Assert.Equal(false, host.Last(ToolbarFormat.FormatIdentify.SetEnable, ContextualToolbarControlIdentify.ItemColor));

            // A count item does not match the area tool, so the toolbar turns to the uncategorized
            // area item.
            tool.SynchronizeToSelection(TakeoffEntityFactory.CreateCountItemEntity("Doors"));
            Assert.Equal(Color.FromArgb(255, Color.Green), host.Last(ToolbarFormat.FormatIdentify.SetValue, ContextualToolbarControlIdentify.ItemColor));
            Assert.Equal(false, host.Last(ToolbarFormat.FormatIdentify.SetEnable, ContextualToolbarControlIdentify.ItemColor));

            // The arc mode change is not an item property, so it pushes no command.
            tool.ContextualToolbarValueChanged(ContextualToolbarControlIdentify.AreaArcMode, true);
            tool.UpdateToolProperties();
            // Arc mode on goes to the editor as line mode False, and UpdateToolProperties sends it
            // again instead of resetting it.
            Assert.Equal("SetLineMode False", host.Editor.Last(e => e.StartsWith("SetLineMode")));
            Assert.Equal(ContextualToolbarControlIdentify.AreaArcMode, host.Formats.Last(f => f.Identify == ToolbarFormat.FormatIdentify.SetCheck).ControlIdentify);
            // Neither the locked item nor the uncategorized item received a command.
            Assert.Empty(host.Pushed);
        }

        // The toolbar shows the opacity as a percent, and a value set there comes back as one.
        [Fact]
        public void AnOpacityEditSetsTheItemsAlpha()
        {
            IAreaTakeoffItem item = TakeoffEntityFactory.CreateAreaItemEntity("Floor");
            item.Color = Color.FromArgb(255, 10, 20, 30);
            Host host = new Host();
            host.Focused = item;
            // The tool's non-public constructor is called through reflection with this host, so
            // the tool answers to this host alone.
            Tool tool = (Tool)Activator.CreateInstance(typeof(AreaTakeoffTool), BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { host.Instance, host.Manager }, null);
            tool.init();
            // An alpha of 255 is shown as an opacity of 100, as a long.
            Assert.Equal(100L, host.Last(ToolbarFormat.FormatIdentify.SetValue, ContextualToolbarControlIdentify.Opacity));

            // The edit is passed as a long, the same type the toolbar shows.
            tool.ContextualToolbarValueChanged(ContextualToolbarControlIdentify.Opacity, 50L);

            // The pushed command is run here, as the host does not run blocks.
            Assert.IsType<TakeoffItemColorModifyCmd>(Assert.Single(Assert.Single(host.Pushed).CommandList)).Execute();
            // 50 percent opacity gives alpha 128 while red, green and blue stay 10, 20 and 30.
            Assert.Equal(Color.FromArgb(128, 10, 20, 30), item.Color);
            Assert.Equal(50d, item.Opacity);
        }

        // The toolbar shows the hatch scale as a percentage, and a value typed there comes back as one.
        [Fact]
        public void AHatchScaleEditIsReadAsAPercentage()
        {
            IAreaTakeoffItem item = TakeoffEntityFactory.CreateAreaItemEntity("Floor");
            // A hatch with no pattern data and a scale of 1.
            item.Hatch = new Autodesk.Takeoff.Core.Tools.Hatch.TakeoffHatch(null, 0d, 1d);
            Host host = new Host();
            host.Focused = item;
            // A tool of its own: the factory's tool is bound to the first test's host.
            Tool tool = (Tool)Activator.CreateInstance(typeof(AreaTakeoffTool), BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { host.Instance, host.Manager }, null);
            tool.init();
            // A scale of 1 is shown as 100.
            Assert.Equal(100d, host.Last(ToolbarFormat.FormatIdentify.SetValue, ContextualToolbarControlIdentify.HatchScale));

            tool.ContextualToolbarValueChanged(ContextualToolbarControlIdentify.HatchScale, 150d);

            Assert.IsType<ModifyAreaItemHatchCommand>(Assert.Single(Assert.Single(host.Pushed).CommandList)).Execute();
            // 150 typed on the toolbar becomes a scale of 1.5.
            Assert.Equal(1.5, item.Hatch.Scale);
        }

        // The backout follows the focused area item's hatch, and an item without one clears what an earlier item set.
        [Fact]
        public void BackoutToolClearsTheHatchForAnAreaItemWithoutOne()
        {
            IAreaTakeoffItem tiles = TakeoffEntityFactory.CreateAreaItemEntity("Tiles");
            // The fake hatch data converts to "ANSI31", the text the editor is expected to
            // receive.
            tiles.Hatch = new Autodesk.Takeoff.Core.Tools.Hatch.TakeoffHatch(Fake<ITakeoffHatchData>.Of(new Dictionary<string, object> { { "ToADRString", "ANSI31" } }), 45d, 2d);
            // No focus is set; the backout tool follows only the entities passed to
            // SynchronizeToSelection.
            Host host = new Host(TakeoffEntityFactory.CreateLinearItemEntity("Uncategorized"));
            CommonBackoutTool tool = (CommonBackoutTool)Activator.CreateInstance(typeof(PolylineBackoutTool), BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { host.Instance, host.Manager }, null);

            tool.SynchronizeToSelection(tiles);
            // The area item's hatch is passed to the editor as its converted text.
            Assert.Equal("SetHatchData ANSI31", host.Editor.Last(e => e.StartsWith("SetHatchData")));
            tool.SynchronizeToSelection(TakeoffEntityFactory.CreateAreaItemEntity("Slab"));

            // Nothing follows the method name, so the editor was sent an empty hatch rather than
            // left with "ANSI31".
            Assert.Equal("SetHatchData ", host.Editor.Last(e => e.StartsWith("SetHatchData")));
        }

        [Fact]
        public void CountToolShowsTheSymbolAndChangesItThroughASymbolCommand()
        {
            ICountTakeoffItem item = TakeoffEntityFactory.CreateCountItemEntity("Doors");
            // Symbol 3, checked on the toolbar and in the editor after init.
            item.Symbol = 3;
            Host host = new Host();
            host.Focused = item;
            Tool tool = CountTakeoffTool.Factory.GetTool(host.Instance, host.Manager);

            tool.init();
            Assert.Equal(3, host.Last(ToolbarFormat.FormatIdentify.SetValue, ContextualToolbarControlIdentify.CountSymbol));
            Assert.Contains("SetCountSymbol 3", host.Editor);

            tool.ContextualToolbarValueChanged(ContextualToolbarControlIdentify.CountSymbol, 5);
            // Changing the symbol to 5 pushes one block holding one symbol command.
            Assert.IsType<TakeoffItemSymbolModifyCmd>(Assert.Single(Assert.Single(host.Pushed).CommandList));
        }

        // The stamp tool edits no item: its own controls go to the contextual toolbar command, others are ignored.
        [Fact]
        public void StampToolHandsItsControlsToTheToolbarCommand()
        {
            Host host = new Host();
            // No focused item is set: the stamp tool does not need one.
            Tool tool = StampTool.Factory.GetTool(host.Instance, host.Manager);

            tool.init();
            tool.ContextualToolbarValueChanged(ContextualToolbarControlIdentify.Stamp, 2);
            // Opacity is not a stamp control, so this edit leaves no trace.
            tool.ContextualToolbarValueChanged(ContextualToolbarControlIdentify.Opacity, 50L);

            Assert.Equal(new[] { "STAMPTOOL" }, host.Initializing);
            KeyValuePair<string, CmdContext> executed = Assert.Single(host.Executed);
            Assert.Equal(CommandIdentifiers.ContextualToolbarADRCmd, executed.Key);
            // The context carries the control that changed, so the toolbar command knows which one
            // to handle.
            Assert.Equal(ContextualToolbarControlIdentify.Stamp, ((ContextualToolbarADRCmdContext)executed.Value).Identify);
            Assert.Empty(host.Pushed);
        }
    }
}
