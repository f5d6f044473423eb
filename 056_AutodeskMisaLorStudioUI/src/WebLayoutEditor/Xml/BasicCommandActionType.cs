namespace Autodesk.MisaLor.Studio.UI.WebLayoutEditor.Xml {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.26")]
    [System.SerializableAttribute()]
    public enum BasicCommandActionType {
        Pan, 
        PanUp, 
        PanDown, 
        PanRight, 
        PanLeft, 
        Zoom, 
        ZoomIn, 
        ZoomOut, 
        ZoomRectangle, 
        ZoomToSelection, 
        FitToWindow, 
        PreviousView, 
        NextView, 
        RestoreView, 
        Select, 
        SelectRadius, 
        SelectPolygon, 
        ClearSelection, 
        Refresh, 
        CopyMap, 
        About,
    }
}
