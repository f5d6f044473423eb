// Stands in for the DevExpress WinForms suite: the shared tool tip controller of DevExpress.XtraEditors.BaseControl (only the members the parts call).
namespace DevExpress.XtraEditors
{
    public partial class BaseControl
    {
        private DevExpress.Utils.ToolTipController m_toolTipController;

        /// <summary>The controller that shows this control's tool tip, shared with its layout.</summary>
        public DevExpress.Utils.ToolTipController ToolTipController
        {
            get { return m_toolTipController; }
            set
            {
                m_toolTipController = value;
                if (value != null && !string.IsNullOrEmpty(ToolTip))
                {
                    value.SetToolTip(this, ToolTip);
                }
            }
        }
    }
}
