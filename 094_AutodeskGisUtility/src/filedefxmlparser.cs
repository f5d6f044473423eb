/*
 * Defines XML-serializable types for a PropertySet document and a strict parser for it. Parse
 * builds an XmlSerializer for PropertySetType and attaches handlers that throw on any element or
 * attribute the type map does not describe, so a document with extra content fails instead of
 * being partly read. The root holds PropertyDefinitions, whose PropertyDefinition elements carry a
 * Name and a Type, and Properties, whose PropertyCollection elements each hold Property name/value
 * pairs. The empty base classes carry XmlInclude so the serializer knows their derived types.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace Autodesk.Gis.Utility
{
	///////////////////////////////////////////////////////////////////////////////////////////////////
	/// <summary>
	/// Represents a PropertySet resource
	/// </summary>
	///////////////////////////////////////////////////////////////////////////////////////////////////
	[XmlRoot("PropertySet", Namespace="", IsNullable=false)]
	public class PropertySetType {
		
		/// <remarks/>
		public PropertySetTypePropertyDefinitions PropertyDefinitions;
		
		/// <remarks/>
		public PropertySetTypeProperties Properties;

		///////////////////////////////////////////////////////////////////////////////
		/// <summary>
		/// Parse the given stream to an object of the type PropertySetType
		/// </summary>
		public static PropertySetType Parse(System.IO.Stream stream) {
			// A new serializer is built on each call. The caller keeps ownership of the stream,
			// which is read from its current position and not closed here.
			XmlSerializer xs = new XmlSerializer(typeof(PropertySetType));
			// The handlers must be attached before Deserialize, because the events are raised
			// during the read.
			xs.UnknownNode += new XmlNodeEventHandler(HandleUnknownNode);
			xs.UnknownAttribute += new XmlAttributeEventHandler(HandleUnknownAttribute);			
			// An exception thrown by either handler aborts deserialization, so no partly filled
			// object is returned. XmlSerializer reports it as an InvalidOperationException whose
			// InnerException is the handler's exception.
			return (PropertySetType)xs.Deserialize(stream);
		}
		

		private static void HandleUnknownNode(object sender, XmlNodeEventArgs e) {
			// The message joins the node name and its text with a tab, e.g. "Unknown Node:Foo"
			// followed by a tab and "bar".
			throw new Exception("Unknown Node:"+ e.Name +"\t"+ e.Text);
		}
		
		private static void HandleUnknownAttribute(object sender, XmlAttributeEventArgs e) {
			System.Xml.XmlAttribute attr = e.Attr;
			// The message quotes the value, e.g. Unknown attribute id='7'.
			throw new Exception("Unknown attribute "+ attr.Name +"='"+ attr.Value +"'");

		}
    }

	///////////////////////////////////////////////////////////////////////////////////////////////////
	/// <remarks/>
	///////////////////////////////////////////////////////////////////////////////////////////////////
	public class PropertySetTypePropertyDefinitions : PropertyDefinitionsType {
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("PropertyDefinition")]
		public PropertyDefinitionType[] PropertyDefinition;
	}

	///////////////////////////////////////////////////////////////////////////////////////////////////
	/// <remarks/>
	///////////////////////////////////////////////////////////////////////////////////////////////////
	public class PropertyDefinitionType {
		
		/// <remarks/>
		public string Name;
		
		/// <remarks/>
		public PropertyDefinitionTypeType Type;
	}
    
	///////////////////////////////////////////////////////////////////////////////////////////////////
	/// <remarks/>
	///////////////////////////////////////////////////////////////////////////////////////////////////
	public class PropertyType {
		
		/// <remarks/>
		public string Name;
		
		/// <remarks/>
		public string Value;
	}
	
	///////////////////////////////////////////////////////////////////////////////////////////////////
	/// <remarks/>
	///////////////////////////////////////////////////////////////////////////////////////////////////
	[System.Xml.Serialization.XmlInclude(typeof(PropertySetTypePropertiesPropertyCollection))]
	public class PropertyCollectionType {
	}
	
	///////////////////////////////////////////////////////////////////////////////////////////////////
	/// <remarks/>
	///////////////////////////////////////////////////////////////////////////////////////////////////
	public class PropertySetTypePropertiesPropertyCollection : PropertyCollectionType {
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("Property")]
		public PropertyType[] Property;
    }
    
	///////////////////////////////////////////////////////////////////////////////////////////////////
	/// <remarks/>
	///////////////////////////////////////////////////////////////////////////////////////////////////
	[System.Xml.Serialization.XmlInclude(typeof(PropertySetTypeProperties))]
	public class PropertiesType {
	}

	///////////////////////////////////////////////////////////////////////////////////////////////////
	/// <remarks/>
	///////////////////////////////////////////////////////////////////////////////////////////////////
	public class PropertySetTypeProperties : PropertiesType {
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("PropertyCollection")]
		public PropertySetTypePropertiesPropertyCollection[] PropertyCollection;
	}
    
	///////////////////////////////////////////////////////////////////////////////////////////////////
	/// <remarks/>
	///////////////////////////////////////////////////////////////////////////////////////////////////
	[System.Xml.Serialization.XmlInclude(typeof(PropertySetTypePropertyDefinitions))]
	public class PropertyDefinitionsType {
	}
}
