/*
 * Carries a pasted value, with its property name and row index, to event handlers, which report
 * back through the settable CanPaste and ErrorText properties.
 */
using System;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Controls
{
    public class ValidatePasteValueEventArgs : EventArgs
    {
        public ValidatePasteValueEventArgs(string propertyName, int rowIndex, string value)
        {
            PropertyName = propertyName;
            RowIndex = rowIndex;
            Value = value;
        }

        /// <summary>
        /// Starts false, the bool default, until a handler sets it.
        /// </summary>
        public bool CanPaste { get; set; }

        public string ErrorText { get; set; }

        public string PropertyName { get; }

        public int RowIndex { get; }

        public string Value { get; }
    }
}
