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
    public partial class SeparatorControl : Control, DevExpress.LookAndFeel.ISupportLookAndFeel, ISupportInitialize
    {
        private readonly DevExpress.LookAndFeel.UserLookAndFeel m_lookAndFeel = new DevExpress.LookAndFeel.UserLookAndFeel();

        [Browsable(false)]
        public DevExpress.LookAndFeel.UserLookAndFeel LookAndFeel { get { return m_lookAndFeel; } }

        public bool AutoSizeMode { get; set; }
        public Orientation LineOrientation { get; set; }
        public int LineThickness { get; set; } = 1;

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Here the line is one pixel wide in ForeColor and LineThickness is not read, while
            // the suite's separator draws it LineThickness thick.
            using (Pen pen = new Pen(ForeColor))
            {
                if (LineOrientation == Orientation.Vertical)
                {
                    e.Graphics.DrawLine(pen, Width / 2, 0, Width / 2, Height);
                    return;
                }
                int y = Height / 2;
                e.Graphics.DrawLine(pen, 0, y, Width, y);
            }
        }
    }
}
