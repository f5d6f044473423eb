using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.SpatialQueryService;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Logging;
using Autodesk.Map.IM.Tools.Extensions;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data
{
	/// <summary>
	/// Defines the structure of a feature class by inheriting from
	/// <see cref="Table"/>. Table connected to spatial information.
	/// </summary>
	/// <example>Shows how to create feature class.
	/// <code source="CodeExamplesToTest/AddGeometryColumnExample_CreateOracleGeometryColumn.cs" region="AddGeometryColumnExample_CreateOracleGeometryColumn" language="CS"/>
	/// </example>
	public sealed partial class FeatureClass : Table, IJobTable, System.IEquatable<FeatureClass>
	{
		/// <summary>
		/// Updates from a list of <see cref="Feature"/>s. This method only updates
		/// the geometry of features.
		/// </summary>
		/// <remarks>
		/// The <c>IDArray</c> cannot be null but can be empty.
		/// </remarks>
		/// <inheritdoc cref="IJobTable.UpdateFeatures(System.Collections.Generic.IEnumerable{Feature},bool)" />
		/// <exception cref="System.ArgumentNullException"><paramref name="features"/> is <b>null</b>.</exception>
		/// <exception cref="EmptyFeatureException">A geometry is empty. (see Geometry.MakeValid)</exception>
		/// <exception cref="System.OverflowException">Not all coordinates could be converted to SDO_NUMBER format.</exception>
		public int										UpdateFeatures([NotNull] System.Collections.Generic.IEnumerable<Feature> features, bool updateGeometry)
		{
			// The features sequence is enumerated several times (debug logging, the main pass, and
			// ElementAt when building errors), so it must yield the same items in the same order
			// on every pass. Otherwise error indexes point at the wrong feature.
			if (features == null) throw new System.ArgumentNullException("features");

			// Privileges are checked before the sequence is touched, so a caller lacking Select or
			// Update fails before any event is raised.
			VerifyDatabaseOperationsAllowed(Autodesk.Map.IM.Data.Provider.PrivilegeType.Select, Autodesk.Map.IM.Data.Provider.PrivilegeType.Update);

			int attempt = 0;
			// Stays null unless a bulk statement fails. The null check after the transaction
			// decides whether a BulkStatementFailedException is thrown at all.
			Autodesk.Map.IM.Collections.Generic.HashMap<int, System.Exception> errors = null;
			// Keeps only the inner exception of the first failed chunk. It becomes the cause of
			// the combined exception thrown at the end.
			System.Exception trigger = null;
			// Counts features sent to the database minus those reported as failed. Features
			// cancelled by handlers are never counted.
			int success = 0;

			using (var enumerator = features.GetEnumerator())
			{
				// Nothing to do
				if (enumerator.MoveNext() == false)
					return 0;

				// Stays empty when performance logging is off; the end-of-operation log line in
				// the finally block still uses it.
				var guid = System.Guid.Empty;

				try
				{
					// Log the start of the operation
					if (LogPerformance.IsDebugEnabled)
					{
						guid = System.Guid.NewGuid();
						LogPerformance.DebugFormat(PerformanceStrings.BeginOperation, guid, string.Format("FC Update Features to {0}", this.Name));
						// This enumerates features a second time, and only when debug logging is
						// enabled.
						LogPerformance.DebugFormat(PerformanceStrings.IDArray, features.JoinToString(",", x => x.FID.ToString()));

						if (PerformanceStrings.LogStackTrace)
						{
							LogPerformance.DebugFormat(PerformanceStrings.StackTraceOutput, new System.Diagnostics.StackTrace());
						}
					}

					// All bulk statements, Updating/Updated events and feature rules run inside
					// one transaction. Commit is reached only if nothing throws, because per-row
					// failures are caught and collected instead.
					using (Transaction modificationTransaction = Connection.BeginTransaction())
					{
						// The topology burst covers the whole batch so topology work is grouped
						// for all features, not done per row.
						using (Connection.StartTopologyBurst(this))
						{
							//
							// Raise the updating events feature by feature
							//

							System.Collections.Generic.List<Events.FeatureCancelEventArgs> updatableList = new System.Collections.Generic.List<Events.FeatureCancelEventArgs>();
							// Parallel to updatableList: entry k holds the input position of
							// updatableList[k]. Later steps use it to map back to the caller's
							// order, e.g. inputs 0,1,2 with 1 cancelled give [0,2].
							System.Collections.Generic.List<int> updatableIndexList = new System.Collections.Generic.List<int>();
							// Increases for cancelled features too, so positions always match the
							// caller's enumeration.
							int inputIndex = 0;
							do
							{
								// Trigger event handlers
								Autodesk.Map.IM.Data.Feature feature = enumerator.Current;
								// Counts every input feature, cancelled or not. It becomes the
								// BindSize of the combined exception.
								attempt++;
								Events.FeatureCancelEventArgs e = new Events.FeatureCancelEventArgs(feature, false, false, false);
								OnUpdating(e);

								if (e.Cancel)
								{
									// A feature cancelled here never reaches the feature rules,
									// the bulk update or OnUpdated.
									OnUpdatingCanceled(new Events.FeatureEventArgs(feature, e.DataDictionary, false, false));
									inputIndex++;
									continue;
								}

								updatableList.Add(e);
								updatableIndexList.Add(inputIndex++);
							}
							while (enumerator.MoveNext());

							// Feature rules see every non-cancelled feature at once and may set
							// Cancel on them. That is why Cancel is checked again below.
							OnFRuleBeforeUpdate(updatableList.ToArray());

							System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<Events.FeatureCancelEventArgs, int>> trueUpdatableList =
								new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<Events.FeatureCancelEventArgs, int>>();

							// Collect the non-key attributes that no feature has modified
							Autodesk.Map.IM.Collections.Generic.HashSet<string> attributeLeft = new Autodesk.Map.IM.Collections.Generic.HashSet<string>(this.Attributes.Count - 1,
								Autodesk.Map.IM.Collections.Generic.EqualityComparers.StringEqualityComparer.Instance);

							// Starts with every non-key column. Any column a feature has modified
							// is removed below, so only modified columns are written.
							foreach (Autodesk.Map.IM.Data.Attribute attr in this.Attributes)
							{
								if (attr.IsPrimaryKey == false)
									attributeLeft.Add(attr.Name);
							}

							System.Collections.Generic.List<string> attrToRemove = new System.Collections.Generic.List<string>();
							for (int i = 0; i < updatableList.Count; i++)
							{
								Events.FeatureCancelEventArgs e = updatableList[i];
								// Second cancellation check catches features the before-update
								// rules cancelled.
								if (e.Cancel)
								{
									OnUpdatingCanceled(new Events.FeatureEventArgs(e.Feature, e.DataDictionary, false, false));
									continue;
								}

								Feature feature = e.Feature;
								int originalIndex = updatableIndexList[i];

								// Pairs each feature with its original input position, so bulk
								// error indexes can be turned back into caller positions.
								trueUpdatableList.Add(new System.Collections.Generic.KeyValuePair<Events.FeatureCancelEventArgs, int>(e, originalIndex));

								// Once every column has been seen as modified by some feature, the
								// per-feature scan is skipped.
								if (attributeLeft.Count > 0)
								{
									foreach (string attrName in attributeLeft)
									{
										// A column modified on any one feature is written for all
										// features in the batch. Unmodified features get their
										// current in-memory values written back.
										if (feature.Attributes.Get(attrName).Modified)
											attrToRemove.Add(attrName);
									}

									// Removal is deferred to a separate list because attributeLeft
									// cannot change while it is being enumerated.
									if (attrToRemove.Count > 0)
									{
										foreach (string attrName in attrToRemove)
											attributeLeft.Remove(attrName);

										attrToRemove.Clear();
									}
								}
							}


							// When every feature was cancelled, no statement runs, but the
							// after-update rules still run, with no features.
							if (trueUpdatableList.Count != 0)
							{
								//
								// Build appropriate list of IAttributes before using...
								//
								System.Collections.Generic.List<DAL.Schema.IAttribute> destColumns = new System.Collections.Generic.List<DAL.Schema.IAttribute>();
								DAL.Schema.IAttribute[] inputCols;

								foreach (Autodesk.Map.IM.Data.Attribute attr in this.Attributes)
								{
									if (attr.IsPrimaryKey)
										continue;

									if (attributeLeft.Contains(attr.Name))
										continue;

									// With updateGeometry false, the geometry column is left out
									// even if it was modified.
									if (updateGeometry == false && attr.Type == DataType.Geometry)
										continue;

									destColumns.Add(attr.IAttribute);
								}

								// The same column set is used for every chunk, so all chunks send
								// identical statement shapes.
								inputCols = destColumns.ToArray();

								System.Collections.Generic.List<Feature> featureChunk = new System.Collections.Generic.List<Feature>();

								for (int i = 0; i < trueUpdatableList.Count; i++)
								{
									Feature feature = trueUpdatableList[i].Key.Feature;

									featureChunk.Add(feature);

									// Features are sent in chunks of 200. A full chunk is flushed
									// when its 200th entry is added, e.g. at i = 199, 399, ...
									if ((i + 1) % 200 == 0)
									{
										// The full chunk is counted as successful first. Reported
										// failures are subtracted afterwards.
										success += 200;
										try
										{
											this.ExecuteBulkUpdate(inputCols, featureChunk);
										}
										catch (Autodesk.Map.IM.Exception.DbException.BulkStatementFailedException x)
										{
											if (trigger == null)
												trigger = x.InnerException;

											if (errors == null)
												errors = new Autodesk.Map.IM.Collections.Generic.HashMap<int, System.Exception>(Autodesk.Map.IM.Collections.Generic.EqualityComparers.Int32EqualityComparer.Instance);

											for (int j = 0; j < x.ErrorCount; j++)
											{
												System.Collections.Generic.KeyValuePair<int, System.Exception> error = x[j];

												// error.Key is the row index within the chunk. With
												// i = 399 (second chunk) and error.Key = 5,
												// overallIndex = 399 - 200 + 1 + 5 = 205.
												int overallIndex = i - 200 + 1 + error.Key;
												// Errors are keyed by original input position, not
												// by position in trueUpdatableList. Success only
												// drops when Put reports a new entry, so a row
												// reported twice is subtracted once.
												if (errors.Put(trueUpdatableList[overallIndex].Value, error.Value))
													success--;
											}
										}
										// Cleared whether the chunk succeeded or failed, so each
										// feature is sent exactly once.
										featureChunk.Clear();
									}
								}

								// The remainder that did not fill a last chunk. For example, 450
								// features give two chunks of 200 and a leftover of 50.
								int leftoverCount = trueUpdatableList.Count % 200;
								if (leftoverCount != 0)
								{
									// The leftover chunk is counted as successful up front, the
									// same way full chunks are.
									success += leftoverCount;
									try
									{
										this.ExecuteBulkUpdate(inputCols, featureChunk);
									}
									catch (Autodesk.Map.IM.Exception.DbException.BulkStatementFailedException x)
									{
										if (trigger == null)
											trigger = x.InnerException;

										if (errors == null)
											errors = new Autodesk.Map.IM.Collections.Generic.HashMap<int, System.Exception>(Autodesk.Map.IM.Collections.Generic.EqualityComparers.Int32EqualityComparer.Instance);

										for (int j = 0; j < x.ErrorCount; j++)
										{
											System.Collections.Generic.KeyValuePair<int, System.Exception> error = x[j];

											// The leftover chunk starts at Count - leftoverCount.
											// With 450 features and error.Key = 3, the overall
											// index is 450 - 50 + 3 = 403.
											int overallIndex = trueUpdatableList.Count - leftoverCount + error.Key;
											if (errors.Put(trueUpdatableList[overallIndex].Value, error.Value))
												success--;
										}
									}
									// Clears the leftover chunk after sending, whether the
									// statement succeeded or failed.
									featureChunk.Clear();
								}
							}

							// Collects the Updated event arguments of features that reached the
							// database without a reported error.
							System.Collections.Generic.List<Events.FeatureEventArgs> finishList = new System.Collections.Generic.List<Events.FeatureEventArgs>();

							for (int i = 0; i < updatableList.Count; i++)
							{
								// Skip features cancelled by the before-update rules
								if (updatableList[i].Cancel)
									continue;

								// Skip features whose update failed
								if (errors != null)
								{
									// updatableList and updatableIndexList share positions, and
									// errors are keyed by input position, so this lookup matches
									// the two.
									int originalIndex = updatableIndexList[i];

									// Failed features get no OnUpdated and are kept out of the
									// after-update rules. Features cancelled by the rules were
									// skipped above.
									if (errors.ContainsKey(originalIndex))
										continue;
								}

								// Trigger event handlers and add back the list
								var e = updatableList[i];
								Autodesk.Map.IM.Events.FeatureEventArgs newEvent = new Autodesk.Map.IM.Events.FeatureEventArgs(e.Feature, e.DataDictionary, false, false);
								OnUpdated(newEvent);

								finishList.Add(newEvent);
							}

							// The after-update rules run inside the transaction, so an exception
							// from them prevents the commit.
							OnFRuleAfterUpdate(finishList.ToArray());

							// The commit happens even when some rows failed. Rows that succeeded
							// stay written while the failures are thrown below.
							modificationTransaction.Commit();
						}
					}
				}
				finally
				{
					// Logged on every exit, including exceptions and the empty-input return, using
					// Guid.Empty when logging was off at the start.
					LogPerformance.DebugFormat(PerformanceStrings.EndOperation, guid);
				}
			}

#pragma warning disable CA2201

			// Reached only after the commit, so the caller receives the failures after the other
			// rows are already persisted.
			if (errors != null)
			{
				var bulkException = new Exception.DbException.BulkStatementFailedException(trigger)
				{
					BindSize = attempt,
				};

				// Each key is an input position, so ElementAt(error.Key) returns the feature as
				// the caller passed it.
				foreach (KeyValuePair<int, System.Exception> error in errors)
				{
					// Try to identify the root cause of the given error
					System.Exception exception = TryToImproveExceptionMessage(error.Value, features.ElementAt(error.Key));

					// Could not identify the root cause, thus forward the generic one
					if (exception == null)
						exception = error.Value;

					bulkException.Add(error.Key, exception);
				}

				throw bulkException;
			}
#pragma warning restore CA2201

			// Reported only when no row failed. On failure the exception replaces the count.
			return success;
		}




		/// <summary>
		/// Updates the given columns for every feature in a single array-bound statement, one row
		/// per feature matched by primary key.
		/// </summary>
		private void												ExecuteBulkUpdate([NotNull] DAL.Schema.IAttribute[] attributes, [NotNull] System.Collections.Generic.List<Feature> features)
		{
			// Sanity Checks
			if (attributes == null)			throw new System.ArgumentNullException("attributes");
			if (features == null)			throw new System.ArgumentNullException("features");
			if (ITable == null)				throw new TableNotFoundException(tableName);

			// With no columns to write, no statement is issued. UpdateFeatures has still counted
			// these features as successful.
			if (attributes.Length == 0) return;

			// collect the primary key values
			var pk_values = new object[features.Count];

			// get the pk values of each feature
			for (int i = 0; i < pk_values.Length; i++)
			{
				Attribute pk = features[i].Attributes.PrimaryKey;
				// Every row must have a key value, because the update condition matches rows by
				// primary key.
				if (pk.IsDBNull) throw new System.ArgumentOutOfRangeException("features");  // an integer type must not contain DBNull values!

				// pk_values[i] lines up with row i of every column buffer. Bulk error indexes
				// refer to this position.
				pk_values[i] = pk.ValueParameterBinding;
			}

			// build a single-value condition on the primary key
			DataParameter pk_parameter;
			// One equality condition with a single parameter. Binding an array to it makes the
			// statement run once per element.
			string conditionString = DAL.Extensions.BuildSingleCondition(Connection, 1L, this.Attributes.PrimaryKey, out pk_parameter);

			// add the pk value as a parameter
			pk_parameter.Value = pk_values;
			
			// build the attribute array
			var attr_values = new object[attributes.Length][];

			// Values are stored column by column: attr_values[column][row].
			for (int i = 0; i < attributes.Length; i++)
			{
				var buffer = new object[features.Count];

				attr_values[i] = buffer;

				// Looks up each column by name in this class's attribute list; the features'
				// attribute collections are indexed with the same position.
				int index_in_attrArray = this.Attributes.IndexOf(attributes[i].Name);

				for (int j = 0; j < features.Count; j++)
				{
					buffer[j] = features[j].Attributes[index_in_attrArray].Value;
				}
			}

			this.ITable.UpdateBulk(attributes, attr_values, conditionString, new DataParameter[] { pk_parameter });
		}




		/// <summary>
		/// Updates from a list of <see cref="Feature"/>s. Will only update
		/// geometry and will read back the geometry.
		/// </summary>
		/// <remarks>
		/// This method additionally returns the read back <see cref="Feature"/>s
		/// in a new array. This method only updates the geometry of the
		/// <see cref="Feature"/>. The IDArray cannot be null, but can be empty,
		/// in which case 0 is returned.
		/// </remarks>
		/// <exception cref="System.ArgumentNullException"><paramref name="features"/> is <b>null</b>.</exception>
		/// <exception cref="EmptyFeatureException">A geometry is empty. (see Geometry.MakeValid)</exception>
		/// <exception cref="System.OverflowException">Not all coordinates could be converted to SDO_NUMBER format.</exception>
		/// <exception cref="FeatureClassIsReadOnlyException">If this <see cref="FeatureClass"/> is read-only.</exception>
		[NotNull]
		[BlameCallerForException(typeof(System.ArgumentNullException))]
		[BlameCallerForException(typeof(FeatureClassIsReadOnlyException))]
		public IList<Feature>								UpdateFeatures([NotNull] System.Collections.Generic.IEnumerable<Feature> features, bool readGeometryAfterUpdate, bool updateGeometry)
		{
			// Any BulkStatementFailedException from the update propagates, so the read-back below
			// runs only when every row succeeded.
			UpdateFeatures(features, updateGeometry);

			// Duplicate FIDs collapse here, so the result can hold fewer features than were passed
			// in.
			Collections.Generic.HashSet<long> fidSet = new Collections.Generic.HashSet<long>(Collections.Generic.EqualityComparers.Int64EqualityComparer.Instance);
			foreach (Feature feature in features)
			{
				fidSet.Put(feature.FID);
			}

			// The features are re-read from the database, so the result reflects stored values,
			// not the caller's objects.
			FeatureList featureList = this.GetFeatures(readGeometryAfterUpdate, fidSet);
			return featureList;
		}




		/// <summary>Creates a new <see cref="Feature"/>.</summary>
		/// <returns>A new <see cref="Feature"/>.</returns>
		[NotNull]
		public Feature									CreateFeature()
		{
			// Takes the next FID from the connection, so every call consumes one FID even if the
			// feature is never inserted.
			return this.CreateFeature(this.Connection.NextFID);
		}

		/// <summary>Creates a new <see cref="Feature"/> with the specified FID.</summary>
		/// <param name="fid">The FID for the new <see cref="Feature"/>.</param>
		/// <returns>A new <see cref="Feature"/>.</returns>
		[NotNull]
		public Feature									CreateFeature(long fid)
		{
			Feature feature = new Feature(this, fid);
			// A new feature has no stored geometry to read, so it is marked as already read.
			feature.GeometryRead = true;
			return feature;
		}




		/// <summary>Creates a new <see cref="Feature"/> from an existing one, using the next FID.</summary>
		/// <param name="feature">The <see cref="Feature"/> to copy.</param>
		/// <returns>A new <see cref="Feature"/> with values copied from
		/// <paramref name="feature"/>.</returns>
		/// <exception cref="System.ArgumentNullException">
		/// <paramref name="feature"/> is <b>null</b>.
		/// </exception>
		[NotNull]
		public Feature									CreateFeature([NotNull] Feature feature)
		{
			return this.CreateFeature(this.Connection.NextFID, feature);
		}




		/// <summary>Creates a new <see cref="Feature"/> from an existing one.</summary>
		/// <param name="fid">The FID for the new <see cref="Feature"/>.</param>
		/// <param name="feature">The <see cref="Feature"/> to copy.</param>
		/// <returns>A new <see cref="Feature"/> with values copied from
		/// <paramref name="feature"/>.</returns>
		/// <exception cref="System.ArgumentNullException">
		/// <paramref name="feature"/> is <b>null</b>.
		/// </exception>
		/// <remarks>
		/// This method copies all write-possible <see cref="Attribute"/> values
		/// (<see cref="Attribute.WriteProtected"/> is <b>false</b>) into the
		/// new <see cref="Feature"/>.
		/// <para>
		/// If <paramref name="feature"/> has its
		/// <see cref="Feature.GeometryRead"/> set, then the resultant new
		/// <see cref="Feature"/> will also have its
		/// <see cref="Feature.GeometryRead"/> set.
		/// </para>
		/// </remarks>
		[NotNull]
		public Feature									CreateFeature(long fid, [NotNull] Feature feature)
		{
			if (feature == null) throw new System.ArgumentNullException("feature");

			Feature newFeature = new Feature(this, fid);

			foreach (Attribute attribute in feature.Attributes)
			{
				// The key is excluded so the copy keeps the new fid. Write-protected values keep
				// their defaults in the new feature.
				if (!attribute.IsPrimaryKey && !attribute.WriteProtected)
				{
					Attribute newAttribute = newFeature.Attributes[attribute.Name];
					// Attributes with no same-named attribute in this class are skipped, so a
					// feature from another class can be copied.
					if (newAttribute != null) newAttribute.Value = attribute.Value;
				}
			}

			newFeature.GeometryRead = feature.GeometryRead;

			return newFeature;
		}




		/// <summary>
		/// Creates a new perimeter.
		/// </summary>
		/// <param name="perimeterID">The perimeter ID (Valid Range: 1-2147483647)</param>
		/// <param name="keepHoles">Specifies whether the hole of the geometry should be kept or not.</param>
		/// <param name="buffer">The desired buffer value.</param>
		public long										CreatePerimeter(long perimeterID, bool keepHoles, double buffer)
		{
			return iFeatureClass.CreatePerimeter(perimeterID, keepHoles, buffer);
		}

		/// <summary>
		/// Creates a new perimeter.
		/// </summary>
		/// <param name="perimeterID">The perimeter ID (Valid Range: 1-2147483647)</param>
		/// <param name="keepHoles">Specifies whether the hole of the geometry should be kept or not.</param>
		public long										CreatePerimeter(long perimeterID, bool keepHoles)
		{
			return iFeatureClass.CreatePerimeter(perimeterID, keepHoles);
		}




		/// <summary>Retrieves a feature with the specified <paramref name="fid"/>.</summary>
		/// <param name="fid">The FID of the <see cref="Feature"/>.</param>
		/// <returns>
		/// The requested <see cref="Feature"/>; null if none of the objects
		/// has the requested <paramref name="fid"/>.
		/// </returns>
		/// <remarks>
		/// This method retrieves a <see cref="Feature"/> with the specified
		/// FID. If this is a spatial object, the <see cref="Geometry"/> of
		/// the <see cref="Feature"/> is read. If you don't need geometry
		/// information and want to improve the read performance, use the method
		/// with the readGeometry flag.
		/// </remarks>
		/// <example>Shows how to get a <see cref="Feature"/>.
		/// <para>Read and display an existing <see cref="Feature"/> object by its ID:</para>
		/// <code source="CodeExamplesToTest/GetFeatureExample_CreateFeature.cs" region="GetFeatureExample_CreateFeature" language="CS"/>
		/// </example>
		[CanBeNull]
		[BlameCallerForException(typeof(InsufficientPrivilegesException))]
		public Feature								GetFeature(long fid)
		{
			// Attribute tables have no geometry, so geometry is requested only for spatial
			// classes.
			return GetFeature(fid, !this.IsAttributeTable, false);
		}




		/// <summary>
		/// Retrieves a <see cref="Feature"/> with the specified
		/// <paramref name="fid"/>.
		/// </summary>
		/// <param name="fid">The FID of the <see cref="Feature"/>.</param>
		/// <param name="withGeometry">
		/// <b>true</b> to retrieve <see cref="Geometry"/> as well.
		/// </param>
		/// <param name="onlyGeometry">
		/// Only get the <see cref="Feature"/> geometry, no attribute values. The feature 
		/// can only be used in spatial operations, it cannot be updated back to the 
		/// database, because no attribute values are retrieved. The Feature object will 
		/// have all attribute values as DBNull.
		/// </param>
		/// <returns>
		/// The requested <see cref="Feature"/>; null if none of the objects
		/// has the requested <paramref name="fid"/>.
		/// </returns>
		/// <remarks>
		/// This method retrieves a <see cref="Feature"/> with the specified
		/// FID. Set the <paramref name="withGeometry"/> to true if the geometry
		/// of the <see cref="Feature"/> should be retrieved as well, if not,
		/// then look out to the db exception since the geometry column will not
		/// selected.
		/// </remarks>
		/// <example>Shows how to get a <see cref="Feature"/>.
		/// <code source="CodeExamplesToTest/GetFeatureWithGeometryExample_CreateFeatureWithGeometry.cs" region="GetFeatureWithGeometryExample_CreateFeatureWithGeometry" language="CS"/>
		/// </example>
		[CanBeNull]
		[BlameCallerForException(typeof(InsufficientPrivilegesException))]
		public Feature								GetFeature(long fid, bool withGeometry,
			bool onlyGeometry)
		{
			Row row;
			try
			{
				// A TableNotFoundException can also mean the guest user lacks Select, so it is
				// translated below when that is the case.
				row = this.GetRow(fid, withGeometry, onlyGeometry);
			}
			// Handle TableNotFound since this could be a database issue (GUEST user requested)
			catch (TableNotFoundException x)
			{
				if (this.Connection.IsGuestUser)
				{
					string remedy;
					if (!this.IsDatabaseOperationAllowed(PrivilegeType.Select, out remedy))
					{
						// Raised only for guest users without Select privilege. All other cases
						// rethrow the original exception unchanged.
						throw new FeatureClassInsufficientPrivilegesException(x, this, new[] { PrivilegeType.Select });
					}
				}

				// throw if other error
				throw;
			}

			// No matching row gives null, not an exception.
			return row == null ? null : new Feature(row);
		}




		/// <summary>
		/// Retrieves all <see cref="Feature"/>s of the <see cref="FeatureClass"/>.
		/// </summary>
		/// <returns>A list of <see cref="Feature"/>s.</returns>
		/// <remarks>
		/// Retrieves all <see cref="FeatureClass"/>'s <see cref="Feature"/>s.
		/// If you don't need geometry information and want to improve read
		/// performance, use the method with the readGeometry flag.
		/// </remarks>
		[NotNull]
		[BlameCallerForException(typeof(InsufficientPrivilegesException))]
		public FeatureList								GetFeatures()
		{
			return GetFeatures(!this.IsAttributeTable);
		}




		/// <summary>
		/// Retrieves all <see cref="Feature"/>s of the <see cref="FeatureClass"/>.
		/// </summary>
		/// <param name="withGeometry">
		/// <b>true</b> to retrieve <see cref="Geometry"/> as well.
		/// </param>
		/// <returns>A list of <see cref="Feature"/>s.</returns>
		/// <remarks>
		/// Retrieves all <see cref="Feature"/>s of the <see cref="FeatureClass"/>.
		/// </remarks>
		[NotNull]
		[BlameCallerForException(typeof(InsufficientPrivilegesException))]
		public FeatureList								GetFeatures(bool withGeometry)
		{
			// An empty where clause selects all features.
			return GetFeatures(withGeometry, string.Empty);
		}




		/// <summary>
		/// Gets a list of <see cref="Feature"/> objects identified by a list of fids.
		/// </summary>
		/// <param name="fidArray">A list of feature ids (FIDs).</param>
		/// <param name="withGeometry"><b>true</b> if the geometry of the
		/// <see cref="Feature"/> objects should be included in the output;
		/// otherwise <b>false</b>.</param>
		/// <returns>An array of <see cref="Feature"/> objects.</returns>
		/// <exception cref="System.ArgumentNullException"><paramref name="fidArray"/> is <b>null</b>.</exception>
		/// <remarks>
		/// If <paramref name="fidArray"/> is empty, an empty array is returned.
		/// <para>
		/// This method works around the limitation of 1000 terms in the WHERE
		/// clause of a SELECT statement when doing "WHERE ID IN (a, b, ...)".
		/// If you specify more than 1000 FIDs, it will split it into multiple
		/// SELECT statements.
		/// </para>
		/// </remarks>
		[NotNull]
		[DelegationMethod]
		public FeatureList								GetFeatures(bool withGeometry,
			[NotNull] System.Collections.Generic.IEnumerable<long> fidArray)
		{
			if (fidArray == null) throw new System.ArgumentNullException("fidArray");

			// Delegates to the value-list overload using the primary key, which splits large lists
			// into several IN conditions.
			return GetFeatures(withGeometry, this.Attributes.PrimaryKey, fidArray);
		}



		/// <summary>
		/// Gets a list of <see cref="Feature"/> objects whose value of an attribute is in a list of values.
		/// </summary>
		/// <param name="withGeometry"><b>true</b> if the geometry of the
		/// <see cref="Feature"/> objects should be included in the output;
		/// otherwise <b>false</b>.</param>
		/// <param name="valueAttribute">The attribute of this feature class to compare.</param>
		/// <param name="valueCollection">The values to look for.</param>
		/// <returns>An array of <see cref="Feature"/> objects.</returns>
		/// <exception cref="System.ArgumentNullException"><paramref name="valueAttribute"/> or <paramref name="valueCollection"/> is <b>null</b>.</exception>
		/// <exception cref="System.ArgumentException"><paramref name="valueAttribute"/> does not belong to this feature class.</exception>
		/// <remarks>
		/// If <paramref name="valueCollection"/> is empty, an empty array is returned.
		/// <para>
		/// This method works around the limitation of 1000 terms in the WHERE
		/// clause of a SELECT statement when doing "WHERE ID IN (a, b, ...)".
		/// If you specify more than 1000 values, it will split it into multiple
		/// SELECT statements.
		/// </para>
		/// </remarks>
		[NotNull]
		[BlameCallerForException(typeof(InsufficientPrivilegesException))]
		public FeatureList								GetFeatures(bool withGeometry, [NotNull] Attribute valueAttribute,
			[NotNull] System.Collections.IEnumerable valueCollection)
		{
			if (valueAttribute == null) throw new System.ArgumentNullException("valueAttribute");
			if (valueCollection == null) throw new System.ArgumentNullException("valueCollection");
			// Only attributes of this class are accepted, since the IN condition is built on its
			// column.
			if (!this.Attributes.Contains(valueAttribute)) throw new System.ArgumentException("The attribute does not belong to this feature class.", "valueAttribute");
			
			FeatureList ansFeatureList = new FeatureList();

			// Each entry is one IN condition with its own parameters. A query is run per entry, so
			// large value lists become several selects.
			foreach (KeyValuePair<string, System.Collections.Generic.IList<DataParameter>> kvp in DAL.Extensions.BuildMultipleInConditionsEnumerable(
				this.Connection,
				valueCollection,
				valueAttribute)
			)
			{
				FeatureList subArray = this.GetFeatures(withGeometry, kvp.Key, kvp.Value);

				if (ansFeatureList.Count != 0)
				{
					ansFeatureList.AddRange(subArray);
				}
				else
				{
					// The first non-empty result is adopted directly instead of copied. An empty
					// first result is replaced by the next one.
					ansFeatureList = subArray;
				}
			}

			// An empty value collection produces no conditions, so an empty list is returned.
			return ansFeatureList;
		}


		/// <summary>
		/// Gets a list of <see cref="Feature"/> objects identified by a list of fids.
		/// </summary>
		/// <param name="fidArray">A list of feature ids (FIDs).</param>
		/// <param name="withGeometry"><b>true</b> if the geometry of the
		/// <see cref="Feature"/> objects should be included in the output;
		/// otherwise <b>false</b>.</param>
		/// <param name="whereClause">Serves as a condition in the whereClause used when fetching features.</param>
		/// <returns>An array of <see cref="Feature"/> objects.</returns>
		/// <exception cref="System.ArgumentNullException"><paramref name="fidArray"/> is <b>null</b>.</exception>
		/// <remarks>
		/// If <paramref name="fidArray"/> is empty, an empty array is returned.
		/// <para>
		/// This method works around the limitation of 1000 terms in the WHERE
		/// clause of a SELECT statement when doing "WHERE ID IN (a, b, ...)".
		/// If you specify more than 1000 FIDs, it will split it into multiple
		/// SELECT statements.
		/// </para>
		/// </remarks>
		[NotNull]
		[DelegationMethod]
		public FeatureList								GetFeatures(bool withGeometry,
			[NotNull] System.Collections.Generic.IEnumerable<long> fidArray, [CanBeNull] string whereClause)
		{
			return GetFeatures(withGeometry, fidArray, whereClause, null);
		}




		/// <summary>
		/// Gets a list of <see cref="Feature"/> objects identified by a list of fids.
		/// </summary>
		/// <param name="fidArray">A list of feature ids (FIDs).</param>
		/// <param name="withGeometry"><b>true</b> if the geometry of the
		/// <see cref="Feature"/> objects should be included in the output;
		/// otherwise <b>false</b>.</param>
		/// <param name="whereClause">Serves as a condition in the whereClause used when fetching features.</param>
		/// <param name="parameters">The parameters used in the condition in the whereClause.</param>
		/// <returns>An array of <see cref="Feature"/> objects.</returns>
		/// <exception cref="System.ArgumentNullException"><paramref name="fidArray"/> is <b>null</b>.</exception>
		/// <remarks>
		/// If <paramref name="fidArray"/> is empty, an empty array is returned.
		/// <para>
		/// This method works around the limitation of 1000 terms in the WHERE
		/// clause of a SELECT statement when doing "WHERE ID IN (a, b, ...)".
		/// If you specify more than 1000 FIDs, it will split it into multiple
		/// SELECT statements.
		/// </para>
		/// </remarks>
		[NotNull]
		[BlameCallerForException(typeof(InsufficientPrivilegesException))]
		public FeatureList								GetFeatures(bool withGeometry,
			[NotNull] System.Collections.Generic.IEnumerable<long> fidArray, [CanBeNull] string whereClause,
			[CanBeNull] System.Collections.Generic.ICollection<DataParameter> parameters)
		{
			if (fidArray == null) throw new System.ArgumentNullException("fidArray");

			FeatureList ansFeatureList = new FeatureList();

			foreach (KeyValuePair<string, System.Collections.Generic.IList<DataParameter>> kvp in DAL.Extensions.BuildMultipleInConditionsEnumerable(this.Connection, fidArray, this.Attributes.PrimaryKey))
			{
				// The caller's clause is parenthesised so an OR inside it cannot escape the FID
				// restriction.
				string resWhereClause = string.IsNullOrEmpty(whereClause) ? kvp.Key : "(" + whereClause + ") and (" + kvp.Key + ")";

				// Fresh list per chunk: the chunk's IN parameters come first, then the caller's
				// parameters are appended each time.
				System.Collections.Generic.List<DataParameter> queryParams = new System.Collections.Generic.List<DataParameter>(kvp.Value);

				if (parameters != null)
					queryParams.AddRange(parameters);

				// The caller's parameters are sent with every chunk because each chunk repeats the
				// caller's where clause.
				FeatureList subArray = this.GetFeatures(withGeometry, resWhereClause, queryParams);

				if (ansFeatureList.Count != 0)
				{
					ansFeatureList.AddRange(subArray);
				}
				else
				{
					ansFeatureList = subArray;
				}
			}

			return ansFeatureList;
		}




		/// <summary>
		/// Gets all <see cref="Feature"/> objects according to the filter defined in
		/// <paramref name="whereClause"/> and is equivalent to the SQL expression
		/// "SELECT * WHERE &lt;whereClause&gt;".
		/// </summary>
		/// <param name="whereClause">Serves as a condition in the where clause
		/// used when fetching features.</param>
		/// <returns>An enumerable of <see cref="Feature"/> objects.</returns>
		/// <remarks><para>
		/// If <paramref name="whereClause"/> is not set then all
		/// <see cref="Feature"/> objects are returned.
		/// </para></remarks>
		[NotNull]
		[BlameCallerForException(typeof(InsufficientPrivilegesException))]
		public FeatureList								GetFeatures([CanBeNull] string whereClause)
		{
			Rows rows;
			try
			{
				rows = this.GetRows(whereClause);
			}
			// Handle TableNotFound since this could be a database issue (GUEST user requested)
			catch (TableNotFoundException x)
			{
				if (this.Connection.IsGuestUser)
				{
					string remedy;
					if (!this.IsDatabaseOperationAllowed(PrivilegeType.Select, out remedy))
					{
						throw new FeatureClassInsufficientPrivilegesException(x, this, new[] { PrivilegeType.Select });
					}
				}

				// throw if other error
				throw;
			}

			// The cast assumes GetRows on a feature class returns a FeatureList.
			return (FeatureList)rows;
		}




		/// <summary>
		/// Gets all <see cref="Feature"/> objects according to the filter defined in
		/// <paramref name="whereClause"/> and is equivalent to the SQL expression
		/// "SELECT * WHERE &lt;whereClause&gt;".
		/// </summary>
		/// <param name="whereClause">Serves as a condition in the where clause used when
		/// fetching features.</param>
		/// <param name="parameters">The parameters used in the condition of the where clause</param>
		/// <returns>An enumerable of <see cref="Feature"/> objects.</returns>
		/// <remarks><para>
		/// If <paramref name="whereClause"/> is not set then all
		/// <see cref="Feature"/> objects are returned.
		/// </para></remarks>
		[NotNull]
		[BlameCallerForException(typeof(InsufficientPrivilegesException))]
		public FeatureList								GetFeatures([CanBeNull] string whereClause,
			[CanBeNull] System.Collections.Generic.ICollection<DataParameter> parameters)
		{
			Rows rows;
			try
			{
				rows = this.GetRows(whereClause, parameters);
			}
			// Handle TableNotFound since this could be a database issue (GUEST user requested)
			catch (TableNotFoundException x)
			{
				if (this.Connection.IsGuestUser)
				{
					string remedy;
					if (!this.IsDatabaseOperationAllowed(PrivilegeType.Select, out remedy))
					{
						throw new FeatureClassInsufficientPrivilegesException(x, this, new[] { PrivilegeType.Select });
					}
				}

				// throw if other error
				throw;
			}

			return (FeatureList) rows;
		}




		/// <inheritdoc cref="GetRows(string,System.Collections.Generic.ICollection{Autodesk.Map.IM.Data.Provider.DataParameter},string)" />
		/// <returns>The requested <see cref="Feature"/>s.</returns>
		[NotNull]
		[BlameCallerForException(typeof(InsufficientPrivilegesException))]
		public FeatureList								GetFeatures([CanBeNull] string whereClause,
			[CanBeNull] string orderClause)
		{
			Rows rows;
			try
			{
				rows = this.GetRows(whereClause, orderClause);
			}
			// Handle TableNotFound since this could be a database issue (GUEST user requested)
			catch (TableNotFoundException x)
			{
				if (this.Connection.IsGuestUser)
				{
					string remedy;
					if (!this.IsDatabaseOperationAllowed(PrivilegeType.Select, out remedy))
					{
						throw new FeatureClassInsufficientPrivilegesException(x, this, new[] { PrivilegeType.Select });
					}
				}

				// throw if other error
				throw;
			}

			return (FeatureList) rows;
		}




		/// <inheritdoc cref="Table.GetRows(string,System.Collections.Generic.ICollection{Autodesk.Map.IM.Data.Provider.DataParameter},string)" />
		/// <returns>The requested <see cref="Feature"/>s.</returns>
		[NotNull]
		[BlameCallerForException(typeof(InsufficientPrivilegesException))]
		public FeatureList								GetFeatures([CanBeNull] string whereClause,
			[CanBeNull] System.Collections.Generic.ICollection<DataParameter> parameters,
			[CanBeNull] string orderClause)
		{
			Rows rows;
			try
			{
				rows = this.GetRows(whereClause, parameters, orderClause);
			}
			// Handle TableNotFound since this could be a database issue (GUEST user requested)
			catch (TableNotFoundException x)
			{
				if (this.Connection.IsGuestUser)
				{
					string remedy;
					if (!this.IsDatabaseOperationAllowed(PrivilegeType.Select, out remedy))
					{
						throw new FeatureClassInsufficientPrivilegesException(x, this, new[] { PrivilegeType.Select });
					}
				}

				// throw if other error
				throw;
			}

			return (FeatureList) rows;
		}




		/// <summary>
		/// Gets all <see cref="Feature"/> objects according to the filter defined in
		/// <paramref name="whereClause"/> and is equivalent to the SQL expression
		/// "SELECT * WHERE &lt;whereClause&gt;".
		/// </summary>
		/// <param name="withGeometry"><b>true</b> to retrieve <see cref="Geometry"/> as well.
		/// </param>
		/// <param name="whereClause">Serves as a condition in the where clause
		/// used when fetching features.</param>
		/// <returns>An enumerable of <see cref="Feature"/> objects.</returns>
		[NotNull]
		[BlameCallerForException(typeof(InsufficientPrivilegesException))]
		public FeatureList								GetFeatures(bool withGeometry, [NotNull] string whereClause)
		{
			Rows rows;
			try
			{
				rows = this.GetRows(withGeometry, whereClause);
			}
			// Handle TableNotFound since this could be a database issue (GUEST user requested)
			catch (TableNotFoundException x)
			{
				if (this.Connection.IsGuestUser)
				{
					string remedy;
					if (!this.IsDatabaseOperationAllowed(PrivilegeType.Select, out remedy))
					{
						throw new FeatureClassInsufficientPrivilegesException(x, this, new[] { PrivilegeType.Select });
					}
				}

				// throw if other error
				throw;
			}

			return (FeatureList) rows;
		}



		/// <summary>
		/// Gets all <see cref="Feature"/> objects according to the filter defined in
		/// <paramref name="whereClause"/> and is equivalent to the SQL expression
		/// "SELECT * WHERE &lt;whereClause&gt;".
		/// </summary>
		/// <param name="withGeometry"><b>true</b> to retrieve <see cref="Geometry"/> as well.
		/// </param>
		/// <param name="whereClause">Serves as a condition in the where clause used when
		/// fetching features.</param>
		/// <param name="parameters">The parameters used in the condition of the where clause</param>
		/// <returns>An enumerable of <see cref="Feature"/> objects.</returns>
		[NotNull]
		[BlameCallerForException(typeof(InsufficientPrivilegesException))]
		public FeatureList								GetFeatures(bool withGeometry, [CanBeNull] string whereClause,
			[CanBeNull] System.Collections.Generic.ICollection<DataParameter> parameters)
		{
			Rows rows;
			try
			{
				rows = this.GetRows(withGeometry, whereClause, parameters);
			}
			// Handle TableNotFound since this could be a database issue (GUEST user requested)
			catch (TableNotFoundException x)
			{
				if (this.Connection.IsGuestUser)
				{
					string remedy;
					if (!this.IsDatabaseOperationAllowed(PrivilegeType.Select, out remedy))
					{
						throw new FeatureClassInsufficientPrivilegesException(x, this, new[] { PrivilegeType.Select });
					}
				}

				// throw if other error
				throw;
			}

			return (FeatureList) rows;
		}




		/// <summary>
		/// Gets all <see cref="Feature"/> objects according to the filter defined in
		/// <paramref name="whereClause"/> and is equivalent to the SQL expression
		/// "SELECT * WHERE &lt;whereClause&gt;".
		/// </summary>
		/// <param name="withGeometry"><b>true</b> to retrieve <see cref="Geometry"/> as well.
		/// </param>
		/// <param name="whereClause">Serves as a condition in the where clause
		/// used when fetching features.</param>
		/// <returns>An enumerable of <see cref="Feature"/> objects.</returns>
		[NotNull]
		[BlameCallerForException(typeof(InsufficientPrivilegesException))]
		public FeatureList								GetFeatures(bool withGeometry, [NotNull] string whereClause,
			[NotNull] string orderClause)
		{
			Rows rows;
			try
			{
				rows = this.GetRows(withGeometry, whereClause, orderClause);
			}
			// Handle TableNotFound since this could be a database issue (GUEST user requested)
			catch (TableNotFoundException x)
			{
				if (this.Connection.IsGuestUser)
				{
					string remedy;
					if (!this.IsDatabaseOperationAllowed(PrivilegeType.Select, out remedy))
					{
						throw new FeatureClassInsufficientPrivilegesException(x, this, new[] { PrivilegeType.Select });
					}
				}

				// throw if other error
				throw;
			}

			return (FeatureList) rows;
		}




		/// <summary>
		/// Gets all <see cref="Feature"/> objects according to the filter defined in
		/// <paramref name="whereClause"/> and is equivalent to the SQL expression
		/// "SELECT * WHERE &lt;whereClause&gt;".
		/// </summary>
		/// <param name="withGeometry"><b>true</b> to retrieve <see cref="Geometry"/> as well.
		/// </param>
		/// <param name="whereClause">Serves as a condition in the where clause used when
		/// fetching features.</param>
		/// <param name="parameters">The parameters used in the condition of the where clause</param>
		/// <returns>An enumerable of <see cref="Feature"/> objects.</returns>
		[NotNull]
		[BlameCallerForException(typeof(InsufficientPrivilegesException))]
		public FeatureList								GetFeatures(bool withGeometry, [CanBeNull] string whereClause,
			[CanBeNull] System.Collections.Generic.ICollection<DataParameter> parameters,
			[CanBeNull] string orderClause)
		{
			Rows rows;
			try
			{
				rows = this.GetRows(withGeometry, whereClause, parameters, orderClause);
			}
			// Handle TableNotFound since this could be a database issue (GUEST user requested)
			catch (TableNotFoundException x)
			{
				if (this.Connection.IsGuestUser)
				{
					string remedy;
					if (!this.IsDatabaseOperationAllowed(PrivilegeType.Select, out remedy))
					{
						throw new FeatureClassInsufficientPrivilegesException(x, this, new[] { PrivilegeType.Select });
					}
				}

				// throw if other error
				throw;
			}

			return (FeatureList) rows;
		}




		/// <summary>
		/// Gets all <see cref="Feature"/> objects in the specified
		/// <see cref="Polygon"/> geometry.
		/// </summary>
		/// <remarks>
		/// This method, given a <paramref name="polygon"/>, will only consider
		/// <see cref="Feature"/>s that lie inside the polygon to be part of the
		/// result set. That is, a <see cref="Feature"/> only partially overlapping
		/// will <b>not</b> be returned by this method and neither will a
		/// <see cref="Feature"/> that lie to the left or right of the polygon, but
		/// within its SDO/Tuplebase envelope.
		/// <para>
		/// For example to retrieve all <see cref="Feature"/>s overlapping a
		/// <see cref="Polygon"/>, use this condition:
		/// <code source="CodeExamplesToTest/GetFeatureExample_CreateFeature.cs" region="GetFeatureExample_CreateFeature_withCondition" language="CS"/>
		/// </para>
		/// </remarks>
		/// <example>Shows how to create feature class.
		/// <para>Get features which are contained in polygon.</para>
		/// <code source="CodeExamplesToTest/GetFeatureByPolygonExample_CreateFeature.cs" region="GetFeatureByPolygonExample_CreateFeature" language="CS"/>
		/// </example>
		public FeatureList								GetFeatures(bool withGeometry,
			Spatial_Mask.Struct sms, [NotNull] Polygon polygon)
		{
			// Only two-dimensional classes are queried directly. Other dimensions go through the
			// registered spatial query service.
			if (this.Dimensions == 2)
			{
				if (polygon == null)
					throw new System.ArgumentNullException("polygon");

				// Attribute tables have no geometry column to relate against.
				if (this.Type == FeatureClassType.Attribute)
					throw new WrongFeatureClassTypeException();

				//
				// create conditions and get features
				//
				Condition conditions = Condition.SpatialRelates(new QField(
					this.Attributes.Geometry), polygon, sms);

				// The spatial mask decides the relation tested, e.g. inside versus any
				// interaction.
				return this.GetFeatures(conditions).ToFeatureList();
			}

			//
			// Otherwise use the registered spatial query service
			//
			ISpatialQueryService service = Autodesk.Map.IM.Services.ServiceRegistry.GlobalServices.GetService(typeof(ISpatialQueryService)) as ISpatialQueryService;
			// NaN passes no distance or tolerance values, and the polygon is used as a query
			// window.
			SdoRelateParameter relateParameter = new SdoRelateParameter(sms, double.NaN, double.NaN, "WINDOW");
			// The polygon and attribute-table checks above do not run on this path; any validation
			// is left to the service.
			return service.GetFeatures(this, polygon, relateParameter);
		}
	}
}
