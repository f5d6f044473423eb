/*
 * Runs the unassignment handler on a selection of one fake item assigned to two real linear items,
 * and plays the user's part with a Windows Forms timer. OnCommand shows the browse dialog. While
 * the dialog is open, the timer's Tick fires on the same thread. The tick handler finds the dialog
 * among the open forms, reads its tree, ticks one node and presses the accept button, after which
 * OnCommand goes on and pushes its block.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.CommandHandlers;
using Autodesk.Takeoff.Core.Commands.Undoable.TakeoffListPalette;
using Autodesk.Takeoff.Core.Entities.UI;
using Autodesk.Takeoff.DataModel.Entities;
using Xunit;

#pragma warning disable 618 // the factory is marked for builders only

namespace Autodesk.Takeoff.Core.Tests
{
    // Unassigning: the browse dialog lists the items the selected item is assigned to, and the ticked ones are unassigned by one undoable command.
    public class UnassignmentTests
    {
        [Fact]
        public void TickedAssignedItemsAreHandedToTheUnassignmentCommand()
        {
            ILinearTakeoffItem wallA = TakeoffEntityFactory.CreateLinearItemEntity("Wall A");
            ILinearTakeoffItem wallB = TakeoffEntityFactory.CreateLinearItemEntity("Wall B");
            ITakeoffItem source = Fake<ITakeoffItem>.Of(new Dictionary<string, object> { { "AssignedItem", new List<ITakeoffItem> { wallA, wallB } } });
            ITakeoffSelectionSet selection = Fake<ITakeoffSelectionSet>.Of(new Dictionary<string, object> { { "SelectedEntity", new ReadOnlyCollection<ITakeoffEntity>(new ITakeoffEntity[] { source }) } });
            List<UndoableCommandBlock> pushed = new List<UndoableCommandBlock>();
            ITakeoffCore core = Fake<ITakeoffCore>.Of(new Dictionary<string, object>
            {
                { "SelectionSet", selection },
                { "OnCommandEvent", (Func<object[], object>)(a => { pushed.Add(a[0] as UndoableCommandBlock); return null; }) },
            });
            ITakeoffInstance instance = Fake<ITakeoffInstance>.Of(new Dictionary<string, object> { { "TakeoffCore", core }, { "TakeoffSettings", Fake<ITakeoffSettings>.Of() } });
            // Set by the tick handler and read after OnCommand returns, to get the items the
            // dialog chose.
            ObjectBrowseDlg shown = null;
            List<string> listed = new List<string>();
            // A Windows Forms timer ticks through the UI thread's message loop, so here it fires
            // while the dialog's modal loop runs inside OnCommand.
            Timer user = new Timer { Interval = 100 };
            user.Tick += (s, e) =>
            {
                foreach (Form form in Application.OpenForms)
                {
                    shown = form as ObjectBrowseDlg;
                    if (shown != null)
                    {
                        // Stopped first so no later tick clicks the dialog again.
                        user.Stop();
                        // The dialog's first control is taken as its tree view.
                        TreeView tree = (TreeView)shown.Controls[0];
                        foreach (TreeNode node in tree.Nodes)
                        {
                            listed.Add(node.Text);
                            // Only Wall B ends up ticked; Wall A is explicitly unticked.
                            node.Checked = node.Text == "Wall B";
                        }
                        ((Button)shown.AcceptButton).PerformClick();
                        return;
                    }
                }
            };
            user.Start();

            new UnassignmentCmdHandler(instance).OnCommand(null);

            // The dialog listed both assigned items, in their assigned order.
            Assert.Equal(new[] { "Wall A", "Wall B" }, listed);
            Assert.Equal(new ITakeoffItem[] { wallB }, shown.SelectedItems);
            // One block holding one UnassignmentCommand.
            Assert.IsType<UnassignmentCommand>(Assert.Single(Assert.Single(pushed).CommandList));
        }
    }
}
