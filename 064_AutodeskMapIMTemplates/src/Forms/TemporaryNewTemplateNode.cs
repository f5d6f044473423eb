/*
 * Placeholder tree node with empty text. It is appended at the end of a feature class node's
 * children, without the sorted insertion that TemplateNode uses. Accept dispatches to its own
 * Visit overload.
 */
using System.Windows.Forms;

namespace Autodesk.Map.IM.Templates.Forms
{
    public class TemporaryNewTemplateNode : TemplateTreeNode
    {
        private FeatureClassNode parentFeatureClassNode;

        public TemporaryNewTemplateNode(FeatureClassNode featureClassNode)
            : base(featureClassNode == null ? null : featureClassNode.ParentTreeController)
        {
            this.parentFeatureClassNode = featureClassNode;

            // Create an empty TreeNode and add it to the parent node
            TreeNode node = new TreeNode();
            node.Tag = this;

            this.treeNode = node;

            this.parentFeatureClassNode.treeNode.Nodes.Add(this.treeNode);
        }

        public override void Accept(TemplateTreeVisitor treeVisitor)
        {
            treeVisitor.Visit(this);
        }
    }
}
