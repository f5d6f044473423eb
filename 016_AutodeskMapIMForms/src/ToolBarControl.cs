using System.ComponentModel;
using Autodesk.Map.IM.Forms.Ui.Interfaces;

namespace Autodesk.Map.IM.Forms
{
    /// <summary>
    /// Shows a <see cref="ToolBar"/>: on the desktop as a tool strip, on the web as a row of button
    /// images. Refresh builds the view again from the toolbar's buttons.
    /// </summary>
    [ToolboxItem(false)]
    public class ToolBarControl : Control
    {
        private readonly IToolBarControl mGui;
        private ToolBar mToolbar;
        private bool mLargeButtons;

        /// <param name="AlignDock">true docks the desktop strip at the top of its parent.</param>
        public ToolBarControl(bool AlignDock)
        {
            if (IsDesktop)
            {
                mGui = new Ui.Desktop.ToolBarControl(this, AlignDock);
            }
            else
            {
                mGui = new Ui.Web.ToolBarControl(this);
            }
            this.Gui = (IControl)mGui;
        }

        [Browsable(false)]
        public new Ui.Desktop.ToolBarControl Desktop
        {
            get { return (Ui.Desktop.ToolBarControl)base.Desktop; }
        }

        [Browsable(false)]
        public new Ui.Web.ToolBarControl Web
        {
            get { return (Ui.Web.ToolBarControl)base.Web; }
        }

        public ToolBar Toolbar
        {
            get { return mToolbar; }
            set { mToolbar = value; }
        }

        /// <summary>
        /// The buttons of the toolbar shown.
        /// </summary>
        public ToolBarButtons Buttons
        {
            get { return mToolbar.Buttons; }
        }

        public bool LargeButtons
        {
            get { return mLargeButtons; }
            set { mLargeButtons = value; }
        }

        public bool ThemeSupportable
        {
            get { return mGui.ThemeSupportable; }
            set { mGui.ThemeSupportable = value; }
        }

        public void Refresh()
        {
            mGui.RefreshToolbar();
        }
    }
}
