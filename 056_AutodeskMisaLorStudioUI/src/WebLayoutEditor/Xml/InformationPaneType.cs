using System.Xml.Serialization;

namespace Autodesk.MisaLor.Studio.UI.WebLayoutEditor.Xml
{

	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.26")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	public class InformationPaneType : WebLayoutResizableControlType {

		private bool legendVisibleField;

		private bool propertiesVisibleField;

		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public bool LegendVisible {
			get {
				return legendVisibleField;
			}
			set {
				legendVisibleField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public bool PropertiesVisible {
			get {
				return propertiesVisibleField;
			}
			set {
				propertiesVisibleField = value;
			}
		}
	}
}
