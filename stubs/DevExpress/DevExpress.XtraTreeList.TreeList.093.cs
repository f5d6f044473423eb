// Stands in for the DevExpress WinForms suite: unbound node loading of DevExpress.XtraTreeList.TreeList and the parent of a
// TreeListNode, on the WinForms tree view (members part 093 calls).
using System.Windows.Forms;

namespace DevExpress.XtraTreeList
{
    public partial class TreeList
    {
        /// <summary>Adds a node with the given cell values under parentNode (at the top level when null).</summary>
        public DevExpress.XtraTreeList.Nodes.TreeListNode AppendNode(object nodeData, DevExpress.XtraTreeList.Nodes.TreeListNode parentNode)
        {
            var node = new DevExpress.XtraTreeList.Nodes.TreeListNode();
            if (parentNode == null)
            {
                ((TreeView)this).Nodes.Add(node);
            }
            else
            {
                ((TreeNode)parentNode).Nodes.Add(node);
            }
            object[] values = nodeData as object[];
            if (values != null)
            {
                Data.SetValues(node.Id, values);
            }
            return node;
        }

        /// <summary>Adds a node with the given cell values under the node of that id (at the top level for -1).</summary>
        public DevExpress.XtraTreeList.Nodes.TreeListNode AppendNode(object nodeData, int parentNodeId)
        {
            DevExpress.XtraTreeList.Nodes.TreeListNode parent = parentNodeId < 0 ? null : new DevExpress.XtraTreeList.Data.TreeListDataHelper(this).FindNode(parentNodeId);
            return AppendNode(nodeData, parent);
        }

        public void BeginUnboundLoad()
        {
            BeginUpdate();
        }

        public void EndUnboundLoad()
        {
            EndUpdate();
        }

        public void ClearNodes()
        {
            HideEditor();
            ((TreeView)this).Nodes.Clear();
        }

        /// <summary>The index, among the visible nodes, of the node shown at the top.</summary>
        public int TopVisibleNodeIndex
        {
            get
            {
                int index = 0;
                for (TreeNode node = ((TreeView)this).Nodes.Count > 0 ? ((TreeView)this).Nodes[0] : null; node != null; node = node.NextVisibleNode)
                {
                    if (node == TopNode)
                    {
                        return index;
                    }
                    index++;
                }
                return 0;
            }
            set
            {
                int index = 0;
                for (TreeNode node = ((TreeView)this).Nodes.Count > 0 ? ((TreeView)this).Nodes[0] : null; node != null; node = node.NextVisibleNode)
                {
                    if (index++ == value)
                    {
                        TopNode = node;
                        return;
                    }
                }
            }
        }
    }
}

namespace DevExpress.XtraTreeList.Nodes
{
    public partial class TreeListNode
    {
        public TreeListNode ParentNode
        {
            get { return Parent as TreeListNode; }
        }
    }
}
