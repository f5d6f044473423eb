/*
 * Shows a read-only tree of the plug-ins the application has loaded, for an options dialog. The
 * constructor hooks Load and ActivatedFirstTime, then builds the controls. Load sets captions and
 * help. The first activation calls ShowPlugIns. ShowPlugIns nests application plug-ins, then each
 * document's plug-ins and each of its dialogs' plug-ins, under one root. AddInfo turns every
 * plug-in into a node with eight detail children.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.TbpReader;

namespace Autodesk.Map.IM.Forms.Basis
{
	
	public class OptionPagePlugIns : OptionPages.ApplicationOptionPage
	{
		
		[AccessedThroughProperty("LabelDescription")]
		private Label _LabelDescription;
		
		[AccessedThroughProperty("GroupBoxMain")]
		private GroupBox _GroupBoxMain;
		
		[AccessedThroughProperty("TreePlugIns")]
		private TreeView _TreePlugIns;
		
		internal virtual Label LabelDescription
		{
			get
			{
				return _LabelDescription;
			}
			[MethodImpl(MethodImplOptions.Synchronized)] set
			{
				_LabelDescription = value;
			}
		}
		
		internal virtual GroupBox GroupBoxMain
		{
			get
			{
				return _GroupBoxMain;
			}
			[MethodImpl(MethodImplOptions.Synchronized)] set
			{
				_GroupBoxMain = value;
			}
		}
		
		internal virtual TreeView TreePlugIns
		{
			get
			{
				return _TreePlugIns;
			}
			[MethodImpl(MethodImplOptions.Synchronized)] set
			{
				_TreePlugIns = value;
			}
		}
		
		/// <summary>
		/// Owned by the page from construction and inserted by ShowPlugIns, so once filled the tree
		/// is never empty and later fills are skipped.
		/// </summary>
		private TreeNode rootNode = new TreeNode();
		
		private TreeNode mPlugInListNode;
		
		private bool mInited;
		
		// The page's constructor, which the file lacked: the options dialog makes the page through it.
		public OptionPagePlugIns()
		{
			// Both handlers are attached before InitializeComponent, so they are in place before
			// the page can load or be activated.
			base.Load += OptionPagePlugIns_Load;
			base.ActivatedFirstTime += OptionPagePlugIns_ActivatedFirstTime;
			InitializeComponent();
		}
		
		private void InitializeComponent()
		{
			global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(global::Autodesk.Map.IM.Forms.Basis.OptionPagePlugIns));
			TreePlugIns = new TreeView();
			LabelDescription = new Label();
			GroupBoxMain = new GroupBox();
			// 
			// TreePlugIns
			// 
			resources.ApplyResources(this.TreePlugIns, "TreePlugIns");
			this.TreePlugIns.MenuFilter = ((global::System.Collections.Hashtable)(resources.GetObject("TreePlugIns.MenuFilter")));
			this.TreePlugIns.ShowPictures = false;
			// 
			// LabelDescription
			// 
			resources.ApplyResources(this.LabelDescription, "LabelDescription");
			// 
			// GroupBoxMain
			// 
			this.GroupBoxMain.Controls.Add(this.TreePlugIns);
			this.GroupBoxMain.Controls.Add(this.LabelDescription);
			this.GroupBoxMain.Dock = global::System.Windows.Forms.DockStyle.Fill;
			resources.ApplyResources(this.GroupBoxMain, "GroupBoxMain");
			// 
			// OptionPagePlugIns
			//
			this.ContainerName = "OptionPagePlugIns";
			this.Controls.Add(this.GroupBoxMain);
			resources.ApplyResources(this, "$this");
		}
		
		private void OptionPagePlugIns_Load(object sender, EventArgs e)
		{
			this.ReLayoutUnderHiPPI();

			// Only in the desktop client does the wrapped control expose a WinForms TreeView; its
			// ImageList is cleared there so nodes draw without images.
			if (this.IsDesktop)
			{
				((global::System.Windows.Forms.TreeView)this.TreePlugIns.Desktop).ImageList = null;
			}

			this.Text = Basis.My.Resources.Resources.OptionPagePlugIns_Text;
			// The group box caption repeats the page title, so both follow the same resource
			// string.
			this.GroupBoxMain.Text = this.Text;
			
			// One resource string serves as both the help context and the help URL.
			this.HelpContext = Basis.My.Resources.Resources.help_OptionsPagePlugIns;
			this.HelpUrl = Basis.My.Resources.Resources.help_OptionsPagePlugIns;
		}
		
		private void OptionPagePlugIns_ActivatedFirstTime(object sender, EventArgs e)
		{
			this.ShowPlugIns();
		}
		
		private void ShowPlugIns()
		{
			// This guard makes the fill run once. A second activation finds the root already
			// present and returns, so the Clear below only ever runs on an empty tree.
			if (this.TreePlugIns.Nodes.Count > 0)
			{
				return;
			}
			this.TreePlugIns.Nodes.Clear();
			// The one root node, made with the page, is added and filled here.
			this.TreePlugIns.Nodes.Add(this.rootNode);
			this.rootNode.Text = Basis.My.Resources.Resources.NodeTextPlugIns;
			TreeNode ApplicationNode = new TreeNode();
			this.rootNode.Nodes.Add(ApplicationNode);
			ApplicationNode.Text = Basis.My.Resources.Resources.NodeTextApplication;
			foreach (PlugIn item in this.Application.PlugIns)
			{
				TreeNode node = new TreeNode();
				this.AddInfo(node, item);
				ApplicationNode.Nodes.Add(node);
			}
			ApplicationNode.Expanded = true;
			// Each open document gets its own branch, captioned by formatting the document name
			// into the NodeTextIndustryModel resource.
			foreach (Document doc in this.Application.Documents)
			{
				TreeNode DocumentNode = new TreeNode();
				this.rootNode.Nodes.Add(DocumentNode);
				DocumentNode.Text = string.Format(Basis.My.Resources.Resources.NodeTextIndustryModel, doc.Name);
				foreach (PlugIn plugIn in doc.PlugIns)
				{
					TreeNode plugInNode = new TreeNode();
					DocumentNode.Nodes.Add(plugInNode);
					this.AddInfo(plugInNode, plugIn);
				}
				DocumentNode.Expanded = true;
				// The Dialogs node is added after the document's plug-ins and is created even when
				// the document has no dialogs.
				TreeNode DialogsNode = new TreeNode();
				DocumentNode.Nodes.Add(DialogsNode);
				DialogsNode.Text = Basis.My.Resources.Resources.NodeTextDialogs;
				foreach (Dialog dialog in doc.Dialogs)
				{
					TreeNode DialogNode = new TreeNode();
					DialogsNode.Nodes.Add(DialogNode);
					DialogNode.Text = string.Format(Basis.My.Resources.Resources.NodeTextDialog, dialog.Name);
					foreach (PlugIn plugIn in dialog.PlugIns)
					{
						TreeNode plugInNode = new TreeNode();
						DialogNode.Nodes.Add(plugInNode);
						this.AddInfo(plugInNode, plugIn);
					}
				}
			}
			this.rootNode.Expanded = true;
			this.TreePlugIns.Refresh();
		}
		
		/// <summary>
		/// Captions newNode as namespace, class and company, then appends eight detail nodes in a
		/// fixed order, from assembly to company, each formatted from its own resource string.
		/// </summary>
		private void AddInfo(TreeNode newNode, PlugIn item)
		{
			TreeNode AssemblyNode = new TreeNode();
			TreeNode NamespaceNode = new TreeNode();
			TreeNode ClassNode = new TreeNode();
			TreeNode PlugInTypeNode = new TreeNode();
			TreeNode PriorityNode = new TreeNode();
			TreeNode DocumentKeyNode = new TreeNode();
			TreeNode NameNode = new TreeNode();
			TreeNode CompanyNode = new TreeNode();
			newNode.Text = string.Format(Basis.My.Resources.Resources.NodeTextTechnicalPlugInRepresentation, item.ClassNamespace, item.ClassName, item.Company);
			AssemblyNode.Text = string.Format(Basis.My.Resources.Resources.NodeTextPlugInAssembly, item.AssemblyName);
			NamespaceNode.Text = string.Format(Basis.My.Resources.Resources.NodeTextPlugInNamespace, item.ClassNamespace);
			ClassNode.Text = string.Format(Basis.My.Resources.Resources.NodeTextPlugInClass, item.ClassName);
			// Enum.GetName turns the PlugInType value into its member name. An undefined value
			// gives null, which string.Format renders as empty text.
			PlugInTypeNode.Text = string.Format(Basis.My.Resources.Resources.NodeTextPlugInType, Enum.GetName(typeof(global::Autodesk.Map.IM.TbpReader.PlugInType), item.PlugInType));
			PriorityNode.Text = string.Format(Basis.My.Resources.Resources.NodeTextPlugInPriority, item.Priority);
			DocumentKeyNode.Text = string.Format(Basis.My.Resources.Resources.NodeTextPlugInDocumentKey, item.DocumentKey);
			NameNode.Text = string.Format(Basis.My.Resources.Resources.NodeTextPlugInName, item.Name);
			CompanyNode.Text = string.Format(Basis.My.Resources.Resources.NodeTextPlugInCompany, item.Company);
			newNode.Nodes.Add(AssemblyNode);
			newNode.Nodes.Add(NamespaceNode);
			newNode.Nodes.Add(ClassNode);
			newNode.Nodes.Add(PlugInTypeNode);
			newNode.Nodes.Add(PriorityNode);
			newNode.Nodes.Add(DocumentKeyNode);
			newNode.Nodes.Add(NameNode);
			newNode.Nodes.Add(CompanyNode);
		}
	}
}
