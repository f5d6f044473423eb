// Stands in for the DevExpress WinForms suite: DevExpress.XtraGrid.GridControl, built on WinForms (only the members the parts call).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraGrid
{
    /// <summary>A grid: a WinForms data grid that shows the rows of its data source through its main view.</summary>
    public partial class GridControl : DataGridView, DevExpress.LookAndFeel.ISupportLookAndFeel
    {
        private readonly DevExpress.LookAndFeel.UserLookAndFeel m_lookAndFeel = new DevExpress.LookAndFeel.UserLookAndFeel();
        private DevExpress.XtraGrid.Views.Base.BaseView m_mainView;

        [Browsable(false)]
        public DevExpress.LookAndFeel.UserLookAndFeel LookAndFeel { get { return m_lookAndFeel; } }

        public DevExpress.XtraGrid.Views.Base.BaseView MainView
        {
            get { return m_mainView; }
            set
            {
                m_mainView = value;
                if (value != null)
                {
                    value.GridControl = this;
                    value.OnAttached();
                }
            }
        }
    }
}
