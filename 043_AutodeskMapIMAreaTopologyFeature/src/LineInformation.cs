using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.PlaneGeometry;

namespace Autodesk.Map.IM.AreaTopology.FeatureRules
{
    /// <summary>
    /// Helper type to simplify updating the "_topology" and "_tsur" tables
    /// </summary>
    internal class LineInformation
    {
        /// <summary>
        /// The id of the line feature class
        /// </summary>
        public long FcId;

        /// <summary>
        /// The fid of the line feature
        /// </summary>
        public long Fid;

        /// <summary>
        /// The line geometry of the feature
        /// </summary>
        public Line2D Line;

        /// <summary>
        /// A set of all topology ids, this line participates in.
        /// </summary>
        public HashSet<long> TopologyIds;

        /// <summary>
        /// Initializes a new instance of the LineInformation class
        /// </summary>
        /// <param name="fcId">see <see cref="FcId"/></param>
        /// <param name="fid">see <see cref="Fid"/></param>
        /// <param name="line">see <see cref="Line"/></param>
        /// <param name="topologyIds">see <see cref="TopologyIds"/></param>
        public LineInformation(long fcId, long fid, Line2D line, HashSet<long> topologyIds)
        {
            // Arguments are stored as given, without checks, and all fields stay public and
            // writable afterwards. Code that fills the "_topology" and "_tsur" tables reads them
            // directly.
            FcId = fcId;
            Fid = fid;
            Line = line;
            TopologyIds = topologyIds;
        }
    }
}
