namespace Autodesk.Map.IM.Forms.Ui.Interfaces
{
    /// <summary>
    /// UI element of a <see cref="Autodesk.Map.IM.Forms.FileTextBox"/>: a text box with a button
    /// that opens the owner's file dialog.
    /// </summary>
    internal interface IFileTextBox
    {
        string Text { get; set; }
    }
}
