namespace Autodesk.DataManagement.Client.Framework.Forms.Controls
{
    /// <summary>
    /// A control whose grid is customized (columns, quick list) through a grid customization adapter.
    /// </summary>
    public interface IGridCustomizationProvider
    {
    }
}
