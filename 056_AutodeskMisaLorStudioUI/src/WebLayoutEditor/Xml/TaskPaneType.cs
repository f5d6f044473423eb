using System.Xml.Serialization;

namespace Autodesk.MisaLor.Studio.UI.WebLayoutEditor.Xml
{

	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.26")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	public class TaskPaneType : WebLayoutResizableControlType {
		private TaskBarType taskBarField;

		private string initialTaskField;

		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public TaskBarType TaskBar {
			get {
				return taskBarField;
			}
			set {
				taskBarField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string InitialTask {
			get {
				return initialTaskField;
			}
			set {
				initialTaskField = value;
			}
		}
	}
}
