/*
 * Collects warning texts on dialog controls and records in HasWarnings whether any non-empty
 * warning was added.
 */
using System;
using Autodesk.Map.IM.Forms.DialogControls;

namespace Autodesk.Map.IM.Forms.Events
{
    public class RecordCheckingEventArgs : EventArgs
    {
        internal Dialog Dialog;
        internal bool HasWarnings;

        public RecordCheckingEventArgs()
        {
            this.HasWarnings = false;
        }

        public void AddWarning(string controlName, string warningText)
        {
            // Dialog must be set before this overload is used; a name that matches no control adds
            // nothing and leaves HasWarnings unchanged.
            Autodesk.Map.IM.Forms.DialogControls.Control control = this.Dialog.Controls.Item(controlName);
            if (control != null)
            {
                this.AddWarning(control, warningText);
            }
        }

        public void AddWarning(Autodesk.Map.IM.Forms.DialogControls.Control control, string warningText)
        {
            if (string.IsNullOrEmpty(warningText))
                return;
            HasWarnings = true;
            // Warnings accumulate separated by a blank line, so "A" then "B" gives "A\r\n\r\nB";
            // when a control already has tooltip text, even its first warning starts with that
            // separator.
            if (string.IsNullOrEmpty(control.WarningText))
            {
                if (string.IsNullOrEmpty(control.ToolTipText))
                {
                    control.WarningText = warningText;
                }
                else
                {
                    control.WarningText = "\r\n\r\n" + warningText;
                }
                return;
            }
            control.WarningText = control.WarningText + "\r\n\r\n" + warningText;
        }
    }
}
