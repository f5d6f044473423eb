/*
 * Builds query expression trees that a translator later renders. Each node is an Expression that
 * holds a private static translate function and an argument array. Translating a node hands those
 * arguments back to that function, which casts them by position and calls the matching
 * IExpressionTranslator method. Factory methods and arithmetic operators create nodes whose
 * arguments are constants or child expressions, so nested calls build a tree. The comparison
 * operators do not test equality but return Condition objects, which is why reference checks on
 * Expression use "is null". Equality between nodes compares the function and every argument, and
 * Parse builds an expression from text through an ANTLR lexer and parser.
 */
using EqualityComparers = Autodesk.Map.IM.Collections.Generic.EqualityComparers;
using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.Map.IM.Data.DAL.Queries.Support;
using Autodesk.Map.IM.Data.Provider;
using JetBrains.Annotations;
using Antlr.Runtime;
using Autodesk.Map.IM.Data.DAL.Queries.Serialization;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Data.DAL.Queries
{
    /// <summary>
    /// Represents an expression, e.g. a reference to a field or a constant (e.g. "42"), or an operator expression (e.g. addition of values, minus, ...).
    /// </summary>
    public class Expression : AbstractExpression
    {
        /// <summary>
        /// Each factory in this class passes one of the private static Translate* functions below.
        /// Two delegates to the same static method compare equal, so nodes built by the same
        /// factory pass the first check in InternalEquals.
        /// </summary>
        private readonly TranslateExpressionDelegate translateDelegate;
        /// <summary>
        /// Positional arguments for translateDelegate. The factory and its Translate* function must
        /// agree on order and type: Constant stores [value, DbDataType or null], and
        /// TranslateConstant reads index 0 as the value and index 1 as the type.
        /// </summary>
        private readonly object[] arguments;

        /// <summary>
        /// Keeps the array reference it is given. Through params, a call such as new
        /// Expression(TranslateAdd, a, b) gets a fresh two-element array, and a call with no extra
        /// arguments, as in Count, gets an empty one.
        /// </summary>
        protected Expression(TranslateExpressionDelegate translateDelegate, params object[] arguments)
        {
            this.translateDelegate = translateDelegate;
            this.arguments = arguments;
        }

        [DelegationMethod()]
        public override ITranslatedExpression Translate(IExpressionTranslator translator, ITranslationContext context)
        {
            // Rendering is fully handed off: the stored function receives the stored arguments
            // unchanged and picks the translator method to call.
            return this.translateDelegate(translator, context, this.arguments);
        }

        protected object[] Arguments
        {
            // Returns the stored array itself, not a copy, so any entry written through it changes
            // both the translation and the equality of this node.
            get { return arguments; }
        }

        protected override bool InternalEquals(AbstractExpression other)
        {
            // "is null" is used because == with an Expression operand resolves to the overloads
            // below, which return a Condition instead of a bool.
            var o = other as Expression;
            if (o is null ||
                !this.translateDelegate.Equals(o.translateDelegate) ||
                this.arguments.Length != o.arguments.Length)
                return false;

            // Arguments are compared one by one at matching positions, so order matters: Add(a, b)
            // and Add(b, a) differ unless a and b compare equal.
            IEqualityComparer<object> c = EqualityComparers.DefaultEqualityComparer<object>.Instance;
            for (int i = 0; i < arguments.Length; i++)
                if (!c.Equals(this.arguments[i], o.arguments[i]))
                    return false;

            return true;
        }

        protected override int InternalGetHashCode()
        {
            // Only the function and the first argument feed the hash. This keeps equal nodes
            // hashing alike, because InternalEquals requires both to match. Nodes that differ only
            // in later arguments, such as Constant(5, DbDataType.Int32) and Constant(5,
            // DbDataType.Int64), share a hash but still compare unequal.
            int result = this.translateDelegate.GetHashCode();
            // Count has no arguments and a null constant has a null first argument. Both fall back
            // to the function's hash alone, so every Count node hashes to the same value.
            if (arguments.Length > 0 && arguments[0] != null)
                result ^= arguments[0].GetHashCode();

            return result;
        }

        /// <summary>
        /// Equals and GetHashCode are overridden next to the overloaded == and != only to defer to
        /// the base class. Dictionaries and other collections therefore use object equality, not
        /// the Condition-building operators.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return base.Equals(obj);
        }

        [DelegationMethod()]
        public static Condition operator ==([NotNull] Expression expression, object value)
        {
            // Builds an equality Condition instead of a bool, so "e == 5" yields a query predicate
            // rather than a comparison result.
            return Condition.Equals(expression, value);
        }

        [DelegationMethod()]
        public static Condition operator !=([NotNull] Expression expression, object value)
        {
            return Condition.NotEquals(expression, value);
        }

        /// <summary>
        /// Mirror of the overload above for a value on the left. The Condition receives the
        /// operands in the order written, so 5 == e becomes Equals(5, e).
        /// </summary>
        [DelegationMethod()]
        public static Condition operator ==(object value, [NotNull] Expression expression)
        {
            return Condition.Equals(value, expression);
        }

        [DelegationMethod()]
        public static Condition operator !=(object value, [NotNull] Expression expression)
        {
            return Condition.NotEquals(value, expression);
        }

        /// <summary>
        /// The overloads typed as AbstractExpression, Expression and QField pass the other operand
        /// on with that static type instead of object, so the matching Condition overload is
        /// chosen.
        /// </summary>
        [DelegationMethod()]
        public static Condition operator ==([NotNull] Expression expression, [NotNull] AbstractExpression otherExpression)
        {
            return Condition.Equals(expression, otherExpression);
        }

        [DelegationMethod()]
        public static Condition operator !=([NotNull] Expression expression, [NotNull] AbstractExpression otherExpression)
        {
            return Condition.NotEquals(expression, otherExpression);
        }

        /// <summary>
        /// Needed when both operands are Expression. Without it, (Expression, AbstractExpression)
        /// and (object, Expression) would each be the better match on one side, and the call would
        /// be ambiguous.
        /// </summary>
        [DelegationMethod()]
        public static Condition operator ==([NotNull] Expression expression, [NotNull] Expression otherExpression)
        {
            return Condition.Equals(expression, otherExpression);
        }

        [DelegationMethod()]
        public static Condition operator !=([NotNull] Expression expression, [NotNull] Expression otherExpression)
        {
            return Condition.NotEquals(expression, otherExpression);
        }

        [DelegationMethod()]
        public static Condition operator ==([NotNull] Expression expression, [NotNull] QField field)
        {
            return Condition.Equals(expression, field);
        }

        [DelegationMethod()]
        public static Condition operator !=([NotNull] Expression expression, [NotNull] QField field)
        {
            return Condition.NotEquals(expression, field);
        }

        /// <summary>
        /// The ordering operators follow the same pattern as == and !=.
        /// </summary>
        [DelegationMethod()]
        public static Condition operator <([NotNull] Expression expression, object value)
        {
            return Condition.LessThan(expression, value);
        }

        [DelegationMethod()]
        public static Condition operator >([NotNull] Expression expression, object value)
        {
            return Condition.MoreThan(expression, value);
        }

        [DelegationMethod()]
        public static Condition operator <(object value, [NotNull] Expression expression)
        {
            // With the value on the left, 5 < e becomes LessThan(5, e) rather than a swapped
            // MoreThan(e, 5).
            return Condition.LessThan(value, expression);
        }

        [DelegationMethod()]
        public static Condition operator >(object value, [NotNull] Expression expression)
        {
            return Condition.MoreThan(value, expression);
        }

        [DelegationMethod()]
        public static Condition operator <([NotNull] Expression expression, [NotNull] AbstractExpression otherExpression)
        {
            return Condition.LessThan(expression, otherExpression);
        }

        [DelegationMethod()]
        public static Condition operator >([NotNull] Expression expression, [NotNull] AbstractExpression otherExpression)
        {
            return Condition.MoreThan(expression, otherExpression);
        }

        /// <summary>
        /// This overload exists for the same reason as the Expression-and-Expression form of ==: it
        /// removes the ambiguity between the AbstractExpression and object overloads.
        /// </summary>
        [DelegationMethod()]
        public static Condition operator <([NotNull] Expression expression, [NotNull] Expression otherExpression)
        {
            return Condition.LessThan(expression, otherExpression);
        }

        [DelegationMethod()]
        public static Condition operator >([NotNull] Expression expression, [NotNull] Expression otherExpression)
        {
            return Condition.MoreThan(expression, otherExpression);
        }

        [DelegationMethod()]
        public static Condition operator <([NotNull] Expression expression, [NotNull] QField field)
        {
            return Condition.LessThan(expression, field);
        }

        [DelegationMethod()]
        public static Condition operator >([NotNull] Expression expression, [NotNull] QField field)
        {
            return Condition.MoreThan(expression, field);
        }

        /// <summary>
        /// &lt;= and &gt;= map to the OrEqual variants of Condition, with the same operand order
        /// and the same typed overloads as &lt; and &gt;.
        /// </summary>
        [DelegationMethod()]
        public static Condition operator <=([NotNull] Expression expression, object value)
        {
            return Condition.LessThanOrEqual(expression, value);
        }

        [DelegationMethod()]
        public static Condition operator >=([NotNull] Expression expression, object value)
        {
            return Condition.MoreThanOrEqual(expression, value);
        }

        [DelegationMethod()]
        public static Condition operator <=(object value, [NotNull] Expression expression)
        {
            return Condition.LessThanOrEqual(value, expression);
        }

        [DelegationMethod()]
        public static Condition operator >=(object value, [NotNull] Expression expression)
        {
            return Condition.MoreThanOrEqual(value, expression);
        }

        [DelegationMethod()]
        public static Condition operator <=([NotNull] Expression expression, [NotNull] AbstractExpression otherExpression)
        {
            return Condition.LessThanOrEqual(expression, otherExpression);
        }

        [DelegationMethod()]
        public static Condition operator >=([NotNull] Expression expression, [NotNull] AbstractExpression otherExpression)
        {
            return Condition.MoreThanOrEqual(expression, otherExpression);
        }

        [DelegationMethod()]
        public static Condition operator <=([NotNull] Expression expression, [NotNull] Expression otherExpression)
        {
            return Condition.LessThanOrEqual(expression, otherExpression);
        }

        [DelegationMethod()]
        public static Condition operator >=([NotNull] Expression expression, [NotNull] Expression otherExpression)
        {
            return Condition.MoreThanOrEqual(expression, otherExpression);
        }

        [DelegationMethod()]
        public static Condition operator <=([NotNull] Expression expression, [NotNull] QField field)
        {
            return Condition.LessThanOrEqual(expression, field);
        }

        [DelegationMethod()]
        public static Condition operator >=([NotNull] Expression expression, [NotNull] QField field)
        {
            return Condition.MoreThanOrEqual(expression, field);
        }

        [DelegationMethod()]
        [Obsolete("Use Between(Expression, Expression) instead.")]
        public Condition Between(object lowerBorder, object upperBorder)
        {
            // The raw borders are wrapped as constants without a data type, so the translator
            // receives a null DbDataType for both.
            return Condition.Between(this, Constant(lowerBorder), Constant(upperBorder));
        }

        [DelegationMethod()]
        public Condition Between(AbstractExpression lowerBorder, AbstractExpression upperBorder)
        {
            // The borders are used as given, so they can be fields or computed expressions as well
            // as typed constants.
            return Condition.Between(this, lowerBorder, upperBorder);
        }

        [DelegationMethod()]
        public Condition Like(string pattern)
        {
            return Condition.Like(this, pattern);
        }

        public Condition IsNull
        {
            // Each read builds a new Condition, because the property keeps no state of its own;
            // IsNotNull works the same way.
            get { return Condition.IsNull(this); }
        }

        public Condition IsNotNull
        {
            get { return Condition.IsNotNull(this); }
        }

        [DelegationMethod()]
        public SplittableCondition In(IEnumerable values)
        {
            // Returns a SplittableCondition rather than a plain Condition. The values are passed
            // on without being enumerated here.
            return Condition.In(this, values);
        }

        public static Expression Constant(object value)
        {
            // Stores [value, null]. TranslateConstant reads the null second argument as a null
            // DbDataType?, so no data type reaches the translator.
            return new Expression(TranslateConstant, value, null);
        }

        [Obsolete("ParameterType is obsolete, use DbDataType instead.")]
        public static Expression Constant(object value, ParameterType parameterType)
        {
            // The data type is taken from the runtime type only when parameterType is Number and
            // the value is non-null. For example, 5 gives Int32, 5L gives Int64, 2.5f gives
            // Single, and both double and decimal give Double.
            if (parameterType == ParameterType.Number && value != null)
            {
                if (value is byte)
                    return new Expression(TranslateConstant, value, DbDataType.Byte);
                if (value is short)
                    return new Expression(TranslateConstant, value, DbDataType.Int16);
                if (value is int)
                    return new Expression(TranslateConstant, value, DbDataType.Int32);
                if (value is long)
                    return new Expression(TranslateConstant, value, DbDataType.Int64);
                if (value is float)
                    return new Expression(TranslateConstant, value, DbDataType.Single);
                if (value is double || value is decimal)
                    return new Expression(TranslateConstant, value, DbDataType.Double);
            }

            // Every other case uses the plain conversion of parameterType. That includes a null
            // value, a type other than Number, and a numeric type not listed above, such as uint.
            return new Expression(TranslateConstant, value, parameterType.ToDbDataType());
        }

        public static Expression Constant(object value, DbDataType parameterType)
        {
            // The type is stored boxed as DbDataType, which TranslateConstant unboxes as a
            // nullable.
            return new Expression(TranslateConstant, value, parameterType);
        }

        private static ITranslatedExpression TranslateConstant(IExpressionTranslator translator, ITranslationContext context, object[] arguments)
        {
            var value = arguments[0];
            // Unboxing to DbDataType? accepts both the boxed DbDataType stored by the typed
            // overloads and the null stored by Constant(value).
            var parameterType = (DbDataType?)arguments[1];
            return translator.TranslateConstant(context, value, parameterType);
        }



        public static Expression WithClientSideTransformation([NotNull] AbstractExpression expression, [NotNull] ClientSideTransformation transformation)
        {
            if (expression == null)
                throw new ArgumentNullException("expression");
            if (transformation == null)
                throw new ArgumentNullException("transformation");

            // The fixed transformation is wrapped in a CreateClientSideTransformation delegate
            // that returns it. Both overloads then store the same shape, [expression, factory],
            // and share TranslateWithClientSideTransformation.
            return new Expression(TranslateWithClientSideTransformation, expression, (CreateClientSideTransformation)delegate { return transformation; });
        }

        public static AbstractExpression WithClientSideTransformation([NotNull] Expression expression, [NotNull] CreateClientSideTransformation transformation)
        {
            // "is null" is required here because the parameter is an Expression, and == on an
            // Expression builds a Condition.
            if (expression is null)
                throw new ArgumentNullException("expression");
            if (transformation == null)
                throw new ArgumentNullException("transformation");

            return new Expression(TranslateWithClientSideTransformation, expression, transformation);
        }

        private static ITranslatedExpression TranslateWithClientSideTransformation(IExpressionTranslator translator, ITranslationContext context, object[] arguments)
        {
            var expression = (AbstractExpression)arguments[0];
            var transformation = (CreateClientSideTransformation)arguments[1];

            // The translator receives the factory delegate, not a transformation instance; how it
            // uses the factory is up to the translator.
            return translator.TranslateWithClientSideTransformation(context, expression, transformation);
        }



        public Expression Upper()
        {
            // Instance form of the static overload. Both store the same function and the same
            // single argument, so e.Upper() and Expression.Upper(e) produce matching nodes.
            return Upper(this);
        }

        public static Expression Upper(AbstractExpression expression)
        {
            // Stores one child argument, which TranslateUpper reads back at index 0.
            return new Expression(TranslateUpper, expression);
        }

        private static ITranslatedExpression TranslateUpper(IExpressionTranslator translator, ITranslationContext context, object[] arguments)
        {
            var expression = (AbstractExpression)arguments[0];
            return translator.TranslateUpper(context, expression);
        }

        public Expression Lower()
        {
            // Same shape as Upper: one child expression at index 0, read back by TranslateLower.
            return Lower(this);
        }

        public static Expression Lower(AbstractExpression expression)
        {
            return new Expression(TranslateLower, expression);
        }

        private static ITranslatedExpression TranslateLower(IExpressionTranslator translator, ITranslationContext context, object[] arguments)
        {
            var expression = (AbstractExpression)arguments[0];
            return translator.TranslateLower(context, expression);
        }

        public Expression Trim()
        {
            // Same shape as Upper and Lower, translated through TranslateTrim.
            return Trim(this);
        }

        public static Expression Trim(AbstractExpression expression)
        {
            return new Expression(TranslateTrim, expression);
        }

        private static ITranslatedExpression TranslateTrim(IExpressionTranslator translator, ITranslationContext context, object[] arguments)
        {
            var expression = (AbstractExpression)arguments[0];
            return translator.TranslateTrim(context, expression);
        }



        public static Expression Concatenate(string value, AbstractExpression expression)
        {
            // The string becomes a String-typed constant placed first, so the operand order the
            // caller wrote is kept in the concatenation.
            return new Expression(TranslateConcatenate, Constant(value, DbDataType.String), expression);
        }

        public static Expression Concatenate(AbstractExpression expression, string value)
        {
            // The string becomes a String-typed constant placed second, after the expression.
            return new Expression(TranslateConcatenate, expression, Constant(value, DbDataType.String));
        }

        public static Expression Concatenate(AbstractExpression expression, AbstractExpression otherExpression)
        {
            // Both operands are stored as given, at index 0 and index 1, matching what
            // TranslateConcatenate reads.
            return new Expression(TranslateConcatenate, expression, otherExpression);
        }

        private static ITranslatedExpression TranslateConcatenate(IExpressionTranslator translator, ITranslationContext context, object[] arguments)
        {
            var expression = (AbstractExpression)arguments[0];
            var otherExpression = (AbstractExpression)arguments[1];
            return translator.TranslateConcatenate(context, expression, otherExpression);
        }



        public static Expression Count
        {
            get
            {
                // Each read creates a new instance, but no arguments are stored, so any two Count
                // nodes compare equal and hash alike.
                return new Expression(TranslateCount);
            }
        }

        private static ITranslatedExpression TranslateCount(IExpressionTranslator translator, ITranslationContext context, object[] arguments)
        {
            // The arguments array is empty for Count and is not read.
            return translator.TranslateCount(context);
        }

        public Expression Sum
        {
            get
            {
                // Instance shortcut for SumOf(this). MinOf and MaxOf exist only in static form.
                return SumOf(this);
            }
        }

        public static Expression SumOf(AbstractExpression expression)
        {
            return new Expression(TranslateSumOf, expression);
        }

        private static ITranslatedExpression TranslateSumOf(IExpressionTranslator translator, ITranslationContext context, object[] arguments)
        {
            var expression = (AbstractExpression)arguments[0];
            return translator.TranslateSumOf(context, expression);
        }

        public static Expression MinOf(AbstractExpression expression)
        {
            return new Expression(TranslateMinOf, expression);
        }

        private static ITranslatedExpression TranslateMinOf(IExpressionTranslator translator, ITranslationContext context, object[] arguments)
        {
            var expression = (AbstractExpression)arguments[0];
            return translator.TranslateMinOf(context, expression);
        }

        public static Expression MaxOf(AbstractExpression expression)
        {
            return new Expression(TranslateMaxOf, expression);
        }

        private static ITranslatedExpression TranslateMaxOf(IExpressionTranslator translator, ITranslationContext context, object[] arguments)
        {
            var expression = (AbstractExpression)arguments[0];
            return translator.TranslateMaxOf(context, expression);
        }

        public Expression Abs()
        {
            return Abs(this);
        }

        public static Expression Abs(AbstractExpression expression)
        {
            // we can not allow changing parameterType, because comparison with float in some cases is OK (Number), 
            // while in other cases it aint (String) and would break searching
            return new Expression(TranslateAbs, expression);
        }

        private static ITranslatedExpression TranslateAbs(IExpressionTranslator translator, ITranslationContext context, object[] arguments)
        {
            var expression = (AbstractExpression)arguments[0];
            return translator.TranslateAbs(context, expression);
        }

        /// <summary>
        /// The arithmetic operators build the same nodes as Add, Subtract, Multiply and Divide. A
        /// double operand becomes a Double constant and a long operand becomes an Int64 constant.
        /// </summary>
        public static Expression operator +(Expression expression, AbstractExpression otherExpression)
        {
            return Add(expression, otherExpression);
        }

        public static Expression operator +(Expression expression, double value)
        {
            return Add(expression, Constant(value, DbDataType.Double));
        }

        /// <summary>
        /// Among these numeric overloads, an int operand such as 2 selects the long form over the
        /// double form, because int to long is the better implicit conversion. The int is therefore
        /// sent as an Int64 constant.
        /// </summary>
        public static Expression operator +(Expression expression, long value)
        {
            return Add(expression, Constant(value, DbDataType.Int64));
        }

        /// <summary>
        /// The value-first forms keep the value as the left operand, which changes the result for
        /// Subtract and Divide.
        /// </summary>
        public static Expression operator +(double value, Expression expression)
        {
            return Add(Constant(value, DbDataType.Double), expression);
        }

        public static Expression operator +(long value, Expression expression)
        {
            return Add(Constant(value, DbDataType.Int64), expression);
        }

        public static Expression Add(AbstractExpression expression, AbstractExpression otherExpression)
        {
            return new Expression(TranslateAdd, expression, otherExpression);
        }

        private static ITranslatedExpression TranslateAdd(IExpressionTranslator translator, ITranslationContext context, object[] arguments)
        {
            var expression = (AbstractExpression)arguments[0];
            var otherExpression = (AbstractExpression)arguments[1];
            return translator.TranslateAdd(context, expression, otherExpression);
        }

        public static Expression operator -(Expression expression, AbstractExpression otherExpression)
        {
            return Subtract(expression, otherExpression);
        }

        public static Expression operator -(Expression expression, double value)
        {
            // e - 3.0 stores [e, Constant(3.0, Double)], while 3.0 - e stores the two in the
            // opposite order. TranslateSubtract passes them on in stored order.
            return Subtract(expression, Constant(value, DbDataType.Double));
        }

        public static Expression operator -(Expression expression, long value)
        {
            return Subtract(expression, Constant(value, DbDataType.Int64));
        }

        public static Expression operator -(double value, Expression expression)
        {
            return Subtract(Constant(value, DbDataType.Double), expression);
        }

        public static Expression operator -(long value, Expression expression)
        {
            return Subtract(Constant(value, DbDataType.Int64), expression);
        }

        public static Expression Subtract(AbstractExpression expression, AbstractExpression otherExpression)
        {
            return new Expression(TranslateSubtract, expression, otherExpression);
        }

        private static ITranslatedExpression TranslateSubtract(IExpressionTranslator translator, ITranslationContext context, object[] arguments)
        {
            var expression = (AbstractExpression)arguments[0];
            var otherExpression = (AbstractExpression)arguments[1];
            return translator.TranslateSubtract(context, expression, otherExpression);
        }

        public static Expression operator -(Expression expression)
        {
            // Unary minus maps to Negate, a node with one argument, not to a subtraction from
            // zero.
            return Negate(expression);
        }

        public static Expression Negate(AbstractExpression expression)
        {
            return new Expression(TranslateNegate, expression);
        }

        private static ITranslatedExpression TranslateNegate(IExpressionTranslator translator, ITranslationContext context, object[] arguments)
        {
            var expression = (AbstractExpression)arguments[0];
            return translator.TranslateNegate(context, expression);
        }

        public static Expression operator *(Expression expression, AbstractExpression otherExpression)
        {
            return Multiply(expression, otherExpression);
        }

        public static Expression operator *(Expression expression, double value)
        {
            return Multiply(expression, Constant(value, DbDataType.Double));
        }

        public static Expression operator *(Expression expression, long value)
        {
            return Multiply(expression, Constant(value, DbDataType.Int64));
        }

        public static Expression operator *(double value, Expression expression)
        {
            return Multiply(Constant(value, DbDataType.Double), expression);
        }

        public static Expression operator *(long value, Expression expression)
        {
            return Multiply(Constant(value, DbDataType.Int64), expression);
        }

        public static Expression Multiply(AbstractExpression expression, AbstractExpression otherExpression)
        {
            return new Expression(TranslateMultiply, expression, otherExpression);
        }

        private static ITranslatedExpression TranslateMultiply(IExpressionTranslator translator, ITranslationContext context, object[] arguments)
        {
            var expression = (AbstractExpression)arguments[0];
            var otherExpression = (AbstractExpression)arguments[1];
            return translator.TranslateMultiply(context, expression, otherExpression);
        }

        public static Expression operator /(Expression expression, AbstractExpression otherExpression)
        {
            return Divide(expression, otherExpression);
        }

        public static Expression operator /(Expression expression, double value)
        {
            // A zero constant divisor is stored like any other value; nothing checks it when the
            // node is built.
            return Divide(expression, Constant(value, DbDataType.Double));
        }

        public static Expression operator /(Expression expression, long value)
        {
            return Divide(expression, Constant(value, DbDataType.Int64));
        }

        public static Expression operator /(double value, Expression expression)
        {
            return Divide(Constant(value, DbDataType.Double), expression);
        }

        public static Expression operator /(long value, Expression expression)
        {
            return Divide(Constant(value, DbDataType.Int64), expression);
        }

        public static Expression Divide(AbstractExpression expression, AbstractExpression otherExpression)
        {
            return new Expression(TranslateDivide, expression, otherExpression);
        }

        private static ITranslatedExpression TranslateDivide(IExpressionTranslator translator, ITranslationContext context, object[] arguments)
        {
            var expression = (AbstractExpression)arguments[0];
            var otherExpression = (AbstractExpression)arguments[1];
            return translator.TranslateDivide(context, expression, otherExpression);
        }

        
        public static CaseWhenExpression CaseWhen([NotNull] Condition condition, [NotNull] AbstractExpression expression)
        {
            // Both arguments are checked before the CaseWhenExpression is created, so a null fails
            // at construction rather than later.
            if (condition == null)
                throw new ArgumentNullException("condition");

            if (expression == null)
                throw new ArgumentNullException("expression");

            return new CaseWhenExpression(condition, expression);
        }

        /// <summary>
        /// Converts the string representation of a query to an actual query instance.
        /// </summary>
        /// <param name="serialized">The serialized query.</param>
        /// <returns>The deserialized query.</returns>
        /// <exception cref="ArgumentNullException">The specified string is null or empty.</exception>
        /// <exception cref="FormatException">The specified string contains a syntax error.</exception>
        public static AbstractExpression Parse([NotNull] string serialized)
        {
            // An empty string is rejected before any lexer or stream is created.
            if (string.IsNullOrEmpty(serialized))
                throw new ArgumentNullException("serialized");

            ANTLRStringStream antlrInput = new ANTLRStringStream(serialized);
            // The lexer reads through this wrapper around the raw ANTLR stream. The using block
            // disposes the wrapper after the parser returns.
            using (UpperCaseLookaheadCharStream upperCaseLookaheadCharStream = new UpperCaseLookaheadCharStream(antlrInput))
            {
                QueryLexer lexer = new QueryLexer(upperCaseLookaheadCharStream);
                // The token stream pulls tokens from the lexer as the parser asks for them, so the
                // order is characters to lexer to tokens to parser.
                CommonTokenStream tokens = new CommonTokenStream(lexer);
                QueryParser parser = new QueryParser(tokens);
                // The result of the expressionEOF rule is returned directly as the parsed
                // expression.
                AbstractExpression result = parser.expressionEOF();
                return result;
            }
        }
    }
}
