/*
 * Builds the final SQL Server select statement from an already translated query. Clauses are
 * emitted in the order select, from, inner joins, where and order by. One placeholder cache and
 * one parameter list are shared across all clauses, so a placeholder that appears in several
 * clauses is bound once. Work SQL Server cannot do for a given query is carried in the result for
 * the client instead: distinct, the row limit, filtering, sorting and aggregation. The factory
 * overrides supply the SQL Server expression translator, condition translator and context that
 * produce the translated pieces this method consumes.
 */
using JetBrains.Annotations;

using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Text;

using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.DAL.Queries.Support;
using Autodesk.Map.IM.Data.DAL.Queries.Support.Common;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DAL.SqlServer.Schema;
using Autodesk.Map.IM.Data.Provider;
using static Autodesk.Map.IM.Data.Provider.CommandRewriter;
using Autodesk.Map.IM.Exception;

using Delegates = Autodesk.Map.IM.Tools.Delegates;
using StringSet = Autodesk.Map.IM.Collections.Generic.HashSet<System.String>;

namespace Autodesk.Map.IM.Data.DAL.SqlServer.Query
{
	public class SqlServerQueryTranslator : CommonQueryTranslator
	{
		#region Constructors

		[DelegationMethod]
		public SqlServerQueryTranslator([NotNull] Connection connection)
				: base(connection) { }

		#endregion

		public override Int32 InConditionSplitSize
		{
			get { return 400; }
		}

		#region Query construction

		/// <summary>
		/// Parameters are created lazily, in the order the clauses are emitted. The returned query
		/// keeps select fragments and field names index-aligned with the select list.
		/// </summary>
		protected override ITranslatedQuery Translate(Boolean distinct, Int32 finalNumberOfFields, [NotNull] List<FinalizedCommonTranslatedExpression> select,
				KeyValuePair<ClientSideTransformation, Int32>[] transformations, [NotNull] List<TranslatedQueryTable> from,
				[NotNull] List<KeyValuePair<TranslatedQueryTable, CommonTranslatedCondition>> join, CommonTranslatedCondition where, ClientSideFilter filter,
				List<KeyValuePair<FinalizedCommonTranslatedExpression, SortOrder>> order, IComparer<Record> comparer, Int64? limit,
				KeyValuePair<ClientSideTransformation, Int32>[] clientSideAggregators)
		{
			#region Apply limit as 'TOP' clause or client-side limit

			List<KeyValuePair<String, KeyValuePair<DataParameter, Converter<Object, Object>>>> parameters = null;

			var selectFragments = new SelectFragment[select.Count];
			var fieldNames = new String[select.Count];

			var placeholderCache = new HashMap<Placeholder, String>();
			var builder = new StringBuilder();
			builder.Append("select");

			Boolean clientSideDistinct = false;

			if (distinct) {
				// The distinct keyword goes to the server only when every selected column is final
				// and no client-side transformation follows. For example, with finalNumberOfFields
				// 2 and 3 selected columns, distinct is applied client-side instead.
				clientSideDistinct = finalNumberOfFields != select.Count || ((transformations != null) && (transformations.Length != 0));
				if (!clientSideDistinct)
					builder.Append(" distinct");
			}

			Int64? remainingLimit;
			remainingLimit = default(Int64?);
			if (limit != null)
			{
				// A client filter, comparer or distinct changes which rows survive or their order
				// after fetching, so a server-side top would cut rows too early. For example, a
				// limit of 10 with a filter emits no top and passes 10 on as remainingLimit.
				if ((filter == null) && (comparer == null) && !clientSideDistinct) {
					builder.Append(" top ");
					builder.Append(limit.Value.ToString(CultureInfo.InvariantCulture));
				} else {
					remainingLimit = limit;
				}
			}

			#endregion

			// Marks the length before any column is appended, so the loop can detect that it added
			// nothing.
			Int32 oldBuilderLength = builder.Length;
			CommandRewriter rewriter = new CommandRewriter(Connection);

			#region Select list
			for (Int32 fieldIndex = 0; fieldIndex < select.Count; ++fieldIndex) {
				FinalizedCommonTranslatedExpression exp = select[fieldIndex];

				String text = exp.Text;
				ICollection<Placeholder> placeholders = exp.Placeholders;
				if ((placeholders != null) && (placeholders.Count != 0))
					text = ReplacePlaceholders(placeholderCache, text, placeholders, ref parameters);

				SelectFragment fragment;
				// An empty expression emits no SQL but still fills its slot in both arrays,
				// keeping the indices aligned with the select list.
				if (String.IsNullOrEmpty(text))
				{
					fragment = SelectFragment.Nothing;
				}
				else
				{
					fragment = rewriter.RewriteSelect(text, exp.DotNetType, OptimizationLevel.EvaluationLocation);
					builder.Append(' ');
					builder.Append(fragment.Text);
					builder.Append(',');
				}

				selectFragments[fieldIndex] = fragment;
				fieldNames[fieldIndex] = exp.Name;
			}
			// If no column was emitted, " 1" keeps the statement valid. Otherwise the trailing
			// comma is removed.
			if (builder.Length == oldBuilderLength)
				builder.Append(" 1");
			else
				builder.Length--;
			#endregion

			#region 'From' list
			builder.Append(" from");
			for (Int32 fromIndex = 0; fromIndex < from.Count; ++fromIndex) {
				var t = from[fromIndex];
				builder.Append(' ');
				builder.Append(t.Text);
				if (!String.IsNullOrEmpty(t.Alias)) {
					builder.Append(' ');
					SqlServerObjectName.AppendIdentifier(t.Alias, builder);
				}
				builder.Append(',');
			}
			// Drops the comma left after the last table.
			builder.Length--;
			#endregion

			#region 'Join's list
			// Each joined table is emitted as an inner join with its optional quoted alias. Its on
			// condition gets placeholders replaced through the same cache and parameter list as
			// the other clauses.
			foreach (KeyValuePair<TranslatedQueryTable, CommonTranslatedCondition> joinedTable in join) {
				builder.Append(" inner join ");
				TranslatedQueryTable tableDescriptor = joinedTable.Key;
				builder.Append(tableDescriptor.Text);
				if (!String.IsNullOrEmpty(tableDescriptor.Alias)) {
					builder.Append(' ');
					SqlServerObjectName.AppendIdentifier(tableDescriptor.Alias, builder);
				}
				builder.Append(" on ");
				String conditionText = joinedTable.Value.Text;
				ICollection<Placeholder> conditionPlaceholders = joinedTable.Value.Placeholders;
				if (conditionPlaceholders != null && conditionPlaceholders.Count != 0)
					conditionText = ReplacePlaceholders(placeholderCache, conditionText, conditionPlaceholders, ref parameters);
				builder.Append(conditionText);
			}
			#endregion

			#region 'Where' list
			if (where != null) {
				builder.Append(" where ");
				String text = where.Text;
				ICollection<Placeholder> placeholders = where.Placeholders;
				if ((placeholders != null) && (placeholders.Count != 0))
					text = ReplacePlaceholders(placeholderCache, text, placeholders, ref parameters);
				builder.Append(text);
			}
			#endregion

			#region 'Order by' list
			if ((order != null) && (order.Count != 0)) {
				builder.Append(" order by");
				for (Int32 orderByIndex = 0; orderByIndex < order.Count; ++orderByIndex) {
					FinalizedCommonTranslatedExpression expressionText = order[orderByIndex].Key;
					String text = expressionText.Text;
					ICollection<Placeholder> placeholders = expressionText.Placeholders;
					if ((placeholders != null) && (placeholders.Count != 0))
						text = ReplacePlaceholders(placeholderCache, text, placeholders, ref parameters);
					builder.Append(' ');
					builder.Append(text);
					// Only Descending adds " desc". Any other sort order relies on SQL Server's
					// ascending default.
					if (order[orderByIndex].Value == SortOrder.Descending)
						builder.Append(" desc");
					builder.Append(',');
				}
				builder.Length--;
			}
			#endregion

			// The SQL text travels with everything the client still has to apply: transformations,
			// filter, comparer, client distinct, remaining limit and aggregators.
			return new CommonTranslatedQuery(Connection, builder.ToString(), parameters, selectFragments, fieldNames, transformations, filter, comparer,
					finalNumberOfFields, clientSideDistinct, remainingLimit, clientSideAggregators);
		}
		#endregion

		#region Overridable methods

		#region Factories
		[DelegationMethod]
		protected override CommonConditionTranslator CreateConditionTranslator(CommonExpressionTranslator expressionTranslator)
		{
			// The lambda reads SqlBuilder each time it is invoked rather than once at
			// construction. The expression translator is handed over through a Lazy wrapper.
			return new SqlServerConditionTranslator(
					() => SqlBuilder,
					new Delegates.Lazy<CommonExpressionTranslator>(() => expressionTranslator)
			);
		}
		[DelegationMethod]
		protected override CommonExpressionTranslator CreateExpressionTranslator(IDictionary<String, TranslatedQueryTable> proposedAliasToTranslated, IDictionary<AbstractQueryTable, TranslatedQueryTable> queryTableToTranslated,
				IList<TranslatedQueryTable> from, IList<TranslatedQueryTable> join)
		{
			// Tables from the from list come first and joined tables follow, so the expression
			// translator can resolve fields of joined tables too.
			var combinedTranslatedList = new List<TranslatedQueryTable>();
			combinedTranslatedList.AddRange(from);
			combinedTranslatedList.AddRange(join);
			return new SqlServerExpressionTranslator(() => SqlBuilder, CreateConditionTranslator,
					proposedAliasToTranslated, queryTableToTranslated, combinedTranslatedList);
		}
		/// <summary>
		/// The name is only quoted, and no table metadata is attached.
		/// </summary>
		protected override TranslatedQueryTable CreateTranslatedQueryTable(String tableName, String alias)
		{
			StringBuilder tableNameBuilder = new StringBuilder();
			SqlServerObjectName.AppendIdentifier(tableName, tableNameBuilder);
			return new TranslatedQueryTable(tableNameBuilder.ToString(), alias, null);
		}
		protected override TranslatedQueryTable CreateTranslatedQueryTable([NotNull] ITable table, String alias)
		{
			if (table == null)
				throw new ArgumentNullException("table");

			// Only a SqlServerTable gets its name through an ISqlBuilder from the connection's
			// factory. Any other table just has its Name quoted.
			var transformationTable = table as SqlServerTable;		// transformation metadata is available

			if (transformationTable == null) {
				// there is no transformation metadata, just quote the DB's table name
				var builder = new StringBuilder();
				SqlServerObjectName.AppendIdentifier(table.Name, builder);
				return new TranslatedQueryTable(builder.ToString(), alias, table);
			}

			ISqlBuilder sqlBuilder = Factory.GetInstance(Connection).CreateSqlBuilder(Connection);
			var tableNameBuilder = new StringBuilder();
			sqlBuilder.AppendTableName(tableNameBuilder, table);		// SQL builder was able to transform the table name
			return new TranslatedQueryTable(tableNameBuilder.ToString(), alias, table);
		}
		protected override CommonTranslationContext CreateDefaultTranslationContext()
		{
			// Binding defaults to Always. SqlServerTranslationContext still reports Never while a
			// where condition is being translated.
			return new SqlServerTranslationContext { UseParameterBinding = CommonTranslationContext.Binding.Always };
		}
		#endregion

		/// <summary>
		/// The text is a composite format string whose {0}, {1} and so on slots follow the
		/// enumeration order of the placeholders. Each placeholder becomes ":" followed by a
		/// parameter name, and the resolved text is stored in the cache. A placeholder seen before,
		/// even in another clause, reuses its cached text and adds no second parameter.
		/// </summary>
		private String ReplacePlaceholders(HashMap<Placeholder, String> placeholderCache, String text, ICollection<Placeholder> placeholders, ref List<KeyValuePair<String, KeyValuePair<DataParameter, Converter<Object, Object>>>> parameters)
		{
			Object[] substitutions = new Object[placeholders.Count];
			Int32 substitutionIndex = 0;
			// Built at most once per call, from the parameters already collected. Names are
			// compared case-insensitively, and the set is passed to GetParameterName so it can
			// avoid names already in use.
			StringSet existingParameterNames = null;		// initialized lazily

			foreach (Placeholder placeholder in placeholders) {
				String substitution;
				if (placeholderCache.TryGetValue(placeholder, out substitution)) {
					substitutions[substitutionIndex++] = substitution;
					continue;
				}

				var dataParameterPlaceholder = placeholder as DataParameterPlaceholder;
				if (dataParameterPlaceholder != null) {							// Data parameter placeholder
					if (parameters == null)
						parameters = new List<KeyValuePair<String, KeyValuePair<DataParameter, Converter<Object, Object>>>>();
					if (existingParameterNames == null) {
						existingParameterNames = new StringSet(parameters.Count, StringComparer.OrdinalIgnoreCase);
						foreach (var existingParam in parameters)
							existingParameterNames.Put(existingParam.Value.Key.ParameterName);
					}

					var sqlBuilder = new SqlServerSqlBuilder(Connection);
					// When the placeholder proposes no name, "param" is used as the base name.
					String paramName = sqlBuilder.GetParameterName(dataParameterPlaceholder.ProposedName ?? "param", existingParameterNames);
					// A plain data parameter has a null key and carries its value directly. Its
					// converter prepares values for binding without attribute metadata.
					parameters.Add(new KeyValuePair<String, KeyValuePair<DataParameter, Converter<Object, Object>>>(null,
							new KeyValuePair<DataParameter, Converter<Object, Object>>(
									new DataParameter(paramName, dataParameterPlaceholder.DataType, dataParameterPlaceholder.Value, ParameterDirection.Input),
									value => sqlBuilder.GetParameterBindingValue(value, dataParameterPlaceholder.DataType, new Delegates.Lazy<IAttribute>(() => null)))));
					substitution = ":" + paramName;
				} else {
					var replaceableDataParameterPlaceholder = placeholder as CommonReplacableDataParameterPlaceholder;
					if (replaceableDataParameterPlaceholder != null) {		// Replaceable data parameter placeholder
						if (parameters == null)
							parameters = new List<KeyValuePair<String, KeyValuePair<DataParameter, Converter<Object, Object>>>>();
						if (existingParameterNames == null) {
							existingParameterNames = new StringSet(parameters.Count, StringComparer.OrdinalIgnoreCase);
							foreach (var existingParam in parameters)
								existingParameterNames.Put(existingParam.Value.Key.ParameterName);
						}

						var sqlBuilder = new SqlServerSqlBuilder(Connection);
						String paramName = sqlBuilder.GetParameterName(replaceableDataParameterPlaceholder.Name, existingParameterNames);

						// The placeholder's Name is used as the key, and the DataParameter is
						// created without a value. Its converter uses the placeholder's MetaData
						// when preparing a bound value.
						parameters.Add(new KeyValuePair<String, KeyValuePair<DataParameter, Converter<Object, Object>>>(replaceableDataParameterPlaceholder.Name,
								new KeyValuePair<DataParameter, Converter<Object, Object>>(
										new DataParameter(paramName, replaceableDataParameterPlaceholder.DataType, ParameterDirection.Input),
										value => sqlBuilder.GetParameterBindingValue(value, replaceableDataParameterPlaceholder.DataType, new Delegates.Lazy<IAttribute>(() => replaceableDataParameterPlaceholder.MetaData)))));
						substitution = ":" + paramName;
					} else {
						// Any other placeholder type is rejected with NotImplementedException.
						throw new NotImplementedException();
					}
				}

				placeholderCache.Add(placeholder, substitution);
				substitutions[substitutionIndex++] = substitution;
			}

			// Invariant culture keeps formatting independent of the locale. Any literal brace in
			// the text must be doubled for String.Format.
			return String.Format(CultureInfo.InvariantCulture, text, substitutions);
		}

		#endregion
	}
}
