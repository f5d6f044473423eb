using System;

namespace Autodesk.Map.IM.Forms.WpfControls.DatePicker
{
    /// <summary>
    /// Event data of <see cref="InvalidEntryEventHandler"/>: a date picker got an entry it cannot read as a date.
    /// </summary>
    public class InvalidEntryEventArgs : EventArgs
    {
    }
}
