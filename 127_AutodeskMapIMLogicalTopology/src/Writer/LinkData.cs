/*
 * Holds one link of the connectivity class: its fid, the fid and feature class id of each end, and
 * the flow. CreateNodeFeature copies these into the FID_FROM, FID_TO, F_CLASS_ID_FROM,
 * F_CLASS_ID_TO and FLOW attributes of a new feature. Equality looks only at fid and flow.
 */
using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;

namespace Autodesk.Map.IM.LogicalTopology.Writer
{
    using LogicalTopology = Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology;

    /// <summary>
    /// Represents a link entry in the connectivity class of a topology.
    /// </summary>
    public class LinkData
    {
        private long fid;

        private long fidFrom;
        private long fidTo;

        private long fClassIdFrom;
        private long fClassIdTo;

        private LogicalTopology.Flow flow;

        internal LinkData(long fid, long fidFrom, long fidTo, long fClassIdFrom, long fClassIdTo, LogicalTopology.Flow flow)
        {
            this.fid = fid;

            this.fidFrom = fidFrom;
            this.fidTo = fidTo;

            this.fClassIdFrom = fClassIdFrom;
            this.fClassIdTo = fClassIdTo;

            this.flow = flow;
        }

        internal long Fid
        {
            get { return this.fid; }
        }

        internal long FidFrom
        {
            get { return this.fidFrom; }
        }

        internal long FidTo
        {
            get { return this.fidTo; }
        }

        internal long FClassIdFrom
        {
            get { return this.fClassIdFrom; }
        }

        internal long FClassIdTo
        {
            get { return this.fClassIdTo; }
        }

        internal LogicalTopology.Flow Flow
        {
            get { return this.flow; }
        }

        internal Feature CreateNodeFeature(FeatureClass connectivityFeatureClass)
        {
            // Negative fids are rejected; VirtualFidGetter hands out -1, -2 and so on, so links
            // numbered by it cannot become database features.
            if (this.fid < 0)
            {
                throw new InvalidOperationException();
            }

            Feature link = connectivityFeatureClass.CreateFeature(this.fid);
            link.Attributes["FID_FROM"].Value = fidFrom;
            link.Attributes["FID_TO"].Value = FidTo;
            link.Attributes["F_CLASS_ID_FROM"].Value = fClassIdFrom;
            link.Attributes["F_CLASS_ID_TO"].Value = fClassIdTo;
            link.Attributes["FLOW"].Value = flow;

            return link;
        }

        public override bool Equals(object obj)
        {
            LinkData data = obj as LinkData;
            return data != null && this.Equals(data);
        }

        public bool Equals(LinkData other)
        {
            if (other == null)
            {
                return false;
            }

            // End fids and class ids are ignored, so two links with the same fid and flow but
            // different ends compare equal.
            return this.fid == other.fid &&
                this.flow == other.flow;
        }

        public override int GetHashCode()
        {
            // XOR of the hashes of exactly the fields Equals compares, so equal links always share
            // a hash.
            return unchecked(this.fid.GetHashCode() ^ this.flow.GetHashCode());
        }
    }
}
