// Stands in for the DevExpress WinForms suite: DevExpress.Utils.ToolTipController, built on the WinForms tool tip (only the members the parts call).
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    /// <summary>Shows the tool tips of the controls that share it, with one look and timing.</summary>
    public partial class ToolTipController : Component
    {
        private readonly ToolTip m_toolTip = new ToolTip();
        private Control m_hintOwner;

        public ToolTipController()
        {
        }

        public ToolTipController(IContainer container)
        {
            container.Add(this);
        }

        /// <summary>Shows the text at a screen point, over the active form.</summary>
        public void ShowHint(string text, Point screenPoint)
        {
            HideHint();
            m_hintOwner = Form.ActiveForm;
            if (m_hintOwner != null)
            {
                m_toolTip.Show(text, m_hintOwner, m_hintOwner.PointToClient(screenPoint));
            }
        }

        public void HideHint()
        {
            if (m_hintOwner != null)
            {
                m_toolTip.Hide(m_hintOwner);
                m_hintOwner = null;
            }
        }

        public int InitialDelay
        {
            get { return m_toolTip.InitialDelay; }
            set { m_toolTip.InitialDelay = value; }
        }

        public int AutoPopDelay
        {
            get { return m_toolTip.AutoPopDelay; }
            set { m_toolTip.AutoPopDelay = value; }
        }

        public void SetToolTip(Control control, string text)
        {
            m_toolTip.SetToolTip(control, text);
        }

        public string GetToolTip(Control control)
        {
            return m_toolTip.GetToolTip(control);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_toolTip.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
