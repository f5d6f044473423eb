using System;
using System.Collections.Generic;
using System.Threading;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.Provider.Common;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.LogicalTopology.Writer;
using FidGetter = Autodesk.Map.IM.Data.DAL.FidGetter;
using Autodesk.Map.IM.Tools.Delegates;

namespace Autodesk.Map.IM.LogicalTopology.Initialization
{
    /// <summary>
    /// A <see cref="IDbWriter"/> for initializing the logical 
    /// topology. 
	/// Using this class to perform updates or insertions to a non empty logical topology can lead to 
	/// an inconsistent topology. E.g. doubled entries in the update queue used for partially updating the topology.
    /// </summary>
    public class InitializationWriter : IDbWriter, IDisposable
    {
        private readonly TBConnection connection;
        private readonly DirectDbOperations direct;
        private readonly Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology topology;
        private readonly FidGetter fidGetter;

        /// <summary>
        /// A request is a unit of work executed on the worker thread. Only a request with
        /// DisposeBackgroundThread set to true ends the worker loop.
        /// </summary>
        private abstract class Request
        {
            public abstract void Perform(InitializationWriter writer);
            public abstract Boolean DisposeBackgroundThread { get; }
        }


        /// <summary>
        /// Create a new, empty InitializationWriter
        /// </summary>
        /// <param name="connection">The database connection used for partial updates.</param>
        /// <param name="direct">The class that is used for direct database access.</param>
        /// <param name="topology">The topology to update.</param>
        /// <param name="fidGetter">The FID getter to use.</param>
        /// <param name="bufferSize">The size of the internal ring buffer used to pass the updates to the worker thread.</param>
        [Obsolete("Use the constructor without FID getter.", true)]
        public InitializationWriter(TBConnection connection, DirectDbOperations direct, Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology topology, FidGetter fidGetter, int bufferSize)
        {
            this.topology = topology;
            this.fidGetter = new FidGetterWrapper(this, fidGetter);
            // Don't even try to re-use TBSysProvider to be on the safe side.
            this.connection = new TBConnection(connection.Identifier, false, connection.TBSysConnection);
            this.direct = direct;
            buffer = new SynchronizedQueue<Request>(bufferSize);
            ThreadStart workerThreadStart = Work;
            workerThread = new Thread(workerThreadStart);
            // The barrier publishes the workerThread field before the thread starts, so code
            // reading it elsewhere does not see a stale null.
            Thread.MemoryBarrier(); // force write to "workerThread"
            workerThread.Start();
        }


        /// <summary>
        /// Create a new, empty InitializationWriter
        /// </summary>
        /// <param name="connection">The database connection used for partial updates.</param>
        /// <param name="direct">The class that is used for direct database access.</param>
        /// <param name="topology">The topology to update.</param>
        /// <param name="bufferSize">The size of the internal ring buffer used to pass the updates to the worker thread.</param>
        public InitializationWriter(TBConnection connection, DirectDbOperations direct, Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology topology, int bufferSize)
        {
            this.topology = topology;
            // Don't even try to re-use TBSysProvider to be on the safe side.
            this.connection = new TBConnection(connection.Identifier, false, connection.TBSysConnection);
            // FIDs come from a getter bound to the worker's connection. The wrapper makes sure a
            // database round-trip for FIDs runs on the worker thread.
            fidGetter = new FidGetterWrapper(this, this.connection);
            this.direct = direct;
            buffer = new SynchronizedQueue<Request>(bufferSize);
            ThreadStart workerThreadStart = Work;
            workerThread = new Thread(workerThreadStart);
            Thread.MemoryBarrier(); // force write to "workerThread"
            workerThread.Start();
        }


        /// <summary>
        /// The current number of pending updates.
        /// </summary>
        public int RequestCount
        {
            get
            {
                try
                {
                    // A disposed buffer means the worker has ended. If it failed, its exception is
                    // surfaced to the caller.
                    return buffer.Count;
                }
                catch (ObjectDisposedException)
                {
                    if (workerThreadException != null)
                        throw new DbWriterException(this.topology, workerThreadException);
                    else
                        throw new ObjectDisposedException("ThreadedDirectDbWriter");
                }
            }
        }


        private long jobId = 1;

        /// <summary>
        /// Gets or sets the current Jobs3 job ID. Default: 1
        /// </summary>
        public long JobId
        {
            get { return jobId; }
            private set { jobId = value; }
        }


        private readonly SynchronizedQueue<Request> buffer;
        private readonly System.Threading.Thread workerThread;
        private readonly List<LockedLink> lockedLinks = new List<LockedLink>();
        /// <summary>
        /// The field is volatile because it is written by the worker and read by caller threads
        /// without a lock.
        /// </summary>
        private volatile System.Exception workerThreadException;

        /// <summary>
        /// Locked links are added on the worker thread and read by WaitForCompletion on the
        /// caller's thread, hence the lock.
        /// </summary>
        private void AddLockedLink(long fid, long jobId, JobOperation jobOperation)
        {
            LockedLink lockedLink = new LockedLink(fid, jobId, jobOperation);
            lock (lockedLinks)
                lockedLinks.Add(lockedLink);
        }


        private void Work()
        {
            try
            {
                try
                {
                    connection.OpenSimple();
                    table =
                        connection.GetSchemaInfo().GetTable(topology.ConnectivityClass.Name);

                    List<KeyValuePair<IAttribute, List<Object>>> connsToInsert = new List<KeyValuePair<IAttribute, List<Object>>>();
                    List<KeyValuePair<IAttribute, List<Object>>> connsToUpdate = new List<KeyValuePair<IAttribute, List<Object>>>();
                    // This order fixes the column indexes used by the request classes and by
                    // ExecuteBulkUpdates, which assumes FID sits at index 0.
                    string[] names = { "FID", "FID_FROM", "F_CLASS_ID_FROM", "FID_TO", "F_CLASS_ID_TO", "FLOW" };
                    for (int i = 0; i < names.Length; i++)
                    {
                        IAttribute attr = table.GetAttribute(names[i]);
                        connsToInsert.Add(new KeyValuePair<IAttribute, List<Object>>(attr, new List<Object>()));
                        connsToUpdate.Add(new KeyValuePair<IAttribute, List<Object>>(attr, new List<Object>()));

                        // Deletes need only the key column, so they reuse the FID attribute alone.
                        if (i == 0)
                            connsToDelete = new KeyValuePair<IAttribute, List<Object>>(attr, new List<Object>());
                    }

                    this.connsToInsert = connsToInsert.ToArray();
                    this.connsToUpdate = connsToUpdate.ToArray();

                    // ensure proper setup of branch versioning to enable writes to the support feature classes
                    foreach (FeatureClass supportFeatureClass in this.topology.SupportFeatureClasses)
                    {
                        // Every support feature class is made modifiable in all states on the
                        // worker's connection before any request is processed.
                        direct.SetModifiableInAllStates(this.connection, supportFeatureClass.Name);
                    }
                    // indexes are to be enabled manually by the object creator after successfully creating the topology with option Off
                    direct.SkipDisabledIndexes(connection);
                    // some default value for the jobs3 job might be useful, otherwise triggers will fail for EditDocuments by SDO
                    direct.SetJob(this.connection, 1);

                    Request req;
                    do
                    {
                        req = buffer.Dequeue();
                        // The loop ends only after a DisposeRequest. That request first flushes
                        // all pending batches.
                        req.Perform(this);
                    }
                    while (!req.DisposeBackgroundThread);
                }
                finally
                {
                    try
                    {
                        if (insertCommand != null)
                            insertCommand.Dispose();

                        //Connection must not be used anymore after TBConnection.Close because it might be provided by SDO without lifecycle management by TBConnection.
                        //Accidently reusing of such a possibly closed connection would lead to strange behavior.
                         
                        connection.Close();
                    }
                    finally
                    {
                        connection.Dispose();
                    }
                }
            }
            catch (System.Exception ex)
            {
                // An ObjectDisposedException is not kept as a failure. Callers then get a plain
                // ObjectDisposedException instead of a DbWriterException.
                if (!(ex is ObjectDisposedException))
                    workerThreadException = ex;
            }
            finally
            {
                // The buffer is disposed whatever happens. This is the signal that waiting callers
                // poll to notice that the worker has ended.
                buffer.Dispose();
            }
        }


        private void AddRequest(Request request)
        {
            try
            {
                buffer.Enqueue(request);
            }
            catch (ObjectDisposedException)
            {
                if (workerThreadException != null)
                    throw new DbWriterException(this.topology, workerThreadException);
                else
                    throw new ObjectDisposedException("InitializationWriter");
            }
        }


        private class InsertConnectionRequest : Request
        {
            private readonly LinkData data;

            public InsertConnectionRequest(LinkData data)
            {
                this.data = data;
            }

            public override void Perform(InitializationWriter writer)
            {
                // NOTE: the order of the keys is defined in the constructor of writer
                writer.connsToInsert[0].Value.Add(data.Fid);
                writer.connsToInsert[1].Value.Add(data.FidFrom);
                writer.connsToInsert[2].Value.Add(data.FClassIdFrom);
                writer.connsToInsert[3].Value.Add(data.FidTo);
                writer.connsToInsert[4].Value.Add(data.FClassIdTo);
                writer.connsToInsert[5].Value.Add(data.Flow);

                // Batches run once 200 rows are queued, for example on the 200th AddLink. Smaller
                // remainders wait for a PulseRequest or DisposeRequest.
                if (writer.connsToInsert[0].Value.Count >= bulkCommandLength)
                    writer.ExecuteBulkInserts();
            }


            public override bool DisposeBackgroundThread
            {
                get { return false; }
            }
        }
        

        private class UpdateConnectionRequest : Request
        {
            private readonly LinkData data;

            public UpdateConnectionRequest(LinkData data)
            {
                this.data = data;
            }

            public override void Perform(InitializationWriter writer)
            {
                // NOTE: the order of the keys is defined in the constructor of writer
                writer.connsToUpdate[0].Value.Add(data.Fid);
                writer.connsToUpdate[1].Value.Add(data.FidFrom);
                writer.connsToUpdate[2].Value.Add(data.FClassIdFrom);
                writer.connsToUpdate[3].Value.Add(data.FidTo);
                writer.connsToUpdate[4].Value.Add(data.FClassIdTo);
                writer.connsToUpdate[5].Value.Add(data.Flow);

                if (writer.connsToUpdate[0].Value.Count >= bulkCommandLength)
                    writer.ExecuteBulkUpdates();
            }


            public override bool DisposeBackgroundThread
            {
                get { return false; }
            }
        }
        
        private class DeleteConnectionRequest : Request
        {
            private readonly long fid;

            public DeleteConnectionRequest(long fid)
            {
                this.fid = fid;
            }

            public override void Perform(InitializationWriter writer)
            {
                writer.connsToDelete.Value.Add(fid);

                if (writer.connsToDelete.Value.Count >= bulkCommandLength)
                    writer.ExecuteBulkDeletes();
            }


            public override bool DisposeBackgroundThread
            {
                get { return false; } 
            }
        }

        private class SetJobRequest : Request
        {
            private readonly long jobId;

            public SetJobRequest(long jobId)
            {
                this.jobId = jobId;
            }

            public override void Perform(InitializationWriter writer)
            {
                writer.direct.SetJob(writer.connection, this.jobId);
                writer.JobId = this.jobId;
            }


            public override bool DisposeBackgroundThread
            {
                get { return false; }
            }
        }

        private class PulseRequest : Request
        {
            private readonly Object toPulse;

            public PulseRequest(Object toPulse)
            {
                this.toPulse = toPulse;
            }

            public override void Perform(InitializationWriter writer)
            {
                // Execute any pending instructions to guarantee that the 
                // effects of all previous updates are visible.
                writer.ExecuteBulkInserts();
                writer.ExecuteBulkUpdates();
                writer.ExecuteBulkDeletes();

                lock (toPulse)
                    Monitor.PulseAll(toPulse);
            }


            public override bool DisposeBackgroundThread
            {
                get { return false; }
            }
        }


        private class DisposeRequest : Request
        {
            public DisposeRequest()
            {}

            public override void Perform(InitializationWriter writer)
            {
                // Execute any pending instructions to guarantee that the 
                // effects of all previous updates are visible.
                writer.ExecuteBulkInserts();
                writer.ExecuteBulkUpdates();
                writer.ExecuteBulkDeletes();
            }


            public override Boolean DisposeBackgroundThread
            {
                get { return true; }
            }
        }


        private class CallbackRequest : Request
        {
            private readonly Action callback;

            public CallbackRequest(Action callback)
            {
                this.callback = callback;
            }

            public override void Perform(InitializationWriter writer)
            {
                callback();
            }


            public override Boolean DisposeBackgroundThread
            {
                get { return false; }
            }
        }


        private IInsertCommand insertCommand;


        private void ExecuteBulkInserts()
        {
            // All six column lists grow together in one Perform call, so checking the FID list
            // tells whether the batch is empty.
            if (connsToInsert[0].Value.Count == 0)
                return;

            IAttribute[] attributes = new IAttribute[connsToInsert.Length];
            object[][] insertValues = new object[connsToInsert.Length][];

            for (int i = 0; i < connsToInsert.Length; i++)
            {
                attributes[i] = connsToInsert[i].Key;
                insertValues[i] = connsToInsert[i].Value.ToArray();
                // The lists are cleared after copying so the next batch starts empty. This happens
                // before the database call, so a failed batch is not retried.
                connsToInsert[i].Value.Clear();
            }

            ITable table = attributes[0].Table;
            // The insert command is prepared once on first use and reused for every batch. It is
            // disposed in Work before the connection closes.
            insertCommand = insertCommand ?? table.PrepareInsert();
            table.InsertBulk(attributes, insertValues, insertCommand);
        }

        private void ExecuteBulkUpdates()
        {
            if (connsToUpdate[0].Value.Count == 0)
                return;

            // FID is left out of the SET list because it serves as the key in the WHERE condition.
            // Six columns give five updated attributes, shifted down by one index.
            IAttribute[] attributes = new IAttribute[connsToUpdate.Length - 1];
            object[][] updateValues = new object[connsToUpdate.Length - 1][];

            for (int i = 1; i < connsToUpdate.Length; i++)
            {
                attributes[i - 1] = connsToUpdate[i].Key;
                updateValues[i - 1] = connsToUpdate[i].Value.ToArray();
                connsToUpdate[i].Value.Clear();
            }

            IAttribute pKey = connsToUpdate[0].Key;

            // prepare where condition
            List<Object> pkValues = connsToUpdate[0].Value;
            ISqlBuilder sqlBuilder = Factory.GetInstance(connection).CreateSqlBuilder(connection);
            DataParameter usedPk;
            // The condition is built for one key value only. Its parameter is then given an array
            // of all pending keys, so one statement runs once per key. For example, 3 pending FIDs
            // make usedPk.Value an object[3].
            string condition = sqlBuilder.BuildSingleCondition(pKey.Name, pKey.DbDataType, pkValues[0], "id", new Autodesk.Map.IM.Tools.Delegates.Lazy<IAttribute>(() => pKey), out usedPk);

            var usedParameters = new Object[pkValues.Count];
            // Slot 0 reuses the value BuildSingleCondition already bound. The remaining keys are
            // converted the same way, so all array entries share one binding type.
            usedParameters[0] = usedPk.Value;
            for (int i = 1; i < usedParameters.Length; i++)
            {
                usedParameters[i] = sqlBuilder.GetParameterBindingValue(pkValues[i], pKey.DbDataType, new Autodesk.Map.IM.Tools.Delegates.Lazy<IAttribute>(() => pKey));
            }
            usedPk.Value = usedParameters;
            pkValues.Clear();

            //perform bulk update
            try
            {
                pKey.Table.UpdateBulk(attributes, updateValues, condition, new[] { usedPk });
            }
            catch (FeatureLockedException)
            {
                //If only one parameter was used for the update statement this means only one connection should have been updated and this link seems to be locked.
                if(usedParameters.Length>0)
                    AddLockedLink(Convert.ToInt64(usedParameters[0]), JobId, JobOperation.Updated);
            }
            catch(BulkStatementFailedException bulkError)
            {
                //if any exception of the bulk execution is not lock related the method will answer with false
                if(!LockedExceptions(bulkError, usedParameters, JobOperation.Updated))
                    throw;
            }

        }


        protected bool LockedExceptions(BulkStatementFailedException ex, Object[] fids, JobOperation jobOperation)
        {
            bool onlyLockProblems = true;
            for (int bulkIndex = 0; bulkIndex < ex.ErrorCount; bulkIndex++)
            {
                KeyValuePair<int, System.Exception> errorDetailAtBulkIndex = ex[bulkIndex];
                FeatureLockedException lockedException = errorDetailAtBulkIndex.Value as FeatureLockedException;
                if (lockedException != null)
                {
                    int indexInBulk = errorDetailAtBulkIndex.Key;
                    // The bulk error key is a position in the statement's value array. It maps
                    // back to the FID passed at that same position.
                    long fid = Convert.ToInt64(fids[indexInBulk]);
                    AddLockedLink(fid, JobId, jobOperation);
                }
                else
                {
                    onlyLockProblems = false;
                }
            }
            // This is true when every failing row failed on a lock, including when there are no
            // errors at all. The caller then treats the batch as done and only reports the locked
            // links.
            return onlyLockProblems;
        }

        private void ExecuteBulkDeletes()
        {
            if (connsToDelete.Value.Count == 0)
                return;

            IAttribute pKey = connsToDelete.Key;

            // prepare where condition
            List<Object> pkValues = connsToDelete.Value;
            ISqlBuilder sqlBuilder = Factory.GetInstance(connection).CreateSqlBuilder(connection);
            DataParameter usedPk;
            string condition = sqlBuilder.BuildSingleCondition(pKey.Name, pKey.DbDataType, pkValues[0], "id", new Autodesk.Map.IM.Tools.Delegates.Lazy<IAttribute>(() => pKey), out usedPk);

            var parameters = new Object[pkValues.Count];
            parameters[0] = usedPk.Value;
            for (int i = 1; i < parameters.Length; i++)
            {
                parameters[i] = sqlBuilder.GetParameterBindingValue(pkValues[i], pKey.DbDataType, new Autodesk.Map.IM.Tools.Delegates.Lazy<IAttribute>(() => pKey));
            }
            usedPk.Value = parameters;
            pkValues.Clear();

            //perform bulk deletion
            try
            {
                pKey.Table.DeleteBulk(condition, new[] { usedPk });
            }
            catch (FeatureLockedException)
            {
                //If only one parameter was used for the delete statement this means only one connection should have been deleted and this link seems to be locked.
                if (parameters.Length > 0)
                    AddLockedLink(Convert.ToInt64(parameters[0]), JobId, JobOperation.Updated);
            }
            catch (BulkStatementFailedException bulkError)
            {
                //if any exception of the bulk execution is not lock related the method will answer with false
                if (!LockedExceptions(bulkError, parameters, JobOperation.Updated))
                    throw;
            }
        }


        private ITable table;
        

        #region IDbWriter Members
        

        public void AddLink(LinkData data)
        {
            AddRequest( new InsertConnectionRequest(data) );
        }


        public void UpdateLink(LinkData data)
        {
            AddRequest( new UpdateConnectionRequest(data) );
        }
        

        public void DeleteLink(long fid)
        {
            AddRequest( new DeleteConnectionRequest(fid) );
        }


        public void SetJob(long jobId)
        {
            AddRequest( new SetJobRequest(jobId) );
        }
        

        public void WaitForCompletion()
        {
            Object pulseLock = new object();
            // The lock is held before the PulseRequest is queued. The worker's PulseAll needs this
            // lock, so it cannot happen before Wait releases it, and the pulse is not lost.
            lock (pulseLock)
            {
                AddRequest(new PulseRequest(pulseLock));
                while (true)
                {
                    // The wait is limited to one second so that a dead worker is noticed instead
                    // of blocking forever.
                    bool waitResult = Monitor.Wait(pulseLock, 1000);
                    if (waitResult)
                        break;

                    // if the worker tread crashed, Wait() will never come to 
                    // an end, so we have to check whether the worker thread is 
                    // still alive.
                    if (buffer.IsDisposed)
                    {
                        if (workerThreadException != null)
                            throw new DbWriterException(this.topology, workerThreadException);
                        else
                            throw new ObjectDisposedException("ThreadedDirectDbWriter");
                    }
                }
            }


            // This is checked after the pulse, so every batch queued before this call has run. The
            // list is cleared so each call reports only links found since the previous one.
            if (lockedLinks.Count > 0)
            {
                List<LockedLink> lockedLinksClone = new List<LockedLink>(this.lockedLinks);
                lockedLinks.Clear();
                throw new LinksLockedException(lockedLinksClone);
            }
        }
        

        public FidGetter FidGetter
        {
            get { return fidGetter; }
        }


        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
        }
        

        protected virtual void Dispose(Boolean disposing)
        {
            // A buffer that is already disposed means the worker is gone, and there is nothing to
            // flush.
            if (!buffer.IsDisposed)
            {
                try
                {
                    // BUGFIX TSDbConnectionScope allows the execution of arbitrary commands after TBConnection.Dispose()
                    AddRequest(new DisposeRequest());
                    // This blocks until the worker has flushed, closed its connection and disposed
                    // the buffer. After that, no command runs on a disposed connection.
                    this.buffer.WaitForDisposal();
                }
                catch (ObjectDisposedException)
                {
                }
            }

        }

        #endregion


        private KeyValuePair<IAttribute, List<Object>>[] connsToInsert;

        private KeyValuePair<IAttribute, List<Object>>[] connsToUpdate;

        private KeyValuePair<IAttribute, List<Object>> connsToDelete;

        private const int bulkCommandLength = 200;

        private class FidGetterWrapper : FidGetter
        {
            private readonly InitializationWriter writer;
            private readonly FidGetter innerFidGetter;
            private readonly Boolean disposeInnerFidGetter;

            public FidGetterWrapper(InitializationWriter writer, TBConnection connection)
            {
                this.writer = writer;
                innerFidGetter = Create(connection);
                disposeInnerFidGetter = true;
            }

            public FidGetterWrapper(InitializationWriter writer, FidGetter fidGetter)
            {
                this.writer = writer;
                innerFidGetter = fidGetter;
                disposeInnerFidGetter = false;
            }

            [DelegationMethod]
            public override Int32 AutoReserveAmount
            {
                get { return innerFidGetter.AutoReserveAmount; }
                set { innerFidGetter.AutoReserveAmount = value; }
            }


            public override Int64 NextFid
            {
                get
                {
                    // FIDs already held in memory are served on the calling thread without
                    // touching the connection.
                    if (innerFidGetter.FidsInMemory)
                        return innerFidGetter.NextFid;

                    Object nextFidLockObject = new Object();
                    Int64? nextFid = null;

                    var fidAction = new Action(() =>
                                                {
                                                    lock (nextFidLockObject)
                                                    {
                                                        nextFid = innerFidGetter.NextFid;
                                                        Monitor.PulseAll(nextFidLockObject);
                                                    }
                                                });

                    // The callback is queued behind all earlier requests, so the FID lookup runs
                    // on the worker's connection and in order.
                    this.writer.AddRequest(new CallbackRequest(fidAction));
                    lock (nextFidLockObject)
                    {
                        // The callback may already have run before this lock is taken, because it
                        // is queued first. The HasValue check covers that case, so no pulse is
                        // needed then.
                        while (!nextFid.HasValue)
                        {
                            bool waitResult = Monitor.Wait(nextFidLockObject, 1000);
                            if (waitResult)
                                break;

                            // if the worker tread crashed, Wait() will never come to 
                            // an end, so we have to check whether the worker thread is 
                            // still alive.
                            try
                            {
                                // A disposed buffer means the worker ended without running the
                                // callback, so waiting further would never finish.
                                if (this.writer.buffer.IsDisposed)
                                    throw new ObjectDisposedException("InitializationWriter");
                            }
                            catch (Autodesk.Map.IM.Exception.BackgroundThreadException ex)
                            {
                                throw new DbWriterException(this.writer.topology, ex);
                            }
                        }

                        return nextFid.Value;
                    }
                }
            }


            [DelegationMethod]
            public override void ReserveFids(Int32 amount)
            {
                innerFidGetter.ReserveFids(amount);
            }


            [DelegationMethod]
            public override Boolean FidsInMemory
            {
                get { return innerFidGetter.FidsInMemory; }
            }


            [DelegationMethod]
            protected override void Dispose(Boolean disposing)
            {
                if (disposing)
                {
                    // The inner getter is disposed only when this wrapper created it from the
                    // connection. A getter passed in stays owned by the caller.
                    if (disposeInnerFidGetter)
                        innerFidGetter.Dispose();
                }
            }
        }
    }
}
