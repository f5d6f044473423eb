/*
 * Marks a tab strip page as valid or invalid.
 */
namespace Autodesk.Map.Metadata.Common.UI
{
    public enum TabStripPageState
    {
        Valid,
        Invalid
    }
}
