/*
 * Shows the entries of a DataFilesBuffer in a details list, and lets the user add files from disk,
 * delete selected entries, and download entries that exist on the server to local files. Adds and
 * deletes are wrapped in the nested undoable commands and registered with the command handler
 * found from this control. When a Dependency handler is attached, the command is first put into a
 * composite command so that subscribers can add related commands. The list is rebuilt in UpdateUI
 * whenever the buffer raises ContentChanged, so applying or undoing a command refreshes the view.
 * Choices about the open dialog and about which files to accept come from the nearest ancestor
 * that implements IDataFilesEditStrategy, or else from this control's own permissive defaults.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

using Autodesk.MisaLor.Studio.Feature;
using Autodesk.MisaLor.Studio.Site;

namespace Autodesk.MisaLor.Studio.UI.FeatureSourceEditors
{
	/// <summary>
	/// User control for editing DataFilesBuffer
	/// </summary>
	[ToolboxItem(false)]
	public class DataFilesEditControl : System.Windows.Forms.UserControl , IDataFilesEditStrategy
	{
		private const int ModifiedColumnIndex=2;

		/// <summary>
		/// Raised by New and DeleteSelectedDataFiles with a composite command that already holds
		/// the add or delete command, plus the added items or the removed items (the other argument
		/// is null). Subscribers can append commands before the composite is registered.
		/// </summary>
		public event DatafilesDependencyHandler Dependency;

		private System.Windows.Forms.ToolBar toolBar1;
		private System.Windows.Forms.ListView listView1;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.ToolBarButton toolBarButtonNew;
		private System.Windows.Forms.ToolBarButton toolBarButtonDelete;
        private System.Windows.Forms.ToolBarButton toolBarButtonSep;
        private System.Windows.Forms.ToolBarButton toolBarButtonDownload;

		private System.Windows.Forms.ColumnHeader columnHeaderName;
		private System.Windows.Forms.ColumnHeader columnHeaderType;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
		private System.ComponentModel.IContainer components;

		private DataFilesBuffer dataFiles;//The object being edited
		private IDataFilesEditStrategy strategy;//Adapts the edit control to different content
		/// <summary>
		/// Backs ReadOnly, which only toggles toolbar button visibility.
		/// </summary>
		private bool readOnly;


		public DataFilesEditControl()
		{
			InitializeComponent();
			toolBar1.ButtonSize = System.Drawing.Size.Empty;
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



		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataFilesEditControl));
			this.toolBar1 = new System.Windows.Forms.ToolBar();
			this.toolBarButtonNew = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonDelete = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonSep = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonDownload = new System.Windows.Forms.ToolBarButton();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.listView1 = new System.Windows.Forms.ListView();
			this.columnHeaderName = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderType = new System.Windows.Forms.ColumnHeader();
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
			this.SuspendLayout();
            // 
            // toolBar1
            // 
            resources.ApplyResources(this.toolBar1, "toolBar1");
            this.toolBar1.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.toolBarButtonNew,
            this.toolBarButtonDelete,
            this.toolBarButtonSep,
            this.toolBarButtonDownload});
            this.toolBar1.Divider = false;
            this.toolBar1.ImageList = this.imageList1;
            this.toolBar1.Name = "toolBar1";
            this.toolBar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar1_ButtonClick);
            // 
            // toolBarButtonNew
            // 
            resources.ApplyResources(this.toolBarButtonNew, "toolBarButtonNew");
            // 
            // toolBarButtonDelete
            // 
            resources.ApplyResources(this.toolBarButtonDelete, "toolBarButtonDelete");
            // 
            // toolBarButtonSep
            // 
            resources.ApplyResources(this.toolBarButtonSep, "toolBarButtonSep");
            // 
            // toolBarButtonDownload
            // 
            resources.ApplyResources(this.toolBarButtonDownload, "toolBarButtonDownload");
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "remove.png");
            this.imageList1.Images.SetKeyName(1, "new_generic.png");
            this.imageList1.Images.SetKeyName(2, "save.gif");
            // 
            // listView1
            // 
            this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderName,
            this.columnHeaderType});
            resources.ApplyResources(this.listView1, "listView1");
            this.listView1.Name = "listView1";
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Details;
            this.listView1.SelectedIndexChanged += new System.EventHandler(this.listView1_SelectedIndexChanged);
            // 
            // columnHeaderName
            // 
            resources.ApplyResources(this.columnHeaderName, "columnHeaderName");
            // 
            // columnHeaderType
            // 
            resources.ApplyResources(this.columnHeaderType, "columnHeaderType");
            // 
            // openFileDialog1
            // 
            resources.ApplyResources(this.openFileDialog1, "openFileDialog1");
            // 
            // DataFilesEditControl
            // 
            this.Controls.Add(this.listView1);
            this.Controls.Add(this.toolBar1);
            this.Name = "DataFilesEditControl";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
            this.PerformLayout();
		}

		/// <summary>
		/// Dispatches by the clicked button's reference, so the separator button matches no branch
		/// and does nothing.
		/// </summary>
		private void toolBar1_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			listView1.Focus();
            if (e.Button == this.toolBarButtonNew)
			{
				New();
			}
            else if (e.Button == this.toolBarButtonDownload)
            {
                DownloadSelectedDataFiles();
            }
			else if (e.Button == this.toolBarButtonDelete)
			{
				DeleteSelectedDataFiles();
			}
		}

		/// <summary>
		/// Lets the user pick files, asks once before replacing any entry whose name matches a
		/// picked file, then builds a SetDataFilesCommand and registers it with the command
		/// handler.
		/// </summary>
		private void New()
		{
			// With the default strategy, multi-select is on and the filter is the localized
			// all-files filter.
			openFileDialog1.Multiselect = Strategy.OpenFileDialogMultiSelect(dataFiles);
			openFileDialog1.Filter = Strategy.OpenFileDialogFilter(dataFiles);
			if (openFileDialog1.ShowDialog() == DialogResult.OK) {

				try 
				{
					string[] filePaths = openFileDialog1.FileNames;

					// A false result ends the add silently, with no message.
					if (Strategy.VerifyFiles(filePaths)) 
					{

						//If any filename exists ask permission to overwrite file...
						bool anyExists=false;
						// Entries are matched by bare file name, so a picked "C:\data\roads.shp"
						// collides with an existing "roads.shp". One match is enough to ask a
						// single question for the whole selection.
						foreach (string fileName in filePaths) {
							if (dataFiles.Contains(Path.GetFileName(fileName))) {
								anyExists=true;
								break;
							}
						}

						if (anyExists) {
							string msg = LocalizedStrings.GetString("DataFilesEditControl.Exists");
							string caption = Application.ProductName;

                            FormsUtilities.AssertDialogOwner(this);
							DialogResult dr =  MessageBox.Show(this, msg, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
							// Answering No cancels the whole add, including picked files that
							// collide with nothing.
							if (dr == DialogResult.No) {
								return;
							}
						}

						DataFilesBufferItem[] items = new DataFilesBufferItem[filePaths.Length];
						for(int i =0; i <filePaths.Length;i++) {
							items[i] = new DataFilesBufferItem(new FileInfo(filePaths[i]));
						}

						if (items.Length>0) {
							string scmd = LocalizedStrings.GetString("DataFilesEditControl.SetDataFiles"); ;
							SetDataFilesCommand cmd = new SetDataFilesCommand(dataFiles,items,scmd);
							// With a subscriber, the command is registered inside a composite
							// together with whatever the subscriber adds, so both are undone as
							// one step.
							if (Dependency!=null) {
								Autodesk.MisaLor.Studio.UI.Command.CompositeCommand cc = new Autodesk.MisaLor.Studio.UI.Command.CompositeCommand(scmd);
								cc.AddCommand(cmd);
								Dependency(cc,items,null);
								Autodesk.MisaLor.Studio.UI.Command.CommandHandler.FindCommandHandler(this).AddCommand(cc);
							}
							else {
								Autodesk.MisaLor.Studio.UI.Command.CommandHandler.FindCommandHandler(this).AddCommand(cmd);
							}
						}
					}
				}
				catch (Exception ex)
				{
					// Failures while building the items or commands are reported through the
					// editor's error handler rather than thrown to the toolbar.
					FeatureSourceEditor.HandleError(this,ex);	
				}

			}
		}


		protected void DeleteSelectedDataFiles()
		{
			DataFilesBufferItem[] removeItems = new DataFilesBufferItem[listView1.SelectedItems.Count];
			for (int i = 0; i < listView1.SelectedItems.Count; i++)
			{
				ListViewItem lvi = listView1.SelectedItems[i];
				// The list row's tag is mapped back to the element the buffer itself holds at that
				// index, and the command stores that element.
				removeItems[i] = this.dataFiles[dataFiles.IndexOf((DataFilesBufferItem)lvi.Tag)];
			}

			string scmd = LocalizedStrings.GetString("DataFilesEditControl.DeleteDataFiles"); ;
			Autodesk.MisaLor.Studio.UI.Command.Command cmd =  new DeleteDataFilesCommand(dataFiles,removeItems,scmd);
			if (Dependency!=null) {
				Autodesk.MisaLor.Studio.UI.Command.CompositeCommand cc = new Autodesk.MisaLor.Studio.UI.Command.CompositeCommand(scmd);
				cc.AddCommand(cmd);
				// Passes null for the added items and the array of entries being removed.
				Dependency(cc,null,removeItems);
				Autodesk.MisaLor.Studio.UI.Command.CommandHandler.FindCommandHandler(this).AddCommand(cc);
			}
			else {
				Autodesk.MisaLor.Studio.UI.Command.CommandHandler.FindCommandHandler(this).AddCommand(cmd);
			}
		}


        /// <summary>
        /// Selected entries with ExistsOnServer set; GetUndownloadableSelectedItems returns the
        /// rest, so the two split the selection.
        /// </summary>
        private Autodesk.MisaLor.Studio.Feature.DataFilesBufferItem[] GetDownloadableSelectedItems()
        {
            ArrayList al = new ArrayList();
            foreach (ListViewItem lvi in this.listView1.SelectedItems)
            {
                DataFilesBufferItem bi = (DataFilesBufferItem)lvi.Tag;
                if (bi.ExistsOnServer)
                {
                    al.Add(bi);
                }
            }
            DataFilesBufferItem[] items = new DataFilesBufferItem[al.Count];
            al.CopyTo(items);
            return items;
        }

        private Autodesk.MisaLor.Studio.Feature.DataFilesBufferItem[] GetUndownloadableSelectedItems()
        {
            ArrayList al = new ArrayList();
            foreach (ListViewItem lvi in this.listView1.SelectedItems)
            {
                DataFilesBufferItem bi = (DataFilesBufferItem)lvi.Tag;
                if (!bi.ExistsOnServer)
                {
                    al.Add(bi);
                }
            }
            DataFilesBufferItem[] items = new DataFilesBufferItem[al.Count];
            al.CopyTo(items);
            return items;
        }


        /// <summary>
        /// Gets the ResourceControl that is the parent of this control.
        /// </summary>
        private ResourceControl GetHostingResourceControl()
        {
            ResourceControl res = null;
            // The loop body is empty: the step clause tests the current control and then moves up.
            // The loop stops at the first ancestor that is a ResourceControl, or returns null when
            // there is none.
            for (Control cur = this.Parent; cur != null && res == null; res = cur as ResourceControl, cur = cur.Parent)
            { }
            return res;
        }

        /// <summary>
        /// Downloads the selected data files from the server to a user selected folder.
        /// </summary>
        private void DownloadSelectedDataFiles()
        {
            try
            {
                ResourceControl holder = GetHostingResourceControl();
                // GetData on this info object streams an entry's content, by name, into the stream
                // it is given.
                FeatureSourceInfo fsInfo = holder.ResourceInfo as FeatureSourceInfo;

                DataFilesBufferItem[] dfItems = GetDownloadableSelectedItems();
                DataFilesBufferItem[] unItems = GetUndownloadableSelectedItems();

                // Entries that are not on the server are warned about once, and the remaining
                // entries are still downloaded.
                if (unItems.Length > 0)
                {
                    string msg = LocalizedStrings.GetString("DataFilesEditControl.UndownloadableDataFiles");
                    string caption = Application.ProductName;
                    FormsUtilities.AssertDialogOwner(this);
                    MessageBox.Show(this, msg, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                // One entry opens a save dialog with the entry name preset; two or more open a
                // folder browser and keep the entry names.
                if (dfItems.Length == 1)
                {
                    //Save one file.
                    DataFilesBufferItem selItem = dfItems[0];
                    this.saveFileDialog1.FileName = selItem.Name;
                    if (this.saveFileDialog1.ShowDialog() == DialogResult.OK)
                    {
                        this.Cursor = Cursors.WaitCursor;
                        try
                        {
                            // File.OpenWrite does not truncate, so the old file is deleted first.
                            // Otherwise a shorter download over a longer file would keep the old
                            // trailing bytes. Deleting a missing file does not throw.
                            File.Delete(this.saveFileDialog1.FileName);
                            using (System.IO.Stream stream = File.OpenWrite(this.saveFileDialog1.FileName))
                            {
                                fsInfo.GetData(selItem.Name, stream);
                            }
                        }
                        finally
                        {
                            this.Cursor = Cursors.Default;
                        }
                    }
                }
                else if (dfItems.Length > 1)
                {
                    //Check existence.
                    if (DialogResult.OK == this.folderBrowserDialog1.ShowDialog())
                    {
                        // Collects the names that already exist in the chosen folder, so one
                        // overwrite question can cover them all.
                        string curFolder = this.folderBrowserDialog1.SelectedPath;
                        ArrayList fileList = new ArrayList();
                        foreach (DataFilesBufferItem dfItem in dfItems)
                        {
                            FileInfo fi = new FileInfo(Path.Combine(curFolder, dfItem.Name));
                            if (fi.Exists)
                            {
                                fileList.Add(dfItem.Name);
                            }
                        }

                        //Some files exist.
                        bool doneOk = true;
                        if (fileList.Count > 0)
                        {
                            // Lists at most ten names, each preceded by a tab and newline, and
                            // then appends the "more" text once. With 12 existing files, the
                            // message shows 10 names followed by a single "more".
                            string files = "";
                            string msgMore = LocalizedStrings.GetString("DataFilesEditControl.More");
                            int fileCount = 0;
                            foreach (string name in fileList)
                            {
                                fileCount++;
                                if (fileCount <= 10)
                                {
                                    files += "\t\n" + name;
                                }
                                else if ( ! files.EndsWith(msgMore) )
                                {
                                    files += msgMore;
                                }
                            }

                            FormsUtilities.AssertDialogOwner(this);
                            if (MessageBox.Show(this, LocalizedStrings.GetString("DataFilesEditControl.AlreadyExist") + files,
                                LocalizedStrings.GetString("GenericFeatureResourceEditor.SaveFiles"),
                                MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                            {
                                // Declining skips every download, not only the ones that would
                                // overwrite.
                                doneOk = false;
                            }
                        }

                        //Download data file and save to files.
                        if (doneOk)
                        {
                            this.Cursor = Cursors.WaitCursor;
                            try
                            {
                                // The first failed write stops the remaining entries and goes to
                                // the outer error handler; the finally block still restores the
                                // cursor.
                                foreach (DataFilesBufferItem dfItem in dfItems)
                                {
                                    string filename = Path.Combine(curFolder, dfItem.Name);
                                    File.Delete(filename);
                                    System.IO.Stream stream = File.OpenWrite(filename);
                                    fsInfo.GetData(dfItem.Name, stream);
                                    stream.Close();
                                }
                            }
                            finally
                            {
                                this.Cursor = Cursors.Default;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                FeatureSourceEditor.HandleError(this, ex);
            }
        }

		
		/// <summary>
		/// DataFilesBuffer for editing
		/// </summary>
		public DataFilesBuffer DataFilesBuffer
		{
			get 
			{
				return dataFiles;
			}
			set 
			{
				// Swapping buffers moves the ContentChanged subscription from the old buffer to
				// the new one and rebuilds the list. Removing with a fresh delegate works because
				// delegates compare equal by target and method.
				if (dataFiles != value) 
				{
					if (dataFiles!=null)
						dataFiles.ContentChanged -= new Autodesk.MisaLor.Studio.Feature.DataFilesBuffer.DataFilesBufferChanged(ContentChangedHandler);

					dataFiles = value;

					if (dataFiles!=null) 
					{
						dataFiles.ContentChanged += new Autodesk.MisaLor.Studio.Feature.DataFilesBuffer.DataFilesBufferChanged(ContentChangedHandler);
						UpdateUI();
					}

				}
			}
		}

		/// <summary>
		/// Compares tags by reference and returns the first matching row, or null.
		/// </summary>
		private ListViewItem FindByTag(DataFilesBufferItem dfbItem) 
		{
			foreach (ListViewItem lvi in listView1.Items) 
			{
				if ((DataFilesBufferItem)lvi.Tag == dfbItem) 
				{
					return lvi;
				}			
			}
			return null;
		}

		private void ContentChangedHandler(object sender, EventArgs e)
		{
			UpdateUI();
		}

		/// <summary>
		/// Runs in three passes. It drops rows whose entry has left the buffer, adds rows for new
		/// entries, and then refreshes names, marking entries that have a LocalCache with a
		/// trailing "*" (for example "roads.shp*"). Last, it sets the toolbar state.
		/// </summary>
		private void UpdateUI() 
		{

			// The index advances only when a row is kept, because RemoveAt shifts the later rows
			// down and no row may be skipped.
			for (int i = 0; i < listView1.Items.Count;) 
			{
				ListViewItem lvi = listView1.Items[i];
				if (!dataFiles.Contains((DataFilesBufferItem)lvi.Tag)) 
				{
					listView1.Items.RemoveAt(i);
				}
				else 
				{
					i++;
				}
			}

			for (int i = 0; i < dataFiles.Count; i++) 
			{

				DataFilesBufferItem dfbItem = dataFiles[i];
				ListViewItem lvi = FindByTag(dfbItem);
				if (lvi == null) 
				{
					// The Type column is set only when a row is created; later passes rewrite only
					// the name cell.
					lvi = new ListViewItem(new string[] {dfbItem.Name, dfbItem.Type});
					lvi.Tag = dfbItem;
					listView1.Items.Add(lvi);
				}
			}

			foreach (ListViewItem lvi in listView1.Items) 
			{
				// The first pass leaves only rows whose entry is in the buffer, so this lookup
				// finds an index.
				int i = dataFiles.IndexOf((DataFilesBufferItem)lvi.Tag);
                DataFilesBufferItem dfi = dataFiles[i];
                string name = dfi.LocalCache != null ? dfi.Name + "*" : dfi.Name;
				lvi.SubItems[0].Text = name;
			}

            // New follows the strategy, Delete needs any selection, and Download needs at least
            // one selected entry that exists on the server.
            this.toolBarButtonNew.Enabled = this.Strategy.CanAddNewFiles(dataFiles);
			this.toolBarButtonDelete.Enabled = listView1.SelectedItems.Count > 0;
            this.toolBarButtonDownload.Enabled = (GetDownloadableSelectedItems().Length > 0);
		}

		private void listView1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			this.toolBarButtonDelete.Enabled = listView1.SelectedItems.Count > 0;
            this.toolBarButtonDownload.Enabled = (GetDownloadableSelectedItems().Length > 0);
		}

		//IDataFilesEditStrategy implementation
		public IDataFilesEditStrategy Strategy 
		{
			get
			{
				// Resolved on first use and cached. It takes the nearest ancestor that implements
				// the interface, else this control. If first read before the control is parented,
				// this control's defaults stay for good.
				if (strategy == null) {
					for (Control parent = this.Parent; parent != null && strategy == null;parent = parent.Parent ) {
						strategy = parent as IDataFilesEditStrategy;
					}
					if (strategy == null) {
						strategy = this;
					}
				}
				return strategy;
			}
		}

		/// <summary>
		/// The default strategy uses the all-files filter, always allows adding and multi-select,
		/// and accepts every file.
		/// </summary>
		public string OpenFileDialogFilter(DataFilesBuffer dataFiles) 
		{
            return LocalizedStrings.GetString("DataFilesEditControl.AllFilesFilter");
		}

		public bool CanAddNewFiles(DataFilesBuffer dataFiles) 
		{
			return true;
		}

		public bool OpenFileDialogMultiSelect(DataFilesBuffer dataFiles) 
		{
			return true;
		}
		
		public bool VerifyFiles(string[] files) 
		{
			return true;
		}

		public bool ReadOnly 
		{
			get 
			{
				return readOnly;
			}
			set 
			{
				readOnly = value;
				// Hides New, Delete and the separator; Download stays visible, so a read-only list
				// still allows saving server files.
				if (value) 
				{
					toolBarButtonDelete.Visible = false;
					toolBarButtonNew.Visible = false;
					toolBarButtonSep.Visible = false;
				}
				else 
				{
					toolBarButtonDelete.Visible = true;
					toolBarButtonNew.Visible = true;
					toolBarButtonSep.Visible = true;
				}
			}
		}

		/// <summary>
		/// Used only by the single-file save dialog; the open dialog takes its filter from the
		/// strategy.
		/// </summary>
		public string SaveFileDialogFilter 
		{
			get 
			{
				return saveFileDialog1.Filter;
			}
			set
			{
				saveFileDialog1.Filter = value;
			}
		}

		#region Nested Classes: SetDataFileCommand

		/// <summary>
		/// Records undo state when constructed, not when executed. For each new item, it keeps the
		/// buffer's current entry with that name so it can be restored, or else the name so it can
		/// be removed. With buffer {a.shp} and items a.shp and b.shp, undo removes b.shp and sets
		/// the old a.shp back.
		/// </summary>
		public class SetDataFilesCommand : Autodesk.MisaLor.Studio.UI.Command.Command
		{
			public SetDataFilesCommand(DataFilesBuffer dataFiles, DataFilesBufferItem[] items,string description):base (description) 
			{
				this.dataFiles = dataFiles;
				this.items = items;

				itemsToRestoreOnUndo = new System.Collections.ArrayList();
				itemNamesToDeleteOnUndo = new System.Collections.ArrayList();
				foreach(DataFilesBufferItem newItem in items) 
				{
					if (dataFiles.Contains(newItem.Name)) 
					{
						itemsToRestoreOnUndo.Add(dataFiles[newItem.Name]);
					}
					else 
					{
						itemNamesToDeleteOnUndo.Add(newItem.Name);
					}
				}


			}

			public override void Execute() 
			{
				base.Execute();
				dataFiles.Set(items);
			}

			public override void Undo() 
			{
				base.Undo();
				// New names are removed before the replaced entries are put back.
				if (itemNamesToDeleteOnUndo.Count > 0) 
				{
					string[] names = new string[itemNamesToDeleteOnUndo.Count];
					itemNamesToDeleteOnUndo.CopyTo(names) ;
					dataFiles.Remove(names);
				}
				if (itemsToRestoreOnUndo.Count>0) 
				{
					DataFilesBufferItem[] restoreItems = new DataFilesBufferItem[itemsToRestoreOnUndo.Count];
					itemsToRestoreOnUndo.CopyTo(restoreItems);
					dataFiles.Set(restoreItems);
				}
			}

			private DataFilesBuffer dataFiles;
			private DataFilesBufferItem[] items;
			private System.Collections.ArrayList itemsToRestoreOnUndo;
			private System.Collections.ArrayList itemNamesToDeleteOnUndo;
		}

		#endregion

		#region Nested Classes: DeleteDataFileCommand

		/// <summary>
		/// Removes entries by name on Execute, and sets the same item objects back on Undo.
		/// </summary>
		public class DeleteDataFilesCommand : Autodesk.MisaLor.Studio.UI.Command.Command 
		{

			public DeleteDataFilesCommand(DataFilesBuffer dataFiles, DataFilesBufferItem[] itemsToDelete,string description):base (description) 
			{
				this.dataFiles = dataFiles;
				this.itemsToDelete = itemsToDelete;
			}

			public override void Execute() 
			{
				base.Execute();
				string[] itemKeys = new string[itemsToDelete.Length];
				for (int i = 0; i < itemsToDelete.Length; i++)
					itemKeys[i] = itemsToDelete[i].Name;
				dataFiles.Remove(itemKeys);
			}

			public override void Undo() 
			{
				base.Undo();
				dataFiles.Set(itemsToDelete);
			}

			private DataFilesBuffer dataFiles;
			private DataFilesBufferItem[] itemsToDelete;
		}

		#endregion
	}
}
