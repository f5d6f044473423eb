using System;

using JetBrains.Annotations;

using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Data.DAL.Queries.Support;

namespace Autodesk.Map.IM.Data.DAL.Queries
{
	/// <summary>
	/// Represents a valued that is used to sort query results.
	/// </summary>
	public struct OrderByExpression
	{
		/// <summary>
		/// The expression is never null once a constructor has run, though a default-constructed
		/// struct leaves it null.
		/// </summary>
		private readonly AbstractExpression expression;
		private readonly SortOrder order;

		/// <overloads>Initializes a new instance of the <see cref="OrderByExpression"/> structure.</overloads>
		/// <summary>
		/// Initializes a new instance of the <see cref="OrderByExpression"/> structure
		/// that sorts using the specified expression in <see cref="SortOrder.Ascending"/> order.
		/// </summary>
		/// <param name="expression">The <see cref="Expression"/> that is used by this instance to sort query results.</param>
		/// <exception cref="ArgumentNullException">If <paramref name="expression"/> is a reference to <b>null</b>.</exception>
		[DelegationMethod]
		public OrderByExpression([NotNull] AbstractExpression expression)
			: this(expression, SortOrder.Ascending)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="OrderByExpression"/> structure
		/// that sorts using the specified expression in the specified <see cref="SortOrder"/> sort order.
		/// </summary>
		/// <param name="expression">The <see cref="Expression"/> that is used by this instance to sort query results.</param>
		/// <param name="order">The <see cref="SortOrder"/> value that specifies the order to use when sorting query results.</param>
		/// <exception cref="ArgumentNullException">If <paramref name="expression"/> is a reference to <b>null</b>.</exception>
		public OrderByExpression([NotNull]AbstractExpression expression, SortOrder order)
		{
			// A null expression is rejected here so that every constructed instance has something
			// to sort by.
			if (expression == null)
				throw new ArgumentNullException("expression");

			this.expression = expression;
			// Any SortOrder value is stored as given; no range check is made.
			this.order = order;
		}

		/// <summary>
		/// Gets the expression that is used by this instance.
		/// </summary>
		public AbstractExpression Expression
		{
			get { return expression; }
		}

		/// <summary>
		/// Gets a value that specifies the order to use when sorting query results.
		/// </summary>
		public SortOrder Order
		{
			get { return order; }
		}
	}
}
