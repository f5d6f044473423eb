using Autodesk.iLogic.Interfaces;
using Inventor;

namespace iLogic
{
    /// <summary>
    /// The name, expression, units and value of one parameter; a missing parameter (looked up
    /// with Quiet on) gives nulls.
    /// </summary>
    internal class ParameterData : IParameterData
    {
        private readonly Parameter m_param;

        internal ParameterData(Parameter param)
        {
            m_param = param;
        }

        public string Name => m_param?.Name;

        public string Expression => m_param?.Expression;

        public string Units => m_param?.Units;

        public object Value => m_param?.Value;
    }

    /// <summary>
    /// A parameter as programs that drive rules from outside see it: its value as the host holds
    /// it.
    /// </summary>
    internal class iLogicAutoParameter : iLogicParameter
    {
        private readonly Parameter m_param;

        internal iLogicAutoParameter(Parameter param)
        {
            m_param = param;
        }

        public object Value => m_param.Value;

        /// <summary>
        /// Sets the parameter's value in its database units, as ParamValueDirect asks.
        /// </summary>
        internal void SetValue(object value)
        {
            m_param.Value = value;
        }
    }

    internal partial class ParamDynamicFinder
    {
        /// <summary>
        /// Text and boolean parameters take the value as it is. A number is taken in the units rule
        /// code works in and written as an expression in the parameter's own unit; a string given
        /// to a numeric parameter becomes its expression.
        /// </summary>
        private void SetParamValueInner(Parameter param, object value, bool doUpdate)
        {
            Autodesk.iLogic.Core.iLogicCentral.Instance.ModelStatesRulesScope.EnsureEditScope(m_curDoc ?? m_rootDoc, Autodesk.iLogic.Runtime.ObjectTypeEditScopeEnum.kParameterEditScope);

            var withUnits = new CadParamWithUnits(param);
            if (withUnits.IsString())
                param.Value = System.Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
            else if (withUnits.IsBoolean())
                param.Value = System.Convert.ToBoolean(value, System.Globalization.CultureInfo.InvariantCulture);
            else if (value is string expression)
                param.Expression = expression;
            else
            {
                double scriptValue = value is DoubleForEquals d ? d.Value : System.Convert.ToDouble(value, System.Globalization.CultureInfo.InvariantCulture);
                param.Expression = withUnits.CadAssignmentExpression(withUnits.ValueFromScript(scriptValue, m_rootDoc), m_rootDoc);
            }

            if (doUpdate)
                CadDocUtil.UpdateDoc(m_rootDoc, Autodesk.iLogic.Core.iLogicCentral.Instance.Application);
        }
    }
}
