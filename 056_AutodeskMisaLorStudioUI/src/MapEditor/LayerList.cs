/*
 * A Windows Forms control that shows a map definition's layers in two views on tabs, one by group
 * and one in draw order, beside a panel of property editors. Setting MapDefInfo passes the same
 * object to both views and to the group and layer editors; SelectionModified later looks groups
 * and layers up through it, so it must be set before anything is selected. Both views raise
 * SelectionChanged into SelectionModified, which keeps the other view's selection in step and
 * brings the matching editor to the front. A static helper picks a layer definition resource
 * through a single dialog shared by every instance.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Autodesk.MisaLor.Studio.Site;
using Autodesk.MisaLor.Studio.UIContext;
using Autodesk.MisaLor.Studio.Load;

using Autodesk.MisaLor.Studio.Site.UI;

namespace Autodesk.MisaLor.Studio.UI.MapEditor
{
	[ToolboxItem(false)]
	public class LayerList : System.Windows.Forms.UserControl
	{
        private const int RootImageIndex  = 0;
        private const int GroupImageIndex = 1;
        private const int LayerImageIndex = 2;
        private const int NewButtonImageIndex	  = 0;
        private const int DeleteButtonImageIndex  = 1;
        private const int UpButtonImageIndex	  = 2;
        private const int DownButtonImageIndex    = 3;

        private System.Windows.Forms.ContextMenu contextMenu1;
        private System.Windows.Forms.MenuItem menu_newlayer;
        private System.Windows.Forms.MenuItem menu_newgroup;
        private System.Windows.Forms.MenuItem menu_remove;
        private System.Windows.Forms.ContextMenu contextMenu2;
        private System.Windows.Forms.MenuItem menu_newlayer2;
        private System.Windows.Forms.MenuItem menu_newgroup2;

		private System.ComponentModel.IContainer components;
        private LayersByGroup layersByGroup1;
        private LayerDrawOrder layerDrawOrder1;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.Panel propertiesPanel;
        private GroupProperties groupProperties1;
        private LayerProperties layerProperties1;
        private DefaultProperties defaultProperties1;
        private System.Windows.Forms.TabControl groupAndOrderTabControl;
        private System.Windows.Forms.TabPage layersByGroupTab;
        private System.Windows.Forms.TabPage drawOrderTab;
        /// <summary>
        /// Created on the first BrowseLayerResource call and kept for the life of the process, so
        /// its filter, title and last chosen resource carry over between calls and between
        /// instances.
        /// </summary>
        private static OpenResourceDialogForm layerResourceBrowser = null;
        static Color HighlightColor = Color.LightGray;

        private MapDefInfo mapDefInfo = null;

        public LayerList()
        {
			InitializeComponent();
        }

        public LayersByGroup LayersByGroupControl
        {
            get { return this.layersByGroup1; }
        }

        public LayerDrawOrder LayerDrawOrderControl
        {
            get { return this.layerDrawOrder1; }
        }

        public LayerProperties LayerPropertiesControl
        {
            get { return this.layerProperties1; }
        }

        /// <summary>
        /// The setter forwards the value to both views and both editors; defaultProperties1 does
        /// not receive it.
        /// </summary>
        public MapDefInfo MapDefInfo
        {
            get { return this.mapDefInfo; }
            set
            {
                this.mapDefInfo = value;
                this.layerDrawOrder1.MapDefInfo = value;
                this.layersByGroup1.MapDefInfo = value;
                this.groupProperties1.MapDefInfo = value;
                this.layerProperties1.MapDefInfo = value;
            }
        }

        protected override void Dispose( bool disposing )
        {
            // The handlers are removed before the disposing check, so they are detached even when
            // Dispose runs with disposing false.
            this.layersByGroup1.SelectionChanged -= new SelectionEventHandler(this.SelectionModified);
            this.layerDrawOrder1.SelectionChanged -= new SelectionEventHandler(this.SelectionModified);
            this.mapDefInfo = null;
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

        /// <summary>
        /// Returns true only when the dialog ends with OK on a layer definition. In that case
        /// layerResource is replaced by the chosen resource's string form and name by its short
        /// name. Otherwise layerResource is left as passed in and name stays null. Exceptions are
        /// passed to the site explorer's error handler and give false.
        /// </summary>
        public static bool BrowseLayerResource(ref string layerResource, out string name)
        {
            bool bRet = false;
            name = null;

            try
            {
                string filterMsg;
                string filter;

                if (LayerList.layerResourceBrowser == null)
                {
                    filterMsg = LocalizedStrings.GetString("MisaLorStudio.FilterLayerDefinition");
                    filter = OpenResourceDialogForm.GetFilterString(filterMsg, new ResourceType[] { ResourceType.LayerDefinition });
                    LayerList.layerResourceBrowser = new OpenResourceDialogForm();
                    LayerList.layerResourceBrowser.SiteExplorer = MisaLorStudio.GetInstance().SiteExplorer;
                    LayerList.layerResourceBrowser.ResourceType = ResourceType.LayerDefinition;
                    LayerList.layerResourceBrowser.Filter = filter;
                    LayerList.layerResourceBrowser.Text = LocalizedStrings.GetString("LayerList.SelectLayerResource");
                }

                // A non-empty value preselects that resource in the dialog. A null or empty value
                // leaves the shared dialog on whatever it last held.
                if (layerResource != null && layerResource.Length > 0)
                {
                    LayerList.layerResourceBrowser.ResourceName = MisaLorStudio.GetInstance().SiteConnection.NewResourceInfo(layerResource).FullName;
                }

                DialogResult browseRet = LayerList.layerResourceBrowser.ShowDialog();

                // The resource type is checked again after the dialog closes, so an OK on any
                // other type still returns false.
                if (browseRet == DialogResult.OK && LayerList.layerResourceBrowser.ResourceType == ResourceType.LayerDefinition)
                {
                    ResourceInfo info = MisaLorStudio.GetInstance().SiteConnection.NewResourceInfo(LayerList.layerResourceBrowser.ResourceName,
                                                                                                    LayerList.layerResourceBrowser.ResourceType);
                    layerResource = info.ToString();
                    name = info.Name;
                    bRet = true;
                }
            }
            catch (System.Exception ex)
            {
                MisaLorStudio.GetInstance().SiteExplorer.HandleError(null, ex);
            }

            return bRet;
        }

        /// <summary>
        /// Finishes in-place editing in both views; IsEditing reports whether either one is still
        /// editing.
        /// </summary>
        public void EndEditing()
        {
            this.layersByGroup1.EndEditing();
            this.layerDrawOrder1.EndEditing();
        }

        public bool IsEditing()
        {
            return (this.layersByGroup1.IsEditingNode || this.layerDrawOrder1.IsEditingItem);
        }

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LayerList));
            this.groupAndOrderTabControl = new System.Windows.Forms.TabControl();
            this.layersByGroupTab = new System.Windows.Forms.TabPage();
            this.layersByGroup1 = new Autodesk.MisaLor.Studio.UI.MapEditor.LayersByGroup();
            this.drawOrderTab = new System.Windows.Forms.TabPage();
            this.layerDrawOrder1 = new Autodesk.MisaLor.Studio.UI.MapEditor.LayerDrawOrder();
            this.contextMenu1 = new System.Windows.Forms.ContextMenu();
            this.menu_newlayer = new System.Windows.Forms.MenuItem();
            this.menu_newgroup = new System.Windows.Forms.MenuItem();
            this.menu_remove = new System.Windows.Forms.MenuItem();
            this.contextMenu2 = new System.Windows.Forms.ContextMenu();
            this.menu_newlayer2 = new System.Windows.Forms.MenuItem();
            this.menu_newgroup2 = new System.Windows.Forms.MenuItem();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.propertiesPanel = new System.Windows.Forms.Panel();
            this.layerProperties1 = new Autodesk.MisaLor.Studio.UI.MapEditor.LayerProperties();
            this.groupProperties1 = new Autodesk.MisaLor.Studio.UI.MapEditor.GroupProperties();
            this.defaultProperties1 = new Autodesk.MisaLor.Studio.UI.MapEditor.DefaultProperties();
            this.groupAndOrderTabControl.SuspendLayout();
            this.layersByGroupTab.SuspendLayout();
            this.drawOrderTab.SuspendLayout();
            this.propertiesPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupAndOrderTabControl
            // 
            this.groupAndOrderTabControl.Controls.Add(this.layersByGroupTab);
            this.groupAndOrderTabControl.Controls.Add(this.drawOrderTab);
            resources.ApplyResources(this.groupAndOrderTabControl, "groupAndOrderTabControl");
            this.groupAndOrderTabControl.Name = "groupAndOrderTabControl";
            this.groupAndOrderTabControl.SelectedIndex = 0;
            this.groupAndOrderTabControl.SelectedIndexChanged += new System.EventHandler(this.groupAndOrderTabControl_SelectedIndexChanged);
            // 
            // layersByGroupTab
            // 
            this.layersByGroupTab.Controls.Add(this.layersByGroup1);
            resources.ApplyResources(this.layersByGroupTab, "layersByGroupTab");
            this.layersByGroupTab.Name = "layersByGroupTab";
            // 
            // layersByGroup1
            // 
            resources.ApplyResources(this.layersByGroup1, "layersByGroup1");
            this.layersByGroup1.MapDefInfo = null;
            this.layersByGroup1.Name = "layersByGroup1";
            this.layersByGroup1.SelectionChanged += new SelectionEventHandler(this.SelectionModified);
            // 
            // drawOrderTab
            // 
            this.drawOrderTab.Controls.Add(this.layerDrawOrder1);
            resources.ApplyResources(this.drawOrderTab, "drawOrderTab");
            this.drawOrderTab.Name = "drawOrderTab";
            // 
            // layerDrawOrder1
            // 
            resources.ApplyResources(this.layerDrawOrder1, "layerDrawOrder1");
            this.layerDrawOrder1.MapDefInfo = null;
            this.layerDrawOrder1.Name = "layerDrawOrder1";
            this.layerDrawOrder1.SelectionChanged += new SelectionEventHandler(this.SelectionModified);
            // 
            // contextMenu1
            // 
            this.contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menu_newlayer,
            this.menu_newgroup,
            this.menu_remove});
            // 
            // menu_newlayer
            // 
            this.menu_newlayer.Index = 0;
            resources.ApplyResources(this.menu_newlayer, "menu_newlayer");
            // 
            // menu_newgroup
            // 
            this.menu_newgroup.Index = 1;
            resources.ApplyResources(this.menu_newgroup, "menu_newgroup");
            // 
            // menu_remove
            // 
            this.menu_remove.Index = 2;
            resources.ApplyResources(this.menu_remove, "menu_remove");
            // 
            // contextMenu2
            // 
            this.contextMenu2.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menu_newlayer2,
            this.menu_newgroup2});
            // 
            // menu_newlayer2
            // 
            this.menu_newlayer2.Index = 0;
            resources.ApplyResources(this.menu_newlayer2, "menu_newlayer2");
            // 
            // menu_newgroup2
            // 
            this.menu_newgroup2.Index = 1;
            resources.ApplyResources(this.menu_newgroup2, "menu_newgroup2");
            // 
            // splitter1
            // 
            this.splitter1.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.splitter1, "splitter1");
            this.splitter1.Name = "splitter1";
            this.splitter1.TabStop = false;
            // 
            // propertiesPanel
            // 
            this.propertiesPanel.Controls.Add(this.layerProperties1);
            this.propertiesPanel.Controls.Add(this.groupProperties1);
            this.propertiesPanel.Controls.Add(this.defaultProperties1);
            resources.ApplyResources(this.propertiesPanel, "propertiesPanel");
            this.propertiesPanel.Name = "propertiesPanel";
            // 
            // layerProperties1
            // 
            resources.ApplyResources(this.layerProperties1, "layerProperties1");
            this.layerProperties1.BackColor = System.Drawing.SystemColors.Control;
            this.layerProperties1.Layer = null;
            this.layerProperties1.MapDefInfo = null;
            this.layerProperties1.Name = "layerProperties1";
            // 
            // groupProperties1
            // 
            this.groupProperties1.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.groupProperties1, "groupProperties1");
            this.groupProperties1.Group = null;
            this.groupProperties1.MapDefInfo = null;
            this.groupProperties1.Name = "groupProperties1";
            // 
            // defaultProperties1
            // 
            this.defaultProperties1.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.defaultProperties1, "defaultProperties1");
            this.defaultProperties1.Name = "defaultProperties1";
            // 
            // LayerList
            // 
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.propertiesPanel);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.groupAndOrderTabControl);
            this.Name = "LayerList";
            this.groupAndOrderTabControl.ResumeLayout(false);
            this.layersByGroupTab.ResumeLayout(false);
            this.drawOrderTab.ResumeLayout(false);
            this.propertiesPanel.ResumeLayout(false);
            this.ResumeLayout(false);

		}

		#region Events...

        /// <summary>
        /// The "ROOT" and "MULTI" sentinels must be tested before the plain null checks. Both are
        /// non-null and would otherwise be looked up as a group name. A sentinel counts only when
        /// both Group and Layer carry it: Group "ROOT" with Layer null falls to the group branch
        /// and calls GetGroup("ROOT"). When Group and Layer both hold ordinary names, the group
        /// branch wins.
        /// </summary>
        void SelectionModified(object sender, SelectionEventArgs e)
        {
            // A root selection clears only the draw-order view and shows the default editor.
            if (e.Group == "ROOT" && e.Layer == "ROOT")
            {
                this.layerDrawOrder1.SelectSingleLayer(null);
                this.defaultProperties1.BringToFront();
            }
            else if (e.Group == "MULTI" && e.Layer == "MULTI")
            {
                // A multiple selection clears the by-group view and leaves the draw-order view as
                // it is.
                this.layersByGroup1.SelectLayer(null);
                this.defaultProperties1.BringToFront();
            }
            else if (e.Group == null && e.Layer == null) //none were selected
            {
                this.layerDrawOrder1.SelectSingleLayer(null);
                this.layersByGroup1.SelectLayer(null);
                this.defaultProperties1.BringToFront();
            }
            else if (e.Group != null)
            {
                this.layerDrawOrder1.SelectSingleLayer(null);
                this.layersByGroup1.SelectGroup(e.Group);
                // This dereferences MapDefInfo, so a group selection made while it is null throws
                // here.
                this.groupProperties1.Group = this.MapDefInfo.GetGroup(e.Group);
                this.groupProperties1.Show();
                // The group branch hides the layer editor. The layer branch below brings the layer
                // editor to the front but leaves the group editor shown behind it.
                this.layerProperties1.Hide();
                this.groupProperties1.BringToFront();
            }
            else if (e.Layer != null)
            {
                this.layerDrawOrder1.SelectSingleLayer(e.Layer);
                this.layersByGroup1.SelectLayer(e.Layer);
                this.layerProperties1.Layer = this.MapDefInfo.GetLayer(e.Layer);
                this.layerProperties1.Show();
                this.layerProperties1.BringToFront();
            }
        }

        #endregion

        /// <summary>
        /// The draw-order view's Visible flag stands in for the selected tab: the group editor is
        /// hidden while that view is showing and shown again otherwise.
        /// </summary>
        private void groupAndOrderTabControl_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (this.layerDrawOrder1.Visible)
                this.groupProperties1.Hide();
            else
                this.groupProperties1.Show();
        }

    }
}
