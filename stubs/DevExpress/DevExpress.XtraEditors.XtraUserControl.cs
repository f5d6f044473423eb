// Stands in for the DevExpress WinForms suite: DevExpress.XtraEditors.XtraUserControl, built on WinForms (only the members the parts call).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    /// <summary>A user control of the suite: a WinForms user control with a look and feel.</summary>
    public partial class XtraUserControl : UserControl, DevExpress.LookAndFeel.ISupportLookAndFeel
    {
        private readonly DevExpress.LookAndFeel.UserLookAndFeel m_lookAndFeel = new DevExpress.LookAndFeel.UserLookAndFeel();

        [Browsable(false)]
        public DevExpress.LookAndFeel.UserLookAndFeel LookAndFeel { get { return m_lookAndFeel; } }
    }
}
