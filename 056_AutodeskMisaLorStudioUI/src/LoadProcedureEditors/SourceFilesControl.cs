/*
 * A Windows Forms user control that shows a list of source file paths and turns toolbar clicks and
 * file drops into undoable commands against the load procedure model of the nearest enclosing
 * LoadProcedureEditor. The commands only change the model through its proxy. The list box itself
 * changes in HandleModelSourceFilesChanged, which inserts or removes entries from
 * collection-change arguments and fixes up the selection. The list is first filled from the model
 * during an Application.Idle pass, once the control sits under an editor. SetFilterStrategy must
 * be called before files are added or dragged over, because validation, drop checks and the dialog
 * filter all come from it.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.MisaLor.Studio.UI.LoadProcedureEditors.Proxy;
using Autodesk.MisaLor.Studio.UI.Command;

namespace Autodesk.MisaLor.Studio.UI.LoadProcedureEditors
{
    /// <summary>
    /// Hidden from the designer toolbox, so the control has to be created in code or placed by its
    /// containing editor.
    /// </summary>
    [ToolboxItem(false)]
    public class SourceFilesControl : System.Windows.Forms.UserControl
	{
        /// <summary>
        /// Receives the selected paths, or an empty list when nothing is selected.
        /// </summary>
        public delegate void SelectionChangedEventHandler(ArrayList items);

        private System.Windows.Forms.ImageList imageListToolbar;
        private System.Windows.Forms.ToolBarButton toolBarButtonAddFiles;
        private System.Windows.Forms.ToolBarButton toolBarButtonRemoveFiles;
        private System.Windows.Forms.ToolBar toolBarSpecifyFiles;
        private System.Windows.Forms.ListBox listBoxSpecifyFiles;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.OpenFileDialog openFileDialogAddFiles;
        /// <summary>
        /// Stays null until SetFilterStrategy is called. AddFiles and DragOver dereference it
        /// without a check.
        /// </summary>
        private IFilterStrategy filterStrategy;
        private System.Windows.Forms.ToolBarButton separator1;
        private System.Windows.Forms.ToolBarButton toolBarButtonMoveUp;
        private System.Windows.Forms.ToolBarButton toolBarButtonMoveDown;
        /// <summary>
        /// Cache for the ancestor editor, filled lazily by the LoadProcedureEditor property.
        /// </summary>
        private LoadProcedureEditor loadProcedureEditor = null;
        /// <summary>
        /// False matches the designer setting of Sorted = true with the move buttons in their
        /// default state. The setter only acts on a change.
        /// </summary>
        private bool allowFileReordering = false;
        /// <summary>
        /// True from the first Added notification until the next idle pass, so a batch of adds
        /// builds one multi-selection.
        /// </summary>
        private bool addingFiles = false;
        /// <summary>
        /// Set once the list has been populated from the model, so the idle handler runs its fill
        /// only once.
        /// </summary>
        private bool initialized = false;

        public SourceFilesControl()
        {
            InitializeComponent();

            // Application.Idle is a static event and keeps this control referenced, which is why
            // Dispose unsubscribes.
            Application.Idle += new EventHandler(this.Application_Idle);

            // Force the toolbar to layout properly
            toolBarSpecifyFiles.ButtonSize = System.Drawing.Size.Empty;
        }

        /// <summary>
        /// Move commands use list box indices as model indices, so reordering requires an unsorted
        /// list that mirrors model order. Turning reordering off re-sorts the display
        /// alphabetically and hides the move buttons.
        /// </summary>
        public bool AllowFileReordering
        {
            set
            {
                if (this.allowFileReordering != value)
                {
                    this.allowFileReordering = value;
                    if (this.allowFileReordering == true)
                    {
                        this.listBoxSpecifyFiles.Sorted = false;
                        this.separator1.Visible = true;
                        this.toolBarButtonMoveUp.Visible = true;
                        this.toolBarButtonMoveDown.Visible = true;
                    }
                    else
                    {
                        this.listBoxSpecifyFiles.Sorted = true;
                        this.separator1.Visible = false;
                        this.toolBarButtonMoveUp.Visible = false;
                        this.toolBarButtonMoveDown.Visible = false;
                    }
                }
            }
            get
            {
                return this.allowFileReordering;
            }
        }

        /// <summary>
        /// With multi-selection, SelectedIndex is the lowest selected index, so this returns only
        /// that file. It returns an empty string when nothing is selected.
        /// </summary>
        public string SelectedFile
        {
            get
            {
                string filepath = "";
                if (this.listBoxSpecifyFiles.SelectedIndex > -1)
                {
                    filepath = (string)this.listBoxSpecifyFiles.Items[this.listBoxSpecifyFiles.SelectedIndex];
                }
                return filepath;
            }
        }

        /// <summary>
        /// A null strategy throws here, because GetFilter is called on it immediately.
        /// </summary>
        public void SetFilterStrategy(IFilterStrategy filterStrategy)
        {
            this.filterStrategy = filterStrategy;
            this.openFileDialogAddFiles.Filter = this.filterStrategy.GetFilter();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // A new delegate with the same target and method compares equal, so this removes
                // the handler added in the constructor.
                Application.Idle -= new EventHandler(this.Application_Idle);
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The list starts sorted and allows extended multi-selection and drops. The dialog allows
        /// several files, and the image keys are assigned by position 0 to 3.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SourceFilesControl));
            this.imageListToolbar = new System.Windows.Forms.ImageList(this.components);
            this.toolBarSpecifyFiles = new System.Windows.Forms.ToolBar();
            this.toolBarButtonAddFiles = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonRemoveFiles = new System.Windows.Forms.ToolBarButton();
            this.separator1 = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonMoveUp = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonMoveDown = new System.Windows.Forms.ToolBarButton();
            this.listBoxSpecifyFiles = new System.Windows.Forms.ListBox();
            this.openFileDialogAddFiles = new System.Windows.Forms.OpenFileDialog();
            this.SuspendLayout();
            // 
            // imageListToolbar
            // 
            this.imageListToolbar.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListToolbar.ImageStream")));
            this.imageListToolbar.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListToolbar.Images.SetKeyName(0, "new_generic.png");
            this.imageListToolbar.Images.SetKeyName(1, "remove.png");
            this.imageListToolbar.Images.SetKeyName(2, "move_up.png");
            this.imageListToolbar.Images.SetKeyName(3, "move_down.png");
            // 
            // toolBarSpecifyFiles
            // 
            resources.ApplyResources(this.toolBarSpecifyFiles, "toolBarSpecifyFiles");
            this.toolBarSpecifyFiles.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
                                                                                                   this.toolBarButtonAddFiles,
                                                                                                   this.toolBarButtonRemoveFiles,
                                                                                                   this.separator1,
                                                                                                   this.toolBarButtonMoveUp,
                                                                                                   this.toolBarButtonMoveDown});
            this.toolBarSpecifyFiles.Divider = false;
            this.toolBarSpecifyFiles.ImageList = this.imageListToolbar;
            this.toolBarSpecifyFiles.Name = "toolBarSpecifyFiles";
            this.toolBarSpecifyFiles.TabStop = true;
            this.toolBarSpecifyFiles.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarSpecifyFiles_ButtonClick);
            // 
            // toolBarButtonAddFiles
            // 
            resources.ApplyResources(this.toolBarButtonAddFiles, "toolBarButtonAddFiles");
            // 
            // toolBarButtonRemoveFiles
            // 
            resources.ApplyResources(this.toolBarButtonRemoveFiles, "toolBarButtonRemoveFiles");
            // 
            // separator1
            // 
            resources.ApplyResources(this.separator1, "separator1");
            // 
            // toolBarButtonMoveUp
            // 
            resources.ApplyResources(this.toolBarButtonMoveUp, "toolBarButtonMoveUp");
            // 
            // toolBarButtonMoveDown
            // 
            resources.ApplyResources(this.toolBarButtonMoveDown, "toolBarButtonMoveDown");
            // 
            // listBoxSpecifyFiles
            // 
            this.listBoxSpecifyFiles.AllowDrop = true;
            resources.ApplyResources(this.listBoxSpecifyFiles, "listBoxSpecifyFiles");
            this.listBoxSpecifyFiles.Name = "listBoxSpecifyFiles";
            this.listBoxSpecifyFiles.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.listBoxSpecifyFiles.Sorted = true;
            this.listBoxSpecifyFiles.DragDrop += new System.Windows.Forms.DragEventHandler(this.listBoxSpecifyFiles_DragDrop);
            this.listBoxSpecifyFiles.SelectedIndexChanged += new System.EventHandler(this.listBoxSpecifyFiles_SelectedIndexChanged);
            this.listBoxSpecifyFiles.DragOver += new System.Windows.Forms.DragEventHandler(this.listBoxSpecifyFiles_DragOver);
            // 
            // openFileDialogAddFiles
            // 
            this.openFileDialogAddFiles.Multiselect = true;
            resources.ApplyResources(this.openFileDialogAddFiles, "openFileDialogAddFiles");
            // 
            // SourceFilesControl
            // 
            this.Controls.Add(this.listBoxSpecifyFiles);
            this.Controls.Add(this.toolBarSpecifyFiles);
            this.Name = "SourceFilesControl";
            resources.ApplyResources(this, "$this");
            this.SizeChanged += new System.EventHandler(this.SourceFilesControl_SizeChanged);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Returns the paths in display order, which is alphabetical while reordering is off.
        /// </summary>
        public string[] GetFiles()
        {
            string[] files = new string[this.listBoxSpecifyFiles.Items.Count];
            for (int i=0; i<this.listBoxSpecifyFiles.Items.Count; i++)
            {
                files[i] = (string)this.listBoxSpecifyFiles.Items[i];
            }
            return files;
        }

        private void SourceFilesControl_SizeChanged(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// The toolbar takes focus first. EnableButtons runs at the end even when no command was
        /// issued, for example after a cancelled dialog.
        /// </summary>
        private void toolBarSpecifyFiles_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
        {
            toolBarSpecifyFiles.Focus();
            if (e.Button == toolBarButtonAddFiles)
            {
                if (this.openFileDialogAddFiles.ShowDialog() == DialogResult.OK)
                {
                    AddFiles(this.openFileDialogAddFiles.FileNames);
                }
            }
            else if (e.Button == toolBarButtonRemoveFiles)
            {
                // The selected paths are copied into a new ArrayList owned by the command, so
                // later selection changes don't alter what it removes or restores.
                string[] files = this.GetSelectedFiles();
                ArrayList filesList = new ArrayList(files.Length);
                foreach (string file in files)
                {
                    filesList.Add(file);
                }
                // No command is queued when nothing is selected, which keeps an empty entry out of
                // the undo history.
                if (filesList.Count > 0)
                {
                    CommandHandler.FindCommandHandler(this).AddCommand(
                        new RemoveFilesCommand(this.Model, filesList, LocalizedStrings.GetString("LoadProcedureEditors.RemoveFiles")));
                }
            }
            else if (e.Button == toolBarButtonMoveUp)
            {
                int fromIndex = this.listBoxSpecifyFiles.SelectedIndex;
                // Only a single selection that is not at the top can move. For example, index 2
                // becomes index 1.
                if (this.listBoxSpecifyFiles.SelectedIndices.Count == 1 && fromIndex > 0)
                {
                    CommandHandler.FindCommandHandler(this).AddCommand(
                        new MoveFileCommand(this.Model, fromIndex, fromIndex-1, LocalizedStrings.GetString("LoadProcedureEditors.MoveFileUp")));
                }
            }
            else if (e.Button == toolBarButtonMoveDown)
            {
                int fromIndex = this.listBoxSpecifyFiles.SelectedIndex;
                // Mirrors the up case. With 5 items, index 4 is the last one and cannot move down.
                if (this.listBoxSpecifyFiles.SelectedIndices.Count == 1 && 
                    fromIndex < this.listBoxSpecifyFiles.Items.Count - 1)
                {
                    CommandHandler.FindCommandHandler(this).AddCommand(
                        new MoveFileCommand(this.Model, fromIndex, fromIndex+1, LocalizedStrings.GetString("LoadProcedureEditors.MoveFileDown")));
                }
            }
            EnableButtons();
        }

        private string[] GetSelectedFiles()
        {
            string[] files = new string[this.listBoxSpecifyFiles.SelectedItems.Count];
            for (int i=0; i<this.listBoxSpecifyFiles.SelectedItems.Count; i++)
            {
                files[i] = (string)this.listBoxSpecifyFiles.SelectedItems[i];
            }
            return files;
        }

        /// <summary>
        /// Moves one entry in the model by removal followed by insertion, so the file ends at
        /// exactly toIndex whatever the distance.
        /// </summary>
        public class MoveFileCommand : Command.Command
        {
            private LoadProcedureProxy proxy = null;
            private int fromIndex = 0;
            private int toIndex = 0;

            public MoveFileCommand(LoadProcedureProxy proxy, int fromIndex, int toIndex, string description)
                : base(description)
            {
                this.proxy = proxy;
                this.fromIndex = fromIndex;
                this.toIndex = toIndex;
            }

            public override void Execute()
            {
                base.Execute ();

                //remove the file at fromIndex and insert it at toIndex
                string filepath = this.proxy.SourceFilesGetItem(fromIndex);
                // Removing first shifts later items down. For a move from 3 to 2, the file at 3 is
                // removed and then inserted at 2, pushing the old item 2 to 3.
                this.proxy.SourceFilesRemoveAt(fromIndex);
                this.proxy.SourceFilesInsert(toIndex, filepath);
            }

            public override void Undo()
            {
                base.Undo ();

                //remove the file at toIndex and insert it at fromIndex
                string filepath = this.proxy.SourceFilesGetItem(toIndex);
                // Reverses Execute: the file now at toIndex is taken out and put back at
                // fromIndex, for example from 2 back to 3.
                this.proxy.SourceFilesRemoveAt(toIndex);
                this.proxy.SourceFilesInsert(fromIndex, filepath);
            }
        }

        /// <summary>
        /// Removes a set of files by value and restores them to their former positions on undo.
        /// </summary>
        public class RemoveFilesCommand : Command.Command
        {
            private LoadProcedureProxy proxy;
            ArrayList filesToRemove; // list of strings
            /// <summary>
            /// Holds the pre-removal index of each file, in the same order as filesToRemove.
            /// </summary>
            ArrayList indices;

            public RemoveFilesCommand(LoadProcedureProxy proxy, ArrayList files, string description)
                : base(description)
            {
                // This is the model that we'll be acting on
                this.proxy = proxy;

                // This is the list of files to remove
                this.filesToRemove = files;

                // Stores the indices of files while they are being removed
                this.indices = new ArrayList();
            }

            public override void Execute()
            {
                base.Execute();
                // All indices are recorded before any removal, so each one refers to the original
                // list rather than a list already shortened by earlier removals.
                foreach (string file in filesToRemove)
                {
                    // Store the index of this file
                    indices.Add(proxy.SourceFilesIndexOf(file));
                }
                int i = 0;
                foreach (string file in filesToRemove)
                {
                    // Remove this file from the model
                    proxy.SourceFilesRemove(file);
                    i++;
                }
            }

            /// <summary>
            /// Reinserts in ascending order of the index stored for each file in Execute, keeping
            /// each file paired with its index.
            /// </summary>
            public override void Undo()
            {
                base.Undo();
                // Each Execute appends another set of indices, so only the first
                // filesToRemove.Count entries are read.
                int[] sortedIndices = (int[])indices.GetRange(0, filesToRemove.Count).ToArray(typeof(int));
                string[] sortedFiles = (string[])filesToRemove.ToArray(typeof(string));
                Array.Sort(sortedIndices, sortedFiles);
                int j=0;
                // Ascending insertion restores every lower slot before a higher one is filled. For
                // example, files removed from 4 and 1 go back in at 1 first, then at 4, giving the
                // original order.
                foreach (string file in sortedFiles)
                {
                    // Insert each file in its original place
                    proxy.SourceFilesInsert(sortedIndices[j], file);
                    j++;
                }
            }
        }

        /// <summary>
        /// Adds files as one undoable step. Undo removes each one by value rather than by position.
        /// </summary>
        public class AddFilesCommand : Command.Command
        {
            private LoadProcedureProxy proxy;
            ArrayList filesToAdd; // list of strings
            
            public AddFilesCommand(LoadProcedureProxy proxy, ArrayList files, string description)
                : base(description)
            {
                // This is the model that we'll be acting on
                this.proxy = proxy;

                // This is the list of files to add
                this.filesToAdd = files;
            }

            public override void Execute()
            {
                base.Execute();
                foreach (string file in filesToAdd)
                {
                    // Add this file to the model
                    proxy.SourceFilesAdd(file);
                }
            }

            public override void Undo()
            {
                base.Undo();
                foreach(string file in filesToAdd)
                {
                    proxy.SourceFilesRemove(file);
                }
            }
        }

        /// <summary>
        /// Files with an unaccepted extension, and paths already in the list, are dropped silently.
        /// Only the remaining files are checked by IsValidFile and split into valid and invalid.
        /// </summary>
        internal void AddFiles(string[] filepaths)
        {
            ArrayList validFiles = new ArrayList();
            ArrayList invalidFiles = new ArrayList();
            foreach (string filepath in filepaths)
            {
                if (filterStrategy.IsValidFileExt(filepath))
                {
                    if (!filepathIsInListBoxSpecifyFiles(filepath))
                    {
                        if (filterStrategy.IsValidFile(filepath))
                        {
                            validFiles.Add(filepath);
                        }
                        else
                        {
                            invalidFiles.Add(filepath);
                        }
                    }
                }
            }

            // All valid files go into a single command, so one undo removes the whole batch.
            if (validFiles.Count > 0)
            {
                CommandHandler.FindCommandHandler(this).AddCommand(
                    new AddFilesCommand(this.Model, validFiles, LocalizedStrings.GetString("LoadProcedureEditors.AddFiles")));
            }
            // The invalid paths are listed one per line in a warning box. They are not added.
            if (invalidFiles.Count > 0)
            {
                string invalidFileList = "";
                foreach (string invalidFile in invalidFiles)
                {
                    invalidFileList += invalidFile;
                    invalidFileList += "\n";
                }
                FormsUtilities.AssertDialogOwner(this);
                MessageBox.Show(this, LocalizedStrings.GetString("LoadProcedureEditors.InvalidFilesIgnored") + "\n" + invalidFileList, 
                    LocalizedStrings.GetString("LoadProcedureEditors.InvalidFilesIgnoredCaption"), 
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Uses C# string equality, so the match is exact and case-sensitive.
        /// </summary>
        private bool filepathIsInListBoxSpecifyFiles(string filepath)
        {
            bool result = false;
            foreach (string file in this.listBoxSpecifyFiles.Items)
            {
                if (filepath == file)
                {
                    result = true;
                    break;
                }
            }
            return result;
        }
        /// <summary>
        /// Dropped paths take the same validation path as files chosen in the dialog.
        /// </summary>
        private void listBoxSpecifyFiles_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop, false))
            {
                string[] filePaths = (string[])e.Data.GetData(DataFormats.FileDrop);
                AddFiles(filePaths);
            }
        }

        /// <summary>
        /// Shows the Copy cursor only when the strategy accepts the whole set of dragged paths, and
        /// None otherwise or for non-file data.
        /// </summary>
        private void listBoxSpecifyFiles_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
        {
            bool droppable = false;
            if (e.Data.GetDataPresent(DataFormats.FileDrop, false))
            {
                string[] filePaths = (string[])e.Data.GetData(DataFormats.FileDrop);
                droppable = this.filterStrategy.IsDroppable(filePaths);
            }

            e.Effect = droppable ? DragDropEffects.Copy : DragDropEffects.None;
        }

        /// <summary>
        /// Arguments that are not collection-change arguments are ignored. Any change other than
        /// Added is handled as a removal.
        /// </summary>
        internal void HandleModelSourceFilesChanged(object source, System.EventArgs e)
        {
            Autodesk.MisaLor.Studio.UI.LoadProcedureEditors.Proxy.CollectionChangedEventArgs ce = 
                e as Autodesk.MisaLor.Studio.UI.LoadProcedureEditors.Proxy.CollectionChangedEventArgs;
            if (ce != null)
            {
                if (ce.Change == Autodesk.MisaLor.Studio.UI.LoadProcedureEditors.Proxy.CollectionChange.Added)
                {
                    // Inserting at the model's index keeps the list aligned with model order when
                    // it is unsorted.
                    this.listBoxSpecifyFiles.Items.Insert(ce.Index, ce.AffectedContent);

                    // The first add after an idle pass clears the old selection. Later adds in the
                    // same pass extend it, because setting SelectedItem in extended mode adds to
                    // the selection. A three-file add therefore ends with all three selected.
                    if (!addingFiles)
                    {
                        this.listBoxSpecifyFiles.SelectedIndex = -1;
                        addingFiles = true;
                    }
                    this.listBoxSpecifyFiles.SelectedItem = ce.AffectedContent;
                }
                else // Autodesk.MisaLor.Studio.UI.LoadProcedureEditors.Proxy.CollectionChange.Removed
                {
                    // The index is read before removal so the item that slides into that slot can
                    // be selected.
                    int lastIndex = this.listBoxSpecifyFiles.Items.IndexOf(ce.AffectedContent);
                    this.listBoxSpecifyFiles.Items.Remove(ce.AffectedContent);
                    
                    // Select by index so that we can control what is selected
                    this.listBoxSpecifyFiles.SelectedIndex = -1;
                    // With 5 items, removing index 1 selects the new item at 1, while removing
                    // index 4 leaves 4 items and selects index 3. An empty list keeps no
                    // selection.
                    if (this.listBoxSpecifyFiles.Items.Count > lastIndex)
                    {
                        this.listBoxSpecifyFiles.SelectedIndex = lastIndex;
                    }
                    else if (this.listBoxSpecifyFiles.Items.Count > 0)
                    {
                        this.listBoxSpecifyFiles.SelectedIndex = this.listBoxSpecifyFiles.Items.Count-1;
                    }
                }
                EnableButtons();
            }
        }
        public event SelectionChangedEventHandler SelectionChanged;

        /// <summary>
        /// Remove needs any selection, and the move buttons need exactly one selected item that is
        /// not at the relevant end.
        /// </summary>
        public void EnableButtons()
        {
            this.toolBarButtonRemoveFiles.Enabled = this.listBoxSpecifyFiles.SelectedIndices.Count > 0;
            this.toolBarButtonMoveUp.Enabled = this.listBoxSpecifyFiles.SelectedIndices.Count == 1 &&
                this.listBoxSpecifyFiles.SelectedIndex > 0;
            this.toolBarButtonMoveDown.Enabled = this.listBoxSpecifyFiles.SelectedIndices.Count == 1 &&
                this.listBoxSpecifyFiles.SelectedIndex < this.listBoxSpecifyFiles.Items.Count-1;
        }

        /// <summary>
        /// SelectionChanged fires with an empty list when the selection is cleared. Button state is
        /// refreshed even when nobody is listening.
        /// </summary>
        private void listBoxSpecifyFiles_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (SelectionChanged != null)
            {
                ArrayList items = new ArrayList();
                if (this.listBoxSpecifyFiles.SelectedIndex != -1)
                {
                    foreach (string filepath in this.listBoxSpecifyFiles.SelectedItems)
                    {
                        items.Add(filepath);
                    }
                }
                SelectionChanged(items);
            }
            EnableButtons();
        }

        /// <summary>
        /// Walks the Parent chain to the nearest LoadProcedureEditor. A null result is not cached,
        /// so the search repeats until the control has been parented.
        /// </summary>
        private LoadProcedureEditor LoadProcedureEditor
        {
            get
            {
                if (this.loadProcedureEditor == null)
                {
                    Control up = this;
                    while (up != null && !(up is LoadProcedureEditor))
                    {
                        up = up.Parent;
                    }
                    if (up != null)
                    {
                        this.loadProcedureEditor = (Autodesk.MisaLor.Studio.UI.LoadProcedureEditors.LoadProcedureEditor)up;
                    }
                }
                return this.loadProcedureEditor;
            }
        }

        /// <summary>
        /// Throws if no ancestor editor exists yet, so the commands can only be built once the
        /// control is placed in an editor.
        /// </summary>
        private LoadProcedureProxy Model
        {
            get
            {
                return LoadProcedureEditor.Model;
            }
        }

        private void Application_Idle(object sender, EventArgs e)
        {
            // Ends any add batch, so the next Added notification starts a fresh selection.
            this.addingFiles = false;

            // Populate the dialog if the initialization of the model has finished
            if (this.initialized == false && this.LoadProcedureEditor != null)
            {
                // The list is filled from the model only if notifications have not already added
                // items, which avoids duplicating entries.
                if (this.listBoxSpecifyFiles.Items.Count == 0)
                {
                    for (int i = 0; i < Model.SourceFilesCount(); i++)
                    {
                        string filepath = Model.SourceFilesGetItem(i);
                        this.listBoxSpecifyFiles.Items.Add(filepath);
                    }
                }

                EnableButtons();
                // After this pass the handler only resets addingFiles on each idle.
                this.initialized = true;
            }
        }
    }
}
