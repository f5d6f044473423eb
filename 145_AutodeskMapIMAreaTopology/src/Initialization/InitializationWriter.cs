/*
 * Buffers area-topology writes for polygons, error polygons, islands, edges, centroid mappings and
 * centroids as request objects. Callers enqueue these requests, and a single background consumer
 * performs them against its own database connection. Each write method builds a Request and hands
 * it to the producer-consumer queue through AddRequest; most requests create their Feature on the
 * caller's thread. The consumer loop in Work opens the connection, prepares column-wise buffers
 * per table, then performs requests in queue order until a DisposeRequest arrives. Buffered rows
 * are written as bulk inserts, array-bound updates and IN-list deletes when a buffer fills, on
 * WaitForCompletion and at shutdown. FID lookups that need the database are also routed through
 * the queue by FidGetterWrapper.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using Autodesk.Map.IM.AreaTopology.Data;
using Autodesk.Map.IM.AreaTopology.Writer;
using FidGetter = Autodesk.Map.IM.Data.DAL.FidGetter;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Provider.Common;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.Tools.Threading;

namespace Autodesk.Map.IM.AreaTopology.Initialization
{
    /// <summary>
    /// Callers may enqueue from their own thread. The column buffers and insert commands are
    /// touched only from requests performed on the consumer thread that runs Work.
    /// </summary>
    public class InitializationWriter : IDbWriter
    {
        /// <summary>
        /// Separate connection built in the constructor from the caller's identifier and system
        /// connection. Work opens, closes and disposes it, then sets it to null.
        /// </summary>
        private TBConnection connection;
        /// <summary>
        /// Used on the consumer thread to mark support classes modifiable, skip disabled indexes
        /// and set the current job.
        /// </summary>
        private readonly DirectDbOperations direct;
        private readonly Autodesk.Map.IM.Data.Doc.Topologies.AreaTopology topology;
        
        private readonly Tolerance tolerance;
        private readonly FidGetter fidGetter;
        /// <summary>
        /// Queue between callers and the single consumer started in the constructor. It is null
        /// after Dispose, which WaitForCompletion and NextFid treat as a disposed writer.
        /// </summary>
        private ProducerConsumer<Request> pc;
        /// <summary>
        /// Producer side used by AddRequest. WaitAndStopBackgroundThread disposes it and sets it to
        /// null after enqueuing the last request, so later enqueuing fails.
        /// </summary>
        private ProducerCallback<Request> producerCallback;
        
        /// <summary>
        /// Number of buffered rows in one table that triggers a flush. A full insert buffer flushes
        /// only its own table, while a full update or delete buffer flushes every table.
        /// </summary>
        private const int bulkCommandLength = 200;

        private ISchemaInfo schemaInfo;
        /// <summary>
        /// Column-wise buffers, one set per table. Each pair holds an attribute and its pending
        /// values, one value per buffered row, with FID first. Update arrays use the FID entry as
        /// the key of the WHERE condition, and delete pairs hold FIDs only.
        /// </summary>
        private KeyValuePair<IAttribute, List<object>>[] polygonsToInsert;
        private KeyValuePair<IAttribute, List<object>>[] polygonsToUpdate;
        private KeyValuePair<IAttribute, List<object>> polygonsToDelete;
        
        private KeyValuePair<IAttribute, List<object>>[] errorPolygonsToInsert;
        private KeyValuePair<IAttribute, List<object>>[] errorPolygonsToUpdate;
        private KeyValuePair<IAttribute, List<object>> errorPolygonsToDelete;
        
        private KeyValuePair<IAttribute, List<object>>[] islandsToInsert;
        private KeyValuePair<IAttribute, List<object>>[] islandsToUpdate;
        private KeyValuePair<IAttribute, List<object>> islandsToDelete;
        
        private KeyValuePair<IAttribute, List<object>>[] edgesToInsert;
        private KeyValuePair<IAttribute, List<object>>[] edgesToUpdate;
        private KeyValuePair<IAttribute, List<object>> edgesToDelete;
        
        private KeyValuePair<IAttribute, List<object>>[] tcensToInsert;
        private KeyValuePair<IAttribute, List<object>>[] tcensToUpdate;
        private KeyValuePair<IAttribute, List<object>> tcensToDelete;

        /// <summary>
        /// Prepared insert commands, one per table. ExecuteBulkInsert creates each on that table's
        /// first flush, later flushes reuse it, and Work disposes it at the end.
        /// </summary>
        private IInsertCommand polygonInsertCommand;
        private IInsertCommand errorPolygonInsertCommand;
        private IInsertCommand islandInsertCommand;
        private IInsertCommand edgeInsertCommand;
        private IInsertCommand tcenInsertCommand;


        /// <summary>
        /// Centroids have only an insert buffer; Work discards the update and delete lists built
        /// for that class.
        /// </summary>
        private KeyValuePair<IAttribute, List<object>>[] centroidsToCreate;
        private IInsertCommand centroidInsertCommand;

        /// <summary>
        /// Marked obsolete as an error, so calls to it do not compile. It wraps the given FID
        /// getter without taking ownership of it.
        /// </summary>
        [Obsolete("Use the constructor without FID getter.", true)]
        public InitializationWriter(TBConnection connection, DirectDbOperations direct, Autodesk.Map.IM.Data.Doc.Topologies.AreaTopology topology, Tolerance tolerance,
                                    FidGetter fidGetter, int bufferSize)
        {
            this.topology = topology;
            this.tolerance = tolerance;
            this.fidGetter = new FidGetterWrapper(this, fidGetter);
            this.connection = new TBConnection(connection.Identifier, false, connection.TBSysConnection);
            this.direct = direct;
            // The consumer starts at once and runs its setup in Work while callers may already
            // enqueue. Requests wait in the queue until that setup has finished.
            pc = new ProducerConsumer<Request>(bufferSize);
            producerCallback = pc.CreateProducerCallback();
            pc.RunConsumerInBackgroundThread(Work, null);
        }

        public InitializationWriter(TBConnection connection, DirectDbOperations direct, Autodesk.Map.IM.Data.Doc.Topologies.AreaTopology topology, Tolerance tolerance,
                                    int bufferSize)
        {
            this.topology = topology;
            this.tolerance = tolerance;
            // The connection copy must exist before the FID getter wrapper is built, because the
            // wrapper creates its inner getter on this connection and owns it.
            this.connection = new TBConnection(connection.Identifier, false, connection.TBSysConnection);
            this.direct = direct;
            this.fidGetter = new FidGetterWrapper(this, this.connection);
            pc = new ProducerConsumer<Request>(bufferSize);
            producerCallback = pc.CreateProducerCallback();
            pc.RunConsumerInBackgroundThread(Work, null);
        }

        /// <summary>
        /// The centroid feature and its geometry are built on the calling thread; the row is only
        /// buffered when the consumer performs the request.
        /// </summary>
        internal void CreateCentroid(CentroidTcen centroid)
        {
            Request request = new CreateCentroidRequest(this, centroid);
            AddRequest(request);
        }
        
        /// <summary>
        /// A null feature throws ArgumentNullException on the calling thread, before anything is
        /// queued and without DbWriterException wrapping.
        /// </summary>
        internal void AddErrorPolygon(Feature errorFeature)
        {
            Request request = new InsertErrorPolygonRequest(errorFeature);
            AddRequest(request);
        }

        /// <summary>
        /// Converts the polygon through the ring cache and creates its features immediately. This
        /// may also set the polygon's FidTser to the FID of a newly created error polygon.
        /// </summary>
        internal void AddPolygon(Polygon polygon, WeakReferenceHashMap<Ring, Line2D> cache)
        {
            Request request = new InsertPolygonRequest(this, polygon, cache);
            AddRequest(request);
        }

        /// <summary>
        /// Builds the update features immediately. Before queuing, the polygon's FidTser is reset
        /// to null or set to the new error polygon FID.
        /// </summary>
        internal void UpdatePolygon(Polygon polygon, WeakReferenceHashMap<Ring, Line2D> cache)
        {
            Request request = new UpdatePolygonRequest(this, polygon, cache);
            AddRequest(request);
        }
        
        /// <summary>
        /// Queues a final flush, closes the producer side and blocks until Work has returned. The
        /// DisposeRequest must be queued before the producer callback is disposed, because
        /// AddRequest needs that callback.
        /// </summary>
        internal void WaitAndStopBackgroundThread()
        {
            AddRequest(new DisposeRequest());
            producerCallback.Dispose();
            producerCallback = null;
            pc.WaitForConsumers();
        }

        /// <summary>
        /// Runs on the background thread for the writer's lifetime. Setup order matters: schemaInfo
        /// must be loaded before CreateEmptyLists, which looks up each class's table in it.
        /// </summary>
        private void Work(ConsumerCallback<Request> callback, object dummy)
        {
            this.connection.OpenSimple();
            schemaInfo = this.connection.GetSchemaInfo();
            CreateEmptyLists(this.topology.PolygonClass, out polygonsToInsert, out this.polygonsToUpdate, out this.polygonsToDelete);
            CreateEmptyLists(this.topology.ErrorPolygonClass, out errorPolygonsToInsert, out errorPolygonsToUpdate, out errorPolygonsToDelete);
            CreateEmptyLists(this.topology.IslandClass, out islandsToInsert, out islandsToUpdate, out islandsToDelete);
            CreateEmptyLists(this.topology.EdgeClass, out edgesToInsert, out edgesToUpdate, out edgesToDelete);
            CreateEmptyLists(this.topology.CentroidMappingClass, out tcensToInsert, out tcensToUpdate, out tcensToDelete);
            CreateEmptyLists(this.topology.CentroidClass, out centroidsToCreate, out _, out _);
            Request dummyRequest = default(Request);
            try
            {
                // Before any row is written, each support feature class is made modifiable in all
                // states and disabled indexes are skipped. Job 1 stays current until a
                // SetJobRequest changes it.
                foreach (var fc in this.topology.SupportFeatureClasses)
                {
                    this.direct.SetModifiableInAllStates(this.connection, fc.Name);
                }
                this.direct.SkipDisabledIndexes(this.connection);
                this.direct.SetJob(this.connection, 1);
                // The DisposeRequest is performed, flushing the buffers, before the loop tests its
                // flag. An exception from Consume or Perform leaves the loop and still reaches the
                // cleanup below.
                do
                {
                    callback.Consume(out dummyRequest);
                    dummyRequest.Perform(this);
                }
                while (!dummyRequest.DisposeBackgroundThread);
            }
            finally
            {
                // Insert commands exist only for tables that were flushed at least once, hence the
                // null checks.
                if (polygonInsertCommand != null)
                {
                    polygonInsertCommand.Dispose();
                }
                if (errorPolygonInsertCommand != null)
                {
                    errorPolygonInsertCommand.Dispose();
                }
                if (islandInsertCommand != null)
                {
                    islandInsertCommand.Dispose();
                }
                if (edgeInsertCommand != null)
                {
                    edgeInsertCommand.Dispose();
                }
                if (tcenInsertCommand != null)
                {
                    tcenInsertCommand.Dispose();
                }
                if (centroidInsertCommand != null)
                {
                    centroidInsertCommand.Dispose();
                }
                // The connection is disposed and set to null even if Close throws.
                try
                {
                    this.connection.Close();
                }
                finally
                {
                    this.connection.Dispose();
                    this.connection = null;
                }
            }
        }

        /// <summary>
        /// Builds one empty value list per table column for insert and update, skipping JOB_VERSION
        /// and moving FID to index 0. The flush code relies on index 0 as the row count and the
        /// update key. Example: columns GEOM, FID, AREA, JOB_VERSION become FID, GEOM, AREA. Throws
        /// ArgumentOutOfRangeException if the class has no table in the schema.
        /// </summary>
        private void CreateEmptyLists(FeatureClass fc,
                                      out KeyValuePair<IAttribute, List<object>>[] insert,
                                      out KeyValuePair<IAttribute, List<object>>[] update,
                                      out KeyValuePair<IAttribute, List<object>> delete)
        {
            ITable table;
            if (!this.schemaInfo.TryGetTable(fc.Name, out table))
            {
                throw new ArgumentOutOfRangeException("fc");
            }
            List<KeyValuePair<IAttribute, List<object>>> insertList = new List<KeyValuePair<IAttribute, List<object>>>();
            List<KeyValuePair<IAttribute, List<object>>> updateList = new List<KeyValuePair<IAttribute, List<object>>>();
            // Stays the default pair when the table has no FID column.
            delete = default(KeyValuePair<IAttribute, List<object>>);
            foreach (var attr in table.Attributes)
            {
                if (0 == string.Compare(attr.Name, "JOB_VERSION", StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                if (0 == string.Compare(attr.Name, "FID", StringComparison.OrdinalIgnoreCase))
                {
                    insertList.Insert(0, new KeyValuePair<IAttribute, List<object>>(attr, new List<object>()));
                    updateList.Insert(0, new KeyValuePair<IAttribute, List<object>>(attr, new List<object>()));
                    delete = new KeyValuePair<IAttribute, List<object>>(attr, new List<object>());
                }
                else
                {
                    insertList.Add(new KeyValuePair<IAttribute, List<object>>(attr, new List<object>()));
                    updateList.Add(new KeyValuePair<IAttribute, List<object>>(attr, new List<object>()));
                }
            }
            insert = insertList.ToArray();
            update = updateList.ToArray();
        }

        /// <summary>
        /// Any exception raised while handing the request to the queue is wrapped in
        /// DbWriterException.
        /// </summary>
        private void AddRequest(Request request)
        {
            try
            {
                this.producerCallback.Produced(request);
            }
            catch (System.Exception e)
            {
                throw new DbWriterException(e);
            }
        }

        /// <summary>
        /// Flushes every buffer in a fixed order. For each table the order is insert, update,
        /// delete, and the tables go polygons, error polygons, islands, edges, centroid mappings,
        /// centroids. Empty buffers return at once.
        /// </summary>
        private void ExecuteBulkStatements()
        {
            ExecuteBulkInsert(this.polygonsToInsert, ref this.polygonInsertCommand);
            ExecuteBulkUpdate(this.polygonsToUpdate);
            ExecuteBulkDelete(this.polygonsToDelete);
            ExecuteBulkInsert(this.errorPolygonsToInsert, ref this.errorPolygonInsertCommand);
            ExecuteBulkUpdate(this.errorPolygonsToUpdate);
            ExecuteBulkDelete(this.errorPolygonsToDelete);
            ExecuteBulkInsert(this.islandsToInsert, ref this.islandInsertCommand);
            ExecuteBulkUpdate(this.islandsToUpdate);
            ExecuteBulkDelete(this.islandsToDelete);
            ExecuteBulkInsert(this.edgesToInsert, ref this.edgeInsertCommand);
            ExecuteBulkUpdate(this.edgesToUpdate);
            ExecuteBulkDelete(this.edgesToDelete);
            ExecuteBulkInsert(this.tcensToInsert, ref this.tcenInsertCommand);
            ExecuteBulkUpdate(this.tcensToUpdate);
            ExecuteBulkDelete(this.tcensToDelete);
            ExecuteBulkInsert(this.centroidsToCreate, ref this.centroidInsertCommand);
        }

        /// <summary>
        /// The count of the index 0 list is the row count. All columns have equal length because
        /// PerformInsert adds to each of them in one pass.
        /// </summary>
        private void ExecuteBulkInsert(KeyValuePair<IAttribute, List<object>>[] data, ref IInsertCommand insertCommand)
        {
            if (data[0].Value.Count == 0)
            {
                return;
            }
            IAttribute[] attributes = new IAttribute[data.Length];
            object[][] values = new object[data.Length][];
            for (int j = 0; j < data.Length; j++)
            {
                attributes[j] = data[j].Key;
                // Values are copied to arrays and the lists cleared, so the buffer is empty again
                // after this call.
                values[j] = data[j].Value.ToArray();
                data[j].Value.Clear();
            }
            ITable table = attributes[0].Table;
            if (insertCommand == null)
            {
                // Prepared on the table's first flush and stored in the writer field through the
                // ref parameter, so later flushes reuse it.
                insertCommand = table.PrepareInsert();
            }
            table.InsertBulk(attributes, values, insertCommand);
        }
        
        /// <summary>
        /// Writes all buffered updates of one table in one statement. The FID column at index 0
        /// becomes the key of a single WHERE condition, whose parameter is then rebound to an array
        /// holding every key. The remaining columns supply the values to set.
        /// </summary>
        private void ExecuteBulkUpdate(KeyValuePair<IAttribute, List<object>>[] data)
        {
            if (data[0].Value.Count == 0)
            {
                return;
            }
            // The column and value arrays exclude FID, so they are one shorter than data.
            IAttribute[] attributes = new IAttribute[data.Length - 1];
            object[][] values = new object[data.Length - 1][];
            for (int j = 1; j < data.Length; j++)
            {
                attributes[j - 1] = data[j].Key;
                values[j - 1] = data[j].Value.ToArray();
                data[j].Value.Clear();
            }
            
            IAttribute pKey = data[0].Key;
            List<object> pKeys = data[0].Value;
            ISqlBuilder sqlBuilder = Factory.GetInstance(this.connection).CreateSqlBuilder(this.connection);
            DataParameter pKeyParameter;
            // The condition is built from the first key only, to obtain the SQL text and its
            // parameter. The parameter's value is replaced below by the full array.
            string sqlExpression = sqlBuilder.BuildSingleCondition(pKey.Name, pKey.DbDataType, pKeys[0], "id", new Autodesk.Map.IM.Tools.Delegates.Lazy<IAttribute>(() => pKey), out pKeyParameter);
            object[] bulkValues = new object[pKeys.Count];
            bulkValues[0] = pKeyParameter.Value;
            // Example: keys 10, 11 and 12 give bulkValues holding the binding value for 10 taken
            // from the condition, then values for 11 and 12 from GetParameterBindingValue. This is
            // the same row order as the value arrays.
            for (int index = 1; index < bulkValues.Length; index++)
            {
                bulkValues[index] = sqlBuilder.GetParameterBindingValue(pKeys[index], pKey.DbDataType, new Autodesk.Map.IM.Tools.Delegates.Lazy<IAttribute>(() => pKey));
            }
            pKeyParameter.Value = bulkValues;
            pKeys.Clear();
            pKey.Table.UpdateBulk(attributes, values, sqlExpression, new DataParameter[] { pKeyParameter });
        }

        /// <summary>
        /// Deletes the buffered FIDs using as many IN conditions as the SQL builder yields for the
        /// list. Each condition runs one Delete with its parameters, and the list is cleared
        /// afterwards.
        /// </summary>
        private void ExecuteBulkDelete(KeyValuePair<IAttribute, List<object>> data)
        {
            if (data.Value.Count == 0)
            {
                return;
            }
            IAttribute pKey = data.Key;
            ISqlBuilder sqlBuilder = Factory.GetInstance(this.connection).CreateSqlBuilder(this.connection);
            foreach (var condition in sqlBuilder.BuildMultipleInConditionsEnumerable(pKey.Name, pKey.DbDataType, data.Value, "id", new Autodesk.Map.IM.Tools.Delegates.Lazy<IAttribute>(() => pKey)))
            {
                pKey.Table.Delete(condition.Key, condition.Value);
            }
            data.Value.Clear();
        }

        /// <summary>
        /// Each public IDbWriter entry point builds its request, usually creating the feature on
        /// the caller's thread, and queues it.
        /// </summary>
        public void AddPolygon(PolygonData data)
        {
            Request request = new InsertPolygonRequest(this, data);
            AddRequest(request);
        }

        public void UpdatePolygon(PolygonData data)
        {
            Request request = new UpdatePolygonRequest(this, data);
            AddRequest(request);
        }

        /// <summary>
        /// A zero fidTser means there is no error polygon to delete.
        /// </summary>
        public void DeletePolygon(long fid, long fidTser)
        {
            Request request = new DeletePolygonRequest(fid, fidTser);
            AddRequest(request);
        }

        public void AddIsland(IslandData data)
        {
            Request request = new InsertIslandRequest(this, data);
            AddRequest(request);
        }

        public void UpdateIsland(IslandData data)
        {
            Request request = new UpdateIslandRequest(this, data);
            AddRequest(request);
        }

        public void DeleteIsland(long fid)
        {
            Request request = new DeleteIslandRequest(fid);
            AddRequest(request);
        }

        public void AddLink(LinkData data)
        {
            Request request = new InsertEdgeRequest(this, data);
            AddRequest(request);
        }

        public void UpdateLink(LinkData data)
        {
            Request request = new UpdateEdgeRequest(this, data);
            AddRequest(request);
        }

        /// <summary>
        /// Only the link's FID is used.
        /// </summary>
        public void DeleteLink(LinkData data)
        {
            Request request = new DeleteEdgeRequest(data.Fid);
            AddRequest(request);
        }

        public void AddCentroid(CentroidData data)
        {
            Request request = new InsertTcenRequest(this, data);
            AddRequest(request);
        }

        public void UpdateCentroid(CentroidData data)
        {
            Request request = new UpdateTcenRequest(this, data);
            AddRequest(request);
        }

        public void DeleteCentroid(CentroidData data)
        {
            Request request = new DeleteTcenRequest(data.Fid);
            AddRequest(request);
        }

        /// <summary>
        /// Takes effect when the consumer reaches this request. It does not flush the buffers
        /// first, so rows queued before it may still be written after the job changes.
        /// </summary>
        public void SetJob(long jobId)
        {
            Request request = new SetJobRequest(jobId);
            AddRequest(request);
        }

        /// <summary>
        /// Blocks until every earlier request has been performed and all buffers are flushed. The
        /// lock is taken before queuing, so the consumer's PulseAll cannot happen before
        /// Monitor.Wait releases it. Each one-second timeout checks whether the writer was disposed
        /// or the consumer ended, and throws ObjectDisposedException if so. A
        /// BackgroundThreadException raised by that check is wrapped in DbWriterException.
        /// </summary>
        public void WaitForCompletion()
        {
            object toPulse = new object();
            lock (toPulse)
            {
                AddRequest(new WritePendingRequest(toPulse));
                while (!Monitor.Wait(toPulse, 1000))
                {
                    try
                    {
                        var pc = this.pc;
                        if (pc == null || pc.WaitForConsumers(TimeSpan.Zero))
                        {
                            throw new ObjectDisposedException("InitializationWriter");
                        }
                    }
                    catch (Autodesk.Map.IM.Exception.BackgroundThreadException e)
                    {
                        throw new DbWriterException(e);
                    }
                }
            }
        }
        
        /// <summary>
        /// Returns the wrapper, not the inner getter, so NextFid can route database lookups through
        /// the queue.
        /// </summary>
        public FidGetter FidGetter
        {
            get { return this.fidGetter; }
        }

        public Tolerance Tolerance
        {
            get { return this.tolerance; }
        }

        public Autodesk.Map.IM.Data.Doc.Topologies.AreaTopology Topology
        {
            get { return this.topology; }
        }

        public void Dispose()
        {
            Dispose(true);
        }
        
        /// <summary>
        /// Releases the producer callback and queue whether or not disposing is true. The FID
        /// getter is disposed only on an explicit Dispose.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            producerCallback?.Dispose();
            producerCallback = null;
            pc?.Dispose();
            pc = null;
            if (disposing)
            {
                this.fidGetter.Dispose();
            }
        }


        /// <summary>
        /// Unit of work for the consumer. Constructors run on the caller's thread, while Perform
        /// runs on the consumer thread inside Work.
        /// </summary>
        private abstract class Request
        {
            protected Request()
            {
            }

            public abstract void Perform(InitializationWriter writer);
            
            /// <summary>
            /// True only for DisposeRequest, which ends the consumer loop after it has been
            /// performed.
            /// </summary>
            public virtual bool DisposeBackgroundThread
            {
                get { return false; }
            }

            /// <summary>
            /// Appends one row by looking up each buffered column by name in the feature's
            /// attributes. Once 200 rows wait, it flushes only this table's inserts.
            /// </summary>
            protected void PerformInsert(InitializationWriter writer, Feature f, KeyValuePair<IAttribute, List<object>>[] data, ref IInsertCommand insertCommand)
            {
                for (int index = 0; index < data.Length; index++)
                {
                    var ga = f.Attributes[data[index].Key.Name];
                    data[index].Value.Add(ga.Value);
                }
                if (data[0].Value.Count >= bulkCommandLength)
                {
                    writer.ExecuteBulkInsert(data, ref insertCommand);
                }
            }

            /// <summary>
            /// Buffers one row like PerformInsert, but a full buffer flushes every table through
            /// ExecuteBulkStatements.
            /// </summary>
            protected void PerformUpdate(InitializationWriter writer, Feature f, KeyValuePair<IAttribute, List<object>>[] data)
            {
                for (int index = 0; index < data.Length; index++)
                {
                    var ga = f.Attributes[data[index].Key.Name];
                    data[index].Value.Add(ga.Value);
                }
                if (data[0].Value.Count >= bulkCommandLength)
                {
                    writer.ExecuteBulkStatements();
                }
            }

            /// <summary>
            /// Buffers one FID; reaching the limit also flushes every table.
            /// </summary>
            protected void PerformDelete(InitializationWriter writer, long fid, KeyValuePair<IAttribute, List<object>> data)
            {
                data.Value.Add(fid);
                if (data.Value.Count >= bulkCommandLength)
                {
                    writer.ExecuteBulkStatements();
                }
            }
        }

        /// <summary>
        /// Creates the polygon feature and, when CreatePolygonFeature returns one, an error polygon
        /// feature. Both are inserted by the same Perform.
        /// </summary>
        private class InsertPolygonRequest : Request
        {
            private readonly Feature polygonFeature;
            private readonly Feature errorFeature;

            public InsertPolygonRequest(InitializationWriter writer, Polygon poly, WeakReferenceHashMap<Ring, Line2D> cache)
            {
                PolygonData polyData = poly.CreatePolygonData(cache);
                this.polygonFeature = polyData.CreatePolygonFeature(writer.topology.PolygonClass, writer.Topology.ErrorPolygonClass, writer.fidGetter, writer.tolerance, out this.errorFeature);
                Autodesk.Map.IM.Graphic.Polygon polyGeom = this.polygonFeature.Geometry as Autodesk.Map.IM.Graphic.Polygon;
                if (this.errorFeature != null)
                {
                    // Records the new error polygon's FID on the source polygon.
                    poly.FidTser = this.errorFeature.FID;
                }
                // AREA is computed only when the geometry is a Graphic.Polygon; otherwise it keeps
                // whatever CreatePolygonFeature set.
                if (polyGeom != null)
                {
                    this.polygonFeature.Attributes["AREA"].Value = polyGeom.ToPolygon2D().CalculateArea();
                }
            }

            public InsertPolygonRequest(InitializationWriter writer, PolygonData data)
            {
                this.polygonFeature = data.CreatePolygonFeature(writer.topology.PolygonClass, writer.Topology.ErrorPolygonClass, writer.fidGetter, writer.tolerance, out this.errorFeature);
                Autodesk.Map.IM.Graphic.Polygon polyGeom = this.polygonFeature.Geometry as Autodesk.Map.IM.Graphic.Polygon;
                if (polyGeom != null)
                {
                    this.polygonFeature.Attributes["AREA"].Value = polyGeom.ToPolygon2D().CalculateArea();
                }
            }

            public override void Perform(InitializationWriter writer)
            {
                PerformInsert(writer,
                              this.polygonFeature,
                              writer.polygonsToInsert,
                              ref writer.polygonInsertCommand);
                if (this.errorFeature != null)
                {
                    PerformInsert(writer,
                                  this.errorFeature,
                                  writer.errorPolygonsToInsert,
                                  ref writer.errorPolygonInsertCommand);
                }
            }
        }

        /// <summary>
        /// Compares the newly created error feature with the error polygon FID carried by the data,
        /// where zero means none, to decide what happens to the error polygon.
        /// </summary>
        private class UpdatePolygonRequest : Request
        {
            private readonly Feature polygonFeature;
            private readonly Feature errorFeature;
            private readonly long fidErrorPolygon;

            public UpdatePolygonRequest(InitializationWriter writer, Polygon poly, WeakReferenceHashMap<Ring, Line2D> cache)
            {
                PolygonData polyData = poly.CreatePolygonData(cache);
                this.polygonFeature = polyData.CreatePolygonFeature(writer.topology.PolygonClass, writer.topology.ErrorPolygonClass, writer.fidGetter, writer.tolerance, out this.errorFeature);
                // The polygon's FidTser is made to match the new outcome: null without an error
                // feature, otherwise that feature's FID.
                if (this.errorFeature == null)
                {
                    poly.FidTser = default(long?);
                }
                else
                {
                    poly.FidTser = this.errorFeature.FID;
                }
                Autodesk.Map.IM.Graphic.Polygon polyGeom = this.polygonFeature.Geometry as Autodesk.Map.IM.Graphic.Polygon;
                if (polyGeom != null)
                {
                    this.polygonFeature.Attributes["AREA"].Value = polyGeom.ToPolygon2D().CalculateArea();
                }
                this.fidErrorPolygon = polyData.FidTser;
            }

            public UpdatePolygonRequest(InitializationWriter writer, PolygonData data)
            {
                this.polygonFeature = data.CreatePolygonFeature(writer.topology.PolygonClass, writer.topology.ErrorPolygonClass, writer.fidGetter, writer.tolerance, out this.errorFeature);
                Autodesk.Map.IM.Graphic.Polygon polyGeom = this.polygonFeature.Geometry as Autodesk.Map.IM.Graphic.Polygon;
                if (polyGeom != null)
                {
                    this.polygonFeature.Attributes["AREA"].Value = polyGeom.ToPolygon2D().CalculateArea();
                }
                this.fidErrorPolygon = data.FidTser;
            }

            /// <summary>
            /// No new error with a stored FID deletes the old error polygon. A new error with no
            /// stored FID inserts it, and both present update it. Neither present does nothing.
            /// Example: stored FID 0 plus an error feature sends that feature to the insert buffer.
            /// </summary>
            public override void Perform(InitializationWriter writer)
            {
                PerformUpdate(writer,
                              this.polygonFeature,
                              writer.polygonsToUpdate);
                if (this.errorFeature == null)
                {
                    if (this.fidErrorPolygon != 0)
                    {
                        PerformDelete(writer,
                                      this.fidErrorPolygon,
                                      writer.errorPolygonsToDelete);
                    }
                }
                else
                {
                    if (this.fidErrorPolygon == 0)
                    {
                        PerformInsert(writer,
                                      this.errorFeature,
                                      writer.errorPolygonsToInsert,
                                      ref writer.errorPolygonInsertCommand);
                    }
                    else
                    {
                        PerformUpdate(writer,
                                      this.errorFeature,
                                      writer.errorPolygonsToUpdate);
                    }
                }
            }
        }

        /// <summary>
        /// A null fidTser leaves the field at zero, so Perform deletes only the polygon.
        /// </summary>
        private class DeletePolygonRequest : Request
        {
            private readonly long fid;
            private readonly long fidTser;

            public DeletePolygonRequest(long fid, long? fidTser)
            {
                this.fid = fid;
                if (fidTser.HasValue)
                {
                    this.fidTser = fidTser.Value;
                }
            }

            public override void Perform(InitializationWriter writer)
            {
                PerformDelete(writer,
                              this.fid,
                              writer.polygonsToDelete);
                if (this.fidTser != 0)
                {
                    PerformDelete(writer,
                                  this.fidTser,
                                  writer.errorPolygonsToDelete);
                }
            }
        }

        /// <summary>
        /// Queues a ready-made error polygon feature for insertion only.
        /// </summary>
        private class InsertErrorPolygonRequest : Request
        {
            private readonly Feature errorFeature;

            public InsertErrorPolygonRequest(Feature errorFeature)
            {
                if (errorFeature == null)
                {
                    throw new ArgumentNullException("errorFeature");
                }
                this.errorFeature = errorFeature;
            }

            public override void Perform(InitializationWriter writer)
            {
                PerformInsert(writer,
                              this.errorFeature,
                              writer.errorPolygonsToInsert,
                              ref writer.errorPolygonInsertCommand);
            }
        }

        /// <summary>
        /// Builds the island feature on the caller's thread with the writer's tolerance.
        /// </summary>
        private class InsertIslandRequest : Request
        {
            private readonly Feature islandFeature;

            public InsertIslandRequest(InitializationWriter writer, IslandData data)
            {
                this.islandFeature = data.CreateIslandFeature(writer.topology.IslandClass, writer.tolerance);
            }

            public override void Perform(InitializationWriter writer)
            {
                PerformInsert(writer,
                              this.islandFeature,
                              writer.islandsToInsert,
                              ref writer.islandInsertCommand);
            }
        }

        private class UpdateIslandRequest : Request
        {
            private readonly Feature islandFeature;

            public UpdateIslandRequest(InitializationWriter writer, IslandData data)
            {
                this.islandFeature = data.CreateIslandFeature(writer.topology.IslandClass, writer.tolerance);
            }

            public override void Perform(InitializationWriter writer)
            {
                PerformUpdate(writer,
                              this.islandFeature,
                              writer.islandsToUpdate);
            }
        }

        private class DeleteIslandRequest : Request
        {
            private readonly long fid;

            public DeleteIslandRequest(long fid)
            {
                this.fid = fid;
            }

            public override void Perform(InitializationWriter writer)
            {
                PerformDelete(writer,
                              this.fid,
                              writer.islandsToDelete);
            }
        }

        /// <summary>
        /// Edge features are built from LinkData for the edge class, without the tolerance.
        /// </summary>
        private class InsertEdgeRequest : Request
        {
            private readonly Feature edgeFeature;

            public InsertEdgeRequest(InitializationWriter writer, LinkData data)
            {
                this.edgeFeature = data.CreateLinkFeature(writer.topology.EdgeClass);
            }

            public override void Perform(InitializationWriter writer)
            {
                PerformInsert(writer,
                              this.edgeFeature,
                              writer.edgesToInsert,
                              ref writer.edgeInsertCommand);
            }
        }

        private class UpdateEdgeRequest : Request
        {
            private readonly Feature edgeFeature;

            public UpdateEdgeRequest(InitializationWriter writer, LinkData data)
            {
                this.edgeFeature = data.CreateLinkFeature(writer.topology.EdgeClass);
            }

            public override void Perform(InitializationWriter writer)
            {
                PerformUpdate(writer,
                              this.edgeFeature,
                              writer.edgesToUpdate);
            }
        }

        private class DeleteEdgeRequest : Request
        {
            private readonly long fid;

            public DeleteEdgeRequest(long fid)
            {
                this.fid = fid;
            }

            public override void Perform(InitializationWriter writer)
            {
                PerformDelete(writer,
                              this.fid,
                              writer.edgesToDelete);
            }
        }

        /// <summary>
        /// Centroid-mapping rows are built from CentroidData for the CentroidMappingClass, not the
        /// centroid class.
        /// </summary>
        private class InsertTcenRequest : Request
        {
            private readonly Feature tcenFeature;

            public InsertTcenRequest(InitializationWriter writer, CentroidData data)
            {
                this.tcenFeature = data.CreateCentroidFeature(writer.topology.CentroidMappingClass);
            }

            public override void Perform(InitializationWriter writer)
            {
                PerformInsert(writer,
                              this.tcenFeature,
                              writer.tcensToInsert,
                              ref writer.tcenInsertCommand);
            }
        }

        private class UpdateTcenRequest : Request
        {
            private readonly Feature tcenFeature;

            public UpdateTcenRequest(InitializationWriter writer, CentroidData data)
            {
                this.tcenFeature = data.CreateCentroidFeature(writer.topology.CentroidMappingClass);
            }

            public override void Perform(InitializationWriter writer)
            {
                PerformUpdate(writer,
                              this.tcenFeature,
                              writer.tcensToUpdate);
            }
        }

        private class DeleteTcenRequest : Request
        {
            private readonly long fid;

            public DeleteTcenRequest(long fid)
            {
                this.fid = fid;
            }

            public override void Perform(InitializationWriter writer)
            {
                PerformDelete(writer,
                              this.fid,
                              writer.tcensToDelete);
            }
        }

        /// <summary>
        /// Creates a centroid feature with the given FID and its geometry built by the default
        /// geometry factory. Centroids are only inserted through this writer.
        /// </summary>
        private class CreateCentroidRequest : Request
        {
            private readonly Feature centroidFeature;

            public CreateCentroidRequest(InitializationWriter writer, CentroidTcen centroid)
            {
                this.centroidFeature = writer.topology.CentroidClass.CreateFeature(centroid.Fid);
                this.centroidFeature.Geometry = GeomFactory.Default.BuildGeometry(centroid.Geom);
            }

            public override void Perform(InitializationWriter writer)
            {
                PerformInsert(writer,
                              this.centroidFeature,
                              writer.centroidsToCreate,
                              ref writer.centroidInsertCommand);
            }
        }

        /// <summary>
        /// Calls direct.SetJob on the consumer's connection, in queue order with the write
        /// requests.
        /// </summary>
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
            }
        }

        /// <summary>
        /// Flushes all buffers, then wakes the thread waiting in WaitForCompletion. Taking the lock
        /// waits until that thread has released it inside Monitor.Wait.
        /// </summary>
        private class WritePendingRequest : Request
        {
            private readonly object toPulse;

            public WritePendingRequest(object toPulse)
            {
                this.toPulse = toPulse;
            }

            public override void Perform(InitializationWriter writer)
            {
                writer.ExecuteBulkStatements();
                lock (this.toPulse)
                {
                    Monitor.PulseAll(this.toPulse);
                }
            }
        }

        /// <summary>
        /// Flushes all buffers, and its DisposeBackgroundThread value then ends the consumer loop.
        /// </summary>
        private class DisposeRequest : Request
        {
            public DisposeRequest()
            {
            }

            public override void Perform(InitializationWriter writer)
            {
                writer.ExecuteBulkStatements();
            }

            public override bool DisposeBackgroundThread
            {
                get { return true; }
            }
        }

        /// <summary>
        /// Runs an arbitrary action on the consumer thread in queue order; FidGetterWrapper uses it
        /// to fetch FIDs there.
        /// </summary>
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
        }

        /// <summary>
        /// Delegates to an inner FID getter. disposeInnerFidGetter records whether the wrapper
        /// created that getter from the connection and must dispose it.
        /// </summary>
        private class FidGetterWrapper : FidGetter
        {
            private readonly InitializationWriter writer;
            private readonly FidGetter innerFidGetter;
            private readonly bool disposeInnerFidGetter;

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
            public override int AutoReserveAmount
            {
                get { return innerFidGetter.AutoReserveAmount; }
                set { innerFidGetter.AutoReserveAmount = value; }
            }

            /// <summary>
            /// Returns directly when FIDs are already in memory. Otherwise the fetch is queued as a
            /// CallbackRequest and runs on the consumer thread after all earlier requests, while
            /// the caller waits.
            /// </summary>
            public override long NextFid
            {
                get
                {
                    if (innerFidGetter.FidsInMemory)
                    {
                        return innerFidGetter.NextFid;
                    }

                    object lockObject = new object();
                    // The caller holds lockObject before queuing, and the callback needs the same
                    // lock. The callback can therefore set fid and pulse only after Wait has
                    // released the lock.
                    lock (lockObject)
                    {
                        long? fid = default(long?);
                        Action action = () =>
                                        {
                                            lock (lockObject)
                                            {
                                                fid = innerFidGetter.NextFid;
                                                Monitor.PulseAll(lockObject);
                                            }
                                        };
                        writer.AddRequest(new CallbackRequest(action));
                        // The HasValue test ends the loop once the callback has stored a value,
                        // even if Wait returned on its timeout. Each timeout also checks for a
                        // disposed writer or ended consumer, as WaitForCompletion does.
                        while (!fid.HasValue && !Monitor.Wait(lockObject, 1000))
                        {
                            try
                            {
                                var pc = writer.pc;
                                if (pc == null || pc.WaitForConsumers(TimeSpan.Zero))
                                {
                                    throw new ObjectDisposedException("InitializationWriter");
                                }
                            }
                            catch (Autodesk.Map.IM.Exception.BackgroundThreadException e)
                            {
                                throw new DbWriterException(e);
                            }
                        }
                        return fid.Value;
                    }
                }
            }

            [DelegationMethod]
            public override void ReserveFids(int amount)
            {
                innerFidGetter.ReserveFids(amount);
            }

            [DelegationMethod]
            public override bool FidsInMemory
            {
                get { return innerFidGetter.FidsInMemory; }
            }

            [DelegationMethod]
            protected override void Dispose(bool disposing)
            {
                // Disposes the inner getter only when this wrapper created it from a connection.
                if (disposing && disposeInnerFidGetter)
                {
                    innerFidGetter.Dispose();
                }
            }
        }
    }
}
