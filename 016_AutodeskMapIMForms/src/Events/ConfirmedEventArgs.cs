/*
 * Event data carrying a Windows Forms DialogResult in a public field.
 */
using System;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.Events
{
    public class ConfirmedEventArgs : EventArgs
    {
        public DialogResult Result;
    }
}
