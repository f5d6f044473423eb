using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Text;

using JetBrains.Annotations;

using Autodesk.Map.IM.Collections.Generic;
using EqualityComparers = Autodesk.Map.IM.Collections.Generic.EqualityComparers;
using Autodesk.Map.IM.CoordinateSystem.API;
using Autodesk.Map.IM.CoordinateSystem.Factory;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Common;
using Autodesk.Map.IM.Data.DAL.SqlServer;
using Autodesk.Map.IM.Data.DAL.SqlServer.Schema;
using Autodesk.Map.IM.Data.DAL.Structure;
using Autodesk.Map.IM.Data.DAL.SqlServer.Schema.Sequence;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Tools.Delegates;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DAL.SqlServer.Sys;

namespace Autodesk.Map.IM.Data.DAL.SqlServer.Structure
{
	/// <summary>
	/// SQL Server table support for tables.
	/// </summary>
	public class SqlServerStructureSupport : IStructureSupport
	{
		/// <summary>
		/// The {0} placeholder takes the sys prefix of the database being queried, and :srid is
		/// bound as a named parameter.
		/// </summary>
		private const string selectWktBySrid = "select well_known_text from {0}sys.spatial_reference_systems where spatial_reference_id = :srid";
		private const string parameterSrid = "srid";

		/// <summary>
		/// WKT is matched by exact text equality, so a coordinate system whose WKT differs only in
		/// formatting or spacing is not found here.
		/// </summary>
		private const string selectSysSridByWkt = "select spatial_reference_id from {0}sys.spatial_reference_systems where well_known_text = :wkt";
		private const string parameterWkt = "wkt";

		/// <summary>
		/// Each row is one index column; the second column is 1 only for index type 4, which this
		/// class treats as a spatial index, and 0 otherwise.
		/// </summary>
		private const string selectIndexes =
			 "select i.name, case when i.type = 4 then 1 else 0 end, ic.column_id" +
			" from {0}sys.indexes i" +
			" inner join {0}sys.index_columns ic on (i.object_id = ic.object_id and i.index_id = ic.index_id)" +
			" where i.object_id = :objectId";
		private const string parameterObjectId = "objectId";

		/// <summary>
		/// Returns a row only when a TB_DICTIONARY user table exists in the same schema as the
		/// indexed table and has all five extent columns, so the follow-up extent query cannot fail
		/// on a missing column.
		/// </summary>
		private const string checkTbDictionaryFieldsForFcExtents =
			 "select 1 from {0}sys.objects o where name = 'TB_DICTIONARY' and type = 'U'" +
			" and schema_id = (select schema_id from {0}sys.objects where object_id = :objectId)" +
			" and exists (select 1 from {0}sys.columns where object_id = o.object_id and name = 'F_CLASS_NAME')" +
			" and exists (select 1 from {0}sys.columns where object_id = o.object_id and name = 'MIN_X')" +
			" and exists (select 1 from {0}sys.columns where object_id = o.object_id and name = 'MAX_X')" +
			" and exists (select 1 from {0}sys.columns where object_id = o.object_id and name = 'MIN_Y')" +
			" and exists (select 1 from {0}sys.columns where object_id = o.object_id and name = 'MAX_Y')";
		private const string selectMinMaxFromTbDictionary = "select MIN_X, MIN_Y, MAX_X, MAX_Y from {0} where F_CLASS_NAME = :fcName";
		private const string parameterFClassName = "fcName";

		/// <summary>
		/// Created lazily by the SqlServerSequence property; always read through that property,
		/// never directly.
		/// </summary>
		private ISqlServerSequence sqlServerSequence;
		private readonly Provider.Connection connection;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="connection">A connection to the database server.</param>
		public SqlServerStructureSupport(Connection connection)
		{
			if (connection == null)
			{
				throw new ArgumentNullException("connection");
			}

			this.connection = connection;
		}

		/// <summary>
		/// Creates sequence.
		/// </summary>
		/// <param name="name">The sequence name.</param>
		/// <param name="value">The current value.</param>
		[DelegationMethod]
		public void CreateSequence(string name, long value)
		{
			SqlServerSequence.CreateSequence(name, value);
		}

		/// <summary>
		/// Drops the sequence.
		/// </summary>
		/// <param name="name">The sequence name.</param>
		[DelegationMethod]
		public void DropSequence(string name)
		{
			SqlServerSequence.DropSequence(name);
		}

		/// <summary>
		/// Checks if sequence exists.
		/// </summary>
		/// <param name="name">The sequence name.</param>
		/// <returns></returns>
		[DelegationMethod]
		public bool ExistsSequence(string name)
		{
			return SqlServerSequence.ExistsSequence(name);
		}

		/// <summary>
		/// Returns all sequence names in current database.
		/// </summary>
		/// <returns></returns>
		[DelegationMethod]
		public ICollection<string> GetSequenceNames()
		{
			return SqlServerSequence.GetSequenceNames();
		}

		/// <summary>
		/// Gets sequence value and increments.
		/// </summary>
		/// <param name="name">The sequence name.</param>
		/// <returns></returns>
		[DelegationMethod]
		public long GetSequenceValueAndIncrement(string name)
		{
			return SqlServerSequence.GetSequenceValueAndIncrement(name);
		}

		/// <summary>
		/// Resets the sequence if its current value is below the given min value.
		/// </summary>
		/// <param name="name">Name of the sequence.</param>
		/// <param name="minValue">The min value.</param>
		[DelegationMethod]
		public void ResetSequence(string name, long minValue)
		{
			SqlServerSequence.ResetSequence(name, minValue);
		}

		/// <summary>
		/// Returns whether the spatial database has been setup with spatial metadata.
		/// </summary>
		public bool HasSpatialMetaData
		{
			get
			{
				// Reading the property may query the server, because it goes through the current
				// schema info every time and is not cached here.
				var schemaInfo = (SqlServerSchemaInfo)connection.GetSchemaInfo();
				var fdoMetaDataHandler = schemaInfo.FdoMetaDataHandler;
				return fdoMetaDataHandler.FdoMetaTablesExist;
			}
		}

		/// <summary>
		/// Creates new spatial metadata for the given spatial attribute, removing any previous spatial metadata associated with the specified spatial attribute.
		/// </summary>
		/// <param name="attribute">The attribute.</param>
		public void CreateOrReplaceSpatialMetaData(IAttribute attribute)
		{
			var attr = (SqlServerAttribute)attribute;
			var settings = connection.ReadDocumentSettings();

			// minMaxValues is passed as null because the SQL Server overloads ignore extents; only
			// dimension, coordinate system and tolerance reach the spatial context.
			this.CreateOrReplaceSpatialMetaData(
				attr
				, settings.SqlServerSpatialSettings.Dimension
				, minMaxValues: null
				, coordinateSystem: settings.SqlServerSpatialSettings.CoordinateSystem
				, tolerance: (decimal)settings.SqlServerSpatialSettings.SpatialTolerance);
		}

		/// <summary>
		/// Creates new spatial metadata for the given spatial attribute, removing any previous spatial metadata associated with the specified spatial attribute.
		/// </summary>
		/// <param name="attribute">The attribute.</param>
		/// <param name="numberOfDimensions">Number of dimensions.</param>
		/// <param name="minMaxValues">Min/max values for the X and Y axes.</param>
		/// <param name="coordinateSystem">The coordinate system.</param>
		/// <param name="tolerance">The tolerance.</param>
		public void CreateOrReplaceSpatialMetaData(IAttribute attribute, int numberOfDimensions, KeyValuePair<double, double>[] minMaxValues, ICsDescription coordinateSystem, decimal tolerance)
		{
			// minMaxValues is ignored, since SQL Server spatial metadata here records only the
			// spatial context and dimension.
			this.CreateOrReplaceSpatialMetaData(attribute, numberOfDimensions, coordinateSystem, tolerance);
		}

		/// <summary>
		/// Creates new spatial metadata for the given spatial attribute, removing any previous spatial metadata associated with the specified spatial attribute.
		/// </summary>
		/// <param name="attribute">The attribute.</param>
		/// <param name="numberOfDimensions">Number of dimensions.</param>
		/// <param name="coordinateSystem">The coordinate system.</param>
		/// <param name="tolerance">The tolerance.</param>
		public void CreateOrReplaceSpatialMetaData([NotNull] IAttribute attribute, int numberOfDimensions, [CanBeNull] ICsDescription coordinateSystem, decimal tolerance)
		{
			if (attribute == null)
				throw new ArgumentNullException("attribute");

			if (attribute.Table == null)
				throw new ArgumentOutOfRangeException("attribute", "Attribute must belong to a table.");

			if (attribute.Table.IsVirtual)
				throw new ArgumentOutOfRangeException("attribute", "Attribute must belong to a non-virtual table.");

			var schemaInfo = (SqlServerSchemaInfo)connection.GetSchemaInfo();
			var fdoHandler = schemaInfo.FdoMetaDataHandler;

			// A null coordinate system gives srid 0, which is handed on to the spatial context
			// lookup and may be replaced through the ref parameter.
			long? srid = GetSrid(coordinateSystem);
			// The name, coordinate-system-name and WKT factories are lambdas so they are only
			// evaluated if a new context has to be created. For example, a system named "UTM32"
			// with tolerance 0.001 yields the context name "UTM32 - 0.001".
			long? contextId = fdoHandler.CreateOrSelectSpatialContext(
				ref srid
				, tolerance
				, () => string.Format(CultureInfo.InvariantCulture, "{0} - {1}", coordinateSystem == null ? "(null)" : coordinateSystem.Name, tolerance)
				, () => coordinateSystem == null ? string.Empty : coordinateSystem.Name
				, () => coordinateSystem == null ? null : coordinateSystem.Wkt);

			// With no context id there is nothing to register the column against, so the method
			// returns without error.
			if (!contextId.HasValue)
				return;

			bool replaced = fdoHandler.RegisterTableWithSpatialContext(contextId.Value, attribute.Table.Name, attribute.Name, numberOfDimensions);
		}

		/// <summary>
		/// Drops spatial metadata for the given table.
		/// </summary>
		/// <param name="table"></param>
		public void DropSpatialMetaData(ITable table)
		{
			if (table == null)
				throw new ArgumentNullException("table");

			if (table.IsVirtual)
				throw new ArgumentOutOfRangeException("table", "Table must be non-virtual.");

			var schemaInfo = (SqlServerSchemaInfo)connection.GetSchemaInfo();
			var fdoMetaDataHandler = schemaInfo.FdoMetaDataHandler;
			bool result = fdoMetaDataHandler.UnregisterTableWithSpatialContext(table.Name, null);
		}

		/// <summary>
		/// Drops spatial metadata for the given attribute.
		/// </summary>
		public void DropSpatialMetaData(IAttribute attribute)
		{
			if (attribute == null)
				throw new ArgumentNullException("attribute");

			if (attribute.Table == null)
				throw new ArgumentOutOfRangeException("attribute", "Attribute must belong to a table.");

			if (attribute.Table.IsVirtual)
				throw new ArgumentOutOfRangeException("attribute", "Attribute must belong to a non-virtual table.");

			var schemaInfo = (SqlServerSchemaInfo)connection.GetSchemaInfo();
			var fdoMetaDataHandler = schemaInfo.FdoMetaDataHandler;
			bool result = fdoMetaDataHandler.UnregisterTableWithSpatialContext(attribute.Table.Name, attribute.Name);
		}

		/// <summary>
		/// Checks if a spatial index exists for the attribute.
		/// </summary>
		/// <param name="attribute">The attirbute.</param>
		/// <returns></returns>
		public bool HasSpatialIndex(IAttribute attribute)
		{
			if (attribute == null)
				throw new ArgumentNullException("attribute");

			var attr = attribute as SqlServerAttribute;
			if (attr == null || attr.Table == null || attr.Table.IsVirtual)
				throw new ArgumentException("Attribute is not sql server attribute or not from an existing table.", "attribute");

			bool indexExists;
			GetSpatialIndexName(attr, out indexExists);
			return indexExists;
		}

		/// <summary>
		/// Creates or replaces a spatial index for the given attribute.
		/// </summary>
		/// <param name="attribute">The attribute.</param>
		public void CreateOrReplaceSpatialIndex(IAttribute attribute)
		{
			if (attribute == null)
				throw new ArgumentNullException("attribute");

			var attr = attribute as SqlServerAttribute;
			if (attr == null || attr.Table == null || attr.Table.IsVirtual)
				throw new ArgumentException("Attribute is not sql server attribute or not from an existing table.", "attribute");

			bool indexExists;
			string indexName = GetSpatialIndexName(attr, out indexExists);

			bool isGeodetic;
			// Only geometry and geography columns can carry a spatial index; any other data type
			// throws.
			if (String.Equals("geometry", attribute.DataType, StringComparison.OrdinalIgnoreCase))
			{
				isGeodetic = false;
			}
			else if (String.Equals("geography", attribute.DataType, StringComparison.OrdinalIgnoreCase))
			{
				isGeodetic = true;
			}
			else
			{
				throw new NotImplementedException();
			}

			var sb = new StringBuilder();
			sb.Append("create spatial index ");
			SqlServerObjectName.AppendIdentifier(indexName, sb);
			sb.Append(" on ");
			sb.Append(attr.Table.ObjectName.ToString());
			sb.Append(" (");
			SqlServerObjectName.AppendIdentifier(attr.Name, sb);
			sb.Append(") using ");
			if (isGeodetic)
			{
				sb.Append("GEOGRAPHY_GRID");
			}
			else
			{
				sb.Append("GEOMETRY_GRID");
			}

			sb.Append(" with (");
			// A bounding box is only emitted for geometry; GEOGRAPHY_GRID indexes take no
			// BOUNDING_BOX option.
			if (!isGeodetic)
			{
				bool foundFcExtents = false;

		        using (var command = new Command(string.Format(checkTbDictionaryFieldsForFcExtents, attr.Table.GetSysPrefix()), connection))
		        {
		            command.Parameters.Add(new DataParameter(parameterObjectId, DbDataType.Int64, attr.Table.ObjectId, ParameterDirection.Input));
		            using (var reader = command.ExecuteReader())
		            {
		                if (reader.Read())
		                {
		                    foundFcExtents = true;
		                }
		            }
		        }

				object[] val = null;
				// Per-feature-class extents from TB_DICTIONARY take precedence; the document-wide
				// settings are used when the table or its row is absent.
				if (foundFcExtents)
				{
					SqlServerObjectName tbDictionaryTableName = SqlServerObjectName.Create(
						attr.Table.ObjectName.Server
						, attr.Table.ObjectName.Database
						, attr.Table.ObjectName.Schema
						, "TB_DICTIONARY"
						);

					using (var command = new Command(string.Format(selectMinMaxFromTbDictionary, tbDictionaryTableName), connection))
					{
						command.Parameters.Add(new DataParameter(parameterFClassName, DbDataType.String, attr.Table.Name, ParameterDirection.Input));
						using (var reader = command.ExecuteReader())
						{
							if (reader.Read())
							{
								// The values are read in the order MIN_X, MIN_Y, MAX_X, MAX_Y, the
								// same order BOUNDING_BOX expects, so the indexes 0..3 map
								// directly into the format string.
								val = new object[] 
										{ 
											reader.GetDouble(0)
											, reader.GetDouble(1)
											, reader.GetDouble(2)
											, reader.GetDouble(3) 
										};
							}
						}
					}
				}

				if (val == null)
				{
					SqlServerSpatialSettings tolerances = connection.ReadDocumentSettings().SqlServerSpatialSettings;
					val = new object[] { tolerances.MinX, tolerances.MinY, tolerances.MaxX, tolerances.MaxY };
				}

				// Formatting with the invariant culture keeps '.' as the decimal separator, so it
				// cannot clash with the commas that separate the values. For example, 0, 0,
				// 1000.5, 2000 becomes "BOUNDING_BOX = (0, 0, 1000.5, 2000), ".
				sb.AppendFormat(CultureInfo.InvariantCulture, "BOUNDING_BOX = ({0}, {1}, {2}, {3}), ", val);
			}

			sb.Append("GRIDS = (HIGH, HIGH, HIGH, HIGH)");
			// DROP_EXISTING replaces the index in a single statement; without it, creating an
			// index under an existing name would fail.
			if (indexExists)
			{
				sb.Append(", DROP_EXISTING = ON");
			}

			sb.Append(')');

			using (Command command = new Command(sb.ToString(), connection))
			{
				command.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Drops the spatial index for the given attribute.
		/// </summary>
		/// <param name="attribute">The attribute.</param>
		public void DropSpatialIndex(IAttribute attribute)
		{
			if (attribute == null)
				throw new ArgumentNullException("attribute");

			var attr = attribute as SqlServerAttribute;
			if (attr == null || attr.Table == null || attr.Table.IsVirtual)
				throw new ArgumentException("Attribute is not sql server attribute or not from an existing table.", "attribute");

			bool indexExists;
			string indexName = GetSpatialIndexName(attr, out indexExists);

			// Dropping a spatial index that does not exist is a no-op.
			if (indexExists)
			{
				var sb = new StringBuilder();
				sb.Append("drop index ");
				SqlServerObjectName.AppendIdentifier(indexName, sb);
				sb.Append(" on ");
				sb.Append(attr.Table.ObjectName.ToString());

				using (Command command = new Command(sb.ToString(), connection))
				{
					command.ExecuteNonQuery();
				}
			}

		}

		/// <summary>
		/// Gets the coordinate system associated with the given SRID or SCID.
		/// </summary>
		/// <param name="srid">Spatial reference id (SRID) or spatial context id (SCID).</param>
		/// <returns>The coordinate system, or <c>null</c> if <c>null</c>, unknown or not available.</returns>
		public ICsDescription GetCoordinateSystem(long srid)
		{
			// 0 is treated as "no coordinate system" and is never looked up or cached.
			if (srid == 0)
				return null;

			var srefSysCache = GetCachedRefSys();
			ICsDescription cs;
			if (srefSysCache.TryGetValue(srid, out cs))
				return cs;

			var schemaInfo = (SqlServerSchemaInfo)connection.GetSchemaInfo();
			using (var command = new Command(string.Format(selectWktBySrid, schemaInfo.GetSysPrefix()), connection))
			{
				command.Parameters.Add(new DataParameter(parameterSrid, DbDataType.Int64, srid, ParameterDirection.Input));
				using (DataReader reader = command.ExecuteReader())
				{
					// The SQL Server catalog is checked first; FDO metadata is only consulted when
					// sys.spatial_reference_systems has no row for the id.
					if (reader.Read())
					{
						string sqlServerWkt = reader.GetString(0);
						string csName = SqlServerDatabaseInfo.GetName(sqlServerWkt);

						// Try change to the usual csName.
						var factory = new CoordinateSystemFactory();
						// Prefer the name that the coordinate system library reports for this WKT,
						// falling back to the name parsed out of the server's WKT.
						using (var coordinateFactory = factory.CoordinateSystems())
						using (var coordinateSystem = coordinateFactory.CreateFromWKT(sqlServerWkt))
						{
							if (coordinateSystem != null)
								csName = coordinateSystem.Name;
						}

						cs = new SqlServerCsDescription(srid, csName, new Autodesk.Map.IM.Tools.Delegates.Lazy<string>(() => sqlServerWkt));
						CacheRefSys(srid, cs);
						return cs;
					}
				}
			}

			// Not a SQL Server coordinate system; check FDO metadata.
			var fdoMetaDataHandler = schemaInfo.FdoMetaDataHandler;
			string name;
			string fdoWkt = fdoMetaDataHandler.ReadWktNameForSrid(srid, out name);
			if (!string.IsNullOrEmpty(fdoWkt))
			{
				cs = new SqlServerCsDescription(srid, name, new Autodesk.Map.IM.Tools.Delegates.Lazy<string>(() => fdoWkt));
				CacheRefSys(srid, cs);
				return cs;
			}

			// We could not find any coordinate system
			return null;
		}

		/// <summary>
		/// Gets the spatial reference id (SRID) or spatial context id (SCID) corresponding to the given coordinate system.
		/// </summary>
		/// <param name="coordinateSystem">The coordinate system.</param>
		/// <returns>The SRID/SCID. If none is found, 0 is returned,</returns>
		public long GetSrid(ICsDescription coordinateSystem)
		{
			if (coordinateSystem == null)
				return 0;

			var srefSysCache = GetCachedRefSys();
			// The cache is searched by reference equality on the description, not by WKT, so an
			// equal but separate instance falls through to the database queries.
			foreach (var kvp in srefSysCache)
			{
				if (coordinateSystem == kvp.Value)
					return kvp.Key;
			}

			var schemaInfo = (SqlServerSchemaInfo)connection.GetSchemaInfo();
			using (var command = new Command(string.Format(selectSysSridByWkt, schemaInfo.GetSysPrefix()), connection))
			{
				command.Parameters.Add(new DataParameter(parameterWkt, DbDataType.String, coordinateSystem.Wkt, ParameterDirection.Input));
				using (DataReader reader = command.ExecuteReader())
				{
					if (reader.Read())
					{
						long sridClosedSys = reader.GetInt64(0);
						// When the server's id differs from the description's own id, a new
						// description carrying the server id is cached, so that later
						// GetCoordinateSystem lookups return an object whose Id matches the key.
						if (sridClosedSys != coordinateSystem.Id)
						{
							var wkt = coordinateSystem.Wkt;
							coordinateSystem = new SqlServerCsDescription(sridClosedSys, coordinateSystem.Name, new Autodesk.Map.IM.Tools.Delegates.Lazy<string>(() => wkt));
						}

						CacheRefSys(sridClosedSys, coordinateSystem);
						return sridClosedSys;
					}
				}
			}

			// Not a SQL Server coordinate system; check FDO metadata
			var fdoMetaDataHandler = schemaInfo.FdoMetaDataHandler;
			string name;
			var sridFdo = fdoMetaDataHandler.ReadSridNameForWkt(coordinateSystem.Wkt, out name);
			if (sridFdo != null)
			{
				if (sridFdo != coordinateSystem.Id)
				{
					var wkt = coordinateSystem.Wkt;
					coordinateSystem = new SqlServerCsDescription(sridFdo.Value, coordinateSystem.Name, new Autodesk.Map.IM.Tools.Delegates.Lazy<string>(() => wkt));
				}

				CacheRefSys(sridFdo.Value, coordinateSystem);
				return sridFdo.Value;
			}

			// We did not find the coordinate system. Try to create a new and register it.
			using (var transaction = connection.BeginTransaction())
			{
				var settings = connection.ReadDocumentSettings().SqlServerSpatialSettings;

				// sridFdo is always null at this point, so the context lookup starts with no id
				// and assigns one.
				long? sridFdoNew = sridFdo;
				fdoMetaDataHandler.CreateOrSelectSpatialContext(
					ref sridFdoNew
					, new decimal(settings.SpatialTolerance)
					, () => string.Format(CultureInfo.InvariantCulture, "{0} - {1}", coordinateSystem.Name, settings.SpatialTolerance)
					, () => coordinateSystem.Name
					, () => coordinateSystem.Wkt);

				transaction.Commit();

				if (sridFdoNew != null)
				{
					if (sridFdoNew.Value != coordinateSystem.Id)
					{
						var wkt = coordinateSystem.Wkt;
						coordinateSystem = new SqlServerCsDescription(sridFdoNew.Value, coordinateSystem.Name, new Autodesk.Map.IM.Tools.Delegates.Lazy<string>(() => wkt));
					}

					CacheRefSys(sridFdoNew.Value, coordinateSystem);
					return sridFdoNew.Value;
				}
			}

			// 0 signals that no id could be found or created, the same as the null-input case.
			return 0;
		}

		/// <summary>
		/// Returns true if the database supports jobs.
		/// </summary>
		/// <returns></returns>
		public bool SupportJobs()
		{
			// currently not supported for SQL Server, so return false
			return false;
		}

		/// <summary>
		/// The permissions SQL Server grants the connected user on the object, from fn_my_permissions.
		/// </summary>
		private const string selectMyPermissions = "select distinct permission_name from fn_my_permissions(:objectName, 'OBJECT') where subentity_name = ''";
		private const string parameterObjectName = "objectName";

		/// <summary>
		/// Gets the operations the connected user is granted on the named object; SQL Server's
		/// permission names that have no <see cref="PrivilegeType"/> are left out.
		/// </summary>
		/// <param name="objectName">The name of a table, view or procedure.</param>
		public ICollection<PrivilegeType> GetPrivileges(string objectName)
		{
			var result = new List<PrivilegeType>();
			using (var command = new Command(selectMyPermissions, connection))
			{
				command.Parameters.Add(new DataParameter(parameterObjectName, DbDataType.String, objectName, ParameterDirection.Input));
				using (DataReader reader = command.ExecuteReader())
				{
					while (reader.Read())
					{
						PrivilegeType privilege;
						if (Enum.TryParse(reader.GetString(0), true, out privilege) && !result.Contains(privilege))
							result.Add(privilege);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Creates grants for the connected user in this document according to the privileges of the given dba connection.
		/// </summary>
		/// <param name="dbaConnection">The connection to the database or <c>null</c>.</param>
		public void CreateGrants([CanBeNull] Connection dbaConnection)
		{

		}

		/// <summary>
		/// The lock is static, so it is shared by all instances and serialises sequence creation
		/// across connections.
		/// </summary>
		private static readonly object lockObject = new object();

		private ISqlServerSequence SqlServerSequence
		{
			get
			{
				// Double-checked initialization: the second null check stops two threads from both
				// creating a sequence object after waiting on the lock.
				if (sqlServerSequence == null)
				{
					lock (lockObject)
					{
						if (sqlServerSequence == null)
						{
							sqlServerSequence = ((SqlServerFactory)Factory.GetInstance(connection)).CreateSqlServerSequence(connection);
						}
					}
				}

				return sqlServerSequence;
			}
		}

		/// <summary>
		/// Returns the name of an existing spatial index on this column, or else a free name. Names
		/// of all other indexes are collected so the generated name does not collide: "T_D" first,
		/// then "T_D_2", "T_D_3", and so on.
		/// </summary>
		private string GetSpatialIndexName(SqlServerAttribute attr, out bool indexExists)
		{
			var sb = new Autodesk.Map.IM.Collections.Generic.HashSet<string>(StringComparer.OrdinalIgnoreCase);

			using (var command = new Command(string.Format(selectIndexes, attr.Table.GetSysPrefix()), connection))
			{
				// The object id is bound as Int32 here but as Int64 in the TB_DICTIONARY check.
				command.Parameters.Add(new DataParameter(parameterObjectId, DbDataType.Int32, attr.Table.ObjectId, ParameterDirection.Input));
				using (var reader = command.ExecuteReader())
				{
					while (reader.Read())
					{
						string indexName = reader.GetString(0);
						bool isSpatialIndex = reader.GetBoolean(1);
						int columnId = reader.GetInt32(2);

						if (isSpatialIndex && columnId == attr.ColumnId)
						{
							indexExists = true;
							return indexName;
						}

						sb.Put(indexName);
					}
				}
			}

			indexExists = false;
			string tryName = string.Format(CultureInfo.InvariantCulture, "{0}_D", attr.Table.Name);
			if (!sb.Contains(tryName))
				return tryName;

			int i = 2;
			while (true)
			{
				string possibleName = string.Format(CultureInfo.InvariantCulture, "{0}_{1}", tryName, i);
				if (!sb.Contains(possibleName))
					return possibleName;

				++i;
			}
		}

		private static object cachedSpatialRefSysKey = new object();

		/// <summary>
		/// The map is stored on the connection, so each connection has its own cache of
		/// srid-to-description entries.
		/// </summary>
		private HashMap<long, ICsDescription> GetCachedRefSys()
		{
			object val;
			if (connection.TryGetAttachedData(cachedSpatialRefSysKey, out val))
				return (HashMap<long, ICsDescription>)val;

			var map = new HashMap<long, ICsDescription>(EqualityComparers.Int64EqualityComparer.Instance);
			// shared access might create problems
			connection.AttachData(cachedSpatialRefSysKey, map, false);
			return map;
		}

		private void CacheRefSys(long srid, ICsDescription cs)
		{
			object val;
			if (connection.TryGetAttachedData(cachedSpatialRefSysKey, out val))
			{
				var oldMap = (HashMap<long, ICsDescription>)val;
				// Copy-on-write: readers holding the old map never see it change; the updated
				// clone replaces it only when Put reports a change.
				var map = oldMap.Clone();
				if (map.Put(srid, cs))
					connection.AttachData(cachedSpatialRefSysKey, map, true);
			}
			else
			{
				var map = new HashMap<long, ICsDescription>(EqualityComparers.Int64EqualityComparer.Instance);
				map.Add(srid, cs);
				// shared access might create problems
				connection.AttachData(cachedSpatialRefSysKey, map, false);
			}
		}
	}
}
