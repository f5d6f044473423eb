/*
 * Translates query expressions into SQL Server text. String concatenation becomes the + operator,
 * with a matching client-side evaluator for records. Field references become quoted column names,
 * optionally qualified by the table alias. Column names come from table metadata when it is
 * available; otherwise the query field's own name is used.
 */
using JetBrains.Annotations;

using System;
using System.Collections.Generic;
using System.Text;

using Autodesk.Map.IM.Data.DAL.Queries.Support;
using Autodesk.Map.IM.Data.DAL.Queries.Support.Common;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DAL.SqlServer.Schema;
using Autodesk.Map.IM.Data.Provider;

using TranslatedQueryTable = Autodesk.Map.IM.Data.DAL.Queries.Support.Common.CommonQueryTranslator.TranslatedQueryTable;

namespace Autodesk.Map.IM.Data.DAL.SqlServer.Query
{
	public class SqlServerExpressionTranslator : CommonExpressionTranslator
	{
		public SqlServerExpressionTranslator(GetSqlBuilderDelegate getSqlBuilder, GetConditionTranslatorDelegate getConditionTranslator, IDictionary<string, TranslatedQueryTable> proposedAliasToTranslated, IDictionary<AbstractQueryTable, TranslatedQueryTable> queryTableToTranslated, IList<TranslatedQueryTable> from)
				: base(getSqlBuilder, getConditionTranslator, proposedAliasToTranslated, queryTableToTranslated, from) { }
		#region Expression translation

		#region Concatenate

		[NotNull]
		public override ITranslatedExpression TranslateConcatenate([NotNull] ITranslationContext context, [NotNull] AbstractExpression expression, [NotNull] AbstractExpression otherExpression)
		{
			// Both operands are translated with one shared context that has parameter binding set
			// to Never. Any values inside the concatenation are therefore written into the SQL
			// text instead of being bound as parameters.
			CommonTranslationContext exprContext = CommonTranslationContext.CreateFrom(context, c => c.UseParameterBinding = CommonTranslationContext.Binding.Never);
			CommonTranslatedExpression expressionResult = (CommonTranslatedExpression)expression.Translate(this, exprContext);
			CommonTranslatedExpression otherExpressionResult = (CommonTranslatedExpression)otherExpression.Translate(this, exprContext);
			// The first format slot receives the left operand's text and the second receives the
			// right operand's, joined by SQL Server's + operator. The lambda evaluates the same
			// concatenation on a fetched record, reading the two operand columns by index.
			return Combine(expressionResult, otherExpressionResult, "{0}+{1}", null, true,
						   (record, index, otherIndex) =>
						   {
							   // string  concat() will produce "" if one of the strings is ""
							   String left = record.GetString(index), right = record.GetString(otherIndex);
							   // A null on either side gives null. For example, "ab" with null
							   // gives null, while "ab" with "" gives "ab".
							   return (left != null && right != null) ? left + right : null;
						   },
						   DbDataType.String, typeof(String), null, 600, "x+y");
		}

		#endregion
		#endregion

		/// <summary>
		/// Resolves a field of a translated table to a column reference. It also reports the
		/// metadata attribute it matched, so the caller can use that attribute's details.
		/// </summary>
		protected override String GetTextFor(TranslatedQueryTable item, AbstractField field, out IAttribute attribute)
		{
			String sqlName;
			// The metadata lookup is done by the query field's name, and the attribute it finds
			// supplies the name used in SQL.
			if ((item.MetaData != null) && item.MetaData.TryGetAttribute(field.Name, out attribute)) {
				// replace the server-specific name
				sqlName = attribute.Name;
			} else {
				// take the name from the query object by default
				sqlName = field.Name;
				// The out parameter must be set on every path. A null result tells the caller that
				// no metadata describes this field.
				attribute = null;
			}

			StringBuilder tableFieldReference = new StringBuilder();
			// Without an alias the column is left unqualified. With alias "t" and column "NAME",
			// the text is the quoted "t", a dot, then the quoted "NAME".
			if (item.Alias != null) {
				// if the final query mentions the table's alias, dereference the field in the alias
				SqlServerObjectName.AppendIdentifier(item.Alias, tableFieldReference);
				tableFieldReference.Append('.');		// i.e. "alias."
			}
			SqlServerObjectName.AppendIdentifier(sqlName, tableFieldReference);
			return tableFieldReference.ToString();
		}
	}
}
