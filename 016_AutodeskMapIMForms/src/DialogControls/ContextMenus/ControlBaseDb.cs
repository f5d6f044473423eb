/*
 * Context menu for database-bound dialog controls whose item states follow the dialog mode. Init
 * does its setup only once: it disables the related-value item, marks the menu initialized and
 * then calls Refresh. Refresh does nothing until that flag is set. It enables Filter and Sort only
 * in View mode, keeps Copy enabled in every listed mode, and finishes with PostRefresh.
 */
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.DialogControls.ContextMenus
{
    internal class ControlBaseDb : ControlContextMenuBase
    {
        #region Construction
        internal ControlBaseDb(Controls controls)
            : base(controls)
        { }
        #endregion

        #region Methods

        /// <summary>
        /// Initializes the context menu items of the instance.
        /// </summary>
        public override void Init()
        {
            // This guard turns repeated Init calls into no-ops, so the items are not set up twice.
            if (this.IsInitialized == false)
            {
                base.Init();
                // The related-value item stays disabled, because nothing in Refresh enables it
                // again.
                this.MenuItemGetRelatedValue.Enabled = false;
                this.IsInitialized = true;
                this.Refresh();
            }
        }

        public override void Refresh()
        {
            if (this.IsInitialized == true)
            {
                // A mode missing from this switch leaves the three items in their previous state.
                // For example, switching from View to Edit turns Filter and Sort off while Copy
                // stays on.
                switch (this.Dialog.Mode)
                {
                    case Autodesk.Map.IM.Forms.DialogMode.View:
                        this.MenuItemFilter.Enabled = true;
                        this.MenuItemSort.Enabled = true;
                        this.MenuItemCopy.Enabled = true;
                        break;
                    case Autodesk.Map.IM.Forms.DialogMode.Edit:
                        this.MenuItemFilter.Enabled = false;
                        this.MenuItemSort.Enabled = false;
                        this.MenuItemCopy.Enabled = true;
                        break;
                    case Autodesk.Map.IM.Forms.DialogMode.AddNew:
                        this.MenuItemFilter.Enabled = false;
                        this.MenuItemSort.Enabled = false;
                        this.MenuItemCopy.Enabled = true;
                        break;
                    case Autodesk.Map.IM.Forms.DialogMode.Filter:
                        this.MenuItemFilter.Enabled = false;
                        this.MenuItemSort.Enabled = false;
                        this.MenuItemCopy.Enabled = true;
                        break;
                    case Autodesk.Map.IM.Forms.DialogMode.GlobalUpdate:
                        this.MenuItemFilter.Enabled = false;
                        this.MenuItemSort.Enabled = false;
                        this.MenuItemCopy.Enabled = true;
                        break;
                    case Autodesk.Map.IM.Forms.DialogMode.NoRecord:
                        this.MenuItemFilter.Enabled = false;
                        this.MenuItemSort.Enabled = false;
                        this.MenuItemCopy.Enabled = true;
                        break;
                    case Autodesk.Map.IM.Forms.DialogMode.ReferenceRecord:
                        this.MenuItemFilter.Enabled = false;
                        this.MenuItemSort.Enabled = false;
                        this.MenuItemCopy.Enabled = true;
                        break;
                }
                // Runs after the mode-specific states are set, so PostRefresh sees them.
                this.PostRefresh();
            }
        }
        #endregion
    }
}
