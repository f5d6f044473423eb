/*
 * Writes connectivity links to the topology's connectivity feature class in batches rather than
 * one statement per link. Inserts, updates and deletes each collect in their own pending list, and
 * a list is sent as one bulk call once it holds BULK_STATEMENT_SIZE items; SetJob and
 * WaitForCompletion flush all three first. Updates and deletes that fail on a locked feature are
 * not thrown at once but gathered and raised together from WaitForCompletion as a
 * LinksLockedException; other failures are wrapped in DbWriterException. The prepared insert
 * command lives until Dispose.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Data.Provider.Common;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.Data.DAL;

namespace Autodesk.Map.IM.LogicalTopology.Writer
{
    using LogicalTopology = Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology;

    public class BulkDbWriter : IDbWriter
    {
        // Fields...
        private TBConnection connection;
        /// <summary>
        /// Only handed out through the FidGetter property; the writer itself never draws fids from
        /// it.
        /// </summary>
        private Autodesk.Map.IM.Data.DAL.FidGetter fidGetter;
        /// <summary>
        /// Logical topology that is to be written.
        /// </summary>
        private LogicalTopology topology;

        /// <summary>
        /// Buffered work waiting for the next flush; each list is swapped for a fresh one before
        /// its batch is sent.
        /// </summary>
        private List<Feature> pendingInserts;
        private List<Feature> pendingUpdates;
        private List<long> pendingDeletes;

        /// <summary>
        /// Locked updates and deletes gathered across flushes until WaitForCompletion reports them.
        /// </summary>
        private List<LockedLink> lockedLinks = new List<LockedLink>();

        /// <summary>
        /// Insert command which is kept and re-used for insert optimization.
        /// </summary>
        private IInsertCommand insertCommand;

        /// <summary>
        /// Flush threshold: the 200th queued insert, for example, sends all 200 inserts in one bulk
        /// call.
        /// </summary>
        private const int BULK_STATEMENT_SIZE = 200;

        // Constructors...
        public BulkDbWriter(TBConnection connection, Autodesk.Map.IM.Data.DAL.FidGetter fidGetter, LogicalTopology topology)
        {
            this.connection = connection;
            this.fidGetter = fidGetter;
            this.topology = topology;

            this.pendingInserts = new List<Feature>();
            this.pendingUpdates = new List<Feature>();
            this.pendingDeletes = new List<long>();
        }

        // IDbWriter Members...
        public void AddLink(LinkData data)
        {
            try
            {
                FeatureClass fc = this.connection.FeatureClasses[this.topology.ConnectivityClass.ID];
                // A negative fid makes CreateNodeFeature throw, which surfaces from here as
                // DbWriterException.
                Feature insertedLink = data.CreateNodeFeature(fc);

                pendingInserts.Add(insertedLink);
                
                // always insert in bulks
                if (pendingInserts.Count >= BULK_STATEMENT_SIZE)
                {
                    ExecutePendingInserts();
                }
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

                pendingUpdates.Add(updatedLink);

                // always update in bulks
                if (pendingUpdates.Count >= BULK_STATEMENT_SIZE)
                {
                    ExecutePendingUpdates();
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
                // Only the fid is buffered; the feature class is resolved when the batch runs.
                pendingDeletes.Add(fid);

                // always delete in bulks
                if (pendingDeletes.Count >= BULK_STATEMENT_SIZE)
                {
                    ExecutePendingDeletes();
                }
            }
            catch (System.Exception ex)
            {
                throw new DbWriterException(this.topology, ex);
            }
        }

        /// <summary>
        /// Pending commands are flushed before the switch, so buffered work runs under the job that
        /// was selected when it was queued, and any locked links it produces carry that job's id.
        /// </summary>
        public void SetJob(long jobId)
        {
            // execute pending commands
            ExecutePendingCommands();

            try
            {
                this.connection.Jobs.Selected = this.connection.Jobs[jobId];
            }
            catch (System.Exception ex)
            {
                throw new DbWriterException(this.topology, ex);
            }
        }

        /// <summary>
        /// Dispose sends nothing, so this must run before it for buffered work to reach the
        /// database.
        /// </summary>
        public void WaitForCompletion()
        {
            // execute pending operations
            ExecutePendingCommands();

            // newly locked links
            if (this.lockedLinks.Count > 0)
            {
                // The list is replaced before throwing, so a second call does not report the same
                // links again.
                List<LockedLink> lockedLinksTemp = this.lockedLinks;
                this.lockedLinks = new List<LockedLink>();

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

        // Private Methods...
        private void ExecutePendingCommands()
        {
            // Flush order is always inserts, then updates, then deletes, whatever order the calls
            // came in.
            if (this.pendingInserts.Count > 0)
            {
                ExecutePendingInserts();
            }

            if (this.pendingUpdates.Count > 0)
            {
                ExecutePendingUpdates();
            }

            if (this.pendingDeletes.Count > 0)
            {
                ExecutePendingDeletes();
            }
        }

        private void ExecutePendingInserts()
        {
            FeatureClass fc = this.connection.FeatureClasses[this.topology.ConnectivityClass.ID];

            // The batch is taken out and the field reset before the database call, so a failing
            // batch is not sent again on the next flush.
            List<Feature> pending = this.pendingInserts;

            try
            {
                this.pendingInserts = new List<Feature>();

                // Prepared on the first bulk insert and reused for all later ones until Dispose.
                if (this.insertCommand == null)
                {
                    this.insertCommand = fc.PrepareInsert();
                }

                fc.InsertFeatures(pending, this.insertCommand);
            }
            catch (System.Exception ex)
            {
                throw new DbWriterException(this.topology, ex);
            }
        }

        private void ExecutePendingUpdates()
        {
            FeatureClass fc = this.connection.FeatureClasses[this.topology.ConnectivityClass.ID];

            List<Feature> pending = this.pendingUpdates;

            try
            {
                this.pendingUpdates = new List<Feature>();

                fc.UpdateFeatures(pending, false);
            }
            catch (BulkStatementFailedException bex)
            {
                // Each bex[index] pairs a position in the sent batch (Key) with its error (Value);
                // locked features are logged under the selected job. Example: 4 errors of which 3
                // are locks leave lockedTemp at 3 and the whole failure is rethrown; 3 locks out
                // of 3 errors are held back for WaitForCompletion.
                int lockedTemp = 0;
                for (int index = 0; index < bex.ErrorCount; index++)
                {
                    if (bex[index].Value is FeatureLockedException)
                    {
                        this.lockedLinks.Add(new LockedLink(pending[bex[index].Key].FID, this.connection.Jobs.Selected.ID, JobOperation.Updated));
                        lockedTemp++;
                    }
                }

                if (lockedTemp < bex.ErrorCount)
                {
                    throw new DbWriterException(this.topology, bex);
                }
            }
            catch (System.Exception ex)
            {
                // The DbWriterException thrown from the handler above does not land here, since a
                // catch clause does not catch what a sibling clause throws.
                throw new DbWriterException(this.topology, ex);
            }
        }

        private void ExecutePendingDeletes()
        {
            FeatureClass fc = this.connection.FeatureClasses[this.topology.ConnectivityClass.ID];
            List<long> pending = this.pendingDeletes;

            try
            {
                this.pendingDeletes = new List<long>();

                fc.DeleteFeatures(pending);
            }
            catch (BulkStatementFailedException bex)
            {
                int lockedTemp = 0;
                for (int index = 0; index < bex.ErrorCount; index++)
                {
                    if (bex[index].Value is FeatureLockedException)
                    {
                        // Key indexes the fid list directly, as deletes buffer no features.
                        this.lockedLinks.Add(new LockedLink(pending[bex[index].Key], this.connection.Jobs.Selected.ID, JobOperation.Deleted));
                        lockedTemp++;
                    }
                }

                if (lockedTemp < bex.ErrorCount)
                {
                    throw new DbWriterException(this.topology, bex);
                }
            }
            catch (System.Exception ex)
            {
                throw new DbWriterException(this.topology, ex);
            }
        }

        // IDisposable Members...
        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The field is cleared before disposing, so a repeated Dispose call does nothing.
            if (this.insertCommand != null)
            {
                IInsertCommand temp = this.insertCommand;
                
                this.insertCommand = null;
                
                temp.Dispose();
            }
        }
    }
}
