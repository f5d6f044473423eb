using System.Collections.Generic;
using System.Text;
using Autodesk.iLogic.Interfaces;
using Inventor;

namespace iLogic
{
    /// <summary>Wrapper for a CAD parameter with name and units</summary>
    internal class DoubleParamWithName : CadParamWithNameBase, CadParamWithName
    {
        /// <summary>
        /// The units wrapper is created on first use, so a parameter whose value is never read
        /// never pays for unit classification.
        /// </summary>
        private CadParamWithUnits m_paramWithUnits; // wait until asked for value to initialize
        internal const string AssignPropertySuffix = "_Double";

        /// <summary>Initializes the object (does nothing called from different derived class)</summary>
        /// <param name="param">the Inventor Parameter</param>
        /// <param name="docNameToAdd">document name if needed (basically only on part file)</param>
        public DoubleParamWithName(Parameter param, string docNameToAdd) : base(param, docNameToAdd) { }

        /// <summary>Add myself to the CadParamWithName list</summary>
        public void AddToList(List<CadParamWithName> dimList)
        {
            dimList.Add(this);
        }

        /// <summary>CadParamValue with the correct value - initializes m_paramWithUnits if necessary</summary>
        /// <returns>the CadParamValue</returns>
        public CadParamValue GetValueForRule(Document rootDoc)
        {
            if (m_paramWithUnits == null)
                m_paramWithUnits = new CadParamWithUnits(m_param);
            return new DoubleParamValue(m_paramWithUnits.ValueInScript(rootDoc));
        }

        public void AddDeclaration(StringBuilder execRule, string doubleTypeName, bool asProperty)
        {
            AddDeclarationStatement(execRule, doubleTypeName, Name, false, null, asProperty);
        }

        public void AddOriginalNameDeclaration(StringBuilder execRule, string doubleTypeName, bool makeItPublic)
        {
            AddDeclarationStatement(
                execRule, doubleTypeName, OriginalName, makeItPublic, m_param.Units, /*property*/ false);
        }
        public void AddRuleAssignment(StringBuilder execRule, int index)
        {
            // The generated statement reads the value by position, so index has to match this
            // parameter's position in the list of values passed to the rule.
            execRule.AppendFormat("   {0} = {1}.Value({2})", Name,
                    "m_pc39483c", index);
            execRule.AppendLine();
        }

        public string VbAssignmentStatement(Document rootDoc, string commentString)
        {
            // The value is written with an invariant dot decimal so that the generated VB parses
            // the same under any culture.
            return Name + " = " + ConvInvariant.CStrDot(GetValueForRule(rootDoc).DoubleValue)
                + commentString + System.Environment.NewLine;
        }

        /// <summary>
        /// non-property assignment statements from MakeDictAssignParamsForLoad - use "_Double" versions.
        /// </summary>
        internal override bool UseAlternateNameForAssignment { get { return true; } }

        /// <summary>Change the parameter if CadParamValue differs substantially</summary>
        /// <param name="cValue">the value we want to change the parameter to</param>
        /// <param name="rootDoc">document for units of measure processing</param>
        /// <returns>see CadParamWithName.ChangeParamIf</returns>
        public int ChangeParamIf(CadParamValue cValue, Document rootDoc)
        {
            // A nonzero status means the parameter cannot be changed and is returned unchanged.
            int sts = ParameterCanBeChanged();
            if (sts != 0)
                return sts;
            double val = cValue.DoubleValue;
            if (m_paramWithUnits == null)
                m_paramWithUnits = new CadParamWithUnits(m_param);
            val = m_paramWithUnits.ValueFromScript(val, rootDoc);
            // The expression is written only when the converted value differs under the tight
            // comparison, which avoids needless writes to the model; a return of 1 means the
            // parameter changed.
            if (!DoubleUtil.DoublesAreEqualTight((double)m_param.Value, val))
            {
                m_param.Expression = m_paramWithUnits.CadAssignmentExpression(val, rootDoc);
                return 1;
            }
            return 0;
        }
    }
}
