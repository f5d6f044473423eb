// Stands in for the DevExpress WinForms suite: DevExpress.XtraTreeList.TreeList, its nodes as tree-list nodes (member part 010 calls).
namespace DevExpress.XtraTreeList
{
    public partial class TreeList
    {
        public new DevExpress.XtraTreeList.Nodes.TreeListNodes Nodes
        {
            get { return new DevExpress.XtraTreeList.Nodes.TreeListNodes(base.Nodes); }
        }
    }
}
