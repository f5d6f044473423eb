using System;
using System.Diagnostics;
using Autodesk.Map.IM.Data.DAL.Queries.Serialization;
using Autodesk.Map.IM.Exception;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.DAL.Queries.Support
{
    /// <summary>
    /// Represents an expression being part of a query.
    /// </summary>
    [DebuggerDisplay("{Serialize()}")]
    public abstract class AbstractExpression : IEquatable<AbstractExpression>
    {
        /// <summary>
        /// Translates the expression into an implementation specific form.
        /// </summary>
        /// <param name="translator">The translator</param>
        /// <param name="context">The translation context</param>
        /// <returns>The translated expression</returns>
        [DelegationMethod]
        public abstract ITranslatedExpression Translate(IExpressionTranslator translator, ITranslationContext context);

        /// <summary>
        /// Gets an expression representing the minimum value of this instance.
        /// </summary>
        public Expression Min
        {
            get
            {
                // Each access builds a new expression. Nothing is cached on this instance.
                return Expression.MinOf(this);
            }
        }

        /// <summary>
        /// Gets an expression representing the maximum value of this instance.
        /// </summary>
        public Expression Max
        {
            get
            {
                return Expression.MaxOf(this);
            }
        }

        /// <summary>
        /// Gets an ascending order by expression based on this instance.
        /// </summary>
        public OrderByExpression Ascending
        {
            get
            {
                return new OrderByExpression(this, SortOrder.Ascending);
            }
        }

        /// <summary>
        /// Gets a descending order by expression based on this instance.
        /// </summary>
        public OrderByExpression Descending
        {
            get
            {
                return new OrderByExpression(this, SortOrder.Descending);
            }
        }

        /// <summary>
        /// Implicitly converts an expression to an order by expression.
        /// </summary>
        /// <param name="expression">The input</param>
        /// <returns>The output</returns>
        [DelegationMethod]
        public static implicit operator OrderByExpression([NotNull] AbstractExpression expression)
        {
            // Lets any expression be passed where an order-by item is expected, using the
            // single-argument OrderByExpression constructor.
            return new OrderByExpression(expression);
        }

        /// <summary>
        /// Serializes this instance.<br />
        /// Note: This method is debugging-only. Never use it for production code.
        /// </summary>
        public string Serialize()
        {
            return new QuerySerializer().Serialize(this);
        }

        /// <summary>
        /// Indicated whether this instance and a specified other instance are equal.
        /// </summary>
        /// <param name="other">The other instance</param>
        /// <returns>true if both are equal; otherwise false</returns>
        [DelegationMethod]
        bool IEquatable<AbstractExpression>.Equals(AbstractExpression other)
        {
            // Unlike Equals(object), this path passes other through unchecked, so InternalEquals
            // can receive null. The shown overrides handle this with an as-cast and a null check.
            return InternalEquals(other);
        }

        /// <summary>
        /// Internal implementation of equality test.
        /// </summary>
        /// <param name="other">The other instance. May have a different type!</param>
        /// <returns>true of both are equal; otherwise false.</returns>
        protected abstract bool InternalEquals(AbstractExpression other);

        /// <summary>
        /// Indicated whether this instance and the specified other object are equal.
        /// </summary>
        /// <param name="obj">The other object</param>
        /// <returns>true if both are equal; otherwise false</returns>
        [DelegationMethod]
        public override bool Equals(object obj)
        {
            AbstractExpression expression = obj as AbstractExpression;
            // Null and non-expressions are rejected here, before InternalEquals runs.
            return expression != null && InternalEquals(expression);
        }

        /// <summary>
        /// Gets the hash code of this instance.
        /// </summary>
        /// <returns>The hash code</returns>
        [DelegationMethod]
        public override int GetHashCode()
        {
            // Overrides must return equal codes for any two instances InternalEquals treats as
            // equal.
            return InternalGetHashCode();
        }

        /// <summary>
        /// The internal implementation of GetHashCode.
        /// </summary>
        /// <returns>The hash code</returns>
        protected abstract int InternalGetHashCode();
    }
}
