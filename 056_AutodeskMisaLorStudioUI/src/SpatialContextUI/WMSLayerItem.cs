using System.Drawing;

namespace Autodesk.MisaLor.Studio.SpatialContextUI
{
    /// <summary>
    /// A layer of a WMS server as the WMS coordinate system editor lists and configures it: its
    /// place in the server's layer tree (IndexKey, abstract group or drawable layer), the server's
    /// and the chosen coordinate system, and the image format, style, background and transparency
    /// written to the configuration document.
    /// </summary>
    public class WMSLayerItem : RasterFileItem
    {
        public WMSLayerItem(string name)
            : base(name)
        {
        }

        public WMSLayerItem(string name, SpatialContextInfo spatialContextInfo)
            : base(name, spatialContextInfo)
        {
        }

        /// <summary>The class's position in the schema, also the key of its tree entry.</summary>
        public int IndexKey { get; set; }
        public string LayerOriginalName { get; set; }
        public string FullDescription { get; set; }
        public string ClassPathName { get; set; }
        /// <summary>True for a group of layers (no image of its own).</summary>
        public bool IsAbstract { get; set; }
        public bool HasPosition { get; set; }
        /// <summary>The server's coordinate system code of the layer (e.g. "EPSG:4326").</summary>
        public string LayerEPSGCode { get; set; }
        public bool IsCSUnknown { get; set; }
        public string LayerFormat { get; set; }
        public string LayerStyle { get; set; }
        public bool UseTileCache { get; set; }
        public bool Transparent { get; set; }
        public Color ItemColor { get; set; }
        /// <summary>The background as the configuration writes it ("0xRRGGBB").</summary>
        public string LayerBackgroundColor { get; set; }
        /// <summary>Draw order (the editor starts each layer at -1).</summary>
        public int Order { get; set; }
    }
}
