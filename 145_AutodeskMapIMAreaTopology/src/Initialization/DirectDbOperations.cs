/*
 * Performs low-level maintenance work for an area topology directly against the database. This
 * covers reading and repairing polygon validation errors, clearing feature classes in batches,
 * reading job version rows, filtering topology FIDs under a given job, and disabling or rebuilding
 * indices. The abstract base holds the shared logic and runs most queries on a maintenance
 * connection supplied by a lazy delegate. Nested Oracle, SQLite and SQL Server subclasses supply
 * the database-specific steps, such as setting the session job, index handling and vacuuming.
 * Instances come from the static Create method, which registers a factory on the TBConnection when
 * none is present and picks the subclass from the database type. Several operations set a job on
 * the maintenance connection before writing and set it back to -1 in a finally block, so the
 * session's job changes during those calls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Text;
using Autodesk.Map.IM.AreaTopology.Writer;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.DAL.Queries.Support;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.Tracing;
using Autodesk.Map.IM.Tools.Delegates;

namespace Autodesk.Map.IM.AreaTopology.Initialization {
	/// <summary>
	/// This base class declares methods which must or do perform low level operations directly against 
	/// the DBMS of an area topology during maintenance.
	/// It also contains default implementations for methods which are found to be executed rapidly on all database types. 
	/// </summary>
	/// <remarks>
	/// Use only <see cref="Create"/> to create an instance.
	/// This class must be kept backwards compatible to all released versions.
	/// </remarks>
	public abstract class DirectDbOperations : IDisposable {

		/// <summary>
		/// The connection the instance was created for; table schema lookups, feature class lookups
		/// and the SQL builders of the batch deletes go through it.
		/// </summary>
		private readonly TBConnection tbConnection;
		/// <summary>
		/// Supplier of the connection on which queries and statements run; the constructor stores
		/// the result of GetCached on the passed delegate, and MaintenanceConnection invokes it on
		/// every access.
		/// </summary>
		private readonly Autodesk.Map.IM.Tools.Delegates.Lazy<Connection> maintenanceConnection;

		#region abstract methods and db specific properties and methods
		/// <summary>
		/// Oracle marks each index unusable, SQL Server disables it, and SQLite does nothing;
		/// EnableIndices is the matching rebuild.
		/// </summary>
		protected internal abstract void DisableIndices(ICollection<IIndex> indices);
		protected internal abstract void EnableIndices(ICollection<IIndex> indices);
		/// <summary>
		/// Only Oracle acts here, by letting the session ignore unusable indexes; the other two
		/// subclasses do nothing.
		/// </summary>
		protected internal abstract void SkipDisabledIndexes(Connection connection);
		/// <summary>
		/// Only the SQLite subclass runs a statement here (VACUUM); Oracle and SQL Server do
		/// nothing.
		/// </summary>
		protected internal abstract void Vacuum();
		/// <summary>
		/// Oracle calls a stored procedure with the job id; SQLite and SQL Server accept only 1 and
		/// -1 and throw NotSupportedException for any other id. Throughout this class -1 is the
		/// value the job is set back to after work.
		/// </summary>
		protected internal abstract void SetJob(Connection connection, long jobId);
		/// <summary>
		/// Oracle calls a stored procedure with the feature class name, the others do nothing;
		/// FixErrorPolygonsJobEnabled pairs it with UnsetModifiableInAllStates in its finally
		/// block.
		/// </summary>
		protected internal abstract void SetModifiableInAllStates(Connection connection, string fcName);
		protected internal abstract void UnsetModifiableInAllStates(Connection connection, string fcName);
		#endregion abstract methods and db specific properties and methods

		protected DirectDbOperations(TBConnection tbConnection, Autodesk.Map.IM.Tools.Delegates.Lazy<Connection> maintenanceConnection) {
			this.tbConnection = tbConnection;
			this.maintenanceConnection = maintenanceConnection.GetCached();
		}

		#region public and internal methods and properties
		protected internal TBConnection TBConnection {
			get { return tbConnection; }
		}

		/// <summary>
		/// Virtual so the Oracle subclass can remember the returned connection for disposal.
		/// </summary>
		protected internal virtual Connection MaintenanceConnection {
			get { return maintenanceConnection.Invoke(); }
		}

		/// <summary>
		/// Gets all non-unique indices of the specified feature class.
		/// </summary>
		protected internal virtual IList<IIndex> GetNonUniqueIndices(string tableName) {
			// Looks up the table through TBConnection's schema; an unknown name throws
			// ArgumentOutOfRangeException from GetTable, and a table whose indexes are all unique
			// yields an empty list.
			var table = GetTable(TBConnection.GetSchemaInfo(), tableName);
			var result = new List<IIndex>();
			foreach (var index in table.Indexes)
				if (!index.Unique)
					result.Add(index);
			return result;
		}

		/// <summary>
		/// Gets the non-unique FID index of the specified feature class, if it exists.
		/// </summary>
		protected internal virtual IIndex GetNonUniqueFidIndex(string fcName) {
			var table = GetTable(TBConnection.GetSchemaInfo(), fcName);
			foreach (var index in table.Indexes) {
				if (!index.Unique) {
					IList<IAttribute> attributes = index.Attributes;
					// Only a single-column index on exactly "FID" (ordinal, case-sensitive)
					// matches; composite indexes that include FID are skipped, and the first match
					// wins.
					if (attributes.Count == 1 && string.Equals(attributes[0].Name, "FID", StringComparison.Ordinal))
						return index;
				}
			}
			return null;
		}

		/// <summary>
		/// The column order of both queries must match the PolygonError constructor: FID, job
		/// version, job id, operation, result text, geometry. Rows are joined to TB_UFID and the
		/// polygon class on FID and limited to results whose F_CLASS_NAME is the polygon class
		/// name.
		/// </summary>
		public virtual ICollection<PolygonError> ReadPolygonErrors(Autodesk.Map.IM.Data.Doc.Topologies.AreaTopology topology) {
			List<PolygonError> results = new List<PolygonError>();

			FeatureClass polygonClass = topology.PolygonClass;
			Query query;

			// Job-enabled classes also join TB_JOB_VERSION on both FID and JOB_VERSION, so each
			// result row is tied to one version row and carries its job id and operation.
			if (topology.PolygonClass.IsJobEnabled) {
				QTable rTable = new QTable("TB_VAL_RESULTS", "r");
				QField rFid = new QField(rTable, "FID");
				QField rJobVersion = new QField(rTable, "JOB_VERSION");
				QTable vTable = new QTable("TB_JOB_VERSION", "v");
				QField vFid = new QField(vTable, "FID");
				QField vJobVersion = new QField(vTable, "JOB_VERSION");
				QTable uTable = new QTable("TB_UFID", "u");
				QField uFid = new QField(uTable, "FID");

				query = new Query();
				query.Select(
					rFid,
					rJobVersion,
					new QField(vTable, "JOB_ID"),
					new QField(vTable, "JOB_OPERATION_ID"),
					new QField(rTable, "RESULT"),
					new QField(polygonClass.Attributes.Geometry)
				).From(rTable, vTable, uTable, polygonClass).Where(
					rFid == vFid & rJobVersion == vJobVersion & rFid == uFid & rFid == new QField(polygonClass.Attributes["FID"]) & new QField(rTable, "F_CLASS_NAME") == polygonClass.Name
				);
			} else {
				QTable rTable = new QTable("TB_VAL_RESULTS", "r");
				QField rFid = new QField(rTable, "FID");
				QTable uTable = new QTable("TB_UFID", "u");
				QField uFid = new QField(uTable, "FID");
				// Null constants fill positions 1 to 3 so the record layout stays the same;
				// PolygonError then turns them into null job version and job id and the Updated
				// operation.
				Expression unit = Expression.Constant(null);

				query = new Query();
				query.Select(
					rFid,
					unit,
					unit,
					unit,
					new QField(rTable, "RESULT"),
					new QField(polygonClass.Attributes.Geometry)
				).From(rTable, uTable, polygonClass).Where(
					rFid == uFid & rFid == new QField(polygonClass.Attributes["FID"]) & new QField(rTable, "F_CLASS_NAME") == polygonClass.Name
				);
			}

			// Yields one PolygonError per row, read on the maintenance connection; no rows gives
			// an empty list.
			foreach (Record record in query.Execute(MaintenanceConnection)) {
				results.Add(new PolygonError(record));
			}
			return results;
		}

		/// <summary>
		/// The polygon class and the error polygon class must agree on job enablement; a mismatch
		/// throws InvalidOperationException before anything is written.
		/// </summary>
		public virtual void FixErrorPolygons(Autodesk.Map.IM.Data.Doc.Topologies.AreaTopology topology, ICollection<PolygonError> errors) {
			if (topology.PolygonClass.IsJobEnabled) {
				if (!topology.ErrorPolygonClass.IsJobEnabled) {
					throw new InvalidOperationException();
				}
				FixErrorPolygonsJobEnabled(topology, errors);
			} else {
				if (topology.ErrorPolygonClass.IsJobEnabled) {
					throw new InvalidOperationException();
				}
				FixErrorPolygonsNotJobEnabled(topology, errors);
			}
		}

		/// <summary>
		/// For each error, clears the polygon version's geometry and area and stores the error
		/// state, inserts an error polygon holding the geometry and the polygon FID (FID_TSUR), and
		/// then deletes that error polygon again under every job whose version was derived from the
		/// error's version.
		/// </summary>
		protected virtual void FixErrorPolygonsJobEnabled(Autodesk.Map.IM.Data.Doc.Topologies.AreaTopology topology, ICollection<PolygonError> errors) {
			String polygonClassName = topology.PolygonClass.Name;
			FeatureClass errorPolygonClass = topology.ErrorPolygonClass;
			bool performedModifications = false;
			try {
				// Both classes are made modifiable in all states before any write; the finally
				// block reverses this for both.
				SetModifiableInAllStates(MaintenanceConnection, polygonClassName);
				SetModifiableInAllStates(MaintenanceConnection, errorPolygonClass.Name);

				ISchemaInfo schemaInfo = MaintenanceConnection.GetSchemaInfo();
				ISqlBuilder sqlBuilder = Factory.GetInstance(MaintenanceConnection).CreateSqlBuilder(MaintenanceConnection);
				ITable polygonTable = GetTable(schemaInfo, polygonClassName);
				IAttribute[] polygonAttributesToUpdate = new IAttribute[] {
							GetAttribute(polygonTable, "GEOM"),
							GetAttribute(polygonTable, "AREA"),
							GetAttribute(polygonTable, "STATE")
						};
				DataParameter polygonKeyParameter;
				// The condition on JOB_VERSION and its parameter are built once; each update below
				// binds its own value on a clone of the parameter.
				String polygonWhereClause = sqlBuilder.BuildSingleCondition(
					"JOB_VERSION",
					DbDataType.Int64,
					1L,
					"key",
					new Autodesk.Map.IM.Tools.Delegates.Lazy<IAttribute>(() => GetAttribute(polygonTable, "JOB_VERSION")),
					out polygonKeyParameter
				);

				ITable errorPolygonTable = GetTable(schemaInfo, errorPolygonClass.Name);
				IAttribute[] errorPolygonAttribues = new IAttribute[] {
							GetAttribute(errorPolygonTable, "FID"),
							GetAttribute(errorPolygonTable, "GEOM"),
							GetAttribute(errorPolygonTable, "FID_TSUR")
						};
				DataParameter errorPolygonFidParameter;
				// Parameterized FID condition reused for the deletes of copied error polygons; its
				// single parameter is overwritten for each delete.
				String errorPolygonWhereClause = sqlBuilder.BuildSingleCondition(
					"FID",
					DbDataType.Int64,
					1L,
					"fid",
					new Autodesk.Map.IM.Tools.Delegates.Lazy<IAttribute>(() => GetAttribute(errorPolygonTable, "FID")),
					out errorPolygonFidParameter
				);

				foreach (PolygonError error in errors) {
					// The polygon update runs with the job set to -1.
					SetJob(MaintenanceConnection, -1);
					DataParameter jobVersionParameterCopy = polygonKeyParameter.Clone();
					jobVersionParameterCopy.Value = sqlBuilder.GetParameterBindingValue(error.JobVersion, DbDataType.Int64, new Autodesk.Map.IM.Tools.Delegates.Lazy<IAttribute>(() => GetAttribute(polygonTable, "JOB_VERSION")));
					// GEOM and AREA become null and STATE the parsed error code; for example a
					// RESULT starting with "3 " stores 3. The where clause matches JOB_VERSION, so
					// only that version row is changed.
					polygonTable.Update(
						polygonAttributesToUpdate,
						new Object[] { null, null, (int)error.Error },
						polygonWhereClause,
						new DataParameter[] { jobVersionParameterCopy }
					);

					long? newFid = null;
					// Deleted versions get no error polygon; for the others the insert runs under
					// the error's own job, with a new FID taken from the error class connection's
					// NextFID.
					if (error.Operation != JobOperation.Deleted) {
						SetJob(MaintenanceConnection, error.JobId.Value);
						newFid = errorPolygonClass.Connection.NextFID;
						errorPolygonTable.Insert(errorPolygonAttribues, new Object[] { newFid, error.Geometry, error.Fid });
					}

					// Only after an insert do the derived jobs need handling.
					if (newFid != null) {
						List<long> jobCopyIds = new List<long>();
						// Collects the distinct jobs whose TB_JOB_VERSION rows name the error's
						// version as JOB_OLD_VERSION; all ids are gathered before any delete runs.
						foreach (Record record2 in new Query().Select(
									new QField("JOB_ID")
							).Distinct
							.From(new QTable("TB_JOB_VERSION"))
							.Where(new QField("JOB_OLD_VERSION") == error.JobVersion.Value)
							.Execute(MaintenanceConnection)
						) {
							jobCopyIds.Add(record2.GetInt64(0).Value);
						}

						foreach (long jobIdCopy in jobCopyIds) {
							// Under each such job the freshly inserted error polygon is deleted by
							// its FID.
							SetJob(MaintenanceConnection, jobIdCopy);

							errorPolygonFidParameter.Value = sqlBuilder.GetParameterBindingValue(newFid.Value, DbDataType.Int64, new Autodesk.Map.IM.Tools.Delegates.Lazy<IAttribute>(() => GetAttribute(errorPolygonTable, "FID")));
							errorPolygonTable.Delete(errorPolygonWhereClause, new DataParameter[] { errorPolygonFidParameter });
						}
					}
				}
			} catch (System.Exception) {
				// Marks that the body failed, so an exception during cleanup is swallowed and the
				// original one propagates; if the body succeeded, a cleanup failure is rethrown.
				performedModifications = true;
				throw;
			} finally {
				try {
					// Cleanup order: job back to -1, then both classes unset; it runs whether or
					// not the loop finished.
					SetJob(MaintenanceConnection, -1);
					UnsetModifiableInAllStates(MaintenanceConnection, polygonClassName);
					UnsetModifiableInAllStates(MaintenanceConnection, errorPolygonClass.Name);
				} catch (System.Exception) {
					if (!performedModifications) {
						throw;
					}
				}
			}
		}

		/// <summary>
		/// Same repair as the job-enabled variant but keyed by FID, run under job 1, with no
		/// derived-job deletes.
		/// </summary>
		protected virtual void FixErrorPolygonsNotJobEnabled(Autodesk.Map.IM.Data.Doc.Topologies.AreaTopology topology, ICollection<PolygonError> errors) {
			String polygonClassName = topology.PolygonClass.Name;
			FeatureClass errorPolygonClass = topology.ErrorPolygonClass;
			bool performedModifications = false;
			try {
				SetJob(MaintenanceConnection, 1); // the default job

				ISchemaInfo schemaInfo = TBConnection.GetSchemaInfo();
				ISqlBuilder sqlBuilder = Factory.GetInstance(MaintenanceConnection).CreateSqlBuilder(MaintenanceConnection);
				ITable polygonTable = GetTable(schemaInfo, polygonClassName);
				IAttribute[] polygonAttributesToUpdate = new IAttribute[] {
							GetAttribute(polygonTable, "GEOM"),
							GetAttribute(polygonTable, "AREA"),
							GetAttribute(polygonTable, "STATE")
						};
				DataParameter polygonKeyParameter;
				// Built once; each update clones the parameter and binds the error's FID.
				String polygonWhereClause = sqlBuilder.BuildSingleCondition(
					"FID",
					DbDataType.Int64,
					1L,
					"key",
					new Autodesk.Map.IM.Tools.Delegates.Lazy<IAttribute>(() => GetAttribute(polygonTable, "FID")),
					out polygonKeyParameter
				);

				ITable errorPolygonTable = GetTable(schemaInfo, errorPolygonClass.Name);
				IAttribute[] errorPolygonAttribues = new IAttribute[] {
							GetAttribute(errorPolygonTable, "FID"),
							GetAttribute(errorPolygonTable, "GEOM"),
							GetAttribute(errorPolygonTable, "FID_TSUR")
						};

				foreach (PolygonError error in errors) {
					DataParameter polygonKeyCopy = polygonKeyParameter.Clone();
					polygonKeyCopy.Value = sqlBuilder.GetParameterBindingValue(error.Fid, DbDataType.Int64, new Autodesk.Map.IM.Tools.Delegates.Lazy<IAttribute>(() => GetAttribute(polygonTable, "FID")));
					// Sets GEOM and AREA to null and STATE to the error code on the polygon row
					// with the error's FID.
					polygonTable.Update(
						polygonAttributesToUpdate,
						new Object[] { null, null, (int)error.Error },
						polygonWhereClause,
						new DataParameter[] { polygonKeyCopy }
					);

					// Every error gets an error polygon here, because the non-job query always
					// yields the Updated operation.
					long newFid = errorPolygonClass.Connection.NextFID;
					errorPolygonTable.Insert(errorPolygonAttribues, new Object[] { newFid, error.Geometry, error.Fid });
				}
			} catch (System.Exception) {
				// Same rule as the job-enabled variant: a cleanup failure is rethrown only when
				// the body did not throw.
				performedModifications = true;
				throw;
			} finally {
				try {
					// Only the job is reset; this variant never set the modifiable flags.
					SetJob(MaintenanceConnection, -1);
				} catch (System.Exception) {
					if (!performedModifications) {
						throw;
					}
				}
			}
		}

		/// <summary>
		/// An unknown table name throws ArgumentOutOfRangeException rather than returning null.
		/// </summary>
		protected ITable GetTable(ISchemaInfo schemaInfo, String tableName) {
			ITable table;
			if (!schemaInfo.TryGetTable(tableName, out table)) {
				throw new ArgumentOutOfRangeException("tableName");
			}
			return table;
		}

		/// <summary>
		/// Linear ordinal, case-sensitive search; the first matching attribute is returned, and a
		/// missing one throws ArgumentOutOfRangeException.
		/// </summary>
		protected IAttribute GetAttribute(ITable table, String attributeName) {
			foreach (IAttribute attribute in table.Attributes) {
				if (String.Equals(attributeName, attribute.Name, StringComparison.Ordinal)) {
					return attribute;
				}
			}
			throw new ArgumentOutOfRangeException("attributeName");
		}

		/// <summary>
		/// Gets the number of features present over all versions.
		/// </summary>
		protected internal int CountOverAllVersions(long featureClassId) {
			// A null from the FeatureClasses lookup is turned into ArgumentOutOfRangeException.
			FeatureClass featureClass = tbConnection.FeatureClasses[featureClassId];
			if (featureClass == null)
				throw new ArgumentOutOfRangeException("featureClassID");

			// Returns the count from the first row; GetInt32(0).Value throws if that value is
			// null, and the final throw is reached only when the query yields no row.
			foreach (Record row in new Query().Select(Expression.Count).From(featureClass).Execute(MaintenanceConnection))
				return row.GetInt32(0).Value;
			throw new ApplicationException("Should never be reached.");
		}

		/// <summary>
		/// Removes all features from the specified feature class and its product support tables.
		/// </summary>
		protected internal virtual void ClearFeatureClass(long featureClassId, Maintainance.ProgressDelegate progress) {
			FeatureClass featureClass = tbConnection.FeatureClasses[featureClassId];
			if (featureClass == null)
				throw new ArgumentOutOfRangeException("featureClassID");

			featureClass.Empty();
		}

		/// <summary>
		/// Reads distinct TB_JOB_VERSION rows joined to the feature class on FID whose STATE is in
		/// jobStates; each row becomes a Modification, and a null in any of the four columns throws
		/// on .Value.
		/// </summary>
		protected internal virtual IList<Modification> ReadModifications(string fcName, IList<long> jobStates) {
			var modifications = new List<Modification>();
			QTable tbJobVersions = new QTable("TB_JOB_VERSION");
			var fc = tbConnection.FeatureClasses[fcName];

			foreach (Record rec in new Query().Select(new QField(tbJobVersions, "STATE"), new QField(tbJobVersions, "JOB_ID"),
					new QField(tbJobVersions, "JOB_VERSION"), new QField(tbJobVersions, "JOB_OLD_VERSION")).
					Distinct.From(tbJobVersions, fc).Where(new QField(tbJobVersions, "FID") == fc.Attributes["FID"] & new QField(tbJobVersions, "STATE").In(jobStates)).Execute(MaintenanceConnection)) {
				long jobState = rec.GetInt64(0).Value;
				long job = rec.GetInt64(1).Value;
				long newVersion = rec.GetInt64(2).Value;
				long oldVersion = rec.GetInt64(3).Value;
				modifications.Add(new Modification(jobState, job, newVersion, oldVersion));
			}
			return modifications;
		}

		protected internal virtual Autodesk.Map.IM.Collections.Generic.HashSet<long> FilterCentroidFids(
			Autodesk.Map.IM.Data.Doc.Topologies.AreaTopology topology,
			long jobId,
			ICollection<long> fids
		) {
			// The filter runs with the session job set to jobId, and the finally block resets it
			// to -1 before the filter is disposed. On SQLite and SQL Server jobId must be 1 or -1.
			using (TopologyFilter filter = new TopologyFilter(topology, MaintenanceConnection)) {
				try {
					SetJob(MaintenanceConnection, jobId);
					return filter.FilterFidCentroids(fids);
				} finally {
					SetJob(MaintenanceConnection, -1);
				}
			}
		}

		protected internal virtual Autodesk.Map.IM.Collections.Generic.HashSet<long> FilterLineFids(
			Autodesk.Map.IM.Data.Doc.Topologies.AreaTopology topology,
			long jobId,
			ICollection<long> fids
		) {
			// Same job handling as FilterCentroidFids, applied to line FIDs.
			using (TopologyFilter filter = new TopologyFilter(topology, MaintenanceConnection)) {
				try {
					SetJob(MaintenanceConnection, jobId);
					return filter.FilterFidLines(fids);
				} finally {
					SetJob(MaintenanceConnection, -1);
				}
			}
		}

		#endregion public methods and properties

		#region private and protected methods and properties
		internal void AnalyzeTable(string tableName) {
			// Goes through TBConnection's schema, not the maintenance connection's.
			ITable table = GetTable(tbConnection.GetSchemaInfo(), tableName);
			table.Analyze();
		}

		/// <summary>
		/// Runs the SQL text as given on the maintenance connection and collects the first column
		/// of every row as Int64.
		/// </summary>
		protected List<long> ExecuteInt64ListSql(string sql) {
			List<long> list = new List<long>();
			using (Command command = new Command(sql, MaintenanceConnection)) {
				using (DataReader reader = command.ExecuteReader()) {
					while (reader.Read())
						list.Add(reader.GetInt64(0));
				}
			}
			return list;
		}
		/// <summary>
		/// Runs the SQL text as given on the maintenance connection, discarding any result.
		/// </summary>
		protected void ExecuteSqlStatement(string sql) {
			using (Command command = new Command(sql, MaintenanceConnection)) {
				command.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Takes the next section of a list.
		/// </summary>
		/// <param name="list">The list from which to take a section.</param>
		/// <param name="arraySize">The maximum number of items to take.</param>
		/// <param name="currentIndex">The list index at which to start.</param>
		/// <returns>A array of list entries.</returns>
		protected static long[] BuildLongArray(IList<long> list, int arraySize, ref int currentIndex) {
			// Returns null once currentIndex reaches the end, including on the first call for an
			// empty list. With 450 items and arraySize 200, successive calls return 200, 200 and
			// 50 items, leaving currentIndex at 200, 400 and 450, and a fourth call returns null.
			int listSize = list.Count;
			if (currentIndex >= listSize)
				return null;
			int size = Math.Min(listSize - currentIndex, arraySize);
			long[] result = new long[size];
			for (int i = 0; i < size; i++) {
				result[i] = list[currentIndex++];
			}
			return result;
		}

		#endregion private and protected methods and properties

		#region mandatory IDisposable implementation

		public void Dispose() {
			// Only the Oracle subclass releases anything in Dispose(bool).
			Dispose(true);
		}

		protected virtual void Dispose(bool disposing) {
		}

		#endregion mandatory IDisposable implementation

		#region private helper classes

		#region db dependent intances

		/// <summary>
		/// Derives from <see cref="DirectDbOperations"/> and implements methods for Oracle databases.
		/// </summary>
		private class Oracle : DirectDbOperations {

			/// <summary>
			/// Oracle stored procedure that sets the session job, called with the JOBID parameter.
			/// </summary>
			const string setJobIDProcName = "JOB3.SETJOB";

			const string setJobIdParaName = "JOBID";

			/// <summary>
			/// Index names are inserted into these statements unquoted.
			/// </summary>
			const string sqlDisableIndex = "alter index {0} unusable";

			const string sqlEnableIndex = "alter index {0} rebuild";

			const string sqlSelectFids = "select FID from {0}";

			const string sqlDeleteFromWhere = "delete from {0} where {1}";

			/// <summary>
			/// Used after the batched deletes for feature classes whose IsTable is true.
			/// </summary>
			const string sqlTruncateTable = "truncate table {0} drop storage";

			const string setModifiableInAllStatesProcName = "JOB3.SETMODIFIABLEINALLSTATES";

			const string unsetModifiableInAllStatesProcName = "JOB3.UNSETMODIFIABLEINALLSTATES";

			const string setUnsetModifiableInAllStatesParaName = "fcName";

			/// <summary>
			/// The last connection returned by MaintenanceConnection; Dispose closes it.
			/// </summary>
			private IDisposable disposable;

			/// <summary>
			/// The delegate opens a new Connection from the template's identifier and sets its job
			/// to -1, so maintenance work runs in a session separate from the TBConnection.
			/// </summary>
			internal Oracle(TBConnection templateConnection) : base(
				templateConnection,
				new Autodesk.Map.IM.Tools.Delegates.Lazy<Connection>(() => {
					Connection connection = new Connection(templateConnection.Identifier, false);
					connection.Open();
					using (Command cmd = new Command(setJobIDProcName, connection)) {
						cmd.CommandType = CommandType.StoredProcedure;
						cmd.Parameters.Add(new DataParameter(setJobIdParaName, DbDataType.Int64, -1, ParameterDirection.Input));
						cmd.ExecuteNonQuery();
					}
					return connection;
				})
			) {
			}

			protected internal override Connection MaintenanceConnection {
				get {
					// Each access records the connection; if it is never accessed, Dispose has
					// nothing to close.
					Connection connection = base.MaintenanceConnection;
					disposable = connection;
					return connection;
				}
			}

			protected internal override void SetJob(Connection connection, long jobId) {
				using (Command cmd = new Command(setJobIDProcName, connection)) {
					cmd.CommandType = CommandType.StoredProcedure;
					cmd.Parameters.Add(new DataParameter(setJobIdParaName, DbDataType.Int64, jobId, ParameterDirection.Input));
					cmd.ExecuteNonQuery();
				}
			}

			protected internal override void DisableIndices(ICollection<IIndex> indices) {
				foreach (var index in indices)
					ExecuteSqlStatement(string.Format(CultureInfo.InvariantCulture, sqlDisableIndex, index.Name));
			}

			protected internal override void EnableIndices(ICollection<IIndex> indices) {
				foreach (var index in indices)
					ExecuteSqlStatement(string.Format(CultureInfo.InvariantCulture, sqlEnableIndex, index.Name));
			}

			/// <summary>
			/// Session setting that lets statements run while indexes are marked unusable by
			/// DisableIndices.
			/// </summary>
			protected internal override void SkipDisabledIndexes(Connection connection) {
				using (var command = new Command("alter session set skip_unusable_indexes = true", connection))
					command.ExecuteNonQuery();
			}

			/// <summary>
			/// Reads every FID, then deletes in batches of 200 from the feature table (unless
			/// IsTable), TB_UFID, and TB_JOB_VERSION for job-enabled classes. It reports progress
			/// after each batch and finally truncates table-kind classes.
			/// </summary>
			protected internal override void ClearFeatureClass(long featureClassId, Maintainance.ProgressDelegate progress) {
				FeatureClass featureClass = tbConnection.FeatureClasses[featureClassId];
				if (featureClass == null)
					throw new ArgumentOutOfRangeException("featureClassID");

				String fcTableName = featureClass.Name;
				bool isJobEnabled = featureClass.IsJobEnabled;

				// The FID selection and the deletes run on the maintenance connection; the feature
				// class name goes into the SQL unquoted.
				List<long> allFids = ExecuteInt64ListSql(String.Format(CultureInfo.InvariantCulture, sqlSelectFids, fcTableName));
				int startIndex = 0;
				long[] fids = BuildLongArray(allFids, 200, ref startIndex);

				ISqlBuilder sqlBuilder = Factory.GetInstance(tbConnection).CreateSqlBuilder(tbConnection);

				Autodesk.Map.IM.Tools.Delegates.Lazy<IAttribute> fcPrimaryKey = tbConnection.GetSchemaInfo().GetLazyAttribute(fcTableName, "FID");
				Autodesk.Map.IM.Tools.Delegates.Lazy<IAttribute> ufidPrimaryKey = tbConnection.GetSchemaInfo().GetLazyAttribute("TB_UFID", "FID");
				Autodesk.Map.IM.Tools.Delegates.Lazy<IAttribute> jobPrimaryKey = tbConnection.GetSchemaInfo().GetLazyAttribute("TB_JOB_VERSION", "FID");

				while (fids != null) {
					String condition;
					if (!featureClass.IsTable) {
						condition = sqlBuilder.BuildInCondition("FID", DbDataType.Int64, fids, fcPrimaryKey);
						ExecuteSqlStatement(String.Format(CultureInfo.InvariantCulture, sqlDeleteFromWhere, fcTableName, condition));
					}
					condition = sqlBuilder.BuildInCondition("FID", DbDataType.Int64, fids, ufidPrimaryKey);
					ExecuteSqlStatement(String.Format(CultureInfo.InvariantCulture, sqlDeleteFromWhere, "TB_UFID", condition));
					if (isJobEnabled) {
						condition = sqlBuilder.BuildInCondition("FID", DbDataType.Int64, fids, jobPrimaryKey);
						ExecuteSqlStatement(String.Format(CultureInfo.InvariantCulture, sqlDeleteFromWhere, "TB_JOB_VERSION", condition));
					}

					// Progress receives the count of FIDs handled so far; for 450 FIDs that is
					// 200, 400, then 450.
					progress(startIndex);

					fids = BuildLongArray(allFids, 200, ref startIndex);
				}

				if (featureClass.IsTable)
					ExecuteSqlStatement(String.Format(CultureInfo.InvariantCulture, sqlTruncateTable, fcTableName));
			}

			protected internal override void SetModifiableInAllStates(Connection connection, string fcName) {
				using (Command command = new Command(setModifiableInAllStatesProcName, connection)) {
					command.CommandType = CommandType.StoredProcedure;
					command.Parameters.Add(new DataParameter(setUnsetModifiableInAllStatesParaName, DbDataType.String, fcName, ParameterDirection.Input));
					command.ExecuteNonQuery();
				}
			}

			protected internal override void UnsetModifiableInAllStates(Connection connection, string fcName) {
				using (Command command = new Command(unsetModifiableInAllStatesProcName, connection)) {
					command.CommandType = CommandType.StoredProcedure;
					command.Parameters.Add(new DataParameter(setUnsetModifiableInAllStatesParaName, DbDataType.String, fcName, ParameterDirection.Input));
					command.ExecuteNonQuery();
				}
			}

			protected internal override void Vacuum() {
				// no op
			}

			/// <summary>
			/// The field is cleared before disposing, so a second Dispose does nothing.
			/// </summary>
			protected override void Dispose(bool disposing) {
				IDisposable connection = disposable;
				if (disposable != null) {
					disposable = null;
					connection.Dispose();
				}
			}
		}

		/// <summary>
		/// Derives from <see cref="DirectDbOperations"/> and implements methods for SQLite databases.
		/// </summary>
		private class SQLite : DirectDbOperations {

			const string sqlSelectFids = "select FID from {0}";

			const string sqlDeleteFromWhere = "delete from {0} where {1}";

			/// <summary>
			/// SQLite uses the TBConnection itself as the maintenance connection, with no separate
			/// session.
			/// </summary>
			internal SQLite(TBConnection connection) : base(
				connection,
				new Autodesk.Map.IM.Tools.Delegates.Lazy<Connection>(() => connection)
			) {
			}


			protected internal override void EnableIndices(ICollection<IIndex> indices) {
				// no op
			}

			protected internal override void DisableIndices(ICollection<IIndex> indices) {
				// no op
			}

			protected internal override void SkipDisabledIndexes(Connection connection) {
				// no op
			}

			/// <summary>
			/// SQLite has no job support; 1 and -1 are accepted and do nothing.
			/// </summary>
			protected internal override void SetJob(Connection connection, long jobId) {
				if (jobId != 1 && jobId != -1) {
					throw new NotSupportedException();
				}
			}

			protected internal override void SetModifiableInAllStates(Connection connection, string fcName) {
				// no op
			}

			protected internal override void UnsetModifiableInAllStates(Connection connection, string fcName) {
				// no op
			}

			protected internal override void ClearFeatureClass(long featureClassId, Maintainance.ProgressDelegate progress) {
				// All batches run inside one transaction that is committed only after the loop; if
				// any statement throws, Commit is not reached.
				using (Transaction outer = tbConnection.BeginTransaction()) {
					FeatureClass featureClass = tbConnection.FeatureClasses[featureClassId];
					if (featureClass == null)
						throw new ArgumentOutOfRangeException("featureClassID");

					String fcTableName = featureClass.Name;

					List<long> allFids = ExecuteInt64ListSql(String.Format(CultureInfo.InvariantCulture, sqlSelectFids, fcTableName));
					int startIndex = 0;
					long[] fids = BuildLongArray(allFids, 200, ref startIndex);

					ISqlBuilder sqlBuilder = Factory.GetInstance(tbConnection).CreateSqlBuilder(tbConnection);

					Autodesk.Map.IM.Tools.Delegates.Lazy<IAttribute> fcPrimaryKey = tbConnection.GetSchemaInfo().GetLazyAttribute(fcTableName, "FID");
					Autodesk.Map.IM.Tools.Delegates.Lazy<IAttribute> ufidPrimaryKey = tbConnection.GetSchemaInfo().GetLazyAttribute("TB_UFID", "FID");

					// Batches of 200 are deleted from the feature table and TB_UFID; there is no
					// IsTable check and no TB_JOB_VERSION delete here.
					while (fids != null) {
						String condition = sqlBuilder.BuildInCondition("FID", DbDataType.Int64, fids, fcPrimaryKey);
						ExecuteSqlStatement(String.Format(CultureInfo.InvariantCulture, sqlDeleteFromWhere, fcTableName, condition));

						condition = sqlBuilder.BuildInCondition("FID", DbDataType.Int64, fids, ufidPrimaryKey);
						ExecuteSqlStatement(String.Format(CultureInfo.InvariantCulture, sqlDeleteFromWhere, "TB_UFID", condition));

						progress(startIndex);

						fids = BuildLongArray(allFids, 200, ref startIndex);
					} // while (fids != null)

					outer.Commit();
				}
			}

			protected internal override void Vacuum() {
				ExecuteSqlStatement("VACUUM");
			}
		}

		/// <summary>
		/// Derives from <see cref="DirectDbOperations"/> and implements methods for Microsoft SQL Servers.
		/// </summary>
		private class SqlServer : DirectDbOperations {

			/// <summary>
			/// SQL Server also uses the TBConnection itself as the maintenance connection.
			/// </summary>
			internal SqlServer(TBConnection connection) : base(
				connection,
				new Autodesk.Map.IM.Tools.Delegates.Lazy<Connection>(() => connection)
			) {
			}


			protected internal override void DisableIndices(ICollection<IIndex> indices) {
				foreach (var index in indices) {
					// Index and table names are bracket-escaped, because SQL Server's ALTER INDEX
					// needs the table.
					string sql = string.Format(CultureInfo.InvariantCulture, "alter index {0} on {1} disable",
						EscapeForSqlServer(index.Name),
						EscapeForSqlServer(index.Table.Name));
					ExecuteSqlStatement(sql);
				}
			}

			protected internal override void SkipDisabledIndexes(Connection connection) {
				// no op
			}

			protected internal override void EnableIndices(ICollection<IIndex> indices) {
				foreach (var index in indices) {
					string sql = string.Format(CultureInfo.InvariantCulture, "alter index {0} on {1} rebuild",
						EscapeForSqlServer(index.Name),
						EscapeForSqlServer(index.Table.Name));
					ExecuteSqlStatement(sql);
				}
			}

			protected internal override void SetJob(Connection connection, long jobId) {
				// Same rule as SQLite: only 1 and -1 are accepted, as no-ops.
				if (jobId != 1 && jobId != -1) {
					throw new NotSupportedException();
				}
			}

			protected internal override void SetModifiableInAllStates(Connection connection, string fcName) {
				// no op
			}

			protected internal override void UnsetModifiableInAllStates(Connection connection, string fcName) {
				// no op
			}

			protected internal override void Vacuum() {
				// no op
			}

			/// <summary>
			/// Like the Oracle version but with batches of 500, a bracket-escaped table name and no
			/// TB_JOB_VERSION delete; table-kind classes are truncated after the loop.
			/// </summary>
			protected internal override void ClearFeatureClass(long featureClassId, Maintainance.ProgressDelegate progress) {
				const string sqlDeleteFromWhere = "delete from {0} where {1}";

				FeatureClass featureClass = tbConnection.FeatureClasses[featureClassId];
				if (featureClass == null)
					throw new ArgumentOutOfRangeException("featureClassID");

				String tableName = EscapeForSqlServer(featureClass.Name);

				List<long> allFids = ExecuteInt64ListSql("select FID from " + tableName);
				int startIndex = 0;
				long[] fids = BuildLongArray(allFids, 500, ref startIndex);

				ISqlBuilder sqlBuilder = Factory.GetInstance(tbConnection).CreateSqlBuilder(tbConnection);

				Autodesk.Map.IM.Tools.Delegates.Lazy<IAttribute> fcPrimaryKey = tbConnection.GetSchemaInfo().GetLazyAttribute(featureClass.Name, "FID");
				Autodesk.Map.IM.Tools.Delegates.Lazy<IAttribute> ufidPrimaryKey = tbConnection.GetSchemaInfo().GetLazyAttribute("TB_UFID", "FID");

				while (fids != null) {
					// The condition is built on every pass but executed against the feature table
					// only when IsTable is false.
					String condition = sqlBuilder.BuildInCondition("FID", DbDataType.Int64, fids, fcPrimaryKey);
					if (!featureClass.IsTable) {
						ExecuteSqlStatement(String.Format(CultureInfo.InvariantCulture, sqlDeleteFromWhere, tableName, condition));
					}

					condition = sqlBuilder.BuildInCondition("FID", DbDataType.Int64, fids, ufidPrimaryKey);
					ExecuteSqlStatement(String.Format(CultureInfo.InvariantCulture, sqlDeleteFromWhere, "TB_UFID", condition));

					progress(startIndex);

					fids = BuildLongArray(allFids, 500, ref startIndex);
				}

				if (featureClass.IsTable)
					ExecuteSqlStatement("truncate table " + tableName);
			}

			private string EscapeForSqlServer(string identifier) {
				// Wraps the name in brackets and doubles each closing bracket inside it; for
				// example a]b becomes [a]]b].
				StringBuilder result = new StringBuilder(identifier.Length + 2);
				result.Append('[');
				foreach (char nextChar in identifier) {
					result.Append(nextChar);
					if (nextChar == ']') {
						result.Append(nextChar);
					}
				}
				result.Append(']');
				return result.ToString();
			}
		}

		#endregion db dependent intances

		/// <summary>
		/// Factory for DB specific <see cref="DirectDbOperations"/> instances.
		/// </summary>
		/// <remarks>
		/// This class must be kept backwards compatible to all released versions.
		/// </remarks>
		public class DirectDbOperationsFactory : IDbSpecificType {
			public virtual DirectDbOperations Create(TBConnection connection) {
				// Exact, case-sensitive match on the database type string; any other type throws
				// NotImplementedException.
				switch (connection.Identifier.DatabaseType) {
					case "Oracle":
						return new Oracle(connection);
					case "SQLite":
						return new SQLite(connection);
					case "SQL Server":
						return new SqlServer(connection);
					default:
						throw new NotImplementedException();
				}
			}
		}


		public class PolygonError {
			private long fid;
			private long jobVersion;
			private long jobId;
			private JobOperation operation;
			private PolygonState error;
			private Geometry geometry;

			/// <summary>
			/// Reads the columns in the order ReadPolygonErrors selects them; the FID must be
			/// present, or .Value throws.
			/// </summary>
			public PolygonError(Record record) {
				this.fid = record.GetInt64(0).Value;
				// Null job version and job id become the long.MinValue sentinel, which the
				// properties turn back into null.
				this.jobVersion = record.GetInt64(1, long.MinValue);
				this.jobId = record.GetInt64(2, long.MinValue);
				// A null operation falls back to Updated, as it always does for non-job classes.
				this.operation = (JobOperation)record.GetInt32(3, (int)JobOperation.Updated);
				string resultStr = record.GetString(4);
				int firstBlankIndex = resultStr.IndexOf(' ');
				int resultInt;
				// Takes the integer before the first space; "5 text" gives 5, while "abc def", "
				// 5" or "5" (no space) give GeneralError.
				if (firstBlankIndex > 0 && int.TryParse(resultStr.Substring(0, firstBlankIndex), out resultInt)) {
					this.error = (PolygonState)resultInt;
				} else {
					this.error = PolygonState.GeneralError;
				}
				this.geometry = record.GetGeometry(5);
			}

			public long Fid {
				get { return fid; }
			}

			public long? JobVersion {
				// long.MinValue is the sentinel set in the constructor for a null column.
				get { return jobVersion == long.MinValue ? default(long?) : jobVersion; }
			}

			public long? JobId {
				get { return jobId == long.MinValue ? default(long?) : jobId; }
			}

			public JobOperation Operation {
				get { return operation; }
			}

			public PolygonState Error {
				get { return error; }
			}

			public Geometry Geometry {
				get { return geometry; }
			}
		}

		protected internal class Modification {
			/// <summary>
			/// Immutable holder for one TB_JOB_VERSION row read by ReadModifications.
			/// </summary>
			protected internal Modification(long jobState, long job, long newVersion, long oldVersion) {
				this.jobState = jobState;
				this.job = job;
				this.newVersion = newVersion;
				this.oldVersion = oldVersion;
			}
			protected internal long JobState { get { return jobState; } }
			protected internal long Job { get { return job; } }
			protected internal long NewVersion { get { return newVersion; } }
			protected internal long OldVersion { get { return oldVersion; } }
			private readonly long jobState;
			private readonly long job;
			private readonly long newVersion;
			private readonly long oldVersion;
		}
		#endregion private helper clases

		#region static members
		/// <summary>
		/// Factory method to build an DB specific instances. 
		/// </summary>
		/// <param name="connection">The connection for which the instance should be created.</param>
		/// <returns>Instance of <see cref="DirectDbOperations"/></returns>
		[Autodesk.Map.IM.Exception.DelegationMethod]
		public static DirectDbOperations Create(TBConnection connection) {
			DirectDbOperationsFactory factory = null;
			// Registers the default factory type (argument false) until the connection can return
			// an instance, then builds the database-specific object from it.
			while (!connection.TryGetDbSpecificInstance(out factory)) {
				connection.RegisterDbSpecificType<DirectDbOperationsFactory, DirectDbOperationsFactory>(false);
			}
			return factory.Create(connection);
		}

		#endregion
	}
}
