using Inventor;
using System.Text;
using System.Collections.Generic;

namespace iLogic
{
    /// <summary>
    /// Base class for all classes which wrap Parameter Class, no matters the type the Parameter has (String, double, boolean)
    /// </summary>
    internal abstract class CadParamWithNameBase : ParameterWithName
    {
        /// <summary>
        /// Holds the wrapped parameter, its rule-facing Name, and its OriginalName, which is
        /// prefixed by the document name when one is given.
        /// </summary>
        protected Parameter m_param;

        private static readonly string ParameterPropertyFormat = StringResources.GetStringResource("Autodesk.iLogic.Core.Parameters.CadParamPropertyDeclaration.txt");
        private static readonly string ParameterPropertyDoubleFormat = StringResources.GetStringResource("Autodesk.iLogic.Core.Parameters.CadParamPropertyDeclarationDouble.txt");

        // Create the CadParamWithName object set the "OriginalName"
        protected CadParamWithNameBase(Parameter param, string docNameToAdd)
        {
            m_param = param;
            OriginalName = string.Empty;
            if (!string.IsNullOrEmpty(docNameToAdd))
                OriginalName = docNameToAdd + ".";
            OriginalName += param.Name;
            // Name starts empty and must be assigned before declarations or assignments are
            // written with it.
            Name = string.Empty;
        }

        public Parameter CadParam
        {
            get { return m_param; }
        }

        public void AddDocToOriginalName(string docName)
        {
            // Prefixes again on each call, so calling twice gives a doubled prefix.
            OriginalName = docName + "." + OriginalName;
        }

        // Checks if the CAD Parameter can be changed
        protected int ParameterCanBeChanged()
        {
            // Checks run in order, so a parameter in error returns -6 even if it is also a
            // reference parameter.
            if (m_param.HealthStatus == HealthStatusEnum.kInErrorHealth)
            {
                return -6;
            }
            if (m_param.ParameterType == ParameterTypeEnum.kReferenceParameter)
            {
                return -3;
            }
            if (m_param.ParameterType == ParameterTypeEnum.kDerivedParameter || m_param.ParameterType == ParameterTypeEnum.kTableParameter)
            {
                return -4;
            }
            return 0;
        }

        /// <summary>
        /// Find the parameter with the given name in a list and return its index
        /// if it is not in the list then return -1
        /// </summary>
        /// <param name="param">the parameter</param>
        /// <param name="paramsIdent">the group of parameters to search</param>
        /// <returns>the index of the parameter in the list, or -1 if not found</returns>
        public static int ParamIndexInList(Parameter param, List<CadParamWithName> paramsIdent, bool doExtraCompare)
        {
            // Returns the first match by position, so duplicates resolve to their earliest index.
            int rightIndex = 0;
            foreach (CadParamWithName oneParam in paramsIdent)
            {
                if (CadObjectsEquivalence.ParametersAreEqual(oneParam.CadParam, param, doExtraCompare))
                {
                    return rightIndex;
                }
                ++rightIndex;
            }
            return -1;
        }

        // Writes the needed text when the parameter is defined
        internal void AddDeclarationStatement(StringBuilder execRule, string typeName, string name, bool makeItPublic, string units, bool asProperty)
        {
            string adjustmentType;
            string shortDesc;

            // Null units skip the summary comment; Text and Boolean are shown as is, others as
            // "Numeric: mm".
            if (units != null)
            {
                if (units == CadParamWithNameFactory.UnitsForString || units == CadParamWithNameFactory.UnitsForBoolean)
                    shortDesc = units;
                else
                    shortDesc = "Numeric: " + units;

                execRule.AppendLine(" ''' <summary>");
                execRule.AppendLine(" ''' Inventor parameter in this document (" + shortDesc + ")");
                execRule.AppendLine(" ''' </summary>");
            }

            adjustmentType = makeItPublic ? "Public" : "Private";

            // Without a property, a plain field line is written, such as " Private Width As
            // Double".
            if (!asProperty)
            {
                execRule.AppendLine(" " + adjustmentType + " " + name + " As " + typeName);
                return;
            }

            // create a property (Warning, don't use tabs in parameterPropertyformat file)
            string propString = string.Format(ParameterPropertyFormat, adjustmentType, name, typeName, OriginalName);
            execRule.AppendLine(propString);

            // DoubleForEquals properties also get a companion property with the same name plus
            // "_Double".
            if (typeName == "DoubleForEquals")
            {
                string doubleProp = string.Format(ParameterPropertyDoubleFormat, adjustmentType, (name + "_Double"), name);
                execRule.AppendLine(doubleProp);
            }
        }
    }
}
