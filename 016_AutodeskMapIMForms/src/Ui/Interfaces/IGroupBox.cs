namespace Autodesk.Map.IM.Forms.Ui.Interfaces
{
    /// <summary>
    /// UI of a group box: a framed container with a caption.
    /// </summary>
    internal interface IGroupBox
    {
    }
}
