using System;
using System.Collections.Generic;
using System.Threading;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.Provider.Common;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.Tools.Threading;
using log4net;

namespace Autodesk.Map.IM.Data.DAL.Generic
{
	///<summary>Implements a threaded bulk inserter.</summary>
	public class ThreadedBulkFeatureInserter : BulkInserter
	{
		/// <summary>
		/// The queue holds up to 1200 requests, six batches of 200. All buffering and database work
		/// runs on one consumer thread, so the buffer map needs no locking.
		/// </summary>
		private const int BULK_SIZE = 200;

		private readonly TBConnection connection;
		private readonly ProducerConsumer<Request> pc;

		/// <summary>
		/// Set to null atomically in Dispose; public members read it once into a local so a
		/// concurrent dispose cannot null it between the check and the use.
		/// </summary>
		private ProducerCallback<Request> callback;

		///<summary>Creates a new instance of ThreadedBulkInserter.</summary>
		///<param name="connection">The connection to insert features into.</param>
		public ThreadedBulkFeatureInserter(TBConnection connection)
		{
			if (connection == null)
				throw new ArgumentNullException("connection");

			this.connection = connection;
			pc = new ProducerConsumer<Request>(BULK_SIZE * 6);
			callback = pc.CreateProducerCallback();
			pc.RunConsumerInBackgroundThread(Work, null);
		}

		///<summary>The method that is implemented (BULK_SQL or API)</summary>
		public override InsertMethod Method
		{
			get { return InsertMethod.API; }
		}

		///<summary>The TBConnection connected to this inserter</summary>
		///<exception cref="ObjectDisposedException">If this class is already disposed</exception>
		public override TBConnection Connection
		{
			get
			{
				if (callback == null)
					throw new ObjectDisposedException(GetType().Name);

				return connection;
			}
		}

		///<summary>Handles a feature of a specific feature class to insert.</summary>
		///<param name="feature">A feature.</param>
		///<exception cref="ArgumentNullException"><paramref name="feature"/> is <see langword="null"/>.</exception>
		///<exception cref="ObjectDisposedException">The bulk inserter was disposed before.</exception>
		///<exception cref="ArgumentOutOfRangeException"><paramref name="feature"/> is not belonging to the <see cref="Connection"/>.</exception>
		[BlameCallerForException(typeof(ObjectDisposedException))]
		public override void HandleFeature(Feature feature)
		{
			if (feature == null)
				throw new ArgumentNullException("feature");

			ProducerCallback<Request> callback = this.callback;
			if (callback == null)
				throw new ObjectDisposedException(GetType().Name);

			// Looks up the class by name on this connection, so a class from another connection is
			// replaced by, or rejected against, this connection's own instance.
			FeatureClass fc = connection.FeatureClasses[feature.FeatureClass.Name];
			if (fc == null)
				throw new ArgumentOutOfRangeException("feature");

			Request request = new InsertFeatureRequest(fc, feature);
			callback.Produced(request);
		}

		///<summary>Performs the last changes to the feature class which are necessary after inserting all features.</summary>
		///<param name="featureClass">A feature class.</param>
		///<exception cref="ArgumentNullException"><paramref name="featureClass"/> is <see langword="null"/>.</exception>
		///<exception cref="ArgumentOutOfRangeException"><paramref name="featureClass"/> is not belonging to the <see cref="Connection"/>.</exception>
		///<exception cref="ObjectDisposedException">The bulk inserter was disposed before.</exception>
		[BlameCallerForException(typeof(ObjectDisposedException))]
		public override void FeatureClassFinished(FeatureClass featureClass)
		{
			if (featureClass == null)
				throw new ArgumentNullException("featureClass");

			ProducerCallback<Request> callback = this.callback;
			if (callback == null)
				throw new ObjectDisposedException(GetType().Name);

			FeatureClass fc = connection.FeatureClasses[featureClass.Name];
			if (fc == null)
				throw new ArgumentOutOfRangeException("featureClass");

			Request request = new FeatureClassFinishedRequest(fc);
			callback.Produced(request);
		}

		///<summary>Waits for completion of all inserts and post actions.</summary>
		///<param name="featureClass">A feature class.</param>
		///<exception cref="BackgroundThreadException">An exception occurred in the background thread.</exception>
		///<exception cref="ArgumentOutOfRangeException"><paramref name="featureClass"/> is not belonging to the <see cref="Connection"/>.</exception>
		///<exception cref="ObjectDisposedException">The bulk inserter was disposed before.</exception>
		[BlameCallerForException(typeof(ObjectDisposedException))]
		public override void WaitForCompletion(FeatureClass featureClass)
		{
			ProducerCallback<Request> callback = this.callback;
			if (callback == null)
				throw new ObjectDisposedException(GetType().Name);

			FeatureClass fc;
			if (featureClass == null)
			{
				fc = null;
			}
			else
			{
				fc = connection.FeatureClasses[featureClass.Name];
				if (fc == null)
					throw new ArgumentOutOfRangeException("featureClass");
			}

			// A fresh lock object is used per call. It is held before the request is queued, and
			// Monitor.Wait releases it, so the worker's PulseAll cannot happen before the wait
			// starts and be lost.
			object pulse = new object();
			Request request = new FlushBuffersRequest(pulse, fc);

			Monitor.Enter(pulse);
			try
			{
				// If the worker fails, the flush request may never pulse; this handler wakes the
				// waiter so it does not block forever.
				EventHandler handler = delegate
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
				callback.BackgroundException += handler;
				try
				{
					callback.Produced(request);
					Monitor.Wait(pulse);
				}
				finally
				{
					callback.BackgroundException -= handler;
				}

				// Errors from the worker surface here, wrapped, after the wait returns.
				System.Exception inner = callback.GetBackgroundException();
				if (inner != null)
					throw new BackgroundThreadException(inner);
			}
			finally
			{
				Monitor.Exit(pulse);
			}

		}

		///<summary>Waits until all worked items are processed.</summary>
		///<exception cref="BackgroundThreadException">An exception in a background thread occured.</exception>
		///<exception cref="ObjectDisposedException">The bulk inserter was disposed before.</exception>
		[DelegationMethod]
		public override void WaitForCompletion()
		{
			WaitForCompletion(null);
		}

		/// <summary>
		/// Consumer loop. It owns the per-class buffers and, when the queue ends, disposes every
		/// prepared command that is still open, even if a request threw.
		/// </summary>
		private void Work(ConsumerCallback<Request> callback, object state)
		{
			HashMap<FeatureClass, FeatureData> buffer = new HashMap<FeatureClass, FeatureData>();

			Request request;
			try
			{
				while (callback.Consume(out request))
				{
					request.Perform(this, buffer);
				}
			}
			finally
			{
				foreach (FeatureData data in buffer.Values)
				{
					if (data != null && data.InsertCommand != null)
						data.InsertCommand.Dispose();
				}
			}
		}

		/// <summary>
		/// Runs only on the worker thread and shares error handling with the other API inserter. A
		/// declined error propagates out of Work.
		/// </summary>
		private void InsertFeatures(FeatureClass fc, FeatureData data)
		{
			try
			{
				//first try to execute a bulk insert statement
				data.InsertCommand = data.InsertCommand ?? fc.PrepareInsert();
				fc.InsertFeatures(data.Features, data.InsertCommand);
			}
			catch (BulkStatementFailedException ex)  //couldn't execute in a bulk statement
			{
				foreach (KeyValuePair<int, System.Exception> kvp in ex)
				{
					if (!OnErrorOccurred(data.Features[kvp.Key], kvp.Value))
						throw;
				}
			}
			catch (System.Exception inner)
			{
				if (!OnErrorOccurred(null, inner))
					throw;
			}
		}

		///<summary>Disposes the object.</summary>
		///<param name="disposing">If <c>true</c> all managed resources are disposed.</param>
		protected override void Dispose(bool disposing)
		{
			// Exchange makes only the first Dispose call shut down the queue, even when called
			// from several threads.
			ProducerCallback<Request> callback = Interlocked.Exchange(ref this.callback, null);
			if (callback != null)
			{
				try
				{
					callback.Dispose();
					// Waits at most one second for the worker to drain. Errors are logged, not
					// thrown, so disposal always reaches pc.Dispose.
					pc.WaitForConsumers(new TimeSpan(0, 0, 1));
				}
				catch (System.Exception ex)
				{
					Type type = GetType();
					ILog log = LogManager.GetLogger(type);
					log.Error(String.Format("Error while disposing {0}.", type.Name), ex);
				}
				finally
				{
					pc.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private abstract class Request
		{
			public abstract void Perform(ThreadedBulkFeatureInserter outer, HashMap<FeatureClass, FeatureData> buffer);
		}

		private class InsertFeatureRequest : Request
		{
			private readonly FeatureClass fc;
			private readonly Feature feature;

			public InsertFeatureRequest(FeatureClass fc, Feature feature)
			{
				this.feature = feature;
				this.fc = fc;
			}

			public override void Perform(ThreadedBulkFeatureInserter outer, HashMap<FeatureClass, FeatureData> buffer)
			{
				FeatureData data;
				if (!buffer.TryGetValue(fc, out data))
				{
					data = new FeatureData();
					buffer.Add(fc, data);
				}
				else if (data == null)
				{
					data = new FeatureData();
					buffer[fc] = data;
				}
				data.Features.Add(feature);

				if (data.Features.Count >= BULK_SIZE)
				{
					outer.InsertFeatures(fc, data);
					data.Features.Clear();
				}
			}
		}

		private class FeatureClassFinishedRequest : Request
		{
			private readonly FeatureClass fc;

			public FeatureClassFinishedRequest(FeatureClass fc)
			{
				this.fc = fc;
			}

			public override void Perform(ThreadedBulkFeatureInserter outer, HashMap<FeatureClass, FeatureData> buffer)
			{
				FeatureData data;
				if (buffer.TryGetValue(fc, out data))
				{
					if (data == null)
						return;

					if (data.Features.Count > 0)
						outer.InsertFeatures(fc, data);
					if (data.InsertCommand != null)
						data.InsertCommand.Dispose();
					// Null marks the class as finished; a later insert creates fresh buffers, and
					// Work's cleanup skips this entry.
					buffer[fc] = null;
				}
			}
		}

		private class FlushBuffersRequest : Request
		{
			private readonly object toPulse;
			private readonly FeatureClass fc;

			public FlushBuffersRequest(object toPulse, FeatureClass fc)
			{
				this.toPulse = toPulse;
				this.fc = fc;
			}

			public override void Perform(ThreadedBulkFeatureInserter outer, HashMap<FeatureClass, FeatureData> buffer)
			{
				if (fc == null)
				{
					foreach (KeyValuePair<FeatureClass, FeatureData> kvp in buffer)
					{
						FeatureData data = kvp.Value;
						if (data != null && data.Features.Count > 0)
						{
							outer.InsertFeatures(kvp.Key, data);
							data.Features.Clear();
						}
					}
				}
				else
				{
					FeatureData data;
					if (buffer.TryGetValue(fc, out data))
					{
						if (data != null && data.Features.Count > 0)
						{
							outer.InsertFeatures(fc, data);
							data.Features.Clear();
						}
					}
				}
				// Pulses after the flush even when there was nothing to insert. If InsertFeatures
				// throws, no pulse happens, and the BackgroundException handler wakes the waiter
				// instead.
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

		private class FeatureData
		{
			public IInsertCommand InsertCommand;
			public readonly List<Feature> Features = new List<Feature>(BULK_SIZE);
		}
	}
}
