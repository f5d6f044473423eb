/*
 * A dialog that shows layers as checkboxed rows in a single-column list and reports which ones the
 * user checked. The list's items are reachable through GetListViewItems, and GetLayersList reads
 * back the checked ones as one comma-joined string. The toolbar checks or clears every row at
 * once. Clicking a column header sorts the rows through a ListViewColumnSorter kept in a field.
 * DialogResult starts as Cancel, so the dialog reports OK only through the OK button or the Enter
 * key bound to it.
 */
using System;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using Autodesk.Gis.Forms;

namespace Autodesk.MisaLor.Studio.UI.LayerEditor
{
	/// <summary>
	/// Summary description for SelectLayersDialog.
	/// </summary>
	public class SelectLayersDialog : System.Windows.Forms.Form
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
        private ListViewColumnSorter lvwColumnSorter;
        private HelpProvider helpProvider;

		public SelectLayersDialog()
		{
			InitializeComponent();
            this.toolBar1.ButtonSize = Size.Empty;
            // Start at Cancel so that closing the window any other way, such as from the title
            // bar, is reported as a cancel.
            this.DialogResult = DialogResult.Cancel;
            this.lvwColumnSorter = new ListViewColumnSorter();
            // The list view sorts with this comparer, and layers_listView_ColumnClick changes its
            // column and order before calling Sort.
            this.layers_listView.ListViewItemSorter = this.lvwColumnSorter;

            this.helpProvider.HelpNamespace = MisaLorStudio.HelpNamespace;
		}

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// Joins the texts of checked rows in their current display order, so the result follows
        /// the active sort. For example, with A and C checked and B unchecked the result is "A,C".
        /// If nothing is checked the result is an empty string.
        /// </summary>
        public string GetLayersList()
        {
            string layersSelected = "";
            bool first = true;
            foreach (ListViewItem item in this.layers_listView.Items)
            {
                if (item.Checked)
                {
                    if (!first) layersSelected += COMMA;
                    layersSelected += item.Text;
                    first = false;
                }
            }
            return layersSelected;
        }

        /// <summary>
        /// Returns the list view's own item collection, so items added or changed through it show
        /// in the dialog.
        /// </summary>
        public System.Windows.Forms.ListView.ListViewItemCollection GetListViewItems()
        {
            return this.layers_listView.Items;
        }

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Autodesk.MisaLor.Studio.UI.LayerEditor.SelectLayersDialog));
            this.ok_button = new System.Windows.Forms.Button();
            this.cancel_button = new System.Windows.Forms.Button();
            this.layers_listView = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.toolBar1 = new System.Windows.Forms.ToolBar();
            this.selectAll_toolBarButton = new System.Windows.Forms.ToolBarButton();
            this.clearAll_toolBarButton = new System.Windows.Forms.ToolBarButton();
            this.captionBar1 = new Autodesk.MisaLor.Studio.UI.StudioCaptionBar();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ok_button
            // 
            resources.ApplyResources(this.ok_button, "ok_button");
            this.ok_button.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.ok_button.Name = "ok_button";
            this.helpProvider.SetShowHelp(this.ok_button, ((bool)(resources.GetObject("ok_button.ShowHelp"))));
            this.ok_button.Click += new System.EventHandler(this.ok_button_Click);
            // 
            // cancel_button
            // 
            resources.ApplyResources(this.cancel_button, "cancel_button");
            this.cancel_button.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancel_button.Name = "cancel_button";
            this.helpProvider.SetShowHelp(this.cancel_button, ((bool)(resources.GetObject("cancel_button.ShowHelp"))));
            this.cancel_button.Click += new System.EventHandler(this.cancel_button_Click);
            // 
            // layers_listView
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
            // panel1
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
            // selectAll_toolBarButton
            // 
            resources.ApplyResources(this.selectAll_toolBarButton, "selectAll_toolBarButton");
            this.selectAll_toolBarButton.Name = "selectAll_toolBarButton";
            // 
            // clearAll_toolBarButton
            // 
            resources.ApplyResources(this.clearAll_toolBarButton, "clearAll_toolBarButton");
            this.clearAll_toolBarButton.Name = "clearAll_toolBarButton";
            // 
            // captionBar1
            // 
            resources.ApplyResources(this.captionBar1, "captionBar1");
            this.captionBar1.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.captionBar1.HelpButtonVisible = true;
            this.captionBar1.HelpKeyword = "HelpID_LayerEditor_SelectLayersDialog.htm";
            this.captionBar1.HelpNamespace = "C:\\Program Files\\Microsoft Visual Studio 9.0\\Common7\\IDE\\Help\\StudioUsersGuide.c" +
                "hm";
            this.captionBar1.Name = "captionBar1";
            this.helpProvider.SetShowHelp(this.captionBar1, ((bool)(resources.GetObject("captionBar1.ShowHelp"))));
            // 
            // SelectLayersDialog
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
            this.Name = "SelectLayersDialog";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

        private void ok_button_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void cancel_button_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void toolBar1_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
        {
            this.toolBar1.Focus();
            foreach (ListViewItem item in this.layers_listView.Items)
            {
                // The Select All button checks every row; any other toolbar button clears every
                // row.
                item.Checked = e.Button == this.selectAll_toolBarButton;
            }
        }

        private void layers_listView_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // Clicking the column already sorted flips its direction. Clicking a different column
            // sorts that column ascending, so a first click on column 0 gives ascending and a
            // second click gives descending.
            if (e.Column == lvwColumnSorter.SortColumn)
            {
                // Reverse the current sort direction for this column.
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
            this.layers_listView.Sort();
        }

        private void layers_listView_Resize(object sender, EventArgs e)
        {
            // Keeps the only column 25 pixels narrower than the list; a 300-pixel list gets a
            // 275-pixel column.
            this.layers_listView.Columns[0].Width = this.layers_listView.Width - 25;
        }
    }
}
