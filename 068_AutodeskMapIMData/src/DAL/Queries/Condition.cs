/*
 * Builds query conditions as values that hold a translate delegate and its positional arguments in
 * read-only fields. Translating a condition just calls that delegate with the translator the
 * caller chose, so one condition can be rendered by any translator. Static factories and the &, |
 * and ! operators compose conditions into trees whose child conditions sit in the argument array;
 * comparisons first wrap plain values as constant expressions. Two conditions are equal when their
 * delegates are equal and their arguments match pairwise in order. IN conditions can also be split
 * into chunks whose size comes from the provider's query translator.
 */
using EqualityComparers = Autodesk.Map.IM.Collections.Generic.EqualityComparers;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data.DAL.Queries.Serialization;
using Autodesk.Map.IM.Data.DAL.Queries.Support;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.DAL.Queries
{
    /// <summary>
    /// A condition of a query: a translate delegate with its arguments, handed to a
    /// condition translator (SQL dialect, serializer, analyzer) when the query is translated.
    /// </summary>
    [DebuggerDisplay("{Serialize()}")]
    public class Condition : IEquatable<Condition>
    {
        /// <summary>
        /// Does all the work of Translate. For composite conditions this is a static method such as
        /// TranslateAnd, which reads its operands back out of the arguments array by position.
        /// </summary>
        private readonly TranslateConditionDelegate translateDelegate;
        /// <summary>
        /// The order of these arguments is fixed by the factory that built the condition, for
        /// example [expression, otherExpression, translation] for comparisons. The casts inside
        /// each delegate rely on that order.
        /// </summary>
        private readonly object[] arguments;

        /// <summary>
        /// Stores the array as given, without copying it, so a subclass or same-assembly caller
        /// must pass arguments in exactly the layout its delegate reads.
        /// </summary>
        protected internal Condition(TranslateConditionDelegate translateDelegate, params object[] arguments)
        {
            this.translateDelegate = translateDelegate;
            this.arguments = arguments;
        }

        protected object[] Arguments
        {
            get { return arguments; }
        }

        [DelegationMethod]
        public virtual ITranslatedCondition Translate(IConditionTranslator translator, ITranslationContext context, bool negate)
        {
            // Translate does no work itself: the context and negate flag go straight to the stored
            // delegate. Because the method is virtual, a subclass can change translation without
            // touching the factories.
            return translateDelegate(translator, context, negate, arguments);
        }

        public string Serialize()
        {
            // A new QuerySerializer is made on every call. The DebuggerDisplay attribute also
            // calls this method, so the debugger shows the serialized text of the condition.
            return new QuerySerializer().Serialize(this);
        }

        #region Equality
        public bool Equals(Condition other)
        {
            if (other is null || !translateDelegate.Equals(other.translateDelegate) || arguments.Length != other.arguments.Length)
                return false;
            // Arguments are compared pairwise and in order, and the first mismatch returns false.
            // So And(a, b) does not equal And(b, a), even though both mean the same thing
            // logically.
            IEqualityComparer<object> c = EqualityComparers.DefaultEqualityComparer<object>.Instance;
            for (int i = 0; i < arguments.Length; i++)
                if (!c.Equals(arguments[i], other.arguments[i]))
                    return false;
            return true;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as Condition);
        }

        public override int GetHashCode()
        {
            // Only the delegate and the first argument feed the hash. For comparisons the delegate
            // is always TranslateBinary and argument 0 is the left expression, so Equals(x, 1),
            // Equals(x, 2) and LessThan(x, 1) all hash the same and differ only in Equals. A null
            // first argument is left out of the hash.
            int result = translateDelegate.GetHashCode();
            if (arguments.Length > 0 && arguments[0] != null)
                result ^= arguments[0].GetHashCode();
            return result;
        }
        #endregion

        #region Logical operators
        public static Condition True
        {
            // Each access builds a new Condition. The lambda captures nothing, though, so the
            // delegates of two True conditions compare equal and so do the conditions; the same
            // holds for False.
            get { return new Condition((t, c, n, a) => t.TranslateTrue(c, n)); }
        }

        public static Condition False
        {
            get { return new Condition((t, c, n, a) => t.TranslateFalse(c, n)); }
        }

        public static Condition And([NotNull] Condition condition, [NotNull] Condition otherCondition)
        {
            if (condition is null) throw new ArgumentNullException("condition");
            if (otherCondition is null) throw new ArgumentNullException("otherCondition");
            // The two operands become arguments 0 and 1, which TranslateAnd casts back. The
            // translator receives the sub-conditions unexpanded and decides how to recurse into
            // them; Or and Not follow the same pattern.
            return new Condition(TranslateAnd, condition, otherCondition);
        }

        private static ITranslatedCondition TranslateAnd(IConditionTranslator translator, ITranslationContext context, bool negate, object[] arguments)
        {
            return translator.TranslateAnd(context, (Condition)arguments[0], (Condition)arguments[1], negate);
        }

        public static Condition Or([NotNull] Condition condition, [NotNull] Condition otherCondition)
        {
            if (condition is null) throw new ArgumentNullException("condition");
            if (otherCondition is null) throw new ArgumentNullException("otherCondition");
            return new Condition(TranslateOr, condition, otherCondition);
        }

        private static ITranslatedCondition TranslateOr(IConditionTranslator translator, ITranslationContext context, bool negate, object[] arguments)
        {
            return translator.TranslateOr(context, (Condition)arguments[0], (Condition)arguments[1], negate);
        }

        public static Condition Not([NotNull] Condition condition)
        {
            if (condition is null) throw new ArgumentNullException("condition");
            return new Condition(TranslateNot, condition);
        }

        private static ITranslatedCondition TranslateNot(IConditionTranslator translator, ITranslationContext context, bool negate, object[] arguments)
        {
            return translator.TranslateNot(context, (Condition)arguments[0], negate);
        }

        /// <summary>
        /// The operators forward to the factories, so a &amp; b with a null operand throws
        /// ArgumentNullException rather than building a partial tree.
        /// </summary>
        public static Condition operator &(Condition condition, Condition otherCondition)
        {
            return And(condition, otherCondition);
        }

        public static Condition operator |(Condition condition, Condition otherCondition)
        {
            return Or(condition, otherCondition);
        }

        public static Condition operator !(Condition condition)
        {
            return Not(condition);
        }

        public static Condition FromSql([NotNull] string sqlText, [CanBeNull] params DataParameter[] parameters)
        {
            // An empty string is rejected just like null, both with ArgumentNullException. A null
            // parameter array is replaced by an empty one, so the delegate never sees null in
            // a[1]. The SQL text itself is stored as is.
            if (String.IsNullOrEmpty(sqlText)) throw new ArgumentNullException("sqlText");
            return new Condition((t, c, n, a) => t.TranslateFromSql(c, (string)a[0], (DataParameter[])a[1], n), sqlText, parameters ?? new DataParameter[0]);
        }
        #endregion

        #region Comparisons
        /// <summary>
        /// Carries the specific operator into the shared TranslateBinary. This lets every
        /// comparison and spatial factory use one three-slot argument layout.
        /// </summary>
        private delegate ITranslatedCondition BinaryTranslation(IConditionTranslator translator, ITranslationContext context, AbstractExpression expression, AbstractExpression otherExpression, bool negate);

        [NotNull]
        private static AbstractExpression ToExpression(object value)
        {
            // Any value that is not already an AbstractExpression, including null, is passed to
            // Expression.Constant. So Equals(column, 5) compares the column with a constant
            // expression holding 5.
            return value as AbstractExpression ?? Expression.Constant(value);
        }

        private static Condition Binary(BinaryTranslation translation, object value, object otherValue)
        {
            AbstractExpression expression = ToExpression(value);
            AbstractExpression otherExpression = ToExpression(otherValue);
            // The translation is stored as argument 2. Since the outer delegate is always
            // TranslateBinary, that third argument is what makes Equals(x, 1) and NotEquals(x, 1)
            // unequal.
            return new Condition(TranslateBinary, expression, otherExpression, translation);
        }

        private static ITranslatedCondition TranslateBinary(IConditionTranslator translator, ITranslationContext context, bool negate, object[] arguments)
        {
            return ((BinaryTranslation)arguments[2])(translator, context, (AbstractExpression)arguments[0], (AbstractExpression)arguments[1], negate);
        }

        /// <summary>
        /// Each comparison has three overloads that accept the expression on either side, and
        /// operand order is kept all the way to the translator. LessThan(5, column) therefore hands
        /// the constant 5 in as the left operand.
        /// </summary>
        public static Condition Equals([NotNull] AbstractExpression expression, object value) { return Binary(TranslateEqualsOf, expression, value); }
        public static Condition Equals(object value, [NotNull] AbstractExpression expression) { return Binary(TranslateEqualsOf, value, expression); }
        public static Condition Equals([NotNull] AbstractExpression expression, [NotNull] AbstractExpression otherExpression) { return Binary(TranslateEqualsOf, expression, otherExpression); }
        private static ITranslatedCondition TranslateEqualsOf(IConditionTranslator t, ITranslationContext c, AbstractExpression x, AbstractExpression y, bool n) { return t.TranslateEquals(c, x, y, n); }

        public static Condition NotEquals([NotNull] AbstractExpression expression, object value) { return Binary(TranslateNotEqualsOf, expression, value); }
        public static Condition NotEquals(object value, [NotNull] AbstractExpression expression) { return Binary(TranslateNotEqualsOf, value, expression); }
        public static Condition NotEquals([NotNull] AbstractExpression expression, [NotNull] AbstractExpression otherExpression) { return Binary(TranslateNotEqualsOf, expression, otherExpression); }
        private static ITranslatedCondition TranslateNotEqualsOf(IConditionTranslator t, ITranslationContext c, AbstractExpression x, AbstractExpression y, bool n) { return t.TranslateNotEquals(c, x, y, n); }

        public static Condition LessThan([NotNull] AbstractExpression expression, object value) { return Binary(TranslateLessThanOf, expression, value); }
        public static Condition LessThan(object value, [NotNull] AbstractExpression expression) { return Binary(TranslateLessThanOf, value, expression); }
        public static Condition LessThan([NotNull] AbstractExpression expression, [NotNull] AbstractExpression otherExpression) { return Binary(TranslateLessThanOf, expression, otherExpression); }
        private static ITranslatedCondition TranslateLessThanOf(IConditionTranslator t, ITranslationContext c, AbstractExpression x, AbstractExpression y, bool n) { return t.TranslateLessThan(c, x, y, n); }

        public static Condition MoreThan([NotNull] AbstractExpression expression, object value) { return Binary(TranslateMoreThanOf, expression, value); }
        public static Condition MoreThan(object value, [NotNull] AbstractExpression expression) { return Binary(TranslateMoreThanOf, value, expression); }
        public static Condition MoreThan([NotNull] AbstractExpression expression, [NotNull] AbstractExpression otherExpression) { return Binary(TranslateMoreThanOf, expression, otherExpression); }
        private static ITranslatedCondition TranslateMoreThanOf(IConditionTranslator t, ITranslationContext c, AbstractExpression x, AbstractExpression y, bool n) { return t.TranslateMoreThan(c, x, y, n); }

        public static Condition LessThanOrEqual([NotNull] AbstractExpression expression, object value) { return Binary(TranslateLessThanOrEqualOf, expression, value); }
        public static Condition LessThanOrEqual(object value, [NotNull] AbstractExpression expression) { return Binary(TranslateLessThanOrEqualOf, value, expression); }
        public static Condition LessThanOrEqual([NotNull] AbstractExpression expression, [NotNull] AbstractExpression otherExpression) { return Binary(TranslateLessThanOrEqualOf, expression, otherExpression); }
        private static ITranslatedCondition TranslateLessThanOrEqualOf(IConditionTranslator t, ITranslationContext c, AbstractExpression x, AbstractExpression y, bool n) { return t.TranslateLessThanOrEqual(c, x, y, n); }

        public static Condition MoreThanOrEqual([NotNull] AbstractExpression expression, object value) { return Binary(TranslateMoreThanOrEqualOf, expression, value); }
        public static Condition MoreThanOrEqual(object value, [NotNull] AbstractExpression expression) { return Binary(TranslateMoreThanOrEqualOf, value, expression); }
        public static Condition MoreThanOrEqual([NotNull] AbstractExpression expression, [NotNull] AbstractExpression otherExpression) { return Binary(TranslateMoreThanOrEqualOf, expression, otherExpression); }
        private static ITranslatedCondition TranslateMoreThanOrEqualOf(IConditionTranslator t, ITranslationContext c, AbstractExpression x, AbstractExpression y, bool n) { return t.TranslateMoreThanOrEqual(c, x, y, n); }

        public static Condition Between([NotNull] AbstractExpression expression, object lowerBorder, object upperBorder)
        {
            // Both borders go through ToExpression while the tested expression does not. The
            // translator gets [expression, lower, upper] in that order.
            return new Condition((t, c, n, a) => t.TranslateBetween(c, (AbstractExpression)a[0], (AbstractExpression)a[1], (AbstractExpression)a[2], n),
                expression, ToExpression(lowerBorder), ToExpression(upperBorder));
        }

        public static Condition Like([NotNull] AbstractExpression expression, [NotNull] string pattern)
        {
            // The pattern is stored as a String-typed constant expression, so it reaches the
            // translator like any other operand. No wildcard is interpreted here.
            return new Condition((t, c, n, a) => t.TranslateLike(c, (AbstractExpression)a[0], (AbstractExpression)a[1], n),
                expression, Expression.Constant(pattern, DbDataType.String));
        }

        public static Condition IsNull([NotNull] AbstractExpression expression)
        {
            return new Condition((t, c, n, a) => t.TranslateIsNull(c, (AbstractExpression)a[0], n), expression);
        }

        public static Condition IsNotNull([NotNull] AbstractExpression expression)
        {
            return new Condition((t, c, n, a) => t.TranslateIsNotNull(c, (AbstractExpression)a[0], n), expression);
        }

        /// <summary>
        /// An IN list; split by the provider into lists of at most its
        /// <see cref="IQueryTranslator.InConditionSplitSize"/> values.
        /// </summary>
        public static SplittableCondition In([NotNull] AbstractExpression expression, [NotNull] IEnumerable values)
        {
            // Only values is null-checked. The sequence is stored without being enumerated, so a
            // lazy sequence is read later, and again by each translation or split.
            if (values == null) throw new ArgumentNullException("values");
            return new SplittableCondition(SplitIn, TranslateIn, expression, values);
        }

        private static ITranslatedCondition TranslateIn(IConditionTranslator translator, ITranslationContext context, bool negate, object[] arguments)
        {
            return translator.TranslateIn(context, (AbstractExpression)arguments[0], (IEnumerable)arguments[1], negate);
        }

        private static IEnumerable<Condition> SplitIn(IQueryTranslator translator, object[] arguments)
        {
            // A split size below 1 is raised to 1. Without this, a size of 0 would never equal
            // chunk.Count, and every value would end up in one list.
            int size = Math.Max(1, translator.InConditionSplitSize);
            List<object> chunk = new List<object>();
            foreach (object value in (IEnumerable)arguments[1])
            {
                chunk.Add(value);
                // With size 2 and values 1, 2, 3, 4, 5, this loop yields IN lists [1, 2] and [3,
                // 4], and the remainder check below yields [5].
                if (chunk.Count == size)
                {
                    // ToArray copies the chunk, so clearing and refilling the list does not change
                    // conditions already yielded. Each chunk is a plain Condition using
                    // TranslateIn, so it cannot be split again.
                    yield return new Condition(TranslateIn, arguments[0], chunk.ToArray());
                    chunk.Clear();
                }
            }
            // An empty sequence yields no conditions at all, and a sequence that divides evenly
            // yields no trailing chunk.
            if (chunk.Count > 0)
                yield return new Condition(TranslateIn, arguments[0], chunk.ToArray());
        }
        #endregion

        #region Spatial relations
        /// <summary>
        /// Spatial relations reuse Binary with an inline translation, so the second operand may be
        /// a plain value or an expression. Each factory has its own lambda, which keeps Touch and
        /// Contains on the same operands unequal.
        /// </summary>
        public static Condition SpatialFilter([NotNull] AbstractExpression expression, object other) { return Binary((t, c, x, y, n) => t.TranslateSpatialFilter(c, x, y, n), expression, other); }
        public static Condition AnyInteract([NotNull] AbstractExpression expression, object other) { return Binary((t, c, x, y, n) => t.TranslateAnyInteract(c, x, y, n), expression, other); }
        public static Condition Touch([NotNull] AbstractExpression expression, object other) { return Binary((t, c, x, y, n) => t.TranslateTouch(c, x, y, n), expression, other); }
        public static Condition Contains([NotNull] AbstractExpression expression, object other) { return Binary((t, c, x, y, n) => t.TranslateContains(c, x, y, n), expression, other); }
        public static Condition Inside([NotNull] AbstractExpression expression, object other) { return Binary((t, c, x, y, n) => t.TranslateInside(c, x, y, n), expression, other); }
        public static Condition SpatialEqual([NotNull] AbstractExpression expression, object other) { return Binary((t, c, x, y, n) => t.TranslateSpatialEqual(c, x, y, n), expression, other); }
        public static Condition Covers([NotNull] AbstractExpression expression, object other) { return Binary((t, c, x, y, n) => t.TranslateCovers(c, x, y, n), expression, other); }
        public static Condition CoveredBy([NotNull] AbstractExpression expression, object other) { return Binary((t, c, x, y, n) => t.TranslateCoveredBy(c, x, y, n), expression, other); }
        public static Condition On([NotNull] AbstractExpression expression, object other) { return Binary((t, c, x, y, n) => t.TranslateOn(c, x, y, n), expression, other); }
        public static Condition OverlapBdyIntersect([NotNull] AbstractExpression expression, object other) { return Binary((t, c, x, y, n) => t.TranslateOverlapBdyIntersect(c, x, y, n), expression, other); }
        public static Condition OverlapBdyDisjoint([NotNull] AbstractExpression expression, object other) { return Binary((t, c, x, y, n) => t.TranslateOverlapBdyDisjoint(c, x, y, n), expression, other); }

        public static Condition WithinDistance([NotNull] AbstractExpression expression, object other, double distance)
        {
            // The distance is stored unwrapped as the third argument; the parameter type
            // guarantees it is boxed as a double, which the (double) cast needs. SpatialRelates
            // below stores its mask the same way.
            return new Condition((t, c, n, a) => t.TranslateWithinDistance(c, (AbstractExpression)a[0], (AbstractExpression)a[1], (double)a[2], n),
                expression, ToExpression(other), distance);
        }

        public static Condition SpatialRelates([NotNull] AbstractExpression expression, object other, Spatial_Mask.Struct mask)
        {
            return new Condition((t, c, n, a) => t.TranslateSpatialRelates(c, (AbstractExpression)a[0], (AbstractExpression)a[1], (Spatial_Mask.Struct)a[2], n),
                expression, ToExpression(other), mask);
        }
        #endregion
    }
}
