namespace Autodesk.Map.IM.Data.Doc.Forms
{
    /// <summary>
    /// The kind of control a dialog control stands for, read from its class name.
    /// </summary>
    public enum ControlClassNameType
    {
        Unknown,
        ApiControl,
        CheckBox,
        ColorBox,
        ComboBox,
        ComplexReference,
        DocumentManager,
        FidButton,
        FidReference,
        Formula,
        Geometry,
        HighlightButton,
        Label,
        Line,
        MasterBox,
        ModelBox,
        MultiReference,
        PictureBox,
        PictureComboBox,
        Reference,
        ScriptButton,
        SqlLabel,
        SqlTextBox,
        StaticPicture,
        TextBox,
        UserControl
    }
}
