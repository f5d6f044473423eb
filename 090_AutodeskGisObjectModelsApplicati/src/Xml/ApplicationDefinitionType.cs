using System.Xml.Serialization;

namespace Autodesk.Gis.ObjectModels.ApplicationDefinition.Xml
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlRootAttribute("ApplicationDefinition", Namespace="", IsNullable=false)]
    public class ApplicationDefinitionType {


        /// <remarks/>
        public string Title { get; set; }


        /// <remarks/>
        public string TemplateUrl { get; set; }



        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("MapGroup", IsNullable=false)]
        public MapGroupType[] MapSet {
            get; set;
        }


        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("WidgetSet")]
        public WidgetSetType[] WidgetSet {
            get;set;
        }


        /// <remarks/>
        public CustomContentType Extension {
            get;set;
        }
		
		[System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "noNamespaceSchemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
        public string noNamespaceSchemaLocation = "ApplicationDefinition-1.0.0.xsd";
    }
}
