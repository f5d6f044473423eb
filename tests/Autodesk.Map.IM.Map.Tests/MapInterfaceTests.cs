/*
 * Checks that MapInterface.HighlightFeatures, called with zoom set to true, passes a
 * ZoomInformation to HighlightFeaturesEx, which HostMap keeps.
 */
using Autodesk.Map.IM.Map;
using Xunit;

public class MapInterfaceTests
{
    private sealed class HostMap : MapInterface
    {
        public ZoomInformation Zoom;
        public override ImplementedMask ImplementedMembers => ImplementedMask.HighlightFeatures;
        public override string DisplayName => "drawing";
        public override bool CanWrite => false;
        public override void HighlightFeaturesEx(int connectionHandle, MapFeatureClassFIDs FIDs, int highlightMode, ZoomInformation zoomInfo) => Zoom = zoomInfo;
    }

    [Fact]
    public void HighlightingWithZoomHandsTheZoomRatioOnToTheHost()
    {
        var map = new HostMap();

        // Connection handle 1, no FIDs and mode 0, with the last argument asking for a zoom.
        map.HighlightFeatures(1, null, 0, true);

        // The zoom ratio handed to the host is 30.
        Assert.Equal(30.0, map.Zoom.ZoomRatio);
    }
}
