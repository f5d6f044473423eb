using System.ComponentModel;
using Autodesk.Map.IM.Forms.Ui.Interfaces;

namespace Autodesk.Map.IM.Forms
{
    /// <summary>
    /// Shows a <see cref="Menu"/> as a desktop menu strip. The web client writes menus from the Menu
    /// itself, so there the control has no view of its own.
    /// </summary>
    [ToolboxItem(false)]
    public class MenuControl : Control
    {
        private readonly IMenuControl mGui;
        private Menu mMenu;

        public MenuControl()
        {
            if (IsDesktop)
            {
                mGui = new Ui.Desktop.MenuControl(this);
                this.Gui = (IControl)mGui;
            }
        }

        [Browsable(false)]
        public new Ui.Desktop.MenuControl Desktop
        {
            get { return (Ui.Desktop.MenuControl)base.Desktop; }
        }

        /// <summary>
        /// The menu shown. Setting it fills the strip with the menu's items.
        /// </summary>
        public Menu Menu
        {
            get { return mMenu; }
            set
            {
                mMenu = value;
                Refresh();
            }
        }

        /// <summary>
        /// Builds the strip again from the menu's items.
        /// </summary>
        public void Refresh()
        {
            if (mGui != null && mMenu != null)
            {
                mGui.RefreshMenu();
            }
        }
    }
}
