using System.Xml.Serialization;

namespace Autodesk.MisaLor.Studio.UI.WebLayoutEditor.Xml
{

	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.26")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	public class ContextMenuType : WebLayoutControlType {

		private UIItemType[] menuItemField;

		[System.Xml.Serialization.XmlElementAttribute("MenuItem", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public UIItemType[] MenuItem {
			get {
				return menuItemField;
			}
			set {
				menuItemField = value;
			}
		}
	}
}
