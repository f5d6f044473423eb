/*
 * Internal contract for a centroid that exposes only its Point2D position.
 */
using Autodesk.Map.IM.PlaneGeometry;

namespace Autodesk.Map.IM.AreaTopology.Data
{
    internal interface ICentroid
    {
        Point2D Point2D { get; }
    }
}
