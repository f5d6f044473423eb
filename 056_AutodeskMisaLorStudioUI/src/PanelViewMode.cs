/*
 * Which panes of a split view show: none, both, top or bottom.
 */
namespace Autodesk.MisaLor.Studio.UI
{
    public enum PanelViewMode
    {
        None,
        Split,
        TopOnly,
        BottomOnly,
    };
}
