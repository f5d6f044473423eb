using System;

namespace Autodesk.Gis.UI.StyleEditor
{
    /// <summary>
    /// Callback invoked when a help button in the editor is clicked.
    /// </summary>
    public delegate void OnHelpButtonClick(object sender, EventArgs e);


    /// <summary>
    /// Defines the types of symbolization.
    /// </summary>
    public enum SymbolizationType
    {
        Style,
        TextLabel,
        SymbolLabel,
        Annotation
    }


}
