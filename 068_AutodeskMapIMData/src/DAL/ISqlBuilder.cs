using System;

namespace Autodesk.Map.IM.Data.DAL
{
    using JetBrains.Annotations;

    using Autodesk.Map.IM.Collections.Generic;
    using Autodesk.Map.IM.Data.Provider;
    using Autodesk.Map.IM.Data.DAL.Schema;
    using Autodesk.Map.IM.Graphic;
    using Autodesk.Map.IM.Tools.Delegates;
    using System.Collections;
    using System.Collections.Generic;
    using System.Text;

    /// <summary>
    /// This is interface describes a class that supports notation of database-specific constructs.
    /// An SQL query consists of textual tokens, of database-independent language keywords and
    /// of dependant names (for example table and column names). When querying a database, constants
    /// and parameters need to be notated as well. The language used to notate all these things should be
    /// accessible from common classes, but must be extensive for database-specific hooks.
    /// Thus, there are methods that build the textual tokens necessary to fetch and update data from
    /// the database in addition to special methods to query backend-specific features in the context.
    /// This object should be immutable and has no state.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Set", Justification = "Method names are explained in remarks.")]
    public interface ISqlBuilder
    {
        /// <summary>
        /// Appends a table name that can be used to form DML statements.
        /// </summary>
        /// <param name="builder">The builder to append the text to.</param>
        /// <param name="table">The table to append the name for.</param>
        void AppendTableName(StringBuilder builder, ITable table);


        /// <summary>
        /// Appends an attribute name that can be used to form DML statements.
        /// </summary>
        /// <remarks>
        /// This method is primarily used when referring to attributes in
        /// a DML statement. In such cases, a SQL-92 compliant database would
        /// return the attribute's Name property, as it is stored in the Database.
        /// However, Oracle 10 uses case-<i>in</i>sensitive identifiers when
        /// using standard queries. This overhead must be removed by returning a
        /// double-qualified attribute name, which is case-sensitive. This method
        /// performs the neccessary steps to detect if mixed case is used by the
        /// attribute name, and none of the letters is underscaled to emit a
        /// case-sensitive name. If mixed case is detected, an exception is thrown
        /// to prevent query from being performed on a case-insensitive base.
        /// </remarks>
        /// <param name="builder">The builder to append the text to.</param>
        /// <param name="attribute">The attribute to append the name for.</param>
        void AppendAttributeName(StringBuilder builder, IAttribute attribute);


        /// <summary>
        /// Appends a parameter name that can be used inside a SQL statement.
        /// </summary>
        /// <param name="builder">The builder to append the text to.</param>
        /// <param name="parameter">The parameter to append the name for.</param>
        void AppendParameterName(StringBuilder builder, DataParameter parameter);

        /// <summary>
        /// Returns a string constant that can be used as a literal value inside SQL statements.
        /// </summary>
        /// <param name="value">The value that must be represented as a literal.</param>
        /// <param name="type">The parameter's type to help determine the literal's notation.</param>
        /// <param name="attribute">The attribute to help determine the literal's notation.</param>
        /// <returns>A string constant or null, if the value has no literal form.</returns>
        [Obsolete("ParameterType is obsolete, use DbDataType instead.", false)]
        [NotNull]
        string GetSqlLiteral(object value, ParameterType type, Lazy<IAttribute> attribute);

        /// <summary>
        /// Returns a string constant that can be used as a literal value inside SQL statements.
        /// </summary>
        /// <param name="value">The value that must be represented as a literal.</param>
        /// <param name="type">The parameter's type to help determine the literal's notation.</param>
        /// <param name="attribute">The attribute to help determine the literal's notation.</param>
        /// <returns>A string constant or null, if the value has no literal form.</returns>
        [NotNull]
        string GetSqlLiteral(object value, DbDataType type, Lazy<IAttribute> attribute);

        /// <summary>
        /// Returns a string constant for a geometric value that can be used as a literal value inside SQL statements.
        /// </summary>
        /// <param name="values">The value that must be represented as a literal.</param>
        [NotNull]
        string GetSqlLiteral(DatabaseValues values);

        /// <summary>
        /// Returns a string constant for a <see cref="DateTime"/> value that can be used as a literal value inside SQL statements.
        /// </summary>
        /// <param name="value">The value that must be represented as a literal, will be converted to UTC time.</param>
        [NotNull]
        string GetSqlLiteral(DateTime value);


        /// <summary>
        /// Returns the type of a value according to the current backend's actual requirements.
        /// </summary>
        /// <remarks>
        /// This method is used to determine the object stored into a DataParameter, which
        /// will later convert the object to the same type is has when read from the database.
        /// For example, .NET's DateTime class is sometimes stored as DATE, sometimes as TIMESTAMP
        /// by TB databases, hence both DateTime and DateTime[] are supported.
        /// Furthermore, some databases give strict requirements on the type a parameter value must
        /// have (for example fixed-length characters must have a terminator), which is (among other jobs)
        /// handled by this method, too.
        /// </remarks>
        /// <param name="value">The value to build the binding value for.</param>
        /// <param name="type">The type of the parameter which will later receive the value.</param>
        /// <param name="attribute">The attribute to help determine the literal's notation.</param>
        /// <returns>The backend-specific binding value</returns>
        [Obsolete("ParameterType is obsolete, use DbDataType instead.", false)]
        object GetParameterBindingValue(object value, ParameterType type, Lazy<IAttribute> attribute);

        /// <summary>
        /// Returns the type of a value according to the current backend's actual requirements.
        /// </summary>
        /// <remarks>
        /// This method is used to determine the object stored into a DataParameter, which
        /// will later convert the object to the same type is has when read from the database.
        /// For example, .NET's DateTime class is sometimes stored as DATE, sometimes as TIMESTAMP
        /// by TB databases, hence both DateTime and DateTime[] are supported.
        /// Furthermore, some databases give strict requirements on the type a parameter value must
        /// have (for example fixed-length characters must have a terminator), which is (among other jobs)
        /// handled by this method, too.
        /// </remarks>
        /// <param name="value">The value to build the binding value for.</param>
        /// <param name="type">The type of the parameter which will later receive the value.</param>
        /// <param name="attribute">The attribute to help determine the literal's notation.</param>
        /// <returns>The backend-specific binding value</returns>
        object GetParameterBindingValue(object value, DbDataType type, Lazy<IAttribute> attribute);

        /// <summary>
        /// Builds a name for a parameter that is unique with regard to the used names.
        /// </summary>
        /// <param name="proposedName">The proposed name of the parameter.</param>
        /// <param name="usedNames">The names that are already in use.</param>
        /// <returns>A unique name for the parameter.</returns>
        string GetParameterName(string proposedName, ITbSet<string> usedNames);


        /// <summary>
        /// Builds a condition using a specified attribute name and value, which can be used
        /// as a condition in the WHERE-clause.
        /// </summary>
        /// <remarks>
        /// This method is a convenience method that can be used to build a condition as
        /// supported by the other database abstraction layers from a set of arguments.
        /// This method's result is in fact equivalent to "{Name} = ?". It is guaranteed
        /// that this method does no escaping on the parameter's value. If necessary,
        /// the type object must use invariant or local escaping.
        /// </remarks>
        /// <param name="attribute">The attribute to use as left-hand side.</param>
        /// <param name="value">The value to use as right-hand side.</param>
        /// <returns>A valid SQL expression, which can be used in a where clause.</returns>
        string BuildSingleCondition(IAttribute attribute, object value);

        /// <summary>
        /// Builds a condition using a specified attribute name and value, which can be used
        /// as a condition in the WHERE-clause.
        /// </summary>
        /// <remarks>
        /// This method is a convenience method that can be used to build a condition as
        /// supported by the other database abstraction layers from a set of arguments.
        /// This method's result is in fact equivalent to "{Name} = ?". It is guaranteed
        /// that this method does no escaping on the parameter's value. If necessary,
        /// the type object must use invariant or local escaping.
        /// </remarks>
        /// <param name="name">The name of the attribute to use as left-hand side.</param>
        /// <param name="type">The parameter type for the right-hand side.</param>
        /// <param name="value">The value to use as right-hand side.</param>
        /// <param name="attribute">The attribute to use as left-hand side or null.</param>
        /// <returns>A valid SQL expression, which can be used in a where clause.</returns>
        [Obsolete("ParameterType is obsolete, use DbDataType instead.", false)]
        string BuildSingleCondition(string name, ParameterType type, object value, Lazy<IAttribute> attribute);

        /// <summary>
        /// Builds a condition using a specified attribute name and value, which can be used as a condition in the WHERE-clause.
        /// </summary>
        /// <remarks>
        /// This method is a convenience method that can be used to build a condition as
        /// supported by the other database abstraction layers from a set of arguments.
        /// This method's result is in fact equivalent to "{Name} = ?". It is guaranteed
        /// that this method does no escaping on the parameter's value. If necessary,
        /// the type object must use invariant or local escaping.
        /// </remarks>
        /// <param name="name">The name of the attribute to use as left-hand side.</param>
        /// <param name="type">The parameter type for the right-hand side.</param>
        /// <param name="value">The value to use as right-hand side.</param>
        /// <param name="attribute">The attribute to use as left-hand side or null.</param>
        /// <returns>A valid SQL expression, which can be used in a where clause.</returns>
        string BuildSingleCondition(string name, DbDataType type, object value, Lazy<IAttribute> attribute);

        /// <summary>
        /// Builds a condition using a specified attribute name and value, 
        /// which can be used as a condition in the WHERE-clause. 
        /// </summary>
        /// <remarks>
        /// This method is a convenience method that can be used to build a condition as
        /// supported by the other database abstraction layers from a set of arguments.
        /// This method's result is in fact equivalent to "{Name} = ?". It is guaranteed
        /// that this method does no escaping on the parameter's value. If necessary,
        /// the type object must use invariant or local escaping.
        /// </remarks>
        /// <param name="attribute">The attribute to use as left-hand side or null.</param>
        /// <param name="value">The value to use as right-hand side.</param>
        /// <param name="parameterName">The name of the parameter generated.</param>
        /// <param name="parameter">The parameter generated for this condition.</param>
        /// <returns></returns>
        string BuildSingleCondition(IAttribute attribute, object value, string parameterName, out DataParameter parameter);

        /// <summary>
        /// Builds a condition using a specified attribute name and value, 
        /// which can be used as a condition in the WHERE-clause. 
        /// </summary>
        /// <remarks>
        /// This method is a convenience method that can be used to build a condition as
        /// supported by the other database abstraction layers from a set of arguments.
        /// This method's result is in fact equivalent to "{Name} = ?". It is guaranteed
        /// that this method does no escaping on the parameter's value. If necessary,
        /// the type object must use invariant or local escaping.
        /// </remarks>
        /// <param name="name">The name of the attribute to use as left-hand side or null.</param>
        /// <param name="type">The parameter type for the right-hand side.</param>
        /// <param name="value">The value to use as right-hand side.</param>
        /// <param name="parameterName">The name of the parameter generated.</param>
        /// <param name="attribute">The attribute to use as left-hand side or null.</param>
        /// <param name="parameter">The parameter generated for this condition.</param>
        /// <returns></returns>
        [Obsolete("ParameterType is obsolete, use DbDataType instead.", false)]
        string BuildSingleCondition(string name, ParameterType type, object value, string parameterName, Lazy<IAttribute> attribute, out DataParameter parameter);

        /// <summary>
        /// Builds a condition using a specified attribute name and value, 
        /// which can be used as a condition in the WHERE-clause. 
        /// </summary>
        /// <remarks>
        /// This method is a convenience method that can be used to build a condition as
        /// supported by the other database abstraction layers from a set of arguments.
        /// This method's result is in fact equivalent to "{Name} = ?". It is guaranteed
        /// that this method does no escaping on the parameter's value. If necessary,
        /// the type object must use invariant or local escaping.
        /// </remarks>
        /// <param name="name">The name of the attribute to use as left-hand side or null.</param>
        /// <param name="type">The parameter type for the right-hand side.</param>
        /// <param name="value">The value to use as right-hand side.</param>
        /// <param name="parameterName">The name of the parameter generated.</param>
        /// <param name="attribute">The attribute to use as left-hand side or null.</param>
        /// <param name="parameter">The parameter generated for this condition.</param>
        /// <returns></returns>
        string BuildSingleCondition(string name, DbDataType type, object value, string parameterName, Lazy<IAttribute> attribute, out DataParameter parameter);

        /// <summary>
        /// Builds a condition to check a set of string values to an attribute name,
        /// which can be used as a condition in the WHERE-clause.
        /// </summary>
        /// <param name="attribute">The attribute to consider in the left-hand side.</param>
        /// <param name="values">A set of values to compare against in the right-hand side.</param>
        /// <returns>A valid SQL expression, which can be used in a where clause.</returns>
        string BuildInCondition(IAttribute attribute, IEnumerable values);

        /// <summary>
        /// Builds a condition to check a set of string values to an attribute name,
        /// which can be used as a condition in the WHERE-clause.
        /// </summary>
        /// <param name="name">The name of the attribute to use as left-hand side.</param>
        /// <param name="type">The parameter type for the right-hand side items.</param>
        /// <param name="values">A set of values to compare against in the right-hand side.</param>
        /// <param name="attribute">The attribute to use as left-hand side or null.</param>
        /// <returns>A valid SQL expression, which can be used in a where clause.</returns>
        [Obsolete("ParameterType is obsolete, use DbDataType instead.", false)]
        string BuildInCondition(string name, ParameterType type, IEnumerable values, Lazy<IAttribute> attribute);

        /// <summary>
        /// Builds a condition to check a set of string values to an attribute name,
        /// which can be used as a condition in the WHERE-clause.
        /// </summary>
        /// <param name="name">The name of the attribute to use as left-hand side.</param>
        /// <param name="type">The parameter type for the right-hand side items.</param>
        /// <param name="values">A set of values to compare against in the right-hand side.</param>
        /// <param name="attribute">The attribute to use as left-hand side or null.</param>
        /// <returns>A valid SQL expression, which can be used in a where clause.</returns>
        string BuildInCondition(string name, DbDataType type, IEnumerable values, Lazy<IAttribute> attribute);

        /// <summary>
        /// Builds a set of conditions to check a set of string values to an attribute name,
        /// which can be used as conditions in the WHERE-clause.
        /// </summary>
        /// <param name="attribute">The attribute to consider in the left-hand side.</param>
        /// <param name="values">A set of values to compare against in the right-hand side.</param>
        /// <param name="parameterName">The name of the parameter generated.</param>
        /// <returns>
        /// An enumerable of key/value pairs describing the conditions. The key denotes a 
        /// valid SQL expression, which can be used in a where clause. The values 
        /// are a collection of DataParameter objects, which are used to bind parameters to
        /// the SQL query.
        /// </returns>
        IEnumerable<KeyValuePair<string, IList<DataParameter>>> BuildMultipleInConditionsEnumerable(IAttribute attribute, IEnumerable values, string parameterName);

        /// <summary>
        /// Builds a set of conditions to check a set of string values to an attribute name,
        /// which can be used as conditions in the WHERE-clause.
        /// </summary>
        /// <param name="name">The name of the attribute to use as left-hand side.</param>
        /// <param name="type">The parameter type for the right-hand side items.</param>
        /// <param name="values">A set of values to compare against in the right-hand side.</param>
        /// <param name="parameterName">The name of the parameter generated.</param>
        /// <param name="attribute">The attribute to use as left-hand side or null.</param>
        /// <returns>
        /// An enumerable of key/value pairs describing the conditions. The key denotes a 
        /// valid SQL expression, which can be used in a where clause. The values 
        /// are a collection of DataParameter objects, which are used to bind parameters to
        /// the SQL query.
        /// </returns>
        [Obsolete("ParameterType is obsolete, use DbDataType instead.", false)]
        IEnumerable<KeyValuePair<string, IList<DataParameter>>> BuildMultipleInConditionsEnumerable(string name, ParameterType type, IEnumerable values, string parameterName, Lazy<IAttribute> attribute);

        /// <summary>
        /// Builds a set of conditions to check a set of string values to an attribute name,
        /// which can be used as conditions in the WHERE-clause.
        /// </summary>
        /// <param name="name">The name of the attribute to use as left-hand side.</param>
        /// <param name="type">The parameter type for the right-hand side items.</param>
        /// <param name="values">A set of values to compare against in the right-hand side.</param>
        /// <param name="parameterName">The name of the parameter generated.</param>
        /// <param name="attribute">The attribute to use as left-hand side or null.</param>
        /// <returns>
        /// An enumerable of key/value pairs describing the conditions. The key denotes a 
        /// valid SQL expression, which can be used in a where clause. The values 
        /// are a collection of DataParameter objects, which are used to bind parameters to
        /// the SQL query.
        /// </returns>
        IEnumerable<KeyValuePair<string, IList<DataParameter>>> BuildMultipleInConditionsEnumerable(string name, DbDataType type, IEnumerable values, string parameterName, Lazy<IAttribute> attribute);

        /// <summary>
        /// Builds a condition which can be used to check the row-limit on the DBMS.
        /// </summary>
        /// <param name="count">The number of rows to build the condition for.</param>
        /// <returns>A condition which can be used to limit the number of retrieved row.</returns>
        string BuildLimitCondition(int count);


        /// <summary>
        /// Builds a decision table function using a specified expression in the source-clause of the query.
        /// </summary>
        /// <param name="expression">The expression to process in the source-clause.</param>
        /// <param name="keyValueList">A dictionary of source-target matches.</param>
        /// <param name="defaultValue">The target to use when no source matches.</param>
        /// <returns>The generated SQL function.</returns>
        string BuildDecodeCondition(string expression, Dictionary<string, string> keyValueList, string defaultValue);

        /// <summary>
        /// Builds an additional condition to support nulls first condition
        /// </summary>
        /// <returns>empty string</returns>
        string BuildNullsFirstCondition();

        /// <summary>
        /// Builds an additional condition to support nulls lasts condition
        /// </summary>
        /// <returns>empty string</returns>
        string BuildNullsLastCondition();

        /// <summary>
        /// Builds a if null function using a specified expression in the expression to check and true value. 
        /// </summary>
        /// <param name="expression">The expression to process.</param>
        /// <param name="defaultValue">The default value to return when expression is null.</param>
        /// <returns>The generated SQL function.</returns>
        string BuildIfNullCondition(string expression, string defaultValue);

        /// <summary>
        /// Builds a SQL concatenation which concatenates two or more string values as one. 
        /// </summary>
        /// <param name="values">The expression(s) to process.</param>
        /// <returns>The generated SQL concatenation command.</returns>
        string BuildConcatExpression([NotNull] params string[] values);

        /// <summary>
        /// Gets the virtual column which marks a row tuple's row id within a DataReader.
        /// </summary>
        string RowIdPseudoColumn { get; }

        /// <summary>
        /// Builds an insert command to store data from getting set by a DataWriter.
        /// </summary>
        /// <param name="table">The table to store the rows'data into.</param>
        /// <param name="attributes">The attributes selected for write by a DataWriter.</param>
        /// <param name="usedNames">A set preloaded with the names of all objects currently used on the database.</param>
        /// <param name="parameters">After invocation the parameters that correspond to the INSERT statement bind points.</param>
        /// <returns>The textual SQL notation for the INSERT statement.</returns>
        string BuildInsertCommand(ITable table, IAttribute[] attributes, ITbSet<string> usedNames, out DataParameter[] parameters);

        /// <summary>
        /// Builds an update command to store data from getting set by a DataWriter.
        /// </summary>
        /// <param name="table">The table to store the rows'data into.</param>
        /// <param name="attributes">The attributes selected for write by a DataWriter.</param>
        /// <param name="usedNames">A set preloaded with the names of all objects currently used on the database.</param>
        /// <param name="parameters">After invocation the parameters that correspond to the UPDATE statement bind points.</param>
        /// <returns>The textual SQL notation for the UPDATE statement. Add row condition.</returns>
        string BuildUpdateCommand(ITable table, IAttribute[] attributes, ITbSet<string> usedNames, out DataParameter[] parameters);

        /// <summary>
        /// Builds a delete command to remove rows from a table.
        /// </summary>
        /// <param name="table">The table to remove the rows from.</param>
        /// <returns>The textual SQL notation for the DELETE statement. Add row condition.</returns>
        string BuildDeleteCommand(ITable table);

        /// <summary>
        /// Builds a count command required to count the number of rows in a table.
        /// </summary>
        /// <param name="table">The table to count.</param>
        /// <returns>The textula SQL notation for the SELECT COUNT(*) statement. Add row condition.</returns>
        string BuildCountCommand(ITable table);

        /// <summary>
        /// Builds a select command to get data from a table.
        /// </summary>
        /// <param name="table">The table to get the rows from.</param>
        /// <param name="attributes">The attributes to get (may comprise geometric attributes).</param>
        /// <param name="condition">The WHERE-clause condition.</param>
        /// <param name="parameters">After invocation the updated parameters that correspond to the SELECT statement bind points.</param>
        /// <param name="level">The level of optimizations to apply to the statement.</param>
        /// <param name="fragments">Geometric fragments that should be fetched separately.</param>
        /// <returns>The textual SQL notation for the SELECT statement.</returns>
        string BuildSelectCommand(
            ITable table, 
            KeyValuePair<IAttribute, Type>[] attributes, 
            string condition, 
            ICollection<DataParameter> parameters, 
            Provider.CommandRewriter.OptimizationLevel level,
            out KeyValuePair<int, CommandRewriter.SelectFragment>[] fragments
        );

        /// <summary>
        /// Builds a select command to get data from a table.
        /// </summary>
        /// <param name="table">The table to get the rows from.</param>
        /// <param name="attributes">The attributes to get (may comprise geometric attributes).</param>
        /// <param name="condition">The WHERE-clause condition.</param>
        /// <param name="parameters">After invocation the updated parameters that correspond to the SELECT statement bind points.</param>
        /// <param name="fragments">Geometric fragments that should be fetched separately.</param>
        /// <returns>The textual SQL notation for the SELECT statement.</returns>
        string BuildSelectCommand(ITable table, KeyValuePair<IAttribute, Type>[] attributes, string condition, ICollection<DataParameter> parameters, out KeyValuePair<int, CommandRewriter.SelectFragment>[] fragments);

        /// <summary>
        /// Gets a geometric reader for the specified attribute.
        /// </summary>
        /// <param name="attribute">Attribute to create the reader for.</param>
        GeomFactory GetGeomFactory(IAttribute attribute);

        /// <summary>
        /// Enhances the SQL statement with backend-specific pseudocolumns required for some resources. The enhanced SQL statement is
        /// expected to start with SELECT or postfixed statements.
        /// </summary>
        /// <param name="selectStatement">The select statement to enhance.</param>
        /// <returns>The enhanced SELECT statement.</returns>
        [NotNull]
        string BuildPseudoColumnQuery([NotNull] string selectStatement);
    }
}
