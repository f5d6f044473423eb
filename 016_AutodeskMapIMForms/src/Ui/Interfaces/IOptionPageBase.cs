namespace Autodesk.Map.IM.Forms.Ui.Interfaces
{
    /// <summary>
    /// The front end of an option page, Base.OptionPageBase: the desktop page or the web page.
    /// Only the desktop page lays itself out again under high DPI.
    /// </summary>
    internal interface IOptionPageBase : ILayout
    {
    }
}
