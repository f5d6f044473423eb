using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Inventor;

namespace iLogic
{
    /// <summary>
    /// Read and write iLogic parameters in XML format.
    /// </summary>
    public class XmlParameters
    {
        // Remarks: [XmlSerializer] requires a default public constructor.
        public class ParamWithValue
        {
            public string name;         // param name
            public string typeCode;     // param type (Double, String, Boolean)
            public string value;        // param value
            public string comment;      // param comment if any
            public bool isKey;          // param is Key flag
            // list of values for enumeration or indexing if any
            public List<string> multiValues;

            // Tolerance info of the parameter if any.
            public string tolerance;

            public ParamWithValue() : this(null, null, null)
            {
            }

            public ParamWithValue(string nameA, string typeOrUnitA, string valA)
            {
                name = nameA;
                typeCode = typeOrUnitA;
                value = valA;
            }

            public ParamWithValue(string nameA, string typeOrUnitA, string valA,
                                  string commentA, bool isKeyA, List<string> multiValuesA, string toleranceA = null)
            {
                name = nameA;
                typeCode = typeOrUnitA;
                value = valA;
                comment = commentA;
                isKey = isKeyA;
                multiValues = multiValuesA;
                tolerance = toleranceA;
            }

            public bool IsNumeric
            {
                // Anything not recognized as string or boolean counts as numeric, including a null
                // type code.
                get { return !IsString && !IsBoolean; }
            }
            public bool IsString
            {
                // Accepts both the type name and the numeric code listed in parameterTypes ("1"
                // for String).
                get { return typeCode == "String" || typeCode == "1"; }
            }
            public bool IsBoolean
            {
                get { return typeCode == "Boolean" || typeCode == "2"; }
            }
        }

        public class ParamType
        {
            public string typeName;
            public int typeCode;
            public ParamType() { }
            public ParamType( string name, int code )
            {
                typeName = name;
                typeCode = code;
            }
        }
        public class ParamWithValueList
        {
            // Remarks: [XmlSerializer] requires a default constructor.
            public int version = 20080502;
            // List of parameter types.
            public List<ParamType> parameterTypes = new List<ParamType>();
            // List of parameters.
            public List<ParamWithValue> parameters = new List<ParamWithValue>();
        }

        protected ParamWithValueList m_params = new ParamWithValueList();

        public XmlParameters()
        {
            // These name/code pairs are serialized with the parameters so the codes used by
            // IsString and IsBoolean are described in the file.
            m_params.parameterTypes.Add(new ParamType("Inventor", 0));
            m_params.parameterTypes.Add(new ParamType("String", 1));
            m_params.parameterTypes.Add(new ParamType("Boolean", 2));
        }

        public void Clear()
        {
            m_params.parameters.Clear();
        }

        public int ParamCount()
        {
            return m_params.parameters.Count;
        }

        public void WriteXML(string fileName)
        {
            // An empty list writes no file at all, leaving any existing file untouched.
            if (m_params.parameters.Count == 0) return;

            XmlSerializer serializer = new XmlSerializer(typeof(ParamWithValueList));

            using ( System.IO.StreamWriter writer = new System.IO.StreamWriter( fileName ) )
                serializer.Serialize(writer, m_params);

            // The collected parameters are discarded after a successful write, so the next export
            // starts empty.
            Clear();
        }
        public static ParamWithValueList ReadXML(string fileName)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(ParamWithValueList));
            using (System.IO.StreamReader reader = new System.IO.StreamReader(fileName))
                return (ParamWithValueList)serializer.Deserialize(reader);
        }
    }

    //================================================================================================

    public class XmlParametersInInventor : XmlParameters
    {
        List<string> m_createdParamNames = new List<string>();         // Track params created in this session in order not to use them before they are created
        List<ParamWithValue> m_pendingParams = new List<ParamWithValue>();  // Track params that could not be created
        List<string> m_paramWithErrorsNames = new List<string>();           // Track params that could not be assigned the value

        public void AddParam(Inventor.Parameter param)
        {
            // Parameters with no formula are left out of the export, matching
            // SetMultiValueStringList, which refuses to give them value lists on import.
            if (param.HealthStatus == HealthStatusEnum.kNoFormulaPresent)
                return;

            bool isKeyV = param.IsKey;
            CadParamWithExpression paramWithExpr = new CadParamWithExpression(param);

            string valueTypeOrUnit = paramWithExpr.Units;
            // String parameters are exported with type "String" in place of their units so import
            // can tell them apart from numeric ones via IsString.
            if (paramWithExpr.DataType == ParameterDataType.StringParameter)
                valueTypeOrUnit = "String";

            string formulaV = paramWithExpr.ExpressionForDisplay;
            // Numeric expressions are stored with dot decimal formatting so a file written under
            // one locale reads the same under another.
            if (paramWithExpr.DataType == ParameterDataType.DoubleParameter)
                formulaV = ConvInvariant.ParamExpressionToDot(formulaV);

            ParamWithValue paramV =
                 new ParamWithValue(param.Name, valueTypeOrUnit, formulaV, param.Comment,
                                    isKeyV, MultiValueStringList(param), ToleranceInfo(param));

            m_params.parameters.Add(paramV);
        }

        internal int ReadXML(string fileName, Document doc, bool doCreate, ref int nCreated, ref List<string> paramWithErrorsNames)
        {
            // Returns number of errors and copies names of params with value error(s).
            nCreated = 0;
            ParamWithValueList readParams = null;
            int nErrors = 0;
            Autodesk.iLogic.Core.iLogicCentral iLogicInst = Autodesk.iLogic.Core.iLogicCentral.Instance;
            try
            {
                readParams = XmlParameters.ReadXML(fileName);
            }
            catch (Exception e)
            {
                // In silent operation the read failure propagates to the caller instead of showing
                // a dialog.
                if (iLogicInst.iLogicSilentOperation) throw;
                iLogicInst.Addin.ShowException(e, Autodesk.iLogic.Core.Resources.ExceptionMsgs.iLogicReadXML);
                // Returns 1: a file that cannot be read counts as a single error and nothing is
                // assigned.
                return ++nErrors;
            }

            if (readParams == null) return 1;

            Inventor.Parameters paramsIdent = CadDocUtil.DocGetParams(doc);

            foreach (ParamWithValue param in readParams.parameters)
            {
                int assignResult = AssignParam(param, paramsIdent);
                // Non-short-circuit '&' evaluates both sides, which are plain values here;
                // creation is tried only when AssignParam reported the name as missing (-1) and
                // the caller asked for creation.
                if (assignResult == -1 & doCreate)
                {
                    assignResult = CreateParam( param, paramsIdent );
                    if (assignResult == 0) ++nCreated;
                }
                if (assignResult != 0) ++nErrors;
            }
            // Runs after the full pass so a numeric parameter whose expression names a parameter
            // created later in the file gets another chance once that name exists.
            RetryInventorParams(paramsIdent, ref nCreated);     // Try to create params with error
            paramWithErrorsNames = m_paramWithErrorsNames;
            return nErrors;
        }

        public int RetryInventorParams(Parameters paramsIdent, ref int nCreated)
        {
            // Try to create the pending numeric params that reference created params.
            // Retry until number of properly created has been 0 in last pass.
            // Returns 0 when done, -2 when there are no param users.
            if (paramsIdent == null) return -2;

            int nCreatedLast = 0;
            do
            {
                // Returning here skips the loop that records pending names as errors, so names are
                // added only for parameters still uncreated when a pass creates nothing.
                if (m_pendingParams.Count == 0) return 0;   // Stop cycle when all params are created.

                nCreatedLast = 0;
                List<ParamWithValue> createdParams = new List<ParamWithValue>();    // List of successfully created params
                foreach (ParamWithValue param in m_pendingParams)
                {
                    // Try only numerics which expression reference created params
                    if (param.IsNumeric && ExpressionContainsCreatedName(param.value)
                        && CreateParam(param, paramsIdent) == 0)
                    {
                        ++nCreated;
                        ++nCreatedLast;
                        createdParams.Add(param);
                    }
                }

                // Clean list of params not created
                foreach (ParamWithValue param in createdParams)
                {
                    // Removal happens after the loop because changing m_pendingParams while
                    // enumerating it would throw.
                    m_pendingParams.Remove(param);
                }
                createdParams.Clear();
            } while (nCreatedLast != 0); // Retry

            // Stored params that could not be created
            foreach (ParamWithValue param in m_pendingParams)
            {
                m_paramWithErrorsNames.Add(param.name);
            }
            return 0;
        }

        public bool ExpressionContainsCreatedName(String expr)
        {
            foreach( string paramName in m_createdParamNames )
            {
                // Plain substring match: a created name "L" matches any expression containing the
                // letter L, so this only filters candidates and a false match just costs one
                // failed CreateParam.
                if (expr.Contains(paramName))
                    return true;
            }
            return false;
        }

        public int AssignParam(ParamWithValue paramV, Parameters paramsIdent)
        {
            // Returns 0 when assign is successful.
            // Returns -1 when paramV.name not found in param users; try to create it.
            // Returns < 0 when assign is not successful.
            if (paramsIdent == null) return -12;

            Parameter param = null;
            try { param = paramsIdent[paramV.name]; }
            catch { param = null; return -1; }
            if (param == null) return -1;

            // Check and assign expression
            CadParamWithExpression paramWithExpr = new CadParamWithExpression(param);
            string exprActual = paramWithExpr.Expression;
            string exprIn = paramV.value;
            if (paramWithExpr.DataType == ParameterDataType.DoubleParameter)
            {
                // Replace Inventor expression formatting to iLogic expression formatting
                exprActual = ConvInvariant.ParamExpressionToDot(exprActual);
                exprIn = ConvInvariant.ParamExpressionToDot(exprIn);
            }
            else if (paramWithExpr.DataType == ParameterDataType.StringParameter)
            {
                // Replace Inventor expression formatting to iLogic expression formatting
                exprIn = CadParamWithExpression.StringExpressionFromValue(exprIn);
            }

            // Expressions are compared after normalizing both sides the same way, so an unchanged
            // value is not written back and read-only parameters with equal values still get their
            // extras.
            if (exprActual != exprIn)
            {
                // Do not write read-only params.
                if (param.ParameterType == ParameterTypeEnum.kDerivedParameter
                    || param.ParameterType == ParameterTypeEnum.kReferenceParameter ||
                       param.ParameterType == ParameterTypeEnum.kTableParameter)
                {
                    // Read-only types report success and skip AssignParamExtras entirely, so
                    // comment, key flag and tolerance from the file are not applied to them.
                    return 0;
                }

                try
                { 
                    paramWithExpr.Expression = exprIn;
                }
                catch  // Do not throw when error.
                {
                    m_paramWithErrorsNames.Add(param.Name);
                    return -2;
                }
            }            

            AssignParamExtras(param, paramV);
            return 0;
        }

        public int CreateParam(ParamWithValue paramV, Parameters paramsIdent)
        {
            // Returns 0 when success.
            // Returns -1 when cannot create param
            //   (paramType is null or not starting with a letter).
            // Returns < 0 when assign is not successful.
            if (String.IsNullOrEmpty(paramV.typeCode) || !Char.IsLetter(paramV.typeCode[0]))
                return -1;

            UserParameter param = null;
            try
            {
                if (paramV.IsNumeric)
                {
                    param = paramsIdent.UserParameters.AddByExpression(paramV.name, paramV.value, paramV.typeCode);
                }
                else if( paramV.IsBoolean )
                {
                    // bool.Parse accepts only "True" or "False" ignoring case; any other text
                    // throws and the parameter is queued as pending.
                    param = paramsIdent.UserParameters.AddByValue(paramV.name, bool.Parse( paramV.value ), "Boolean");
                }
                else // Param values are assigned without the quotes when reading XML
                {
                    param = paramsIdent.UserParameters.AddByValue(paramV.name, paramV.value, "Text");
                }
            }
            catch
            {
                // The same object can fail again during a retry pass; the check keeps it from
                // being queued twice.
                if( !m_pendingParams.Contains( paramV ) )
                    m_pendingParams.Add(paramV);    // Try later

                param = null;   // Clear partial params
                return -2;
            }

            AssignParamExtras((Parameter)param, paramV);
            // Recorded only after a successful add, so retry passes match expressions against
            // names that really exist in the document.
            m_createdParamNames.Add(paramV.name);   // Store created param names
            return 0;
        }

        public void AssignParamExtras(Inventor.Parameter param, ParamWithValue paramV)
        {
            if (param == null)
                return;

            // Table and derived parameters keep their comment and value list; reference parameters
            // get the comment but no value list.
            if ((param.ParameterType != ParameterTypeEnum.kTableParameter)
            && (param.ParameterType != ParameterTypeEnum.kDerivedParameter))
            {
                param.Comment = paramV.comment ?? string.Empty;
                // Assign value lists when defined.
                if (param.ParameterType != ParameterTypeEnum.kReferenceParameter)
                    SetMultiValueStringList(param, paramV.multiValues);
            }

            // The key flag is written for every parameter type reaching this point, including
            // table and derived ones.
            param.IsKey = paramV.isKey;

            // Assign tolerance string.
            if (param.ParameterType == ParameterTypeEnum.kModelParameter && !String.IsNullOrEmpty(paramV.tolerance))
            {
                // A tolerance string that the document rejects is ignored, so the value and other
                // extras already assigned stay in place.
                try 
                { 
                    param.ToleranceInfo = paramV.tolerance;
                }
                catch { }
            }
        }

        public static List<string> MultiValueStringList(Inventor.Parameter param)
        {
            ExpressionList exprList = param.ExpressionList;
            // Returns null rather than an empty list when there is no value list, so the XML
            // carries no multiValues element for such parameters.
            if (exprList == null || exprList.Count == 0)
                return null;

            string[] expressions = CadExpressionList.GetExpressionList( param );
            bool paramTypeIsDouble = ParamUtil.GetDataType(param) == ParameterDataType.DoubleParameter;
            List<string> ret = new List<string>();

            foreach (string expression in expressions)
            {
                if (paramTypeIsDouble)
                    ret.Add(ConvInvariant.ParamExpressionToDot(expression));
                else
                    ret.Add(expression);
            }
            return ret;
        }

        public static string ToleranceInfo(Inventor.Parameter param)
        {
            string retInfo = null;
            if (param.ParameterType == ParameterTypeEnum.kModelParameter)
                retInfo = param.ToleranceInfo;
            return retInfo;
        }

        public static void SetMultiValueStringList(Inventor.Parameter param, List<string> stringVals)
        {
            if (stringVals == null || stringVals.Count == 0)
                return;

            bool isDouble = ParamUtil.GetDataType(param) == ParameterDataType.DoubleParameter;

            System.Collections.ArrayList valueList = new System.Collections.ArrayList();

            foreach (string sVal in stringVals)
            {
                if (isDouble)
                    valueList.Add(ConvInvariant.ParamExpressionToDot(sVal));
                else
                    valueList.Add(sVal);
            }

            // Checked after building the list but before assigning; the list is just dropped for
            // parameters without a formula.
            if (param.HealthStatus == HealthStatusEnum.kNoFormulaPresent)
                return;     // Param without formula; assigning value lists to it causes exception.

            CadExpressionList.SetExpressionList(param, valueList, false, -1);
        }
    }
}
