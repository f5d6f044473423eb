/*
 * Callback invoked with a property tree node being visited.
 */
namespace Autodesk.Map.Metadata.Common.UI
{
    public delegate void PropertyTreeNodeVisitHandler(PropertyTreeNode node);
}
