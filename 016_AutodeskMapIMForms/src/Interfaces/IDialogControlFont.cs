namespace Autodesk.Map.IM.Forms.Interfaces
{
    /// <summary>
    /// A dialog control whose font the font editor sets: name, size and style (as text).
    /// </summary>
    public interface IDialogControlFont
    {
        string FontName { get; set; }

        int FontSize { get; set; }

        string FontStyle { get; set; }
    }
}
