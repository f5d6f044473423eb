/*
 * Actions a property tree view event can report, including collapse and expand.
 */
namespace Autodesk.Map.Metadata.Common.UI
{
    public enum PropertyTreeViewAction
    {
        Add,
        Remove,
        Collapse,
        Expand,
        Unknow
    }
}
