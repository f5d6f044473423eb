/*
 * Subclasses the DevExpress TreeList cell-value-changed event arguments without adding members,
 * passing column, node and value straight to the base constructor.
 */
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Columns;

namespace Autodesk.Takeoff.Core.PropertiesPalette.Common.Data
{
    class TakeoffCellValueChangedEventArgs : CellValueChangedEventArgs
    {
        public TakeoffCellValueChangedEventArgs(TreeListColumn column, TreeListNode node, object val)
            : base(column, node, val) { }
    }
}
