/*
 * Drives AddComponentCmdHandler against faked takeoff interfaces and plays the user with a
 * WinForms timer. OnCommand shows the browse dialog and blocks; the timer finds the dialog among
 * the open forms, records the offered node names, ticks one node and accepts. The fakes record
 * which items the entity processor is asked to make components of and which undo blocks reach the
 * core. This lets the test check the offered items, the component creation and the single undoable
 * step together.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Projects;
using Autodesk.Takeoff.Core.CommandHandlers;
using Autodesk.Takeoff.Core.Entities.UI;
using Autodesk.Takeoff.DataModel.Entities;
using Xunit;

#pragma warning disable 618 // the factory is marked for builders only

namespace Autodesk.Takeoff.Core.Tests
{
    // Adding components to an assembly: the browse dialog offers the project's items but not the assembly itself; the ticked items become its new components.
    public class AddComponentTests
    {
        [Fact]
        public void TickedItemsOfTheProjectBecomeComponentsOfTheAssembly()
        {
            ILinearTakeoffItem assembly = TakeoffEntityFactory.CreateLinearItemEntity("Wall assembly");
            ILinearTakeoffItem stud = TakeoffEntityFactory.CreateLinearItemEntity("Stud");
            ILinearTakeoffItem board = TakeoffEntityFactory.CreateLinearItemEntity("Board");
            // The root's children include the assembly itself, so its absence from the offered
            // names shows that the handler filters it out.
            ITakeoffRoot root = Fake<ITakeoffRoot>.Of(new Dictionary<string, object> { { "Children", new ITakeoffEntity[] { assembly, stud, board } } });
            List<ITakeoffItem> referenced = new List<ITakeoffItem>();
            // CreateComponent's second argument is the item the new component refers to; the fake
            // records it and hands back a fresh component.
            ITakeoffEntityProcessor processor = Fake<ITakeoffEntityProcessor>.Of(new Dictionary<string, object>
            {
                { "RootEntity", root },
                { "CreateComponent", (Func<object[], object>)(a => { referenced.Add((ITakeoffItem)a[1]); return Fake<ITakeoffComponent>.Of(); }) },
            });
            List<UndoableCommandBlock> pushed = new List<UndoableCommandBlock>();
            ITakeoffCore core = Fake<ITakeoffCore>.Of(new Dictionary<string, object>
            {
                { "OnCommandEvent", (Func<object[], object>)(a => { pushed.Add(a[0] as UndoableCommandBlock); return null; }) },
            });
            ITakeoffProject project = Fake<ITakeoffProject>.Of(new Dictionary<string, object> { { "EntityProcessor", processor } });
            ITakeoffInstance instance = Fake<ITakeoffInstance>.Of(new Dictionary<string, object> { { "TakeoffCore", core }, { "ActiveProject", project } });
            List<string> offered = new List<string>();
            // The timer is armed before OnCommand because the dialog blocks the test thread until
            // it closes; the ticks run on the dialog's message loop.
            Timer user = new Timer { Interval = 100 };
            user.Tick += (s, e) =>
            {
                foreach (Form form in Application.OpenForms)
                {
                    ObjectBrowseDlg dialog = form as ObjectBrowseDlg;
                    if (dialog != null)
                    {
                        // Stopped at once so a later tick cannot act on a dialog that is already
                        // closing.
                        user.Stop();
                        foreach (TreeNode node in ((TreeView)dialog.Controls[0]).Nodes)
                        {
                            offered.Add(node.Text);
                            node.Checked = node.Text == "Board";
                        }
                        ((Button)dialog.AcceptButton).PerformClick();
                        return;
                    }
                }
            };
            user.Start();

            new AddComponentCmdHandler(instance).OnCommand(new AddComponentContext(assembly));

            Assert.Equal(new[] { "Stud", "Board" }, offered);
            Assert.Equal(new ITakeoffItem[] { board }, referenced);
            // One undo block holding one command, because exactly one item was ticked.
            Assert.Single(Assert.Single(pushed).CommandList);
        }
    }
}
