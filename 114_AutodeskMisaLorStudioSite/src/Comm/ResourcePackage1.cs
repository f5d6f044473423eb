using System;
using System.Xml.Serialization;

namespace Autodesk.MisaLor.Studio.Site.Comm
{
    public class ResourcePackageManifestOperations
    {
        [XmlElement("Operation")]
        public ResourcePackageManifestOperationsOperation[] Operation;
    }

    public class ResourcePackageManifestOperationsOperation
    {
        public string Name;
        public string Version;
        public ResourcePackageManifestOperationsOperationParameters Parameters;
    }

    public class ResourcePackageManifestOperationsOperationParameters
    {
        [XmlElement("Parameter")]
        public ResourcePackageManifestOperationsOperationParametersParameter[] Parameter;
    }

    public class ResourcePackageManifestOperationsOperationParametersParameter
    {
        public string Name;
        public string Value;
        public string ContentType;
    }

    [XmlRootAttribute(Namespace="", IsNullable=false)]
    public class ResourceReferenceList
    {
        [XmlElement("ResourceId")]
        public string[] ResourceId;
        [XmlAttribute(AttributeName="noNamespaceSchemaLocation", Namespace="http://www.w3.org/2001/XMLSchema-instance")]
        public string noNamespaceSchemaLocation = "ReferenceList-1.0.0.xsd";

    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class StringCollection
    {
        [System.Xml.Serialization.XmlElementAttribute("Item")]
        public string[] Items
        {
            get
            {
                return this.itemField;
            }
            set
            {
                this.itemField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="noNamespaceSchemaLocation", Namespace="http://www.w3.org/2001/XMLSchema-instance")]
        public string noNamespaceSchemaLocation = "StringCollection-1.0.0.xsd";

        private string[] itemField;
    }

    [XmlRootAttribute(Namespace="", IsNullable=false)]
    public class UserList
    {
        [XmlAttributeAttribute(AttributeName="noNamespaceSchemaLocation", Namespace="http://www.w3.org/2001/XMLSchema-instance")]
        public string noNamespaceSchemaLocation = "UserList-1.0.0.xsd";

        [System.Xml.Serialization.XmlElementAttribute("User", typeof(UserListUser))]
        [System.Xml.Serialization.XmlElementAttribute("Group", typeof(UserListGroup))]
        public object[] Items;
   }

    public class UserListUser
    {
        public string Name;
        public string FullName;
        public string Password;
        public string Description;
    }

    public class UserListGroup
    {
        public string Name;
        public string Description;
    }

}
