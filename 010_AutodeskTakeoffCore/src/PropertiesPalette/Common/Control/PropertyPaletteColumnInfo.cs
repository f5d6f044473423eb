/*
 * Holds a snapshot of a DevExpress TreeList column's layout: field name, caption, width,
 * visibility and the edit, size and sort options. SetColumnInfo captures the values from a column,
 * AssignToColumn writes them back, and EqualWithColumn tells whether a column still matches the
 * snapshot. A null column leaves the snapshot untouched, makes AssignToColumn do nothing, and
 * makes EqualWithColumn return false.
 */
using DevExpress.XtraTreeList.Columns;

namespace Autodesk.Takeoff.Core.PropertiesPalette.Common.Control
{
    internal class PropertyPaletteColumnInfo
    {
        public string Caption;
        
        public string FieldName;

        public bool IsAllowEdit;

        /// <summary>
        /// These defaults of true stay in place until SetColumnInfo copies a column whose
        /// OptionsColumn is not null.
        /// </summary>
        public bool IsAllowSize = true;

        public bool IsAllowSort = true;

        public bool IsAllowFocuse = true;

        public int Width;

        public bool Visible = true;

        public void SetColumnInfo(TreeListColumn column)
        {
            if (column == null)
                return;

            FieldName = column.FieldName;
            Caption = column.Caption;
            Width = column.Width;
            Visible = column.Visible;

            // Without OptionsColumn, the three option flags keep their previous values, while the
            // other fields are still updated.
            if (column.OptionsColumn != null)
            {
                IsAllowEdit = column.OptionsColumn.AllowEdit;
                IsAllowSize = column.OptionsColumn.AllowSize;
                IsAllowSort = column.OptionsColumn.AllowSort;
            }
        }

        public void AssignToColumn(TreeListColumn column)
        {
            if (column != null)
            {
                column.FieldName = FieldName;
                column.Caption = Caption;
                column.Width = Width;
                column.Visible = Visible;

                if (column.OptionsColumn != null)
                {
                    column.OptionsColumn.AllowEdit = IsAllowEdit;
                    column.OptionsColumn.AllowSize = IsAllowSize;
                    column.OptionsColumn.AllowSort = IsAllowSort;
                }
            }
        }

        public bool EqualWithColumn(TreeListColumn column)
        {
            // A column with a null OptionsColumn never compares equal, even if its field name,
            // caption, width and visibility all match.
            if (column != null 
                && column.OptionsColumn != null
                && column.FieldName == FieldName
                && column.Caption == Caption
                && column.Width == Width
                && column.Visible == Visible
                && column.OptionsColumn.AllowEdit == IsAllowEdit
                && column.OptionsColumn.AllowSize == IsAllowSize
                && column.OptionsColumn.AllowSort == IsAllowSort
                )
                return true;
            
            return false;
        }
        
    }

}
