// Stands in for the DevExpress WinForms suite: DevExpress.XtraGrid.Views.Base.BaseView, built on WinForms (only the members the parts call).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraGrid.Views.Base
{
    /// <summary>How a grid presents its rows.</summary>
    public partial class BaseView : Component
    {
        public BaseView()
        {
            Appearance = new DevExpress.Utils.BaseAppearanceCollection();
        }

        public DevExpress.XtraGrid.GridControl GridControl { get; set; }
        public DevExpress.Utils.BaseAppearanceCollection Appearance { get; private set; }

        /// <summary>The number of rows of the grid's data.</summary>
        public virtual int RowCount
        {
            get { return GridControl == null ? 0 : GridControl.Rows.Count - (GridControl.AllowUserToAddRows ? 1 : 0); }
        }
    }

    /// <summary>A view with columns.</summary>
    public partial class ColumnView : BaseView
    {
        public ColumnView()
        {
            Columns = new DevExpress.XtraGrid.Columns.GridColumnCollection { View = this };
        }

        public DevExpress.XtraGrid.Columns.GridColumnCollection Columns { get; private set; }
    }
}
