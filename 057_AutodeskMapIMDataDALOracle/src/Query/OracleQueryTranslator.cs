/*
 * Builds Oracle SQL text from already translated select, from, join, where and order-by pieces,
 * then wraps it with its bind parameters and client-side steps in a CommonTranslatedQuery.
 * Translate appends each clause in turn to one StringBuilder and trims trailing commas. Any text
 * with placeholders goes through ReplacePlaceholders, which shares one cache and one parameter
 * list across all clauses, so an equal placeholder maps to the same bind variable wherever it
 * appears. A row limit becomes a ROWNUM condition only when nothing must see all rows first;
 * otherwise it is passed on as recoveryLimit. Condition translation is handed to
 * OracleConditionTranslator.
 */
#nullable enable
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
using Autodesk.Map.IM.Exception;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.DAL.Oracle.Query
{
	/// <summary>
	/// Transforms linq queries to Oracle queries
	/// </summary>
	public class OracleQueryTranslator : CommonQueryTranslator
	{
		[DelegationMethod]
		public OracleQueryTranslator([NotNull] Connection connection) : base(connection) { }

		/// <summary>
		/// The base translator reads this as the split size for IN conditions: at most 500 values
		/// per chunk.
		/// </summary>
		public override int InConditionSplitSize => 500;

		protected override ITranslatedQuery Translate(bool distinct, int finalNumberOfFields, [NotNull] List<FinalizedCommonTranslatedExpression> select, KeyValuePair<ClientSideTransformation, int>[] transformations, [NotNull] List<TranslatedQueryTable> from, [NotNull] List<KeyValuePair<TranslatedQueryTable, CommonTranslatedCondition>> join, CommonTranslatedCondition @where, ClientSideFilter? filter, List<KeyValuePair<FinalizedCommonTranslatedExpression, SortOrder>>? order, IComparer<Record>? comparer, long? limit, KeyValuePair<ClientSideTransformation, int>[]? clientSideAggregators)
		{
			// Stays null until the first data parameter placeholder. It is passed by ref, so every
			// clause appends to the same list.
			List<KeyValuePair<string, KeyValuePair<DataParameter, Converter<object, object>>>>? parameters = null; // parameter name - data parameter
			CommandRewriter.SelectFragment[] selectFragments = new CommandRewriter.SelectFragment[select.Count];
			string[] fieldNames = new string[select.Count];

			// Maps each placeholder already handled to its ":name" text, so a repeated placeholder
			// reuses one bind variable.
			HashMap<Placeholder, string> cachedPlaceholders = new HashMap<Placeholder, string>();

			StringBuilder sb = new StringBuilder();
			// add select
			sb.Append("select");
			bool preventOrphanDistinctGuard = false;
			if (distinct)
			{
				// For example, three select expressions with finalNumberOfFields 2 set the guard.
				// SQL distinct is then not written, and the flag goes to the result query instead.
				preventOrphanDistinctGuard = (finalNumberOfFields != select.Count
											  || (transformations != null
												  && transformations.Length > 0));
				if (!preventOrphanDistinctGuard)
				{
					sb.Append(" distinct");
				}
			}
			// Marks the end of "select" or "select distinct", so an empty select list can be
			// detected below.
			int selectLength = sb.Length;

			CommandRewriter rewriter = new CommandRewriter(Connection);
			for (int i = 0; i < select.Count; ++i)
			{
				FinalizedCommonTranslatedExpression expression = select[i];
				string text = expression.Text;
				ICollection<Placeholder> placeholders = expression.Placeholders;
				if (placeholders is { Count: > 0 })
				{
					text = ReplacePlaceholders(cachedPlaceholders, text, placeholders, ref parameters);
				}

				CommandRewriter.SelectFragment selectFragment;
				// An empty expression still takes slot i with SelectFragment.Nothing. This keeps
				// selectFragments and fieldNames aligned with select.
				if (string.IsNullOrEmpty(text))
				{
					selectFragment = CommandRewriter.SelectFragment.Nothing;
				}
				else
				{
					selectFragment = rewriter.RewriteSelect(text, expression.DotNetType);
					sb.Append(' ');
					sb.Append(selectFragment.Text);
					sb.Append(',');
				}

				selectFragments[i] = selectFragment;
				fieldNames[i] = expression.Name;
			}
			// If no expression was written, " 1" keeps the SQL valid, e.g. "select 1 from T".
			// Otherwise the trailing comma is dropped.
			if (sb.Length == selectLength)
			{
				sb.Append(" 1");
			}
			else
			{
				--sb.Length;
			}

			// add from
			sb.Append(" from");

			for (int i = 0; i < from.Count; ++i)
			{
				TranslatedQueryTable expression = from[i];
				sb.Append(' ');
				sb.Append(expression.Text);
				if (!string.IsNullOrEmpty(expression.Alias))
				{
					sb.Append(' ');
					sb.Append(expression.Alias);
				}
				sb.Append(',');
			}

			// Removes the comma after the last table of the comma-separated from list.
			--sb.Length;

			// check for possible joins.
			foreach (KeyValuePair<TranslatedQueryTable, CommonTranslatedCondition> expression in join)
			{
				// Joins follow the comma list as inner joins, each with its own on condition.
				sb.Append(" inner join ");
				TranslatedQueryTable table = expression.Key;
				sb.Append(table.Text);
				if (!string.IsNullOrEmpty(table.Alias))
				{
					sb.Append(' ');
					sb.Append(table.Alias);
				}
				sb.Append(" on ");
				string text = expression.Value.Text;
				ICollection<Placeholder> placeholders = expression.Value.Placeholders;
				if (placeholders is { Count: > 0 })
				{
					text = ReplacePlaceholders(cachedPlaceholders, text, placeholders, ref parameters);
				}

				sb.Append(text);
			}

			// recovery idea for when we don't use client side functionality.
			long? recoveryLimit = null;
			if (limit != null)
			{
				// With a client-side filter, sort or distinct, or an order by, ROWNUM would cut rows
				// before they are filtered, made distinct or ordered, so the limit is handed on as
				// recoveryLimit and not written into SQL.
				if (filter != null || comparer != null || order is { Count: > 0 } || preventOrphanDistinctGuard)
				{
					recoveryLimit = limit;
				}
			}

			//add where
			if (@where is not null)
			{
				sb.Append(" where ");
				// The where text is parenthesized so the added ROWNUM term applies to the whole
				// condition. For example, "a or b" with limit 10 becomes "(a or b) and ROWNUM <=
				// 10".
				if (limit != null && recoveryLimit == null)
				{
					sb.Append('(');
				}

				string text = @where.Text;
				ICollection<Placeholder> placeholders = @where.Placeholders;
				if (placeholders is { Count: > 0 })
				{
					text = ReplacePlaceholders(cachedPlaceholders, text, placeholders, ref parameters);
				}

				sb.Append(text);

				if (limit != null && recoveryLimit == null)
				{
					// ROWNUM is applied before order by, so it is only written when the query
					// has no order by.
					sb.Append(") and ROWNUM <= ");
					// The invariant culture keeps the number as plain digits whatever the current
					// culture is.
					sb.Append(limit.Value.ToString(CultureInfo.InvariantCulture));
				}
			}
			else if (limit != null && recoveryLimit == null)
			{
				// With no where clause, limit 10 gives " where ROWNUM <= 10".
				sb.Append(" where ROWNUM <= ");
				sb.Append(limit.Value.ToString(CultureInfo.InvariantCulture));
			}

			//add order by
			if (order is { Count: > 0 })
			{
				// Each key is written in order. " desc" is added only for Descending, so any other
				// order uses the SQL default of ascending.
				sb.Append(" order by");
				for (int i = 0; i < order.Count; ++i)
				{
					FinalizedCommonTranslatedExpression expression = order[i].Key;
					string text = expression.Text;
					ICollection<Placeholder> placeholders = expression.Placeholders;
					if (placeholders is { Count: > 0 })
					{
						text = ReplacePlaceholders(cachedPlaceholders, text, placeholders, ref parameters);
					}

					sb.Append(' ');
					sb.Append(text);

					if (order[i].Value == SortOrder.Descending)
					{
						sb.Append(" desc");
					}
					sb.Append(',');
				}
				// Drops the comma after the last order-by key.
				--sb.Length;
			}

			//return the query

			return new CommonTranslatedQuery(
				Connection,
				sb.ToString(),
				parameters,
				selectFragments,
				fieldNames,
				transformations,
				filter,
				comparer,
				finalNumberOfFields,
				preventOrphanDistinctGuard,
				recoveryLimit,
				clientSideAggregators);
		}

		/// <summary>
		/// Create the new <see cref="ConditionTranslator"/>.
		/// </summary>
		/// <param name="expressionTranslator"> The delayed expression translator object </param>
		/// <returns>
		/// The new <see cref="ConditionTranslator"/>.
		/// </returns>
		[DelegationMethod]
		protected override CommonConditionTranslator CreateConditionTranslator(CommonExpressionTranslator expressionTranslator)
		{
			// The lambdas let the condition translator read SqlBuilder and the expression
			// translator when it needs them rather than now.
			return new OracleConditionTranslator(() => SqlBuilder, () => expressionTranslator);
		}

		/// <summary>
		/// Treats text as a composite format string. The placeholders, in iteration order, fill
		/// {0}, {1} and so on. For example, "A = {0}" with a placeholder that receives the
		/// parameter name P1 becomes "A = :P1".
		/// </summary>
		private string ReplacePlaceholders(HashMap<Placeholder, string> placeholderCache, string text, ICollection<Placeholder> placeholders, ref List<KeyValuePair<string, KeyValuePair<DataParameter, Converter<object, object>>>>? parameters)
		{
			object[] args = new object[placeholders.Count];
			int i = 0;
			// Built at most once per call, from the names already in parameters and ignoring case.
			// GetParameterName uses it to pick a name for each new placeholder.
			Autodesk.Map.IM.Collections.Generic.HashSet<string>? lookupSet = null;
			foreach (Placeholder placeholder in placeholders)
			{
				if (placeholderCache.TryGetValue(placeholder, out string? result))
				{
					args[i++] = result;
				}
				else
				{
					// A plain data parameter carries its value. Its list entry has a null key.
					if (placeholder is DataParameterPlaceholder dpp)
					{
						if (parameters == null)
						{
							parameters = new List<KeyValuePair<string, KeyValuePair<DataParameter, Converter<object, object>>>>();
						}
						if (lookupSet == null)
						{
							lookupSet = new Autodesk.Map.IM.Collections.Generic.HashSet<string>(parameters.Count, StringComparer.OrdinalIgnoreCase);
							foreach (KeyValuePair<string, KeyValuePair<DataParameter, Converter<object, object>>> pair in parameters)
							{
								lookupSet.Put(pair.Value.Key.ParameterName);
							}
						}
						OracleSqlBuilder sqlBuilder = new OracleSqlBuilder(Connection);
						string paramName = sqlBuilder.GetParameterName(dpp.ProposedName, lookupSet);
						// The converter maps a value through GetParameterBindingValue with no
						// attribute metadata.
						parameters.Add(new KeyValuePair<string, KeyValuePair<DataParameter, Converter<object, object>>>(null!, new KeyValuePair<DataParameter, Converter<object, object>>(new DataParameter(paramName, dpp.DataType, dpp.Value, System.Data.ParameterDirection.Input), value => sqlBuilder.GetParameterBindingValue(value, dpp.DataType, new Autodesk.Map.IM.Tools.Delegates.Lazy<IAttribute>(() => null)))));

						result = ":" + paramName;
						placeholderCache.Add(placeholder, result);
						args[i++] = result;
					}
					else if (placeholder is CommonReplacableDataParameterPlaceholder rdpp)
					{
						if (parameters == null)
						{
							parameters = new List<KeyValuePair<string, KeyValuePair<DataParameter, Converter<object, object>>>>();
						}
						if (lookupSet == null)
						{
							lookupSet = new Autodesk.Map.IM.Collections.Generic.HashSet<string>(parameters.Count, StringComparer.OrdinalIgnoreCase);
							foreach (KeyValuePair<string, KeyValuePair<DataParameter, Converter<object, object>>> pair in parameters)
							{
								lookupSet.Put(pair.Value.Key.ParameterName);
							}
						}
						OracleSqlBuilder sqlBuilder = new OracleSqlBuilder(Connection);
						string paramName = sqlBuilder.GetParameterName(rdpp.Name, lookupSet);
						parameters.Add(new KeyValuePair<string, KeyValuePair<DataParameter, Converter<object, object>>>(rdpp.Name, new KeyValuePair<DataParameter, Converter<object, object>>(new DataParameter(paramName, rdpp.DataType, System.Data.ParameterDirection.Input), value => sqlBuilder.GetParameterBindingValue(value, rdpp.DataType, new Autodesk.Map.IM.Tools.Delegates.Lazy<IAttribute>(() => rdpp.MetaData)))));

						result = ":" + paramName;
						placeholderCache.Add(placeholder, result);
						args[i++] = result;
					}
					else
					{
						// Any other placeholder type cannot be turned into SQL text.
						throw new NotSupportedException();
					}
				}
			}

			// args holds one entry per placeholder, in the same order the placeholders were
			// enumerated.
			return string.Format(CultureInfo.InvariantCulture, text, args);
		}
	}
}
