/*
 * Contract for a map viewer: SetMap loads a map from a site URL and resource id at a center and
 * scale, ExecuteCommand runs an EMapViewerCommand, and events report scale changes and
 * initialization.
 */
using System;
using Autodesk.Gis.CoordinateSystems;
using Autodesk.MisaLor.Studio.MdfModel;

namespace Autodesk.MisaLor.Studio.UI
{
    public delegate void MapScaleChangedEventHandler(double mapScale);
    public interface IViewer
    {
        event MapScaleChangedEventHandler MapScaleChanged;
        event EventHandler Initialized;

        void SetMap(string siteUrl, string mapResourceId, Point2D center, double scale, bool showLegend);
        void ClearMap();

        string SiteUrl { get; }
        string MapResourceId { get; }
        MdfBox2D Extents { get; }
        double MapScale { get; set; }
        Point2D MapCenter { get; set; }


        void ExecuteCommand(EMapViewerCommand command);
    }
}
