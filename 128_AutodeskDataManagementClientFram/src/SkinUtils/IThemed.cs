namespace Autodesk.DataManagement.Client.Framework.Forms.SkinUtils
{
    /// <summary>
    /// Marks a form or control that follows the application's theme.
    /// </summary>
    public interface IThemed
    {
    }
}
