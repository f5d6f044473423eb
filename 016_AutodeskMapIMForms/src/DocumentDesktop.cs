using System;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.Desktop;

namespace Autodesk.Map.IM.Forms
{
    /// <summary>
    /// The desktop view of a document: its tab page in the main window, with the host of its
    /// toolbar fly-ins on top and its fly-ins below. Of the "switch" fly-ins one is shown at a time.
    /// </summary>
    public class DocumentDesktop : IDisposable
    {
        private readonly Document mDocument;
        private readonly System.Windows.Forms.TabPage mTabPage = new System.Windows.Forms.TabPage();
        private readonly FlyInContainer mToolbarFlyInHost = new FlyInContainer();
        private readonly FlyInContainer mFlyInHost = new FlyInContainer();
        private readonly ToolStrip mExplorerGroup = new ToolStrip();
        private FlyIn mActiveSwitchFlyIn;
        private bool mShown;

        internal DocumentDesktop(Document document)
        {
            mDocument = document;
            mToolbarFlyInHost.Dock = DockStyle.Top;
            mToolbarFlyInHost.AutoHeight = true;
            mFlyInHost.Dock = DockStyle.Fill;
            mExplorerGroup.Dock = DockStyle.Bottom;
            mExplorerGroup.Visible = false;
            mTabPage.Controls.Add(mFlyInHost);
            mTabPage.Controls.Add(mExplorerGroup);
            mTabPage.Controls.Add(mToolbarFlyInHost);
        }

        /// <summary>
        /// The document's page in the main window's document tabs.
        /// </summary>
        public System.Windows.Forms.TabPage DocumentTabPage => mTabPage;

        /// <summary>
        /// Hosts the document's toolbars as fly-ins; its menu item lists them.
        /// </summary>
        public FlyInContainer ToolbarFlyInHost => mToolbarFlyInHost;

        /// <summary>
        /// The switch fly-in now shown. Setting it shows that one and hides the other switch fly-ins.
        /// </summary>
        public FlyIn ActiveSwitchFlyIn
        {
            get => mActiveSwitchFlyIn;
            set => ActivateSwitchFlyin(value);
        }

        /// <summary>
        /// Shows the buttons that switch between the switch fly-ins.
        /// </summary>
        public bool ShowExplorerGroupButton
        {
            get => mExplorerGroup.Visible;
            set => mExplorerGroup.Visible = value;
        }

        public void ActivateSwitchFlyin(FlyIn flyIn)
        {
            foreach (FlyIn item in mFlyInHost.FlyIns)
            {
                if (IsSwitchFlyIn(item) && !ReferenceEquals(item, flyIn))
                    item.FlyInMode = FlyInMode.Hidden;
            }
            mActiveSwitchFlyIn = flyIn;
            if (flyIn != null)
                flyIn.FlyInMode = FlyInMode.FlyIn;
            mFlyInHost.FlyIns.Refresh();
        }

        /// <summary>
        /// Shows an add-on fly-in that was hidden; the switch fly-ins stay as they are.
        /// </summary>
        public void MakeAddOnFlyInVisible(FlyIn flyIn)
        {
            if (flyIn.FlyInMode == FlyInMode.Hidden)
                flyIn.FlyInMode = FlyInMode.FlyIn;
            mFlyInHost.FlyIns.Refresh();
        }

        /// <summary>
        /// The context menu of the document that joins the named menus (see <see cref="Document.GetMenu"/>).
        /// </summary>
        public ContextMenuStrip GetMenu(string itemName, params string[] menuDefinitions)
        {
            return mDocument.GetMenu(itemName, menuDefinitions).CreateContextMenuStrip();
        }

        /// <summary>
        /// In ribbon mode the document's main toolbars give way to the ribbon.
        /// </summary>
        internal void HideBaseToolbars()
        {
            foreach (FlyIn fi in mToolbarFlyInHost.FlyIns)
            {
                if (fi.Name.Contains("AUTODESK.MAP.IM.FORMS.DOCUMENTTOOLBARTYPE.MAIN"))
                    fi.FlyInMode = FlyInMode.Hidden;
            }
        }

        private static bool IsSwitchFlyIn(FlyIn flyIn)
        {
            return flyIn is Autodesk.Map.IM.Forms.Desktop.DocumentFlyIn documentFlyIn && documentFlyIn.Category() == DocumentFlyInCategory.Switch;
        }

        /// <summary>
        /// Puts the document's page into the main window, with its toolbars and fly-ins, and makes
        /// it the selected tab.
        /// </summary>
        internal void Show()
        {
            MainControl mainControl = mDocument.ApplicationObject.Desktop.MainControl;
            if (mainControl == null)
                return;
            if (!mShown)
            {
                mShown = true;
                mTabPage.Text = mDocument.Name;
                foreach (ToolBar toolBar in mDocument.ToolBars)
                    AddToolBar(toolBar);
                foreach (PlugIn plugIn in mDocument.PlugIns)
                    AddFlyIn(plugIn);
                mToolbarFlyInHost.FlyIns.Refresh();
                mFlyInHost.FlyIns.Refresh();
                mainControl.tab_Document.TabPages.Add(mTabPage);
            }
            mainControl.tab_Document.SelectedTab = mTabPage;
        }

        private void AddToolBar(ToolBar toolBar)
        {
            if (!toolBar.IsAvailable)
                return;
            var control = new ToolBarControl(false);
            control.Toolbar = toolBar;
            control.Desktop.Dock = DockStyle.Top;
            var flyIn = new FlyIn();
            flyIn.Name = toolBar.Name + " Toolbar";
            flyIn.Text = toolBar.Text;
            flyIn.Controls.Add(control.Desktop);
            control.Refresh();
            mToolbarFlyInHost.FlyIns.Add(flyIn);
            flyIn.FlyInMode = FlyInMode.FlyIn;
            flyIn.AutoSize = true;
            flyIn.Dockable = false;
            flyIn.Closeable = false;
        }

        private void AddFlyIn(PlugIn plugIn)
        {
            FlyIn flyIn = plugIn.PlugInObject as FlyIn;
            if (flyIn == null && plugIn.PlugInObject is FlyIns.DocumentFlyIn logical)
                flyIn = logical.Desktop;
            if (flyIn == null || !flyIn.IsAvailable)
                return;
            flyIn.Name = plugIn.ClassNamespace + "." + plugIn.ClassName;
            mFlyInHost.FlyIns.Add(flyIn);
            Tools.LoadFlyInOptions(mDocument.ApplicationObject.ConnectionTools, flyIn, mDocument.ApplicationObject.UserId);
            if (IsSwitchFlyIn(flyIn))
            {
                var button = new ToolStripButton(flyIn.Text);
                button.Click += (sender, e) => ActivateSwitchFlyin(flyIn);
                mExplorerGroup.Items.Add(button);
                if (mActiveSwitchFlyIn == null)
                    ActivateSwitchFlyin(flyIn);
                else
                    flyIn.FlyInMode = FlyInMode.Hidden;
            }
        }

        internal void Refresh()
        {
            mToolbarFlyInHost.FlyIns.Refresh();
            mFlyInHost.FlyIns.Refresh();
            foreach (FlyIn flyIn in mFlyInHost.FlyIns)
                flyIn.UpdateData();
        }

        /// <summary>
        /// Saves the fly-in options and takes the page out of the main window.
        /// </summary>
        internal void Close()
        {
            if (!mShown)
                return;
            mShown = false;
            Tools.SaveFlyInOptions(mDocument.ApplicationObject.Connection, mFlyInHost, mDocument.ApplicationObject.UserId);
            if (mTabPage.Parent is System.Windows.Forms.TabControl tabs)
                tabs.TabPages.Remove(mTabPage);
        }

        public void Dispose()
        {
            mTabPage.Dispose();
        }
    }
}
