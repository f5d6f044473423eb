/*
 * Collects features into per-feature-class SQL Loader files on one background consumer thread,
 * then loads them into Oracle in batches on a separate loader thread. The public methods check
 * their input, look up the feature class by name on the connection, and queue a request; the
 * consumer thread then runs each request's Perform against a map of per-class state that only it
 * touches. Only one loader thread runs at a time: BeginExecuteSqlLoader first waits for the
 * previous run, then hands over the finished files and their row count, and gives the class fresh
 * files. Loader errors are stored under a lock and reported on the next start or flush.
 * WaitForCompletion queues a flush and blocks until the consumer signals it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Tools.Threading;
using KeyValuePair = System.Collections.Generic.KeyValuePair<Autodesk.Map.IM.Data.DAL.Oracle.SQLLoaderFiles, int>;

using log4net;

namespace Autodesk.Map.IM.Data.DAL.Oracle
{
    internal class ThreadedSqlLoaderInserter : BulkInserter
    {
        /// <summary>
        /// Batch size per feature class: writing the 10000th feature for a class starts a load of
        /// that file set and resets the class's count to zero.
        /// </summary>
        private const int INSERT_SIZE = 10000;

        private readonly TBConnection connection;
        /// <summary>
        /// Queue between callers and the consumer thread that runs Work.
        /// </summary>
        private readonly ProducerConsumer<Request> pc;
        /// <summary>
        /// Cleared by Dispose and used as the disposed flag; each public method copies it into a
        /// local first, so a concurrent Dispose cannot null it between the check and the call.
        /// </summary>
        private ProducerCallback<Request> callback;
        private readonly DirectoryInfo tempDir;
        /// <summary>
        /// True only when the constructor created the directory itself, so Dispose removes only a
        /// directory this instance owns.
        /// </summary>
        private readonly bool deleteTempDir;

        /// <summary>
        /// Guards sqlLoaderThread, sqlLoaderFc and sqlLoaderException, and is the monitor the
        /// loader thread pulses when it finishes.
        /// </summary>
        private readonly Object sqlLoaderLockObject;

        /// <summary>
        /// Non-null only while a load is running; waiters loop on it under sqlLoaderLockObject.
        /// </summary>
        private Thread sqlLoaderThread;
        private FeatureClass sqlLoaderFc;
        /// <summary>
        /// Error from the last load, held until EndExecuteSqlLoader picks it up and clears it.
        /// </summary>
        private System.Exception sqlLoaderException;

        /// <summary>
        /// Per-class state owned by the consumer thread. LastSequenceNumber numbers successive file
        /// sets so each batch gets its own files: 1, then 2, and so on.
        /// </summary>
        class SqlLoaderArguments
        {
            public readonly FeatureClass FeatureClass;
            public SQLLoaderFiles SQLLoaderFiles;
            public int Count;
            public int LastSequenceNumber;

            public SqlLoaderArguments(FeatureClass fc)
            {
                FeatureClass = fc;
                Count = 0;
                LastSequenceNumber = 0;
            }
        }

        #region Constructors

        [DelegationMethod]
        public ThreadedSqlLoaderInserter(TBConnection connection)
            : this(connection, null, 1000)
        {
        }

        [DelegationMethod]
        public ThreadedSqlLoaderInserter(TBConnection connection, DirectoryInfo tempDir)
            : this(connection, tempDir, 1000)
        {
        }

        public ThreadedSqlLoaderInserter(TBConnection connection, DirectoryInfo tempDir, int bufferSize)
        {
            if (connection == null)
                throw new ArgumentNullException("connection");
            if (bufferSize <= 0)
                throw new ArgumentOutOfRangeException("bufferSize");

            this.connection = connection;

            try
            {
                if (tempDir != null)
                {
                    this.tempDir = tempDir;
                    this.deleteTempDir = false;
                }
                else
                {
                    // Creates a randomly named subdirectory of the system temp path and retries on
                    // IOException. tries counts the failures, so the error is rethrown on the
                    // 501st failed attempt.
                    DirectoryInfo @base = new DirectoryInfo(Path.GetTempPath());
                    DirectoryInfo random;
                    int tries = 0;
                    while (true)
                    {
                        try
                        {
                            random = @base.CreateSubdirectory(Path.GetRandomFileName());
                            break;
                        }
                        catch (IOException)
                        {
                            if (tries >= 500)
                                throw;
                        }
                        ++tries;
                    }

                    this.tempDir = random;
                    this.deleteTempDir = true;
                }

                this.sqlLoaderLockObject = new Object();

                // The consumer is started last, once every field it reads is set, because Work may
                // begin at once on the background thread.
                this.pc = new ProducerConsumer<Request>(bufferSize);
                this.callback = pc.CreateProducerCallback();
                this.pc.RunConsumerInBackgroundThread(Work, null);
            }
            catch
            {
                // Removes only a directory created here, recursively; a caller-supplied directory
                // is left alone.
                if (this.deleteTempDir)
                    this.tempDir.Delete(true);
                throw;
            }
        }

        #endregion

        #region Properties

        public override InsertMethod Method
        {
            get { return InsertMethod.Direct; }
        }

        public override TBConnection Connection
        {
            get
            {
                if (callback == null)
                    throw new ObjectDisposedException(GetType().Name);
                return connection;
            }
        }

        #endregion

        #region Methods

        [BlameCallerForException(typeof(ObjectDisposedException))]
        public override void HandleFeature(Feature feature)
        {
            if (feature == null)
                throw new ArgumentNullException("feature");

            ProducerCallback<Request> callback = this.callback;
            if (callback == null)
                throw new ObjectDisposedException(GetType().Name);

            // Resolves the class by name to the connection's own instance, so the buffer keys stay
            // consistent. A name the connection does not know raises ArgumentOutOfRangeException.
            FeatureClass fc = this.connection.FeatureClasses[feature.FeatureClass.Name];

            if (fc == null)
                throw new ArgumentOutOfRangeException("feature");

            InsertFeatureRequest request = new InsertFeatureRequest(fc, feature);
            // Only queues the feature; writing it happens later on the consumer thread, so write
            // errors do not surface from this call.
            callback.Produced(request);
        }

        [BlameCallerForException(typeof(ObjectDisposedException))]
        public override void FeatureClassFinished(FeatureClass featureClass)
        {
            if (featureClass == null)
                throw new ArgumentNullException("featureClass");

            ProducerCallback<Request> callback = this.callback;
            if (callback == null)
                throw new ObjectDisposedException(GetType().Name);

            FeatureClass fc = this.connection.FeatureClasses[featureClass.Name];

            if (fc == null)
                throw new ArgumentOutOfRangeException("featureClass");

            FeatureClassFinishedRequest request = new FeatureClassFinishedRequest(fc);
            callback.Produced(request);
        }

        [BlameCallerForException(typeof(ObjectDisposedException))]
        public override void WaitForCompletion(FeatureClass featureClass)
        {
            ProducerCallback<Request> callback = this.callback;
            if (callback == null)
                throw new ObjectDisposedException(GetType().Name);

            FeatureClass fc;
            // A null class means flush every class that has pending features.
            if (featureClass == null)
                fc = null;
            else
            {
                fc = this.connection.FeatureClasses[featureClass.Name];
                if (fc == null)
                    throw new ArgumentOutOfRangeException("featureClass");
            }

            // Private monitor for this call only. It is entered before the request is queued, and
            // Wait releases it atomically, so the consumer's PulseAll cannot fire before this
            // thread is waiting.
            object pulse = new object();
            FlushBuffersRequest request = new FlushBuffersRequest(pulse, fc);

            Monitor.Enter(pulse);
            try
            {
                // Also wakes the waiter when the background side raises an exception, so the wait
                // does not rely on the flush request pulsing.
                EventHandler handler = (sender, e) =>
                {
                    Monitor.Enter(pulse);
                    try
                    {
                        Monitor.PulseAll(pulse);
                    }
                    finally
                    {
                        Monitor.Exit(pulse);
                    }
                };

                ((BackgroundExceptionCallback)callback).BackgroundException += handler;
                try
                {
	                callback.Produced(request);
	                Monitor.Wait(pulse);
                }
                finally
                {
                    ((BackgroundExceptionCallback)callback).BackgroundException -= handler;
                }

                // After waking, any exception recorded on the background side is rethrown here,
                // wrapped.
                System.Exception exc = ((BackgroundExceptionCallback)callback).GetBackgroundException();
                if (exc != null)
                    throw new BackgroundThreadException(exc);
            }
            finally
            {
                Monitor.Exit(pulse);
            }
        }

        [DelegationMethod]
		public override void WaitForCompletion()
		{
			WaitForCompletion(null);
		}

		/// <summary>
		/// Consumer loop on the background thread. The buffer is a local, so per-class state is
		/// never shared with callers. The loop runs until Consume returns false. The finally block
		/// first waits for a running load, so files are not deleted under it, and then deletes the
		/// files no load has taken. IO errors during this cleanup are ignored.
		/// </summary>
		private void Work(ConsumerCallback<Request> callback, object state)
        {
            HashMap<FeatureClass, SqlLoaderArguments> buffer = new HashMap<FeatureClass, SqlLoaderArguments>();
            try
            {
                Request request;
                while (callback.Consume(out request))
                {
                    request.Perform(this, buffer);
                }
            }
            finally
            {
                JoinSqlLoader();
                foreach (SqlLoaderArguments args in buffer.Values)
                {
                    try
                    {
                        if (args.SQLLoaderFiles != null)
                        {
                            args.SQLLoaderFiles.Delete();
                            args.SQLLoaderFiles.Dispose();
                        }
                    }
                    catch (IOException)
                    {
                        // ignore cleanup exceptions
                    }
                }
            }
        }

        /// <summary>
        /// Runs inside the lock, which is re-entrant, so the nested EndExecuteSqlLoader can wait on
        /// it. If that call throws a stored error, no new thread starts and the arguments are left
        /// unchanged. Otherwise the current files and count go to the new thread, and the class
        /// moves on: after a load of set 1, it writes into set 2.
        /// </summary>
        private void BeginExecuteSqlLoader(SqlLoaderArguments arguments)
        {
            lock (sqlLoaderLockObject)
            {
                EndExecuteSqlLoader(null);  // make sure that previous sqlLoader is done...

                ParameterizedThreadStart pts = ExecuteSqlLoaderBackground;

                sqlLoaderThread = new Thread(pts);
                sqlLoaderFc = arguments.FeatureClass;

                // The alias packs the files and the count into a single object for
                // ParameterizedThreadStart.
                sqlLoaderThread.Start(new KeyValuePair(arguments.SQLLoaderFiles, arguments.Count));

                arguments.Count = 0;
                arguments.SQLLoaderFiles = new SQLLoaderFiles(tempDir, arguments.FeatureClass, ++arguments.LastSequenceNumber);
            }
        }

        /// <summary>
        /// With a non-null fc that is not the class being loaded, or when no load is running, this
        /// returns at once; any stored error is then left for a later call. With null, it waits for
        /// any load and picks up its error.
        /// </summary>
        private void EndExecuteSqlLoader(FeatureClass fc)
        {
            System.Exception exc;

            lock (sqlLoaderLockObject)
            {
                if (fc != null && !fc.Equals(sqlLoaderFc))
                    return;

                while (sqlLoaderThread != null)
                    Monitor.Wait(sqlLoaderLockObject);

                exc = sqlLoaderException;
                sqlLoaderException = null;
            }

            // Runs outside the lock so the error handler never runs while holding it. If
            // OnErrorOccurred returns true, the error is swallowed and work continues.
            if (exc != null && !base.OnErrorOccurred(null, exc))
                throw new BackgroundThreadException(exc);
        }

        /// <summary>
        /// Waits for a running load without taking or clearing its stored error.
        /// </summary>
        private void JoinSqlLoader()
        {
            lock (sqlLoaderLockObject)
            {
                while (sqlLoaderThread != null)
                    Monitor.Wait(sqlLoaderLockObject);
            }
        }

        private void ExecuteSqlLoaderBackground(object arg)
        {
            System.Exception exc = null;
            try
            {
                KeyValuePair pair = (KeyValuePair)arg;
                ExecuteSqlLoader(pair.Key, pair.Value);
            }
            catch (System.Exception e)
            {
                // A thread abort is not recorded as a load failure.
                if (!(e is ThreadAbortException))
                    exc = e;
            }
            finally
            {
                // Clears the running state and wakes every thread waiting in EndExecuteSqlLoader
                // or JoinSqlLoader; this runs even when the load failed.
                lock (sqlLoaderLockObject)
                {
                    if (exc != null)
                        sqlLoaderException = exc;
                    sqlLoaderThread = null;
                    sqlLoaderFc = null;
                    Monitor.PulseAll(sqlLoaderLockObject);
                }
            }
        }

        /// <summary>
        /// Closes the files, records the class's feature count, runs the load and checks the
        /// difference against count. Example: before = 5000, count = 10000, after = 14990 gives
        /// insertedRows = 9990, so an exception reports 10 missing rows. deleteFromDatabase is set
        /// on every failure path except a thread abort, and then the files are kept on disk rather
        /// than deleted.
        /// </summary>
        private static void ExecuteSqlLoader(SQLLoaderFiles files, int count)
        {
            bool deleteFromDatabase = false;
            FeatureClass fc = null;
            long before = -1;
            int insertedRows = -1;
            try
            {
                files.Close();

                fc = (FeatureClass)files.Table;
                before = fc.GetFeatureCount();

                // to insert into the jobview we need a selected job
                if (fc.IsJobEnabled)
                {
                    // Job-enabled classes need a selected job, which is leased for ten seconds
                    // before loading.
                    Job job = fc.Connection.Jobs.Selected;
                    job.Lease(new TimeSpan(0, 0, 10));
                }

                files.ExecuteSqlLoader();

                insertedRows = (int)(fc.GetFeatureCount() - before);
                if (insertedRows != count)
                {
                    deleteFromDatabase = true;
                    throw new SqlLoaderFailedException(files.Table.Name, count - insertedRows, count, null);
                }
            }
            catch (System.Exception e)
            {
                // The count-mismatch exception is rethrown as it is, without killing the loader.
                if (deleteFromDatabase)
                    throw;
                else
                {
                    // Any other failure kills the loader process first. A thread abort is then
                    // rethrown before the flag is set, so the files are still deleted.
                    files.KillSqlLoader();

                    if (e is ThreadAbortException)
                        throw;	// it is not exactly a sqlLoader fail...

                    deleteFromDatabase = true;
                    // insertedRows still -1 means the failure came before the after-count was
                    // taken. The count is retried when the before-count is known; otherwise, or if
                    // the retry fails, all count rows are reported missing.
                    if (insertedRows == -1)
                    {
                        insertedRows = 0;
                        if (before != -1)
                        {
                            try
                            {
                                insertedRows = (int)(fc.GetFeatureCount() - before);
                            }
                            catch (System.Exception)
                            {
                                // ignore as nothing can be done.
                            }
                        }
                    }
                    throw new SqlLoaderFailedException(files.Table.Name, count - insertedRows, count, e);
                }
            }
            finally
            {
                try
                {
                    // Files are deleted only after a successful load; a delete failure then
                    // propagates. Dispose always runs.
                    if (!deleteFromDatabase)
                        files.Delete();
                }
                catch (System.Exception)
                {
                    if (!deleteFromDatabase)
                        throw;
                    // if deleteFromDatabase==true, then there was already an exception from above, so we
                    // do not want to overwrite this one here
                }
                finally
                {
                    files.Dispose();
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Only the first caller gets a non-null callback, so the shutdown below runs once even
            // with concurrent calls.
            ProducerCallback<Request> callback = Interlocked.Exchange<ProducerCallback<Request>>(ref this.callback, null);

            if (callback != null)
            {
                try
                {
                    callback.Dispose();
                    // Waits up to one second for the consumer. Any error here is logged rather
                    // than thrown, and pc is disposed regardless.
                    pc.WaitForConsumers(new TimeSpan(0, 0, 1));
                }
                catch (System.Exception e)
                {
                    Type thisType = this.GetType();

                    ILog log = LogManager.GetLogger(thisType);

                    log.Error(
                        string.Format("Error while disposing {0}.", thisType.Name),
                        e);
                }
                finally
                {
                    pc.Dispose();
                }

                if (this.deleteTempDir)
                {
                    try
                    {
                        // Non-recursive delete: an IOException, for example because files remain,
                        // is logged only as a warning.
                        this.tempDir.Delete(false);
                    }
                    catch (IOException e)
                    {
                        ILog log = LogManager.GetLogger(this.GetType());

                        log.Warn(string.Format("Unable to delete temporary directory."), e);
                    }
                    catch (System.Exception e)
                    {
                        Type thisType = this.GetType();

                        ILog log = LogManager.GetLogger(thisType);

                        log.Error(
                            string.Format("Error while disposing {0}.", thisType.Name),
                            e);
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Work item run on the consumer thread with the owning inserter and the per-class buffer.
        /// </summary>
        private abstract class Request
        {
            public abstract void Perform(ThreadedSqlLoaderInserter outer, HashMap<FeatureClass, SqlLoaderArguments> buffer);
        }

        private class InsertFeatureRequest : Request
        {
            private readonly FeatureClass fc;
            private readonly Feature feature;

            public InsertFeatureRequest(FeatureClass fc, Feature feature)
            {
                this.fc = fc;
                this.feature = feature;
            }

            public override void Perform(ThreadedSqlLoaderInserter outer, HashMap<FeatureClass, SqlLoaderArguments> buffer)
            {
                SqlLoaderArguments arguments;
                SQLLoaderFiles files;

                // SQLLoaderFiles is null after FeatureClassFinished, so a later insert for that
                // class gets new files with the next sequence number.
                if (buffer.TryGetValue(fc, out arguments))
                {
                    files = arguments.SQLLoaderFiles;
                    if (files == null)
                    {
                        files = new SQLLoaderFiles(outer.tempDir, arguments.FeatureClass, ++arguments.LastSequenceNumber);
                        arguments.SQLLoaderFiles = files;
                    }
                }
                else
                {
                    arguments = new SqlLoaderArguments(fc);
                    files = new SQLLoaderFiles(outer.tempDir, arguments.FeatureClass, ++arguments.LastSequenceNumber);
                    arguments.SQLLoaderFiles = files;

                    buffer.Add(fc, arguments);
                }

                // A zero count means the current file set has received nothing yet, so it is
                // created before the first write.
                if (arguments.Count == 0)
                {
                    files.Create();
                }

                files.WriteToDataFile(feature);

                if(++arguments.Count >= INSERT_SIZE)
                    outer.BeginExecuteSqlLoader(arguments);
            }
        }

        private class FeatureClassFinishedRequest : Request
        {
            private readonly FeatureClass fc;

            public FeatureClassFinishedRequest(FeatureClass fc)
            {
                this.fc = fc;
            }

            public override void Perform(ThreadedSqlLoaderInserter outer, HashMap<FeatureClass, SqlLoaderArguments> buffer)
            {
                SqlLoaderArguments arguments;
                // Loads any pending features, then clears the file reference, so the class holds
                // no open files until another insert arrives.
                if (buffer.TryGetValue(fc, out arguments) && arguments.Count > 0)
                {
                    outer.BeginExecuteSqlLoader(arguments);
                    arguments.SQLLoaderFiles = null;
                }
            }
        }

        private class FlushBuffersRequest : Request
        {
            private readonly Object toPulse;
            private readonly FeatureClass featureClass;

            public FlushBuffersRequest(object toPulse, FeatureClass featureClass)
            {
                this.toPulse = toPulse;
                this.featureClass = featureClass;
            }

            public override void Perform(ThreadedSqlLoaderInserter outer, HashMap<FeatureClass, SqlLoaderArguments> buffer)
            {
                // Each BeginExecuteSqlLoader waits for the previous load, so the classes are
                // loaded one after another.
                if (featureClass == null)
                {
                    foreach (SqlLoaderArguments args in buffer.Values)
                    {
                        if (args.Count > 0)
                        {
                            outer.BeginExecuteSqlLoader(args);
                        }
                    }
                }
                else
                {
                    SqlLoaderArguments arguments;
                    if (buffer.TryGetValue(featureClass, out arguments) && arguments.Count > 0)
                    {
                        outer.BeginExecuteSqlLoader(arguments);
                    }
                }
                // Waits for the last load, or for the named class's load, and reports its error
                // before the waiting caller is woken.
                outer.EndExecuteSqlLoader(featureClass);

                Monitor.Enter(toPulse);
                try
                {
                    Monitor.PulseAll(toPulse);
                }
                finally
                {
                    Monitor.Exit(toPulse);
                }
            }
        }
    }
}
