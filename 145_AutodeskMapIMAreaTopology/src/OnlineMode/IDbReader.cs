/*
 * Declares database reads for links, centroids, islands and polygons; every method returns void
 * and takes the TopologyData to load into, so the caller owns and supplies that container. Queries
 * are keyed by fid, by a point, by arrays of lines or points, by a polygon outline, or by a
 * Polygon or Island object; implementations are disposable.
 */
using Autodesk.Map.IM.AreaTopology.Data;
using Autodesk.Map.IM.PlaneGeometry;
using System;

namespace Autodesk.Map.IM.AreaTopology.OnlineMode
{
    public interface IDbReader : IDisposable
    {
        void ReadAndLoadLink(long fidGeom, TopologyData data);
        void ReadAndLoadLinkWithoutGeom(long fidGeom, TopologyData data);

        void ReadAndAddCentroid(long fidGeom, TopologyData data);
        void ReadAndAddCentroidWithoutGeom(long fidGeom, TopologyData data);

        void ReadAndLoadIsland(long fid, TopologyData data);

        void ReadAndLoadPolygon(long fid, TopologyData data);


        /// <summary>
        /// Takes a Direction as well as the link fid, so the same link can be preloaded for either
        /// traversal direction.
        /// </summary>
        void PreloadLinksForTrace(long fidGeomLink, Direction direction, TopologyData data);

        void LoadLinksFor(Polygon polygon, TopologyData data);
        void LoadLinksFor(Island island, TopologyData data);

        void LoadLinksForIslandsOf(Polygon polygon, TopologyData data);

        void LoadLinksAt(Point2D p, TopologyData data);

        void LoadPolygonsContaining(Line2D[] lines, TopologyData data);
        void LoadIslandsWithoutParentContainedIn(Polygon2D polygon, TopologyData data);

        void LoadPolygonsContaining(Point2D[] points, TopologyData data);
        void LoadCentroidsWithoutParentContainedIn(Polygon2D polygon, TopologyData data);
    }
}
