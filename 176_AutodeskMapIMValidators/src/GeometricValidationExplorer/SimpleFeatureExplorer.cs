using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TreeNode = System.Windows.Forms.TreeNode;

namespace Autodesk.Map.IM.Validators.GeometricValidationExplorer
{
    /// <summary>
    /// A simple form to show a feature explorer without many configuration options.
    /// </summary>
    internal partial class SimpleFeatureExplorer : Form
    {
        /// <summary>
        /// Create a new instance indicating all required values.
        /// </summary>
        /// <param name="document">Used for context.</param>
        /// <param name="rootNode">The first node shown in the explorer.</param>
        /// <param name="text">A line of text shown under the messagebox caption, but above the explorer.</param>
        /// <param name="title">The dialog caption.</param>
        internal SimpleFeatureExplorer(Document document, TreeNode rootNode, string text, string title)
        {
            InitializeComponent();

            lblInfoText.Text = text;
            Text = title;

            // The controller is assigned after InitializeComponent, because the explorer control
            // only exists from then on.
            featureExplorer.Controller = new SimpleFeatureExplorerController(document, rootNode);
        }

        /// <summary>
        /// This controller intializes the explorer using the <see cref="TreeNode"/>-instance specified in the constructor.
        /// There are no actions added to the explorer.
        /// </summary>
        private class SimpleFeatureExplorerController : AbstractDesktopFeatureExplorerController
        {
            /// <summary>
            /// This exact node instance is put into the tree, so it must not already belong to
            /// another TreeView, or adding it throws.
            /// </summary>
            private TreeNode _rootNode;

            /// <summary>
            /// Create a new instance.
            /// </summary>
            /// <param name="document">Used for context.</param>
            /// <param name="rootNode">The root node.</param>
            internal SimpleFeatureExplorerController(Document document, TreeNode rootNode)
                : base(document, null, null)
            {
                _rootNode = rootNode;
                // Expanding now, before the node is in any tree, makes it show opened once
                // InitTree adds it.
                _rootNode.Expand();
            }

            /// <summary>
            /// Add the <see cref="TreeNode"/>-instance specified in the constructor.
            /// </summary>
            public override void InitTree()
            {
                // The explorer's TreeView is required here; calling before the controller is
                // attached to a control fails.
                if (TreeView == null)
                    throw new InvalidOperationException();

                // Clearing first keeps exactly one root even if InitTree runs more than once.
                TreeView.Nodes.Clear();
                TreeView.Nodes.Add(_rootNode);
            }

            /// <summary>
            /// Nothing done (no actions required).
            /// </summary>
            public override ICollection<Forms.UserControls.FeatureExplorer.Action> InitActions()
            {
                // Emptying the base collection ensures no actions appear, whatever the base class
                // added.
                Actions.Clear();
                return Actions;
            }

            /// <summary>
            /// Nothing done (no actions to perform on click).
            /// </summary>
            public override void PerformDoubleClick(TreeNode treeNode)
            {
            }
        }
    }
}
