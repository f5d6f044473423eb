using System.Xml;
using Autodesk.Gis.ObjectModels.SymbolDefinition;

namespace Autodesk.Gis.ObjectModels.LayerDefinition
{
    /// <summary>
    /// A layer definition document: one vector, drawing or grid layer.
    /// </summary>
    public class LayerDefinition : LayerDefinitionObject
    {
        public LayerDefinition()
        {
        }

        public LayerDefinition(XmlNode node)
            : base(node)
        {
            ReadXml(node);
        }

        /// <summary>
        /// Reads the layer from the text of a layer definition document.
        /// </summary>
        public LayerDefinition(string xml)
            : this(Load(xml))
        {
        }

        public BaseLayerDefinition BaseLayerDefinition
        {
            get { return Get<BaseLayerDefinition>(); }
            set { Set(value); }
        }

        /// <summary>
        /// The text of the layer definition document, indented when indent is set.
        /// </summary>
        public string Serialize(bool indent)
        {
            return XmlModel.Save(ToElement(), indent);
        }

        private static XmlNode Load(string xml)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            return doc.DocumentElement;
        }
    }
}
