namespace Autodesk.Map.IM.Forms.WpfControls.DatePicker.MonthCalendar
{
    /// <summary>
    /// Delegate for made selections.
    /// </summary>
    public delegate void DateSelectionChangedEventHandler(object sender, DateSelectionChangedEventArgs e);
}
