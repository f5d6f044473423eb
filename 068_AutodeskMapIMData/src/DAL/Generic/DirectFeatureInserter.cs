using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Exception.DbException;

namespace Autodesk.Map.IM.Data.DAL.Generic
{
	///<summary>Implements an inserter for bulk inserts via direct SQL commands</summary>
	public class DirectFeatureInserter : BulkInserter
	{
		/// <summary>
		/// Batches of up to 200 features per class are written as one array-bound INSERT through
		/// ExecuteArray.
		/// </summary>
		private const int BULK_SIZE = 200;

		private readonly TBConnection connection;
		private HashMap<FeatureClass, List<Feature>> buffer;

		///<summary>Creates a new instance of the <see cref="DirectFeatureInserter"/> class.</summary>
		///<param name="connection">The connection to perform on.</param>
		public DirectFeatureInserter(TBConnection connection)
		{
			if (connection == null)
				throw new ArgumentNullException("connection");

			this.connection = connection;
			this.buffer = new HashMap<FeatureClass, List<Feature>>();
		}

		///<summary>Gets the insert method.</summary>
		public override InsertMethod Method
		{
			get { return InsertMethod.SQL; }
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

			HashMap<FeatureClass, List<Feature>> buffer = this.buffer;
			if (buffer == null)
				throw new ObjectDisposedException(GetType().Name);

			FeatureClass fc = feature.FeatureClass;

			List<Feature> features;
			if (!buffer.TryGetValue(fc, out features))
			{
				features = new List<Feature>(BULK_SIZE);
				buffer.Add(fc, features);
			}
			else if (features == null)
			{
				features = new List<Feature>(BULK_SIZE);
				buffer[fc] = features;
			}
			features.Add(feature);

			if (features.Count >= BULK_SIZE)
			{
				InsertFeatures(fc, features);
				features.Clear();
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

			HashMap<FeatureClass, List<Feature>> buffer = this.buffer;
			if (buffer == null)
				throw new ObjectDisposedException(GetType().Name);

			List<Feature> features;
			if (buffer.TryGetValue(featureClass, out features))
			{
				if (features == null)
					return;

				if (features.Count > 0)
					InsertFeatures(featureClass, features);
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
			HashMap<FeatureClass, List<Feature>> buffer = this.buffer;
			if (buffer == null)
				throw new ObjectDisposedException(GetType().Name);

			if (featureClass == null)
			{
				foreach (KeyValuePair<FeatureClass, List<Feature>> kvp in buffer)
				{
					List<Feature> features = kvp.Value;
					if (features != null && features.Count > 0)
					{
						InsertFeatures(kvp.Key, features);
						features.Clear();
					}
				}
			}
			else
			{
				List<Feature> features;
				if (buffer.TryGetValue(featureClass, out features))
				{
					if (features != null && features.Count > 0)
					{
						InsertFeatures(featureClass, features);
						features.Clear();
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
		/// Builds one INSERT whose columns are those that any feature in the batch modified or gave
		/// a non-null primary key. Every other column is left out and keeps its database default.
		/// Each column parameter is bound to an array of values, one per feature.
		/// </summary>
		private void InsertFeatures(FeatureClass fc, List<Feature> features)
		{
			ITable table;
			if (!Connection.GetSchemaInfo().TryGetTable(fc.ITable.Name, out table))
				throw new ArgumentOutOfRangeException("fc", fc.Name, "Unable to find table for feature class.");

			//first collect all columns; the remaining ones keep their defaults
			HashMap<string, int> remainingAttributes = new HashMap<string, int>(StringComparer.Ordinal);
			foreach (IAttribute attribute in table.Attributes)
				remainingAttributes.Add(attribute.Name, fc.Attributes.IndexOf(attribute.Name));

			//now remove all attributes which need to be inserted
			List<string> delete = new List<string>();
			for (int i = 0; i < features.Count; i++)
			{
				Feature feature = features[i];
				foreach (KeyValuePair<string, int> kvp in remainingAttributes)
				{
					if (kvp.Value >= 0)
					{
						Attribute attribute = feature.Attributes[kvp.Value];
						// A column is inserted for all rows as soon as one row needs it. For
						// example, if row 0 changed A and row 5 changed B, both columns are sent
						// for all 200 rows.
						if (attribute.Modified || (attribute.IsPrimaryKey && !attribute.IsDBNull))
						{
							delete.Add(kvp.Key);
						}
					}
				}
				// Names are collected first and removed after the loop, because the map cannot
				// change while it is being enumerated.
				if (delete.Count != 0)
				{
					foreach (string name in delete)
						remainingAttributes.Delete(name);
					delete.Clear();
				}
			}

			//create attribute array and parameter array
			IAttribute[] attributeArray = new IAttribute[table.Attributes.Count - remainingAttributes.Count];
			// When no feature set any column, the primary key alone is inserted so that each row
			// still produces a valid INSERT.
			if (attributeArray.Length == 0)
			{
				string pk = fc.Attributes.PrimaryKey.Name;
				attributeArray = new IAttribute[] { table.GetAttribute(pk) };
				remainingAttributes.Delete(pk);
			}

			object[][] values = new object[attributeArray.Length][];
			int index = 0;
			// Walks the table's column order, which matches the order attributeArray is filled in,
			// so values[i] lines up with parameters[i] from the builder.
			foreach (IAttribute attribute in table.Attributes)
			{
				if (!remainingAttributes.ContainsKey(attribute.Name))
				{
					attributeArray[index] = attribute;
					object[] columnValues = new object[features.Count];
					values[index++] = columnValues;

					int fcIndex = fc.Attributes.IndexOf(attribute.Name);
					for (int i = 0; i < features.Count; i++)
					{
						// ValueSql is taken for every feature, including rows that left this
						// column unmodified.
						columnValues[i] = features[i].Attributes[fcIndex].ValueSql;
					}
				}
			}

			//draw the query and execute
			try
			{
				ISqlBuilder strategy = Factory.GetInstance(Connection).CreateSqlBuilder(Connection);
				DataParameter[] parameters;
				string sql = strategy.BuildInsertCommand(table, attributeArray, null, out parameters);

				for (int i = 0; i < parameters.Length; i++)
					parameters[i].Value = values [i];
                
				// A new command is built per batch, unlike the API inserters, because the column
				// set can differ from one batch to the next.
				using (Command command = new Command(sql, connection))
				{
					command.Parameters.AddRange(parameters);
					command.ExecuteArray(features.Count);
				}
			}
			catch (BulkStatementFailedException ex)  //couldn't execute in a bulk statement
			{
				foreach (KeyValuePair<int, System.Exception> kvp in ex)
				{
					if (!OnErrorOccurred(features[kvp.Key], kvp.Value))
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
			buffer = null;
			base.Dispose(disposing);
		}
	}
}
