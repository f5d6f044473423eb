using DevExpress.XtraTreeList.Nodes;

namespace Autodesk.iLogic.UiBuilder
{
    /// <summary>Questions about a node of the form tree.</summary>
    internal static class TreeListUtil
    {
        /// <summary>True when the node's form, at the root of its tree, is the launcher page.</summary>
        internal static bool InLauncherForm(TreeListNode node)
        {
            if (node == null)
                return false;
            TreeListNode root = node;
            while (root.ParentNode != null)
                root = root.ParentNode;
            return (root.Tag as FormImplementation)?.IsLauncherPage ?? false;
        }
    }
}
