/*
 * Event data carrying one column name, which the constructor stores and callers may later
 * overwrite.
 */
using System;

namespace Autodesk.DataManagement.Client.Framework.Forms.Controls
{
    internal class QuickListEventArgs : EventArgs
    {
        public QuickListEventArgs(string columnName)
        {
            // Stored as given, with no check for null or empty names.
            ColumnName = columnName;
        }
        public string ColumnName { get; set; }
    }
}
