namespace Autodesk.Gis.UI.CoordinateSystem.ViewModel
{
    /// <summary>
    /// Naming scheme a definition code belongs to.
    /// </summary>
    public enum CodeType
    {
        Autodesk,
        EPSG,
        /// <summary>No naming scheme: every definition, with or without a code of one.</summary>
        None
    }
}
