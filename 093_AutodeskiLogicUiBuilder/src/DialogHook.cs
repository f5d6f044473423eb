using System;
using System.Windows.Forms;

namespace Autodesk.iLogic.UiBuilder
{
    /// <summary>
    /// Gives a non-modal form that the host owns the Tab navigation of a dialog: while enabled,
    /// a Tab key pressed in the form moves the focus to the next control (Shift+Tab: back).
    /// </summary>
    internal sealed class DialogHook : IMessageFilter, IDisposable
    {
        private const int WM_KEYDOWN = 0x100;
        private readonly IntPtr formHandle;
        private bool installed;

        internal DialogHook(IntPtr formHandle)
        {
            this.formHandle = formHandle;
            Enabled = true;
        }

        internal bool Enabled { get; set; }

        internal void Install()
        {
            if (installed)
                return;
            Application.AddMessageFilter(this);
            installed = true;
        }

        internal void Uninstall()
        {
            if (!installed)
                return;
            Application.RemoveMessageFilter(this);
            installed = false;
        }

        public void Dispose()
        {
            Uninstall();
        }

        public bool PreFilterMessage(ref Message m)
        {
            if (!Enabled || m.Msg != WM_KEYDOWN || (Keys)(int)m.WParam != Keys.Tab)
                return false;
            Form form = Control.FromHandle(formHandle) as Form;
            Control target = Control.FromHandle(m.HWnd);
            if (form == null || target == null || target.FindForm() != form)
                return false;
            bool forward = (Control.ModifierKeys & Keys.Shift) == 0;
            return form.SelectNextControl(form.ActiveControl ?? target, forward, true, true, true);
        }
    }
}
