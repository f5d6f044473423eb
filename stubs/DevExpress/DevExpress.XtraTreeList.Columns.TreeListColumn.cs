// Stands in for the DevExpress WinForms suite: DevExpress.XtraTreeList.Columns.TreeListColumn, built on WinForms (only the members the parts call).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraTreeList.Columns
{
    /// <summary>A column of a tree list, bound to a field.</summary>
    public partial class TreeListColumn
    {
        public TreeListColumn()
        {
            OptionsColumn = new DevExpress.XtraGrid.Columns.OptionsColumn();
        }

        public string FieldName { get; set; }
        public virtual string Caption { get; set; }
        public DevExpress.XtraGrid.Columns.OptionsColumn OptionsColumn { get; private set; }
    }
}
