using System.Xml.Serialization;

namespace Autodesk.Gis.ObjectModels.ApplicationDefinition.Xml
{
    
	
	/// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class MapGroupType {


        /// <remarks/>
        public MapViewType InitialView {
            get;set;

        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Map")]
        public MapType[] Map {
            get;
            set;
        }

        /// <remarks/>
        public CustomContentType Extension {
            get; set;

        }


        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string id {
            get; set;

           
        }

        
    }
}
