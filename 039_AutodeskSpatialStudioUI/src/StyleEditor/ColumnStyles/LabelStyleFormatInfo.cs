/*
 * Declares a callback type that receives a label's text and an integer format value.
 */
namespace Autodesk.Spatial.Studio.UI.StyleEditor.ColumnStyles
{
    public delegate void LabelFormatInfoHandler(string labelText, int labelFormat);   
}
