/*
 * Lists the database checks supplied by a Controller for the open document and lets the user pick
 * which ones to run. The checks can then be analysed or fixed as a background job shown in a modal
 * status dialog. Picking a check shows its messages or results in a second list, split into pages
 * of 5000 rows with first, previous, next and last buttons. The check being paged is stored in the
 * navigation buttons' Tag, and its page position in currentPage and totalPage. Which checks are
 * ticked and where the splitter sits are saved in the document settings when the page closes and
 * read back when the checks are listed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Autodesk.Map.IM.DBMaintenance.Checks;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.PlugInHandler;
using Autodesk.Map.IM.Tools.Localization;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Gis.Map.HiPPI;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.Forms;
using ListView = System.Windows.Forms.ListView;
using Panel = System.Windows.Forms.Panel;
using Label = System.Windows.Forms.Label;

namespace Autodesk.Map.IM.DBMaintenance
{
    public class OneClickAdminPage : DocumentAdminPage
    {
        /// <summary>
        /// Stays null until the page is first activated, and stays null if creating it throws, in
        /// which case the buttons that use it are disabled.
        /// </summary>
        private Controller controller;
        /// <summary>
        /// Becomes true only after an analysis run and false after a fix run, so Fix Issues needs a
        /// fresh analysis each time.
        /// </summary>
        private bool readyToFix;
        /// <summary>
        /// The value handed to the column comparer flips on every header click, whichever column is
        /// clicked, starting from false.
        /// </summary>
        private bool ascending;

        /// <summary>
        /// currentPage is zero-based; totalPage is the page count of the check picked in lvChecks,
        /// and both are reset on each new pick.
        /// </summary>
        private int currentPage, totalPage;
        /// <summary>
        /// The page count uses this constant, but UpdateResultListViewItems writes the same 5000 as
        /// a literal in its row loops, so the two must change together.
        /// </summary>
        private const int MaxPageRecords = 5000;

        #region Constructor

        /// <summary>
        /// Only captions are set here; the Controller is built later, on first activation, once
        /// Document is available.
        /// </summary>
        public OneClickAdminPage()
        {
            InitializeComponent();
            this.Text = Properties.Resources.Title;
            this.MenuItemText = Properties.Resources.TitleMenuItem;
        }

        #endregion

        #region Events

        private void OneClickAdminPage_ActivatedFirstTime(object sender, EventArgs e)
        {
            try
            {
                // Controller creation can throw PlugInCreationFailedException, which is handled
                // just below.
                this.controller = new Controller(this.Document);
            }
            catch (Update.PlugInCreationFailedException ex)
            {
                // After the error is shown, both action buttons are disabled and the method
                // returns before subscribing to status events or filling the list.
                Autodesk.Map.IM.Forms.Desktop.TaskDialog.Show(ex.Message, Properties.Resources.Title, TaskDialogButtons.OK, TaskDialogIcons.Error);
                this.btnExecuteChecks.Enabled = this.btnFixIssues.Enabled = false;
                return;
            }
            // Must be subscribed before any job runs so that per-check status changes reach the
            // list rows.
            controller.StatusUpdated += new Controller.StatusDelegate(controller_StatusUpdated);

            // Checks that implement IFixable go into the first group and all others into the
            // second, in the order the controller yields them.
            ListViewGroup fixableGroup = new ListViewGroup(Properties.Resources.FixableChecks);
            this.lvChecks.Groups.Add(fixableGroup);
            ListViewGroup nonFixableGroup = new ListViewGroup(Properties.Resources.NonFixableChecks);
            this.lvChecks.Groups.Add(nonFixableGroup);
            foreach (DatabaseCheck check in this.controller.Checks)
            {
                if (check is IFixable)
                    AddCheck(check, fixableGroup);
                else
                    AddCheck(check, nonFixableGroup);
            }
            // readyToFix is still false here, so only Execute can be enabled, and only if at least
            // one saved selection is ticked.
            this.SetButtonState();

            this.InitialNavButtons();

            // Falls back to 325 when no splitter position has been saved for all users.
            this.listContainer.SplitterDistance = this.Document.Settings.ReadInt32(Properties.Resources.SettingsThema,
                "SplitterDistance", Autodesk.Map.IM.Settings.Dependency.AllUsers, 325);// SplitterDistance
            // The output pane stays hidden until a check that has messages or results is selected.
            this.listContainer.Panel2Collapsed = true;
        }

        /// <summary>
        /// Status events may be raised from the background job's thread, so BeginInvoke queues the
        /// row update on the UI thread without waiting for it; every row whose Tag is the reporting
        /// check is passed the text and status.
        /// </summary>
        private void controller_StatusUpdated(DatabaseCheck check, string text, Status status)
        {
            this.BeginInvoke((GenericDelegate)delegate()
            {
                foreach (ListViewItem item in this.lvChecks.Items)
                {
                    DatabaseCheck databaseCheck = item.Tag as DatabaseCheck;
                    if (databaseCheck != null && databaseCheck == check)
                    {
                        item.ChangeItem(text, status);

                    }
                }
            });
        }

        /// <summary>
        /// Each check's ticked state is saved under its runtime type name, so two checks of the
        /// same type share one key and the last one written wins.
        /// </summary>
        private void OneClickAdminPage_Closing(object sender, Autodesk.Map.IM.Forms.Events.CancelEventArgs e)
        {
            foreach (ListViewItem item in this.lvChecks.Items)
            {
                DatabaseCheck check = item.Tag as DatabaseCheck;
                if (check != null)
                {
                    this.Document.Settings.Write(Properties.Resources.SettingsThema, check.GetType().ToString(), Autodesk.Map.IM.Settings.Dependency.AllUsers, item.Checked);
                }
            }

            this.Document.Settings.Write(Properties.Resources.SettingsThema, "SplitterDistance", Autodesk.Map.IM.Settings.Dependency.AllUsers, this.listContainer.SplitterDistance);// SplitterDistance
        }


        /// <summary>
        /// The saved ticked state defaults to true, so a check never seen before starts ticked. The
        /// empty third sub-item gives the row a cell for the third column.
        /// </summary>
        private void AddCheck(DatabaseCheck check, ListViewGroup group)
        {
            bool selected = this.Document.Settings.ReadBoolean(Properties.Resources.SettingsThema, check.GetType().ToString(), Autodesk.Map.IM.Settings.Dependency.AllUsers, true);
            ListViewItem item = new ListViewItem() { Text = check.Title, ImageIndex = -1, Tag = check, Checked = selected, Group = group };
            item.SubItems.Add(check.Description);
            item.SubItems.Add(string.Empty);
            lvChecks.Items.Add(item);
        }

        private void btnExecuteChecks_Click(object sender, EventArgs e)
        {
            // ResetChecks clears the list selection, which also collapses the output pane through
            // SelectedIndexChanged.
            ResetChecks();
            // StartJob shows a modal dialog, so the lines after it run only once the analysis has
            // finished or been cancelled.
            StartJob(new Forms.Desktop.BackgroundJob<object>(controller.Analyze));
            readyToFix = true;
            SetButtonState();
        }

        private void btnFixIssues_Click(object sender, EventArgs e)
        {
            ResetChecks();
            // Runs controller.Fix the same way; clearing readyToFix afterwards disables Fix Issues
            // until the checks are analysed again.
            StartJob(new Forms.Desktop.BackgroundJob<object>(controller.Fix));
            readyToFix = false;
            SetButtonState();
        }

        private void lvChecks_SelectedIndexChanged(object sender, EventArgs e)
        {
            //重置上一个check回退记录
            this.listContainer.Panel2Collapsed = true;
            // Hiding the panel and clearing the button Tags first means the buttons cannot page
            // through a previously selected check if an early return follows.
            this.pnlNav.Visible = false;
            SetNavPanelState(false);
            this.btnFirst.Tag = this.btnNext.Tag = this.btnPrev.Tag = this.btnLast.Tag = null;

            //获取当前check状态
            if (this.lvChecks.SelectedItems.Count == 0)
                return;
            ListViewItem item = this.lvChecks.SelectedItems[0];
            if (item == null)
                return;
            DatabaseCheck check = item.Tag as DatabaseCheck;
            if (check == null)
                return;

            // A check with no output leaves the pane collapsed and the navigation hidden.
            if (check.Messages.Count == 0 && check.Results.Count == 0)
                return;

            // Messages take precedence over results. A check with both shows only its messages.
            if (check.Messages.Count > 0)
            {
                this.listContainer.Panel2Collapsed = false;
                // Ceiling division: 12001 messages give (12001 + 4999) / 5000 = 3 pages.
                this.totalPage = (check.Messages.Count + MaxPageRecords - 1) / MaxPageRecords;
            }
            else if (check.Results.Count > 0)
            {
                this.listContainer.Panel2Collapsed = false;
                this.totalPage = (check.Results.Count + MaxPageRecords - 1) / MaxPageRecords;
            }

            this.currentPage = 0;
            // Navigation appears only with two or more pages; the check goes into every button's
            // Tag so NavButtonClicked can find it.
            if (this.totalPage > 1)
            {
                this.pnlNav.Visible = true;
                this.btnFirst.Tag = this.btnNext.Tag = this.btnPrev.Tag = this.btnLast.Tag = check;
                this.SetNavPanelState(true);
            }
            UpdateResultListViewItems(check, currentPage);
        }
        /// <summary>
        /// Copies a tab-separated header row, then one line per row of lvOutput, each cell followed
        /// by a tab; only the page currently loaded is copied.
        /// </summary>
        private void copyToClipboardToolStripMenuItem_Click(object sender, EventArgs e)
        {
            StringBuilder text = new StringBuilder();
            for (int i = 0; i < lvOutput.Columns.Count; i++)
            {
                text.Append(lvOutput.Columns[i].Text);
                text.Append("\t");
            }
            text.AppendLine();

            for (int i = 0; i < lvOutput.Items.Count; i++)
            {
                ListViewItem item = lvOutput.Items[i];
                for (int ii = 0; ii < item.SubItems.Count; ii++)
                {
                    text.Append(item.SubItems[ii].Text);
                    text.Append("\t");
                }
                text.AppendLine();
            }

            Clipboard.SetText(text.ToString());
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            // Does nothing on the last page, so currentPage never reaches totalPage.
            if (this.currentPage + 1 >= this.totalPage) return;
            this.currentPage++;
            this.NavButtonClicked(sender, this.currentPage);
        }

        private void btnFirst_Click(object sender, EventArgs e)
        {
            this.currentPage = 0;
            this.NavButtonClicked(sender, this.currentPage);
        }

        private void btnPrev_Click(object sender, EventArgs e)
        {
            // Does nothing on the first page, so currentPage never goes below zero.
            if (this.currentPage == 0) return;
            this.currentPage--;
            this.NavButtonClicked(sender, this.currentPage);
        }

        private void btnLast_Click(object sender, EventArgs e)
        {
            // Jumps to the last page index; with 3 pages that is 2.
            this.currentPage = this.totalPage - 1;
            this.NavButtonClicked(sender, this.currentPage);
        }

        private void activateAllChecksToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ActivateListViewItems(lvChecks, true);
        }

        private void deactivateAllChecksToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ActivateListViewItems(lvChecks, false);
        }

        private void invertDownResultsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            InvertDownListViewItems(lvOutput);
        }

        private void activtateAllResultsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ActivateListViewItems(lvOutput, true);
        }

        private void deactivateAllResultsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ActivateListViewItems(lvOutput, false);
        }

        /// <summary>
        /// The menu is suppressed while the output list is empty. The invert-down item is hidden
        /// and disabled every time the menu opens.
        /// </summary>
        private void cmenuOutput_Opening(object sender, CancelEventArgs e)
        {
            if (lvOutput.Items.Count == 0)
            {
                e.Cancel = true;
                return;
            }
            invertDownToolStripMenuItem.Visible = invertDownToolStripMenuItem.Enabled = false;
            // The select-all items and their separator show only when the first row holds a
            // Result, which is the results view rather than the messages view.
            this.activtateAllToolStripMenuItem.Visible = this.deactivateAllToolStripMenuItem.Visible = this.selectionMenuItemsSplitter.Visible = lvOutput.Items[0].Tag is Result;
        }

        /// <summary>
        /// Each Checked change raises the list's ItemChecked handler, which copies the state into
        /// the check or result behind the row; SetButtonState then runs once at the end.
        /// </summary>
        private void ActivateListViewItems(ListView listView, bool isChecked)
        {
            foreach (ListViewItem item in listView.Items)
            {
                item.Checked = isChecked;
            }
            SetButtonState();
        }

        /// <summary>
        /// Toggles every row from the first selected row to the end of the list, not only the
        /// selected rows: with row 3 of 10 selected, rows 3 to 9 flip.
        /// </summary>
        private void InvertDownListViewItems(ListView listView)
        {
            if (listView.SelectedIndices.Count == 0) return;
            for (int i = listView.SelectedIndices[0]; i < listView.Items.Count; i++)
            {
                ListViewItem item = listView.Items[i];
                item.Checked = !item.Checked;
            }
            SetButtonState();
        }

        /// <summary>
        /// Keeps the check's IsSelected in step with its checkbox; rows whose Tag is not a
        /// DatabaseCheck are ignored.
        /// </summary>
        private void lvChecks_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            DatabaseCheck check = e.Item.Tag as DatabaseCheck;
            if (check == null) return;

            check.IsSelected = e.Item.Checked;
            SetButtonState();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gets a value indicating whether any Check is selected
        /// </summary>
        private bool HasActiveChecks
        {
            // Counts ticked rows in the checks list only; the output list has no effect.
            get { return lvChecks.CheckedItems.Count > 0; }
        }

        /// <summary>
        /// Starts the given job and displays a status dialog
        /// </summary>
        /// <param name="job">the job to execute</param>
        private void StartJob(Forms.Desktop.BackgroundJob<object> job)
        {
            // The dialog's maximum is the number of selected checks, and the user may cancel;
            // ShowDialog blocks until the job ends.
            StatusForm<object> job1 = new StatusForm<object>(job)
            {
                CancelButtonEnabled = true,
                Maximum = controller.SelectedChecks.Count
            };
            job1.ShowDialog(this);
        }

        /// <summary>
        /// Resets all Checks to their default state
        /// </summary>
        private void ResetChecks()
        {
            // Clearing the selection raises SelectedIndexChanged, which hides the output pane
            // before each row is reset.
            this.lvChecks.SelectedItems.Clear();
            foreach (ListViewItem item in lvChecks.Items)
            {
                item.ResetItem();
            }
        }

        /// <summary>
        /// Sets the button states according to the state of the "Checked" property
        /// </summary>
        private void SetButtonState()
        {
            // Execute needs at least one ticked check; Fix also needs a completed analysis.
            this.btnExecuteChecks.Enabled = this.HasActiveChecks;
            this.btnFixIssues.Enabled = readyToFix && this.HasActiveChecks;
        }
        private void lvOutput_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            // Only Result rows carry a selection; message rows are skipped.
            Result result = e.Item.Tag as Result;
            if (result == null)
                return;
            result.IsSelected = e.Item.Checked;
        }

        private void lvOutput_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            //sort by the clicked column
            this.lvOutput.ListViewItemSorter = new ListViewItemComparer(e.Column, ascending);
            // The flip happens after the sorter is assigned, so the next click sorts the other
            // way.
            ascending = !ascending;
        }

        private void NavButtonClicked(object sender, int currentPage)
        {
            System.Windows.Forms.Button btn = sender as System.Windows.Forms.Button;
            // A null Tag means no multi-page check is loaded, so the click is ignored.
            if (btn.Tag == null) return;
            DatabaseCheck check = btn.Tag as DatabaseCheck;
            if (check == null) return;

            // Redraws the requested page, then refreshes which buttons are enabled and the page
            // label.
            this.UpdateResultListViewItems(check, currentPage);
            this.SetNavPanelState(true);
        }

        private void SetNavPanelState(bool enabled)
        {
            // Everything is enabled first, then the edges are trimmed: on page 0 First and
            // Previous go off, and on the last page Next and Last go off.
            this.btnFirst.Enabled = this.btnNext.Enabled = this.btnPrev.Enabled = this.btnLast.Enabled = enabled;
            if (enabled)
            {
                if (this.currentPage == 0)
                    this.btnFirst.Enabled = this.btnPrev.Enabled = false;
                if (this.currentPage == this.totalPage - 1)
                    this.btnLast.Enabled = this.btnNext.Enabled = false;
                // The label shows a one-based page: index 2 of 3 pages shows page 3 of 3.
                this.lblNav.Text = string.Format(Properties.Resources.LabelTextPage, (this.currentPage + 1).ToString(), this.totalPage);
            }
        }

        private void InitialNavButtons()
        {
            // The icons come from the shared image list and are looked up by name, so the four
            // names must exist there.
            ImageList imgList = ImageListProvider.Imagelist;
            this.btnFirst.ImageList = this.btnNext.ImageList = this.btnPrev.ImageList = this.btnLast.ImageList = imgList;
            this.btnFirst.ImageIndex = ImageListProvider.GetImageIndex("MoveFirst");
            this.btnNext.ImageIndex = ImageListProvider.GetImageIndex("MoveNext");
            this.btnPrev.ImageIndex = ImageListProvider.GetImageIndex("MovePrevious");
            this.btnLast.ImageIndex = ImageListProvider.GetImageIndex("MoveLast");

            this.pnlNav.Visible = false;
            SetNavPanelState(false);
        }

        private void UpdateResultListViewItems(DatabaseCheck check, int currentPage)
        {
            try
            {
                // EndUpdate sits in the finally block so the early return in the messages branch
                // still ends the update.
                this.lvOutput.BeginUpdate();
                this.lvOutput.Items.Clear();
                this.lvOutput.Columns.Clear();
                // The old sorter is dropped so new rows are not sorted by a column index from the
                // previous view.
                this.lvOutput.ListViewItemSorter = null; //close old sorter

                #region Dashboard

                if (check.Messages.Count > 0)
                {
                    this.lvOutput.CheckBoxes = false;

                    // One column fills the visible width less a scroll bar and a 5-pixel margin.
                    this.lvOutput.Columns.Add(Properties.Resources.ResultColumnHeaderMessage, this.lvOutput.ClientSize.Width - (SystemInformation.VerticalScrollBarWidth + 5));
                    // Rows run from currentPage * 5000 up to the next multiple or the end: page 2
                    // of 12001 messages shows rows 10000 to 12000.
                    int r = currentPage * 5000;
                    while (r < (currentPage + 1) * 5000 && r < check.Messages.Count)
                    {
                        Message message = check.Messages[r];
                        // The numeric value of Status is used directly as an index into
                        // statusIcons, whose images are added in the order Running, Successful,
                        // Information, Warning, Error.
                        ListViewItem item = new ListViewItem(message.Text) { Tag = message, ImageIndex = (int)message.Status };
                        this.lvOutput.Items.Add(item);
                        r++;
                    }
                    return;

                }
                #endregion

                #region 其它各图层检查

                else if (check.Results.Count > 0)
                {
                    // Checkboxes appear only when the check allows single results to be disabled
                    // and can also fix them.
                    this.lvOutput.CheckBoxes = check.ResultsCanBeDisabled && check is IFixable;

                    this.lvOutput.Columns.Add(Properties.Resources.ResultColumnHeaderResult);

                    // tmpIndex caps the values shown per row at the number of titles; with no
                    // titles there is no cap.
                    int tmpIndex = check.ResultsTitle == null ? int.MaxValue : check.ResultsTitle.Length;
                    if (check.ResultsTitle != null)
                    {
                        foreach (string title in check.ResultsTitle)
                        {
                            this.lvOutput.Columns.Add(title);
                        }
                    }
                    for (int i = currentPage * 5000; i < (currentPage + 1) * 5000 && i < check.Results.Count; i++)
                    {

                        Result result = check.Results[i];

                        string resouceString = EnumLocalize.GetEnumDescription(result.Issue);
                        ListViewItem item = new ListViewItem(resouceString) { Tag = result, Checked = result.IsSelected };
                        for (int j = 0; j < result.Values.Length; j++)
                        {
                            // With 2 titles and 4 values, only the first 2 values become cells.
                            if (j >= tmpIndex) break;
                            object cellValue = result.Values[j];
                            if (cellValue != null)
                            {
                                item.SubItems.Add(cellValue.ToString());
                            }
                            else
                            {
                                // Null values become empty cells so the later values stay under
                                // the right column.
                                item.SubItems.Add(string.Empty);
                            }
                        }
                        this.lvOutput.Items.Add(item);

                        // When a row has more cells than headers, which happens when ResultsTitle
                        // is null, blank headers are added until every cell has a column.
                        while (item.SubItems.Count > this.lvOutput.Columns.Count)
                        {
                            this.lvOutput.Columns.Add(string.Empty);
                        }
                    }
                    // Columns are first sized to their content, then any column whose header text
                    // is wider than that is sized to its header instead.
                    this.lvOutput.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
                    for (int i = 0; i < this.lvOutput.Columns.Count; i++)
                    {
                        ColumnHeader column = this.lvOutput.Columns[i];
                        Graphics g = base.CreateGraphics();
                        SizeF size = g.MeasureString(column.Text, this.lvOutput.Font);
                        if (column.Width < size.Width)
                        {
                            this.lvOutput.AutoResizeColumn(i, ColumnHeaderAutoResizeStyle.HeaderSize);
                        }
                    } 
                    #endregion
                }
            }
            finally
            {
                this.lvOutput.EndUpdate();
            }
        }
        #endregion

        #region Custom Component Code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            // components holds the context menus and the image list created in
            // InitializeComponent.
            if( disposing && (components != null) )
            {
                this.components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Vom Designer generiert
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OneClickAdminPage));
            this.btnExecuteChecks = new System.Windows.Forms.Button();
            this.gbxTitle = new System.Windows.Forms.GroupBox();
            this.listContainer = new System.Windows.Forms.SplitContainer();
            this.lvChecks = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.cmenuChecks = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.activateAllChecksToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deactivateAllChecksToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statusIcons = new System.Windows.Forms.ImageList(this.components);
            this.lvOutput = new System.Windows.Forms.ListView();
            this.cmenuOutput = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.copyToClipboardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.selectionMenuItemsSplitter = new System.Windows.Forms.ToolStripSeparator();
            this.activtateAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deactivateAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.invertDownToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.lblIntroduction = new System.Windows.Forms.Label();
            this.btnFixIssues = new System.Windows.Forms.Button();
            this.btnFirst = new System.Windows.Forms.Button();
            this.btnNext = new System.Windows.Forms.Button();
            this.btnPrev = new System.Windows.Forms.Button();
            this.btnLast = new System.Windows.Forms.Button();
            this.pnlNav = new System.Windows.Forms.Panel();
            this.lblNav = new System.Windows.Forms.Label();
            this.gbxTitle.SuspendLayout();
            this.listContainer.Panel1.SuspendLayout();
            this.listContainer.Panel2.SuspendLayout();
            this.listContainer.SuspendLayout();
            this.cmenuChecks.SuspendLayout();
            this.cmenuOutput.SuspendLayout();
            this.pnlNav.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnExecuteChecks
            // 
            resources.ApplyResources(this.btnExecuteChecks, "btnExecuteChecks");
            this.btnExecuteChecks.Name = "btnExecuteChecks";
            this.btnExecuteChecks.UseVisualStyleBackColor = true;
            this.btnExecuteChecks.Click += new System.EventHandler(this.btnExecuteChecks_Click);
            // 
            // gbxTitle
            // 
            resources.ApplyResources(this.gbxTitle, "gbxTitle");
            this.gbxTitle.Controls.Add(this.listContainer);
            this.gbxTitle.Controls.Add(this.lblIntroduction);
            this.gbxTitle.Name = "gbxTitle";
            this.gbxTitle.TabStop = false;
            // 
            // listContainer
            // 
            resources.ApplyResources(this.listContainer, "listContainer");
            this.listContainer.Name = "listContainer";
            // 
            // listContainer.Panel1
            // 
            this.listContainer.Panel1.Controls.Add(this.lvChecks);
            // 
            // listContainer.Panel2
            // 
            this.listContainer.Panel2.Controls.Add(this.lvOutput);
            // 
            // lvChecks
            // 
            this.lvChecks.CheckBoxes = true;
            this.lvChecks.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3});
            this.lvChecks.ContextMenuStrip = this.cmenuChecks;
            resources.ApplyResources(this.lvChecks, "lvChecks");
            this.lvChecks.FullRowSelect = true;
            this.lvChecks.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvChecks.HideSelection = false;
            this.lvChecks.LargeImageList = this.statusIcons;
            this.lvChecks.MultiSelect = false;
            this.lvChecks.Name = "lvChecks";
            this.lvChecks.SmallImageList = this.statusIcons;
            this.lvChecks.UseCompatibleStateImageBehavior = false;
            this.lvChecks.View = System.Windows.Forms.View.Details;
            this.lvChecks.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.lvChecks_ItemChecked);
            this.lvChecks.SelectedIndexChanged += new System.EventHandler(this.lvChecks_SelectedIndexChanged);
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            this.columnHeader1.Width = ControlHiPPIHelper.ReCalcIconSizeUnderHiPPI(this.columnHeader1.Width);
            // 
            // columnHeader2
            // 
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            this.columnHeader2.Width = ControlHiPPIHelper.ReCalcIconSizeUnderHiPPI(this.columnHeader2.Width);
            // 
            // columnHeader3
            // 
            resources.ApplyResources(this.columnHeader3, "columnHeader3");
            this.columnHeader3.Width = ControlHiPPIHelper.ReCalcIconSizeUnderHiPPI(this.columnHeader3.Width);
            // 
            // cmenuChecks
            // 
            this.cmenuChecks.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.activateAllChecksToolStripMenuItem,
            this.deactivateAllChecksToolStripMenuItem});
            this.cmenuChecks.Name = "cmenuChecks";
            resources.ApplyResources(this.cmenuChecks, "cmenuChecks");
            // 
            // activateAllChecksToolStripMenuItem
            // 
            this.activateAllChecksToolStripMenuItem.Name = "activateAllChecksToolStripMenuItem";
            this.activateAllChecksToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.A)));
            resources.ApplyResources(this.activateAllChecksToolStripMenuItem, "activateAllChecksToolStripMenuItem");
            this.activateAllChecksToolStripMenuItem.Click += new System.EventHandler(this.activateAllChecksToolStripMenuItem_Click);
            // 
            // deactivateAllChecksToolStripMenuItem
            // 
            this.deactivateAllChecksToolStripMenuItem.Name = "deactivateAllChecksToolStripMenuItem";
            this.deactivateAllChecksToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.D)));
            resources.ApplyResources(this.deactivateAllChecksToolStripMenuItem, "deactivateAllChecksToolStripMenuItem");
            this.deactivateAllChecksToolStripMenuItem.Click += new System.EventHandler(this.deactivateAllChecksToolStripMenuItem_Click);
            // 
            // statusIcons
            //
            this.statusIcons.ImageSize = new System.Drawing.Size(Convert.ToInt32(16 * HiDpi.GetDpiScalingValue()), Convert.ToInt32(16 * HiDpi.GetDpiScalingValue()));
            this.statusIcons.Images.Add("Running.png", Images.GetDPIAwareImage(ImageNames.MiscellaneousProcessing, true));
            this.statusIcons.Images.Add("Successful.png", Images.GetDPIAwareImage(ImageNames.MiscellaneousSuccessful, true));
            this.statusIcons.Images.Add("Information.png", Images.GetDPIAwareImage(ImageNames.MiscellaneousInfo, true));
            this.statusIcons.Images.Add("Warning.png", Images.GetDPIAwareImage(ImageNames.MiscellaneousWarning, true));
            this.statusIcons.Images.Add("Error.png", Images.GetDPIAwareImage(ImageNames.MiscellaneousError, true));
            this.statusIcons.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // lvOutput
            // 
            this.lvOutput.ContextMenuStrip = this.cmenuOutput;
            resources.ApplyResources(this.lvOutput, "lvOutput");
            this.lvOutput.FullRowSelect = true;
            this.lvOutput.HideSelection = false;
            this.lvOutput.LargeImageList = this.statusIcons;
            this.lvOutput.Name = "lvOutput";
            this.lvOutput.SmallImageList = this.statusIcons;
            this.lvOutput.UseCompatibleStateImageBehavior = false;
            this.lvOutput.View = System.Windows.Forms.View.Details;
            this.lvOutput.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lvOutput_ColumnClick);
            this.lvOutput.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.lvOutput_ItemChecked);
            // 
            // cmenuOutput
            // 
            this.cmenuOutput.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.copyToClipboardToolStripMenuItem,
            this.selectionMenuItemsSplitter,
            this.activtateAllToolStripMenuItem,
            this.deactivateAllToolStripMenuItem,
            this.invertDownToolStripMenuItem});
            this.cmenuOutput.Name = "cmenuOutput";
            resources.ApplyResources(this.cmenuOutput, "cmenuOutput");
            this.cmenuOutput.Opening += new System.ComponentModel.CancelEventHandler(this.cmenuOutput_Opening);
            // 
            // copyToClipboardToolStripMenuItem
            // 
            this.copyToClipboardToolStripMenuItem.Name = "copyToClipboardToolStripMenuItem";
            this.copyToClipboardToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
            resources.ApplyResources(this.copyToClipboardToolStripMenuItem, "copyToClipboardToolStripMenuItem");
            this.copyToClipboardToolStripMenuItem.Click += new System.EventHandler(this.copyToClipboardToolStripMenuItem_Click);
            // 
            // selectionMenuItemsSplitter
            // 
            this.selectionMenuItemsSplitter.Name = "selectionMenuItemsSplitter";
            resources.ApplyResources(this.selectionMenuItemsSplitter, "selectionMenuItemsSplitter");
            // 
            // activtateAllToolStripMenuItem
            // 
            this.activtateAllToolStripMenuItem.Name = "activtateAllToolStripMenuItem";
            this.activtateAllToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.A)));
            resources.ApplyResources(this.activtateAllToolStripMenuItem, "activtateAllToolStripMenuItem");
            this.activtateAllToolStripMenuItem.Click += new System.EventHandler(this.activtateAllResultsToolStripMenuItem_Click);
            // 
            // deactivateAllToolStripMenuItem
            // 
            this.deactivateAllToolStripMenuItem.Name = "deactivateAllToolStripMenuItem";
            this.deactivateAllToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.D)));
            resources.ApplyResources(this.deactivateAllToolStripMenuItem, "deactivateAllToolStripMenuItem");
            this.deactivateAllToolStripMenuItem.Click += new System.EventHandler(this.deactivateAllResultsToolStripMenuItem_Click);
            // 
            // invertDownToolStripMenuItem
            // 
            this.invertDownToolStripMenuItem.Name = "invertDownToolStripMenuItem";
            this.invertDownToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.I)));
            resources.ApplyResources(this.invertDownToolStripMenuItem, "invertDownToolStripMenuItem");
            this.invertDownToolStripMenuItem.Click += new System.EventHandler(this.invertDownResultsToolStripMenuItem_Click);
            // 
            // lblIntroduction
            // 
            resources.ApplyResources(this.lblIntroduction, "lblIntroduction");
            this.lblIntroduction.Name = "lblIntroduction";
            // 
            // btnFixIssues
            // 
            resources.ApplyResources(this.btnFixIssues, "btnFixIssues");
            this.btnFixIssues.Name = "btnFixIssues";
            this.btnFixIssues.UseVisualStyleBackColor = true;
            this.btnFixIssues.Click += new System.EventHandler(this.btnFixIssues_Click);
            // 
            // btnFirst
            // 
            resources.ApplyResources(this.btnFirst, "btnFirst");
            this.btnFirst.Name = "btnFirst";
            this.btnFirst.UseVisualStyleBackColor = true;
            this.btnFirst.Click += new System.EventHandler(this.btnFirst_Click);
            // 
            // btnNext
            // 
            resources.ApplyResources(this.btnNext, "btnNext");
            this.btnNext.Name = "btnNext";
            this.btnNext.UseVisualStyleBackColor = true;
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // btnPrev
            // 
            resources.ApplyResources(this.btnPrev, "btnPrev");
            this.btnPrev.Name = "btnPrev";
            this.btnPrev.UseVisualStyleBackColor = true;
            this.btnPrev.Click += new System.EventHandler(this.btnPrev_Click);
            // 
            // btnLast
            // 
            resources.ApplyResources(this.btnLast, "btnLast");
            this.btnLast.Name = "btnLast";
            this.btnLast.UseVisualStyleBackColor = true;
            this.btnLast.Click += new System.EventHandler(this.btnLast_Click);
            // 
            // pnlNav
            // 
            resources.ApplyResources(this.pnlNav, "pnlNav");
            this.pnlNav.Controls.Add(this.lblNav);
            this.pnlNav.Controls.Add(this.btnFirst);
            this.pnlNav.Controls.Add(this.btnNext);
            this.pnlNav.Controls.Add(this.btnPrev);
            this.pnlNav.Controls.Add(this.btnLast);
            this.pnlNav.Name = "pnlNav";
            // 
            // lblNav
            // 
            resources.ApplyResources(this.lblNav, "lblNav");
            this.lblNav.Name = "lblNav";
            // 
            // OneClickAdminPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.gbxTitle);
            this.Controls.Add(this.btnExecuteChecks);
            this.Controls.Add(this.btnFixIssues);
            this.Controls.Add(this.pnlNav);
            this.Name = "OneClickAdminPage";
            this.Closing += new Autodesk.Map.IM.Forms.Events.CancelEventHandler(this.OneClickAdminPage_Closing);
            this.ActivatedFirstTime += new System.EventHandler(this.OneClickAdminPage_ActivatedFirstTime);
            this.gbxTitle.ResumeLayout(false);
            this.listContainer.Panel1.ResumeLayout(false);
            this.listContainer.Panel2.ResumeLayout(false);
            this.listContainer.ResumeLayout(false);
            this.cmenuChecks.ResumeLayout(false);
            this.cmenuOutput.ResumeLayout(false);
            this.pnlNav.ResumeLayout(false);
            this.pnlNav.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
        #endregion
        #region VOM Variablen

        private System.Windows.Forms.Button btnExecuteChecks;
        private System.Windows.Forms.GroupBox gbxTitle;
        /// <summary>
        /// The images are added in Status order, so adding, removing or reordering one changes
        /// which icon each status shows.
        /// </summary>
        private System.Windows.Forms.ImageList statusIcons;
        /// <summary>
        /// Each row's Tag holds either a Message or a Result, depending on which branch of
        /// UpdateResultListViewItems filled it.
        /// </summary>
        private System.Windows.Forms.ListView lvOutput;
        private System.Windows.Forms.Button btnFixIssues;
        private System.Windows.Forms.ContextMenuStrip cmenuOutput;
        private System.Windows.Forms.ToolStripMenuItem copyToClipboardToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip cmenuChecks;
        private System.Windows.Forms.ToolStripMenuItem activateAllChecksToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deactivateAllChecksToolStripMenuItem;
        private System.Windows.Forms.Label lblIntroduction;
        /// <summary>
        /// Panel1 holds the checks list and Panel2 the output list; Panel2 is collapsed whenever no
        /// selected check has output.
        /// </summary>
        private System.Windows.Forms.SplitContainer listContainer;
        /// <summary>
        /// Each row's Tag holds its DatabaseCheck; the status, selection and settings handlers all
        /// find the check through that Tag.
        /// </summary>
        private System.Windows.Forms.ListView lvChecks;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ToolStripSeparator selectionMenuItemsSplitter;
        private System.Windows.Forms.ToolStripMenuItem activtateAllToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deactivateAllToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem invertDownToolStripMenuItem;
        /// <summary>
        /// The four navigation buttons share the check being paged through their Tag, which is null
        /// whenever no check has more than one page.
        /// </summary>
        private System.Windows.Forms.Button btnFirst;
        private System.Windows.Forms.Button btnNext;
        private System.Windows.Forms.Button btnPrev;
        private System.Windows.Forms.Button btnLast;
        private IContainer components;


        #endregion

        /// <summary>
        /// Visible only while the selected check has more than one page of output.
        /// </summary>
        private Panel pnlNav;
        /// <summary>
        /// Shows the current and total page in the format given by the LabelTextPage resource.
        /// </summary>
        private Label lblNav;

    }
}
