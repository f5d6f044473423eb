namespace Autodesk.Gis.UI.CoordinateSystem.ViewModel
{
    /// <summary>
    /// Naming scheme a definition code belongs to.
    /// </summary>
    public enum CodeType
    {
        Autodesk,
        EPSG
    }
}
