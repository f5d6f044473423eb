using System.Diagnostics;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Tracing.Data;
using System.Collections.Generic;

namespace Autodesk.Map.IM.LogicalTopology.Tracing
{
    /// <summary>
    /// Implementation of the <see cref="IBaseFeature"/> that describes a logical
    /// topology feature.
    /// </summary>
    public class BaseFeature : IBaseFeature
    {
        /// <summary>
        /// Fid of the feature.
        /// </summary>
        private long fid;

        /// <summary>
        /// Feature Class ID of the feature.
        /// </summary>
        private long fcId;

        /// <summary>
        /// Cost of the feature.
        /// </summary>
        private double cost;

        /// <summary>
        /// Indicates whether the feature acts as a barrier.
        /// </summary>
        private bool stopFeature;

        /// <summary>
        /// List of tracing relations of the feature.
        /// </summary>
        private ITracingLink[] tracingLinks;

        private TopologyData data;

        /// <summary>
        /// Creates a new instance of the <see cref="BaseFeature"/> class.
        /// </summary>
        /// <param name="fid">Fid of the feature.</param>
        /// <param name="fcId">Feature Class ID of the feature.</param>
        /// <param name="cost">Cost of the feature.</param>
        /// <param name="stopFeature">Indicates whether the feature acts as a barrier.</param>
        /// <param name="links">List of tracing links of the feature.</param>
        /// <param name="data">Topology data.</param>
        public BaseFeature(long fid, long fcId, double cost, bool stopFeature, ICollection<ITracingLink> links, TopologyData data)
        {
            this.fid = fid;
            this.fcId = fcId;
            this.cost = cost;
            this.stopFeature = stopFeature;

            // store links in array
            this.tracingLinks = new ITracingLink[links.Count];
            int count = 0;
            foreach (ITracingLink link in links)
            {
                this.tracingLinks[count++] = link;
            }

            this.data = data;
        }

        #region IBaseFeature Members

        /// <summary>
        /// Gets the feature class id of the feature.
        /// </summary>
        public long FeatureClassId
        {
            get { return this.fcId; }
        }
        
        /// <summary>
        /// Gets the fid of the feature.
        /// </summary>
        public long Fid
        {
            get { return this.fid; }
        }

        /// <summary>
        /// Gets a list of edges from this feature to other feature.
        /// </summary>
        public ICollection<IEdge> Edges
        {
            get
            {
                // Edges relies on ITracingLink[] being usable as IEdge[] through array covariance;
                // the assert checks this in debug builds.
                Debug.Assert(tracingLinks is IEdge[]);

                IEdge[] temp = this.tracingLinks;
                
                return new ReadOnlyCollection<IEdge, IEdge[]>(temp);
            }
        }

        #endregion

        #region ITopologyItem Members

        /// <summary>
        /// Determines whether the given item is identical with this item. For features in
        /// the topology, this method returns <c>true</c> if the Fid is equal.
        /// </summary>
        /// <param name="item"><see cref="ITopologyItem"/> to check.</param>
        /// <returns><c>true</c> if equal</returns>
        public bool IsIdenticalTo(ITopologyItem item)
        {
            // Only another BaseFeature with the same FID matches; other ITopologyItem types never
            // do.
            BaseFeature bf = item as BaseFeature;
            return bf != null && bf.fid == this.fid;
        }

        /// <summary>
        /// The cost of this <see cref="ITopologyItem"/>.
        /// </summary>
        public double Cost
        {
            get { return this.cost; }
        }

        #endregion

        #region INode members

        /// <summary>
        /// The ID of the node. This Id is unique among all nodes in all
        /// networks.
        /// </summary>
        public long Id
        {
            // The FID doubles as the node id, so it must be unique across every network traced
            // together.
            get { return this.fid; }
        }

        /// <summary>
        /// Indicates whether this node is a stop feature.
        /// </summary>
        public bool IsStopFeature
        {
            get 
            {
                // A temporary stop state set in the topology data overrides the feature's own
                // barrier flag; only with none set is the stored flag used.
                Autodesk.Map.IM.Tracing.TemporaryStopType? temporaryStopState = data.GetTemporaryFeatureStopState(this);
                if (temporaryStopState != null)
                {
                    return temporaryStopState == Autodesk.Map.IM.Tracing.TemporaryStopType.IsStopItem;
                }
                return stopFeature; 
            }
        }

        #endregion
    }
}
