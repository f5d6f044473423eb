/*
 * Queues area-topology writes for centroids, polygons, islands and links, plus job selection, as
 * request objects and performs them in order on one background consumer thread. Public methods
 * build features on the calling thread, wrap each in a Request subclass and hand it to the
 * producer side of a bounded queue. Work takes each request and calls Perform with a map of
 * prepared insert commands that is used only on that thread. WaitForCompletion and the FID wrapper
 * block their caller by queuing a request that pulses a monitor once all earlier requests have
 * run. Dispose queues a stop request, waits briefly, then releases the queue, the producer handle
 * and the FID getter.
 */
using System;
using System.Threading;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.Provider.Common;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.Tools.Threading;
using Autodesk.Map.IM.Graphic;

namespace Autodesk.Map.IM.AreaTopology.Writer
{
    /// <summary>
    /// Every write is deferred to the consumer started in the constructor, and public methods
    /// return once the request is queued, so a failed write is not reported by the call that queued
    /// it.
    /// </summary>
    public class ThreadedDbWriter : IDbWriter
    {
        private TBConnection connection;
        private Autodesk.Map.IM.Data.Doc.Topologies.AreaTopology topology;
        private Tolerance tolerance;

        /// <summary>
        /// Always a FidGetterWrapper, so FID requests that need the database go through the queue;
        /// it is exposed by the FidGetter property and disposed with the writer.
        /// </summary>
        private Autodesk.Map.IM.Data.DAL.FidGetter fidGetter;

        /// <summary>
        /// Bounded queue between callers, as producers, and the single consumer running Work;
        /// Dispose sets it to null, which the waiting loops treat as disposed.
        /// </summary>
        private ProducerConsumer<Request> pc;
        /// <summary>
        /// Producer handle that AddRequest and Dispose use to enqueue; Dispose also sets it to
        /// null.
        /// </summary>
        private ProducerCallback<Request> producerCallback;

        /// <summary>
        /// The Obsolete attribute has its error flag set to true, so code that calls this
        /// constructor does not compile; the supplied FID getter is wrapped but is never disposed
        /// by this writer.
        /// </summary>
        [Obsolete("Use the constructor without FID getter.", true)]
        public ThreadedDbWriter(TBConnection connection, Autodesk.Map.IM.Data.Doc.Topologies.AreaTopology topology,
            Tolerance tolerance, Autodesk.Map.IM.Data.DAL.FidGetter fidGetter, int bufferSize)
        {
            this.connection = connection;
            this.topology = topology;
            this.tolerance = tolerance;
            this.fidGetter = new FidGetterWrapper(this, fidGetter);


            // The consumer starts right away, so requests can be queued as soon as the constructor
            // returns; bufferSize is handed to the queue unchanged.
            this.pc = new ProducerConsumer<Request>(bufferSize);
            this.producerCallback = pc.CreateProducerCallback();
            this.pc.RunConsumerInBackgroundThread(Work, null);
        }

        public ThreadedDbWriter(TBConnection connection, Autodesk.Map.IM.Data.Doc.Topologies.AreaTopology topology,
            Tolerance tolerance, int bufferSize)
        {
            this.connection = connection;
            this.topology = topology;
            this.tolerance = tolerance;
            // The wrapper creates its own FID getter from the connection and disposes it when the
            // writer is disposed.
            this.fidGetter = new FidGetterWrapper(this, connection);

            this.pc = new ProducerConsumer<Request>(bufferSize);
            this.producerCallback = pc.CreateProducerCallback();
            this.pc.RunConsumerInBackgroundThread(Work, null);
        }

        /// <summary>
        /// Consumer loop on the background thread that performs requests in queue order until one
        /// reports DisposeBackgroundThread as true, which only DisposeRequest does. The prepared
        /// map is used only here, so requests share cached insert commands with no locking. An
        /// exception from Perform leaves the loop, but the finally block still disposes the cached
        /// commands.
        /// </summary>
        private void Work(ConsumerCallback<Request> callback, object dummy)
        {
            HashMap<FeatureClass, IInsertCommand> prepared = new HashMap<FeatureClass, IInsertCommand>();
            Request request = null;
            try
            {
                do
                {
                    // Blocks until the producer side has queued a request.
                    callback.Consume(out request);
                    request.Perform(connection, prepared);
                }
                while (!request.DisposeBackgroundThread);
            }
            finally
            {
                foreach (IInsertCommand cmd in prepared.Values)
                {
                    if (cmd != null)
                        cmd.Dispose();
                }
            }
        }

        /// <summary>
        /// After Dispose, producerCallback is null, so a late call fails here too. Any exception
        /// from the queue is rethrown as DbWriterException with the original as its inner
        /// exception.
        /// </summary>
        private void AddRequest(Request request)
        {
            try
            {
                producerCallback.Produced(request);
            }
            catch (System.Exception ex)
            {
                throw new DbWriterException(ex);
            }
        }

        /// <summary>
        /// Represents a database operation.
        /// </summary>
        private abstract class Request
        {
            protected Request()
            {
            }

            /// <summary>
            /// Called only on the consumer thread. prepared holds one insert command per feature
            /// class for reuse by later requests.
            /// </summary>
            public abstract void Perform(TBConnection connection, HashMap<FeatureClass, IInsertCommand> prepared);

            /// <summary>
            /// True tells Work to stop after this request has been performed.
            /// </summary>
            public abstract bool DisposeBackgroundThread
            {
                get;
            }
        }

        private class InsertFeatureRequest : Request
        {
            private Feature feature;

            public InsertFeatureRequest(Feature feature)
            {
                this.feature = feature;
            }

            public override void Perform(TBConnection connection, HashMap<FeatureClass, IInsertCommand> prepared)
            {
                // The class is looked up again by ID on the writer's connection, so the cache key
                // is the instance that connection returns, not the one stored on the feature.
                FeatureClass featureClass = connection.FeatureClasses[feature.FeatureClass.ID];
                IInsertCommand command;
                // The first insert into a class prepares its command, and later inserts into that
                // class reuse it until Work ends.
                if (!prepared.TryGetValue(featureClass, out command))
                {
                    command = featureClass.PrepareInsert();
                    prepared.Add(featureClass, command);
                }

                // The feature is passed by ref, so the call may replace the stored reference.
                featureClass.InsertFeature(ref feature, command, false, false);
            }

            public override bool DisposeBackgroundThread
            {
                get { return false; }
            }
        }

        /// <summary>
        /// Inserts a topology polygon and keeps its error polygon in step with it. If the insert is
        /// rejected for a geometry reason, the polygon is stored without geometry and with a STATE
        /// code, and its geometry moves to the error feature. If the polygon is stored with
        /// geometry, any error feature that was passed in is deleted by its FID.
        /// </summary>
        private class InsertTopologyPolygonFeatureRequest : Request
        {
            private Feature feature;
            private Feature errorFeature;
            private FeatureClass errorFeatureClass;
            /// <summary>
            /// True when the caller's FidTser was nonzero, meaning the error feature already has a
            /// row; this selects update instead of insert for it.
            /// </summary>
            private bool existingErrorFeature;

            public InsertTopologyPolygonFeatureRequest(Feature feature,
                Feature errorFeature, FeatureClass errorFeatureClass, bool existingErrorFeature)
            {
                this.feature = feature;
                this.errorFeature = errorFeature;
                this.errorFeatureClass = errorFeatureClass;
                this.existingErrorFeature = existingErrorFeature;
            }

            public override void Perform(TBConnection connection, HashMap<FeatureClass, IInsertCommand> prepared)
            {
                FeatureClass featureClass = connection.FeatureClasses[feature.FeatureClass.ID];
                FeatureClass errorFeatureClass = connection.FeatureClasses[this.errorFeatureClass.ID];

                // Kept before the insert because the ref call may replace the feature and the
                // fallback path clears its geometry.
                Geometry geometry = feature.Geometry;

                IInsertCommand command;
                if (!prepared.TryGetValue(featureClass, out command))
                {
                    command = featureClass.PrepareInsert();
                    prepared.Add(featureClass, command);
                }

                try
                {
                    featureClass.InsertFeature(ref feature, command, false, false);
                }
                catch (IMException ex)
                {
                    // State stays NoErrors unless each of these holds: the geometry is present,
                    // the exception is invalid-feature or spatial, the database type is "Oracle",
                    // and the validator returns a state without throwing.
                    PolygonState state = PolygonState.NoErrors;
                    if (geometry != null)
                    {
                        if (ex is FeatureIsInvalidException || ex is SpatialException)
                        {
                            if (featureClass.Connection.Identifier.DatabaseType == "Oracle")
                            {
                                // check validity of geometry through a doubtful workaround
                                try
                                {
                                    // Any failure of the validator is swallowed, which leaves
                                    // NoErrors so that the original exception is rethrown below.
                                    using (GeometryValidator validator = new GeometryValidator(connection))
                                    {
                                        state = validator.ValidateGeometryOfFeature(feature);
                                    }
                                }
                                catch (System.Exception)
                                {
                                }
                            }
                        }
                    }

                    // For example, a non-spatial IMException, or any such exception on a
                    // non-Oracle database, keeps NoErrors and is rethrown unchanged, and this ends
                    // Work.
                    if (state == PolygonState.NoErrors)
                    {
                        // the error has nothing to do with the geometry
                        throw;
                    }

                    // remove erroneous geometry from feature and insert it
                    feature.Geometry = null;
                    // The numeric PolygonState from the validator is stored in the polygon's STATE
                    // attribute, which records why its geometry is missing.
                    feature.Attributes["STATE"].Value = (int)state;
                    // Retried with the same prepared command. If this insert also fails, the
                    // exception leaves Perform and no error feature is written.
                    featureClass.InsertFeature(ref feature, command, false, false);

                    // move geometry to error feature
                    if (errorFeature == null)
                        errorFeature = errorFeatureClass.CreateFeature();
                    errorFeature.Geometry = geometry;
                    // Links the error feature to the polygon by the FID read after the insert,
                    // because the ref call may have replaced the feature.
                    errorFeature.Attributes["FID_TSUR"].Value = feature.FID;
                }

                // Reached after both paths. Geometry still on the polygon means the first insert
                // succeeded. A null geometry means the geometry was moved to the error feature or
                // the polygon was built without one.
                if (errorFeature != null)
                {
                    if (feature.Geometry != null)
                    {
                        // For example, with FidTser 42 and a clean insert, the caller passes an
                        // error feature with FID 42, and it is deleted because the polygon now
                        // holds its geometry.
                        errorFeatureClass.DeleteFeature(errorFeature.FID);
                    }
                    else
                    {
                        if (existingErrorFeature)
                        {
                            // An error feature that already has a row is updated in place rather
                            // than inserted again.
                            errorFeatureClass.UpdateFeature(ref errorFeature, false, true, false);
                        }
                        else
                        {
                            IInsertCommand fcmd;
                            // The error class gets its own cached insert command, which later
                            // polygon requests share.
                            if (!prepared.TryGetValue(errorFeatureClass, out fcmd))
                            {
                                fcmd = errorFeatureClass.PrepareInsert();
                                prepared.Add(errorFeatureClass, fcmd);
                            }

                            errorFeatureClass.InsertFeature(ref errorFeature, fcmd, false, false);
                        }
                    }
                }
            }

            public override bool DisposeBackgroundThread
            {
                get { return false; }
            }
        }

        private class UpdateFeatureRequest : Request
        {
            private Feature feature;

            public UpdateFeatureRequest(Feature feature)
            {
                this.feature = feature;
            }

            public override void Perform(TBConnection connection, HashMap<FeatureClass, IInsertCommand> prepared)
            {
                FeatureClass featureClass = connection.FeatureClasses[feature.FeatureClass.ID];
                featureClass.UpdateFeature(ref feature, false, true, false);
            }

            public override bool DisposeBackgroundThread
            {
                get { return false; }
            }
        }

        /// <summary>
        /// Applies the same error-polygon handling as the insert request, but updates the polygon's
        /// existing row, so no insert command is prepared for the polygon class.
        /// </summary>
        private class UpdateTopologyPolygonFeatureRequest : Request
        {
            private Feature feature;
            private Feature errorFeature;
            private FeatureClass errorFeatureClass;
            private bool existingErrorFeature;

            public UpdateTopologyPolygonFeatureRequest(Feature feature,
                Feature errorFeature, FeatureClass errorFeatureClass, bool existingErrorFeature)
            {
                this.feature = feature;
                this.errorFeature = errorFeature;
                this.errorFeatureClass = errorFeatureClass;
                this.existingErrorFeature = existingErrorFeature;
            }

            public override void Perform(TBConnection connection, HashMap<FeatureClass, IInsertCommand> prepared)
            {
                FeatureClass featureClass = connection.FeatureClasses[feature.FeatureClass.ID];
                FeatureClass errorFeatureClass = connection.FeatureClasses[this.errorFeatureClass.ID];

                // Kept before the update because the ref call may replace the feature and the
                // fallback path clears its geometry.
                Geometry geometry = feature.Geometry;

                try
                {
                    featureClass.UpdateFeature(ref feature, false, true, false);
                }
                catch (IMException ex)
                {
                    PolygonState state = PolygonState.NoErrors;
                    if (geometry != null)
                    {
                        if (ex is FeatureIsInvalidException || ex is SpatialException)
                        {
                            if (featureClass.Connection.Identifier.DatabaseType == "Oracle")
                            {
                                // check validity of geometry through a doubtful workaround
                                try
                                {
                                    using (GeometryValidator validator = new GeometryValidator(connection))
                                    {
                                        state = validator.ValidateGeometryOfFeature(feature);
                                    }
                                }
                                catch (System.Exception)
                                {
                                }
                            }
                        }
                    }

                    if (state == PolygonState.NoErrors)
                    {
                        // the error has nothing to do with the geometry
                        throw;
                    }

                    // remove erroneous geometry from feature and update it
                    feature.Geometry = null;
                    feature.Attributes["STATE"].Value = (int)state;
                    // The retry updates the same row with its geometry cleared and STATE set. A
                    // second failure leaves Perform unhandled.
                    featureClass.UpdateFeature(ref feature, false, true, false);

                    // move geometry to error feature
                    if (errorFeature == null)
                        errorFeature = errorFeatureClass.CreateFeature();
                    errorFeature.Geometry = geometry;
                    errorFeature.Attributes["FID_TSUR"].Value = feature.FID;
                }

                // Follows the insert request's rule: geometry still on the polygon deletes the
                // error feature by FID. Otherwise the error feature is updated if it already
                // exists, or inserted through the error class's cached command.
                if (errorFeature != null)
                {
                    if (feature.Geometry != null)
                    {
                        errorFeatureClass.DeleteFeature(errorFeature.FID);
                    }
                    else
                    {
                        if (existingErrorFeature)
                        {
                            errorFeatureClass.UpdateFeature(ref errorFeature, false, true, false);
                        }
                        else
                        {
                            IInsertCommand fcmd;
                            if (!prepared.TryGetValue(errorFeatureClass, out fcmd))
                            {
                                fcmd = errorFeatureClass.PrepareInsert();
                                prepared.Add(errorFeatureClass, fcmd);
                            }

                            errorFeatureClass.InsertFeature(ref errorFeature, fcmd, false, false);
                        }
                    }
                }
            }

            public override bool DisposeBackgroundThread
            {
                get { return false; }
            }
        }

        /// <summary>
        /// Deletes by FID only; the class is resolved again on the writer's connection when the
        /// request is performed.
        /// </summary>
        private class DeleteFeatureRequest : Request
        {
            private FeatureClass featureClass;
            private long fid;

            public DeleteFeatureRequest(FeatureClass featureClass, long fid)
            {
                this.featureClass = featureClass;
                this.fid = fid;
            }

            public override void Perform(TBConnection connection, HashMap<FeatureClass, IInsertCommand> prepared)
            {
                FeatureClass featureClass = connection.FeatureClasses[this.featureClass.ID];
                featureClass.DeleteFeature(fid);
            }
            
            public override bool DisposeBackgroundThread
            {
                get { return false; }
            }
        }

        private class SetJobRequest : Request
        {
            private long jobId;

            public SetJobRequest(long jobId)
            {
                this.jobId = jobId;
            }

            public override void Perform(TBConnection connection, HashMap<FeatureClass, IInsertCommand> prepared)
            {
                // Runs on the consumer thread in queue order, so the selected job applies to
                // requests queued after this one and to none queued before it.
                connection.Jobs.Selected = connection.Jobs[jobId];
            }

            public override bool DisposeBackgroundThread
            {
                get { return false; }
            }
        }

        private class PulseRequest : Request
        {
            private object toPulse;

            public PulseRequest(object toPulse)
            {
                this.toPulse = toPulse;
            }

            public override void Perform(TBConnection connection, HashMap<FeatureClass, IInsertCommand> prepared)
            {
                // Monitor requires the lock before PulseAll. The waiter holds this lock until it
                // enters Monitor.Wait, so the pulse cannot happen before the waiter is listening.
                lock (toPulse)
                {
                    Monitor.PulseAll(toPulse);
                }
            }

            public override bool DisposeBackgroundThread
            {
                get { return false; }
            }
        }

        /// <summary>
        /// Does no work; its DisposeBackgroundThread value of true makes Work leave its loop and
        /// dispose the cached commands.
        /// </summary>
        private class DisposeRequest : Request
        {
            public DisposeRequest()
            {
            }

            public override void Perform(TBConnection connection, HashMap<FeatureClass, IInsertCommand> prepared)
            {
            }

            public override bool DisposeBackgroundThread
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

            public override void Perform(TBConnection connection, HashMap<FeatureClass, IInsertCommand> prepared)
            {
                // Runs the supplied code on the consumer thread in queue order. An exception from
                // the callback ends Work like any failed request.
                callback();
            }

            public override bool DisposeBackgroundThread
            {
                get { return false; }
            }
        }

        /// <summary>
        /// FID getter that the writer hands out. When the inner getter already has FIDs in memory
        /// it answers directly on the calling thread. Otherwise it gets the next FID on the
        /// consumer thread through a CallbackRequest, so that database access happens in order with
        /// the queued writes.
        /// </summary>
        private class FidGetterWrapper : Autodesk.Map.IM.Data.DAL.FidGetter
        {
            private readonly ThreadedDbWriter writer;
            private readonly Autodesk.Map.IM.Data.DAL.FidGetter innerFidGetter;
            /// <summary>
            /// True only when the wrapper created the inner getter itself.
            /// </summary>
            private readonly bool disposeInnerFidGetter;

            public FidGetterWrapper(ThreadedDbWriter writer, TBConnection connection)
            {
                this.writer = writer;
                this.innerFidGetter = Autodesk.Map.IM.Data.DAL.FidGetter.Create(connection);
                this.disposeInnerFidGetter = true;
            }

            public FidGetterWrapper(ThreadedDbWriter writer, Autodesk.Map.IM.Data.DAL.FidGetter fidGetter)
            {
                this.writer = writer;
                this.innerFidGetter = fidGetter;
                this.disposeInnerFidGetter = false;
            }

            [DelegationMethod]
            public override int AutoReserveAmount
            {
                get { return innerFidGetter.AutoReserveAmount; }
                set { innerFidGetter.AutoReserveAmount = value; }
            }

            public override long NextFid
            {
                get
                {
                    if (innerFidGetter.FidsInMemory)
                    {
                        return innerFidGetter.NextFid;
                    }
                    else
                    {
                        // A new lock object for each call, so concurrent callers each wait for
                        // their own result.
                        object lockObject = new object();
                        // The lock is held while queuing, so the callback's PulseAll cannot run
                        // before this thread is inside Monitor.Wait.
                        lock (lockObject)
                        {
                            long? fid = null;
                            // Runs on the consumer thread, where it stores the FID and wakes this
                            // waiter under the same lock.
                            Action callback = () =>
                            {
                                lock (lockObject)
                                {
                                    fid = innerFidGetter.NextFid;
                                    Monitor.PulseAll(lockObject);
                                }
                            };

                            writer.AddRequest(new CallbackRequest(callback));

                            // Waits in one-second slices. A pulse breaks out of the loop, and each
                            // timeout checks whether the writer was disposed or the consumer
                            // ended, so a stopped consumer does not leave the caller blocked.
                            while (fid == null)
                            {
                                if (Monitor.Wait(lockObject, 1000))
                                    break;

                                try
                                {
                                    // A null queue means Dispose has run, and a true result from
                                    // WaitForConsumers with a zero timeout is treated as the
                                    // consumer having ended; both cases raise
                                    // ObjectDisposedException.
                                    if (writer.pc == null || writer.pc.WaitForConsumers(TimeSpan.Zero))
                                        throw new ObjectDisposedException("ThreadedDbWriter");
                                }
                                catch (Autodesk.Map.IM.Exception.BackgroundThreadException ex)
                                {
                                    // A failure reported by the background thread is rethrown as
                                    // DbWriterException.
                                    throw new DbWriterException(ex);
                                }
                            }

                            // fid is set here, because the loop exits only through the pulse that
                            // the callback sends after assigning it, or after seeing fid set.
                            return (long)fid;
                        }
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
                // Only a getter the wrapper created is disposed; the wrapper leaves a
                // caller-supplied getter alone.
                if (disposing && disposeInnerFidGetter)
                {
                    innerFidGetter.Dispose();
                }
            }
        }

        /// <summary>
        /// Centroid features are built on the calling thread from the centroid mapping class and
        /// written later on the consumer thread.
        /// </summary>
        public void AddCentroid(CentroidData data)
        {
            FeatureClass fc = connection.FeatureClasses[topology.CentroidMappingClass.ID];
            Feature f = data.CreateCentroidFeature(fc);
            AddRequest(new InsertFeatureRequest(f));
        }

        public void UpdateCentroid(CentroidData data)
        {
            FeatureClass fc = connection.FeatureClasses[topology.CentroidMappingClass.ID];
            Feature f = data.CreateCentroidFeature(fc);
            AddRequest(new UpdateFeatureRequest(f));
        }

        public void DeleteCentroid(CentroidData data)
        {
            FeatureClass fc = connection.FeatureClasses[topology.CentroidMappingClass.ID];
            AddRequest(new DeleteFeatureRequest(fc, data.Fid));
        }

        /// <summary>
        /// Builds the polygon, and possibly an error feature, on the calling thread using FIDs from
        /// the wrapper. A nonzero FidTser marks an error polygon that already exists in the
        /// database.
        /// </summary>
        public void AddPolygon(PolygonData data)
        {
            FeatureClass polygonFc = connection.FeatureClasses[topology.PolygonClass.ID];
            FeatureClass errorPolygonFc = connection.FeatureClasses[topology.ErrorPolygonClass.ID];

            Feature errorFeature;
            Feature polygonFeature = data.CreatePolygonFeature(polygonFc, errorPolygonFc, fidGetter,
                tolerance, out errorFeature);

            // When building produced no error feature but one already exists, a feature carrying
            // that FID is created so that the consumer can delete it or replace its geometry.
            if (errorFeature == null && data.FidTser != 0)
            {
                errorFeature = errorPolygonFc.CreateFeature(data.FidTser);
            }

            // For example, FidTser 0 and no error feature pass null and false, so the consumer
            // writes only the polygon unless its insert fails for a geometry reason.
            AddRequest(new InsertTopologyPolygonFeatureRequest(polygonFeature, errorFeature, errorPolygonFc, data.FidTser != 0));
        }

        /// <summary>
        /// Mirrors AddPolygon but queues an update request for the polygon's row.
        /// </summary>
        public void UpdatePolygon(PolygonData data)
        {
            FeatureClass polygonFc = connection.FeatureClasses[topology.PolygonClass.ID];
            FeatureClass errorPolygonFc = connection.FeatureClasses[topology.ErrorPolygonClass.ID];

            Feature errorFeature;
            Feature polygonFeature = data.CreatePolygonFeature(polygonFc, errorPolygonFc, fidGetter,
                tolerance, out errorFeature);

            if (errorFeature == null && data.FidTser != 0)
            {
                errorFeature = errorPolygonFc.CreateFeature(data.FidTser);
            }

            AddRequest(new UpdateTopologyPolygonFeatureRequest(polygonFeature, errorFeature, errorPolygonFc, data.FidTser != 0));
        }

        /// <summary>
        /// The two deletes are queued in order, polygon first. A fidTser of 0 means there is no
        /// error polygon to remove.
        /// </summary>
        public void DeletePolygon(long fid, long fidTser)
        {
            FeatureClass polygonFc = connection.FeatureClasses[topology.PolygonClass.ID];
            AddRequest(new DeleteFeatureRequest(polygonFc, fid));
            if (fidTser != 0)
            {
                FeatureClass errorFeatureClass = connection.FeatureClasses[topology.ErrorPolygonClass.ID];
                AddRequest(new DeleteFeatureRequest(errorFeatureClass, fidTser));
            }
        }

        public void AddIsland(IslandData data)
        {
            FeatureClass fc = connection.FeatureClasses[topology.IslandClass.ID];
            // The writer's tolerance is passed to CreateIslandFeature on the calling thread.
            Feature f = data.CreateIslandFeature(fc, tolerance);
            AddRequest(new InsertFeatureRequest(f));
        }


        public void UpdateIsland(IslandData data)
        {
            FeatureClass fc = connection.FeatureClasses[topology.IslandClass.ID];
            Feature f = data.CreateIslandFeature(fc, tolerance);
            AddRequest(new UpdateFeatureRequest(f));
        }

        public void DeleteIsland(long fid)
        {
            FeatureClass fc = connection.FeatureClasses[topology.IslandClass.ID];
            AddRequest(new DeleteFeatureRequest(fc, fid));
        }

        public void AddLink(LinkData data)
        {
            FeatureClass fc = connection.FeatureClasses[topology.EdgeClass.ID];
            Feature f = data.CreateLinkFeature(fc);
            AddRequest(new InsertFeatureRequest(f));
        }

        public void UpdateLink(LinkData data)
        {
            FeatureClass fc = connection.FeatureClasses[topology.EdgeClass.ID];
            Feature f = data.CreateLinkFeature(fc);
            AddRequest(new UpdateFeatureRequest(f));
        }

        public void DeleteLink(LinkData data)
        {
            FeatureClass fc = connection.FeatureClasses[topology.EdgeClass.ID];
            AddRequest(new DeleteFeatureRequest(fc, data.Fid));
        }

        public void SetJob(long jobId)
        {
            AddRequest(new SetJobRequest(jobId));
        }

        /// <summary>
        /// Blocks until every request queued before this call has been performed, by queuing a
        /// PulseRequest behind them and waiting for its pulse. Throws ObjectDisposedException if
        /// the writer is disposed or the consumer ends meanwhile, and DbWriterException if the
        /// background thread reports a failure.
        /// </summary>
        public void WaitForCompletion()
        {

            object pulse = new object();
            lock (pulse)
            {
                AddRequest(new PulseRequest(pulse));

                while (true)
                {
                    // Monitor.Wait releases the lock so the PulseRequest can take it. A true
                    // result means the pulse arrived within the second.
                    if (Monitor.Wait(pulse, 1000))
                        break;

                    try
                    {
                        if (pc == null || pc.WaitForConsumers(TimeSpan.Zero))
                            throw new ObjectDisposedException("ThreadedDbWriter");
                    }
                    catch (Autodesk.Map.IM.Exception.BackgroundThreadException ex)
                    {
                        throw new DbWriterException(ex);
                    }
                }
            }
        }

        public Autodesk.Map.IM.Data.Doc.Topologies.AreaTopology Topology { get { return topology; } }
        public Tolerance Tolerance { get { return tolerance; } }
        /// <summary>
        /// Returns the wrapper, not the inner getter, so callers' FID requests take the queued path
        /// when FIDs are not in memory.
        /// </summary>
        public Autodesk.Map.IM.Data.DAL.FidGetter FidGetter { get { return fidGetter; } }


        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Stops the consumer first, then releases the producer handle and the queue, then the FID
        /// getter. The fields are copied to locals and set to null before disposal, so waiting
        /// loops and later calls see pc as null.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            ProducerCallback<Request> callback = producerCallback;
            ProducerConsumer<Request> consumer = pc;

            if (callback != null && consumer != null)
            {
                try
                {
                    // A stop request is queued only while the consumer still runs, and disposal
                    // then waits at most one second for it. A BackgroundThreadException from a
                    // failed consumer is ignored so that disposal continues.
                    if (!consumer.WaitForConsumers(TimeSpan.Zero))
                    {
                        callback.Produced(new DisposeRequest());
                        consumer.WaitForConsumers(new TimeSpan(0, 0, 1));
                    }
                }
                catch (Autodesk.Map.IM.Exception.BackgroundThreadException)
                {
                }
            }

            if (callback != null)
            {
                producerCallback = null;
                callback.Dispose();
            }

            if (consumer != null)
            {
                pc = null;
                consumer.Dispose();
            }

            if (disposing)
            {
                // Disposes the wrapper, which disposes the inner FID getter only if the wrapper
                // created it.
                fidGetter.Dispose();
            }
        }
    }
}
