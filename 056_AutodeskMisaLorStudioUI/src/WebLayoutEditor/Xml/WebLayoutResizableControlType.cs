using System.Xml.Serialization;

namespace Autodesk.MisaLor.Studio.UI.WebLayoutEditor.Xml
{

	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.26")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[XmlInclude(typeof(TaskPaneType))]
	[XmlInclude(typeof(InformationPaneType))]
	public class WebLayoutResizableControlType : WebLayoutControlType {

		private int widthField;

		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public int Width {
			get {
				return widthField;
			}
			set {
				widthField = value;
			}
		}
	}
}
