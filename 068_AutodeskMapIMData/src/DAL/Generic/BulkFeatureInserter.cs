using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Provider.Common;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Exception.DbException;

namespace Autodesk.Map.IM.Data.DAL.Generic
{
	///<summary>Implements an inserter for bulk inserts via API</summary>
	public class BulkFeatureInserter : BulkInserter
	{
		/// <summary>
		/// Features are buffered per feature class and written once 200 of them collect, or when a
		/// flush or finish asks for it.
		/// </summary>
		private const int BULK_SIZE = 200;

		private readonly TBConnection connection;
		/// <summary>
		/// Becomes null on dispose, and every public member checks it for that. A null value for a
		/// class means the class was finished.
		/// </summary>
		private HashMap<FeatureClass, FeatureData> buffer;

		///<summary>Creates a new instance of the <see cref="BulkFeatureInserter"/> class.</summary>
		///<param name="connection">The connection to perform on.</param>
		public BulkFeatureInserter(TBConnection connection)
		{
			if (connection == null)
				throw new ArgumentNullException("connection");

			this.connection = connection;
			this.buffer = new HashMap<FeatureClass, FeatureData>();
		}

		///<summary>Gets the insert method.</summary>
		public override InsertMethod Method
		{
			get { return InsertMethod.API; }
		}

		///<summary>Gets the connection this inserter is instantiated for.</summary>
		///<exception cref="ObjectDisposedException">The bulk inserter was disposed before.</exception>
		public override TBConnection Connection
		{
			get
			{
				if (buffer == null)
					throw new ObjectDisposedException(GetType().Name);

				return connection;
			}
		}

		///<summary>Handles a single feature to insert.</summary>
		///<param name="feature">A feature.</param>
		///<exception cref="ArgumentNullException"><paramref name="feature"/> is <see langword="null"/>.</exception>
		///<exception cref="ObjectDisposedException">The bulk inserter was disposed before.</exception>
		[BlameCallerForException(typeof(ObjectDisposedException))]
		public override void HandleFeature(Feature feature)
		{
			if (feature == null)
				throw new ArgumentNullException("feature");

			HashMap<FeatureClass, FeatureData> buffer = this.buffer;
			if (buffer == null)
				throw new ObjectDisposedException(GetType().Name);

			FeatureClass fc = feature.FeatureClass;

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
				InsertFeatures(fc, data);
				// The batch is cleared even when errors were reported and accepted through
				// OnErrorOccurred, so failed rows are not retried.
				data.Features.Clear();
			}
		}

		///<summary>Performs the last changes to the feature class which are necessary after inserting all features.</summary>
		///<param name="featureClass">A feature class.</param>
		///<exception cref="ArgumentNullException"><paramref name="featureClass"/> is <see langword="null"/>.</exception>
		///<exception cref="ObjectDisposedException">The bulk inserter was disposed before.</exception>
		[BlameCallerForException(typeof(ObjectDisposedException))]
		public override void FeatureClassFinished(FeatureClass featureClass)
		{
			if (featureClass == null)
				throw new ArgumentNullException("featureClass");

			HashMap<FeatureClass, FeatureData> buffer = this.buffer;
			if (buffer == null)
				throw new ObjectDisposedException(GetType().Name);

			FeatureData data;
			if (buffer.TryGetValue(featureClass, out data))
			{
				if (data == null)
					return;

				if (data.Features.Count > 0)
					InsertFeatures(featureClass, data);
				// The prepared command belongs to this class's buffer; it is disposed here, and
				// the null entry keeps Dispose from disposing it again.
				if (data.InsertCommand != null)
					data.InsertCommand.Dispose();
				buffer[featureClass] = null;
			}
		}

		///<summary>Waits until all worked items are processed.</summary>
		///<param name="featureClass">An optional feature class. If a feature class is given this method only waits for inserts of this specific feature class.</param>
		///<exception cref="BackgroundThreadException">An exception in a background thread occured.</exception>
		///<exception cref="ArgumentOutOfRangeException"><paramref name="featureClass"/> is not a feature class of the connection of this bulk inserter.</exception>
		///<exception cref="ObjectDisposedException">The bulk inserter was disposed before.</exception>
		[BlameCallerForException(typeof(ObjectDisposedException))]
		public override void WaitForCompletion(FeatureClass featureClass)
		{
			HashMap<FeatureClass, FeatureData> buffer = this.buffer;
			if (buffer == null)
				throw new ObjectDisposedException(GetType().Name);

			if (featureClass == null)
			{
				foreach (KeyValuePair<FeatureClass, FeatureData> kvp in buffer)
				{
					FeatureData data = kvp.Value;
					if (data != null && data.Features.Count > 0)
					{
						InsertFeatures(kvp.Key, data);
						data.Features.Clear();
					}
				}
			}
			else
			{
				FeatureData data;
				if (buffer.TryGetValue(featureClass, out data))
				{
					if (data != null && data.Features.Count > 0)
					{
						InsertFeatures(featureClass, data);
						data.Features.Clear();
					}
				}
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
		/// Reuses the prepared insert command across batches of the same class and prepares it only
		/// on first use. Per-row failures go to OnErrorOccurred, and the first one it declines is
		/// rethrown.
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
					// The exception's keys are row indexes into the current batch, so the failing
					// feature can be reported.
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
	
		///<summary>Disposes the inserter.</summary>
		///<param name="disposing">If disposing parameter is not <see langword="null"/> all managed resources are disposed.</param>
		protected override void Dispose(bool disposing)
		{
			HashMap<FeatureClass, FeatureData> buffer = this.buffer;
			if (buffer != null)
			{
				// Cleared before the commands are disposed, so a call arriving during disposal
				// sees the inserter as disposed.
				this.buffer = null;
				foreach (FeatureData data in buffer.Values)
				{
					if (data != null)
					{
						if (data.InsertCommand != null)
							data.InsertCommand.Dispose();
						data.Features.Clear();
					}
				}
			}
			base.Dispose(disposing);
		}

		private class FeatureData
		{
			public IInsertCommand InsertCommand;
			public readonly List<Feature> Features = new List<Feature>(BULK_SIZE);
		}
	}
}
