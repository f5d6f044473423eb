/*
 * Signature for handlers of property tree node events with event data.
 */
namespace Autodesk.Map.Metadata.Common.UI
{
    public delegate void PropertyTreeNodeEventHandler(object sender,
        PropertyTreeNodeEventArgs e);
}
