// Stands in for the feature data access library (OSGeo.FDO): the filter tree and Filter.Parse, which
// reads FDO filter text (comparisons, LIKE, IN, NULL, spatial and distance conditions, AND/OR/NOT,
// parentheses) over the expression reader. Bad text throws the library's exception.
using System;
using System.Collections.Generic;
using OSGeo.FDO.Expression;

namespace OSGeo.FDO.Filter
{
    public enum ComparisonOperations
    {
        ComparisonOperations_EqualTo, ComparisonOperations_NotEqualTo, ComparisonOperations_GreaterThan,
        ComparisonOperations_GreaterThanOrEqualTo, ComparisonOperations_LessThan, ComparisonOperations_LessThanOrEqualTo,
        ComparisonOperations_Like
    }

    public enum BinaryLogicalOperations { BinaryLogicalOperations_And, BinaryLogicalOperations_Or }

    public abstract partial class Filter : IDisposable
    {
        public static Filter Parse(string text)
        {
            try
            {
                return new ExpressionReader(text).ReadFilterAll();
            }
            catch (FormatException ex)
            {
                throw new OSGeo.FDO.Common.Exception(ex.Message);
            }
        }

        /// <summary>
        /// Dispose does nothing here or on any filter node, unlike the library, where it releases
        /// the native FDO object behind the wrapper.
        /// </summary>
        public void Dispose() { }
    }

    public partial class BinaryLogicalOperator : Filter
    {
        public BinaryLogicalOperator(Filter left, BinaryLogicalOperations operation, Filter right) { LeftOperand = left; Operation = operation; RightOperand = right; }
        public Filter LeftOperand { get; private set; }
        public BinaryLogicalOperations Operation { get; private set; }
        public Filter RightOperand { get; private set; }
    }

    public partial class UnaryLogicalOperator : Filter
    {
        public UnaryLogicalOperator(Filter operand) { Operand = operand; }
        public Filter Operand { get; private set; }
    }

    public partial class ComparisonCondition : Filter
    {
        public ComparisonCondition(OSGeo.FDO.Expression.Expression left, ComparisonOperations operation, OSGeo.FDO.Expression.Expression right) { LeftExpression = left; Operation = operation; RightExpression = right; }
        public OSGeo.FDO.Expression.Expression LeftExpression { get; private set; }
        public ComparisonOperations Operation { get; private set; }
        public OSGeo.FDO.Expression.Expression RightExpression { get; private set; }
    }

    public partial class InCondition : Filter
    {
        public InCondition(OSGeo.FDO.Expression.Expression property, OSGeo.FDO.Expression.Expression[] values) { PropertyName = property; Values = values; }
        public OSGeo.FDO.Expression.Expression PropertyName { get; private set; }
        public OSGeo.FDO.Expression.Expression[] Values { get; private set; }
    }

    public partial class NullCondition : Filter
    {
        public NullCondition(OSGeo.FDO.Expression.Expression property) { PropertyName = property; }
        public OSGeo.FDO.Expression.Expression PropertyName { get; private set; }
    }

    public partial class SpatialCondition : Filter
    {
        public SpatialCondition(OSGeo.FDO.Expression.Expression property, SpatialOperations operation, OSGeo.FDO.Expression.Expression geometry) { PropertyName = property; Operation = operation; Geometry = geometry; }
        public OSGeo.FDO.Expression.Expression PropertyName { get; private set; }
        public SpatialOperations Operation { get; private set; }
        public OSGeo.FDO.Expression.Expression Geometry { get; private set; }
    }

    public partial class DistanceCondition : Filter
    {
        public DistanceCondition(OSGeo.FDO.Expression.Expression property, DistanceOperations operation, OSGeo.FDO.Expression.Expression geometry, double distance) { PropertyName = property; Operation = operation; Geometry = geometry; Distance = distance; }
        public OSGeo.FDO.Expression.Expression PropertyName { get; private set; }
        public DistanceOperations Operation { get; private set; }
        public OSGeo.FDO.Expression.Expression Geometry { get; private set; }
        public double Distance { get; private set; }
    }
}

namespace OSGeo.FDO.Expression
{
    using OSGeo.FDO.Filter;
    using FdoFilter = OSGeo.FDO.Filter.Filter;

    internal partial class ExpressionReader
    {
        private static readonly Dictionary<string, ComparisonOperations> comparisons = new Dictionary<string, ComparisonOperations>
        {
            { "=", ComparisonOperations.ComparisonOperations_EqualTo }, { "<>", ComparisonOperations.ComparisonOperations_NotEqualTo },
            { "!=", ComparisonOperations.ComparisonOperations_NotEqualTo }, { ">", ComparisonOperations.ComparisonOperations_GreaterThan },
            { ">=", ComparisonOperations.ComparisonOperations_GreaterThanOrEqualTo }, { "<", ComparisonOperations.ComparisonOperations_LessThan },
            { "<=", ComparisonOperations.ComparisonOperations_LessThanOrEqualTo }
        };

        public FdoFilter ReadFilterAll()
        {
            FdoFilter result = ReadOr();
            SkipSpace();
            if (pos < text.Length)
                throw new FormatException("Unexpected '" + text[pos] + "' at " + pos);
            return result;
        }

        private FdoFilter ReadOr()
        {
            FdoFilter left = ReadAnd();
            while (TakeWord("OR"))
                left = new BinaryLogicalOperator(left, BinaryLogicalOperations.BinaryLogicalOperations_Or, ReadAnd());
            return left;
        }

        private FdoFilter ReadAnd()
        {
            FdoFilter left = ReadNot();
            while (TakeWord("AND"))
                left = new BinaryLogicalOperator(left, BinaryLogicalOperations.BinaryLogicalOperations_And, ReadNot());
            return left;
        }

        private FdoFilter ReadNot()
        {
            if (TakeWord("NOT"))
                return new UnaryLogicalOperator(ReadNot());
            SkipSpace();
            if (pos < text.Length && text[pos] == '(')
            {
                // A parenthesis opens either a nested filter or an expression such as (A + B) = 3.
                int start = pos;
                try
                {
                    pos++;
                    FdoFilter inner = ReadOr();
                    Expect(')');
                    return inner;
                }
                catch (FormatException)
                {
                    pos = start;
                }
            }
            return ReadCondition();
        }

        private FdoFilter ReadCondition()
        {
            Expression left = ReadSum();
            SkipSpace();
            foreach (string op in new[] { "<>", "!=", ">=", "<=", "=", ">", "<" })
            {
                if (string.CompareOrdinal(text, pos, op, 0, op.Length) == 0)
                {
                    pos += op.Length;
                    return new ComparisonCondition(left, comparisons[op], ReadSum());
                }
            }
            if (TakeWord("LIKE"))
                return new ComparisonCondition(left, ComparisonOperations.ComparisonOperations_Like, ReadSum());
            if (TakeWord("IN"))
            {
                Expect('(');
                List<Expression> values = new List<Expression> { ReadSum() };
                for (SkipSpace(); pos < text.Length && text[pos] == ','; SkipSpace())
                {
                    pos++;
                    values.Add(ReadSum());
                }
                Expect(')');
                return new InCondition(left, values.ToArray());
            }
            if (TakeWord("IS"))
            {
                bool not = TakeWord("NOT");
                if (!TakeWord("NULL"))
                    throw new FormatException("NULL expected at " + pos);
                FdoFilter isNull = new NullCondition(left);
                return not ? new UnaryLogicalOperator(isNull) : isNull;
            }
            if (TakeWord("NULL"))
                return new NullCondition(left);
            foreach (SpatialOperations op in Enum.GetValues(typeof(SpatialOperations)))
            {
                if (TakeWord(op.ToString().Substring("SpatialOperations_".Length)))
                    return new SpatialCondition(left, op, ReadSum());
            }
            bool beyond = TakeWord("BEYOND");
            if (beyond || TakeWord("WITHINDISTANCE"))
            {
                Expression geometry = ReadSum();
                Expression distance = ReadSum();
                double d = distance is Int32Value ? ((Int32Value)distance).Int32
                    : distance is DoubleValue ? ((DoubleValue)distance).Double
                    : throw new FormatException("Distance expected at " + pos);
                return new DistanceCondition(left, beyond ? DistanceOperations.DistanceOperations_Beyond : DistanceOperations.DistanceOperations_Within, geometry, d);
            }
            throw new FormatException(pos < text.Length ? "Condition expected at " + pos : "Unexpected end of filter");
        }

        /// <summary>Takes the keyword (any case) when it stands next as a whole word.</summary>
        private bool TakeWord(string word)
        {
            SkipSpace();
            int end = pos + word.Length;
            if (end > text.Length || string.Compare(text, pos, word, 0, word.Length, StringComparison.OrdinalIgnoreCase) != 0)
                return false;
            if (end < text.Length && (char.IsLetterOrDigit(text[end]) || text[end] == '_'))
                return false;
            pos = end;
            return true;
        }
    }
}
