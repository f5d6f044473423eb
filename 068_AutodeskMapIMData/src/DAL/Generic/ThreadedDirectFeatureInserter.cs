using System;
using System.Collections.Generic;
using System.Threading;
using Autodesk.Map.IM.Collections.Generic;
using AEx = Autodesk.Map.IM.Exception;
using AT = Autodesk.Map.IM.Tools.Threading;
using AS = Autodesk.Map.IM.Data.DAL.Schema;
using AP = Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.Data.DAL.Generic {
	/// <summary>
	/// Uses a dedicated background thread to do the bulk inserts.
	/// </summary>
	public class ThreadedDirectFeatureInserter : BulkInserter {
		/// <summary>
		/// Work items run in order on the single consumer thread; only that thread touches the
		/// per-class buffer, so the buffer needs no locking.
		/// </summary>
		private abstract class Request {
			public abstract void Perform(ThreadedDirectFeatureInserter outer, HashMap<FeatureClass, List<Feature>> buffer);
		}

		private class InsertFeatureRequest : Request {
			private readonly FeatureClass fc;
			private readonly Feature feature;

			public InsertFeatureRequest(FeatureClass fc, Feature feature) {
				this.feature = feature;
				this.fc = fc;
			}

			/// <summary>
			/// Adds the feature to its class buffer and writes a batch once 200 features collect. A
			/// null buffer entry marks a class finished earlier, and a fresh buffer replaces it.
			/// </summary>
			public override void Perform(ThreadedDirectFeatureInserter outer, HashMap<FeatureClass, List<Feature>> buffer) {
				List<Feature> fcBuf;
				if (!buffer.TryGetValue(fc, out fcBuf)) {
					fcBuf = new List<Feature>(BULK_SIZE);
					buffer.Add(fc, fcBuf);
				} else if (fcBuf == null) {
					fcBuf = new List<Feature>(BULK_SIZE);
					buffer[fc] = fcBuf;
				}

				fcBuf.Add(feature);
				if (fcBuf.Count >= BULK_SIZE) {
					outer.InsertFeatures(fc, fcBuf);
					// The same list is reused after each batch, so features stay in it only until
					// their batch is written.
					fcBuf.Clear();
				}
			}
		}

		private class FeatureClassFinishedRequest : Request {
			private readonly FeatureClass fc;

			public FeatureClassFinishedRequest(FeatureClass fc) {
				this.fc = fc;
			}

			/// <summary>
			/// Writes whatever is left for the class, then sets its entry to null so later flushes
			/// skip it. A class never seen gets no entry at all.
			/// </summary>
			public override void Perform(ThreadedDirectFeatureInserter outer, HashMap<FeatureClass, List<Feature>> buffer) {
				List<Feature> fcBuf;
				if (buffer.TryGetValue(fc, out fcBuf) && fcBuf != null) {
					if (fcBuf.Count != 0) {
						outer.InsertFeatures(fc, fcBuf);
					}
					buffer[fc] = null;
				}
			}
		}

		private class FlushBuffersRequest : Request {
			private readonly object toPulse;
			private readonly FeatureClass fc;

			public FlushBuffersRequest(object toPulse, FeatureClass fc) {
				this.toPulse = toPulse;
				this.fc = fc;
			}

			/// <summary>
			/// A null class flushes every buffer. The pulse always comes last, so the waiting
			/// caller wakes only after all earlier queued requests have run.
			/// </summary>
			public override void Perform(ThreadedDirectFeatureInserter outer, HashMap<FeatureClass, List<Feature>> buffer) {
				if (fc == null) {
					foreach (KeyValuePair<FeatureClass, List<Feature>> pair in buffer) {
						List<Feature> fcBuf = pair.Value;
						if (fcBuf != null && fcBuf.Count != 0) {
							outer.InsertFeatures(pair.Key, fcBuf);
							fcBuf.Clear();
						}
					}
				} else {
					List<Feature> fcBuf;
					if (buffer.TryGetValue(fc, out fcBuf) && fcBuf != null && fcBuf.Count != 0) {
						outer.InsertFeatures(fc, fcBuf);
						fcBuf.Clear();
					}
				}

				lock (toPulse) Monitor.PulseAll(toPulse);
			}
		}

		private const int BULK_SIZE = 200;
		private readonly TBConnection connection;
		private readonly AT.ProducerConsumer<Request> pc;
		private AT.ProducerCallback<Request> callback;
		/// <summary> Creates a new ThreadedDirectFeatureInserter. </summary>
		/// <exception cref="ArgumentNullException">If <paramref name="connection"/> is <see langword="null"/>.</exception>
		public ThreadedDirectFeatureInserter(TBConnection connection) {
			if (connection == null) throw new ArgumentNullException("connection");
			this.connection = connection;
			// The queue is bounded at 1200 requests, so producers may block while the consumer
			// writes batches.
			pc = new AT.ProducerConsumer<Request>(1200);
			callback = pc.CreateProducerCallback();
			pc.RunConsumerInBackgroundThread(this.Work, null);
		}

		/// <summary>
		/// Gets information on how this bulk inserter operates.
		/// </summary>
		public override BulkInserter.InsertMethod Method { get { return InsertMethod.SQL; } }

		///<summary>
		///The <see cref="TBConnection"/> on which this class operates.
		///</summary>
		///<exception cref="ObjectDisposedException"><see cref="Dispose()"/> has already been called.</exception>
		public override TBConnection Connection {
			get {
				// Dispose sets the callback to null, and that null marks the object as disposed.
				if (callback == null) throw new ObjectDisposedException(GetType().Name);
				return connection;
			}
		}

		private void Work(AT.ConsumerCallback<Request> callback, Object state) {
			HashMap<FeatureClass, List<Feature>> buffer = new HashMap<FeatureClass, List<Feature>>();
			// Consume has an out parameter, so the variable is declared once outside the loop and
			// reused.
			Request request; // Don't move into while loop
			while (callback.Consume(out request)) {
				request.Perform(this, buffer);
			}
		}

		[AEx::BlameCallerForException(typeof(ObjectDisposedException))]
		public override void HandleFeature(Feature feature) {
			if (feature == null) throw new ArgumentNullException("feature");

			// The field is copied to a local so that a Dispose on another thread cannot null it
			// between the check and the use.
			AT.ProducerCallback<Request> cb = this.callback;
			if (cb == null) throw new ObjectDisposedException(GetType().Name);

			// The feature's class is looked up again on this connection by name; a class this
			// connection does not know is rejected here, on the caller's thread.
			FeatureClass fc = connection.FeatureClasses[feature.FeatureClass.Name];
			if (fc == null) throw new ArgumentOutOfRangeException("feature");

			InsertFeatureRequest req = new InsertFeatureRequest(fc, feature);
			cb.Produced(req);
		}

		[AEx::BlameCallerForException(typeof(ObjectDisposedException))]
		public override void FeatureClassFinished(FeatureClass featureClass) {
			if (featureClass == null) throw new ArgumentNullException("featureClass");

			AT.ProducerCallback<Request> cb = this.callback;
			if (cb == null) throw new ObjectDisposedException(GetType().Name);

			FeatureClass fc = connection.FeatureClasses[featureClass.Name];
			if (fc == null) throw new ArgumentOutOfRangeException("featureClass");

			FeatureClassFinishedRequest req = new FeatureClassFinishedRequest(fc);
			cb.Produced(req);
		}

		[AEx::BlameCallerForException(typeof(ObjectDisposedException))]
		public override void WaitForCompletion(FeatureClass featureClass) {
			AT.ProducerCallback<Request> cb = this.callback;
			if (cb == null) throw new ObjectDisposedException(GetType().Name);

			FeatureClass fc;
			if (featureClass == null) {
				fc = null;
			} else {
				fc = connection.FeatureClasses[featureClass.Name];
				if (fc == null) throw new ArgumentOutOfRangeException("featureClass");
			}

			Object pulse = new object();
			FlushBuffersRequest req = new FlushBuffersRequest(pulse, fc);
			// The lock is taken before the request is queued. The consumer cannot pulse until Wait
			// releases the lock, so the pulse cannot be lost.
			lock (pulse) {
				// If the background thread fails, the flush may never run, so this handler wakes
				// the waiter and the failure is rethrown below.
				EventHandler exHandler = delegate {
										 	lock (pulse) Monitor.PulseAll(pulse);
				};
				cb.BackgroundException += exHandler;
				try {
					cb.Produced(req);
					Monitor.Wait(pulse);
				} finally {
					cb.BackgroundException -= exHandler;
				}

				System.Exception ex = cb.GetBackgroundException();
				if (ex != null) throw new AEx::BackgroundThreadException(ex);
			}
		}

		///<summary> Blocks the current thread until all Features passed to <see cref="HandleFeature"/> have been
		///handled by this <see cref="BulkInserter"/>.</summary>
		///<remarks> The Features are passed to a background thread immediately, but the actual inserts
		///are usually queued up until more features accumulate.</remarks>
		[AEx::DelegationMethod]
		public override void WaitForCompletion() {
			WaitForCompletion(null);
		}

		#region Changing data (Bulk)

		private void InsertFeatures(FeatureClass fc, List<Feature> features) {
			//we need the name first so we can lookup the table that we want to insert to
			AS::ITable table;
			if (!connection.GetSchemaInfo().TryGetTable(fc.ITable.Name, out table)) {
				throw new ArgumentOutOfRangeException(nameof(fc), fc.Name, "Unable to find table for feature class.");
			}

			//map from field name to index into the features that will be inserted
			var attrIndexMap = new HashMap<string, int>(StringComparer.Ordinal);
			foreach (AS::IAttribute a in table.Attributes) {
				attrIndexMap.Add(a.Name, fc.Attributes.IndexOf(a.Name));
			}

			//1st pass on attrIndexMap: Collect names of Attributes that we can (and want to) insert from all Features
			var attrNamesToDelete = new List<string>();
			// After this pass, the map holds only the columns that no feature modified or keyed.
			// Each column that some feature sets is removed from the map and will be inserted for
			// every feature in the batch.
			for (int i = 0; i < features.Count; i++) {
				var feature = features[i];
				foreach (KeyValuePair<string, int> p in attrIndexMap) {
					if (p.Value >= 0) {
						Attribute attr = feature.Attributes[p.Value];

						//This case determines whether we are going to write this attribute at all.
						//Attributes that are never set by any Feature will never be inserted.
						if (attr.Modified || (attr.IsPrimaryKey && !attr.IsDBNull)) attrNamesToDelete.Add(p.Key);
					}
				}
				if (attrNamesToDelete.Count != 0) {
					foreach (var name in attrNamesToDelete) {
						attrIndexMap.Delete(name);
					}
					attrNamesToDelete.Clear();
				}
			}

			// Find out which Attributes we can write. If we determined there was nothing to write, write the ID...
			AS::IAttribute[] attrArr = new AS::IAttribute[table.Attributes.Count - attrIndexMap.Count];

			if (attrArr.Length == 0) {
				//This may happen if there is a single, empty Feature that is in Editable state,
				//but which has no Attribute marked as modified.
				//If the primary key attribute is a 'normal' (non-autoincrement) attribute, inserting without
				//values would create a NULL value for it and thus break NOT NULL constraint.
				string pkName = fc.Attributes.PrimaryKey.Name;
				attrArr = new[] { table.GetAttribute(pkName) };
				attrIndexMap.Delete(pkName);
			}
			var attrValues = new object[attrArr.Length][];

			int j = 0;
			// Walks the table's columns in table order, so attrArr and attrValues share indexes.
			// Each column becomes one array of values across all features.
			foreach (var a in table.Attributes) {
				if (!attrIndexMap.ContainsKey(a.Name)) {
					attrArr[j] = a;
					attrValues[j] = new object[features.Count];
					var attrIndex = fc.Attributes.IndexOf(a.Name);
					for (int k = 0; k < features.Count; ++k) {
						attrValues[j][k] = features[k].Attributes[attrIndex].ValueSql;
					}
					j++;
				}
			}
			try {
				var insertBuilder = Factory.GetInstance(connection).CreateSqlBuilder(connection);

				AP::DataParameter[] paramArr;
				string insertCommand = insertBuilder.BuildInsertCommand(table, attrArr, null, out paramArr);

				// This assumes the builder returns one parameter per attribute, in attrArr order.
				for (int k = 0; k < paramArr.Length; ++k) paramArr[k].Value = attrValues[k];

				using (var cmd = new AP::Command(insertCommand, connection)) {
					cmd.Parameters.AddRange(paramArr);
					// One array-bound execution inserts the whole batch.
					cmd.ExecuteArray(features.Count);
				}
			} catch (AEx::DbException.BulkStatementFailedException ex) {
				// Error keys index into the features list. The first error that OnErrorOccurred
				// does not accept is rethrown and ends the loop.
				foreach (var error in ex) {
					if (!OnErrorOccurred(features[error.Key], error.Value)) {
						throw; // Rethrow
					}
				}
			} catch (System.Exception ex) {
				if (!OnErrorOccurred(null, ex)) {
					throw; // Rethrow
				}
			}
		}

		#endregion

		#region IDisposable Members

		protected override void Dispose(bool disposing) {
			// The exchange makes sure only one caller runs the teardown, even if Dispose is called
			// twice or from several threads.
			AT.ProducerCallback<Request> proC = Interlocked.Exchange(ref callback, null);
			if (proC != null) {
				try {
					proC.Dispose();
					// Disposing the producer callback ends Consume, so the worker can exit. The
					// wait gives it at most one second to finish queued work.
					pc.WaitForConsumers(new TimeSpan(0, 0, 1));
				} catch (System.Exception ex) {
					Type t = GetType();
					log4net.ILog log = log4net.LogManager.GetLogger(t);
					log.Error($"Error while disposing {t.Name}.", ex);
				} finally {
					pc.Dispose();
				}
			}

			base.Dispose(disposing);
		}
		#endregion
	}
}
