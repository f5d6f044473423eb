// Stands in for the DevExpress WinForms suite: DevExpress.XtraGrid.Views.Base.ViewInfo.BaseViewInfo, built on WinForms (only the members the parts call).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraGrid.Views.Base.ViewInfo
{
    /// <summary>The laid-out state of a view.</summary>
    public partial class BaseViewInfo
    {
    }
}
