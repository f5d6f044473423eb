using System.Xml.Serialization;

namespace Autodesk.MisaLor.Studio.UI.WebLayoutEditor.Xml
{

	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.26")]
	[System.SerializableAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[XmlInclude(typeof(TargetedCommandType))]
	[XmlInclude(typeof(BasicCommandType))]
	[XmlInclude(typeof(InvokeURLCommandType))]
	[XmlInclude(typeof(SearchCommandType))]
	[XmlInclude(typeof(BufferCommandType))]
	[XmlInclude(typeof(MeasureCommandType))]
	[XmlInclude(typeof(ViewOptionsCommandType))]
	[XmlInclude(typeof(GetPrintablePageCommandType))]
	[XmlInclude(typeof(SelectWithinCommandType))]
	[XmlInclude(typeof(PrintCommandType))]
	[XmlInclude(typeof(InvokeScriptCommandType))]
	[XmlInclude(typeof(HelpCommandType))]
	public class CommandType {

		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Name { get; set; }

		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Label { get; set; }

		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Tooltip { get; set; }

		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Description { get; set; }

		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string ImageURL { get; set; }

		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string DisabledImageURL { get; set; }

		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public TargetViewerType TargetViewer { get; set; }
	}
}
