/*
 * Provides a user control that lists every fly-in from tb_gn_flyin as a checkbox and stores, per
 * user group, which fly-ins are turned off. Setting UserGroup reloads the list under a status form
 * whose job runs in the GUI thread. An item is checked when tb_gn_flyin_filter has no row for that
 * fly-in and group. When the user unchecks an item, such a row is written; when the user checks it
 * again, the row is deleted. mInit keeps the handler from writing while the list is being filled.
 * Document must be set before UserGroup, because loading reads its Connection and ConnectionTools.
 * Changes reach the database at each click rather than through Save.
 */
using CheckedListBox = System.Windows.Forms.CheckedListBox;
using System;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.GroupAdmin.My.Resources;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Tools;
using Microsoft.VisualBasic.CompilerServices;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Config;
using System.ComponentModel;

namespace Autodesk.Map.IM.GroupAdmin
{
    /// <summary>
    /// Administration of Fly-In's
    /// </summary>
    [global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
    public class DocFlyInsControl : UserControl
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel _PanelMain;
        private System.Windows.Forms.CheckedListBox _ListFlyIns;
        private System.Windows.Forms.Label _LabelSelectedUserGroup;
        private System.Windows.Forms.Panel _Panel1;
        private System.Windows.Forms.Panel _Panel2;

        private Autodesk.Map.IM.Forms.Document mDocument;
        private Autodesk.Map.IM.Data.Sys.UserGroup mUserGroup;
        /// <summary>
        /// True only while DoRefreshData fills the list, so check states set during loading are not
        /// written back to the database.
        /// </summary>
        private bool mInit;

        public DocFlyInsControl()
        {
            mUserGroup = null;
            mInit = false;
            InitializeComponent();
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DocFlyInsControl));
            PanelMain = new System.Windows.Forms.Panel();
            ListFlyIns = new System.Windows.Forms.CheckedListBox();
            Panel2 = new System.Windows.Forms.Panel();
            Panel1 = new System.Windows.Forms.Panel();
            LabelSelectedUserGroup = new System.Windows.Forms.Label();
            PanelMain.SuspendLayout();
            Panel1.SuspendLayout();
            SuspendLayout();
            // 
            // PanelMain
            // 
            PanelMain.Controls.Add(ListFlyIns);
            PanelMain.Controls.Add(Panel2);
            PanelMain.Controls.Add(Panel1);
            resources.ApplyResources(PanelMain, "PanelMain");
            PanelMain.Name = "PanelMain";
            // 
            // ListFlyIns
            // 
            ListFlyIns.CheckOnClick = true;
            resources.ApplyResources(ListFlyIns, "ListFlyIns");
            ListFlyIns.Name = "ListFlyIns";
            // 
            // Panel2
            // 
            resources.ApplyResources(Panel2, "Panel2");
            Panel2.Name = "Panel2";
            // 
            // Panel1
            // 
            Panel1.Controls.Add(LabelSelectedUserGroup);
            resources.ApplyResources(Panel1, "Panel1");
            Panel1.Name = "Panel1";
            // 
            // LabelSelectedUserGroup
            // 
            resources.ApplyResources(LabelSelectedUserGroup, "LabelSelectedUserGroup");
            LabelSelectedUserGroup.Name = "LabelSelectedUserGroup";
            // 
            // DocFlyInsControl
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            Controls.Add(PanelMain);
            Name = "DocFlyInsControl";
            PanelMain.ResumeLayout(false);
            Panel1.ResumeLayout(false);
            Panel1.PerformLayout();
            ResumeLayout(false);
        }

        internal virtual System.Windows.Forms.Panel PanelMain
        {
            get
            {
                return _PanelMain;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _PanelMain = value;
            }
        }

        internal virtual System.Windows.Forms.CheckedListBox ListFlyIns
        {
            get
            {
                return _ListFlyIns;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                ItemCheckEventHandler eventHandler = ListFlyIns_ItemCheck;
                CheckedListBox tempListFlyIns = _ListFlyIns;
                if (tempListFlyIns != null)
                {
                    tempListFlyIns.ItemCheck -= eventHandler;
                }

                _ListFlyIns = value;
                tempListFlyIns = _ListFlyIns;
                if (tempListFlyIns != null)
                {
                    tempListFlyIns.ItemCheck += eventHandler;
                }
            }
        }

        internal virtual System.Windows.Forms.Label LabelSelectedUserGroup
        {
            get
            {
                return _LabelSelectedUserGroup;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _LabelSelectedUserGroup = value;
            }
        }

        internal virtual System.Windows.Forms.Panel Panel1
        {
            get
            {
                return _Panel1;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _Panel1 = value;
            }
        }

        internal virtual System.Windows.Forms.Panel Panel2
        {
            get
            {
                return _Panel2;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _Panel2 = value;
            }
        }

        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Autodesk.Map.IM.Forms.Document Document

        {
            get
            {
                Autodesk.Map.IM.Forms.Document result = mDocument;
                return result;
            }

            set
            {
                mDocument = value;
            }
        }

        /// <summary>
        /// Reached through Document, so it needs Document to be set first.
        /// </summary>
        private Autodesk.Map.IM.Forms.Application Application
        {
            get
            {
                Autodesk.Map.IM.Forms.Application result = this.Document.ApplicationObject;
                return result;
            }
        }

		[System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Autodesk.Map.IM.Data.Sys.UserGroup UserGroup
 
        {
            get
            {
                Autodesk.Map.IM.Data.Sys.UserGroup result = mUserGroup;
                return result;
            }

            // Assigning a group reloads the list immediately, even when the same group is assigned
            // again.
            set
            {
                mUserGroup = value;
                RefreshData();
            }
        }

        public void Save()
        {
        }

        /// <summary>
        /// Doubles each apostrophe so the group ID fits inside a single-quoted SQL literal; null
        /// stays null.
        /// </summary>
        private static string QuoteSql(string value)
        {
            return value?.Replace("'", "''");
        }

        private void RefreshData()
        {
            // The load runs under an endless-bar status form without cancel (this version has no
            // GeoMedia command product, whose direct load is dropped).
            var statusForm = new StatusForm<ObjectContainer>(RefreshDataBackgroundJob);
            statusForm.Type = ProgressBarType.ContinuousProgressBar;
            statusForm.CancelButtonEnabled = false;
            statusForm.CancelButtonVisible = false;
            // Running the job in the GUI thread lets DoRefreshData change ListFlyIns directly,
            // since WinForms controls are used from the thread that created them.
            statusForm.DoJobInGuiThread = true;
            statusForm.ShowAndStartJobInGuiThread();
        }

        private void RefreshDataBackgroundJob(IStatusDisplay status, params ObjectContainer[] parameters)
        {
            DoRefreshData(status);
        }

        private void DoRefreshData(IStatusDisplay display)
		{
            // display may be null, so the status text is set only when a status display is passed
            // in.
            if (display != null)
            {
                display.Status = Autodesk.Map.IM.GroupAdmin.My.Resources.Resources.Loading;
            }

            ListFlyIns.Items.Clear();
            mInit = true;
			// get all fly-ins
			RecordReader rs = new RecordReader(this.Document.Connection);
			rs.Open("select * from tb_gn_flyin");
			while (rs.Read())
			{
				// Key holds the fly-in id, Value the caption shown in the list, and Tag the name;
				// ListFlyIns_ItemCheck later writes Key as FLYIN_ID and Tag as NAME.
				var item = new KeyValueItem();
				item.Key = rs.StrValue("id");
				item.Value = rs.StrValue("Caption");
				item.Tag = rs.StrValue("Name");
			
				// active is all fly-ins, that have no filter definition in TB_GN_FLYIN_FILTER
				if (this.Document.ConnectionTools.LngValue("select count(*) from tb_gn_flyin_filter where FLYIN_ID=" + Conversions.ToString(rs.LngValue("ID")) + " and USERGROUP_ID='" + QuoteSql(UserGroup.ID.ToString()) + "'") == 0)
				{
					ListFlyIns.Items.Add(item, true);
				}
				else
				{
					ListFlyIns.Items.Add(item, false);
				}
			}
			rs.Close();

            // Cleared after the loop, so that later clicks by the user are written to the database
            // again.
            mInit = false;
        }

        private void ListFlyIns_ItemCheck(Object eventSender, ItemCheckEventArgs eventArgs)
        {
            // ItemCheck fires before the state changes, so NewValue is the state being set, not
            // the state shown.
            if (mInit == false)
            {
                // delete old settings
                KeyValueItem item = ((KeyValueItem)ListFlyIns.SelectedItem);
                // Deleting first means that checking leaves no row, so the fly-in is active, and
                // unchecking leaves exactly one new row. For example, unchecking and then checking
                // again inserts a row and then removes it, ending with zero rows.
                Document.ConnectionTools.Execute("delete from tb_gn_flyin_filter where FLYIN_ID=" + item.Key + " and USERGROUP_ID='" + QuoteSql(UserGroup.ID.ToString()) + "'");

                if (eventArgs.NewValue == CheckState.Unchecked)
                {
                    // create a new deactivate entry
                    RecordWriter recordWriter = new RecordWriter(Document.Connection, "tb_gn_flyin_filter");
                    recordWriter.Clear();
                    recordWriter.Write("ID", Guid.NewGuid().ToString());
                    recordWriter.Write("FLYIN_ID", item.Key);
                    // Tag holds the fly-in's Name column as read in DoRefreshData.
                    recordWriter.Write("NAME", Conversions.ToString(item.Tag));
                    recordWriter.Write("USERGROUP_ID", UserGroup.ID.ToString());
                    recordWriter.Insert();
                }
            }
        }
    }
}
