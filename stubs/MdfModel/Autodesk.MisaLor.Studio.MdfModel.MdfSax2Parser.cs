// Stands in for the map platform's MdfModel SAX writer: writes a definition as its XML document,
// at the given schema version or at the writer's current one.
using System.Text;
using System.Xml;

namespace Autodesk.MisaLor.Studio.MdfModel
{
    public partial class MdfSax2Parser
    {
        private const string CurrentLayerVersion = "1.3.0";

        public void WriteToFile(string fileName, MdfDrawingLayerDefinition layer, MdfVersion version)
        {
            string ver = version != null ? version.ToString() : CurrentLayerVersion;
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Encoding = new UTF8Encoding(false);
            settings.Indent = true;
            using (XmlWriter writer = XmlWriter.Create(fileName, settings))
            {
                writer.WriteStartElement("LayerDefinition");
                writer.WriteAttributeString("xsi", "noNamespaceSchemaLocation", "http://www.w3.org/2001/XMLSchema-instance",
                    "LayerDefinition-" + ver + ".xsd");
                writer.WriteAttributeString("version", ver);
                writer.WriteStartElement("DrawingLayerDefinition");
                writer.WriteElementString("ResourceId", layer.ResourceID);
                writer.WriteElementString("Sheet", layer.Sheet);
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
        }
    }
}
