/*
 * Admin page that lists license keys for the current workspace in a checked list and lets each one
 * be switched on or off. On first activation it gathers the keys from LicenseKeyList, then
 * ShowData records the workspace id and name. RefreshData then gives the workspace a
 * WorkspaceLicense entry for each key, adding missing ones as active, and fills the list with each
 * entry's key and Active state. While the list is filled mInit is true, so ItemCheck writes
 * nothing back; afterwards each check change sets Active on the matching entry.
 */
using System;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.GroupAdmin
{
    public class WorkspaceLicenceAdminPage : Autodesk.Map.IM.Forms.Desktop.WorkspaceAdminPage
    {
        private System.ComponentModel.IContainer components;
        internal System.Windows.Forms.Panel PanelMain;
        internal System.Windows.Forms.GroupBox GroupBox1;
        internal System.Windows.Forms.Label Label1;
        internal System.Windows.Forms.CheckedListBox ListWsDoc;
        internal System.Windows.Forms.Label LabelWsDocLicences;

        private string mWsId;
        private string mWsName;
        /// <summary>
        /// True while the list is being refilled; ItemCheck ignores changes while it is set.
        /// </summary>
        private bool mInit;
        /// <summary>
        /// Used as a set of every known license key, with each key stored as its own value; it only
        /// grows, since keys are never removed.
        /// </summary>
        private System.Collections.Hashtable mAllLicenseKeys;

        public WorkspaceLicenceAdminPage()
        {
            Load += DocPageFlyIns_Load;
            ActivatedFirstTime += PageAccess_ActivatedFirstTime;
            mWsId = "";
            mWsName = "";
            mInit = true;
            mAllLicenseKeys = new System.Collections.Hashtable();
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(WorkspaceLicenceAdminPage));
            PanelMain = new System.Windows.Forms.Panel();
            GroupBox1 = new System.Windows.Forms.GroupBox();
            Label1 = new System.Windows.Forms.Label();
            ListWsDoc = new System.Windows.Forms.CheckedListBox();
            LabelWsDocLicences = new System.Windows.Forms.Label();
            PanelMain.SuspendLayout();
            GroupBox1.SuspendLayout();
            SuspendLayout();
            //
            // PanelMain
            //
            PanelMain.Controls.Add(GroupBox1);
            resources.ApplyResources(PanelMain, "PanelMain");
            PanelMain.Name = "PanelMain";
            //
            // GroupBox1
            //
            GroupBox1.Controls.Add(Label1);
            GroupBox1.Controls.Add(ListWsDoc);
            GroupBox1.Controls.Add(LabelWsDocLicences);
            resources.ApplyResources(GroupBox1, "GroupBox1");
            GroupBox1.Name = "GroupBox1";
            GroupBox1.TabStop = false;
            //
            // Label1
            //
            resources.ApplyResources(Label1, "Label1");
            Label1.Name = "Label1";
            //
            // ListWsDoc
            //
            resources.ApplyResources(ListWsDoc, "ListWsDoc");
            ListWsDoc.CheckOnClick = true;
            ListWsDoc.Name = "ListWsDoc";
            ListWsDoc.ItemCheck += ListWsDoc_ItemCheck;
            ListWsDoc.SelectedIndexChanged += ListWsDoc_SelectedIndexChanged;
            //
            // LabelWsDocLicences
            //
            resources.ApplyResources(LabelWsDocLicences, "LabelWsDocLicences");
            LabelWsDocLicences.Name = "LabelWsDocLicences";
            //
            // WorkspaceLicenceAdminPage
            //
            resources.ApplyResources(this, "$this");
            AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            Controls.Add(PanelMain);
            Name = "WorkspaceLicenceAdminPage";
            PanelMain.ResumeLayout(false);
            GroupBox1.ResumeLayout(false);
            GroupBox1.PerformLayout();
            ResumeLayout(false);
        }

        private void DocPageFlyIns_Load(object sender, EventArgs e)
        {
            Text = My.Resources.Resources.PlugInControl;
            MenuItemText = My.Resources.Resources.MenuItemPlugInControl;
        }

        private void PageAccess_ActivatedFirstTime(object sender, EventArgs e)
        {
            // General data must be loaded first, because RefreshData iterates mAllLicenseKeys to
            // decide which workspace entries to add.
            RefreshGeneralData();
            ShowData(
                ((Autodesk.Map.IM.Data.Sys.SysMetaTableRow)base.Application.Workspace).ID.ToString(),
                base.Application.Workspace.Name);
        }

        private void ShowData(string wsId, string wsName)
        {
            mWsId = wsId;
            mWsName = wsName;
            PanelMain.Visible = true;
            LabelWsDocLicences.Text = My.Resources.Resources.PlugInsForWorkspace + " " + mWsName + ":";
            mInit = true;
            RefreshData();
            mInit = false;
        }

        private void RefreshGeneralData()
        {
            var licenseKeyList =
                new Autodesk.Map.IM.Data.Sys.Forms.LicenseKeyList((Autodesk.Map.IM.Data.Provider.Connection)base.Application.Connection);
            foreach (var licenseKey in licenseKeyList)
            {
                if (!mAllLicenseKeys.ContainsKey(licenseKey.Key))
                {
                    mAllLicenseKeys.Add(licenseKey.Key, licenseKey.Key);
                }
            }
        }

        private void RefreshData()
        {
            var wsLicenseList =
                new Autodesk.Map.IM.Data.Sys.WorkspaceLicenses((Autodesk.Map.IM.Data.Provider.Connection)base.Application.Connection);
            foreach (System.Collections.DictionaryEntry entry in mAllLicenseKeys)
            {
                bool found = false;
                foreach (var wsLicense in wsLicenseList)
                {
                    if (string.CompareOrdinal(wsLicense.WorkspaceId, mWsId) == 0 &
                        object.Equals(wsLicense.Key, entry.Key))
                    {
                        found = true;
                        break;
                    }
                }

                // A key with no entry for this workspace gets a new one that defaults to active,
                // so newly known keys start enabled.
                if (!found)
                {
                    var wslicense = new Autodesk.Map.IM.Data.Sys.WorkspaceLicense();
                    wslicense.WorkspaceId = mWsId;
                    wslicense.Key = Convert.ToString(entry.Key);
                    wslicense.Active = true;
                    wsLicenseList.Add(wslicense);
                }
            }

            // Only entries of the current workspace are shown, each checked according to its
            // Active flag.
            ListWsDoc.Items.Clear();
            foreach (var wsLicense in wsLicenseList)
            {
                if (string.CompareOrdinal(wsLicense.WorkspaceId, mWsId) == 0)
                {
                    ListWsDoc.Items.Add(wsLicense.Key, wsLicense.Active);
                }
            }
        }

        private void ListWsDoc_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
        {
            if (!mInit)
            {
                var wsLicenseList =
                    new Autodesk.Map.IM.Data.Sys.WorkspaceLicenses((Autodesk.Map.IM.Data.Provider.Connection)base.Application.Connection);
                // The affected key is taken from the selected item; e.NewValue is the state the
                // item is about to get, because ItemCheck is raised before the check state
                // changes.
                var key = Convert.ToString(ListWsDoc.SelectedItem);
                foreach (var wsLicense in wsLicenseList)
                {
                    if (string.CompareOrdinal(wsLicense.WorkspaceId, mWsId) == 0 &
                        string.CompareOrdinal(wsLicense.Key, key) == 0)
                    {
                        wsLicense.Active = e.NewValue == System.Windows.Forms.CheckState.Checked;
                        break;
                    }
                }
            }
        }

        private void ListWsDoc_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The page is available only when the connection's identifier reports enterprise mode.
        /// </summary>
        public override bool IsPlugInAvailable
        {
            get
            {
                return ((Autodesk.Map.IM.Data.Provider.Connection)Application.Connection).Identifier.EnterpriseMode;
            }
        }
    }
}
