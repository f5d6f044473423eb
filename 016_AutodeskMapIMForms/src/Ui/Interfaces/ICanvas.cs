namespace Autodesk.Map.IM.Forms.Ui.Interfaces
{
    /// <summary>
    /// UI element of a <see cref="Autodesk.Map.IM.Forms.Canvas"/>; the canvas draws into the
    /// image it shows.
    /// </summary>
    internal interface ICanvas
    {
    }
}
