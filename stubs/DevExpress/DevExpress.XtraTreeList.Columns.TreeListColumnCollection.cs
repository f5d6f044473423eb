// Stands in for the DevExpress WinForms suite: DevExpress.XtraTreeList.Columns.TreeListColumnCollection, built on WinForms (only the members the parts call).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraTreeList.Columns
{
    /// <summary>The columns of a tree list; new columns come from <see cref="CreateColumn"/>.</summary>
    public partial class TreeListColumnCollection : System.Collections.ObjectModel.Collection<TreeListColumn>
    {
        public TreeListColumnCollection(DevExpress.XtraTreeList.TreeList owner)
        {
            Owner = owner;
        }

        public DevExpress.XtraTreeList.TreeList Owner { get; private set; }

        public DevExpress.XtraTreeList.TreeList TreeList { get { return Owner; } }

        /// <summary>The column bound to the field, or null.</summary>
        public TreeListColumn this[string fieldName]
        {
            get { return ColumnByFieldName(fieldName); }
        }

        public TreeListColumn ColumnByFieldName(string fieldName)
        {
            foreach (TreeListColumn column in this)
            {
                if (column.FieldName == fieldName)
                {
                    return column;
                }
            }
            return null;
        }

        public TreeListColumn Add()
        {
            TreeListColumn column = CreateColumn();
            Add(column);
            return column;
        }

        /// <summary>Adds a column bound to the field, named and captioned after it.</summary>
        public TreeListColumn AddField(string fieldName)
        {
            TreeListColumn column = CreateColumn();
            column.FieldName = fieldName;
            column.Name = fieldName;
            column.Caption = fieldName;
            Add(column);
            return column;
        }

        /// <summary>Fills the other collection with copies of these columns (field, caption, width, place, options).</summary>
        public void AssignTo(TreeListColumnCollection columns)
        {
            columns.Clear();
            foreach (TreeListColumn source in this)
            {
                TreeListColumn column = columns.Add();
                column.FieldName = source.FieldName;
                column.Name = source.Name;
                column.Caption = source.Caption;
                column.MinWidth = source.MinWidth;
                column.Width = source.Width;
                column.VisibleIndex = source.VisibleIndex;
                column.OptionsColumn.AllowEdit = source.OptionsColumn.AllowEdit;
                column.OptionsColumn.AllowSort = source.OptionsColumn.AllowSort;
            }
        }

        protected virtual TreeListColumn CreateColumn()
        {
            return new TreeListColumn();
        }

        protected override void InsertItem(int index, TreeListColumn item)
        {
            item.TreeList = Owner;
            base.InsertItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            this[index].TreeList = null;
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            foreach (TreeListColumn column in this)
            {
                column.TreeList = null;
            }
            base.ClearItems();
        }
    }
}
