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

        public TreeListColumn Add()
        {
            TreeListColumn column = CreateColumn();
            Add(column);
            return column;
        }

        protected virtual TreeListColumn CreateColumn()
        {
            return new TreeListColumn();
        }
    }
}
