namespace Autodesk.MisaLor.Studio.UI.FeatureSourceEditors {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public partial class OdbcConnectionStringTemplateMap {
        
        private OdbcConnectionStringTemplateMapEntry[] entryField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Entry")]
        public OdbcConnectionStringTemplateMapEntry[] Entry {
            get {
                return this.entryField;
            }
            set {
                this.entryField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class OdbcConnectionStringTemplateMapEntry {
        
        private string titleField;
        
        private string[] fileExtensionField;
        
        private string fileParamField;
        
        private string folderParamField;
        
        private string usernameParamField;
        
        private string passwordParamField;
        
        private string templateField;
        
        /// <remarks/>
        public string Title {
            get {
                return this.titleField;
            }
            set {
                this.titleField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("FileExtension")]
        public string[] FileExtension {
            get {
                return this.fileExtensionField;
            }
            set {
                this.fileExtensionField = value;
            }
        }
        
        /// <remarks/>
        public string FileParam {
            get {
                return this.fileParamField;
            }
            set {
                this.fileParamField = value;
            }
        }
        
        /// <remarks/>
        public string FolderParam {
            get {
                return this.folderParamField;
            }
            set {
                this.folderParamField = value;
            }
        }
        
        /// <remarks/>
        public string UsernameParam {
            get {
                return this.usernameParamField;
            }
            set {
                this.usernameParamField = value;
            }
        }
        
        /// <remarks/>
        public string PasswordParam {
            get {
                return this.passwordParamField;
            }
            set {
                this.passwordParamField = value;
            }
        }
        
        /// <remarks/>
        public string Template {
            get {
                return this.templateField;
            }
            set {
                this.templateField = value;
            }
        }
    }
}
