/*
 * Wraps one FDO function definition for the expression editor. The constructor copies the
 * function's name, description and category, then walks every signature to fill a table of result
 * capabilities keyed by a signature id, which is ">" plus one character per argument type. While
 * signatures are added, the holder keeps the widest signature as the template for the displayed
 * argument text. It also folds their return types into one default result type, which then refines
 * the category. GetResultFromArguments later builds the same kind of id from the types a parsed
 * call supplies, looks it up with fallbacks for variable argument lists, wildcard positions and
 * unknown types, and checks literal values against list constraints.
 */
using OSGeo.FDO.Connections.Capabilities;
using OSGeo.FDO.Schema;
using System;
using System.Collections;
using System.Text;
namespace Autodesk.Gis.UI.ExpressionEditor
{
    internal class FunctionDefinitionHolder : IExtensionDescriptor
    {
        /// <summary>
        /// Order matters here: name and the variable-argument flag must be set before
        /// ProcessCapabilitiesAndFormat, which writes them into each signature's display text. The
        /// category adjustments after it read the default result type that call computes. A
        /// geometry default moves the function to Other, and a string function whose signatures all
        /// return numeric becomes StringNumber.
        /// </summary>
        public FunctionDefinitionHolder(FunctionDefinition function)
        {
            this.name = function.Name;
            this.text = this.name;
            this.description = function.Description;
            this.isSupportsVariableArgumentsList = function.SupportsVariableArgumentsList;
            this.functionType = UtilsFdoCapabilities.ConvertFdoFunctionCategoryType(function.FunctionCategoryType);
            this.ProcessCapabilitiesAndFormat(function);
            if (this.defaultResultType == EvaluatedType.Geometry)
            {
                this.functionType = FunctionType.Other;
            }
            if (this.defaultResultType == EvaluatedType.Numeric && this.functionType == FunctionType.String)
            {
                this.functionType = FunctionType.StringNumber;
            }
        }

        /// <summary>
        /// Builds an entry from a name alone: no signatures are registered, so IsArgumentCountValid
        /// is false for every count and the group is Other.
        /// </summary>
        internal FunctionDefinitionHolder(string name)
        {
            this.name = name;
            this.functionType = FunctionType.Other;
            this.text = this.name;
        }

        /// <summary>
        /// Copies the descriptive fields, category, UI index and default result type, but not the
        /// capability table, the template or a cached tag. The copy starts with an empty capability
        /// table and computes its Tag from that.
        /// </summary>
        internal FunctionDefinitionHolder(FunctionDefinitionHolder function)
        {
            this.name = function.name;
            this.description = function.description;
            this.isSupportsVariableArgumentsList = function.isSupportsVariableArgumentsList;
            this.functionType = function.functionType;
            this.text = function.Text;
            this.index = function.index;
            this.defaultResultType = function.defaultResultType;
        }

        public string TooltipCode 
        { 
            get
            {
                // Upper-cases the name, so a function named Abs gives ABS_Tooltip.
                return this.name.ToUpper() + "_Tooltip";
            } 
        }

        public Hashtable ResultCapabilities
        {
            get
            {
                return this.resultCapabilities;
            }
        }

       /// <summary>
       /// True when some signature takes exactly count arguments, or takes fewer than count and the
       /// function accepts variable argument lists. Example: signatures with 1 and 2 arguments and
       /// variable lists allowed accept 1, 2 and 5 but not 0.
       /// </summary>
       public bool IsArgumentCountValid(int count)
       {
           foreach (FunctionResult result in this.resultCapabilities.Values)
           {               
               if ((result.ArgumentsTypes.Count == count) ||
                   (count > result.ArgumentsTypes.Count && this.isSupportsVariableArgumentsList))
               {
                   return true;
               }
           }
           return false;
       }

        /// <summary>
        /// Registers a signature whose id is already built, and all three id-taking overloads
        /// follow the same rules. An id already present is ignored, so the first signature with a
        /// given id wins. A new entry replaces the template when it has at least as many arguments,
        /// so among equally wide signatures the last one added is kept. The first result type
        /// becomes the default, and any later differing type turns the default into Unknown from
        /// then on.
        /// </summary>
        public void AddResultCapabilities(string idCapability, string detailArguments, EvaluatedType resultType)
        {
            if (this.resultCapabilities[idCapability] == null)
            {
                FunctionResult tmp = new FunctionResult(idCapability, resultType);
                tmp.DetailArguments = detailArguments;
                // First case or set the FunctionResult which has the most arguments.
                if (this.templateFct == null || (this.templateFct.ArgumentsTypes.Count <= tmp.ArgumentsTypes.Count))
                {
                    this.templateFct = tmp;
                }
                this.resultCapabilities.Add(tmp.IdCapability, tmp);

                if (this.defaultResultType != EvaluatedType.None)
                {
                    if (this.defaultResultType != resultType)
                    {
                        this.defaultResultType = EvaluatedType.Unknown;
                    }
                }
                else
                {
                    this.defaultResultType = resultType;
                }               
            }
        }

        /// <summary>
        /// Same bookkeeping as above, with the argument types stored on the FunctionResult so the
        /// count check and the unknown-type path in GetResultFromArguments can compare them.
        /// </summary>
        public void AddResultCapabilities(string idCapability, string detailArguments, Array argumentsTypes, EvaluatedType resultType)
        {
            if (this.resultCapabilities[idCapability] == null)
            {
                FunctionResult tmp = new FunctionResult(idCapability, argumentsTypes, resultType);
                tmp.DetailArguments = detailArguments;
                // First case or set the FunctionResult which has the most arguments.
                if (this.templateFct == null || (this.templateFct.ArgumentsTypes.Count <= tmp.ArgumentsTypes.Count))
                {
                    this.templateFct = tmp;
                }
                this.resultCapabilities.Add(tmp.IdCapability, tmp);

                if (this.defaultResultType != EvaluatedType.None)
                {
                    if (this.defaultResultType != resultType)
                    {
                        this.defaultResultType = EvaluatedType.Unknown;
                    }
                }
                else
                {
                    this.defaultResultType = resultType;
                }                
            }
        }

        /// <summary>
        /// Same bookkeeping again, plus one constraint table per argument, null where
        /// ProcessConstraints found no list, used when GetResultFromArguments validates literal
        /// values.
        /// </summary>
        public void AddResultCapabilities(string idCapability, string detailArguments, Array argumentsTypes, EvaluatedType resultType, Array argumentConstraints)
        {
            if (this.resultCapabilities[idCapability] == null)
            {
                FunctionResult tmp = new FunctionResult(idCapability, argumentsTypes, resultType);
                tmp.SetArgumentsConstraints(argumentConstraints);
                tmp.DetailArguments = detailArguments;
                // First case or set the FunctionResult which has the most arguments.
                if (this.templateFct == null || (this.templateFct.ArgumentsTypes.Count <= tmp.ArgumentsTypes.Count))
                {
                    this.templateFct = tmp;
                }
                this.resultCapabilities.Add(tmp.IdCapability, tmp);

                if (this.defaultResultType != EvaluatedType.None)
                {
                    if (this.defaultResultType != resultType)
                    {
                        this.defaultResultType = EvaluatedType.Unknown;
                    }
                }
                else
                {
                    this.defaultResultType = resultType;
                }
            }
        }

        /// <summary>
        /// Derives the id the same way ProcessCapabilitiesAndFormat does, one character per type
        /// after the leading &gt;. Null or empty types give the bare &gt; id of a no-argument
        /// signature.
        /// </summary>
        internal void AddResultCapabilities(string detailArguments, Array argumentsTypes, EvaluatedType resultType) 
        {
            string idCap = ">";
            if (argumentsTypes != null && argumentsTypes.Length != 0)
            {
                foreach (EvaluatedType argType in argumentsTypes)
                {                    
                    idCap += UtilsFdoCapabilities.ConvertEvaluatedTypeToChar(argType);
                }
            }
            this.AddResultCapabilities(idCap, detailArguments, argumentsTypes, resultType); 
        }

        /// <summary>
        /// Resolves a call's result type in up to four steps. It builds the id, shortens it to a
        /// registered prefix when variable lists are allowed, and resolves 'V' wildcard positions
        /// by best match. It then either looks the id up exactly or, when some argument type is
        /// Unknown, matches on count and known positions. valuesArg holds literal argument values
        /// or null and is only checked on the exact-lookup path. None means no signature fits.
        /// </summary>
        public EvaluatedType GetResultFromArguments(Array argumentsTypes, Array valuesArg)
        {
            string idCap = ">";
            bool includeUnknown = false;
            // The id stops at the first Unknown type; the Unknown path at the end works from
            // argumentsTypes directly instead.
            if (argumentsTypes != null && argumentsTypes.Length != 0)
            {
                foreach (EvaluatedType argType in argumentsTypes)
                {
                    if (argType == EvaluatedType.Unknown)
                    {
                        includeUnknown = true;
                        break;
                    }
                    else
                        idCap += UtilsFdoCapabilities.ConvertEvaluatedTypeToChar(argType);
                }
            }
            // A call with more arguments than some signature is mapped to that signature's id when
            // the call's id starts with it; a four-argument call id is cut to its first three
            // characters to match a registered two-argument id. Because the table is a Hashtable,
            // the qualifying prefix taken is the first one in its enumeration order.
            if (this.isSupportsVariableArgumentsList)
            {
                foreach (FunctionResult result in this.resultCapabilities.Values)
                {
                    if (idCap.Length > result.IdCapability.Length)
                    {
                        string subCap = idCap.Substring(0, result.IdCapability.Length);

                        if (this.resultCapabilities.Contains(subCap))
                        {
                            idCap = subCap;
                            break;
                        }
                    }
                }
            }
            if (idCap.IndexOf('V') != -1)
            {
                // With nothing left after trimming, every argument position was a wildcard, so no
                // signature is preferred. The default result type is returned, or Variant when the
                // signatures disagree.
                string founded = idCap.Trim('>', 'V');
                if (founded.Length == 0)
                {
                    if (this.defaultResultType == EvaluatedType.Unknown)
                    {
                        return EvaluatedType.Variant;
                    }
                    else
                    {
                        return this.defaultResultType;
                    }
                }
                // Scores each registered id of the same length by counting positions after > that
                // match exactly. A differing position disqualifies the candidate unless the call
                // has V there. The highest score wins, and ties keep the first one found. For a
                // call >XV, a signature >XY scores 1 and >ZY is dropped.
                int distance = 0;
                foreach (FunctionResult result in this.resultCapabilities.Values)
                {
                    if (idCap.Length == result.IdCapability.Length)
                    {
                        int localDist = 0;
                        int wildCardError = 0;
                        for (int i = 1; i < idCap.Length; i++)
                        {
                            char cap1 = idCap[i];
                            char cap2 = result.IdCapability[i];
                            if (cap1 == cap2)
                                localDist++;
                            else if (cap1 != cap2 && cap1 != 'V')
                            {
                                localDist = -1;
                                break;
                            }
                        }
                        if (localDist != -1)
                        {
                            if (distance < localDist)
                            {
                                distance = localDist;
                                founded = result.IdCapability;
                            }
                        }
                    }
                }
                // A score of 0 means no candidate matched any position exactly, so the call is
                // rejected.
                if (distance == 0)
                {
                    return EvaluatedType.None;
                }
                else
                {
                    idCap = founded;
                }
            }
            if (includeUnknown == false)
            {
                FunctionResult found = this.resultCapabilities[idCap] as FunctionResult;
                if (found == null)
                    return EvaluatedType.None;

                // Runs only when the chosen signature has constraints and values were supplied. A
                // value outside its allowed list throws with a localized message. nIndex is
                // incremented before the message is formatted, so the reported position is
                // 1-based.
                if (found.HasConstraints && valuesArg != null)
                {
                    int nIndex = 0;
                    foreach (object obj in valuesArg)
                    {
                        if (!found.ValidateArgument(nIndex++, obj))
                        {
                            throw new Exception(string.Format(LocalizedStrings.GetString("ParserInvalidConstraintValue"), obj.ToString(), nIndex));
                        }
                    }
                }
                return found.ResultType;
            }
            else
            {
                // With an Unknown argument, a signature with the same argument count whose types
                // agree at every known position is accepted. The first such signature in the
                // table's enumeration order supplies the result.
                foreach (FunctionResult result in this.resultCapabilities.Values)
                {
                    if (argumentsTypes.Length == result.ArgumentsTypes.Count)
                    {
                        int i = 0;
                        bool match = true;
                        foreach (EvaluatedType argType in argumentsTypes)
                        {
                            if (argType != EvaluatedType.Unknown)
                            {
                                if (argType != (EvaluatedType)result.ArgumentsTypes[i])
                                {
                                    match = false;
                                    break;
                                }
                            }
                            i++;
                        }
                        if (match == true)
                        {
                            return result.ResultType;
                        }

                    }
                }
            }
            return EvaluatedType.None;
        }

        public EvaluatedType DefaultResultType
        {
            get
            {
                return this.defaultResultType;
            }
        }

        public string Name
        {
            get
            {
                return this.name;
            }
        }

        public string Description
        {
            get
            {
                return this.description;
            }
        }

        /// <summary>
        /// The same category as FunctionType, boxed as object for the descriptor interface.
        /// </summary>
        public object Type
        {
            get
            {
                return this.functionType;
            }
        }

        public FunctionType FunctionType
        {
            get
            {
                return this.functionType;
            }
        }

        /// <summary>
        /// Computed on first read from the template's argument text and then cached, so
        /// capabilities added later don't change it; an empty result is cached too. Assigning Tag
        /// overrides it.
        /// </summary>
        public string Tag
        {
            get
            {
                if (this.tag == null)
                {
                    this.tag = GetTagValueFromResultCapabilities();
                }
                return this.tag;
            }

            set
            {
                this.tag = value;
            }
        }

        public string Text
        {
            get
            {
                return this.text;
            }
            set
            {
                this.text = value;
            }
        }

        /// <summary>
        /// Sort key for the function groups. String and StringNumber share group 2 although
        /// GroupName gives them different localized names, and any unlisted category falls into 7.
        /// </summary>
        public int GroupIndex
        {
            get
            {
                int index = 0;
                switch (this.functionType)
                {
                    case FunctionType.Math:
                        index = 1;
                        break;
                    case FunctionType.String:
                    case FunctionType.StringNumber:
                        index = 2;
                        break;
                    case FunctionType.Date:
                        index = 3;
                        break;
                    case FunctionType.Aggregate:
                        index = 4;
                        break;
                    case FunctionType.Conversion:
                        index = 5;
                        break;
                    case FunctionType.Intrinsic:
                        index = 6;
                        break;
                    case FunctionType.Other:
                    default:
                        index = 7;
                        break;
                }
                return index;
            }
        }

        public string GroupName
        {
            get
            {
                string groupname = "";
                switch (this.functionType)
                {
                    case FunctionType.Math: 
                        groupname = LocalizedStrings.GetString("MathFunctions");
                        break;
                    case FunctionType.String: 
                        groupname = LocalizedStrings.GetString("StringFunctions");
                        break;
                    case FunctionType.StringNumber: 
                        groupname = LocalizedStrings.GetString("StringNumberFunctions");
                        break;
                    case FunctionType.Date: 
                        groupname = LocalizedStrings.GetString("DateFunctions");
                        break;
                    case FunctionType.Aggregate: 
                        groupname = LocalizedStrings.GetString("AggregateFunctions");
                        break;
                    case FunctionType.Conversion: 
                        groupname = LocalizedStrings.GetString("ConversionFunctions");
                        break;
                    case FunctionType.Intrinsic:
                        groupname = LocalizedStrings.GetString("IntrinsicFunctions");
                        break;
                    case FunctionType.Other:
                    default: 
                        groupname = LocalizedStrings.GetString("OtherFunctions");
                        break;
                }
                return groupname;
            }
        }

        public int UIIndex
        {
            get
            {
                return this.index;
            }
            set
            {
                this.index = value;
            }
        }

        public string ResourceName
        {
            get
            {
                // A function named Abs gives eb_function_abs.
                string name = "eb_function_" + this.name.ToLower();
                return name;
            }
        }

        public IComparer Comparer
        {
            get
            { 
                // A new DescriptorNameComparer is created on each read.
                return new DescriptorNameComparer(); 
            }
        }

        /// <summary>
        /// Turns an argument's value constraint into a table whose keys are the allowed values,
        /// each mapped to 1. Only list constraints are kept; no constraint, an empty list or
        /// another constraint type gives null, which marks the argument as unconstrained. Null
        /// entries and values ConvertDataValue returns null for are skipped, and the table exists
        /// only if one value survives. Hashtable.Add throws on a duplicate key, so a list repeating
        /// a value after conversion fails here.
        /// </summary>
        private static Hashtable ProcessConstraints(ArgumentDefinition arg)
        {
            // Each FDO object read here is disposed by its using block.
            using (PropertyValueConstraintList constraintList = arg.ArgumentValueList)
            {
                if (constraintList == null)
                    return null;

                using (OSGeo.FDO.Expression.DataValueCollection values = constraintList.ConstraintList)
                {
                    if (values == null || values.Count == 0)
                        return null;

                    if (constraintList.ConstraintType != PropertyValueConstraintType.PropertyValueConstraintType_List)
                        return null;

                    Hashtable table = null;
                    for (int i = 0; i < values.Count; i++)
                    {
                        using (OSGeo.FDO.Expression.DataValue value = values[i])
                        {
                            if (value == null || value.IsNull())
                                continue;

                            object nVal = ConvertDataValue(value);
                            if (nVal != null)
                            {
                                if (table == null)
                                    table = new Hashtable();
                                table.Add(nVal, 1);
                            }
                        }
                    }
                    return table;
                }
            }
        }

        /// <summary>
        /// Converts an FDO value into a plain .NET key. Every integer width becomes long and single
        /// becomes double, so an Int16 7 and an Int32 7 both become 7L and give equal keys.
        /// Date-times become their ToString text. A type with no case here, or a value whose
        /// runtime class doesn't match its DataType, yields null.
        /// </summary>
        private static object ConvertDataValue(OSGeo.FDO.Expression.DataValue dv)
        {
            object nVal = null;
            DataType nType = dv.DataType;
            switch (nType)
            {
                case DataType.DataType_Byte:
                    OSGeo.FDO.Expression.ByteValue bv = dv as OSGeo.FDO.Expression.ByteValue;
                    if (bv != null)
                        nVal = (long)bv.Byte;
                    break;
                case DataType.DataType_Decimal:
                    OSGeo.FDO.Expression.DecimalValue decimalV = dv as OSGeo.FDO.Expression.DecimalValue;
                    if (decimalV != null)
                        nVal = decimalV.Decimal;
                    break;
                case DataType.DataType_Double:
                    OSGeo.FDO.Expression.DoubleValue doubleV = dv as OSGeo.FDO.Expression.DoubleValue;
                    if (doubleV != null)
                        nVal = doubleV.Double;
                    break;
                case DataType.DataType_Int16:
                    OSGeo.FDO.Expression.Int16Value int16V = dv as OSGeo.FDO.Expression.Int16Value;
                    if (int16V != null)
                        nVal = (long)int16V.Int16;
                    break;
                case DataType.DataType_Int32:
                    OSGeo.FDO.Expression.Int32Value int32V = dv as OSGeo.FDO.Expression.Int32Value;
                    if (int32V != null)
                        nVal = (long)int32V.Int32;
                    break;
                case DataType.DataType_Int64:
                    OSGeo.FDO.Expression.Int64Value int64V = dv as OSGeo.FDO.Expression.Int64Value;
                    if (int64V != null)
                        nVal = int64V.Int64;
                    break;
                case DataType.DataType_Single:
                    OSGeo.FDO.Expression.SingleValue singleV = dv as OSGeo.FDO.Expression.SingleValue;
                    if (singleV != null)
                        nVal = (double)singleV.Single;
                    break;
                case DataType.DataType_String:
                    OSGeo.FDO.Expression.StringValue strV = dv as OSGeo.FDO.Expression.StringValue;
                    if (strV != null)
                        nVal = strV.String;
                    break;
                case DataType.DataType_DateTime:
                    OSGeo.FDO.Expression.DateTimeValue dateTimeV = dv as OSGeo.FDO.Expression.DateTimeValue;
                    if (dateTimeV != null)
                        nVal = dateTimeV.DateTime.ToString();
                    break;
            }
            return nVal;
        }

        /// <summary>
        /// Prefers the template's argument text; otherwise it takes the signature with the most
        /// arguments, and returns an empty string when there are none.
        /// </summary>
        private string GetTagValueFromResultCapabilities()
        {
            if (this.templateFct != null)
            {
                return this.templateFct.DetailArguments;
            }
            else
            {
                int nArgCount = -1;
                FunctionResult bestCap = null;
                foreach (FunctionResult result in this.resultCapabilities.Values)
                {
                    if (result.ArgumentsTypes.Count > nArgCount)
                    {
                        nArgCount = result.ArgumentsTypes.Count;
                        bestCap = result;
                    }
                }
                if (bestCap == null)
                    return "";

                return bestCap.DetailArguments;
            }
        }

        /// <summary>
        /// Rebuilds the capability table from the FDO signatures. For each one it converts the
        /// return type, builds the id from the argument types and the display text from the
        /// argument names. It registers the result through the overload chosen by whether any
        /// argument has a list constraint. Arguments a and b of a function F with variable lists
        /// give "F ( [a], [b],[...] ) ", and a no-argument signature gives "F( )".
        /// </summary>
        private void ProcessCapabilitiesAndFormat(FunctionDefinition function)
        {
            this.resultCapabilities.Clear();
            using (ReadOnlySignatureDefinitionCollection signatures = function.Signatures)
            {
                if (signatures != null)
                {
                    for (int i = 0; i < signatures.Count; i++)
                    {
                        string idCap = ">";
                        using (SignatureDefinition sig = signatures[i])
                        {
                            EvaluatedType result = UtilsFdoCapabilities.ConvertFdoTypeToEvaluatedType(sig.ReturnType, sig.ReturnPropertyType);
                            using (ReadOnlyArgumentDefinitionCollection args = sig.Arguments)
                            {
                                // Null and empty argument collections both count as zero arguments
                                // and register the bare > id.
                                int nArgCount = (args == null || args.Count == 0) ? 0 : args.Count;
                                if (nArgCount == 0)
                                {
                                    this.AddResultCapabilities(idCap, name + "( )", result);
                                }
                                else
                                {
                                    StringBuilder argsFormat = new StringBuilder(name + " ( ");
                                    bool hasConstraint = false;
                                    Hashtable[] constraintsArgs = new Hashtable[args.Count];
                                    EvaluatedType[] argsTypes = new EvaluatedType[args.Count];
                                    for (int j = 0; j < args.Count; j++)
                                    {
                                        using (ArgumentDefinition def = args[j])
                                        {
                                            argsFormat.Append(
                                                "[" + def.Name + "]" + ((j < args.Count - 1)
                                                                        ? ", "
                                                                        : ""));
                                            constraintsArgs[j] = ProcessConstraints(def);
                                            if (constraintsArgs[j] != null)
                                            {
                                                hasConstraint = true;
                                            }
                                            argsTypes[j] = UtilsFdoCapabilities.ConvertFdoTypeToEvaluatedType(
                                                def.DataType, def.PropertyType);
                                            idCap += UtilsFdoCapabilities.ConvertEvaluatedTypeToChar(argsTypes[j]);
                                        }
                                    }
                                    if (this.isSupportsVariableArgumentsList)
                                    {
                                        argsFormat.Append("," + VARARG_MARKER);
                                    }
                                    argsFormat.Append(" ) ");
                                    if (hasConstraint)
                                    {
                                        this.AddResultCapabilities(idCap, argsFormat.ToString(), argsTypes, result, constraintsArgs);
                                    }
                                    else
                                    {
                                        this.AddResultCapabilities(idCap, argsFormat.ToString(), argsTypes, result);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // A default still None after all signatures becomes Unknown.
            if (this.defaultResultType == EvaluatedType.None)
            {
                this.defaultResultType = EvaluatedType.Unknown;
            }
        }
        /// <summary>
        /// Appended to the displayed argument text of functions accepting variable argument lists.
        /// </summary>
        public static string VARARG_MARKER = "[...]";
        private string name;
        private string tag;
        private string description = "";
        private FunctionType functionType = FunctionType.Other;
        private string text = "";
        private int index;
        /// <summary>
        /// First registered result type, or Unknown once signatures disagree; the None check tells
        /// the first insertion apart.
        /// </summary>
        private EvaluatedType defaultResultType;
        /// <summary>
        /// Maps a signature id to its FunctionResult; ids are unique since a repeated id is ignored
        /// on insertion.
        /// </summary>
        private Hashtable resultCapabilities = new Hashtable();
        private bool isSupportsVariableArgumentsList;
        /// <summary>
        /// The registered signature with the most arguments, the later one on ties; it supplies
        /// Tag.
        /// </summary>
        private FunctionResult templateFct;
    }
}
