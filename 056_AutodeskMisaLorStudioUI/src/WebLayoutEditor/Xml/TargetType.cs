namespace Autodesk.MisaLor.Studio.UI.WebLayoutEditor.Xml {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.26")]
    [System.SerializableAttribute()]
    public enum TargetType {
        TaskPane, 
        NewWindow, 
        SpecifiedFrame,
    }
}
