namespace Autodesk.MisaLor.Studio.UI.WebLayoutEditor.Xml
{

	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.26")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	public class TaskButtonType {

		private string nameField;

		private string tooltipField;

		private string descriptionField;

		private string imageURLField;

		private string disabledImageURLField;

		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Name {
			get {
				return this.nameField;
			}
			set {
				this.nameField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Tooltip {
			get {
				return this.tooltipField;
			}
			set {
				this.tooltipField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Description {
			get {
				return this.descriptionField;
			}
			set {
				this.descriptionField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string ImageURL {
			get {
				return this.imageURLField;
			}
			set {
				this.imageURLField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string DisabledImageURL {
			get {
				return this.disabledImageURLField;
			}
			set {
				this.disabledImageURLField = value;
			}
		}
	}
}
