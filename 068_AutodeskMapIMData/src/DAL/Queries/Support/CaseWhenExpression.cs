using System;
using System.Collections.Generic;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.DAL.Queries.Support
{
    /// <summary>
    /// The CASE WHEN THEN [ELSE] END expression
    /// </summary>
    public class CaseWhenExpression : AbstractExpression
    {
        /// <summary>
        /// WHEN/THEN pairs in the order they were added, which is the order handed to the
        /// translator. The array is never empty, because both constructors create at least one
        /// pair.
        /// </summary>
        private readonly KeyValuePair<Condition, AbstractExpression>[] parameters;

        /// <summary>
        /// Returns an instance of CaseWhenElseExpression to be initialized with an ELSE statement
        /// </summary>
        /// <param name="expression"></param>
        /// <returns></returns>
        public CaseWhenElseExpression Else(
            [NotNull] AbstractExpression expression)
        {
            // The ELSE form wraps this instance rather than copying it, so the pairs are shared.
            if (expression == null)
            {
                throw new ArgumentNullException("expression");
            }

            return new CaseWhenElseExpression(this, expression);
        }

        /// <summary>
        /// Provides yet another condition
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="expression"></param>
        /// <returns></returns>
        public CaseWhenExpression When(
            [NotNull] Condition condition,
            [NotNull] AbstractExpression expression)
        {
            if (condition == null)
            {
                throw new ArgumentNullException("condition");
            }
            if (expression == null)
            {
                throw new ArgumentNullException("expression");
            }

            // Returns a new instance and leaves this one's pairs unchanged, so one prefix can
            // branch into several CASE expressions.
            return new CaseWhenExpression(this, condition, expression);
        }

        /// <summary>
        /// No null checks here, unlike When. Equality and hashing dereference both values, so
        /// callers must pass non-null ones.
        /// </summary>
        internal CaseWhenExpression(Condition condition, AbstractExpression expression)
        {
            /*
             * This is how it works:
             * Condition and results are attached to one single item
             */
            parameters = new[] {
                 new KeyValuePair<Condition, AbstractExpression>(condition, expression)
            };
        }

        private CaseWhenExpression(
            CaseWhenExpression caseWhen,
            Condition condition,
            AbstractExpression expression)
        {
            /* 
             * Copy previous configuration and append current one
             */
            parameters = new KeyValuePair<Condition, AbstractExpression>[caseWhen.parameters.Length + 1];
            // Earlier pairs keep their order, and the new pair goes last.
            caseWhen.parameters.CopyTo(parameters, 0);
            parameters[caseWhen.parameters.Length] =
                new KeyValuePair<Condition, AbstractExpression>
                    (condition, expression);
        }

        /// <summary>
        /// Translates the expression into an implementation specific form.
        /// </summary>
        /// <param name="translator">The translator</param>
        /// <param name="context">The translation context</param>
        /// <returns>The translated expression</returns>
        public override ITranslatedExpression Translate(
            IExpressionTranslator translator, ITranslationContext context)
        {
            // null marks the absence of an ELSE branch.
            return translator.TranslateCase(context, parameters, null);
        }

        /// <summary>
        /// Internal implementation of equality test.
        /// </summary>
        /// <param name="other">The other instance. May have a different type!</param>
        /// <returns>true of both are equal; otherwise false.</returns>
        protected override bool InternalEquals(AbstractExpression other)
        {
            CaseWhenExpression expression = other as CaseWhenExpression;
            // Pairs compare position by position, so the same branches in a different order are
            // unequal.
            if (expression == null || expression.parameters.Length != parameters.Length)
                return false;
            for (int i = 0; i < parameters.Length; ++i)
            {
                var thisItem = parameters[i];
                var otherItem = expression.parameters[i];
                if (!thisItem.Key.Equals(otherItem.Key))
                    return false;
                if (!thisItem.Value.Equals(otherItem.Value))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// The internal implementation of GetHashCode.
        /// </summary>
        /// <returns>The hash code</returns>
        protected override int InternalGetHashCode()
        {
            // NOTE: adapted from the common Exclusive-OR method

            int hash = unchecked((int)0xAE6AE2CB);
            // Only the last pair and the pair count are hashed. Equal instances share both, so the
            // hash stays consistent with InternalEquals. Example: with three pairs the result is
            // the seed XOR hash(last condition) XOR hash(last result) XOR 3.
            var lastItem = parameters[parameters.Length - 1];
            hash ^= lastItem.Key.GetHashCode()
                  ^ lastItem.Value.GetHashCode();
            
            hash ^= parameters.Length; // make result dependent on parameters count

            return hash;
        }

        /// <summary>
        /// Represents the CASE expression with a specified ELSE statement
        /// </summary>
        public class CaseWhenElseExpression : AbstractExpression
        {
            private readonly CaseWhenExpression caseWhen;

            private readonly AbstractExpression elseExpression;

            internal CaseWhenElseExpression(
                CaseWhenExpression caseWhen,
                AbstractExpression elseExpression)
            {
                this.caseWhen = caseWhen;
                this.elseExpression = elseExpression;
            }

            /// <summary>
            /// Translates the expression into an implementation specific form.
            /// </summary>
            /// <param name="translator">The translator</param>
            /// <param name="context">The translation context</param>
            /// <returns>The translated expression</returns>
            public override ITranslatedExpression Translate(
                IExpressionTranslator translator, ITranslationContext context)
            {
                return translator.TranslateCase(context, caseWhen.parameters, elseExpression);
            }

            /// <summary>
            /// Internal implementation of equality test.
            /// </summary>
            /// <param name="other">The other instance. May have a different type!</param>
            /// <returns>true of both are equal; otherwise false.</returns>
            protected override bool InternalEquals(AbstractExpression other)
            {
                CaseWhenElseExpression expression = other as CaseWhenElseExpression;
                // Never equal to a plain CaseWhenExpression, because this type does not derive
                // from it. Both the CASE part and the ELSE part must match.
                return expression != null
                       && caseWhen.Equals(expression.caseWhen)
                       && elseExpression.Equals(expression.elseExpression);
            }

            /// <summary>
            /// The internal implementation of GetHashCode.
            /// </summary>
            /// <returns>The hash code</returns>
            protected override int InternalGetHashCode()
            {
                // When built through Else, both parts are non-null, so neither hash call receives
                // null.
                return caseWhen.GetHashCode() ^ elseExpression.GetHashCode();
            }
        }
    }
}
