using System;
using System.Windows.Forms;

namespace Autodesk.Spatial.Studio.UI.Forms
{
    class CustomDelDataGrid : DataGrid
    {
        public event EventHandler ProcessDelete;
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            const int WM_KEYDOWN = 0x100;
            const int WM_SYSKEYDOWN = 0x104;
            // check if we got a keydown msg for this window
            if (msg.HWnd == this.Handle)
            {
                // WM_SYSKEYDOWN is included so Delete still counts when pressed together with Alt.
                if ((msg.Msg == WM_KEYDOWN) || (msg.Msg == WM_SYSKEYDOWN))
                {
                    // Exact match only: Shift+Delete or Ctrl+Delete carry modifier bits and fall
                    // through to the base grid.
                    if (keyData == (Keys.Delete))
                    {
                        if (ProcessDelete != null)
                        {
                            ProcessDelete(this, EventArgs.Empty);
                        }
                        // Returning true marks Delete as handled, so the base grid never deletes
                        // the row itself, even when no handler is attached.
                        return true;
                    }
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
        protected override void OnEnter(EventArgs e)
        {
            // The base throws NullReferenceException when focus arrives before a data source is
            // set; the exception is swallowed here.
            try
            {
                base.OnEnter(e);

            }// Field datasource is not set. Setting it in the "Begin Init" will set the delete button false even after entering edit mode
            catch (System.NullReferenceException){}
        }
    }
}
