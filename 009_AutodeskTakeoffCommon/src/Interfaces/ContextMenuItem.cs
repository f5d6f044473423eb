/*
 * Describes one context-menu entry: a fixed name, an editable caption, a click handler, nested
 * submenu items and a ContextMenuStateHelper that supplies its enabled, visible and checked state.
 * Entries form a tree through SubMenus, which starts empty. SubMenus returns the list the item
 * itself holds, so adding to it changes the menu.
 */
using System;
using System.Collections.Generic;


namespace Autodesk.Takeoff.Common.Interfaces
{
    public class ContextMenuItem
    {
        /// <summary>
        /// This is a public delegate field rather than an event, so callers can assign or invoke it
        /// directly. It is null until set.
        /// </summary>
        public EventHandler OnClick;
        private string mName;
        /// <summary>
        /// The constructor does not set this, so Caption is null until assigned.
        /// </summary>
        private string mCaption;
        private List<ContextMenuItem> mSubMenus;
        private Autodesk.Common.Interfaces.ContextMenuStateHelper mStateHelper;

        public ContextMenuItem(string name, Autodesk.Common.Interfaces.ContextMenuStateHelper stateHelper)
        {
            mName = name;
            mStateHelper = stateHelper;
            mSubMenus = new List<ContextMenuItem>();
        }

        #region public properties

        public string Name
        {
            get
            {
                return this.mName;
            }
        }

        public string Caption
        {
            get
            {
                return this.mCaption;
            }
            set
            {
                this.mCaption = value;
            }
        }

        public IList<ContextMenuItem> SubMenus
        {
            get
            {
                return this.mSubMenus;
            }
        }

        public Autodesk.Common.Interfaces.ContextMenuStateHelper State
        {
            get
            {
                return this.mStateHelper;
            }
        }

        #endregion
    }
}
