namespace Autodesk.Map.IM.Data.DAL
{
    using JetBrains.Annotations;

    using Autodesk.Map.IM.Data.DAL.Schema;
    using Autodesk.Map.IM.Data.Provider;

    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Schema information retrieval and manipulation methods.
    /// </summary>
    public interface ISchemaInfo
    {
        /// <summary>
        /// Gets the table with the specified name.
        /// </summary>
        /// <param name="name">The name of the table.</param>
        ITable GetTable(string name);

        /// <summary>
        /// Tries to get the table with the specified name.
        /// </summary>
        /// <param name="name">The name of the table.</param>
        /// <param name="table">The table found, if any.</param>
        /// <returns>True if the table was found.</returns>
        bool TryGetTable(string name, out ITable table);

        /// <summary>
        /// Checks whether the specified table name is valid on the database.
        /// </summary>
        /// <param name="tableName">The table name to check.</param>
        bool TableNameIsValidOnDb(string tableName);

        /// <summary>
        /// Gets all tables.
        /// </summary>
        IEnumerable<ITable> GetAllTables();

        /// <summary>
        /// Gets all views.
        /// </summary>
        IEnumerable<ITable> GetAllViews();

        /// <summary>
        /// Creates a virtual table describing the result of the specified reader.
        /// </summary>
        /// <param name="reader">The reader to describe.</param>
        ITable CreateVirtualTableFor(DataReader reader);

        /// <summary>
        /// Creates an attribute description.
        /// </summary>
        /// <param name="name">The name of the attribute.</param>
        /// <param name="nullable">Whether the attribute is nullable.</param>
        /// <param name="dataType">The data type of the attribute.</param>
        /// <param name="precision">The precision, if any.</param>
        /// <param name="scale">The scale, if any.</param>
        /// <param name="size">The size, if any.</param>
        /// <param name="defaultValue">The default value.</param>
        IAttribute CreateAttribute(string name, bool nullable, DataType dataType, int? precision, int? scale, int? size, object defaultValue);

        /// <summary>
        /// Creates an attribute description with a database dependent default expression.
        /// </summary>
        /// <param name="name">The name of the attribute.</param>
        /// <param name="nullable">Whether the attribute is nullable.</param>
        /// <param name="dataType">The data type of the attribute.</param>
        /// <param name="precision">The precision, if any.</param>
        /// <param name="scale">The scale, if any.</param>
        /// <param name="size">The size, if any.</param>
        /// <param name="defaultExpression">The default expression.</param>
        IAttribute CreateAttributeDatabaseDependent(string name, bool nullable, DataType dataType, int? precision, int? scale, int? size, string defaultExpression);

        /// <summary>
        /// Creates a table.
        /// </summary>
        /// <param name="name">The name of the table.</param>
        /// <param name="attributes">The attributes of the table.</param>
        /// <param name="primaryKeyName">The name of the primary key.</param>
        /// <param name="primaryKeyAttributes">The attributes of the primary key.</param>
        /// <param name="uniqueConstraints">The unique constraints by name.</param>
        ITable CreateTable(string name, IList<IAttribute> attributes, string primaryKeyName, ICollection<IAttribute> primaryKeyAttributes, IEnumerable<KeyValuePair<string, IList<IAttribute>>> uniqueConstraints);

        /// <summary>
        /// Creates a temporary table.
        /// </summary>
        /// <param name="name">The name of the table.</param>
        /// <param name="attributes">The attributes of the table.</param>
        /// <param name="primaryKeyName">The name of the primary key.</param>
        /// <param name="primaryKeyAttributes">The attributes of the primary key.</param>
        /// <param name="uniqueConstraints">The unique constraints by name.</param>
        ITable CreateTemporaryTable(string name, IList<IAttribute> attributes, string primaryKeyName, ICollection<IAttribute> primaryKeyAttributes, IEnumerable<KeyValuePair<string, IList<IAttribute>>> uniqueConstraints);

        /// <summary>
        /// Creates a view.
        /// </summary>
        /// <param name="name">The name of the view.</param>
        /// <param name="attributes">The attributes of the view.</param>
        /// <param name="constraintAttributes">The constraint attribute pairs.</param>
        [NotNull]
        ITable CreateView([NotNull] string name, [NotNull] IList<IAttribute> attributes, [NotNull] ICollection<KeyValuePair<IAttribute, IAttribute>> constraintAttributes);

        /// <summary>
        /// Creates a view.
        /// </summary>
        /// <param name="name">The name of the view.</param>
        /// <param name="attributes">The attributes of the view.</param>
        /// <param name="constraintAttributes">The constraint attribute pairs.</param>
        /// <param name="replace">Whether an existing view is replaced.</param>
        [NotNull]
        ITable CreateView([NotNull] string name, [NotNull] IList<IAttribute> attributes, [NotNull] ICollection<KeyValuePair<IAttribute, IAttribute>> constraintAttributes, bool replace);

        /// <summary>
        /// Creates a view.
        /// </summary>
        /// <param name="name">The name of the view.</param>
        /// <param name="viewDefinition">The definition of the view.</param>
        [NotNull]
        ITable CreateView([NotNull] string name, [NotNull] string viewDefinition);

        /// <summary>
        /// Creates a view.
        /// </summary>
        /// <param name="name">The name of the view.</param>
        /// <param name="viewDefinition">The definition of the view.</param>
        /// <param name="replace">Whether an existing view is replaced.</param>
        [NotNull]
        ITable CreateView([NotNull] string name, [NotNull] string viewDefinition, bool replace);

        /// <summary>
        /// Gets a server time stamp of the specified type.
        /// </summary>
        /// <param name="type">The type of the time stamp.</param>
        IServerTimeStamp GetServerTimeStamp(TimeStampType type);

        /// <summary>
        /// Analyzes the schema.
        /// </summary>
        void Analyze();

        /// <summary>
        /// Vacuums the schema.
        /// </summary>
        void Vacuum();

        /// <summary>
        /// Gets the database version.
        /// </summary>
        [Obsolete("Moved to IDatabaseInfo.", true)]
        IDatabaseVersion GetDatabaseVersion();

        /// <summary>
        /// Gets the default length unit of attributes.
        /// </summary>
        AttributeLengthUnit GetDefaultAttributeLengthUnit();

        /// <summary>
        /// Prefetches the schema information of the specified tables.
        /// </summary>
        /// <param name="tableNames">The names of the tables.</param>
        void PreFetch([NotNull] ICollection<string> tableNames);
    }
}
