namespace Autodesk.Map.IM.Forms.Ui.Interfaces
{
    /// <summary>
    /// UI element of a <see cref="Autodesk.Map.IM.Forms.DirectoryTextBox"/>: a text box with a
    /// button that opens a folder dialog.
    /// </summary>
    internal interface IDirectoryTextBox
    {
        string Text { get; set; }
    }
}
