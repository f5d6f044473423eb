/*
 * Shows a real form holding a preferences tree with one root and two children, so the list paints
 * and records each node's check rectangle. It then clicks twice at the centre of one child's
 * check. Both clicks use the same event arguments, so the second undoes the first.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Takeoff.Core.Framework.UI;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using Xunit;

namespace Autodesk.Takeoff.Core.Tests
{
    // The preferences tree list: each row's indicator is a show/hide check; a click on it sets the node and its children,
    // and the parent is shown only while all its children are.
    public class PreferencesTreeListTests : IDisposable
    {
        private readonly Form mForm = new Form();

        public void Dispose()
        {
            mForm.Dispose();
        }

        /// <summary>
        /// Fails the test when Checked finds no node of that name; otherwise returns that node's
        /// check state.
        /// </summary>
        private static bool IsShown(PreferencesTreeList list, string name)
        {
            bool isCheck;
            Assert.True(list.Checked(name, out isCheck));
            return isCheck;
        }

        [Fact]
        public void ClickOnARowsCheckHidesItAndItsParentAndShowsThemAgain()
        {
            PreferencesTreeList list = new PreferencesTreeList { Dock = DockStyle.Fill };
            TreeListColumn name = list.Columns.Add();
            name.Visible = true;
            mForm.Size = new Size(300, 300);
            mForm.Controls.Add(list);
            TreeListNode root = list.AppendNode(new object[] { "Takeoff" }, null);
            TreeListNode walls = list.AppendNode(new object[] { "Walls" }, root);
            TreeListNode doors = list.AppendNode(new object[] { "Doors" }, root);
            foreach (TreeListNode node in new[] { root, walls, doors })
            {
                node.Tag = new PreferencesTreeList.NodeExtraProperties { Show = true };
            }
            // The nodes must be expanded, shown and painted before there is a check rectangle to
            // click; the assertion below checks that it was filled in.
            root.ExpandAll();
            mForm.Show();
            list.Refresh();
            Application.DoEvents();

            Rectangle check = ((PreferencesTreeList.NodeExtraProperties)walls.Tag).CheckBoxRectangle;
            Assert.False(check.IsEmpty);
            // OnMouseClick is protected, so it is invoked through reflection and the list gets the
            // click as if it came from the mouse.
            MethodInfo click = typeof(Control).GetMethod("OnMouseClick", BindingFlags.Instance | BindingFlags.NonPublic);
            MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, check.Left + check.Width / 2, check.Top + check.Height / 2, 0);

            click.Invoke(list, new object[] { e });
            // Doors stays shown, yet the root is hidden because not every one of its children is
            // shown.
            Assert.False(IsShown(list, "Walls"));
            Assert.True(IsShown(list, "Doors"));
            Assert.False(((PreferencesTreeList.NodeExtraProperties)root.Tag).Show);

            click.Invoke(list, new object[] { e });
            Assert.True(IsShown(list, "Walls"));
            Assert.True(((PreferencesTreeList.NodeExtraProperties)root.Tag).Show);
        }
    }
}
