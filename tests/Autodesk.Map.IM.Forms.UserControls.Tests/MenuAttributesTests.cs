/*
 * Tests how menu item attributes turn a node's handler methods into context menu items. Each
 * handler is called in two ways over a MenuItemEventArgs: with DeclareEnableStatus set, where it
 * only reports EnableMenuItem or VisibleMenuItem, and then for the action itself. FillMenu
 * collects a node's attributes, queries each handler, builds the items and passes any handler
 * exception to a callback. The callback's return value decides whether that exception is swallowed
 * or thrown on.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.UserControls.MenuAttributes;
using Autodesk.Map.IM.Forms.UserControls.Representation;
using Autodesk.Map.IM.Forms.UserControls.Representation.TreeNode;
using Xunit;

namespace Autodesk.Map.IM.Forms.UserControls.Tests
{
    public class MenuAttributesTests
    {
        /// <summary>
        /// A node whose four handlers each take a different path through the status query: enabled
        /// by a flag, hidden, failing the query, and failing without looking at the query.
        /// </summary>
        private class Node : IPaste
        {
            public bool CanPaste;
            public int Pasted;

            /// <summary>
            /// Paste carries no attribute of its own, so its menu attribute has to come through the
            /// IPaste interface.
            /// </summary>
            public void Paste(object sender, MenuItemEventArgs args)
            {
                if (args.DeclareEnableStatus)
                {
                    args.EnableMenuItem = CanPaste;
                    return;
                }
                // Only real actions are counted, so a status query never raises Pasted.
                Pasted++;
            }

            [TreeNodeMenuItem("Rename", "MenuItem_Rename", MenuItemGroup.Modify)]
            public void Rename(object sender, MenuItemEventArgs args)
            {
                if (args.DeclareEnableStatus)
                {
                    args.VisibleMenuItem = false;
                }
            }

            [TreeNodeMenuItem("Delete", "MenuItem_Delete", MenuItemGroup.Delete)]
            public void Delete(object sender, MenuItemEventArgs args)
            {
                if (args.DeclareEnableStatus)
                {
                    throw new InvalidOperationException("locked");
                }
            }

            [TreeNodeMenuItem("Cut", "MenuItem_Cut", MenuItemGroup.Edit1)]
            public void Cut(object sender, MenuItemEventArgs args)
            {
                // refuses the action without asking for the status query, as a version node's Cut
                throw new InvalidOperationException();
            }
        }

        [Fact]
        public void InterfaceAttributeIsBoundToTheImplementation()
        {
            var node = new Node();
            // Single also checks that the interface yields exactly one Paste attribute.
            var paste = MenuItemAttribute.GetMenuItemAttributes<TreeNodeMenuItemAttribute>(node, true).Single(a => a.Key == "Paste");

            // Shortcut Control+V and group CopyCutPaste are expected even though Node declares
            // neither.
            Assert.Equal(Keys.Control | Keys.V, paste.ShortCutKeys);
            Assert.Equal(MenuItemGroup.CopyCutPaste, paste.Group);
            paste.MenuItemHandler(paste, new MenuItemEventArgs(paste, node));
            Assert.Equal(1, node.Pasted);
        }

        [Fact]
        public void FillMenuShowsDeclaredStateAndRoutesHandlerErrors()
        {
            var node = new Node { CanPaste = false };
            var menu = new ContextMenuStrip();
            System.Exception handled = null;

            // The callback stores the exception and returns true, so FillMenu carries on past the
            // failing Delete query.
            MenuItemAttribute.FillMenu<TreeNodeMenuItemAttribute>(menu, (sender, ex) => { handled = ex; return true; }, node);

            // Rename hides itself, Delete fails its query and is left out, Paste is shown but
            // disabled, and so is Cut, which refuses its action without answering the query.
            ToolStripMenuItem paste = menu.Items.OfType<ToolStripMenuItem>().Single(item => item.Name == "Paste");
            Assert.False(paste.Enabled);
            Assert.False(menu.Items.OfType<ToolStripMenuItem>().Single(item => item.Name == "Cut").Enabled);
            Assert.Equal(2, menu.Items.OfType<ToolStripMenuItem>().Count());
            Assert.Equal("locked", handled.Message);

            // Filling the same menu again must replace its items, because Single would throw if a
            // second Paste item had been appended.
            node.CanPaste = true;
            MenuItemAttribute.FillMenu<TreeNodeMenuItemAttribute>(menu, (sender, ex) => true, node);
            paste = menu.Items.OfType<ToolStripMenuItem>().Single(item => item.Name == "Paste");
            Assert.True(paste.Enabled);
            paste.PerformClick();
            Assert.Equal(1, node.Pasted);

            // With a callback that returns false, a handler's InvalidOperationException is
            // expected to propagate out of FillMenu.
            Assert.Throws<InvalidOperationException>(() => MenuItemAttribute.FillMenu<TreeNodeMenuItemAttribute>(menu, (sender, ex) => false, node));
        }

        [Fact]
        public void EventArgsFindItemsByExactOrInheritedType()
        {
            var attribute = new TreeNodeMenuItemAttribute("Copy", "MenuItem_Copy");
            var args = new MenuItemEventArgs(attribute, new ArgumentException("a"), new InvalidOperationException("b"), "text");

            // ArgumentException and InvalidOperationException both derive from SystemException, so
            // an inherited search finds them while an exact-type search finds nothing.
            Assert.True(args.ContainsData(typeof(SystemException), true));
            Assert.False(args.ContainsData(typeof(SystemException), false));
            // Two of the three items are exceptions, the string is the only item of type string,
            // and the three items have three different types.
            Assert.Equal(2, args.GetData<System.Exception>(true).Length);
            Assert.Single(args.GetData<string>(false));
            Assert.Equal(3, args.GetTypes().Length);
            Assert.Throws<ArgumentNullException>(() => new MenuItemEventArgs(null));
        }
    }
}
