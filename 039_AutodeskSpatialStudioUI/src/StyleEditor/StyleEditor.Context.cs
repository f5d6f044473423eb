namespace Autodesk.Spatial.Studio.UI.StyleEditor
{
    /// <summary>
    /// The context creator the host hands to the style editor (the rest of StyleEditor is in
    /// StyleEditor.cs).
    /// </summary>
    public partial class StyleEditor
    {
        private static IStyleEditorContextCreator contextCreator;

        public static IStyleEditorContextCreator ContextCreator
        {
            get { return contextCreator; }
            set { contextCreator = value; }
        }
    }
}
