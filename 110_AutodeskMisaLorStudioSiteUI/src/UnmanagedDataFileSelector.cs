using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Autodesk.Gis.Forms;

namespace Autodesk.MisaLor.Studio.Site.UI
{
    /// <summary>
    /// Unmanaged Data file selector dialog.
    /// </summary>
    public class UnmanagedDataFileSelector : System.Windows.Forms.Form
	{
		#region Initialization/Termination

		/// <summary>
		/// The most recent folder to be initially displayed. If a specific folder is not specified
        /// via the InitialFolder property or the constructor, future instances should
		/// initially display the folder that was last opened.
		/// </summary>
		static string mostRecentInitialFolder = "";

        /// <summary>
        /// Initializes a new instance of the <see cref="UnmanagedDataFileSelector"/>.
        /// </summary>
        public UnmanagedDataFileSelector(SiteExplorer siteExplorer, string filter, string workingFolderPath)
        {
            InitializeComponent();
  
            // Hide the actual toolbar since the Up button looks bad compared to Explorer.
            // Also, the default button is to the left of all other navigation buttons
            // so it's in a not so logical location.
            toolBar1.ButtonSize = Size.Empty;

            // Filter's setter rebuilds the list, but RebuildList returns early here because
            // workingFolderPath is still null until the next line. Load later picks the folder
            // that is actually shown.
            this.SiteExplorer = siteExplorer;
            this.Filter = filter;
            this.workingFolderPath = workingFolderPath;

            siteExplorer.SiteConnection.ClearUnmanagedDataCache();

			helpProvider.HelpNamespace = SiteExplorer.HelpNamespace;
		}

		/// <summary>
		/// Disposes resources.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Initialize components for the selector.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UnmanagedDataFileSelector));
            this.toolBar1 = new System.Windows.Forms.ToolBar();
            this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.listView1 = new System.Windows.Forms.ListView();
            this.buttonOpen = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.labelLookIn = new System.Windows.Forms.Label();
            this.comboBoxLookIn = new System.Windows.Forms.ComboBox();
            this.labelResourceName = new System.Windows.Forms.Label();
            this.labelResourceType = new System.Windows.Forms.Label();
            this.comboBoxFileName = new System.Windows.Forms.ComboBox();
            this.comboBoxFilter = new System.Windows.Forms.ComboBox();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.SuspendLayout();
            // 
            // toolBar1
            // 
            resources.ApplyResources(this.toolBar1, "toolBar1");
            this.toolBar1.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.toolBarButton1});
            this.toolBar1.Divider = false;
            this.toolBar1.ImageList = this.imageList1;
            this.toolBar1.Name = "toolBar1";
            this.helpProvider.SetShowHelp(this.toolBar1, ((bool)(resources.GetObject("toolBar1.ShowHelp"))));
            this.toolBar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar1_ButtonClick);
            // 
            // toolBarButton1
            // 
            resources.ApplyResources(this.toolBarButton1, "toolBarButton1");
            this.toolBarButton1.Name = "toolBarButton1";
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "folder.png");
            this.imageList1.Images.SetKeyName(1, "folder_alias.png");
            this.imageList1.Images.SetKeyName(2, "up_folder.png");
            this.imageList1.Images.SetKeyName(3, "file.png");
            // 
            // listView1
            // 
            resources.ApplyResources(this.listView1, "listView1");
            this.listView1.HideSelection = false;
            this.listView1.MultiSelect = false;
            this.listView1.Name = "listView1";
            this.helpProvider.SetShowHelp(this.listView1, ((bool)(resources.GetObject("listView1.ShowHelp"))));
            this.listView1.SmallImageList = this.imageList1;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.List;
            this.listView1.SelectedIndexChanged += new System.EventHandler(this.listView1_SelectedIndexChanged);
            this.listView1.DoubleClick += new System.EventHandler(this.listView1_DoubleClick);
            // 
            // buttonOpen
            // 
            resources.ApplyResources(this.buttonOpen, "buttonOpen");
            this.buttonOpen.Name = "buttonOpen";
            this.helpProvider.SetShowHelp(this.buttonOpen, ((bool)(resources.GetObject("buttonOpen.ShowHelp"))));
            this.buttonOpen.Click += new System.EventHandler(this.buttonOpen_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.helpProvider.SetShowHelp(this.buttonCancel, ((bool)(resources.GetObject("buttonCancel.ShowHelp"))));
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // labelLookIn
            // 
            resources.ApplyResources(this.labelLookIn, "labelLookIn");
            this.labelLookIn.Name = "labelLookIn";
            this.helpProvider.SetShowHelp(this.labelLookIn, ((bool)(resources.GetObject("labelLookIn.ShowHelp"))));
            // 
            // comboBoxLookIn
            // 
            resources.ApplyResources(this.comboBoxLookIn, "comboBoxLookIn");
            this.comboBoxLookIn.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxLookIn.Name = "comboBoxLookIn";
            this.helpProvider.SetShowHelp(this.comboBoxLookIn, ((bool)(resources.GetObject("comboBoxLookIn.ShowHelp"))));
            this.comboBoxLookIn.SelectedIndexChanged += new System.EventHandler(this.comboBoxLookIn_SelectedIndexChanged);
            // 
            // labelResourceName
            // 
            resources.ApplyResources(this.labelResourceName, "labelResourceName");
            this.labelResourceName.Name = "labelResourceName";
            this.helpProvider.SetShowHelp(this.labelResourceName, ((bool)(resources.GetObject("labelResourceName.ShowHelp"))));
            // 
            // labelResourceType
            // 
            resources.ApplyResources(this.labelResourceType, "labelResourceType");
            this.labelResourceType.Name = "labelResourceType";
            this.helpProvider.SetShowHelp(this.labelResourceType, ((bool)(resources.GetObject("labelResourceType.ShowHelp"))));
            // 
            // comboBoxFileName
            // 
            resources.ApplyResources(this.comboBoxFileName, "comboBoxFileName");
            this.comboBoxFileName.Name = "comboBoxFileName";
            this.helpProvider.SetShowHelp(this.comboBoxFileName, ((bool)(resources.GetObject("comboBoxFileName.ShowHelp"))));
            // 
            // comboBoxFilter
            // 
            resources.ApplyResources(this.comboBoxFilter, "comboBoxFilter");
            this.comboBoxFilter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxFilter.Name = "comboBoxFilter";
            this.helpProvider.SetShowHelp(this.comboBoxFilter, ((bool)(resources.GetObject("comboBoxFilter.ShowHelp"))));
            this.comboBoxFilter.SelectedIndexChanged += new System.EventHandler(this.comboBoxFilter_SelectedIndexChanged);
            // 
            // UnmanagedDataFileSelector
            // 
            this.AcceptButton = this.buttonOpen;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.comboBoxFilter);
            this.Controls.Add(this.comboBoxFileName);
            this.Controls.Add(this.labelResourceType);
            this.Controls.Add(this.labelResourceName);
            this.Controls.Add(this.comboBoxLookIn);
            this.Controls.Add(this.labelLookIn);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOpen);
            this.Controls.Add(this.listView1);
            this.Controls.Add(this.toolBar1);
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UnmanagedDataFileSelector";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Load += new System.EventHandler(this.UnmanagedDataFileSelector_Load);
            this.Closed += new System.EventHandler(this.UnmanagedDataFileSelector_Closed);
            this.Activated += new System.EventHandler(this.UnmanagedDataFileSelector_Activated);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion

        #region Properties
        /// <summary>
        /// The file filter string.
        /// </summary>
        public string Filter
        {
            get 
            {
                return this.filter;
            }
            set 
            {
                this.filter = value;
                UpdateFilterList();
                RebuildList();
            }
        }
        /// <summary>
        /// The folder that should initially be used to display the current
        /// Look in folder.
        /// </summary>
        public string InitialFolder
        {
            get
            {
                return this.initialFolder;
            }
            set
            {
                this.initialFolder = value;
            }
        }
        /// <summary>
        /// Gets/sets the selected data file path.
        /// </summary>
        public string FileName
        {
            get 
            {
                // While the dialog is shown the name is joined to the folder being browsed. After
                // Closed has nulled that path, it is joined to the folder captured at close, so
                // callers read this after ShowDialog returns.
                return this.Visible
                    ? UnmanagedDataPath.Combine(this.workingFolderPath, this.fileName)
                    : UnmanagedDataPath.Combine(this.selectedFolderPath, this.fileName);
            }
            set 
            {
                //get the full folder path from the full unmanaged data path
                //and since the file name is now the name only, need to set
                //working folder and folder list populate with this file
                if (value != null && value.Length > 0)
                {
                    // The folder part is applied only if it exists. Otherwise the current folder
                    // is kept and only the base name is set. Before the dialog is shown, Load
                    // replaces the folder with InitialFolder or the remembered one anyway.
                    string folderPath = UnmanagedDataPath.GetFolderPath(value);
                    UnmanagedDataFolderInfo folder = 
                        this.SiteExplorer.SiteConnection.NewUnmanagedDataFolderInfo(folderPath);
                    if (folder.Exists)
                    {
                        this.workingFolderPath = folderPath;
                        RebuildList();
                        RebuildLookInCombo();
                    }
                }

                string baseName = UnmanagedDataPath.GetBaseName(value);
                this.fileName = baseName;
                this.comboBoxFileName.Text = baseName;
            }
        }
        /// <summary>
        /// Gets/sets the current <see cref="SiteExplorer"/>.
        /// </summary>
        [Browsable(false)]
        [DefaultValue(null)]
        public SiteExplorer SiteExplorer
        {
            get
            {
                return this.siteExplorer;
            }
            set
            {
                siteExplorer = value;
            }
        }
        #endregion

        #region UI Update
        /// <summary>
        /// Update the filter list from the current value of the Filter property.
        /// </summary>
        private void UpdateFilterList()
        {
            this.comboBoxFilter.Items.Clear();
            this.descFilterMap.Clear();
            int count = 0;
            // Filter must not be null, because Trim is called on it. It is read as pairs "shown
            // text|patterns", e.g. "SDF (*.sdf)|*.sdf|All|*.*" gives 2 entries. An odd trailing
            // token is ignored. Repeated shown text makes Hashtable.Add throw.
            if ( filter.Trim().Length > 0 )
            {
				string[] a_tokens;
                int i;
                string ext;
                string desc;

                a_tokens = this.filter.Split('|');

                count = a_tokens.Length / 2;

                this.comboBoxFilter.Items.Clear();
                this.descFilterMap.Clear();

                for ( i = 0; i < count; i++ )
                {
                    ext = a_tokens[ i * 2 ];
                    desc = a_tokens[ ( i * 2 ) + 1 ];
                    this.comboBoxFilter.Items.Add( ext );
                    this.descFilterMap.Add( ext, desc );
                }
            }
            if ( count > 0 )
            {
                // Selecting the first entry raises comboBoxFilter_SelectedIndexChanged, which
                // rebuilds the list. Without at least one pair nothing is selected, and
                // RebuildList's lookup of the selected item would get a null key.
                this.comboBoxFilter.SelectedIndex = 0;
            }
        }
        /// <summary>
        /// Determines if the folder is the current folder being displayed.
        /// </summary>
        /// <param name="folder">The folder.</param>
        /// <returns>True if the folder is current; false otherwise.</returns>
        private bool IsCurrentFolder(UnmanagedDataFolderInfo folder)
        {
            // This is plain string equality, so the same folder written with and without a
            // trailing '/' counts as different.
            return this.workingFolderPath == folder.FullName;
        }
        /// <summary>
        /// Determines if the folder is an ancestor of the current folder being 
        /// displayed.
        /// </summary>
        /// <param name="folder">The folder.</param>
        /// <returns>True if the folder is the parent of the current folder; 
        /// false otherwise.</returns>
        private bool IsCurrentFolderAncestor(UnmanagedDataFolderInfo folder)
        {
            //must not be current, and the working folder must start with the 
            //folders fully qualified name, since /Library should be an ancestor 
            //of /Library/foo and not of Library
            return !IsCurrentFolder( folder ) &&
                this.workingFolderPath.StartsWith( folder.FullName );
        }
        /// <summary>
        /// Rebuild the look in combo.
        /// </summary>
        private void RebuildLookInCombo()
        {
            //rebuild the items in the look in combo according to the
            //machine connection. Since UI re-population will cause
            //the selected index to change, turn off the event as necessary.
            this.comboBoxLookIn.Items.Clear();
            this.lookInFolders.Clear();

            string siteUrl = this.siteExplorer.SiteConnection.SiteUrl;
            if ( siteUrl != null && this.workingFolderPath != null )
            {
                int result = -1;

                UnmanagedDataFolderInfo root =
                    this.SiteExplorer.SiteConnection.NewUnmanagedDataFolderInfo("");
                // When the root does not exist, the combo is left empty.
                if (root.Exists)
                {
                    this.lookInFolders.Add(root);
                    if (result == -1 && IsCurrentFolder(root))
                    {
                        result = this.lookInFolders.Count - 1;
                    }
                    UnmanagedDataFolderInfo[] rootFolders = root.GetFolders();
                    foreach (UnmanagedDataFolderInfo folder in rootFolders)
                    {
                        this.lookInFolders.Add(folder);
                        if (result == -1)
                        {
                            if (IsCurrentFolder(folder))
                            {
                                result = this.lookInFolders.Count - 1;
                            }
                            else if (IsCurrentFolderAncestor(folder))
                            {
                                //split the relative path into the parents and locate
                                //it within the lookin items list
                                string relativePath =
                                    this.workingFolderPath.Substring(
                                        folder.FullName.Length);
                                string[] relativePathParts = relativePath.Split('/');
                                UnmanagedDataFolderInfo parent = folder;
                                foreach (string s in relativePathParts)
                                {
                                    if (s.Length > 0)
                                    {
                                        UnmanagedDataFolderInfo ancestorFolder =
                                            this.SiteExplorer.SiteConnection.NewUnmanagedDataFolderInfo(
                                                UnmanagedDataPath.Combine(parent.FullName, s));
                                        this.lookInFolders.Add(ancestorFolder);
                                        parent = ancestorFolder;
                                    }
                                }
                                // The last entry added is the working folder itself.
                                result = this.lookInFolders.Count - 1;

                            }
                        }

                    }

                    // Keys are full names built by walking Parent up to null, prefixed with the
                    // localized root name. Sorting them places each folder right after its parent.
                    // Two folders yielding the same key make SortedList.Add throw.
                    SortedList list = new SortedList();
                    foreach (UnmanagedDataFolderInfo baseFolder in this.lookInFolders)
                    {
                        UnmanagedDataFolderInfo folder = baseFolder;
                        string folderString = string.Empty;
                        while (folder != null)
                        {
                            //this is to ensure the index in the lookInFolders list
                            //is correct, we will sort the items correctly later
                            folderString = folder.Name + folderString;
                            if (folderString.Length > 0)
                            {
                                folderString = "/" + folderString;
                            }
                            folder = folder.Parent;
                        }

                        folderString =
                            SiteLocalizedStrings.GetString("UnmanagedDataFileSelector.RootLookinItemName") +
                            folderString;
                        // The value stored is the folder's position in lookInFolders.
                        // comboBoxLookIn_SelectedIndexChanged uses it to find the folder again.
                        list.Add(folderString, this.lookInFolders.IndexOf(baseFolder));
                    }
                    //sort the list according to fully qualified name
                    foreach (string folderString in list.Keys)
                    {
                        string[] folders = folderString.Split('/');
                        // The indent is two spaces per '/' in the key. A key with three parts is
                        // shown as four spaces plus its last part. This relies on the localized
                        // root name containing no '/'.
                        string displayString
                            = new string(' ', 2 * (folders.Length - 1)) +
                            folders[folders.Length - 1];

                        //add the list items as needed
                        comboBoxLookIn.Items.Add(
                            new ListItem(displayString, list.GetByIndex(
                                list.IndexOfKey(folderString))));
                    }

                    if (result != -1)
                    {
                        //result represents the index in the look-in folders list,
                        //need to find out where this fits at the UI side
                        foreach (ListItem item in comboBoxLookIn.Items)
                        {
                            // Item values hold indexes into lookInFolders, which differ from combo
                            // positions after sorting. If the working folder was never matched,
                            // result stays -1 and no item is selected.
                            if ((int)item.Value == result)
                            {
                                result = comboBoxLookIn.Items.IndexOf(item);
                                break;
                            }
                        }
                        //select the combo box index as necessary
                        comboBoxLookIn.SelectedIndexChanged -=
                            new EventHandler(comboBoxLookIn_SelectedIndexChanged);
                        // The handler is detached while the selection is set, because the handler
                        // itself calls RebuildList and RebuildLookInCombo and would rebuild again
                        // from inside this method.
                        comboBoxLookIn.SelectedIndex = result;
                        comboBoxLookIn.SelectedIndexChanged +=
                            new EventHandler(comboBoxLookIn_SelectedIndexChanged);
                    }
                }//end if folder.Exists
            }//end if siteUrl != null && workingFolderPath != null
        }
        /// <summary>
        /// Start a wait cursor.
        /// </summary>
        private void StartWaitCursor()
        {
            // The cursor saved here is restored by EndWaitCursor. Nesting these calls would save
            // the wait cursor and restore it instead of the original.
            activeCursor = this.TopLevelControl.Cursor;
            this.TopLevelControl.Cursor = Cursors.WaitCursor;
        }
        /// <summary>
        /// Restore the original cursor.
        /// </summary>
        private void EndWaitCursor()
        {
            this.TopLevelControl.Cursor = activeCursor;
        }
        /// <summary>
        /// Rebuilds the list view control.
        /// </summary>
        private void RebuildList()
        {
            if (this.workingFolderPath == null)
                return;

            // Updates are suspended before clearing so the list is not repainted for every item
            // added.
            listView1.BeginUpdate();
            listView1.Items.Clear();
            
            StartWaitCursor();
            try
            {                
                //add all the folders
                SortedList folders = new SortedList();
                UnmanagedDataFolderInfo root =
                    this.SiteExplorer.SiteConnection.NewUnmanagedDataFolderInfo(
                        this.workingFolderPath);
                foreach (UnmanagedDataFolderInfo folder in root.GetFolders())
                {
                    // Folders are listed before files, and each group is sorted by name. The same
                    // SortedList is cleared and reused for files, and a repeated name makes Add
                    // throw.
                    folders.Add(folder.Name, null);
                }
                // Children of the root get the alias icon and all deeper folders get the plain
                // folder icon.
                int imgIndex =
                    UnmanagedDataPath.IsRoot(this.workingFolderPath)
                    ? imageList1.Images.IndexOfKey("folder_alias.png")
                    : imageList1.Images.IndexOfKey("folder.png");
                foreach (string folderName in folders.Keys)
                {
                    ListViewItem item = new ListViewItem(folderName, imgIndex);
                    //folder
                    item.Tag = true;
                    listView1.Items.Add(item);
                }
                folders.Clear();

                //Add the files, indexing files based on extension. Note always add the matching
                //files even if its the "All Files" filter.
                string extensions = (string)descFilterMap[comboBoxFilter.SelectedItem];

                //extensions with just * will not get filtered by GetFiles
                //replace *. with . before filtering
                string[] extPatterns = extensions.Split(';');
                for (int i = 0; i < extPatterns.Length; i++)
                {
                    extPatterns[i] = extPatterns[i].Replace("*.", ".");
                }

                foreach (UnmanagedDataFileInfo file in root.GetFiles(false, extPatterns))
                {
                    folders.Add(file.Name, file);
                }

                foreach (string file in folders.Keys)
                {
                    UnmanagedDataFileInfo fileInfo = 
                        (UnmanagedDataFileInfo)folders[file];
                    string ext = Path.GetExtension(file);
                    //Unable to set the icon using the drawing class since
                    //this image list requires a 16x16 icon using a device context.
                    imgIndex = imageList1.Images.IndexOfKey("file.png");
                    ListViewItem item = new ListViewItem(
                        fileInfo.Name, imgIndex);
                    //file
                    item.Tag = false;
                    listView1.Items.Add(item);
                }

                listView1.EndUpdate();

            }
            finally
            {
                EndWaitCursor();
            }
        }
        #endregion
        #region Event handling
        /// <summary>
        /// The list view control change the selection.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void listView1_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (listView1.SelectedItems.Count > 0)
            {
                bool itemIsFolder = (bool)listView1.SelectedItems[0].Tag;
                if (!itemIsFolder)
                {
                    // Only file selections copy into the name box. Selecting a folder leaves the
                    // earlier text in place.
                    fileName = listView1.SelectedItems[0].Text;
                    comboBoxFileName.Text = fileName;
                }
            }
        }
        /// <summary>
        /// The list view was double-clicked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void listView1_DoubleClick(object sender,
            System.EventArgs e)
        {
            // Double-click goes through the same path as Open, so a folder is entered and a file
            // is accepted.
            this.buttonOpen_Click(null, System.EventArgs.Empty);
        }
        /// <summary>
        /// The buttonOpen_Click event handler.
        /// </summary>
        /// <param name="sender">Button that raised the event.</param>
        /// <param name="e">Arguments for the event.</param>
        private void buttonOpen_Click(object sender, System.EventArgs e)
        {
            // A folder selected in the list takes priority over the typed text. If a file is
            // selected, its name is already in the combo text, so the typed text decides.
            if (!OpenSelectedFolder())
            {
                OpenComboBoxText();
            }
        }
        /// <summary>
        /// Opens the text within the combo box.
        /// </summary>
        private bool OpenComboBoxText()
        {
            bool result = false;
            try
            {
                buttonOpen.Focus();
                this.fileName = this.comboBoxFileName.Text.Trim();
                if (this.fileName != null && fileName.Length > 0)
                {
                    //inspect folders linearly instead of using IsDirectory,
                    //since we avoid a roundtrip to the site server.
                    UnmanagedDataFolderInfo folder =
                        this.SiteExplorer.SiteConnection.NewUnmanagedDataFolderInfo(
                            this.workingFolderPath);
                    foreach (UnmanagedDataFolderInfo childFolder in folder.GetFolders())
                    {
                        // The comparison is exact and case-sensitive against the names directly
                        // under the working folder. A typed folder name navigates into it instead
                        // of closing the dialog.
                        if (childFolder.Name == this.fileName)
                        {
                            this.workingFolderPath = childFolder.FullName;
                            RebuildList();
                            RebuildLookInCombo();
                            result = true;
                            break;
                        }
                    }
                    //ditto for files
                    if (!result)
                    {
                        //inspect folders linearly instead of using IsFile,
                        //since we avoid a roundtrip to the site server.
                        foreach (UnmanagedDataFileInfo fileInfo in folder.GetFiles())
                        {
                            if (fileInfo.Name == this.fileName)
                            {
                                this.DialogResult = DialogResult.OK;
                                // The folder is remembered only when a file is accepted.
                                // Cancelling or just navigating leaves the previous value in place
                                // for later instances.
                                UnmanagedDataFileSelector.mostRecentInitialFolder = this.workingFolderPath;
                                this.Close();
                                result = true;
                                break;
                            }
                        }
                    }
                    //file doesn't exist
                    if (!result)
                    {
                        // This is reached when the typed name matches neither a child folder nor a
                        // file in the working folder. The dialog stays open.
                        string errMessage = String.Format(
                            SiteLocalizedStrings.GetString("UnmanagedDataFileSelector.FileDoesNotExist"),
                            this.fileName);
                        string errCaption = SiteLocalizedStrings.GetString("UnmanagedDataFileSelector.FileDoesNotExistCaption");
                        MessageBox.Show(this, errMessage, errCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            catch (Exception exc)
            {
                HandleError(exc);
            }
            return result;
        }
        /// <summary>
        /// Opens the folder from the list control.
        /// </summary>
        private bool OpenSelectedFolder()
        {
            bool result = false;
            try
            {
                if (listView1.SelectedItems.Count > 0)
                {
                    bool itemIsFolder = (bool)listView1.SelectedItems[0].Tag;
                    //Note this control is the only place were the root folder
                    //is allowed as a child, for obvious reasons.
                    if (itemIsFolder)
                    {
                        // The doubled braces escape a literal placeholder, so this yields the
                        // template "[{0}]". A child of the root is stored bracketed, e.g. "Data"
                        // becomes "[Data]".
                        string curTemplate = String.Format("{0}{{0}}{1}", "[", "]");

                        // An empty working path means the root, the same test the Up button uses.
                        string template = this.workingFolderPath == string.Empty
                            ? curTemplate
                            : "{0}/{1}/";

                        string childName = listView1.SelectedItems[0].Text;
                        this.workingFolderPath = this.workingFolderPath == string.Empty
                            ? String.Format(template, childName)
                            : String.Format(template, this.workingFolderPath, childName);
                        // Deeper paths are built as "{0}/{1}/" and then normalised. From "[Data]"
                        // with child "roads", "[Data]/roads/" becomes "[Data]roads/", so no slash
                        // follows the bracket.
                        this.workingFolderPath = workingFolderPath.Replace( "]/", "]" );
                        // This collapses the doubled slash left when the working path already ends
                        // in one. From "[Data]roads/" with child "bridges",
                        // "[Data]roads//bridges/" becomes "[Data]roads/bridges/".
                        this.workingFolderPath = workingFolderPath.Replace( "//", "/" );
                        RebuildList();
                        RebuildLookInCombo();
                        result = true;
                    }//end if itemIsFolder
                }//end if listView1.SelectedItems.Count > 0
            }
            catch ( Exception exc )
            {
                HandleError( exc );
            }
            return result;
        }
        /// <summary>
        /// The extension filter combo changed a selection.
        /// </summary>
        /// <param name="sender">Control raising the event.</param>
        /// <param name="e">Arguments for the event.</param>
        private void comboBoxFilter_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            try
            {
                RebuildList();
            }
            catch (Exception exc)
            {
                HandleError(exc);
            }
        }
        /// <summary>
        /// Determine if a list view item is a root.
        /// </summary>
        /// <param name="item">The list view item.</param>
        /// <returns>True if the item is a root item; false otherwise.</returns>
        private bool IsRoot(ListViewItem item)
        {
            return ( item != null && item.Tag == null );
        }
        /// <summary>
        /// Determine if the list view item is a folder.
        /// </summary>
        /// <param name="item">The list view item.</param>
        /// <returns>True if the item is a folder; false otherwise.</returns>
        private bool IsFolder(ListViewItem item)
        {
            return ( item != null && ( bool )item.Tag );
        }
        /// <summary>
        /// The toolbar button was clicked.
        /// </summary>
        /// <param name="sender">Control raising the event.</param>
        /// <param name="e">Arguments for the event.</param>
        private void toolBar1_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
        {
            try
            {
                if (e.Button == toolBar1.Buttons[0])
                {
                    //no folder path exception should be thrown since we are not going
                    //above the root.
                    bool isRoot = this.workingFolderPath == string.Empty;
                    // At the root, Up does nothing, so GetFolderPath is never asked for the parent
                    // of the root.
                    if (!isRoot)
                    {
                        string folderPath =
                            UnmanagedDataPath.GetFolderPath(this.workingFolderPath);
                        this.workingFolderPath = folderPath;
                        RebuildList(); 
                        RebuildLookInCombo();
                    }
                }
            }
            catch ( Exception exc )
            {
                HandleError( exc );
            }
        }
        /// <summary>
        /// The Cancel button event handler.
        /// </summary>
        /// <param name="sender">Object that raised the event.</param>
        /// <param name="e">Event arguments.</param>
        private void buttonCancel_Click(object sender, System.EventArgs e)
        {
            try
            {
                this.DialogResult = DialogResult.Cancel;
                this.Close();
            }
            catch ( Exception exc )
            {
                HandleError( exc );
            }
        }
        /// <summary>
        /// Called when the selected item of the look in combo changes.
        /// </summary>
        private void comboBoxLookIn_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            try
            {
                ListItem item = comboBoxLookIn.SelectedItem as ListItem;
                UnmanagedDataFolderInfo folder =
                    ( UnmanagedDataFolderInfo )lookInFolders[( int )item.Value];
                this.workingFolderPath = folder.FullName;
                RebuildList();
                RebuildLookInCombo();
            }
            catch ( Exception exc )
            {
                HandleError( exc );
            }
        }
        /// <summary>
        /// The selector is shown.
        /// </summary>
        /// <param name="sender">The control that raised the event.</param>
        /// <param name="e">The event arguments.</param>
        private void UnmanagedDataFileSelector_Load(object sender,
            System.EventArgs e)
        {
            try
            {
                // This is cleared on every load so that no folder from an earlier showing is used
                // while the dialog is visible.
                this.selectedFolderPath = null;
                //Note in design mode with no siteUrl relative to any web tier,
                //this call may fail if the dialog is manually shown (as opposed to a shown
                //control derived from this dialog). To be safe put all further initialization
                //within the try block. We can ignore the exception in this case.
                if (this.initialFolder != null)
                {
                    this.workingFolderPath =
                        this.SiteExplorer.SiteConnection.NewUnmanagedDataFolderInfo(
                            this.initialFolder).Exists
                        ? this.initialFolder
                        : string.Empty;
                }
                else
                {
                    this.workingFolderPath =
                        this.SiteExplorer.SiteConnection.NewUnmanagedDataFolderInfo(
                            UnmanagedDataFileSelector.mostRecentInitialFolder).Exists
                        ? UnmanagedDataFileSelector.mostRecentInitialFolder
                        : string.Empty;
                }
                // The list is rebuilt before the look-in combo, the same order used after every
                // navigation.
                RebuildList();
                RebuildLookInCombo();
            }
            catch ( Exception exc )
            {
                HandleError( exc );
            }
        }
        /// <summary>
        /// Reports an error through the site explorer.
        /// </summary>
        /// <param name="e">The exception.</param>
        private void HandleError(Exception e)
        {
            this.SiteExplorer.HandleError(this, e);
        }
        /// <summary>
        /// The selector is closed.
        /// </summary>
        /// <param name="sender">The control that raised the event.</param>
        /// <param name="e">The event arguments.</param>
        private void UnmanagedDataFileSelector_Closed(object sender, System.EventArgs e)
        {
            //cleanup to prevent callers from asking the same question
            //more than once
            this.selectedFolderPath = this.workingFolderPath;
            // The folder is captured before the working and initial paths are cleared, so FileName
            // still resolves after close. The next Load then falls back to the remembered folder
            // unless InitialFolder is set again.
            this.workingFolderPath = this.initialFolder = null;
        }
        /// <summary>
        /// Use this to regain focus after the user cancels the wait cursor.
        /// </summary>
        private void UnmanagedDataFileSelector_Activated(object sender, System.EventArgs e)
        {
            this.comboBoxFileName.Focus();
        }
        #endregion

        #region Controls
        /// <summary>
        /// The files in the working directory to open.
        /// </summary>
        private ListView listView1;
        /// <summary>
        /// The Cancel button.
        /// </summary>
        private Button buttonCancel;
        /// <summary>
        /// The Open button.
        /// </summary>
        private Button buttonOpen;
		#endregion

		#region Variables and Constants

		/// <summary>
		/// Required designer variable.
		/// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Extensions map.
        /// </summary>
        private Hashtable descFilterMap = new Hashtable();
        /// <summary>
        /// Array of folders for look in.
        /// </summary>
        private ArrayList lookInFolders = new ArrayList();
        /// <summary>
        /// Label look in.
        /// </summary>
        private Label labelLookIn;
        /// <summary>
        /// The Look-In combo-box.
        /// </summary>
        private ComboBox comboBoxLookIn;
        /// <summary>
        /// The label for resource name.
        /// </summary>
        private Label labelResourceName;
        /// <summary>
        /// The label for resource type.
        /// </summary>
        private Label labelResourceType;
        /// <summary>
        /// The combo box for file name.
        /// </summary>
        private ComboBox comboBoxFileName;
        /// <summary>
        /// The combo box for filter.
        /// </summary>
        private ComboBox comboBoxFilter;
        /// <summary>
        /// Help provider.
        /// </summary>
        private HelpProvider helpProvider;
        /// <summary>
		/// The initial folder.
		/// </summary>
		private string initialFolder;
		/// <summary>
		/// The folder currently displayed.
		/// </summary>
		private string workingFolderPath;
        /// <summary>
        /// The selected folder.
        /// </summary>
        private string selectedFolderPath;
		/// <summary>
		/// Image list.
		/// </summary>
		private ImageList	imageList1;
        /// <summary>
        /// The toolbar tool for the "up folder" button.
        /// </summary>
        private ToolBar toolBar1;
        /// <summary>
        /// The up folder toolbar button.
        /// </summary>
        private ToolBarButton toolBarButton1;
        /// <summary>
        /// The site explorer used to retrieve resources.
        /// </summary>
        private SiteExplorer siteExplorer;
        /// <summary>
        /// Filter for files.
        /// </summary>
        private string filter;
        /// <summary>
        /// File name.
        /// </summary>
        private string fileName;
        /// <summary>
        /// The cursor currently in use.
        /// </summary>
        private Cursor activeCursor;

		#endregion

    }
}
