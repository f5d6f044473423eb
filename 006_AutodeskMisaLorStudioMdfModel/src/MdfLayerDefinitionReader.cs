using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Xml;

namespace Autodesk.MisaLor.Studio.MdfModel
{
    using MdfModel = global::MdfModel;

    /// <summary>
    /// Reads a layer definition document of any schema version with the SAX parser (drawing, grid
    /// or vector layer) and writes a layer back as a document of the current version (or of the
    /// version asked for), as the layer editor does to open layers saved by older versions. The
    /// layer keeps everything its document held; its resource id is the wrapper's.
    /// </summary>
    public static class MdfLayerDefinitionReader
    {
        private const string CurrentLayerVersion = "1.3.0";
        private const string XsiNamespace = "http://www.w3.org/2001/XMLSchema-instance";

        private static readonly ConditionalWeakTable<MdfSax2Parser, MdfParsedLayerDefinition> layers = new ConditionalWeakTable<MdfSax2Parser, MdfParsedLayerDefinition>();

        extension(MdfSax2Parser parser)
        {
            /// <summary>The drawing layer the parsed document defines, or null.</summary>
            public MdfLayerDefinition DrawingLayer
            {
                get { return LayerOfKind(parser, "DrawingLayerDefinition"); }
            }

            public MdfLayerDefinition GridLayer
            {
                get { return LayerOfKind(parser, "GridLayerDefinition"); }
            }

            public MdfLayerDefinition VectorLayer
            {
                get { return LayerOfKind(parser, "VectorLayerDefinition"); }
            }

            /// <summary>The layer as a layer definition document; a null version writes the current one.</summary>
            public string SerializeToXML(MdfLayerDefinition layer, MdfVersion version)
            {
                return Write(layer, version != null ? version.ToString() : CurrentLayerVersion);
            }
        }

        internal static MdfLayerDefinition Layer(MdfSax2Parser parser)
        {
            MdfParsedLayerDefinition layer;
            return layers.TryGetValue(parser, out layer) ? layer : null;
        }

        internal static void Parse(MdfSax2Parser parser, string xml)
        {
            layers.Remove(parser);
            XmlDocument document = new XmlDocument();
            try
            {
                document.LoadXml(xml ?? string.Empty);
            }
            catch (XmlException)
            {
                return;
            }
            XmlElement root = document.DocumentElement;
            if (root == null || root.LocalName != "LayerDefinition")
                return;
            foreach (XmlNode node in root.ChildNodes)
            {
                XmlElement element = node as XmlElement;
                if (element != null && element.LocalName.EndsWith("LayerDefinition", StringComparison.Ordinal))
                {
                    layers.Add(parser, new MdfParsedLayerDefinition(element));
                    return;
                }
            }
        }

        private static MdfLayerDefinition LayerOfKind(MdfSax2Parser parser, string kind)
        {
            MdfParsedLayerDefinition layer;
            return layers.TryGetValue(parser, out layer) && layer.Kind == kind ? layer : null;
        }

        private static string Write(MdfLayerDefinition layer, string version)
        {
            XmlDocument document = new XmlDocument();
            XmlElement root = document.CreateElement("LayerDefinition");
            document.AppendChild(root);
            XmlAttribute schema = document.CreateAttribute("xsi", "noNamespaceSchemaLocation", XsiNamespace);
            schema.Value = "LayerDefinition-" + version + ".xsd";
            root.Attributes.Append(schema);
            root.SetAttribute("version", version);

            MdfParsedLayerDefinition parsed = layer as MdfParsedLayerDefinition;
            XmlElement body;
            if (parsed != null)
            {
                body = (XmlElement)document.ImportNode(parsed.Element, true);
            }
            else
            {
                body = document.CreateElement(layer is MdfGridLayerDefinition ? "GridLayerDefinition" : "VectorLayerDefinition");
            }
            root.AppendChild(body);
            XmlElement resourceId = null;
            foreach (XmlNode node in body.ChildNodes)
            {
                if (node is XmlElement && node.LocalName == "ResourceId")
                    resourceId = (XmlElement)node;
            }
            if (resourceId == null)
            {
                resourceId = document.CreateElement("ResourceId");
                body.PrependChild(resourceId);
            }
            resourceId.InnerText = layer.ResourceID ?? string.Empty;

            XmlWriterSettings settings = new XmlWriterSettings { Indent = true, Encoding = new UTF8Encoding(false) };
            using (MemoryStream stream = new MemoryStream())
            {
                using (XmlWriter writer = XmlWriter.Create(stream, settings))
                {
                    document.Save(writer);
                }
                return new UTF8Encoding(false).GetString(stream.ToArray());
            }
        }
    }

    /// <summary>
    /// A layer read from a document: the resource it draws on the native layer, and the rest of
    /// its definition as the document gave it.
    /// </summary>
    internal class MdfParsedLayerDefinition : MdfLayerDefinition
    {
        private readonly XmlElement element;

        public unsafe MdfParsedLayerDefinition(XmlElement element)
            : base(NewLayer<MdfModel.LayerDefinition>(ResourceIdOf(element)))
        {
            this.element = (XmlElement)element.CloneNode(true);
            Dispose = true;
        }

        /// <summary>The document element of the layer's kind, e.g. VectorLayerDefinition.</summary>
        public string Kind
        {
            get { return element.LocalName; }
        }

        public XmlElement Element
        {
            get { return element; }
        }

        public override object Clone()
        {
            MdfParsedLayerDefinition clone = new MdfParsedLayerDefinition(element);
            clone.ResourceID = ResourceID;
            CloneWatermarkInstanceCollection(clone);
            return clone;
        }

        private static string ResourceIdOf(XmlElement element)
        {
            foreach (XmlNode node in element.ChildNodes)
            {
                if (node is XmlElement && node.LocalName == "ResourceId")
                    return node.InnerText;
            }
            return string.Empty;
        }
    }
}
