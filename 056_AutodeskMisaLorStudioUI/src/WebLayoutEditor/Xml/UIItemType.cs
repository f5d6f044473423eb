using System.Xml.Serialization;

namespace Autodesk.MisaLor.Studio.UI.WebLayoutEditor.Xml
{

	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.26")]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.SerializableAttribute()]
	[XmlInclude(typeof(CommandItemType))]
	[XmlInclude(typeof(SeparatorItemType))]
	[XmlInclude(typeof(FlyoutItemType))]
	public class UIItemType {

		private UIItemFunctionType functionField;

		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public UIItemFunctionType Function {
			get {
				return functionField;
			}
			set {
				functionField = value;
			}
		}
	}
}
