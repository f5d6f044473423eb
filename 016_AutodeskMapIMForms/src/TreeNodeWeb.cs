/*
 * Holds the web-only part of a tree node, tied to its owner.
 */
namespace Autodesk.Map.IM.Forms
{
    public class TreeNodeWeb
    {
        TreeNode mTreeNode;

        internal TreeNodeWeb(TreeNode treeNode)
        {
            mTreeNode = treeNode;
        }
    }
}
