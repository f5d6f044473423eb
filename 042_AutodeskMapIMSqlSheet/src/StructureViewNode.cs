using System.Windows.Forms;

namespace Autodesk.Map.IM.SqlSheet
{
    /// <summary>
    /// This class overrides the TreeNode for the use in the 
    /// structure view.
    /// </summary>
    internal class StructureViewNode : TreeNode
    {
        /// <summary>
        /// The type of this node.
        /// See StructureView for a list of types.
        /// </summary>
        public StructureViewNodeType ItemType;

        /// <summary>
        /// The name of this node, ( table's name , column's name ...).
        /// </summary>
        public string ItemName = "";

        /// <summary>
        /// Is this node initailized ( all of it's childs got.)?
        /// </summary>
        public bool ItemInitialized;

        /// <summary>
        /// The constructor for TreeNode, but does not pass the "text"
        /// parameter to the base class.
        /// </summary>
        public StructureViewNode()
        {
        }

        /// <summary>
        /// The constructor for TreeNode, pass the  "text"
        /// parameter to the base class.
        /// </summary>
        public StructureViewNode(string text)
        {
            // The base constructor runs first with empty text, so the label only appears once this
            // assignment runs.
            Text = text;
        }

        /// <summary>
        /// The text property for TreeNode, overriden.
        /// </summary>
        public override string ToString()
        {
            // Returning the node text lets lists and combo boxes that call ToString show the same
            // label as the tree.
            return Text;
        }
    }
}
