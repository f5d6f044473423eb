/*
 * Applies link writes directly to an InMemoryDb instead of a database. Every step that fails, such
 * as a missing endpoint feature, a link fid already present or an unknown link fid, throws
 * InvalidInMemoryDbStateException. Setting the job and waiting for completion do nothing, and
 * FidGetter throws NotSupportedException.
 */
using System;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.LogicalTopology.Writer;
using FidGetter = Autodesk.Map.IM.Data.DAL.FidGetter;

namespace Autodesk.Map.IM.LogicalTopology.Initialization
{
    class InMemoryDbWriter : IDbWriter
    {
        private InMemoryDb memoryDb;

        public InMemoryDbWriter(InMemoryDb memoryDb)
        {
            this.memoryDb = memoryDb;
        }


        #region IDbWriter Members

        /// <summary>
        /// Both endpoint features must already be in the memory db, and the link fid must be new;
        /// AddLink returning false is treated as a broken state.
        /// </summary>
        public void AddLink(LinkData data)
        {
            PackedFeature from;
            if (!memoryDb.TryGetFeature(data.FidFrom, out from)) throw new InvalidInMemoryDbStateException();
            PackedFeature to;
            if (!memoryDb.TryGetFeature(data.FidTo, out to)) throw new InvalidInMemoryDbStateException();
            if (!memoryDb.AddLink(data.Fid, from, to, data.Flow)) throw new InvalidInMemoryDbStateException();
        }

        public void UpdateLink(LinkData data)
        {
            if (!memoryDb.UpdateLink(data.Fid, data.Flow)) throw new InvalidInMemoryDbStateException();
        }

        public void DeleteLink(Int64 fid)
        {
            if (!memoryDb.DeleteLink(fid)) throw new InvalidInMemoryDbStateException();
        }

        public void SetJob(long jobId)
        {
        }

        public void WaitForCompletion()
        {
        }

        public FidGetter FidGetter { get { throw new NotSupportedException(); } }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        #endregion
    }
}
