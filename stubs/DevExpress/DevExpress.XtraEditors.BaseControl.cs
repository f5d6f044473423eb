// Stands in for the DevExpress WinForms suite: DevExpress.XtraEditors.BaseControl, built on WinForms (only the members the parts call).
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    /// <summary>The base of the suite's editors: a WinForms text box that shows its tool tip on hover.</summary>
    public partial class BaseControl : TextBox
    {
        private ToolTip m_toolTipWindow;
        private string m_toolTip;

        public string ToolTip
        {
            get { return m_toolTip; }
            set
            {
                m_toolTip = value;
                if (m_toolTipWindow == null)
                {
                    m_toolTipWindow = new ToolTip();
                }
                m_toolTipWindow.SetToolTip(this, value);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && m_toolTipWindow != null)
            {
                m_toolTipWindow.Dispose();
                m_toolTipWindow = null;
            }
            base.Dispose(disposing);
        }
    }
}
