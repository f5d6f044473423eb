using System.Xml.Serialization;

namespace Autodesk.MisaLor.Studio.UI.WebLayoutEditor.Xml
{

	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.26")]
	[System.SerializableAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	public class InvokeURLCommandType : TargetedCommandType {

		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string URL { get; set; }

		[System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		[System.Xml.Serialization.XmlArrayItemAttribute("Layer", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
		public string[] LayerSet { get; set; }

		[System.Xml.Serialization.XmlElementAttribute("AdditionalParameter", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public ParameterPairType[] AdditionalParameter { get; set; }

		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public bool DisableIfSelectionEmpty { get; set; }
	}
}
