/*
 * Add, remove and modify operations for lines and centroids by geometry fid; line removal and
 * modification also take the old geometry, while centroid removal takes only the fid.
 */
using Autodesk.Map.IM.PlaneGeometry;

namespace Autodesk.Map.IM.AreaTopology
{
    public interface ITopologyTransaction
    {
        void AddLine(long fidGeom, Line2D geom);
        void RemoveLine(long fidGeom, Line2D geom);
        void ModifyLine(long fidGeom, Line2D oldGeom, Line2D newGeom);

        void AddCentorid(long fidGeom, Point2D geom);
        void RemoveCentroid(long fidGeom);
        void ModifyCentroid(long fidGeom, Point2D geom);
    }
}
