namespace Autodesk.Map.IM.Forms.Ui.Interfaces
{
    /// <summary>
    /// A desktop or web UI element that shows one logical form control.
    /// </summary>
    public interface IControl
    {
        Control Owner { get; }
    }
}
