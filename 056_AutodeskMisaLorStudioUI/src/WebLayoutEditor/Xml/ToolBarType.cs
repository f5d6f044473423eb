using System.Xml.Serialization;

namespace Autodesk.MisaLor.Studio.UI.WebLayoutEditor.Xml
{

	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.26")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	public class ToolBarType : WebLayoutControlType {
		private UIItemType[] buttonField;

		[System.Xml.Serialization.XmlElementAttribute("Button", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public UIItemType[] Button {
			get {
				return buttonField;
			}
			set {
				buttonField = value;
			}
		}
	}
}
