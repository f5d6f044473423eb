/*
 * Handler signatures for property tree view events: general changes, editing-control
 * initialization, and requests for a node's overview content.
 */
namespace Autodesk.Map.Metadata.Common.UI
{
    public delegate void PropertyTreeViewEventHandler(object sender,
        PropertyTreeViewEventArgs e);

    public delegate void PropertyTreeViewInitializeEditingControlEventHandler(object sender,
        PropertyTreeViewInitializeEditingControlEventArgs e);

    public delegate void PropertyTreeViewNodeOverviewContentNeededEventHandler(object sender,
        PropertyTreeViewNodeOverviewContentNeededEventArgs e);

}
