// Stands in for the DevExpress WinForms suite: DevExpress.XtraTab.XtraTabControl, built on WinForms (only the members the parts call).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraTab
{
    /// <summary>A tab control of the suite.</summary>
    public partial class XtraTabControl : TabControl
    {
    }

    public partial class XtraTabPage : TabPage
    {
    }
}
