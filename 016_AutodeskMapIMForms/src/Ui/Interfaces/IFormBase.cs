namespace Autodesk.Map.IM.Forms.Ui.Interfaces
{
    /// <summary>
    /// The front end (a desktop window) of a form, Base.FormBase; it lays itself out again under
    /// high DPI.
    /// </summary>
    internal interface IFormBase : ILayout
    {
    }
}
