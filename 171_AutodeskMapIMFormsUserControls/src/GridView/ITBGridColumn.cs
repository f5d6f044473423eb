/*
 * Describes one grid column: a fixed name plus an editable caption, visibility, display position
 * and width.
 */
namespace Autodesk.Map.IM.Forms.UserControls.GridView
{
    public interface ITBGridColumn
    {
        string Name { get; }
        string Caption { get; set; }
        bool Visible { get; set; }
        int DisplayIndex { get; set; }
        int Width { get; set; }
    }
}
