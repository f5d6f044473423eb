using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DAL.Sys;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.DAL
{
	using Autodesk.Map.IM.Tools.Delegates;

	/// <summary>
	/// Extensions for DAL (Data Access Layer) model.
	/// </summary>
	/// <remarks>
	/// <para>
	/// These extension methods make working with the DAL, mostly for inner data access
	/// layer purposes, easier and quicker.
	/// </para>
	/// <para>
	/// None of these extension methods require you to use the DAL data factory, or any
	/// other item in the DAL namespace, there are however some methods that use these
	/// components, but bundle them within the call, so that you don't have to.
	/// </para>
	/// </remarks>
	/// <example>
	/// <code language="C#">
	/// SqlConnection connection = new SqlConnection();
	/// ISchemaInfo schemaInfo = connection.GetSchemaInfo();
	/// // <c>schemaInfo</c> is a SQL-Server schema info instance, as
	/// // <c>connection</c> is a SQL-Server connection.
	/// </code>
	/// </example>
	public static class Extensions
	{
		#region SchemaInfo

		/// <summary>
		/// Gets the schema information for the connection.
		/// </summary>
		/// <param name="connection">The connection to get the schema information from.</param>
		/// <returns>The schema information for the connection.</returns>
		[ContractAnnotation("connection:notnull => notnull")]
		public static ISchemaInfo GetSchemaInfo(
			[NotNull] this Connection connection)
		{
			if (connection == null)
				throw new ArgumentNullException("connection");

			object schemaInfoObject;
			do
			{
				// The cache is checked first on every pass. When AttachData below returns false,
				// the loop comes back here and returns whatever instance is attached by then. The
				// instance just created is dropped, so all callers share one schema info per
				// connection.
				if (connection.TryGetAttachedData(SchemaInfoKey, out schemaInfoObject))
					return (ISchemaInfo)schemaInfoObject;

				// Each pass may ask the factory for a new instance, even if that instance is
				// discarded when attaching fails. A factory call must therefore not have side
				// effects that depend on its result being kept.
				schemaInfoObject = Factory.GetInstance(connection).
					CreateSchemaInfo(connection);
			}
			while (!connection.AttachData(SchemaInfoKey, schemaInfoObject, false));
			// This is reached only after AttachData accepted this very instance, so the returned
			// object is the one now cached on the connection.
			return (ISchemaInfo)schemaInfoObject;
		}

		/// <summary>
		/// Tries to get the schema information for the connection from the attached data
		/// cache.
		/// </summary>
		/// <param name="connection">The connection to get the schema information from.</param>
		/// <param name="schemaInfo">
		/// The schema information instance, if it is found, null otherwise.
		/// </param>
		/// <returns>
		/// <c>true</c> if it found the schema information in the attached data cache,
		/// <c>false</c> otherwise.
		/// </returns>
		[ContractAnnotation("connection:notnull => notnull, true")]
		[ContractAnnotation("connection:notnull => notnull, false; connection:null => halt")]
		public static bool TryGetCachedSchemaInfo([NotNull] this Connection connection,
			[CanBeNull] out ISchemaInfo schemaInfo)
		{
			if (connection == null)
				throw new ArgumentNullException("connection");

			object schemaInfoObject;
			// This only reads the cache and never creates schema info, so it returns false until
			// GetSchemaInfo has attached one.
			if (connection.TryGetAttachedData(SchemaInfoKey, out schemaInfoObject))
			{
				schemaInfo = (ISchemaInfo) schemaInfoObject;
				return true;
			}
			schemaInfo = null;
			return false;
		}

		/// <summary>
		/// Clears the cached schema information for the connection.
		/// </summary>
		/// <param name="connection">The connection to clear the schema information.</param>
		[ContractAnnotation("connection:notnull => notnull; connection:null => halt")]
		public static void ClearCachedSchemaInfo([NotNull] this Connection connection)
		{
			if (connection == null)
				throw new ArgumentNullException("connection");

			// After removal, the next GetSchemaInfo call builds and attaches a new instance from
			// the factory.
			connection.RemoveAttachedData(SchemaInfoKey);
		}

		#endregion

		#region DatabaseSettings

		/// <summary>
		/// Creates the database settings interface for the connection identifier.
		/// </summary>
		/// <param name="identifier">
		/// The connection identifier to create the settings for.
		/// </param>
		/// <param name="connection">
		/// The connection passed on to the settings interface, may be <c>null</c>.
		/// </param>
		/// <remarks>
		/// Unfortunately no caching mechanism can be reliably applied here, hence a new
		/// interface will be created every time this method is called.
		/// </remarks>
		/// <returns>The settings interface of the connection identifier.</returns>
		[NotNull]
		public static IDatabaseSettings GetDatabaseSettings(
			[NotNull] this ConnectionIdentifier identifier, Connection connection)
		{
			if (identifier == null)
				throw new ArgumentNullException("identifier");

			// connection may be null and is handed on as is. The factory is chosen from identifier
			// alone, and a new settings object is created on every call.
			return Factory.GetInstance(identifier).CreateDatabaseSettings(connection);
		}

		/// <summary>
		/// Creates the database settings interface for the connection.
		/// </summary>
		/// <param name="connection">
		/// The connection to get the settings database interface for.
		/// </param>
		/// <remarks>
		/// Unfortunately no caching mechanism can be reliably applied here, hence a new
		/// interface will be created every time this method is called.
		/// </remarks>
		/// <returns>The settings interface of the connection.</returns>
		[NotNull]
		public static IDatabaseSettings GetDatabaseSettings(
			[NotNull] this Connection connection)
		{
			if (connection == null)
				throw new ArgumentNullException("connection");

			// A new settings object is created on every call, with no caching.
			return Factory.GetInstance(connection).CreateDatabaseSettings(connection);
		}

		#endregion

		#region AttributeValidator

		/// <summary>
		/// Gets the attribute validator for the connection.
		/// </summary>
		/// <param name="connection">The connection to get the validator from.</param>
		/// <returns>The attribute validator instance for the connection.</returns>
		[ContractAnnotation("connection:notnull => notnull"), NotNull]
		public static IAttributeValidator GetAttributeValidator([NotNull] this Connection connection)
		{
			if (connection == null)
				throw new ArgumentNullException("connection");

			// This uses the same attach-or-retry pattern as GetSchemaInfo. If AttachData returns
			// false, the freshly created validator is discarded and the loop returns the one found
			// in the cache instead.
			object validatorObject;
			do
			{
				// if we have such an instance already, return it
				if (connection.TryGetAttachedData(AttributeValidatorKey, out validatorObject))
					return (IAttributeValidator)validatorObject;

				// since we don't yet have such an instance, get a new one from the factory
				validatorObject = Factory.GetInstance(connection).
					CreateAttributeValidator(connection);
			}
			// try to attach new instance to session only if none is yet attached
			while (!connection.AttachData(AttributeValidatorKey, validatorObject, false));

			// This is reached only after AttachData accepted this validator, so it is the cached
			// instance.
			return (IAttributeValidator)validatorObject;
		}

		#endregion

		#region Attribute

		/// <summary>
		/// Gets the attribute with specified table and attribute name.
		/// </summary>
		/// <param name="schemaInfo">The schema information instance to get the attribute from.</param>
		/// <param name="tableName">Name of the table the attribute is part of.</param>
		/// <param name="attributeName">Name of the attribute.</param>
		/// <returns>The instance of the attribute.</returns>
		/// <exception cref="System.ArgumentOutOfRangeException">
		/// If <paramref name="tableName"/> and <paramref name="attributeName"/> does not depict an existing attribute
		/// in <paramref name="schemaInfo"/>.
		/// </exception>
		[ContractAnnotation("schemaInfo:notnull => notnull"), NotNull]
		public static IAttribute GetAttribute([NotNull] this ISchemaInfo schemaInfo,
			[NotNull] string tableName, [NotNull] string attributeName)
		{
			if (schemaInfo == null)
				throw new ArgumentNullException("schemaInfo");
			if (tableName == null)
				throw new ArgumentNullException("tableName");
			if (attributeName == null)
				throw new ArgumentNullException("attributeName");

			ITable table;
			// An unknown table is reported against tableName, and an unknown attribute against
			// attributeName, so callers can tell the two cases apart by ParamName.
			if (!schemaInfo.TryGetTable(tableName, out table))
				throw new ArgumentOutOfRangeException("tableName");

			// The match is ordinal and case-sensitive. For example, "Name" does not find "NAME".
			// If several attributes share the name, the first one in table.Attributes wins.
			foreach (var attribute in table.Attributes)
				if (string.Equals(attributeName, attribute.Name, StringComparison.Ordinal))
					return attribute;

			// This is reached only when no attribute in the table has exactly this name.
			throw new ArgumentOutOfRangeException("attributeName");
		}

		/// <summary>
		/// Gets the attribute with specified table and attribute name in a lazy evaluation container.
		/// </summary>
		/// <param name="schemaInfo">The schema information instance to get the attribute from.</param>
		/// <param name="tableName">Name of the table the attribute is part of.</param>
		/// <param name="attributeName">Name of the attribute.</param>
		/// <returns>The instance of the attribute, wrapped in a lazy evaluation container.</returns>
		/// <exception cref="ArgumentOutOfRangeException">
		/// If <paramref name="tableName"/> and <paramref name="attributeName"/> does not depict an existing attribute
		/// in <paramref name="schemaInfo"/>.
		/// </exception>
		public static Lazy<IAttribute> GetLazyAttribute([NotNull] this ISchemaInfo schemaInfo,
			[NotNull] string tableName, [NotNull] string attributeName)
		{
			if (schemaInfo == null)
				throw new ArgumentNullException("schemaInfo");
			if (tableName == null)
				throw new ArgumentNullException("tableName");
			if (attributeName == null)
				throw new ArgumentNullException("attributeName");

			// The null checks above run eagerly. The table and attribute lookup runs only when
			// Value is first read, so an ArgumentOutOfRangeException for an unknown table or
			// attribute surfaces there, not from this call.
			var lazyAttribute = new Lazy<IAttribute>(
				() => schemaInfo.GetAttribute(tableName, attributeName));
			return lazyAttribute.GetCached();
		}

		/// <summary>
		/// Gets the IAttribute instance for the attribute object.
		/// </summary>
		/// <param name="schemaInfo">The schema information instance to get the IAttribute instance from.</param>
		/// <param name="attribute">The attribute to get the IAttribute from.</param>
		/// <returns>The attribute instance associated with <paramref name="attribute"/>.</returns>
		[ContractAnnotation("schemaInfo:notnull => notnull"), NotNull]
		public static IAttribute GetAttribute([NotNull] this ISchemaInfo schemaInfo,
			[NotNull] Attribute attribute)
		{
			if (schemaInfo == null)
				throw new ArgumentNullException("schemaInfo");
			if (attribute == null)
				throw new ArgumentNullException("attribute");

			// The IAttribute is looked up again by table and attribute name, so it must exist in
			// this schemaInfo, not only in the schema attribute came from.
			return schemaInfo.GetAttribute(attribute.Table.Name, attribute.Name);
		}

		/// <summary>
		/// Gets the IAttribute instance, in a lazy evaluation container,
		/// for the attribute object.
		/// </summary>
		/// <param name="schemaInfo">
		/// The schema information instance to get the IAttribute instance from.
		/// </param>
		/// <param name="attribute">The attribute to get the IAttribute from.</param>
		/// <returns>
		/// The attribute instance associated with <paramref name="attribute"/>,
		/// lazily evaluated.
		/// </returns>
		[ContractAnnotation("schemaInfo:notnull => notnull")]
		public static Lazy<IAttribute> GetLazyAttribute([NotNull] this ISchemaInfo schemaInfo,
			[NotNull] Attribute attribute)
		{
			if (schemaInfo == null)
				throw new ArgumentNullException("schemaInfo");
			if (attribute == null)
				throw new ArgumentNullException("attribute");

			// The lookup is deferred. attribute.Table.Name and attribute.Name are read only when
			// the lazy value is evaluated, so changes made to attribute before then are seen by
			// the lookup.
			var lazyAttribute = new Lazy<IAttribute>(
				() => schemaInfo.GetAttribute(attribute.Table.Name, attribute.Name));
			return lazyAttribute.GetCached();
		}

		#endregion

		#region Reader

		/// <summary>
		/// Creates a virtual table for a data reader.
		/// </summary>
		/// <param name="reader">The reader to create a virtual table for.</param>
		/// <returns>The created data table.</returns>
		public static ITable CreateVirtualTable([NotNull] this DataReader reader)
		{
			if (reader == null)
				throw new ArgumentNullException("reader");

			// The schema info comes from the reader's own connection, and this call creates and
			// caches it there if it is not yet attached.
			var schemaInfo = reader.Command.Connection.GetSchemaInfo();
			return schemaInfo.CreateVirtualTableFor(reader);
		}

		#endregion

		#region SqlBuilder

		#region Single Conditions

		/// <summary>
		/// <para>
		/// Builds a condition that can be used inside a WHERE-clause, parameterized.
		/// This method builds things like '{0} = :Parameter''.
		/// </para>
		/// Method builds condition with regard to the null state of the Parameter.
		/// </summary>
		/// <param name="connection">
		/// The connection to get the SQL builder to build the condition.
		/// </param>
		/// <param name="value">The value to compare the attribute against.</param>
		/// <param name="attribute">Attribute to compare.</param>
		/// <param name="parameter">
		/// Instance of <see cref="DataParameter"/> to be filled in as an output.
		/// </param>
		/// <returns>The condition string.</returns>
		/// <exception cref="IMException">
		///   If <paramref name="attribute"/> does not depict a valid attribute.
		/// </exception>
		/// <exception cref="ArgumentNullException">
		///   If <paramref name="attribute"/> is <c>null</c>.
		/// </exception>
		[DelegationMethodAttribute]
		public static string BuildSingleCondition([NotNull] this Connection connection, object value,
			[NotNull] Attribute attribute, out DataParameter parameter)
		{
			// connection is not checked here. The factory and builder receive it as given.
			if (attribute == null)
				throw new ArgumentNullException("attribute");

			var sqlBuilder = Factory.GetInstance(connection).CreateSqlBuilder(connection);
			// The data type is read eagerly from attribute.IAttribute. A fault in resolving the
			// attribute therefore surfaces here, before the SQL builder is called, even though the
			// same IAttribute is also passed lazily.
			var dbDataType = attribute.IAttribute.DbDataType;
			// The parameter name is the lower-cased attribute name; for example, "ObjectId"
			// becomes "objectid". The invariant culture keeps the result the same regardless of
			// the current thread culture.
			var parameterNameString = attribute.Name.ToLowerInvariant();
			return sqlBuilder.BuildSingleCondition(attribute.Name,
				dbDataType, value, sqlBuilder.GetParameterName(parameterNameString, null),
				new Lazy<IAttribute>(() => attribute.IAttribute), out parameter);
		}

		/// <summary>
		/// <para>
		/// Builds a condition that can be used inside a WHERE-clause, parameterized.
		/// This method builds things like '{0} = :Parameter''.
		/// </para>
		/// Method builds condition with regard to the null state of the Parameter.
		/// </summary>
		/// <param name="connection">
		/// The connection to get the SQL builder to build the condition.
		/// </param>
		/// <param name="selectName">
		/// Name to be used instead of the normal attribute name when selecting
		/// the attribute.
		/// </param>
		/// <param name="value">The value to compare the attribute against.</param>
		/// <param name="attribute">Attribute to compare.</param>
		/// <param name="parameter">
		/// Instance of <see cref="DataParameter"/> to be filled in as an output.
		/// </param>
		/// <returns>The condition string.</returns>
		/// <exception cref="IMException">
		///   If <paramref name="attribute"/> does not depict a valid attribute.
		/// </exception>
		/// <exception cref="ArgumentNullException">
		///   If <paramref name="attribute"/> is <c>null</c>.
		/// </exception>
		[DelegationMethodAttribute]
		public static string BuildSingleCondition([NotNull] this Connection connection,
			string selectName, object value,
			[NotNull] Attribute attribute, out DataParameter parameter)
		{
			if (attribute == null)
				throw new ArgumentNullException("attribute");

			var sqlBuilder = Factory.GetInstance(connection).CreateSqlBuilder(connection);
			// The data type is read eagerly. The condition text uses selectName, while the
			// parameter name still derives from attribute.Name.
			var dbDataType = attribute.IAttribute.DbDataType;
			var parameterNameString = attribute.Name.ToLowerInvariant();
			return sqlBuilder.BuildSingleCondition(selectName,
				dbDataType, value, sqlBuilder.GetParameterName(parameterNameString, null),
				new Lazy<IAttribute>(() => attribute.IAttribute), out parameter);
		}

		/// <summary>
		/// <para>
		/// Builds a condition that can be used inside a WHERE-clause, parameterized.
		/// This method builds things like '{0} = :Parameter''.
		/// </para>
		/// Method builds condition with regard to the null state of the Parameter.
		/// </summary>
		/// <param name="connection">
		/// The connection to get the SQL builder to build the condition.
		/// </param>
		/// <param name="selectName">
		/// Name to be used instead of the normal attribute name when selecting
		/// the attribute.
		/// </param>
		/// <param name="value">The value to compare the attribute against.</param>
		/// <param name="parameterName">
		/// Name to be used instead of the normal parameter name when inserting
		/// the value.
		/// </param>
		/// <param name="attribute">Attribute to compare.</param>
		/// <param name="parameter">
		/// Instance of <see cref="DataParameter"/> to be filled in as an output.
		/// </param>
		/// <returns>The condition string.</returns>
		/// <exception cref="IMException">
		///   If <paramref name="attribute"/> does not depict a valid attribute.
		/// </exception>
		/// <exception cref="ArgumentNullException">
		///   If <paramref name="attribute"/> is <c>null</c>.
		/// </exception>
		[DelegationMethodAttribute]
		public static string BuildSingleCondition([NotNull] this Connection connection,
			string selectName, object value, string parameterName,
			[NotNull] Attribute attribute, out DataParameter parameter)
		{
			if (attribute == null)
				throw new ArgumentNullException("attribute");

			var sqlBuilder = Factory.GetInstance(connection).CreateSqlBuilder(connection);
			// parameterName is passed through unchanged, without lower-casing or GetParameterName.
			// The caller must supply it in the form this database's builder expects.
			var dbDataType = attribute.IAttribute.DbDataType;
			return sqlBuilder.BuildSingleCondition(selectName,
				dbDataType, value, parameterName,
				new Lazy<IAttribute>(() => attribute.IAttribute), out parameter);
		}

		/// <summary>
		/// <para>
		/// Builds a condition that can be used inside a WHERE-clause, parameterized.
		/// This method builds things like '{0} = :Parameter''.
		/// </para>
		/// Method builds condition with regard to the null state of the Parameter.
		/// </summary>
		/// <param name="connection">
		/// The connection to get the SQL builder to build the condition.
		/// </param>
		/// <param name="type">
		/// Type of the given value parameter.
		/// If the <paramref name="type"/> is
		/// <see cref="ParameterType.LobClob"/> or
		/// <see cref="ParameterType.LobBlob"/> and
		/// <paramref name="value"/> is not <c>null</c>
		/// the method automatically adds a type cast for
		/// inserted <paramref name="value"/>.
		/// The cast type depends on the database kind. For example the type SQLXML
		/// in SQL Server is casted to XML type or the type
		/// NUMBER / Integer in Oracle is casted to INT.
		/// </param>
		/// <param name="value">The value to compare the attribute against.</param>
		/// <param name="tableName">
		/// The name of the table the given attribute is part of.
		/// </param>
		/// <param name="attributeName">The attribute name.</param>
		/// <param name="parameter">
		/// Instance of <see cref="DataParameter"/> to be filled in as an output.
		/// </param>
		/// <returns>The SQL condition string.</returns>
		/// <exception cref="IMException">
		/// If the specified attribute cannot be found in the schema.
		/// </exception>
		[DelegationMethodAttribute]
		[Obsolete("ParameterType is obsolete, use DbDataType instead.")]
		public static string BuildSingleCondition([NotNull] this Connection connection,
			ParameterType type, object value, string tableName, [NotNull] string attributeName,
			out DataParameter parameter)
		{
			if (attributeName == null)
				throw new ArgumentNullException("attributeName");

			var sqlBuilder = Factory.GetInstance(connection).
				CreateSqlBuilder(connection);
			var parameterNameString = attributeName.ToLowerInvariant();
			return sqlBuilder.BuildSingleCondition(attributeName,
				type, value, sqlBuilder.GetParameterName(parameterNameString, null),
				new Lazy<IAttribute>(() => connection.GetSchemaInfo().
					GetAttribute(tableName, attributeName)), out parameter);
		}

		/// <summary>
		/// <para>
		/// Builds a condition that can be used inside a WHERE-clause, parameterized.
		/// This method builds things like '{0} = :Parameter''.
		/// </para>
		/// Method builds condition with regard to the null state of the Parameter.
		/// </summary>
		/// <param name="connection">
		/// The connection to get the SQL builder to build the condition.
		/// </param>
		/// <param name="type">
		/// Type of the given value parameter.
		/// If the <paramref name="type"/> is
		/// <see cref="DbDataType.LobClob"/> or
		/// <see cref="DbDataType.LobBlob"/> and
		/// <paramref name="value"/> is not <c>null</c>
		/// the method automatically adds a type cast for
		/// inserted <paramref name="value"/>.
		/// The cast type depends on the database kind. For example the type SQLXML
		/// in SQL Server is casted to XML type or the type
		/// NUMBER / Integer in Oracle is casted to INT.
		/// </param>
		/// <param name="value">The value to compare the attribute against.</param>
		/// <param name="tableName">
		/// The name of the table the given attribute is part of.
		/// </param>
		/// <param name="attributeName">The attribute name.</param>
		/// <param name="parameter">
		/// Instance of <see cref="DataParameter"/> to be filled in as an output.
		/// </param>
		/// <returns>The SQL condition string.</returns>
		/// <exception cref="IMException">
		/// If the specified attribute cannot be found in the schema.
		/// </exception>
		[DelegationMethodAttribute]
		public static string BuildSingleCondition([NotNull] this Connection connection,
			DbDataType type, object value, string tableName, [NotNull] string attributeName,
			out DataParameter parameter)
		{
			if (attributeName == null)
				throw new ArgumentNullException("attributeName");

			var sqlBuilder = Factory.GetInstance(connection).
				CreateSqlBuilder(connection);
			var parameterNameString = attributeName.ToLowerInvariant();
			return sqlBuilder.BuildSingleCondition(attributeName,
				type, value, sqlBuilder.GetParameterName(parameterNameString, null),
				new Lazy<IAttribute>(() => connection.GetSchemaInfo().
					GetAttribute(tableName, attributeName)), out parameter);
		}

		/// <summary>
		/// <para>
		/// Builds a condition that can be used inside a WHERE-clause, parameterized.
		/// This method builds things like '{0} = :Parameter''.
		/// </para>
		/// Method builds condition with regard to the null state of the Parameter.
		/// </summary>
		/// <param name="connection">
		/// The connection to get the SQL builder to build the condition.
		/// </param>
		/// <param name="selectName">
		/// Name to be used instead of the normal attribute name when selecting
		/// the attribute.
		/// </param>
		/// <param name="type">
		/// Type of the given value parameter.
		/// If the <paramref name="type"/> is
		/// <see cref="ParameterType.LobClob"/> or
		/// <see cref="ParameterType.LobBlob"/> and
		/// <paramref name="value"/> is not <c>null</c>
		/// the method automatically adds a type cast for
		/// inserted <paramref name="value"/>.
		/// The cast type depends on the database kind. For example the type SQLXML
		/// in SQL Server is casted to XML type or the type
		/// NUMBER / Integer in Oracle is casted to INT.
		/// </param>
		/// <param name="value">The value to compare the attribute against.</param>
		/// <param name="tableName">
		/// The name of the table the given attribute is part of.
		/// </param>
		/// <param name="attributeName">The attribute name.</param>
		/// <param name="parameter">
		/// Instance of <see cref="DataParameter"/> to be filled in as an output.
		/// </param>
		/// <returns>The SQL condition string.</returns>
		/// <exception cref="IMException">
		/// If the specified attribute cannot be found in the schema.
		/// </exception>
		[DelegationMethodAttribute]
		[Obsolete("ParameterType is obsolete, use DbDataType instead.")]
		public static string BuildSingleCondition([NotNull] this Connection connection,
			string selectName, ParameterType type, object value,
			string tableName, [NotNull] string attributeName, out DataParameter parameter)
		{
			// attributeName is not null-checked here, so a null name fails in ToLowerInvariant
			// with a NullReferenceException.
			var sqlBuilder = Factory.GetInstance(connection).CreateSqlBuilder(connection);
			var parameterNameString = attributeName.ToLowerInvariant();
			return sqlBuilder.BuildSingleCondition(selectName,
				type, value, sqlBuilder.GetParameterName(parameterNameString, null),
				new Lazy<IAttribute>(() => connection.GetSchemaInfo().
					GetAttribute(tableName, attributeName)), out parameter);
		}

		/// <summary>
		/// <para>
		/// Builds a condition that can be used inside a WHERE-clause, parameterized.
		/// This method builds things like '{0} = :Parameter''.
		/// </para>
		/// Method builds condition with regard to the null state of the Parameter.
		/// </summary>
		/// <param name="connection">
		/// The connection to get the SQL builder to build the condition.
		/// </param>
		/// <param name="selectName">
		/// Name to be used instead of the normal attribute name when selecting
		/// the attribute.
		/// </param>
		/// <param name="type">
		/// Type of the given value parameter.
		/// If the <paramref name="type"/> is
		/// <see cref="DbDataType.LobClob"/> or
		/// <see cref="DbDataType.LobBlob"/> and
		/// <paramref name="value"/> is not <c>null</c>
		/// the method automatically adds a type cast for
		/// inserted <paramref name="value"/>.
		/// The cast type depends on the database kind. For example the type SQLXML
		/// in SQL Server is casted to XML type or the type
		/// NUMBER / Integer in Oracle is casted to INT.
		/// </param>
		/// <param name="value">The value to compare the attribute against.</param>
		/// <param name="tableName">
		/// The name of the table the given attribute is part of.
		/// </param>
		/// <param name="attributeName">The attribute name.</param>
		/// <param name="parameter">
		/// Instance of <see cref="DataParameter"/> to be filled in as an output.
		/// </param>
		/// <returns>The SQL condition string.</returns>
		/// <exception cref="IMException">
		/// If the specified attribute cannot be found in the schema.
		/// </exception>
		[DelegationMethodAttribute]
		public static string BuildSingleCondition([NotNull] this Connection connection,
			string selectName, DbDataType type, object value,
			string tableName, [NotNull] string attributeName, out DataParameter parameter)
		{
			// attributeName is not null-checked here either, so a null name fails in
			// ToLowerInvariant.
			var sqlBuilder = Factory.GetInstance(connection).CreateSqlBuilder(connection);
			var parameterNameString = attributeName.ToLowerInvariant();
			return sqlBuilder.BuildSingleCondition(selectName,
				type, value, sqlBuilder.GetParameterName(parameterNameString, null),
				new Lazy<IAttribute>(() => connection.GetSchemaInfo().
					GetAttribute(tableName, attributeName)), out parameter);
		}

		/// <summary>
		/// <para>
		/// Builds a condition that can be used inside a WHERE-clause, parameterized.
		/// This method builds things like '{0} = :Parameter''.
		/// </para>
		/// Method builds condition with regard to the null state of the Parameter.
		/// </summary>
		/// <param name="connection">
		/// The connection to get the SQL builder to build the condition.
		/// </param>
		/// <param name="selectName">
		/// Name to be used instead of the normal attribute name when selecting
		/// the attribute.
		/// </param>
		/// <param name="type">
		/// Type of the given value parameter.
		/// If the <paramref name="type"/> is
		/// <see cref="ParameterType.LobClob"/> or
		/// <see cref="ParameterType.LobBlob"/> and
		/// <paramref name="value"/> is not <c>null</c>
		/// the method automatically adds a type cast for
		/// inserted <paramref name="value"/>.
		/// The cast type depends on the database kind. For example the type SQLXML
		/// in SQL Server is casted to XML type or the type
		/// NUMBER / Integer in Oracle is casted to INT.
		/// </param>
		/// <param name="value">The value to compare the attribute against.</param>
		/// <param name="parameterName">
		/// Name to be used instead of the normal parameter name when inserting
		/// the value.
		/// </param>
		/// <param name="tableName">
		/// The name of the table the given attribute is part of.
		/// </param>
		/// <param name="attributeName">The attribute name.</param>
		/// <param name="parameter">
		/// Instance of <see cref="DataParameter"/> to be filled in as an output.
		/// </param>
		/// <returns>The SQL condition string.</returns>
		/// <exception cref="IMException">
		/// If the specified attribute cannot be found in the schema.
		/// </exception>
		[DelegationMethodAttribute]
		[Obsolete("ParameterType is obsolete, use DbDataType instead.")]
		public static string BuildSingleCondition([NotNull] this Connection connection,
			string selectName, ParameterType type,
			object value, string parameterName,
			string tableName, string attributeName, out DataParameter parameter)
		{
			// Both parameterName and attributeName are passed through as given. Schema info is
			// fetched only if the lazy attribute is evaluated.
			var sqlBuilder = Factory.GetInstance(connection).CreateSqlBuilder(connection);
			return sqlBuilder.BuildSingleCondition(selectName,
				type, value, parameterName,
				new Lazy<IAttribute>(() => connection.GetSchemaInfo().
					GetAttribute(tableName, attributeName)), out parameter);
		}

		/// <summary>
		/// <para>
		/// Builds a condition that can be used inside a WHERE-clause, parameterized.
		/// This method builds things like '{0} = :Parameter''.
		/// </para>
		/// Method builds condition with regard to the null state of the Parameter.
		/// </summary>
		/// <param name="connection">
		/// The connection to get the SQL builder to build the condition.
		/// </param>
		/// <param name="selectName">
		/// Name to be used instead of the normal attribute name when selecting
		/// the attribute.
		/// </param>
		/// <param name="type">
		/// Type of the given value parameter.
		/// If the <paramref name="type"/> is
		/// <see cref="DbDataType.LobClob"/> or
		/// <see cref="DbDataType.LobBlob"/> and
		/// <paramref name="value"/> is not <c>null</c>
		/// the method automatically adds a type cast for
		/// inserted <paramref name="value"/>.
		/// The cast type depends on the database kind. For example the type SQLXML
		/// in SQL Server is casted to XML type or the type
		/// NUMBER / Integer in Oracle is casted to INT.
		/// </param>
		/// <param name="value">The value to compare the attribute against.</param>
		/// <param name="parameterName">
		/// Name to be used instead of the normal parameter name when inserting
		/// the value.
		/// </param>
		/// <param name="tableName">
		/// The name of the table the given attribute is part of.
		/// </param>
		/// <param name="attributeName">The attribute name.</param>
		/// <param name="parameter">
		/// Instance of <see cref="DataParameter"/> to be filled in as an output.
		/// </param>
		/// <returns>The SQL condition string.</returns>
		/// <exception cref="IMException">
		/// If the specified attribute cannot be found in the schema.
		/// </exception>
		[DelegationMethodAttribute]
		public static string BuildSingleCondition([NotNull] this Connection connection,
			string selectName, DbDataType type,
			object value, string parameterName,
			string tableName, string attributeName, out DataParameter parameter)
		{
			// Names are passed through as given. The attribute lookup waits until the builder
			// evaluates the lazy value.
			var sqlBuilder = Factory.GetInstance(connection).CreateSqlBuilder(connection);
			return sqlBuilder.BuildSingleCondition(selectName,
				type, value, parameterName,
				new Lazy<IAttribute>(() => connection.GetSchemaInfo().
					GetAttribute(tableName, attributeName)), out parameter);
		}

		#endregion

		#region Multi Conditions

		/// <summary>
		/// Builds multiple comma separated single shot SQL "IN" conditions.
		/// </summary>
		/// <param name="connection">
		/// The connection to get the SQL builder to build the condition.
		/// </param>
		/// <param name="values">The values to build the conditions for.</param>
		/// <param name="attribute">The attribute to compare the values against.</param>
		/// <returns>
		/// An IEnumerator instance with KeyValuePair's, where the key is the SQL condition
		/// and the value is a list of DataParameter's for the condition.
		/// </returns>
		/// <remarks>
		/// <para>
		/// Returns following string, where n is a natural number:
		/// {0} in (:Parameter_0_n, (:Parameter_1_n, ... (:Parameter_p_n)))
		/// </para>
		/// <para>
		/// Last parameter, in this case :Parameter_p_n, does not have the following comma
		/// character.
		/// </para>
		/// <para>
		/// The method iterates over the given values by a factor of one step, this means
		/// there is at least one database connection established per value set.
		/// This can be reduced to one connection per enumeration if using ADO.NET 2.0
		/// or higher.
		/// With newer versions of ADO.NET this method should not be used;
		/// use it's counterpart for newer versions.
		/// </para>
		/// </remarks>
		[DelegationMethodAttribute]
		public static IEnumerable<KeyValuePair<string, IList<DataParameter>>>
			BuildMultipleInConditionsEnumerable([NotNull] this Connection connection,
			IEnumerable values, [NotNull] Attribute attribute)
		{
			if (attribute == null)
				throw new ArgumentNullException("attribute");

			var sqlBuilder = Factory.GetInstance(connection).
				CreateSqlBuilder(connection);
			// The data type is read eagerly, so an attribute that cannot be resolved fails at call
			// time, before any conditions are enumerated.
			var dbDataType = attribute.IAttribute.DbDataType;
			var parameterNameString = attribute.Name.ToLowerInvariant();

			StringBuilder builder = new StringBuilder();
			// The condition uses the builder's rendering of the attribute name, not attribute.Name
			// itself. The lower-cased attribute.Name is still used for the parameter name.
			sqlBuilder.AppendAttributeName(builder, attribute.IAttribute);
			return sqlBuilder.BuildMultipleInConditionsEnumerable(builder.ToString(),
				dbDataType, values, sqlBuilder.GetParameterName(parameterNameString, null),
				new Lazy<IAttribute>(() => attribute.IAttribute));
		}

		/// <summary>
		/// Builds multiple comma separated single shot SQL "IN" conditions.
		/// </summary>
		/// <param name="connection">
		/// The connection to get the SQL builder to build the condition.
		/// </param>
		/// <param name="selectName">
		/// Name to be used instead of the normal attribute name when selecting
		/// the attribute.
		/// </param>
		/// <param name="values">The values to build the conditions for.</param>
		/// <param name="attribute">The attribute to compare the values against.</param>
		/// <returns>
		/// An IEnumerator instance with KeyValuePair's, where the key is the SQL condition
		/// and the value is a list of DataParameter's for the condition.
		/// </returns>
		/// <remarks>
		/// <para>
		/// Returns following string, where n is a natural number:
		/// {0} in (:Parameter_0_n, (:Parameter_1_n, ... (:Parameter_p_n)))
		/// </para>
		/// <para>
		/// Last parameter, in this case :Parameter_p_n, does not have the following comma
		/// character.
		/// </para>
		/// <para>
		/// The method iterates over the given values by a factor of one step, this means
		/// there is at least one database connection established per value set.
		/// This can be reduced to one connection per enumeration if using ADO.NET 2.0
		/// or higher.
		/// With newer versions of ADO.NET this method should not be used;
		/// use it's counterpart for newer versions.
		/// </para>
		/// </remarks>
		[DelegationMethodAttribute]
		public static IEnumerable<KeyValuePair<string, IList<DataParameter>>>
			BuildMultipleInConditionsEnumerable([NotNull] this Connection connection,
			string selectName, IEnumerable values, [NotNull] Attribute attribute)
		{
			if (attribute == null)
				throw new ArgumentNullException("attribute");

			var sqlBuilder = Factory.GetInstance(connection).
				CreateSqlBuilder(connection);
			var dbDataType = attribute.IAttribute.DbDataType;
			var parameterNameString = attribute.Name.ToLowerInvariant();
			// selectName is used verbatim as the compared expression, without AppendAttributeName.
			return sqlBuilder.BuildMultipleInConditionsEnumerable(selectName,
				dbDataType, values, sqlBuilder.GetParameterName(parameterNameString, null),
				new Lazy<IAttribute>(() => attribute.IAttribute));
		}

		/// <summary>
		/// Builds multiple comma separated single shot SQL "IN" conditions.
		/// </summary>
		/// <param name="connection">
		/// The connection to get the SQL builder to build the condition.
		/// </param>
		/// <param name="selectName">
		/// Name to be used instead of the normal attribute name when selecting
		/// the attribute.
		/// </param>
		/// <param name="values">The values to build the conditions for.</param>
		/// <param name="parameterName">
		/// Name to be used instead of the normal parameter name when inserting
		/// the value.
		/// </param>
		/// <param name="attribute">The attribute to compare the values against.</param>
		/// <returns>
		/// An IEnumerator instance with KeyValuePair's, where the key is the SQL condition
		/// and the value is a list of DataParameter's for the condition.
		/// </returns>
		/// <remarks>
		/// <para>
		/// Returns following string, where n is a natural number:
		/// {0} in (:Parameter_0_n, (:Parameter_1_n, ... (:Parameter_p_n)))
		/// </para>
		/// <para>
		/// Last parameter, in this case :Parameter_p_n, does not have the following comma
		/// character.
		/// </para>
		/// <para>
		/// The method iterates over the given values by a factor of one step, this means
		/// there is at least one database connection established per value set.
		/// This can be reduced to one connection per enumeration if using ADO.NET 2.0
		/// or higher.
		/// With newer versions of ADO.NET this method should not be used;
		/// use it's counterpart for newer versions.
		/// </para>
		/// </remarks>
		[DelegationMethodAttribute]
		public static IEnumerable<KeyValuePair<string, IList<DataParameter>>>
			BuildMultipleInConditionsEnumerable([NotNull] this Connection connection,
			string selectName, IEnumerable values,
			string parameterName, [NotNull] Attribute attribute)
		{
			if (attribute == null)
				throw new ArgumentNullException("attribute");

			var sqlBuilder = Factory.GetInstance(connection).
				CreateSqlBuilder(connection);
			var dbDataType = attribute.IAttribute.DbDataType;
			// parameterName is passed through unchanged, so the caller must supply it in the
			// builder's expected form.
			return sqlBuilder.BuildMultipleInConditionsEnumerable(selectName,
				dbDataType, values,
				parameterName, new Lazy<IAttribute>(() => attribute.IAttribute));
		}

		/// <summary>
		/// Builds multiple comma separated single shot SQL "IN" conditions.
		/// </summary>
		/// <param name="connection">
		/// The connection to get the SQL builder to build the condition.
		/// </param>
		/// <param name="type">
		/// Type of the given value parameter.
		/// If the <paramref name="type"/> is
		/// <see cref="ParameterType.LobClob"/> or
		/// <see cref="ParameterType.LobBlob"/> and
		/// <paramref name="values"/> is not <c>null</c>
		/// the method automatically adds a type cast for
		/// inserted <paramref name="values"/>.
		/// The cast type depends on the database kind. For example the type SQLXML
		/// in SQL Server is casted to XML type or the type
		/// NUMBER / Integer in Oracle is casted to INT.
		/// </param>
		/// <param name="values">The values to build the conditions for.</param>
		/// <param name="tableName">
		/// The name of the table the given attribute is part of.
		/// </param>
		/// <param name="attributeName">The attribute name.</param>
		/// <returns>
		/// An IEnumerator instance with KeyValuePair's, where the key is the SQL condition
		/// and the value is a list of DataParameter's for the condition.
		/// </returns>
		/// <remarks>
		/// <para>
		/// Returns following string, where n is a natural number:
		/// {0} in (:Parameter_0_n, (:Parameter_1_n, ... (:Parameter_p_n)))
		/// </para>
		/// <para>
		/// Last parameter, in this case :Parameter_p_n, does not have the following comma
		/// character.
		/// </para>
		/// <para>
		/// The method iterates over the given values by a factor of one step, this means
		/// there is at least one database connection established per value set.
		/// This can be reduced to one connection per enumeration if using ADO.NET 2.0
		/// or higher.
		/// With newer versions of ADO.NET this method should not be used;
		/// use it's counterpart for newer versions.
		/// </para>
		/// </remarks>
		[DelegationMethodAttribute]
		[Obsolete("ParameterType is obsolete, use DbDataType instead.")]
		public static IEnumerable<KeyValuePair<string, IList<DataParameter>>>
			BuildMultipleInConditionsEnumerable([NotNull] this Connection connection,
			ParameterType type, IEnumerable values, string tableName,
			[NotNull] string attributeName)
		{
			if (attributeName == null)
				throw new ArgumentNullException("attributeName");

			var sqlBuilder = Factory.GetInstance(connection).
				CreateSqlBuilder(connection);
			var parameterNameString = attributeName.ToLowerInvariant();
			// GetSchemaInfo runs now, at call time, so schema info is attached to the connection
			// even if the result is never enumerated. Only the attribute lookup itself is
			// deferred.
			return sqlBuilder.BuildMultipleInConditionsEnumerable(attributeName,
				type, values, sqlBuilder.GetParameterName(parameterNameString, null),
				GetLazyAttribute(connection.GetSchemaInfo(), tableName, attributeName));
		}

		/// <summary>
		/// Builds multiple comma separated single shot SQL "IN" conditions.
		/// </summary>
		/// <param name="connection">
		/// The connection to get the SQL builder to build the condition.
		/// </param>
		/// <param name="type">
		/// Type of the given value parameter.
		/// If the <paramref name="type"/> is
		/// <see cref="DbDataType.LobClob"/> or
		/// <see cref="DbDataType.LobBlob"/> and
		/// <paramref name="values"/> is not <c>null</c>
		/// the method automatically adds a type cast for
		/// inserted <paramref name="values"/>.
		/// The cast type depends on the database kind. For example the type SQLXML
		/// in SQL Server is casted to XML type or the type
		/// NUMBER / Integer in Oracle is casted to INT.
		/// </param>
		/// <param name="values">The values to build the conditions for.</param>
		/// <param name="tableName">
		/// The name of the table the given attribute is part of.
		/// </param>
		/// <param name="attributeName">The attribute name.</param>
		/// <returns>
		/// An IEnumerator instance with KeyValuePair's, where the key is the SQL condition
		/// and the value is a list of DataParameter's for the condition.
		/// </returns>
		/// <remarks>
		/// <para>
		/// Returns following string, where n is a natural number:
		/// {0} in (:Parameter_0_n, (:Parameter_1_n, ... (:Parameter_p_n)))
		/// </para>
		/// <para>
		/// Last parameter, in this case :Parameter_p_n, does not have the following comma
		/// character.
		/// </para>
		/// <para>
		/// The method iterates over the given values by a factor of one step, this means
		/// there is at least one database connection established per value set.
		/// This can be reduced to one connection per enumeration if using ADO.NET 2.0
		/// or higher.
		/// With newer versions of ADO.NET this method should not be used;
		/// use it's counterpart for newer versions.
		/// </para>
		/// </remarks>
		[DelegationMethodAttribute]
		public static IEnumerable<KeyValuePair<string, IList<DataParameter>>>
			BuildMultipleInConditionsEnumerable([NotNull] this Connection connection,
			DbDataType type, IEnumerable values, string tableName,
			[NotNull] string attributeName)
		{
			if (attributeName == null)
				throw new ArgumentNullException("attributeName");

			// Unlike the other table/attribute-name overloads, this one resolves the attribute
			// eagerly. An unknown table or attribute therefore fails here, at call time, not when
			// the condition is first evaluated. The Lazy below only wraps an attribute that is
			// already resolved.
			var attribute = connection.GetSchemaInfo().
				GetTable(tableName).GetAttribute(attributeName);
			var sqlBuilder = Factory.GetInstance(connection).CreateSqlBuilder(connection);
			var builder = new StringBuilder();
			// The column text comes from AppendAttributeName rather than the raw attributeName.
			// The ParameterType overload above passes attributeName as given, so the two overloads
			// can produce different SQL for the same attribute.
			sqlBuilder.AppendAttributeName(builder, attribute);
			var parameterNameString = attributeName.ToLowerInvariant();
			return sqlBuilder.BuildMultipleInConditionsEnumerable(builder.ToString(),
				type, values, sqlBuilder.GetParameterName(parameterNameString, null),
				new Lazy<IAttribute>(() => attribute));
		}

		/// <summary>
		/// Builds multiple comma separated single shot SQL "IN" conditions.
		/// </summary>
		/// <param name="connection">
		/// The connection to get the SQL builder to build the condition.
		/// </param>
		/// <param name="selectName">
		/// Name to be used instead of the normal attribute name when selecting
		/// the attribute.
		/// </param>
		/// <param name="type">
		/// Type of the given value parameter.
		/// If the <paramref name="type"/> is
		/// <see cref="ParameterType.LobClob"/> or
		/// <see cref="ParameterType.LobBlob"/> and
		/// <paramref name="values"/> is not <c>null</c>
		/// the method automatically adds a type cast for
		/// inserted <paramref name="values"/>.
		/// The cast type depends on the database kind. For example the type SQLXML
		/// in SQL Server is casted to XML type or the type
		/// NUMBER / Integer in Oracle is casted to INT.
		/// </param>
		/// <param name="values">The values to build the conditions for.</param>
		/// <param name="tableName">
		/// The name of the table the given attribute is part of.
		/// </param>
		/// <param name="attributeName">The attribute name.</param>
		/// <returns>
		/// An IEnumerator instance with KeyValuePair's, where the key is the SQL condition
		/// and the value is a list of DataParameter's for the condition.
		/// </returns>
		/// <remarks>
		/// <para>
		/// Returns following string, where n is a natural number:
		/// {0} in (:Parameter_0_n, (:Parameter_1_n, ... (:Parameter_p_n)))
		/// </para>
		/// <para>
		/// Last parameter, in this case :Parameter_p_n, does not have the following comma
		/// character.
		/// </para>
		/// <para>
		/// The method iterates over the given values by a factor of one step, this means
		/// there is at least one database connection established per value set.
		/// This can be reduced to one connection per enumeration if using ADO.NET 2.0
		/// or higher.
		/// With newer versions of ADO.NET this method should not be used;
		/// use it's counterpart for newer versions.
		/// </para>
		/// </remarks>
		[DelegationMethodAttribute]
		[Obsolete("ParameterType is obsolete, use DbDataType instead.")]
		public static IEnumerable<KeyValuePair<string, IList<DataParameter>>>
			BuildMultipleInConditionsEnumerable([NotNull] this Connection connection,
			string selectName, ParameterType type, IEnumerable values,
			string tableName, [NotNull]string attributeName)
		{
			if (attributeName == null)
				throw new ArgumentNullException("attributeName");

			var sqlBuilder = Factory.GetInstance(connection).
				CreateSqlBuilder(connection);
			var parameterNameString = attributeName.ToLowerInvariant();
			// Schema info is created and cached at call time. The table and attribute lookup waits
			// until the lazy value is read.
			return sqlBuilder.BuildMultipleInConditionsEnumerable(selectName,
				type, values, sqlBuilder.GetParameterName(parameterNameString, null),
				GetLazyAttribute(connection.GetSchemaInfo(), tableName, attributeName));
		}

		/// <summary>
		/// Builds multiple comma separated single shot SQL "IN" conditions.
		/// </summary>
		/// <param name="connection">
		/// The connection to get the SQL builder to build the condition.
		/// </param>
		/// <param name="selectName">
		/// Name to be used instead of the normal attribute name when selecting
		/// the attribute.
		/// </param>
		/// <param name="type">
		/// Type of the given value parameter.
		/// If the <paramref name="type"/> is
		/// <see cref="DbDataType.LobClob"/> or
		/// <see cref="DbDataType.LobBlob"/> and
		/// <paramref name="values"/> is not <c>null</c>
		/// the method automatically adds a type cast for
		/// inserted <paramref name="values"/>.
		/// The cast type depends on the database kind. For example the type SQLXML
		/// in SQL Server is casted to XML type or the type
		/// NUMBER / Integer in Oracle is casted to INT.
		/// </param>
		/// <param name="values">The values to build the conditions for.</param>
		/// <param name="tableName">
		/// The name of the table the given attribute is part of.
		/// </param>
		/// <param name="attributeName">The attribute name.</param>
		/// <returns>
		/// An IEnumerator instance with KeyValuePair's, where the key is the SQL condition
		/// and the value is a list of DataParameter's for the condition.
		/// </returns>
		/// <remarks>
		/// <para>
		/// Returns following string, where n is a natural number:
		/// {0} in (:Parameter_0_n, (:Parameter_1_n, ... (:Parameter_p_n)))
		/// </para>
		/// <para>
		/// Last parameter, in this case :Parameter_p_n, does not have the following comma
		/// character.
		/// </para>
		/// <para>
		/// The method iterates over the given values by a factor of one step, this means
		/// there is at least one database connection established per value set.
		/// This can be reduced to one connection per enumeration if using ADO.NET 2.0
		/// or higher.
		/// With newer versions of ADO.NET this method should not be used;
		/// use it's counterpart for newer versions.
		/// </para>
		/// </remarks>
		[DelegationMethodAttribute]
		public static IEnumerable<KeyValuePair<string, IList<DataParameter>>>
			BuildMultipleInConditionsEnumerable([NotNull] this Connection connection,
			string selectName, DbDataType type, IEnumerable values,
			string tableName, [NotNull]string attributeName)
		{
			if (attributeName == null)
				throw new ArgumentNullException("attributeName");

			var sqlBuilder = Factory.GetInstance(connection).
				CreateSqlBuilder(connection);
			var parameterNameString = attributeName.ToLowerInvariant();
			// Schema info is created and cached at call time. The table and attribute lookup waits
			// until the lazy value is read.
			return sqlBuilder.BuildMultipleInConditionsEnumerable(selectName,
				type, values, sqlBuilder.GetParameterName(parameterNameString, null),
				GetLazyAttribute(connection.GetSchemaInfo(), tableName, attributeName));
		}

		/// <summary>
		/// Builds multiple comma separated single shot SQL "IN" conditions.
		/// </summary>
		/// <param name="connection">
		/// The connection to get the SQL builder to build the condition.
		/// </param>
		/// <param name="selectName">
		/// Name to be used instead of the normal attribute name when selecting
		/// the attribute.
		/// </param>
		/// <param name="type">
		/// Type of the given value parameter.
		/// If the <paramref name="type"/> is
		/// <see cref="ParameterType.LobClob"/> or
		/// <see cref="ParameterType.LobBlob"/> and
		/// <paramref name="values"/> is not <c>null</c>
		/// the method automatically adds a type cast for
		/// inserted <paramref name="values"/>.
		/// The cast type depends on the database kind. For example the type SQLXML
		/// in SQL Server is casted to XML type or the type
		/// NUMBER / Integer in Oracle is casted to INT.
		/// </param>
		/// <param name="values">The values to build the conditions for.</param>
		/// <param name="parameterName">
		/// Name to be used instead of the normal parameter name when inserting
		/// the value.
		/// </param>
		/// <param name="tableName">
		/// The name of the table the given attribute is part of.
		/// </param>
		/// <param name="attributeName">The attribute name.</param>
		/// <returns>
		/// An IEnumerator instance with KeyValuePair's, where the key is the SQL condition
		/// and the value is a list of DataParameter's for the condition.
		/// </returns>
		/// <remarks>
		/// <para>
		/// Returns following string, where n is a natural number:
		/// {0} in (:Parameter_0_n, (:Parameter_1_n, ... (:Parameter_p_n)))
		/// </para>
		/// <para>
		/// Last parameter, in this case :Parameter_p_n, does not have the following comma
		/// character.
		/// </para>
		/// <para>
		/// The method iterates over the given values by a factor of one step, this means
		/// there is at least one database connection established per value set.
		/// This can be reduced to one connection per enumeration if using ADO.NET 2.0
		/// or higher.
		/// With newer versions of ADO.NET this method should not be used;
		/// use it's counterpart for newer versions.
		/// </para>
		/// </remarks>
		[DelegationMethodAttribute]
		[Obsolete("ParameterType is obsolete, use DbDataType instead.")]
		public static IEnumerable<KeyValuePair<string, IList<DataParameter>>>
			BuildMultipleInConditionsEnumerable([NotNull] this Connection connection,
			string selectName, ParameterType type, IEnumerable values,
			string parameterName, string tableName, string attributeName)
		{
			var sqlBuilder = Factory.GetInstance(connection).
				CreateSqlBuilder(connection);
			// Neither name is null-checked or normalised here. Schema info is still fetched
			// eagerly for the lazy attribute.
			return sqlBuilder.BuildMultipleInConditionsEnumerable(
				selectName, type, values, parameterName,
				GetLazyAttribute(connection.GetSchemaInfo(), tableName, attributeName));
		}

		/// <summary>
		/// Builds multiple comma separated single shot SQL "IN" conditions.
		/// </summary>
		/// <param name="connection">
		/// The connection to get the SQL builder to build the condition.
		/// </param>
		/// <param name="selectName">
		/// Name to be used instead of the normal attribute name when selecting
		/// the attribute.
		/// </param>
		/// <param name="type">
		/// Type of the given value parameter.
		/// If the <paramref name="type"/> is
		/// <see cref="DbDataType.LobClob"/> or
		/// <see cref="DbDataType.LobBlob"/> and
		/// <paramref name="values"/> is not <c>null</c>
		/// the method automatically adds a type cast for
		/// inserted <paramref name="values"/>.
		/// The cast type depends on the database kind. For example the type SQLXML
		/// in SQL Server is casted to XML type or the type
		/// NUMBER / Integer in Oracle is casted to INT.
		/// </param>
		/// <param name="values">The values to build the conditions for.</param>
		/// <param name="parameterName">
		/// Name to be used instead of the normal parameter name when inserting
		/// the value.
		/// </param>
		/// <param name="tableName">
		/// The name of the table the given attribute is part of.
		/// </param>
		/// <param name="attributeName">The attribute name.</param>
		/// <returns>
		/// An IEnumerator instance with KeyValuePair's, where the key is the SQL condition
		/// and the value is a list of DataParameter's for the condition.
		/// </returns>
		/// <remarks>
		/// <para>
		/// Returns following string, where n is a natural number:
		/// {0} in (:Parameter_0_n, (:Parameter_1_n, ... (:Parameter_p_n)))
		/// </para>
		/// <para>
		/// Last parameter, in this case :Parameter_p_n, does not have the following comma
		/// character.
		/// </para>
		/// <para>
		/// The method iterates over the given values by a factor of one step, this means
		/// there is at least one database connection established per value set.
		/// This can be reduced to one connection per enumeration if using ADO.NET 2.0
		/// or higher.
		/// With newer versions of ADO.NET this method should not be used;
		/// use it's counterpart for newer versions.
		/// </para>
		/// </remarks>
		[DelegationMethodAttribute]
		public static IEnumerable<KeyValuePair<string, IList<DataParameter>>>
			BuildMultipleInConditionsEnumerable([NotNull] this Connection connection,
			string selectName, DbDataType type, IEnumerable values,
			string parameterName, string tableName, string attributeName)
		{
			var sqlBuilder = Factory.GetInstance(connection).
				CreateSqlBuilder(connection);
			// Neither name is null-checked or normalised here. Schema info is still fetched
			// eagerly for the lazy attribute.
			return sqlBuilder.BuildMultipleInConditionsEnumerable(
				selectName, type, values, parameterName,
				GetLazyAttribute(connection.GetSchemaInfo(), tableName, attributeName));
		}

		#endregion

		#endregion

		/// <summary>
		/// Key used to attach the SchemaInfo to the Connection attached data container.
		/// </summary>
		[NotNull] private static readonly object SchemaInfoKey = new object();

		/// <summary>
		/// Key used to attach the AttributeValidator to the Connection attached data container.
		/// </summary>
		[NotNull] private static readonly object AttributeValidatorKey = new object();
	}
}
