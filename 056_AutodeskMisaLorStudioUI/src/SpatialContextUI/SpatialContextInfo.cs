namespace Autodesk.MisaLor.Studio.SpatialContextUI
{
    /// <summary>
    /// A spatial context as the coordinate-system editors of the feature sources show and write it:
    /// its name and description, its coordinate system (name and WKT), tolerances and extent (FGF
    /// bytes). The WFS/WMS editors make one from a context name (overrides and the server's list)
    /// and set its coordinate system; the WMS configuration writes them to its XML document.
    /// </summary>
    public partial class SpatialContextInfo
    {
        public SpatialContextInfo(string name, string description)
        {
            Name = name;
            Description = description;
            CoordinateSystem = string.Empty;
            CoordinateSystemWkt = string.Empty;
        }

        public string Name { get; set; }
        public string Description { get; set; }
        /// <summary>The coordinate system's name (code).</summary>
        public string CoordinateSystem { get; set; }
        public string CoordinateSystemWkt { get; set; }
        public double XYTolerance { get; set; }
        public double ZTolerance { get; set; }
        /// <summary>The extent as FGF geometry bytes; null when none is known.</summary>
        public byte[] Extent { get; set; }
    }
}
