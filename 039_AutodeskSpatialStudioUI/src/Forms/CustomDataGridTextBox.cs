/*
 * Text box that swallows Tab key messages and returns false for Left and Right without base key
 * handling; other keys reach the base class.
 */
using System;
using System.Windows.Forms;

namespace Autodesk.Spatial.Studio.UI.Forms
{
    class CustomDataGridTextBox : TextBox
    {
        protected override bool ProcessKeyMessage(ref Message m)
        {
            // Matched on the raw WParam alone, so any key message carrying the Tab code is caught.
            if( m.WParam == TabKey )
                return true;
            if( m.WParam == RightKey || m.WParam == LeftKey )
                return false;
            return base.ProcessKeyMessage(ref m);
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            return base.ProcessCmdKey(ref msg, keyData);
        }

        static IntPtr TabKey = (IntPtr)Keys.Tab;
        static IntPtr RightKey = (IntPtr)Keys.Right;
        static IntPtr LeftKey = (IntPtr)Keys.Left;
    }
}
