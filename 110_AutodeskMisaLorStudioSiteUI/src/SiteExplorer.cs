/*
 * Shows a site's resource library as a lazily loaded tree in a Windows Forms user control, and
 * turns tree gestures into server operations on folders and resources through the SiteConnection
 * set up in ConnectToSite. A folder node holds a placeholder child until it is expanded.
 * BeforeExpand replaces that placeholder with the server's contents and BeforeCollapse throws them
 * away again, so a collapse followed by an expand is how RefreshTree, NewFolder and paste reload a
 * folder. Each node's Tag holds its ResourceType (folders use ValueNotSet, the root has none), and
 * NodeToPath rebuilds server paths from node texts. Cut, copy and drag all build a TransferData
 * that MoveOrCopyResources carries out, while the control also joins the Windows clipboard viewer
 * chain to learn when droppable files become pasteable. Cut/copy/paste/delete availability is
 * recomputed on selection and edit changes and published through CutCopyPasteHandler, and failures
 * go to HandleError.
 */
namespace Autodesk.MisaLor.Studio.Site.UI {
    using System;
    using System.Drawing;
    using System.Collections;
    using System.Text;
    using System.IO;
    using System.Reflection;
    using System.Globalization;
    using System.Net;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using System.ComponentModel;
    using Autodesk.MisaLor.Studio.Site;


    /// <summary>
    /// Summary description for SiteExplorer.
    /// </summary>
    public class SiteExplorer : System.Windows.Forms.UserControl {

        /// <summary>
        /// Fallback URL that HandleError puts in its connection-failure message when there is no
        /// live connection to read a URL from.
        /// </summary>
        private static string lastSiteAttempt = "";
        /// <summary>
        /// Library root path that the tree's root node stands for; GetBaseName returns it in place
        /// of the root node's display text, so every path NodeToPath builds starts here.
        /// </summary>
        private static string rootFolder    = ResourcePath.LibraryRoot;

        /// <summary>
        /// Image indexes used for the root and folder nodes; they must line up with the order of
        /// images loaded into imageList1 (site image first, folder image second).
        /// </summary>
        public const int ImageIndexRoot   = 0;
        public const int ImageIndexFolder = 1;
        /// <summary>
        /// Milliseconds a drag must keep hovering over the same collapsed node before
        /// ProcessNodeExpansion expands it.
        /// </summary>
        public const int TreeViewNodeExpansionDelay = 1000;

        /// <summary>
        /// Static, so one help file is shared by every instance; the help button only opens help
        /// when both this and HelpKeyword are non-empty.
        /// </summary>
        [Browsable(true), DefaultValue(""), Description("Stores the help filename associated with this control.")]
        public static string HelpNamespace;

        /// <summary>
        /// List of site URLs
        /// </summary>
        public static ArrayList RecentSites = null;

        #region Transfer data structure

        /// <summary>
        /// Describes one pending cut, copy or drag: the tree nodes involved, the server objects
        /// built from them, and the folder they came from.
        /// </summary>
        public class TransferData {
            /// <summary>
            /// The selected TreeNodes as handed in; CreateTransferData replaces this initial list
            /// with the caller's list, and NodesIntersect and the label-edit code look nodes up
            /// here.
            /// </summary>
            public ArrayList transferNodes;
            /// <summary>
            /// ResourceInfo objects for the non-folder nodes, sorted by name once
            /// CreateTransferData finishes.
            /// </summary>
            public ArrayList transferResources;
            /// <summary>
            /// FolderInfo objects for the folder nodes, sorted with FolderInfoComparer;
            /// MoveOrCopyResources transfers these before any resources.
            /// </summary>
            public ArrayList transferFolders;
            /// <summary>
            /// Parent node of the dragged or copied nodes; a cut pasted back onto this same node
            /// only redraws the folder instead of moving anything.
            /// </summary>
            public System.Windows.Forms.TreeNode sourceFolder;
            /// <summary>
            /// True for copy, false for cut or drag; a cut is cleared after one paste, while a copy
            /// stays available for repeated pastes.
            /// </summary>
            public bool isCopy;
            
            public TransferData() {
                transferNodes     = new ArrayList();
                transferResources = new ArrayList();    
                transferFolders   = new ArrayList();
                sourceFolder      = null;
                isCopy            = false;
            }

            public bool ContainsFolders() {
                return transferFolders.Count > 0;
            }
            
            public bool ContainsResources() {
                return transferResources.Count > 0;
            }

            /// <summary>
            /// Reports whether any transferred node matches any of the given nodes by text and
            /// ResourceType, not by path, so a same-named node of the same type in another folder
            /// also counts; every pair is checked and no early exit is taken.
            /// </summary>
            public bool NodesIntersect(ArrayList otherNodes) {
                bool result = false;        

                foreach (TreeNode node1 in transferNodes) {
                    foreach (TreeNode node2 in otherNodes) {
                        if (node2.Text == node1.Text && (ResourceType)node2.Tag == (ResourceType)node1.Tag) {
                            result = true;
                        }
                    }
                }
                return result;
            }
        }

        #endregion

        #region Events
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.MenuItem menuItemDivider;
        /// <summary>
        /// Node the drag cursor was last seen over; ProcessNodeExpansion pairs it with hoverStart
        /// to time how long the cursor has stayed there.
        /// </summary>
        private System.Windows.Forms.TreeNode prevNode;
        private System.Windows.Forms.MenuItem menuItemCut;
        private System.Windows.Forms.MenuItem menuItemCopy;
        private System.Windows.Forms.MenuItem menuItemPaste;
        private System.Windows.Forms.ToolBar toolBar1;
        private System.Windows.Forms.ImageList imageList2;
        private System.Windows.Forms.ToolBarButton toolBarButtonRefresh;
        private System.Windows.Forms.ToolBarButton toolBarButtonProperties;
        private System.Windows.Forms.ToolBarButton toolBarButtonSortBy;
        private System.Windows.Forms.MenuItem menuItemName;
        private System.Windows.Forms.MenuItem menuItemType;
        private System.Windows.Forms.MenuItem menuItemProperties;
        private System.Windows.Forms.MenuItem menuItemPublish;
        private System.Windows.Forms.MenuItem menuItemCopyHere;
        private System.Windows.Forms.MenuItem menuItemMoveHere;
        private System.Windows.Forms.MenuItem menuItemCancel;
        private System.Windows.Forms.MenuItem menuItemOpen;
        private System.Windows.Forms.MenuItem menuItemPreCacheTiles;
        private System.Windows.Forms.MenuItem menuItemDelete;
        private System.Windows.Forms.MenuItem menuItemRename;
        private System.Windows.Forms.ContextMenu contextMenuRightClickDrag;
        private System.Windows.Forms.MenuItem menuItemSeparator1;
        private System.Windows.Forms.MenuItem menuItemSepartor2;
        private System.Windows.Forms.MenuItem menuItemSeparator3;
        private System.Windows.Forms.ContextMenu contextMenuSortBy;
        private System.Windows.Forms.ContextMenu contextMenuRightClick;
        /// <summary>
        /// Multi-select tree holding the site; its first node is always the root while a connection
        /// exists, and several helpers read Nodes[0] without checking.
        /// </summary>
        private Autodesk.Gis.Forms.MultiSelectTreeView treeViewRepository;
        private SiteCaptionBar captionBar1;

        /// <summary>
        /// Next window in the clipboard viewer chain, returned by SetClipboardViewer; clipboard
        /// messages must be passed on to it, and it is replaced when that window leaves the chain.
        /// </summary>
        private IntPtr nextWindow = new IntPtr();
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Temporary set of folder paths that were expanded before a refresh;
        /// AddSubFoldersAndResources re-expands folders whose FullName is a key here, and
        /// RefreshTree clears it afterwards.
        /// </summary>
        private Hashtable expandedFolderTable = new Hashtable();
        /// <summary>
        /// While true, every folder loaded by AddSubFoldersAndResources calls Refresh on its
        /// FolderInfo first, so a full refresh re-reads the server instead of cached data.
        /// </summary>
        private bool clearCache = false;
        /// <summary>
        /// Set between BeforeLabelEdit and AfterLabelEdit so that cut, copy, paste and delete are
        /// reported as unavailable while a name is being typed.
        /// </summary>
        private bool editingResourceName = false;
        /// <summary>
        /// Text shown on the root node: the site's display name, or its URL when that is empty, or
        /// empty with no connection.
        /// </summary>
        private string rootNodeText;
        /// <summary>
        /// Current site connection, or null when disconnected; most tree and server operations
        /// assume it is set.
        /// </summary>
        private SiteConnection connection = null;

        /// <summary>
        /// Raised before connecting or disconnecting; a handler can set Cancel to keep the current
        /// connection.
        /// </summary>
        public event System.ComponentModel.CancelEventHandler ConnectionChanging;
        /// <summary>
        /// Raised after the tree has been rebuilt for a new or cleared connection; the arguments
        /// carry the previous connection.
        /// </summary>
        public event ConnectionEventHandler ConnectionChanged;
        #endregion

        /// <summary>
        /// Builds the designer controls, then joins the clipboard viewer chain and registers with
        /// the shared cut/copy/paste dispatcher, whose requests go to the handlers below.
        /// </summary>
        public SiteExplorer() {
            InitializeComponent();
            toolBar1.ButtonSize = Size.Empty;
            // Reading Handle creates the window handle now, so the control can join the clipboard
            // chain and start receiving the WM_DRAWCLIPBOARD messages that WndProc handles.
            nextWindow = SetClipboardViewer(this.Handle);

            // The shared handler's requests arrive here; each handler below acts only while this
            // control contains focus.
            CutCopyPasteHandler.CopyNeeded   += new EventHandler(CutCopyPasteHandler_CopyNeeded);
            CutCopyPasteHandler.CutNeeded    += new EventHandler(CutCopyPasteHandler_CutNeeded);
            CutCopyPasteHandler.PasteNeeded  += new EventHandler(CutCopyPasteHandler_PasteNeeded);
            CutCopyPasteHandler.DeleteNeeded += new EventHandler(CutCopyPasteHandler_DeleteNeeded);
            CutCopyPasteHandler.RegisterControl(this);

            // Any selection change, or a raised NodeSelected, recomputes cut/copy/paste/delete
            // availability.
            NodeSelected += new EventHandler(SiteView_NodeSelected);
            activeCopyData      = null;
            expandedFolderTable = new Hashtable();
            treeViewRepository.RightSelect   = true;
            treeViewRepository.HideSelection = false;
        }

        /// <summary>
        /// Leaves the clipboard chain and disposes designer components before the base class
        /// destroys the window handle.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                // Marks teardown so BeforeExpand stops asking the server for folder contents while
                // nodes are being torn down.
                this.disposing = true;
                // The chain must be repaired with the handle that joined it, so this has to run
                // before base.Dispose destroys the handle.
                if (nextWindow != IntPtr.Zero) {
                    ChangeClipboardChain(this.Handle, nextWindow);
                    nextWindow = IntPtr.Zero;
                }
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Properties
        [Browsable(false)]
        public SiteConnection SiteConnection {
            get { return connection; }
        }

        [Browsable(false)]
        public string CurrentUserName {
            get {
                if (this.SiteConnection != null) {
                    return this.SiteConnection.UserName;
                }
                return string.Empty;
            }
        }

        [Browsable(false)]
        public string RootNodeText {
            get { return rootNodeText; }
        }


        /// <summary>
        /// Backing field for SortByType; GetResources passes it to ResourceInfoComparer, so it
        /// decides the order resources appear in each folder.
        /// </summary>
        bool sortByType = false;
        [
        DefaultValue(false), Description("Indicates whether the resources are sorted by ResourceType.") ]
        public bool SortByType {
            get { return sortByType; }
            set {
                if (sortByType == value) {
                    return; // no change
                }

                sortByType             = value;
                menuItemName.Checked   = !value;
                menuItemType.Checked   = value;
                // The tooltip names the option that clicking the toggle button would switch to,
                // not the current one.
                toolBarButtonSortBy.ToolTipText = value ? SiteLocalizedStrings.GetString("SiteExplorer.SortByName") : SiteLocalizedStrings.GetString("SiteExplorer.SortByType");
                // Reloads the open folders in the new order without clearing the server cache;
                // expanded folders are kept expanded through the refresh.
                RefreshTree(false);
            }
        }

        [Browsable(true), DefaultValue(null), Description("Stores the help keyword associated with this control.")]
        public string HelpKeyword {
            get { return captionBar1.HelpKeyword; }
            set { captionBar1.HelpKeyword = value; }
        }


        /// <summary>
        /// Semicolon-separated patterns; IsDroppableFile drops each pattern's first character and
        /// compares the rest exactly with a lower-case extension, so entries must be lower case
        /// with no spaces.
        /// </summary>
        string droppableFileExtensions = null;
        [
        Browsable(true), DefaultValue(null), Description("Droppable file extensions formatted like this '*.jpg;*.gif;*.bmp'.")
        ]
        public string DroppableFileExtensions {
            set { droppableFileExtensions = value; }
            get { return droppableFileExtensions; }
        }

        /// <summary>
        /// When true, delete, rename and move ask for confirmation through ConfirmationDialog, and
        /// folder renames ask only if the folder has children.
        /// </summary>
        bool showConfirmationDialog = false;
        [
        Browsable(true),
        DefaultValue(false), 
        Description("Indicates whether to warn before breaking a resource link.")
        ]
        public bool ShowConfirmationDialog {
            set { showConfirmationDialog = value; }
            get { return showConfirmationDialog; }
        }

        [Browsable(false)]
        public ImageList ResourceImageList {
            get {
                // Index into this list with ImageIndexFromResourceType or ImageIndexFromIconType
                // to get a resource's icon.
                return imageList1;
            }
        }

        MenuItem contextMenuItem;
        /// <summary>
        /// When set, this value specifies what item to place at the top of
        /// the right-click menu for this control.
        /// The Caller (client of this control) owns the single-level MenuItem
        /// object.
        /// Caller is also responsible for event handler wiring of clicks to
        /// the contextMenuItem object.
        /// </summary>
        [
        Browsable(false),
        DefaultValue(null)
        ]
        public MenuItem ContextMenuItem {
            set { contextMenuItem = value; }
            get { return contextMenuItem; }
        }

        #endregion

        #region Local Data for Cut/Copy/Paste

        /// <summary>
        /// A struct used to enable name generation based on whether a
        /// name-type pair already exists in a resource tree hierarchy.
        /// </summary>
        private struct NameTypePair {
            /// <summary>
            /// A sibling's name and ResourceType, as gathered by EnumerateSiblingResources; folders
            /// carry ValueNotSet.
            /// </summary>
            public string       name;
            public ResourceType type;

            public NameTypePair(string newname, ResourceType newtype) {
                name = newname;
                type = newtype;
            }
        };

        #endregion

        #region Methods
        /// <summary>
        /// Asks listeners for permission, then keeps showing the login form until a connection
        /// succeeds or the user closes the form with anything other than OK; a failed attempt shows
        /// an error and shows the form again.
        /// </summary>
        public void ConnectToSite(string siteUrl, string userName) {

            siteUrl.TrimEnd('/');

            // Cancellation by any ConnectionChanging handler leaves the current connection and
            // tree untouched, and no login form appears.
            CancelEventArgs cancelArgs = new CancelEventArgs();
            if (ConnectionChanging != null) {
                ConnectionChanging(this, cancelArgs);
            }
            if (cancelArgs.Cancel) {
                return;
            }

            SiteManager siteManager = SiteManager.GetInstance();
            ConnectionStatus status = ConnectionStatus.Success;
            AuthenticationForm connectForm = new AuthenticationForm();
            connectForm.SiteName = siteUrl;
            connectForm.UserName = userName;
            // The same form instance is reused, so after a failure it reopens with the site and
            // user name the user last typed.
            while (connectForm.ShowDialog(this.ParentForm) == DialogResult.OK) {
                siteUrl     = connectForm.SiteName;
                userName    = connectForm.UserName;
                string password = connectForm.Password;

                this.TopLevelControl.Cursor = Cursors.WaitCursor;
                string version = null;
                System.Exception unKnownError = null;
                // A null return means failure; status, version and unKnownError then explain why
                // and choose which message is shown.
                SiteConnection tryConnection = siteManager.CreateConnection(siteUrl, userName, password, out status, out version, out unKnownError);
                this.TopLevelControl.Cursor = Cursors.Arrow;

                if (tryConnection != null) {
                    // The event arguments are built from the old connection before it is replaced,
                    // so ConnectionChanged listeners receive the previous connection.
                    ConnectionEventArgs conEvtArgs = new ConnectionEventArgs(connection);
                    connection  = tryConnection;
                    OnConnectionChanged(conEvtArgs);
                    return;
                } else {
                    // A version mismatch gets its own warning that shows both versions instead of
                    // the generic status message.
                    if (status == ConnectionStatus.IncompatibleVersion) {
                        //The versions need to be same.
                        string message        = SiteLocalizedStrings.GetString("ConnectionStatus.IncompatibleVersion.MessageFormat");
                        string studioVersion  = siteManager.GetType().Assembly.GetName().Version.ToString();
                        // Format arguments: {0} is the version returned by the server, {1} the
                        // product name, {2} the version of the assembly that holds SiteManager.
                        string formattedMessage = string.Format(message, version, Application.ProductName, studioVersion);
                        string caption        = SiteLocalizedStrings.GetString("ConnectionStatus.IncompatibleVersion.Caption");
                        MessageBox.Show(this, formattedMessage, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    } else {
                        //Show the error window.
                        ShowFailedAuthenticationMessageBox(status, unKnownError);
                    }
                }                
            }
        }

        /// <summary>
        /// Does nothing when already disconnected; otherwise, unless a ConnectionChanging handler
        /// cancels, clears the connection and rebuilds the now empty tree through
        /// OnConnectionChanged.
        /// </summary>
        public void DisconnectFromSite() {
            if (connection == null) { return; }
            CancelEventArgs cancelArgs = new CancelEventArgs();
            if (ConnectionChanging != null) {
                ConnectionChanging(this, cancelArgs);
            }
            if (cancelArgs.Cancel) {
                return;
            }
            ConnectionEventArgs conEvtArgs = new ConnectionEventArgs(connection);
            connection  = null;
            OnConnectionChanged(conEvtArgs);
        }

        private void ShowFailedAuthenticationMessageBox(ConnectionStatus status, System.Exception unKnownError) {
            // The localized message key comes from the enum member name, so each ConnectionStatus
            // value needs a matching string resource.
            string statusString      = "ConnectionStatus." + status.ToString();
            string messageBoxText    = SiteLocalizedStrings.GetString(statusString);
            string messageBoxCaption = SiteLocalizedStrings.GetString("SiteExplorer.SiteConnectionError");
            if (unKnownError == null) {
                MessageBox.Show(this, messageBoxText, messageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            } else {
                // When an exception came back from the connection attempt, the detail dialog shows
                // it alongside the message instead of a plain message box.
                DetailedWaringDialog detailDialog = new DetailedWaringDialog();
                detailDialog.Message = messageBoxText;
                detailDialog.Text    = messageBoxCaption;
                detailDialog.UnKnownError = unKnownError;
                detailDialog.ShowDialog();
            }
        }

        /// <summary>
        /// Updates rootNodeText only; RefreshTree later copies it onto the root node.
        /// </summary>
        private void UpdateSiteName() {
            if (connection != null) {
                SiteProperties siteProps = SiteConnection.GetSiteProperties();
                if (siteProps.DisplayName != string.Empty) {
                    rootNodeText = siteProps.DisplayName;
                } else {
                    rootNodeText = connection.SiteUrl;
                }
            } else {
                rootNodeText = string.Empty;
            }
        }

        /// <summary>
        /// Rebuilds the tree for the current connection, syncs toolbar state and the local
        /// clipboard, then raises ConnectionChanged last so listeners see the finished tree.
        /// </summary>
        protected void OnConnectionChanged(ConnectionEventArgs e) {
            treeViewRepository.DeselectAllNodes();
            // Clearing all nodes makes the next RefreshTree take its empty-tree branch and create
            // a fresh root; with no connection RefreshTree returns and the tree stays empty.
            treeViewRepository.Nodes.Clear();
            UpdateSiteName();
            RefreshTree(true);
            if (treeViewRepository.Nodes.Count > 0) {
                treeViewRepository.Nodes[0].Expand();
                treeViewRepository.SelectedNode = treeViewRepository.Nodes[0];
            }

            // The toolbar buttons need a connection, so they follow whether one is present.
            toolBarButtonProperties.Enabled = !(connection == null);
            toolBarButtonRefresh.Enabled    = !(connection == null);
            toolBarButtonSortBy.Enabled     = !(connection == null);

            // Any cut or copy belonged to the old site and is dropped here.
            ResetLocalClipboard();
            
            this.Focus();

            if (ConnectionChanged != null) {
                ConnectionChanged(this, e);
            }
        }

        /// <summary>
        /// Recursively undoes the greyed italic cut styling on a node and all its loaded
        /// descendants.
        /// </summary>
        private void ResetNodeFonts(System.Windows.Forms.TreeNode node) {
            ResetNodeFont(node);

            // recurse on kids
            System.Windows.Forms.TreeNodeCollection nodes = node.Nodes;
            foreach (TreeNode childNode in nodes) {
                ResetNodeFonts(childNode);
            }
        }

        /// <summary>
        /// Drops any pending cut or copy, restores normal node styling, and recomputes whether the
        /// system clipboard holds droppable files.
        /// </summary>
        private void ResetLocalClipboard() {
            if (activeCopyData != null && treeViewRepository.Nodes.Count > 0) {
                ResetNodeFonts(treeViewRepository.Nodes[0]);
            }
            activeCopyData           = null;
            // Clipboard files can only be pasted while connected.
            canPasteFromClipboard    = (connection != null) && ClipboardDataAvailable();
        }

        [Browsable(false)]
        public bool CanDelete {
            // Delete is offered for any selected node except the root, and never while a name is
            // being edited.
            get {
                return (treeViewRepository.SelectedNode != null) &&
                    !IsRoot(treeViewRepository.SelectedNode) &&
                    !IsEditingItemName;
            }
        }

        [Browsable(false)]
        public string CurrentFolder {
            // Path of the folder an operation would target: the selected folder or root, or the
            // parent of a selected resource.
            get {
                TreeNode currentNode = treeViewRepository.SelectedNode;
                // With nothing selected the root is used; this throws if the tree is empty.
                currentNode = (currentNode == null) ? treeViewRepository.Nodes[0] : currentNode;
                if (!IsFolderOrRoot (currentNode)) {
                    currentNode = currentNode.Parent;
                }
                return NodeToPath(currentNode);
            }
        }

        [Browsable(false)]
        public bool CanCopy {
            // Needs at least one selected node, and the primary selection must not be the root.
            get {
                return (treeViewRepository.SelectedNode != null) &&
                       (treeViewRepository.SelectedNodeCount >= 1) &&
                       !IsRoot (treeViewRepository.SelectedNode) &&
                       !IsEditingItemName;
            }
        }

        [Browsable(false)]
        public bool CanCut {
            get {
                return (treeViewRepository.SelectedNode != null) &&
                       !IsRoot (treeViewRepository.SelectedNode) &&
                       !IsEditingItemName;
            }
        }

        [Browsable(false)]
        public bool CanPaste {
            get {
                // Paste needs exactly one selected node and it must be a folder or the root, plus
                // either a local cut or copy or droppable files on the system clipboard.
                bool result = false;
                if ((!IsEditingItemName) && (treeViewRepository.SelectedNode != null) &&
                    IsFolderOrRoot (treeViewRepository.SelectedNode) &&
                    (treeViewRepository.SelectedNodeCount == 1)) {
                    result = (activeCopyData != null) || canPasteFromClipboard;
                }
                return result;
            }
        }

        private bool IsEditingItemName {
            // True while this control has set its own edit flag or the selected node is in label
            // edit.
            get {
                return editingResourceName ||
                   ((treeViewRepository.SelectedNode != null) && treeViewRepository.SelectedNode.IsEditing);
            }
        }

        /// <summary>
        /// Public refresh; it keeps the server cache, unlike F5 and the Refresh toolbar button,
        /// which clear it.
        /// </summary>
        public void RefreshTree() {
            RefreshTree(false);
        }

        /// <summary>
        /// Refreshes the tree in place, keeping expanded folders open; the parameter controls
        /// whether cached folder contents are re-read from the server.
        /// </summary>
        private void RefreshTree(bool clearCache) {
            if (connection == null) { return; }
            // Only the root's cache is refreshed directly; deeper folders are refreshed through
            // the clearCache field as they reload.
            FolderInfo rootFolderInfo = connection.NewFolderInfo(rootFolder);
            TreeNode newRootNode;
            // First build after connecting: the root gets a placeholder and Expand replaces it
            // with the root folder's contents through BeforeExpand.
            if (treeViewRepository.Nodes.Count == 0) {
                //  We don't have any nodes, so we need to create and expand the root node
                //
                newRootNode = new TreeNode(rootNodeText, ImageIndexRoot, ImageIndexRoot);
                treeViewRepository.Nodes.Add(newRootNode);
                AddDummyNode(newRootNode, rootFolderInfo);
                newRootNode.Expand();
            } else {
                //  Handle refresh of existing tree.  We have multiple cases
                //  based on whether the root node is expanded
                //
                TreeNode rootNode = treeViewRepository.Nodes[0];
                rootNode.Text = rootNodeText;
                // A root with no child nodes at all was empty last time; the collapse, placeholder
                // and expand recheck whether it now has contents.
                if (rootNode.GetNodeCount(false) == 0) {
                    //  Case 1 - we have not yet loaded in any nodes, but we need to
                    //  make sure we refresh the cache
                    //
                    if (clearCache) {
                        rootFolderInfo.Refresh();
                    }
                    rootNode.Collapse();
                    AddDummyNode(rootNode, rootFolderInfo);
                    rootNode.Expand();
                } else if (rootNode.IsExpanded) {
                    //  Case 2 - we have previously expanded nodes.  We want to clear
                    //  the entire cache, but make sure to remember all our
                    //  previously expanded folders, so refresh only expands them again.
                    //
                    try {
                        // Records the root path and every expanded folder path beneath it before
                        // the collapse destroys them; AddSubFoldersAndResources uses these to
                        // re-expand the same folders.
                        InitExpandedFoldersTable(rootNode, rootFolder, expandedFolderTable);
                        // Assigns the field from the same-named parameter, so each folder reloaded
                        // during the expand below refreshes its own cache when asked.
                        this.clearCache = clearCache;
                        // Collapse and expand the root node to clear the tree hierarchy.
                        rootNode.Collapse();
                        // BeforeCollapse discards the subtree and BeforeExpand reloads it;
                        // subfolders recorded in the table expand during that reload, which in
                        // turn reloads their children.
                        rootNode.Expand();
                    } catch (Exception) {
                    }
                    // Reset whether or not the reload succeeded; a failure inside the try is
                    // swallowed and the tree keeps whatever loaded.
                    this.clearCache = false;
                    // The table is no longer needed.
                    expandedFolderTable.Clear();
                }
            }
        }
        
        /// <summary>
        /// Walks only expanded folder nodes and adds each one's path to the table; paths are built
        /// with ResourcePath.Combine from the start path, which must match FolderInfo.FullName for
        /// the folder to be recognised on reload.
        /// </summary>
        private void InitExpandedFoldersTable(TreeNode node, string path, Hashtable table) {
            table.Add(path, null);
            foreach (TreeNode child in node.Nodes) {
                if (IsFolder(child) && child.IsExpanded) {
                    InitExpandedFoldersTable(child, ResourcePath.Combine(path, GetBaseName(child)), table);
                }
            }
        }

        /// <summary>
        /// Stores the selection as the local clipboard; toCut true marks a cut (greyed nodes, moved
        /// on paste), false a copy.
        /// </summary>
        public void CopySelectedNodes(bool toCut)
        {
            // Any earlier cut or copy is cleared first, even when the checks below stop this call.
            ResetLocalClipboard();
            if (!ContainsFocus) { return; }
            if (!CanCopy) { return; }

            ArrayList selNodes = treeViewRepository.GetSelectedNodes();
            // Parent of the primary selection becomes the source folder; isCopy is the inverse of
            // toCut.
            activeCopyData = CreateTransferData(treeViewRepository.SelectedNode.Parent, selNodes, !toCut);

            // Gray out selection during 'cut' operation.
            if (toCut) {
                // After a cut the selection moves to the source folder, so the greyed nodes are
                // not left selected.
                treeViewRepository.SelectedNode = activeCopyData.sourceFolder;
                foreach (System.Windows.Forms.TreeNode node in selNodes) {
                    SetFontForCut(node);
                }
            }
            // Raising NodeSelected recomputes availability, which enables Paste now that local
            // data exists.
            NodeSelected(this, new EventArgs ());
        }

        /// <summary>
        /// Pastes into the single selected folder: local cut or copy data when present, otherwise
        /// droppable files from the system clipboard.
        /// </summary>
        public void PasteCopiedNodes()
        {
            if (!this.ContainsFocus) { return; }
            if (!CanPaste) { return; }
            
            TreeNode destFolderNode = treeViewRepository.SelectedNode;
            
            // Without local data the clipboard's files are handed to FilesReceived listeners; the
            // target folder is the current selection, which listeners can read through
            // CurrentFolder.
            if(activeCopyData == null) {
                string[] files = GetClipboardFiles();
                if(files != null) {
                    string destinationFolder = NodeToPath(destFolderNode);
                    if(FilesReceived != null) {
                        FilesReceived(this, new FilesReceivedEventArgs (files));
                    }
                }
            } else {
                //  If it's cut data, and the previous selection is selected
                //  then just redraw the source tree
                //
                if ((activeCopyData.sourceFolder != null) && !activeCopyData.isCopy && (destFolderNode == activeCopyData.sourceFolder)) {
                    destFolderNode.Collapse();
                    destFolderNode.Expand();
                    ResetLocalClipboard();
                    NodeSelected(this, new EventArgs ());
                    return;
                } else {
                    if (activeCopyData != null) {
                        // The same method carries out drag-and-drop, so cut and paste behave
                        // exactly like a drag.
                        MoveOrCopyResources(activeCopyData, treeViewRepository.SelectedNode, activeCopyData.isCopy);
                    }
                    // A cut ends after one paste; copy data stays for further pastes.
                    if (!activeCopyData.isCopy) {
                        ResetLocalClipboard();
                    }
                }
            }
            NodeSelected(this, new EventArgs ());
        }
        #endregion

        #region Events

        [Description("Occurs after an attempt to open a resource.")]
        public event ResourceInfoEventHandler ResourceOpen;

        [Description("Occurs after an attempt to open the pre-cache tiles configuration in a map definition.")]
        public event ResourceInfoEventHandler PreCacheTilesConfigOpen;

        [Description("Occurs after a resource is renamed.")]
        public event ResourceInfoEventHandler ResourceRenamed;

        [Description("Occurs after a resource is deleted.")]
        public event ResourceInfoEventHandler ResourceDeleted;
    
        [Description("Occurs after a folder is renamed.")]
        public event FolderInfoEventHandler FolderRenamed;
    
        [Description("Occurs after a folder is deleted.")]
        public event FolderInfoEventHandler FolderDeleted;

        /// <summary>
        /// Raised on selection changes and whenever the local or system clipboard state changes;
        /// this control's own handler recomputes edit availability.
        /// </summary>
        [Description("Occurs after a node is selected.")]
        public event EventHandler NodeSelected;

        /// <summary>
        /// Raised for shell file drops and clipboard file pastes; the files are not uploaded here,
        /// and the target folder is whatever node is selected when the event fires.
        /// </summary>
        [Description("Occurs after files are dropped into a site folder.")]
        public event FilesReceivedEventHandler FilesReceived;

        [Description("Occurs when user wants to publish WMS/WFS")]
        public event ResourceInfoEventHandler ResourcePublish;

        #endregion

        #region Utility Methods
        /// <summary>
        /// With no ResourceInfo the icon is chosen by parsing the ResourceType name as an IconType,
        /// so the two enums must share member names; with one, the resource's own Icon wins.
        /// </summary>
        public static int ImageIndexFromResourceType(ResourceType resourceType, ResourceInfo resourceInfo)
        {
            IconType icontype = IconType.Site;
            if(resourceInfo == null)
                icontype = (IconType)Enum.Parse(typeof(IconType), resourceType.ToString());
            else
                icontype = resourceInfo.Icon;
            
            return ImageIndexFromIconType (icontype);
        }

        /// <summary>
        /// The IconType numeric value is used directly as the image index, so its values must match
        /// the order of imageList1.
        /// </summary>
        public static int ImageIndexFromIconType (IconType iconType) {
            return (int)iconType;
        }

        /// <summary>
        /// Removes children one at a time through the tree's RemoveNode rather than clearing the
        /// collection.
        /// </summary>
        private void RemoveSubNodes(TreeNode node) {
            while (node.Nodes.Count > 0) {
                treeViewRepository.RemoveNode(node.FirstNode);
            }
        }

        /// <summary>
        /// Builds a server path by joining base names from the node up to the root. For a node
        /// "Roads" in folder "Data", the result is Combine(Combine(rootFolder, "Data"), "Roads");
        /// for the root itself it is rootFolder.
        /// </summary>
        private string NodeToPath(TreeNode node) {
            string path  = GetBaseName(node);
            while ((node = node.Parent) != null) {
                path = ResourcePath.Combine(GetBaseName(node), path);
            }
            return path;
        }

        /// <summary>
        /// Searches only the direct children, matching both name and ResourceType, so a folder and
        /// a resource with the same name are distinct.
        /// </summary>
        private TreeNode FindNode(TreeNode node, string nodeText, ResourceType resourceType) {
            foreach (TreeNode child in node.Nodes) {
                if (GetBaseName(child) == nodeText && (ResourceType)child.Tag == resourceType) {
                    return child;
                }
            }
            return null;
        }

        /// <summary>
        /// Replaces a node's children with the folder's subfolders, then its resources, each group
        /// sorted; called from BeforeExpand after the placeholder is removed.
        /// </summary>
        private void AddSubFoldersAndResources(FolderInfo folderInfo, TreeNode node) {
            // Set only while RefreshTree reloads the tree, so that ordinary expands use cached
            // data.
            if (clearCache) {
                folderInfo.Refresh();
            }
            // Clears any remaining children so a reload never duplicates nodes.
            RemoveSubNodes(node);

            //Add the sub Folders.
            FolderInfo[] subFolders = GetFolders(folderInfo);
            foreach(FolderInfo subFolder in subFolders) {
                TreeNode folderNode = NewTreeNode(subFolder);
                node.Nodes.Add(folderNode);
                // Each subfolder gets a placeholder only if the server reports children, so empty
                // folders show no expand button.
                AddDummyNode(folderNode, subFolder); // Add dummy node for each child folder

                // Check if this folder should be expanded.
                if (expandedFolderTable.Contains(subFolder.FullName) && subFolder.HasChildren) {
                    // Expanding here triggers BeforeExpand for the subfolder, so a refresh
                    // restores the whole previously expanded branch level by level.
                    folderNode.Expand();
                }
                // Reloaded nodes that are part of a pending cut are greyed again, since the old
                // greyed nodes were discarded.
                SetFontForCutIfInSelection(folderNode);
            }

            //Add the resources.
            ResourceInfo[] resources = GetResources(folderInfo);
            // Resources follow all subfolders, ordered by name or by type depending on SortByType.
            foreach(ResourceInfo resource in resources) {
                int iconIndex = ImageIndexFromResourceType(resource.ResourceType, resource);
                TreeNode resourceNode = NewTreeNode(resource);
                node.Nodes.Add(resourceNode);
                SetFontForCutIfInSelection (resourceNode);
            }
        }

        /// <summary>
        /// This method searches for a selected resource of corresponding
        /// type in the tree control and returns an arraylist of found
        /// objects.
        /// </summary>
        public ArrayList GetSelectedResources(ResourceType resType) {
            // Returns null rather than an empty list when no selected or loaded descendant
            // resource has the requested type.
            ArrayList results = null;
            if (treeViewRepository != null) {
                results = new ArrayList();
                IterateResource(resType, treeViewRepository.GetSelectedNodes(),  results);
                if (results.Count <= 0) {
                    results = null;
                }
            }
            return results;
        }

        /// <summary>
        /// Implements search recursion for GetSelectedResources method
        /// </summary>
        private void IterateResource(ResourceType resType, IList nodes, ArrayList results) {
            // A node with children is searched recursively, so a selected, expanded folder
            // contributes its loaded resources; a collapsed folder reaches only its placeholder,
            // which yields nothing.
            if (results == null) { return; }
            foreach (System.Windows.Forms.TreeNode theNode in nodes) {
                if (theNode.Nodes.Count > 0) {
                    IterateResource(resType, theNode.Nodes, results);
                } else {
                    ResourceInfo theResource =  NodeToResourceInfo(theNode);
                    if (theResource != null &&
                            theResource.ResourceType == resType) {
                        results.Add(theResource);
                    }
                }
            }
        }

        /// <summary>
        /// This converts a node from inside our tree control into a ResourceInfo object
        /// </summary>
        public ResourceInfo SelectedResource {
            // Only a single selected non-folder, non-root node produces a ResourceInfo;
            // multi-selection, folders and root give null.
            get {
                ResourceInfo resInfo = null;
                if (treeViewRepository != null) {
                    ArrayList selectedNodes = treeViewRepository.GetSelectedNodes();
                    if (selectedNodes != null && selectedNodes.Count == 1) {
                        resInfo = NodeToResourceInfo ((System.Windows.Forms.TreeNode)selectedNodes[0]);
                    }
                }
                return resInfo;
            }
        }

        /// <summary>
        /// Greys a freshly loaded node when a pending cut or copy contains the same item, comparing
        /// string forms of the ResourceInfo or FolderInfo objects.
        /// </summary>
        private void SetFontForCutIfInSelection(System.Windows.Forms.TreeNode node) {
            bool found = false;
            if (activeCopyData != null) {
                if (!IsFolderOrRoot (node)) {
                    string resourceName = NodeToResourceInfo (node).ToString();
                    foreach (ResourceInfo res in activeCopyData.transferResources) {
                        if (res.ToString() == resourceName) {
                            found = true;
                        }
                    }
                } else {
                    // A folder matches when FolderInfo.ToString equals the node's path from
                    // NodeToPath.
                    string folderName = NodeToPath (node);
                    foreach (FolderInfo folder in activeCopyData.transferFolders) {
                        if (folder.ToString() == folderName) {
                            found = true;
                        }
                    }
                }
                if (found) {
                    SetFontForCut (node);
                }
            }
        }

        /// <summary>
        /// Cut styling: an italic version of the tree font and grey text; ResetNodeFont undoes it.
        /// </summary>
        private void SetFontForCut(System.Windows.Forms.TreeNode node) {
            Font italicFont = new Font(treeViewRepository.Font, FontStyle.Italic);
            node.NodeFont = italicFont;
            node.ForeColor = SystemColors.GrayText;
        }

        /// <summary>
        /// A null NodeFont makes the node inherit the tree's font again.
        /// </summary>
        private void ResetNodeFont(System.Windows.Forms.TreeNode node) {
            node.NodeFont = null;
            node.ForeColor = treeViewRepository.ForeColor;
        }

        /// <summary>
        /// Adds a placeholder child only when the server reports children, so the tree draws an
        /// expand button without loading the folder.
        /// </summary>
        private void AddDummyNode(System.Windows.Forms.TreeNode folderNode, FolderInfo folderInfo) {

            // Is the folder empty
            if (folderInfo.HasChildren) {
                // > 0 long to get *some* icon.  Hack hack
                int iconIndex = ImageIndexFromIconType(IconType.Unknown);  
                System.Windows.Forms.TreeNode dummyNode = new System.Windows.Forms.TreeNode("", iconIndex, iconIndex);

                // Tag must be set to something to distinguish this node from a Blank resource name but not a folder
                dummyNode.Tag = ResourceType.ValueNotSet;
                folderNode.Nodes.Add(dummyNode);
            }
        }

        /// <summary>
        /// A placeholder is recognised as the only child with empty text; any loaded content leaves
        /// the node untouched.
        /// </summary>
        private void RemoveDummyNode(System.Windows.Forms.TreeNode folderNode) {
            if (folderNode.Nodes.Count == 1 && folderNode.Nodes[0].Text == "") {
                folderNode.Nodes.Clear();
            }
        }

        #endregion

        #region Events
        /// <summary>
        /// Handle keyboard interaction with the tree, unrelated to cut/copy/paste
        /// </summary>
        private void treeViewRepository_KeyDown(object sender, KeyEventArgs e) {
            // Handles only unmodified keys: F5 refreshes with the cache cleared, Enter toggles a
            // node that has children or opens one that has none, F2 renames, Escape cancels a
            // pending cut.
            try {
                if (e.Modifiers == Keys.None) { // only handle pure keys, no shift, alt or keys.
                    TreeNode selNode = treeViewRepository.SelectedNode;
                    switch (e.KeyCode) {
                        case System.Windows.Forms.Keys.F5:
                            // Re-reads the site name too, so a changed display name shows on the
                            // root.
                            UpdateSiteName();
                            RefreshTree(true);
                            break;
                        case System.Windows.Forms.Keys.Enter:
                            if (selNode != null) {
                                // Any child counts, including the placeholder, so collapsed
                                // folders toggle here rather than being opened.
                                if (selNode.Nodes.Count > 0) {
                                    // The node is folder, expand - collapse it
                                    if (selNode.IsExpanded) {
                                        selNode.Collapse();
                                    }
                                    else {
                                        selNode.Expand();
                                    }
                                    break;
                                }
                                OpenNode(selNode);
                            }
                            break;
                        case System.Windows.Forms.Keys.F2:
                            if (selNode != null) {
                                selNode.BeginEdit();
                            }
                            break;
                        case System.Windows.Forms.Keys.Escape: // on escape, we want to clear the cut or copy state because we escape the current operation
                            // Only a cut is cancelled; a pending copy survives Escape.
                            if ((activeCopyData != null) && !activeCopyData.isCopy) {
                                // On escape, go back to normal mode, cancel 'cut'
                                ResetLocalClipboard();
                            }
                            break;
                        default:
                            break;
                    }
                }
            } catch (Exception e1) {
                HandleError(this, e1);
            }
        }

        //A Template method.
        private ResourceInfo NodeToResourceInfo(TreeNode node) {
            // Returns null for null input, the root and folders; otherwise builds a ResourceInfo
            // from the node's path and Tag type through the connection.
            ResourceInfo resourceInfo = null;
            if (node != null && !IsFolderOrRoot(node)) {
                string path = NodeToPath(node);
                if (path != null) {
                    resourceInfo = connection.NewResourceInfo(path, (ResourceType)node.Tag);
                }
            }
            return resourceInfo;
        }

        private void OpenNode(TreeNode node)
        {
            // Raises ResourceOpen only for nodes that map to a resource; folders and the root are
            // ignored, and errors are reported rather than thrown.
            try {
                ResourceInfo resourceInfo = NodeToResourceInfo(node);
                if (resourceInfo != null) {
                    if (ResourceOpen != null) {
                        ResourceOpen(this, new ResourceInfoEventArgs(resourceInfo, null));
                    }
                }
            } catch (Exception exc) {
                HandleError(this, exc);
            }
        }

        /// <summary>
        /// Button that started the current mouse or drag gesture; DragDrop reads it to choose the
        /// right-drag menu, and ItemDrag uses it to decide whether to remove nodes.
        /// </summary>
        private MouseButtons MouseButton {
            set { mouseButton = value; }
            get { return mouseButton;  }
        }

        private void treeViewRepository_MouseUp(object sender, MouseEventArgs e) {
            // A left click on the label of the node that was already selected starts a delayed
            // rename; a right click shows the context menu set up for the current selection.
            try {
                if (e.Button == MouseButtons.Left) {
                    // Only clicks on the label arm a rename; clicks on the icon, indent or expand
                    // button do not.
                    TreeViewHitTestInfo hitTestInfo = treeViewRepository.HitTest(e.X, e.Y);
                    TreeNode hitTestNode = null;
                    if (hitTestInfo.Location == TreeViewHitTestLocations.Label) {
                        hitTestNode = hitTestInfo.Node;
                    }
                    if (((e.Button == MouseButtons.Left) && (e.Clicks == 1)) && (hitTestNode != null)) {
                        // ignoreNextMouseUp skips the mouse-up that ends a double-click, which
                        // would otherwise arm a rename right after the node was opened.
                        if (!hitTestNode.IsEditing && (hitTestNode == treeViewRepository.SelectedNode) && !ignoreNextMouseUp) {
                            editIsPending = true;
                            System.Windows.Forms.Timer t = new System.Windows.Forms.Timer();
                            // Waits one system double-click interval; if a double-click arrives
                            // first, MouseDown clears editIsPending and timer_Tick does nothing.
                            t.Interval = SystemInformation.DoubleClickTime;
                            t.Tick += new EventHandler(timer_Tick);
                            t.Start();
                        }
                    }
                    // Cleared on every left mouse-up, so only the single mouse-up after a
                    // double-click is skipped.
                    ignoreNextMouseUp = false;
                }
                TreeNode selectedNode = treeViewRepository.SelectedNode;
                if (selectedNode == null || treeViewRepository.SelectedNodeCount < 1) {
                    return;
                }
                // Everything below configures and shows the right-click menu.
                if (e.Button != MouseButtons.Right) {
                    return;
                }
                bool isRootSelected = IsRoot(treeViewRepository.SelectedNode);
                // Single selection: Open only for resources, Delete and Rename not for the root,
                // Publish only for feature sources (WFS) or map definitions (WMS).
                if (treeViewRepository.SelectedNodeCount == 1) {
                    bool isFolderSelected = IsFolder(treeViewRepository.SelectedNode);
                    bool isFeatureSourceSelected = IsFeatureSource(treeViewRepository.SelectedNode);
                    bool isMapDefinition = IsMapDefinition(treeViewRepository.SelectedNode);

                    // Open is allowed for folders also
                    if (contextMenuItem != null) {
                        // The caller's item has its first subitem enabled only on the root or a
                        // folder.
                        contextMenuItem.MenuItems [0].Enabled = isRootSelected ? true : isFolderSelected;
                    }
                    menuItemDelete.Enabled = !isRootSelected;
                    menuItemRename.Enabled = !isRootSelected;
                    menuItemProperties.Enabled = true;
                    menuItemOpen.Enabled = !isFolderSelected && !isRootSelected;
                    // Publish is hidden entirely unless the node is a feature source or map
                    // definition.
                    menuItemPublish.Enabled = isFeatureSourceSelected ? true : isMapDefinition;
                    menuItemPublish.Visible = isFeatureSourceSelected ? true : isMapDefinition;
                    if (isFeatureSourceSelected) {
                        menuItemPublish.Text = SiteLocalizedStrings.GetString("SiteExplorer.PublishAsWFS");
                    } else if (isMapDefinition) {
                        menuItemPublish.Text = SiteLocalizedStrings.GetString("SiteExplorer.PublishAsWMS");
                    }
                    if (isMapDefinition) {
                        // The pre-cache item is inserted at index 1 and removed again after the
                        // menu closes, so it appears only for map definitions; if the caller's
                        // item is added below, it ends up at index 2.
                        contextMenuRightClick.MenuItems.Add (1, menuItemPreCacheTiles);
                    }
                }  else if (treeViewRepository.SelectedNodeCount > 1) {
                    // Multiple File
                    menuItemRename.Enabled = false;
                    // Multi-selection disables everything that needs a single target; Delete stays
                    // available unless the primary selection is the root.
                    menuItemProperties.Enabled = false;
                    menuItemPublish.Enabled = false;
                    menuItemPublish.Visible = false;
                    menuItemDelete.Enabled = !isRootSelected;
                    menuItemOpen.Enabled = false;
                }

                // Temporarily add the context menu item
                Menu itemParent = null;
                int itemIndex = 0;
                // A MenuItem can belong to only one menu, so the caller's item is taken from its
                // own parent, shown at the top here, and put back at its original index
                // afterwards.
                if (contextMenuItem != null) {
                    itemParent = contextMenuItem.Parent;
                    itemIndex  = contextMenuItem.Index;
                    contextMenuRightClick.MenuItems.Add(0, contextMenuItem);
                }
                // Once Show returns, the caller's item and the pre-cache item are removed so the
                // next right click starts from the designer's layout.
                contextMenuRightClick.Show(treeViewRepository, new Point(e.X, e.Y));
                if (contextMenuItem != null) {
                    contextMenuRightClick.MenuItems.Remove(contextMenuItem);
                }
                if (itemParent != null) {
                    // Restores the caller's item to the menu and position it had before this
                    // click.
                    itemParent.MenuItems.Add(itemIndex, contextMenuItem);
                }
                if (contextMenuRightClick.MenuItems.Contains(menuItemPreCacheTiles)) {
                    contextMenuRightClick.MenuItems.Remove(menuItemPreCacheTiles);
                }

                // Clears the recorded button so a later drag starts without a stale value.
                MouseButton = MouseButtons.None;
            } catch (Exception exc) {
                HandleError(this, exc);
            }
        }

        private void menuItemPreCacheTiles_Click(object sender, EventArgs e) {
            OpenPrecacheTilesConfig (treeViewRepository.SelectedNode);
        }

        /// <summary>
        /// Raises PreCacheTilesConfigOpen only for map definitions; other nodes are ignored.
        /// </summary>
        private void OpenPrecacheTilesConfig(TreeNode node) {
            try {
                ResourceInfo resourceInfo = NodeToResourceInfo(node);
                if (resourceInfo != null) {
                    if (resourceInfo.ResourceType == ResourceType.MapDefinition) {
                        if (PreCacheTilesConfigOpen != null) {
                            PreCacheTilesConfigOpen(this, new ResourceInfoEventArgs(resourceInfo, null));
                        }
                    }
                }
            } catch (Exception exc) {
                HandleError(this, exc);
            }
        }

        /// <summary>
        /// Records the button for drag handling, and opens the node on a double-click on the
        /// already selected node, cancelling any pending rename.
        /// </summary>
        private void treeViewRepository_MouseDown(object sender, MouseEventArgs e) {
            try {
                MouseButton = e.Button;
                TreeNode clickedNode = treeViewRepository.GetNodeAt(e.X, e.Y);
                // Clicks == 2 is a double-click; ignoreNextMouseUp makes the following MouseUp
                // skip arming a rename.
                if (((e.Button == MouseButtons.Left) && (e.Clicks == 2)) && (clickedNode != null) &&
                     (clickedNode == treeViewRepository.SelectedNode))
                {
                    editIsPending = false;
                    ignoreNextMouseUp = true;
                    OpenNode(treeViewRepository.SelectedNode);
                }
            } catch (Exception exc) {
                HandleError(this, exc);
            }
        }

        /// <summary>
        /// One-shot timer: it is stopped and disposed on its first tick, and starts editing only if
        /// no double-click cleared editIsPending in the meantime.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e) {
            System.Windows.Forms.Timer timer = sender as System.Windows.Forms.Timer;
            timer.Stop();
            timer.Dispose();
            if (editIsPending) {
                treeViewRepository.SelectedNode.BeginEdit();
            }
        }

        /// <summary>
        /// The root can never be renamed; for other nodes the edit flag is set so that edit
        /// commands turn off while typing.
        /// </summary>
        private void treeViewRepository_BeforeLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            try {
                if (IsRoot(e.Node)) {
                    e.CancelEdit = true;
                } else {
                    editingResourceName = true;
                }
            } catch (Exception exc) {
                HandleError(this, exc);
            }
            // Runs even when the edit was cancelled, so the published availability always matches
            // the current flags.
            UpdateCutCopyPasteStatus ();
        }

        /// <summary>
        /// Applies a finished label edit on the server: a name already used by a sibling of the
        /// same kind is rejected and editing restarts, a valid new name renames the folder or
        /// resource, and anything else cancels the edit.
        /// </summary>
        private void treeViewRepository_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            try {
                // WinForms passes a null Label when the text was left unchanged or editing was
                // cancelled; both cases, and an empty name, cancel without a server call.
                if (e.Label == null || e.Label == "") {
                    e.CancelEdit = true;
                } else {
                    bool cancel = true;
                    TreeNode parentNode = e.Node.Parent;
                    if (IsFolder(e.Node)) {
                        // A match that is the node itself means the name did not change; cancel
                        // stays true and the edit is quietly cancelled with no server call.
                        TreeNode existingNode = FindNode(parentNode, e.Label, ResourceType.ValueNotSet);
                        if (existingNode == null) {
                            string path = NodeToPath(e.Node);
                            FolderInfo folderInfo = connection.NewFolderInfo(path);
                            // Success leaves CancelEdit false, so the tree keeps the new text and
                            // later paths built by NodeToPath use the new name.
                            cancel = !RenameFolder(folderInfo, e);
                        } else if (existingNode != e.Node) {
                            string message = SiteLocalizedStrings.GetString("SiteExplorer.FolderAlreadyExists");
                            string caption = SiteLocalizedStrings.GetString("SiteExplorer.ErrorRenaming");
                            MessageBox.Show(this, message, caption);
                            e.CancelEdit = true;
                            // Restarts editing on the same node so the user can pick another name
                            // right away.
                            e.Node.BeginEdit();
                            return;
                        }
                    } else if (!IsRoot(e.Node)) {
                        TreeNode existingNode = FindNode(parentNode, e.Label, (ResourceType)e.Node.Tag);
                        if (existingNode == null) {
                            string path = NodeToPath(e.Node);
                            ResourceInfo resourceInfo = connection.NewResourceInfo(path, (ResourceType)e.Node.Tag);
                            cancel = !RenameResource(resourceInfo, e);
                        } else if (existingNode != e.Node) {
                            string message = SiteLocalizedStrings.GetString("SiteExplorer.ResourceAlreadyExists");
                            string caption = SiteLocalizedStrings.GetString("SiteExplorer.ErrorRenaming");
                            MessageBox.Show(this, message, caption);
                            e.CancelEdit = true;
                            e.Node.BeginEdit();
                            return;
                        }
                    }
                    // Cancelled when the server rename failed validation, was cancelled in the
                    // dialog, or the name was unchanged.
                    if (cancel) {
                        e.CancelEdit = true;
                    } else {
                        // A renamed node in a pending cut would leave TransferData pointing at the
                        // old path, so the cut is dropped.
                        if ((activeCopyData != null) && activeCopyData.transferNodes.Contains(e.Node)) {
                            // The node we are editing is the same as the node being cut, so cancel the outstanding cut.
                            ResetLocalClipboard();
                            this.Focus();
                        }
                    }
                }
            } catch (Exception exc) {
                e.CancelEdit = true;
                HandleError(this, exc);
            } finally {
                // Always clears the edit flag and republishes availability, even after an error or
                // an early return.
                editingResourceName = false;
                UpdateCutCopyPasteStatus ();
            }
        }

        /// <summary>
        /// Loads a folder's contents from the server just before it opens, replacing its
        /// placeholder with real nodes.
        /// </summary>
        private void treeViewRepository_BeforeExpand(object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
        {
            try {
                // After Dispose has begun, expansions make no server calls.
                if (!disposing) {
                    RemoveDummyNode(e.Node);
                    FolderInfo folderInfo = connection.NewFolderInfo(NodeToPath(e.Node));
                    AddSubFoldersAndResources(folderInfo, e.Node);
                }
            } catch (Exception exc) {
                HandleError(this, exc);
            }
        }

        /// <summary>
        /// Throws away the loaded subtree and puts back a placeholder if the server still reports
        /// children, so the next expand reloads fresh contents.
        /// </summary>
        private void treeViewRepository_BeforeCollapse(object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
        {
            try {
                RemoveSubNodes(e.Node);
                FolderInfo folderInfo = connection.NewFolderInfo(NodeToPath(e.Node));
                AddDummyNode(e.Node, folderInfo);
            } catch (Exception exc) {
                HandleError(this, exc);
            }
        }

        #region Create New Folder
        /// <summary>
        /// False when nothing is selected or the selection is a resource.
        /// </summary>
        public bool CanCreateNewFolder() {
            bool result = true;
            TreeNode selectedNode = treeViewRepository.SelectedNode;
            if (!IsFolderOrRoot(selectedNode)) {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Creates a uniquely named folder on the server under the selected folder, reloads the
        /// parent, selects the new node and starts rename; returns null when the selection is not a
        /// folder or root.
        /// </summary>
        public FolderInfo NewFolder() {
            FolderInfo newFolderInfo = null;
            if (!CanCreateNewFolder()) {
                return null;
            }
            TreeNode parentNode = treeViewRepository.SelectedNode;
            FolderInfo parentFolderInfo = connection.NewFolderInfo(NodeToPath(parentNode));
            // Expanding loads the parent's current children, which the uniqueness check below
            // searches.
            parentNode.Expand();
            int suffix = 1;
            string foldername = SiteLocalizedStrings.GetString("SiteExplorer.NewFolder");
            StringBuilder sb = new StringBuilder(foldername);
            // Tries the localized base name, then "name (2)", "name (3)" and so on. If "name" and
            // "name (2)" already exist, the folder becomes "name (3)".
            while (FindNode(parentNode, sb.ToString(),  ResourceType.ValueNotSet) != null) {
                sb = new StringBuilder(foldername);
                sb.Append(" (");
                sb.Append(++suffix);
                sb.Append(")");
            }
            string newFolderPath = ResourcePath.Combine(parentFolderInfo.FullName, sb.ToString());
            newFolderInfo = connection.NewFolderInfo(newFolderPath);
            // Created on the server before the tree is touched; the tree only reflects it after
            // the reload below.
            newFolderInfo.Create();
            // We are creating the first child.
            if (parentNode.Nodes.Count == 0) {
                // Gives a parent that showed no children a placeholder, so the collapse and expand
                // below have a node to reload.
                AddDummyNode(parentNode, parentFolderInfo); // Add dummy node for empty folder
            }
            // The collapse and expand reload the parent from the server so the new folder appears
            // as a node.
            parentNode.Collapse();
            parentNode.Expand();

            TreeNode newFolderNode = FindNode(parentNode, sb.ToString(),  ResourceType.ValueNotSet);
            if (newFolderNode != null) {
                treeViewRepository.Focus();
                treeViewRepository.SelectedNode = newFolderNode;
                // Starts rename on the new folder so the user can replace the generated name at
                // once.
                newFolderNode.BeginEdit();
            }
            return newFolderInfo;
        }
        #endregion

        #region Methods to handle Site Editing.
        private void menuItemRename_Click(object sender, EventArgs e)
        {
            try {
                TreeNode node = treeViewRepository.SelectedNode;
                if (node == null) {
                    return;
                }
                node.BeginEdit();
            } catch (Exception exc) {
                HandleError(this, exc);
            }
        }
        
        private void menuItemOpen_Click(object sender, EventArgs e)
        {
            OpenNode (treeViewRepository.SelectedNode);
        }

        /// <summary>
        /// Goes through the shared dispatcher instead of deleting directly; this control's
        /// DeleteNeeded handler then deletes only while it has focus.
        /// </summary>
        private void menuItemDelete_Click(object sender, EventArgs e)
        {
            try {
                CutCopyPasteHandler.DoDeleteNeeded(this);
            } catch (Exception exc) {
                HandleError(this, exc);
            }
        }

        /// <summary>
        /// Deletes the selected folders and resources on the server one at a time, asking per item
        /// when confirmation is on. Yes deletes this item, OK deletes it and stops asking, Cancel
        /// stops the whole loop, and any other answer skips the item.
        /// </summary>
        private void DeleteSelectedItems()
        {
            ArrayList selectedNodes = treeViewRepository.GetSelectedNodes();
            if (selectedNodes == null || selectedNodes.Count <= 0 ) {
                return;
            }
            bool showDialog = ShowConfirmationDialog;
            // A pending cut or copy that names any of these nodes is dropped, since its items are
            // about to disappear.
            if ((activeCopyData != null) && activeCopyData.NodesIntersect(selectedNodes)) {
                ResetLocalClipboard();
            }
            try {
                string resourcePath = "";
                // ResourceDeleted events are held until the loop ends; folder events fire as each
                // folder is deleted.
                ArrayList allDeletedResources = new ArrayList(); // Save the ResourceInfo without deleting them earlier.
                foreach (TreeNode node in selectedNodes) {
                    resourcePath = NodeToPath(node);
                    if (IsFolder(node)) {
                        FolderInfo folderInfo = connection.NewFolderInfo(resourcePath);
                        
                        // OK is the default without a dialog, so with confirmations off every item
                        // is deleted without asking.
                        DialogResult result = DialogResult.OK;
                        if (showDialog) {
                            ConfirmationDialog dialog = new ConfirmationDialog();
                            dialog.SiteExplorer = this;
                            dialog.Operation = ConfirmationDialog.OperationType.Delete;
                            dialog.ResourceOrFolder = folderInfo;
                            dialog.MultipleWarnings = (selectedNodes.Count > 1);
                            result = dialog.ShowDialog ();
                        }
                        if (result == DialogResult.Yes || result == DialogResult.OK) {
                            // Passes true to FolderInfo.Delete, then raises FolderDeleted and
                            // removes the node from the tree.
                            folderInfo.Delete(true);
                            OnFolderDelete(new FolderInfoEventArgs(folderInfo, folderInfo.FullName));
                            node.Remove();
                            if (result == DialogResult.OK) {
                                showDialog = false; // don't show repeated dialogs.
                            }
                        } else if (result == DialogResult.Cancel) {
                            break; // get out of the loop.  node delete was cancelled
                        }
                    } else { // Delete the resource.
                        // The root is skipped silently.
                        if (!IsRoot(node)) {
                            ResourceInfo resourceInfo = connection.NewResourceInfo(resourcePath, (ResourceType)node.Tag);                           
                            DialogResult result = DialogResult.OK;
                            if (showDialog) {
                                ConfirmationDialog dialog = new ConfirmationDialog();
                                dialog.SiteExplorer = this;
                                dialog.Operation = ConfirmationDialog.OperationType.Delete;
                                dialog.ResourceOrFolder = resourceInfo;
                                dialog.MultipleWarnings = (selectedNodes.Count > 1);
                                result = dialog.ShowDialog ();
                            }
                            if (result == DialogResult.Yes || result == DialogResult.OK) {
                                allDeletedResources.Add(resourceInfo);
                                resourceInfo.Delete();
                                node.Remove();
                                if (result == DialogResult.OK) {
                                    showDialog = false; // don't show repeated dialogs.
                                }
                            } else if (result == DialogResult.Cancel) {
                                break; // get out of the loop.  node delete was cancelled
                            }
                        }
                    }
                }
                // Iterate through the allDeleted list and raise events
                foreach (ResourceInfo resInfo in allDeletedResources) {
                   // Raised only after the loop, including after a Cancel break, so listeners
                   // learn of every resource that was actually deleted; an exception during the
                   // loop skips them.
                   OnResourceDelete(new ResourceInfoEventArgs(resInfo, null));
                }
            } catch (Exception exc) {
                HandleError(this, exc);
            }
        }

        /// <summary>
        /// Moves one ResourceInfo or FolderInfo to target after an optional confirmation and raises
        /// the matching rename event with the old path. Yes and OK pass true as MoveTo's last
        /// argument, No still moves but passes false, and Cancel or any other result moves nothing.
        /// </summary>
        private DialogResult MoveResourceOrFolder(object resourceOrFolder, string target, bool overwrite, bool showDialog, bool multipleWarnings)
        {
            if (!(resourceOrFolder is ResourceInfo) && !(resourceOrFolder is FolderInfo)) {
                return DialogResult.No;
            }
            DialogResult result = DialogResult.OK;
            if (showDialog) {
                ConfirmationDialog dialog = new ConfirmationDialog();
                dialog.SiteExplorer = this;
                dialog.Operation = ConfirmationDialog.OperationType.Move;
                dialog.ResourceOrFolder = resourceOrFolder;
                dialog.MultipleWarnings = multipleWarnings;
                result = dialog.ShowDialog();
            }
            // OK (the default with no dialog) and Yes both pass true as the last MoveTo argument;
            // callers treat OK as "stop asking for the remaining items".
            if (result == DialogResult.Yes || result == DialogResult.OK) {
                if (resourceOrFolder is ResourceInfo) {
                    ResourceInfo resourceInfo = resourceOrFolder as ResourceInfo;
                    string oldPath            = resourceInfo.FullName;
                    resourceInfo.MoveTo(target, overwrite, true);
                    OnResourceRenamed(new ResourceInfoEventArgs(resourceInfo, oldPath));

                } else {
                    FolderInfo folderInfo = resourceOrFolder as FolderInfo;
                    string oldPath          = folderInfo.FullName;
                    folderInfo.MoveTo(target, overwrite, true);
                    OnFolderRenamed(new FolderInfoEventArgs(folderInfo, oldPath));
                }
            } else if (result == DialogResult.No) {
                if (resourceOrFolder is ResourceInfo) {
                    ResourceInfo resourceInfo = resourceOrFolder as ResourceInfo;
                    string oldPath = resourceInfo.FullName;
                    // A No answer still moves the item; only the last argument to MoveTo differs.
                    resourceInfo.MoveTo(target, overwrite, false);
                    OnResourceRenamed(new ResourceInfoEventArgs(resourceInfo, oldPath));

                } else {
                    FolderInfo folderInfo = resourceOrFolder as FolderInfo;
                    string oldPath = folderInfo.FullName;
                    folderInfo.MoveTo(target, overwrite, false);
                    OnFolderRenamed(new FolderInfoEventArgs(folderInfo, oldPath));
                }
            }
            return result;
        }

        /// <summary>
        /// Renames a resource within its own folder by moving it; returns false, so the edit is
        /// cancelled, on an invalid name or a Cancel answer.
        /// </summary>
        private bool RenameResource(ResourceInfo resourceInfo, NodeLabelEditEventArgs e)
        {
            string destination = ResourcePath.Combine(resourceInfo.FolderName, e.Label);
            // Names containing "/" would move the item into another folder, so they are rejected
            // along with any path ResourcePath.IsValidFolder refuses.
            if (e.Label.IndexOf("/") != -1  || !ResourcePath.IsValidFolder(destination)) { 
                string message = SiteLocalizedStrings.GetString("SiteExplorer.InvalidResourcePath");
                MessageBox.Show(this, message, Application.ProductName);
                return false;
            }

            bool showDialog = ShowConfirmationDialog;
            // Yes is the default without a dialog, so renames pass true as MoveTo's last argument.
            DialogResult result = DialogResult.Yes;
            if (showDialog) {
                ConfirmationDialog dialog = new ConfirmationDialog();
                dialog.SiteExplorer = this;
                dialog.Operation = ConfirmationDialog.OperationType.Rename;
                dialog.ResourceOrFolder = resourceInfo;
                dialog.MultipleWarnings = false;
                result = dialog.ShowDialog();
            }
            if (result == DialogResult.Yes) {
                // An unchanged full path makes no server call and raises no event.
                if (destination != resourceInfo.FullName) {
                    string oldPath = resourceInfo.FullName;
                    resourceInfo.MoveTo(destination, false, true);
                    OnResourceRenamed(new ResourceInfoEventArgs(resourceInfo, oldPath));
                }
            } else if (result == DialogResult.No) {
                if (destination != resourceInfo.FullName) {
                    string oldPath = resourceInfo.FullName;
                    resourceInfo.MoveTo(destination, false, false);
                    OnResourceRenamed(new ResourceInfoEventArgs(resourceInfo, oldPath));
                }
            }
            // Only Cancel is reported as failure; Yes and No both count as done.
            return (result != DialogResult.Cancel);
        }
        
        /// <summary>
        /// Renames a folder in its parent by moving it; same checks and results as RenameResource.
        /// </summary>
        private bool RenameFolder(FolderInfo folderInfo, NodeLabelEditEventArgs e)
        {
            string destination = ResourcePath.Combine(folderInfo.Parent.FullName, e.Label);
            if (e.Label.IndexOf("/") != -1  || !ResourcePath.IsValidFolder(destination)) { 
                string message = SiteLocalizedStrings.GetString("SiteExplorer.InvalidResourcePath");
                MessageBox.Show(this, message, Application.ProductName);
                return false;
            }
            
            // An empty folder is renamed without confirmation even when confirmations are on.
            bool showDialog = ShowConfirmationDialog && (folderInfo.ChildCount > 0);
            DialogResult result = DialogResult.Yes;
            if (showDialog) {
                ConfirmationDialog dialog = new ConfirmationDialog();
                dialog.SiteExplorer = this;
                dialog.Operation = ConfirmationDialog.OperationType.Rename;
                dialog.ResourceOrFolder = folderInfo;
                dialog.MultipleWarnings = false;
                result = dialog.ShowDialog();
            }
            if (result == DialogResult.Yes) {
                if (destination != folderInfo.FullName) {
                    string oldPath = folderInfo.FullName;
                    folderInfo.MoveTo(destination, false, true);
                    OnFolderRenamed(new FolderInfoEventArgs(folderInfo, oldPath));
                }
            } else if (result == DialogResult.No) {
                if (destination != folderInfo.FullName) {
                    string oldPath = folderInfo.FullName;
                    folderInfo.MoveTo(destination, false, false);
                    OnFolderRenamed(new FolderInfoEventArgs(folderInfo, oldPath));
                }
            }
            return (result != DialogResult.Cancel);
        }
        
        /// <summary>
        /// The On* methods raise their event only when it has subscribers.
        /// </summary>
        protected void OnResourceDelete(ResourceInfoEventArgs e)
        {
            if (ResourceDeleted != null) {
                ResourceDeleted(this, e); 
            }
        }
        
        protected void OnResourceRenamed(ResourceInfoEventArgs e)
        {
            if (ResourceRenamed != null) {
                ResourceRenamed(this, e);
            }
        }
        
        protected void OnFolderDelete(FolderInfoEventArgs e)
        {
            if (FolderDeleted != null) {
                FolderDeleted(this, e);
            }
        }

        protected void OnFolderRenamed(FolderInfoEventArgs e)
        {
            if (FolderRenamed != null) {
                FolderRenamed(this, e);
            }
        }

        #endregion
        
        #region Methods to handle Copy/Cut/Paste/Drag-drop.

        /// <summary>
        /// Builds a TransferData from the given nodes; returns null if the root is among them,
        /// since the root cannot be copied or moved.
        /// </summary>
        private SiteExplorer.TransferData CreateTransferData(TreeNode source, ArrayList contents, bool copying)
        {
            SiteExplorer.TransferData data = new SiteExplorer.TransferData();
            // Keeps a reference to the caller's list rather than a copy.
            data.transferNodes = contents;
            data.sourceFolder  = source;
            data.isCopy        = copying;

            bool hasRootNode = false;

            foreach (TreeNode node in contents) {
                if (!IsFolderOrRoot(node)) {
                    data.transferResources.Add(NodeToResourceInfo(node));
                } else if (!IsRoot(node)) {
                    data.transferFolders.Add(connection.NewFolderInfo(NodeToPath(node)));
                } else {
                    hasRootNode = true;
                    break;
                }
            }
            // Sorted so that folders and resources transfer, and are compared, in a stable order.
            data.transferFolders.Sort(new FolderInfoComparer());
            data.transferResources.Sort(new ResourceInfoComparer(false)); // sort by name
            // Null whenever the root was found, even though some folders or resources were already
            // collected.
            return hasRootNode ? null : data;
        }

        /// <summary>
        /// Handles clipboard viewer chain messages after normal processing: clipboard changes
        /// update paste availability and are always forwarded, and chain changes keep nextWindow
        /// current.
        /// </summary>
        protected override void WndProc(ref Message m) {
            base.WndProc (ref m);
            const int WM_DRAWCLIPBOARD = 0x0308;
            const int WM_CHANGECBCHAIN = 0x030D;

            switch(m.Msg) {
                // Sent on any clipboard change; if droppable files are now on the clipboard they
                // replace the local cut or copy, and NodeSelected is raised so availability is
                // recomputed.
                case WM_DRAWCLIPBOARD:
                    try {
                        canPasteFromClipboard = ((connection != null) && ClipboardDataAvailable());
                        if (canPasteFromClipboard) {
                            // Something else has copied to clipboard, so invalidate the local clipboard
                            ResetLocalClipboard();
                        }

                        if (NodeSelected != null) {
                            NodeSelected(this, EventArgs.Empty);
                        }
                    } catch (Exception ) {}
                    finally {
                        // Forwarding in finally keeps the rest of the viewer chain informed even
                        // if the checks above throw.
                        SendMessageW(nextWindow, (uint)m.Msg, m.WParam, m.LParam);
                    }
                    break;
                // wParam is the window leaving the chain and lParam its successor; if that is our
                // next window we link past it, otherwise the notice is passed down the chain.
                case WM_CHANGECBCHAIN:
                    if(nextWindow == m.WParam) {
                        nextWindow = m.LParam;
                    } else if(nextWindow != System.IntPtr.Zero) {
                        SendMessageW(nextWindow, (uint)m.Msg, m.WParam, m.LParam);
                    }
                    break;
            }
        }

        /// <summary>
        /// Returns the clipboard's file paths only when at least one has a droppable extension;
        /// null when there are no files or none qualify.
        /// </summary>
        private string[] GetClipboardFiles() {
            string[] files = null;
            IDataObject clipboardData = Clipboard.GetDataObject();
            if (clipboardData.GetDataPresent(DataFormats.FileDrop)) { // See if there is any file data.
                files = (string[])clipboardData.GetData(DataFormats.FileDrop);
                if (files != null && !IsDroppable(files)) {
                    return null;
                }
            }
            return files;
        }

        /// <summary>
        /// Any failure reading the clipboard counts as nothing pasteable.
        /// </summary>
        private bool ClipboardDataAvailable() {
            bool retval = false;
            try {
                string[] files = GetClipboardFiles();
                if (files != null) {
                    retval = IsDroppable(files);
                }
            }catch(Exception) {}
            return retval;
        }

        /// <summary>
        /// Turns tree selection changes into NodeSelected, which feeds availability updates and
        /// outside listeners.
        /// </summary>
        private void treeViewRepository_AfterSelect(object sender, TreeViewEventArgs e) {
            try {
                if (NodeSelected != null) {
                    NodeSelected(this, EventArgs.Empty);
                }
            } catch (Exception exc) {
                HandleError(this, exc);
            }
        }

        /// <summary>
        /// Own NodeSelected handler, wired in the constructor.
        /// </summary>
        private void SiteView_NodeSelected(object sender, EventArgs e) {
            UpdateCutCopyPasteStatus();
        }

        /// <summary>
        /// Recomputes cut, copy, paste and delete, applies them to the context menu items and
        /// publishes them to the shared dispatcher.
        /// </summary>
        private void UpdateCutCopyPasteStatus() {
            try {
                EditAvailabilityEventArgs eaArgs = new EditAvailabilityEventArgs();
                eaArgs.Cut = CanCut;
                eaArgs.Copy = CanCopy;
                eaArgs.Paste = CanPaste;
                eaArgs.Delete = CanDelete;

                menuItemCut.Enabled = CanCut;
                menuItemCopy.Enabled = CanCopy;
                menuItemPaste.Enabled = CanPaste;
                menuItemDelete.Enabled = CanDelete;

                // Lets whatever owns the dispatcher enable or disable its own edit commands to
                // match this control.
                CutCopyPasteHandler.DoEditAvailabilityChange(this, eaArgs);
            } catch (Exception e) {
                HandleError(this, e);
            }
        }

        /// <summary>
        /// The menu items go through the shared dispatcher, so they behave like the application's
        /// own cut, copy and paste commands.
        /// </summary>
        private void menuItemCut_Click(object sender, EventArgs e)
        {
            try {
                CutCopyPasteHandler.DoCutNeeded(this);
            } catch (Exception exc) {
                HandleError(this, exc);
            }
        }

        private void menuItemCopy_Click(object sender, EventArgs e)
        {
            try {
                CutCopyPasteHandler.DoCopyNeeded(this);
            } catch (Exception exc) {
                HandleError(this, exc);
            }
        }

        private void menuItemPaste_Click(object sender, EventArgs e)
        {
            try {
                CutCopyPasteHandler.DoPasteNeeded(this);
            } catch (Exception exc) {
                HandleError(this, exc);
            }
        }

        #region Event Handling for Drag and Drop

        /// <summary>
        /// Drop event saved while the right-drag menu is shown; the menu handlers read the dragged
        /// data from it and write the chosen effect back.
        /// </summary>
        private DragEventArgs CurrentDragOp {
            get { return currentDragOp; }
            set { currentDragOp = value; }
        }

        /// <summary>
        /// Right-drag "copy here": copies the dragged items into the selected node, which DragDrop
        /// set to the drop target.
        /// </summary>
        private void menuItemCopyHere_Click(object sender, EventArgs e)
        {
            try {
                SiteExplorer.TransferData transferData = GetDraggedItems(CurrentDragOp);
                CurrentDragOp.Effect = MoveOrCopyResources(transferData, treeViewRepository.SelectedNode, true);
                CurrentDragOp = null;
            } catch (Exception exc) {
                HandleError(this, exc);
            }
        }

        /// <summary>
        /// Right-drag "move here": same as copy, but moves the items.
        /// </summary>
        private void menuItemMove_Click(object sender, EventArgs e)
        {
            try {
                SiteExplorer.TransferData transferData = GetDraggedItems(CurrentDragOp);
                CurrentDragOp.Effect = MoveOrCopyResources (transferData, treeViewRepository.SelectedNode, false);
                CurrentDragOp = null;
            } catch (Exception exc) {
                HandleError(this, exc);
            }
        }

        /// <summary>
        /// Right-drag cancel: reports no effect so the drag source removes nothing.
        /// </summary>
        private void menuItemCancel_Click(object sender, EventArgs e)
        {
            try {
                CurrentDragOp.Effect = DragDropEffects.None;
                CurrentDragOp = null;
            } catch (Exception exc) {
                HandleError(this, exc);
            }
        }

        private void EnsureNodeVisibility(System.Windows.Forms.TreeNode node) {
            node.EnsureVisible();
        }

        /// <summary>
        /// Expands the target folder and picks a free name by appending " (1)", " (2)" and so on;
        /// it returns a ResourceInfo for that path without creating anything on the server.
        /// </summary>
        private ResourceInfo GetResourceInfoForLoadedFile(TreeNode destFolderNode, string resourceName, ResourceType resourceType) {
            destFolderNode.Expand();
            string name = resourceName;
            string resLeafName = resourceName;
            int    append = 1;
            while (FindNode(destFolderNode, name, resourceType) != null) {
                name = resLeafName + " (" + append + ")";
                append++;
            }
            string resourcePath = ResourcePath.Combine(NodeToPath(destFolderNode), name);
            ResourceInfo resInfo = connection.NewResourceInfo(resourcePath, resourceType);
            return resInfo;
        }

        // Enumerates all types and names of the current nodes in this node's
        // hierarchy.
        private ArrayList EnumerateSiblingResources(TreeNode parentNode) {
            // Snapshot of the direct children's names and types, used to detect name clashes
            // before transferring.
            ArrayList result = new ArrayList ();

            foreach (TreeNode node in parentNode.Nodes) {
                NameTypePair newPair;
                newPair.name = GetBaseName(node);
                newPair.type = (ResourceType)node.Tag;
                result.Add (newPair);
            }
            return result;
        }

        /// <summary>
        /// Returns a variant of the baseName that is unique in this tree.
        /// </summary>
        private string GenerateUniqueName(TreeNode destNode, string baseName, ResourceType type) {
            // Returns baseName if no sibling of that type uses it, otherwise "baseName (2)", "(3)"
            // and so on. With "Roads" and "Roads (2)" present, the result is "Roads (3)".
            int    append = 2;
            string name = baseName;
            while (FindNode(destNode, name, type) != null) {
                name = baseName + " (" + append + ")";
                append++;
            }
            return name;
        }

        /// <summary>
        /// Determines whether the given name and type exist in the resource name type list.
        /// </summary>
        /// <returns>true if resource name is found, false otherwise.</returns>
        private bool HasDuplicateNamedResource(ArrayList resourceEnumeration, string name, ResourceType rType) {
            // Reports a clash only when both the name and the ResourceType match an entry.
            foreach (NameTypePair type in resourceEnumeration) {
                if ((type.type == rType) && (type.name == name)) {
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// Returns a variant of the baseName that is unique in this tree.
        /// </summary>
        /// <param name="resourceEnumeration">Current hierarchy that the given name must be unique in.</param>
        /// <param name="baseName">The base proposed name for the resource to retrieve, i.e. 'new_resource.jpeg'</param>
        /// <param name="newType">The type of the resource to create</param>
        /// <returns>A new unique name in list resourceEnumeration variant of baseName. </returns>
        private string CreateUniqueName(ArrayList resourceEnumeration, string baseName, ResourceType newType) {
            // Same numbering as GenerateUniqueName but checks a NameTypePair list instead of live
            // nodes. With "a.jpg" and "a.jpg (2)" of the same type listed, it returns "a.jpg (3)".
            if (resourceEnumeration.Count < 1) {
                return baseName;
            }
            bool nameTaken       = true;
            int suffix           = 2;
            string name          = baseName;
            while (nameTaken) {
                foreach(NameTypePair type in resourceEnumeration) {
                    nameTaken = ((type.type == newType) && (type.name == name));
                    if (nameTaken) {
                        break;
                    }
                }
                if (nameTaken) {
                    name = baseName + " (" + suffix + ")";
                    suffix++;
                }
            }
            return name;
        }

        /// <summary>
        /// Moves or copies resources from the source folder to the destination folder.
        /// </summary>
        /// <param name="theData">The resources and nodes we are transferring</param>
        /// <param name="destFolderNode">The destination folder</param>
        /// <param name="copy">Whether to move (false) or copy (true) the data</param>
        private DragDropEffects MoveOrCopyResources(SiteExplorer.TransferData theData, TreeNode destFolderNode, bool copy) {
            // Transfers every folder, then every resource, in theData into the destination folder,
            // with per-item conflict, path and permission handling. Returns Copy or Move when
            // anything was transferred, otherwise None.
            if (destFolderNode == null) {
                return DragDropEffects.None;
            }
            // True when dropping back into the folder the items came from; copies then get new
            // names and moves are refused.
            bool samePath = (NodeToPath(destFolderNode) == NodeToPath(theData.sourceFolder));

            // Loads the destination's children so the conflict snapshot and FindNode see its
            // current contents.
            destFolderNode.Expand();
            string fullResourceName = "";
            string destResourceFolder = "";

            // generate name type pairs for each child of destFolderNode.  This
            // enables us to preserve name uniqueness.
            ArrayList destResourceEnum = EnumerateSiblingResources(destFolderNode);

            // Conflicts require dialogs of their own.  We won't show those dialogs having once cancelled out of them.
            bool shouldCopy = false, refresh = false;

            // We tell the copy to overwrite existing target resources/folders,
            // and here the user has told us whether to overwrite existing
            // target resources/folders and sub-folders or not copy them at all
            // The yes/no refers to overwrite or not, the one time should be pure yes
            // or pure no.
            bool dialogYesNoOneTime = true;

            // Only display a dialog asking about breaking the link to the dependent
            // resources *once* per drag-drop operation.
            bool showDialog = ShowConfirmationDialog;

            // flag when we hit errors in source/dest paths or folder hierarchy-overwrite checks
            bool pathErrorCancel = false;
  
            #region FolderTransfer
            // Folders go first, so a Cancel or path error here also stops all resource transfers.
            foreach (FolderInfo sourceFolderInfo in theData.transferFolders) {
                shouldCopy = true;
                destResourceFolder = NodeToPath(destFolderNode);
                fullResourceName  = ResourcePath.Combine(destResourceFolder, sourceFolderInfo.Name);

                // Dropping a folder onto itself; folderDroppedOntoSelfOrChild also covers dropping
                // it into one of its own descendants.
                bool folderDroppedOntoSameFolder = (destResourceFolder == sourceFolderInfo.FullName);
                // Once true, samePath stays true for all later items of this transfer.
                samePath = ((fullResourceName == ResourcePath.Combine(sourceFolderInfo.FullName, sourceFolderInfo.Name)) && !copy) ? true : samePath;
                // The "/" is appended so only real descendants match: for a folder F, the target
                // F/Sub matches but a sibling F2 does not.
                bool folderDroppedOntoSelfOrChild = folderDroppedOntoSameFolder || destResourceFolder.StartsWith(sourceFolderInfo.FullName + "/");

                // Asks whether to replace an existing same-named folder in the destination, until
                // the user chooses OK (apply to all).
                if (!folderDroppedOntoSelfOrChild && !samePath) {
                    if (dialogYesNoOneTime && (HasDuplicateNamedResource(destResourceEnum, sourceFolderInfo.Name, ResourceType.ValueNotSet))) {
                        FolderReplaceDialog replaceDialogue = new FolderReplaceDialog();
                        replaceDialogue.FolderCopying = sourceFolderInfo;
                        replaceDialogue.FolderCurrent = connection.NewFolderInfo(fullResourceName);
                        replaceDialogue.MultipleFolders = (theData.transferFolders.Count > 1);
                        DialogResult result = replaceDialogue.ShowDialog(this);
                        // Yes replaces this one, OK replaces this and later clashes without
                        // asking, No skips this folder, Cancel ends the whole transfer.
                        switch (result) {
                            case DialogResult.Yes:
                                break;
                            case DialogResult.OK:
                                dialogYesNoOneTime = false;
                                break;
                            case DialogResult.No:
                                shouldCopy = false;
                                break;
                            case DialogResult.Cancel:
                                pathErrorCancel = true;
                                break; // Get out of the loop
                            default:
                                // Any other dialog result aborts at once and reports no effect,
                                // without a tree refresh.
                                return DragDropEffects.None;
                        }
                    }
                }
                if (pathErrorCancel) { break; } // get out of loop
                // An invalid target path skips this item after a message; the rest continue.
                if (!ResourcePath.IsValidFolder(fullResourceName)) {
                    string message = SiteLocalizedStrings.GetString("SiteExplorer.InvalidResourcePath");
                    MessageBox.Show(this, message, Application.ProductName);
                    continue;
                }
                if (!shouldCopy) { continue; }

                if (copy) {
                    try {
                        // Copying into the same folder produces a renamed copy such as "Name (2)"
                        // instead of overwriting the source.
                        if (samePath) {
                            fullResourceName = ResourcePath.Combine(NodeToPath(destFolderNode),
                                                    GenerateUniqueName(destFolderNode,
                                                             sourceFolderInfo.Name, ResourceType.ValueNotSet));
                        } else if (folderDroppedOntoSelfOrChild) {
                            string message = SiteLocalizedStrings.GetString( (destResourceFolder == sourceFolderInfo.FullName) ? "SiteExplorer.CopyFolderSourceSameAsDest" : "SiteExplorer.CopyFolderDestSubfolderOfSource");
                            string caption = SiteLocalizedStrings.GetString("SiteExplorer.UnauthorizedExceptionCaptionCopying");
                            string result = string.Format(message, sourceFolderInfo.Name);
                            MessageBox.Show(this, result, caption, 
                                             MessageBoxButtons.OK, 
                                             MessageBoxIcon.Stop);
                            pathErrorCancel = true;
                            break; // don't copy into yourself
                        }
                        // Copies with overwrite on; replacement was already agreed in the conflict
                        // dialog.
                        sourceFolderInfo.CopyTo(fullResourceName, true);
                        refresh = true;
                        continue;
                    } catch (WebException exc) {
                        // An access-denied error from the server stops the transfer with a
                        // dedicated message and refreshes the tree to show what changed before the
                        // failure.
                        if (exc.Message.IndexOf("MgUnauthorizedAccessException") != -1) {
                            string message2 = String.Format(SiteLocalizedStrings.GetString("SiteExplorer.UnauthorizedExceptionErrorCopy"), sourceFolderInfo.Name);
                            message2 += "\n\n" + SiteLocalizedStrings.GetString("SiteExplorer.UnauthorizedExceptionDescription1") + "\n" + SiteLocalizedStrings.GetString("SiteExplorer.UnauthorizedExceptionDescription2");
                            string caption2 = SiteLocalizedStrings.GetString("SiteExplorer.UnauthorizedExceptionCaptionCopying");
                            MessageBox.Show(this, message2, caption2, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            RefreshTree();
                            return DragDropEffects.None;
                        } else {
                            // Other web errors propagate to the caller, whose handler reports
                            // them.
                            throw exc;
                        }
                    }
                } else {
                    try {
                        if (samePath) {
                            string errorMsg = string.Format(SiteLocalizedStrings.GetString("SiteExplorer.MoveFolderSourceSameAsDest"), sourceFolderInfo.Name);
                            string caption  = SiteLocalizedStrings.GetString("SiteExplorer.UnauthorizedExceptionCaptionMoving");
                            MessageBox.Show(this, errorMsg, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            pathErrorCancel = true;
                            break; // get out of code block
                        } else if (folderDroppedOntoSelfOrChild) {
                            string message = SiteLocalizedStrings.GetString( (destResourceFolder == sourceFolderInfo.FullName) ? "SiteExplorer.MoveFolderSourceSameAsDest" : "SiteExplorer.MoveFolderDestSubfolderOfSource");
                            string caption = SiteLocalizedStrings.GetString("SiteExplorer.UnauthorizedExceptionCaptionMoving");
                            string result = string.Format(message, sourceFolderInfo.Name);
                            MessageBox.Show(this, result, caption, 
                                             MessageBoxButtons.OK, 
                                             MessageBoxIcon.Stop);
                            pathErrorCancel = true;
                            break; // don't copy into yourself
                        }
                        // Overwrite is always true here; showDialog asks about breaking links, and
                        // mentions several items when more than one node is being moved.
                        DialogResult dialogxx = MoveResourceOrFolder(sourceFolderInfo, fullResourceName, true,
                            showDialog,
                            (theData.transferNodes.Count > 1));
                        if (dialogxx == DialogResult.OK || dialogxx == DialogResult.Yes || dialogxx == DialogResult.No) {
                            refresh = true;
                        }
                        // OK stops the link confirmations for the remaining items of this
                        // transfer; Cancel ends it.
                        if (dialogxx == DialogResult.OK) {
                            showDialog = false;
                        } else if (dialogxx == DialogResult.Cancel) {
                            pathErrorCancel = true;
                            break;
                        }
                    } catch (WebException exc) {
                        if (exc.Message.IndexOf("MgUnauthorizedAccessException") != -1) {
                            string message2 = String.Format(SiteLocalizedStrings.GetString("SiteExplorer.UnauthorizedExceptionErrorMove"), sourceFolderInfo.Name);
                            message2 += "\n\n" + SiteLocalizedStrings.GetString("SiteExplorer.UnauthorizedExceptionDescription1") + "\n" + SiteLocalizedStrings.GetString("SiteExplorer.UnauthorizedExceptionDescription2");
                            string caption2 = SiteLocalizedStrings.GetString("SiteExplorer.UnauthorizedExceptionCaptionMoving");
                            MessageBox.Show(this, message2, caption2, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            RefreshTree();
                            return DragDropEffects.None;
                        } else {
                            throw exc;
                        }
                    }
                }
            }
            #endregion
            #region ResourceTransfer
            // Resources follow the same rules as folders, using the same shared flags.
            foreach (ResourceInfo source in theData.transferResources) {
                shouldCopy = true;
                destResourceFolder = NodeToPath(destFolderNode);
                fullResourceName  = ResourcePath.Combine(destResourceFolder, source.Name);

                // After a Cancel or path error in the folder phase, no conflict dialog is shown
                // and the break below stops at the first resource.
                if (!pathErrorCancel && !samePath) {
                    if (dialogYesNoOneTime && (HasDuplicateNamedResource(destResourceEnum, source.Name, source.ResourceType))) {
                        ResourceReplaceDialog replaceDialogue = new ResourceReplaceDialog();
                        replaceDialogue.ResourceCopying = source;
                        // The existing resource in the destination is passed so the dialog can
                        // show both versions.
                        replaceDialogue.ResourceCurrent = NodeToResourceInfo(FindNode(destFolderNode, source.Name, source.ResourceType));
                        replaceDialogue.MultipleResources = (theData.transferResources.Count > 1);
                        DialogResult result = replaceDialogue.ShowDialog(this);
                        switch (result) {
                            case DialogResult.Yes:
                                break;
                            case DialogResult.OK:
                                dialogYesNoOneTime = false;
                                break;
                            case DialogResult.No:
                                shouldCopy = false;
                                break;
                            case DialogResult.Cancel:
                                pathErrorCancel = true;
                                break; // Get out of the loop of resource copies
                            default:
                                return DragDropEffects.None;
                        }
                    }
                }
                if (pathErrorCancel) { break; } // get out of loop
                if (!ResourcePath.IsValidFolder(fullResourceName)) {
                    string message = SiteLocalizedStrings.GetString("SiteExplorer.InvalidResourcePath");
                    MessageBox.Show(this, message, Application.ProductName);
                    continue;
                }
                if (!shouldCopy) { continue; }
                
                if (copy) {
                    try {
                        // Same-folder copies get a new numbered name, as for folders.
                        if (samePath) {
                            fullResourceName = ResourcePath.Combine(NodeToPath(destFolderNode),
                                GenerateUniqueName(destFolderNode, source.Name, source.ResourceType));
                        }
                        source.CopyTo(fullResourceName, true);
                        refresh = true;
                        continue;
                    } catch (WebException exc) {
                        if (exc.Message.IndexOf("MgUnauthorizedAccessException") != -1) {
                            string message2 = String.Format(SiteLocalizedStrings.GetString("SiteExplorer.UnauthorizedExceptionErrorCopy"), source.Name);
                            message2 += "\n\n" + SiteLocalizedStrings.GetString("SiteExplorer.UnauthorizedExceptionDescription1") + "\n" + SiteLocalizedStrings.GetString("SiteExplorer.UnauthorizedExceptionDescription2");
                            string caption2 = SiteLocalizedStrings.GetString("SiteExplorer.UnauthorizedExceptionCaptionCopying");
                            MessageBox.Show(this, message2, caption2, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            RefreshTree();
                            return DragDropEffects.None;
                        } else {
                            throw exc;
                        }
                    }
                } else {
                    try {
                        // Moving a resource into its own folder is refused and ends the transfer.
                        if (samePath) {
                            string errorMsg = string.Format(SiteLocalizedStrings.GetString("SiteExplorer.MoveResourceSourceSameAsDest"), source.Name);
                            string caption  = SiteLocalizedStrings.GetString("SiteExplorer.UnauthorizedExceptionCaptionMoving");
                            MessageBox.Show(this, errorMsg, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            pathErrorCancel = true;
                            break; // get out of code block
                        }
                        DialogResult dialog = MoveResourceOrFolder(source, fullResourceName, true,
                            showDialog,
                            (theData.transferNodes.Count > 1));
                        if (dialog == DialogResult.OK || dialog == DialogResult.Yes || dialog == DialogResult.No) {
                            refresh = true;
                            // After a successful move the dragged nodes are removed from the tree;
                            // the refresh at the end reloads the destination.
                            treeViewRepository.RemoveNodes(theData.transferNodes);
                        }
                        if (dialog == DialogResult.OK) {
                            showDialog = false;
                        } else if (dialog == DialogResult.Cancel) {
                            pathErrorCancel = true;
                            break;
                        }
                    } catch (WebException exc) {
                        if (exc.Message.IndexOf("MgUnauthorizedAccessException") != -1) {
                            string message2 = String.Format(SiteLocalizedStrings.GetString("SiteExplorer.UnauthorizedExceptionErrorMove"), source.Name);
                            message2 += "\n\n" + SiteLocalizedStrings.GetString("SiteExplorer.UnauthorizedExceptionDescription1") + "\n" + SiteLocalizedStrings.GetString("SiteExplorer.UnauthorizedExceptionDescription2");
                            string caption2 = SiteLocalizedStrings.GetString("SiteExplorer.UnauthorizedExceptionCaptionMoving");
                            MessageBox.Show(this, message2, caption2 , MessageBoxButtons.OK, MessageBoxIcon.Error);
                            RefreshTree();
                            return DragDropEffects.None;
                        } else {
                            throw exc;
                        }
                    }
                }
            }
            #endregion
            // Refreshes without clearing the cache, keeping expanded folders; ItemDrag reads a
            // Move result and removes the source nodes.
            if (refresh) {
                RefreshTree();
                return copy ? DragDropEffects.Copy : DragDropEffects.Move; 
            }
            return DragDropEffects.None;
        }

        // Note, links returned from here are not always appropriate for copying into the library,
        // i.e. those '#file_123.tgz' hotlinks that were URLs dropped into the program (malicious drop)
        private string[] GetDraggedFiles(DragEventArgs e)
        {
            string[] filePaths = null;
            if (e.Data.GetDataPresent(DataFormats.FileDrop, false)) {
                filePaths = (string[])e.Data.GetData(DataFormats.FileDrop);
            }
            return filePaths;
        }

        /// <summary>
        /// Reads TransferData stored under the same format name ItemDrag uses; anything unreadable
        /// yields null.
        /// </summary>
        private SiteExplorer.TransferData GetDraggedItems(DragEventArgs e) {
            SiteExplorer.TransferData MgObjs = null;
            try {
                // This string must match the one in ItemDrag, or internal drags are never
                // recognised.
                if (e.Data.GetDataPresent("Autodesk.MisaLor.Studio.Site.UI.SiteExplorer.TransferData", false)) {
                    MgObjs = (SiteExplorer.TransferData)e.Data.GetData("Autodesk.MisaLor.Studio.Site.UI.SiteExplorer.TransferData");
                }
            } catch {}
            return MgObjs;
        }

        /// <summary>
        /// A shell drag is accepted if any file has an allowed extension; an internal drag if it
        /// carries at least one folder or resource.
        /// </summary>
        private bool IsDroppable(DragEventArgs e) {
            string[] files = GetDraggedFiles(e);
            if (files != null) {
                return IsDroppable(files);
            }
            SiteExplorer.TransferData xfrData = GetDraggedItems(e);
            return (xfrData != null) && (xfrData.ContainsFolders() || xfrData.ContainsResources());
        }
        #endregion
        #endregion
        #endregion
        #region Generalized Utility Methods

        /// <summary>
        /// Opens help only when both the keyword and the shared help file name are set.
        /// </summary>
        private void captionBar1_HelpButtonClick(object sender, System.EventArgs e) {
            if(HelpKeyword != null && HelpKeyword != "" && HelpNamespace != null && HelpNamespace != "") {
                Help.ShowHelp(this, HelpNamespace, HelpKeyword);
            }
        }

        private void treeViewRepository_DragDrop(object sender, DragEventArgs e)
        {
            // With no connection every drop is refused.
            if (this.SiteConnection == null) {
                e.Effect = DragDropEffects.None;
                return;
            }

            try {
                // Drag coordinates are in screen space, so they are converted before hit-testing
                // the tree.
                System.Drawing.Point point = ((TreeView)sender).PointToClient(new System.Drawing.Point(e.X, e.Y));
                TreeNode foundNode = ((TreeView)sender).GetNodeAt(point);

                // Determine if this is a file drag from the windows shell (i.e. is it a FileDrop drag-drop?)
                string[] fileFormats = GetDraggedFiles(e);
                // Shell file drops are handed to FilesReceived listeners; this control only
                // selects the target node and uploads nothing itself.
                if (fileFormats != null) {
                    if (FilesReceived != null) {
                        if (foundNode != null) {
                            // Selecting the drop target lets listeners read it through
                            // CurrentFolder or the selection.
                            treeViewRepository.SelectedNode = foundNode;
                        }
                        FilesReceived(this, new FilesReceivedEventArgs(fileFormats));
                    }
                } else { // This is a drag-drop from the SiteExplorer

                    SiteExplorer.TransferData transferData = GetDraggedItems(e);
                    if (transferData != null) {
                        if (foundNode != null) {
                            // A right-button drag defers the action: the target is selected and
                            // the copy/move/cancel menu decides what happens.
                            if (MouseButton == MouseButtons.Right) {
                                CurrentDragOp = e; // save this state, processing moved to the onClick handlers
                                // add the menu choices for what to do on a right-click drag
                                treeViewRepository.SelectedNode = foundNode;
                                contextMenuRightClickDrag.Show(treeViewRepository, ((TreeView)sender).PointToClient(new System.Drawing.Point(e.X, e.Y)));
                            } else {
                                // KeyState bit 8 is the Ctrl key: Ctrl-drop copies, a plain drop
                                // moves.
                                e.Effect = MoveOrCopyResources (transferData, foundNode, ((e.KeyState & 8) != 0));
                            }
                        }
                    }
                }
            } catch (Exception exc) {
                HandleError(this, exc);
                // After any failure the tree is refreshed so it shows what the server actually
                // holds.
                RefreshTree();
            }
        }

        private void treeViewRepository_DragEnter(object sender, DragEventArgs e)
        {
            // Remembers the selection before an internal drag and records which mouse button
            // drives the drag.
            try {
                // Shell file drags keep no saved selection, so DragLeave restores nothing for
                // them.
                if (!(e.Data.GetDataPresent (DataFormats.FileDrop, false))) {
                    origSelectedNode = treeViewRepository.SelectedNode;
                    origSelectedNodes = treeViewRepository.GetSelectedNodes();
                } else {
                    origSelectedNode = null;
                    origSelectedNodes = null;
                }
                // KeyState bits: 1 left, 2 right and 16 middle mouse button; DragDrop uses the
                // result to choose between a direct drop and the right-drag menu.
                if ((e.KeyState & 1) != 0) {
                    MouseButton = MouseButtons.Left;
                } else  if ((e.KeyState & 2) != 0) {
                    MouseButton = MouseButtons.Right;
                } else  if ((e.KeyState & 16) != 0) {
                    MouseButton = MouseButtons.Middle;
                } else {
                    MouseButton = MouseButtons.None;
                }
            } catch (Exception exc) {
                HandleError(this, exc);
            }
        }

        /// <summary>
        /// Expands a collapsed node with children once the drag has hovered over it longer than
        /// TreeViewNodeExpansionDelay; moving to another node restarts the timing.
        /// </summary>
        private void ProcessNodeExpansion(TreeNode node) {
            // if we are looking at the same node...
            if (node != null && !node.IsExpanded && node.Nodes.Count > 0 && node == prevNode) {
                // figure out how long we've seen it.
                TimeSpan nodeVisibleTimeSpan = DateTime.Now.Subtract(hoverStart);
                // if we've seen it for more than milisecond limit, then highlight the folder,
                // this process can be repeated for other folders.
                if (nodeVisibleTimeSpan.TotalMilliseconds > TreeViewNodeExpansionDelay) {
                    // expand the node and display the children now.
                    node.Expand();
                }
            }
            else {
                // A different node, or one that is already expanded or has no children, restarts
                // the timing from now.
                prevNode = node;
                hoverStart = DateTime.Now;
            }
        }

        /// <summary>
        /// Sets the allowed drop effect as the cursor moves, and auto-expands folders the cursor
        /// hovers over.
        /// </summary>
        private void treeViewRepository_DragOver(object sender, DragEventArgs e)
        {
            if (this.SiteConnection == null) {
                e.Effect = DragDropEffects.None;
                return;
            }

            try {
                System.Drawing.Point point = ((TreeView)sender).PointToClient(new System.Drawing.Point(e.X, e.Y));
                TreeNode foundNode = ((TreeView)sender).GetNodeAt(point);

                // Drags with nothing droppable are refused on every node.
                if (IsDroppable(e)) {
                    bool isFileDrag = (GetDraggedFiles(e) != null);

                    // Check for expansion
                    ProcessNodeExpansion(foundNode);

                    if (isFileDrag) {
                        // Shell file drags show Move wherever they hover; the real target is
                        // decided on drop.
                        e.Effect = DragDropEffects.Move;
                    } else {
                        if (foundNode != null) {
                            if (IsFolderOrRoot(foundNode)) {
                                // Internal drags over a folder or the root show Copy with Ctrl
                                // held and Move otherwise.
                                e.Effect = ((e.KeyState & 8) != 0) ? DragDropEffects.Copy : DragDropEffects.Move;

                                // Disallow no-op copies or copies into self or child folder.
                                foreach (FolderInfo fromFolder in GetDraggedItems(e).transferFolders) {
                                    string destResourceFolder = NodeToPath(foundNode);
                                    // Refuses dropping a folder onto itself or into one of its
                                    // descendants, such as folder F onto F/Sub.
                                    if ((destResourceFolder == fromFolder.FullName) || destResourceFolder.StartsWith(fromFolder.FullName + "/")) {
                                        e.Effect = DragDropEffects.None;
                                    }
                                }
                            } else {
                                // Resources cannot be drop targets.
                                e.Effect = DragDropEffects.None;
                            }
                        } else {
                            e.Effect = DragDropEffects.None;
                        }
                    }
                } else {
                    e.Effect = DragDropEffects.None;
                }
            } catch (Exception exc) {
                HandleError(this, exc);
            }
        }

        /// <summary>
        /// Restores the selection saved in DragEnter, undoing any change made while dragging over
        /// the tree.
        /// </summary>
        private void treeViewRepository_DragLeave(object sender, EventArgs e) {
            try {
                if(origSelectedNode != null) {
                    treeViewRepository.SelectedNode = origSelectedNode;
                }
                if(origSelectedNodes != null) {
                    treeViewRepository.SetSelectedNodes(origSelectedNodes);
                }
            } catch (Exception exc) {
                HandleError(this, exc);
            }
        }


        /// <summary>
        /// Starts an internal drag of the whole selection, and after a left-button drag that moved
        /// the items, removes them from the tree.
        /// </summary>
        private void treeViewRepository_ItemDrag(object sender, ItemDragEventArgs e)
        {
            try {
                // Error checking first-- must be dragging a selected but not focused item.
                TreeNode   sourceNode   = (TreeNode)e.Item;
                // Dragging a node that is not part of the selection is ignored.
                if(sourceNode != null && !treeViewRepository.IsNodeSelected(sourceNode)) {
                    return;
                }

                ArrayList selectedNodes = treeViewRepository.GetSelectedNodes();
                if (selectedNodes.Count < 0) { return; }

                // Built as a move (isCopy false); the drop decides whether items are copied or
                // moved.
                SiteExplorer.TransferData dragData = CreateTransferData(sourceNode.Parent, selectedNodes, false);

                // Stored under a custom format name so only this control's GetDraggedItems
                // recognises the data.
                DataObject ddO = new DataObject("Autodesk.MisaLor.Studio.Site.UI.SiteExplorer.TransferData", dragData);
                DragDropEffects allowedEffects = DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Link;
                // DoDragDrop blocks until the drop completes and returns the effect the target
                // reported.
                DragDropEffects result = DoDragDrop(ddO, allowedEffects);
                // Only remove the source node if it was really moved to some valid dest.
                // must also be a valid sourcenode and the drag node can't be the root node in the tree.
                if(MouseButton != MouseButtons.Right) {
                    // For right-button drags the menu handlers decide the outcome and nodes are
                    // not removed here.
                    if (((result & DragDropEffects.Move) == DragDropEffects.Move) && sourceNode.Parent != null) {
                        treeViewRepository.RemoveNodes(selectedNodes);
                        // Note, for right drag-drops, removal to be determined based on
                        // whether option selected was 'move' or 'copy'
                    }
                }
                // Clears the button so the next gesture starts fresh.
                MouseButton = MouseButtons.None;
            } catch (Exception exc) {
                HandleError(this,exc);
            }
        }

        /// <summary>
        /// The node's Tag stores the resource type, and its icon comes from the resource's own
        /// Icon.
        /// </summary>
        private TreeNode NewTreeNode (ResourceInfo resourceInfo) {
            string name        = resourceInfo.Name;
            int    imageIndex  = ImageIndexFromResourceType(resourceInfo.ResourceType, resourceInfo);
            TreeNode treeNode = new TreeNode(name, imageIndex, imageIndex);
            treeNode.Tag      = resourceInfo.ResourceType;
            return treeNode;
        }

        /// <summary>
        /// Folders get the folder icon and Tag ValueNotSet, which IsFolder relies on.
        /// </summary>
        private TreeNode NewTreeNode (FolderInfo folderInfo) {
            string name        = folderInfo.Name;
            TreeNode treeNode  = new TreeNode(folderInfo.Name, ImageIndexFolder, ImageIndexFolder);
            treeNode.Tag       = ResourceType.ValueNotSet;
            return treeNode;
        }

        /// <summary>
        /// The root node stands for rootFolder whatever text it shows; other nodes use their text.
        /// Throws when the tree has no nodes.
        /// </summary>
        private string GetBaseName(TreeNode treeNode) {
            string baseName = treeNode == treeViewRepository.Nodes[0] ? rootFolder : treeNode.Text;
            return baseName;
        }

        /// <summary>
        /// Looks up the localized name under a key built from the enum member name.
        /// </summary>
        private static string LocalizedResourceType(ResourceType resourceType) {
            return SiteLocalizedStrings.GetString("SiteExplorer.ResourceType" + resourceType.ToString());
        }

        #endregion

        #region Resource window

        private void menuItemProperties_Click(object sender, System.EventArgs e)
        {
            try {
                ShowPropertiesDialog();
            } catch (Exception exc) {
                HandleError(this, exc);
            }
        }

        private void menuItemPublish_Click(object sender, System.EventArgs e)
        {
            try {
                ShowPublishWMSWFSDialog();
            } catch (Exception exc) {
                HandleError(this, exc);
            }
        }
        /// <summary>
        /// Raises ResourcePublish for a selected resource; the root and folders raise nothing.
        /// </summary>
        private void ShowPublishWMSWFSDialog()
        {
            TreeNode selectedNode = treeViewRepository.SelectedNode;
            if (selectedNode == null) {
                return;
            }
            ResourceInfo resourceInfo = null;
            if (!IsRoot(selectedNode)) {
                try {
                    resourceInfo = NodeToResourceInfo(selectedNode);
                    if (resourceInfo != null) {
                        if (ResourcePublish != null) {
                            ResourcePublish(this, new ResourceInfoEventArgs(resourceInfo, null));
                        }
                    }
                } catch (Exception exc) {
                    HandleError(this, exc);
                }
            }
        }
        
        /// <summary>
        /// The root opens the site properties dialog, and any other node opens the general
        /// properties dialog for its folder or resource.
        /// </summary>
        private void ShowPropertiesDialog()
        {
            TreeNode selectedNode = treeViewRepository.SelectedNode;
            if (selectedNode == null) {
                return;
            }
            string resourcePath = NodeToPath(selectedNode);
            if (IsRoot(selectedNode)) {
                FolderInfo folderInfo = connection.NewFolderInfo(resourcePath);

                //Get Owner from Site
                try {
                    // Reading Owner checks that the user may read the root folder; the value
                    // itself is not used.
                    User prop = folderInfo.Owner;
                } catch (InvalidDataException) {
                    // Turned into a plain exception with the unauthorized-access description,
                    // which the caller's HandleError shows to the user.
                    throw new Exception(SiteLocalizedStrings.GetString("SiteExplorer.UnauthorizedExceptionDescription1"));
                }

                SitePropertiesDialog dialog = new SitePropertiesDialog();
                dialog.SiteExplorer = this;
                dialog.SiteInfo  = folderInfo;
                dialog.SiteURL   = connection.SiteUrl;

                SiteProperties siteProps = this.SiteConnection.GetSiteProperties();
                dialog.DisplayName = siteProps.DisplayName;

                dialog.OperatingSystem = siteProps.OperatingSystemName;
                dialog.Version         = siteProps.Version;

                dialog.ShowDialog();

                return;
            }

            // Folder nodes get a FolderInfo, resource nodes a ResourceInfo built from the node's
            // Tag type.
            PropertiesDialog dialogProps = new PropertiesDialog();
            dialogProps.SiteExplorer   = this;
            dialogProps.ResourceOrFolder = IsFolder(selectedNode) ? (object)connection.NewFolderInfo(resourcePath) : (object)connection.NewResourceInfo(resourcePath, (ResourceType)selectedNode.Tag);
            dialogProps.ShowDialog();
        }

        #endregion

        #region SortBy menu and the toolbars.
        /// <summary>
        /// Resources are sorted by type when SortByType is set, otherwise by name.
        /// </summary>
        private ResourceInfo[] GetResources(FolderInfo folderInfo)
        {
            ResourceInfo[] resources = folderInfo.GetResources();            
            Array.Sort(resources, new ResourceInfoComparer(sortByType));
            return resources;
        }

        /// <summary>
        /// Folders are always sorted with FolderInfoComparer, independent of SortByType.
        /// </summary>
        private FolderInfo[] GetFolders(FolderInfo folderInfo)
        {
            FolderInfo[] folders = folderInfo.GetFolders();
            Array.Sort(folders, new FolderInfoComparer());
            return folders;
        }
        
        /// <summary>
        /// Assigning SortByType updates the check marks and reloads the tree, and does nothing if
        /// the value is unchanged.
        /// </summary>
        private void menuItemName_Click(object sender, EventArgs e)
        {
            try {
                SortByType = false;
            } catch (Exception exc) {
                HandleError(this, exc);
            }
        }

        private void menuItemType_Click(object sender, EventArgs e)
        {
            try {
                SortByType = true;
            } catch (Exception exc) {
                HandleError(this, exc);
            }
        }

        /// <summary>
        /// The sort button toggles the order, Properties opens the dialog for the selection, and
        /// Refresh re-reads the site name and clears the cache.
        /// </summary>
        private void toolBar1_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
        {
            try {
                if (e.Button == toolBarButtonSortBy) {
                    SortByType = !SortByType;
                } else if (e.Button == toolBarButtonProperties) {
                    ShowPropertiesDialog();
                } else if (e.Button == toolBarButtonRefresh) {
                    // The site name is updated first so the refreshed root shows the current
                    // display name.
                    UpdateSiteName();
                    RefreshTree(true);
                }
            } catch (Exception exc) {
                HandleError(this, exc);
            }
        }
        #endregion

        #region Cut/Copy/Paste handling.
        /// <summary>
        /// Leaving the tree reports every edit command as unavailable to the shared dispatcher.
        /// </summary>
        private void treeViewRepository_Leave(object sender, EventArgs e)
        {
            // Chain up
            try {
                CutCopyPasteHandler.DoEditAvailabilityChange(this, new EditAvailabilityEventArgs(false, false, false, false));
            } catch (Exception exc) {
                HandleError(this, exc);
            }
        }

        /// <summary>
        /// Entering the tree republishes the real availability.
        /// </summary>
        private void treeViewRepository_Enter(object sender, EventArgs e)
        {
            // Chain up
            try {
                CutCopyPasteHandler.DoEditAvailabilityChange(this, new EditAvailabilityEventArgs(CanCut, CanCopy, CanPaste, CanDelete));
            } catch (Exception exc) {
                HandleError(this, exc);
            }
        }

        /// <summary>
        /// Clears the local clipboard whenever this handler runs, even without focus; the new copy
        /// is made only if this control has focus.
        /// </summary>
        private void CutCopyPasteHandler_CopyNeeded(object sender, EventArgs e)
        {
            ResetLocalClipboard();
            try {
                if (this.ContainsFocus) {
                    CopySelectedNodes(false);
                }
            } catch (Exception exc) {
                HandleError(this, exc);
            }
        }

        /// <summary>
        /// Same as the copy handler, but marks the selection as a cut.
        /// </summary>
        private void CutCopyPasteHandler_CutNeeded(object sender, EventArgs e)
        {
            ResetLocalClipboard();
            try {
                if (this.ContainsFocus) {
                    CopySelectedNodes(true);
                }
            } catch (Exception exc) {
                HandleError(this, exc);
            }
        }

        /// <summary>
        /// Deletes only when this control has focus, since the dispatcher is shared with other
        /// controls.
        /// </summary>
        private void CutCopyPasteHandler_DeleteNeeded(object sender, EventArgs e)
        {
            try {
                if (this.ContainsFocus) {
                    DeleteSelectedItems();
                }
            } catch (Exception exc) {
                HandleError(this, exc);
            }
        }

        /// <summary>
        /// Pastes only when this control has focus.
        /// </summary>
        private void CutCopyPasteHandler_PasteNeeded(object sender, EventArgs e)
        {
            try {
                if (this.ContainsFocus) {
                    PasteCopiedNodes();
                }
            } catch (Exception exc) {
                HandleError(this, exc);
            }
        }
        #endregion

        #region Node to resource helpers
        /// <summary>
        /// Only the top node has no parent, so this also holds for a node that was removed from the
        /// tree.
        /// </summary>
        private bool IsRoot(TreeNode node) {
            return node != null && node.Parent == null;
        }

        /// <summary>
        /// Tests the Tag for ValueNotSet, so folder nodes and placeholders qualify but the root,
        /// whose Tag is null, does not.
        /// </summary>
        private bool IsFolder(TreeNode node) {
            return node != null && node.Tag != null && ((ResourceType)node.Tag) == ResourceType.ValueNotSet;
        }

        private bool IsFeatureSource(TreeNode node) {
            return node != null && node.Tag != null && ((ResourceType)node.Tag) == ResourceType.FeatureSource;
        }

        private bool IsMapDefinition(TreeNode node) {
            return node != null && node.Tag != null && ((ResourceType)node.Tag) == ResourceType.MapDefinition;
        }

        /// <summary>
        /// True for anything that can receive pasted or dropped items.
        /// </summary>
        private bool IsFolderOrRoot(TreeNode node) {
            return IsRoot(node) || IsFolder(node);
        }

        /// <summary>
        /// Stops at the first selected folder found.
        /// </summary>
        private bool SelectedNodesContainFolder() {
            ArrayList selectedNodes = treeViewRepository.GetSelectedNodes();
            bool isFolder = false;
            for (int i = 0; i < selectedNodes.Count; i++) {
                isFolder |= IsFolder((TreeNode)selectedNodes[i]);
                if (isFolder) { break; }
            }
            return isFolder;
        }
        #endregion

        /// <summary>
        /// Reports errors, including WebRequest exceptions, to the user as a warning message box.
        /// </summary>
        /// <param name="messageBoxOwner">the control that is the owner of the warning message box</param>
        /// <param name="e">the exception to process</param>
        public void HandleError(Control messageBoxOwner, Exception e) {
            // Shows an error as a message box: web errors without a response become a timeout or
            // cannot-reach message, web errors with one use the server's message, and others show
            // the exception message.
            try {
                WebException webException = e as WebException;
                string messageBoxCaption  = SiteLocalizedStrings.GetString("SiteExplorer.SiteConnectionError");
                string messageBoxText;
                if(webException != null) {
                    // Uses the live connection's URL, or lastSiteAttempt when disconnected.
                    string connectionTriedURL = (connection != null) ? connection.SiteUrl : lastSiteAttempt;
                    if (webException.Response == null) {
                        if (webException.Status == WebExceptionStatus.Timeout) {
                            messageBoxText = SiteLocalizedStrings.GetString("SiteExplorer.RequestTimeOut");
                        } else {
                            // Format arguments are the URL and a newline string for the localized
                            // message to place.
                            messageBoxText = String.Format(SiteLocalizedStrings.GetString("SiteExplorer.SpecialCaseErrorMessage"), connectionTriedURL, "\n");
                        }
                    } else {
                        // A server response was received, so its body or status code explains the
                        // error.
                        messageBoxText = ExtractMessageFromException (webException);
                    }
                } else {
                    messageBoxText = e.Message;
                }
                // Turns two-character backslash-n sequences from resources or server text into
                // real line breaks.
                messageBoxText = messageBoxText.Replace("\\n", Environment.NewLine);
                MessageBox.Show(messageBoxOwner, messageBoxText, messageBoxCaption);
            } catch (Exception ex2) {
                // If building the message fails, the raw exception text is shown instead.
                MessageBox.Show(ex2.ToString());
            }
        }

        /// <summary>
        /// Extracts information from a WebException, particularly the response from the server.
        /// </summary>
        public static string ExtractMessageFromException(WebException ex) {
            // Returns an empty string unless the response is an HTTP response.
            string responseStr = String.Empty;

            // Non-HTTP responses give an empty message.
            HttpWebResponse resp = ex.Response as HttpWebResponse;
            if (resp != null) {
                switch(resp.StatusCode) {
                    case (HttpStatusCode)559:  {
                        // the site server does not set an overall status response.  instead,
                        // it stores error message information either as nested message objects
                        // or as nested status code within the body of the response.  In either case,
                        // the actual error message is the content of the <h2> tag.
                        // For example :
                        //   <h2>MgConfigurationOperationFailedException()
                        //      ---&gt;
                        //             MgInvalidResourceTypeException()
                        //   </h2>
                        // 
                        // These are localized strings that are available if we knew which exception
                        // message we're looking for.
                        try {
                            string bodyStr = new StreamReader(resp.GetResponseStream()).ReadToEnd();
                            // Takes the text between the first "<h2>" and the first "</h2>": for
                            // "x<h2>Oops</h2>y", start is just past "<h2>", and the result is
                            // "Oops".
                            int posStart = bodyStr.IndexOf("<h2>");
                            int posEnd = bodyStr.IndexOf("</h2>");

                            if (posStart > -1 && posEnd > -1) {
                                int start = posStart + "<h2>".Length;
                                int end = posEnd;
                                responseStr = bodyStr.Substring(start, end - start);
                                responseStr = responseStr.Replace("\\n", Environment.NewLine);
                            } else {
                                responseStr = SiteLocalizedStrings.GetString("UnrecognizedErrorFromServer.Text");
                            }
                        } catch (ArgumentOutOfRangeException) {
                            // Raised when "</h2>" appears before "<h2>", which makes the length
                            // negative; the generic unrecognised-error text is used.
                            responseStr = SiteLocalizedStrings.GetString("UnrecognizedErrorFromServer.Text");
                        } catch(Exception e1) {
                            MessageBox.Show(e1.ToString());
                        }
                        break;
                    }
                    default: {
                        // Other status codes show both number and name, for example 404 and
                        // NotFound.
                        responseStr = string.Format(SiteLocalizedStrings.GetString("SiteExplorer.Non559RequestStatusFormat"), (int)resp.StatusCode, resp.StatusCode.ToString());
                        break;
                    }
                }
            }
            return responseStr;
        }

        /// <summary>
        /// Determines whether a lower case file extension is a drag-droppable content file
        /// </summary>
        /// <param name="lowerCaseFileExt">An extension with its leading dot, i.e. '.raw'</param>
        /// <returns>true if one of the valid file extension types, false otherwise</returns>
        private bool IsDroppableFile(string lowerCaseFileExt) {
            // Example: with "*.jpg;*.gif", each pattern minus its first character gives ".jpg" and
            // ".gif", which are compared with the lower-case extension passed in.
            if (droppableFileExtensions != null) {
                string[] formatList = droppableFileExtensions.Split(';');
                foreach (string ext in formatList) {
                    if (ext.Substring(1) == lowerCaseFileExt) {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Determines whether a given file path is droppable onto the SiteExplorer.
        /// </summary>
        /// <param name="filePaths">An array of full file paths</param>
        /// <returns>true if array represents anything valid to drag-drop into a repository.</returns>
        private bool IsDroppable(string[] filePaths) {
            // True if any single file qualifies; Path.GetExtension keeps the leading dot, so
            // "C:\a\B.JPG" yields ".jpg", which matches a "*.jpg" entry.
            foreach(string file in filePaths) {
                string ext = Path.GetExtension(file).ToLower(CultureInfo.InvariantCulture);
                if (IsDroppableFile(ext)) {
                    return true;
                }
            }
            return false;
        }

        [Browsable(false)]
        public int ToolBarButtonsWidth {
            get {
                Rectangle rect = toolBarButtonRefresh.Rectangle;
                // Width of the three toolbar buttons plus 10.
                int width = rect.Width + toolBarButtonProperties.Rectangle.Width + toolBarButtonSortBy.Rectangle.Width + 10;
                return width;
            }
        }

        #region Component Designer generated code

        /// <summary>
        /// Adds the window to the clipboard viewer chain and returns the next viewer, which may be
        /// zero.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SetClipboardViewer")]
        public static extern IntPtr SetClipboardViewer(IntPtr hwnd);

        /// <summary>
        /// Removes the window from the chain, passing the next viewer so the chain is relinked
        /// around it.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "ChangeClipboardChain")]
        public static extern bool ChangeClipboardChain(IntPtr hWndRemove, IntPtr hwndNextViewer);

        /// <summary>
        /// Used to pass clipboard chain messages on to the next viewer.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SendMessageW")]
        public static extern long SendMessageW(IntPtr hwnd, uint msg, IntPtr wparam, IntPtr lparam);
        
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SiteExplorer));
            this.treeViewRepository = new Autodesk.Gis.Forms.MultiSelectTreeView();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.contextMenuRightClick = new System.Windows.Forms.ContextMenu();
            this.menuItemOpen = new System.Windows.Forms.MenuItem();
            this.menuItemPublish = new System.Windows.Forms.MenuItem();
            this.menuItemSeparator1 = new System.Windows.Forms.MenuItem();
            this.menuItemCut = new System.Windows.Forms.MenuItem();
            this.menuItemCopy = new System.Windows.Forms.MenuItem();
            this.menuItemPaste = new System.Windows.Forms.MenuItem();
            this.menuItemSepartor2 = new System.Windows.Forms.MenuItem();
            this.menuItemDelete = new System.Windows.Forms.MenuItem();
            this.menuItemRename = new System.Windows.Forms.MenuItem();
            this.menuItemSeparator3 = new System.Windows.Forms.MenuItem();
            this.menuItemProperties = new System.Windows.Forms.MenuItem();
            this.menuItemPreCacheTiles = new System.Windows.Forms.MenuItem();
            this.contextMenuRightClickDrag = new System.Windows.Forms.ContextMenu();
            this.menuItemCopyHere = new System.Windows.Forms.MenuItem();
            this.menuItemMoveHere = new System.Windows.Forms.MenuItem();
            this.menuItemDivider = new System.Windows.Forms.MenuItem();
            this.menuItemCancel = new System.Windows.Forms.MenuItem();
            this.toolBar1 = new System.Windows.Forms.ToolBar();
            this.toolBarButtonRefresh = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonProperties = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonSortBy = new System.Windows.Forms.ToolBarButton();
            this.contextMenuSortBy = new System.Windows.Forms.ContextMenu();
            this.menuItemName = new System.Windows.Forms.MenuItem();
            this.menuItemType = new System.Windows.Forms.MenuItem();
            this.imageList2 = new System.Windows.Forms.ImageList(this.components);
            this.captionBar1 = new SiteCaptionBar();
            this.SuspendLayout();
            // 
            // treeViewRepository
            // 
            this.treeViewRepository.AllowDrop = true;
            resources.ApplyResources(this.treeViewRepository, "treeViewRepository");
            this.treeViewRepository.HideSelection = false;
            this.treeViewRepository.ImageList = this.imageList1;
            this.treeViewRepository.ItemHeight = 16;
            this.treeViewRepository.LabelEdit = true;
            this.treeViewRepository.Name = "treeViewRepository";
            this.treeViewRepository.ShowNodeToolTips = true;
            this.treeViewRepository.DragLeave += new System.EventHandler(this.treeViewRepository_DragLeave);
            this.treeViewRepository.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.treeViewRepository_AfterLabelEdit);
            this.treeViewRepository.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeViewRepository_BeforeExpand);
            this.treeViewRepository.BeforeCollapse += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeViewRepository_BeforeCollapse);
            this.treeViewRepository.MouseUp += new System.Windows.Forms.MouseEventHandler(this.treeViewRepository_MouseUp);
            this.treeViewRepository.Enter += new System.EventHandler(this.treeViewRepository_Enter);
            this.treeViewRepository.DragDrop += new System.Windows.Forms.DragEventHandler(this.treeViewRepository_DragDrop);
            this.treeViewRepository.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewRepository_AfterSelect);
            this.treeViewRepository.Leave += new System.EventHandler(this.treeViewRepository_Leave);
            this.treeViewRepository.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeViewRepository_MouseDown);
            this.treeViewRepository.DragEnter += new System.Windows.Forms.DragEventHandler(this.treeViewRepository_DragEnter);
            this.treeViewRepository.BeforeLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.treeViewRepository_BeforeLabelEdit);
            this.treeViewRepository.KeyDown += new System.Windows.Forms.KeyEventHandler(this.treeViewRepository_KeyDown);
            this.treeViewRepository.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.treeViewRepository_ItemDrag);
            this.treeViewRepository.DragOver += new System.Windows.Forms.DragEventHandler(this.treeViewRepository_DragOver);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.FromArgb(((System.Byte)(239)), ((System.Byte)(237)), ((System.Byte)(222)));
            this.imageList1.Images.SetKeyName(0, "site.png");
            this.imageList1.Images.SetKeyName(1, "folder.png");
            this.imageList1.Images.SetKeyName(2, "folder.png");
            this.imageList1.Images.SetKeyName(3, "web_layout.png");
            this.imageList1.Images.SetKeyName(4, "print_layout.png");
            this.imageList1.Images.SetKeyName(5, "map.png");
            this.imageList1.Images.SetKeyName(6, "layer.png");
            this.imageList1.Images.SetKeyName(7, "layer.png");
            this.imageList1.Images.SetKeyName(8, "layer.png");
            this.imageList1.Images.SetKeyName(9, "layer.png");
            this.imageList1.Images.SetKeyName(10, "symbol_library.png");
            this.imageList1.Images.SetKeyName(11, "symbol_library.png");
            this.imageList1.Images.SetKeyName(12, "drawing_source.png");
            this.imageList1.Images.SetKeyName(13, "drawing_source.png");
            this.imageList1.Images.SetKeyName(14, "feature_source_database.png");
            this.imageList1.Images.SetKeyName(15, "feature_source_file.png");
            this.imageList1.Images.SetKeyName(16, "feature_source_file.png");
            this.imageList1.Images.SetKeyName(17, "feature_source_file.png");
            this.imageList1.Images.SetKeyName(18, "feature_source_database.png");
            this.imageList1.Images.SetKeyName(19, "feature_source_raster.png");
            this.imageList1.Images.SetKeyName(20, "feature_source_database.png");
            this.imageList1.Images.SetKeyName(21, "feature_source_database.png");
            this.imageList1.Images.SetKeyName(22, "feature_source_raster.png");
            this.imageList1.Images.SetKeyName(23, "feature_source_raster.png");
            this.imageList1.Images.SetKeyName(24, "feature_source_database.png");
            this.imageList1.Images.SetKeyName(25, "feature_source_database.png");
            this.imageList1.Images.SetKeyName(26, "feature_source_database.png");
            this.imageList1.Images.SetKeyName(27, "load_procedure_vector.png");
            this.imageList1.Images.SetKeyName(28, "load_procedure_raster.png");
            this.imageList1.Images.SetKeyName(29, "load_procedure_vector.png");
            this.imageList1.Images.SetKeyName(30, "load_procedure_vector.png");
            this.imageList1.Images.SetKeyName(31, "load_procedure_drawing.png");
            this.imageList1.Images.SetKeyName(32, "load_procedure_drawing.png");
            this.imageList1.Images.SetKeyName(33, "symbol_library.png");
            this.imageList1.Images.SetKeyName(34, "flexible-web-layout.png");
            this.imageList1.Images.SetKeyName(35, "watermark_resource.ico");
            // 
            // contextMenuRightClick
            // 
            this.contextMenuRightClick.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemOpen,
            this.menuItemPublish,
            this.menuItemSeparator1,
            this.menuItemCut,
            this.menuItemCopy,
            this.menuItemPaste,
            this.menuItemSepartor2,
            this.menuItemDelete,
            this.menuItemRename,
            this.menuItemSeparator3,
            this.menuItemProperties});
            // 
            // menuItemOpen
            // 
            this.menuItemOpen.Index = 0;
            resources.ApplyResources(this.menuItemOpen, "menuItemOpen");
            this.menuItemOpen.Click += new System.EventHandler(this.menuItemOpen_Click);
            // 
            // menuItemPublish
            // 
            this.menuItemPublish.Index = 1;
            resources.ApplyResources(this.menuItemPublish, "menuItemPublish");
            this.menuItemPublish.Click += new System.EventHandler(this.menuItemPublish_Click);
            // 
            // menuItemSeparator1
            // 
            this.menuItemSeparator1.Index = 2;
            resources.ApplyResources(this.menuItemSeparator1, "menuItemSeparator1");
            // 
            // menuItemCut
            // 
            resources.ApplyResources(this.menuItemCut, "menuItemCut");
            this.menuItemCut.Index = 3;
            this.menuItemCut.Click += new System.EventHandler(this.menuItemCut_Click);
            // 
            // menuItemCopy
            // 
            resources.ApplyResources(this.menuItemCopy, "menuItemCopy");
            this.menuItemCopy.Index = 4;
            this.menuItemCopy.Click += new System.EventHandler(this.menuItemCopy_Click);
            // 
            // menuItemPaste
            // 
            resources.ApplyResources(this.menuItemPaste, "menuItemPaste");
            this.menuItemPaste.Index = 5;
            this.menuItemPaste.Click += new System.EventHandler(this.menuItemPaste_Click);
            // 
            // menuItemSepartor2
            // 
            this.menuItemSepartor2.Index = 6;
            resources.ApplyResources(this.menuItemSepartor2, "menuItemSepartor2");
            // 
            // menuItemDelete
            // 
            this.menuItemDelete.Index = 7;
            resources.ApplyResources(this.menuItemDelete, "menuItemDelete");
            this.menuItemDelete.Click += new System.EventHandler(this.menuItemDelete_Click);
            // 
            // menuItemRename
            // 
            this.menuItemRename.Index = 8;
            resources.ApplyResources(this.menuItemRename, "menuItemRename");
            this.menuItemRename.Click += new System.EventHandler(this.menuItemRename_Click);
            // 
            // menuItemSeparator3
            // 
            this.menuItemSeparator3.Index = 9;
            resources.ApplyResources(this.menuItemSeparator3, "menuItemSeparator3");
            // 
            // menuItemProperties
            // 
            this.menuItemProperties.Index = 10;
            resources.ApplyResources(this.menuItemProperties, "menuItemProperties");
            this.menuItemProperties.Click += new System.EventHandler(this.menuItemProperties_Click);
            // 
            // menuItemPreCacheTiles
            // 
            this.menuItemPreCacheTiles.Index = -1;
            resources.ApplyResources(this.menuItemPreCacheTiles, "menuItemPreCacheTiles");
            this.menuItemPreCacheTiles.Click += new System.EventHandler(this.menuItemPreCacheTiles_Click);
            // 
            // contextMenuRightClickDrag
            // 
            this.contextMenuRightClickDrag.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemCopyHere,
            this.menuItemMoveHere,
            this.menuItemDivider,
            this.menuItemCancel});
            // 
            // menuItemCopyHere
            // 
            this.menuItemCopyHere.Index = 0;
            resources.ApplyResources(this.menuItemCopyHere, "menuItemCopyHere");
            this.menuItemCopyHere.Click += new System.EventHandler(this.menuItemCopyHere_Click);
            // 
            // menuItemMoveHere
            // 
            this.menuItemMoveHere.DefaultItem = true;
            this.menuItemMoveHere.Index = 1;
            resources.ApplyResources(this.menuItemMoveHere, "menuItemMoveHere");
            this.menuItemMoveHere.Click += new System.EventHandler(this.menuItemMove_Click);
            // 
            // menuItemDivider
            // 
            this.menuItemDivider.Index = 2;
            resources.ApplyResources(this.menuItemDivider, "menuItemDivider");
            // 
            // menuItemCancel
            // 
            this.menuItemCancel.Index = 3;
            resources.ApplyResources(this.menuItemCancel, "menuItemCancel");
            this.menuItemCancel.Click += new System.EventHandler(this.menuItemCancel_Click);
            // 
            // toolBar1
            // 
            resources.ApplyResources(this.toolBar1, "toolBar1");
            this.toolBar1.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.toolBarButtonRefresh,
            this.toolBarButtonProperties,
            this.toolBarButtonSortBy});
            this.toolBar1.Divider = false;
            this.toolBar1.ImageList = this.imageList2;
            this.toolBar1.Name = "toolBar1";
            this.toolBar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar1_ButtonClick);
            // 
            // toolBarButtonRefresh
            // 
            resources.ApplyResources(this.toolBarButtonRefresh, "toolBarButtonRefresh");
            this.toolBarButtonRefresh.Name = "toolBarButtonRefresh";
            // 
            // toolBarButtonProperties
            // 
            resources.ApplyResources(this.toolBarButtonProperties, "toolBarButtonProperties");
            this.toolBarButtonProperties.Name = "toolBarButtonProperties";
            // 
            // toolBarButtonSortBy
            // 
            this.toolBarButtonSortBy.DropDownMenu = this.contextMenuSortBy;
            resources.ApplyResources(this.toolBarButtonSortBy, "toolBarButtonSortBy");
            this.toolBarButtonSortBy.Name = "toolBarButtonSortBy";
            this.toolBarButtonSortBy.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
            // 
            // contextMenuSortBy
            // 
            this.contextMenuSortBy.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemName,
            this.menuItemType});
            // 
            // menuItemName
            // 
            this.menuItemName.Checked = true;
            this.menuItemName.Index = 0;
            resources.ApplyResources(this.menuItemName, "menuItemName");
            this.menuItemName.Click += new System.EventHandler(this.menuItemName_Click);
            // 
            // menuItemType
            // 
            this.menuItemType.Index = 1;
            resources.ApplyResources(this.menuItemType, "menuItemType");
            this.menuItemType.Click += new System.EventHandler(this.menuItemType_Click);
            // 
            // imageList2
            // 
            this.imageList2.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList2.ImageStream")));
            this.imageList2.TransparentColor = System.Drawing.Color.Silver;
            this.imageList2.Images.SetKeyName(0, "refresh.png");
            this.imageList2.Images.SetKeyName(1, "properties.png");
            this.imageList2.Images.SetKeyName(2, "sort_by_type.png");
            // 
            // captionBar1
            // 
            resources.ApplyResources(this.captionBar1, "captionBar1");
            this.captionBar1.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.captionBar1.HelpButtonVisible = true;
            this.captionBar1.HelpNamespace = null;
            this.captionBar1.Name = "captionBar1";
            this.captionBar1.HelpButtonClick += new EventHandler(this.captionBar1_HelpButtonClick);
            // 
            // SiteExplorer
            // 
            this.Controls.Add(this.captionBar1);
            this.Controls.Add(this.treeViewRepository);
            this.Controls.Add(this.toolBar1);
            this.Name = "SiteExplorer";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

#region windows member data
        /// <summary>
        /// Set in Dispose so BeforeExpand stops making server calls.
        /// </summary>
        bool disposing = false;
        /// <summary>
        /// Backing field for MouseButton.
        /// </summary>
        private MouseButtons mouseButton;
        /// <summary>
        /// Set by a slow second click on the selected node; a double-click clears it before the
        /// timer fires.
        /// </summary>
        private bool editIsPending;

        /// <summary>
        /// Makes the mouse-up that follows a double-click skip arming a rename.
        /// </summary>
        private bool ignoreNextMouseUp;
        /// <summary>
        /// Pending local cut or copy, or null; ResetLocalClipboard clears it and restores node
        /// styling.
        /// </summary>
        private TransferData activeCopyData;

        /// <summary>
        /// Whether droppable files are on the system clipboard while connected; updated on
        /// connection changes and clipboard changes.
        /// </summary>
        private bool canPasteFromClipboard;
        /// <summary>
        /// Backing field for CurrentDragOp.
        /// </summary>
        private DragEventArgs currentDragOp;
        /// <summary>
        /// Selection saved when an internal drag enters the tree; null for shell file drags.
        /// </summary>
        private TreeNode origSelectedNode;
        private ArrayList origSelectedNodes;

        /// <summary>
        /// When the drag cursor started hovering over prevNode.
        /// </summary>
        private DateTime hoverStart = DateTime.Now;
#endregion
    }
}
