namespace Autodesk.Map.Metadata.Common.UI
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// Borderless top-most window that hosts an IPopupControl and hides when the control closes
    /// or the window loses focus.
    /// </summary>
    public class PopupWindow : Form
    {
        private IPopupControl _popupControl;

        public PopupWindow()
        {
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            TopMost = true;
        }

        public IPopupControl PopupControl
        {
            get { return _popupControl; }
            set
            {
                if (_popupControl != null)
                {
                    _popupControl.Closing -= PopupControl_Closing;
                    Controls.Remove(_popupControl.InnerControl);
                }
                _popupControl = value;
                if (_popupControl != null)
                {
                    _popupControl.InnerControl.Dock = DockStyle.Fill;
                    Controls.Add(_popupControl.InnerControl);
                    _popupControl.Closing += PopupControl_Closing;
                }
            }
        }

        /// <summary>
        /// Shows the window where Left and Top put it, modal or not.
        /// </summary>
        public void Show(bool modal)
        {
            if (modal)
                ShowDialog();
            else
                Show();
        }

        protected override void OnDeactivate(EventArgs e)
        {
            base.OnDeactivate(e);
            Hide();
        }

        private void PopupControl_Closing(object sender, EventArgs e)
        {
            Hide();
        }
    }
}
