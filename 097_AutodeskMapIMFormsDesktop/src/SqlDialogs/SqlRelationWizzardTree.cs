using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Text;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.Forms.Desktop.SqlDialogs
{
    /// <summary>
    /// This <see cref="UserControl"/> provides an interface to construct advanced
    /// layer definitions in the form of SQL Statements by assisting the user
    /// in finding the relationships among tables in the database schema.
    /// </summary>
    /// <remarks>
    /// SqlRelationWizzardTree is the TreeView control in the SqlRelationWizzard dialog.
    /// It provides an interface for finding the relationships to create advanced
    /// layer definitions in the form of SQL Statements.
    /// </remarks>
    public class SqlRelationWizzardTree : UserControl
    {
        #region Construction
        /// <summary>
        /// <see cref="SqlRelationWizzardTree"/> constructor.
        /// </summary>
        /// <remarks>Standard <see cref="Control"/> constructor.</remarks>
        public SqlRelationWizzardTree()
        {
            InitializeComponent();
        }
        #endregion

        #region Methods
        /// <summary>
        /// Configures the <see cref="SqlRelationWizzardTree"/> object with
        /// meta data fromt the specified <see cref="Connection"/>.
        /// </summary>
        /// <param name="connection"><see cref="Connection"/> with meta data schema.</param>
        /// <param name="sourceTableName"><see cref="string"/> name of attrib table.</param>
        public void Refresh(Connection connection, string sourceTableName)
        {
            // Relations are read once here. Later changes to TB_RELATIONS are not seen until the
            // next Refresh.
            mConnection = connection;
            //Load and cache a collection of the Relations defined in the TB_RELATIONS system table
            mAllRels = new Relations(connection);
            TreeNode sourceNode = new TreeNode();
            sourceNode.Text = sourceTableName;
            // The "?" child only makes the node expandable. BeforeExpand replaces it with the real
            // related tables.
            sourceNode.Nodes.Add("?");
            SqlTree.Nodes.Clear();
            SqlTree.Nodes.Add(sourceNode);
        }

        /// <summary>
        /// Calculate the connections from schema data specified in the <see cref="Relations"/>
        /// collection. 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"><see cref="TreeViewCancelEventArgs"/> contains information about the table
        /// that the user expanded in the TreeView.</param>
        /// <remarks>
        /// The initial TreeView node is set to the source table. Whenever the user expands a node,
        /// this event fires. This subroutine clears any child nodes of the node that
        /// the user expanded, then queries the cached Relations collection for tables that are linked to the current
        /// table that is being expanded.
        /// </remarks>
        private void SqlTree_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            //Get the currently selected table
            string currentNodeTable = null;
            currentNodeTable = e.Node.Text;
            // Children are rebuilt on every expand, so collapsing and re-expanding a node discards
            // any deeper expansion.
            e.Node.Nodes.Clear();
            TreeNode newRelationNode = null;
            //Loop through the _allRels collection looking for all relations that have the currently
            //selected table in their atributes
            foreach (Relation relationshipOn in mAllRels)
            {
                // A relation is followed from either end. The new node is named after the opposite
                // table, whichever side the current table is on.
                if (relationshipOn.ChildTableName == currentNodeTable)
                {
                    //Avoid Infinite Recursion err
                    if (!this.ParentContains(e.Node, relationshipOn.ParentTableName))
                    {
                        newRelationNode = e.Node.Nodes.Add(relationshipOn.ParentTableName);
                        // The Tag holds the relation linking this node to its parent node. The
                        // root has no Tag, and GetSql relies on that to stop.
                        newRelationNode.Tag = relationshipOn;
                        newRelationNode.Nodes.Add("?");
                    }
                }
                else if (relationshipOn.ParentTableName == currentNodeTable)
                {
                    if (!this.ParentContains(e.Node, relationshipOn.ChildTableName))
                    {
                        newRelationNode = e.Node.Nodes.Add(relationshipOn.ChildTableName);
                        newRelationNode.Tag = relationshipOn;
                        newRelationNode.Nodes.Add("?");
                    }
                }
            }
        }

        /// <summary>
        /// Checks the node itself and all its ancestors. A table therefore appears at most once per
        /// path, which keeps expansion finite and skips relations from a table to itself.
        /// </summary>
        private bool ParentContains(TreeNode node, string table)
        {
            bool contains = false;
            contains = false;
            while (true)
            {
                if (node == null)
                {
                    break;
                }
                if (node.Text == table)
                {
                    contains = true;
                    break;
                }
                if (node.Parent == null)
                {
                    break;
                }
                node = node.Parent;
            }
            return contains;
        }

        #endregion

        #region Events
        /// <summary>
        /// Event is fired when the user selects a node from the tree list
        /// and the Sql text is set to the selected tree.
        /// </summary>
        public event EventHandler AfterTreeNodeSelect;

        /// <summary>
        /// When the user selects a node, this will fire the user generated event
        /// to inform the listener to update the Sql text.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SqlTree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (AfterTreeNodeSelect != null)
            {
                // Raised with null sender and args. The listener reads Sql back itself.
                AfterTreeNodeSelect(null, null);
            }
        }
        #endregion

        /// <summary>
        /// Returns the generated SQL statament based on the users selection.
        /// </summary>
        /// <value>Query <see cref="string"/> for resulting selection.</value>
        public string Sql
        {
            get
            {
                string functionReturnValue = null;
                // With no selection, or with the untagged root selected, there is no relation path
                // and the result is empty.
                if (SqlTree.SelectedNode == null)
                {
                    return string.Empty;
                }
                else if (SqlTree.SelectedNode.Tag == null)
                {
                    return string.Empty;
                }
                else
                {
                    Relation relation = (Relation)SqlTree.SelectedNode.Tag;
                    functionReturnValue = GetSql(SqlTree.SelectedNode);
                }
                return functionReturnValue;
            }
        }

        /// <summary>
        /// Recursively walks up the TreeView from the currently selected node in order
        /// to create a Sql Statement of the configuration selected by the user.
        /// </summary>
        /// <param name="node"><see cref="TreeNode"/>beginning node.</param>
        /// <returns>SQL query <see cref="string"/> for <see cref="TreeNode"/> selection</returns>
        private string GetSql(TreeNode node)
        {
            // Walks from the selected node to the root, nesting one subquery per relation. For
            // example, root A, child B (A.ID to B.A_ID) and grandchild C (C.ID to B.C_ID), with C
            // selected, give "select * from C where ID in (select C_ID from B where A_ID in
            // (select ID from A where fid={fid}))".
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            string trailer = string.Empty;
            string currentNodeTable = null;
            ISqlBuilder sqlBuilder = mConnection.CreateSqlBuilder();
            var schemaInfo = mConnection.GetSchemaInfo();

            currentNodeTable = node.Text;
            sb.Append("select * from ");

            //try to get the table
            ITable schemaTable = null;
            // A table missing from the schema is appended by its raw node text, without the
            // builder's name formatting.
            if (schemaInfo.TryGetTable(currentNodeTable, out schemaTable))
            {
                //it does exist
                //so we build the query right
                sqlBuilder.AppendTableName(sb, schemaTable);
            }
            else
            {
                //no it doesn't, just append the name to the query
                sb.Append(currentNodeTable);
            }

            //gets executed at least once.
            while (true)
            {
                // Sql only calls this with a tagged node, so at least one level is added.
                if (node.Tag == null)
                {
                    break;
                }
                sb.Append(Environment.NewLine);
                sb.Append(" ");
                ((Relation)node.Tag).AddInfo(ref sb, ref schemaInfo, ref sqlBuilder, node.Text);
                // Each AddInfo opens exactly one parenthesis, so one ")" per level keeps the query
                // balanced.
                trailer = trailer + ")";
                if (node.Parent == null)
                {
                    break;
                }
                node = node.Parent;
            }
            sb.Append(Environment.NewLine);
            // The innermost filter applies to the root table. {fid} stays in the text as a literal
            // placeholder.
            sb.Append(" where fid={fid}");
            sb.Append(trailer);
            return sb.ToString();
        }


        #region Members
        /// <summary>
        /// <see cref="Relations"/> represents a collection of all the schema relations
        /// in the TB_RELATIONS system table.
        /// </summary>
        /// <remarks></remarks>
        private Relations mAllRels;

        /// <summary>
        /// <see cref="Connection"/> object that represents the schema information for this Data Source.
        /// </summary>
        /// <remarks>The database schema is represented in the from of an Enterprise Database
        /// structure that contains one or more databases, which contain one or more Data Containers, 
        /// which provide access to one or more <see cref="ITable"/> objects. 
        /// </remarks>
        private Connection mConnection;
        #endregion

        #region Boilerplate User Control Code
        //Required by the Windows Form Designer
        private System.ComponentModel.IContainer components;

        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.
        [System.Diagnostics.DebuggerStepThrough()]
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SqlRelationWizzardTree));
			this.SqlTree = new System.Windows.Forms.TreeView();
			this.SqlTree.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(SqlTree_BeforeExpand);
			this.SqlTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(SqlTree_AfterSelect);
			this.SuspendLayout();
			// 
			// SqlTree
			// 
			resources.ApplyResources(this.SqlTree, "SqlTree");
			this.SqlTree.Name = "SqlTree";
			// 
			// SqlRelationWizzardControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleDimensions = new System.Drawing.SizeF(96.0f, 96.0f);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.SqlTree);
			this.Name = "SqlRelationWizzardControl";
			this.ResumeLayout(false);
		}

        [DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && components != null)
                {
                    components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        internal TreeView SqlTree;
        #endregion

    }
}
