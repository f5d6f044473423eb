namespace Autodesk.Map.IM.Forms.Ui.Interfaces
{
    /// <summary>
    /// The front end of a fly-in panel, Base.FlyInBase: the desktop panel or the web page.
    /// </summary>
    internal interface IFlyInBase
    {
    }
}
