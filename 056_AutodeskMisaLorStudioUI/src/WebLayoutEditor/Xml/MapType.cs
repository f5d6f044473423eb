using System.Xml.Serialization;

namespace Autodesk.MisaLor.Studio.UI.WebLayoutEditor.Xml
{

	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.26")]
	[System.SerializableAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	public class MapType : ResourceReferenceType {

		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public MapViewType InitialView { get; set; }

		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public TargetType HyperlinkTarget { get; set; }

		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string HyperlinkTargetFrame { get; set; }
	}
}
