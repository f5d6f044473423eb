using System;
using System.Collections.Generic;
using System.ComponentModel;

using JetBrains.Annotations;

using Antlr.Runtime;

using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Data.Properties;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.DAL.Queries.Support;
using Autodesk.Map.IM.Data.DAL.Queries.Serialization;

namespace Autodesk.Map.IM.Data.DAL.Queries
{
	/// <summary>
	/// Represents an abstract, complete query that may not be chained to a connection or translator.
	/// </summary>
	/// <remarks>
	/// Derived classes need to override the 
	/// <see cref="AbstractQuery.CanThisInstanceBeExecuted"/> property and the
	/// <see cref="AbstractQuery.TranslateThisInstance(Connection)"/> and 
	/// <see cref="AbstractQuery.TranslateThisInstance(IQueryTranslator)"/> methods so that
	/// they return results that reflect the “completeness” of the current instance.
	/// If they are applied to a valid (executable) <see cref="Query"/>
	/// instance, then the execution methods can function; they allow raw SQL text
	/// to be produced that can be used with the actual database.	/// </remarks>
	public sealed class Query : AbstractQuery
	{
		#region constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="Query"/> class.
		/// </summary>
		public Query () : base() { }
		#endregion

		/// <summary>
		/// Gets a value that specifies whether this instance can be the subject of a data requesting operation.
		/// </summary>
		public bool CanBeExecuted {
			get {
				// DetailedQuery is the most specialised clause built so far; a bare Query reports
				// false through the override below.
				AbstractQuery impl = DetailedQuery;
				return impl.CanThisInstanceBeExecuted;
			}
		}

		/// <summary>
		/// <see cref="Query"/> instances cannot be executed; their <see cref="AbstractQuery.DetailedQuery"/>
		/// property refers to a more specialized executable query instance.
		/// </summary>
		protected internal override bool CanThisInstanceBeExecuted {
			get { return false; }
		}

		/// <summary>
		/// Throws an exception.
		/// </summary>
		/// <param name="connection">Does not occur.</param>
		/// <returns>Does not occur.</returns>
		/// <exception cref="InvalidOperationException">Unless overloaded in a more specific derived class.</exception>
		[EditorBrowsable (EditorBrowsableState.Never)]
		protected internal override ITranslatedQuery TranslateThisInstance ([NotNull] Connection connection) {
			// A Query with no clause attached cannot be translated; only the specialised clause
			// types translate.
			throw new InvalidOperationException(Resources.ExceptionTextCanNotExecuteUnifinishedQuery);
		}

		/// <summary>
		/// Throws an exception.
		/// </summary>
		/// <param name="translator">Does not occur.</param>
		/// <returns>Does not occur.</returns>
		/// <exception cref="InvalidOperationException">Unless overloaded in a more specific derived class.</exception>
		[EditorBrowsable (EditorBrowsableState.Never)]
		protected internal override ITranslatedQuery TranslateThisInstance (IQueryTranslator translator) {
			throw new InvalidOperationException(Resources.ExceptionTextCanNotExecuteUnifinishedQuery);
		}


		/// <summary>
		/// Constructs query-items (that is: expressions) used in the SQL <c>SELECT</c> clause.
		/// </summary>
		/// <param name="queryItems">An zero or more <see cref="AbstractExpression"/> instances; must not be a <b>null</b> reference.</param>
		/// <returns>
		/// A <see cref="SelectClause"/> instance populating its <see cref="AbstractQuery.DetailedQuery"/> property with itself.
		/// </returns>
		/// <exception cref="ArgumentNullException"><paramref name="queryItems"/> is a reference to <b>null</b>.</exception>
		[DelegationMethod]
		public SelectClause Select ([NotNull] params AbstractExpression[] queryItems) {
			// Each call to Select replaces DetailedQuery, so a second call discards the earlier
			// clause chain.
			SelectClause selectClause = new SelectClause (false, queryItems);
			DetailedQuery = selectClause;
			return selectClause;
		}


		/// <summary>
		/// Gets a translate query instance ready for execution or to return SQL strings.
		/// </summary>
		/// <param name="connection">
		/// Specifies the <see cref="Connection"/> instance that provides some necessary resources
		/// for the translation process (and for the execution process as well, if any); it may
		/// also affect the format of the resulting SQL command.
		/// </param>
		/// <returns>
		/// A <see cref="TranslatedSelect"/> type if <see cref="QueryType"/> is
		/// <see cref="QueryType.Select"/>, or a <see cref="ITranslatedQuery"/> instance
		/// corresponding to the actual <see cref="QueryType"/> value.
		/// </returns>
		/// <exception cref="ArgumentNullException"><paramref name="connection"/> is a reference to <b>null</b>.</exception>
		/// <exception cref="InvalidOperationException">If the translation process fails.</exception>
		[DelegationMethod]
		public ITranslatedQuery Translate ([NotNull] Connection connection) {
			// Translation goes through DetailedQuery, so it fails until a clause chain has been
			// built from Select.
			return DetailedQuery.TranslateThisInstance(connection);
		}

		/// <summary>
		/// Executes this instance.
		/// </summary>
		/// <param name="connection">
		/// The <see cref="Connection"/> instance that provides some necessary resources
		/// for the translation process (and for the execution process as well, if any);
		/// it may also affect the format of the resulting SQL command.
		/// </param>
		/// <returns>
		/// An <see cref="IEnumerable&lt;Record&gt;"/> collection. In standard .NET programming
		/// the <c>foreach</c> construct is the typical approach to iterating through such a
		/// collection. If <see cref="QueryType"/> is something else than <see cref="QueryType.Select"/>,
		/// the collection can be empty, in which case it is not needed to be iterated.
		/// </returns>
		/// <exception cref="ArgumentNullException"><paramref name="connection"/> is a reference to <b>null</b>.</exception>
		/// <exception cref="InvalidOperationException">An error occurs either during the translation, or the execution process.</exception>
		/// <postcondition><c>PValue? != null</c></postcondition>
		[DelegationMethod]
		public IEnumerable<Record> Execute ([NotNull] Connection connection) {
			return Translate(connection).Execute();
		}

		/// <summary>
		/// Executes this instance.
		/// </summary>
		/// <param name="connection">
		/// The <see cref="Connection"/> instance that provides some necessary resources
		/// for the translation process (and for the execution process as well, if any);
		/// it may also affect the format of the resulting SQL command.
		/// </param>
		/// <param name="values">An array of <see cref="Parameter.PValue"/> values, each one specifying a name and its corresponding value.
		/// This argument may be a reference to <b>null</b>, if the <see cref="QueryType"/> clause is not <see cref="QueryType.Select"/>,
		/// its <see cref="QueryType.InsertInto"/>.</param>
		/// <returns>
		/// An <see cref="IEnumerable&lt;Record&gt;"/> collection. In standard .NET programming
		/// the <c>foreach</c> construct is the typical approach to iterating through such a
		/// collection. If <see cref="QueryType"/> is something else than <see cref="QueryType.Select"/>,
		/// the collection can be empty, in which case it is not needed to be iterated.
		/// </returns>
		/// <exception cref="ArgumentNullException">If <paramref name="connection"/> is a reference to <b>null</b>.</exception>
		/// <exception cref="InvalidOperationException">An error occurs either during the translation, or the execution process.</exception>
		/// <postcondition><c>PValue? != null</c></postcondition>
		[DelegationMethod]
		public IEnumerable<Record> Execute ([NotNull] Connection connection, params Parameter.PValue[] values) {
			// Parameter values are matched to parameters by their names.
			return Translate(connection).Execute(values);
		}


		/// <summary>
		/// Creates a new instance of <see cref="Query"/> class.
		/// </summary>
		/// <param name="select">The items of the select list.</param>
		/// <param name="distinct">Determines whether the select uses <b>DISTINCT</b> or not.</param>
		/// <param name="from">Tables to select from.</param>
		/// <param name="joins">An array of <see cref="Join"/> objects. This array may be <b>null</b> or of length zero.</param>
		/// <param name="where">Selection criteria.</param>
		/// <param name="orderBy">Sorting expressions.</param>
		/// <param name="limit">Maximum number of rows.</param>
		/// <returns>A new instance of <see cref="Query"/> class.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="select"/> or <paramref name="from"/> is a reference to <b>null</b>.</exception>
		[DelegationMethod]
		public static Query Create (
			[NotNull] AbstractExpression[] select, bool distinct,
			[NotNull] AbstractQueryTable[] from, [CanBeNull] Join[] joins,
			[CanBeNull] Condition where, [CanBeNull] OrderByExpression[] orderBy, long? limit
		) {
			if (select == null)
				throw new ArgumentNullException("select");

			if (from == null)
				throw new ArgumentNullException("from");

			Query q = new Query();
			// Select records the clause chain on q, so q is returned while the local builders are
			// discarded.
			SelectClause select1 = q.Select(select);

			// Distinct returns a new clause, which is assigned back so later steps build on it.
			if (distinct)
				select1 = select1.Distinct;

			SelectFromQuery select2 = select1.From(from);

			if (joins != null) {
				for (int i = 0; i < joins.Length; i++) {
					// Every join is added as an inner join, in array order.
					select2 = select2.InnerJoin(joins[i].Table, joins[i].JoinCondition);
				}
			}

			Func<OrderByExpression[], SelectFromWhereOrderQuery> orderBySelect2;
			Func<long, SelectFromWhereOrderLimitQuery> limitSelect2;

			// The delegates are bound to the WHERE clause only when there is a condition, so ORDER
			// BY and LIMIT follow it.
			if (where == null) {
				orderBySelect2 = select2.OrderBy;
				limitSelect2 = select2.LimitTo;
			} else {
				SelectFromWhereQuery select3 = select2.Where(where);
				orderBySelect2 = select3.OrderBy;
				limitSelect2 = select3.LimitTo;
			}

			// An empty array counts as no ordering, and LIMIT is then bound to the ordered query.
			if (orderBy != null && orderBy.Length != 0) {
				SelectFromWhereOrderQuery selectOrderedQuery = orderBySelect2(orderBy);
				limitSelect2 = selectOrderedQuery.LimitTo;
			}

			if (limit != null) {
				// The result is dropped because the builder already records the clause on q.
				var _ = limitSelect2((long)limit);
			}

			return q;
		}

		/// <summary>
		/// Parses a serialized SQL query into a <see cref="Query"/> instance.
		/// </summary>
		/// <param name="serialized">A <c>String</c> instance representing a serialized SQL query.</param>
		/// <returns>A <see cref="Query"/> object.</returns>
		public static Query Parse([NotNull] String serialized) {
			// An empty string is rejected along with null, though both report as
			// ArgumentNullException.
			if (String.IsNullOrEmpty(serialized))
				throw new ArgumentNullException("serialized");

			ANTLRStringStream ss = new ANTLRStringStream(serialized);
			// Keyword lookahead is upper-cased so the lexer matches keywords case-insensitively.
			using (var upperCaseLookAheadCharStream = new UpperCaseLookaheadCharStream(ss)) {
				QueryLexer ql = new QueryLexer(upperCaseLookAheadCharStream);
				CommonTokenStream cts = new CommonTokenStream(ql);
				QueryParser parser = new QueryParser(cts);

				// Parsing starts at the grammar's query rule; any text after a complete query is
				// not checked here.
				Query q = parser.query();
				return q;
			}
		}
	}
}
