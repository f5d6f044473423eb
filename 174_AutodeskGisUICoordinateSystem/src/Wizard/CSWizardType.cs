namespace Autodesk.Gis.UI.CoordinateSystem.Wizard
{
    /// <summary>
    /// Which wizard to open: the Create entries build new definitions, the Edit entries change
    /// existing ones.
    /// </summary>
    public enum CSWizardType
    {
        CreateCS,
        CreateDatum,
        CreateEllipsolid,
        CreateGeodeticT,
        CreateGeodeticTPath,
        CreateCSCategory,
        /// <summary>
        /// Creates a coordinate system starting from an existing one.
        /// </summary>
        CreateCSFromCS,
        CreateCSFromDatum,
        EditCS,
        EditDatum,
        EditEllipsoid,
        EditGeodeticT,
        EditGeodeticTPath,
        /// <summary>
        /// Creates a coordinate system starting from an ellipsoid.
        /// </summary>
        CreateCSFromEllipsoid,
        /// <summary>
        /// Other names of CreateCS.
        /// </summary>
        CreateCSGeneral = CreateCS,
        CreateCoordinateSystem = CreateCS
    }
}
