using System;

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public class UnmanagedDataListUnmanagedDataFile {
    
    private string unmanagedDataIdField;
    
    private System.DateTime createdDateField;
    
    private System.DateTime modifiedDateField;
    
    private string sizeField;
    
    /// <remarks/>
    public string UnmanagedDataId {
        get {
            return this.unmanagedDataIdField;
        }
        set {
            this.unmanagedDataIdField = value;
        }
    }
    
    /// <remarks/>
    public System.DateTime CreatedDate {
        get {
            return this.createdDateField;
        }
        set {
            this.createdDateField = value;
        }
    }
    
    /// <remarks/>
    public System.DateTime ModifiedDate {
        get {
            return this.modifiedDateField;
        }
        set {
            this.modifiedDateField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
    public string Size {
        get {
            return this.sizeField;
        }
        set {
            this.sizeField = value;
        }
    }
}
