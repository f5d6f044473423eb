namespace Autodesk.DataManagement.Client.Framework.Vault.Services.Connection.ExtensionHandlers.Schemas {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://AutodeskDM/Schemas/Design/ExtensionHandlers/09/16/2012/")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://AutodeskDM/Schemas/Design/ExtensionHandlers/09/16/2012/", IsNullable=false)]
    public partial class ExtensionHandlersConfiguration {
        
        private ExtensionHandlersConfigurationExtensionHandler[] extensionHandlerField;
        
        private string versionField;
        
        [System.Xml.Serialization.XmlElementAttribute("ExtensionHandler")]
        public ExtensionHandlersConfigurationExtensionHandler[] ExtensionHandler {
            get {
                return this.extensionHandlerField;
            }
            set {
                this.extensionHandlerField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string version {
            get {
                return this.versionField;
            }
            set {
                this.versionField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://AutodeskDM/Schemas/Design/ExtensionHandlers/09/16/2012/")]
    public partial class ExtensionHandlersConfigurationExtensionHandler {
        
        private string configPathField;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ConfigPath {
            get {
                return this.configPathField;
            }
            set {
                this.configPathField = value;
            }
        }
    }
}
