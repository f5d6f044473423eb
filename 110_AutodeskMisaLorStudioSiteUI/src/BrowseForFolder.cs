/*
 * Shows a folder picker dialog that loads a site's folder hierarchy into a tree view on demand
 * through SiteExplorer.SiteConnection, and also defines a small event-args type carrying file
 * paths. SetRootFolder clears the tree and calls RefreshTree, which adds the root node with a
 * blank placeholder child when the root has subfolders. Expanding a node swaps that placeholder
 * for its real subfolders, and collapsing drops them and restores the placeholder. On load, a
 * preset SelectedPath is walked segment by segment to expand and select its node, and OK turns the
 * selected node back into a folder path in FolderPath. SiteExplorer must be set before
 * SetRootFolder is called or the form is shown, since every folder lookup and error report goes
 * through it.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Resources;


namespace Autodesk.MisaLor.Studio.Site.UI
{
	/// <summary>
	/// Summary description for BrowseForFolder.
	/// </summary>
	public class BrowseForFolder : System.Windows.Forms.Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.TreeView treeView1;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.HelpProvider helpProvider;
		/// <summary>
		/// Real path of the tree's root; the root node may show rootFolderText instead, which
		/// NodeToPath swaps back to this value.
		/// </summary>
		private string rootFolder;
		private string rootFolderText;
		/// <summary>
		/// Path to reveal and select when the form loads; folderPath holds the path chosen with OK.
		/// </summary>
		private string selectedPath;
		private SiteExplorer		siteExplorer;
		private string              folderPath;

		public BrowseForFolder()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			this.helpProvider.HelpNamespace = SiteExplorer.HelpNamespace;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BrowseForFolder));
			this.treeView1 = new System.Windows.Forms.TreeView();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.helpProvider = new System.Windows.Forms.HelpProvider();
			this.SuspendLayout();
			// 
			// treeView1
			// 
			resources.ApplyResources(this.treeView1, "treeView1");
			this.treeView1.ImageList = this.imageList1;
			this.treeView1.ItemHeight = 16;
			this.treeView1.Name = "treeView1";
			this.helpProvider.SetShowHelp(this.treeView1, ((bool)(resources.GetObject("treeView1.ShowHelp"))));
			this.treeView1.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView1_BeforeExpand);
			this.treeView1.BeforeCollapse += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView1_BeforeCollapse);
			// 
			// imageList1
			// 
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.FromArgb(((System.Byte)(239)), ((System.Byte)(237)), ((System.Byte)(222)));
			this.imageList1.Images.SetKeyName(0, "site.png");
			this.imageList1.Images.SetKeyName(1, "folder.png");
			// 
			// buttonCancel
			// 
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Name = "buttonCancel";
			this.helpProvider.SetShowHelp(this.buttonCancel, ((bool)(resources.GetObject("buttonCancel.ShowHelp"))));
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// buttonOK
			// 
			resources.ApplyResources(this.buttonOK, "buttonOK");
			this.buttonOK.BackColor = System.Drawing.SystemColors.Control;
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Name = "buttonOK";
			this.helpProvider.SetShowHelp(this.buttonOK, ((bool)(resources.GetObject("buttonOK.ShowHelp"))));
			this.buttonOK.UseVisualStyleBackColor = false;
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// BrowseForFolder
			// 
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
			this.Name = "BrowseForFolder";
			this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.BrowseForFolder_Load);
			this.ResumeLayout(false);
		}
		#endregion

		[Browsable(false)]
		public string RootFolder
		{
			get
			{
				return this.rootFolder;
			}
		}

		[Browsable(false),
		 DefaultValue(null)]
		public string RootFolderText
		{
			get
			{
				return this.rootFolderText;
			}
			set
			{
				this.rootFolderText = value;
			}
		}

		[Browsable(false),
		 DefaultValue(null)]
		public string SelectedPath
		{
			get
			{
				return this.selectedPath;
			}
			set
			{
				this.selectedPath = value;
			}
		}

		[Browsable(false),
		 DefaultValue(null)]
		public SiteExplorer SiteExplorer
		{
			get
			{
				return this.siteExplorer;
			}
			set
			{
				this.siteExplorer = value;
			}
		}
		
		/// <summary>
		/// Clearing first makes RefreshTree take its empty-tree branch and build a fresh root node
		/// instead of refreshing the old one.
		/// </summary>
		public void SetRootFolder(string rootFolder)
		{
			this.rootFolder = rootFolder;
			this.treeView1.Nodes.Clear();
			this.RefreshTree();
		}
		
		[Browsable(false),
		 DefaultValue(null)]
		public string FolderPath
		{
			get
			{
				return this.folderPath;
			}
			set
			{
				this.folderPath = value;
			}
		}

		/// <summary>
		/// Builds the root node on the first call, or re-syncs already expanded branches on later
		/// calls. Returns without changes if the root path is null or empty, or reports that it
		/// does not exist.
		/// </summary>
		public void RefreshTree()
		{
			if (  (this.rootFolder == null)
				||(this.rootFolder.Length == 0 ))
			{
				return;
			}

			FolderInfo rootFolder = this.SiteExplorer.SiteConnection.NewFolderInfo(this.rootFolder);
			if (rootFolder.Exists == false)
			{
				return;
			}

			if (this.treeView1.Nodes.Count == 0)
			{
				// The root label falls back to the real root path when no display text is set.
				string text     = (this.rootFolderText == null || this.rootFolderText == string.Empty ) ? this.rootFolder : this.rootFolderText;
				this.treeView1.Nodes.Add(new TreeNode(text, 0, 0));
				// Nodes[0] is the root.
				TreeNode rootNode = this.treeView1.Nodes[0];
				this.AddDummyNode(rootNode, rootFolder);
				// Expanding fires treeView1_BeforeExpand, which replaces the placeholder with the
				// root's real subfolders.
				rootNode.Expand();
				return;
			}

			TreeNode folderNode = this.treeView1.Nodes[0];
			this.RefreshFolder(folderNode, rootFolder);
		}

		/// <summary>
		/// Recursively syncs an expanded node with the site. Children whose paths no longer exist
		/// are removed, surviving children are refreshed in turn, and folders not yet shown are
		/// inserted at the top with a placeholder. Collapsed nodes are skipped, since their
		/// children are rebuilt when they open.
		/// </summary>
		private void RefreshFolder(TreeNode folderNode, FolderInfo folderInfo)
		{
			// Check if folder is expanded so we don't open a folder
			// that wasn't already opened.
			if (folderNode.IsExpanded == false)
			{
				return;
			}

			// Process the existing folders
			TreeNode[] existingNodes = new TreeNode[folderNode.Nodes.Count];
			// The loop runs over a copy because node.Remove() would otherwise change the
			// collection being enumerated.
			folderNode.Nodes.CopyTo(existingNodes, 0);
			foreach (TreeNode node in existingNodes)
			{
				FolderInfo childFolder = this.SiteExplorer.SiteConnection.NewFolderInfo( this.NodeToPath(node) );
				if (childFolder.Exists== false)
				{
					node.Remove();
					continue;
				}
				RefreshFolder(node, childFolder);
			}

			// Process the child folders, filtering out the ones already in the tree.
			foreach (FolderInfo childFolder in folderInfo.GetFolders())
			{
				// Folder nodes are all tagged (ResourceType)(-1), so matching on text plus that
				// tag finds folders that are already present.
				if ( this.FindNode(folderNode, childFolder.Name, (ResourceType)(-1) ) == null)
				{
					TreeNode newNode = new TreeNode(childFolder.Name,  1, 1);
					newNode.Tag = (ResourceType)(-1);
					folderNode.Nodes.Insert(0,newNode);
					this.AddDummyNode(newNode, childFolder );
				}
			}
			return;
		}

		/// <summary>
		/// Removes children one at a time from the front until none remain.
		/// </summary>
		private void RemoveSubNodes(TreeNode node)
		{
			while (node.Nodes.Count > 0)
			{
				node.FirstNode.Remove();
			}
			return;
		}

		private TreeNode ExpandPathToNode(string path)
		{
			TreeNode workingNode;
			try
			{
				// To much flickering if we don't remove these event handlers
				this.treeView1.BeforeCollapse -= new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView1_BeforeCollapse);
				// Expand() below would otherwise fire BeforeExpand and load each level a second
				// time. The finally block reattaches both handlers even if a lookup throws.
				this.treeView1.BeforeExpand   -= new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView1_BeforeExpand);
				// Get the fist name is the path, it should be the Site folder.
				workingNode = this.treeView1.Nodes[0];
				int siteIndex = path.IndexOf("//") + 2;
				string trimmedPath = path;
				if (siteIndex > -1 && siteIndex < path.Length)
				{
					trimmedPath = path.Substring(siteIndex, path.Length - siteIndex);
				}

				string[] names = trimmedPath.Split("/".ToCharArray() );

				foreach (string name in names)
				{
					// Skip empty strings or extra stray forward slashes
					if ( (name == "") || (name == "/") )
					{
						continue;
					}

					// foreach node in current node look for node.Text == name;
					foreach (TreeNode node in workingNode.Nodes)
					{
						if (node.Text == name)
						{
							// We found it, expand it, get its subnodes.
							workingNode = node;
							workingNode.Expand();
							this.RemoveDummyNode(workingNode);
							FolderInfo folderInfo = this.SiteExplorer.SiteConnection.NewFolderInfo(this.NodeToPath(workingNode));
							this.AddSubFolders(folderInfo, workingNode);
							break;
						}
					}
					// When no child matched, the inner loop leaves workingNode unchanged, so its
					// text differs from name and the walk ends with null.
					if (workingNode.Text != name)
					{
						workingNode = null;
						break;
					}
				}				
			}
			finally
			{
				// Add them back.
				this.treeView1.BeforeCollapse += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView1_BeforeCollapse);
				this.treeView1.BeforeExpand   += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView1_BeforeExpand);
			}

			return(workingNode);
		}

		/// <summary>
		/// Builds a path by joining node texts from the node up to the root with
		/// ResourcePath.Combine. When the root shows rootFolderText, the part up to and including
		/// that text is replaced by rootFolder. A leading '/' on the remainder is dropped if the
		/// new prefix already ends with "//".
		/// </summary>
		private string NodeToPath(TreeNode node)
		{
			string path = node.Text;
			while (  (node = node.Parent) != null)
			{
				path = ResourcePath.Combine( node.Text, path );
			}

			if (  (this.rootFolderText != null)
				&&(this.rootFolderText != string.Empty ))
			{
                // Found occurence of text.
				int index = path.IndexOf(this.rootFolderText);
				string prefixPath = path.Substring(0, index + this.rootFolderText.Length);
                // Replace text with real root.
				prefixPath = prefixPath.Replace(this.rootFolderText, this.rootFolder);
				// There should be no slash now.
				path = path.Substring(index + this.rootFolderText.Length);
				// Add back the slash
				if (   (path.Length > 0)
					&& (prefixPath.Length > 1)
					&& (path[0] == '/')
					&& (prefixPath.Substring(prefixPath.Length - 2) == "//") )
				{
					path = path.Substring(1, path.Length-1);
				}
				path = prefixPath + path;
			}
			return path;
		}

		/// <summary>
		/// Returns the first direct child whose text and tag both match, or null; grandchildren are
		/// not searched.
		/// </summary>
		private TreeNode FindNode(TreeNode node, string nodeText, ResourceType resourceType)
		{
			foreach (TreeNode child in node.Nodes)
			{
				if (   (child.Text == nodeText)
					&& ((ResourceType)child.Tag == resourceType ) )
				{
					return child;
				}
			}
			return null;
		}


		/// <summary>
		/// Adds the subfolders of the specifed folder to the node tree.
		/// </summary>
		/// <param name="folderInfo"></param>
		/// <param name="node"></param>
		private void AddSubFolders(FolderInfo folderInfo, TreeNode node)
		{
			// Remove all existing nodes so no dups.
			this.RemoveSubNodes(node);

			// Each subfolder gets its own placeholder only if it has subfolders, so only those
			// nodes show an expand box.
			foreach (FolderInfo folder in folderInfo.GetFolders())
			{
				TreeNode childNode = this.NewTreeNode(folder);
				node.Nodes.Add(childNode);
				this.AddDummyNode(childNode, folder);
			}
			return;
		}
		
		/// <summary>
		/// Folder nodes use image 1 of imageList1 and the folder tag; the root node uses image 0.
		/// </summary>
		private TreeNode NewTreeNode(FolderInfo folderInfo)
		{
			string name = folderInfo.Name;

			TreeNode newNode = new TreeNode(folderInfo.Name,  1, 1);
			newNode.Tag = (ResourceType)(-1);
			return newNode;
		}

		/// <summary>
		/// Adds a dummy node if the specified folder has child folders.
		/// </summary>
		/// <param name="folderInfo"></param>
		/// <param name="node"></param>
		private void AddDummyNode(TreeNode folderNode, FolderInfo folderInfo)
		{
			// Add dummy node if there are subfolders.
			if (folderInfo.FolderCount > 0)
			{
				int imageIndex = SiteExplorer.ImageIndexFromIconType(IconType.Folder);
				// Blank text is what marks this node as a placeholder; RemoveDummyNode recognizes
				// it by that text alone.
				TreeNode dummyNode = new TreeNode("", imageIndex, imageIndex );
				dummyNode.Tag = (ResourceType)(-1);
				folderNode.Nodes.Add(dummyNode);
			}
			return;
		}

		// Removes dummy node if it's the only subnode of folderNode.
		private void RemoveDummyNode(TreeNode folderNode)
		{
			// Clears only when the single child is blank, so a node that already holds real
			// folders is left intact.
			if ( (folderNode.Nodes.Count == 1) && (folderNode.Nodes[0].Text == "") )
			{
				folderNode.Nodes.Clear();
			}
			return;
		}

		/// <summary>
		/// Loads children each time a node opens; any error goes to HandleError instead of escaping
		/// the event.
		/// </summary>
		private void treeView1_BeforeExpand(object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
		{
			try
			{
				// Remove the dummy node
				this.RemoveDummyNode(e.Node);
				// Add the real nodes.
				FolderInfo folderInfo = this.SiteExplorer.SiteConnection.NewFolderInfo(this.NodeToPath(e.Node));
				this.AddSubFolders(folderInfo, e.Node);
			}
			catch (Exception exc)
			{
				this.HandleError(exc);
			}
			return;
		}

		/// <summary>
		/// Dropping the children on collapse means that reopening the node fetches its folders from
		/// the site again.
		/// </summary>
		private void treeView1_BeforeCollapse(object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
		{
			try
			{
				// Remove the folders.
				this.RemoveSubNodes(e.Node);
				// Add a dummy node.
				FolderInfo folderInfo = this.SiteExplorer.SiteConnection.NewFolderInfo(this.NodeToPath(e.Node));
				this.AddDummyNode(e.Node, folderInfo );
			}
			catch (Exception exc)
			{
				this.HandleError(exc);
			}
			return;
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			try
			{
				TreeNode selectedNode = this.treeView1.SelectedNode;
				if (selectedNode != null)
				{
				    this.FolderPath = this.NodeToPath(selectedNode);
					this.DialogResult = DialogResult.OK;
				}
				else
				{
					// DialogResult.None keeps the form open when nothing is selected, overriding
					// the button's own OK result.
					this.DialogResult = DialogResult.None;
					return;
				}
				this.Close();
			}
			catch (Exception exc)
			{
				this.HandleError(exc);
			}
			return;
		}

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		private void BrowseForFolder_Load(object sender, System.EventArgs e)
		{
			// If the folder is already selected then expand and make it visible.
			try
			{
				if (this.SelectedPath != null)
				{
					// ExpandPathToNode returns null when the path is not found, which leaves
					// nothing selected.
					TreeNode foundNode = this.ExpandPathToNode(this.SelectedPath);
					this.treeView1.SelectedNode = foundNode;
				}
			}
			catch (Exception exc)
			{
				this.HandleError(exc);
			}
			return;
		}

		private void HandleError(Exception e)
		{
			this.SiteExplorer.HandleError(this, e);
			return;
		}
	}

	/// <summary>
	/// Stores the array that is passed in as it is; FilePaths returns that same array.
	/// </summary>
	public class FilesReceivedEventArgs
	{
		private string [] filePaths;
		
		public FilesReceivedEventArgs(string [] filePaths)
		{
			this.filePaths = filePaths;
		}
		
		public string[] FilePaths
		{
			get { return filePaths; }
		}
	}
}
