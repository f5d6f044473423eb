using OSGeo.FDO.Commands.SpatialContext;

namespace Autodesk.MisaLor.Studio.SpatialContextUI
{
    /// <summary>
    /// A SpatialContextInfo read from the current row of a provider's spatial context reader (the
    /// WMS editors list the server's contexts this way).
    /// </summary>
    public partial class SpatialContextInfo
    {
        public SpatialContextInfo(ISpatialContextReader reader)
        {
            Name = reader.GetName();
            Description = reader.GetDescription();
            CoordinateSystem = reader.GetCoordinateSystem();
            CoordinateSystemWkt = reader.GetCoordinateSystemWkt();
            XYTolerance = reader.GetXYTolerance();
            ZTolerance = reader.GetZTolerance();
            ExtentType = reader.GetExtentType();
            Extent = reader.GetExtent();
        }

        public SpatialContextExtentType ExtentType { get; set; }
    }
}
