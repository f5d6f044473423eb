using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

using Inventor;
using System.Globalization;
using Autodesk.iLogic.Core.Resources;

namespace iLogic
{
    ///<summary> General utility functions, not implemented using the adaptation interfaces. </summary>
    internal static class ParamListUtil
    {
        /// <summary>
        /// Returns true if any parameter table contains parameters.
        /// </summary>
        /// <param name="paramTables"></param>
        /// <returns></returns>
        public static bool HasExcelParameters(ParameterTables paramTables)
        {
            // Returns false when there are no tables, or when every table has no parameters.
            if (paramTables.Count == 0)
            {
                return false;
            }

            foreach (ParameterTable table in paramTables)
            {
                if (table.TableParameters.Count > 0)
                {
                    return true;
                }
            }

            return false;
        }
    }

    /// <summary>
    /// Used to set an iLogic Parameter's expression list, and optionally its value, from a list.
    /// </summary>
    [Serializable]
    internal class ParamSetValueFromList
    {
        /******* Variables *********/
        private bool m_doSetValue;
        private int m_defaultIndex; // The index where the expression will be set if the value in the parameter is not found in the list
        private const string LessThanOrEqual = "<=";
        private const string GreaterThanOrEqual = ">=";
        private const string DisableCompareString = "False";

        /******* Public *********/
        public bool DoSetValue
        {
            set
            {
                m_doSetValue = value;
            }
        }

        public int DefaultIndex
        {
            set
            {
                // Any negative index is stored as -1.
                if (value <= -1)
                {
                    value = -1;
                }
                m_defaultIndex = value;
            }
        }

        internal bool SetExpressionListAndExpression(Parameter param, System.Collections.IList vList)
        {
            CadParamWithExpression pf = new CadParamWithExpression(param);

            bool isInList = true;
            // Only string parameters are checked; otherwise the current value is assumed to be in
            // the list and indexToSet stays -1.
            if (m_doSetValue && pf.DataType == ParameterDataType.StringParameter)
            {
                isInList = StringValueIsInList(param.Value as string, vList);
            }
            // -1 keeps the current value; otherwise the default index picks the list entry to use
            // when the current string is not in the list.
            int indexToSet = isInList ? -1 : m_defaultIndex;
            return CadExpressionList.SetExpressionList(param, vList, m_doSetValue, indexToSet);
        }

        /// <summary>
        /// Tests whether a specified string is contained in a list. A case-sensitive comparison is done.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="vList"></param>
        /// <returns></returns>
        private static bool StringValueIsInList(string value, System.Collections.IList vList)
        {
            foreach (object vOb in vList)
            {
                string testString = vOb as string;
                // Comparison is ordinal and case-sensitive; non-string list items never match.
                if (testString != null && testString == value)
                    return true;
            }
            return false;
        }
    }

    /// <summary>
    /// ParamUtil provides a set of methods for checking and changing iLogic parameters
    /// through the Inventor API.
    /// </summary>
    internal static class ParamUtil
    {
        /// <summary>
        /// This getter is called when the document of the parameter should be fetched, i.e.,
        /// takes in account that it belongs to a component instead of the assembly.
        /// </summary>
        /// <param name="param"> Parameter.</param>
        /// <param name="rootIsAssem"> Flag to indicated whether the root is assembly.</param>
        /// <param name="rootDoc"> Root document.</param>
        /// <returns> Document the param belongs/refers to.</returns>
        public static Document GetDocOfParam(Parameter param, bool rootIsAssem, Document rootDoc)
        {
            Document document = rootDoc;

            if (rootIsAssem)
            {
                // In an assembly the parameter may belong to a component document, so the owning
                // document is looked up rather than assuming the root.
                document = CadDocUtil.ParamGetDoc(param);
            }

            return document;
        }

        public static bool AddDocNameIfReq(Inventor.Parameter param, ref string curName, bool rootIsAssem, Document rootDoc)
        {
            if (rootIsAssem)
            {
                Document doc = GetDocOfParam(param, rootIsAssem, rootDoc);
                if (doc != rootDoc)
                {
                    // Add document display name
                    curName = CadDocUtil.DisplayNameExt(doc) + "." + curName;
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// Simply compare whether two lists are different, including being different lengths.
        /// </summary>
        /// <param name="listA"></param>
        /// <param name="listB"></param>
        /// <param name="isNumericInventorParam"></param>
        /// <returns></returns>
        public static bool MultiValueListsAreDifferent(System.Collections.ArrayList listA, System.Collections.ArrayList listB, bool isNumericInventorParam)
        {
            // Lists of different length always differ, whatever their contents.
            if (listA.Count != listB.Count)
            {
                return true;
            }

            string txtElemA = null;
            for (int ii = 0; ii <= listA.Count - 1; ii++)
            {
                string txtElemB = ValueForExpressionComparison(listA[ii], isNumericInventorParam);
                txtElemA = ValueForExpressionComparison(listB[ii], isNumericInventorParam);
                if (txtElemA != txtElemB)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Converts an item in an expression list to a string to be compared.
        /// Only needs conversion if it is a numeric inventor param, because that uses local decimal symbol that needs to converted to period
        /// for consistent comparisons.
        /// </summary>
        /// <param name="v"></param>
        /// <param name="isNumericInventorParam"></param>
        /// <returns></returns>
        private static string ValueForExpressionComparison(object v, bool isNumericInventorParam)
        {
            string expr = v.ToString();
            // Numeric expressions are written with the local decimal symbol, so "1,5" and "1.5"
            // are both compared as "1.5".
            return !isNumericInventorParam ? expr : ConvInvariant.ParamExpressionToDot(expr);
        }


        /// <summary>
        /// This method may not be exact whenever an expression contains unit symbols that the current unit system of the parameter might not recognize.
        /// </summary>
        /// <param name="paramsIdent">The ident to look for parameter with the same name as the first argument</param>
        /// <param name="param">CadParameter to use for Dimension Type measurement check.  Can be Nothing.  Must be if unitsStr = Nothing.</param>
        /// <param name="unitsStr">The units of the parameter if it can't be provided by the parameter argument.</param>
        /// <param name="eq">Expression string to check for validity</param>
        /// <returns></returns>
        public static bool ParamEquationIsValid(Parameters paramsIdent, Parameter param, string unitsStr, string eq)
        {
            // A numeric value always works as an expression
            if (Microsoft.VisualBasic.Information.IsNumeric(eq))
            {
                return true;
            }

            // A string parameter also always works as an expression
            if (param != null)
            {
                // Operations are expensive so first check if the equation is the same as the parameter expression (handled 99% of cases).
                if (eq == param.Expression)
                {
                    return true;
                }

                // Text and Boolean parameters accept any expression here, so only numeric ones are
                // evaluated.
                if (GetDataType(param) != ParameterDataType.DoubleParameter)
                {
                    return true;
                }

                // The parameter's own units override the unitsStr argument whenever a parameter is
                // given.
                unitsStr = param.Units;
            }

            bool returnValue = false;
            try
            {
                // This is somewhat expensive - not clear whether we should put further optimization here
                paramsIdent.GetValueFromExpression(eq, unitsStr);
                returnValue = true;
            }
            catch
            {
                returnValue = false;
            }
            return returnValue;
        }

        internal static ParameterDataType GetDataType(Parameter param)
        {
            return GetDataType(param.Units);
        }

        internal static ParameterDataType GetDataType(string units)
        {
            // Units "Text" and "Boolean" mark the non-numeric kinds; every other units string is
            // treated as numeric.
            if (units == "Text")
            {
                return ParameterDataType.StringParameter;
            }

            if (units == "Boolean")
            {
                return ParameterDataType.BooleanParameter;
            }

            return ParameterDataType.DoubleParameter;
        }

        /// <summary>
        /// Calculate the expression, set the value of the corresponding inventor parameter and return the value as double.
        /// If the given expression is not valid, exception will be thrown.
        /// </summary>
        /// <param name="rootDoc"></param>
        /// <param name="newValue"></param>
        /// <param name="parameter"></param>        /// <param name="isUnitless"></param>
        /// <param name="isAngle"></param>
        /// <param name="callerName"></param>
        /// <returns></returns>
        internal static object UpdateValueParameter(Document rootDoc, object newValue, Parameter parameter, bool isUnitless, bool isAngle, string callerName)
        {
            if (newValue == null)
            {
                // Null is treated as the number zero, which follows the numeric branch.
                newValue = 0.0d;
            }

            try
            {
                // Branch for string/numeric parameters
                string expressionValue = newValue as string;
                // A string is applied as an expression; any other value must convert to a double
                // and is taken as a value in document units.
                if (expressionValue == null)
                {
                    //the expression is actually a parameter value (numeric)
                    double newDouble = System.Convert.ToDouble(newValue);
                    UnitsOfMeasure oUOM = rootDoc.UnitsOfMeasure;
                    if (!isUnitless)
                    {
                        if (!isAngle)
                        {
                            // Rule values are in document length or angle units and are converted
                            // to database units before being stored; unitless values are stored as
                            // given.
                            newDouble = oUOM.ConvertUnits(newDouble, oUOM.LengthUnits, UnitsTypeEnum.kDatabaseLengthUnits);
                        }
                        else
                        {
                            newDouble = oUOM.ConvertUnits(newDouble, oUOM.AngleUnits, UnitsTypeEnum.kRadianAngleUnits);
                        }
                    }
                    if (parameter != null)
                    {
                        // The difference is rounded to the parameter's precision so tiny float
                        // differences do not cause a write, which would still mark the document
                        // modified.
                        if (Math.Round(Math.Abs((double)parameter.Value - newDouble), parameter.Precision) != 0)
                        {
                            //have to carefully check for the case if parameter is not set/changed, because the document
                            //is still marked as modified if the parameter is not changed, but a value is set
                            parameter.Value = newDouble;
                        }
                    }
                    return newDouble;
                }
                else
                {
                    if (parameter != null)
                    {
                        // Case-sensitive comparison.
                        if (parameter.Expression != expressionValue)
                        {
                            //Here we use the Expression of the parameter to also check the validity for the assignment, to get
                            //calls to the ChangeParamIf methods right. If the expression is not valid, a fault is thrown back to
                            //the macro code. To ensure consistency of the parameter value, the value of the parameter cannot be used.
                            parameter.Expression = expressionValue;
                        }
                    }
                    return newValue;
                }
            }
            catch
            {
                throw new System.ArgumentException(String.Format(CultureInfo.CurrentCulture, ExceptionMsgs.ObjectIsNotValidParameterExpression, callerName, newValue.ToString()));
            }
        }

        /// <summary>
        /// Returns only if this parameter type can be set by the user, and therefore modified by a rule.
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static bool ValueIsModifiable(Parameter param)
        {
            ParameterTypeEnum paramType = param.ParameterType;
            if (paramType == ParameterTypeEnum.kModelParameter || paramType == ParameterTypeEnum.kTableParameter)
            {
                return true;
            }
            else if (paramType == ParameterTypeEnum.kFinishParameter)
            {
                string baseName = GetFinishParameterBaseName(param.Name);
                if (baseName != null)
                {
                    // These finish base names cannot be set by rules; all other finish base names
                    // can.
                    if (baseName == "Area" || baseName == "Appearance" ||
                        baseName == "Process")
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Return the Finish parameter base name for a specified parameter name, if it is a finish parameter.
        /// If it isn't, return an empty string, which is NOT a valid finish param base name.
        /// </summary>
        /// <param name="paramName"></param>
        /// <returns></returns>
        public static string GetFinishParameterBaseName(string paramName)
        {
            // Here we assume that the base name of the finish parameter can't be blank.
            int lastUnderscore = paramName.LastIndexOf('_');
            // An underscore at position 0 or no underscore at all yields an empty string.
            if (lastUnderscore > 0)
            {
                string baseName = paramName.Substring(lastUnderscore + 1);

                // If it has a numeral on the end we search back to find the next previous
                // trailing underscore. That is the name of the base parameter.

                if (!string.IsNullOrEmpty(baseName) && !char.IsDigit(baseName[0]))
                {
                    // The param name ends with a non-numeric base name.
                    return baseName;
                }
                else
                {
                    // A trailing numeral with no earlier underscore past position 0 yields an
                    // empty string.
                    int nextUnderscore = paramName.LastIndexOf('_', lastUnderscore - 1);
                    if (nextUnderscore > 0)
                    {
                        int length = lastUnderscore - nextUnderscore - 1;
                        return paramName.Substring(nextUnderscore + 1, length);
                    }
                }
            }
            return string.Empty;
        }
    }

    internal class StringParamWithName : CadParamWithNameBase, CadParamWithName
    {
        private const string typeName = "String";

        public StringParamWithName(Inventor.Parameter param, string docNameToAdd)
            : base(param, docNameToAdd)
        {
        }

        public void AddToList(List<CadParamWithName> dimList)
        {
            dimList.Add(this);
        }

        public CadParamValue GetValueForRule(Document rootDoc)
        {
            return new StringParamValue(m_param.Value.ToString());
        }

        public void AddDeclaration(StringBuilder execRule, string doubleTypeName, bool asProperty)
        {
            AddDeclarationStatement(execRule, typeName, Name, false, null, asProperty);
        }

        /// <summary>
        /// Adds the declaration for this parameter to an output stream.
        /// </summary>
        /// <param name="execRule">The output stream to receive the declaration source code.</param>
        /// <param name="doubleTypeName">Unused here.</param>
        /// <param name="makeItPublic">True if the declarations should make the parameter accessible in the
        /// caller's iLogic project or routine.</param>
        public void AddOriginalNameDeclaration(StringBuilder execRule, string doubleTypeName, bool makeItPublic)
        {
            AddDeclarationStatement(execRule, typeName, OriginalName, makeItPublic, m_param.Units, false);
        }

        /// <summary>
        /// Adds code to the rule that gives values to the local variables declared for each parameter that was declared.
        /// </summary>
        /// <param name="execRule">The output stream to receive the assignment statement.</param>
        /// <param name="index">A unique number in the rule for every CadParamWithName instance.
        /// This is an index into the list of parameter values passed to the rule.</param>
        public void AddRuleAssignment(StringBuilder execRule, int index)
        {
            // Formats like: paramOne = m_pc39483c.StringValue(1)
            execRule.AppendFormat("   {0} = {1}.StringValue({2})", Name, "m_pc39483c", index);
            execRule.AppendLine();
        }

        public string VbAssignmentStatement(Document rootDoc, string commentString)
        {
            string testString = m_param.Value.ToString();
            // Quotes in the value are escaped so the generated statement stays a valid string
            // literal.
            StringUtil.EscapeQuotesInString(ref testString);
            return (Name + " = \"" + testString + "\"" + commentString + System.Environment.NewLine);
        }

        public int ChangeParamIf(CadParamValue cValue, Document rootDoc)
        {
            // A nonzero result from the change check is returned unchanged and the value is not
            // touched.
            int retVal = ParameterCanBeChanged();
            if (retVal != 0)
            {
                return retVal;
            }
            string testValue = cValue.StringValue;

            // Determine whether it changed
            if (testValue != m_param.Value.ToString())
            {
                m_param.Value = testValue;
                return 1;
            }
            return 0;
        }
    }
}
