using System.Xml.Serialization;

namespace Autodesk.MisaLor.Studio.UI.WebLayoutEditor.Xml
{

	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.26")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	public class TaskBarType : WebLayoutControlType {

		private TaskButtonType homeField;

		private TaskButtonType forwardField;

		private TaskButtonType backField;

		private TaskButtonType tasksField;

		private UIItemType[] menuButtonField;

		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public TaskButtonType Home {
			get {
				return homeField;
			}
			set {
				homeField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public TaskButtonType Forward {
			get {
				return forwardField;
			}
			set {
				forwardField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public TaskButtonType Back {
			get {
				return backField;
			}
			set {
				backField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public TaskButtonType Tasks {
			get {
				return tasksField;
			}
			set {
				tasksField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute("MenuButton", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public UIItemType[] MenuButton {
			get {
				return menuButtonField;
			}
			set {
				menuButtonField = value;
			}
		}
	}
}
