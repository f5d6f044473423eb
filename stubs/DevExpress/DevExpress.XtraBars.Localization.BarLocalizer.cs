// Stands in for the DevExpress WinForms suite: DevExpress.XtraBars.Localization.BarLocalizer, built on WinForms (only the members the parts call).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraBars.Localization
{
    /// <summary>Texts of the bars; the suite's own strings stay as they are.</summary>
    public partial class BarLocalizer
    {
    }
}
