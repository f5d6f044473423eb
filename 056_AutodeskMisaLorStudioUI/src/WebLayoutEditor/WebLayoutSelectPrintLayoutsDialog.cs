/*
 * Shows the available print layout names as a checkbox list, with the names found in the selected
 * list pre-checked. After the dialog closes, the caller reads the checked names with
 * GetSelectedLayouts. Toolbar buttons check or uncheck every item, header clicks flip the sort
 * order through the column sorter, and resizing keeps the single column as wide as the list.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace Autodesk.MisaLor.Studio.UI.WebLayoutEditor
{
	public class WebLayoutSelectPrintLayoutsDialog : System.Windows.Forms.Form
	{
		private const string COMMA = ",";

        private System.Windows.Forms.Button ok_button;
		private System.Windows.Forms.Button cancel_button;
        private ImageList imageList1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ToolBar toolBar1;
        private System.Windows.Forms.ToolBarButton selectAll_toolBarButton;
        private System.Windows.Forms.ToolBarButton clearAll_toolBarButton;
        private IContainer components;
        private ColumnHeader columnHeader1;
        private StudioCaptionBar captionBar1;
        private HelpProvider helpProvider;
        private Gis.Forms.ListViewColumnSorter lvwColumnSorter;
        private System.Windows.Forms.ListView listViewPrintLayouts;

        /// <summary>
        /// Every entry of availableLayouts must be a string, or the foreach cast throws. An item
        /// starts checked when selectedLayouts contains an equal string.
        /// </summary>
        public WebLayoutSelectPrintLayoutsDialog(ArrayList availableLayouts, ArrayList selectedLayouts)
		{
            InitializeComponent();

            this.toolBar1.ButtonSize = Size.Empty;

            this.lvwColumnSorter = new Autodesk.Gis.Forms.ListViewColumnSorter();
            // The sorter is attached before any items are added; later header clicks change its
            // column and order and then call Sort.
            this.listViewPrintLayouts.ListViewItemSorter = this.lvwColumnSorter;

            helpProvider.HelpNamespace = MisaLorStudio.HelpNamespace;

            foreach (string availableLayout in availableLayouts)
            {
                ListViewItem item = new ListViewItem(availableLayout);
                this.listViewPrintLayouts.Items.Add(item);

                if (selectedLayouts.Contains(availableLayout))
                    item.Checked = true;
            }
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        /// <summary>
        /// Gets the list of checked/selected print layouts
        /// </summary>
        /// <returns>the collection of print layouts that are checked</returns>
		public ArrayList GetSelectedLayouts()
		{
			// Names come back in the list view's current display order, which may be sorted. The
			// list is empty, not null, when nothing is checked.
			ArrayList layouts = new ArrayList();
			foreach (ListViewItem item in this.listViewPrintLayouts.Items)
			{
				if (item.Checked)
					layouts.Add(item.Text);
			}
			return layouts;
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WebLayoutSelectPrintLayoutsDialog));
            this.ok_button = new System.Windows.Forms.Button();
            this.cancel_button = new System.Windows.Forms.Button();
            this.listViewPrintLayouts = new System.Windows.Forms.ListView();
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
            // 
            // cancel_button
            // 
            resources.ApplyResources(this.cancel_button, "cancel_button");
            this.cancel_button.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancel_button.Name = "cancel_button";
            this.helpProvider.SetShowHelp(this.cancel_button, ((bool)(resources.GetObject("cancel_button.ShowHelp"))));
            // 
            // listViewPrintLayouts
            // 
            resources.ApplyResources(this.listViewPrintLayouts, "listViewPrintLayouts");
            this.listViewPrintLayouts.CheckBoxes = true;
            this.listViewPrintLayouts.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            this.listViewPrintLayouts.HideSelection = false;
            this.listViewPrintLayouts.Name = "listViewPrintLayouts";
            this.helpProvider.SetShowHelp(this.listViewPrintLayouts, ((bool)(resources.GetObject("listViewPrintLayouts.ShowHelp"))));
            this.listViewPrintLayouts.UseCompatibleStateImageBehavior = false;
            this.listViewPrintLayouts.View = System.Windows.Forms.View.Details;
            this.listViewPrintLayouts.Resize += new System.EventHandler(this.listViewPrintLayouts_Resize);
            this.listViewPrintLayouts.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listViewPrintLayouts_ColumnClick);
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
            // 
            // clearAll_toolBarButton
            // 
            resources.ApplyResources(this.clearAll_toolBarButton, "clearAll_toolBarButton");
            // 
            // captionBar1
            // 
            resources.ApplyResources(this.captionBar1, "captionBar1");
            this.captionBar1.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.captionBar1.HelpButtonVisible = true;
            this.captionBar1.HelpKeyword = "HelpID_WebLayoutEditor_WebLayoutSelectPrintLayoutsDialog.htm";
            this.captionBar1.HelpNamespace = global::Autodesk.MisaLor.Studio.UI.MisaLorStudio.HelpNamespace;
            this.captionBar1.Name = "captionBar1";
            this.helpProvider.SetShowHelp(this.captionBar1, ((bool)(resources.GetObject("captionBar1.ShowHelp"))));
            // 
            // WebLayoutSelectPrintLayoutsDialog
            // 
            this.AcceptButton = this.ok_button;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.cancel_button;
            this.Controls.Add(this.captionBar1);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.listViewPrintLayouts);
            this.Controls.Add(this.cancel_button);
            this.Controls.Add(this.ok_button);
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WebLayoutSelectPrintLayoutsDialog";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
		#endregion

        private void toolBar1_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
        {
            this.toolBar1.Focus();
            // Only the select-all button checks the items; any other button, which is the
            // clear-all button here, unchecks them all.
            bool bVal = (e.Button == this.selectAll_toolBarButton);
            foreach (ListViewItem item in this.listViewPrintLayouts.Items)
            {
                item.Checked = bVal;
            }
        }

        /// <summary>
        /// Clicking a new column sorts it ascending; each repeat click on that column flips the
        /// order between ascending and descending.
        /// </summary>
        private void listViewPrintLayouts_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
        {
            // Determine if clicked column is already the column that is being sorted.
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
            this.listViewPrintLayouts.Sort();
        }

        /// <summary>
        /// Runs on every resize, so the single column keeps tracking the list width.
        /// </summary>
        private void listViewPrintLayouts_Resize(object sender, EventArgs e)
        {
            //Deduct the size of focus/selection rectangle
            listViewPrintLayouts.Columns[0].Width = listViewPrintLayouts.Width - 25;
        }
	}
}
