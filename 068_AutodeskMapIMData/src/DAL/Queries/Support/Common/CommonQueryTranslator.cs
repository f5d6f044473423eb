using EqualityComparers = Autodesk.Map.IM.Collections.Generic.EqualityComparers;
using System;
using System.Collections.Generic;
using System.Text;
using JetBrains.Annotations;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.Properties;
using System.Linq;
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.Data.DAL.Queries.Support.Common
{
    /// <summary>
    /// Provides common functionality for implementing IQueryTranslator.
    /// </summary>
    /// <seealso cref="CommonConditionTranslator"/>
    /// <seealso cref="CommonExpressionTranslator"/>
    public abstract class CommonQueryTranslator : IQueryTranslator
    {
        #region Fields
        /// <summary>
        /// Held for the life of this translator; the SQL builder and schema info below are derived
        /// from it lazily and cached.
        /// </summary>
        private readonly Provider.Connection connection;

        private ISqlBuilder sqlBuilder;
        private ISchemaInfo schemaInfo;
        #endregion

        #region Properties
        /// <summary>
        /// Gets the maximum number of items that are allowed inside an
        /// conditional IN or NOT IN operation in this database.
        /// </summary>
        /// <value>The maximum number of items that are allowed inside an
        /// conditional IN or NOT IN operation.</value>
        public abstract int InConditionSplitSize { get; }
        #endregion

        #region Translation
        /// <summary>
        /// Translates the specified query.
        /// </summary>
        /// <param name="distinct">Indicates whether the result should retain only a single entry for duplicate rows.</param>
        /// <param name="finalNumberOfFields">The number of fields in the result.</param>
        /// <param name="select">The select fields.</param>
        /// <param name="transformations">The client side transformations that should be performed on the results.</param>
        /// <param name="from">The from clause.</param>
        /// <param name="join">The join clause.</param>
        /// <param name="where">The where clause.</param>
        /// <param name="filter">Client side filter that should be applied after the query is performed.</param>
        /// <param name="order">The order clause.</param>
        /// <param name="comparer">Comparer that should be used to order the results after the query has been performed.</param>
        /// <param name="limit">The limit clause.</param>
        /// <param name="clientSideAggregators">
        /// An array of transformation first and the field's index second, that must be applied
        /// on the results of the query before applying transformations, which includes the filter and
        /// client side order transformations.
        /// </param>
        /// <returns>The translated results.</returns>
        protected abstract ITranslatedQuery Translate(bool distinct, int finalNumberOfFields, [NotNull] List<FinalizedCommonTranslatedExpression> select, [CanBeNull] KeyValuePair<ClientSideTransformation, int>[] transformations, [NotNull] List<TranslatedQueryTable> from, [NotNull] List<KeyValuePair<TranslatedQueryTable, CommonTranslatedCondition>> join, [CanBeNull] CommonTranslatedCondition where, [CanBeNull] ClientSideFilter filter, [CanBeNull] List<KeyValuePair<FinalizedCommonTranslatedExpression, SortOrder>> order, [CanBeNull] IComparer<Record> comparer, long? limit, [CanBeNull] KeyValuePair<ClientSideTransformation, int>[] clientSideAggregators);

        /// <summary>
        /// Creates a condition translator to translate a query using this database's
        /// SQL capabilities.
        /// </summary>
        /// <param name="expressionTranslator">The expression translator.</param>
        /// <returns>The condition translator to translate a query using this database's
        /// SQL capabilities.</returns>
        protected abstract CommonConditionTranslator CreateConditionTranslator(CommonExpressionTranslator expressionTranslator);
        #endregion

        #region Constructor
        /// <summary>
        /// Creates a new instance of this class.
        /// </summary>
        /// <param name="connection">The connection to the database.</param> 
        protected internal CommonQueryTranslator([NotNull] Provider.Connection connection)
        {
            // Validate parameters
            if (connection == null) throw new ArgumentNullException("connection");

            this.connection = connection;
        }
        #endregion

        #region Public members
        /// <summary>
        /// Gets the connection.
        /// </summary>
        /// <value>The connection.</value>
        public Provider.Connection Connection
        {
            get { return connection; }
        }

        /// <summary>
        /// Gets the SQL builder of the connection that created this instance.
        /// </summary>
        /// <value>The SQL builder.</value>
        /// <seealso cref="Connection.SqlBuilder"/>
        /// <seealso cref="Connection.CreateSqlBuilder"/>
        public ISqlBuilder SqlBuilder
        {
            get
            {
                // Created on first use and reused afterwards, so every alias generated through
                // this translator comes from the same builder instance.
                return (sqlBuilder ?? (sqlBuilder = connection.CreateSqlBuilder()));
            }
        }

        /// <summary>
        /// Gets the schema info of the connection that created this instance.
        /// </summary>
        /// <value>The schema info.</value>
        [NotNull]
        public ISchemaInfo SchemaInfo
        {
            get
            {
                // Fetched once and cached; table lookups in AddQueryTables all see the same schema
                // snapshot even if the connection's schema changes later.
                return (schemaInfo ?? (schemaInfo = connection.GetSchemaInfo()));
            }
        }

        /// <summary>
        /// Translates the specified SELECT FROM query.
        /// </summary>
        /// <param name="query">The query.</param>
        /// <returns>The translated query.</returns>
        public ITranslatedQuery Translate(SelectFromQuery query)
        {
            return Translate(query.IsDistinct, 
                query.SelectItems, 
                query.FromTables,
                query.Joins,
                null,      // where
                null,     // order
                null);    // limit
        }

        /// <summary>
        /// Translates the specified SELECT FROM WHERE query.
        /// </summary>
        /// <param name="query">The query.</param>
        /// <returns>The translated query.</returns>
        public ITranslatedQuery Translate(SelectFromWhereQuery query)
        {
            return Translate(query.IsDistinct, 
                query.SelectItems,
                query.FromTables,
                query.Joins,
                query.WhereCondition,
                null,     // order
                null);    // limit
        }

        /// <summary>
        /// Translates the specified SELECT FROM WHERE ORDER query.
        /// </summary>
        /// <param name="query">The query.</param>
        /// <returns>The translated query.</returns>
        public ITranslatedQuery Translate(SelectFromWhereOrderQuery query)
        {
            return Translate(query.IsDistinct, 
                query.SelectItems, 
                query.FromTables,
                query.Joins,
                query.WhereCondition, 
                query.OrderBy, 
                null);    // limit
        }

        /// <summary>
        /// Translates the specified SELECT FROM WHERE ORDER LIMIT query.
        /// </summary>
        /// <param name="query">The query.</param>
        /// <returns>The translated query.</returns>
        public ITranslatedQuery Translate(SelectFromWhereOrderLimitQuery query)
        {
            return Translate(query.IsDistinct, 
                query.SelectItems,
                query.FromTables,
                query.Joins,
                query.WhereCondition,
                query.OrderBy,
                query.Limit);
        }

        /// <summary>
        /// Creates the translation context that is used when a query is translated.
        /// </summary>
        /// <returns>A translation context that binds all but simple values as parameters.</returns>
        protected virtual CommonTranslationContext CreateDefaultTranslationContext()
        {
            return new CommonTranslationContext
            {
                UseParameterBinding = CommonTranslationContext.Binding.AllButSimpleValues
            };
        }

        /// <summary>
        /// Translates the specified query.
        /// </summary>
        /// <param name="distinct">Indicates whether the result should retain only a single entry for duplicate rows.</param>
        /// <param name="selectItems">The expressions of the select clause.</param>
        /// <param name="fromTables">The tables of the from clause.</param>
        /// <param name="joinedTables">The joined tables of the from clause.</param>
        /// <param name="whereCondition">The where condition that should be evaluated.</param>
        /// <param name="orderBy">The expressions and order arguments of the order by clause.</param>
        /// <param name="limit">The limit that should be put on the number of results.</param>
        /// <returns>The translated query.</returns>
        protected virtual ITranslatedQuery Translate(bool distinct, AbstractExpression[] selectItems, AbstractQueryTable[] fromTables, Join[] joinedTables, Condition whereCondition, OrderByExpression[] orderBy, long? limit)
        {
            // Proposed aliases are compared ordinally, so aliases differing only by case are
            // distinct keys here.
            var proposedAliasToTranslated = new HashMap<string, TranslatedQueryTable>(StringComparer.Ordinal);
            // Keyed by reference, so two equal-looking but separate query table objects get
            // separate entries.
            var queryTableToTranslated = new HashMap<AbstractQueryTable, TranslatedQueryTable>(EqualityComparers.ReferenceEqualityComparer<AbstractQueryTable>.Instance);
            var finalSuggestedFrom = new List<TranslatedQueryTable>();
            var finalSuggestedJoin = new List<TranslatedQueryTable>();
            // Tables must be translated before any expression, because the expression translator
            // resolves column references through these maps.
            AddQueryTables(fromTables, joinedTables, proposedAliasToTranslated, queryTableToTranslated, finalSuggestedFrom, finalSuggestedJoin);
            
            var translationContext = CreateDefaultTranslationContext();
            translationContext.CurrentLocation = CommonTranslationContext.Location.SelectClause;

            var expressionTranslator = CreateExpressionTranslator(proposedAliasToTranslated, queryTableToTranslated, finalSuggestedFrom, finalSuggestedJoin);

            // We have to identify duplicate select items to calculate client side transformations at most once per item
            var expressionToIndex = new HashMap<FinalizedCommonTranslatedExpression, int>(selectItems.Length);
            var select = new List<FinalizedCommonTranslatedExpression>();

            var hasAggregateFunction = false;

            foreach (var selectItem in selectItems)
            {
                var finalized = ((CommonTranslatedExpression)selectItem.Translate(expressionTranslator, translationContext)).Finalize();
                // Put overwrites, so when an item repeats, the map keeps the index of its last
                // occurrence while select still holds every copy in order.
                expressionToIndex.Put(finalized, select.Count);
                select.Add(finalized);
                hasAggregateFunction |= finalized.IsAggregateFunction;
            }

            CommonTranslatedCondition where = null;
            CreateClientSideFilter createFilter = null;
            var conditionTranslator = CreateConditionTranslator(expressionTranslator);

            if (whereCondition != null)
            {
                translationContext.CurrentLocation = CommonTranslationContext.Location.WhereCondition;
                where = (CommonTranslatedCondition)whereCondition.Translate(conditionTranslator, translationContext, false);
                // The where clause may need a filter that runs on the client after the rows come
                // back.
                createFilter = where.CreateFilter;
            }

            translationContext.CurrentLocation = CommonTranslationContext.Location.Joins;

            var joinTranslated = new List<KeyValuePair<TranslatedQueryTable, CommonTranslatedCondition>>();

            // Join conditions are looked up by index, so joinedTables and finalSuggestedJoin must
            // be in the same order and of equal length.
            for (int i = 0; i < finalSuggestedJoin.Count; i++)
            {
                var currJoinCondition = joinedTables[i].JoinCondition;
                var currConditionExpression = (CommonTranslatedCondition) currJoinCondition.Translate(conditionTranslator, translationContext, false); 

                joinTranslated.Add(new KeyValuePair<TranslatedQueryTable, CommonTranslatedCondition>(finalSuggestedJoin[i], currConditionExpression));
                // Join filters are ANDed with the where filter; a null on either side leaves the
                // other unchanged.
                createFilter = CommonConditionTranslator.CombineAnd(createFilter, currConditionExpression.CreateFilter);
            }

            List<KeyValuePair<FinalizedCommonTranslatedExpression, SortOrder>> order = null;
            var hasOrderTransformation = false;

            if (orderBy != null && orderBy.Length > 0)
            {
                translationContext.CurrentLocation = CommonTranslationContext.Location.OrderByCondition;
                order = new List<KeyValuePair<FinalizedCommonTranslatedExpression, SortOrder>>();

                foreach (var order1 in orderBy)
                {
                    // Note that we do not check for duplicates here because we cannot
                    // keep select's order, since the select may have duplicates.
                    var analyzed = ((CommonTranslatedExpression)order1.Expression.Translate(expressionTranslator, translationContext)).Finalize();
                    order.Add(new KeyValuePair<FinalizedCommonTranslatedExpression, SortOrder>(analyzed, order1.Order));
                    // Any single order expression that needs a client-side transformation moves
                    // the whole ordering to the client.
                    hasOrderTransformation |= analyzed.CreateTransformation != null;
                }
            }

            var hasClientSideAggregateFunction = false;

            if (hasAggregateFunction)
            {
                // With a client-side filter, the database cannot aggregate because rows still have
                // to be filtered, so every aggregate must be computed on the client.
                if (createFilter != null)
                {
                    hasClientSideAggregateFunction = true;
                }
                else
                {
                    // Index starts from 0 because aggregate function is an expression in the select clause.
                    for (int i = 0; i < select.Count; i++)
                    {
                        var selectItem = select[i];
                        if (selectItem.IsAggregateFunction && selectItem.CreateTransformation != null &&
                            selectItem.CreateTransformation.Count > 0)
                        {
                            hasClientSideAggregateFunction = true;
                            break;
                        }
                    }
                }
            }

            // When there is ClientSideAggregate, the client returns the modifier field, not the aggregate function field.
            if (hasClientSideAggregateFunction)
            {
                for (int i = 0; i < select.Count; i++)
                {
                    var selectItem = select[i];
                    if (selectItem.IsAggregateFunction)
                    {
                        // Replaces the aggregate with the expression it aggregates, so the
                        // database returns the raw values for the client to aggregate.
                        select[i] = selectItem.ClientSideAggregate.Finalize();
                    }
                }
            }

            var transformations = new List<KeyValuePair<ClientSideTransformation, int>>();
            var clientSideAggregators = new List<KeyValuePair<ClientSideTransformation, int>>();

            // Only the original select items are visited; entries appended to select during this
            // loop get their transformations through AddExpressionForClientSideCode.
            for (int i = 0; i < selectItems.Length; i++)
            {
                var createClientSideTransformations = select[i].CreateTransformation;

                if (createClientSideTransformations != null && createClientSideTransformations.Count > 0)
                {

                    foreach (var createTransform in select[i].CreateTransformation)
                    {
                        var transformation =
                        createTransform(expression => AddExpressionForClientSideCode(((CommonTranslatedExpression) expression).Finalize(), expressionToIndex, select, transformations));

                        if (hasClientSideAggregateFunction && select[i].IsAggregateFunction)
                        {
                            // Aggregators are kept apart because they must run on the rows before
                            // the other transformations, filter and client-side ordering.
                            clientSideAggregators.Add(new KeyValuePair<ClientSideTransformation, int>(transformation, i));
                        }
                        else
                        {
                            transformations.Add(new KeyValuePair<ClientSideTransformation, int>(transformation, i));
                        }
                    }
                }
            }
            
            ClientSideFilter filter = null;
            
            if (createFilter != null)
            {
                // The filter is built after the select transformations, so the fields it needs
                // either already exist or are appended with their own transformations.
                filter = createFilter(expression => AddExpressionForClientSideCode(((CommonTranslatedExpression)expression).Finalize(), expressionToIndex, select, transformations));
            }

            // If the query results have to be ordered client-side
            IComparer<Record> comparer = null;

            if (hasOrderTransformation)
            {
                // Each step wraps the previous comparer, so walking from last to first makes the
                // first order item the outermost stage. The later items are only consulted when
                // the earlier ones compare equal.
                for (int i = order.Count - 1; i >= 0; i--)
                {
                    var expression = order[i].Key;

                    // Get the index of this expression in the sorted array, add transformations if needed
                    int fieldIndex = AddExpressionForClientSideCode(expression, expressionToIndex, select, transformations);

                    var itemComparer = new ClientSideComparer(expression.ParameterType, expression.ParameterType);
                    // Sort first by the last sort expression so the results are sorted by their priority
                    comparer = new RecordComparer(comparer, itemComparer, fieldIndex, order[i].Value);
                }

                // Tell transformations to do the sorting
                order = null;
            }

            // The original select count is passed as the final number of fields, so fields
            // appended only for client-side code stay outside the result.
            return Translate(distinct, selectItems.Length, select, transformations.Count == 0 ? null : transformations.ToArray(), finalSuggestedFrom, joinTranslated, where, filter, order, comparer, limit, clientSideAggregators.Count == 0 ? null : clientSideAggregators.ToArray()); 

        }

        /// <summary>
        /// Returns the select index of the expression, appending it and its transformations when it
        /// is not selected yet. Transformation factories may call back here recursively for the
        /// sub-expressions they need.
        /// </summary>
        private static int AddExpressionForClientSideCode(FinalizedCommonTranslatedExpression expression, IDictionary<FinalizedCommonTranslatedExpression, int> expressionToIndex, List<FinalizedCommonTranslatedExpression> select, List<KeyValuePair<ClientSideTransformation, int>> transformations)
        {
            int selectIndex;
            if (expressionToIndex.TryGetValue(expression, out selectIndex))
            {
                // If was found in the select expression, use it.
                return selectIndex;
            }
            else
            {
                // Else, add it to select expression, and change the order local variable
                // to indicate that it's sort is a client side task.
                selectIndex = select.Count;
                select.Add(expression);
                // Registered before its transformations are created, so a recursive request for
                // the same expression finds this index and does not recurse forever.
                expressionToIndex.Add(expression, selectIndex);

                if (expression.CreateTransformation != null)
                {
                    foreach (var createTransformation in expression.CreateTransformation)
                    {
                        var transformation = createTransformation(recursiveExpression => AddExpressionForClientSideCode(((CommonTranslatedExpression)recursiveExpression).Finalize(), expressionToIndex, select, transformations));

                        // Dependencies are added inside the factory call, so their transformations
                        // come before this one in the list.
                        transformations.Add(new KeyValuePair<ClientSideTransformation, int>(transformation, selectIndex));
                    }
                }

                return selectIndex;
            }
        }

        /// <summary>
        /// Adds a table to the from clause.
        /// </summary>
        /// <param name="tables">The tables to add.</param>
        /// <param name="joinedTables">The tables to join.</param>
        /// <param name="proposedAliasToTranslated">Mapping from proposed aliases to translated query tables.</param>
        /// <param name="queryTableToTranslated">Mapping from original query tables to translated query tables.</param>
        /// <param name="from">The list of translated query tables.</param>
        /// <param name="join">The list of joined query tables.</param>
        /// <exception cref="ArgumentOutOfRangeException">If one of the <paramref name="tables"/> is null.</exception>
        protected virtual void AddQueryTables(AbstractQueryTable[] tables, Join[] joinedTables, IDictionary<string, TranslatedQueryTable> proposedAliasToTranslated, IDictionary<AbstractQueryTable, TranslatedQueryTable> queryTableToTranslated, List<TranslatedQueryTable> from, List<TranslatedQueryTable> join)
        {
            // Collect aliases from from and join, so auto generated aliases will not collide with them.
            var usedAliases = new Autodesk.Map.IM.Collections.Generic.HashSet<string>(from.Count, StringComparer.Ordinal);

            foreach (var table in from)
            {
                if (table.Alias != null) usedAliases.Put(table.Alias);
            }

            foreach (var table in join)
            {
                if (table.Alias != null) usedAliases.Put(table.Alias);
            }

            // Get aliases of from
            var aCandidateLead = new string[tables.Length];

            for (int i = 0; i < tables.Length; i++)
            {
                var table = tables[i]; 
                // A null table is rejected before anything is added to the output maps or lists.
                if (table == null)
                    throw new ArgumentOutOfRangeException("tables", Resources.ItemWasNullInCollection);

                var proposedAlias = table.Alias;
                if (!String.IsNullOrEmpty(proposedAlias))
                {
                    aCandidateLead[i] = GetTableAlias(proposedAlias, usedAliases);
                }
            }

            // Get aliases of join
            // Aliases of 'from' come first, so they are assigned before aliases of 'join'
            string[] bCandidateLead = null;

            if (joinedTables != null)
            {
                bCandidateLead = new string[joinedTables.Length];

                for (int i = 0; i < joinedTables.Length; i++)
                {
                    var joinTable = joinedTables[i];

                    if (joinTable == null)
                        throw new ArgumentOutOfRangeException("joins", Resources.ItemWasNullInCollection);

                    var table = joinTable.Table;
                    var proposedAlias = table.Alias;
                    if (!String.IsNullOrEmpty(proposedAlias))
                    {
                        bCandidateLead[i] = GetTableAlias(proposedAlias, usedAliases);
                    }
                }
            }

            // Do the work
            for (int i = 0; i < tables.Length; i++)
            {
                var table = tables[i];

                var proposedAlias = aCandidateLead[i];
                if (String.IsNullOrEmpty(proposedAlias)) proposedAlias = GetTableAlias(null, usedAliases);

                TranslatedQueryTable translatedTable;

                ITable metaData;
                if (SchemaInfo.TryGetTable(table.Name, out metaData))
                {
                    translatedTable = CreateTranslatedQueryTable(metaData, proposedAlias);
                }
                else
                {
                    translatedTable = CreateTranslatedQueryTable(table.Name, proposedAlias);
                }

                // Add throws if the same alias is added twice; GetTableAlias registers each alias
                // in usedAliases, which is meant to keep them unique.
                if (!String.IsNullOrEmpty(translatedTable.Alias)) proposedAliasToTranslated.Add(proposedAlias, translatedTable);

                // There cannot be two occurrences of the same query table in the same query translator context.
                if (queryTableToTranslated.ContainsKey(table))
                {
                    // A query table that occurs twice maps to null, marking references to it as
                    // ambiguous instead of picking one translation.
                    queryTableToTranslated[table] = null;
                }
                else
                {
                    queryTableToTranslated.Add(table, translatedTable);
                }

                // The from list gets the tables in input order, which the join loop in Translate
                // relies on.
                from.Add(translatedTable);
            }

            // Do the work
            if (joinedTables != null)
            {
                for (int j = 0; j < joinedTables.Length; j++)
                {
                    var table = joinedTables[j].Table;

                    var proposedAlias = bCandidateLead[j];
                    // Only joins without an explicit alias get a generated one here, after every
                    // explicit alias has been reserved.
                    if (String.IsNullOrEmpty(proposedAlias)) proposedAlias = GetTableAlias(null, usedAliases);

                    TranslatedQueryTable translatedTable;

                    ITable metaData;
                    if (SchemaInfo.TryGetTable(table.Name, out metaData))
                    {
                        translatedTable = CreateTranslatedQueryTable(metaData, proposedAlias);
                    }
                    else
                    {
                        translatedTable = CreateTranslatedQueryTable(table.Name, proposedAlias);
                    }

                    if (!String.IsNullOrEmpty(translatedTable.Alias)) proposedAliasToTranslated.Add(proposedAlias, translatedTable);

                    // There cannot be two occurrences of the same query table in the same query translator context.
                    if (queryTableToTranslated.ContainsKey(table))
                    {
                        queryTableToTranslated[table] = null;
                    }
                    else
                    {
                        queryTableToTranslated.Add(table, translatedTable);
                    }

                    // The join list is filled in the same order as joinedTables, matching the
                    // index-based pairing in Translate.
                    join.Add(translatedTable);
                }
            }
        }

        /// <summary>
        /// Gets an alias for a table, or returns the given proposed alias if it is not <see langword="null"/>.
        /// </summary>
        /// <param name="proposedAlias">The proposed alias. This may be null to tell the method to generate an
        /// alias, which it does automatically.</param>
        /// <param name="usedAliases">Aliases that are already used.</param>
        /// <returns></returns>
        protected virtual string GetTableAlias(string proposedAlias, [NotNull] ITbSet<string> usedAliases)
        {
            // Validate parameters
            if (usedAliases == null) throw new ArgumentNullException("usedAliases");

            if (proposedAlias != null)
            {
                // Proposed aliases go through the SQL builder, which receives the used set so it
                // can pick a name not yet taken.
                return SqlBuilder.GetParameterName(proposedAlias, usedAliases);
            }

            // Generate alias
            const int firstLetterCode = (int)'a';

            // Generation starts at index 5, so the first candidate is "f". Each retry increments
            // the index: 5 to 25 give one letter ("f" to "z"), and 26 gives "ba".
            int scale = 5; // The first five letters are not used
            var sb = new StringBuilder();

            while (true)
            {
                // Emits the base-26 digits of scale, least significant first, with 'a' as zero;
                // the reversal below puts them in reading order. Because 'a' is a zero digit, a
                // multi-letter name never starts with 'a'.
                for (int i = scale; i != 0; i /= 26)
                {
                    var letter = (char)(firstLetterCode + (i % 26));
                    sb.Append(letter);
                }

                // Revert string
                RevertStringBuilder(sb);

                // Generate parameter name after the alias, because the name may not be a valid
                // alias, especially after +10,000 aliases within a DataSet.
                var parameterName = SqlBuilder.GetParameterName(sb.ToString(), null);

                // Assert alias is still unused and return the new alias
                if (usedAliases.Put(parameterName))
                {
                    return parameterName;
                }
                // Else move onto next alias.
                else
                {
                    scale++;
                    // Clears the builder so the next candidate does not carry letters over.
                    sb.Length = 0;
                }
            }
        }

        /// <summary>
        /// Creates a translated query table for a table that has no meta data.
        /// </summary>
        /// <param name="tableName">The name of the table.</param>
        /// <param name="alias">The alias of the table.</param>
        /// <returns>The translated query table.</returns>
        protected virtual TranslatedQueryTable CreateTranslatedQueryTable(string tableName, string alias)
        {
            return new TranslatedQueryTable(tableName, alias, null);
        }

        /// <summary>
        /// Creates a translated query table for a table with meta data.
        /// </summary>
        /// <param name="table">The meta data of the table.</param>
        /// <param name="alias">The alias of the table.</param>
        /// <returns>The translated query table.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="table"/> is <see langword="null"/>.</exception>
        protected virtual TranslatedQueryTable CreateTranslatedQueryTable([NotNull] ITable table, string alias)
        {
            // Validate parameters
            if (table == null) throw new ArgumentNullException("table");

            return new TranslatedQueryTable(table.Name, alias, table);
        }

        /// <summary>
        /// Reverses the characters of the specified string builder in place.
        /// </summary>
        /// <param name="sb">The string builder to reverse.</param>
        protected void RevertStringBuilder(StringBuilder sb)
        {
            // Swaps characters from both ends towards the middle. An empty or one-character
            // builder is left unchanged.
            for (int left = 0, right = sb.Length - 1; left < right; left++, right--)
            {
                var temp = sb[left];
                sb[left] = sb[right];
                sb[right] = temp;
            }
        }

        /// <summary>
        /// Creates the expression translator used to translate the expressions of a query.
        /// </summary>
        /// <param name="proposedAliasToTranslated">Mapping from proposed aliases to translated query tables.</param>
        /// <param name="queryTableToTranslated">Mapping from original query tables to translated query tables.</param>
        /// <param name="from">The translated tables of the from clause.</param>
        /// <param name="join">The translated joined tables.</param>
        /// <returns>The expression translator.</returns>
        protected virtual CommonExpressionTranslator CreateExpressionTranslator(IDictionary<string, TranslatedQueryTable> proposedAliasToTranslated, IDictionary<AbstractQueryTable, TranslatedQueryTable> queryTableToTranslated, IList<TranslatedQueryTable> from, IList<TranslatedQueryTable> join)
        {
            // Lists from tables before joined tables, the order in which AddQueryTables assigned
            // their aliases.
            var allTables = new List<TranslatedQueryTable>();
            allTables.AddRange(from);
            allTables.AddRange(join);

            return new CommonExpressionTranslator(
                () => SqlBuilder,
                CreateConditionTranslator,
                proposedAliasToTranslated,
                queryTableToTranslated,
                allTables);
        }
        #endregion

        /// <summary>
        /// Represents a table in a from clause of a translated query.
        /// </summary>
        public class TranslatedQueryTable
        {
            /// <summary>
            /// Initializes a new instance of this class with the specified parameters.
            /// </summary>
            /// <param name="text">The table's translated representation.</param>
            /// <param name="alias">The table's alias, or <see langword="null"/> if the table does not have an alias.</param>
            /// <param name="metaData">The meta data.</param>
            public TranslatedQueryTable([NotNull] string text, string alias, [CanBeNull] ITable metaData)
            {
                // Validate parameters
                if(text == null) throw new ArgumentNullException("text");

                Text = text;
                Alias = alias;
                MetaData = metaData;
            }

            /// <summary>
            /// Gets the table's translated representation.
            /// </summary>
            /// <value>The table.</value>
            /// <exception cref="ArgumentNullException">The value being set is <see langword="null"/>.</exception>
            public string Text { get; private set; }

            /// <summary>
            /// Gets the table's alias, or <see langword="null"/> if the table does not have an alias.
            /// </summary>
            /// <value>The table.</value>
            public string Alias { get; private set; }

            /// <summary> 
            /// Gets the meta data of the table.
            /// </summary>
            /// <value>The meta data.</value>
            /// <remarks>Is <see langword="null"/> when the table referrs to a non-existing table, or
            /// <see cref="Provider.Connection.SchemaInfo"/> is <see langword="null"/>.</remarks>
            /// <seealso cref="Provider.Connection.SchemaInfo"/>
            [CanBeNull]
            public ITable MetaData { get; private set; }
        }

        /// <summary>
        /// Implements <see cref="IComparer{Record}"/> that compares 
        /// records using a <see cref="IComparer{Object}"/>.
        /// </summary>
        protected class RecordComparer : IComparer<Record>
        {
            #region Fields
            private readonly IComparer<Record> nextStage;
            private readonly IComparer<Object> comparer;
            private readonly int fieldIndex;
            private readonly SortOrder order;
            #endregion

            #region Constructor
            /// <summary>
            /// Creates a new instance of this class with the specified parameters.
            /// </summary>
            /// <param name="nextStage">The comparer that should be used if the items
            /// have the same value.</param>
            /// <param name="comparer">The comparer to use.</param>
            /// <param name="fieldIndex">The index of the field containing
            /// the values to compare in the <see cref="Record"/>s.</param>
            /// <param name="order">The sort order.</param>
            /// <exception cref="ArgumentNullException"><paramref name="comparer"/> is <see langword="null"/></exception>
            public RecordComparer(IComparer<Record> nextStage, [NotNull] IComparer<Object> comparer, int fieldIndex, SortOrder order)
            {
                // Validate parameters
                if (comparer == null) throw new ArgumentNullException("comparer");

                this.nextStage = nextStage;
                this.comparer = comparer;
                this.fieldIndex = fieldIndex;
                this.order = order;
            }
            #endregion

            #region IComparer<Record> Members
            /// <summary>
            /// Records that compare equal on this field fall through to the next stage unchanged.
            /// Only an unequal result is negated for descending order, so each stage applies its
            /// own direction.
            /// </summary>
            public int Compare(Record x, Record y)
            {
                // Get the items to compare
                var left = x.GetValue(fieldIndex);
                var right = y.GetValue(fieldIndex);

                // Compare them
                var result = comparer.Compare(left, right);

                if (result == 0)
                {
                    // If they are equal use next stage to compare, if any.
                    if (nextStage != null)
                    {
                        result = nextStage.Compare(x, y);
                    }
                }
                else if (order == SortOrder.Descending)
                {
                    // Else if items are not equal and the sort order is descending, invert the results
                    result = -result;
                }

                return result;
            }
            #endregion
        }
    }
}
