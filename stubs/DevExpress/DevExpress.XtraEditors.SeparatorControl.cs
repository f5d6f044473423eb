// Stands in for the DevExpress WinForms suite: DevExpress.XtraEditors.SeparatorControl, built on WinForms (only the members the parts call).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    /// <summary>A line between groups of controls.</summary>
    public partial class SeparatorControl : Control, DevExpress.LookAndFeel.ISupportLookAndFeel
    {
        private readonly DevExpress.LookAndFeel.UserLookAndFeel m_lookAndFeel = new DevExpress.LookAndFeel.UserLookAndFeel();

        [Browsable(false)]
        public DevExpress.LookAndFeel.UserLookAndFeel LookAndFeel { get { return m_lookAndFeel; } }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using (Pen pen = new Pen(ForeColor))
            {
                int y = Height / 2;
                e.Graphics.DrawLine(pen, 0, y, Width, y);
            }
        }
    }
}
