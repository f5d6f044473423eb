namespace Autodesk.Map.IM.Forms.Ui.Interfaces
{
    /// <summary>
    /// UI element of a <see cref="Autodesk.Map.IM.Forms.MigrationControl"/>: a plain host panel.
    /// </summary>
    internal interface IMigrationControl
    {
    }
}
