/*
 * Runs AssignmentCmdHandler against fakes built per test by Instance. Those fakes serve the
 * current mSelection as the selection set, record what gets selected and what undo blocks are
 * pushed, and expose the given items as the project root's children. TickWhenShown must be called
 * before OnCommand: it arms a timer that waits for the blocking browse dialog, records the offered
 * names, ticks the one named item and accepts. The kind of entity selected decides which undoable
 * command ends up in the block.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Projects;
using Autodesk.Takeoff.Core.CommandHandlers;
using Autodesk.Takeoff.Core.Commands.Undoable;
using Autodesk.Takeoff.Core.Entities.UI;
using Autodesk.Takeoff.DataModel.Entities;
using Xunit;

#pragma warning disable 618 // the factory is marked for builders only

namespace Autodesk.Takeoff.Core.Tests
{
    // Assigning: the browse dialog offers the project's items; selected model items are assigned to the
    // ticked ones, selected objects are moved under the one ticked item, and the ticked items become the
    // selection. A selection mixing both does nothing.
    public class AssignmentTests
    {
        /// <summary>
        /// Undo blocks handed to the core's OnCommandEvent, in order; it stays empty when the
        /// handler does nothing.
        /// </summary>
        private readonly List<UndoableCommandBlock> mPushed = new List<UndoableCommandBlock>();
        private readonly List<object> mSelected = new List<object>();
        private readonly List<string> mOffered = new List<string>();
        /// <summary>
        /// Read at each SelectedEntity call rather than when the fake is built, so a test can
        /// change the selection between runs on the same instance.
        /// </summary>
        private ITakeoffEntity[] mSelection;

        private ITakeoffInstance Instance(params ITakeoffEntity[] items)
        {
            ITakeoffSelectionSet selection = Fake<ITakeoffSelectionSet>.Of(new Dictionary<string, object>
            {
                { "SelectedEntity", (Func<object[], object>)(a => new ReadOnlyCollection<ITakeoffEntity>(mSelection)) },
                { "Select", (Func<object[], object>)(a => { mSelected.AddRange((IEnumerable<object>)a[0]); return null; }) },
            });
            ITakeoffCore core = Fake<ITakeoffCore>.Of(new Dictionary<string, object>
            {
                { "SelectionSet", selection },
                { "OnCommandEvent", (Func<object[], object>)(a => { mPushed.Add(a[0] as UndoableCommandBlock); return null; }) },
            });
            ITakeoffRoot root = Fake<ITakeoffRoot>.Of(new Dictionary<string, object> { { "Children", items } });
            ITakeoffEntityProcessor processor = Fake<ITakeoffEntityProcessor>.Of(new Dictionary<string, object> { { "RootEntity", root } });
            ITakeoffProject project = Fake<ITakeoffProject>.Of(new Dictionary<string, object> { { "EntityProcessor", processor } });
            return Fake<ITakeoffInstance>.Of(new Dictionary<string, object>
            {
                { "TakeoffCore", core }, { "ActiveProject", project }, { "TakeoffSettings", Fake<ITakeoffSettings>.Of() },
            });
        }

        private void TickWhenShown(string itemName)
        {
            // Polls every 100 ms and stops itself once it finds the dialog, so each call answers
            // exactly one dialog.
            Timer user = new Timer { Interval = 100 };
            user.Tick += (s, e) =>
            {
                foreach (Form form in Application.OpenForms)
                {
                    ObjectBrowseDlg dialog = form as ObjectBrowseDlg;
                    if (dialog != null)
                    {
                        user.Stop();
                        foreach (TreeNode node in ((TreeView)dialog.Controls[0]).Nodes)
                        {
                            mOffered.Add(node.Text);
                            // Every other node is left unticked, so exactly one item is chosen.
                            node.Checked = node.Text == itemName;
                        }
                        ((Button)dialog.AcceptButton).PerformClick();
                        return;
                    }
                }
            };
            user.Start();
        }

        [Fact]
        public void SelectedModelItemIsAssignedToTheTickedItem()
        {
            ILinearTakeoffItem wallA = TakeoffEntityFactory.CreateLinearItemEntity("Wall A");
            ILinearTakeoffItem wallB = TakeoffEntityFactory.CreateLinearItemEntity("Wall B");
            ILinearTakeoffItem model = TakeoffEntityFactory.CreateLinearItemEntity("Basic Wall");
            // Source Auto is what makes this entity a model item here; it leads to an
            // AssignmentCommand, whereas the measured object in the next test leads to a move.
            model.Source = EntitySource.Auto;
            mSelection = new ITakeoffEntity[] { model };
            // Only Wall A and Wall B are root children, so the selected model item is not among
            // the offered names.
            ITakeoffInstance instance = Instance(wallA, wallB);
            TickWhenShown("Wall B");

            // No context is passed; the handler works from the selection set alone.
            new AssignmentCmdHandler(instance).OnCommand(null);

            Assert.Equal(new[] { "Wall A", "Wall B" }, mOffered);
            Assert.IsType<AssignmentCommand>(Assert.Single(Assert.Single(mPushed).CommandList));
            // Afterwards the ticked item, not the model item, is the selection.
            Assert.Equal(new object[] { wallB }, mSelected);
        }

        [Fact]
        public void SelectedObjectsMoveUnderTheTickedItemAndAMixedSelectionDoesNothing()
        {
            ILinearTakeoffItem wall = TakeoffEntityFactory.CreateLinearItemEntity("Wall");
            ILinearTakeoffItem model = TakeoffEntityFactory.CreateLinearItemEntity("Basic Wall");
            model.Source = EntitySource.Auto;
            ILinearTakeoffObject measured = TakeoffEntityFactory.CreateLinearObjectEntity("Line 1", Guid.NewGuid().ToString());
            ITakeoffInstance instance = Instance(wall);

            // A model item together with a measured object is a mixed selection: nothing is
            // pushed, and no dialog can have been shown, since none is armed to be answered.
            mSelection = new ITakeoffEntity[] { model, measured };
            new AssignmentCmdHandler(instance).OnCommand(null);
            Assert.Empty(mPushed);

            mSelection = new ITakeoffEntity[] { measured };
            // Armed only now, after the mixed run, so the tick answers this run's dialog.
            TickWhenShown("Wall");
            new AssignmentCmdHandler(instance).OnCommand(null);

            // The measured object is moved under the ticked item by a DragDropEntityCmd rather
            // than being assigned.
            Assert.IsType<DragDropEntityCmd>(Assert.Single(Assert.Single(mPushed).CommandList));
            Assert.Equal(new object[] { wall }, mSelected);
        }
    }
}
