/*
 * Describes one operator for the expression editor and infers its result type. Capabilities map an
 * argument type to the result the operator gives for it. GetResultFromArguments requires every
 * argument to use a registered type, with all non-Variant arguments sharing one type. Arity
 * bounds, precedence and a dual-support flag are stored as set by callers. Group index, localized
 * group name, resource key and tooltip key derive from the operator category and the name or
 * internal name.
 */
using System;
using System.Collections;

namespace Autodesk.Gis.UI.ExpressionEditor
{
    internal class OperatorDefinitionHolder : IExtensionDescriptor
    {
        /// <summary>
        /// Tag and Text both start as the name, and index becomes the value UIIndex returns.
        /// </summary>
        public OperatorDefinitionHolder(string name, OperatorType operatorType, int index)
        {
            this.name = name;
            this.operatorType = operatorType;
            this.tag = name;
            this.text = name;
            this.index = index;
        }

        public string InternalName
        {
            get
            {
                return this.internalName;
            }
            set
            {
                this.internalName = value;
            }
        }

        /// <summary>
        /// Built from InternalName rather than Name and not upper-cased; with no internal name set
        /// it is just _Tooltip.
        /// </summary>
        public string TooltipCode
        {
            get
            {
                return this.internalName + "_Tooltip";
            }
        }

        /// <summary>
        /// Stores the single-argument OperationResult form. In all three overloads an argument type
        /// already registered is left as is, so the first registration wins.
        /// </summary>
        public void AddResultCapabilities(EvaluatedType type)
        {
            if (this.resultCapabilities[type] == null)
                this.resultCapabilities.Add(type, new OperationResult(type));
        }

        public void AddResultCapabilities(EvaluatedType argumentsType, EvaluatedType resultType)
        {
            if (this.resultCapabilities[argumentsType] == null)
                this.resultCapabilities.Add(argumentsType, new OperationResult(argumentsType, resultType));
        }

        /// <summary>
        /// Registers each listed type with the same result type; null or empty input adds nothing.
        /// </summary>
        public void AddResultCapabilities(Array argumentsTypes, EvaluatedType resultType)
        {
            if (argumentsTypes != null && argumentsTypes.Length != 0)
            {
                foreach (EvaluatedType argType in argumentsTypes)
                {
                    if (this.resultCapabilities[argType] == null)
                        this.resultCapabilities.Add(argType, new OperationResult(argType, resultType));
                }
            }
        }

        /// <summary>
        /// An argument of an unregistered type makes the result None, except Variant, which may
        /// stay unregistered and fits beside any type. Non-Variant arguments must all be the same
        /// type, else None, and the result comes from that type's capability. Example: with X
        /// registered and Variant not, [Variant, X] gives X's result, while [X, Y] for two
        /// different registered types gives None.
        /// </summary>
        public EvaluatedType GetResultFromArguments(Array argumentsTypes)
        {
            EvaluatedType result = EvaluatedType.None;
            if ((argumentsTypes == null) || (argumentsTypes.Length == 0))
            {
                return result;
            }

            EvaluatedType lastArgTypeFound = EvaluatedType.None;
            foreach (EvaluatedType argType in argumentsTypes)
            {
                OperationResult found = this.resultCapabilities[argType] as OperationResult;
                if (found == null)
                {
                    if (argType == EvaluatedType.Variant)
                    {
                        // Variant is recorded only when nothing came before, so a later concrete
                        // type can take over.
                        lastArgTypeFound = (lastArgTypeFound == EvaluatedType.None) ? argType : lastArgTypeFound;
                        continue;
                    }
                    return EvaluatedType.None;
                }

                if (lastArgTypeFound != EvaluatedType.None && lastArgTypeFound != argType)
                {
                    if (argType == EvaluatedType.Variant || lastArgTypeFound == EvaluatedType.Variant)
                    {
                        if (lastArgTypeFound == EvaluatedType.Variant)
                        {
                            lastArgTypeFound = argType;
                            result = found.ResultType;
                        }
                        continue;
                    }
                    return EvaluatedType.None;
                }
                lastArgTypeFound = argType;
                result = found.ResultType;
            }
            // When only Variant was seen or no result was set, the capabilities decide: if every
            // registered result type is the same, that type is returned, otherwise Variant. With
            // no capabilities the computed result stays.
            if (result == EvaluatedType.None || lastArgTypeFound == EvaluatedType.Variant)
            {   
                if (this.resultCapabilities.Count != 0)
                {
                    lastArgTypeFound = EvaluatedType.None;
                    result = EvaluatedType.Variant;
                    foreach (OperationResult operationCap in this.resultCapabilities.Values)
                    {
                        if (lastArgTypeFound != EvaluatedType.None && lastArgTypeFound != operationCap.ResultType)
                        {
                            return result;
                        }
                        lastArgTypeFound = operationCap.ResultType;
                    }
                    result = lastArgTypeFound;
                }
            }
            return result;
        }
       
        /// <summary>
        /// Both arity bounds default to 2.
        /// </summary>
        public int MinArgumentsCount
        {
            get
            {
                return this.minArgumentsCount;
            }
            set
            {
                this.minArgumentsCount = value;
            }
        }      

        public int MaxArgumentsCount
        {
            get
            {
                return this.maxArgumentsCount;
            }
            set
            {
                this.maxArgumentsCount = value;
            }
        }

        public bool DualSupport
        {
            get
            {
                return this.dualSupport;
            }
            set
            {
                this.dualSupport = value;
            }
        }

        public bool IsUnary
        {
            get
            {
                // A dual-support operator counts as unary whatever its precedence.
                return (this.precedence == PrecedenceType.Unary) || (this.dualSupport == true);
            }
        }

        public PrecedenceType Precedence
        {
            get
            {
                return this.precedence;
            }
            set
            {
                this.precedence = value;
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

        public object Type
        {
            get
            {
                return this.operatorType;
            }
        }

        public OperatorType OperatorType
        {
            get
            {
                return this.operatorType;
            }
        }

        public string Tag
        {
            get
            {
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
        /// Special sorts after the other groups; any other category gets -1.
        /// </summary>
        public int GroupIndex
        {
            get
            {
                int index = 0;
                switch (this.operatorType)
                {
                    case OperatorType.Math:
                        index = 1;
                        break;
                    case OperatorType.Compare:
                        index = 2;
                        break;
                    case OperatorType.Logical:
                        index = 3;
                        break;
                    case OperatorType.Special:
                        index = 4;
                        break;
                    default:
                        index = -1;
                        break;
                }
                return index;
            }
        }

        public string GroupName
        {
            get
            {
                // Special and any unlisted category share the localized Other name.
                string groupname = "";
                switch (this.operatorType)
                {
                    case OperatorType.Math:
                        groupname = LocalizedStrings.GetString("MathOperators");
                        break;
                    case OperatorType.Compare:
                        groupname = LocalizedStrings.GetString("ComparisonOperators");
                        break;
                    case OperatorType.Logical:
                        groupname = LocalizedStrings.GetString("LogicalOperators");
                        break;
                    default:
                        groupname = LocalizedStrings.GetString("Other");
                        break;
                }
                return groupname;
            }
        }

        public string ResourceName
        {
            get
            {
                // Categories without their own case, including Special, keep the range selection
                // key. NOT is matched by a case-sensitive compare on Name, and spatial distance
                // operators use the lower-cased internal name.
                string name = "eb_range_selection";
                switch (this.operatorType)
                {
                    case OperatorType.Math:
                        name = "eb_operator_math";
                        break;
                    case OperatorType.Compare:
                        name = "eb_operator_comparison";
                        break;
                    case OperatorType.Logical:
                        if (string.Compare(this.name, "NOT") == 0)
                        {
                            name = "eb_operator_logicalnot";
                        }
                        else
                        {
                            name = "eb_operator_logical";
                        }
                        break;
                    case OperatorType.TimeStamp:
                        name = "eb_operator_timestamp";
                        break;
                    case OperatorType.SpatialDistance:
                        name = "eb_operator_" + this.internalName.ToLower();
                        break;

                }
                return name;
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

        public IComparer Comparer 
        { 
            get
            {
                // A new DescriptorIndexComparer on each read, where FunctionDefinitionHolder
                // returns a DescriptorNameComparer.
                return new DescriptorIndexComparer(); 
            }
        }

        private PrecedenceType precedence;
        private bool dualSupport;
        private string name;
        private string description = "";
        private OperatorType operatorType;
        private string tag;
        private string text;
        private int index;
        /// <summary>
        /// Maps an argument type to its OperationResult, one entry per type.
        /// </summary>
        private Hashtable resultCapabilities = new Hashtable();
        private int minArgumentsCount = 2;
        private int maxArgumentsCount = 2;
        /// <summary>
        /// Empty until set; TooltipCode and the spatial distance resource key depend on it.
        /// </summary>
        private string internalName = "";
    }
}
