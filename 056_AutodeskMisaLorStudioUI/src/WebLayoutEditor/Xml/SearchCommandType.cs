using System.Xml.Serialization;

namespace Autodesk.MisaLor.Studio.UI.WebLayoutEditor.Xml
{

	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.26")]
	[System.SerializableAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	public class SearchCommandType : TargetedCommandType {

		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Layer { get; set; }

		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Prompt { get; set; }

		[System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		[System.Xml.Serialization.XmlArrayItemAttribute("Column", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
		public ResultColumnType[] ResultColumns { get; set; }

		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Filter { get; set; }

		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public int MatchLimit { get; set; }
	}
}
