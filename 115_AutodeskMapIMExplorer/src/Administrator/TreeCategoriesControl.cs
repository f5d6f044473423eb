/*
 * A Windows Forms control that shows the categories of a TreeExplorer as a TreeView under one root
 * node. Users can create, rename, delete and re-parent categories by menu, keyboard, label edit
 * and drag and drop. Setting Explorer hooks CategoryChanged to the category list's add, update and
 * remove events, so list changes rebuild the tree through RefreshTree and reselect the current
 * category. The selectedCategory field is shared by the property, the selection handlers and the
 * edit handlers, and SelectInTree maps it back to a node by equality. Explorer must be set before
 * RefreshTree or any menu, key or edit action, because these use it without a null check.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq.Expressions;
using System.Windows.Forms;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Explorer;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Util;
using Autodesk.Map.IM.Explorer.Properties;

namespace Autodesk.Map.IM.Explorer.Administrator
{
	public class TreeCategoriesControl : UserControl
	{
		#region Private and Internal Attributes
		private Autodesk.Map.IM.Data.Explorer.TreeExplorer explorer;
        /// <summary>
        /// The category last chosen in the tree or through SelectedCategory; it becomes null when
        /// the root node is selected, because the root's Tag is null.
        /// </summary>
        private Autodesk.Map.IM.Data.Explorer.TreeCategory selectedCategory;
		/// <summary>
		/// True while RefreshTree rebuilds the nodes, so that clearing and reselecting nodes is not
		/// reported through AfterSelect.
		/// </summary>
		private bool inRefresh = false;
		/// <summary>
		/// When true, CategoryChanged skips its rebuild; it is internal, so other code in the
		/// assembly can also suppress refreshes.
		/// </summary>
		internal bool NotRefresh = false;
		/// <summary>
		/// Set in BeforeSelect when the outgoing category is modified and the change was not
		/// cancelled; AfterSelect then rebuilds the tree so the node shows the saved state.
		/// </summary>
		private bool doRefreshInAfterSelect;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TreeView tvCategories;
		private ContextMenuStrip cmDefault;
		private ContextMenuStrip cmCategory;
		private ToolStripMenuItem miDeleteCategory;
		private ToolStripMenuItem miCreateCategory;
		#endregion

		#region Constructor, Dispose
		public TreeCategoriesControl()
		{
			InitializeComponent( );
			// The image indices set later from Picture.Root and Picture.Category index into this
			// list.
			tvCategories.ImageList = Autodesk.Map.IM.ImageResources.Tiff.
                TiffImageListProvider.GetImageList(false);
		}
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
                // Detaches from the explorer's list so it stops calling into a disposed control.
                if (this.explorer != null)
                {
                    this.explorer.Categories.AfterAdd -= new EventHandler<MetaDataList<TreeCategory>.MetaTableEventArgs>(this.CategoryChanged);
                    this.explorer.Categories.AfterUpdate -= new EventHandler<MetaDataList<TreeCategory>.MetaTableEventArgs>(this.CategoryChanged);
                    this.explorer.Categories.AfterRemove -= new EventHandler<MetaDataList<TreeCategory>.MetaTableEventArgs>(this.CategoryChanged);
                }

				if( components != null )
				{
					components.Dispose( );
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Public Properties
		public Autodesk.Map.IM.Data.Explorer.TreeExplorer Explorer
		{
			get{ return explorer; }
			set
			{
                // The old explorer is detached before the new one is attached. Setting the same
                // explorer twice therefore still leaves one handler per event, not two.
                if (this.explorer != null)
                {
                    this.explorer.Categories.AfterAdd -= new EventHandler<MetaDataList<TreeCategory>.MetaTableEventArgs>(this.CategoryChanged);
                    this.explorer.Categories.AfterUpdate -= new EventHandler<MetaDataList<TreeCategory>.MetaTableEventArgs>(this.CategoryChanged);
                    this.explorer.Categories.AfterRemove -= new EventHandler<MetaDataList<TreeCategory>.MetaTableEventArgs>(this.CategoryChanged);
                }

				explorer = value;

                if (this.explorer != null)
                {
                    this.explorer.Categories.AfterAdd += new EventHandler<MetaDataList<TreeCategory>.MetaTableEventArgs>(this.CategoryChanged);
                    this.explorer.Categories.AfterUpdate += new EventHandler<MetaDataList<TreeCategory>.MetaTableEventArgs>(this.CategoryChanged);
                    this.explorer.Categories.AfterRemove += new EventHandler<MetaDataList<TreeCategory>.MetaTableEventArgs>(this.CategoryChanged);
                }
			}
		}
		public Autodesk.Map.IM.Data.Explorer.TreeCategory SelectedCategory
		{
			get{ return selectedCategory; }
			set
			{
				// If no node carries this category, the tree selection is left as it was.
				selectedCategory = value;
				SelectInTree( );
			}
		}
		#endregion

		#region Public and Private Methods
		private bool SelectInTree( )
		{
			return SelectInTree( tvCategories.Nodes );
		}
		/// <summary>
		/// Searches depth first and selects the first node whose Tag equals selectedCategory. It
		/// returns false when nothing matches or when selectedCategory is null.
		/// </summary>
		private bool SelectInTree( TreeNodeCollection nodes )
		{
            if (selectedCategory != null)
            {
                foreach( TreeNode node in nodes )
				{
                    if( node.Tag != null && node.Tag is Autodesk.Map.IM.Data.Explorer.TreeCategory && ( node.Tag as Autodesk.Map.IM.Data.Explorer.TreeCategory ).Equals( selectedCategory ))
					{
						tvCategories.SelectedNode = node;
						return true;
					}
					else if( SelectInTree( node.Nodes ) )
					{
						return true;
					}
				}
			}
			return false;
		}
		/// <summary>
		/// Asks for confirmation, then removes the category and selects the one that moved into its
		/// index. Example: with A, B, C, deleting B (index 1) leaves a count of 2, which is greater
		/// than 1, so C is selected. Deleting C (index 2) leaves a count of 2, which is not greater
		/// than 2, so nothing is selected.
		/// </summary>
		private void DeleteCategory()
		{
			TreeNode selectedNode = tvCategories.SelectedNode;
            if (selectedNode != null && selectedNode.Tag is Autodesk.Map.IM.Data.Explorer.TreeCategory)
			{
				Autodesk.Map.IM.Data.Explorer.TreeCategory selectedCategory = selectedNode.Tag as Autodesk.Map.IM.Data.Explorer.TreeCategory;
				
                if( MessageBox.Show( string.Format( Resources.ReallyDeleteTheCategory, selectedCategory.Name ),
					Resources.Question,
					MessageBoxButtons.YesNo,
					MessageBoxIcon.Question ) == DialogResult.Yes )
				{
					try
					{
                        // The index must be read before Remove, while the category is still in the
                        // list.
                        int index = explorer.Categories.IndexOf(selectedCategory);
						selectedCategory.Collection.Reset( );
						explorer.Categories.Remove( selectedCategory );
						if( explorer.Categories.Count > index )
						{
							SelectedCategory = explorer.Categories[ index ];
						}
						else
						{
							SelectedCategory = null;
						}
						// Rebuilding after SelectedCategory is set lets RefreshTree find and
						// select the node of the chosen neighbour.
						RefreshTree( );
					}
					catch( Autodesk.Map.IM.Exception.IMException Exp )
					{
						MessageBox.Show( Exp.Message,
							Resources.Error,
							MessageBoxButtons.OK,
							MessageBoxIcon.Error );
					}
				}
			}
		}
		/// <summary>
		/// Rebuilds every node: the root first, then each category with no parent category, each
		/// with its children below it. Afterwards it reselects selectedCategory.
		/// </summary>
		public void RefreshTree( )
		{
			inRefresh = true;
			tvCategories.BeginUpdate( );
			tvCategories.Nodes.Clear( );
			TreeNode categoriesNode = new TreeNode( Resources.Categories );
			categoriesNode.ImageIndex = categoriesNode.SelectedImageIndex = (int)Picture.Root;
			tvCategories.Nodes.Add( categoriesNode );
			for( int catIndex = 0; catIndex < explorer.Categories.Count; catIndex++ )
			{
				Autodesk.Map.IM.Data.Explorer.TreeCategory category = explorer.Categories[catIndex];
				if( category.HasParentCategory == false )
				{
					PrintCategory( categoriesNode, category );
				}
			}
			categoriesNode.Expand( );
			tvCategories.EndUpdate( );
			// Falls back to the first category in list order only when the current category has no
			// node and no node is selected. With an empty list, nothing is selected.
			if( SelectInTree( ) == false && tvCategories.SelectedNode == null && explorer.Categories.Count > 0 )
			{
				SelectedCategory = explorer.Categories[ 0 ];
			}

			inRefresh = false;
		}
		/// <summary>
		/// Each node's Tag holds its category; the other handlers rely on this to tell category
		/// nodes from the root.
		/// </summary>
		private void PrintCategory( TreeNode parentNode, Autodesk.Map.IM.Data.Explorer.TreeCategory category )
		{
			TreeNode node = new TreeNode( category.Name );
			node.Tag = category;
			node.ImageIndex = node.SelectedImageIndex = (int)Picture.Category;
			parentNode.Nodes.Add( node );
			foreach( Autodesk.Map.IM.Data.Explorer.TreeCategory child in category.ChildCategories )
			{
				PrintCategory( node, child );
			}
		}
		/// <summary>
		/// Creates a category with the name from GetNewName and adds it to the list. The new
		/// category is selected only if a node already exists for it, for example after
		/// CategoryChanged rebuilt the tree when the list raised AfterAdd.
		/// </summary>
		private void miCreateCategory_Click( object sender, EventArgs e )
		{
			Autodesk.Map.IM.Data.Explorer.TreeCategory newCategory = new Autodesk.Map.IM.Data.Explorer.TreeCategory( explorer, Autodesk.Map.IM.Data.Explorer.TreeCategory.GetNewName( explorer ) );
			explorer.Categories.Add( newCategory );
			SelectedCategory = newCategory;
		}
		private void miDeleteCategory_Click( object sender, EventArgs e )
		{
			DeleteCategory( );
		}
		/// <summary>
		/// Listeners are told first, so during OnAfterSelect the SelectedCategory property still
		/// returns the previous category. The Tag passed on is null for the root.
		/// </summary>
		private void tvCategories_AfterSelect( object sender, TreeViewEventArgs e )
		{
			if( !inRefresh )
			{
                OnAfterSelect(new AfterSelectEventArgs(e.Node.Tag));

                selectedCategory = e.Node.Tag as Autodesk.Map.IM.Data.Explorer.TreeCategory;
				if( doRefreshInAfterSelect )
				{
					RefreshTree( );
				}
			}
		}
		/// <summary>
		/// Records whether the outgoing category has unsaved modifications, then lets BeforeSelect
		/// listeners cancel the change. A refresh is scheduled only when the change goes through.
		/// </summary>
		private void tvCategories_BeforeSelect( object sender, TreeViewCancelEventArgs e )
		{
            if (SelectedCategory != null)
            {
                doRefreshInAfterSelect = SelectedCategory.IsModified;
            }
            CancelEventArgs be = new CancelEventArgs();
            this.OnBeforeSelect(be);
            e.Cancel = be.Cancel;

			if( doRefreshInAfterSelect )
			{
				doRefreshInAfterSelect = !e.Cancel;
			}
		}
		/// <summary>
		/// Ignores cancelled edits and a null label, which Windows Forms passes when the text was
		/// not changed. Otherwise it validates the text against the Name attribute's metadata
		/// before storing it. Any failure cancels the edit, so the node keeps its old label.
		/// </summary>
		private void tvCategories_AfterLabelEdit( object sender, NodeLabelEditEventArgs e )
		{
			if( e.CancelEdit == false && e.Label != null )
			{
				if( selectedCategory == null )
				{
					e.CancelEdit = true;
					return;
				}
				// The attribute is looked up by the property name taken from the lambda, so it
				// follows the Name property.
				Autodesk.Map.IM.Data.Attribute nameAttribute = AttributeCache.GetAttribute( this.Explorer.Connection, typeof( Autodesk.Map.IM.Data.Explorer.TreeCategory ), ReflectionUtilities.GetPropertyName<Autodesk.Map.IM.Data.Explorer.TreeCategory, String>( treeCategory => treeCategory.Name ) );
				AttributeValidationResult validResult = nameAttribute.IsValid( e.Label );
				if( validResult == AttributeValidationResult.LengthError )
				{
					MessageBox.Show( Resources.ValLargerThanPrecision, Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error );
					e.CancelEdit = true;
				}
				else if( validResult != AttributeValidationResult.Succeed )
				{
					MessageBox.Show( nameAttribute.GetValidationErrorMessage( validResult, true, true ), Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error );
					e.CancelEdit = true;
				}
				else
				{
					try
					{
						selectedCategory.Name = e.Label;
						// Update raises AfterUpdate, and CategoryChanged would then rebuild the
						// tree in the middle of the label edit; NotRefresh suppresses that
						// rebuild. The flag is cleared even if Update throws, so later list
						// changes still refresh the tree.
						NotRefresh = true;
						try
						{
							selectedCategory.Update( );
						}
						finally
						{
							NotRefresh = false;
						}
						// Notifies listeners again so views bound to the selection show the new
						// name.
						OnAfterSelect( new AfterSelectEventArgs( selectedCategory ) );
					}
					catch( Autodesk.Map.IM.Exception.IMException Exp )
					{
						MessageBox.Show( Exp.Message,
							Resources.Error,
							MessageBoxButtons.OK,
							MessageBoxIcon.Error );
					}
				}
			}
		}
		/// <summary>
		/// F2 starts a label edit on the selected node. F5 re-sorts the list and rebuilds the tree,
		/// and Shift+F5 first reloads the explorer. Delete removes the selected category.
		/// </summary>
		private void tvCategories_KeyDown( object sender, KeyEventArgs e )
		{
			switch( e.KeyCode )
			{
				case Keys.F2:
                    if (tvCategories.SelectedNode != null)
                    {
						tvCategories.SelectedNode.BeginEdit( );
						break;
					}
					break;
				case Keys.F5:
					if( e.Shift )
					{
						explorer.Load( );
					}
					explorer.Categories.Sort( );
					RefreshTree( );
					break;
				case Keys.Delete:
                    if (tvCategories.SelectedNode != null)
                    {
						DeleteCategory( );
					}
					break;
			}
		}
		/// <summary>
		/// A right click selects the node under the pointer. A category node gets the delete menu;
		/// the root or empty space gets the create menu.
		/// </summary>
		private void tvCategories_MouseUp( object sender, MouseEventArgs e )
		{
			if( e.Button == MouseButtons.Right )
			{
				ContextMenuStrip menuToShow = null;
				TreeNode node = tvCategories.GetNodeAt( e.X, e.Y );
                if (node != null)
                {
					tvCategories.SelectedNode = node;
					if( node.Tag is Autodesk.Map.IM.Data.Explorer.TreeCategory )
					{
						menuToShow = cmCategory;
					}
				}
                if (menuToShow == null)
                {
					menuToShow = cmDefault;
				}
				menuToShow.Show( tvCategories, new Point( e.X, e.Y ) );
			}
		}
		#region Drag and Drop
		public delegate void BeforeDragEventHandler( );
		public event BeforeDragEventHandler BeforeDrag;
		/// <summary>
		/// Only category nodes can be dragged, and the data is the TreeCategory itself, which is
		/// the type the drop handlers look for. BeforeDrag is raised first when there are
		/// subscribers, and either branch starts exactly one drag.
		/// </summary>
		private void tvCategories_ItemDrag( object sender, ItemDragEventArgs e )
		{
            if (e.Item != null && e.Item is TreeNode)
            {
                TreeNode treeNode = e.Item as TreeNode;
                if (treeNode.Tag is Autodesk.Map.IM.Data.Explorer.TreeCategory)
				{
                    if (this.BeforeDrag != null)
                    {
                        this.BeforeDrag( );
                        DoDragDrop(treeNode.Tag, DragDropEffects.Move);
						return;
					}
					DoDragDrop( treeNode.Tag, DragDropEffects.Move );
				}
			}
		}
		private void tvCategories_DragEnter( object sender, DragEventArgs e )
		{
			// Entry always starts with no effect; DragOver then decides for each node under the
			// pointer.
			e.Effect = DragDropEffects.None;
		}
		private void tvCategories_DragOver( object sender, DragEventArgs e )
		{
			// The drag coordinates are in screen space and are converted to the tree's client
			// space before the hit test.
			TreeNode node = tvCategories.GetNodeAt( tvCategories.PointToClient( new Point( e.X, e.Y ) ) );
            if (node != null && e.Data.GetDataPresent(typeof(Autodesk.Map.IM.Data.Explorer.TreeCategory)))
            {
                // Category nodes and the root are valid targets. Selecting the hovered node is how
                // DragDrop learns the target, because it reads SelectedNode.
                if (node.Tag is Autodesk.Map.IM.Data.Explorer.TreeCategory || node.Tag == null)
                {
                    tvCategories.SelectedNode = node;
					e.Effect = DragDropEffects.Move;
					return;
				}
			}
			e.Effect = DragDropEffects.None;
		}
		/// <summary>
		/// On a category target, the dragged category becomes its child. Dropping a category onto
		/// itself does nothing. Dropping it onto one of its own descendants throws an IMException,
		/// which is caught below and shown, and no change is saved. Example: dragging A onto its
		/// child B gives A.IsParentOf(B) true, so an error is shown.
		/// </summary>
		private void tvCategories_DragDrop( object sender, DragEventArgs e )
		{
			try
			{
                if (e.Data.GetDataPresent(typeof(Autodesk.Map.IM.Data.Explorer.TreeCategory)))
				{
					Autodesk.Map.IM.Data.Explorer.TreeCategory category = e.Data.GetData( typeof( Autodesk.Map.IM.Data.Explorer.TreeCategory ) ) as Autodesk.Map.IM.Data.Explorer.TreeCategory;
                    if (category != null && tvCategories.SelectedNode != null)
                    {
                        if (tvCategories.SelectedNode.Tag is Autodesk.Map.IM.Data.Explorer.TreeCategory)
						{
							Autodesk.Map.IM.Data.Explorer.TreeCategory parentCategory = tvCategories.SelectedNode.Tag as Autodesk.Map.IM.Data.Explorer.TreeCategory;
							
                            if (parentCategory != null && parentCategory.ID != category.ID)
							{
                                // Do not let a folder be moved into itself or one of its child folders
                                if (category.IsParentOf(parentCategory))
                                {
                                    // In this case don't move the folder but throw an exception
                                    throw new Autodesk.Map.IM.Exception.IMException(Autodesk.Map.IM.Exception.IMExceptionType.ExplorerNewChildCategoryAlreadyParent, 
                                        category.Name, parentCategory.Name);
                                }
                                
                                category.CategoryID = parentCategory.ID;
								category.Update( );
								RefreshTree( );
								SelectInTree( );
							}
						}
                        else if (tvCategories.SelectedNode.Tag == null)
						{
							// A drop on the root node writes -1 as the parent ID.
							category.CategoryID = -1;
							category.Update( );
							RefreshTree( );
							SelectInTree( );
						}
					}
				}
			}
			catch( Autodesk.Map.IM.Exception.IMException Exp )
			{
				MessageBox.Show( Exp.Message,
					Resources.Error,
					MessageBoxButtons.OK,
					MessageBoxIcon.Error );
			}
		}
		#endregion

		#endregion

        /// <summary>
        /// Any add, update or remove in the list rebuilds the tree unless NotRefresh is set.
        /// </summary>
        private void CategoryChanged(object sender, MetaDataList<TreeCategory>.MetaTableEventArgs e)
		{
			if( !NotRefresh )
			{
				RefreshTree( );
				SelectInTree( );
			}
		}

		#region BeforeSelect

		public event BeforeSelectEventHandler BeforeSelect;

		/// <summary>
		/// Listeners veto the selection change by setting Cancel on the shared args.
		/// </summary>
		protected virtual void OnBeforeSelect(CancelEventArgs e)
		{
            if (this.BeforeSelect != null)
            {
				this.BeforeSelect( this, e );
			}
		}

		#endregion

		#region AfterSelect

		public event AfterSelectEventHandler AfterSelect;

        /// <summary>
        /// Raised both for tree selections and after a successful rename.
        /// </summary>
        protected virtual void OnAfterSelect(AfterSelectEventArgs e)
		{
            if (this.AfterSelect != null)
            {
				this.AfterSelect( this, e );
			}
		}

		#endregion

		#region Designer generated code
		
		/// <summary>
		/// AllowDrop enables the drag handlers, LabelEdit enables F2 renaming, and HideSelection
		/// false keeps the drop target and selection visible when the tree loses focus.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TreeCategoriesControl));
			this.tvCategories = new System.Windows.Forms.TreeView();
			this.cmDefault = new System.Windows.Forms.ContextMenuStrip();
			this.miCreateCategory = new System.Windows.Forms.ToolStripMenuItem();
			this.cmCategory = new System.Windows.Forms.ContextMenuStrip();
			this.miDeleteCategory = new System.Windows.Forms.ToolStripMenuItem();
			this.SuspendLayout();
			// 
			// tvCategories
			// 
			this.tvCategories.AllowDrop = true;
			resources.ApplyResources(this.tvCategories, "tvCategories");
			this.tvCategories.HideSelection = false;
			this.tvCategories.LabelEdit = true;
			this.tvCategories.Name = "tvCategories";
			this.tvCategories.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.tvCategories_ItemDrag);
			this.tvCategories.DragDrop += new System.Windows.Forms.DragEventHandler(this.tvCategories_DragDrop);
			this.tvCategories.DragOver += new System.Windows.Forms.DragEventHandler(this.tvCategories_DragOver);
			this.tvCategories.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.tvCategories_AfterLabelEdit);
			this.tvCategories.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvCategories_AfterSelect);
			this.tvCategories.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.tvCategories_BeforeSelect);
			this.tvCategories.MouseUp += new System.Windows.Forms.MouseEventHandler(this.tvCategories_MouseUp);
			this.tvCategories.DragEnter += new System.Windows.Forms.DragEventHandler(this.tvCategories_DragEnter);
			this.tvCategories.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tvCategories_KeyDown);
			// 
			// cmDefault
			// 
			this.cmDefault.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miCreateCategory});
			// 
			// miCreateCategory
			// 
			resources.ApplyResources(this.miCreateCategory, "miCreateCategory");
			this.miCreateCategory.Click += new System.EventHandler(this.miCreateCategory_Click);
			// 
			// cmCategory
			// 
			this.cmCategory.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miDeleteCategory});
			// 
			// miDeleteCategory
			// 
			resources.ApplyResources(this.miDeleteCategory, "miDeleteCategory");
			this.miDeleteCategory.Click += new System.EventHandler(this.miDeleteCategory_Click);
			// 
			// TreeCategoriesControl
			// 
			this.Controls.Add(this.tvCategories);
			this.Name = "TreeCategoriesControl";
			resources.ApplyResources(this, "$this");
			this.ResumeLayout(false);
		}
		
		#endregion


    }
}
