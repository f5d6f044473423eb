using System.Xml.Serialization;

namespace Autodesk.MisaLor.Studio.Site.Comm
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class DataStoreListDataStore
    {
        
        private string nameField;
        
        private bool fdoEnabledField;
        
        /// <remarks/>
        public string Name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        public bool FdoEnabled
        {
            get
            {
                return this.fdoEnabledField;
            }
            set
            {
                this.fdoEnabledField = value;
            }
        }
    }
}
