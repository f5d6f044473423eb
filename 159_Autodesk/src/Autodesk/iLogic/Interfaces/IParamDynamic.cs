using System.Collections;
using Inventor;

namespace Autodesk.iLogic.Interfaces
{
    /// <summary>
    /// Parameter in rule code: reads and sets parameter values by "doc.param" name or by component
    /// or document plus parameter name.
    /// </summary>
    public interface IParamDynamic
    {
        /// <summary>
        /// The default property rule code uses: Parameter("d0") = 5.
        /// </summary>
        object this[string docAndParamName] { get; set; }
        object this[object compoOrDocName, string paramName] { get; set; }
        object get_Value(string docAndParamName);
        void set_Value(string docAndParamName, object Value);
        object get_Value(object componentOrDocName, string paramName);
        void set_Value(object componentOrDocName, string paramName, object Value);
        DoubleForEquals get_ValueForEquals(string docAndParamName);
        DoubleForEquals get_ValueForEquals(object compoOrDocName, string paramname);
        Parameter get_Param(string docAndParamName);
        Parameter get_Param(object compoOrDocName, string paramname);
        IParameterData get_Data(string docAndParamName);
        IParameterData get_Data(object compoOrDocName, string paramName);
        iLogicParameter get_iLogicParam(object compoOrDocName, string paramname);
        iLogicParameter get_iLogicParam(string docAndParamName);
        bool Quiet { get; set; }
        bool UpdateAfterChange { get; set; }
        MemberEditScopeEnum MemberEditScope { set; }
    }

    /// <summary>
    /// MultiValue in rule code: the value lists of multi-value parameters.
    /// </summary>
    public interface IMultiValueParam
    {
        object FindValue(ICollection valList, string operatorStr, object valA, double allowance);
        IList get_List(string docAndParamName);
        void set_List(string docAndParamName, IList value);
        void SetList(string paramName, params object[] args);
        IList get_List(object compoOrDocName, string paramName);
        void set_List(object compoOrDocName, string paramName, IList value);
        IList get_ListInComponent(object compoName, string paramName);
        void set_ListInComponent(object compoName, string paramName, IList value);
        IList get_ListInCompo(object compoName, string paramName);
        void set_ListInCompo(object compoName, string paramName, IList value);
        void SetListInComponent(object compoName, string paramName, params object[] args);
        void SetListInCompo(object compoName, string paramName, params object[] args);
        bool Quiet { get; set; }
        bool UpdateAfterChange { get; set; }
        void SetValueOptions(bool doSetValue, int defaultIndex, string numericCompare);
    }

    /// <summary>
    /// What a rule reads about one parameter at once (Parameter.Data in rule code).
    /// </summary>
    public interface IParameterData
    {
        string Name { get; }
        string Expression { get; }
        string Units { get; }
        object Value { get; }
    }

    /// <summary>
    /// A parameter handed to programs that drive rules from outside.
    /// </summary>
    public interface iLogicParameter
    {
        object Value { get; }
    }
}
