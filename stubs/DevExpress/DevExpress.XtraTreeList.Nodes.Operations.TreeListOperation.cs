// Stands in for the DevExpress WinForms suite: DevExpress.XtraTreeList.Nodes.Operations.TreeListOperation (the member part 010 overrides).
namespace DevExpress.XtraTreeList.Nodes.Operations
{
    /// <summary>An operation run on tree-list nodes, one node at a time.</summary>
    public abstract class TreeListOperation
    {
        public abstract void Execute(DevExpress.XtraTreeList.Nodes.TreeListNode node);
    }
}
