/*
 * Internal callbacks receiving the index and item of a collection change.
 */
namespace Autodesk.Map.Metadata.Common.UI
{
    internal delegate void TabStripPageCollectionChange(int index,
        TabStripPage value);

    internal delegate void PropertyTreeNodeCollectionChange(int index,
        PropertyTreeNode value);

}
