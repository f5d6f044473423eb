/*
 * Turns an already translated query (projection, tables, joins, filter, ordering, limit) into one
 * SQLite select statement and wraps it in a CommonTranslatedQuery together with the client-side
 * steps. Translate builds the SQL clause by clause in a single StringBuilder. It sends every
 * clause's placeholders through ReplacePlaceholders with one shared cache, so parameters are
 * created once and named consistently across clauses. Distinct and limit go into the SQL only when
 * no client-side filter, comparer or distinct has to run on the rows afterwards.
 * CreateConditionTranslator supplies the SQLite-specific condition translator to the base class.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.DAL.Queries.Support;
using Autodesk.Map.IM.Data.DAL.Queries.Support.Common;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.Provider;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.DAL.SqLite.Query
{
    /// <summary>
    /// A <see cref="IQueryTranslator"/> used for SQLite connections.
    /// </summary>
    /// <seealso cref="CommonQueryTranslator"/>
    public class SqLiteQueryTranslator : CommonQueryTranslator
    {
        #region Constructors

        /// <summary>
        /// Only hands the connection to the base class; Translate and ReplacePlaceholders later
        /// read it through Connection for the command rewriter and the SQL builders.
        /// </summary>
        [Exception.DelegationMethod]
        public SqLiteQueryTranslator([NotNull] Connection connection)
            : base(connection)
        {
        }

        #endregion

        #region QueryTranslator

        /// <summary>
        /// Gets the maximum number of items which could be used in a in-condition.
        /// </summary>
        /// <value>The maximum number of items for a in-condition.</value>
        public override int InConditionSplitSize
        {
            get
            {
                // Returns the fixed value 400 for every connection.
                return 400;
            }
        }

        #endregion

        #region Protected

        /// <summary>
        /// Converts the current query into a <see cref="ITranslatedQuery"/>.
        /// </summary>
        /// <param name="distinct">If set to <c>true</c>, all duplicates will be removed.</param>
        /// <param name="finalNumberOfFields">The number of fields which are expected in the result.</param>
        /// <param name="select">The projection.</param>
        /// <param name="transformations">The client-side transformations.</param>
        /// <param name="from">The source tables.</param>
        /// <param name="join">The joins.</param>
        /// <param name="where">The filter.</param>
        /// <param name="filter">The optional client-side filter.</param>
        /// <param name="order">The ordering.</param>
        /// <param name="comparer">The optional client-side comparer.</param>
        /// <param name="limit">The maximum number of records.</param>
        /// <param name="clientSideAggregators">Transformations which are applied client-side.</param>
        /// <returns>A <see cref="ITranslatedQuery"/>.</returns>
        // ReSharper disable FunctionTooLong
        // ReSharper disable FunctionComplexityOverflow
        protected override ITranslatedQuery Translate(bool distinct, int finalNumberOfFields,
            [NotNull, ItemNotNull]List<FinalizedCommonTranslatedExpression> select,
            [CanBeNull]KeyValuePair<ClientSideTransformation, int>[] transformations,
            [NotNull]List<TranslatedQueryTable> from,
            [NotNull, ItemNotNull]List<KeyValuePair<TranslatedQueryTable, CommonTranslatedCondition>> join,
            CommonTranslatedCondition where, ClientSideFilter filter,
            [CanBeNull][ItemNotNull]List<KeyValuePair<FinalizedCommonTranslatedExpression, SortOrder>> order, System.Collections.Generic.IComparer<Record> comparer, long? limit,
            [CanBeNull]KeyValuePair<ClientSideTransformation, int>[] clientSideAggregators)
        {
            // ReSharper restore FunctionComplexityOverflow
            // ReSharper restore FunctionTooLong

            List<KeyValuePair<string, KeyValuePair<DataParameter, System.Converter<object, object>>>> parameters = null;
            // Both arrays are indexed like select, so slot i always belongs to select[i], even
            // when that expression adds no column to the SQL.
            var fragments = new CommandRewriter.SelectFragment[select.Count];
            var fragmentNames = new string[select.Count];
            // One cache for the whole call: a placeholder that shows up in the select list and
            // again in the where clause resolves to the same text and adds its parameter only
            // once.
            var omppc = new HashMap<Placeholder, string>();

            #region Select

            var sqlBuilder = new StringBuilder();

            sqlBuilder.Append("select");

            // check if need client-side distinct implementation
            var clientSideDistinct = false;

            if (distinct)
            {
                // SQL distinct would compare every selected column, so it is used only when the
                // select list matches the final field count and nothing is transformed afterwards.
                // Example: 3 select expressions but finalNumberOfFields = 2 gives
                // clientSideDistinct = true, and no distinct keyword is written.
                clientSideDistinct = (finalNumberOfFields != select.Count) || (transformations != null && transformations.Length != 0);

                // server-side implementation is fine
                if (!clientSideDistinct)
                {
                    sqlBuilder.Append(" distinct");
                }
            }

            // Records the length before any column is written, so the code after the loop can tell
            // whether any column was added.
            var lengthBeforeAppendix = sqlBuilder.Length;

            var commandRewriter = new CommandRewriter(Connection);

            // server-side implementation
            for (var i = 0; i < select.Count; i++)
            {
                CommandRewriter.SelectFragment fragment;
                var fce = select[i];
                var expressionText = fce.Text;
                ICollection<Placeholder> placeholders = fce.Placeholders;

                if ((placeholders != null) && (placeholders.Count != 0))
                {
                    expressionText = ReplacePlaceholders(omppc, expressionText, placeholders, ref parameters);
                }

                if (String.IsNullOrEmpty(expressionText))
                {
                    // An empty expression adds nothing to the SQL, but its slot still gets the
                    // Nothing fragment so the indexes stay aligned with select.
                    fragment = CommandRewriter.SelectFragment.Nothing;
                }
                else
                {
                    // The rewriter returns the SQL fragment for the column, rewritten at the Safe
                    // optimization level according to the expression's .NET type.
                    fragment =
                        commandRewriter.RewriteSelect(expressionText, fce.DotNetType,
                            CommandRewriter.OptimizationLevel.Safe);

                    // Every column is followed by a comma; the one after the last column is
                    // removed once the loop ends.
                    sqlBuilder.Append(' ');
                    sqlBuilder.Append(fragment.Text);
                    sqlBuilder.Append(',');
                }

                fragments[i] = fragment;

                fragmentNames[i] = fce.Name;
            }

            if (sqlBuilder.Length == lengthBeforeAppendix)
            {
                // If no expression added a column, "select 1" keeps the statement valid. Example:
                // "select distinct" becomes "select distinct 1".
                sqlBuilder.Append(" 1");
            }
            else
            {
                // Removes the trailing comma, e.g. "select a, b," becomes "select a, b".
                sqlBuilder.Length--;
            }

            #endregion

            #region From

            sqlBuilder.Append(" from");

            // Tables are listed with commas, each followed by its alias if it has one.
            for (var i = 0; i < from.Count; i++)
            {
                TranslatedQueryTable translatedQueryTable = from[i];
                sqlBuilder.Append(' ');
                sqlBuilder.Append(translatedQueryTable.Text);

                if (!String.IsNullOrEmpty(translatedQueryTable.Alias))
                {
                    sqlBuilder.Append(' ');
                    sqlBuilder.Append(translatedQueryTable.Alias);
                }

                sqlBuilder.Append(',');
            }

            // Removes the comma after the last table.
            sqlBuilder.Length--;

            #endregion

            #region Join

            // Joins are written as inner joins in list order, each table with its optional alias
            // and an on condition whose placeholders are resolved through the shared cache.
            foreach (var pair in join)
            {
                sqlBuilder.Append(" inner join ");
                TranslatedQueryTable key = pair.Key;
                sqlBuilder.Append(key.Text);

                if (!String.IsNullOrEmpty(key.Alias))
                {
                    sqlBuilder.Append(' ');
                    sqlBuilder.Append(key.Alias);
                }

                sqlBuilder.Append(" on ");
                var conditionText = pair.Value.Text;
                ICollection<Placeholder> placeholders = pair.Value.Placeholders;

                if ((placeholders != null) && (placeholders.Count != 0))
                {
                    conditionText = ReplacePlaceholders(omppc, conditionText, placeholders, ref parameters);
                }

                sqlBuilder.Append(conditionText);
            }

            #endregion

            #region Where

            // A null where leaves out the where keyword completely.
            if (where != null)
            {
                sqlBuilder.Append(" where ");
                var text = where.Text;
                ICollection<Placeholder> placeholders = where.Placeholders;

                if ((placeholders != null) && (placeholders.Count != 0))
                {
                    text = ReplacePlaceholders(omppc, text, placeholders, ref parameters);
                }

                sqlBuilder.Append(text);
            }

            #endregion

            #region Order

            // A null or empty order list writes no order by clause.
            if ((order != null) && (order.Count != 0))
            {
                sqlBuilder.Append(" order by");
                for (var index = 0; index < order.Count; index++)
                {
                    var kvp = order[index];
                    var text = kvp.Key.Text;
                    ICollection<Placeholder> placeholders = kvp.Key.Placeholders;

                    if (placeholders != null && placeholders.Count != 0)
                    {
                        text = ReplacePlaceholders(omppc, text, placeholders, ref parameters);
                    }

                    sqlBuilder.Append(' ');
                    sqlBuilder.Append(text);

                    // Ascending is SQLite's default, so only Descending adds a keyword.
                    if (kvp.Value == SortOrder.Descending)
                    {
                        sqlBuilder.Append(" desc");
                    }

                    sqlBuilder.Append(',');
                }

                sqlBuilder.Length--;
            }

            #endregion

            #region Limit

            long? finalLimit = null;

            if (limit.HasValue)
            {
                // server-side implementation
                if ((filter == null) && (comparer == null) && !clientSideDistinct)
                {
                    sqlBuilder.Append(" limit ");
                    sqlBuilder.Append(limit.Value.ToString(CultureInfo.InvariantCulture));
                }
                else
                {
                    // In the other cases the limit is handed to the translated query as finalLimit
                    // instead of being written into the SQL.
                    finalLimit = limit;
                }
            }

            #endregion

            // Passes the SQL together with the created parameters, the per-column fragments and
            // names, and all client-side settings; parameters stays null when no data parameter
            // placeholder was found.
            return new CommonTranslatedQuery(Connection, sqlBuilder.ToString(), parameters, fragments, fragmentNames, transformations,
                filter, comparer, finalNumberOfFields, clientSideDistinct, finalLimit, clientSideAggregators);
        }

        /// <summary>
        /// Creates a <see cref="SqLiteConditionTranslator"/>.
        /// </summary>
        /// <param name="expressionTranslator">The expression translator.</param>
        /// <returns>The <see cref="SqLiteConditionTranslator"/>.</returns>
        /// <seealso cref="SqLiteConditionTranslator"/>
        [Exception.DelegationMethod]
        protected override CommonConditionTranslator CreateConditionTranslator(CommonExpressionTranslator expressionTranslator)
        {
            // The lambdas read SqlBuilder and the expression translator only when the condition
            // translator calls them, not when it is created.
            return new SqLiteConditionTranslator(() => SqlBuilder, () => expressionTranslator);
        }

        #endregion

        #region Private

        /// <summary>
        /// Replaces all <see cref="Placeholder"/> instances with an equivalent target database representation.
        /// </summary>
        /// <param name="placeholderCache">A mapping from the <see cref="Placeholder"/> instance to the text used within the Db query.</param>
        /// <param name="text">The text containing the <see cref="Placeholder"/> instances.</param>
        /// <param name="placeholders">The <see cref="Placeholder"/> instances.</param>
        /// <param name="parameters">
        /// If the query uses <see cref="IDataParameterPlaceholder"/>, they will be added here together
        /// with their equivalent.
        /// </param>
        /// <returns>The modified text.</returns>
        // ReSharper disable FunctionTooLong
        private string ReplacePlaceholders(
            HashMap<Placeholder, string> placeholderCache,
            string text, ICollection<Placeholder> placeholders,
            ref List<KeyValuePair<string, KeyValuePair<DataParameter, System.Converter<object, object>>>> parameters)
        {
            // ReSharper restore FunctionTooLong
            var args = new object[placeholders.Count];
            // args is filled in the order the placeholders are enumerated, so the n-th placeholder
            // replaces format item {n} in text.
            var index = 0;

            // Built at most once per call, and only when a new parameter has to be named.
            Autodesk.Map.IM.Collections.Generic.HashSet<string> existingParameterNames = null;

            foreach (var ph in placeholders)
            {
                string final;

                // A cached placeholder reuses its earlier text and creates no second parameter.
                if (placeholderCache.TryGetValue(ph, out final))
                {
                    args[index++] = final;
                }
                else
                {
                    var dpp = ph as DataParameterPlaceholder;

                    if (dpp != null)
                    {
                        // create client parameter and rewrite text
                        parameters = parameters ?? new List<KeyValuePair<string, KeyValuePair<DataParameter, System.Converter<object, object>>>>();

                        if (existingParameterNames == null)
                        {
                            // Holds the names of parameters already created, including those from
                            // earlier clauses of the same query, and compares them
                            // case-insensitively so a new name cannot differ from an existing one
                            // only by case.
                            existingParameterNames = new Autodesk.Map.IM.Collections.Generic.HashSet<string>(parameters.Count, StringComparer.OrdinalIgnoreCase);

                            foreach (var pair in parameters)
                            {
                                existingParameterNames.Put(pair.Value.Key.ParameterName);
                            }
                        }

                        var sqlBuilder = new SqLiteSqlBuilder(Connection);

                        // The proposed name is used when there is one; otherwise "param" is the
                        // base. GetParameterName is given the existing names to pick the final
                        // name.
                        var name = sqlBuilder.GetParameterName(dpp.ProposedName ?? "param", existingParameterNames);

                        // The null key marks a parameter whose value is fixed now (dpp.Value). The
                        // converter turns a value into its binding form through
                        // GetParameterBindingValue with no attribute metadata.
                        parameters.Add(new KeyValuePair<string, KeyValuePair<DataParameter, System.Converter<object, object>>>(
                            null,
                            new KeyValuePair<DataParameter, System.Converter<object, object>>(
                                new DataParameter(name, dpp.DataType, dpp.Value, System.Data.ParameterDirection.Input),
                                new System.Converter<object, object>(value => sqlBuilder.GetParameterBindingValue(value, dpp.DataType, new Tools.Delegates.Lazy<IAttribute>(() => null))))));

                        // The colon prefix is SQLite's syntax for a named parameter, e.g. name
                        // "param" is referenced as ":param" in the statement.
                        final = ":" + name;

                        // Caching here makes later occurrences of the same placeholder reuse this
                        // parameter.
                        placeholderCache.Add(ph, final);

                        args[index++] = final;
                    }
                    else
                    {
                        // A replaceable parameter is created with no value; its key is rdpp.Name
                        // so the value can be supplied later under that name.
                        var rdpp = ph as CommonReplacableDataParameterPlaceholder;

                        if (rdpp != null)
                        {
                            // create client parameter and rewrite text
                            parameters = parameters ?? new List<KeyValuePair<string, KeyValuePair<DataParameter, System.Converter<object, object>>>>();

                            if (existingParameterNames == null)
                            {
                                existingParameterNames = new Autodesk.Map.IM.Collections.Generic.HashSet<string>(parameters.Count, StringComparer.OrdinalIgnoreCase);

                                foreach (var pair in parameters)
                                {
                                    existingParameterNames.Put(pair.Value.Key.ParameterName);
                                }
                            }

                            var sqlBuilder = new SqLiteSqlBuilder(Connection);

                            // Starts from the placeholder's own name instead of a proposed one.
                            var name = sqlBuilder.GetParameterName(rdpp.Name, existingParameterNames);

                            // The converter passes rdpp.MetaData as the attribute, so value
                            // conversion can take the target attribute into account.
                            parameters.Add(new KeyValuePair<string, KeyValuePair<DataParameter, System.Converter<object, object>>>(
                                rdpp.Name,
                                new KeyValuePair<DataParameter, System.Converter<object, object>>(
                                    new DataParameter(name, rdpp.DataType, System.Data.ParameterDirection.Input),
                                    new System.Converter<object, object>(value => sqlBuilder.GetParameterBindingValue(value, rdpp.DataType, new Tools.Delegates.Lazy<IAttribute>(() => rdpp.MetaData))))));

                            final = ":" + name;

                            placeholderCache.Add(ph, final);

                            args[index++] = final;
                        }
                        else
                        {
                            // A placeholder that is neither kind, and not in the cache, throws
                            // NotImplementedException.
                            throw new System.NotImplementedException();
                        }
                    }
                }
            }

            // Puts the resolved texts into the numbered format items of text, using the invariant
            // culture.
            return String.Format(CultureInfo.InvariantCulture, text, args);
        }
        #endregion
    }
}
