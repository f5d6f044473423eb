/*
 * Drives the properties and create-item-from-selection command handlers against a real
 * TakeoffEntityProcessor inside a faked instance, core and project, then checks the entities. The
 * selection set reads and changes the mSelected list, and the core's OnCommandEvent records each
 * block in mPushed and runs its commands at once, as a command stack would. Each test builds a
 * group, an item and its objects with ItemInGroup, then runs a handler inside WithDialog, which
 * finds the dialog by timer, edits it like a user and presses OK.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Projects;
using Autodesk.Takeoff.Core.CommandHandlers;
using Autodesk.Takeoff.Core.Entities;
using Autodesk.Takeoff.Core.Entities.UI;
using Autodesk.Takeoff.DataModel.Processor;
using Xunit;

namespace Autodesk.Takeoff.Core.Tests
{
    // The properties command shows the dialog of the focused entity (or the one its context names) and pushes what
    // was changed there as one undoable command; "create item from selection" makes an item of the selected objects'
    // type beside their item and moves them under it.
    public class EntityPropertiesTests
    {
        /// <summary>
        /// Backs the faked selection set: FocusedEntity is the first entry, or null when the list
        /// is empty, and Select and ClearSelection change this list, so a test reads it to see what
        /// a handler selected.
        /// </summary>
        private readonly List<ITakeoffEntity> mSelected = new List<ITakeoffEntity>();
        /// <summary>
        /// Every block handed to OnCommandEvent, in order; a test counts the commands in it to see
        /// which changes the dialog produced.
        /// </summary>
        private readonly List<UndoableCommandBlock> mPushed = new List<UndoableCommandBlock>();
        private readonly ITakeoffInstance mInstance;
        private readonly TakeoffEntityProcessor mProcessor;

        public EntityPropertiesTests()
        {
            Dictionary<string, object> project = new Dictionary<string, object> { { "ProjectSettings", Fake<ITakeoffProjectSettings>.Of() } };
            // Kept as a dictionary, not a fake, so the TakeoffInstance entry can be added once the
            // instance exists.
            Dictionary<string, object> core = new Dictionary<string, object>
            {
                { "TakeoffEntityDbHelper", Fake<ITakeoffEntityDBHelper>.Of() },
                { "GeometryProcessor", Fake<IGeometryProcessor>.Of() },
                { "TakeoffEventManager", Fake<ITakeoffEventManager>.Of() },
                { "PropertiesControl", Fake<IPropertiesControl>.Of() },
                { "TakeoffInstanceEditor", Fake<ITakeoffInstanceEditor>.Of() },
                { "SheetLegendProcessor", Fake<ISheetLegendProcessor>.Of() },
                { "SelectionSet", Fake<ITakeoffSelectionSet>.Of(new Dictionary<string, object>
                    {
                        { "SelectedEntity", (Func<object[], object>)(a => mSelected.AsReadOnly()) },
                        { "FocusedEntity", (Func<object[], object>)(a => mSelected.Count > 0 ? mSelected[0] : null) },
                        { "ClearSelection", (Func<object[], object>)(a => { mSelected.Clear(); return null; }) },
                        { "Select", (Func<object[], object>)(a => { mSelected.Add((ITakeoffEntity)a[0]); return null; }) },
                    }) },
                // The core's command stack runs each block it is given.
                { "OnCommandEvent", (Func<object[], object>)(a => { UndoableCommandBlock block = (UndoableCommandBlock)a[0]; mPushed.Add(block); foreach (AUndoableCommand c in block.CommandList) { c.Execute(); } return null; }) },
            };
            mInstance = Fake<ITakeoffInstance>.Of(new Dictionary<string, object> { { "TakeoffCore", Fake<ITakeoffCore>.Of(core) }, { "ActiveProject", Fake<ITakeoffProject>.Of(project) }, { "TakeoffSettings", Fake<ITakeoffSettings>.Of() } });
            // Fake keeps the dictionary it is given and looks names up at call time, so entries
            // added after the fake is made are still answered; this is how the instance, core and
            // processor can refer to one another.
            core["TakeoffInstance"] = mInstance;
            mProcessor = new TakeoffEntityProcessor(mInstance);
            // The processor needs the instance to be built, so the project can only answer
            // EntityProcessor once it is set here.
            project["EntityProcessor"] = mProcessor;
        }

        // Runs the command while a timer does to the dialog of type D what a user would, then presses OK.
        private static void WithDialog<D>(Action<D> user, Action command) where D : Form
        {
            // A Windows Forms timer ticks only while a message loop runs, which happens while the
            // command shows its dialog; until then each 100 ms tick finds no dialog and does
            // nothing.
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                // FirstOrDefault returns null until the command has opened a form of type D.
                D dialog = Application.OpenForms.OfType<D>().FirstOrDefault();
                if (dialog != null)
                {
                    // Stopped before the user action, so a later tick cannot act on the same
                    // dialog again and press OK a second time.
                    timer.Stop();
                    user(dialog);
                    ((Button)dialog.AcceptButton).PerformClick();
                }
            };
            timer.Start();
            // Runs on this thread and returns after the OK click closes the dialog and the handler
            // finishes.
            command();
            timer.Dispose();
        }

        private static TextBox Box(Form dialog, int index)
        {
            // Only direct children of the form are searched, in Controls order, so index 0 is the
            // first top-level TextBox and nested boxes are not counted.
            return dialog.Controls.OfType<TextBox>().ElementAt(index);
        }

        /// <summary>
        /// Builds a root "Walls" group, an item of the given type and name under it with WBS "W1",
        /// and one manually sourced object per name under the item; every AddEntity must succeed or
        /// the test fails here.
        /// </summary>
        private ITakeoffItem ItemInGroup(TakeoffEntityType type, string name, params string[] objects)
        {
            ITakeoffGroup group = TakeoffEntityBuilder.CreateGroup(mInstance, "Walls");
            Assert.True(mProcessor.AddEntity(null, group));
            ITakeoffItem item = TakeoffEntityBuilder.CreateTakeoffItem(mInstance, type, name);
            item.WBS = "W1";
            Assert.True(mProcessor.AddEntity(group, item));
            foreach (string objectName in objects)
            {
                ITakeoffObject takeoffObject = TakeoffEntityBuilder.CreateTakeoffObject(mInstance, type, EntitySource.Manual);
                takeoffObject.Name = objectName;
                Assert.True(mProcessor.AddEntity(item, takeoffObject));
            }
            return item;
        }

        [Fact]
        public void ItemDialogRenamesTheFocusedItemAndChangesNothingElse()
        {
            ITakeoffItem item = ItemInGroup(TakeoffEntityType.Count, "Door");
            // Read before the dialog runs, so the test can show that the colour is left as it was.
            System.Drawing.Color color = item.Color;
            mSelected.Add(item);

            // Box 0 of the item dialog is taken as its name field; the null context makes the
            // handler use the focused entity, here the first entry of mSelected.
            WithDialog<TakeoffObjectDlg>(dialog => Box(dialog, 0).Text = "Fire door",
                () => new TakeoffEntityPropertiesCmdHandler(mInstance).OnCommand(null));

            Assert.Equal("Fire door", item.Name);
            // WBS and colour were not touched in the dialog and must come back unchanged.
            Assert.Equal("W1", item.WBS);
            Assert.Equal(color, item.Color);
            // Only the name step: the values left as the item has them give no command.
            Assert.Single(((GroupCommand)Assert.Single(Assert.Single(mPushed).CommandList)).Commands);
        }

        [Fact]
        public void LabourCostTypedOnTheItemDialogsCostPageBecomesTheItemsCostPerItsFirstQuantity()
        {
            ITakeoffItem item = ItemInGroup(TakeoffEntityType.Count, "Door");
            mSelected.Add(item);

            // Formatted with the current culture so the dialog parses 30 whatever culture runs the
            // test.
            WithDialog<TakeoffObjectDlg>(dialog => dialog.Controls.OfType<TakeoffItemCostPropertyControl>().Single().TextBoxLaborCost.Text = 30.ToString(System.Globalization.CultureInfo.CurrentCulture),
                () => new TakeoffEntityPropertiesCmdHandler(mInstance).OnCommand(null));

            // The typed 30 becomes the unit cost and the cost is measured per Quantity1; the name
            // stays "Door", so only cost changed.
            Assert.Equal(30, item.LaborCost.UnitCost);
            Assert.Equal(TakeoffQuantityType.Quantity1, item.LaborCost.QuantityType);
            Assert.Equal("Door", item.Name);
        }

        [Fact]
        public void CalculatedQuantityPickedOnTheCostPageKeepsItsOwnSettingsNotTheMeasuredOnes()
        {
            ITakeoffItem item = ItemInGroup(TakeoffEntityType.Linear, "Wall");
            // An override on the first quantity lets the test see that it survives a change made
            // to the second.
            item.Quantity1.OveriddenFormula = "12";
            mSelected.Add(item);

            WithDialog<TakeoffObjectDlg>(dialog =>
            {
                ComboBox quantityTwo = dialog.Controls.OfType<TakeoffItemCostPropertyControl>().Single().ComboboxQuantityTwo;
                // Picks the last entry of the second-quantity combo, which this test treats as the
                // calculated quantity.
                quantityTwo.SelectedIndex = quantityTwo.Items.Count - 1;
            }, () => new TakeoffEntityPropertiesCmdHandler(mInstance).OnCommand(null));

            // Quantity1 keeps its override and Quantity2 takes none, so picking the calculated
            // quantity copies no settings from the measured one.
            Assert.True(item.Quantity1.IsOverridden);
            Assert.False(item.Quantity2.IsOverridden);
        }

        [Fact]
        public void ObjectNamedByTheContextGetsItsNewNameAndComplexity()
        {
            // The item's single child is the object named "Door 1".
            ITakeoffObject door = (ITakeoffObject)ItemInGroup(TakeoffEntityType.Count, "Door", "Door 1").Children.Single();

            // The object gets InstancePropertiesDlg, with box 0 its name and box 3 its complexity;
            // the context names the door, so the handler edits it even though nothing is selected.
            WithDialog<InstancePropertiesDlg>(dialog =>
            {
                Box(dialog, 0).Text = "Door 1a";
                Box(dialog, 3).Text = 2.5.ToString(System.Globalization.CultureInfo.CurrentCulture);
            }, () => new TakeoffEntityPropertiesCmdHandler(mInstance).OnCommand(new TakeoffEntityContext(door)));

            Assert.Equal("Door 1a", door.Name);
            Assert.Equal(2.5, door.Complexity);
        }

        [Fact]
        public void ItemFromSelectionTakesTheObjectsTypeAndTakesThemBesideTheirItem()
        {
            ITakeoffItem baseboard = ItemInGroup(TakeoffEntityType.Linear, "Baseboard", "Line a", "Line b");
            ITakeoffEntity[] lines = baseboard.Children.ToArray();
            mSelected.AddRange(lines);
            // Stays None unless the dialog opens, so the first assertion also proves the dialog
            // was seen.
            TakeoffEntityType offered = TakeoffEntityType.None;

            WithDialog<TakeoffObjectDlg>(dialog =>
            {
                offered = dialog.InitialEntityType;
                Box(dialog, 0).Text = "Skirting";
            }, () => new CreateItemFromSelectionCmdHandler(mInstance).OnCommand(null));

            Assert.Equal(TakeoffEntityType.Linear, offered);
            // After the command only the new item is selected.
            ITakeoffItem skirting = (ITakeoffItem)Assert.Single(mSelected);
            Assert.Equal("Skirting", skirting.Name);
            Assert.Equal(TakeoffEntityType.Linear, skirting.Type);
            // The new item sits beside Baseboard under the Walls group, holds both lines in their
            // original order, and Baseboard is left empty.
            Assert.Same(baseboard.Parent, skirting.Parent);
            Assert.Equal(lines, skirting.Children.ToArray());
            Assert.Empty(baseboard.Children);
        }
    }
}
