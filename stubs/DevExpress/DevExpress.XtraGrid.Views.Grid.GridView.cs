// Stands in for the DevExpress WinForms suite: DevExpress.XtraGrid.Views.Grid.GridView, built on WinForms (only the members the parts call).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraGrid.Views.Grid
{
    /// <summary>The table view of a grid.</summary>
    public partial class GridView : DevExpress.XtraGrid.Views.Base.ColumnView
    {
    }
}
