/*
 * Copies the field name, caption and edit permission from either a grid column or a tree-list
 * column into one read-only shape, so code can treat both column kinds alike.
 */
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraTreeList.Columns;

namespace Autodesk.DataManagement.Client.Framework.Forms.Internal
{
    public class ColumnAdapter
    {
        public string FieldName { get; private set; }
        public string Caption { get; private set; }
        public bool AllowEdit { get; private set; }

        public ColumnAdapter(GridColumn col)
        {
            FieldName = col.FieldName;
            Caption = col.Caption;
            AllowEdit = col.OptionsColumn.AllowEdit;
        }
        public ColumnAdapter(TreeListColumn col)
        {
            FieldName = col.FieldName;
            Caption = col.Caption;
            AllowEdit = col.OptionsColumn.AllowEdit;
        }
    }
}
