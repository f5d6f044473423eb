using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Autodesk.Map.Catalog.Resource
{
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ResourceStorageDescriptor
    {
        private string _type;

        private string _displayName;

        private string _description;

        private string _assemblyPath;

        private string _initialType;

        private RegisteredStorageSet _registeredStorageSetField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Type
        {
            get { return _type; }
            set { _type = value;}
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string DisplayName
        {
            get { return _displayName; }
            set { _displayName = value;}
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Description
        {
            get{return this._description;}
            set{_description = value;}
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string AssemblyPath
        {
            get {return this._assemblyPath;}
            set {_assemblyPath = value;}
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string InitialType
        {
            get { return _initialType; }
            set { _initialType = value; }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("RegisteredStorageSet", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public RegisteredStorageSet RegisteredStorageSet
        {
            get { return this._registeredStorageSetField; }
            set { this._registeredStorageSetField = value; }
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class RegisteredStorageSet
    {
        private System.Collections.Generic.List<RegisteredStorage> _registeredStorageField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("RegisteredStorage", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.Collections.Generic.List<RegisteredStorage> RegisteredStorage
        {
            get
            {
                return this._registeredStorageField;
            }
            set
            {
                this._registeredStorageField = value;
            }
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class RegisteredStorage
    {
        private System.Collections.Generic.List<Parameter> _parameterField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Parameter", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.Collections.Generic.List<Parameter> Parameter
        {
            get
            {
                return this._parameterField;
            }
            set
            {
                this._parameterField = value;
            }
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class Parameter
    {
        private string _nameField;

        private string _valueField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Name
        {
            get
            {
                return this._nameField;
            }
            set
            {
                this._nameField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Value
        {
            get
            {
                return this._valueField;
            }
            set
            {
                this._valueField = value;
            }
        }
    }
}
