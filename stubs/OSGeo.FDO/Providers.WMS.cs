// Stands in for the feature data access library's WMS provider (OSGeo.FDO.Providers.WMS): its
// schema overrides (the layers, style, image format, transparency and spatial context of each
// raster class), written into and read from a configuration document, and its server commands.
// No WMS provider is installed here (the connection manager refuses "OSGeo.WMS"), so the server
// commands never reach a server.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using OSGeo.FDO.Commands;
using OSGeo.FDO.Commands.Schema;
using OSGeo.FDO.Common;

namespace OSGeo.FDO.Providers.WMS.Override
{
    public partial class OvStyleDefinition : PhysicalElementMapping
    {
    }

    public partial class OvLayerDefinition : PhysicalElementMapping
    {
        public OvStyleDefinition Style { get; set; }
    }

    public partial class OvLayerCollection : IEnumerable
    {
        private readonly List<OvLayerDefinition> items = new List<OvLayerDefinition>();
        public int Count => items.Count;
        public OvLayerDefinition this[int index] => items[index];
        public int Add(OvLayerDefinition value) { items.Add(value); return items.Count - 1; }
        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }

    public partial class OvRasterDefinition : PhysicalElementMapping
    {
        public OvLayerCollection Layers { get; } = new OvLayerCollection();
        public string SpatialContextName { get; set; }
        public string ImageFormat { get; set; }
        public bool Transparent { get; set; }
        public bool UseTileCache { get; set; }
        public string BackgroundColor { get; set; }
    }

    public partial class OvClassDefinition : PhysicalElementMapping
    {
        public OvRasterDefinition RasterDefinition { get; set; }
    }

    /// <summary>The class overrides of a mapping, one per class name.</summary>
    public partial class OvClassCollection : IEnumerable
    {
        private readonly List<OvClassDefinition> items = new List<OvClassDefinition>();
        public int Count => items.Count;
        public OvClassDefinition this[int index] { get => items[index]; set => items[index] = value; }
        public int Add(OvClassDefinition value) { items.Add(value); return items.Count - 1; }

        /// <summary>The position of the override with the same class name; -1 when there is none.</summary>
        public int IndexOf(OvClassDefinition value) => items.FindIndex(c => string.Equals(c.Name, value.Name, StringComparison.Ordinal));

        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }

    /// <summary>
    /// The WMS provider's mapping of a schema: a SchemaMapping element with a complexType per
    /// class holding its RasterDefinition (format, transparency, tile cache, background colour,
    /// spatial context and layers with their styles).
    /// </summary>
    public partial class OvPhysicalSchemaMapping : PhysicalSchemaMapping
    {
        private const string WmsNamespace = "http://fdowms.osgeo.org/schemas";
        internal const string ProviderName = "OSGeo.WMS.3.6";

        public OvPhysicalSchemaMapping() { Provider = ProviderName; }

        /// <summary>The WMS mapping that a generic mapping read from a document holds.</summary>
        public OvPhysicalSchemaMapping(PhysicalSchemaMapping mapping, bool autoDelete) : this()
        {
            // The autoDelete argument is ignored in this stub. In the library's wrappers, it
            // decides whether disposing the object also releases the native object it wraps.
            Name = mapping.Name;
            if (mapping.Element == null)
                return;
            foreach (XmlNode node in mapping.Element.ChildNodes)
            {
                XmlElement type = node as XmlElement;
                if (type == null || type.LocalName != "complexType")
                    continue;
                OvClassDefinition cls = new OvClassDefinition { Name = type.GetAttribute("name") };
                XmlElement raster = Child(type, "RasterDefinition");
                if (raster != null)
                {
                    OvRasterDefinition definition = new OvRasterDefinition { Name = raster.GetAttribute("name") };
                    definition.ImageFormat = Text(raster, "Format");
                    definition.Transparent = Text(raster, "Transparent") == "true";
                    definition.UseTileCache = Text(raster, "UseTileCache") == "true";
                    definition.BackgroundColor = Text(raster, "BackgroundColor");
                    definition.SpatialContextName = Text(raster, "SpatialContext");
                    foreach (XmlNode layerNode in raster.ChildNodes)
                    {
                        XmlElement layer = layerNode as XmlElement;
                        if (layer == null || layer.LocalName != "Layer")
                            continue;
                        OvLayerDefinition layerDefinition = new OvLayerDefinition { Name = layer.GetAttribute("name") };
                        XmlElement style = Child(layer, "Style");
                        if (style != null)
                            layerDefinition.Style = new OvStyleDefinition { Name = style.GetAttribute("name") };
                        definition.Layers.Add(layerDefinition);
                    }
                    cls.RasterDefinition = definition;
                }
                Classes.Add(cls);
            }
        }

        public OvClassCollection Classes { get; } = new OvClassCollection();

        public void WriteXml(Common.Xml.XmlWriter writer, Xml.XmlFlags flags)
        {
            // The flags argument is ignored here, so the mapping is always written in one fixed
            // layout. The library's writer takes the XmlFlags settings into account.
            System.Xml.XmlWriter w = writer.Native;
            w.WriteStartElement("SchemaMapping", WmsNamespace);
            w.WriteAttributeString("provider", Provider ?? ProviderName);
            w.WriteAttributeString("name", Name ?? string.Empty);
            foreach (OvClassDefinition cls in Classes)
            {
                w.WriteStartElement("complexType", WmsNamespace);
                w.WriteAttributeString("name", cls.Name ?? string.Empty);
                OvRasterDefinition raster = cls.RasterDefinition;
                if (raster != null)
                {
                    w.WriteStartElement("RasterDefinition", WmsNamespace);
                    w.WriteAttributeString("name", raster.Name ?? string.Empty);
                    w.WriteElementString("Format", WmsNamespace, raster.ImageFormat ?? string.Empty);
                    w.WriteElementString("Transparent", WmsNamespace, raster.Transparent ? "true" : "false");
                    w.WriteElementString("UseTileCache", WmsNamespace, raster.UseTileCache ? "true" : "false");
                    if (!string.IsNullOrEmpty(raster.BackgroundColor))
                        w.WriteElementString("BackgroundColor", WmsNamespace, raster.BackgroundColor);
                    if (!string.IsNullOrEmpty(raster.SpatialContextName))
                        w.WriteElementString("SpatialContext", WmsNamespace, raster.SpatialContextName);
                    foreach (OvLayerDefinition layer in raster.Layers)
                    {
                        w.WriteStartElement("Layer", WmsNamespace);
                        w.WriteAttributeString("name", layer.Name ?? string.Empty);
                        if (layer.Style != null)
                        {
                            w.WriteStartElement("Style", WmsNamespace);
                            w.WriteAttributeString("name", layer.Style.Name ?? string.Empty);
                            w.WriteEndElement();
                        }
                        w.WriteEndElement();
                    }
                    w.WriteEndElement();
                }
                w.WriteEndElement();
            }
            w.WriteEndElement();
        }

        private static XmlElement Child(XmlElement parent, string localName)
        {
            foreach (XmlNode node in parent.ChildNodes)
                if (node is XmlElement e && e.LocalName == localName)
                    return e;
            return null;
        }

        private static string Text(XmlElement parent, string localName) => Child(parent, localName)?.InnerText ?? string.Empty;
    }
}

namespace OSGeo.FDO.Providers.WMS
{
    /// <summary>
    /// A WMS server request made through a provider command (the provider's own command types);
    /// answered by a WMS provider only, which is not installed here.
    /// </summary>
    public abstract partial class WmsStringsCommand
    {
        private readonly ICommand command;

        /// <summary>
        /// The wrapped provider command is stored but never run, and autoDelete is ignored.
        /// </summary>
        protected WmsStringsCommand(ICommand command, bool autoDelete) { this.command = command; }

        public string FeatureClassName { get; set; }

        public StringCollection Execute()
        {
            // This stub always throws, whatever FeatureClassName holds. With the WMS provider
            // installed, these commands return a StringCollection of the image formats, styles or
            // coordinate system names that the server offers.
            throw new Common.Exception("No WMS provider is installed to answer this request.");
        }
    }

    public partial class GetImageFormatsCommand : WmsStringsCommand
    {
        public GetImageFormatsCommand(ICommand command, bool autoDelete) : base(command, autoDelete) { }
    }

    public partial class GetFeatureClassStylesCommand : WmsStringsCommand
    {
        public GetFeatureClassStylesCommand(ICommand command, bool autoDelete) : base(command, autoDelete) { }
    }

    public partial class GetFeatureClassCRSNamesCommand : WmsStringsCommand
    {
        public GetFeatureClassCRSNamesCommand(ICommand command, bool autoDelete) : base(command, autoDelete) { }
    }
}
