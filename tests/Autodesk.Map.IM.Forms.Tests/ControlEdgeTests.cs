/*
 * Covers the edge cases listed in the summary, calling non-public handlers through Call instead of
 * sending real input.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.GridControl;
using Xunit;

namespace Autodesk.Map.IM.Forms.Tests
{
    /// <summary>
    /// Lists, menus and scroll bars at their edges: a cleared list, a press with nothing selected,
    /// a disposed menu copy, an arrow at the last position.
    /// </summary>
    public class ControlEdgeTests
    {
        private static void Call(object target, string method, params object[] args)
        {
            // The method is looked up on the runtime type, so protected members inherited from
            // WinForms, such as OnMouseDown, are found, but private methods of base classes are
            // not; Invoke wraps any exception in TargetInvocationException.
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);
        }

        [Fact]
        public void AClearedPictureListSelectsItsNewFirstItem()
        {
            using (var box = new PictureComboBox())
            {
                box.Items.Add("a", "");
                box.Items.Add("b", "");
                box.Items.SelectedIndex = 1;

                box.Items.Clear();
                box.Items.Add("c", "");

                // After Clear the old index 1 no longer applies, and the first item added
                // afterwards becomes the selection at index 0.
                Assert.Equal(0, box.Items.SelectedIndex);
                Assert.Equal("c", box.Items.SelectedItem.Text);
            }
        }

        [Fact]
        public void APressAtTheCheckColumnWithNothingSelectedChecksNothing()
        {
            using (var list = new CheckedListBox())
            {
                list.Items.Add("A", false);

                // A left press at (5,5) lands in the check column of the first row, but with no
                // item selected nothing gets checked.
                Call(list.Desktop, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));

                Assert.False(list.Desktop.GetItemChecked(0));
            }
        }

        [Fact]
        public void AListClosedByItsWindowIsNoChoice()
        {
            using (var dialog = new ListDialog(null))
            {
                dialog.List.Items.Add("PIPE");
                // Closing the dialog on Shown ends it without a choice, so Show returns false.
                dialog.Desktop.Shown += (s, e) => dialog.Desktop.Close();

                Assert.False(dialog.Show());
            }
        }

        [Fact]
        public void DisposingAMenuItemCopyKeepsTheOriginalReachable()
        {
            using (var item = new MenuItem())
            {
                MenuItem copy = item.Clone();
                copy.Dispose();

                // Server still resolves the original's Guid to the original after the copy is
                // disposed.
                Assert.Same(item, Server.GetEventSender(item.Guid));
            }
        }

        [Fact]
        public void ClearingChildNodesEmptiesTheWindowsNode()
        {
            using (var node = new TreeNode())
            {
                node.Nodes.Add(new TreeNode());

                node.Nodes.Clear();

                Assert.Empty(node.WinNode.Nodes);
            }
        }

        [Fact]
        public void ArrowsStopAtTheLastColumnAndRow()
        {
            using (var columns = new GridScrollBarH { Max = 3, Value = 3 })
            using (var rows = new GridScrollBarV { Max = 3, Value = 3 })
            {
                long column = 0, row = 0;
                columns.Scrolled += v => column = v;
                rows.Scrolled += v => row = v;

                Call(columns, "cmb_Up_Click", columns, EventArgs.Empty);
                Call(rows, "cmb_Down_Click", rows, EventArgs.Empty);

                // Both values start at 0, so 3 means Scrolled was raised and reported a position
                // held at Max rather than moved past it.
                Assert.Equal(3, column);
                Assert.Equal(3, row);
            }
        }
    }
}
