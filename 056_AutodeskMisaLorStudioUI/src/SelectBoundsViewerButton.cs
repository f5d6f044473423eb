/*
 * Toolbar buttons of a bounds selection viewer.
 */
namespace Autodesk.MisaLor.Studio.UI
{
    public enum SelectBoundsViewerButton
    {
        Select,
        Pan,
        ZoomRect,
        ZoomIn,
        ZoomOut,
        ZoomExtents,
        ZoomPrev,
        ZoomNext
    };
}
