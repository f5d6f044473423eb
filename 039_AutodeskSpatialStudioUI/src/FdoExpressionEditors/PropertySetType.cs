/*
 * Maps a PropertySet XML document onto plain fields for XmlSerializer. The document holds a list
 * of property definitions, each a name and a type, and a list of property collections, each
 * holding name and value pairs. Parse reads a stream into this tree and throws on any XML the
 * classes do not map, so input must match this shape exactly.
 */
namespace Autodesk.Spatial.Studio.UI.FdoExpressionEditors {
    using System.Xml.Serialization;

    [System.Xml.Serialization.XmlRootAttribute("PropertySet", Namespace="", IsNullable=false)]
    public class PropertySetType {
        public PropertySetTypePropertyDefinitions PropertyDefinitions;
        public PropertySetTypeProperties Properties;

        /// <summary>
        /// A fresh serializer is built on each call, and handler exceptions end the whole parse, so
        /// no partial result is returned.
        /// </summary>
        public static PropertySetType Parse(System.IO.Stream stream) {
            XmlSerializer serializer = new XmlSerializer(typeof(PropertySetType));
            // The handlers are attached before Deserialize; without them XmlSerializer silently
            // skips unmapped content.
            serializer.UnknownNode += new XmlNodeEventHandler(HandleUnknownNode);
            serializer.UnknownAttribute += new XmlAttributeEventHandler(HandleUnknownAttribute);
            return (PropertySetType)serializer.Deserialize(stream);
        }

        private static void HandleUnknownNode(object sender, XmlNodeEventArgs e) {
            throw new System.Exception("Unknown Node:" + e.Name + "\t" + e.Text);
        }

        private static void HandleUnknownAttribute(object sender, XmlAttributeEventArgs e) {
            System.Xml.XmlAttribute attr = e.Attr;
            throw new System.Exception("Unknown attribute " + attr.Name + "='" + attr.Value + "'");
        }
    }

    /// <summary>
    /// XmlInclude tells the serializer about the derived class that actually carries the data.
    /// </summary>
    [XmlIncludeAttribute(typeof(PropertySetTypePropertyDefinitions))]
    public class PropertyDefinitionsType {
    }

    public class PropertySetTypePropertyDefinitions : PropertyDefinitionsType {
        /// <summary>
        /// Repeated PropertyDefinition children sit directly under PropertyDefinitions and fill
        /// this array in document order.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("PropertyDefinition")]
        public PropertyDefinitionType[] PropertyDefinition;
    }

    public class PropertyDefinitionType {
        public string Name;
        public Autodesk.Gis.Utility.PropertyDefinitionTypeType Type;
    }

    public class PropertyType {
        public string Name;
        public string Value;
    }

    [XmlIncludeAttribute(typeof(PropertySetTypePropertiesPropertyCollection))]
    public class PropertyCollectionType {
    }

    public class PropertySetTypePropertiesPropertyCollection : PropertyCollectionType {
        /// <summary>
        /// Flattens the array so each Property of the row is a direct child, with no wrapping
        /// array element.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("Property")]
        public PropertyType[] Property;
    }

    [XmlIncludeAttribute(typeof(PropertySetTypeProperties))]
    public class PropertiesType {
    }

    public class PropertySetTypeProperties : PropertiesType {
        /// <summary>
        /// Each PropertyCollection child becomes one array entry, so a document with three
        /// collections yields three rows.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("PropertyCollection")]
        public PropertySetTypePropertiesPropertyCollection[] PropertyCollection;
    }
}
