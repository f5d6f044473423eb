namespace Autodesk.DataManagement.Client.Framework.Forms.Interfaces
{
    /// <summary>
    /// Content of a message box that adds its own text when the message is copied.
    /// </summary>
    public interface IClipboardProvider
    {
        string GetClipboardText();
    }
}
