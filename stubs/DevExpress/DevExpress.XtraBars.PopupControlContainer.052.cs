// Stands in for the DevExpress WinForms suite: DevExpress.XtraBars.PopupControlContainer, a panel
// that a drop-down button shows as its pop-up, built on WinForms' ToolStripDropDown (only the
// members the parts call).
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    /// <summary>A panel shown in a drop-down under its button; Popup is raised before it opens, CloseUp after it closes.</summary>
    public class PopupControlContainer : Panel, ISupportInitialize
    {
        private ToolStripDropDown m_dropDown;

        public PopupControlContainer()
        {
            Visible = false;
        }

        public PopupControlContainer(IContainer container)
            : this()
        {
            if (container != null)
            {
                container.Add(this);
            }
        }

        public new DevExpress.XtraEditors.Controls.BorderStyles BorderStyle { get; set; }

        public BarManager Manager { get; set; }

        public bool IsOpened { get { return m_dropDown != null && m_dropDown.Visible; } }

        public event EventHandler Popup;

        public event EventHandler CloseUp;

        public void ShowPopup(Point screenLocation)
        {
            if (m_dropDown == null)
            {
                m_dropDown = new ToolStripDropDown { Padding = Padding.Empty };
                m_dropDown.Closed += (s, e) => CloseUp?.Invoke(this, EventArgs.Empty);
            }
            Popup?.Invoke(this, EventArgs.Empty);
            m_dropDown.Items.Clear();
            Visible = true;
            m_dropDown.Items.Add(new ToolStripControlHost(this) { AutoSize = false, Size = Size, Margin = Padding.Empty, Padding = Padding.Empty });
            m_dropDown.Show(screenLocation);
        }

        public void HidePopup()
        {
            if (IsOpened)
            {
                m_dropDown.Close();
            }
        }

        /// <summary>Closes the pop-up, as a drop-down control's Hide does.</summary>
        public new void Hide()
        {
            HidePopup();
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
