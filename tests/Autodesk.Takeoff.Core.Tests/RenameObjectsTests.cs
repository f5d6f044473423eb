/*
 * Builds a selected linear item with two objects, runs a rename command handler against it, then
 * executes and undoes the one command that handler pushes, checking the objects' names or WBS
 * codes. The handler reaches the selection, the event manager and the command stack through the
 * instance's core. The helper's answers record each pushed command block and the first argument of
 * each notification. For the prefix dialog, a timer fills in the modal dialog and accepts it while
 * the handler waits on it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.CommandHandlers;
using Autodesk.Takeoff.DataModel.Entities;
using Autodesk.Takeoff.Utilities.Controls;
using Xunit;

#pragma warning disable 618 // the factory is marked for builders only

namespace Autodesk.Takeoff.Core.Tests
{
    // Renaming the objects of the selected item: their names (relabel) or their WBS codes (prefix), numbered in order, undone as one.
    public class RenameObjectsTests
    {
        /// <summary>
        /// Gives the item "Baseboard" with WBS "W1" and children "Line a" and "Line b", selected as
        /// the only entity; pushed and notices collect what the core's command event and the event
        /// manager receive.
        /// </summary>
        private static ILinearTakeoffItem SelectedItem(out ITakeoffInstance instance, List<UndoableCommandBlock> pushed, List<string> notices)
        {
            ILinearTakeoffItem item = TakeoffEntityFactory.CreateLinearItemEntity("Baseboard");
            item.WBS = "W1";
            foreach (string name in new[] { "Line a", "Line b" })
            {
                ((TakeoffEntity)item).AppendChild(TakeoffEntityFactory.CreateLinearObjectEntity(name, Guid.NewGuid().ToString()));
            }
            ITakeoffSelectionSet selection = Fake<ITakeoffSelectionSet>.Of(new Dictionary<string, object> { { "SelectedEntity", new ReadOnlyCollection<ITakeoffEntity>(new ITakeoffEntity[] { item }) } });
            ITakeoffEventManager events = Fake<ITakeoffEventManager>.Of(new Dictionary<string, object> { { "Notify", (Func<object[], object>)(a => { notices.Add((string)a[0]); return null; }) } });
            ITakeoffCore core = Fake<ITakeoffCore>.Of(new Dictionary<string, object>
            {
                { "SelectionSet", selection }, { "TakeoffEventManager", events }, { "PropertiesControl", Fake<IPropertiesControl>.Of() },
                { "OnCommandEvent", (Func<object[], object>)(a => { pushed.Add(a[0] as UndoableCommandBlock); return null; }) },
            });
            instance = Fake<ITakeoffInstance>.Of(new Dictionary<string, object> { { "TakeoffCore", core } });
            return item;
        }

        /// <summary>
        /// Projects each direct child of the item in child order, so the assertions compare
        /// positions one to one.
        /// </summary>
        private static string[] Names(ITakeoffEntity item, Func<ITakeoffEntity, string> of)
        {
            List<string> names = new List<string>();
            foreach (ITakeoffEntity child in item.Children)
            {
                names.Add(of(child));
            }
            return names.ToArray();
        }

        [Fact]
        public void RelabelNumbersOnlyNumbersTheObjectsAndUndoGivesTheirNamesBack()
        {
            ITakeoffInstance instance;
            List<UndoableCommandBlock> pushed = new List<UndoableCommandBlock>();
            List<string> notices = new List<string>();
            ILinearTakeoffItem item = SelectedItem(out instance, pushed, notices);

            new RelabelDescriptionCmdHandler(instance, RelabelDescriptionType.NumbersOnly).OnCommand(null);
            // The handler only pushes the command: the names stay as they were until Execute runs
            // it.
            AUndoableCommand command = Assert.Single(Assert.Single(pushed).CommandList);
            command.Execute();
            Assert.Equal(new[] { "1", "2" }, Names(item, e => e.Name));
            // There is one NameModify notice for each renamed child.
            Assert.Equal(2, notices.FindAll(n => n == "NameModify").Count);

            command.Undo();
            Assert.Equal(new[] { "Line a", "Line b" }, Names(item, e => e.Name));
        }

        [Fact]
        public void PrefixTypedInTheDialogStartsEachObjectsWbsCode()
        {
            ITakeoffInstance instance;
            List<UndoableCommandBlock> pushed = new List<UndoableCommandBlock>();
            ILinearTakeoffItem item = SelectedItem(out instance, pushed, new List<string>());
            string offered = null;
            // The handler waits on its dialog, so the typing runs from a Windows Forms timer,
            // whose Tick is raised on this thread by the dialog's message loop.
            Timer typist = new Timer { Interval = 100 };
            typist.Tick += (s, e) =>
            {
                foreach (Form form in Application.OpenForms)
                {
                    RenameObjectsWithPrefixDlg dialog = form as RenameObjectsWithPrefixDlg;
                    if (dialog != null)
                    {
                        // Stopped first so that a later tick cannot click the dialog again while
                        // it closes.
                        typist.Stop();
                        TextBox box = (TextBox)dialog.Controls[0];
                        offered = box.Text;
                        box.Text = "P-";
                        ((Button)dialog.AcceptButton).PerformClick();
                        return;
                    }
                }
            };
            typist.Start();

            new RenameObjectsWithPrefixCmdHandler(instance).OnCommand(null);
            // The dialog offers the item's WBS code followed by an underscore; the typed "P-"
            // replaces that, and each object's number is appended.
            Assert.Equal("W1_", offered);
            Assert.Single(Assert.Single(pushed).CommandList).Execute();
            Assert.Equal(new[] { "P-1", "P-2" }, Names(item, e => e.WBS));
        }
    }
}
