/*
 * Modal folder browser over the unmanaged-data folders of a site connection, shown as a lazily
 * loaded tree. The constructor clears the connection's cache, builds the root node and stores the
 * path to preselect; on Load that path is walked and selected, and OK turns the selected node back
 * into a path in FolderPath. Folders with subfolders get an empty-text placeholder child so they
 * show an expand sign; expanding swaps it for real children, and collapsing discards them and
 * restores it. Code that expands or sorts programmatically first unhooks the expand and collapse
 * handlers, so those calls do not reload nodes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Autodesk.MisaLor.Studio.Site.UI {
	public class UnmanagedDataFolderSelector : System.Windows.Forms.Form {
		private System.Windows.Forms.TreeView treeView1;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.HelpProvider helpProvider;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Server path of the tree's root; while null, RefreshTree leaves the tree untouched.
		/// </summary>
		private string rootFolder;
		private string selectedPath;
		private SiteExplorer siteExplorer;
		private string folderPath;
		/// <summary>
		/// Cursor saved by StartWaitCursor for EndWaitCursor to restore.
		/// </summary>
		private Cursor activeCursor;

		public UnmanagedDataFolderSelector(
			SiteExplorer siteExplorer,
			string rootFolder,
			string selectedPath
		) {
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Must come before SetRootFolder, because RefreshTree reads
			// SiteExplorer.SiteConnection; the cache is cleared first so the tree is built from
			// fresh server data.
			this.SiteExplorer  = siteExplorer;
			this.SiteExplorer.SiteConnection.ClearUnmanagedDataCache();
			SetRootFolder( rootFolder );
			// Only stored here; the tree is expanded to this path in the Load handler.
			SelectedPath = selectedPath;

			helpProvider.HelpNamespace = SiteExplorer.HelpNamespace;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing )	{
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UnmanagedDataFolderSelector));

			this.treeView1 = new System.Windows.Forms.TreeView();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.helpProvider = new System.Windows.Forms.HelpProvider();

			this.SuspendLayout();

			resources.ApplyResources(this.treeView1, "treeView1");
			this.treeView1.ImageList = this.imageList1;
			this.treeView1.ItemHeight = 16;
			this.treeView1.Name = "treeView1";
			this.helpProvider.SetShowHelp(this.treeView1, ((bool)(resources.GetObject("treeView1.ShowHelp"))));
			this.treeView1.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView1_BeforeExpand);
			this.treeView1.BeforeCollapse += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView1_BeforeCollapse);
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.FromArgb(((System.Byte)(239)), ((System.Byte)(237)), ((System.Byte)(222)));
			this.imageList1.Images.SetKeyName(0, "site.png");
			this.imageList1.Images.SetKeyName(1, "folder.png");
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Name = "buttonCancel";
			this.helpProvider.SetShowHelp(this.buttonCancel, ((bool)(resources.GetObject("buttonCancel.ShowHelp"))));
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			resources.ApplyResources(this.buttonOK, "buttonOK");
			this.buttonOK.BackColor = System.Drawing.SystemColors.Control;
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Name = "buttonOK";
			this.helpProvider.SetShowHelp(this.buttonOK, ((bool)(resources.GetObject("buttonOK.ShowHelp"))));
			this.buttonOK.UseVisualStyleBackColor = false;
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			this.AcceptButton = this.buttonOK;
			resources.ApplyResources(this, "$this");
			this.CancelButton = this.buttonCancel;
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.treeView1);
			this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "UnmanagedDataFolderSelector";
			this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.BrowseForFolder_Load);
			this.ResumeLayout(false);
		}

		private string RootFolder {
			get {
				return rootFolder;
			}
		}

		[DefaultValue( null ), Browsable( false )]
		public string SelectedPath {
			set {
				this.selectedPath	= value;
			}
			get {
				return selectedPath;
			}
		}

		[DefaultValue( null ),Browsable( false )]
		public SiteExplorer SiteExplorer {
			set {
				this.siteExplorer	= value;
			}
			get {
				return siteExplorer;
			}
		}

		public void SetRootFolder( string rootFolder) {
			this.rootFolder = rootFolder;
			// Emptying the tree makes RefreshTree take its build-from-scratch branch instead of
			// the incremental refresh.
			treeView1.Nodes.Clear();
			RefreshTree();
		}

		[DefaultValue( null ),Browsable( false )]
		public string FolderPath {
			set {
				this.folderPath	= value;
			}
			get {
				return folderPath;
			}
		}

		public void RefreshTree() {
			if ( rootFolder == null ) {
				return;
			}

			UnmanagedDataFolderInfo rootFolderInfo = SiteExplorer.SiteConnection.NewUnmanagedDataFolderInfo( rootFolder );

			// handle the case of the specifed root folder having been deleted
			//
			if ( rootFolderInfo.Exists == false ) {
				return;
			}

			// When the tree is empty create the nodes.
			// Otherwise simply refresh any expanded nodes to minimize flickering and scroll jumping.
			//
			if ( treeView1.Nodes.Count == 0 ) {
				// The root shows a localized caption, not a folder name; NodeToPath stops before
				// the root, so this text never appears in paths.
				string nodeText = SiteLocalizedStrings.GetString("UnmanagedDataFileSelector.RootLookinItemName" );
				TreeNode rootNode = new TreeNode( nodeText, 0, 0);
				treeView1.Nodes.Add( rootNode );
				AddDummyNode( rootNode, rootFolderInfo );
				// The handlers are still hooked at this point, so this fires
				// treeView1_BeforeExpand, which replaces the placeholder with the root's real
				// subfolders.
				rootNode.Expand();
			} else {
				TreeNode rootNode = treeView1.Nodes[0];
				RefreshFolder( rootNode, rootFolderInfo );
			}

			// Detached so that re-expanding the root after the sort does not reload its children
			// and collapse every expanded descendant.
			treeView1.BeforeCollapse -= new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView1_BeforeCollapse);
			treeView1.BeforeExpand -= new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView1_BeforeExpand);
			try {
				treeView1.Sort();
				treeView1.Nodes[0].Expand();
			}
			finally {
				treeView1.BeforeCollapse += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView1_BeforeCollapse);
				treeView1.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView1_BeforeExpand);
			}
		}
		/// <summary>
		/// Reconciles an expanded node's children with the server, recursively. Children whose
		/// folders are gone are removed, surviving children are refreshed in turn, and subfolders
		/// without a matching node are added. Collapsed nodes are skipped, since they hold at most
		/// a placeholder and reload when expanded.
		/// </summary>
		private void RefreshFolder( TreeNode folderNode, UnmanagedDataFolderInfo folderInfo ) {

			if ( folderNode.IsExpanded == false ) {
				return;
			}

			// first discard those child nodes that don't exist on the server anymore
			//
			TreeNode[] oldNodes = new TreeNode[ folderNode.Nodes.Count ];
			// Copied to an array because removing nodes inside the loop would change the
			// collection being iterated.
			folderNode.Nodes.CopyTo( oldNodes, 0 );
			foreach( TreeNode oldNode in oldNodes ) {
				UnmanagedDataFolderInfo oldNodeFolderInfo = SiteExplorer.SiteConnection.NewUnmanagedDataFolderInfo( NodeToPath( oldNode ) );

				if ( oldNodeFolderInfo.Exists == false ) {
					oldNode.Remove();
				} else {
					RefreshFolder( oldNode, oldNodeFolderInfo );
				}
			}

			// then insert the new nodes
			//
			foreach ( UnmanagedDataFolderInfo subFolderInfo in folderInfo.GetFolders() ) {

				// check if the node already exists
				TreeNode curNode = FindNode( folderNode, subFolderInfo.Name, (ResourceType)(-1) );

				if ( curNode == null ) {
					TreeNode subFolderNode = NewTreeNode( subFolderInfo );
					// Inserted at position 0; the Sort in RefreshTree puts it into order
					// afterwards.
					folderNode.Nodes.Insert( 0, subFolderNode );
					AddDummyNode( subFolderNode, subFolderInfo );
				}
			}
		}

		private void RemoveSubNodes( TreeNode node ) {
			while ( node.Nodes.Count > 0 ) {
				node.FirstNode.Remove();
			}
		}

		private void StartWaitCursor() {
			this.activeCursor	= this.TopLevelControl.Cursor;
			this.TopLevelControl.Cursor	= Cursors.WaitCursor;

		}

		private void EndWaitCursor() {
			this.TopLevelControl.Cursor	= this.activeCursor;
		}


		// traverses the tree and returns the node for the path
		// used to expand the tree during initialization
		private TreeNode ExpandPathToNode(string path) {
			StartWaitCursor();
			try {
				treeView1.BeforeCollapse -= new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView1_BeforeCollapse);
				treeView1.BeforeExpand -= new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView1_BeforeExpand);

				TreeNode curNode = treeView1.Nodes[0];

				// strip the prefix up to and including "//"
				//
				int postFixPos	= path.IndexOf( "//" ) +2;
				string newPath	= path;

				if ( postFixPos > 1 && postFixPos < path.Length ) {
					newPath	= path.Substring( postFixPos, path.Length - postFixPos );
				}

				// Each segment is matched against the children of the node found so far, starting
				// with the root's children; the root caption itself is never part of the path.
				string[] names	= newPath.Split("/".ToCharArray());

				foreach ( string nodeName in names) {
					// in some cases the path may start with '/'
					//
					if ( nodeName == "" || nodeName == "/" ) {
						continue;
					}

					// find matching node and
					foreach ( TreeNode subNode in curNode.Nodes ) {
						if ( subNode.Text == nodeName ) {
							curNode = subNode;

							// before traversing the found node we must force tree population
							// to make its subnodes available
							//
							curNode.Expand();
							// The handlers are detached, so Expand loads nothing; the placeholder
							// is removed and the subfolders are loaded here directly.
							RemoveDummyNode( curNode );

							UnmanagedDataFolderInfo folderInfo = this.SiteExplorer.SiteConnection.NewUnmanagedDataFolderInfo( NodeToPath( curNode ) );
							AddSubFolders( folderInfo, curNode );
							// AddSubFolders re-hooks the handlers in its finally block, so they
							// are detached again before the next segment is expanded.
							treeView1.BeforeCollapse -= new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView1_BeforeCollapse);
							treeView1.BeforeExpand -= new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView1_BeforeExpand);
							break;
						}
					}

					// if node with matching hasn't been found - the path isn'e valid
					if ( curNode.Text != nodeName ) {
						curNode = null;
						break;
					}
				}
				return curNode;
			} finally {
				treeView1.BeforeCollapse += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView1_BeforeCollapse);
				treeView1.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView1_BeforeExpand);
				EndWaitCursor();
			}
		}

		// returns a fully qualified path for the given node
		private string NodeToPath(TreeNode node) {
			// the procedure isn't very efficient but since it's used interactively can be left this way for now
			//
			string nodeFilePath = "";

			while( node.Parent != null ) {
				nodeFilePath = node.Text + "/" + nodeFilePath;
				node		 = node.Parent;
			}

			// Example: for node "b" under "a" under "lib", the loop builds "lib/a/b/",
			// slashPosition is 3, and the result is "[lib]a/b/". A first-level node "lib" gives
			// "[lib]", and the root gives "".
			int slashPosition = nodeFilePath.IndexOf("/");

			// check if the path ismultitiered - add the [Library] prefix
			// info about the library taken from the first node
			//
			if (slashPosition > 0 && slashPosition < nodeFilePath.Length) {
				string path =  nodeFilePath.Length > slashPosition +1 ? nodeFilePath.Substring( slashPosition + 1 ) : "";
				nodeFilePath = "[" + nodeFilePath.Substring( 0, slashPosition ) + "]" + path;
			}

			return nodeFilePath;
		}

		/// <summary>
		/// Matches on text and on the boxed ResourceType tag; every node this form creates, except
		/// the root, is tagged (ResourceType)(-1).
		/// </summary>
		private TreeNode FindNode( TreeNode node, string nodeText, ResourceType resourceType ) {
			foreach ( TreeNode child in node.Nodes ) {
				if ( child.Text == nodeText && (ResourceType)child.Tag == resourceType) {
					return child;
				}
			}
			return null;
		}


		/// <summary>
		/// Replaces the node's children with one node per subfolder, each with its own placeholder
		/// when needed. It then sorts the tree and expands the node with the handlers detached,
		/// because this runs from BeforeExpand and expanding there would fire BeforeExpand again.
		/// </summary>
		private void AddSubFolders( UnmanagedDataFolderInfo folderInfo, TreeNode node ) {
			RemoveSubNodes( node );

			foreach ( UnmanagedDataFolderInfo subFolderInfo in folderInfo.GetFolders() ) {
				TreeNode subFolderNode = NewTreeNode( subFolderInfo );
				node.Nodes.Add( subFolderNode );
				AddDummyNode( subFolderNode, subFolderInfo );
			}

			treeView1.BeforeCollapse -= new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView1_BeforeCollapse);
			treeView1.BeforeExpand -= new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView1_BeforeExpand);
			try {
				treeView1.Sort();
				node.Expand();
			}
			finally {
				treeView1.BeforeCollapse += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView1_BeforeCollapse);
				treeView1.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView1_BeforeExpand);
			}
		}

		private TreeNode NewTreeNode( UnmanagedDataFolderInfo folderInfo ) {
			// Image index 1 is the entry keyed "folder.png".
			TreeNode node = new TreeNode( folderInfo.Name, 1, 1 );
			node.Tag = (ResourceType)(-1);

			return node;
		}

		private void AddDummyNode( TreeNode folderNode, UnmanagedDataFolderInfo folderInfo ) {
			// A folder with no subfolders gets no placeholder and so shows no expand sign.
			if ( folderInfo.FolderCount > 0 ) {
				int index			= SiteExplorer.ImageIndexFromIconType( IconType.Folder );
				TreeNode dummyNode	= new TreeNode( "", index, index);
				dummyNode.Tag		= (ResourceType)(-1);
				folderNode.Nodes.Add( dummyNode );
			}
		}

		private void RemoveDummyNode( TreeNode folderNode ) {
			// The placeholder is recognised only by its empty text, so a node whose children are
			// already loaded keeps them.
			if ( folderNode.Nodes.Count == 1 && folderNode.Nodes[0].Text == "" ) {
				folderNode.Nodes.Clear();
			}
		}

		/// <summary>
		/// Reloads the children from the server on every expansion. Errors are reported but do not
		/// cancel the expansion.
		/// </summary>
		private void treeView1_BeforeExpand(object sender, System.Windows.Forms.TreeViewCancelEventArgs e) {
			StartWaitCursor();
			try {
				RemoveDummyNode( e.Node );
				UnmanagedDataFolderInfo folderInfo =  SiteExplorer.SiteConnection.NewUnmanagedDataFolderInfo( NodeToPath( e.Node ) );
				AddSubFolders( folderInfo, e.Node );
			} catch ( Exception ex ) {
				HandleError( ex );
			} finally {
				EndWaitCursor();
			}
		}

		private void treeView1_BeforeCollapse(object sender, System.Windows.Forms.TreeViewCancelEventArgs e) {
			StartWaitCursor();
			try {
				// Discards the loaded children so the next expansion fetches fresh data; a
				// placeholder is added back only if the folder still has subfolders.
				RemoveSubNodes( e.Node );
				UnmanagedDataFolderInfo folderInfo =  SiteExplorer.SiteConnection.NewUnmanagedDataFolderInfo( NodeToPath( e.Node ) );
				AddDummyNode( e.Node, folderInfo );
			} catch ( Exception ex ) {
				HandleError( ex );
			} finally {
				EndWaitCursor();
			}
		}

		private void buttonOK_Click(object sender, System.EventArgs e){
			try {
				TreeNode selectedNode = treeView1.SelectedNode;
				if ( selectedNode != null ) {
					// Selecting the root node gives an empty FolderPath, because NodeToPath leaves
					// the root out.
					FolderPath		= NodeToPath( selectedNode );
					DialogResult	= DialogResult.OK;
				}
				Close();
			}
			catch (Exception ex) {
				HandleError( ex );
			}
		}

		private void buttonCancel_Click(object sender, System.EventArgs e) {
			DialogResult = DialogResult.Cancel;
			Close();
		}

		/// <summary>
		/// Runs once the form loads, after the constructor has built the root, so the stored path
		/// can be walked. An unmatched path leaves the tree with no selection.
		/// </summary>
		private void BrowseForFolder_Load(object sender, System.EventArgs e) {
			try {
				if ( SelectedPath != null ) {
					TreeNode node	= ExpandPathToNode( SelectedPath );
					treeView1.SelectedNode	= node;
				}
			}
			catch (Exception ex) {
				HandleError( ex );
			}
		}

		private void HandleError( Exception e ) {
			// Passes this form and the exception to SiteExplorer.HandleError.
			SiteExplorer.HandleError( this, e );
		}
	}
}
