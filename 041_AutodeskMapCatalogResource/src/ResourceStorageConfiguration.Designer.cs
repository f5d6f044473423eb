namespace Autodesk.Map.Catalog.Resource {
    using System;
    
    [global::System.Serializable()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [global::System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class ResourceStorageConfiguration {

        private ResourceStorageDescriptor[] _items;

        [global::System.Xml.Serialization.XmlElementAttribute("ResourceStorage", Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ResourceStorageDescriptor[] Items {
            get {
                return this._items;
            }
            set {
                this._items = value;
            }
        }
    }

}
