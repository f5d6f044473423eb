/*
 * Holds one connection found during analysis: the FID of a link, the FID of a connected feature,
 * that feature's class and a topology flow value. All four values are set once in the constructor
 * and are exposed only through read-only properties.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;

namespace Autodesk.Map.IM.LogicalTopology.Analysis
{
    public class Connection
    {
        /// <summary>
        /// Both FIDs are plain longs, so the constructor cannot tell them apart; callers must pass
        /// the link FID first and the feature FID second.
        /// </summary>
        private readonly long linkFid;
        private readonly long fid;
        private readonly FeatureClass fc;
        private readonly Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology.Flow flow;

        public Connection(long linkFid, long fid, FeatureClass fc, Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology.Flow flow)
        {
            this.linkFid = linkFid;
            this.fid = fid;
            this.fc = fc;
            this.flow = flow;
        }

        public long LinkFid
        {
            get
            {
                return this.linkFid;
            }
        }

        public long Fid
        {
            get
            {
                return this.fid;
            }
        }

        public FeatureClass FeatureClass
        {
            get
            {
                return this.fc;
            }
        }

        public Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology.Flow Flow
        {
            get
            {
                return this.flow;
            }
        }
    }
}
