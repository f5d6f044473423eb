using System.Xml.Serialization;

namespace Autodesk.MisaLor.Studio.UI.WebLayoutEditor.Xml
{

	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.26")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	public class FlyoutItemType : UIItemType {
		private string labelField;
		private string tooltipField;
		private string descriptionField;
		private string imageURLField;
		private string disabledImageURLField;
		private UIItemType[] subItemField;

		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Label {
			get {
				return labelField;
			}
			set {
				labelField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Tooltip {
			get {
				return tooltipField;
			}
			set {
				tooltipField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Description {
			get {
				return descriptionField;
			}
			set {
				descriptionField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string ImageURL {
			get {
				return imageURLField;
			}
			set {
				imageURLField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string DisabledImageURL {
			get {
				return disabledImageURLField;
			}
			set {
				disabledImageURLField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute("SubItem", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public UIItemType[] SubItem {
			get {
				return subItemField;
			}
			set {
				subItemField = value;
			}
		}
	}
}
