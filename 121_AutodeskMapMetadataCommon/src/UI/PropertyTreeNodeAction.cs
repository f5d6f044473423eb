/*
 * Lists actions on a property tree node, including selection and editing.
 */
namespace Autodesk.Map.Metadata.Common.UI
{
    public enum PropertyTreeNodeAction
    {
        Add,
        Remove,
        Collapse,
        Expand,
        Select,
        Edit,
        Unknow
    }
}
