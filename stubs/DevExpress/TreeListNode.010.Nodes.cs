// Stands in for the DevExpress WinForms suite: DevExpress.XtraTreeList.Nodes.TreeListNode, its child nodes (members part 010 calls).
namespace DevExpress.XtraTreeList.Nodes
{
    public partial class TreeListNode
    {
        public new TreeListNodes Nodes
        {
            get { return new TreeListNodes(base.Nodes, this); }
        }

        public bool HasChildren { get { return base.Nodes.Count > 0; } }
    }
}
