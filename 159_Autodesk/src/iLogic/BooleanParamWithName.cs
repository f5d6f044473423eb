/*
 * Wraps an Inventor boolean parameter so rule code can declare it, receive its value and write
 * changes back. Naming and declaration text come from CadParamWithNameBase. This class supplies
 * the Boolean type name, builds BooleanParamValue objects from the parameter, and compares values
 * before writing so unchanged parameters are left alone.
 */
using Inventor;
using System;
using System.Collections.Generic;
using System.Text;
namespace iLogic
{
    /// <summary>
    /// Boolean parameter in the main document that is referenced in a rule
    /// </summary>
    internal class BooleanParamWithName : CadParamWithNameBase, CadParamWithName
    {
        /// <summary>
        /// Both declaration methods use this constant and ignore their doubleTypeName argument.
        /// </summary>
        private const string typeName = CadParamWithNameFactory.UnitsForBoolean;

        #region Methods

        public BooleanParamWithName(Parameter param, string docNameToAdd) : base(param, docNameToAdd) { }
        #endregion

        #region CadParamWithName Members

        public void AddToList(List<CadParamWithName> dimList)
        {
            dimList.Add(this);
        }

        public CadParamValue GetValueForRule(Document rootDoc)
        {
            return new BooleanParamValue((bool)m_param.Value);
        }

        public void AddDeclaration(StringBuilder execRule, string doubleTypeName, bool asProperty)
        {
            AddDeclarationStatement(execRule, typeName, Name, false /*makeItPublic*/, null, asProperty);
        }

        public void AddOriginalNameDeclaration(StringBuilder execRule, string doubleTypeName, bool makeItPublic)
        {
            // Passing the units, unlike AddDeclaration, makes AddDeclarationStatement emit a
            // summary comment block before the declaration.
            AddDeclarationStatement(execRule, typeName, OriginalName, makeItPublic, m_param.Units, false);
        }

        public void AddRuleAssignment(StringBuilder execRule, int index)
        {
            // For index 3 this writes the Name, " = m_pc39483c.BooleanValue(3)", then a line
            // break.
            execRule.AppendFormat("   {0} = {1}.BooleanValue({2})", Name, "m_pc39483c", index);
            execRule.AppendLine();
        }

        public string VbAssignmentStatement(Document rootDoc, string commentString)
        {
            // A boxed bool formats as True or False, which suits the generated VB assignment.
            string assignVal = m_param.Value.ToString();
            return Name + " = " + assignVal + commentString + Environment.NewLine;
        }

        public int ChangeParamIf(CadParamValue cValue, Document rootDoc)
        {
            // A nonzero status from the base check is passed straight through: -6 for a parameter
            // in error, -3 for a reference parameter, -4 for derived or table parameters.
            int chgStatus = ParameterCanBeChanged();
            if (chgStatus != 0)
                return chgStatus;

            bool val = cValue.BooleanValue;
            bool paramVal = (bool)m_param.Value;
            // Returns 1 only when the value was actually written, and 0 when it already matched.
            if (val != paramVal)
            {
                m_param.Value = val;
                return 1;
            }
            return 0;
        }
        #endregion
    }
}
