using System;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.LogicalTopology.Writer;

namespace Autodesk.Map.IM.LogicalTopology.Initialization
{
    using LogicalTopology = Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology;

    /// <summary>
    /// A link between two features
    /// </summary>
    public class Link
    {
        private Int64 fid;
        private readonly PackedFeature from;
        private readonly PackedFeature to;
        private LogicalTopology.Flow flow;

        internal Link(Int64 fid, PackedFeature from, PackedFeature to, LogicalTopology.Flow flow)
        {
            this.fid = fid;
            this.from = from;
            this.to = to;
            this.flow = flow;
        }

        /// <summary>
        /// Gets the fid
        /// </summary>
        public Int64 Fid
        {
            get { return fid; }
            internal set { fid = value; }
        }


        /// <summary>
        /// Gets or sets the flow of the Link
        /// </summary>
        public LogicalTopology.Flow Flow
        {
            get { return flow; }
            set { flow = value; }
        }

        /// <summary>
        /// Gets the <see cref="PackedFeature"/> where the flow starts 
        /// </summary>
        public PackedFeature From
        {
            get { return from; }
        }

        /// <summary>
        /// Gets the <see cref="PackedFeature"/> where the flow ends
        /// </summary>
        public PackedFeature To
        {
            get { return to; }
        }

        internal LinkData CreateLinkData()
        {
            // The class ids come from each end's definition, so both ends must have a definition.
            return new LinkData(fid, from.Fid,to.Fid, from.Definition.FcId, to.Definition.FcId, flow);
        }
    }
}
