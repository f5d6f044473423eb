/*
 * Event data naming a grid column through its ColumnName string.
 */
using System;

namespace Autodesk.Map.IM.Forms.Events
{
    public class GridColEventArgs : EventArgs
    {
        public string ColumnName;
    }
}
