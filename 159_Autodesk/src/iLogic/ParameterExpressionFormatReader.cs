using System.Text.RegularExpressions;
using Inventor;

namespace iLogic
{
    /// <summary>Read the param.Expression to determine what it is</summary>
    internal class ParameterExpressionFormatReader
    {
        public readonly string Expression;
        public readonly string Units;
        private bool m_doneGetType;
        private ParameterExpressionFormat m_type;

        /// <summary>initialize</summary>
        /// <param name="param">Provides the Expression and the Units</param>
        internal ParameterExpressionFormatReader(Inventor.Parameter param)
        {
            Expression = param.Expression;
            Units = param.Units;
        }

        /// <summary>determine the (guess this can really be determined) type of combination Expression and Units defines</summary>
        internal ParameterExpressionFormat ExpressionType
        {
            get
            {
                // The type is computed once and cached, because Expression and Units are fixed at
                // construction.
                if (m_doneGetType)
                    return m_type;
                m_type = FindExpressionType();
                m_doneGetType = true;
                return m_type;
            }
        }

        /// <summary>Examples:
        /// {Units/Expression} {"deg} 45  {"in"} 4.5  {"in"} 4 1/2  {"in"} 4.5669  1/8 in  {"in"} 4\541/1000  {"ft"} 30.5487 {"mm"} 2-1/2*2.54 {"ft"} 64'-5 1/2"  {"Text"} "Hello"
        /// TYPE                    UNITS EXPRESSION
        /// normal number          deg 2
        /// normal number          in  4.5
        /// normal number          ul  0.5
        /// double quotes          in  "Tom, Dick and Harry"
        /// single quotes          in  'Tom, Dick and Harry'
        /// fraction format number ul  8 3/4
        /// architectural          ul  64'-5 1/2"
        /// </summary>
        private ParameterExpressionFormat FindExpressionType()
        {
            ParameterDataType paramType = ParamUtil.GetDataType(Units);
            if (paramType == ParameterDataType.StringParameter) return ParameterExpressionFormat.Text;
            if (paramType == ParameterDataType.BooleanParameter) return ParameterExpressionFormat.Boolean;
            // Any quote mark at all is taken as the architectural feet-and-inches form, and this
            // is checked before fractions.
            if (Expression.IndexOfAny(new[] { '\'', '\"' }) >= 0)
                return ParameterExpressionFormat.Architectural;
            // A slash must come after position 0 and be followed by a typical fraction denominator
            // digit; "4.5/10", with no digit pair such as 5/1, is treated as decimal.
            if (Expression.IndexOf('/') > 0 && (new Regex("[1-9]/[123468]")).IsMatch(Expression))
                return ParameterExpressionFormat.Fractional;
            if (Expression.IndexOf('(') >= 0 && HasUnsupportedFunction())
                return ParameterExpressionFormat.UsingUnsupportedFunction;
            return ParameterExpressionFormat.Decimal;
        }

        /// <summary>does the expression contain something like random(x-y)?</summary>
        /// <returns>true if it does, false otherwise</returns>
        private bool HasUnsupportedFunction()
        {
            // These are plain substring tests, so any name that merely contains, for example,
            // "cos" also matches.
            return
                   Expression.Contains("sin")
                || Expression.Contains("cos")
                || Expression.Contains("tan")
                || Expression.Contains("random")
                || Expression.Contains("isolate")
                || Expression.Contains("VBA");
        }

        /// <summary>Return true if the expression needs a Parameter(...) function in the iLogic rule for recalculation when linked externally.</summary>
        /// <param name="exprType">the type as returned by ExpressionType</param>
        /// <returns>true for fractional, architectural and unsupported-function expressions</returns>
        internal static bool NeedsParameterFunction(ParameterExpressionFormat exprType)
        {
            return    exprType == ParameterExpressionFormat.Fractional
                   || exprType == ParameterExpressionFormat.Architectural
                   || exprType == ParameterExpressionFormat.UsingUnsupportedFunction;
        }
    }
}
