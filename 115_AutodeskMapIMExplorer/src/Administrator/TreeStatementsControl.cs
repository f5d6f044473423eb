/*
 * A WinForms user control that lists the tree statements of a TreeExplorer as children of a single
 * root node, and lets the user create, rename, delete, reload and drag them. Setting Explorer
 * hooks StatementChanged to the statement list's add, update and remove events, so each list
 * change rebuilds the tree through RefreshTree unless NotRefresh is set. The tree's own selection
 * events are passed on as this control's BeforeSelect and AfterSelect, so a host can veto a switch
 * and update a detail panel. While RefreshTree rebuilds the nodes, the inRefresh flag stops that
 * relay. Explorer must be set before RefreshTree, the menus or the keys are used, since they use
 * it without a null check.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.Explorer;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Explorer.Properties;
using Autodesk.Map.IM.ImageResources.Tiff;
using Autodesk.Map.IM.Tools;

namespace Autodesk.Map.IM.Explorer.Administrator
{
	/// <summary>
	/// User control for tree statements
	/// </summary>
	public class TreeStatementsControl : UserControl
	{
		/// <summary>
		/// Only replace this through the Explorer setter, so the list event subscriptions stay
		/// paired with the current explorer.
		/// </summary>
		private TreeExplorer explorer;
		/// <summary>
		/// True while RefreshTree clears and refills the nodes, so the selection handlers neither
		/// raise this control's events nor start another refresh.
		/// </summary>
		private bool inRefresh;
		/// <summary>
		/// While true, StatementChanged skips RefreshTree; the label-edit handler sets it around
		/// Update so the tree is not rebuilt while that edit is still being handled.
		/// </summary>
		internal bool NotRefresh;

		private TreeView tvStatements;
		private IContainer components;
		private ContextMenuStrip cmDefault;
		private ToolStripMenuItem miCreateStatement;
		private ContextMenuStrip cmStatement;
		private ToolStripMenuItem miDeleteStatement;

		/// <summary>
		/// Return or set the explorer to show in this treeview with TreeViewOptions
		/// </summary>
		public TreeExplorer Explorer
		{
			get
			{
				return explorer;
			}
			// Unsubscribing before subscribing means that assigning the same explorer twice still
			// leaves one handler per event.
			set
			{
				// remove eventhandler old
				if (explorer != null)
				{
					explorer.Statements.AfterAdd -= StatementChanged;
					explorer.Statements.AfterUpdate -= StatementChanged;
					explorer.Statements.AfterRemove -= StatementChanged;
				}

				explorer = value;

				// add eventhandler new
				if (explorer != null)
				{
					explorer.Statements.AfterAdd += StatementChanged;
					explorer.Statements.AfterUpdate += StatementChanged;
					explorer.Statements.AfterRemove += StatementChanged;
				}
			}
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public TreeStatementsControl()
		{
			InitializeComponent();

			// RefreshTree picks its icons from this list through Picture.Root and
			// Picture.Statement.
			tvStatements.ImageList = TiffImageListProvider.GetImageList(false);
		}

		///<summary>
		/// Clean up any resources being used.
		///</summary>
		///        
		///<param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// remove eventhandler old
				if (explorer != null)
				{
					// Detaching here stops the statement list from calling RefreshTree on a
					// disposed tree.
					explorer.Statements.AfterAdd -= StatementChanged;
					explorer.Statements.AfterUpdate -= StatementChanged;
					explorer.Statements.AfterRemove -= StatementChanged;
				}

				if (components != null)
				{
					components.Dispose();
				}
			}

			base.Dispose(disposing);
		}

		#region Event handling

		/// <summary>
		/// Event type that is raised before selecting another node
		/// </summary>
		public event BeforeSelectEventHandler BeforeSelect;

		/// <summary>
		/// Raises the BeforeSelect event
		/// </summary>
		/// <param name="e">event arguments</param>
		protected virtual void OnBeforeSelect(CancelEventArgs e)
		{
			if (BeforeSelect != null)
			{
				BeforeSelect(this, e);
			}
		}

		/// <summary>
		/// Event type that is raised after selecting another node
		/// </summary>
		public event AfterSelectEventHandler AfterSelect;

		/// <summary>
		/// Raises the AfterSelect event
		/// </summary>
		/// <param name="e">event arguments</param>
		protected virtual void OnAfterSelect(AfterSelectEventArgs e)
		{
			if (AfterSelect != null)
			{
				AfterSelect(this, e);
			}
		}
		#endregion

		#region Public properties

		/// <summary>
		/// Return or set the selected statement
		/// </summary>
		public TreeStatement SelectedStatement
		{
			get
			{
				TreeNode currentNode = tvStatements.SelectedNode;
				if (currentNode == null)
				{
					return null;
				}

				// The root node has no Tag, so selecting it reads as null, the same as having no
				// selection.
				return currentNode.Tag as TreeStatement;
			}
			set
			{
				SelectInTree(value);
			}
		}

		/// <summary>
		/// Login Name user for current connection
		/// </summary>
		public string Username { get; set; }
		#endregion

		#region Private Methods

		private bool SelectInTree(TreeStatement statement)
		{
			return SelectInTree(statement, tvStatements.Nodes);
		}

		/// <summary>
		/// Depth-first search by Equals on node tags. The null case calls both handlers directly,
		/// so the host can veto clearing the selection and is told of it with a null tag; it
		/// returns true even when vetoed.
		/// </summary>
		private bool SelectInTree(TreeStatement statement, TreeNodeCollection nodes)
		{
			if (statement == null)
			{
				var args = new TreeViewCancelEventArgs(null, false, TreeViewAction.Unknown);
				tvStatements_BeforeSelect(tvStatements, args);
				if (!args.Cancel)
				{
					tvStatements.SelectedNode = null;
					tvStatements_AfterSelect(tvStatements, new TreeViewEventArgs(null, TreeViewAction.Unknown));
				}

				return true;
			}

			foreach (TreeNode node in nodes)
			{
				if (statement.Equals(node.Tag))
				{
					// Setting SelectedNode raises the tree's BeforeSelect and AfterSelect, which
					// go through the handlers below.
					tvStatements.SelectedNode = node;
					return true;
				}

				if (SelectInTree(statement, node.Nodes))
				{
					return true;
				}
			}

			// False when no node holds the statement, for example after it was removed from the
			// list.
			return false;
		}

		private void DeleteStatement()
		{
			TreeNode currentNode = tvStatements.SelectedNode;
			if (currentNode != null && currentNode.Tag is TreeStatement)
			{
				TreeStatement statement = currentNode.Tag as TreeStatement;

				if (MessageBox.Show(
					string.Format(Resources.ReallyDeleteTheStatement, statement.Name),
					Resources.Question,
					MessageBoxButtons.YesNo,
					MessageBoxIcon.Question) == DialogResult.Yes)
				{
					try
					{
						// The index is taken before removal so the statement that moves into that
						// slot gets selected. Deleting index 1 of 3 selects the former index 2;
						// deleting index 2 of 3 leaves Count 2, which is not > 2, so nothing is
						// selected.
						int statementIndex = explorer.Statements.IndexOf(statement);

						statement.Reset();
						SelectedStatement = null;
						// Remove raises AfterRemove, which rebuilds the tree through
						// StatementChanged before the new selection below is made.
						explorer.Statements.Remove(statement);

						if (explorer.Statements.Count > statementIndex)
						{
							SelectedStatement = explorer.Statements[statementIndex];
						}
						else
						{
							SelectedStatement = null;
						}

						// The reselection inside RefreshTree runs with inRefresh set and raises no
						// AfterSelect, so the host is notified explicitly below.
						RefreshTree();

						// Statement has been deleted, raise AfterSelect event to update right-hand panel
						Object selectedTag = null;

						if (tvStatements.SelectedNode != null)
						{
							selectedTag = tvStatements.SelectedNode.Tag;
						}

						OnAfterSelect(new AfterSelectEventArgs(selectedTag));
					}
					catch (IMException imEx)
					{
						// Only IMException is caught here; any other exception propagates to the
						// caller.
						MessageBox.Show(imEx.Message, Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}
			}
		}

		/// <summary>
		/// Resets the treeview
		/// </summary>
		public void RefreshTree()
		{
			// switch off events
			inRefresh = true;

			// Store current with Tag and path
			TreeStatement currentStatement = SelectedStatement;

			// Start filling the tree
			tvStatements.BeginUpdate();
			// Clearing discards the old node objects, so reselection has to match statements
			// through Equals on Tag.
			tvStatements.Nodes.Clear();

			TreeNode statementNode = new TreeNode(Resources.Statements);
			statementNode.ImageIndex = statementNode.SelectedImageIndex = Picture.Root;
			tvStatements.Nodes.Add(statementNode);

			// Nodes follow list order; F5 sorts the list before calling this.
			foreach (TreeStatement statement in explorer.Statements)
			{
				TreeNode node = new TreeNode(statement.Name);
				node.Tag = statement;
				node.ImageIndex = node.SelectedImageIndex = Picture.Statement;
				statementNode.Nodes.Add(node);
			}

			// expand all nodes with children
			statementNode.Expand();

			// fill complete, allow treeview to paint itself
			tvStatements.EndUpdate();

			// reselect old statement
			bool selectFailed = currentStatement == null || !SelectInTree(currentStatement);

			// when no statement is selected, select the first one
			inRefresh = false;
			// Nodes.Count includes the root node, which is always added above, so the statement
			// list is checked to tell whether any statements exist.
			if (selectFailed && tvStatements.SelectedNode == null && explorer.Statements.Count > 0)
			{
				// This runs after inRefresh is cleared, so selecting the first statement also
				// raises AfterSelect to the host.
				SelectInTree(explorer.Statements[0]);
			}
		}
		#endregion

		#region Eventhandlers

		private void miCreateStatement_Click(object sender, EventArgs e)
		{
			TreeStatement newStatement = new TreeStatement(explorer, Username);
			// Add raises AfterAdd, and the resulting RefreshTree creates the node before the next
			// line selects it.
			explorer.Statements.Add(newStatement);
			SelectedStatement = newStatement;
		}

		private void miDeleteStatement_Click(object sender, EventArgs e)
		{
			DeleteStatement();
		}

		private void tvStatements_AfterSelect(object sender, TreeViewEventArgs e)
		{
			if (!inRefresh)
			{
				// The host receives a TreeStatement, or null for the root node or a cleared
				// selection.
				OnAfterSelect(new AfterSelectEventArgs(e.Node == null ? null : e.Node.Tag));

				// Set in BeforeSelect when the statement being left had modifications; the tree is
				// rebuilt after the host has handled the switch.
				if (doRefreshInAfterSelect)
				{
					RefreshTree();
				}
			}
		}

		/// <summary>
		/// Written from the outgoing statement's IsModified in BeforeSelect and read in
		/// AfterSelect.
		/// </summary>
		private bool doRefreshInAfterSelect;

		private void tvStatements_BeforeSelect(object sender, TreeViewCancelEventArgs e)
		{
			if (!inRefresh)
			{
				if (SelectedStatement != null)
				{
					doRefreshInAfterSelect = SelectedStatement.IsModified;
				}

				var afterSelectEventArgs = new CancelEventArgs();
				OnBeforeSelect(afterSelectEventArgs);

				// A veto from the host cancels the tree's own selection change.
				e.Cancel = afterSelectEventArgs.Cancel;

				// cacelling select
				if (doRefreshInAfterSelect)
				{
					// A cancelled switch keeps the old selection, so the pending refresh is
					// dropped.
					doRefreshInAfterSelect = !e.Cancel;
				}
			}
		}

		private void tvStatements_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
		{
			// end edit is done, store new name and update DB
			if (!e.CancelEdit && e.Label != null && SelectedStatement != null)
			{
				// The schema attribute behind TreeStatement.Name is looked up by property name, so
				// the new label is checked against its rules before it is stored.
				Autodesk.Map.IM.Data.Attribute nameAttr =
					AttributeCache.GetAttribute(SelectedStatement.Connection,
									 typeof(TreeStatement),
									 ReflectionUtilities.GetPropertyName<TreeStatement, string>(treeStatement => treeStatement.Name));
				Autodesk.Map.IM.Data.DAL.Schema.AttributeValidationResult validationResult = nameAttr.IsValid(e.Label);
				// Length errors get a fixed message and other failures get the attribute's own
				// message; CancelEdit makes the tree keep the old label.
				if (validationResult == Data.DAL.Schema.AttributeValidationResult.LengthError)
				{
					MessageBox.Show(Resources.ValLargerThanPrecision, Resources.Error,
									MessageBoxButtons.OK, MessageBoxIcon.Error);
					e.CancelEdit = true;
					return;
				}
				if (validationResult != Data.DAL.Schema.AttributeValidationResult.Succeed)
				{
					MessageBox.Show(nameAttr.GetValidationErrorMessage(validationResult, true, true), Resources.Error,
									MessageBoxButtons.OK, MessageBoxIcon.Error);
					e.CancelEdit = true;
					return;
				}

				try
				{
					SelectedStatement.Name = e.Label;

					// Update raises AfterUpdate; the flag makes StatementChanged skip the rebuild,
					// and the finally block clears it even when Update throws.
					NotRefresh = true;
					try
					{
						SelectedStatement.Update();
					}
					finally
					{
						NotRefresh = false;
					}

					// Lets the host show the renamed statement.
					OnAfterSelect(new AfterSelectEventArgs(SelectedStatement));
				}
				catch (IMException imEx)
				{
					MessageBox.Show(imEx.Message, Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}

		private void tvStatements_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.F2)
			{
				// start editing label
				if (tvStatements.SelectedNode != null)
				{
					tvStatements.SelectedNode.BeginEdit();
				}
			}
			else if (e.KeyCode == Keys.F5)
			{
				if (e.Shift)
				{
					// Shift+F5 reloads the explorer before sorting; plain F5 only sorts and
					// rebuilds.
					explorer.Load();
				}

				//sort and refresh everything
				explorer.Statements.Sort();
				RefreshTree();
			}
			else if (e.KeyCode == Keys.Delete)
			{
				if (tvStatements.SelectedNode != null)
				{
					DeleteStatement();
				}
			}
		}

		private void tvStatements_MouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				ContextMenuStrip contextMenu = null;

				TreeNode tn = tvStatements.GetNodeAt(e.X, e.Y);
				if (tn != null)
				{
					// A right-click first selects the node under the pointer, so the statement
					// menu acts on that node.
					tvStatements.SelectedNode = tn;

					if (tn.Tag is TreeStatement)
					{
						contextMenu = cmStatement;
					}
				}

				// Empty space and the root node get the menu that creates a statement.
				if (contextMenu == null)
				{
					contextMenu = cmDefault;
				}

				contextMenu.Show(tvStatements, new Point(e.X, e.Y));
			}
		}

		private void tvStatements_ItemDrag(object sender, ItemDragEventArgs e)
		{
			if (e.Item != null && e.Item is TreeNode)
			{
				TreeNode node = e.Item as TreeNode;

				if (node != null && node.Tag is TreeStatement)
				{
					TreeStatement statement = node.Tag as TreeStatement;
					// The drag data is the TreeStatement object itself, offered with the Move
					// effect.
					DoDragDrop(statement, DragDropEffects.Move);
				}
			}
		}

		private void StatementChanged(object sender, MetaDataList<TreeStatement>.MetaTableEventArgs e)
		{
			if (!NotRefresh)
			{
				RefreshTree();
			}
		}
		#endregion

		#region Component Designer generated code

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(TreeStatementsControl));
			tvStatements = new TreeView();
			cmDefault = new ContextMenuStrip();
			miCreateStatement = new ToolStripMenuItem();
			cmStatement = new ContextMenuStrip();
			miDeleteStatement = new ToolStripMenuItem();
			SuspendLayout();
			// 
			// tvStatements
			// 
			tvStatements.AllowDrop = true;
			resources.ApplyResources(tvStatements, "tvStatements");
			tvStatements.HideSelection = false;
			tvStatements.LabelEdit = true;
			tvStatements.Name = "tvStatements";
			tvStatements.AfterLabelEdit += new NodeLabelEditEventHandler(tvStatements_AfterLabelEdit);
			tvStatements.MouseUp += new MouseEventHandler(tvStatements_MouseUp);
			tvStatements.AfterSelect += new TreeViewEventHandler(tvStatements_AfterSelect);
			tvStatements.BeforeSelect += new TreeViewCancelEventHandler(tvStatements_BeforeSelect);
			tvStatements.KeyDown += new KeyEventHandler(tvStatements_KeyDown);
			tvStatements.ItemDrag += new ItemDragEventHandler(tvStatements_ItemDrag);
			// 
			// cmDefault
			// 
			cmDefault.Items.AddRange(new ToolStripItem[] { miCreateStatement });
			// 
			// miCreateStatement
			// 
			resources.ApplyResources(miCreateStatement, "miCreateStatement");
			miCreateStatement.Click += new EventHandler(miCreateStatement_Click);
			// 
			// cmStatement
			// 
			cmStatement.Items.AddRange(new ToolStripItem[] { miDeleteStatement });
			// 
			// miDeleteStatement
			// 
			resources.ApplyResources(miDeleteStatement, "miDeleteStatement");
			miDeleteStatement.Click += new EventHandler(miDeleteStatement_Click);
			// 
			// TreeStatementsControl
			// 
			Controls.Add(tvStatements);
			Name = "TreeStatementsControl";
			resources.ApplyResources(this, "$this");
			ResumeLayout(false);
		}

		#endregion
	}

	#region delegates

	/// <summary>
	/// Delegate used for AfterSelect
	/// </summary>
	/// <param name="sender"> object firing the event</param>
	/// <param name="e">event arguments</param>
	public delegate void AfterSelectEventHandler(object sender, AfterSelectEventArgs e);

	/// <summary>
	/// Delegate used for BeforeSelect
	/// </summary>
	/// <param name="sender"> object firing the event</param>
	/// <param name="e">event arguments</param>
	public delegate void BeforeSelectEventHandler(object sender, CancelEventArgs e);

	#endregion
}
