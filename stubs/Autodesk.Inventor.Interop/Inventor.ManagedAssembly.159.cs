// Stands in for the parametric CAD host's COM API (namespace Inventor): what the rules'
// ThisAssembly and ThisDrawing objects (components, patterns, constraints, the content center;
// sheets, views, notes, balloons, centre marks) call. Plain declarations; the host implements
// them.
using System.Collections;

namespace Inventor
{
    /// <summary>
    /// The members take the default values 0, 1 and 2 here, unlike the host's type library, which
    /// gives them larger values of its own. Code that casts them to integers, or stores them as
    /// numbers, sees other values here than against the host.
    /// </summary>
    public enum AngleConstraintSolutionTypeEnum
    {
        kDirectedSolution,
        kUndirectedSolution,
        kReferenceVectorSolution,
    }

    public enum MateConstraintSolutionTypeEnum
    {
        kNoSolutionType,
        kOpposedSolutionType,
        kAlignedSolutionType,
    }

    /// <summary>
    /// As with the angle solution types, the values 0, 1 and 2 here differ from the host's own
    /// numbering of these members.
    /// </summary>
    public enum InferredTypeEnum
    {
        kNoInference,
        kInferredLine,
        kInferredPoint,
    }

    public partial interface UnitVector2d { }
    public partial interface ContentTableRow { }
    public partial interface ContentTableColumn { }
    public partial interface Balloon { }
    public partial interface Balloons : IEnumerable { }
    public partial interface BalloonStyle { }
    public partial interface CentermarkStyle { }
    public partial interface HoleThreadNote : DrawingNote { }
    public partial interface HoleThreadNotes : IEnumerable { }
    public partial interface LeaderNotes : IEnumerable { }
    public partial interface GeneralNote : DrawingNote { }
    public partial interface GeneralNotes : IEnumerable { }
    public partial interface DrawingNotes : IEnumerable { }
    public partial interface DrawingDimensions { }
    public partial interface GeneralDimensions : IEnumerable { }

    /// <summary>
    /// The members are numbered 0, 1 and 2 here, while the host gives its parts-list levels larger
    /// values of its own.
    /// </summary>
    public enum PartsListLevelEnum
    {
        kStructured,
        kStructuredAllLevels,
        kPartsOnly,
    }

    public enum NumberingSchemeEnum
    {
        kNumericNumbering,
        kAlphaNumbering,
    }

    public partial interface InventorServerObject
    {
        ContentCenter ContentCenter { get; }
    }

    public partial interface ContentFamily
    {
        string DisplayName { get; }
        ContentTableRows TableRows { get; }
        string GetMemberFileName(ContentTableRow Row, bool Custom = false, object Options = null);
    }

    public partial interface ContentTableRows : IEnumerable { }

    public partial interface ContentTableRow
    {
        ContentFamily Parent { get; }
        string GetCellValue(object Column);
    }

    public partial interface Document
    {
        void Close(bool SkipSave = false);
    }

    public partial interface DrawingDocument
    {
        BorderDefinitions BorderDefinitions { get; }
        TitleBlockDefinitions TitleBlockDefinitions { get; }
    }

    public partial interface BorderDefinitions : IEnumerable { }
    public partial interface TitleBlockDefinitions : IEnumerable { }

    public partial interface BorderDefinition
    {
        string Name { get; }
    }

    public partial interface TitleBlockDefinition
    {
        string Name { get; }
    }

    public partial interface Border
    {
        string Name { get; }
        void Delete();
    }

    public partial interface TitleBlock
    {
        string Name { get; }
        void Delete();
    }

    /// <summary>
    /// The sheet sizes are numbered from 0 here, unlike the host, whose sizes carry larger values
    /// of their own. A size saved as a number therefore does not carry over between this stub and
    /// the host.
    /// </summary>
    public enum DrawingSheetSizeEnum
    {
        kCustomDrawingSheetSize,
        kADrawingSheetSize,
        kBDrawingSheetSize,
        kCDrawingSheetSize,
        kDDrawingSheetSize,
        kEDrawingSheetSize,
        kA0DrawingSheetSize,
        kA1DrawingSheetSize,
        kA2DrawingSheetSize,
        kA3DrawingSheetSize,
        kA4DrawingSheetSize,
    }

    public partial interface Sheet
    {
        DrawingSheetSizeEnum Size { get; }
        double Height { get; }
        double Width { get; }
        Border Border { get; }
        TitleBlock TitleBlock { get; }
        void ChangeSize(DrawingSheetSizeEnum DrawingSheetSize, double Height = 0, double Width = 0, bool MoveBorderItems = true);
        Border AddBorder(object BorderDefinition, object PromptStrings = null);
        TitleBlock AddTitleBlock(object TitleBlockDefinition, object TitleBlockLocation = null, object PromptStrings = null);
    }

    public partial interface DrawingView
    {
        string ScaleString { get; set; }
        Point2d Center { get; set; }
    }

    public partial interface AssemblyComponentDefinition
    {
        object FactoryDocument { get; }
    }

    public partial interface ObjectsEnumerator : IEnumerable
    {
        int Count { get; }
        object this[int Index] { get; }
    }

    public partial interface ComponentOccurrence
    {
        void GetDegreesOfFreedom(out int TranslationDegreesCount, out ObjectsEnumerator TranslationDegreesVectors, out int RotationDegreesCount, out ObjectsEnumerator RotationDegreesVectors, out Point DOFCenter);
        Asset Appearance { get; set; }
        bool Grounded { get; set; }
        bool Visible { get; set; }
        void Replace(string FileName, bool ReplaceAll);
        string ActiveModelState { get; set; }
        FileDescriptor ReferencedFileDescriptor { get; }
        Matrix Transformation { get; set; }
        bool IsPatternElement { get; }
        OccurrencePatternElement PatternElement { get; }
    }

    public partial interface OccurrencePattern
    {
        bool IsPatternElement { get; }
        OccurrencePatternElement PatternElement { get; }
    }

    public partial interface OccurrencePatternElement
    {
        OccurrencePattern Parent { get; }
    }

    public partial interface FileDescriptor
    {
        string FullFileName { get; }
    }

    public partial interface iMateResult
    {
        AssemblyConstraintsEnumerator Constraints { get; }
        bool Suppressed { get; set; }
        void GetInputs(out iMateDefinition iMateDefinitionOne, out object EntityTwo);
    }

    public partial interface iMateResults
    {
        iMateResult AddByTwoiMates(iMateDefinition iMateDefinitionOne, iMateDefinition iMateDefinitionTwo);
        iMateResult AddByiMateAndEntity(iMateDefinition iMateDefinition, object Entity, object BiasPoint = null, bool Reversed = false);
    }

    public partial interface iMateDefinition
    {
        string Identifier { get; }
        ObjectTypeEnum Type { get; }
    }

    public partial interface FileManager
    {
        string GetLevelOfDetailName(string FullDocumentName);
    }

    public partial interface InventorServerObject
    {
        FileManager FileManager { get; }
        AssemblyOptions AssemblyOptions { get; }
    }

    public partial interface AssemblyOptions
    {
        bool DeferUpdate { get; set; }
    }

    /// <summary>The host's indexed property ItemByName of the occurrences: an occurrence by name.</summary>
    public partial interface ComponentOccurrencesByName
    {
        ComponentOccurrence this[string Name] { get; }
    }

    public partial interface ComponentOccurrences
    {
        ComponentOccurrence this[int Index] { get; }
        ComponentOccurrencesByName ItemByName { get; }
        ComponentOccurrence Add(string FullDocumentName, Matrix Position);
        ComponentOccurrence AddByComponentDefinition(ComponentDefinition CompDef, Matrix Position);
    }

    public partial interface DesignProjectManager
    {
        string ResolveFile(string SourcePath, string FileName);
    }

    public partial interface DesignProject
    {
        ProjectPaths WorkgroupPaths { get; }
        bool UsingUniqueFileNames { get; }
    }

    public partial interface ContentCenter
    {
        string Language { get; set; }
    }

    public enum MemberManagerErrorsEnum
    {
        kMemberManagerErrorNone,
        kFailedToCreateMember,
    }

    public enum ContentMemberRefreshEnum
    {
        kUseDefaultRefreshSetting,
        kRefreshOutOfDateParts,
        kDontRefreshOutOfDateParts,
    }

    public partial interface ContentFamily
    {
        string CreateMember(object Row, out MemberManagerErrorsEnum ErrorType, out string ErrorMessage, ContentMemberRefreshEnum Refresh = ContentMemberRefreshEnum.kUseDefaultRefreshSetting, bool CustomInput = false, string CustomFileName = "", object Options = null);
        ContentTableColumns TableColumns { get; }
    }

    public partial interface ContentTableColumns : IEnumerable
    {
        int Count { get; }
        ContentTableColumn this[object Index] { get; }
    }

    public partial interface ContentTableRow : IEnumerable
    {
    }

    public partial interface ContentTableCell
    {
        string Column { get; }
        string Value { get; }
    }

    public enum PartitionColumnDataTypeEnum
    {
        kStringDataType,
        kBooleanDataType,
        kFileNameColumn,
        kParameterColumn,
    }

    public partial interface ContentTableColumn
    {
        bool IsInvProperty { get; }
        PartitionColumnDataTypeEnum DataType { get; }
        bool IsCustom { get; }
        string InternalName { get; }
        bool HasPropertyMap { get; }
        void GetPropertyMap(out string PropertySetName, out string PropertyIdentifier);
    }

    public partial interface iPartMember
    {
        string Name { get; }
        iPartFactory ParentFactory { get; }
    }

    public partial interface iPartFactory
    {
        object Parent { get; }
    }

    public partial interface Matrix
    {
        bool IsEqualTo(Matrix Matrix, double Tolerance = 0);
    }

    public partial interface AssemblyDocument
    {
        bool RequiresUpdate { get; }
    }

    public partial interface CircularOccurrencePattern : OccurrencePattern { }
    public partial interface RectangularOccurrencePattern : OccurrencePattern { }
    public partial interface FeatureBasedOccurrencePattern : OccurrencePattern { }

    public partial interface OccurrencePatterns
    {
        CircularOccurrencePattern AddCircularPattern(ObjectCollection ParentComponents, object AxisEntity, bool AxisEntityNaturalDirection, object AngleOffset, object Count);
        RectangularOccurrencePattern AddRectangularPattern(ObjectCollection ParentComponents, object ColumnEntity, bool ColumnEntityNaturalDirection, object ColumnOffset, object ColumnCount, object RowEntity = null, bool RowEntityNaturalDirection = true, object RowOffset = null, object RowCount = null);
        FeatureBasedOccurrencePattern AddFeatureBasedPattern(ObjectCollection ParentComponents, PartFeature Feature);
    }

    public partial interface ObjectCollection
    {
        void Add(object Item);
    }

    public partial interface WorkPlane { bool Visible { get; set; } }
    public partial interface WorkAxis { bool Visible { get; set; } }
    public partial interface WorkPoint { bool Visible { get; set; } }
    public partial interface StandardThreadInfo { bool Metric { get; } }
    public partial interface TaperedThreadInfo { bool Metric { get; } }

    public partial interface HoleTapInfo
    {
        bool Internal { get; }
        bool Metric { get; }
    }

    public partial interface Property
    {
        PropertySet Parent { get; }
    }

    public partial interface PropertySet
    {
        Property get_ItemByPropId(int PropId);
    }

    public partial interface Documents
    {
        Document get_ItemByName(string FullDocumentName);
    }

    public partial interface Document
    {
        bool Dirty { get; set; }
        void Save();
    }

    public partial interface FlushConstraint : AssemblyConstraint { }

    public partial interface AssemblyConstraint
    {
        object EntityOne { get; }
        object EntityTwo { get; }
        bool IsDefaultName { get; }
        iMateResult iMateResult { get; }
    }

    public partial interface AttributeSets
    {
        bool ParentAvailable(out object Parent, out object Context);
    }

    public partial interface AngleConstraint : AssemblyConstraint
    {
        bool DirectionTwoReversed { get; }
        object ReferenceVectorEntity { get; }
        AngleConstraintSolutionTypeEnum SolutionType { get; }
    }

    public partial interface InsertConstraint : AssemblyConstraint
    {
        bool AxesOpposed { get; }
        bool LockRotation { get; }
    }

    public partial interface MateConstraint : AssemblyConstraint
    {
        MateConstraintSolutionTypeEnum SolutionType { get; }
        InferredTypeEnum EntityOneInferredType { get; }
        InferredTypeEnum EntityTwoInferredType { get; }
    }

    public partial interface TangentConstraint : AssemblyConstraint
    {
        bool InsideTangency { get; }
    }

    public partial interface RotateRotateConstraint : AssemblyConstraint { }
    public partial interface RotateTranslateConstraint : AssemblyConstraint { }
    public partial interface AssemblySymmetryConstraint : AssemblyConstraint { }
    public partial interface TransitionalConstraint : AssemblyConstraint { }

    public partial interface AssemblyConstraints
    {
        AngleConstraint AddAngleConstraint(object EntityOne, object EntityTwo, object Angle, AngleConstraintSolutionTypeEnum SolutionType = AngleConstraintSolutionTypeEnum.kDirectedSolution, object ReferenceVectorEntity = null, object BiasPointOne = null, object BiasPointTwo = null);
        FlushConstraint AddFlushConstraint(object EntityOne, object EntityTwo, object Offset = null, object BiasPointOne = null, object BiasPointTwo = null);
        InsertConstraint AddInsertConstraint2(object EntityOne, object EntityTwo, bool AxesOpposed, object Distance, bool LockRotation = false, object BiasPointOne = null, object BiasPointTwo = null);
        MateConstraint AddMateConstraint2(object EntityOne, object EntityTwo, object Offset, InferredTypeEnum EntityOneInferredType, InferredTypeEnum EntityTwoInferredType, MateConstraintSolutionTypeEnum SolutionType, object BiasPointOne = null, object BiasPointTwo = null);
        RotateRotateConstraint AddRotateRotateConstraint(object EntityOne, object EntityTwo, object Ratio, bool ForwardDirection = true, object BiasPointOne = null, object BiasPointTwo = null);
        RotateTranslateConstraint AddRotateTranslateConstraint(object EntityOne, object EntityTwo, object Ratio, bool ForwardDirection = true, object BiasPointOne = null, object BiasPointTwo = null);
        AssemblySymmetryConstraint AddSymmetryConstraint(object EntityOne, object EntityTwo, object SymmetryPlane, InferredTypeEnum EntityOneInferredType = InferredTypeEnum.kNoInference, InferredTypeEnum EntityTwoInferredType = InferredTypeEnum.kNoInference, bool NormalsOpposed = false);
        TangentConstraint AddTangentConstraint(object EntityOne, object EntityTwo, bool InsideTangency, object Offset = null, object BiasPointOne = null, object BiasPointTwo = null);
        TransitionalConstraint AddTransitionalConstraint(Face FaceOne, Face FaceTwo, object BiasPointOne = null, object BiasPointTwo = null);
    }

    public partial interface Balloons
    {
        Balloon Add(ObjectCollection LeaderPoints, object VirtualComponent = null, PartsListLevelEnum Level = PartsListLevelEnum.kPartsOnly, object NumberingScheme = null, BalloonStyle BalloonStyle = null, Layer Layer = null);
    }

    public partial interface Centerlines
    {
        Centerline Add(ObjectCollection CenterEntities, CentermarkStyle CentermarkStyle = null, Layer Layer = null, bool Closed = false);
        Centerline AddBisector(GeometryIntent EntityOne, GeometryIntent EntityTwo, CentermarkStyle CentermarkStyle = null, Layer Layer = null);
        Centerline AddCenteredPattern(GeometryIntent PatternCenter, ObjectCollection CenterEntities, CentermarkStyle CentermarkStyle = null, Layer Layer = null, bool Closed = false);
    }

    public partial interface Centerline
    {
        bool Attached { get; }
        CentermarkStyle Style { get; set; }
        Layer Layer { get; set; }
    }

    public partial interface Centermarks
    {
        Centermark Add(GeometryIntent Intent, bool ExtensionLinesVisible = true, bool AtPunchCenter = false, CentermarkStyle CentermarkStyle = null, Layer Layer = null);
        Centermark AddByCenterOfGravity(DrawingView DrawingView, CentermarkStyle CentermarkStyle = null, Layer Layer = null);
    }

    public partial interface Centermark
    {
        bool Attached { get; }
        CentermarkStyle Style { get; set; }
        Layer Layer { get; set; }
        bool ExtensionLinesVisible { get; set; }
    }

    public partial interface ObjectDefaultsStyle
    {
        CentermarkStyle CentermarkStyle { get; }
        Layer CentermarkLayer { get; }
        DimensionStyle LeaderTextStyle { get; }
    }

    public partial interface DrawingDimensions
    {
        GeneralDimensions GeneralDimensions { get; }
    }

    public partial interface DrawingNotes
    {
        GeneralNotes GeneralNotes { get; }
        LeaderNotes LeaderNotes { get; }
        HoleThreadNotes HoleThreadNotes { get; }
    }

    public partial interface DrawingCurve
    {
        Point2d MidPoint { get; }
        CurveTypeEnum CurveType { get; }
        Point2d StartPoint { get; }
        Point2d EndPoint { get; }
    }

    public partial interface Point2d
    {
        Vector2d VectorTo(Point2d ToPoint);
    }

    public partial interface Vector2d
    {
        double X { get; }
        double Y { get; }
        void Normalize();
        void ScaleBy(double Scale);
    }

    public partial interface UnitVector2d
    {
        double X { get; }
        double Y { get; }
    }

    public partial interface TransientGeometry
    {
        Vector2d CreateVector2d(double XCoord = 0, double YCoord = 0);
        UnitVector2d CreateUnitVector2d(double XCoord = 1, double YCoord = 0);
    }

    public partial interface HoleThreadNotes
    {
        HoleThreadNote Add(Point2d PositionPoint, object Edge, bool LinearDiameterType = false, object DimensionStyle = null);
    }

    public partial interface LeaderNotes
    {
        LeaderNote Add(ObjectCollection LeaderPoints, string FormattedText, object DimensionStyle = null);
    }

    public partial interface LeaderNote
    {
        string FormattedText { get; set; }
        Leader Leader { get; }
        object DimensionStyle { get; set; }
    }

    public partial interface Leader
    {
        LeaderNodesEnumerator AllNodes { get; }
    }

    public partial interface LeaderNodesEnumerator : IEnumerable
    {
        int Count { get; }
    }

    public partial interface LeaderNode
    {
        GeometryIntent AttachedEntity { get; }
        Point2d Position { get; }
    }

    public partial interface Sheet
    {
        DrawingNotes DrawingNotes { get; }
        DrawingDimensions DrawingDimensions { get; }
        Balloons Balloons { get; }
    }

    public partial interface Sheets
    {
        int Count { get; }
        Sheet this[object Index] { get; }
    }

    public partial interface AssemblyConstraintsEnumerator
    {
        int Count { get; }
    }

    public partial interface iMateResults
    {
        iMateResult this[object Index] { get; }
    }

    public partial interface ThreadFeatures
    {
        ThreadFeature this[object Index] { get; }
    }

    public partial interface HoleFeatures
    {
        HoleFeature this[object Index] { get; }
    }

    public partial interface DimensionStylesEnumerator : IEnumerable
    {
        DimensionStyle this[object Index] { get; }
    }

    public partial interface FileManager
    {
        string[] GetModelStates(string FullFileName);
        string GetModelStateName(string FullDocumentName);
        string GetFullFileName(string FullDocumentName);
    }

    public partial interface CircularOccurrencePattern
    {
        ObjectCollection ParentComponents { get; set; }
        object AxisEntity { get; set; }
        bool AxisEntityNaturalDirection { get; set; }
        bool LockRotation { get; set; }
        Parameter ElementCount { get; }
        Parameter AngleOffset { get; }
    }

    public partial interface RectangularOccurrencePattern
    {
        ObjectCollection ParentComponents { get; set; }
        object ColumnEntity { get; set; }
        bool ColumnEntityNaturalDirection { get; set; }
        Parameter ColumnCount { get; }
        Parameter ColumnOffset { get; }
        object RowEntity { get; set; }
        bool RowEntityNaturalDirection { get; set; }
        Parameter RowCount { get; }
        Parameter RowOffset { get; }
    }

    public partial interface FeatureBasedOccurrencePattern
    {
        ObjectCollection ParentComponents { get; set; }
        object FeaturePattern { get; set; }
    }

    public partial interface RotateRotateConstraint
    {
        bool ForwardDirection { get; }
        Parameter Ratio { get; }
    }

    public partial interface RotateTranslateConstraint
    {
        bool ForwardDirection { get; }
        Parameter Ratio { get; }
    }

    public partial interface AssemblySymmetryConstraint
    {
        object SymmetryPlane { get; }
        bool NormalsOpposed { get; }
        InferredTypeEnum EntityOneInferredType { get; }
        InferredTypeEnum EntityTwoInferredType { get; }
    }
}
