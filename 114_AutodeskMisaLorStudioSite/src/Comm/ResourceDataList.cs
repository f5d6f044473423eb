using System;
using System.Xml.Serialization;

namespace Autodesk.MisaLor.Studio.Site.Comm
{
	/// <remarks/>
	[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
	public class ResourceDataList {
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("ResourceData")]
		public ResourceDataListResourceData[] ResourceData;

		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute(AttributeName="noNamespaceSchemaLocation", Namespace="http://www.w3.org/2001/XMLSchema-instance")]
		public string noNamespaceSchemaLocation = "ResourceDataList-1.0.0.xsd";
	}

	/// <remarks/>
	public class ResourceDataListResourceData {
		
		/// <remarks/>
		public string Name;
		
		/// <remarks/>
		public ResourceDataType Type;
	}
}
