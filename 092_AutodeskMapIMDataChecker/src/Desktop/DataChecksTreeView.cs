/*
 * Displays data checks as a checkbox tree under one root node, whose caption comes from resources,
 * and reports which checks are ticked. InitTreeView rebuilds the tree from a sequence of checks
 * and recurses into child checks. It can skip inactive checks, greys those it shows while
 * inactive, and can pre-tick checks flagged as selected on triggered. Ticking or unticking a node
 * pushes the same state to its children, so the change cascades through the whole subtree.
 * SelectedChecks walks the tree depth-first and collects the checks of ticked nodes; the root has
 * no check and is never collected.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.DataChecker.Properties;
using System.Drawing;

namespace Autodesk.Map.IM.DataChecker.Desktop
{
    internal class DataChecksTreeView : TreeView
    {
        #region Fields

        /// <summary>
        /// Reused across rebuilds: InitTreeView clears its children and re-adds it instead of
        /// making a new root.
        /// </summary>
        private readonly TreeNode rootNode;
        #endregion Fields

        #region Ctor

        public DataChecksTreeView()
        {
            rootNode = new TreeNode(Resources.RootNode);
            CheckBoxes = true;
            // Every constructor chains to this one, so the child-ticking cascade is active on each
            // instance, including the one the designer creates.
            AfterCheck += new TreeViewEventHandler(DataChecksTreeView_AfterCheck);
        }

        public DataChecksTreeView(TBConnection connection, DataChecks dataChecks, bool initCheckBoxes)
            : this()
        {
            Connection = connection;
            InitTreeView(dataChecks, initCheckBoxes, false);
        }

        /// <summary>
        /// Initializes instance of <see cref="DataChecksTreeView"/>
        /// </summary>
        /// <param name="connection">Connection</param>
        /// <param name="dataChecks">DataChecks</param>
        /// <param name="initCheckBoxes">Create checkboxes</param>
        /// <param name="includeInactiveDataChecks">Include inactive data checks</param>
        public DataChecksTreeView(TBConnection connection, DataChecks dataChecks, bool initCheckBoxes, bool includeInactiveDataChecks)
           : this()
        {
            Connection = connection;
            InitTreeView(dataChecks, initCheckBoxes, includeInactiveDataChecks);
        }
        #endregion Ctor

        #region Public Methods

        public void InitTreeView(IEnumerable<DataCheck> dataChecks)
        {
            // Nothing is pre-ticked here, and the chained overload skips inactive checks.
            InitTreeView(dataChecks, false);
        }
        public void InitTreeView(IEnumerable<DataCheck> dataChecks, bool initCheckBoxes)
        {
            InitTreeView(dataChecks, initCheckBoxes, false);
        }
        public void InitTreeView(DataChecks dataChecks, bool initCheckBoxes, bool includeInactiveDataChecks)
        {
            // The inactive flag is passed both to GetRootChecks and on to the child lookups, so
            // filtering applies at every level.
            InitTreeView(dataChecks.GetRootChecks(includeInactiveDataChecks), initCheckBoxes, includeInactiveDataChecks);
        }
        /// <summary>
        /// Set data checks into Tree View
        /// </summary>
        /// <param name="dataChecks">Data checks</param>
        /// <param name="initCheckBoxes">True: check `checked on triggered` data checks, otherwise: empty</param>
        /// <param name="includeInactiveDataChecks">Include inactive data checks</param>
        public void InitTreeView(IEnumerable<DataCheck> dataChecks, bool initCheckBoxes, bool includeInactiveDataChecks)
        {
            ShowNodeToolTips = true;
            // Clearing Nodes detaches the root and clearing its children drops the old checks, so
            // a repeated call replaces the tree instead of appending to it.
            Nodes.Clear();

            rootNode.Nodes.Clear();
            Nodes.Add(rootNode);
            AddNodesForChecks(dataChecks, rootNode, initCheckBoxes, includeInactiveDataChecks);
            ExpandAll();
        }

        /// <summary>
        /// Only ticks nodes and never unticks any; ticking a node also ticks its children through
        /// the AfterCheck handler.
        /// </summary>
        public void InitCheckBoxes(List<DataCheck> checkedChecks)
        {
            InitTreeNodeCheckBoxes(rootNode, checkedChecks);
        }

        public TBConnection Connection { get; set; }

        /// <summary>
        /// Built afresh on every read, in pre-order, so a parent's check comes before its
        /// children's; DataCheckerForm reads it after each tick to enable its Execute button.
        /// </summary>
        public List<DataCheck> SelectedChecks
        {
            get
            {
                List<DataCheck> selectedChecks = new List<DataCheck>();
                foreach (TreeNode node in Nodes)
                {
                    RetrieveSelectedChecks(node, selectedChecks);
                }
                return selectedChecks;
            }
        }

        public void SelectRootNode()
        {
            SelectedNode = rootNode;
        }
        #endregion Public Methods

        #region Private Methods

        private static void RetrieveSelectedChecks(TreeNode node, ICollection<DataCheck> selectedChecks)
        {
            if (node.Checked)
            {
                // A ticked node without a DataCheck tag, such as the root, adds nothing, but its
                // children are still visited.
                DataCheck dataCheck = node.Tag as DataCheck;
                if (dataCheck != null)
                    selectedChecks.Add(dataCheck);
            }
            foreach (TreeNode childNode in node.Nodes)
            {
                RetrieveSelectedChecks(childNode, selectedChecks);
            }
        }

        private static void AddNodesForChecks(IEnumerable<DataCheck> checks, TreeNode rootNode, bool initCheckBoxes, bool includeInactiveDataChecks)
        {
            foreach (DataCheck dataCheck in checks)
            {
                // Skipping an inactive check also drops its whole subtree, because its children
                // are never visited.
                if (!includeInactiveDataChecks && !dataCheck.Active)
                    continue;
                var node = new TreeNode();
                node.Text = dataCheck.Caption;
                node.Tag = dataCheck;
                node.ToolTipText = dataCheck.Description;
                // Without initCheckBoxes the node keeps the default unticked state.
                if (initCheckBoxes)
                    node.Checked = dataCheck.SelectedOnTriggered;
                // Only reached for inactive checks when includeInactiveDataChecks is true, since
                // otherwise they were skipped above.
                if (!dataCheck.Active)
                    node.ForeColor = Color.FromKnownColor(KnownColor.GrayText);
                rootNode.Nodes.Add(node);
                AddNodesForChecks(dataCheck.GetChildDataChecks(includeInactiveDataChecks), node, initCheckBoxes, includeInactiveDataChecks);
            }
        }


        private static void DataChecksTreeView_AfterCheck(object sender, TreeViewEventArgs e)
        {
            // handles selection on child nodes when their parent is selected
            bool isChecked = e.Node.Checked;
            foreach (TreeNode child in e.Node.Nodes)
            {
                // Each assignment raises AfterCheck for that child, so the state reaches
                // grandchildren and below; a child's change is not passed up to its parent.
                child.Checked = isChecked;
            }
        }

        private static void InitTreeNodeCheckBoxes(TreeNode node, ICollection<DataCheck> checkedChecks)
        {
            DataCheck dataCheck = node.Tag as DataCheck;
            // The root carries no tag and so is never ticked here, but the walk still descends
            // into its children.
            if ((dataCheck != null) && checkedChecks.Contains(dataCheck))
                node.Checked = true;
            foreach (TreeNode childNode in node.Nodes)
            {
                InitTreeNodeCheckBoxes(childNode, checkedChecks);
            }
        }
        #endregion Private Methods
    }
}
