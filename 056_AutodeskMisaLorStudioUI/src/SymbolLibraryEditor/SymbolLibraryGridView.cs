namespace Autodesk.MisaLor.Studio.UI.SymbolLibraryEditor
{
    /// <summary>
    /// Symbol Library Event Handler
    /// </summary>
    public delegate void SymbolLibraryEventHandler(object sender, SymbolLibraryEventArgs e);
}
