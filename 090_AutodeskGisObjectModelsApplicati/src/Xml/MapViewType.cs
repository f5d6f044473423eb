namespace Autodesk.Gis.ObjectModels.ApplicationDefinition.Xml
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class MapViewType {

        /// <remarks/>
        public double CenterX {
            get;set;

        }

        /// <remarks/>
        public double CenterY {
            get;set;

        }

        /// <remarks/>
        public double Scale {
            get;set;

        }
    }
}
