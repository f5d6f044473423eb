namespace Autodesk.DataManagement.Client.Framework.Vault.Services.Connection.ExtensionHandlers.Schemas {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://AutodeskDM/Schemas/Design/ExtensionHandler/09/16/2012/")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://AutodeskDM/Schemas/Design/ExtensionHandler/09/16/2012/", IsNullable=false)]
    public partial class ExtensionHandlerConfiguration {
        
        private string assemblyField;
        
        private string supportedExtensionsField;
        
        private ExtensionHandlerConfigurationService[] supportedServicesField;
        
        private string versionField;
        
        public string Assembly {
            get {
                return this.assemblyField;
            }
            set {
                this.assemblyField = value;
            }
        }
        
        public string SupportedExtensions {
            get {
                return this.supportedExtensionsField;
            }
            set {
                this.supportedExtensionsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("Service", IsNullable=false)]
        public ExtensionHandlerConfigurationService[] SupportedServices {
            get {
                return this.supportedServicesField;
            }
            set {
                this.supportedServicesField = value;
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
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://AutodeskDM/Schemas/Design/ExtensionHandler/09/16/2012/")]
    public partial class ExtensionHandlerConfigurationService {
        
        private string interfaceField;
        
        private string implementationField;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Interface {
            get {
                return this.interfaceField;
            }
            set {
                this.interfaceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Implementation {
            get {
                return this.implementationField;
            }
            set {
                this.implementationField = value;
            }
        }
    }
}
