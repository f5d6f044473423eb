using System;
using System.Collections.Generic;
using System.Drawing;
using DevExpress.XtraBars;

namespace Autodesk.DataManagement.Client.Framework.Forms.Currency
{
    /// <summary>
    /// Define a menu item in dynamic menu
    /// </summary>
    public class MenuItem
    {
        public String ID
        {
            get; set;
        }

        public Image Image
        {
            get; set;
        }

        public string Text
        {
            get; set;
        }

        /// <summary>
        /// Update action to determine item state when the menu is diplayed
        /// </summary>
        public Action<MenuItem, MenuItemState> OnUpdate
        {
            get; set;
        }

        /// <summary>
        /// Action for any clicked event
        /// </summary>
        public Action<MenuItem, MenuItemState> OnExecute
        {
            get; set;
        }

        public List<MenuItem> SubMenuItems
        {
            get; set;
        }

        public bool BeginGroup
        {
            get; set;
        }

        public object Tag
        {
            get; set;
        }

        /// <summary>
        /// Internal constructor
        /// </summary>
        internal MenuItem()
        {
            // Every public constructor chains here, so SubMenuItems starts as an empty list rather
            // than null.
            SubMenuItems = new List<MenuItem>();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public MenuItem(string text, Action<MenuItem, MenuItemState> updateAction = null, Action<MenuItem, MenuItemState> executeAction = null)
            :this()
        {
            // Text is the only required value; the update and execute actions may be null.
            Text = text;
            this.OnUpdate = updateAction;
            this.OnExecute = executeAction;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public MenuItem(string text, object tag, Action<MenuItem, MenuItemState> updateAction = null, Action<MenuItem, MenuItemState> executeAction = null)
            : this()
        {
            Text = text;
            Tag = tag;
            this.OnUpdate = updateAction;
            this.OnExecute = executeAction;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public MenuItem(string text, Image image, Action<MenuItem, MenuItemState> updateAction = null, Action<MenuItem, MenuItemState> executeAction = null)
            : this()
        {
            this.Text = text;
            this.Image = image;
            this.OnUpdate = updateAction;
            this.OnExecute = executeAction;
        }

        /// <summary>
        /// Define a menu item state
        /// </summary>
        public class MenuItemState
        {
            /// <summary>
            /// Indicates whether the menu item is visible
            /// </summary>
            public bool IsVisible
            {
                get; set;
            }

            /// <summary>
            /// Indicates whether the menu item is enabled
            /// </summary>
            public bool IsEnabled
            {
                get; set;
            }

            /// <summary>
            /// Indicates whether the menu item is checked, this happens when a menu item is defined as check box
            /// </summary>
            public bool IsChecked
            {
                get; set;
            }

            /// <summary>
            /// Indiates whether the root menu item is right clicked
            /// </summary>
            public bool IsRootClicked
            {
                get; set;
            }

            /// <summary>
            /// Constructor of MenuItemState
            /// </summary>
            public MenuItemState()
            {
                IsVisible = true;
                IsEnabled = true;
                IsChecked = false;
                IsRootClicked = false;
            }

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="item"></param>
            public MenuItemState(BarItem item)
            {
                // Only BarItemVisibility.Always counts as visible; every other visibility setting
                // maps to hidden.
                this.IsVisible = (item.Visibility == BarItemVisibility.Always) ? true : false;
                this.IsEnabled = item.Enabled;
                // Items that are not check items always report unchecked.
                this.IsChecked = (item as BarCheckItem != null) ? (item as BarCheckItem).Checked : false;
            }

            /// <summary>
            /// Constructor
            /// </summary>
            public MenuItemState(BarItem item, bool rootClicked) :this(item)
            {
                // Visibility, enabled and checked state come from the bar item first; only the
                // root-click flag is added here.
                this.IsRootClicked = rootClicked;
            }
        }
    }
}
