using Inventor;
using System.Collections;

namespace iLogic
{
    /// <summary>
    /// Work with Expression lists for parameters
    /// </summary>
    public sealed class CadExpressionList
    {
        private CadExpressionList() { }

        /// <summary>
        /// Set a list of possible values for a parameter
        /// </summary>
        /// <param name="param">the parameter</param>
        /// <param name="valueList">the list of possible values for this parameter</param>
        /// <param name="changeExpression">flag to change the expression</param>
        /// <param name="defaultIndex">default index to use when changeExpression is true</param>
        /// <returns>true if the parameter was really changed</returns>
        public static bool SetExpressionList(Parameter param, IList valueList, bool changeExpression, int defaultIndex)
        {
            // Parameters without a value list return false and leave everything unchanged.
            ExpressionList oValueList = param.ExpressionList;
            if (null == oValueList)
                return false;

            // A null list clears the value list but still returns false, because the expression
            // itself is not touched.
            if (null == valueList)
            {
                oValueList.ClearAll();
                return false;
            }

            ParameterDataType dataType = ParamUtil.GetDataType(param);

            string[] nameValue = new string[valueList.Count];
            for (int i = 0; i <= valueList.Count - 1; i++)
            {
                string sVal = valueList[i] as string;
                if (sVal == null)
                    sVal = valueList[i].ToString();

                // Text and boolean entries are quoted, so abc becomes "abc"; numeric entries pass
                // through as written.
                if (dataType != ParameterDataType.DoubleParameter)
                    nameValue[i] = CadParamWithExpression.StringExpressionFromValue(sVal);
                else
                    nameValue[i] = sVal;
            }

            // The result compares the expression before and after, so it reports only a real
            // change of the current value.
            string before = param.Expression;
            oValueList.SetExpressionList(ref nameValue, changeExpression, defaultIndex);
            string after = param.Expression;
            return (before != after);
        }

        /// <summary>
        /// List the table field values for parameter in the panel
        /// </summary>
        public static string[] GetExpressionList(Parameter param)
        {
            ExpressionList oValueList = param.ExpressionList;
            if (null == oValueList)
                return new string[0];

            string[] retlist = oValueList.GetExpressionList();

            // Only text lists are unquoted for display; other types come back exactly as stored.
            if (ParamUtil.GetDataType(param) != ParameterDataType.StringParameter)
                return retlist;

            if (retlist.Length == 0)
                return retlist;

            string[] regExprList = new string[retlist.Length];

            int count = 0;
            foreach (string oneExpr in retlist)
            {
                regExprList[count] = CadParamWithExpression.StringExpressionForDisplay(oneExpr);
                ++count;
            }
            return regExprList;
        }
    }
}
