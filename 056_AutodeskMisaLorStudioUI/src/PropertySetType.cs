/*
 * Maps a PropertySet XML document onto plain classes with XmlSerializer. The document holds a list
 * of property definitions, each a name and type, and a list of property collections, each holding
 * a single name/value property. Parse turns any XML element or attribute the classes do not map
 * into an exception, so deserialization is strict.
 */
using System.Xml;
using System.Xml.Serialization;

namespace Autodesk.MisaLor.Studio.UI
{
    /// <summary>
    /// The root element must be named PropertySet and have no namespace.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute("PropertySet", Namespace="", IsNullable=false)]
    public class PropertySetType {
        
        public PropertySetTypePropertyDefinitions PropertyDefinitions;
        
        public PropertySetTypeProperties Properties;

        public static PropertySetType Parse(System.IO.Stream stream)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(PropertySetType));
            // These handlers fire for XML the classes do not map. Each one throws, which aborts
            // Deserialize with a message naming the unexpected item.
            serializer.UnknownNode += new XmlNodeEventHandler(HandleUnknownNode);
            serializer.UnknownAttribute += new XmlAttributeEventHandler(HandleUnknownAttribute);
            return (PropertySetType)serializer.Deserialize(stream);
        }

        private static void HandleUnknownNode(object sender, XmlNodeEventArgs e)
        {
            throw new System.Exception("Unknown Node:" + e.Name + "\t" + e.Text);
        }

        private static void HandleUnknownAttribute(object sender, XmlAttributeEventArgs e)
        {
            System.Xml.XmlAttribute attr = e.Attr;
            throw new System.Exception("Unknown attribute " + attr.Name + "='" + attr.Value + "'");
        }
    }

    /// <summary>
    /// Lets the serializer know the derived type when a member is declared as the base type.
    /// </summary>
    [XmlInclude(typeof(PropertySetTypePropertyDefinitions))]
    public class PropertyDefinitionsType {
    }
    
    public class PropertySetTypePropertyDefinitions : PropertyDefinitionsType {
        
        /// <summary>
        /// Each repeated PropertyDefinition element becomes one array entry, with no wrapping
        /// element.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("PropertyDefinition")]
        public PropertyDefinitionType[] PropertyDefinition;
    }
    
    public class PropertyDefinitionType {
        
        public string Name;
        
        public PropertyDefinitionTypeType Type;
    }
    
    public class PropertyType {
        
        public string Name;
        
        public string Value;
    }

    
    [XmlInclude(typeof(PropertySetTypePropertiesPropertyCollection))]
    public class PropertyCollectionType {
    }
    
    public class PropertySetTypePropertiesPropertyCollection : PropertyCollectionType {
        
        /// <summary>
        /// Each collection holds a single Property element.
        /// </summary>
        public PropertyType Property;
    }

    [XmlInclude(typeof(PropertySetTypeProperties))]
    public class PropertiesType {
    }

    public class PropertySetTypeProperties : PropertiesType {
        
        /// <summary>
        /// Each repeated PropertyCollection element under Properties becomes one array entry.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("PropertyCollection")]
        public PropertySetTypePropertiesPropertyCollection[] PropertyCollection;
    }
}
