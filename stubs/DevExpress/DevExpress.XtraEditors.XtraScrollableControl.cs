// Stands in for the DevExpress WinForms suite: DevExpress.XtraEditors.XtraScrollableControl, built on WinForms (only the members the parts call).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    /// <summary>A scrollable container of the suite.</summary>
    public partial class XtraScrollableControl : ScrollableControl
    {
        private DevExpress.Accessibility.BaseAccessible m_accessible;

        public XtraScrollableControl()
        {
            AutoScroll = true;
        }

        protected virtual DevExpress.Accessibility.BaseAccessible DXAccessible
        {
            get { return m_accessible ?? (m_accessible = new DevExpress.Accessibility.XtraScrollableControlAccessible(this)); }
        }

        protected override AccessibleObject CreateAccessibilityInstance()
        {
            DevExpress.Accessibility.BaseAccessible accessible = DXAccessible;
            return accessible != null && accessible.Owner != this ? accessible.Accessible : base.CreateAccessibilityInstance();
        }
    }
}
