namespace Autodesk.MisaLor.Studio.UI
{
    /// <summary>
    /// The map events of the embedded viewer: its relayer hands each scale change on to the
    /// viewer's MapScaleChanged.
    /// </summary>
    public partial class EMapViewerInnerADV
    {
        private void RegisterEvents()
        {
            mapEventRelayer = new EMapViewerADV.CEMapEventRelayerClass();
            mapEventRelayer.Viewer = axCExpressViewerControl1.DocumentHandler;
            mapEventRelayer.OnMapScaleChanged += OnMapScaleChanged;
        }
    }

    public partial class EMapViewerInnerADR
    {
        private void RegisterEvents()
        {
            mapEventRelayer = new EMapViewerADR.CEMapEventRelayerClass();
            mapEventRelayer.Viewer = axCExpressViewerControl1.DocumentHandler;
            mapEventRelayer.OnMapScaleChanged += OnMapScaleChanged;
        }
    }
}
