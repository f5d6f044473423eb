// Stands in for the map viewer ActiveX document handler's COM interop (EMapViewerADR): the map
// viewer interface that the studio's viewer reads and drives, its point type and its event
// relayer. Plain types; the viewer itself, which no package serves, never runs here.
using System;

namespace EMapViewerADR
{
    public interface CEMapPoint
    {
        double X { get; set; }

        double Y { get; set; }
    }

    public class CEMapPointClass : CEMapPoint
    {
        public double X { get; set; }

        public double Y { get; set; }
    }

    public interface IAdEMapViewer
    {
        object Document { get; }

        CEMapPoint MapCenter { get; set; }

        double MapWidth { get; }

        double MapHeight { get; }

        double MapScale { get; set; }

        bool ToolbarVisible { get; set; }

        bool NavigationPaneVisible { get; set; }

        void Refresh();

        void ExecuteCommand(string command);
    }

    public delegate void MapScaleChangedHandler(double mapScale);

    /// <summary>Relays a viewer's map events; with no viewer running it raises none.</summary>
    public class CEMapEventRelayerClass
    {
        public event MapScaleChangedHandler OnMapScaleChanged;

        public object Viewer { get; set; }
    }
}
