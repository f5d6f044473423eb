/*
 * Describes a database table, view or synonym as the data model works with it through the
 * provider. It exposes schema facts (columns, keys, unique constraints, indexes, view and synonym
 * links) and the row operations run against it. Most row methods address rows through a condition
 * string plus a collection of DataParameter values, and they return a long. Columns are passed as
 * IAttribute values taken from this table.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Provider.Common;

namespace Autodesk.Map.IM.Data.DAL.Schema
{
    /// <summary>
    /// A table (or view, synonym) of the database as the provider reads it from the schema,
    /// with the row operations the data model runs on it.
    /// </summary>
    public interface ITable
    {
        Connection Connection { get; }

        string Owner { get; }

        string Name { get; }

        string PrimaryKeyName { get; }

        string ViewDefinition { get; }

        bool IsTemporary { get; }

        bool IsVirtual { get; }

        bool IsView { get; }

        bool IsSynonym { get; }

        bool IsSystemTable { get; }

        IList<IAttribute> Attributes { get; }

        /// <summary>
        /// GetAttribute and TryGetAttribute look up the same thing; the Try form reports a missing
        /// column through its bool result instead.
        /// </summary>
        IAttribute GetAttribute(string name);

        bool TryGetAttribute(string name, out IAttribute attribute);

        /// <summary>
        /// A list, so the key's columns keep their order.
        /// </summary>
        IList<IAttribute> PrimaryKey { get; }

        /// <summary>
        /// Each pair is a constraint name with its ordered columns; a table can have several.
        /// </summary>
        IEnumerable<KeyValuePair<string, IList<IAttribute>>> UniqueConstraints { get; }

        ICollection<ITable> ViewTargets { get; }

        ICollection<ITable> DependentViewsAndSynonyms { get; }

        ITable SynonymTarget { get; }

        /// <summary>
        /// Compare with AddIndex below, which takes a name, a unique flag and the columns.
        /// </summary>
        IEnumerable<IIndex> Indexes { get; }

        IAttribute GetRowIdPseudoAttribute();

        void AddAttribute(IAttribute attribute);

        void Analyze();

        void Drop(bool force);

        void AddAttributes(ICollection<IAttribute> attributes);

        void ChangePrimaryKey(string primaryKeyName, IList<IAttribute> primaryKey);

        void DropUniqueConstraint(string name);

        void AddUniqueConstraint(string constraintName, IList<IAttribute> attributes);

        void AddIndex(string indexName, bool unique, IEnumerable<IAttribute> attributes);

        bool SupportsInsertAndReturn { get; }

        /// <summary>
        /// attributes and values are parallel arrays, one value per column; returning names the
        /// columns whose stored values come back through returnedValues.
        /// </summary>
        long InsertAndReturn(IAttribute[] attributes, object[] values, IAttribute[] returning, out object[] returnedValues);

        /// <summary>
        /// values holds one object[] per row, each laid out like attributes; returnedValues holds
        /// one array per row in the same way.
        /// </summary>
        long InsertBulkAndReturn(IAttribute[] attributes, object[][] values, IAttribute[] returning, out object[][] returnedValues);

        /// <summary>
        /// The IInsertCommand returned here is what the Insert and InsertBulk overloads below
        /// accept as insertCmd.
        /// </summary>
        IInsertCommand PrepareInsert();

        long Insert(IAttribute[] attributes, object[] values);

        long Insert(IAttribute[] attributes, object[] values, IInsertCommand insertCmd);

        long InsertBulk(IAttribute[] attributes, object[][] values);

        long InsertBulk(IAttribute[] attributes, object[][] values, IInsertCommand insertCmd);

        /// <summary>
        /// The new values are given per column as for inserts; condition and parameters pick the
        /// rows.
        /// </summary>
        long Update(IAttribute[] attributes, object[] values, string condition, ICollection<DataParameter> parameters);

        long UpdateBulk(IAttribute[] attributes, object[][] values, string condition, ICollection<DataParameter> parameters);

        long Delete(string condition, ICollection<DataParameter> parameters);

        long DeleteBulk(string condition, ICollection<DataParameter> parameters);

        void Truncate();

        long Count(string condition, ICollection<DataParameter> parameters);

        /// <summary>
        /// Each pair names a column and the .NET type its value is asked for; each object[] in the
        /// result is one row in the order of the pairs.
        /// </summary>
        IEnumerable<object[]> Select(KeyValuePair<IAttribute, Type>[] attributes, string condition, ICollection<DataParameter> parameters);

        IEnumerable<object[]> Select(KeyValuePair<IAttribute, Type>[] attributes, string condition, ICollection<DataParameter> parameters, string orderBy);

        /// <summary>
        /// These overloads add an order-by text and a CommandRewriter.OptimizationLevel to the
        /// basic select.
        /// </summary>
        IEnumerable<object[]> Select(KeyValuePair<IAttribute, Type>[] attributes, string condition, ICollection<DataParameter> parameters, CommandRewriter.OptimizationLevel level);

        IEnumerable<object[]> Select(KeyValuePair<IAttribute, Type>[] attributes, string condition, ICollection<DataParameter> parameters, string orderBy, CommandRewriter.OptimizationLevel level);

        long GetNextID(string columnName, Connection.UseIDGreaterThan10000 idGreater);

        /// <summary>
        /// Takes explicit bounds and an alternate value, where the other overload takes a
        /// Connection.UseIDGreaterThan10000 setting.
        /// </summary>
        long GetNextID(string columnName, long lowerBound, long upperBound, long alternate);

        /// <summary>
        /// The srid is nullable, so a geometry column can be set to have none.
        /// </summary>
        void UpdateSridForGeom(long? srid);
    }
}
