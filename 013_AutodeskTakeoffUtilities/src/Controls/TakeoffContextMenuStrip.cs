using System;
using System.Windows.Forms;

namespace Autodesk.Takeoff.Utilities.Controls
{
    /// <summary>
    /// Represents a ContextMenu class for viewer
    /// </summary>
    public class TakeoffContextMenuStrip : ContextMenuStrip
    {
        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public TakeoffContextMenuStrip()
            : base()
        {
            // Each instance draws with the custom renderer so that text, arrows and background
            // follow the system menu colours.
            this.Renderer = new TakeoffContextMenuStripRenderer();
        }

        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public TakeoffContextMenuStrip(System.ComponentModel.IContainer container)
            : base(container)
        {
            // The same renderer is used when the menu is created by a designer container.
            this.Renderer = new TakeoffContextMenuStripRenderer();
        }

        #region === Add function  ===
        /// <summary>
        /// AddMenuItem with text and handler
        /// </summary>
        /// <param name="text">Display text of the menu item</param>
        /// <param name="OnClick">OnClick handler of the menu item</param>
        /// <returns></returns>
        public ToolStripMenuItem AddMenuItem(String text, EventHandler OnClick)
        {
            // The overloads below all fill in defaults (no image, Keys.None, an empty tooltip) and
            // end up in the collection-based AddMenuItem or InsertMenuItem.
            return AddMenuItem(text, null, OnClick);
        }

        /// <summary>
        /// AddMenuItem with text, image and handler
        /// </summary>
        /// <param name="text">Display text of the menu item</param>
        /// <param name="image">Icon representation of the menu item</param>
        /// <param name="OnClick">OnClick handler of the menu item</param>
        /// <returns></returns>
        public ToolStripMenuItem AddMenuItem(String text,
                                                 System.Drawing.Image image,
                                                 EventHandler OnClick)
        {
            // Keys.None means the item gets no shortcut.
            return AddMenuItem(text, image, OnClick, Keys.None);
        }


        /// <summary>
        /// AddMenuItem with text, handler and tooltip text
        /// </summary>
        /// <param name="text">Display text of the menu item</param>
        /// <param name="OnClick">OnClick handler of the menu item</param>
        /// <param name="tooltipText">ToolTip text for the menu item</param>
        /// <returns></returns>
        public ToolStripMenuItem AddMenuItem(String text,
                                              EventHandler OnClick,
                                              String tooltipText)
        {
            return AddMenuItem(text, null, OnClick, tooltipText);
        }

        /// <summary>
        /// AddMenuItem with text, image, handler and tooltip text
        /// </summary>
        /// <param name="text">Display text of the menu item</param>
        /// <param name="image">Icon representation of the menu item</param>
        /// <param name="OnClick">OnClick handler of the menu item</param>
        /// <param name="tooltipText">ToolTip text for the menu item</param>
        /// <returns></returns>
        public ToolStripMenuItem AddMenuItem(String text,
                                              System.Drawing.Image image,
                                              EventHandler OnClick,
                                              String tooltipText)
        {
            return AddMenuItem(text, image, OnClick, Keys.None, tooltipText);
        }

        /// <summary>
        /// AddMenuItem with shortcut key
        /// </summary>
        /// <param name="text">Display text of the menu item</param>
        /// <param name="image">Icon representation of the menu item</param>
        /// <param name="OnClick">OnClick handler of the menu item</param>
        /// <param name="shortcutKeys">The shortcut keys associated with the menu item</param>
        /// <returns></returns>
        public ToolStripMenuItem AddMenuItem(String text,
                                              System.Drawing.Image image,
                                              EventHandler OnClick,
                                              Keys shortcutKeys)
        {
            // Adds to this menu's top-level Items. Pass another collection, such as an item's
            // DropDownItems, to build a submenu.
            return AddMenuItem(this.Items, text, image, OnClick, shortcutKeys);
        }

        /// <summary>
        /// AddMenuItem with shortcut key and tooltip text
        /// </summary>
        /// <param name="text">Display text of the menu item</param>
        /// <param name="image">Icon representation of the menu item</param>
        /// <param name="OnClick">OnClick handler of the menu item</param>
        /// <param name="shortcutKeys">The shortcut keys associated with the menu item</param>
        /// <param name="tooltipText">ToolTip text for the menu item</param>
        /// <returns></returns>
        public ToolStripMenuItem AddMenuItem(String text,
                                              System.Drawing.Image image,
                                              EventHandler OnClick,
                                              Keys shortcutKeys,
                                              String tooltipText)
        {
            return AddMenuItem(this.Items, text, image, OnClick, shortcutKeys, tooltipText);
        }

        /// <summary>
        /// AddMenuItem with text and handler
        /// </summary>
        /// <param name="menus">ToolStripItemCollection add ToolStripMenuItem</param>
        /// <param name="text">Display text of the menu item</param>
        /// <param name="OnClick">OnClick handler of the menu item</param>
        /// <returns></returns>
        public ToolStripMenuItem AddMenuItem(ToolStripItemCollection menus, String text,
                                              EventHandler OnClick)
        {
            return AddMenuItem(menus, text, null, OnClick);
        }

        /// <summary>
        /// AddMenuItem with text, image and handler
        /// </summary>
        /// <param name="menus">ToolStripItemCollection add ToolStripMenuItem</param>
        /// <param name="text">Display text of the menu item</param>
        /// <param name="image">Icon representation of the menu item</param>
        /// <param name="OnClick">OnClick handler of the menu item</param>
        /// <returns></returns>
        public ToolStripMenuItem AddMenuItem(ToolStripItemCollection menus, String text,
                                                  System.Drawing.Image image,
                                                  EventHandler OnClick)
        {
            return AddMenuItem(menus, text, image, OnClick, Keys.None);
        }

        /// <summary>
        /// AddMenuItem with shortcut key
        /// </summary>
        /// <param name="menus">ToolStripItemCollection add ToolStripMenuItem</param>
        /// <param name="text">Display text of the menu item</param>
        /// <param name="image">Icon representation of the menu item</param>
        /// <param name="OnClick">OnClick handler of the menu item</param>
        /// <param name="shortcutKeys">The shortcut keys associated with the menu item</param>
        /// <returns></returns>
        public ToolStripMenuItem AddMenuItem(ToolStripItemCollection menus, String text,
                                              System.Drawing.Image image,
                                              EventHandler OnClick,
                                              Keys shortcutKeys)
        {
            // An empty tooltip string is passed instead of null, so the item shows no tooltip.
            return AddMenuItem(menus, text, image, OnClick, shortcutKeys, string.Empty);
        }


        /// <summary>
        /// AddMenuItem with text, handler and tooltip text
        /// </summary>
        /// <param name="menus">ToolStripItemCollection add ToolStripMenuItem</param>
        /// <param name="text">Display text of the menu item</param>
        /// <param name="OnClick">OnClick handler of the menu item</param>
        /// <param name="tooltipText">ToolTip text for the menu item</param>
        /// <returns></returns>
        public ToolStripMenuItem AddMenuItem(ToolStripItemCollection menus, String text,
                                              EventHandler OnClick,
                                              String tooltipText)
        {
            return AddMenuItem(menus, text, null, OnClick, tooltipText);
        }

        /// <summary>
        /// AddMenuItem with text, image, handler and tooltip text
        /// </summary>
        /// <param name="menus">ToolStripItemCollection add ToolStripMenuItem</param>
        /// <param name="text">Display text of the menu item</param>
        /// <param name="image">Icon representation of the menu item</param>
        /// <param name="OnClick">OnClick handler of the menu item</param>
        /// <param name="tooltipText">ToolTip text for the menu item</param>
        /// <returns></returns>
        public ToolStripMenuItem AddMenuItem(ToolStripItemCollection menus, String text,
                                              System.Drawing.Image image,
                                              EventHandler OnClick,
                                              String tooltipText)
        {
            return AddMenuItem(menus, text, image, OnClick, Keys.None, tooltipText);
        }

        /// <summary>
        /// AddMenuItem with shortcut key and tooltip text
        /// </summary>
        /// <param name="menus">ToolStripItemCollection add ToolStripMenuItem</param>
        /// <param name="text">Display text of the menu item</param>
        /// <param name="image">Icon representation of the menu item</param>
        /// <param name="OnClick">OnClick handler of the menu item</param>
        /// <param name="shortcutKeys">The shortcut keys associated with the menu item</param>
        /// <param name="tooltipText">ToolTip text for the menu item</param>
        /// <returns></returns>
        public ToolStripMenuItem AddMenuItem(ToolStripItemCollection menus, String text,
                                              System.Drawing.Image image,
                                              EventHandler OnClick,
                                              Keys shortcutKeys,
                                              String tooltipText)
        {
            // A null collection adds nothing and returns null, so callers must check the result.
            if (null != menus)
            {
                ToolStripMenuItem item = new ToolStripMenuItem(text, image, OnClick, shortcutKeys);
                // Name is set from the display text, so items looked up by key must have distinct
                // texts.
                item.Name = text;
                item.ToolTipText = tooltipText;
                menus.Add(item);
                return item;
            }

            return null;
        }

        /// <summary>
        /// InsertMenuItem with shortcut key
        /// </summary>
        /// <param name="text">Display text of the menu item</param>
        /// <param name="image">Icon representation of the menu item</param>
        /// <param name="OnClick">OnClick handler of the menu item</param>
        /// <param name="shortcutKeys">The shortcut keys associated with the menu item</param>
        /// <returns></returns>
        public ToolStripMenuItem InsertMenuItem(Int32 index, String text,
                                              System.Drawing.Image image,
                                              EventHandler OnClick,
                                              Keys shortcutKeys)
        {
            return InsertMenuItem(this.Items, index, text, image, OnClick, shortcutKeys);
        }

        /// <summary>
        /// InsertMenuItem with shortcut key
        /// </summary>
        /// <param name="menus">ToolStripItemCollection add ToolStripMenuItem</param>
        /// <param name="text">Display text of the menu item</param>
        /// <param name="image">Icon representation of the menu item</param>
        /// <param name="OnClick">OnClick handler of the menu item</param>
        /// <param name="shortcutKeys">The shortcut keys associated with the menu item</param>
        /// <returns></returns>
        public ToolStripMenuItem InsertMenuItem(ToolStripItemCollection menus, Int32 index, String text,
                                              System.Drawing.Image image,
                                              EventHandler OnClick,
                                              Keys shortcutKeys)
        {
            return InsertMenuItem(menus, index, text, image, OnClick, shortcutKeys, string.Empty);
        }

        /// <summary>
        /// InsertMenuItem with shortcut key and tooltip text
        /// </summary>
        /// <param name="text">Display text of the menu item</param>
        /// <param name="image">Icon representation of the menu item</param>
        /// <param name="OnClick">OnClick handler of the menu item</param>
        /// <param name="shortcutKeys">The shortcut keys associated with the menu item</param>
        /// <param name="tooltipText">ToolTip text for the menu item</param>
        /// <returns></returns>
        public ToolStripMenuItem InsertMenuItem(Int32 index, String text,
                                              System.Drawing.Image image,
                                              EventHandler OnClick,
                                              Keys shortcutKeys,
                                              String tooltipText)
        {
            return InsertMenuItem(this.Items, index, text, image, OnClick, shortcutKeys, tooltipText);
        }

        /// <summary>
        /// InsertMenuItem with shortcut key and tooltip text
        /// </summary>
        /// <param name="menus">ToolStripItemCollection add ToolStripMenuItem</param>
        /// <param name="text">Display text of the menu item</param>
        /// <param name="image">Icon representation of the menu item</param>
        /// <param name="OnClick">OnClick handler of the menu item</param>
        /// <param name="shortcutKeys">The shortcut keys associated with the menu item</param>
        /// <param name="tooltipText">ToolTip text for the menu item</param>
        /// <returns></returns>
        public ToolStripMenuItem InsertMenuItem(ToolStripItemCollection menus, Int32 index, String text,
                                              System.Drawing.Image image,
                                              EventHandler OnClick,
                                              Keys shortcutKeys,
                                              String tooltipText)
        {
            if (null != menus)
            {
                ToolStripMenuItem item = new ToolStripMenuItem(text, image, OnClick, shortcutKeys);
                item.Name = text;
                item.ToolTipText = tooltipText;
                // Insert follows ToolStripItemCollection rules, so an index outside 0 to Count
                // throws.
                menus.Insert(index, item);
                return item;
            }

            return null;
        }

        /// <summary>
        /// Add separator to context menu
        /// </summary>
        public void AddSeparator()
        {
            AddSeparator(this.Items);
        }

        /// <summary>
        /// Add separator to context menu
        /// </summary>
        /// <param name="menus">ToolStripItemCollection add separator</param>
        public void AddSeparator(ToolStripItemCollection menus)
        {
            // A null collection is ignored quietly.
            if (null != menus)
            {
                ToolStripSeparator separator = new ToolStripSeparator();
                menus.Add(separator);
            }
        }

        /// <summary>
        /// InsertSeparator to context menu
        /// </summary>
        /// <param name="index">index to insert separator at</param>
        public void InsertSeparator(Int32 index)
        {
            InsertSeparator(this.Items, index);
        }

        /// <summary>
        /// Insert to context menu
        /// </summary>
        /// <param name="menus">ToolStripItemCollection insert separator</param>
        /// <param name="index">index to insert separator at</param>
        public void InsertSeparator(ToolStripItemCollection menus, Int32 index)
        {
            if (null != menus)
            {
                ToolStripSeparator separator = new ToolStripSeparator();
                menus.Insert(index, separator);
            }
        }

        /// <summary>
        /// interface to add a ToolStripMenuItem object to TakeoffContextMenuStrip
        /// </summary>
        /// <param name="menuItem">ToolStripMenuItem object</param>
        public void AddTakeoffMenuItem(ToolStripMenuItem menuItem)
        {
            // A null item is ignored. A non-null item is added as it is, without the Name or
            // tooltip defaults.
            if (null != menuItem)
            {
                this.Items.Add(menuItem);
            }
        }
        #endregion Add function

        private class TakeoffContextMenuStripRenderer : ToolStripSystemRenderer
        {
            public TakeoffContextMenuStripRenderer()
            {
            }

            /// <summary>
            /// Selected items use the highlight text colour so they stay readable on the
            /// MenuHighlight fill drawn below.
            /// </summary>
            protected override void OnRenderItemText(ToolStripItemTextRenderEventArgs e)
            {
                if ((null != e.Item) &&
                    (e.Item.Selected))
                {
                    e.TextColor = System.Drawing.SystemColors.HighlightText;
                }
                else
                {
                    e.TextColor = System.Drawing.SystemColors.MenuText;
                }
                base.OnRenderItemText(e);
            }

            /// <summary>
            /// Submenu arrows use the same selected and unselected colours as the text.
            /// </summary>
            protected override void OnRenderArrow(ToolStripArrowRenderEventArgs e)
            {
                if ((null != e.Item) &&
                    (e.Item.Selected))
                {
                    e.ArrowColor = System.Drawing.SystemColors.HighlightText;
                }
                else
                {
                    e.ArrowColor = System.Drawing.SystemColors.MenuText;
                }

                base.OnRenderArrow(e);
            }

            /// <summary>
            /// The base background painting is not called, so only these fills are drawn. The
            /// selected state depends on e.Item being non-null, but the fill always reads
            /// e.Item.ContentRectangle.
            /// </summary>
            protected override void OnRenderMenuItemBackground(ToolStripItemRenderEventArgs e)
            {
                if ((null != e.Item) &&
                    e.Item.Selected)
                {
                    using (System.Drawing.Brush brush = new System.Drawing.SolidBrush(System.Drawing.SystemColors.MenuHighlight))
                    {
                        e.Graphics.FillRectangle(brush, e.Item.ContentRectangle);
                    }
                }
                else
                {
                    using (System.Drawing.Brush brush = new System.Drawing.SolidBrush(System.Drawing.SystemColors.Menu))
                    {
                        e.Graphics.FillRectangle(brush, e.Item.ContentRectangle);
                    }
                }
            }
        }
    }
}
