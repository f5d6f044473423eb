// Stands in for the DevExpress WinForms suite: DevExpress.XtraGrid.Columns.GridColumn, built on WinForms (only the members the parts call).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraGrid.Columns
{
    /// <summary>A column of a grid view, bound to a field.</summary>
    public partial class GridColumn
    {
        public GridColumn()
        {
            OptionsColumn = new OptionsColumn();
        }

        public string FieldName { get; set; }
        public string Caption { get; set; }
        public OptionsColumn OptionsColumn { get; private set; }
    }

    public partial class OptionsColumn
    {
        public OptionsColumn()
        {
            AllowEdit = true;
        }

        public bool AllowEdit { get; set; }
    }

    public partial class GridColumnCollection : System.Collections.ObjectModel.Collection<GridColumn>
    {
    }
}
