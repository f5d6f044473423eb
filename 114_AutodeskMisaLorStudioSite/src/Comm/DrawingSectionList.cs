using System;
using System.Xml.Serialization;

namespace Autodesk.MisaLor.Studio.Site.Comm
{
	/// <remarks/>
	[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
	public class DrawingSectionList
	{
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("Section")]
		public DrawingSectionListSection[] Section;

		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute(AttributeName="noNamespaceSchemaLocation", Namespace="http://www.w3.org/2001/XMLSchema-instance")]
		public string noNamespaceSchemaLocation = "DrawingSectionList-1.0.0.xsd";
	}

	/// <remarks/>
	public class DrawingSectionListSection
	{
		
		/// <remarks/>
		public string Name;
		
		/// <remarks/>
		public string Type;
		
		/// <remarks/>
		public string Title;
	}
}
