/*
 * Provides a workspace admin page that lists the connection's license keys in a checked list, and
 * is offered only when the connection runs in enterprise mode. On first activation it loads the
 * keys with localized display names, removing any key whose display name repeats one already
 * listed. Then, for the current workspace, it adds an active workspace license for each listed key
 * that has none yet. Checking or unchecking an entry writes the new Active flag straight back to
 * its license key. The mInit flag suppresses that write-back while code is filling the list.
 */
using CheckedListBox = System.Windows.Forms.CheckedListBox;
using GroupBox = System.Windows.Forms.GroupBox;
using Label = System.Windows.Forms.Label;
using Panel = System.Windows.Forms.Panel;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Data.Sys.Forms;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.GroupAdmin.My.Resources;
using Microsoft.VisualBasic.CompilerServices;

namespace Autodesk.Map.IM.GroupAdmin;

    public class PageLicense : WorkspaceAdminPage
    {
        // Constructors
        public PageLicense() : base()
        {
            // Dieser Aufruf ist für den Designer erforderlich.
            InitializeComponent();

            // Alle Initialisierungen werden nach dem Aufruf InitializeComponent(), vorgenommen.
            // Verdrahtete Ereignishandlerdelegaten hinzufügen
            Load += new EventHandler(DocPageFlyIns_Load);
            // Data is loaded on first activation rather than on Load, so the connection and
            // workspace are read only when the page is first activated.
            ActivatedFirstTime += new EventHandler(PageAccess_ActivatedFirstTime);
        }

        // Fields
        private IContainer components;

        private CheckedListBox _ListGeneral;

        private Label _LabelGeneral;

        private GroupBox _GroupBox1;

        private Label _Label1;

        private Panel _PanelMain;

        /// <summary>
        /// Id of the workspace being handled; ShowData sets it before RefreshData compares licenses
        /// against it.
        /// </summary>
        private string mWsId = "";

        private string mWsName = "";

        /// <summary>
        /// Starts true so item-check events raised while the controls are built or filled are
        /// ignored; RefreshGeneralData and ShowData clear it when they finish.
        /// </summary>
        private bool mInit = true;

        /// <summary>
        /// Maps each listed license key string to its display name; it serves both to spot repeated
        /// display names and as the key set RefreshData walks.
        /// </summary>
        private Hashtable mAllLicenseKeys = new Hashtable();

        // Properties
        internal virtual CheckedListBox ListGeneral
        {
            get
            {
                return this._ListGeneral;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // A new delegate still detaches the old one, because delegate removal matches on
                // target and method, so replacing the list moves the ItemCheck handler along with
                // it.
                ItemCheckEventHandler handler = new ItemCheckEventHandler(this.ListGeneral_ItemCheck);
                if (this._ListGeneral != null)
                {
                    this._ListGeneral.ItemCheck -= handler;
                }
                this._ListGeneral = value;
                if (this._ListGeneral != null)
                {
                    this._ListGeneral.ItemCheck += handler;
                }
            }
        }

        internal virtual Label LabelGeneral
        {
            get
            {
                return this._LabelGeneral;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._LabelGeneral = value;
            }
        }

        internal virtual GroupBox GroupBox1
        {
            get
            {
                return this._GroupBox1;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._GroupBox1 = value;
            }
        }

        internal virtual Label Label1
        {
            get
            {
                return this._Label1;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._Label1 = value;
            }
        }

        internal virtual Panel PanelMain
        {
            get
            {
                return this._PanelMain;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._PanelMain = value;
            }
        }

        public override bool IsPlugInAvailable
        {
            get
            {
                if (((Connection) base.Application.Connection).Identifier.EnterpriseMode)
                {
                    return true;
                }
                return false;
            }
        }

        // Methods
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if ((this.components != null))
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        [DebuggerStepThrough]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PageLicense));
            this.ListGeneral = new System.Windows.Forms.CheckedListBox();
            this.LabelGeneral = new System.Windows.Forms.Label();
            this.PanelMain = new System.Windows.Forms.Panel();
            this.GroupBox1 = new System.Windows.Forms.GroupBox();
            this.Label1 = new System.Windows.Forms.Label();
            this.PanelMain.SuspendLayout();
            this.GroupBox1.SuspendLayout();
            this.SuspendLayout();
            //
            //ListGeneral
            //
            resources.ApplyResources(this.ListGeneral, "ListGeneral");
            this.ListGeneral.CheckOnClick = true;
            this.ListGeneral.Name = "ListGeneral";
            //
            //LabelGeneral
            //
            resources.ApplyResources(this.LabelGeneral, "LabelGeneral");
            this.LabelGeneral.Name = "LabelGeneral";
            //
            //PanelMain
            //
            this.PanelMain.Controls.Add(this.GroupBox1);
            resources.ApplyResources(this.PanelMain, "PanelMain");
            this.PanelMain.Name = "PanelMain";
            //
            //GroupBox1
            //
            this.GroupBox1.Controls.Add(this.Label1);
            this.GroupBox1.Controls.Add(this.LabelGeneral);
            this.GroupBox1.Controls.Add(this.ListGeneral);
            resources.ApplyResources(this.GroupBox1, "GroupBox1");
            this.GroupBox1.Name = "GroupBox1";
            this.GroupBox1.TabStop = false;
            //
            //Label1
            //
            resources.ApplyResources(this.Label1, "Label1");
            this.Label1.Name = "Label1";
            //
            //PageLicense
            //
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(96.0F, 96.0F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.PanelMain);
            this.Name = "PageLicense";
            this.PanelMain.ResumeLayout(false);
            this.GroupBox1.ResumeLayout(false);
            this.GroupBox1.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Caption and menu text come from the localized resources.
        /// </summary>
        private void DocPageFlyIns_Load(object sender, EventArgs e)
        {
            this.Text = My.Resources.Resources.PlugInControl;
            base.MenuItemText = My.Resources.Resources.MenuItemPlugInControl;
        }

        private void PageAccess_ActivatedFirstTime(object sender, EventArgs e)
        {
            RefreshGeneralData();
            // Without a current workspace the list is still filled, but no workspace licenses are
            // added and the panel's visibility is left as designed.
            if (base.Application.Workspace != null)
            {
                ShowData(((SysMetaTableRow) base.Application.Workspace).ID.ToString(), base.Application.Workspace.Name);
            }
        }

        private void ShowData(string wsId, string wsName)
        {
            mWsId = wsId;
            mWsName = wsName;
            PanelMain.Visible = true;
            mInit = true;
            RefreshData();
            mInit = false;
        }

        private void RefreshGeneralData()
        {
            mInit = true;
            ListGeneral.Items.Clear();
            ConnectionTools connTool = new ConnectionTools((Connection) base.Application.Connection);
            LicenseKeyList licenseKeys = new LicenseKeyList((Connection) base.Application.Connection);
            List<LicenseKey> removeKeys = new List<LicenseKey>();
            foreach (LicenseKey key in licenseKeys)
            {
                // The display name lookup tries three forms. For a key "Sample Key" it asks for
                // "PlugIn_SAMPLEKEY", then "PlugIn_SampleKey", and finally falls back to "Sample
                // Key" itself.
                string displayName = My.Resources.Resources.ResourceManager.GetString("PlugIn_" + key.Key.Replace(" ", "").ToUpper(), My.Resources.Resources.Culture);
                if (displayName == null)
                {
                    displayName = My.Resources.Resources.ResourceManager.GetString("PlugIn_" + key.Key.Replace(" ", ""), My.Resources.Resources.Culture);
                }
                if (displayName == null)
                {
                    displayName = key.Key;
                }
                KeyValueItem newItem = new KeyValueItem(key.Key, displayName);
                newItem.Tag = key;
                // Uniqueness is by display name, not key string: a later key whose name matches
                // one already listed is not shown and is queued for removal.
                if (!mAllLicenseKeys.ContainsValue(displayName))
                {
                    ListGeneral.Items.Add(newItem, key.Active);
                    mAllLicenseKeys.Add(key.Key, displayName);
                }
                else
                {
                    removeKeys.Add(key);
                }
            }
            // Keys are removed after the loop so the key list is not changed while it is being
            // enumerated.
            foreach (LicenseKey key in removeKeys)
            {
                key.Remove();
            }
            mInit = false;
        }

        private void RefreshData()
        {
            WorkspaceLicenses wsLics = new WorkspaceLicenses((Connection) base.Application.Connection);
            foreach (DictionaryEntry key in mAllLicenseKeys)
            {
                bool found = false;
                foreach (WorkspaceLicense item in wsLics)
                {
                    // A workspace license matches when its WorkspaceId equals mWsId in a binary,
                    // case-sensitive comparison and its Key equals the listed key.
                    if (Conversions.ToBoolean(Operators.AndObject(Operators.CompareString(item.WorkspaceId, mWsId, false) == 0, Operators.CompareObjectEqual(item.Key, key.Key, false))))
                    {
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    // A listed key with no entry for this workspace gets a new one, created
                    // active.
                    WorkspaceLicense item = new WorkspaceLicense();
                    item.WorkspaceId = mWsId;
                    item.Key = Conversions.ToString(key.Key);
                    item.Active = true;
                    wsLics.Add(item);
                }
            }
        }

        private void ListGeneral_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (mInit)
            {
                return;
            }
            // The license key is read from the selected item's Tag, where RefreshGeneralData
            // stored it.
            LicenseKey key = (LicenseKey) ((KeyValueItem) ListGeneral.SelectedItem).Tag;
            // ItemCheck fires before the state changes, so the new state comes from NewValue
            // rather than from the item.
            key.Active = e.NewValue == CheckState.Checked;
            // Each click is written to its key at once through Update.
            key.Update();
        }
    }
