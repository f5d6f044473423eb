namespace Autodesk.MisaLor.Studio.SpatialContextUI
{
    /// <summary>
    /// A raster class of a raster feature source as its coordinate system editor lists it: the
    /// item's and its class's (layer's) name, its description and the spatial context it uses (null when none is known).
    /// </summary>
    public class RasterFileItem
    {
        public RasterFileItem(string name)
            : this(name, null)
        {
        }

        public RasterFileItem(string name, SpatialContextInfo spatialContextInfo)
        {
            Name = name;
            LayerName = name;
            SpatialContextInfo = spatialContextInfo;
        }

        public string Name { get; set; }
        /// <summary>The name of the raster class (the layer) in the schema.</summary>
        public string LayerName { get; set; }
        public string Description { get; set; }
        public SpatialContextInfo SpatialContextInfo { get; set; }
    }
}
