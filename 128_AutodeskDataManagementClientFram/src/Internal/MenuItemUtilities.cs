/*
 * Converts between the forms-layer menu item model and DevExpress bar items, in both directions.
 * AssembleMenu empties a popup menu and its bar manager, then builds one bar item per top-level
 * menu item through GenerateBarItem, which recurses into sub-items and stores the source menu item
 * in each bar item's Tag. UpdateBarItems and UpdateCopyDesignBarItems later walk the manager's
 * items, run each Tag's OnUpdate callback against a fresh MenuItemState, and copy the reported
 * state back onto the bar item. The GenerateMenuItem overloads work the other way, reading
 * captions, glyphs and nested links from existing bar items into new menu items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraBars;
using FormsMenuItem = Autodesk.DataManagement.Client.Framework.Forms.Currency.MenuItem;

namespace Autodesk.DataManagement.Client.Framework.Forms.Internal
{
    /// <summary>
    /// Utility class to assemble and update menu items; and to generate bar items from an input menu item collection.
    /// </summary>
    internal class MenuItemUtilities
    {
        /// <summary>
        /// Rebuilds the menu rather than appending to it, so calling it twice gives the same
        /// result; the popup's links keep the order of menuItems.
        /// </summary>
        internal static void AssembleMenu(BarManager barManager, PopupMenu popupMenu, List<FormsMenuItem> menuItems, Action<object, ItemClickEventArgs> clickHandler)
        {
            popupMenu.ItemLinks.Clear(); // just in case
            // Every item on the manager is dropped, including any not made here, so the update
            // loops only see items built from menuItems; UpdateBarItems reads OnUpdate without a
            // null check, so each item on the manager must carry a menu item in its Tag.
            barManager.Items.Clear();
            foreach (FormsMenuItem formsMenuItem in menuItems)
            {
                BarItem menuItem = GenerateBarItem(formsMenuItem, barManager, clickHandler);
                popupMenu.ItemLinks.Add(menuItem);
                // Set after Add because the item is new and the link just added is its only one,
                // so Links[0] is that link.
                menuItem.Links[0].BeginGroup = formsMenuItem.BeginGroup; // This property should be applied on Links[0] instead of menu item. This property is incorrectly placed under BarLinkContainerItem.
            }
        }

        /// <summary>
        /// Items with no OnUpdate callback are left exactly as they are; isRootClicked is passed
        /// into every state the callbacks receive.
        /// </summary>
        internal static void UpdateBarItems(BarManager barManager, bool isRootClicked = false)
        {
            foreach (BarItem item in barManager.Items)
            {
                FormsMenuItem menuItem = item.Tag as FormsMenuItem;
                FormsMenuItem.MenuItemState state = new FormsMenuItem.MenuItemState(item, isRootClicked);
                BarCheckItem barCheckItem = item as BarCheckItem;

                // The callback fills in the state object; only afterwards are its values read and
                // applied.
                if (menuItem.OnUpdate != null)
                {
                    menuItem.OnUpdate.Invoke(menuItem, state);
                    if (!state.IsVisible)
                    {
                        // A hidden item keeps its previous Enabled and Checked values until a
                        // later update reports it visible again.
                        item.Visibility = BarItemVisibility.Never;
                    }
                    else
                    {
                        item.Visibility = BarItemVisibility.Always;
                        item.Enabled = state.IsEnabled;
                        if (barCheckItem != null)
                        {
                            barCheckItem.Checked = state.IsChecked;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Update bars items when only Copy Design option is visible and fully functional.
        /// </summary>
        /// <param name="barManager">Bar Manager</param>
        internal static void UpdateCopyDesignBarItems(BarManager barManager, bool isRootClicked = false)
        {
            // Unlike UpdateBarItems, visibility is never changed here, so entries only switch
            // between enabled and disabled; items whose Tag is not a menu item are skipped.
            foreach (BarItem item in barManager.Items)
            {
                FormsMenuItem menuItem = item.Tag as FormsMenuItem;
                FormsMenuItem.MenuItemState state = new FormsMenuItem.MenuItemState(item, isRootClicked);

                if (menuItem != null && menuItem.OnUpdate != null)
                {
                    menuItem.OnUpdate.Invoke(menuItem, state);
                    // A state reported hidden still ends up disabled: IsVisible false with
                    // IsEnabled true gives Enabled false.
                    item.Enabled = state.IsVisible && state.IsEnabled;
                    BarCheckItem barCheckItem = item as BarCheckItem;
                    if (barCheckItem != null)
                    {
                        // Checked is applied whatever IsVisible says.
                        barCheckItem.Checked = state.IsChecked;
                    }
                }
            }
        }

        /// <summary>
        /// Picks one of three shapes: a non-empty SubMenuItems with no OnExecute gives a BarSubItem
        /// that only opens its children and gets no click handler; non-empty SubMenuItems with
        /// OnExecute gives a drop-down button that both runs the handler and opens a popup of
        /// children; anything else, an empty list included, gives a clickable check item. Tag
        /// always holds the source menu item, and the tree is built depth-first.
        /// </summary>
        internal static BarItem GenerateBarItem(FormsMenuItem menuItem, BarManager barManager, Action<object, ItemClickEventArgs> clickHandler)
        {
            if ((menuItem.SubMenuItems != null) && menuItem.SubMenuItems.Any())
            {
                if (menuItem.OnExecute == null)
                {
                    BarSubItem subMenuRoot = new BarSubItem(barManager, menuItem.Text);
                    subMenuRoot.Glyph = menuItem.Image;
                    subMenuRoot.Tag = menuItem;
                    foreach (FormsMenuItem subMenu in menuItem.SubMenuItems)
                    {
                        BarItem subMenuItem = GenerateBarItem(subMenu, barManager, clickHandler);
                        subMenuRoot.AddItem(subMenuItem);
                        // The child's link exists only after AddItem, so BeginGroup has to be set
                        // after it.
                        subMenuItem.Links[0].BeginGroup = subMenu.BeginGroup;
                    }
                    return subMenuRoot;
                }
                else
                {
                    BarButtonItem subMenuRoot = new BarButtonItem(barManager, menuItem.Text);
                    // Each executable parent gets its own popup, which holds the recursively built
                    // children.
                    subMenuRoot.DropDownControl = new PopupMenu(barManager);
                    subMenuRoot.ButtonStyle = BarButtonStyle.DropDown;
                    subMenuRoot.Glyph = menuItem.Image;
                    subMenuRoot.Tag = menuItem;
                    subMenuRoot.ItemClick += new ItemClickEventHandler(clickHandler.Invoke);
                    foreach (FormsMenuItem subMenu in menuItem.SubMenuItems)
                    {
                        BarItem subMenuItem = GenerateBarItem(subMenu, barManager, clickHandler);
                        (subMenuRoot.DropDownControl as PopupMenu).AddItem(subMenuItem);
                        subMenuItem.Links[0].BeginGroup = subMenu.BeginGroup;
                    }
                    // Without this the button's arrow would not open the popup.
                    subMenuRoot.DropDownEnabled = true;
                    return subMenuRoot;
                }
            }
            else
            {
                // Leaves are check items so the update methods can set Checked on them.
                BarCheckItem checkItem = new BarCheckItem(barManager)
                {
                    Caption = menuItem.Text,
                    Glyph = menuItem.Image,
                    Tag = menuItem
                };
                checkItem.ItemClick += new ItemClickEventHandler(clickHandler.Invoke);
                return checkItem;
            }
        }

        /// <summary>
        /// Builds a menu item with no callbacks from a link's caption, glyph and BeginGroup; only
        /// BarSubItemLink children are followed, so any other link type yields a menu item without
        /// sub-items.
        /// </summary>
        internal static FormsMenuItem GenerateMenuItem(BarItemLink itemLink)
        {
            FormsMenuItem menuItem = new FormsMenuItem(itemLink.Caption, null, null);
            menuItem.Image = itemLink.Glyph;
            menuItem.BeginGroup = itemLink.BeginGroup;
            BarSubItemLink subItemLink = itemLink as BarSubItemLink;
            if (subItemLink != null && subItemLink.Item.ItemLinks.OfType<BarItemLink>().Count() > 0)
            {
                foreach (BarItemLink subBarItemLink in subItemLink.Item.ItemLinks.OfType<BarItemLink>())
                {
                    menuItem.SubMenuItems.Add(GenerateMenuItem(subBarItemLink));
                }
            }
            return menuItem;
        }

        /// <summary>
        /// Callbacks and tag apply only to the top menu item; children come from the link overload
        /// and get none, and BeginGroup is not copied at this level.
        /// </summary>
        internal static FormsMenuItem GenerateMenuItem(BarItem item, Action<FormsMenuItem, FormsMenuItem.MenuItemState> onUpdate = null, Action<FormsMenuItem, FormsMenuItem.MenuItemState> onExecute = null, object tag = null)
        {
            FormsMenuItem menuItem = new FormsMenuItem(item.Caption, onUpdate, onExecute);
            menuItem.Image = item.Glyph;
            menuItem.Tag = tag;
            BarSubItem subItem = item as BarSubItem;
            if (subItem != null && subItem.ItemLinks.OfType<BarItemLink>().Count() > 0)
            {
                foreach (BarItemLink subBarItemLink in subItem.ItemLinks.OfType<BarItemLink>())
                {
                    menuItem.SubMenuItems.Add(GenerateMenuItem(subBarItemLink));
                }
            }
            return menuItem;
        }
    }
}
