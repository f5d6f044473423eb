namespace Autodesk.Map.IM.Forms.Ui.Interfaces
{
    /// <summary>
    /// UI of a line drawn on a form; it draws from its owner's style, colour and thickness.
    /// </summary>
    internal interface ILine
    {
    }
}
