// Stands in for the parametric CAD host's COM API (namespace Inventor): model parameters,
// expression lists, parameter tables, units, and the document, application and error-manager
// members that parameter and document code calls. Plain interfaces implemented by the host
// program.
namespace Inventor
{
    public partial interface Parameter
    {
        string Name { get; set; }
        string Expression { get; set; }
        object Value { get; set; }
        string Units { get; set; }
        bool IsKey { get; set; }
        object Parent { get; }
        HealthStatusEnum HealthStatus { get; }
        ParameterTypeEnum ParameterType { get; }
        int Precision { get; set; }
        ExpressionList ExpressionList { get; }
        ObjectCollection DrivenBy { get; }
        void GetReferenceKey(ref byte[] ReferenceKey, int KeyContext = 0);
        string Comment { get; set; }
        string ToleranceInfo { get; set; }
    }

    public partial interface UserParameter : Parameter
    {
    }

    public partial interface UserParameters
    {
        UserParameter AddByExpression(string Name, string Expression, object UnitsSpecifier);
        UserParameter AddByValue(string Name, object Value, object UnitsSpecifier);
    }

    public partial interface ComponentOccurrence
    {
        string Name { get; set; }
    }

    public partial interface Sheet
    {
        string Name { get; set; }
    }

    public partial interface AssemblyConstraint
    {
        string Name { get; set; }
    }

    public partial interface AssemblyComponentDefinition
    {
    }
}

namespace Inventor
{
    /// <summary>
    /// These members take the implicit values 0 to 4 here, not the host's fixed health codes, so
    /// only comparisons by member name match the host.
    /// </summary>
    public enum HealthStatusEnum
    {
        kUpToDateHealth,
        kOutOfDateHealth,
        kInErrorHealth,
        kUnknownHealth,
        kNoFormulaPresent,
    }

    public enum ParameterTypeEnum
    {
        kModelParameter,
        kReferenceParameter,
        kUserParameter,
        kTableParameter,
        kDerivedParameter,
        kFinishParameter,
        kMissingDataType,
    }

    public partial interface ExpressionList
    {
        void ClearAll();
        void SetExpressionList(ref string[] ExpressionList, bool ChangeExpression = true, int DefaultIndex = 1);
        string[] GetExpressionList();
        int Count { get; }
    }

    public partial interface ParameterTable
    {
        ParametersEnumerator TableParameters { get; }
        string FileName { get; }
    }

    public partial interface Parameters
    {
        object GetValueFromExpression(string Expression, object UnitsSpecifier);
        UserParameters UserParameters { get; }
    }

    public partial interface UnitsOfMeasure
    {
        UnitsTypeEnum LengthUnits { get; set; }
        UnitsTypeEnum AngleUnits { get; set; }
        UnitsTypeEnum MassUnits { get; set; }
        UnitsTypeEnum TimeUnits { get; set; }
        double ConvertUnits(double Value, object InputUnits, object OutputUnits);
        string GetDatabaseUnitsFromExpression(string Expression, object UnitsSpecifier);
        UnitsTypeEnum GetTypeFromString(string UnitsString);
        string GetStringFromType(UnitsTypeEnum UnitsType);
        bool CompatibleUnits(string ExpressionOne, object UnitsSpecifierOne, string ExpressionTwo, object UnitsSpecifierTwo);
    }

    public partial interface _Document
    {
        UnitsOfMeasure UnitsOfMeasure { get; }
        string FullDocumentName { get; }
        void Update();
        bool Update2(bool AcceptErrorsAndContinue = false);
        void ReleaseReference();
    }

    public partial interface Documents
    {
        Document Open(string FullDocumentName, bool OpenVisible = true);
    }

    public partial interface DocumentDescriptor
    {
        string FullDocumentName { get; }
        string DisplayName { get; }
    }

    public partial interface Application
    {
        Document ActiveEditDocument { get; }
        bool Visible { get; set; }
        View ActiveView { get; }
        bool SilentOperation { get; set; }
    }

    public partial interface View
    {
        void Update();
    }

    public partial interface ErrorManager
    {
        ButtonTypeEnum Show(string Title, bool AllowContinue, bool AllowEdit);
    }

    public enum ButtonTypeEnum
    {
        kContinueButton,
        kCancelButton,
        kEditButton,
    }

    public partial interface PartDocument
    {
        bool SketchActive { get; }
    }

    public partial interface DrawingDocument
    {
        bool IsInventorDWG { get; }
    }

    public partial interface PartComponentDefinition
    {
        MassProperties MassProperties { get; }
        bool RolledBackForEdit { get; }
        bool IsiPartFactory { get; }
        bool IsiPartMember { get; }
        bool IsContentMember { get; }
    }

    public partial interface AssemblyComponentDefinition
    {
        MassProperties MassProperties { get; }
    }

    public partial interface PartFeatures
    {
        PartFeature this[object Index] { get; }
    }

    public partial interface Features
    {
        PartFeature this[object Index] { get; }
        HoleFeatures HoleFeatures { get; }
        ThreadFeatures ThreadFeatures { get; }
    }

    /// <summary>
    /// Marks the host's proxy objects of geometry in assemblies.
    /// </summary>
    public partial interface IRxGeometryProxy
    {
    }
}
