/*
 * Makes the DevExpress column collection build TakeoffTreeListColumn instances, so every column of
 * the tree list supports parent/child grouping.
 */
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;

namespace Autodesk.Takeoff.Core.PropertiesPalette.Common.Data
{
    /// <summary>
    /// Make all TreeListColumns within this collection be TakeoffTreeListColumn
    /// </summary>
    class TakeoffTreeListColumnCollection : TreeListColumnCollection
    {
        public TakeoffTreeListColumnCollection(TreeList owner)
            : base(owner)
        {
        }

        protected override TreeListColumn CreateColumn()
        {
            // Passes the owning tree list so the new column can look up its view info.
            return new TakeoffTreeListColumn(base.TreeList);
        }
    }
}
