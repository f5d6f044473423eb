namespace Autodesk.Map.IM.Forms.WpfControls.DatePicker
{
    /// <summary>
    /// Delegate for InvalidEntryExcetpion event handler.
    /// </summary>
    public delegate void InvalidEntryEventHandler(object sender, InvalidEntryEventArgs e);
}
