/*
 * Shows the wait cursor on a control from construction until disposal, for use in a using block;
 * Dispose turns UseWaitCursor off and sets Cursors.Default, whatever cursor the control had before
 * construction.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Autodesk.DataManagement.Client.Framework.Forms.Internal
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public class ControlWaitCursorScoper : IDisposable
    {
        public ControlWaitCursorScoper(Control control)
        {
            m_control = control;

            m_control.UseWaitCursor = true;
            m_control.Cursor = Cursors.WaitCursor;
        }

        public void Dispose()
        {
            m_control.UseWaitCursor = false;
            m_control.Cursor = Cursors.Default;
        }

        readonly Control m_control;
    }
}
