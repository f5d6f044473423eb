/*
 * Data grid that turns a Delete press on the grid itself into a ProcessDelete event instead of its
 * own handling, and ignores null reference errors raised while it gains focus.
 */
using System;
using System.Windows.Forms;

namespace Autodesk.Spatial.Studio.UI.Forms
{
    class CustomDelDataGridView : DataGridView
    {
        /// <summary>
        /// Occurs when the user presses the DELETE key over this control.
        /// </summary>
        public event EventHandler ProcessDelete;

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Intercept the VK_DELETE key-down messages.
            const int WM_KEYDOWN = 0x100;
            const int WM_SYSKEYDOWN = 0x104;

            // Only messages for the grid's own window count, so Delete typed into a child editing
            // control goes to base handling.
            if( msg.HWnd == this.Handle )
            {
                if( msg.Msg == WM_KEYDOWN || msg.Msg == WM_SYSKEYDOWN )
                {
                    // keyData includes modifiers, so Shift+Delete does not match; true is returned
                    // even with no subscribers, blocking the grid's own Delete handling.
                    if( keyData == Keys.Delete )
                    {
                        if( this.ProcessDelete != null )
                            this.ProcessDelete(this, EventArgs.Empty);
                        return true;
                    }
                }
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void OnEnter(EventArgs e)
        {
            try
            {
                base.OnEnter(e);
            }
            catch( NullReferenceException )
            {
                // Ignore.
            }
        }
    }
}
