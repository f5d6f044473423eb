using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.PlaneGeometry;

namespace Autodesk.Map.IM.AreaTopology.FeatureRules
{
    /// <summary>
    /// Helper type to simplify updating the "_topology" and "_tsur" tables
    /// </summary>
    internal class CentroidInformation
    {
        /// <summary>
        /// The id of the centroid feature class
        /// </summary>
        public long FcId;

        /// <summary>
        /// The fid of the centroid feature
        /// </summary>
        public long Fid;

        /// <summary>
        /// The point geometry of the feature
        /// </summary>
        public Point2D Point;

        /// <summary>
        /// A set of all topology ids, this centorid participates in.
        /// </summary>
        public HashSet<long> TopologyIds;

        /// <summary>
        /// Initializes a new instance of the CentroidInformation class
        /// </summary>
        /// <param name="fcId">see <see cref="FcId"/></param>
        /// <param name="fid">see <see cref="Fid"/></param>
        /// <param name="point">see <see cref="Point"/></param>
        /// <param name="topologyIds">see <see cref="TopologyIds"/></param>
        public CentroidInformation(long fcId, long fid, Point2D point, HashSet<long> topologyIds)
        {
            // Arguments are stored as given, without checks, and all fields stay public and
            // writable afterwards. Code that fills the "_topology" and "_tsur" tables reads them
            // directly.
            FcId = fcId;
            Fid = fid;
            Point = point;
            TopologyIds = topologyIds;
        }
    }
}
