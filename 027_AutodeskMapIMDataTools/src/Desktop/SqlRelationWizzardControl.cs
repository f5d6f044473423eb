/*
 * User control that lets the user browse table relations as a lazily built tree and turns the
 * selected path into a SQL query. Refresh loads all relations for a connection and plants the
 * source table as root. Each expansion lists the tables related to the expanded one as parents or
 * children, but skips any table already on the path to the root. Selecting a node raises
 * AfterTreeNodeSelect. Sql then walks from the selected node back to the root, using the relation
 * stored in each node's Tag to build the statement.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Threading;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;

namespace Autodesk.Map.IM.Data.Tools.Desktop
{
	[System.Obsolete("Use class Autodesk.Map.IM.Forms.Desktop.SqlDialogs.SqlRelationWizzardTree instead")]
	[DesignerGenerated()]
	public class SqlRelationWizzardControl: System.Windows.Forms.UserControl
	{

        //UserControl overrides dispose to clean up the component list.
        [System.Diagnostics.DebuggerNonUserCode()]
		protected override void Dispose(bool disposing)
		{
			try
			{
				if ((disposing && (this.components != null)))
				{
                    this.components.Dispose();
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}

        //Required by the Windows Form Designer
        private System.ComponentModel.IContainer components;
        public SqlRelationWizzardControl() : base()
        {

            //This call is required by the Windows Form Designer.
            InitializeComponent();

        }

		//NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.
		[System.Diagnostics.DebuggerStepThrough()]private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SqlRelationWizzardControl));
			this.SqlTree = new System.Windows.Forms.TreeView();
			this.SuspendLayout();
			//
			//SqlTree
			//
			resources.ApplyResources(this.SqlTree, "SqlTree");
			this.SqlTree.Name = "SqlTree";
			//
			//SqlRelationWizzardControl
			//
			resources.ApplyResources(this, "$this");
			this.AutoScaleDimensions = new System.Drawing.SizeF(96.0f, 96.0f);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.SqlTree);
			this.Name = "SqlRelationWizzardControl";
			this.ResumeLayout(false);

		}

		private System.Windows.Forms.TreeView _SqlTree;

		internal virtual System.Windows.Forms.TreeView SqlTree
		{
			get
			{
				return this._SqlTree;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				// Delegates built from the same method and instance compare equal, so these new
				// objects still detach the handlers attached by an earlier assignment.
				TreeViewCancelEventHandler beforeExpandHandler = new TreeViewCancelEventHandler(this.SqlTree_BeforeExpand);
				TreeViewEventHandler afterSelectHandler = new TreeViewEventHandler(this.SqlTree_AfterSelect);
				System.Windows.Forms.TreeView tree = this._SqlTree;
				if ((tree != null))
				{
					tree.BeforeExpand -= beforeExpandHandler;
					tree.AfterSelect -= afterSelectHandler;
				}
				this._SqlTree = value;
				tree = this._SqlTree;
				if ((tree != null))
				{
					tree.BeforeExpand += beforeExpandHandler;
					tree.AfterSelect += afterSelectHandler;
				}
			}
		}

		/// <summary>
		/// Relations loaded by Refresh; BeforeExpand searches it on every expansion.
		/// </summary>
		private Relations mAllRels;
		private EventHandler AfterTreeNodeSelectEvent;
		public event EventHandler AfterTreeNodeSelect
		{
			add
			{
				EventHandler evt1 = this.AfterTreeNodeSelectEvent;
				EventHandler evt2;
				do
				{
					evt2 = evt1;
					EventHandler evt3 = (EventHandler)System.Delegate.Combine(evt2, value);
					evt1 = Interlocked.CompareExchange(ref this.AfterTreeNodeSelectEvent, evt3, evt2);
				} while (evt1 != evt2);
			}
			remove
			{
				EventHandler evt1 = this.AfterTreeNodeSelectEvent;
				EventHandler evt2;
				do
				{
					evt2 = evt1;
					EventHandler evt3 = (EventHandler)System.Delegate.Remove(evt2, value);
					evt1 = Interlocked.CompareExchange(ref this.AfterTreeNodeSelectEvent, evt3, evt2);
				} while (evt1 != evt2);
			}
		}
		public void Refresh(System.Data.IDbConnection connection, String sourceTableName)
		{
			// The relation set is reloaded from the connection on every call, and the old tree is
			// discarded.
			mAllRels = new Relations(connection);
			System.Windows.Forms.TreeNode root = new System.Windows.Forms.TreeNode();
			root.Text = sourceTableName;
			// Placeholder child so the root shows an expand indicator before its real children are
			// loaded.
			root.Nodes.Add("?");
			this.SqlTree.Nodes.Clear();
			this.SqlTree.Nodes.Add(root);
		}
		private void SqlTree_BeforeExpand(object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
		{
			String baseTable = e.Node.Text;
			// Removes the placeholder, or any earlier children, so each expansion rebuilds the
			// level from mAllRels.
			e.Node.Nodes.Clear();
			foreach (Relation rel in mAllRels)
			{
				// Binary, case-sensitive comparison: "Parcel" and "PARCEL" are treated as
				// different tables.
				if (Operators.CompareString(rel.ChildTableName, baseTable, false) == 0)
				{
					//adding parent
					if (ParentContains(e.Node, rel.ParentTableName) == false)
					{
						System.Windows.Forms.TreeNode addNode = e.Node.Nodes.Add(rel.ParentTableName);
						// Tag keeps the relation that links this node to its parent; GetSql reads
						// it back when walking upward.
						addNode.Tag = rel;
						addNode.Nodes.Add("?");
					}
				}
				else if (Operators.CompareString(rel.ParentTableName, baseTable, false) == 0)
				{
					//adding child
					if (ParentContains(e.Node, rel.ChildTableName) == false)
					{
						System.Windows.Forms.TreeNode addNode = e.Node.Nodes.Add(rel.ChildTableName);
						addNode.Tag = rel;
						addNode.Nodes.Add("?");
					}
				}
			}
		}

		/// <summary>
		/// Walks from node up to the root and returns true if any of them, including node itself,
		/// has the given text. Example: under A→B, expanding B finds the relation back to A, sees A
		/// among its ancestors and skips it, so paths never cycle.
		/// </summary>
		private bool ParentContains(System.Windows.Forms.TreeNode node, String table)
		{
			bool retValue = false;
			while (true)
			{
				if ((node == null))
				{
					break;
				}
				if (Operators.CompareString(node.Text, table, false) == 0)
				{
					retValue = true;
					break; 
				}
				if ((node.Parent == null))
				{
					break;
				}
				node = node.Parent;
			}
			return retValue;
		}

		private void SqlTree_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			EventHandler handler = AfterTreeNodeSelectEvent;
			if (handler != null)
			{
				// Forwards the selection with null sender and args; listeners re-read Sql instead.
				handler(null, null);
			}
		}

		public string Sql
		{
			get
			{
				string returnSql;
				if (this.SqlTree.SelectedNode == null)
				{
					// With no selection, or with the root selected (no Tag, since it is reached
					// through no relation), the query is empty.
					returnSql = "";
				}
				else if (this.SqlTree.SelectedNode.Tag == null)
				{
					returnSql = "";
				}
				else
				{
					returnSql = this.GetSql(this.SqlTree.SelectedNode);
				}
				return returnSql;
			}
		}

		/// <summary>
		/// Starts with "select * from" plus the selected table, then climbs toward the root. At
		/// each node it appends Info2 of that node's relation for the node's table and adds one
		/// ")". It stops at the first node without a Tag, the root. Example: root A, child B
		/// (relation r1), grandchild C (relation r2); selecting C gives "select * from C",
		/// r2.Info2("C"), r1.Info2("B"), "where fid={fid}))".
		/// </summary>
		private string GetSql(System.Windows.Forms.TreeNode node)
		{
			string returnSql ;
			string lastTable = node.Text;
			returnSql = "select * from " + lastTable + " ";
			string closingParentheses = "";
			while(true)
			{
				if (node.Tag == null)
				{
					break;
				}
				returnSql = returnSql + "\r\n " + ((Relation) (node.Tag)).Info2(node.Text);
				closingParentheses = closingParentheses + ")";
				if ((node.Parent == null))
				{
					break;
				}
				node = node.Parent;
			}
			// {fid} stays in the text literally; the closing parentheses are appended after the
			// where clause.
			returnSql = returnSql + "\r\n where fid={fid}" + closingParentheses;
			return returnSql;
		}

	}
}
