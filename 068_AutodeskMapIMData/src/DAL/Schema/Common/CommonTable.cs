/*
 * Defines an abstract base for a table on a database connection. Derived classes supply the schema
 * details (name, owner, attributes, keys, constraints, indexes, view and synonym links), and this
 * class builds the row operations on top of them. Insert, update and delete first ask the
 * connection's factory for a command that can handle this table and hand the work to it if it can.
 * Otherwise they build SQL with a SQL builder from the DAL factory, convert each value through
 * that builder, run a Command, and set this table's Name on any DatabaseException that implements
 * IHasTableName before rethrowing it. Select returns a lazy SelectResult whose enumerator runs the
 * query on the first MoveNext. GetNextID finds a free key by querying the highest value in a range
 * of ids.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Provider.Common;
using JetBrains.Annotations;
namespace Autodesk.Map.IM.Data.DAL.Schema.Common
{
    /// <summary>
    /// The schema-related ITable members are implemented explicitly and forward to protected
    /// abstract methods named ...ForExplicitImplementation, so callers reach them only through an
    /// ITable reference. Every operation uses the one connection passed to the constructor.
    /// </summary>
    public abstract class CommonTable : ITable, IComparable<ITable>
    {
        public abstract string Owner
        {
            get;
        }
        public abstract string Name
        {
            get;
        }

        public abstract string PrimaryKeyName
        {
            get;
        }

        /// <summary>
        /// A null value means the table is not a view; IsView tests only for null, so an empty
        /// string still counts as a view.
        /// </summary>
        public abstract string ViewDefinition
        {
            get;
        }

        public abstract bool IsTemporary
        {
            get;
        }

        /// <summary>
        /// When true, Insert, InsertBulk, Update, UpdateBulk, Delete, DeleteBulk, Truncate and
        /// Count throw InvalidOperationException before doing anything; Select and GetNextID do not
        /// check it.
        /// </summary>
        public abstract bool IsVirtual
        {
            get;
        }

        public virtual bool IsView
        {
            get
            {
                return ViewDefinition != null;
            }
        }

        /// <summary>
        /// Goes through the explicit ITable.SynonymTarget, which ends in
        /// GetSynonymTargetForExplicitImplementation, so the derived class decides what counts as a
        /// synonym.
        /// </summary>
        public virtual bool IsSynonym
        {
            get
            {
                return ((ITable)this).SynonymTarget != null;
            }
        }

        /// <summary>
        /// Wraps the single attribute in a one-element array and forwards it to AddAttributes, so
        /// derived classes implement only the collection form; null is rejected here before it
        /// reaches them.
        /// </summary>
        [DelegationMethod]
        public virtual void AddAttribute(IAttribute attribute)
        {
            if (attribute == null)
            {
                throw new System.ArgumentNullException("attribute");
            }

            AddAttributes(new[] { attribute });
        }

        /// <summary>
        /// Structural changes (analyze, drop, columns, keys, constraints, indexes) are left
        /// entirely to derived classes.
        /// </summary>
        public abstract void Analyze();

        public abstract void Drop(bool force);

        public abstract void AddAttributes(ICollection<IAttribute> attributes);

        public abstract void ChangePrimaryKey(string primaryKeyName, IList<IAttribute> primaryKey);

        public abstract void DropUniqueConstraint(string name);

        public abstract void AddUniqueConstraint(string constraintName, IList<IAttribute> attributes);

        public abstract void AddIndex(string indexName, bool unique, IEnumerable<IAttribute> attributes);

        /// <summary>
        /// Callers can check this before calling InsertAndReturn or InsertBulkAndReturn, which both
        /// throw NotSupportedException at this level.
        /// </summary>
        public virtual bool SupportsInsertAndReturn
        {
            get
            {
                return false;
            }
        }

        public virtual long InsertAndReturn(IAttribute[] attributes, object[] values, IAttribute[] returning, out object[] returnedValues)
        {
            throw new System.NotSupportedException();
        }

        public virtual long InsertBulkAndReturn(IAttribute[] attributes, object[][] values, IAttribute[] returning, out object[][] returnedValues)
        {
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Creates an insert command from the connection's factory and prepares it only if that
        /// command reports it can handle this table; null tells Insert and InsertBulk to fall back
        /// to generic SQL. A returned command belongs to the caller, who can pass it to several
        /// Insert calls.
        /// </summary>
        [CanBeNull]
        public virtual IInsertCommand PrepareInsert()
        {
            var cmd = Connection.Identifier.Factory.CreateInsertCommand(Connection);
            if (cmd.CanExecute(this))
            {
                cmd.PrepareInsert(this);
                return cmd;
            }

            return null;
        }

        /// <summary>
        /// Passes no prepared command, so Insert prepares one, or falls back to SQL, and cleans it
        /// up within this one call.
        /// </summary>
        public virtual long Insert(IAttribute[] attributes, object[] values)
        {
            return Insert(attributes, values, null);
        }

        /// <summary>
        /// Returns whatever the provider command's Execute returns or, on the SQL path, the
        /// ExecuteNonQuery result for a single-row insert.
        /// </summary>
        public virtual long Insert(IAttribute[] attributes, object[] values, [CanBeNull] IInsertCommand insertCmd)
        {
            if (IsVirtual)
            {
                throw new System.InvalidOperationException();
            }

            // The finally block disposes cmd only when it was created here (insertCmd was null),
            // so a caller-supplied command stays usable for later calls.
            var cmd = insertCmd ?? PrepareInsert();
            try
            {
                // The argument checks below guard only the generic SQL path; a provider command
                // receives attributes and values exactly as given.
                if (cmd != null)
                {
                    return cmd.Execute(this, attributes, values);
                }

                if (attributes == null)
                {
                    throw new System.ArgumentNullException("attributes");
                }

                if (values == null)
                {
                    throw new System.ArgumentNullException("values");
                }

                // attributes and values are parallel arrays: values[i] is bound to attributes[i],
                // so three attributes need exactly three values, and an empty attribute list is
                // rejected.
                var fieldCount = attributes.Length;
                if (fieldCount == 0)
                {
                    throw new System.ArgumentOutOfRangeException("attributes");
                }

                if (values.Length != fieldCount)
                {
                    throw new System.ArgumentOutOfRangeException("values");
                }

                DataParameter[] parameters;
                var sqlBuilder = DAL.Factory.GetInstance(Connection).CreateSqlBuilder(Connection);
                // The builder returns the insert SQL and its parameters through the out argument;
                // the loop below assumes parameters[i] belongs to attributes[i]. Null is passed
                // where Update passes the set of names already in use.
                var sql = sqlBuilder.BuildInsertCommand(this, attributes, null, out parameters);
                for (var i = 0; i < fieldCount; i++)
                {
                    var parameter = parameters[i];
                    var attribute = attributes[i];
                    // The value is converted for the column's DbDataType; the attribute is wrapped
                    // in a Lazy so the builder resolves it only if it needs it. attribute is
                    // declared inside the loop, so each lambda captures its own column.
                    parameter.Value = sqlBuilder.GetParameterBindingValue(values[i], attribute.DbDataType, new Autodesk.Map.IM.Tools.Delegates.Lazy<IAttribute>(() => attribute));
                }

                using (var command = new Command(sql, Connection))
                {
                    if (parameters != null)
                    {
                        command.Parameters.AddRange(parameters);
                    }

                    try
                    {
                        return command.ExecuteNonQuery();
                    }
                    catch (DatabaseException ex)
                    {
                        // Exceptions that can carry a table name get this table's Name, and the
                        // bare throw rethrows the same exception with its stack trace intact.
                        var hasTable = ex as IHasTableName;
                        if (hasTable != null)
                        {
                            hasTable.TableName = Name;
                        }

                        throw;
                    }
                }
            }
            finally
            {
                if (insertCmd == null && cmd != null)
                {
                    cmd.Dispose();
                }
            }
        }

        public virtual long InsertBulk(IAttribute[] attributes, object[][] values)
        {
            return InsertBulk(attributes, values, null);
        }

        /// <summary>
        /// values is column-major: values[i] holds every record's value for attributes[i]. Two
        /// attributes and three rows give values = {{a1,a2,a3},{b1,b2,b3}} and a recordCount of 3.
        /// Disposal of the command follows the same rule as in Insert.
        /// </summary>
        public virtual long InsertBulk(IAttribute[] attributes, object[][] values, [CanBeNull] IInsertCommand insertCmd)
        {
            if (IsVirtual)
            {
                throw new System.InvalidOperationException();
            }

            var cmd = insertCmd ?? PrepareInsert();
            try
            {
                if (cmd != null)
                {
                    return cmd.ExecuteBulk(this, attributes, values);
                }

                if (attributes == null)
                {
                    throw new System.ArgumentNullException("attributes");
                }

                if (values == null)
                {
                    throw new System.ArgumentNullException("values");
                }

                var fieldCount = attributes.Length;
                if (fieldCount == 0)
                {
                    throw new System.ArgumentOutOfRangeException("attributes");
                }

                if (values.Length != fieldCount)
                {
                    throw new System.ArgumentOutOfRangeException("values");
                }

                // The record count comes from the first column, and every other column must have
                // the same length; in the example above a second column of length 2 would throw.
                var recordCount = values[0].Length;
                for (var i = 1; i < values.Length; i++)
                {
                    if (values[i].Length != recordCount)
                    {
                        throw new System.ArgumentOutOfRangeException("values");
                    }
                }

                DataParameter[] parameters;
                var sqlBuilder = DAL.Factory.GetInstance(Connection).CreateSqlBuilder(Connection);
                var sql = sqlBuilder.BuildInsertCommand(this, attributes, null, out parameters);
                for (var i = 0; i < fieldCount; i++)
                {
                    var parameter = parameters[i];
                    var attribute = attributes[i];
                    var valueSet = values[i];
                    // Each parameter's Value becomes an object array of recordCount converted
                    // values, and ExecuteArray receives recordCount as the number of entries in
                    // those arrays.
                    var bindingValues = new object[recordCount];
                    for (var j = 0; j < recordCount; j++)
                    {
                        bindingValues[j] = sqlBuilder.GetParameterBindingValue(valueSet[j], attribute.DbDataType, new Autodesk.Map.IM.Tools.Delegates.Lazy<IAttribute>(() => attribute));
                    }

                    parameter.Value = bindingValues;
                }

                using (var command = new Command(sql, Connection))
                {
                    if (parameters != null)
                    {
                        command.Parameters.AddRange(parameters);
                    }

                    try
                    {
                        return command.ExecuteArray(recordCount);
                    }
                    catch (DatabaseException ex)
                    {
                        var hasTable = ex as IHasTableName;
                        if (hasTable != null)
                        {
                            hasTable.TableName = Name;
                        }

                        throw;
                    }
                }
            }
            finally
            {
                if (insertCmd == null && cmd != null)
                {
                    cmd.Dispose();
                }
            }
        }

        /// <summary>
        /// Builds "update ... set ..." from the builder and appends " where " plus the condition.
        /// With a null or empty condition no where clause is added, so every row is updated, and
        /// any parameters passed are then ignored. Returns the ExecuteNonQuery result, or the
        /// provider command's result when one handles this table.
        /// </summary>
        public virtual long Update(IAttribute[] attributes, object[] values, string condition, ICollection<DataParameter> parameters)
        {
            if (IsVirtual)
            {
                throw new System.InvalidOperationException();
            }

            var cmd = Connection.Identifier.Factory.CreateUpdateCommand(Connection);
            if (cmd.CanExecute(this))
            {
                return cmd.Execute(this, attributes, values, condition, parameters);
            }

            if (attributes == null)
            {
                throw new System.ArgumentNullException("attributes");
            }

            if (values == null)
            {
                throw new System.ArgumentNullException("values");
            }

            var fieldCount = attributes.Length;
            if (fieldCount == 0)
            {
                throw new System.ArgumentOutOfRangeException("attributes");
            }

            if (values.Length != fieldCount)
            {
                throw new System.ArgumentOutOfRangeException("values");
            }

            // The field parameters and the caller's condition parameters go into one command, so
            // the names the condition already uses are collected, ignoring case, and passed to
            // BuildUpdateCommand. The set stays null when there is no condition or no parameters.
            Autodesk.Map.IM.Collections.Generic.HashSet<string> used = null;
            if (!string.IsNullOrEmpty(condition) && parameters != null)
            {
                used = new Autodesk.Map.IM.Collections.Generic.HashSet<string>(parameters.Count, StringComparer.OrdinalIgnoreCase);
                foreach (var parameter in parameters)
                {
                    used.Put(parameter.ParameterName);
                }
            }

            DataParameter[] fieldParameters;
            var sqlBuilder = DAL.Factory.GetInstance(Connection).CreateSqlBuilder(Connection);
            var sqlBuilder1 = new StringBuilder();
            sqlBuilder1.Append(sqlBuilder.BuildUpdateCommand(this, attributes, used, out fieldParameters));
            for (var i = 0; i < fieldCount; i++)
            {
                var fieldParameter = fieldParameters[i];
                var attribute = attributes[i];
                fieldParameter.Value = sqlBuilder.GetParameterBindingValue(values[i], attribute.DbDataType, new Autodesk.Map.IM.Tools.Delegates.Lazy<IAttribute>(() => attribute));
            }

            // The field parameters come first and the condition parameters follow; condition
            // parameters are added only when a where clause was written.
            var allParameters = new List<DataParameter>(fieldParameters);
            if (!string.IsNullOrEmpty(condition))
            {
                sqlBuilder1.Append(" where ");
                sqlBuilder1.Append(condition);
                if (parameters != null)
                {
                    allParameters.AddRange(parameters);
                }
            }

            using (var command = new Command(sqlBuilder1.ToString(), Connection))
            {
                command.Parameters.AddRange(allParameters);
                try
                {
                    return command.ExecuteNonQuery();
                }
                catch (DatabaseException ex)
                {
                    var hasTable = ex as IHasTableName;
                    if (hasTable != null)
                    {
                        hasTable.TableName = Name;
                    }

                    throw;
                }
            }
        }

        /// <summary>
        /// Each row of the batch is an update of its own: record j uses element j of every field
        /// array and of every condition parameter array. To set one column for two rows, use values
        /// = {{10,20}} and an id parameter whose Value is {1,2}, giving a recordCount of 2.
        /// </summary>
        public virtual long UpdateBulk(IAttribute[] attributes, object[][] values, string condition, ICollection<DataParameter> parameters)
        {
            if (IsVirtual)
            {
                throw new System.InvalidOperationException();
            }

            var cmd = Connection.Identifier.Factory.CreateUpdateCommand(Connection);
            if (cmd.CanExecute(this))
            {
                return cmd.ExecuteBulk(this, attributes, values, condition, parameters);
            }

            if (attributes == null)
            {
                throw new System.ArgumentNullException("attributes");
            }

            if (values == null)
            {
                throw new System.ArgumentNullException("values");
            }

            // Unlike Update, both a condition and at least one condition parameter are required
            // here.
            if (condition == null)
            {
                throw new System.ArgumentNullException("condition");
            }

            if (parameters == null)
            {
                throw new System.ArgumentNullException("parameters");
            }

            var fieldCount = attributes.Length;
            if (fieldCount == 0)
            {
                throw new System.ArgumentOutOfRangeException("attributes");
            }

            if (values.Length != fieldCount)
            {
                throw new System.ArgumentOutOfRangeException("values");
            }

            var recordCount = values[0].Length;
            for (var i = 1; i < values.Length; i++)
            {
                if (values[i].Length != recordCount)
                {
                    throw new System.ArgumentOutOfRangeException("values");
                }
            }

            if (parameters.Count == 0)
            {
                throw new System.ArgumentOutOfRangeException("parameters");
            }

            // Every condition parameter must already hold a one-dimensional array of exactly
            // recordCount elements; a scalar Value, a two-dimensional array or a length of 3 when
            // recordCount is 2 each throw.
            foreach (var parameter in parameters)
            {
                var values1 = parameter.Value as Array;
                if (values1 == null || values1.Rank != 1 || values1.Length != recordCount)
                {
                    throw new System.ArgumentOutOfRangeException("parameters");
                }
            }

            // The condition's parameter names are always collected here (ignoring case) so
            // BuildUpdateCommand knows which names the condition already uses in this command.
            Autodesk.Map.IM.Collections.Generic.HashSet<string> used = new Autodesk.Map.IM.Collections.Generic.HashSet<string>(parameters.Count, StringComparer.OrdinalIgnoreCase);
            foreach (var parameter in parameters)
            {
                used.Put(parameter.ParameterName);
            }

            DataParameter[] fieldParameters;
            var sqlBuilder = DAL.Factory.GetInstance(Connection).CreateSqlBuilder(Connection);
            var sql = sqlBuilder.BuildUpdateCommand(this, attributes, used, out fieldParameters);
            for (var i = 0; i < fieldCount; i++)
            {
                var fieldParameter = fieldParameters[i];
                var attribute = attributes[i];
                var values1 = values[i];
                var bindingValues = new object[recordCount];
                for (var j = 0; j < recordCount; j++)
                {
                    // values1 is read through GetValue(j) with the same per-column conversion as
                    // in InsertBulk.
                    bindingValues[j] = sqlBuilder.GetParameterBindingValue(values1.GetValue(j), attribute.DbDataType, new Autodesk.Map.IM.Tools.Delegates.Lazy<IAttribute>(() => attribute));
                }

                fieldParameter.Value = bindingValues;
            }

            // The where clause is always appended, because condition was required to be non-null;
            // the field parameters come before the caller's parameters.
            var allParameters = new List<DataParameter>(fieldParameters);
            var sb = new StringBuilder(sql);
            sb.Append(" where ");
            sb.Append(condition);

            allParameters.AddRange(parameters);

            sql = sb.ToString();
            using (var command = new Command(sql, Connection))
            {
                command.Parameters.AddRange(allParameters);
                try
                {
                    return command.ExecuteArray(recordCount);
                }
                catch (DatabaseException ex)
                {
                    var hasTable = ex as IHasTableName;
                    if (hasTable != null)
                    {
                        hasTable.TableName = Name;
                    }

                    throw;
                }
            }
        }

        /// <summary>
        /// A null or empty condition writes no where clause, so every row is deleted; Truncate
        /// depends on this. The provider delete command, when one applies, receives the condition
        /// and parameters as given.
        /// </summary>
        public virtual long Delete(string condition, ICollection<DataParameter> parameters)
        {
            if (IsVirtual)
            {
                throw new System.InvalidOperationException();
            }

            var cmd = Connection.Identifier.Factory.CreateDeleteCommand(Connection);
            if (cmd.CanExecute(this))
            {
                return cmd.Execute(this, condition, parameters);
            }

            var sqlBuilder = DAL.Factory.GetInstance(Connection).CreateSqlBuilder(Connection);
            var sqlBuilder1 = new StringBuilder();
            sqlBuilder1.Append(sqlBuilder.BuildDeleteCommand(this));
            if (!string.IsNullOrEmpty(condition))
            {
                sqlBuilder1.Append(" where ");
                sqlBuilder1.Append(condition);
            }

            using (var command = new Command(sqlBuilder1.ToString(), Connection))
            {
                if (parameters != null)
                {
                    command.Parameters.AddRange(parameters);
                }

                try
                {
                    return command.ExecuteNonQuery();
                }
                catch (DatabaseException ex)
                {
                    var hasTable = ex as IHasTableName;
                    if (hasTable != null)
                    {
                        hasTable.TableName = Name;
                    }

                    throw;
                }
            }
        }

        /// <summary>
        /// Here the record count comes from the condition parameters themselves, since no value
        /// arrays are passed.
        /// </summary>
        public virtual long DeleteBulk(string condition, ICollection<DataParameter> parameters)
        {
            if (IsVirtual)
            {
                throw new System.InvalidOperationException();
            }

            var cmd = Connection.Identifier.Factory.CreateDeleteCommand(Connection);
            if (cmd.CanExecute(this))
            {
                return cmd.ExecuteBulk(this, condition, parameters);
            }

            if (condition == null)
            {
                throw new System.ArgumentNullException("condition");
            }

            if (parameters == null)
            {
                throw new System.ArgumentNullException("parameters");
            }

            if (parameters.Count == 0)
            {
                throw new System.ArgumentOutOfRangeException("parameters");
            }

            int? recordCount = null;
            foreach (var parameter in parameters)
            {
                var values = parameter.Value as Array;
                // The first parameter sets the count and must have a non-empty array; each later
                // one must match it. Arrays of length 4 and 4 give a recordCount of 4, lengths 4
                // and 3 throw, and a first length of 0 throws.
                if (values == null || values.Rank != 1 || (recordCount.HasValue ? values.Length != recordCount.Value : values.Length == 0))
                {
                    throw new System.ArgumentOutOfRangeException("parameters");
                }

                recordCount = values.Length;
            }

            var sqlBuilder = DAL.Factory.GetInstance(Connection).CreateSqlBuilder(Connection);
            var sql = sqlBuilder.BuildDeleteCommand(this);
            var sb = new StringBuilder(sql);
            sb.Append(" where ");
            sb.Append(condition);
            sql = sb.ToString();
            using (var command = new Command(sql, Connection))
            {
                command.Parameters.AddRange(parameters);
                try
                {
                    // recordCount always has a value here, because parameters.Count was checked to
                    // be greater than zero and the loop set it for each parameter.
                    return command.ExecuteArray(recordCount.Value);
                }
                catch (DatabaseException ex)
                {
                    var hasTable = ex as IHasTableName;
                    if (hasTable != null)
                    {
                        hasTable.TableName = Name;
                    }

                    throw;
                }
            }
        }

        /// <summary>
        /// Issues an unconditioned Delete rather than a truncate statement, so a provider delete
        /// command handles it when one can handle this table; the IsVirtual check is repeated
        /// inside Delete.
        /// </summary>
        [DelegationMethod]
        public virtual void Truncate()
        {
            if (IsVirtual)
            {
                throw new System.InvalidOperationException();
            }

            Delete(null, null);
        }

        /// <summary>
        /// Counts the rows matching the optional condition (all rows when it is null or empty);
        /// Convert.ToInt64 turns whatever numeric type the provider returns for the scalar into a
        /// long.
        /// </summary>
        public virtual long Count(string condition, ICollection<DataParameter> parameters)
        {
            if (IsVirtual)
            {
                throw new System.InvalidOperationException();
            }

            var sqlBuilder = DAL.Factory.GetInstance(Connection).CreateSqlBuilder(Connection);
            var sqlBuilder1 = new StringBuilder();
            sqlBuilder1.Append(sqlBuilder.BuildCountCommand(this));
            if (!string.IsNullOrEmpty(condition))
            {
                sqlBuilder1.Append(" where ");
                sqlBuilder1.Append(condition);
            }

            using (var command = new Command(sqlBuilder1.ToString(), Connection))
            {
                if (parameters != null)
                {
                    command.Parameters.AddRange(parameters);
                }

                return Convert.ToInt64(command.ExecuteScalar());
            }
        }

        /// <summary>
        /// The cast makes the call go explicitly to the overload that takes a string orderBy,
        /// passing no ordering.
        /// </summary>
        [DelegationMethod]
        public virtual IEnumerable<object[]> Select(KeyValuePair<IAttribute, Type>[] attributes, string condition, ICollection<DataParameter> parameters)
        {
            return Select(attributes, condition, parameters, (string)null);
        }
        /// <summary>
        /// Builds the SQL and, through the out argument, the fragments: pairs of a column position
        /// and a SelectFragment that later reads each output value from the reader. orderBy is
        /// appended word for word after " order by ". The query does not run here; the returned
        /// SelectResult runs it again on every enumeration.
        /// </summary>
        public virtual IEnumerable<object[]> Select(KeyValuePair<IAttribute, Type>[] attributes, string condition, ICollection<DataParameter> parameters, string orderBy)
        {
            if (attributes == null)
            {
                throw new System.ArgumentNullException("attributes");
            }

            KeyValuePair<int, CommandRewriter.SelectFragment>[] fragments;
            var sqlBuilder = DAL.Factory.GetInstance(connection).CreateSqlBuilder(connection);
            var sql = sqlBuilder.BuildSelectCommand(this, attributes, condition, parameters, out fragments);
            if (!string.IsNullOrEmpty(orderBy))
            {
                var sb = new StringBuilder(sql);
                sb.Append(" order by ");
                sb.Append(orderBy);
                sql = sb.ToString();
            }

            List<DataParameter> allParameters = null;
            if (parameters != null)
            {
                // The list is copied so later changes to the caller's collection do not change the
                // query; the DataParameter objects themselves are shared.
                allParameters = new List<DataParameter>(parameters);
            }
            return new SelectResult(this.connection, sql, allParameters, fragments);
        }

        [DelegationMethod]
        public virtual IEnumerable<object[]> Select(KeyValuePair<IAttribute, Type>[] attributes, string condition, ICollection<DataParameter> parameters, CommandRewriter.OptimizationLevel level)
        {
            return Select(attributes, condition, parameters, null, level);
        }

        /// <summary>
        /// Same as the orderBy overload above, except that the optimization level is passed on to
        /// BuildSelectCommand.
        /// </summary>
        public virtual IEnumerable<object[]> Select(KeyValuePair<IAttribute, Type>[] attributes, string condition, ICollection<DataParameter> parameters, string orderBy, CommandRewriter.OptimizationLevel level)
        {
            if (attributes == null)
            {
                throw new System.ArgumentNullException("attributes");
            }

            KeyValuePair<int, CommandRewriter.SelectFragment>[] fragments;
            var sqlBuilder = DAL.Factory.GetInstance(connection).CreateSqlBuilder(connection);
            var sql = sqlBuilder.BuildSelectCommand(this, attributes, condition, parameters, level, out fragments);
            if (!string.IsNullOrEmpty(orderBy))
            {
                var sb = new StringBuilder(sql);
                sb.Append(" order by ");
                sb.Append(orderBy);
                sql = sb.ToString();
            }

            List<DataParameter> allParameters = null;
            if (parameters != null)
            {
                allParameters = new List<DataParameter>(parameters);
            }
            return new SelectResult(this.connection, sql, allParameters, fragments);
        }

        /// <summary>
        /// Turns the setting into a range. False searches 1 to 9999 and then 10000 upward. True
        /// gives 10000,10000,10000, which fails the lowerBound &lt; alternate test, so only values
        /// of 10000 and above are searched, with 10000 as the default. Ignore gives 1,1,1, which
        /// likewise searches from 1 upward with 1 as the default.
        /// </summary>
        [DelegationMethod]
        public virtual long GetNextID(string columnName, Connection.UseIDGreaterThan10000 idGreater)
        {
            if (string.IsNullOrEmpty(columnName))
            {
                throw new System.ArgumentNullException("columnName");
            }

            switch (idGreater)
            {
                case Connection.UseIDGreaterThan10000.False:
                    return GetNextID(columnName, 1, 9999, 10000);
                case Connection.UseIDGreaterThan10000.True:
                    return GetNextID(columnName, 10000, 10000, 10000);
                case Connection.UseIDGreaterThan10000.Ignore:
                    return GetNextID(columnName, 1, 1, 1);
                default:
                    throw new System.ArgumentOutOfRangeException("idGreater");
            }
        }

        /// <summary>
        /// Returns the highest value in the column plus one. The column must resolve to an
        /// attribute of this table, otherwise ArgumentOutOfRangeException is thrown. The lower
        /// range is used only when lowerBound &lt;= upperBound and lowerBound &lt; alternate.
        /// </summary>
        public virtual long GetNextID(string columnName, long lowerBound, long upperBound, long alternate)
        {
            if (string.IsNullOrEmpty(columnName))
            {
                throw new System.ArgumentNullException("columnName");
            }

            IAttribute attribute;
            if (!TryGetAttributeForExplicitImplementation(columnName, out attribute))
            {
                throw new System.ArgumentOutOfRangeException("columnName");
            }

            var table = new DAL.Queries.QTable(this);
            var column = new Queries.QField(attribute);

            // The aggregate query yields one record. An empty range gives a null maximum, so
            // lowerBound is returned. A maximum of 41 gives 42, which is accepted because it is
            // strictly below upperBound; otherwise the search moves to the alternate range.
            if (lowerBound <= upperBound && lowerBound < alternate)
            {
                foreach (var record in new Queries.Query()
                    .Select(column.Max + 1L)
                    .From(table)
                    .Where(column.Between(Queries.Expression.Constant(lowerBound, DbDataType.Int64), Queries.Expression.Constant(upperBound, DbDataType.Int64)))
                    .Execute(Connection))
                {
                    var result = record.GetInt64(0);
                    if (!result.HasValue)
                    {
                        return lowerBound;
                    }

                    if (result.Value < upperBound)
                    {
                        return result.Value;
                    }
                }
            }

            // Searches values at or above alternate: existing ids 10000 to 10005 give 10006. If no
            // row is there the maximum is null and the loop ends, so alternate itself is returned.
            foreach (var record in new Queries.Query()
                .Select(column.Max + 1L)
                .From(table)
                .Where(column >= (object)alternate)
                .Execute(Connection))
            {
                var result = record.GetInt64(0);
                if (result.HasValue)
                {
                    return result.Value;
                }
            }

            return alternate;
        }

        /// <summary>
        /// Does nothing at this level; any effect comes from overrides.
        /// </summary>
        public virtual void UpdateSridForGeom(long? srid)
        {

        }

        /// <summary>
        /// Defaults to false; derived classes override it to mark their own tables.
        /// </summary>
        public virtual bool IsSystemTable
        {
            get
            {
                return false;
            }
        }

        IList<IAttribute> ITable.Attributes
        {
            [DelegationMethod]
            get
            {
                return GetAttributesForExplicitImplementation();
            }
        }

        /// <summary>
        /// Unlike TryGetAttribute, a missing column throws FieldNotFoundException naming this
        /// table, the requested column and the connection.
        /// </summary>
        IAttribute ITable.GetAttribute(string name)
        {
            IAttribute result;
            if (!TryGetAttributeForExplicitImplementation(name, out result))
            {
                throw new FieldNotFoundException(Name, name, Connection);
            }

            return result;
        }

        [DelegationMethod]
        bool ITable.TryGetAttribute(string name, out IAttribute attribute)
        {
            return TryGetAttributeForExplicitImplementation(name, out attribute);
        }

        /// <summary>
        /// Backs ITable.Attributes; GetNextID also resolves columns through the Try method below.
        /// </summary>
        protected abstract IList<IAttribute> GetAttributesForExplicitImplementation();

        protected abstract bool TryGetAttributeForExplicitImplementation(string name, out IAttribute attribute);

        IList<IAttribute> ITable.PrimaryKey
        {
            [DelegationMethod]
            get
            {
                return GetPrimaryKeyForExplicitImplementation();
            }
        }

        IEnumerable<KeyValuePair<string, IList<IAttribute>>> ITable.UniqueConstraints
        {
            [DelegationMethod]
            get
            {
                return GetUniqueConstraintsForExplicitImplementation();
            }
        }

        ICollection<ITable> ITable.ViewTargets
        {
            [DelegationMethod]
            get
            {
                return GetViewTargetsForExplicitImplementation();
            }
        }

        ICollection<ITable> ITable.DependentViewsAndSynonyms
        {
            [DelegationMethod]
            get
            {
                return GetDependentViewsAndSynonymsForExplicitImplementation();
            }
        }

        ITable ITable.SynonymTarget
        {
            [DelegationMethod]
            get
            {
                return GetSynonymTargetForExplicitImplementation();
            }
        }

        /// <summary>
        /// These abstract methods back the explicit ITable properties above; IsSynonym is derived
        /// from the synonym target one.
        /// </summary>
        protected abstract IList<IAttribute> GetPrimaryKeyForExplicitImplementation();

        protected abstract IEnumerable<KeyValuePair<string, IList<IAttribute>>> GetUniqueConstraintsForExplicitImplementation();

        protected abstract ICollection<ITable> GetViewTargetsForExplicitImplementation();

        protected abstract ICollection<ITable> GetDependentViewsAndSynonymsForExplicitImplementation();

        protected abstract ITable GetSynonymTargetForExplicitImplementation();

        IEnumerable<IIndex> ITable.Indexes
        {
            [DelegationMethod]
            get
            {
                return GetIndexesForExplicitImplementation();
            }
        }

        protected abstract IEnumerable<IIndex> GetIndexesForExplicitImplementation();

        [DelegationMethod]
        IAttribute ITable.GetRowIdPseudoAttribute()
        {
            return GetRowIdPseudoAttributeForExplicitImplementation();
        }

        protected abstract IAttribute GetRowIdPseudoAttributeForExplicitImplementation();

        public Connection Connection
        {
            get
            {
                return connection;
            }
        }

        /// <summary>
        /// Orders by Name alone, using an ordinal, case-sensitive comparison; Owner is ignored, so
        /// equal names under different owners compare as equal.
        /// </summary>
        public int CompareTo(ITable other)
        {
            return string.Compare(Name, other.Name, StringComparison.Ordinal);
        }

        /// <summary>
        /// Set only in the constructor and never null; Select, SelectResult and the Connection
        /// property all use this same instance.
        /// </summary>
        private readonly Connection connection;

        protected CommonTable(Connection connection)
        {
            if (connection == null)
            {
                throw new System.ArgumentNullException("connection");
            }

            this.connection = connection;
        }

        /// <summary>
        /// Holds a ready SQL statement, its parameters and its fragments, and can be enumerated
        /// more than once. Each GetEnumerator creates a new Command that the Enumerator owns and
        /// disposes.
        /// </summary>
        protected class SelectResult : IEnumerable<object[]>
        {
            private readonly Connection connection;
            private readonly string select;
            private readonly List<DataParameter> parameters;
            private readonly KeyValuePair<int, CommandRewriter.SelectFragment>[] fragments;

            public SelectResult(Connection connection, string select, List<DataParameter> parameters, KeyValuePair<int, CommandRewriter.SelectFragment>[] fragments)
            {
                if (connection == null)
                {
                    throw new System.ArgumentNullException("connection");
                }

                if (string.IsNullOrEmpty(select))
                {
                    throw new System.ArgumentNullException("select");
                }

                if (fragments == null)
                {
                    throw new System.ArgumentNullException("fragments");
                }

                this.connection = connection;
                this.select = select;
                this.parameters = parameters;
                this.fragments = fragments;
            }

            public IEnumerator<object[]> GetEnumerator()
            {
                var command = new Command(select, connection);
                if (parameters != null)
                {
                    // The same DataParameter objects are added to every command this result
                    // creates.
                    command.Parameters.AddRange(parameters);
                }

                return new Enumerator(command, fragments);
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }

            /// <summary>
            /// Its state is held in its fields. A null reader with a command means not started; a
            /// reader and a non-null current mean positioned on a row; a reader with a null current
            /// means finished, with the reader already disposed; a null command means disposed.
            /// </summary>
            protected class Enumerator : IEnumerator<object[]>, IEnumerator
            {
                private Command command;
                private KeyValuePair<int, CommandRewriter.SelectFragment>[] fragments;
                private DataReader reader;
                private object[] current;

                public Enumerator(Command command, KeyValuePair<int, CommandRewriter.SelectFragment>[] fragments)
                {
                    if (command == null)
                    {
                        throw new System.ArgumentNullException("command");
                    }

                    if (fragments == null)
                    {
                        throw new System.ArgumentNullException("fragments");
                    }

                    this.command = command;
                    this.fragments = fragments;
                }

                /// <summary>
                /// Returns the current row; otherwise it reports from the fields whether the
                /// enumerator was disposed, not yet started or already finished.
                /// </summary>
                public object[] Current
                {
                    get
                    {
                        var result = current;
                        if (result != null)
                        {
                            return result;
                        }

                        if (command == null)
                        {
                            throw new System.ObjectDisposedException(GetType().FullName);
                        }

                        if (reader == null)
                        {
                            throw new System.InvalidOperationException("Enumerator not started.");
                        }

                        throw new System.InvalidOperationException("Enumerator already finished.");
                    }
                }

                object IEnumerator.Current
                {
                    get
                    {
                        return Current;
                    }
                }

                /// <summary>
                /// The first call runs the query. After the end it returns false without touching
                /// the reader, which was already disposed.
                /// </summary>
                public bool MoveNext()
                {
                    if (reader == null)
                    {
                        if (command == null)
                        {
                            throw new System.ObjectDisposedException(GetType().FullName);
                        }

                        reader = command.ExecuteReader();
                    }
                    else if (current == null)
                    {
                        return false;
                    }

                    // The reader is disposed as soon as the rows run out, not when the enumerator
                    // is disposed; the command is kept so Reset can run the query again.
                    if (!reader.Read())
                    {
                        reader.Dispose();
                        current = null;
                        return false;
                    }

                    // A new array is built for each row, so rows already handed out are not
                    // overwritten. Element i is read by fragments[i].Value, using fragments[i].Key
                    // as its position in the reader.
                    current = new object[fragments.Length];
                    for (var i = 0; i < fragments.Length; i++)
                    {
                        current[i] = fragments[i].Value.ReadValue(reader, fragments[i].Key);
                    }

                    return true;
                }

                /// <summary>
                /// Disposes the reader only if rows were still being read (a finished reader is
                /// already disposed), then clears it so the next MoveNext runs the query again on
                /// the same command.
                /// </summary>
                public void Reset()
                {
                    if (command == null)
                    {
                        throw new System.ObjectDisposedException(GetType().FullName);
                    }

                    if (reader != null)
                    {
                        if (current != null)
                        {
                            reader.Dispose();
                            current = null;
                        }

                        reader = null;
                    }
                }

                /// <summary>
                /// Safe to call more than once: after the first call command is null and nothing
                /// else runs. Setting command to null is the disposed marker that Current, MoveNext
                /// and Reset check.
                /// </summary>
                public void Dispose()
                {
                    if (command != null)
                    {
                        if (reader != null)
                        {
                            if (current != null)
                            {
                                reader.Dispose();
                                current = null;
                            }

                            reader = null;
                        }

                        command.Dispose();
                        command = null;
                        fragments = null;
                    }
                }
            }
        }
    }
}
