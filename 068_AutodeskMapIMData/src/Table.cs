using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;
using JetBrains.Annotations;
using System.Threading;
using log4net;

using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.Data.Properties;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Logging;
using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Tools.Delegates;
using Autodesk.Map.IM.Tools.Extensions;
using Autodesk.Map.IM.Tools.Validation;

namespace Autodesk.Map.IM.Data
{
	/// <summary>
	/// Represents a Table or a Feature class.
	/// </summary>
	[DebuggerDisplay("Name: {Name}, IsFC: {IsFeatureClass}")]
	public abstract class Table : IEquatable<Table>, IEnumerable<Row>
	{
		/// <summary>
		/// The <see cref="Connection"/> of this <see cref="Table"/>.
		/// </summary>
		protected Provider.Connection myConnection;

		/// <summary>
		/// The name of this <see cref="Table"/>.
		/// </summary>
		protected string tableName;

		/// <summary>
		/// A collection of the attributes.
		/// </summary>
		[CanBeNull]
		protected Attributes tableAttributes;

		/// <summary>
		/// <c>true</c> if the spatial dimensions were read, <c>false</c> otherwise.
		/// </summary>
		private bool _dimensionsRead;

		/// <summary>
		/// The number of spatial dimensions.
		/// </summary>
		private int _dimensions;

		/// <summary>
		/// <c>true</c> if the spatial coordinate system was read, <c>false</c> otherwise.
		/// </summary>
		private bool _coordinateSystemRead;

		/// <summary>
		/// The coordinate system for spatial data.
		/// </summary>
		[CanBeNull]
		private ICsDescription _coordinateSystem;

		/// <summary>
		/// <c>true</c> if the spatial tolerance was read, <c>false</c> otherwise.
		/// </summary>
		private bool _toleranceRead;

		/// <summary>
		/// The tolerance for spatial data comparisons.
		/// </summary>
		private double _tolerance;

		/// <summary>
		/// <c>true</c> if "istable" was already checked, <c>false</c> otherwise
		/// </summary>
		private bool _isAttributeTableChecked;

		/// <summary>
		/// he result of istable
		/// </summary>
		private bool _isAttributeTable;

		/// <summary>
		/// <c>true</c> if this table is registered as a feature class, <c>false</c> otherwise
		/// </summary>
		private bool _isFCChecked;

		/// <summary>
		/// <c>true</c> if this is a feature class, <c>false</c> otherwise
		/// </summary>
		private bool _isFC;

		/// <summary>
		/// The DAL's schema object. Can be <c>null</c> if the table doesn't exist at the database.
		/// </summary>
		private DAL.Schema.ITable _table;

		private bool _tableLoaded;

		/// <summary>
		/// The performance logging class.
		/// </summary>
		private static ILog LogPerformance = LogManager.GetLogger(PerformanceStrings.PerformanceLoggerName);

		/// <summary>
		/// Frequently read values that are shared between the rows.
		/// </summary>
		private static readonly Autodesk.Map.IM.Collections.Generic.HashSet<object> DefaultNormalizer =
			new Autodesk.Map.IM.Collections.Generic.HashSet<object>() { true, false, 0, 1, 0L, 1L, 0d, 1d };

		/// <summary>
		/// Constructs a new <see cref="Table"/>-object.
		/// </summary>
		/// <param name="connection">A <see cref="Provider.Connection"/> to a database.</param>
		/// <param name="name">The name of the <see cref="Table"/>.</param>
		protected Table([NotNull] Provider.Connection connection, [NotNull] string name)
			: this(connection, name, 2, 0.0005, null)
		{
		}

		/// <summary>
		/// An object that is used for locking the thread when performing certain operations.
		/// </summary>
		protected object lockObject = new object();

		/// <summary>
		/// Constructs a new <see cref="Table"/>-object.
		/// </summary>
		/// <param name="connection">A <see cref="Provider.Connection"/> to a database.</param>
		/// <param name="name">The name of the <see cref="Table"/>.</param>
		/// <param name="dimensions">The number of spatial dimensions.</param>
		/// <param name="tolerance">The spatial tolerance.</param>
		/// <param name="coordinateSystem">The coordinate system.</param>
		protected Table([NotNull] Provider.Connection connection, [NotNull] string name, int dimensions,
						double tolerance, [CanBeNull] ICsDescription coordinateSystem)
		{
			if (connection == null) throw new ArgumentNullException("connection");
			if (name == null) throw new ArgumentNullException("name");
			myConnection = connection;
			// Names are stored in upper case, so lookups, error messages and the Oracle key name
			// all use the uppercased form.
			tableName = name.ToUpperInvariant();
			_dimensions = dimensions;
			_tolerance = tolerance;
			_coordinateSystem = coordinateSystem;
		}

		/// <summary>
		/// The <see cref="Table"/>'s name (read-only).
		/// </summary>
		public string Name
		{
			get { return tableName; }
		}

		/// <summary>
		/// The <see cref="Connection"/> to the database (read-only).
		/// </summary>
		public Provider.Connection Connection
		{
			get { return myConnection; }
		}

		/// <summary>
		/// Returns the number of spatial dimensions.
		/// </summary>
		protected int GetDimensions()
		{
			if (!_dimensionsRead)
			{
				lock (lockObject)
				{
					if (!_dimensionsRead)
					{
						// Without a geometry attribute, or when it reports no dimension count, the
						// result is 0, not the constructor's value.
						_dimensions = 0;

						Attribute geometry = Attributes.Geometry;
						if (geometry != null)
						{
							int? dims = geometry.IAttribute.NumberOfDimensions;
							if (dims != null)
							{
								_dimensions = dims.Value;
							}
						}
						_dimensionsRead = true;
					}
				}
			}
			return _dimensions;
		}

		/// <summary>
		/// Gets or sets the number of spatial dimensions of this <see cref="Table"/>, usually 2D or 3D.
		/// </summary>
		/// <remarks>
		/// Changes are not saved to the database.
		/// </remarks>
		/// <exception cref="WrongFeatureClassTypeException" accessor="get">If this object refers to an attribute table.</exception>
		public virtual int Dimensions
		{
			get
			{
				// Only tables with a geometry column have spatial settings.
				if (IsAttributeTable)
				{
					throw new WrongFeatureClassTypeException();
				}
				return GetDimensions();
			}
			set { throw new NotSupportedException("Setter is not supported"); }
		}

		/// <summary>
		/// Returns the spatial coordinate system or <c>null</c>.
		/// </summary>
		[CanBeNull]
		protected ICsDescription GetCoordinateSystem()
		{
			if (!_coordinateSystemRead)
			{
				lock (lockObject)
				{
					if (!_coordinateSystemRead)
					{
						// Without a geometry attribute the coordinate system is null.
						_coordinateSystem = null;

						Attribute geometry = Attributes.Geometry;
						if (geometry != null)
						{
							_coordinateSystem = geometry.IAttribute.CoordinateSystem;
						}
						_coordinateSystemRead = true;
					}
				}
			}
			return _coordinateSystem;
		}

		/// <summary>
		/// Gets or sets the coordinate system of this <see cref="Table"/>.
		/// </summary>
		/// <remarks>
		/// <para>
		/// Usually, this is the name of the coordinate system. Some database types expect a numeric ID.
		/// </para>
		/// <para>
		/// Changes are not saved to the database.
		/// </para>
		/// </remarks>
		/// <exception cref="WrongFeatureClassTypeException" accessor="get">If this object refers to an attribute table.</exception>
		[CanBeNull]
		public virtual ICsDescription CoordinateSystem
		{
			get
			{
				if (IsAttributeTable)
				{
					throw new WrongFeatureClassTypeException();
				}
				return GetCoordinateSystem();
			}
			set { throw new NotSupportedException("Setter is not supported"); }
		}

		/// <summary>
		/// Returns a collection of dependencies that this <see cref="Table"/> depends on.
		/// </summary>
		[NotNull]
		[Obsolete("No longer supported, not possible for all databases.", true)]
		protected ICollection<TableDependency> Dependencies(string sql)
		{
			List<TableDependency> dependencies = new List<TableDependency>();

			using (Provider.Command cmd = new Provider.Command(sql, Connection))
			using (Provider.DataReader reader = cmd.ExecuteReader())
			{
				while (reader.Read())
				{
					string name = reader.GetString(0);
					string type = reader.GetString(1);
					DependencyType dependencyType = DependencyType.Unknown;

					// ReSharper disable HeuristicUnreachableCode
					switch (type)
					{
						case "VIEW":
							dependencyType = DependencyType.View;
							break;
						case "TABLE":
							dependencyType = DependencyType.Table;
							break;
						case "TRIGGER":
							dependencyType = DependencyType.Trigger;
							break;
						case "STANDARD":
							dependencyType = DependencyType.Standard;
							break;
						case "PACKAGE":
							dependencyType = DependencyType.Package;
							break;
					}
					// ReSharper restore HeuristicUnreachableCode
					TableDependency dependency = new TableDependency(name, dependencyType);
					dependencies.Add(dependency);
				}
			}

			return dependencies;
		}

		/// <summary>
		/// Returns the tolerance for spatial comparisons.
		/// </summary>
		protected double GetTolerance()
		{
			if (!_toleranceRead)
			{
				lock (lockObject)
				{
					if (!_toleranceRead)
					{
						// Without a geometry attribute, or when it reports no tolerance, the
						// tolerance is 0, not the constructor's value.
						_tolerance = 0;

						Attribute geometry = Attributes.Geometry;
						if (geometry != null)
						{
							decimal? tolerance = geometry.IAttribute.Tolerance;
							if (tolerance != null)
							{
								_tolerance = decimal.ToDouble(tolerance.Value);
							}
						}
						_toleranceRead = true;
					}
				}
			}
			return _tolerance;
		}

		/// <summary>
		/// Gets or sets the spatial tolerance of this <see cref="Table"/>.
		/// </summary>
		/// <remarks>
		/// <para>
		/// An underflow isn't reported, but if the value is rounded to 0, an error can occur.
		/// </para>
		/// <para>
		/// Changes are not saved into the database.
		/// </para>
		/// </remarks>
		/// <exception cref="WrongFeatureClassTypeException" accessor="get">If this object refers to an attribute table.</exception>
		public virtual double Tolerance
		{
			get
			{
				if (IsAttributeTable)
				{
					throw new WrongFeatureClassTypeException();
				}
				return GetTolerance();
			}
			set { throw new NotSupportedException("Setter is not supported"); }
		}

		/// <summary>
		/// Returns the attributes of this <see cref="Table"/>.
		/// </summary>
		[NotNull]
		public Attributes Attributes
		{
			get
			{
				if (tableAttributes == null)
				{
					lock (lockObject)
					{
						if (tableAttributes == null)
						{
							Attributes tableAttrib = new Attributes(this);
							tableAttrib.Load();

							// The attributes are fully loaded before the reference is published. A
							// thread that skips the lock on a non-null tableAttributes must never
							// see a half-loaded collection.
							Thread.MemoryBarrier();

							tableAttributes = tableAttrib;
						}
					}
				}

				return tableAttributes;
			}
		}

		/// <summary>
		/// Returns the bounding box of this <see cref="Table"/>.
		/// </summary>
		[NotNull]
		public BoundingCube Bounds
		{
			get
			{
				BoundingCube bounds = new BoundingCube();
				// Reads every row with its geometry to build the box, so the cost grows with table
				// size.
				Rows rows = GetRows(true);
				foreach (Row row in rows)
				{
					bounds.UpdateBounds(row.Geometry.Bounds);
				}
				return bounds;
			}
		}

		/// <summary>
		/// Returns <c>true</c> if this table is only an attribute table, <c>false</c> otherwise.
		/// </summary>
		public virtual bool IsAttributeTable
		{
			get
			{
				if (!_isAttributeTableChecked)
				{
					lock (lockObject)
					{
						if (!_isAttributeTableChecked)
						{
							// A table counts as an attribute table exactly when it has no geometry
							// attribute.
							_isAttributeTable =
								Attributes.GetAttributes(DataType.Geometry).Count == 0;

							// The result is written before the flag, so a lock-free reader that
							// sees the flag set also reads the right value.
							Thread.MemoryBarrier();

							_isAttributeTableChecked = true;
						}
					}
				}

				return _isAttributeTable;
			}
		}

		/// <summary>
		/// Returns <c>True</c> if this table is registered as a feature class, <c>False</c> otherwise.
		/// </summary>
		/// <remarks>
		/// If the connection isn't a TB connection, this method always returns <c>False</c>.
		/// </remarks>
		internal bool IsFeatureClass
		{
			get
			{
				if (!_isFCChecked)
				{
					lock (lockObject)
					{
						if (!_isFCChecked)
						{
							TBConnection myTBConnection = myConnection as TBConnection;
							// Only a TB connection knows registered feature classes. Any other
							// connection is marked checked with _isFC left false.
							if (myTBConnection != null)
							{
								// While FeatureClasses is null the flag stays unset, so the lookup
								// is retried on the next access instead of caching false.
								if (myTBConnection.FeatureClasses != null)
								{
									_isFC = myTBConnection.FeatureClasses.Contains(Name);

									// The result is published before the checked flag, for the
									// lock-free read on the outer test.
									Thread.MemoryBarrier();

									_isFCChecked = true;
								}
							}
							else
							{
								_isFCChecked = true;
							}
						}
					}
				}
				return _isFC;
			}
		}

		/// <summary>
		/// Returns the privileges to the database objects necessary for the construction and use of this <see cref="Table"/>.
		/// </summary>
		public System.Collections.Generic.ICollection<Provider.PrivilegeType> Privileges
		{
			get { return Connection.Privileges[Name]; }
		}

		/// <summary>
		/// Resets the meta information that is cached about a table or feature-class.
		/// </summary>
		/// <remarks>
		/// <para>
		/// Use this method when a table is created, manipulated or deleted in a background process and you want the object
		/// to get up-to-date information.
		/// </para>
		/// <para>
		/// However, the actual data is never cached, so a reset isn't necessary to get up-to-date data.
		/// </para>
		/// </remarks>
		public virtual void ResetCachedData()
		{
			lock (lockObject)
			{
				// Clearing the attributes also forces the dimension, tolerance and coordinate
				// system getters to read again from the new schema.
				tableAttributes = null; // Reset attributes
				_table = null;
				// The flag is cleared together with _table, so the next ITable access looks the
				// table up again.
				_tableLoaded = false;

				_dimensionsRead = false;
				_isAttributeTableChecked = false;
				_isFCChecked = false;
				_coordinateSystemRead = false;
				_toleranceRead = false;
			}
		}

		#region DAL-integration
		/// <summary>
		/// Returns <c>True</c> if this is a real table or <c>False</c> if it's a view or synonym.
		/// </summary>
		/// <exception cref="TableNotFoundException">If the table object represented by this instance doesn't exist at the database.</exception>
		public bool IsTable
		{
			get
			{
				// Views and synonyms count as not being tables. A missing object throws instead of
				// returning false.
				if (ITable == null)
					throw new TableNotFoundException(tableName);
				return !ITable.IsSynonym && !ITable.IsView;
			}
		}

		/// <summary>
		/// The table's synonym target or <c>null</c> if it isn't a synonym.
		/// </summary>
		/// <exception cref="TableNotFoundException">If the table object represented by this instance doesn't exist at the database.</exception>
		public string SynonymOwner
		{
			get
			{
				if (ITable == null)
					throw new TableNotFoundException(tableName);
				if (!ITable.IsSynonym)
					return null;
				// SynonymTarget.Owner is returned, despite the property name describing a target.
				return ITable.SynonymTarget.Owner;
			}
		}

		/// <summary>
		/// The internal <see cref="DAL"/> <see cref="ITable">table</see>-Object.
		/// </summary>
		/// <remarks>
		/// <para>
		/// The DAL-object will be cached and only reloaded if the getter is called after the
		/// setter was used to reset the cached object.
		/// </para>
		/// </remarks>
		protected internal ITable ITable
		{
			get
			{
				if (!_tableLoaded)
				{
					ITable table;
					myConnection.GetSchemaInfo().TryGetTable(tableName, out table);
					// The lookup result must be complete before the compare-exchange publishes it
					// to other threads.
					Thread.MemoryBarrier();

					// Only the first thread to publish wins; a slower thread's lookup result is
					// dropped and the cached _table is returned instead. When the table doesn't
					// exist, the lookup yields null, the exchange also returns null, and "not
					// found" is cached until ResetCachedData or the setter runs.
					if (Interlocked.CompareExchange(ref _table, table, null) == null)
					{
						_tableLoaded = true;
						return table;
					}
				}

				return _table;
			}
			set
			{
				_table = value;
				Thread.MemoryBarrier();
				// Set the flag after the value so that a reader who sees _tableLoaded also sees
				// the new _table, including a deliberately stored null.
				_tableLoaded = true; // because else the getter would try reloading the table again
			}
		}
		#endregion

		/// <summary>
		/// Asks the server to prepare an insert command.
		/// </summary>
		/// <returns>An insert command or null if not supported by underlying database.</returns>
		[CanBeNull]
		public virtual Provider.Common.IInsertCommand PrepareInsert()
		{
			if (ITable != null)
			{
				// Null when the table doesn't exist or the database can't prepare inserts.
				// InsertRow then runs without a prepared command.
				return ITable.PrepareInsert();
			}
			return null;
		}

		/// <summary>
		/// Inserts a <see cref="Row"/> in the <see cref="Table"/>.
		/// </summary>
		/// <param name="row">The <see cref="Row"/> to add to the <see cref="Table"/>.</param>
		/// <returns>
		/// <c>true</c> if the row was inserted. Might fail in the rare case when the database creates
		/// a duplicate key (e.g. if FIDs are created by a trigger).
		/// </returns>
		/// <exception cref="TableNotFoundException">If the table object represented by this instance doesn't exist at the database.</exception>
		/// <exception cref="UniqueIdentiferNotFoundException">If the primary key wasn't found.</exception>
		/// <exception cref="NullValueNotAllowedException">If a column value is null when not allowed.</exception>
		/// <exception cref="NumericOverflowException">If a numeric value is outside the range of the column or attribute.</exception>
		/// <exception cref="ValueTooLargeException">If a column value is too large to fit into the column.</exception>
		/// <exception cref="TooLongIdentifierException">If an identifier is too long for the server.</exception>
		/// <exception cref="NumberPrecisionException">If a the fraction of a number can't be stored exactly for mere technical reasons on the current server.</exception>
		/// <exception cref="ParseException">If the geometry can't be converted into the required format.</exception>
		/// <exception cref="NotSupportedException">If inserting without primary key isn't supported by the current database.</exception>
		protected bool InsertRow(
			[NotNull] ref Row row)
		{
			return InsertRow(ref row, null);
		}

		/// <summary>
		/// Inserts a <see cref="Row"/> in the <see cref="Table"/>.
		/// </summary>
		/// <param name="row">The <see cref="Row"/> to add to the <see cref="Table"/>.</param>
		/// <param name="insertCmd">An insert command or null if not supported by underlying database.</param>
		/// <returns>
		/// <c>true</c> if the row was inserted. Might fail in the rare case when the database creates
		/// a duplicate key (e.g. if FIDs are created by a trigger).
		/// </returns>
		/// <exception cref="TableNotFoundException">If the table object represented by this instance doesn't exist at the database.</exception>
		/// <exception cref="UniqueIdentiferNotFoundException">If the primary key wasn't found.</exception>
		/// <exception cref="NullValueNotAllowedException">If a column value is null when not allowed.</exception>
		/// <exception cref="NumericOverflowException">If a numeric value is outside the range of the column or attribute.</exception>
		/// <exception cref="ValueTooLargeException">If a column value is too large to fit into the column.</exception>
		/// <exception cref="TooLongIdentifierException">If an identifier is too long for the server.</exception>
		/// <exception cref="NumberPrecisionException">If a the fraction of a number can't be stored exactly for mere technical reasons on the current server.</exception>
		/// <exception cref="ParseException">If the geometry can't be converted into the required format.</exception>
		/// <exception cref="NotSupportedException">If inserting without primary key isn't supported by the current database.</exception>
		protected bool InsertRow(
			[NotNull] ref Row row,
			[CanBeNull] Provider.Common.IInsertCommand insertCmd)
		{
			if (row == null) throw new ArgumentNullException("row");
			if (ITable == null) throw new TableNotFoundException(tableName);

			Attribute primaryKey = row.Attributes.PrimaryKey;
			if (primaryKey == null)
			{
				throw new UniqueIdentiferNotFoundException();
			}

			// With a server-side key the database assigns the key. Without insert-and-return
			// support the key is fetched from GetNextKey before the insert instead.
			bool withPrimaryKey = row.UseServerSidePrimaryKey;
			if (withPrimaryKey && !ITable.SupportsInsertAndReturn)
			{
				// Not supported, fall back to explicitly calculated FID

				// On Microsoft SQL Server, non-int64 primary keys are currently not supported (probably won't be)
				if (primaryKey.Type == DataType.RowID)
					throw new NotSupportedException(string.Format(Resources.InsertWithoutPrimaryKeyNotSupported, Connection.Identifier.LocalizedConnectionType));

				primaryKey.Value = GetNextKey();
				// From here on the row is inserted with the explicit key, as if the caller had set
				// it.
				withPrimaryKey = false;
			}

			List<IAttribute> attrs = new List<IAttribute>();
			List<object> values = new List<object>();
			foreach (var attribute in row.Attributes)
			{
				// Only modified attributes are written, so unset columns get database defaults.
				// The primary key is always written when the client provides it, even if
				// unmodified.
				if (attribute.Modified || (primaryKey == attribute && !withPrimaryKey))
				{
					attrs.Add(attribute.IAttribute);
					values.Add(attribute.Value);
				}
			}

			Guid id = Guid.Empty;
			long affectedItems = 0;
			try
			{
				if (LogPerformance.IsDebugEnabled)
				{
					// A correlation id is made only when performance logging is on. Otherwise the
					// log calls get Guid.Empty and log nothing.
					id = Guid.NewGuid();
				}

				if (withPrimaryKey == true)
				{
					LogPerformance.DebugFormat(PerformanceStrings.BeginOperation, id, "InsertAndReturn without FID to " + Name);
					if (LogPerformance.IsDebugEnabled && PerformanceStrings.LogStackTrace)
						LogPerformance.DebugFormat(PerformanceStrings.StackTraceOutput, new StackTrace());
					IAttribute pKey = primaryKey.IAttribute;
					object[] keys;
					// The key column is the only requested return value, so keys[0] is the
					// generated key.
					affectedItems = ITable.InsertAndReturn(attrs.ToArray(), values.ToArray(), new[] { pKey }, out keys);
					// The returned key is converted to the attribute's .NET type, so the row holds
					// the same key type as rows read from the table.
					Converter<object, object> converter = MetaData.ConverterFactory.GetConverter(pKey.DotNetType);
					primaryKey.Value = converter(keys[0]);
					// The key was set by the database, so it must not count as a pending change.
					primaryKey.Modified = false;

					LogPerformance.DebugFormat(PerformanceStrings.IDArray, primaryKey.Value);
				}
				else
				{
					LogPerformance.DebugFormat(PerformanceStrings.BeginOperation, id, "Insert with FID of " + Name);
					LogPerformance.DebugFormat(PerformanceStrings.IDArray, primaryKey.Value);
					if (LogPerformance.IsDebugEnabled && PerformanceStrings.LogStackTrace)
						LogPerformance.DebugFormat(PerformanceStrings.StackTraceOutput, new StackTrace());
					affectedItems = ITable.Insert(attrs.ToArray(), values.ToArray(), insertCmd);
				}
			}
			catch (DatabaseException ex)
			{
				// The richer exception names the failing attribute. If none of the row's
				// attributes fails validation, the original exception is rethrown unchanged.
				System.Exception newException = TryToImproveExceptionMessage(ex, row);
				if (newException != null) throw newException;

				throw;
			}
			finally
			{
				LogPerformance.DebugFormat(PerformanceStrings.EndOperation, id);
			}

			// Zero affected rows can occur, for example when the database creates a duplicate key,
			// and is reported as false rather than thrown.
			return affectedItems > 0;
		}

		/// <summary>
		/// Replaces a <see cref="Row"/> in the <see cref="Table"/>.
		/// </summary>
		/// <param name="row">The <see cref="Row"/> to replace in the database.</param>
		/// <param name="updateGeometry">Set to <c>true</c> if the geometry should also be updated.</param>
		/// <returns>
		/// Returns <c>true</c> if the row was successfully updated or <c>false</c> if every attribute
		/// of the row was unchanged (therefore no update was necessary) or no rows was affected by the update.
		/// </returns>
		/// <exception cref="UniqueIdentiferNotFoundException">If the primary key wasn't found.</exception>
		/// <exception cref="TableNotFoundException">If the table object represented by this instance doesn't exist at the database.</exception>
		/// <exception cref="UpdateMoreThanOneException">Uups.</exception>
		/// <exception cref="NullValueNotAllowedException">If a column value is null when not allowed.</exception>
		/// <exception cref="NumericOverflowException">If a numeric value is outside the range of the column or attribute.</exception>
		/// <exception cref="ValueTooLargeException">If a column value is too large to fit into the column.</exception>
		/// <exception cref="TooLongIdentifierException">If an identifier is too long for the server.</exception>
		/// <exception cref="NumberPrecisionException">If a the fraction of a number can't be stored exactly for mere technical reasons on the current server.</exception>
		/// <exception cref="ParseException">If the geometry can't be converted into the required format.</exception>
		/// <exception cref="TableNotFoundInWhereClauseException">If one or more tables don't exist that are reference in the where condition.</exception>
		/// <exception cref="WrongPrimaryKeyTypeException">If the primary key type doesn't match the value.</exception>
		/// <exception cref="NotSupportedException">If inserting without primary key isn't supported by the current database.</exception>
		/// <exception cref="ColumnNotFoundException">If an column name referenced in the where clause isn't there on this object.</exception>
		protected bool UpdateRow(
			[NotNull] Row row,
			bool updateGeometry)
		{
			if (row == null) throw new ArgumentNullException("row");
			if (ITable == null) throw new TableNotFoundException(tableName);

			Attribute primaryKey = row.Attributes.PrimaryKey;
			if (primaryKey == null)
			{
				throw new UniqueIdentiferNotFoundException();
			}

			List<IAttribute> attrs = new List<IAttribute>();
			List<object> values = new List<object>();
			foreach (var attribute in row.Attributes)
			{
				// The key identifies the row in the WHERE clause and is never part of the SET
				// list.
				if (attribute.Modified && primaryKey != attribute)
				{
					// A modified geometry is written only if requested, so callers can update
					// attributes without rewriting large geometries.
					if (updateGeometry == true ||
						(attribute.Type != DataType.Geometry))
					{
						attrs.Add(attribute.IAttribute);
						values.Add(attribute.Value);
					}
				}
			}

			// No column to set means no statement is sent to the database.
			if (attrs.Count == 0)
			{
				//Nothing changed -> no error
				return true;
			}

			Provider.DataParameter dataParam;

			// The condition matches exactly the row's own key. dataParam may come back null when
			// the value is inlined instead of bound.
			string whereClause = myConnection.BuildSingleCondition(primaryKey.Value, primaryKey, out dataParam);

			long affectedItems = 0;
			try
			{
				Guid id = Guid.Empty;
				if (LogPerformance.IsDebugEnabled)
				{
					id = Guid.NewGuid();

					LogPerformance.DebugFormat(PerformanceStrings.BeginOperation, id, "Update of " + Name);
					LogPerformance.DebugFormat(PerformanceStrings.IDArray, primaryKey.Value);
					if (PerformanceStrings.LogStackTrace)
						LogPerformance.DebugFormat(PerformanceStrings.StackTraceOutput, new StackTrace());
				}

				// Parameters are passed only when the condition actually uses a bound value.
				affectedItems = ITable.Update(attrs.ToArray(), values.ToArray(), whereClause, dataParam == null ? null : new[] { dataParam });

				LogPerformance.DebugFormat(PerformanceStrings.EndOperation, id);
			}
			catch (DatabaseException ex)
			{
				System.Exception newException = TryToImproveExceptionMessage(ex, row);
				if (newException != null) throw newException;

				throw;
			}

			return affectedItems > 0;
		}

		/// <summary>
		/// Only modifies a single column of a <see cref="Row"/>.
		/// </summary>
		/// <remarks>
		/// Modifies only a single column of a row and results in faster database access time.
		/// <para>
		/// This method was introduced to simplify updating of rows to make them thread safe.
		/// Imagine you want to increment a numerical column. You read the column value and increment it.
		/// Then you update the row. If the read timespan was too large, another process could have
		/// modified the same row in the time between of read and update and you had overwritten the
		/// modification with your own change. This problem would occur normal way also if you only
		/// read attributes without modifying them and then also call update. Because of such a potential
		/// race condition you should only read the attributes that you also want to modify.
		/// </para>
		/// <para>
		/// You can also call UpdateRow if you first read the attributes and then set a column's value
		/// right before calling UpdateRow. Just to save a few lines of code, you can also call this method.
		/// </para>
		/// </remarks>
		/// <param name="key">The primary key attribute.</param>
		/// <param name="attributeName">Name of the attribute.</param>
		/// <param name="newValue">New value of the attribute, may be <c>null</c>.</param>
		/// <returns>
		/// Returns <c>true</c> if the row was successfully updated or <c>false</c> if every attribute
		/// of the row was unchanged (therefore no update was necessary) or no rows was affected by the update.
		/// </returns>
		/// <exception cref="UniqueIdentiferNotFoundException">If the primary key wasn't found.</exception>
		/// <exception cref="TableNotFoundException">If the table object represented by this instance doesn't exist at the database.</exception>
		/// <exception cref="UpdateMoreThanOneException">Uups.</exception>
		/// <exception cref="NullValueNotAllowedException">If a column value is null when not allowed.</exception>
		/// <exception cref="NumericOverflowException">If a numeric value is outside the range of the column or attribute.</exception>
		/// <exception cref="ValueTooLargeException">If a column value is too large to fit into the column.</exception>
		/// <exception cref="TooLongIdentifierException">If an identifier is too long for the server.</exception>
		/// <exception cref="NumberPrecisionException">If a the fraction of a number can't be stored exactly for mere technical reasons on the current server.</exception>
		/// <exception cref="ParseException">If the geometry can't be converted into the required format.</exception>
		/// <exception cref="TableNotFoundInWhereClauseException">If one or more tables don't exist that are reference in the where condition.</exception>
		/// <exception cref="WrongPrimaryKeyTypeException">If the primary key type doesn't match the value.</exception>
		/// <exception cref="NotSupportedException">If inserting without primary key isn't supported by the current database.</exception>
		/// <exception cref="ColumnNotFoundException">If an column name referenced in the where clause isn't there on this object.</exception>
		protected bool UpdateRow(
			[NotNull] object key,
			[NotNull] string attributeName,
			[CanBeNull] object newValue)
		{
			// This read and the following update are two separate database calls, not one atomic
			// operation.
			Row row = GetRow(key);
			if (row != null)
			{
				// Get must find the attribute by name. Setting its value marks it modified, so it
				// is the column written.
				row.Attributes.Get(attributeName).Value = newValue;
				return UpdateRow(row, true);
			}
			return false;
		}

		/// <summary>
		/// Tries to re-throw the exception with a more specific details such as which attribute's size isn't enough.
		/// </summary>
		protected System.Exception TryToImproveExceptionMessage(System.Exception ex, Row row)
		{
			// Only these two database errors can be tied to a single attribute by client-side
			// validation. All others return null.
			if (ex is ValueTooLargeException
				|| ex is NotNullException)
			{
				// Try to retrieve more specific information by the faied attributes
				foreach (Attribute attr in row.Attributes)
				{
					// The first attribute that fails validation supplies the message. Later
					// failures aren't reported.
					AttributeValidationResult validateResult = attr.IsValid();
					if (validateResult != AttributeValidationResult.Succeed)
					{
						string message =
							Extensions.GetValidationErrorMessage(attr, validateResult, true, true);

						if (ex is ValueTooLargeException)
							return new ValueTooLargeException(message, ex, ((ValueTooLargeException)ex).CommandText);
						if (ex is NotNullException)
							return new NotNullException(message, ex, ((NotNullException)ex).CommandText);
					}
				}
			}

			// Not improvable, so don't thrown anything new and outer code will re-throw original exception
			return null;
		}

		#region GetRow

		/// <summary>
		/// Creates a new empty <see cref="Row"/> for this table.
		/// </summary>
		[NotNull]
		protected Row CreateRow()
		{
			return new Row(this);
		}

		/// <summary>
		/// Creates a new empty <see cref="Row"/> for this table.
		/// </summary>
		/// <param name="key">The primary key column contains this value.</param>
		[NotNull]
		protected Row CreateRow([NotNull] object key)
		{
			return new Row(this, key);
		}

		/// <summary>
		/// Creates a new <see cref="Row"/> for this table.
		/// </summary>
		/// <param name="row">A row from a different table - all attributes are copied to this table.</param>
		/// <returns></returns>
		[NotNull]
		protected Row CreateRow([NotNull] Row row)
		{
			// Every attribute is marked modified so that InsertRow writes all copied values, not
			// only ones changed afterwards.
			Row newRow = new Row(row);

			foreach (var attribute in newRow.Attributes)
			{
				attribute.Modified = true;
			}

			return newRow;
		}

		/// <summary>
		/// Creates a new <see cref="Row"/> for this table.
		/// </summary>
		/// <param name="key">The primary key column contains this value.</param>
		/// <param name="row">A row from a different table - all attributes are copied to this table.</param>
		/// <returns></returns>
		[NotNull]
		protected Row CreateRow([NotNull] object key, [NotNull] Row row)
		{
			Row newRow = new Row(this, key);

			// An attribute table has no geometry column to copy into.
			if (!IsAttributeTable)
			{
				newRow.Geometry = row.Geometry;
			}

			foreach (var attribute in row.Attributes)
			{
				// The new row keeps the key it was constructed with, and only attributes with a
				// matching name are copied.
				if (attribute != row.Attributes.PrimaryKey)
				{
					Attribute newAttribute = newRow.Attributes[attribute.Name];
					if (newAttribute != null)
						newAttribute.Value = attribute.Value;
				}
			}

			return newRow;
		}

		/// <summary>
		/// <para>
		/// Returns the <see cref="Row"/> object of the specified key or <c>null</c>
		/// if no row with this primary key exists.
		/// </para>
		/// <para>
		/// <b>This method is slow when reading the attributes of many rows</b>; use <see cref="GetRows()"/>
		/// or a BulkReader to read the data of many rows; especially over the net.
		/// </para>
		/// </summary>
		/// <param name="key">The primary key.</param>
		[CanBeNull]
		public Row GetRow([NotNull] object key)
		{
			// Geometry is read by default whenever the table has a geometry column.
			return GetRow(key, !IsAttributeTable, false);
		}

		/// <summary>
		/// <para>
		/// Returns the <see cref="Row"/> object of the specified key or <c>null</c>
		/// if no row with this primary key exists.
		/// </para>
		/// <para>
		/// <b>This method is slow when reading the attributes of many rows</b>; use <see cref="GetRows()"/>
		/// or a BulkReader to read the data of many rows; especially over the net.
		/// </para>
		/// </summary>
		/// <param name="key">The primary key.</param>
		/// <param name="withGeometry"><c>true</c> if geometric data should be read.</param>
		/// <param name="onlyGeometry"><c>true</c> if only geometric data should be read.</param>
		[CanBeNull]
		public Row GetRow([NotNull] object key, bool withGeometry, bool onlyGeometry)
		{
			return GetRow(key, withGeometry, onlyGeometry, true);
		}

		/// <summary>
		/// <see cref="GetRow(object)"/>
		/// </summary>
		/// <remarks>
		/// <para>
		/// useParameterbinding is primarily used to avoid potential migration issues.
		/// The default (<c>true</c>) is to provide safer generated queries and slightly shorter query strings.
		/// </para>
		/// </remarks>
		/// <param name="key"><see cref="GetRow(object)"/></param>
		/// <param name="withGeometry"><see cref="GetRow(object, bool, bool)"/></param>
		/// <param name="onlyGeometry"><see cref="GetRow(object, bool, bool)"/></param>
		/// <param name="useParameterbinding">
		/// If <c>true</c> (recommended) dataparameter for oracle will be used.
		/// </param>
		/// <exception cref="TableNotFoundException">If the table object represented by this instance doesn't exist at the database.</exception>
		[CanBeNull]
		[BlameCallerForException(typeof(TableNotFoundException))]
		private Row GetRow([NotNull] object key, bool withGeometry, bool onlyGeometry, bool useParameterbinding)
		{
			if (ITable == null) throw new TableNotFoundException(this);

			string whereClause;
			List<Provider.DataParameter> param = new List<Provider.DataParameter>();

			
			// The builder decides per database whether the key is bound as a parameter named "id"
			// or inlined into the condition.
			var queryBuilder = DAL.Factory.GetInstance(Connection).CreateSqlBuilder(Connection);

			// Throws if the table has no primary key, since a single row can't be found without
			// one.
			IAttribute primaryKeyAttribute = Attributes.PrimaryKey.IAttribute;
			if (useParameterbinding)
			{
				Provider.DataParameter dataParam;
				whereClause = queryBuilder.BuildSingleCondition(
					"f." + primaryKeyAttribute.Name,
					primaryKeyAttribute.DbDataType,
					key, "id",
					new Autodesk.Map.IM.Tools.Delegates.Lazy<IAttribute>(() => primaryKeyAttribute), out dataParam);
				if (dataParam != null)
				{
					param.Add(dataParam);
				}
			}
			else
			{
				whereClause = queryBuilder.BuildSingleCondition(
					"f." + primaryKeyAttribute.Name,
					primaryKeyAttribute.DbDataType,
					key,
					new Autodesk.Map.IM.Tools.Delegates.Lazy<IAttribute>(() => primaryKeyAttribute));
			}

			var fields = GetAttributesToSelect(withGeometry, onlyGeometry);

			IEnumerable<object[]> enumerable = ITable.Select(
				fields,
				whereClause, param);

			Rows rows = GetRowsWithEnumerable(enumerable, fields, whereClause);

			// The key is expected to be unique. If more rows match, only the first is returned.
			if (rows.Count != 0) return rows[0];
			return null;
		}

		#endregion

		#region Select Methods


		/// <summary>
		/// Creates a SQL string to select all columns from a table.
		/// </summary>
		/// <param name="withGeometry">
		/// <c>true</c> if the geometry column should be included.
		/// Will be <c>false</c> if there is no geometry column.
		/// </param>
		/// <param name="onlyGeometry"><c>true</c> is the returned Query should only consist of geometry and obect-ID</param>
		/// <param name="table">The <see cref="Table"/></param>
		/// <param name="whereClause">A where clause</param>
		/// <param name="orderClause">a order by clause</param>
		/// <returns></returns>
		[NotNull]
		[Obsolete("Use a bulk reader instead to get the data in a database-independend way.", true)]
		public static string CreateSQLSelectQuery(ref bool withGeometry, bool onlyGeometry, [NotNull] Table table,
												  [CanBeNull] string whereClause, [CanBeNull] string orderClause)
		{
			// Geometry is dropped for tables without a geometry column, for keys that aren't
			// Number or Varchar2, and for tables without a key. The ref parameter reports this
			// back to the caller.
			if (withGeometry && table.IsAttributeTable)
			{
				withGeometry = false;
			}

			string pkColumn = string.Empty;
			if (table.Attributes.PrimaryKey != null)
			{
				if (table.Attributes.PrimaryKey.Type == DataType.Number
					|| table.Attributes.PrimaryKey.Type == DataType.Varchar2)
				{
					pkColumn = table.Attributes.PrimaryKey.Name;
				}
				else
				{
					withGeometry = false;
				}
			}
			else
			{
				withGeometry = false;
			}


			string geomColumn = string.Empty;
			Attributes geometryAttributes = table.Attributes.GetAttributes(DataType.Geometry);
			if (geometryAttributes.Count > 0)
			{
				geomColumn = geometryAttributes[0].Name;
			}
			else
			{
				withGeometry = false;
			}

			return CreateSQLSelectQuery(withGeometry, onlyGeometry,
										table.Name, pkColumn, geomColumn, table.Attributes, whereClause, orderClause);
		}

		/// <summary>
		/// Creates a SQL string to select all columns from a table.
		/// </summary>
		/// <param name="withGeometry">
		/// <c>true</c> if the geometry column should be included.
		/// Will be <c>false</c> if there is no geometry column.
		/// </param>
		/// <param name="onlyGeometry"><c>true</c> is the returned Query should only consist of geometry and obect-ID</param>
		/// <param name="table">The database table.</param>
		/// <param name="pkColumn">The column with a primary key.</param>
		/// <param name="geomColumn">The column with geometry data.</param>
		/// <param name="attributes">A list of attributes to include.</param>
		/// <param name="whereClause">A where clause</param>
		/// <param name="orderClause">a order by clause</param>
		/// <returns></returns>
		[NotNull]
		private static string CreateSQLSelectQuery(bool withGeometry, bool onlyGeometry, [NotNull] string table,
												  [CanBeNull] string pkColumn, [CanBeNull] string geomColumn, [CanBeNull] Attributes attributes,
												  [CanBeNull] string whereClause, [CanBeNull] string orderClause)
		{
			if (string.IsNullOrEmpty(table)) throw new ArgumentNullException("table");

			if (withGeometry)
			{
				// Geometry can only be selected together with both a key column and a geometry
				// column.
				if (string.IsNullOrEmpty(pkColumn) || string.IsNullOrEmpty(geomColumn))
				{
					withGeometry = false;
				}
			}

			StringBuilder result = new StringBuilder("SELECT ", 128);

			if (onlyGeometry && !string.IsNullOrEmpty(pkColumn))
			{
				result.Append("f.");
				result.Append(pkColumn);
				result.Append(",");
			}

			if (attributes != null)
			{
				foreach (Attribute currentAttribute in attributes)
				{
					// Geometry columns are included only if wanted, and non-geometry columns only
					// if not restricted to geometry.
					if ((withGeometry && currentAttribute.Type == DataType.Geometry) ||
						(currentAttribute.Type != DataType.Geometry && !onlyGeometry))
					{
						result.Append("f.");
						result.Append(currentAttribute.Name);
						result.Append(",");
					}
				}
			}
			// Removes the trailing comma left by the last column appended.
			result.Length--;

			result.Append(" FROM ");
			result.Append(table);
			// The alias "f" is what callers' clauses refer to, as in "f.ID".
			result.Append(" f");

			if (!String.IsNullOrEmpty(whereClause))
			{
				result.Append(" WHERE ");
				result.Append(whereClause);
			}

			if (!String.IsNullOrEmpty(orderClause))
			{
				result.Append(" ORDER BY ");
				result.Append(orderClause);
			}

			return result.ToString();
		}

		#region Select without geometry

		#region Get all rows, but no geometry
		/// <summary>
		/// Returns the collection of all <see cref="Row"/> objects in this <see cref="Table"/>.
		/// </summary>
		[NotNull]
		[DelegationMethod]
		protected Rows GetRows()
		{
			// The default for all row reads is geometry exactly when the table has a geometry
			// column.
			return GetRows(!IsAttributeTable);
		}
		#endregion

		#region With where clause, but without geometry
		/// <summary>
		/// Returns the collection of rows that match the condition.
		/// </summary>
		/// <param name="whereClause">The condition, may be <c>null</c></param>
		[NotNull]
		[DelegationMethod]
		protected Rows GetRows([CanBeNull] string whereClause)
		{
			return GetRows(!IsAttributeTable, whereClause);
		}

		/// <summary>
		/// Returns the collection of rows that match the condition.
		/// </summary>
		/// <param name="whereClause">The condition, may be <c>null</c></param>
		/// <param name="parameters">
		/// You may substitute constants in <paramref name="whereClause"/> with
		/// parameters that are passed separately.
		/// </param>
		[NotNull]
		[DelegationMethod]
		protected Rows GetRows([CanBeNull] string whereClause, [CanBeNull] ICollection<Provider.DataParameter> parameters)
		{
			return GetRows(!IsAttributeTable, whereClause, parameters);
		}
		#endregion

		#region With order by
		/// <summary>
		/// Does the opposite of <see cref="GetRowKeys(string)"/>
		/// as rows are created from the given key.
		/// Column/Attribute constraints are NOT checked.
		/// </summary>
		[NotNull]
		[DelegationMethod]
		protected Rows GetRows([CanBeNull] string whereClause, [CanBeNull] string orderClause)
		{
			return GetRows(!IsAttributeTable, whereClause, orderClause);
		}

		/// <summary>
		/// Does the opposite of <see cref="GetRowKeys(string)"/>
		/// as rows are created from the given key.
		/// Column/Attribute constraints are NOT checked.
		/// </summary>
		/// <param name="whereClause">The condition, may be <c>null</c></param>
		/// <param name="parameters">
		/// You may substitute constants in <paramref name="whereClause"/> with
		/// parameters that are passed separately.
		/// </param>
		/// <param name="orderClause">orderClause of selection</param>
		[NotNull]
		[DelegationMethod]
		protected Rows GetRows([CanBeNull] string whereClause, [CanBeNull] ICollection<Provider.DataParameter> parameters, [CanBeNull] string orderClause)
		{
			return GetRows(!IsAttributeTable, whereClause, parameters, orderClause);
		}

		#endregion

		#endregion

		#region Select with geometry

		#region Get all rows, but no geometry
		/// <summary>
		/// Returns the collection of all <see cref="Row"/> objects in this <see cref="Table"/>,
		/// with geometry data if <paramref name="withGeometry"/> is set.
		/// </summary>
		[NotNull]
		[DelegationMethod]
		protected Rows GetRows(bool withGeometry)
		{
			// An empty condition selects every row.
			return GetRows(withGeometry, string.Empty);
		}
		#endregion

		#region Get all rows, but no geometry - with list of IDs
		/// <summary>
		/// Returns the collection of all <see cref="Row"/> objects for the IDarray in this <see cref="Table"/>.
		/// </summary>
		/// <param name="withGeometry">
		/// <see cref="GetRow(object,bool,bool)"/> read geometry attributes.
		/// </param>
		/// <param name="idArray">
		/// Collection of the id values of the retrieved <see cref="Row"/>s which will be splitted
		/// to meet the support of the Orcale database.
		/// </param>
		/// <exception cref="TableNotFoundException">If the table object represented by this instance doesn't exist at the database.</exception>
		/// <exception cref="ParseException">If one value can't be parsed.</exception>
		[NotNull]
		[BlameCallerForException(typeof(TableNotFoundException))]
		protected Rows GetRows(bool withGeometry, [NotNull] IEnumerable<long> idArray)
		{
			if (idArray == null) throw new ArgumentNullException("idArray");

			Rows rows = CreateRows();
			// The ids are split into several IN conditions, each with its own parameters, because
			// databases limit list lengths. One query runs per chunk.
			foreach (KeyValuePair<string, IList<Provider.DataParameter>> pair in myConnection.BuildMultipleInConditionsEnumerable(
				"f." + Attributes.PrimaryKey.Name, idArray, "id", Attributes.PrimaryKey))
			{
				Rows rowsFromSet = GetRows(withGeometry, pair.Key, pair.Value);

				// The first chunk's collection is taken over directly, and later chunks are
				// appended to it.
				if (rows.Count == 0)
				{
					rows = rowsFromSet;
				}
				else
				{
					rows.AddRange(rowsFromSet);
				}
			}

			return rows;
		}

		/// <summary>
		/// Returns the collection of <see cref="Row"/> objects for the IDarray in this <see cref="Table"/>.
		/// </summary>
		/// <param name="withGeometry">
		/// <see cref="GetRow(object,bool,bool)"/> read geometry attributes.
		/// </param>
		/// <param name="idArray">
		/// Collection of the id values of the retrieved <see cref="Row"/>s which will be splitted
		/// to meet the support of the Orcale database.
		/// </param>
		/// <param name="whereClause">Additional condition on top of column values specified by <paramref name="idArray"/>.</param>
		/// <exception cref="TableNotFoundException">If the table object represented by this instance doesn't exist at the database.</exception>
		/// <exception cref="ParseException">If one value can't be parsed.</exception>
		[NotNull]
		[BlameCallerForException(typeof(TableNotFoundException))]
		protected Rows GetRows(bool withGeometry, [NotNull] IEnumerable<long> idArray, [NotNull] string whereClause)
		{
			if (idArray == null) throw new ArgumentNullException("idArray");

			Rows rows = CreateRows();
			foreach (KeyValuePair<string, IList<Provider.DataParameter>> pair in myConnection.BuildMultipleInConditionsEnumerable(
				idArray, Attributes.PrimaryKey))
			{
				// The caller's condition is joined to each chunk's IN condition with "and". The
				// caller's condition is parenthesized, so a top-level "or" in it stays inside the
				// id restriction.
				string whereWithIds = "(" + whereClause + ") and " + pair.Key;                

				Rows rowsFromSet = GetRows(withGeometry, whereWithIds, pair.Value);

				if (rows.Count == 0)
				{
					rows = rowsFromSet;
				}
				else
				{
					rows.AddRange(rowsFromSet);
				}
			}

			return rows;
		}
		#endregion

		#region With where clause
		/// <summary>
		/// Returns the collection of rows that match the condition.
		/// </summary>
		/// <param name="withGeometry">If the geometry data should be read (may be ignored by Table implementations).</param>
		/// <param name="whereClause">The condition, may be <c>null</c></param>
		[NotNull]
		[DelegationMethod]
		protected Rows GetRows(bool withGeometry, [CanBeNull] string whereClause)
		{
			return GetRows(withGeometry, whereClause, (ICollection<Provider.DataParameter>)null);
		}

		/// <summary>
		/// Returns the collection of rows that match the condition.
		/// </summary>
		/// <param name="whereClause">The condition, may be <c>null</c></param>
		/// <param name="parameters">
		/// You may substitute constants in <paramref name="whereClause"/> with
		/// parameters that are passed separately.
		/// </param>
		/// <param name="withGeometry">If the geometry data should be read (may be ignored by Table implementations).</param>
		[NotNull]
		[DelegationMethod]
		protected Rows GetRows(bool withGeometry, [CanBeNull] string whereClause, [CanBeNull] ICollection<Provider.DataParameter> parameters)
		{
			return GetRows(withGeometry, whereClause, parameters, null);
		}
		#endregion

		#region With order by
		/// <summary>
		/// Does the opposite of <see cref="GetRowKeys(string)"/>
		/// as rows are created from the given key.
		/// Column/Attribute constraints are NOT checked.
		/// </summary>
		/// <param name="withGeometry">If the geometry data should be read (may be ignored by Table implementations).</param>
		/// <param name="whereClause">The condition, may be <c>null</c></param>
		/// <param name="orderClause">orderClause of selection</param>
		[NotNull]
		[DelegationMethod]
		protected Rows GetRows(bool withGeometry, [CanBeNull] string whereClause, [CanBeNull] string orderClause)
		{
			return GetRows(withGeometry, whereClause, null, orderClause);
		}

		/// <summary>
		/// Does the opposite of <see cref="GetRowKeys(string)"/>
		/// as rows are created from the given key.
		/// Column/Attribute constraints are NOT checked.
		/// </summary>
		/// <param name="whereClause">The condition, may be <c>null</c></param>
		/// <param name="parameters">
		/// You may substitute constants in <paramref name="whereClause"/> with
		/// parameters that are passed separately.
		/// </param>
		/// <param name="orderClause">orderClause of selection</param>
		/// <param name="withGeometry">If the geometry data should be read (may be ignored by Table implementations).</param>
		[NotNull]
		[BlameCallerForException(typeof(TableNotFoundException))]
		protected Rows GetRows(bool withGeometry, [CanBeNull] string whereClause, [CanBeNull] ICollection<Provider.DataParameter> parameters, [CanBeNull] string orderClause)
		{
			// Unlike GetRow, there's no check for a missing table here, so ITable is dereferenced
			// directly.
			var fields = GetAttributesToSelect(withGeometry, false);

			IEnumerable<object[]> enumerable = ITable.Select(
				fields,
				whereClause, parameters, orderClause);

			return GetRowsWithEnumerable(enumerable, fields, whereClause);
		}

		#endregion

		#region Special Case

		/// <summary>
		/// Obsolete: Use a bulk reader instead. (May be updated in the future.)
		/// </summary>
		/// <remarks>
		/// <para>
		/// Returns all rows from a given SQL-Query-String.
		/// </para>
		/// <para>
		/// May be obsoleted in the future, if it isn't used somewhere
		/// and a byte array datatype is available.
		/// </para>
		/// <para>
		/// Ensure validated attribute names!
		/// </para>
		/// <para>
		/// Your query needs to contain the following columns for this object (IDs) and the geometry object.
		/// </para>
		/// </remarks>
		/// <param name="withGeometry">
		/// <see cref="GetRow(object,bool,bool)"/> read geometry attributes.
		/// </param>
		/// <param name="sql">
		/// SQL command to select all data (inclusive geometry data).
		/// </param>
		[NotNull]
		[Obsolete("Use a bulk reader instead.", true)]
		protected Rows GetRowsWithSql(bool withGeometry, string sql)
		{
			return GetRowsWithSql(withGeometry, sql, null);
		}

		/// <summary>
		/// Obsolete: Use a bulk reader instead. (May be updated in the future.)
		/// </summary>
		/// <remarks>
		/// <para>
		/// Returns all rows from a given SQL-Query-String.
		/// </para>
		/// <para>
		/// May be obsoleted in the future, if it isn't used somewhere
		/// and a byte array datatype is available.
		/// </para>
		/// <para>
		/// Ensure validated attribute names!
		/// </para>
		/// <para>
		/// Your query needs to contain the following columns for this object (IDs) and the geometry object.
		/// </para>
		/// </remarks>
		/// <param name="withGeometry">
		/// <see cref="GetRow(object,bool,bool)"/> read geometry attributes.
		/// </param>
		/// <param name="sql">
		/// SQL command to select all data (inclusive geometry data).
		/// </param>
		/// <param name="parameters">Additional parameters used to execute the query.</param>
		[NotNull]
		[Obsolete("Use a bulk reader instead.", true)]
		protected Rows GetRowsWithSql(bool withGeometry, string sql, ICollection<Provider.DataParameter> parameters)
		{
			if (Attributes.Count == 0)
			{
				throw new TableNotFoundException(this);
			}

			Rows rows = CreateRows();

			return rows;
		}

		#endregion
		#endregion

		#endregion

		#region Helpers

		[NotNull]
#pragma warning disable 618
		[BlameCallerForException(typeof(TableNotFoundException))]
		protected KeyValuePair<IAttribute, Type>[] GetAttributesToSelect(bool withGeometry, bool onlyGeometry)
		{
			if (ITable == null) throw new TableNotFoundException(tableName);

			// The key comes first, so it is always selected, even when only geometry is requested.
			IAttribute primaryKeyAttribute = Attributes.PrimaryKey == null ? null : Attributes.PrimaryKey.IAttribute;
			List<KeyValuePair<IAttribute, Type>> attributes = new List<KeyValuePair<IAttribute, Type>>();
			if (primaryKeyAttribute != null)
			{
				attributes.Add(new KeyValuePair<IAttribute, Type>(primaryKeyAttribute, null));
			}
			for (int i = 0; i < Attributes.Count; ++i)
			{
				IAttribute attr = Attributes[i].IAttribute;
				// Reference comparison skips the key already added above, so it isn't selected
				// twice.
				if (!ReferenceEquals(primaryKeyAttribute, attr))
				{
					// When onlyGeometry is set, only geometry columns are taken and withGeometry
					// is ignored. Otherwise non-geometry columns are always taken and geometry
					// only if withGeometry.
					if (onlyGeometry ? attr.TopobaseDataType == DataType.Geometry : withGeometry || attr.TopobaseDataType != DataType.Geometry)
					{
						attributes.Add(new KeyValuePair<IAttribute, Type>(attr, null));
					}
				}
			}

			return attributes.ToArray();
		}
#pragma warning restore 618

		/// <summary>
		/// Gets an enumerable object that allows you to load this table after extended configuration.
		/// </summary>
		/// <param name="withGeometry">Set whether the geometry attributes should be read or not</param>
		/// <param name="onlyGeometry">Set whether only the geometry attribute should be read from this table</param>
		/// <returns>The bulk reader for this table.</returns>
		/// <exception cref="TableNotFoundException">If the table object represented by this instance doesn't exist at the database.</exception>
		[NotNull]
		[System.Obsolete("Made obsolete because Autodesk.Map.IM.Data.Provider.BulkReader is obsolete; replaced by GetAttributesToSelect(..).", false)]
		[BlameCallerForException(typeof(TableNotFoundException))]
		protected Provider.BulkReader CreateBulkReader(bool withGeometry, bool onlyGeometry)
		{
			if (ITable == null) throw new TableNotFoundException(tableName);

			string dbTableName = ITable.Name;
			IAttribute primaryKeyAttribute = Attributes.PrimaryKey.IAttribute;

			Provider.BulkReader reader = new Provider.BulkReader(
				Provider.BulkReader.OptimizationLevel.Safe,
				Connection,
				dbTableName,
				primaryKeyAttribute.Name,
				primaryKeyAttribute.DotNetType);

			reader.FieldsToRead.Add(
				new KeyValuePair<string, Type>(primaryKeyAttribute.Name, primaryKeyAttribute.DotNetType));


			for (int i = 0; i < Attributes.Count; ++i)
			{
				IAttribute attr = Attributes[i].IAttribute;
				if (!ReferenceEquals(primaryKeyAttribute, attr))
				{
					if (onlyGeometry ? attr.TopobaseDataType == DataType.Geometry : withGeometry || attr.TopobaseDataType != DataType.Geometry)
					{
						Type desiredType = attr.DotNetType;
						// A nullable value-type column is read as Nullable<T>, so a database null
						// doesn't fail the conversion. For example, a nullable Int32 is read as
						// int?.
						if (desiredType.IsValueType && attr.Nullable)
						{
							desiredType = typeof(Nullable<>).MakeGenericType(desiredType);
						}
						reader.FieldsToRead.Add(
							new KeyValuePair<string, Type>(attr.Name, desiredType));
					}
				}
			}

			return reader;
		}

		[NotNull]
		[BlameCallerForException(typeof(TableNotFoundException))]
		protected Rows GetRowsWithEnumerable([NotNull] IEnumerable<Object[]> enumerable, KeyValuePair<IAttribute, Type>[] fields,
										  string condition)
		{
			if (enumerable == null) throw new ArgumentNullException("enumerable");
			if (fields == null) throw new ArgumentNullException("fields");

			int pkIndex = -1;
			bool geometryRead = false;
			// The array maps each record column to its attribute index. For example, fields [ID at
			// attribute 3, NAME at attribute 0] give the translation [3, 0] and pkIndex 0.
			int[] indexTranslation = new int[fields.Length];
			int fieldCount = 0;
			foreach (var kv in fields)
			{
				int attrIndex = Attributes.IndexOf(kv.Key.Name);
				if (attrIndex < 0)
				{
					// Every selected field must be an attribute of this table, or the translation
					// above would point nowhere.
					throw new ArgumentOutOfRangeException("fields");
				}
				Attribute attr = Attributes[attrIndex];
				if (attr.IsPrimaryKey)
				{
					pkIndex = fieldCount;
				}
				indexTranslation[fieldCount++] = attrIndex;

				if (ReferenceEquals(Attributes.Geometry, attr))
				{
					geometryRead = true;
				}
			}
			// If the table has a primary key, it must be among the fields, because each row is
			// keyed by it.
			if (pkIndex < 0 && Attributes.PrimaryKey != null)
			{
				throw new ArgumentOutOfRangeException("fields");
			}

			Guid id = Guid.Empty;
			try
			{
				if (LogPerformance.IsDebugEnabled)
				{
					id = Guid.NewGuid();
					LogPerformance.DebugFormat(PerformanceStrings.BeginOperation, id, "Select from " + Name);
					if (PerformanceStrings.LogStackTrace)
						LogPerformance.DebugFormat(PerformanceStrings.StackTraceOutput, new StackTrace());
				}

				Rows rows = CreateRows();
				// Each read works on its own copy, so values added while reading never grow the
				// shared static set. Equal values within one result still share one boxed
				// instance. For example, a thousand rows holding the long 7 keep a single boxed
				// object.
				Autodesk.Map.IM.Collections.Generic.HashSet<object> normalizer = DefaultNormalizer.Clone();

				foreach (var currentRecord in enumerable)
				{
					Row newRow;

					// Reached only for tables without a primary key, where no key column was
					// selected.
					if (pkIndex < 0)
					{
						newRow = new Row(this, Attributes, DBNull.Value);
					}
					else
					{
						object key = currentRecord[pkIndex];

						// The key is normalized too, so rows with equal keys share one boxed key
						// object.
						key = GetNormalized(normalizer, key, true);

						newRow = CreateReadRow(key);
					}

					for (int i = 0; i < currentRecord.Length; ++i)
					{
						// id is read because CreateReadRow already read id
						if (i != pkIndex)
						{
							Attribute attr = newRow.Attributes[indexTranslation[i]];
							object value = currentRecord[i];

							// Null columns are skipped, so the attribute keeps the DBNull that the
							// row was created with.
							if (value != null)
							{
								value = GetNormalized(normalizer, value, true);
								// Loaded values must not mark the row as modified, or a later
								// UpdateRow would write back every column.
								attr.SetValuePreserveModifiedFlag(value);
							}
						}
					}

					// Tells the row whether its geometry was actually selected, so it can tell an
					// unread geometry from an empty one.
					newRow.GeometryRead = geometryRead;
					rows.Add(newRow);
				}

				// Logging the keys must never fail the read, so errors here are swallowed.
				try
				{
					if (LogPerformance.IsDebugEnabled)
					{
						LogPerformance.DebugFormat(PerformanceStrings.IDArray,
										 rows.JoinToString<Row>(",", x =>
															x.Attributes.PrimaryKey != null
																			   ? x.Attributes.PrimaryKey.Value.ToString()
																			   : string.Empty));
					}
				}
				catch
				{
					//do nothing got a 102 exception while reading the rows
				}

				return rows;
			}
			catch (TableViewNotExistsException)
			{
				// A missing table or view is reported as TableNotFound only if this table itself
				// is gone. Otherwise a table named in the condition is to blame.
				if (!Exists())
				{
						throw new TableNotFoundException(this);
				}
				else
				{
					throw new TableNotFoundInWhereClauseException(condition);
				}
			}
			finally
			{
				LogPerformance.DebugFormat(PerformanceStrings.EndOperation, id);
			}
		}

		[NotNull]
		[BlameCallerForException(typeof(TableNotFoundException))]
		[Obsolete("Made obsolete because Autodesk.Map.IM.Data.Provider.BulkReader is obsolete; replaced by GetRowsWithEnumerable instead.", false)]
		protected Rows GetRowsWithBulkReader([NotNull] Provider.BulkReader reader)
		{
			if (reader == null) throw new ArgumentOutOfRangeException("reader");

			int pkIndex = -1;
			bool geometryRead = false;
			IList<KeyValuePair<string, Type>> fields = reader.FieldsToRead;
			int[] indexTranslation = new int[fields.Count];
			int fieldCount = 0;
			foreach (var kv in fields)
			{
				int attrIndex = Attributes.IndexOf(kv.Key);
				if (attrIndex < 0)
				{
					throw new ArgumentOutOfRangeException("reader");
				}
				Attribute attr = Attributes[attrIndex];
				if (attr.IsPrimaryKey)
				{
					pkIndex = fieldCount;
				}
				indexTranslation[fieldCount++] = attrIndex;

				if (ReferenceEquals(Attributes.Geometry, attr))
				{
					geometryRead = true;
				}
			}
			// Unlike the enumerable variant, this reader always needs the primary key column.
			if (pkIndex < 0)
			{
				throw new ArgumentOutOfRangeException("reader");
			}

			Guid id = Guid.Empty;
			try
			{
				if (LogPerformance.IsDebugEnabled)
				{
					id = Guid.NewGuid();
					LogPerformance.DebugFormat(PerformanceStrings.BeginOperation, id, "Select from " + Name);
					if (PerformanceStrings.LogStackTrace)
						LogPerformance.DebugFormat(PerformanceStrings.StackTraceOutput, new StackTrace());
				}

				Rows rows = CreateRows();
				Autodesk.Map.IM.Collections.Generic.HashSet<object> normalizer = DefaultNormalizer.Clone();

				foreach (var currentRecord in reader.ReadRows())
				{
					object key = currentRecord[pkIndex];

					key = GetNormalized(normalizer, key, true);

					Row newRow = CreateReadRow(key);
					for (int i = 0; i < currentRecord.Length; ++i)
					{
						// id is read because CreateReadRow already read id
						if (i != pkIndex)
						{
							Attribute attr = newRow.Attributes[indexTranslation[i]];
							object value = currentRecord[i];

							if (value != null)
							{
								value = GetNormalized(normalizer, value, true);
								attr.SetValuePreserveModifiedFlag(value);
							}
						}
					}

					newRow.GeometryRead = geometryRead;
					rows.Add(newRow);
				}

				try
				{
					if (LogPerformance.IsDebugEnabled)
					{
						LogPerformance.DebugFormat(PerformanceStrings.IDArray,
										 rows.JoinToString<Row>(",", x =>
															x.Attributes.PrimaryKey != null
																			   ? x.Attributes.PrimaryKey.Value.ToString()
																			   : string.Empty));
					}
				}
				catch
				{
					//do nothing got a 102 exception while reading the rows
				}

				return rows;
			}
			catch (TableViewNotExistsException)
			{
				if (!Exists())
				{
						throw new TableNotFoundException(this);
				}
				else
				{
					throw new TableNotFoundInWhereClauseException(reader.Condition);
				}
			}
			finally
			{
				LogPerformance.DebugFormat(PerformanceStrings.EndOperation, id);
			}
		}

		/// <summary>
		/// Retrieves <see cref="Row"/>-Objects from a database via the <paramref name="query"/>.
		/// </summary>
		/// <remarks>
		/// Will translate the query into the database's own dialect.
		/// </remarks>
		/// <returns>The rows.</returns>
		[NotNull]
		protected IEnumerable<Row> GetRowsWithQuery(
			[NotNull] ITranslatedQuery query)
		{
			if (query == null) throw new ArgumentOutOfRangeException("query");

			int primaryKeyIndex = int.MinValue;
			int[] indexes = null;
			bool withGeometry = false;

			foreach (var record in query.Execute())
			{
				// The column layout is taken from the first record only, and all later records are
				// assumed to have the same layout. Because the method is an iterator, nothing runs
				// until the caller enumerates.
				if (indexes == null)
				{
					// The first time around get the record's columns.
					// The two arrays can only be filled later because the record is visible only while
					// it is created.
					indexes = new int[record.Count];
					for (int i = 0; i < indexes.Length; i++)
					{
						string name = record.GetName(i);

						int index = Attributes.IndexOf(name);
						if (index < 0)
						{
							throw new ArgumentOutOfRangeException("query");
						}

						Attribute attr = Attributes[index];
						if (attr.IsPrimaryKey)
						{
							primaryKeyIndex = i;
						}

						indexes[i] = index;

						if (ReferenceEquals(Attributes.Geometry, attr))
						{
							withGeometry = true;
						}
					}


					// Every row needs a key, so a query that doesn't select the primary key is
					// rejected on its first record.
					if (primaryKeyIndex < 0)
					{
						throw new ArgumentOutOfRangeException("query");
					}
				}


				object key = record.GetValue(primaryKeyIndex);
				// This path uses the shared static set read-only (addIfNotFound false). The lazy
				// enumeration may run on any thread and must not mutate the static set.
				key = GetNormalized(DefaultNormalizer, key, false);

				Row newRow = CreateReadRow(key);
				for (int i = 0; i < indexes.Length; ++i)
				{
					// id is read because CreateReadRow already read id
					if (i != primaryKeyIndex)
					{
						Attribute attr = newRow.Attributes[indexes[i]];
						object value = record.GetValue(i);

						// Geometry arrives as raw database values. It is built only when not null,
						// so a null geometry leaves the attribute at its default without parsing.
						DatabaseValues values = value as DatabaseValues;
						if (values != null)
						{
							// Only convert the geometry if there is one at all
							if (!values.IsNullGeometry)
							{
								value = values.BuildGeometry();
								attr.SetValuePreserveModifiedFlag(value);
							}
						}
						else
						{
							if (value != null)
							{
								value = GetNormalized(DefaultNormalizer, value, false);
								attr.SetValuePreserveModifiedFlag(value);
							}
						}
					}
				}

				newRow.GeometryRead = withGeometry;

				// Rows are yielded one at a time as the query streams. An exception may surface in
				// the middle of the caller's loop.
				yield return newRow;
			}
		}

		/// <summary>
		/// Creates a <see cref="Rows"/> collection object.
		/// This method is used in <see cref="GetRows()"/> and overloads.
		/// Can be overwritten by derived classes to create the collection object
		/// that the derived class uses. For example if <see cref="Rows"/> was
		/// inherited as <c>NetworkRows</c>, a derived class of <see cref="NetworkFC"/>
		/// could create these special rows.
		/// </summary>
		/// <returns>The collection object to be filled by <see cref="GetRows()"/>.</returns>
		protected virtual Rows CreateRows()
		{
			return new Rows();
		}

		/// <summary>
		/// Overwrite this method in derived classes to modify rows after reading.
		/// 
		/// For example the Network Table removes duplicate numbers.
		/// </summary>
		/// <param name="primaryKey">Value of the primaryKey.</param>
		[NotNull]
		protected virtual Row CreateReadRow([NotNull] object primaryKey)
		{
			if (primaryKey == null) throw new ArgumentNullException("primaryKey");

			// New read rows start with every value as DBNull, and the columns read then overwrite
			// them.
			Row newRow = new Row(this, Attributes, DBNull.Value);

			Attribute attr = newRow.Attributes.PrimaryKey;
			// Setting the key this way keeps the row unmodified, so reading never creates pending
			// changes.
			if (attr != null)
				attr.SetValuePreserveModifiedFlag(primaryKey);

			return newRow;
		}

		[CanBeNull]
		private static object GetNormalized(
			[NotNull] Autodesk.Map.IM.Collections.Generic.HashSet<object> normalizer, [CanBeNull]object value, bool addIfNotFound)
		{
			// Null and DBNull pass through unchanged, so they are never stored in the set.
			if (value == null || DBNull.Value == value)
				return value;

			// Boxed value types are looked up by equality, and the first stored box is reused for
			// every later equal value.
			if (value is ValueType)
			{
				object found;
				if (normalizer.TryGetItem(value, out found))
				{
					return found;
				}
				// Only when the caller owns a private copy of the set. Adding to the static
				// DefaultNormalizer would make it grow across every read.
				if (addIfNotFound)
					normalizer.Add(value);
			}
			else if (value is string)
			{
				// A string already in the runtime intern pool is replaced by the pooled instance.
				// Only strings not in the pool go into the per-read set.
				string internString = string.IsInterned((string) value);
				if (internString != null)
				{
					return internString;
				}

				object found;
				if (normalizer.TryGetItem(value, out found))
				{
					return found;
				}
				if (addIfNotFound)
					normalizer.Add(value);
			}

			return value;
		}

		/// <summary>
		/// Returns the IDs of the Table in an <see cref="ArrayList"/>
		/// </summary>
		/// <remarks>
		/// <para>
		/// Does the opposite of <see cref="GetRows(string)"/>.
		/// Column/Attribute constraints are NOT checked.
		/// </para>
		/// </remarks>
		/// <param name="whereClause">The condition, may be <code>null</code>.</param>
		[NotNull]
		[BlameCallerForException(typeof(TableNotFoundException))]
		protected ArrayList GetRowKeys([CanBeNull] string whereClause)
		{
			return GetRowKeys(whereClause, null);
		}

		/// <summary>
		/// Returns the IDs of the Table in an <see cref="ArrayList"/>. Does the opposite of <see cref="GetRows(string)"/>.
		/// Column/Attribute constraints are NOT checked.
		/// </summary>
		/// <param name="whereClause">The condition, may be <code>null</code>.</param>
		/// <param name="parameters">
		/// You may substitute constants in <paramref name="whereClause"/> with
		/// parameters that are passed separately.
		/// </param>
		[NotNull]
		[BlameCallerForException(typeof(TableNotFoundException))]
		protected ArrayList GetRowKeys([CanBeNull] string whereClause, [CanBeNull] ICollection<Provider.DataParameter> parameters)
		{
			if (ITable == null) throw new TableNotFoundException(tableName);

			ArrayList resultIds = new ArrayList();

			// Throws if the table has no primary key.
			IAttribute primaryKeyAttribute = this.Attributes.PrimaryKey.IAttribute;

			IEnumerable<object[]> records = ITable.Select(
				new[] { new KeyValuePair<IAttribute, Type>(primaryKeyAttribute, null) },
				whereClause,
				parameters);

			foreach (object[] record in records)
			{
				// Keys are returned as read from the database, without type conversion or
				// normalization.
				resultIds.Add(record[0]);
			}

			return resultIds;
		}

		/// <summary>
		/// Returns the number of rows in this <see cref="Table"/>.
		/// </summary>
		/// <param name="whereClause">The condition, may be <code>null</code>.</param>
		protected long GetRowCount([CanBeNull] string whereClause)
		{
			return GetRowCount(whereClause, null);
		}

		/// <summary>
		/// Returns the number of rows in this <see cref="Table"/>.
		/// </summary>
		/// <param name="whereClause">The condition, may be <code>null</code>.</param>
		/// <param name="parameters">
		/// You may substitute constants in <paramref name="whereClause"/> with
		/// parameters that are passed separately.
		/// </param>
		protected long GetRowCount([CanBeNull] string whereClause, [CanBeNull] ICollection<Provider.DataParameter> parameters)
		{
			if (ITable == null)
				throw new TableNotFoundException(tableName);

			return ITable.Count(whereClause, parameters);
		}

		#endregion

		#region DeleteRow
		/// <summary>
		/// Deletes the <see cref="Row"/> identified by the given primary key.
		/// </summary>
		/// <param name="key">The primary key of the <see cref="Row"/> to delete.</param>
		/// <returns><c>True</c> if a row was found and deleted, otherwise <c>False</c>.</returns>
		[DelegationMethod]
		protected bool DeleteRow([NotNull] object key)
		{
			// Reports whether at least one row with this key was deleted.
			return DeleteRows(new object[] { key }) != 0;
		}

		/// <summary>
		/// Deletes all rows matching the specified criteria.
		/// </summary>
		/// <param name="whereClause">The SQL where clause. All rows matching this clause will be deleted.</param>
		/// <returns>True if deletion was successful, otherwise false.</returns>
		protected bool DeleteRow([CanBeNull] string whereClause)
		{
			if (ITable == null) throw new TableNotFoundException(tableName);

			Guid id = Guid.Empty;
			if (LogPerformance.IsDebugEnabled)
			{
				id = Guid.NewGuid();
				LogPerformance.DebugFormat(PerformanceStrings.BeginOperation, id, "Delete from " + Name);
				LogPerformance.DebugFormat(PerformanceStrings.IDArray, whereClause);
				if (PerformanceStrings.LogStackTrace)
					LogPerformance.DebugFormat(PerformanceStrings.StackTraceOutput, new StackTrace());
			}

			long affectedRows;
			try
			{
				affectedRows = ITable.Delete(whereClause, null);
			}
			finally
			{
				LogPerformance.DebugFormat(PerformanceStrings.EndOperation, id);
			}

			// False also covers a condition that matches no rows, not only failures.
			return affectedRows > 0;
		}

		/// <summary>
		/// Deletes rows matching the specified criteria.
		/// </summary>
		/// <param name="whereClause">The SQL where clause. All rows matching this clause will be deleted.</param>
		/// <param name="parameters">
		/// You may substitute constants in <paramref name="whereClause"/> with
		/// parameters that are passed separately.
		/// </param>
		/// <returns>Number of deleted rows.</returns>
		protected int DeleteRows([CanBeNull] string whereClause, [CanBeNull] ICollection<Provider.DataParameter> parameters)
		{
			if (ITable == null) throw new TableNotFoundException(tableName);

			Guid id = Guid.Empty;
			if (LogPerformance.IsDebugEnabled)
			{
				id = Guid.NewGuid();
				LogPerformance.DebugFormat(PerformanceStrings.BeginOperation, id, "Delete from " + Name);
				LogPerformance.DebugFormat(PerformanceStrings.IDArray, whereClause);
				if (PerformanceStrings.LogStackTrace)
					LogPerformance.DebugFormat(PerformanceStrings.StackTraceOutput, new StackTrace());
			}

			try
			{
				// The affected count is narrowed to int.
				return (int) ITable.Delete(whereClause, parameters);
			}
			finally
			{
				LogPerformance.DebugFormat(PerformanceStrings.EndOperation, id);
			}
		}

		/// <summary>
		/// Deletes all rows identified by the given <paramref name="keys"/>
		/// in an Oracle-Conform least-common way.
		/// </summary>
		/// <param name="keys">The keys (primary key values) to delete.</param>
		/// <returns>Number of deleted rows.</returns>
		protected int DeleteRows([NotNull] ICollection keys)
		{
			if (keys == null) throw new ArgumentNullException("keys");
			// An empty key list sends no statement and reports zero deleted.
			if (keys.Count == 0)
				return 0;

			int result = 0;
			Attribute primaryKeyAttribute = Attributes.PrimaryKey;
			foreach (KeyValuePair<string, IList<Provider.DataParameter>> kv in myConnection.BuildMultipleInConditionsEnumerable(
				primaryKeyAttribute.Name, keys, "id", primaryKeyAttribute))
			{
				// Each IN-list chunk is a separate DELETE, and the counts are summed. An exception
				// in a later chunk leaves earlier chunks already deleted.
				result += DeleteRows(kv.Key, kv.Value);
			}

			return result;
		}

		/// <summary>
		/// Deletes all <paramref name="rows"/>
		/// in an Oracle-Conform least-common way.
		/// </summary>
		/// <param name="rows">The rows to delete.</param>
		/// <returns>Number of deleted rows.</returns>
		protected int DeleteRows([NotNull] Rows rows)
		{
			if (rows == null) throw new ArgumentNullException("rows");

			List<object> keys = new List<object>();
			foreach (Row row in rows)
			{
				// Every row must carry its primary key value.
				keys.Add(row.Attributes.PrimaryKey.Value);
			}

			return DeleteRows(keys);
		}
		#endregion

		#region Misc

		/// <summary>
		/// Returns the table name.
		/// </summary>
		/// <returns>Table name.</returns>
		public override string ToString()
		{
			return tableName;
		}

		#region OptimizeDatabase

		/// <summary>
		/// Empties the content of this <see cref="Table"/>.
		/// </summary>
		/// <exception cref="WrongFeatureClassTypeException">If this table object represents a feature class.</exception>
		public virtual void Empty()
		{
			TBConnection myTBConnection = myConnection as TBConnection;
			// Registered feature classes may not be truncated through this method.
			if (myTBConnection != null && myTBConnection.FeatureClasses.Contains(tableName))
			{
				throw new WrongFeatureClassTypeException();
			}

			if (ITable == null) throw new TableNotFoundException(tableName);

			ITable.Truncate();
		}

		/// <summary>
		/// Deletes this <see cref="Table"/>.
		/// </summary>
		/// <exception cref="WrongFeatureClassTypeException">If this table object represents a feature class.</exception>
		public virtual void Drop()
		{
			TBConnection myTBConnection = myConnection as TBConnection;
			// A dropped table's _table stays cached, so call ResetCachedData before relying on
			// Exists again.
			if (myTBConnection != null && myTBConnection.FeatureClasses != null && myTBConnection.FeatureClasses.Contains(tableName))
			{
				throw new WrongFeatureClassTypeException();
			}

			if (ITable == null) throw new TableNotFoundException(tableName);

			ITable.Drop(false);
		}

		/// <summary>
		/// Creates this <see cref="Table"/> in the database with the current attributes.
		/// </summary>
		/// <returns>
		/// Returns <c>true</c> if successful.
		/// </returns>
		/// <exception cref="IllegalTableNameException">If the table's name is blacklisted or too long according to the configuration.</exception>
		/// <exception cref="SchemaValidationException">Might contain a concrete exception type.</exception>
		/// <exception cref="InvalidColumnNameException">If a columns name is rejected by the database.</exception>
		public virtual bool Create()
		{
			return Create(false);
		}

		/// <summary>
		/// Creates this <see cref="Table"/> in the database with the current attributes.
		/// </summary>
		/// <param name="globalTemporary">
		/// <c>true</c> if it should be a temporary table.
		/// </param>
		/// <returns>
		/// Returns <c>true</c> if successful.
		/// </returns>
		/// <exception cref="IllegalTableNameException">If the table's name is blacklisted or too long according to the configuration.</exception>
		/// <exception cref="SchemaValidationException">Might contain a concrete exception type.</exception>
		/// <exception cref="InvalidColumnNameException">If a columns name is rejected by the database.</exception>
		public virtual bool Create(bool globalTemporary)
		{
			ValidationExceptions validationResult;

			if (!ValidationFactory.Instance.Validate(tableName, ValidationTarget.Table, out validationResult))
			{
				throw new IllegalTableNameException(tableName);
			}
			ISqlBuilder sqlBuilder = DAL.Factory.GetInstance(Connection).CreateSqlBuilder(Connection);

			List<IAttribute> columns = new List<IAttribute>();
			List<IAttribute> pkColumns = new List<IAttribute>();

			foreach (var attribute in Attributes)
			{
				// The database's row-id pseudo-column is part of the attribute list but not a real
				// column, so it must not be created.
				if (!String.Equals(sqlBuilder.RowIdPseudoColumn, attribute.Name))
				{
					columns.Add(attribute.IAttribute);
					if (attribute.IsPrimaryKey)
					{
						pkColumns.Add(attribute.IAttribute);
					}
				}
			}

			string pkName;
			if (pkColumns.Count == 0)
			{
				pkName = null;
				// No key columns means the table is created without a primary key constraint.
				pkColumns = null;
			}
			else if (string.Equals("Oracle", Connection.Identifier.DatabaseType))
			{
				// On Oracle the constraint gets an explicit name. For example, table PIPE gets the
				// constraint PIPE_P. Other databases name it themselves.
				pkName = Name + "_P";
			}
			else
			{
				pkName = null;
			}

			if (globalTemporary)
			{
				// The created schema object is stored directly. The next ITable getter returns it,
				// because the compare-exchange finds _table already set.
				_table = Connection.GetSchemaInfo().CreateTemporaryTable(
					Name, columns, pkName, pkColumns, null);
			}
			else
			{
				_table = Connection.GetSchemaInfo().CreateTable(
					Name, columns, pkName, pkColumns, null);
			}
			return true;
		}

		/// <summary>
		/// Checks whether the current object exists in the database.
		/// </summary>
		public bool Exists()
		{
			// Uses the cached lookup, so a table created or dropped elsewhere is seen only after
			// ResetCachedData.
			return ITable != null;
		}

		/// <summary>
		/// Checks if this table exists on the db and it is valid
		/// </summary>
		/// <returns></returns>
		public bool IsValidOnDb()
		{
			try
			{
				// Try querying nothing.
				// This will trigger recompilation and distinguish broken from valid tables
				foreach (var record in new Query().Select(Expression.Constant(1, Provider.DbDataType.Int32)).From(this).Where(Condition.False)
					.Execute(Connection))
				{
				}

				return true;
			}
			catch (TableViewNotExistsException)
			{
			}
			catch (StoredProcedureOrViewHasErrorsException)
			{
			}

			return false;
		}

		/// <summary>
		/// Returns the next primary key value for Integer based primary keys
		/// or (in newer Topobase 9 versions) a globally unique identity.
		/// </summary>
		public virtual object GetNextKey()
		{
			return GetNextKey(Provider.Connection.UseIDGreaterThan10000.Ignore);
		}

		/// <summary>
		/// Returns the next primary key value for Integer based primary keys
		/// or (in newer Topobase 9 versions) a globally unique identity.
		/// </summary>
		/// <param name="idGreater">Use id greater than 10000.</param>
		internal virtual object GetNextKey(Provider.Connection.UseIDGreaterThan10000 idGreater)
		{
			IAttribute primaryKey = Attributes.PrimaryKey.IAttribute;
			// Integer keys come from the connection's id generator for this table and key column.
			if (primaryKey.DbDataType == Provider.DbDataType.Int64
				|| primaryKey.DbDataType == Provider.DbDataType.Int32)
			{
				return myConnection.GetNextID(tableName, Attributes.PrimaryKey.Name, idGreater);
			}

			// Support Guid as primary key
			if (Attributes.PrimaryKey.IAttribute.DbDataType == Provider.DbDataType.String)
			{
				// String keys get a new GUID in its string form, so no database round trip is
				// needed.
				return Guid.NewGuid().ToString();
			}

			// Support other types as successors of an ID column
			if (primaryKey.DbDataType == Provider.DbDataType.Int16
				|| primaryKey.DbDataType == Provider.DbDataType.Byte
				|| ((primaryKey.DbDataType == Provider.DbDataType.Double
				|| primaryKey.DbDataType == Provider.DbDataType.Single)
				&& ((!primaryKey.Scale.HasValue || primaryKey.Scale.Value == 0))))
			{
				return myConnection.GetNextID(tableName, Attributes.PrimaryKey.Name, idGreater);
			}

			// Any other key type can't be generated.
			throw new WrongPrimaryKeyTypeException(Attributes.PrimaryKey.Type.ToString());
		}

		/// <summary>
		/// Sets the Dimension, Tolerance, and CoordinateSystem.
		/// </summary>
		/// <param name="dimensions">Dimensions to set.</param>
		/// <param name="tolerance">Tolerance to set.</param>
		/// <param name="coordinateSystem">CSDescription to set.</param>
		public void SetSpatialMetaData(int dimensions, double tolerance, ICsDescription coordinateSystem)
		{
			// The read flags are set so that later getters keep these values instead of loading
			// them from the geometry attribute. This method takes no lock, and ResetCachedData
			// discards the values again.
			_dimensions = dimensions;
			_dimensionsRead = true;
			_tolerance = tolerance;
			_toleranceRead = true;
			_coordinateSystem = coordinateSystem;
			_coordinateSystemRead = true;
		}

		/// <summary>
		/// Optimizes the <see cref="Table"/> on the database to minimize the access time.
		/// </summary>
		/// <remarks>
		/// <para>
		/// The database calculates statistics about all columns or attributes.
		/// This include the number of values, the number of nullvalues and indexes.
		/// </para>
		/// <para>
		/// All this statistics are used by the database to optimize queries.
		/// </para>
		/// </remarks>
		/// <exception cref="TableNotFoundException">If the table object represented by this instance doesn't exist at the database.</exception>
		public void OptimizeDatabase()
		{
			if (ITable == null)
				throw new TableNotFoundException(tableName);
			ITable.Analyze();
		}

		/// <summary>
		/// Check database operation is allowed or not.
		/// </summary>
		/// <param name="operation">PrivilegeType of operation to check</param>
		/// <param name="message">Return IF-Exception message about why the operation is not allowed.</param>
		/// <returns></returns>
		public virtual bool IsDatabaseOperationAllowed(Provider.PrivilegeType operation, [CanBeNull] out string message)
		{
			return IsDatabaseOperationAllowed(new[] { operation }, out message);
		}

		/// <summary>
		/// Check database operations are all allowed or not.
		/// </summary>
		/// <param name="operations">PrivilegeTypes of operations to check</param>
		/// <param name="message">Return IF-Exception message about why the operation is not allowed.</param>
		/// <param name="reason">The reason why the operation is not allowed.</param>
		/// <returns><c>true</c> if the database operation is allowed, <c>false</c> otherwise</returns>
		public virtual bool IsDatabaseOperationAllowed(
			[NotNull] Provider.PrivilegeType[] operations,
			[CanBeNull] out string message,
			out Provider.DatabaseOperationNotAllowedReason reason)
		{
			// An empty array is rejected the same way as null, because there would be nothing to
			// check.
			if (operations == null || operations.Length == 0)
				throw new ArgumentNullException("operations");

			message = null;
			reason = Provider.DatabaseOperationNotAllowedReason.None;

			// All requested privileges must be present. Any single missing one denies the whole
			// set.
			if (!Provider.Privileges.HasPrivileges(Privileges, operations))
			{
				message = string.Format(
					Resources.Msg_TableInsufficientPrivileges, Name);
				reason = Provider.DatabaseOperationNotAllowedReason.InsufficientPrivileges;
				return false;
			}

			return true;
		}

		/// <summary>
		/// Check database operations are all allowed or not.
		/// </summary>
		/// <param name="operations">PrivilegeTypes of operations to check</param>
		/// <param name="message">Return IF-Exception message about why the operation is not allowed.</param>
		/// <returns><c>true</c> if the database operation is allowed, <c>false</c> otherwise</returns>
		public bool IsDatabaseOperationAllowed(
			[NotNull] Provider.PrivilegeType[] operations,
			[CanBeNull] out string message)
		{
			Provider.DatabaseOperationNotAllowedReason reason;
			return IsDatabaseOperationAllowed(operations, out message, out reason);
		}

		/// <summary>
		/// Check database operations are all allowed or not.
		/// </summary>
		/// <param name="operations">PrivilegeTypes of operations to check</param>
		/// <param name="reason">The reason why the operation is not allowed.</param>
		/// <returns><c>true</c> if the database operation is allowed, <c>false</c> otherwise</returns>
		public bool IsDatabaseOperationAllowed(
			[NotNull] Provider.PrivilegeType[] operations,
			out Provider.DatabaseOperationNotAllowedReason reason)
		{
			string message;
			return IsDatabaseOperationAllowed(operations, out message, out reason);
		}

		/// <summary>
		/// Check database operations are all allowed or not.
		/// </summary>
		/// <param name="operations">PrivilegeTypes of operations to check</param>
		/// <returns><c>true</c> if the database operation is allowed, <c>false</c> otherwise</returns>
		public bool IsDatabaseOperationAllowed(
			[NotNull] params Provider.PrivilegeType[] operations)
		{
			string message;
			return IsDatabaseOperationAllowed(operations, out message);
		}
		#endregion

		#endregion

		#region Operator overloads
		/// <summary>
		/// Check if the current table is equal with another table.
		/// </summary>
		/// <remarks>
		/// The comparison is not case-sensitive.
		/// </remarks>
		public virtual bool Equals([CanBeNull] Table other)
		{
			if (other == null)
				return false;

			// Names are uppercased on construction. The case-insensitive compare also covers
			// subclasses that set tableName differently.
			return string.Equals(Name, other.Name, StringComparison.InvariantCultureIgnoreCase)
				&& Connection.Equals(other.Connection);
		}
		#endregion

		#region Delegation methodss

		/// <summary>
		/// Returns an enumerator that iterates through all rows.
		/// </summary>
		[NotNull]
		IEnumerator<Row> IEnumerable<Row>.GetEnumerator()
		{
			return GetRowEnumerator();
		}

		/// <summary>
		/// Implementors have to override this method and will actually do the strongly typed
		/// iteration.
		/// </summary>
		/// <returns>The strongly typed enumerator.</returns>
		[NotNull]
		protected virtual IEnumerator<Row> GetRowEnumerator()
		{
			// Iterating a table always reads geometry and no condition, so it streams the whole
			// table.
			var fields = GetAttributesToSelect(true, false);

			var enumerable = ITable.Select(fields, null, (ICollection<Provider.DataParameter>)null);

			int primaryKeyIndex = -1;
			int[] indexes = new int[fields.Length];
			int i = 0;
			foreach (var kv in fields)
			{
				int index = Attributes.IndexOf(kv.Key.Name);
				indexes[i] = index;

				Attribute attr = Attributes[index];
				if (attr.IsPrimaryKey)
				{
					primaryKeyIndex = i;
				}
				++i;
			}
			// Unlike GetRowsWithEnumerable, iteration requires a primary key even for tables that
			// have none.
			if (primaryKeyIndex < 0)
			{
				throw new PrimaryKeyNotFoundException(Name);
			}

			foreach (object[] values in enumerable)
			{
				object primaryKey = values[primaryKeyIndex];

				// Rows from the enumerator skip normalization, so equal values are separate
				// objects.
				Row newRow = new Row(this, primaryKey, Attributes, false);

				for (int j = 0; j < values.Length; ++j)
				{
					if (j != primaryKeyIndex)
					{
						Attribute attr = newRow.Attributes[indexes[j]];
						object value = values[j];
						if (value != null)
						{
							attr.SetValuePreserveModifiedFlag(value);
						}
					}
				}

				// Geometry was always selected above, so it is marked read.
				newRow.GeometryRead = true;

				yield return newRow;
			}
		}

		/// <summary>
		/// Returns an enumerator that iterates through all rows.
		/// </summary>
		[NotNull]
		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetRowEnumerator();
		}

		[DelegationMethod]
		public static implicit operator DAL.Queries.Support.AbstractQueryTable(Table table)
		{
			// A null table converts to a null query table, so null checks in queries still work.
			if (table == null)
			{
				return null;
			}
			return new QTable(table);
		}

		#endregion
	}
}
