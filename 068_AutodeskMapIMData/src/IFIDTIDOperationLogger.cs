using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Collections.Generic.Comparers;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data
{
    /// <summary>
    /// Records one consolidated operation per FID for features inserted, updated or deleted on a
    /// transaction's TBConnection. Handlers on the connection's feature events call AddInsert,
    /// AddUpdate or AddDelete. Each of these merges the event with any entry already stored for
    /// that FID, under a lock, and stamps it with a rising index. Nested transactions chain
    /// loggers: a new inner logger detaches the outer one's handlers. On Dispose it reattaches them
    /// and, unless the transaction was rolled back, replays its entries into the outer logger,
    /// newest first.
    /// </summary>
    internal class FIDTIDOperationLogger : IDisposable
    {
        #region private readonly members

        /// <summary>
        /// Keyed by FID alone; an entry keeps the TID of the first event recorded for its FID.
        /// </summary>
        private readonly BTree<long, FidTidOperation> operationFidTid = new BTree<long, FidTidOperation>(Int64Comparer.Instance);
        /// <summary>
        /// Guards the tree and the index counter, which change together in each Add method.
        /// </summary>
        private readonly object operationFidTidLock = new object();

        #endregion


        #region constructors

        /// <summary>
        /// For a nested transaction: the outer logger stops listening, without reattaching its own
        /// outer, so only this logger receives events until Dispose.
        /// </summary>
        public FIDTIDOperationLogger([NotNull] Autodesk.Map.IM.Data.Provider.Transaction transaction, [NotNull] FIDTIDOperationLogger outerLogger)
        {
            if (transaction == null)
            {
                throw new ArgumentNullException("transaction");
            }
            if (outerLogger == null)
            {
                throw new ArgumentNullException("outerLogger");
            }
            this.Transaction = transaction;
            if (!(transaction.Connection is TBConnection))
            {
                throw new ArgumentException("Transaction is not related with a TBConnection");
            }
            this.OuterLogger = outerLogger;
            //detach outer logger handlers
            OuterLogger.DetachHandlers(false);
            // Must run after Transaction is assigned, because the Connection property casts
            // Transaction.Connection.
            this.AttachHandlers();
        }

        public FIDTIDOperationLogger(Autodesk.Map.IM.Data.Provider.Transaction transaction)
        {
            if (transaction == null)
                throw new ArgumentNullException("transaction");

            this.Transaction = transaction;

            if (!(transaction.Connection is TBConnection))
                throw new ArgumentException("Transaction is not related with a TBConnection");
            
            this.AttachHandlers();
        }

        /// <summary>
        /// Empty finalizer; Dispose calls GC.SuppressFinalize, so a disposed logger skips it.
        /// </summary>
        ~FIDTIDOperationLogger()
        {
        }

        #endregion constructors


        #region Handlers

        public void AttachHandlers()
        {
            // The attached flag keeps handlers from being subscribed twice; otherwise each event
            // would be merged twice and consume extra indices.
            if (attached)
            {
                return;
            }
            Connection.FeatureInserted += OnConnectionOnFeatureInserted;
            Connection.FeatureUpdated  += OnConnectionOnFeatureUpdated;
            Connection.FeatureDeleted  += OnConnectionOnFeatureDeleted;
            attached = true;
        }

        public void DetachHandlers()
        {
            // The public path also restores the outer logger's handlers; the private overload with
            // false is used only by the nested constructor.
            DetachHandlers(true);
        }

        private void DetachHandlers(bool attachOuterLoggerHandlers)
        {
            if (!attached)
            {
                return;
            }
            attached = false;
            Connection.FeatureInserted -= OnConnectionOnFeatureInserted;
            Connection.FeatureUpdated  -= OnConnectionOnFeatureUpdated;
            Connection.FeatureDeleted  -= OnConnectionOnFeatureDeleted;

            if (OuterLogger != null && attachOuterLoggerHandlers)
            {
                OuterLogger.AttachHandlers();
            }
        }

        /// <summary>
        /// Used for replay from an inner logger, so replayed entries go through the same merge
        /// rules as live events. Unknown operation values throw.
        /// </summary>
        private void Add(FidTidOperation fidTidOperation)
        {
            switch (fidTidOperation.DBOperation)
            {
                case DBOperation.Update:
                    this.AddUpdate(fidTidOperation.FID, fidTidOperation.TID);
                    break;

                case DBOperation.Insert:
                    AddInsert(fidTidOperation.FID, fidTidOperation.TID);
                    break;

                case DBOperation.Delete:
                    AddDelete(fidTidOperation.FID, fidTidOperation.TID);
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private void OnConnectionOnFeatureDeleted(object sender, Map.IM.Events.FidEventArgs args)
        {
            AddDelete(args.FID, args.FeatureClass.ID);
        }

        private void AddDelete(long fid, long featureClassID)
        {
            lock (operationFidTidLock)
            {
                FidTidOperation fidTidOperation;
                // Merge rules for a delete: Insert then Delete removes the entry, so the feature
                // never shows; Update then Delete becomes Delete with a fresh index; a repeated
                // Delete is ignored.
                if (operationFidTid.TryGetValue(fid, out fidTidOperation)) //Duplicate found
                {
                    switch (fidTidOperation.DBOperation)
                    {
                        case DBOperation.Insert:
                            operationFidTid.Remove(fid);
                            break;

                        case DBOperation.Update:
                            fidTidOperation.DBOperation = DBOperation.Delete;
                            fidTidOperation.Index = this.index++;
                            break;

                        case DBOperation.Delete:
                            break;

                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                    return;
                }

                // A new entry takes the current index, and the counter then advances by one.
                fidTidOperation = new FidTidOperation(fid, featureClassID, DBOperation.Delete, index++);
                operationFidTid.Add(fidTidOperation.FID, fidTidOperation);
            }
        }

        private void OnConnectionOnFeatureUpdated(object sender, Map.IM.Events.FeatureEventArgs args)
        {
            AddUpdate(args.FID, args.FeatureClass.ID);
        }

        private void AddUpdate(long fid, long featureClassID)
        {
            lock (operationFidTidLock)
            {
                FidTidOperation fidTidOperation;
                // Merge rules for an update: a repeated Update only refreshes the index. After an
                // Insert the entry stays an Insert with its old index, and after a Delete the
                // update is ignored.
                if (operationFidTid.TryGetValue(fid, out fidTidOperation)) //Duplicate found
                {
                    switch (fidTidOperation.DBOperation)
                    {
                        case DBOperation.Update:
                            fidTidOperation.Index = this.index++;
                            break;

                        case DBOperation.Insert:
                        case DBOperation.Delete:
                            break;

                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                    return;
                }

                fidTidOperation = new FidTidOperation(fid, featureClassID, DBOperation.Update, index++);
                operationFidTid.Add(fidTidOperation.FID, fidTidOperation);
            }
        }

        private void OnConnectionOnFeatureInserted(object sender, Map.IM.Events.FeatureEventArgs args)
        {
            AddInsert(args.FID, args.FeatureClass.ID);
        }

        private void AddInsert(long fid, long featureClassID)
        {
            lock (operationFidTidLock)
            {
                FidTidOperation fidTidOperation;
                // Merge rules for an insert: Delete then Insert of the same FID becomes Update
                // with a fresh index, since the row existed before and exists after. An existing
                // Insert or Update is left as is.
                if (operationFidTid.TryGetValue(fid, out fidTidOperation)) //Duplicate found
                {
                    DBOperation op = fidTidOperation.DBOperation;
                    switch (op)
                    {
                        case DBOperation.Insert:
                        case DBOperation.Update:
                            break;

                        case DBOperation.Delete:
                            fidTidOperation.DBOperation = DBOperation.Update;
                            fidTidOperation.Index = this.index++;
                            break;

                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                    return;
                }

                fidTidOperation = new FidTidOperation(fid, featureClassID, DBOperation.Insert, index++);
                operationFidTid.Add(fidTidOperation.FID, fidTidOperation);
            }
        }

        #endregion Handlers


        #region Properties


        /// <summary>
        /// Gets or sets true when the transaction was rolled back.
        /// The flag is used for proper transfer of the DBFIN operations to the outer FIDTIDOperationLogger on Dispose.
        /// </summary>
        public bool TransactionRolledBack { get; set; }


        /// <summary>
        /// Gets Transaction to which the logger is attached.
        /// </summary>
        public Autodesk.Map.IM.Data.Provider.Transaction Transaction { get; private set; }


        /// <summary>
        /// Gets an outer logger registered when the transaction started.
        /// </summary>
        public FIDTIDOperationLogger OuterLogger { get; private set; }


        public TBConnection Connection
        {
            get { return (TBConnection)Transaction.Connection; }
        }

        /// <summary>
        /// Sorts by Index, highest first, on each enumeration, so the most recently touched FIDs
        /// come first.
        /// </summary>
        public IEnumerable<FidTidOperation> OperationFidTid
        {
            get { return operationFidTid.Values.OrderByDescending(entry => entry.Index); }
        }

        #endregion Properties


        #region IDisposable implementation

        protected bool Disposed { get; private set; }

        /// <summary>
        /// Runs once. It detaches this logger's handlers, and the outer logger's are reattached,
        /// before any replay. On rollback the recorded entries are simply dropped.
        /// </summary>
        public void Dispose()
        {
            // don't dispose more than once
            if (Disposed) { return; }
            Disposed = true;

            this.DetachHandlers();

            //move down one level if the transaction was not rolled back
            if (OuterLogger != null && !TransactionRolledBack)
            {
                foreach (FidTidOperation entry in OperationFidTid)
                {
                    // The outer logger merges each entry with its own, e.g. an outer Insert plus
                    // an inner Delete removes that FID from the outer logger.
                    OuterLogger.Add(entry);
                }
            }
            GC.SuppressFinalize(this);
        }

        #endregion IDisposable

        #region private fields
        private bool attached;
        /// <summary>
        /// Increases with each stamp, so a higher Index means a more recent change; it is only
        /// changed under operationFidTidLock.
        /// </summary>
        private long index;
        #endregion
    }

    /// <summary>
    /// Store consolidated operation for tables and featureclasses,
    /// All operations related to fid/tid pair are merged to one operation
    /// Insert is the base, Update then modifies inserted value, delete then delete inserted feature.
    /// </summary>
    internal class FidTidOperation
    {
        #region public members
        
        /// <summary>
        /// DBOperation and Index have public setters so the merge rules can change an entry in
        /// place inside the tree.
        /// </summary>
        internal FidTidOperation(long fid, long tid, DBOperation dbOperation, long index)
        {
            FID = fid;
            TID = tid;
            this.DBOperation = dbOperation;
            this.Index = index;
        }

        public long FID { get; private set; }

        public long TID { get; private set; }

        public DBOperation DBOperation { get; set; }

        public long Index { get; set; }
        #endregion
    }
}
