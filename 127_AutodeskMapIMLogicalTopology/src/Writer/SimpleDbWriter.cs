/*
 * Writes each connectivity link change to the database as soon as it is called, one statement per
 * link, under the same IDbWriter contract as the batching writer. Updates and deletes that hit a
 * locked feature are recorded with the selected job and raised together from WaitForCompletion as
 * a LinksLockedException. Every other failure, a locked insert included, is wrapped in
 * DbWriterException.
 */
using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Data.Provider.Common;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.Data.DAL;
using System.Collections.Generic;

namespace Autodesk.Map.IM.LogicalTopology.Writer
{
    using LogicalTopology = Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology;

    public class SimpleDbWriter : IDbWriter
    {
        // Fields...
        private TBConnection connection;
        private Autodesk.Map.IM.Data.DAL.FidGetter fidGetter;
        /// <summary>
        /// Logical topology that is to be written.
        /// </summary>
        private LogicalTopology topology;

        /// <summary>
        /// Locked links collected since the last WaitForCompletion.
        /// </summary>
        private List<LockedLink> lockedLinks = new List<LockedLink>();

        /// <summary>
        /// Insert command which is kept and re-used for insert optimization.
        /// </summary>
        private IInsertCommand insertCommand;

        // Constructors...
        public SimpleDbWriter(TBConnection connection, Autodesk.Map.IM.Data.DAL.FidGetter fidGetter, LogicalTopology topology)
        {
            this.connection = connection;
            this.fidGetter = fidGetter;
            this.topology = topology;
        }

        // IDbWriter Members...
        public void AddLink(LinkData data)
        {
            try
            {
                FeatureClass fc = this.connection.FeatureClasses[this.topology.ConnectivityClass.ID];
                Feature insertedLink = data.CreateNodeFeature(fc);

                // Prepared on the first insert and reused until Dispose.
                if (this.insertCommand == null)
                {
                    this.insertCommand = fc.PrepareInsert();
                }

                // don't raise events for topology improvement
                fc.InsertFeature(ref insertedLink, this.insertCommand, false, false);
            }
            catch (System.Exception ex)
            {
                throw new DbWriterException(this.topology, ex);
            }
        }

        public void UpdateLink(LinkData data)
        {
            try
            {
                FeatureClass fc = this.connection.FeatureClasses[this.topology.ConnectivityClass.ID];
                Feature updatedLink = data.CreateNodeFeature(fc);

                try
                {
                    // don't raise events for topology improvement 
                    fc.UpdateFeature(ref updatedLink, false, true, false);
                }
                catch (FeatureLockedException)
                {
                    // The job id is read at failure time, so the link is tagged with whichever job
                    // SetJob last selected.
                    this.lockedLinks.Add(new LockedLink(updatedLink.FID, this.connection.Jobs.Selected.ID, JobOperation.Updated));
                }
            }
            catch (System.Exception ex)
            {
                throw new DbWriterException(this.topology, ex);
            }
        }

        public void DeleteLink(long fid)
        {
            try
            {
                FeatureClass fc = this.connection.FeatureClasses[this.topology.ConnectivityClass.ID];

                try
                {
                    fc.DeleteFeature(fid);
                }
                catch (FeatureLockedException)
                {
                    this.lockedLinks.Add(new LockedLink(fid, this.connection.Jobs.Selected.ID, JobOperation.Deleted));
                }
            }
            catch (System.Exception ex)
            {
                throw new DbWriterException(this.topology, ex);
            }
        }

        /// <summary>
        /// Nothing is buffered, so the job switches at once without a flush.
        /// </summary>
        public void SetJob(long jobId)
        {
            try
            {
                this.connection.Jobs.Selected = this.connection.Jobs[jobId];
            }
            catch (System.Exception ex)
            {
                throw new DbWriterException(this.topology, ex);
            }
        }

        public void WaitForCompletion()
        {
            // newly locked links
            if (this.lockedLinks.Count > 0)
            {
                // The exception gets a copy and the field list is cleared, so the next call starts
                // empty.
                List<LockedLink> lockedLinksTemp = new List<LockedLink>(this.lockedLinks);
                this.lockedLinks.Clear();

                throw new LinksLockedException(lockedLinksTemp);
            }
        }

        // Public Properties...
        public Autodesk.Map.IM.Data.DAL.FidGetter FidGetter
        {
            get
            {
                return this.fidGetter;
            }
        }

        // IDisposable Members...
        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Cleared before disposing, so a repeated Dispose does nothing.
            if (this.insertCommand != null)
            {
                IInsertCommand temp = this.insertCommand;

                this.insertCommand = null;
                
                temp.Dispose();
            }
        }
    }
}
