/*
 * Declares add, update and delete writes for centroids, polygons, islands and links, plus job
 * selection and a wait call; it also exposes the topology, tolerance and FidGetter it works with.
 */
using System;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.PlaneGeometry;

namespace Autodesk.Map.IM.AreaTopology.Writer
{
    public interface IDbWriter : IDisposable
    {
        void AddCentroid(CentroidData data);
        void UpdateCentroid(CentroidData data);
        void DeleteCentroid(CentroidData data);

        void AddPolygon(PolygonData data);
        void UpdatePolygon(PolygonData data);
        /// <summary>
        /// Polygon and island deletes take ids, whereas centroid and link deletes take the full
        /// data object.
        /// </summary>
        void DeletePolygon(long fid, long fidTser);

        void AddIsland(IslandData data);
        void UpdateIsland(IslandData data);
        void DeleteIsland(long fid);

        void AddLink(LinkData data);
        void UpdateLink(LinkData data);
        void DeleteLink(LinkData data);

        void SetJob(long jobId);
        void WaitForCompletion();

        Autodesk.Map.IM.Data.Doc.Topologies.AreaTopology Topology { get; }
        Tolerance Tolerance { get; }
        Autodesk.Map.IM.Data.DAL.FidGetter FidGetter { get; }
    }
}
