/*
 * Lets an administrator choose a web layout, symbol library and symbol name for the current
 * workspace, and writes each choice back to that workspace. The dropdowns are filled from resource
 * lists supplied by a TBWebConfig, which is created on the first Reset or refresh click. When the
 * user commits a selection, SaveData copies any changed values into the workspace and calls Update
 * once. A ListRefreshed event from the config also refills the lists and saves, except while the
 * page is filling them itself. The mInit and mInvokingRefresh flags stop saves and duplicate
 * refills during that filling.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Display.Web;
using Autodesk.Map.IM.Forms.Desktop;

namespace Autodesk.Map.IM.Administrator
{
    public partial class WorkspacesAdminPage : WorkspaceAdminPage
    {
        /// <summary>
        /// Taken from Application.Workspace on Load; SaveData does nothing while it is null.
        /// </summary>
        private Workspace mSelectedWorkspace;

        private TBWebConfig webConfig;
        /// <summary>
        /// Set around the page's own first ResetList so that a ListRefreshed raised during that
        /// fill does not refill the lists a second time or save.
        /// </summary>
        private bool mInvokingRefresh = false;
        /// <summary>
        /// True only inside ResetList; SaveData returns early while it is set, so no save runs
        /// while the lists are half filled.
        /// </summary>
        private bool mInit;
        /// <summary>
        /// Values written to Workspace.WebViewerMode, chosen from the layout name's suffix by
        /// GetViewerForLayoutName.
        /// </summary>
        private const int UNKNOWN_VIEWER = -1;
        private const int AJAX_VIEWER = 0;
        private const int FUSION_VIEWER = 2;

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkspacesAdminPage"/> class.
        /// </summary>
        public WorkspacesAdminPage()
        {
            InitializeComponent();
        }

        private void WorkspacesAdminPage_Load(object sender, EventArgs e)
        {
            this.Text = Autodesk.Map.IM.Administrator.Properties.Resources.WebLayout;
            MenuItemText = Autodesk.Map.IM.Administrator.Properties.Resources.MenuItemWebLayout;
            mSelectedWorkspace = Application.Workspace;
        }

        private void InitTBWebConfig()
        {
            // Unhooks the old instance first, so a replaced config can no longer refill this page.
            if (webConfig != null)
            {
                webConfig.ListRefreshed -= webConfig_ListRefreshed;
            }
            webConfig = new TBWebConfig(Application);
            webConfig.ListRefreshed += new EventHandler<ResourceListRefreshedEventArgs>(webConfig_ListRefreshed);
        }

        private void webConfig_ListRefreshed(object sender, ResourceListRefreshedEventArgs e)
        {
            // Refills from cached lists (refreshData false), then saves, so the workspace reflects
            // the refreshed lists.
            if (!mInvokingRefresh)
            {
                ResetList(false);
                SaveData();
            }
        }


        /// <summary>
        /// Handles the Reset event of the WorkspacesAdminPage control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void WorkspacesAdminPage_Reset(object sender, EventArgs e)
        {

            // On the first reset the config is created and the lists are filled. Later resets only
            // reload site info, and the lists are refilled only if the config raises
            // ListRefreshed.
            if (webConfig == null)
            {
                InitTBWebConfig();
                mInvokingRefresh = true;
                ResetList(false);
                mInvokingRefresh = false;
            }
            else
            {
                webConfig.LoadSiteInfo();
            }
        }

        ///   <summary>
        /// Selects the item whose text equals the given name.
        ///   </summary>
        ///   <param name="combox"></param>
        ///   <param name="selectedName"></param>
        private static void SetSelectedItem(ComboBox combox, string selectedName)
        {
            // Uses an ordinal comparison and stops at the first match. If nothing matches, the
            // selection is left as it was, which after ResetList's Clear means nothing is
            // selected. Selecting an item in the symbol library list also raises its
            // SelectedIndexChanged.
            for (int i = 0; i < combox.Items.Count; i++)
            {
                if (String.Equals(combox.Items[i].ToString(), selectedName))
                {
                    combox.SelectedIndex = i;
                    return;
                }
            }
        }

        ///   <summary>
        /// Stores the selected web settings in the workspace.
        ///   </summary>
        private void SaveData()
        {
            // Only fields that differ are written, and Update runs once for all of them. A missing
            // library or symbol selection is stored as an empty string.
            if (mInit || mSelectedWorkspace == null || !CheckValidity())
                return;
            bool changed = false;
            string selectedLayout = listWeblayout.SelectedItem.ToString();
            if (!String.Equals(mSelectedWorkspace.WebLayout, selectedLayout))
            {
                mSelectedWorkspace.WebLayout = selectedLayout;
                // A layout change also resets the viewer mode; for example, "Parcels.WebLayout"
                // gives AJAX_VIEWER (0).
                int viewerId = GetViewerForLayoutName(selectedLayout);
                mSelectedWorkspace.WebViewerMode = viewerId;
                changed = true;
            }

            string newSymbolLib = listWebSymbolLibrary.SelectedItem == null ? string.Empty : listWebSymbolLibrary.SelectedItem.ToString();
            if (!String.Equals(mSelectedWorkspace.WebSymbolLibrary, newSymbolLib))
            {
                mSelectedWorkspace.WebSymbolLibrary = newSymbolLib;
                changed = true;
            }

            string newSymbolName = listWebSymbolname.SelectedItem == null ? string.Empty : listWebSymbolname.SelectedItem.ToString();
            if (!String.Equals(mSelectedWorkspace.WebSymbolName, newSymbolName))
            {
                mSelectedWorkspace.WebSymbolName = newSymbolName;
                changed = true;
            }

            if (changed)
            {
                mSelectedWorkspace.Update();
            }
        }

        /// <summary>
        /// Check whether the information is valid.
        ///   </summary>
        ///   <returns></returns>
        private bool CheckValidity()
        {
            // With no layout selected it returns false and leaves WebMsg unchanged; a name with
            // the wrong suffix returns false and shows the error.
            if (listWeblayout.SelectedItem == null)
            {
                return false;
            }

            string layoutName = listWeblayout.SelectedItem.ToString();

            // Case-insensitive; "Site.applicationdefinition" passes.
            if (!layoutName.EndsWith("WebLayout", StringComparison.InvariantCultureIgnoreCase)
                && !layoutName.EndsWith("ApplicationDefinition", StringComparison.InvariantCultureIgnoreCase))
            {
                WebMsg.Text = Autodesk.Map.IM.Administrator.Properties.Resources.InvalidWebLayout;
                return false;
            }

            WebMsg.Text = String.Empty;
            return true;
        }

        /// <summary>
        /// Refills the lists and selects the workspace's current settings.
        /// </summary>
        private void ResetList(bool refreshData)
        {
            // mInit is set before the lists are cleared, so no save runs until the workspace
            // values are selected again at the end.
            mInit = true;
            listWebSymbolname.Items.Clear();
            listWeblayout.Items.Clear();
            listWebSymbolLibrary.Items.Clear();
            listWebSymbolLibrary.Text = "";
            listWebSymbolname.Text = "";
            listWeblayout.Text = "";
            WebMsg.Text = String.Empty;
            try
            {
                // A single query lists both layout kinds, matching the two suffixes CheckValidity
                // accepts. refreshData is passed through unchanged.
                listWeblayout.Items.AddRange(webConfig.GetResourceList("WebLayout|ApplicationDefinition", refreshData).Select(obj => (object)obj).ToArray());
                listWebSymbolLibrary.Items.AddRange(webConfig.GetResourceList("SymbolLibrary", refreshData).Select(obj => (object)obj).ToArray());
            }
            catch (System.Exception ex)
            {
                // Any failure is shown in WebMsg rather than thrown; a generic resource message is
                // used when the exception has no text.
                WebMsg.Text = (string.IsNullOrEmpty(ex.Message)) ? Autodesk.Map.IM.Administrator.Properties.Resources.MisaLorSetUpError : ex.Message;
            }

            // Reloads the workspace values before they are selected, so stale unsaved values are
            // not shown.
            mSelectedWorkspace.Reset();
            SetSelectedItem(listWeblayout, mSelectedWorkspace.WebLayout);
            // Selecting the library fills the symbol-name list through its SelectedIndexChanged
            // handler, so the symbol name must be selected after it.
            SetSelectedItem(listWebSymbolLibrary, mSelectedWorkspace.WebSymbolLibrary);
            SetSelectedItem(listWebSymbolname, mSelectedWorkspace.WebSymbolName);
            mInit = false;
        }


        /// <summary>
        /// Handles the SelectionChangeCommitted event of the list controls.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void list_SelectionChangeCommitted(object sender, EventArgs e)
        {
            SaveData();
        }

        /// <summary>
        /// Handles the SelectedIndexChanged event of the listWebSymbolLibrary control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void listWebSymbolLibrary_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Rebuilds the symbol names for the newly chosen library and reselects the workspace's
            // saved name if that library contains it.
            listWebSymbolname.Items.Clear();
            listWebSymbolname.Text = "";
            listWebSymbolname.Items.AddRange(webConfig.GetSymbols(listWebSymbolLibrary.SelectedItem.ToString()).Select(obj => (object)obj).ToArray());
            SetSelectedItem(listWebSymbolname, mSelectedWorkspace.WebSymbolName);
        }

        private int GetViewerForLayoutName(string layoutName)
        {
            // Case-insensitive. "Site.ApplicationDefinition" gives FUSION_VIEWER (2), and any
            // other suffix gives UNKNOWN_VIEWER (-1), though CheckValidity keeps such names out of
            // SaveData.
            if (layoutName.EndsWith("WebLayout", StringComparison.InvariantCultureIgnoreCase))
                return AJAX_VIEWER;
            else if (layoutName.EndsWith("ApplicationDefinition", StringComparison.InvariantCultureIgnoreCase))
                return FUSION_VIEWER;
            return UNKNOWN_VIEWER;
        }

        /// <summary>
        /// Handles the Click event of the refreshButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void refreshButton_Click(object sender, EventArgs e)
        {
            // The first click behaves like the first Reset. Later clicks reload site info and
            // refill with refreshData true, so the lists are fetched again instead of reused.
            if (webConfig == null)
            {
                InitTBWebConfig();
                mInvokingRefresh = true;
                ResetList(false);
                mInvokingRefresh = false;
            }
            else
            {
                webConfig.LoadSiteInfo();
                ResetList(true);
            }
        }

        public override bool IsPlugInAvailable
        {
            get
            {
                // The page is offered only when the connection is in enterprise mode.
                return Application.Connection.Identifier.EnterpriseMode;
            }
        }


    }
}
