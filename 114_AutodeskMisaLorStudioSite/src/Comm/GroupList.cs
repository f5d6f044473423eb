using System.Xml.Serialization;

namespace Autodesk.MisaLor.Studio.Site.Comm
{
	/// <remarks/>
	[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
	public class GroupList {
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("Group")]
		public GroupListGroup[] Group;

		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute(AttributeName="noNamespaceSchemaLocation", Namespace="http://www.w3.org/2001/XMLSchema-instance")]
		public string noNamespaceSchemaLocation = "GroupList-1.0.0.xsd";
	}

	/// <remarks/>
	public class GroupListGroup {
		
		/// <remarks/>
		public string Name;
		
		/// <remarks/>
		public string Description;
	}
}
