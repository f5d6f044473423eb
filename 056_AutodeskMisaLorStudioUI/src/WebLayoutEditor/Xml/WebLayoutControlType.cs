using System.Xml.Serialization;

namespace Autodesk.MisaLor.Studio.UI.WebLayoutEditor.Xml
{

	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.26")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.SerializableAttribute()]
	[XmlInclude(typeof(ZoomControlType))]
	[XmlInclude(typeof(StatusBarType))]
	[XmlInclude(typeof(ContextMenuType))]
	[XmlInclude(typeof(ToolBarType))]
	[XmlInclude(typeof(TaskBarType))]
	[XmlInclude(typeof(WebLayoutResizableControlType))]
	[XmlInclude(typeof(TaskPaneType))]
	[XmlInclude(typeof(InformationPaneType))]
	public class WebLayoutControlType {

		private bool visibleField;

		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public bool Visible {
			get {
				return this.visibleField;
			}
			set {
				this.visibleField = value;
			}
		}
	}
}
