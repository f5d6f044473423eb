/*
 * Represents one directed connection between two topology features. It holds a fid, the two
 * endpoint fids and feature class IDs, and a flow direction, and tracks the state needed to save
 * the link. Links read from the database start with isFromDatabase set; new links draw a virtual
 * fid from TopologyData, which SetFid can later replace. The first flow change on a database link
 * records a LinkData snapshot, so IsModified can compare the old state with the current one.
 * UpdateAfterSaving resets that state after a save. From and To resolve the endpoint features
 * through the shared TopologyData.
 */
using System;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.LogicalTopology.Writer;

using flow = Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology.Flow;

namespace Autodesk.Map.IM.LogicalTopology.OnlineMode
{
    public sealed class Link
    {
        private long fid;
        private long fidFrom;
        private long fidTo;
        private long fClassIdFrom;
        private long fClassIdTo;
        private flow flow;

        /// <summary>
        /// Shared topology data. It supplies virtual fids and the endpoint features returned by
        /// From and To.
        /// </summary>
        private TopologyData data;
        private bool isDeleted;
        private bool isFromDatabase;
        /// <summary>
        /// The state before the first change since the last save or load, or null. Only links from
        /// the database ever get one.
        /// </summary>
        private LinkData snapshot;

        // link from database
        internal Link(TopologyData data, long fid, long fidFrom, long fidTo, long fClassIdFrom, long fClassIdTo, flow flow)
        {
            this.data = data;

            this.fid = fid;
            this.fidFrom = fidFrom;
            this.fidTo = fidTo;
            this.fClassIdFrom = fClassIdFrom;
            this.fClassIdTo = fClassIdTo;

            // Only the lowest two bits of the given flow are kept, and a result equal to None is
            // stored as Both, so a link does not start out with None.
            flow = (flow)((int)flow & 3);
            if (flow == flow.None)
            {
                flow = flow.Both;
            }
            this.flow = flow;

            isDeleted = false;
            isFromDatabase = true;
        }

        // new link
        internal Link(TopologyData data, long fidFrom, long fidTo, long fClassIdFrom, long fClassIdTo, flow flow)
        {
            this.data = data;
            // A new link gets a virtual fid from TopologyData. Because no snapshot is ever taken
            // for it, IsModified stays false while it is unsaved.
            this.fid = data.NextVirtualFid;
            this.fidFrom = fidFrom;
            this.fidTo = fidTo;
            this.fClassIdFrom = fClassIdFrom;
            this.fClassIdTo = fClassIdTo;

            flow = (flow)((int)flow & 3);
            if (flow == flow.None)
            {
                flow = flow.Both;
            }
            this.flow = flow;

            isDeleted = false;
            isFromDatabase = false;
        }

        internal long Fid
        {
            get
            {
                return fid;
            }
            set
            {
                fid = value;
            }
        }

        public long FidFrom
        {
            get
            {
                return fidFrom;
            }
        }

        public long FidTo
        {
            get
            {
                return fidTo;
            }
        }

        public long FClassIdFrom
        {
            get
            {
                return fClassIdFrom;
            }
        }

        public long FClassIdTo
        {
            get
            {
                return fClassIdTo;
            }
        }

        public TopologyFeature From
        {
            get
            {
                return data.GetFeature(fidFrom, fClassIdFrom);
            }
        }

        public TopologyFeature To
        {
            get
            {
                return data.GetFeature(fidTo, fClassIdTo);
            }
        }

        public flow Flow
        {
            get
            {
                return flow;
            }
            set
            {
                // The check reads the value being assigned.
                if (value != flow.Forward && value != flow.Backward && value != flow.Both)
                {
                    throw new ArgumentOutOfRangeException();
                }

                // Assigning the current value does nothing and takes no snapshot. Otherwise the
                // snapshot is taken before the field changes, so it holds the old flow.
                if (value != flow)
                {
                    Snapshot();
                    flow = value;
                }
            }
        }

        public bool IsDeleted
        {
            get
            {
                return isDeleted;
            }
            internal set
            {
                isDeleted = value;
            }
        }

        internal bool IsFromDatabase
        {
            get
            {
                return isFromDatabase;
            }
        }

        internal bool IsModified
        {
            get
            {
                if (snapshot == null)
                {
                    return false;
                }
                
                // Builds LinkData from the current fields and compares it with the snapshot
                // through LinkData.Equals, so the result depends on how LinkData defines equality.
                return !(snapshot.Equals(CreateLinkData()));
            }
        }

        public void ReverseFlow()
        {
            // Forward and Backward swap. Both maps to Both, which the setter treats as no change,
            // so no snapshot is taken.
            Flow = Reversed(Flow);
        }

        public static flow Reversed(flow flow)
        {
            switch (flow)
            {
                case flow.Forward:
                    return flow.Backward;
                case flow.Backward:
                    return flow.Forward;
                case flow.Both:
                    return flow.Both;
                case flow.None:
                    return flow.None;
                default:
                    // Any Flow value other than the four named cases throws.
                    throw new NotImplementedException();
            }
        }

        public void Remove()
        {
            // Only sets the flag and takes no snapshot. UpdateAfterSaving later gives a deleted
            // link a fresh virtual fid.
            IsDeleted = true;
        }

        public long GetOtherFid(long fid)
        {
            // If the link joins a fid to itself (fidFrom equals fidTo), this first branch wins and
            // fidTo is returned. A fid that matches neither end throws.
            if (fid == fidFrom)
            {
                return fidTo;
            }
            if (fid == fidTo)
            {
                return fidFrom;
            }
            throw new ArgumentOutOfRangeException();
        }

        internal LinkData CreateLinkData()
        {
            return new LinkData(fid, fidFrom, fidTo, fClassIdFrom, fClassIdTo, flow);
        }

        internal void SetFid(long fid)
        {
            // Database links keep their fid; only links not read from the database may be
            // renumbered.
            if (isFromDatabase)
            {
                throw new System.InvalidOperationException();
            }
            this.fid = fid;
        }

        internal void UpdateAfterSaving()
        {
            // After a save the snapshot is dropped. A deleted link becomes a non-database link
            // with a new virtual fid, and isDeleted stays set. A kept link, including a newly
            // inserted one, is treated as read from the database from now on.
            snapshot = null;
            if (isDeleted)
            {
                isFromDatabase = false;
                fid = data.NextVirtualFid;
            }
            else
            {
                isFromDatabase = true;
            }
        }

        private void Snapshot()
        {
            // Taken once per save cycle. Later changes keep the first snapshot, so IsModified
            // compares against the state at the last save or load.
            if (snapshot == null && isFromDatabase)
            {
                snapshot = CreateLinkData();
            }
        }
    }
}
