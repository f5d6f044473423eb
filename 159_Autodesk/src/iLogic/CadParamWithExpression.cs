using Inventor;
using System;

namespace iLogic
{
    /// <summary>
    /// Wraps a parameter's expression to handle string values with quotes for the ExpressionList table property
    /// </summary>
    internal class CadParamWithExpression
    {
        /// <summary>
        /// Translates between quoted stored text expressions and the unquoted form users see.
        /// </summary>
        public readonly Parameter Parameter;
        public readonly string Units;
        public readonly ParameterDataType DataType;

        /// <summary>
        /// Create a parameter expression on a given parameter property
        /// </summary>
        /// <param name="param">the parameter</param>
        internal CadParamWithExpression(Parameter param)
        {
            Parameter = param;
            Units = Parameter.Units;
            DataType = ParamUtil.GetDataType(Units);
        }

        /// <summary>
        /// Get/set the expression for display
        /// </summary>
        internal string ExpressionForDisplay
        {
            get
            {
                if (DataType != ParameterDataType.StringParameter)
                    return Parameter.Expression;

                return StringExpressionForDisplay(Parameter.Expression);
            }
            set
            {
                if (DataType == ParameterDataType.DoubleParameter)
                    Parameter.Expression = value;
                else if (DataType == ParameterDataType.StringParameter)
                    Parameter.Value = value;
                else
                    Parameter.Value = System.Convert.ToBoolean(value);
            }
        }

        /// <summary>
        /// Get/set the expression for the parameter that can be parsed correctly - string are put with double quotes
        /// </summary>
        internal string Expression
        {
            get
            {
                return Parameter.Expression;
            }
            set
            {
                if (DataType == ParameterDataType.DoubleParameter)
                    Parameter.Expression = value;
                else if (DataType == ParameterDataType.StringParameter)
                    Parameter.Value = StringExpressionForDisplay(value);
                else
                    Parameter.Value = System.Convert.ToBoolean(value);
            }
        }

        /// <summary>
        /// Get/set the expression for a parameter, even if it is linked
        /// </summary>
        internal string SafeExternalExpression(Document doc)
        {
            if (DataType != ParameterDataType.DoubleParameter)
                return ExpressionForDisplay;

            // Table-driven or undriven numeric parameters keep their expression; only driven ones
            // are turned into a value.
            if (Parameter.ParameterType == ParameterTypeEnum.kTableParameter)
                return ExpressionForDisplay;

            if (Parameter.DrivenBy == null || Parameter.DrivenBy.Count == 0)
                return ExpressionForDisplay;

            CadParamWithUnits cadData = new CadParamWithUnits(Parameter);
            double val = cadData.ValueInItsOwnUnits(doc);
            // Driven values are rounded to three decimals with units, for example 12.34567 mm
            // becomes "12.346 mm".
            return (String.Format("{0:0.###}", val) + " " + Units);
        }

        /// <summary>
        /// Handle special quote handling for parameters which are a string value
        /// </summary>
        /// <param name="expression">the expression</param>
        /// <returns>the expression for display</returns>
        public static string StringExpressionForDisplay(string expression)
        {
            if (expression == null)
                return null;

            int len = expression.Length;
            // A lone character or empty text is treated as an empty string, so "x" also becomes
            // empty.
            if (len < 2) // just a " or nothing
                return string.Empty;

            // Text not starting with a quote is returned unchanged, so unquoted input is not
            // altered.
            if (expression[0] != '"')
                return expression;

            string retval = string.Empty;

            // skip the start and end quote - stop short of the end
            for (int i = 1; i < len - 1; ++i)
            {
                char oneChar = expression[i];

                if (oneChar == '"')
                {
                    // A doubled quote collapses to one; "a""b" displays as a"b. A single inner
                    // quote is kept as it is.
                    if ((i < len - 2) && (expression[i + 1] == '"'))
                        ++i;
                }

                retval += oneChar.ToString();
            }
            return retval;
        }

        /// <summary>
        /// Reverse of StringExpressionForDisplay: a"b becomes "a""b", and null or empty gives "".
        /// </summary>
        public static string StringExpressionFromValue(string value)
        {
            if (string.IsNullOrEmpty(value))
                return "\"\"";

            string retval = "\"";

            string sVal = value;
            int len = sVal.Length;
            for (int i = 0; i < len; ++i)
            {
                char oneChar = sVal[i];
                retval += oneChar.ToString();
                if (oneChar == '"')
                    retval += oneChar.ToString();
            }
            retval += "\"";

            return retval;
        }
    }
}
