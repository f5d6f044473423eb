/*
 * Shows the layers of a map definition resource as a checkbox list so the caller can pick some of
 * them. The constructor loads the names by fetching the resource through the site connection and
 * parsing it with MdfSax2Parser. Callers can pre-check names with SelectLayers and read the
 * checked names back with GetSelectedLayers. The toolbar buttons check or uncheck every item, and
 * clicking a column header sorts the list through a ListViewColumnSorter. The static GetMapLayers
 * and GetMapLayerNames use the same loading path without a dialog and return null when no layers
 * could be read.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.IO;
using System.Text;

using Autodesk.MisaLor.Studio.MdfModel;
using Autodesk.MisaLor.Studio.Site;
using Autodesk.Gis.Forms;


namespace Autodesk.MisaLor.Studio.UI
{
	public class WebLayoutSelectMapLayersDialog : System.Windows.Forms.Form
	{
        private const string COMMA = ",";
		private System.Windows.Forms.Button ok_button;
		private System.Windows.Forms.Button cancel_button;
		private System.Windows.Forms.ListView layers_listView;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.ToolBar toolBar1;
		private System.Windows.Forms.ToolBarButton selectAll_toolBarButton;
		private System.Windows.Forms.ToolBarButton clearAll_toolBarButton;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private StudioCaptionBar captionBar1;
		private System.Windows.Forms.HelpProvider helpProvider;
        private ListViewColumnSorter lvwColumnSorter;
		
		public WebLayoutSelectMapLayersDialog(string mapResource)
		{
			InitializeComponent();			
            toolBar1.ButtonSize = Size.Empty;
            UpdateLayerList(mapResource);
            // The sorter is attached after the items have been loaded. Later header clicks change
            // its column and order before sorting again.
            lvwColumnSorter = new ListViewColumnSorter();
            layers_listView.ListViewItemSorter = lvwColumnSorter;
            helpProvider.HelpNamespace = MisaLorStudio.HelpNamespace;
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
        
        /// <summary>
        /// Returns the text of each checked item in the list's current display order, which may be
        /// sorted. The list is empty when nothing is checked.
        /// </summary>
        public ArrayList GetSelectedLayers()
        {
            ArrayList selectedLayers = new ArrayList();
            foreach (ListViewItem item in layers_listView.Items)
            {
                if (item.Checked)
                {
                    selectedLayers.Add(item.Text);
                }
            }
            
            return selectedLayers;
        }

        /// <summary>
        /// This only adds checks. Items that are already checked stay checked, names with no
        /// matching item are ignored, and a null list changes nothing. Clearing SelectedItems
        /// removes the highlight, not the checkmarks.
        /// </summary>
        public void SelectLayers(ArrayList layersToSelect)
        {
            if (layersToSelect != null)
            {
                layers_listView.SelectedItems.Clear();
                foreach (string entry in layersToSelect)
                {
                    foreach (ListViewItem item in layers_listView.Items)
                    {
                        if (item.Text == entry)
                        {
                            item.Checked = true;
                        }
                    }
                }
            }
        }

		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WebLayoutSelectMapLayersDialog));
            this.ok_button = new System.Windows.Forms.Button();
            this.cancel_button = new System.Windows.Forms.Button();
            this.layers_listView = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.toolBar1 = new System.Windows.Forms.ToolBar();
            this.selectAll_toolBarButton = new System.Windows.Forms.ToolBarButton();
            this.clearAll_toolBarButton = new System.Windows.Forms.ToolBarButton();
            this.captionBar1 = new StudioCaptionBar();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // I18N: ok_button
            // 
            resources.ApplyResources(this.ok_button, "ok_button");
            this.ok_button.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.ok_button.Name = "ok_button";
            this.helpProvider.SetShowHelp(this.ok_button, ((bool)(resources.GetObject("ok_button.ShowHelp"))));
            // 
            // I18N: cancel_button
            // 
            resources.ApplyResources(this.cancel_button, "cancel_button");
            this.cancel_button.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancel_button.Name = "cancel_button";
            this.helpProvider.SetShowHelp(this.cancel_button, ((bool)(resources.GetObject("cancel_button.ShowHelp"))));
            // 
            // I18N: layers_listView
            // 
            resources.ApplyResources(this.layers_listView, "layers_listView");
            this.layers_listView.CheckBoxes = true;
            this.layers_listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            this.layers_listView.HideSelection = false;
            this.layers_listView.Name = "layers_listView";
            this.helpProvider.SetShowHelp(this.layers_listView, ((bool)(resources.GetObject("layers_listView.ShowHelp"))));
            this.layers_listView.UseCompatibleStateImageBehavior = false;
            this.layers_listView.View = System.Windows.Forms.View.Details;
            this.layers_listView.Resize += new System.EventHandler(this.layers_listView_Resize);
            this.layers_listView.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.layers_listView_ColumnClick);
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "select_all.png");
            this.imageList1.Images.SetKeyName(1, "clear_all.png");
            // 
            // I18N: panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.toolBar1);
            this.panel1.Name = "panel1";
            this.helpProvider.SetShowHelp(this.panel1, ((bool)(resources.GetObject("panel1.ShowHelp"))));
            // 
            // toolBar1
            // 
            resources.ApplyResources(this.toolBar1, "toolBar1");
            this.toolBar1.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.selectAll_toolBarButton,
            this.clearAll_toolBarButton});
            this.toolBar1.Divider = false;
            this.toolBar1.ImageList = this.imageList1;
            this.toolBar1.Name = "toolBar1";
            this.helpProvider.SetShowHelp(this.toolBar1, ((bool)(resources.GetObject("toolBar1.ShowHelp"))));
            this.toolBar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar1_ButtonClick);
            // 
            // I18N: selectAll_toolBarButton
            // 
            resources.ApplyResources(this.selectAll_toolBarButton, "selectAll_toolBarButton");
            // 
            // I18N: clearAll_toolBarButton
            // 
            resources.ApplyResources(this.clearAll_toolBarButton, "clearAll_toolBarButton");
            // 
            // captionBar1
            // 
            resources.ApplyResources(this.captionBar1, "captionBar1");
            this.captionBar1.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.captionBar1.HelpButtonVisible = true;
            this.captionBar1.HelpKeyword = "HelpID_WebLayoutEditor_WebLayoutSelectMapLayersDialog.htm";
            this.captionBar1.HelpNamespace = MisaLorStudio.HelpNamespace;
            this.captionBar1.Name = "captionBar1";
            this.helpProvider.SetShowHelp(this.captionBar1, ((bool)(resources.GetObject("captionBar1.ShowHelp"))));
            // 
            // I18N: WebLayoutSelectMapLayersDialog
            // 
            this.AcceptButton = this.ok_button;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.cancel_button;
            this.Controls.Add(this.captionBar1);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.layers_listView);
            this.Controls.Add(this.cancel_button);
            this.Controls.Add(this.ok_button);
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WebLayoutSelectMapLayersDialog";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }


        private void toolBar1_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
        {
            toolBar1.Focus();
            // Only the two toolbar buttons are wired here, so any button other than select-all
            // acts as clear-all and unchecks every item.
            foreach (ListViewItem item in layers_listView.Items)
            {
                item.Checked = (e.Button == selectAll_toolBarButton);
            }
        }

        private void layers_listView_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            
            // Clicking the column that is already sorted reverses the order. Clicking a new column
            // starts it in ascending order.
            if (e.Column == lvwColumnSorter.SortColumn)
            // Reverse the current sort direction for this column.
            {
                if (lvwColumnSorter.Order == SortOrder.Ascending)
                {
                    lvwColumnSorter.Order = SortOrder.Descending;
                }
                else
                {
                    lvwColumnSorter.Order = SortOrder.Ascending;
                }
            }
            else
            {
                // Set the column number that is to be sorted; default to ascending.
                lvwColumnSorter.SortColumn = e.Column;
                lvwColumnSorter.Order = SortOrder.Ascending;
            }
            
            // Perform the sort with these new sort options.
            layers_listView.Sort();
        }

        private void layers_listView_Resize(object sender, System.EventArgs e)
        {
            // Keeps the single column as wide as the list minus a fixed 25 pixels whenever the
            // list is resized.
            layers_listView.Columns[0].Width = layers_listView.Width - 25;  
        }

        private void UpdateLayerList(string mapResource)
        {
            // The list is cleared before loading, so a resource that yields no layers leaves the
            // list empty.
            layers_listView.Items.Clear();
            MdfMapLayerCollection mapLayers = GetMapLayers(mapResource);
            if (mapLayers != null)
            {
                foreach (MdfMapLayer layer in mapLayers)
                {
                    layers_listView.Items.Add(layer.Name);
                }
            }
        }

        /// <summary>
        /// Returns null rather than an empty array when the layers cannot be read. Otherwise the
        /// names come in the collection's order.
        /// </summary>
        public static string[] GetMapLayerNames(string mapResource)
        {
            string[] mapLayers = null;
            MdfMapLayerCollection layerCollection = GetMapLayers(mapResource);
            if (layerCollection != null)
            {
                mapLayers = new string[layerCollection.Count];
                int i = 0;
                foreach (MdfMapLayer layer in layerCollection)
                {
                    mapLayers[i] = layer.Name;
                    i++;
                }
            }
            return mapLayers;   
        }

        public static MdfMapLayerCollection GetMapLayers(string mapResource)
        {
            MdfMapLayerCollection mapLayers = null;
            // A null or empty resource name returns null without contacting the site.
            if ( (mapResource != null) && (mapResource.Length > 0) )
            {
                try
                {
                    ResourceInfo resInfo = MisaLorStudio.GetInstance().SiteConnection.NewResourceInfo(mapResource);                    
                    // Only an existing resource of type TeltaTro is read. Anything else leaves the
                    // result null.
                    if (resInfo.Exists && (resInfo is TeltaTro))
                    {
                        TeltaTro teltaTro = resInfo as TeltaTro;

                        MemoryStream stream = new MemoryStream();
                        teltaTro.Open(stream);
                        StreamReader sr = new StreamReader(stream);
                        string mdfstream = sr.ReadToEnd();
                        sr.Close();
                        
                        MdfSax2Parser mapReader = new MdfSax2Parser();
                        mapReader.ParseString(mdfstream);
                        // If the parse does not succeed, or it produces no map, the result stays
                        // null.
                        if (mapReader.Succeeded)
                        {
                            MdfMapDefinition mdfMap = mapReader.Map;
                            if (mdfMap != null)
                            {
                                mapLayers = mdfMap.Layers;
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    // Any exception during fetching or parsing also gives null, so callers see the
                    // same result as for a missing resource.
                    mapLayers = null;
                }
            }

            return mapLayers;
        }
	}
}
