using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Exception;
using JetBrains.Annotations;
using static Autodesk.Map.IM.Data.Provider.CommandRewriter;

namespace Autodesk.Map.IM.Data.DAL.Common
{
    using Autodesk.Map.IM.Collections.Generic;
    using Autodesk.Map.IM.Tools.Delegates;

    /// <summary>
    /// Base concrete provider SQL builder for standard and common SQL statements.
    /// </summary>
    public abstract class CommonSqlBuilder : ISqlBuilder
    {
        private readonly Connection connection;
        /// <summary>
        /// Get a translation object for the given value and type, looking up the SQL dialect.
        /// </summary>
        /// <param name="value">Property value.</param>
        /// <param name="type">Property type.</param>
        /// <param name="attribute">Property attribute for the given value, can be null.</param>
        /// <returns>Translation object, never null.</returns>
        [NotNull]
        public abstract string GetSqlLiteral(object value, DbDataType type, Lazy<IAttribute> attribute);

        /// <summary>
        /// Get a translation object.
        /// </summary>
        /// <param name="values"><b>DatabaseValues</b> instance.</param>
        /// <returns>Translation object, never null.</returns>
        [NotNull]
        public abstract string GetSqlLiteral(DatabaseValues values);

        /// <summary>
        /// Gets a translation object for the given DateTime.
        /// </summary>
        /// <param name="value">DateTime to be translated</param>
        /// <returns>Translation object</returns>
        [NotNull]
        public abstract string GetSqlLiteral(DateTime value);

        /// <summary>
        /// Get a object suitable for use as an SQL binding value for the specified type.
        /// </summary>
        /// <param name="value">Property value.</param>
        /// <param name="type">Property type.</param>
        /// <param name="attribute">Property attribute for the given value, can be null.</param>
        /// <returns>.Net object to be used as an SQL binding value.</returns>
        public abstract Object GetParameterBindingValue(Object value, DbDataType type, Lazy<IAttribute> attribute);

        /// <summary>
        /// Get a unique name for a bind variable based on a proposed name.
        /// </summary>
        /// <param name="proposedName">Proposed name.</param>
        /// <param name="usedNames">Collection of already used names.</param>
        /// <returns>Unique name.</returns>
        public abstract String GetParameterName(string proposedName, ITbSet<string> usedNames);

        /// <summary>
        /// Generates condition added to end of select statement for limiting number of resulting rows.
        /// </summary>
        /// <param name="count">Number of rows to limit result to.</param>
        /// <returns>Condition used to limit result.</returns>
        public abstract String BuildLimitCondition(int count);

        /// <summary>
        /// Generates condition translating value of expression to define value outputting one of the definitions value list.
        /// </summary>
        /// <param name="expression">Expression, field name etc.</param>
        /// <param name="keyValueList">Keys mapped to translation values</param>
        /// <param name="defaultValue">Default definition (else value)</param>
        /// <returns>Condition.</returns>
        public abstract String BuildDecodeCondition(string expression, Dictionary<string, string> keyValueList, string defaultValue);

        /// <summary>
        /// Gets the appropriate GeomFactory from a given attribute.
        /// IBus and IGfxComposite, types without GeomFactory return null.
        /// </summary>
        /// <param name="attribute">Attribute to get GeomFactory from.</param>
        /// <returns></returns>
        public abstract GeomFactory GetGeomFactory(Autodesk.Map.IM.Data.DAL.Schema.IAttribute attribute);

        /// <summary>
        /// Maximal number of conditions in one where 'in(values list)' condition clause
        /// which is handled by provider. All 'in(values list)' conditions which has more items in values list
        /// 'values list' have to be split to several where clauses.
        /// </summary>
        protected abstract int MaxInConditionLength { get; }

        /// <summary>
        /// Instantiates base memebrs of CommonSqlBuilder.
        /// </summary>
        /// <param name="connection">Connection this builder is intended to use.</param>
        protected CommonSqlBuilder(Connection connection)
        {
            // Every builder needs a connection; BuildSelectCommand passes it to the
            // CommandRewriter.
            if (connection == null)
                throw new ArgumentNullException("connection");

            this.connection = connection;
        }

        /// <summary>
        /// Appends the name of specified table to builder.
        /// </summary>
        /// <param name="builder">String builder to append name to.</param>
        /// <param name="table">Table to append name of.</param>
        public virtual void AppendTableName(StringBuilder builder, ITable table)
        {
            builder.Append(table.Name);
        }

        /// <summary>
        /// Appends the name of specified attribute to builder.
        /// </summary>
        /// <param name="builder">String builder to append name to.</param>
        /// <param name="attribute">Attribute to append name of.</param>
        public virtual void AppendAttributeName(StringBuilder builder, IAttribute attribute)
        {
            builder.Append(attribute.Name);
        }

        /// <summary>
        /// Appends the name of specified parameter to builder.
        /// </summary>
        /// <param name="builder">String builder to append name to.</param>
        /// <param name="parameter">Parameter to append name of.</param>
        public virtual void AppendParameterName(StringBuilder builder, DataParameter parameter)
        {
            // The bind prefix here is ':'. Subclasses with a different placeholder syntax override
            // this, and every parameterized builder in this class writes its placeholders through
            // it.
            builder.Append(':');
            builder.Append(parameter.ParameterName);
        }

        /// <summary>
        /// Builds condition matching attribute and specified value in SQL language of DB from connection.
        /// </summary>
        /// <param name="attribute">Attribute to apply condition to.</param>
        /// <param name="value">Value to compare with attribute.</param>
        /// <returns>Into attribute matching vlaue SQL condition.</returns>
        /// <exception cref="ArgumentNullException"><b>attribute</b> is <b>null</b>.</exception>
        [DelegationMethod]
        public virtual String BuildSingleCondition(IAttribute attribute, Object value)
        {
            if (attribute == null)
                throw new ArgumentNullException("attribute");

            var builder = new StringBuilder();
            AppendAttributeName(builder, attribute);

            // The column name is built with AppendAttributeName so that subclass quoting applies.
            // The attribute is wrapped in a Lazy so that it is looked up only if needed.
            return BuildSingleCondition(builder.ToString(), attribute.DbDataType, value, new Lazy<IAttribute>(() => attribute));
        }

        /// <summary>
        /// Builds condition matching attribute and specified value in SQL language of DB from connection.
        /// </summary>
        /// <param name="name">Name of the parameter (e.g. attribute).</param>
        /// <param name="type">Parameter value type.</param>
        /// <param name="value">Value to compare with attribute.</param>
        /// <param name="attribute">Parameter attribute.</param>
        /// <returns>Into attribute matching vlaue SQL condition.</returns>
        /// <exception cref="ArgumentNullException"><b>name</b> is <b>null</b>.</exception>
        [Obsolete("ParameterType is obsolete, use DbDataType instead.")]
        public virtual String BuildSingleCondition(string name, ParameterType type, Object value, Lazy<IAttribute> attribute)
        {
            if (name == null)
                throw new ArgumentNullException("name");

            var builder = new StringBuilder();
            builder.Append(name);

            // A null or DBNull value gives "is null", because "= null" never matches in SQL.
            if (value == null || DBNull.Value == value)
                builder.Append(" is null");
            else
            {
                builder.Append(" = ");
                builder.Append(GetSqlLiteral(value, type, attribute));
            }

            return builder.ToString();
        }

        /// <summary>
        /// Builds condition matching attribute and specified value in SQL language of DB from connection.
        /// </summary>
        /// <param name="name">Name of the parameter (e.g. attribute).</param>
        /// <param name="type">Parameter value type.</param>
        /// <param name="value">Value to compare with attribute.</param>
        /// <param name="attribute">Parameter attribute.</param>
        /// <returns>Into attribute matching vlaue SQL condition.</returns>
        /// <exception cref="ArgumentNullException"><b>name</b> is <b>null</b>.</exception>
        public virtual String BuildSingleCondition(string name, DbDataType type, Object value, Lazy<IAttribute> attribute)
        {
            if (name == null)
                throw new ArgumentNullException("name");

            var builder = new StringBuilder();
            builder.Append(name);

            // A null or DBNull value gives "is null", because "= null" never matches in SQL.
            // Otherwise the value is written inline as a literal.
            if (value == null || DBNull.Value == value)
                builder.Append(" is null");
            else
            {
                builder.Append(" = ");
                builder.Append(GetSqlLiteral(value, type, attribute));
            }

            return builder.ToString();
        }

        /// <summary>
        /// Builds condition matching attribute and specified value in SQL language of DB from connection (descriptive with parameter)
        /// </summary>
        /// <param name="attribute">Attribute to apply condition to.</param>
        /// <param name="value">Value to compare with attribute.</param>
        /// <param name="parameterName">Proposed name for a new SQL command parameter.</param>
        /// <param name="parameter">Out: bind variable / query parameter representing value in the condition.</param>
        /// <returns>Into attribute matching vlaue SQL condition.</returns>
        /// <exception cref="ArgumentNullException"><b>attribute</b> is <b>null</b>.</exception>
        /// <exception cref="ArgumentException"><b>parameterName</b> is <b>null</b> or empty.</exception>
        [DelegationMethod]
        public virtual String BuildSingleCondition(IAttribute attribute, Object value, String parameterName, out DataParameter parameter)
        {
            if (attribute == null)
                throw new ArgumentNullException("attribute");

            var builder = new StringBuilder();
            AppendAttributeName(builder, attribute);

            return BuildSingleCondition(builder.ToString(), attribute.DbDataType, value, parameterName, new Lazy<IAttribute>(() => attribute), out parameter);
        }

        /// <summary>
        /// Builds condition matching attribute and specified value in SQL language of DB from connection (descriptive with parameter)
        /// </summary>
        /// <param name="name">Name of the parameter (e.g. attribute).</param>
        /// <param name="type">Parameter value type.</param>
        /// <param name="value">Value to compare with attribute.</param>
        /// <param name="parameterName">Proposed name for a new SQL command parameter.</param>
        /// <param name="attribute">Parameter attribute.</param>
        /// <param name="parameter">Out: bind variable / query parameter representing value in the condition.</param>
        /// <returns>Into attribute matching vlaue SQL condition.</returns>
        /// <exception cref="ArgumentNullException"><b>attribute</b> is <b>null</b>.</exception>
        /// <exception cref="ArgumentException"><b>parameterName</b> is <b>null</b> or empty.</exception>
        [Obsolete("ParameterType is obsolete, use DbDataType instead.")]
        public virtual String BuildSingleCondition(string name, ParameterType type, Object value, String parameterName,
            Lazy<IAttribute> attribute, out DataParameter parameter)
        {
            if (name == null)
                throw new ArgumentNullException("name");
            if (string.IsNullOrEmpty(parameterName))
                throw new ArgumentException("parameterName");

            var builder = new StringBuilder();
            builder.Append(name);

            // For null there is nothing to bind: the out parameter is null and the condition is
            // "is null".
            if (value == null || DBNull.Value == value)
            {
                builder.Append(" is null");
                parameter = null;
            }
            else
            {
                builder.Append(" = ");
                var bindingValue = GetParameterBindingValue(value, type, attribute);
                parameter = CreateDataParameter(parameterName, type, bindingValue, ParameterDirection.Input, attribute);
                AppendParameterName(builder, parameter);
            }

            return builder.ToString();
        }

        /// <summary>
        /// Builds condition matching attribute and specified value in SQL language of DB from connection (descriptive with parameter)
        /// </summary>
        /// <param name="name">Name of the parameter (e.g. attribute).</param>
        /// <param name="type">Parameter value type.</param>
        /// <param name="value">Value to compare with attribute.</param>
        /// <param name="parameterName">Proposed name for a new SQL command parameter.</param>
        /// <param name="attribute">Parameter attribute.</param>
        /// <param name="parameter">Out: bind variable / query parameter representing value in the condition.</param>
        /// <returns>Into attribute matching vlaue SQL condition.</returns>
        /// <exception cref="ArgumentNullException"><b>attribute</b> is <b>null</b>.</exception>
        /// <exception cref="ArgumentException"><b>parameterName</b> is <b>null</b> or empty.</exception>
        public virtual String BuildSingleCondition(string name, DbDataType type, Object value, String parameterName,
            Lazy<IAttribute> attribute, out DataParameter parameter)
        {
            if (name == null)
                throw new ArgumentNullException("name");
            if (string.IsNullOrEmpty(parameterName))
                throw new ArgumentException("parameterName");

            var builder = new StringBuilder();
            builder.Append(name);

            // For null the out parameter is null and no bind variable is made. Callers must check
            // for this before adding the parameter to a command.
            if (value == null || DBNull.Value == value)
            {
                builder.Append(" is null");
                parameter = null;
            }
            else
            {
                builder.Append(" = ");
                var bindingValue = GetParameterBindingValue(value, type, attribute);
                // The parameter name is used as given, without GetParameterName. Making it unique
                // within the command is the caller's job.
                parameter = CreateDataParameter(parameterName, type, bindingValue, ParameterDirection.Input, attribute);
                AppendParameterName(builder, parameter);
            }

            return builder.ToString();
        }

        /// <summary>
        /// Builds 'in' condition matching attributes and specified value collection in SQL language of DB from connection.
        /// If the list of values exceeds some limit, several 'or' connected 'in condithions' are generated.
        /// </summary>
        /// <param name="attribute">Attribute to apply condition to.</param>
        /// <param name="values">Collection of values to compare attribute with. If collection item is <b>null</b> condition <b>is null</b> is applied.</param>
        /// <returns>Into attribute collection matching vlaue SQL condition.</returns>
        /// <exception cref="ArgumentNullException"><b>attribute</b> or <b>values</b> is <b>null</b>.</exception>
        [DelegationMethod]
        public virtual String BuildInCondition(IAttribute attribute, IEnumerable values)
        {
            if (attribute == null)
                throw new ArgumentNullException("attribute");

            var builder = new StringBuilder();
            AppendAttributeName(builder, attribute);

            return BuildInCondition(builder.ToString(), attribute.DbDataType, values, new Lazy<IAttribute>(() => attribute));
        }

        /// <summary>
        /// Builds 'in' condition matching attributes and specified value collection in SQL language of DB from connection.
        /// If the list of values exceeds some limit, several 'or' connected 'in condithions' are generated.
        /// </summary>
        /// <param name="name">Name of the parameter (e.g. attribute).</param>
        /// <param name="type">Parameter value type.</param>
        /// <param name="values">Collection of values to compare attribute with. If collection item is <b>null</b> condition <b>is null</b> is applied.</param>
        /// <param name="attribute">Parameter attribute.</param>
        /// <returns>Into attribute collection matching vlaue SQL condition.</returns>
        /// <exception cref="ArgumentNullException"><b>name</b> or <b>values</b> is <b>null</b>.</exception>
        [Obsolete("ParameterType is obsolete, use DbDataType instead.")]
        public virtual String BuildInCondition(string name, ParameterType type, IEnumerable values, Lazy<IAttribute> attribute)
        {
            if (name == null)
                throw new ArgumentNullException("name");
            if (values == null)
                throw new ArgumentNullException("values");

            var lazyAttribute = attribute == null ? null : attribute.GetCached();

            var tmp = new List<String>();

            var resultBuilder = new StringBuilder(name);
            resultBuilder.Append(" in (");
            var count = 0;
            var includeNull = false;
            var stringValue = null as string;

            var maxInConditionLength = MaxInConditionLength;

            foreach (var v in values)
            {
                var literal = GetSqlLiteral(v, type, lazyAttribute);
                // A value whose literal is the SQL word null cannot match inside "in (...)", so it
                // is left out of the lists and becomes one "is null" clause. Duplicate nulls still
                // give only that one clause.
                if (string.Equals("null", literal, StringComparison.OrdinalIgnoreCase))
                    includeNull = true;
                else
                {
                    stringValue = literal;
                    // Split rule: a chunk is closed when it already holds MaxInConditionLength
                    // values, before the new value is added. With a limit of 3 and values 1..7 the
                    // chunks are "in (1,2,3)", "in (4,5,6)" and then "=7" from the tail.
                    if (count == maxInConditionLength)
                    {
                        // Drops the comma after the last value of the full chunk. It assumes the
                        // chunk has at least one value, which is true only when
                        // maxInConditionLength is above zero; a limit of zero would cut " in ("
                        // here instead.
                        resultBuilder.Length--; // remove last comma
                        resultBuilder.Append(')');
                        tmp.Add(resultBuilder.ToString());

                        resultBuilder = new StringBuilder(name);
                        resultBuilder.Append(" in (");
                        count = 0;
                    }
                    resultBuilder.Append(stringValue);
                    resultBuilder.Append(',');
                    count++;
                }
            }

            // Tail of the last chunk: count is the number of values in the still-open list. Zero
            // means no non-null value arrived after the last split, so no clause is added; one
            // value is written as "name=value" instead of a one-item list.
            if (count <= 1)
            {
                if (count == 1)
                {   // last in condition consists of only one item
                    // Cutting back to name.Length drops " in (", the value and its comma in one
                    // step. This works only because the builder was started from name; a prefix
                    // added before name would make this cut wrong.
                    resultBuilder.Length = name.Length;
                    resultBuilder.Append('=');
                    resultBuilder.Append(stringValue);
                    tmp.Add(resultBuilder.ToString());
                }
            }
            else
            {   // last in condition is longer that one, replace last comma with paranthesis
                // Two or more values: the trailing comma becomes the closing parenthesis. For "a
                // in (1,2," the result is "a in (1,2)".
                resultBuilder[resultBuilder.Length - 1] = ')';
                tmp.Add(resultBuilder.ToString());
            }

            if (includeNull)
            {
                resultBuilder = new StringBuilder(name);
                resultBuilder.Append(" is null");
                tmp.Add(resultBuilder.ToString());
            }

            // An empty values collection, or one with no values at all, gives a condition that is
            // always false. It is not an empty "in ()", which is not valid SQL.
            if (tmp.Count == 0)
                return "1=0";

            // A single clause is returned without parentheses. Two or more clauses are joined with
            // "or" and wrapped in parentheses, so the result stays one unit when the caller joins
            // it with "and".
            if (tmp.Count == 1)
                return tmp[0];

            // multiple conditions needed, add parenthesis and or
            resultBuilder = new StringBuilder();
            resultBuilder.Append('(');
            foreach (var cond in tmp)
            {
                resultBuilder.Append(cond);
                resultBuilder.Append(" or ");
            }
            // Removes the trailing " or ", which is 4 characters long.
            resultBuilder.Length -= 4; // cut off the last or
            resultBuilder.Append(')');
            return resultBuilder.ToString();
        }

        /// <summary>
        /// Builds 'in' condition matching attributes and specified value collection in SQL language of DB from connection.
        /// If the list of values exceeds some limit, several 'or' connected 'in condithions' are generated.
        /// </summary>
        /// <param name="name">Name of the parameter (e.g. attribute).</param>
        /// <param name="type">Parameter value type.</param>
        /// <param name="values">Collection of values to compare attribute with. If collection item is <b>null</b> condition <b>is null</b> is applied.</param>
        /// <param name="attribute">Parameter attribute.</param>
        /// <returns>Into attribute collection matching vlaue SQL condition.</returns>
        /// <exception cref="ArgumentNullException"><b>name</b> or <b>values</b> is <b>null</b>.</exception>
        public virtual String BuildInCondition(string name, DbDataType type, IEnumerable values, Lazy<IAttribute> attribute)
        {
            if (name == null)
                throw new ArgumentNullException("name");
            if (values == null)
                throw new ArgumentNullException("values");

            // The attribute is resolved at most once for the whole loop, not once per value.
            var lazyAttribute = attribute == null ? null : attribute.GetCached();

            var tmp = new List<String>();

            var resultBuilder = new StringBuilder(name);
            resultBuilder.Append(" in (");
            var count = 0;
            var includeNull = false;

            var stringValue = null as string;

            var maxInConditionLength = MaxInConditionLength;

            foreach (var v in values)
            {
                var literal = GetSqlLiteral(v, type, lazyAttribute);
                // Literals that read as the SQL null, in any letter case, are gathered into one
                // "is null" clause, because null never matches inside an in list.
                if (string.Equals("null", literal, StringComparison.OrdinalIgnoreCase))
                    includeNull = true;
                else
                {
                    stringValue = literal;
                    // A chunk is closed once it holds MaxInConditionLength values. With a limit of
                    // 2 and values 1..5 the result is "(a in (1,2) or a in (3,4) or a=5)".
                    if (count == maxInConditionLength)
                    {
                        resultBuilder.Length--; // remove last comma
                        resultBuilder.Append(')');
                        tmp.Add(resultBuilder.ToString());

                        resultBuilder = new StringBuilder(name);
                        resultBuilder.Append(" in (");
                        count = 0;
                    }
                    resultBuilder.Append(stringValue);
                    resultBuilder.Append(',');
                    count++;
                }
            }

            // Same tail handling as the ParameterType overload: zero values in the last chunk adds
            // nothing, and one value becomes "name=value".
            if (count <= 1)
            {
                if (count == 1)
                {   // last in condition consists of only one item
                    // Cutting back to name.Length drops " in (", the value and its comma in one
                    // step. This works only because the builder was started from name.
                    resultBuilder.Length = name.Length;
                    resultBuilder.Append('=');
                    resultBuilder.Append(stringValue);
                    tmp.Add(resultBuilder.ToString());
                }
            }
            else
            {   // last in condition is longer that one, replace last comma with paranthesis
                // Two or more values: the trailing comma becomes the closing parenthesis.
                resultBuilder[resultBuilder.Length - 1] = ')';
                tmp.Add(resultBuilder.ToString());
            }

            if (includeNull)
            {
                resultBuilder = new StringBuilder(name);
                resultBuilder.Append(" is null");
                tmp.Add(resultBuilder.ToString());
            }

            // No usable values gives a condition that is always false, rather than an "in ()" list
            // that is not valid SQL.
            if (tmp.Count == 0)
                return "1=0";

            if (tmp.Count == 1)
                return tmp[0];

            // multiple conditions needed, add parenthesis and or
            resultBuilder = new StringBuilder();
            resultBuilder.Append('(');
            foreach (var cond in tmp)
            {
                resultBuilder.Append(cond);
                resultBuilder.Append(" or ");
            }
            // Removes the trailing " or ", which is 4 characters long.
            resultBuilder.Length -= 4; // cut off the last or
            resultBuilder.Append(')');
            return resultBuilder.ToString();
        }

        /// <summary>
        /// Builds 'in' condition matching attributes and specified value collection, using bind variables, in SQL language of DB.
        /// If the list of values exceeds some limit, several 'or' connected 'in condithions' are generated.
        /// </summary>
        /// <param name="attribute">Attribute to apply condition to.</param>
        /// <param name="values">Collection of values to compare attribute with. If collection item is <b>null</b> condition <b>is null</b> is applied.</param>
        /// <param name="parameterName">Proposed name for the new SQL command parameter (see remarks).</param>
        /// <returns>Into attribute collection matching vlaue SQL condition.</returns>
        /// <remarks>
        /// <para>
        /// For each generated 'in' condition (which may be only one in case if the list of values
        /// is short enough). A unique SQL command parameter name is generated using the proposed
        /// name as a base. For the condition name of the first parameter will be the same as is
        /// supplied by <b>parameterName</b> while the rest of the parameter names will have an index
        /// suffice starting at 1 (so the second name will be <b>parameterName1</b>, the third <b>parameterName2</b>,
        /// and so on).
        /// </para>
        /// </remarks>
        /// <exception cref="ArgumentNullException"><b>attribute</b> or <b>values</b> is <b>null</b>.</exception>
        /// <exception cref="ArgumentException"><b>parameterName</b> is <b>null</b> or empty.</exception>
        [DelegationMethod]
        public virtual IEnumerable<KeyValuePair<string, IList<DataParameter>>> BuildMultipleInConditionsEnumerable
            (IAttribute attribute, IEnumerable values, string parameterName)
        {
            if (attribute == null)
                throw new ArgumentNullException("attribute");

            var builder = new StringBuilder();
            AppendAttributeName(builder, attribute);

            return BuildMultipleInConditionsEnumerable(builder.ToString(), attribute.DbDataType, values, parameterName, new Lazy<IAttribute>(() => attribute));
        }

        /// <summary>
        /// Builds 'in' condition matching attributes and specified value collection, using bind variables, in SQL language of DB.
        /// If the list of values exceeds some limit, several 'or' connected 'in condithions' are generated.
        /// </summary>
        /// <param name="name">Name of the parameter (e.g. attribute).</param>
        /// <param name="type">Parameter value type.</param>
        /// <param name="values">Collection of values to compare attribute with. If collection item is <b>null</b> condition <b>is null</b> is applied.</param>
        /// <param name="parameterName">Proposed name for the new SQL command parameter (see remarks).</param>
        /// <param name="attribute">Parameter attribute.</param>
        /// <returns>Into attribute collection matching vlaue SQL condition.</returns>
        /// <remarks>
        /// <para>
        /// For each generated 'in' condition (which may be only one in case if the list of values
        /// is short enough). A unique SQL command parameter name is generated using the proposed
        /// name as a base. For the condition name of the first parameter will be the same as is
        /// supplied by <b>parameterName</b> while the rest of the parameter names will have an index
        /// suffice starting at 1 (so the second name will be <b>parameterName1</b>, the third <b>parameterName2</b>,
        /// and so on).
        /// </para>
        /// </remarks>
        /// <exception cref="ArgumentNullException"><b>name</b> or <b>values</b> is <b>null</b>.</exception>
        /// <exception cref="ArgumentException"><b>parameterName</b> is <b>null</b> or empty.</exception>
        [Obsolete("ParameterType is obsolete, use DbDataType instead.")]
        public virtual IEnumerable<KeyValuePair<string, IList<DataParameter>>> BuildMultipleInConditionsEnumerable
            (string name, ParameterType type, IEnumerable values, string parameterName, Lazy<IAttribute> attribute)
        {
            if (name == null)
                throw new ArgumentNullException("name");
            if (values == null)
                throw new ArgumentNullException("values");
            if (string.IsNullOrEmpty(parameterName))
                throw new ArgumentException("parameterName");

            var lazyAttribute = attribute == null ? null : attribute.GetCached();

            var resultBuilder = new StringBuilder(name);
            resultBuilder.Append(" in (");

            var paramList = new List<DataParameter>();
            var includeNull = false;

            var maxInConditionLength = MaxInConditionLength;

            var parameterNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (var v in values)
            {
                var pbValue = GetParameterBindingValue(v, type, lazyAttribute);
                // A null binding value cannot be matched by "in", so the null check is kept apart
                // from the lists. Only the final yielded condition carries it, as an "or name is
                // null" branch, or as a lone "is null" when no other values remain.
                if (pbValue == null || DBNull.Value == pbValue)
                    includeNull = true;
                else
                {
                    // This is an iterator, so each full chunk is yielded with its own parameter
                    // list. The caller has to run every yielded condition, usually as separate
                    // commands; the chunks are not joined with "or" here. Nothing in the method
                    // body runs, including the argument checks, until enumeration begins.
                    if (paramList.Count == maxInConditionLength)
                    {
                        // Removes the trailing ", " (two characters) after the last parameter
                        // name.
                        resultBuilder.Length -= 2;
                        resultBuilder.Append(')');
                        yield return new KeyValuePair<string, IList<DataParameter>>(resultBuilder.ToString(), paramList);

                        // Parameter names must be unique only within one chunk, so the set of used
                        // names starts over for each new chunk.
                        parameterNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                        resultBuilder = new StringBuilder(name);
                        resultBuilder.Append(" in (");

                        paramList = new List<DataParameter>();
                    }

                    var paraName = new StringBuilder(parameterName.Length + 3);
                    paraName.Append(parameterName);

                    // The proposed name gets the position within the chunk as a suffix, so a base
                    // name of "p" gives "p0", "p1" and so on. GetParameterName then makes the name
                    // unique against the chunk's name set.
                    paraName.Append(paramList.Count.ToString(CultureInfo.InvariantCulture));

                    var uniqueName = GetParameterName(paraName.ToString(), parameterNames);
                    var param = CreateDataParameter(uniqueName, type, pbValue, ParameterDirection.Input, lazyAttribute);
                    paramList.Add(param);

                    AppendParameterName(resultBuilder, param);
                    resultBuilder.Append(", ");
                }
            }

            // Tail handling. When the last chunk holds no parameters, a lone "is null" is yielded
            // only if a null was seen; otherwise nothing more is yielded. If earlier chunks were
            // already yielded, the null test is emitted as a separate condition with an empty
            // parameter list.
            if (paramList.Count <= 1)
            {
                if (paramList.Count == 0)
                {
                    if (includeNull)
                    {
                        // Cutting back to name.Length drops " in (" and leaves only the column
                        // expression.
                        resultBuilder.Length = name.Length;
                        resultBuilder.Append(" is null");
                        yield return new KeyValuePair<string, IList<DataParameter>>(resultBuilder.ToString(), paramList);
                    }
                    yield break;
                }
                // A single-parameter tail is renamed back to the plain proposed name and written
                // as "name = :param". The parameter is renamed before its name is appended, so the
                // SQL text and the parameter object stay in step.
                paramList[0].ParameterName = parameterName;
                resultBuilder.Length = name.Length;
                resultBuilder.Append(" = ");
                AppendParameterName(resultBuilder, paramList[0]);
            }
            else
            {
                resultBuilder.Length -= 2;
                resultBuilder.Append(')');
            }

            // The null branch is added only to the last yielded condition. Running the chunks as
            // separate queries and combining their rows therefore still finds rows with null
            // values exactly once.
            if (includeNull)
            {
                var cond = resultBuilder.ToString();
                resultBuilder = new StringBuilder();

                resultBuilder.Append('(');
                resultBuilder.Append(cond);
                resultBuilder.Append(" or ");
                resultBuilder.Append(name);
                resultBuilder.Append(" is null)");
            }

            yield return new KeyValuePair<string, IList<DataParameter>>(resultBuilder.ToString(), paramList);
        }

        /// <summary>
        /// Builds 'in' condition matching attributes and specified value collection, using bind variables, in SQL language of DB.
        /// If the list of values exceeds some limit, several 'or' connected 'in condithions' are generated.
        /// </summary>
        /// <param name="name">Name of the parameter (e.g. attribute).</param>
        /// <param name="type">Parameter value type.</param>
        /// <param name="values">Collection of values to compare attribute with. If collection item is <b>null</b> condition <b>is null</b> is applied.</param>
        /// <param name="parameterName">Proposed name for the new SQL command parameter (see remarks).</param>
        /// <param name="attribute">Parameter attribute.</param>
        /// <returns>Into attribute collection matching vlaue SQL condition.</returns>
        /// <remarks>
        /// <para>
        /// For each generated 'in' condition (which may be only one in case if the list of values
        /// is short enough). A unique SQL command parameter name is generated using the proposed
        /// name as a base. For the condition name of the first parameter will be the same as is
        /// supplied by <b>parameterName</b> while the rest of the parameter names will have an index
        /// suffice starting at 1 (so the second name will be <b>parameterName1</b>, the third <b>parameterName2</b>,
        /// and so on).
        /// </para>
        /// </remarks>
        /// <exception cref="ArgumentNullException"><b>name</b> or <b>values</b> is <b>null</b>.</exception>
        /// <exception cref="ArgumentException"><b>parameterName</b> is <b>null</b> or empty.</exception>
        public virtual IEnumerable<KeyValuePair<string, IList<DataParameter>>> BuildMultipleInConditionsEnumerable
            (string name, DbDataType type, IEnumerable values, string parameterName, Lazy<IAttribute> attribute)
        {
            if (name == null)
                throw new ArgumentNullException("name");
            if (values == null)
                throw new ArgumentNullException("values");
            if (string.IsNullOrEmpty(parameterName))
                throw new ArgumentException("parameterName");

            var lazyAttribute = attribute == null ? null : attribute.GetCached();

            var resultBuilder = new StringBuilder(name);
            resultBuilder.Append(" in (");

            var paramList = new List<DataParameter>();
            var includeNull = false;

            var maxInConditionLength = MaxInConditionLength;

            var parameterNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (var v in values)
            {
                var pbValue = GetParameterBindingValue(v, type, lazyAttribute);
                // Null and DBNull binding values are left out of the parameter lists and become a
                // single "is null" test on the final condition.
                if (pbValue == null || DBNull.Value == pbValue)
                    includeNull = true;
                else
                {
                    // An iterator: each full chunk is yielded with its own parameter list, and the
                    // chunks are not joined with "or". The argument checks above run only when
                    // enumeration begins.
                    if (paramList.Count == maxInConditionLength)
                    {
                        // Removes the trailing ", " after the last parameter name.
                        resultBuilder.Length -= 2;
                        resultBuilder.Append(')');
                        yield return new KeyValuePair<string, IList<DataParameter>>(resultBuilder.ToString(), paramList);

                        // Names must be unique only within one chunk's command, so the set of used
                        // names starts over here.
                        parameterNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                        resultBuilder = new StringBuilder(name);
                        resultBuilder.Append(" in (");

                        paramList = new List<DataParameter>();
                    }

                    var paraName = new StringBuilder(parameterName.Length + 3);
                    paraName.Append(parameterName);

                    // The suffix is the position within the chunk, so a base name of "id" gives
                    // "id0", "id1" and so on, restarting in each chunk.
                    paraName.Append(paramList.Count.ToString(CultureInfo.InvariantCulture));

                    var uniqueName = GetParameterName(paraName.ToString(), parameterNames);
                    var param = CreateDataParameter(uniqueName, type, pbValue, ParameterDirection.Input, lazyAttribute);
                    paramList.Add(param);

                    AppendParameterName(resultBuilder, param);
                    resultBuilder.Append(", ");
                }
            }

            // The tail is handled the same way as in the ParameterType overload: no parameters and
            // no null yields nothing more, and a lone null yields "name is null".
            if (paramList.Count <= 1)
            {
                if (paramList.Count == 0)
                {
                    if (includeNull)
                    {
                        resultBuilder.Length = name.Length;
                        resultBuilder.Append(" is null");
                        yield return new KeyValuePair<string, IList<DataParameter>>(resultBuilder.ToString(), paramList);
                    }
                    yield break;
                }
                // A single parameter is renamed back to the plain proposed name before its name
                // goes into the text, so the SQL and the parameter match.
                paramList[0].ParameterName = parameterName;
                resultBuilder.Length = name.Length;
                resultBuilder.Append(" = ");
                AppendParameterName(resultBuilder, paramList[0]);
            }
            else
            {
                resultBuilder.Length -= 2;
                resultBuilder.Append(')');
            }

            // Only the last yielded condition gets "or name is null", so each null row is found by
            // exactly one chunk.
            if (includeNull)
            {
                var cond = resultBuilder.ToString();
                resultBuilder = new StringBuilder();

                resultBuilder.Append('(');
                resultBuilder.Append(cond);
                resultBuilder.Append(" or ");
                resultBuilder.Append(name);
                resultBuilder.Append(" is null)");
            }

            yield return new KeyValuePair<string, IList<DataParameter>>(resultBuilder.ToString(), paramList);
        }

        /// <summary>
        /// Gets name of rowid pseudo column in SQL command.
        /// </summary>
        public virtual string RowIdPseudoColumn
        {
            get
            {
                // Null means this dialect has no rowid pseudo column.
                return null;
            }
        }

        /// <summary>
        /// Builds SQL command for inserting attributes into given table.
        /// Parameter names are guaranteed to be unique agains set provided in <b>usedNames</b>.
        /// These generated parameters are supposed to be stored withing a command, and
        /// hence create new context for names if the parameters are to be shared within
        /// one command.
        /// </summary>
        /// <param name="table">Table to insert values in.</param>
        /// <param name="attributes">Attributes of table which are gonna (or may not be) filled with some values.</param>
        /// <param name="usedNames">Names of parameters to generate unique ones agains (this collection will not be modified).</param>
        /// <param name="parameters">Out: Array of parameters corresponding to entries in SQL statement.</param>
        /// <returns>SQL command inserting attributes into given table.</returns>
        /// <exception cref="ArgumentNullException"><b>table</b> or <b>attributes</b> is <b>null</b>.</exception>
        /// <exception cref="ArgumentOutOfRangeException"><b>attributes</b> are empty.</exception>
        public virtual string BuildInsertCommand(ITable table, IAttribute[] attributes, ITbSet<string> usedNames, out DataParameter[] parameters)
        {
            if (table == null)
                throw new ArgumentNullException("table");
            if (attributes == null)
                throw new ArgumentNullException("attributes");

            var attrCount = attributes.Length;
            if (attrCount == 0)
                throw new ArgumentOutOfRangeException("attributes");

            var builder = new StringBuilder();

            builder.Append("insert into ");

            AppendTableName(builder, table);

            builder.Append(" (");

            for (var i = 0; i < attrCount; i++)
            {
                AppendAttributeName(builder, attributes[i]);
                builder.Append(", ");
            }
            // Removes the trailing ", " after the last column name. This is safe because an empty
            // attribute list was rejected above.
            builder.Length -= 2;
            builder.Append(") values (");

            // Without a set from the caller a new case-insensitive set is used. Otherwise the
            // caller's set is passed to GetParameterName, which is responsible for the uniqueness
            // of the names it returns.
            if (usedNames == null)
                usedNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            var tmpParams = new List<DataParameter>(attrCount);
            for (var i = 0; i < attrCount; i++)
            {
                var attr = attributes[i];
                // Parameter names start from the lower-case attribute name, and values are left
                // unset so the caller binds them later. The parameters come out in the same order
                // as the columns.
                var paramName = GetParameterName(attr.Name.ToLowerInvariant(), usedNames);
                var param = CreateDataParameter(paramName, attr.DbDataType, null, ParameterDirection.Input, new Lazy<IAttribute>(() => attr));
                AppendParameterName(builder, param);
                builder.Append(", ");
                tmpParams.Add(param);
            }

            // Removes the trailing ", " after the last parameter.
            builder.Length -= 2;
            parameters = tmpParams.ToArray();

            builder.Append(')');

            return builder.ToString();
        }

        /// <summary>
        /// Builds SQL command for updaing attributes in given table.
        /// Parameter names are guaranteed to be unique agains set provided in <b>usedNames</b>.
        /// These generated parameters are supposed to be stored withing a command, and
        /// hence create new context for names if the parameters are to be shared within
        /// one command.
        /// </summary>
        /// <param name="table">Table update values in.</param>
        /// <param name="attributes">Attributes of table which are gonna (or may not be) filled with some values.</param>
        /// <param name="usedNames">Names of parameters to generate unique ones agains (this collection will not be modified).</param>
        /// <param name="parameters">Out: Array of parameters corresponding to entries in SQL statement.</param>
        /// <returns>SQL command updating attributes in given table.</returns>
        /// <exception cref="ArgumentNullException"><b>table</b> or <b>attributes</b> is <b>null</b>.</exception>
        /// <exception cref="ArgumentOutOfRangeException"><b>attributes</b> are empty.</exception>
        public virtual string BuildUpdateCommand(ITable table, IAttribute[] attributes, ITbSet<string> usedNames, out DataParameter[] parameters)
        {
            if (table == null)
                throw new ArgumentNullException("table");
            if (attributes == null)
                throw new ArgumentNullException("attributes");

            var attrCount = attributes.Length;
            if (attrCount == 0)
                throw new ArgumentOutOfRangeException("attributes");

            var builder = new StringBuilder();

            builder.Append("update ");

            AppendTableName(builder, table);

            builder.Append(" set ");

            if (usedNames == null)
                usedNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            var tmpParams = new List<DataParameter>(attrCount);
            for (var i = 0; i < attrCount; i++)
            {
                var attribute = attributes[i];
                AppendAttributeName(builder, attribute);
                builder.Append(" = ");

                // Each parameter starts from the lower-case attribute name. It is created with no
                // value, for the caller to bind.
                var pName = GetParameterName(attribute.Name.ToLowerInvariant(), usedNames);
                var param = CreateDataParameter(pName, attribute.DbDataType, null, ParameterDirection.Input, new Lazy<IAttribute>(() => attribute));
                AppendParameterName(builder, param);
                builder.Append(", ");
                tmpParams.Add(param);
            }
            // Removes the trailing ", " after the last assignment. The statement has no where
            // clause, so the caller must append one, or the update applies to every row.
            builder.Length -= 2;

            parameters = tmpParams.ToArray();

            return builder.ToString();
        }

        /// <summary>
        /// Builds SQL command for deleting the from a given table.
        /// </summary>
        /// <param name="table">Table to delete from.</param>
        /// <returns>SQL command deleting from a given table.</returns>
        /// <exception cref="ArgumentNullException"><b>table</b> is <b>null</b>.</exception>
        public virtual string BuildDeleteCommand(ITable table)
        {
            if (table == null)
                throw new ArgumentNullException("table");

            var builder = new StringBuilder();

            builder.Append("delete from ");

            AppendTableName(builder, table);

            // The statement has no where clause, so the caller appends the condition. Used as it
            // is, it deletes every row.
            return builder.ToString();
        }

        /// <summary>
        /// Builds SQL command for counting the rows in a given table.
        /// </summary>
        /// <param name="table">Table to count rows of.</param>
        /// <returns>SQL command counting rows in a given table.</returns>
        /// <exception cref="ArgumentNullException"><b>table</b> is <b>null</b>.</exception>
        public virtual string BuildCountCommand(ITable table)
        {
            if (table == null)
                throw new ArgumentNullException("table");

            var builder = new StringBuilder();

            builder.Append("select count(*) from ");

            AppendTableName(builder, table);

            return builder.ToString();
        }

        /// <summary>
        /// Builds SQL command for selecting attributes from given table and conditions.
        /// List of selected attributes tries to include just surely distinct rows which is
        /// in most providers checked according to primary key attributes.
        /// Table alias 'f' is used to uniquiely identify given attributes to avoid possible
        /// conflicts with reserved words in chosen database language or attributes shared
        /// with other tables which can be joined in the future.
        /// Resulting from-part of a select statement is linked to given condition with the
        /// only exclusion of situation when parameter supplied as <b>null</b> in which case
        /// where-part is not present in resulting select statement of course.
        /// </summary>
        /// <param name="table">Table to select from.</param>
        /// <param name="attributes">Attributes of table to be selected - if value is <b>null</b> entire given collection of selected attributes will be used for selected and formated it seems for the descriptor about to be created). If value is empty only attribute to indicate existence of selected rows in table depending on given condition should be selected.</param>
        /// <param name="condition">Condition used to filter selected rows.</param>
        /// <param name="parameters">Query parameters for the condition string, may contain <b>null</b> value (which means no parameters at all).</param>
        /// <param name="fragments">Out: Array of select fragments (see <see cref="CommandRewriter.SelectFragment"/>) corresponding to selected attributes.</param>
        /// <returns>SQL command selecting attributes from given table and conditions.</returns>
        /// <exception cref="ArgumentNullException"><b>table</b> or <b>attributes</b> is <b>null</b>.</exception>
        /// <remarks>
        /// <para>
        /// Attribute lists is sometimes handled as a bitmask rather than a list of attributes
        /// so it is important for returned command to obey that order. The select list which is dynamically
        /// generated from rows may not necessary follows that exact order since it may break
        /// the command select syntax (eg: starting with a comma).
        /// </para>
        /// </remarks>
        public virtual string BuildSelectCommand(ITable table, KeyValuePair<IAttribute, Type>[] attributes, string condition, ICollection<DataParameter> parameters, out KeyValuePair<int, CommandRewriter.SelectFragment>[] fragments)
        {
            return BuildSelectCommand(table, attributes, condition, parameters, OptimizationLevel.Safe, out fragments);
        }

        /// <summary>
        /// Builds SQL command for selecting attributes from given table and conditions.
        /// List of selected attributes tries to include just surely distinct rows which is
        /// in most providers checked according to primary key attributes.
        /// Table alias 'f' is used to uniquiely identify given attributes to avoid possible
        /// conflicts with reserved words in chosen database language or attributes shared
        /// with other tables which can be joined in the future.
        /// Resulting from-part of a select statement is linked to given condition with the
        /// only exclusion of situation when parameter supplied as <b>null</b> in which case
        /// where-part is not present in resulting select statement of course.
        /// </summary>
        /// <param name="table">Table to select from.</param>
        /// <param name="attributes">Attributes of table to be selected - if value is <b>null</b> entire given collection of selected attributes will be used for selected and formated it seems for the descriptor about to be created). If value is empty only attribute to indicate existence of selected rows in table depending on given condition should be selected.</param>
        /// <param name="condition">Condition used to filter selected rows.</param>
        /// <param name="parameters">Query parameters for the condition string, may contain <b>null</b> value (which means no parameters at all).</param>
        /// <param name="level">Level of optimization provided. High level instructs the rewriter to make any compromise (logical or otherwise) do get better results, whereas lower level instructs to keep user supplied code intact so the existing functionality will not be affected. Also tells how context log should exactly behave (either sampling or logging).</param>
        /// <param name="fragments">Out: Array of select fragments (see <see cref="CommandRewriter.SelectFragment"/>) corresponding to selected attributes.</param>
        /// <returns>SQL command selecting attributes from given table and conditions.</returns>
        /// <exception cref="ArgumentNullException"><b>table</b> or <b>attributes</b> is <b>null</b>.</exception>
        /// <remarks>
        /// <para>
        /// Attribute lists is sometimes handled as a bitmask rather than a list of attributes
        /// so it is important for returned command to obey that order. The select list which is dynamically
        /// generated from rows may not necessary follows that exact order since it may break
        /// the command select syntax (eg: starting with a comma).
        /// </para>
        /// </remarks>
        public virtual string BuildSelectCommand(ITable table, KeyValuePair<IAttribute, Type>[] attributes, string condition, ICollection<DataParameter> parameters, OptimizationLevel level, out KeyValuePair<int, CommandRewriter.SelectFragment>[] fragments)
        {
            if (table == null)
                throw new ArgumentNullException("table");
            if (attributes == null)
                throw new ArgumentNullException("attributes");

            // The starting capacity is only a size hint: 44 characters plus about 20 for each
            // attribute.
            var builder = new StringBuilder(44 + (20 * attributes.Length));

            fragments = new KeyValuePair<int, CommandRewriter.SelectFragment>[attributes.Length];
            var paraCnt = 0;

            var rewriter = new CommandRewriter(connection);

            builder.Append("select ");
            // With no attributes the statement selects a constant "1". This tests whether any rows
            // exist, and the returned fragments array is then empty.
            if (attributes.Length == 0)
            {
                builder.Append("1 ");
            }
            else
            {
                // The command info (the from and where parts and the parameter values) is built
                // only if the rewriter asks for it. GetCached makes it built at most once for all
                // attributes.
                var cached = new Lazy<CommandInfo>(() =>
                {
                    var info = new CommandInfo();

                    var fromBuilder = new StringBuilder(16);
                    AppendTableName(fromBuilder, table);

                    info.From = fromBuilder.ToString();
                    info.Where = condition;
                    if (parameters != null && parameters.Count != 0)
                        info.Parameters = parameters.Select(p => p.Values).ToArray();
                    return info;
                });
                cached = cached.GetCached();

                for (var i = 0; i < attributes.Length; ++i)
                {
                    var attribute = attributes[i].Key;
                    // Every column is qualified with the alias "f", which matches the " f"
                    // appended after the table name below. Changing one without the other breaks
                    // the statement.
                    var attrBuilder = new StringBuilder("f.", 20);
                    AppendAttributeName(attrBuilder, attribute);
                    var type = attributes[i].Value;
                    // A null type means the default is used, which is the nullable form for
                    // nullable value-type attributes.
                    if (type == null)
                        type = GetDefaultSelectTypeFor(attribute);
                    var fragment = rewriter.RewriteSelect(attrBuilder.ToString(), type, level, cached);
                    builder.Append(fragment.Text);
                    builder.Append(", ");
                    // Each fragment is stored with the index of its first field in the result row.
                    // One fragment can take up several fields, so for NumberOfFields values of 1,
                    // 2 and 1 the start indexes are 0, 1 and 3.
                    fragments[i] = new KeyValuePair<int, CommandRewriter.SelectFragment>(paraCnt, fragment);
                    paraCnt += fragment.NumberOfFields;
                }
                // remove last ", "
                builder.Length -= 2;
            }

            builder.Append(" from ");

            AppendTableName(builder, table);
            builder.Append(" f");

            // With a null or empty condition the where part is left out, so every row is selected.
            if (!string.IsNullOrEmpty(condition))
            {
                builder.Append(" where ");
                builder.Append(condition);
            }

            return builder.ToString();
        }

        /// <summary>
        /// Gets .Net type to use for nullable values.
        /// </summary>
        /// <param name="attribute">Attribute for which the type is needed.</param>
        /// <returns>.Net type to use for nullable values.</returns>
        [CanBeNull]
        protected virtual Type GetDefaultSelectTypeFor([NotNull] IAttribute attribute)
        {
            if (attribute == null)
                throw new ArgumentNullException("attribute");

            var type = attribute.DotNetType;
            // Only value types on nullable attributes are wrapped. Reference types, and types that
            // are null, are returned as they are.
            if (type != null && attribute.Nullable && type.IsValueType)
            {
                if (type.Equals(typeof(long)))
                    type = typeof(long?);
                else if (type.Equals(typeof(double)))
                    type = typeof(double?);
                else if (type.Equals(typeof(int)))
                    type = typeof(int?);
                else if (type.Equals(typeof(decimal)))
                    type = typeof(decimal?);
                else if (type.Equals(typeof(bool)))
                    type = typeof(bool?);
                else if (type.Equals(typeof(short)))
                    type = typeof(short?);
                else if (type.Equals(typeof(float)))
                    type = typeof(float?);
                else if (type.Equals(typeof(char)))
                    type = typeof(char?);
                else if (type.Equals(typeof(byte)))
                    type = typeof(byte?);
                else if (type.Equals(typeof(DateTime)))
                    type = typeof(DateTime?);
                else if (type.Equals(typeof(Guid)))
                    type = typeof(Guid?);
                else
                    type = typeof(Nullable<>).MakeGenericType(type);
            }
            return type;
        }

        /// <summary>
        /// Gets condition which sorts NULL values first in the retrieval result.
        /// This is typically appended after ORDER BY.
        /// </summary>
        /// <returns>Condition which sorts NULL values first in the retrieval result.</returns>
        public virtual string BuildNullsFirstCondition()
        {
            // The base class adds no nulls-first clause, so the database's default null order
            // applies. Subclasses return their own clause.
            return "";
        }

        /// <summary>
        /// Gets condition which sorts NULL values last in the retrieval result.
        /// This is typically appended after ORDER BY.
        /// </summary>
        /// <returns>Condition which sorts NULL values last in the retrieval result.</returns>
        public virtual string BuildNullsLastCondition()
        {
            return "";
        }

        /// <summary>
        /// Gets condition which if the expression is NULL, uses defaultValue instead.
        /// </summary>
        /// <param name="expression">The expression that is tested for NULL, if NULL is used here, defaultValue is returned.</param>
        /// <param name="defaultValue">Value that is replaces expression if expression is NULL. If NULL is specified here, string "NULL" is returned.</param>
        /// <returns></returns>
        public virtual string BuildIfNullCondition(string expression, string defaultValue)
        {
            // A null expression or default is written as the SQL word NULL, so the result stays
            // valid SQL.
            if (expression == null)
                expression = "NULL";
            if (defaultValue == null)
                defaultValue = "NULL";

            //Default. May be overridden in subclass, if there is a better option.
            StringBuilder sb = new StringBuilder();
            sb.Append("case when ");
            sb.Append(expression);
            sb.Append(" is null then ");
            sb.Append(defaultValue);
            sb.Append(" else ");
            // The expression text appears twice in the result, so any side effects or cost in it
            // occur twice.
            sb.Append(expression);
            sb.Append(" end");
            return sb.ToString();

        }

        /// <summary>
        /// Performs any changes needed to the select statement to enable this driver
        /// to select the requested pseudo column (typically the Object ID) along with
        /// other attributes.
        /// </summary>
        /// <param name="selectStatement">The select statement as built by other methods within this driver.</param>
        /// <returns>The select statement, with any needed modifications</returns>
        [NotNull]
        public virtual string BuildPseudoColumnQuery([NotNull] string selectStatement)
        {
            if (selectStatement == null)
                throw new ArgumentNullException("selectStatement");

            // The base class returns the statement unchanged.
            return selectStatement;
        }

        /// <summary>
        /// Gets an expression that concatenates arguments.
        /// </summary>
        /// <param name="values">Expressions to concatenate.</param>
        /// <returns>Concatenating expression</returns>
        public virtual string BuildConcatExpression([NotNull] params string[] values)
        {
            if (values == null)
                throw new ArgumentNullException("values");
            //Default implementation is standard SQL syntax, override for custom provider if needed.
            var sb = new StringBuilder();
            // Null and empty parts are skipped, so they add no "||" to the result.
            foreach (var val in values)
                if (!string.IsNullOrEmpty(val))
                {
                    sb.Append(val);
                    sb.Append(" || ");
                }

            //Remove the last ||
            if (sb.Length > 4)
                sb.Length -= 4;

            return sb.ToString();
        }

        /// <summary>
        /// Get a translation object for the given value and type, looking up the SQL dialect.
        /// </summary>
        /// <param name="value">Property value.</param>
        /// <param name="type">Property type.</param>
        /// <param name="attribute">Property attribute for the given value, can be null.</param>
        /// <returns>Translation object, never null.</returns>
        [NotNull]
        [DelegationMethod]
        [Obsolete("ParameterType is obsolete, use DbDataType instead.")]
        public virtual string GetSqlLiteral(object value, ParameterType type, Lazy<IAttribute> attribute)
        {
            return GetSqlLiteral(value, type.ToDbDataType(), attribute);
        }

        /// <summary>
        /// Get a object suitable for use as an SQL binding value for the specified type.
        /// </summary>
        /// <param name="value">Property value.</param>
        /// <param name="type">Property type.</param>
        /// <param name="attribute">Property attribute for the given value, can be null.</param>
        /// <returns>.Net object to be used as an SQL binding value.</returns>
        [Obsolete("ParameterType is obsolete, use DbDataType instead.")]
        public virtual object GetParameterBindingValue(object value, ParameterType type, Lazy<IAttribute> attribute)
        {
            // Number parameters with an attribute that can be resolved take the attribute's own
            // database type, so the binding value matches the column. Otherwise the type is mapped
            // directly.
            if (type == ParameterType.Number && attribute != null)
            {
                var attr = attribute.Invoke();
                if (attr != null)
                    return GetParameterBindingValue(value, attr.DbDataType, new Lazy<IAttribute>(() => attr));
            }
            return GetParameterBindingValue(value, type.ToDbDataType(), attribute);
        }

        /// <summary>
        /// Gets connection passed to builder on construction time.
        /// </summary>
        protected Connection Connection
        {
            get { return connection; }
        }

        /// <summary>
        /// Gets the underlying value of an enum.
        /// This will be either sbyte, byte, short, ushort, int, uint, long, or ulong (depending
        /// on the specific enum type).
        /// </summary>
        /// <param name="value">Enum value to convert.</param>
        /// <returns>Undelying value of enum.</returns>
        protected virtual Object ConvertToUnderlyingValue(Enum value)
        {
            var underlying = Enum.GetUnderlyingType(value.GetType());
            // The invariant culture makes the conversion independent of the current thread
            // culture.
            return Convert.ChangeType(value, underlying, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Checks whether the name is a valid identifier for Sql language of database associated with current connection.
        /// </summary>
        /// <param name="identifier">Check whether this is a valid Sql identifier.</param>
        /// <returns>Indication whether name is valid identifier.</returns>
        protected bool IsSqlLanguageIdentifier(string identifier)
        {
            if (string.IsNullOrEmpty(identifier))
                return false;

            // The first character must be an ASCII letter. Digits and '_' are allowed only after
            // it.
            if (!IsAsciiCharacter(identifier[0]))
                return false;

            for (int i = 1, l = identifier.Length; i < l; i++)
            {
                var c = identifier[i];
                if (!IsAsciiCharacter(c) && !IsAsciiDigit(c) && c != '_')
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Converts any string into a valid identifier for Sql language of database associated with current connection.
        /// </summary>
        /// <param name="identifier">Name to be converted into valid identifier.</param>
        /// <param name="maxLength">Maximal length of resulting identifier (depending on the context).</param>
        /// <returns>Converted valid Sql identifier.</returns>
        protected StringBuilder ConvertToSqlLanguageIdentifier(String identifier, int maxLength)
        {
            // A null or empty input becomes "A", so the result is never empty.
            if (String.IsNullOrEmpty(identifier))
                return new StringBuilder("A");

            // The result is cut to maxLength characters. It is not made unique, so two inputs that
            // differ only after that length, or only in replaced characters, give the same
            // identifier.
            int len = Math.Min(identifier.Length, maxLength);
            var ret = new StringBuilder(len);

            var c = identifier[0];
            // Any character that is not allowed, including a first character that is a digit or
            // '_', is replaced with 'A'. So "1a-b" becomes "AaAb".
            if (IsAsciiCharacter(c))
                ret.Append(c);
            else
                ret.Append('A');

            for (var i = 1; i < len; i++)
            {
                c = identifier[i];
                if (IsAsciiCharacter(c) || IsAsciiDigit(c) || c == '_')
                    ret.Append(c);
                else
                    ret.Append('A');
            }
            return ret;
        }

        /// <summary>
        /// Determines the assigned character is ASCII character.
        /// </summary>
        /// <param name="c">Character to check.</param>
        /// <returns>Value indicating whether the assigned character is ASCII character.</returns>
        protected static bool IsAsciiCharacter(char c)
        {
            return ('A' <= c && c <= 'Z' || 'a' <= c && c <= 'z');
        }

        /// <summary>
        /// Determines the assigned character is ASCII decimal digit.
        /// </summary>
        /// <param name="c">Character to check.</param>
        /// <returns>Value indicating whether the assigned character is ASCII decimal digit.</returns>
        protected static bool IsAsciiDigit(char c)
        {
            return ('0' <= c && c <= '9');
        }

        /// <summary>
        /// Invoked in <see cref="BuildSingleCondition(string, ParameterType, object, string, Lazy{IAttribute}, out DataParameter)"/> and <see cref="BuildMultipleInConditionsEnumerable(string, ParameterType, IEnumerable, string, Lazy{IAttribute})"/>
        /// to create the data paramater to be used in the generated where clause. This method may be
        /// overridden by respective provided root driver specific to main (tabled) data provider.
        /// </summary>
        /// <remarks>
        /// <para>
        /// For <see cref="ParameterType.Number"/> with a resolvable <b>attribute</b> the attribute's
        /// database type is used instead.
        /// </para>
        /// </remarks>
        /// <param name="name">Parameter name.</param>
        /// <param name="type">Parameter type - only valid for parameterized conditions.</param>
        /// <param name="value">Value to be bound to the parameter.</param>
        /// <param name="direction">Direction of the bind variable (all binds created for in conditions are input, so always supply <see cref="ParameterDirection.Input"/> here).</param>
        /// <param name="attribute">The optional constraint attribute (may be null).</param>
        /// <returns>New data parameter to be used in IN clause.</returns>
        [Obsolete("ParameterType is obsolete, use DbDataType instead.")]
        protected virtual DataParameter CreateDataParameter(string name, ParameterType type, Object value, ParameterDirection direction, Lazy<IAttribute> attribute)
        {
            // Same rule as in GetParameterBindingValue: a Number type with a resolved attribute
            // takes the attribute's database type.
            if (type == ParameterType.Number && attribute != null)
            {
                var attr = attribute.Invoke();
                if (attr != null)
                    return CreateDataParameter(name, attr.DbDataType, value, direction, new Lazy<IAttribute>(() => attr));
            }
            return CreateDataParameter(name, type.ToDbDataType(), value, direction, attribute);
        }

        /// <summary>
        /// Invoked in the parameterized condition builders and the insert and update command builders
        /// to create the data paramater to be used in the generated statement. This method may be
        /// overridden by respective provided root driver specific to main (tabled) data provider.
        /// </summary>
        /// <param name="name">Parameter name.</param>
        /// <param name="type">Parameter type - only valid for parameterized conditions.</param>
        /// <param name="value">Value to be bound to the parameter.</param>
        /// <param name="direction">Direction of the bind variable (all binds created for in conditions are input, so always supply <see cref="ParameterDirection.Input"/> here).</param>
        /// <param name="attribute">The optional constraint attribute (may be null).</param>
        /// <returns>New data parameter to be used in IN clause.</returns>
        protected virtual DataParameter CreateDataParameter(string name, DbDataType type, Object value, ParameterDirection direction, Lazy<IAttribute> attribute)
        {
            return new DataParameter(name, type, value, direction);
        }
    }
}
