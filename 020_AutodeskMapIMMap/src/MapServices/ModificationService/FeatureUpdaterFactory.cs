using JetBrains.Annotations;
using System;

namespace Autodesk.Map.IM.Map.MapServices.ModificationService
{
    using Autodesk.Map.IM.Forms;

    using MapInterface = Autodesk.Map.IM.Map.MapInterface;

    internal class FeatureUpdaterFactory
    {
        /// <summary>
        /// Picks the updater for the edited geometry type. This version's editor actions name no
        /// curve string and no null geometry, so <see cref="NullUpdater"/> gets no geometry type.
        /// </summary>
        public static IFeatureUpdater GetFeatureUpdater(MapInterface.EditorAction.GeometryType geomType, Application application)
        {
            switch(geomType)
            {
                case MapInterface.EditorAction.GeometryType.LineString:
                    return new LineStringUpdater();
                case MapInterface.EditorAction.GeometryType.MultiLineString:
                    return new MultiLineStringUpdater(application);
                case MapInterface.EditorAction.GeometryType.MultiPolygon:
                    return new MultiPolygonUpdater();
                case MapInterface.EditorAction.GeometryType.Point:
                    return new PointUpdater();
                default:
                    // Any other geometry type fails immediately instead of silently skipping the
                    // update.
                    throw new NotImplementedException("No feature updater available for " + geomType.ToString());
            }
        }
    }
}
