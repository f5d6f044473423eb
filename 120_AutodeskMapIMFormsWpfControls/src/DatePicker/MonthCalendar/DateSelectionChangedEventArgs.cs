using System;

namespace Autodesk.Map.IM.Forms.WpfControls.DatePicker.MonthCalendar
{
    /// <summary>
    /// Event data of <see cref="DateSelectionChangedEventHandler"/>: the selection of a month calendar changed.
    /// </summary>
    public class DateSelectionChangedEventArgs : EventArgs
    {
    }
}
