namespace Autodesk.Map.IM.Data.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Autodesk.Map.IM.ResXFileCodeGenerator.IMSimpleResXFileCodeGenerator", "1.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources() {
        }

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        [JetBrains.Annotations.NotNullAttribute]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Autodesk.Map.IM.Data.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        [JetBrains.Annotations.CanBeNullAttribute]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string AdminUser {
            get {
                return ResourceManager.GetString("AdminUser", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ApplicationNewerThanIndustryModel {
            get {
                return ResourceManager.GetString("ApplicationNewerThanIndustryModel", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ApplicationNewerThanIndustryModelUpdateAdvice {
            get {
                return ResourceManager.GetString("ApplicationNewerThanIndustryModelUpdateAdvice", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ApplicationNewerThanSystemDataModel {
            get {
                return ResourceManager.GetString("ApplicationNewerThanSystemDataModel", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ApplicationNewerThanSystemDataModelUpdateAdvice {
            get {
                return ResourceManager.GetString("ApplicationNewerThanSystemDataModelUpdateAdvice", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ApplicationTooOldToConnectToIndustryModelFallbackText {
            get {
                return ResourceManager.GetString("ApplicationTooOldToConnectToIndustryModelFallbackText", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ApplicationTooOldToConnectToSystemUserFallbackText {
            get {
                return ResourceManager.GetString("ApplicationTooOldToConnectToSystemUserFallbackText", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string AsSysDba {
            get {
                return ResourceManager.GetString("AsSysDba", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string AttributeCaptionAccuracyHeight {
            get {
                return ResourceManager.GetString("AttributeCaptionAccuracyHeight", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string AttributeCaptionAccuracyPosition {
            get {
                return ResourceManager.GetString("AttributeCaptionAccuracyPosition", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string AttributeCaptionHeightReliable {
            get {
                return ResourceManager.GetString("AttributeCaptionHeightReliable", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string AttributeCaptionPointNumber {
            get {
                return ResourceManager.GetString("AttributeCaptionPointNumber", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string AttributeCaptionPositionReliable {
            get {
                return ResourceManager.GetString("AttributeCaptionPositionReliable", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string AttributeCaptionReliabilityHeight {
            get {
                return ResourceManager.GetString("AttributeCaptionReliabilityHeight", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string AttributeCaptionReliabilityPosition {
            get {
                return ResourceManager.GetString("AttributeCaptionReliabilityPosition", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string AttributeDescriptionAccuracyHeight {
            get {
                return ResourceManager.GetString("AttributeDescriptionAccuracyHeight", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string AttributeDescriptionAccuracyPosition {
            get {
                return ResourceManager.GetString("AttributeDescriptionAccuracyPosition", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string AttributeDescriptionHeightReliable {
            get {
                return ResourceManager.GetString("AttributeDescriptionHeightReliable", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string AttributeDescriptionPointNumber {
            get {
                return ResourceManager.GetString("AttributeDescriptionPointNumber", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string AttributeDescriptionPositionReliable {
            get {
                return ResourceManager.GetString("AttributeDescriptionPositionReliable", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string AttributeDescriptionReliabilityHeight {
            get {
                return ResourceManager.GetString("AttributeDescriptionReliabilityHeight", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string AttributeDescriptionReliabilityPosition {
            get {
                return ResourceManager.GetString("AttributeDescriptionReliabilityPosition", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string AttributeMustBeUnique {
            get {
                return ResourceManager.GetString("AttributeMustBeUnique", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string AttributeMustNotBeNull {
            get {
                return ResourceManager.GetString("AttributeMustNotBeNull", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string BytesUnit {
            get {
                return ResourceManager.GetString("BytesUnit", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string CanNotSplitAtStartOrEnd {
            get {
                return ResourceManager.GetString("CanNotSplitAtStartOrEnd", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string CanNotUpdateGuestUser {
            get {
                return ResourceManager.GetString("CanNotUpdateGuestUser", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string CantTemporarySwitchJobBecauseNotInDB {
            get {
                return ResourceManager.GetString("CantTemporarySwitchJobBecauseNotInDB", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string CantTemporarySwitchJobBecauseOtherPlugInPreventsIt {
            get {
                return ResourceManager.GetString("CantTemporarySwitchJobBecauseOtherPlugInPreventsIt", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string CaptionSingleSegmentCompound {
            get {
                return ResourceManager.GetString("CaptionSingleSegmentCompound", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ChangingSelectedJobTemporaryFailed {
            get {
                return ResourceManager.GetString("ChangingSelectedJobTemporaryFailed", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string CharactersUnit {
            get {
                return ResourceManager.GetString("CharactersUnit", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string CheckingAndUpdatingIndustryModelVersion {
            get {
                return ResourceManager.GetString("CheckingAndUpdatingIndustryModelVersion", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string CheckingAndUpdatingSystemModelVersion {
            get {
                return ResourceManager.GetString("CheckingAndUpdatingSystemModelVersion", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string CollectionMustNotBeEmpty {
            get {
                return ResourceManager.GetString("CollectionMustNotBeEmpty", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ColumnAREACaption {
            get {
                return ResourceManager.GetString("ColumnAREACaption", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ColumnAREADescription {
            get {
                return ResourceManager.GetString("ColumnAREADescription", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ColumnLENGTH2DCaption {
            get {
                return ResourceManager.GetString("ColumnLENGTH2DCaption", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ColumnLENGTH2DDescription {
            get {
                return ResourceManager.GetString("ColumnLENGTH2DDescription", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ColumnLENGTH3DCaption {
            get {
                return ResourceManager.GetString("ColumnLENGTH3DCaption", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ColumnLENGTH3DDescription {
            get {
                return ResourceManager.GetString("ColumnLENGTH3DDescription", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ColumnLENGTHCaption {
            get {
                return ResourceManager.GetString("ColumnLENGTHCaption", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ColumnLENGTHDescription {
            get {
                return ResourceManager.GetString("ColumnLENGTHDescription", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ColumnParentFIDCaption {
            get {
                return ResourceManager.GetString("ColumnParentFIDCaption", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ColumnParentFIDDescription {
            get {
                return ResourceManager.GetString("ColumnParentFIDDescription", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string CompoundNoChild {
            get {
                return ResourceManager.GetString("CompoundNoChild", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string CompoundNoError {
            get {
                return ResourceManager.GetString("CompoundNoError", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string CompoundNotConnected {
            get {
                return ResourceManager.GetString("CompoundNotConnected", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string CompoundSlaveLineNotConnected {
            get {
                return ResourceManager.GetString("CompoundSlaveLineNotConnected", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string CompoundTooManyLines {
            get {
                return ResourceManager.GetString("CompoundTooManyLines", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ConditionTypeEdge {
            get {
                return ResourceManager.GetString("ConditionTypeEdge", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ConditionTypeNode {
            get {
                return ResourceManager.GetString("ConditionTypeNode", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ConflictFeaturesInWrongJob {
            get {
                return ResourceManager.GetString("ConflictFeaturesInWrongJob", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ConnectionNotOpenExceptionText {
            get {
                return ResourceManager.GetString("ConnectionNotOpenExceptionText", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ConsoleStatusDisplayFormatStringOnlyPercentage {
            get {
                return ResourceManager.GetString("ConsoleStatusDisplayFormatStringOnlyPercentage", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ConsoleStatusDisplayFormatStringWithStatus {
            get {
                return ResourceManager.GetString("ConsoleStatusDisplayFormatStringWithStatus", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string CoordinateSystemOperationCanceled {
            get {
                return ResourceManager.GetString("CoordinateSystemOperationCanceled", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string CreatingSpatialIncedForFeatureClass {
            get {
                return ResourceManager.GetString("CreatingSpatialIncedForFeatureClass", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string DataCheck_Inactive_Suffix {
            get {
                return ResourceManager.GetString("DataCheck_Inactive_Suffix", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string DataCheck_WithoutRLS_Suffix {
            get {
                return ResourceManager.GetString("DataCheck_WithoutRLS_Suffix", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string DataModelCodeMalformed {
            get {
                return ResourceManager.GetString("DataModelCodeMalformed", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string DbDataModelAvailableUpdates {
            get {
                return ResourceManager.GetString("DbDataModelAvailableUpdates", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string DbDataModelHasToBeUpdatedX {
            get {
                return ResourceManager.GetString("DbDataModelHasToBeUpdatedX", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string DefaultFeatureRepresentation {
            get {
                return ResourceManager.GetString("DefaultFeatureRepresentation", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string DimensionFeatureClassUsedException_Message {
            get {
                return ResourceManager.GetString("DimensionFeatureClassUsedException_Message", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string DocumentAlreadyJobEnabled {
            get {
                return ResourceManager.GetString("DocumentAlreadyJobEnabled", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string DocumentNotJobEnabled {
            get {
                return ResourceManager.GetString("DocumentNotJobEnabled", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string DoNotUseGeometryInParameter {
            get {
                return ResourceManager.GetString("DoNotUseGeometryInParameter", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string DropFC {
            get {
                return ResourceManager.GetString("DropFC", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string DroppingSpatialIndices {
            get {
                return ResourceManager.GetString("DroppingSpatialIndices", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string EmptyFC {
            get {
                return ResourceManager.GetString("EmptyFC", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string EmptyFeatureClasses {
            get {
                return ResourceManager.GetString("EmptyFeatureClasses", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string EmptyTopic {
            get {
                return ResourceManager.GetString("EmptyTopic", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string EmptyTopobase {
            get {
                return ResourceManager.GetString("EmptyTopobase", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string EmptyTopobaseStatus {
            get {
                return ResourceManager.GetString("EmptyTopobaseStatus", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string EnumDescriptionLrsBehaviorLocationBased {
            get {
                return ResourceManager.GetString("EnumDescriptionLrsBehaviorLocationBased", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string EnumDescriptionLrsBehaviorMeasureBased {
            get {
                return ResourceManager.GetString("EnumDescriptionLrsBehaviorMeasureBased", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string EnumDescriptionLrsBehaviorStatic {
            get {
                return ResourceManager.GetString("EnumDescriptionLrsBehaviorStatic", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string EnumDescriptionLrsBehaviorUndefined {
            get {
                return ResourceManager.GetString("EnumDescriptionLrsBehaviorUndefined", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string EnumDescriptionLrsFeatureClassRoleAsset {
            get {
                return ResourceManager.GetString("EnumDescriptionLrsFeatureClassRoleAsset", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string EnumDescriptionLrsFeatureClassRoleSegment {
            get {
                return ResourceManager.GetString("EnumDescriptionLrsFeatureClassRoleSegment", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string EnumDescriptionLrsFeatureClassRoleUndefined {
            get {
                return ResourceManager.GetString("EnumDescriptionLrsFeatureClassRoleUndefined", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string EnumDescriptionLrsOffsetSystemGeodetic {
            get {
                return ResourceManager.GetString("EnumDescriptionLrsOffsetSystemGeodetic", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string EnumDescriptionLrsOffsetSystemMathematical {
            get {
                return ResourceManager.GetString("EnumDescriptionLrsOffsetSystemMathematical", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string EnumDescriptionLrsOffsetSystemUndefined {
            get {
                return ResourceManager.GetString("EnumDescriptionLrsOffsetSystemUndefined", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string EnumDescriptionLrsOrientationBehaviorAbsolute {
            get {
                return ResourceManager.GetString("EnumDescriptionLrsOrientationBehaviorAbsolute", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string EnumDescriptionLrsOrientationBehaviorRelative {
            get {
                return ResourceManager.GetString("EnumDescriptionLrsOrientationBehaviorRelative", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string EnumDescriptionLrsOrientationBehaviorUndefined {
            get {
                return ResourceManager.GetString("EnumDescriptionLrsOrientationBehaviorUndefined", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ErrorArcLinearizeMustBePositive {
            get {
                return ResourceManager.GetString("ErrorArcLinearizeMustBePositive", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ErrorAreaModificationToleranceMustBePositive {
            get {
                return ResourceManager.GetString("ErrorAreaModificationToleranceMustBePositive", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ErrorCaption {
            get {
                return ResourceManager.GetString("ErrorCaption", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ErrorDimensionInvalidRange {
            get {
                return ResourceManager.GetString("ErrorDimensionInvalidRange", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ErrorFileNameIsRequired {
            get {
                return ResourceManager.GetString("ErrorFileNameIsRequired", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ErrorMessageInvalidIntersectionFcTypes {
            get {
                return ResourceManager.GetString("ErrorMessageInvalidIntersectionFcTypes", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ErrorOnLockingJob {
            get {
                return ResourceManager.GetString("ErrorOnLockingJob", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ErrorOnReleaseJobLock {
            get {
                return ResourceManager.GetString("ErrorOnReleaseJobLock", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ErrorOnSwitchingJobLocking {
            get {
                return ResourceManager.GetString("ErrorOnSwitchingJobLocking", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ErrorPasswordIsRequired {
            get {
                return ResourceManager.GetString("ErrorPasswordIsRequired", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ErrorPointSnapMustBePositive {
            get {
                return ResourceManager.GetString("ErrorPointSnapMustBePositive", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ErrorReadingDBSessionInfo {
            get {
                return ResourceManager.GetString("ErrorReadingDBSessionInfo", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ErrorRecursiveStatement {
            get {
                return ResourceManager.GetString("ErrorRecursiveStatement", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ErrorTextNotEnoughMemoryToOpenConnection {
            get {
                return ResourceManager.GetString("ErrorTextNotEnoughMemoryToOpenConnection", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ErrorTextUnableToOpenConnection {
            get {
                return ResourceManager.GetString("ErrorTextUnableToOpenConnection", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionFeatureClassWithPerimeterNotAllowed {
            get {
                return ResourceManager.GetString("ExceptionFeatureClassWithPerimeterNotAllowed", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionMessageOpenTBConnectionFailedException {
            get {
                return ResourceManager.GetString("ExceptionMessageOpenTBConnectionFailedException", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextAttributeNotFound {
            get {
                return ResourceManager.GetString("ExceptionTextAttributeNotFound", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextAttributeNotFoundOnTheTable {
            get {
                return ResourceManager.GetString("ExceptionTextAttributeNotFoundOnTheTable", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextAttributeNotFoundWithConnection {
            get {
                return ResourceManager.GetString("ExceptionTextAttributeNotFoundWithConnection", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextCanNotExecuteUnifinishedQuery {
            get {
                return ResourceManager.GetString("ExceptionTextCanNotExecuteUnifinishedQuery", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextChangingDatabaseNotSupported {
            get {
                return ResourceManager.GetString("ExceptionTextChangingDatabaseNotSupported", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextColdNotEvaluate {
            get {
                return ResourceManager.GetString("ExceptionTextColdNotEvaluate", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextCorruptData {
            get {
                return ResourceManager.GetString("ExceptionTextCorruptData", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextDatabaseUserDoesntContainIndustryModel {
            get {
                return ResourceManager.GetString("ExceptionTextDatabaseUserDoesntContainIndustryModel", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextDataCheckFailed {
            get {
                return ResourceManager.GetString("ExceptionTextDataCheckFailed", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextDocumentAlreadyInWorkspace {
            get {
                return ResourceManager.GetString("ExceptionTextDocumentAlreadyInWorkspace", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextDocumentMustHaveOneDocumentView {
            get {
                return ResourceManager.GetString("ExceptionTextDocumentMustHaveOneDocumentView", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextDocumentNotFound {
            get {
                return ResourceManager.GetString("ExceptionTextDocumentNotFound", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextDocumentViewHasNoDocumentID {
            get {
                return ResourceManager.GetString("ExceptionTextDocumentViewHasNoDocumentID", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextDocumentViewNotFound {
            get {
                return ResourceManager.GetString("ExceptionTextDocumentViewNotFound", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextDomainInsufficientPrivileges {
            get {
                return ResourceManager.GetString("ExceptionTextDomainInsufficientPrivileges", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextDomainNotFound {
            get {
                return ResourceManager.GetString("ExceptionTextDomainNotFound", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextFcInsufficientPrivileges {
            get {
                return ResourceManager.GetString("ExceptionTextFcInsufficientPrivileges", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextFcIsReadOnly {
            get {
                return ResourceManager.GetString("ExceptionTextFcIsReadOnly", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextFeatureClassJobDisabledException {
            get {
                return ResourceManager.GetString("ExceptionTextFeatureClassJobDisabledException", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextFeatureClassJobEnabledException {
            get {
                return ResourceManager.GetString("ExceptionTextFeatureClassJobEnabledException", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextFeatureClassNotInJobTopic {
            get {
                return ResourceManager.GetString("ExceptionTextFeatureClassNotInJobTopic", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextFeatureDeletedInJob {
            get {
                return ResourceManager.GetString("ExceptionTextFeatureDeletedInJob", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextFeatureNotInFeatureClass {
            get {
                return ResourceManager.GetString("ExceptionTextFeatureNotInFeatureClass", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextFeatureRuleNotApplicableToFClass {
            get {
                return ResourceManager.GetString("ExceptionTextFeatureRuleNotApplicableToFClass", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextFeaturesModifiedInJob {
            get {
                return ResourceManager.GetString("ExceptionTextFeaturesModifiedInJob", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextFileNameNotAllowed {
            get {
                return ResourceManager.GetString("ExceptionTextFileNameNotAllowed", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextFlowAttributeNameNotSet {
            get {
                return ResourceManager.GetString("ExceptionTextFlowAttributeNameNotSet", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextIncrementRangeIsFull {
            get {
                return ResourceManager.GetString("ExceptionTextIncrementRangeIsFull", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextIndexNotValidForList {
            get {
                return ResourceManager.GetString("ExceptionTextIndexNotValidForList", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextInvalidAttributeName {
            get {
                return ResourceManager.GetString("ExceptionTextInvalidAttributeName", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextInvalidCommandTimeout {
            get {
                return ResourceManager.GetString("ExceptionTextInvalidCommandTimeout", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextInvalidCommandType {
            get {
                return ResourceManager.GetString("ExceptionTextInvalidCommandType", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextInvalidDataParameterType {
            get {
                return ResourceManager.GetString("ExceptionTextInvalidDataParameterType", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextInvalidDomainName {
            get {
                return ResourceManager.GetString("ExceptionTextInvalidDomainName", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextInvalidEnumValue {
            get {
                return ResourceManager.GetString("ExceptionTextInvalidEnumValue", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextInvalidFeatureClassDefinition {
            get {
                return ResourceManager.GetString("ExceptionTextInvalidFeatureClassDefinition", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextInvalidFID {
            get {
                return ResourceManager.GetString("ExceptionTextInvalidFID", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextInvalidGuidException {
            get {
                return ResourceManager.GetString("ExceptionTextInvalidGuidException", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextInvalidInfoValue {
            get {
                return ResourceManager.GetString("ExceptionTextInvalidInfoValue", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextInvalidJobToExtract {
            get {
                return ResourceManager.GetString("ExceptionTextInvalidJobToExtract", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextInvalidLabelDefinition {
            get {
                return ResourceManager.GetString("ExceptionTextInvalidLabelDefinition", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextInvalidPassword {
            get {
                return ResourceManager.GetString("ExceptionTextInvalidPassword", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextInvalidRelation {
            get {
                return ResourceManager.GetString("ExceptionTextInvalidRelation", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextInvalidRelationType {
            get {
                return ResourceManager.GetString("ExceptionTextInvalidRelationType", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextInvalidTableName {
            get {
                return ResourceManager.GetString("ExceptionTextInvalidTableName", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextInvalidTopicName {
            get {
                return ResourceManager.GetString("ExceptionTextInvalidTopicName", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextInvalidTransactionType {
            get {
                return ResourceManager.GetString("ExceptionTextInvalidTransactionType", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextInvalidUser {
            get {
                return ResourceManager.GetString("ExceptionTextInvalidUser", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextInvalidUtilityTopology {
            get {
                return ResourceManager.GetString("ExceptionTextInvalidUtilityTopology", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextJobCannotBeSelected {
            get {
                return ResourceManager.GetString("ExceptionTextJobCannotBeSelected", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextJobDataNotFoundException {
            get {
                return ResourceManager.GetString("ExceptionTextJobDataNotFoundException", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextJobFeatureClassDisableNotPossibleException {
            get {
                return ResourceManager.GetString("ExceptionTextJobFeatureClassDisableNotPossibleException", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextJobFeatureClassNotJobEnabled {
            get {
                return ResourceManager.GetString("ExceptionTextJobFeatureClassNotJobEnabled", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextJobHirachicalViewNoDataFoundForPointInTime {
            get {
                return ResourceManager.GetString("ExceptionTextJobHirachicalViewNoDataFoundForPointInTime", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextJobLockedException {
            get {
                return ResourceManager.GetString("ExceptionTextJobLockedException", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextJobNotEditable {
            get {
                return ResourceManager.GetString("ExceptionTextJobNotEditable", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextJobNotOnlyOneInitialStateException {
            get {
                return ResourceManager.GetString("ExceptionTextJobNotOnlyOneInitialStateException", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextJobNotReachableForJob {
            get {
                return ResourceManager.GetString("ExceptionTextJobNotReachableForJob", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextJobNotReachableForJobTopic {
            get {
                return ResourceManager.GetString("ExceptionTextJobNotReachableForJobTopic", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextJobObjectNotExist {
            get {
                return ResourceManager.GetString("ExceptionTextJobObjectNotExist", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextJobOperationNotAllowed {
            get {
                return ResourceManager.GetString("ExceptionTextJobOperationNotAllowed", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextJobPasswordWrong {
            get {
                return ResourceManager.GetString("ExceptionTextJobPasswordWrong", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextJobPerimeterCannotBeCreated {
            get {
                return ResourceManager.GetString("ExceptionTextJobPerimeterCannotBeCreated", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextJobPerimeterNotModifiableHistView {
            get {
                return ResourceManager.GetString("ExceptionTextJobPerimeterNotModifiableHistView", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextJobPurgeFailed {
            get {
                return ResourceManager.GetString("ExceptionTextJobPurgeFailed", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextJobTopicCannotBeRolledback {
            get {
                return ResourceManager.GetString("ExceptionTextJobTopicCannotBeRolledback", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextJobTopicNotEditable {
            get {
                return ResourceManager.GetString("ExceptionTextJobTopicNotEditable", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextJobTransactionAlreadyOpen {
            get {
                return ResourceManager.GetString("ExceptionTextJobTransactionAlreadyOpen", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextJobVersionMissing {
            get {
                return ResourceManager.GetString("ExceptionTextJobVersionMissing", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextJobVersionNotMatch {
            get {
                return ResourceManager.GetString("ExceptionTextJobVersionNotMatch", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextJobWrongJobTransitionConfiguration {
            get {
                return ResourceManager.GetString("ExceptionTextJobWrongJobTransitionConfiguration", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextLabelFeatureClassWithoutParentFeatureClass {
            get {
                return ResourceManager.GetString("ExceptionTextLabelFeatureClassWithoutParentFeatureClass", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextMissingInternalUnit {
            get {
                return ResourceManager.GetString("ExceptionTextMissingInternalUnit", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextMissingIntersectionCalculator {
            get {
                return ResourceManager.GetString("ExceptionTextMissingIntersectionCalculator", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextMultipleJobPurgeFailed {
            get {
                return ResourceManager.GetString("ExceptionTextMultipleJobPurgeFailed", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextNetworkConditionInUse {
            get {
                return ResourceManager.GetString("ExceptionTextNetworkConditionInUse", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextParameterNameNotFound {
            get {
                return ResourceManager.GetString("ExceptionTextParameterNameNotFound", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextPerimeterFcNotAllowed {
            get {
                return ResourceManager.GetString("ExceptionTextPerimeterFcNotAllowed", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextPositionFinderEntryNotFound {
            get {
                return ResourceManager.GetString("ExceptionTextPositionFinderEntryNotFound", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextPositionFinderIDAlreadyExists {
            get {
                return ResourceManager.GetString("ExceptionTextPositionFinderIDAlreadyExists", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextPrimaryKeyNotFound {
            get {
                return ResourceManager.GetString("ExceptionTextPrimaryKeyNotFound", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextPrimaryKeyNotInQuery {
            get {
                return ResourceManager.GetString("ExceptionTextPrimaryKeyNotInQuery", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextReferenceFeatureWriteProtected {
            get {
                return ResourceManager.GetString("ExceptionTextReferenceFeatureWriteProtected", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextTableAliasNeededForField {
            get {
                return ResourceManager.GetString("ExceptionTextTableAliasNeededForField", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextTableAliasNotInQuery {
            get {
                return ResourceManager.GetString("ExceptionTextTableAliasNotInQuery", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextTableInWhereClauseNotFound {
            get {
                return ResourceManager.GetString("ExceptionTextTableInWhereClauseNotFound", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextTableMappingEntryAlreadyExists {
            get {
                return ResourceManager.GetString("ExceptionTextTableMappingEntryAlreadyExists", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextTableNotFound {
            get {
                return ResourceManager.GetString("ExceptionTextTableNotFound", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextTableNotFoundForField {
            get {
                return ResourceManager.GetString("ExceptionTextTableNotFoundForField", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextTableNotFoundWithConnection {
            get {
                return ResourceManager.GetString("ExceptionTextTableNotFoundWithConnection", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextTableNotInQuery {
            get {
                return ResourceManager.GetString("ExceptionTextTableNotInQuery", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextTablesNotLockable {
            get {
                return ResourceManager.GetString("ExceptionTextTablesNotLockable", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextTBVariableKeyInvalid {
            get {
                return ResourceManager.GetString("ExceptionTextTBVariableKeyInvalid", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextTopologyNotfound {
            get {
                return ResourceManager.GetString("ExceptionTextTopologyNotfound", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextUniqueIdentiferNotFound {
            get {
                return ResourceManager.GetString("ExceptionTextUniqueIdentiferNotFound", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextUnknownDataType {
            get {
                return ResourceManager.GetString("ExceptionTextUnknownDataType", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextUnknownErrorOccurredDuringUpdateIndustryModel {
            get {
                return ResourceManager.GetString("ExceptionTextUnknownErrorOccurredDuringUpdateIndustryModel", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextUnknownFeatureClassType {
            get {
                return ResourceManager.GetString("ExceptionTextUnknownFeatureClassType", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextUnknownFeatureClassTypeForFc {
            get {
                return ResourceManager.GetString("ExceptionTextUnknownFeatureClassTypeForFc", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextUnknownIntersectionType {
            get {
                return ResourceManager.GetString("ExceptionTextUnknownIntersectionType", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextUnsupportedDataType {
            get {
                return ResourceManager.GetString("ExceptionTextUnsupportedDataType", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextUpdateOnViewNotPossible {
            get {
                return ResourceManager.GetString("ExceptionTextUpdateOnViewNotPossible", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextValueNotInEnum {
            get {
                return ResourceManager.GetString("ExceptionTextValueNotInEnum", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextViewportNotFound {
            get {
                return ResourceManager.GetString("ExceptionTextViewportNotFound", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextWorkspaceDocumentViewNotFound {
            get {
                return ResourceManager.GetString("ExceptionTextWorkspaceDocumentViewNotFound", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextWorkspaceNameAlreadyExists {
            get {
                return ResourceManager.GetString("ExceptionTextWorkspaceNameAlreadyExists", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextWorkspaceNotFound {
            get {
                return ResourceManager.GetString("ExceptionTextWorkspaceNotFound", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextWrongFeatureClassType {
            get {
                return ResourceManager.GetString("ExceptionTextWrongFeatureClassType", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextWrongGeometryType {
            get {
                return ResourceManager.GetString("ExceptionTextWrongGeometryType", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextWrongPrimaryKeyType {
            get {
                return ResourceManager.GetString("ExceptionTextWrongPrimaryKeyType", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ExceptionTextWrongTopologyType {
            get {
                return ResourceManager.GetString("ExceptionTextWrongTopologyType", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string FailedToCreateSpatialIndecesForSystemTables {
            get {
                return ResourceManager.GetString("FailedToCreateSpatialIndecesForSystemTables", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string FeatureAlreadyLockedException {
            get {
                return ResourceManager.GetString("FeatureAlreadyLockedException", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string FeatureClassesLockedException_FeatureClassesLockedException_Message {
            get {
                return ResourceManager.GetString("FeatureClassesLockedException_FeatureClassesLockedException_Message", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string FeatureClassesLockedException_FeatureClassesLockedException_Message_OneFeatureClass {
            get {
                return ResourceManager.GetString("FeatureClassesLockedException_FeatureClassesLockedException_Message_OneFeatureClass", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string FeatureClassJobEnableStateWrong {
            get {
                return ResourceManager.GetString("FeatureClassJobEnableStateWrong", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string FeatureClassNeedsToBeJobDisabled {
            get {
                return ResourceManager.GetString("FeatureClassNeedsToBeJobDisabled", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string FeatureClassNeedsToBeJobDisabledRepairNotPossible {
            get {
                return ResourceManager.GetString("FeatureClassNeedsToBeJobDisabledRepairNotPossible", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string FeatureClassNeedsToBeJobEnabled {
            get {
                return ResourceManager.GetString("FeatureClassNeedsToBeJobEnabled", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string FeatureClassTypeAttribute {
            get {
                return ResourceManager.GetString("FeatureClassTypeAttribute", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string FeatureClassTypeCentroid {
            get {
                return ResourceManager.GetString("FeatureClassTypeCentroid", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string FeatureClassTypeCollection {
            get {
                return ResourceManager.GetString("FeatureClassTypeCollection", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string FeatureClassTypeCompoundLineString {
            get {
                return ResourceManager.GetString("FeatureClassTypeCompoundLineString", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string FeatureClassTypeCompoundPolygon {
            get {
                return ResourceManager.GetString("FeatureClassTypeCompoundPolygon", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string FeatureClassTypeDimension {
            get {
                return ResourceManager.GetString("FeatureClassTypeDimension", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string FeatureClassTypeLabel {
            get {
                return ResourceManager.GetString("FeatureClassTypeLabel", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string FeatureClassTypeLineString {
            get {
                return ResourceManager.GetString("FeatureClassTypeLineString", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string FeatureClassTypePoint {
            get {
                return ResourceManager.GetString("FeatureClassTypePoint", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string FeatureClassTypePolygon {
            get {
                return ResourceManager.GetString("FeatureClassTypePolygon", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string FeatureClassWrongLockingType {
            get {
                return ResourceManager.GetString("FeatureClassWrongLockingType", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string FeatureClassWrongLockingTypeRepairNotPossible {
            get {
                return ResourceManager.GetString("FeatureClassWrongLockingTypeRepairNotPossible", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string FeatureDoesNotMatch {
            get {
                return ResourceManager.GetString("FeatureDoesNotMatch", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string FeatureLockingTypeChangeNotPossibleWhenDisable {
            get {
                return ResourceManager.GetString("FeatureLockingTypeChangeNotPossibleWhenDisable", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string FeatureWrongJobTopicExceptionText {
            get {
                return ResourceManager.GetString("FeatureWrongJobTopicExceptionText", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string FileName {
            get {
                return ResourceManager.GetString("FileName", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string FormatedNullValue {
            get {
                return ResourceManager.GetString("FormatedNullValue", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string FormatExceptionTextAttrNotFound {
            get {
                return ResourceManager.GetString("FormatExceptionTextAttrNotFound", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string GenericFormsDefaultRegisterName {
            get {
                return ResourceManager.GetString("GenericFormsDefaultRegisterName", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string GenericFormsDialogToolbarDomain {
            get {
                return ResourceManager.GetString("GenericFormsDialogToolbarDomain", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string GenericFormsDialogToolbarFeature {
            get {
                return ResourceManager.GetString("GenericFormsDialogToolbarFeature", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string GenericFormsDialogToolbarLabel {
            get {
                return ResourceManager.GetString("GenericFormsDialogToolbarLabel", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string GenericFormsDialogToolbarOthers {
            get {
                return ResourceManager.GetString("GenericFormsDialogToolbarOthers", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string GenericFormsDialogToolbarUnknown {
            get {
                return ResourceManager.GetString("GenericFormsDialogToolbarUnknown", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string GenericFormsDocumentManagerDocumentsAvailable {
            get {
                return ResourceManager.GetString("GenericFormsDocumentManagerDocumentsAvailable", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string GenericFormsDocumentManagerNoDocumentsAvailable {
            get {
                return ResourceManager.GetString("GenericFormsDocumentManagerNoDocumentsAvailable", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string GuestUserInsufficientPrivileges {
            get {
                return ResourceManager.GetString("GuestUserInsufficientPrivileges", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string HorAlignCenter {
            get {
                return ResourceManager.GetString("HorAlignCenter", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string HorAlignLeft {
            get {
                return ResourceManager.GetString("HorAlignLeft", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string HorAlignRight {
            get {
                return ResourceManager.GetString("HorAlignRight", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string IncompatibleParameterTypesForName {
            get {
                return ResourceManager.GetString("IncompatibleParameterTypesForName", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string IndustryModelNewerThanApplication {
            get {
                return ResourceManager.GetString("IndustryModelNewerThanApplication", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string InitialCatalog {
            get {
                return ResourceManager.GetString("InitialCatalog", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string InsertWithoutPrimaryKeyNotSupported {
            get {
                return ResourceManager.GetString("InsertWithoutPrimaryKeyNotSupported", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string IntersectionFeatureClassUsedException_Message {
            get {
                return ResourceManager.GetString("IntersectionFeatureClassUsedException_Message", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string IntersectionTopicCaption {
            get {
                return ResourceManager.GetString("IntersectionTopicCaption", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string InvalidEnumValue {
            get {
                return ResourceManager.GetString("InvalidEnumValue", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string InvalidGeometryFound {
            get {
                return ResourceManager.GetString("InvalidGeometryFound", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string InvalidGeometryType {
            get {
                return ResourceManager.GetString("InvalidGeometryType", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string InvalidLockingType {
            get {
                return ResourceManager.GetString("InvalidLockingType", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ItemWasNullInCollection {
            get {
                return ResourceManager.GetString("ItemWasNullInCollection", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string JobDisableFeatureClass {
            get {
                return ResourceManager.GetString("JobDisableFeatureClass", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string JobDisableFeatureClasses {
            get {
                return ResourceManager.GetString("JobDisableFeatureClasses", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string JobEnableFeatureClass {
            get {
                return ResourceManager.GetString("JobEnableFeatureClass", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string JobEnableFeatureClasses {
            get {
                return ResourceManager.GetString("JobEnableFeatureClasses", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string JobIsLockedByUser {
            get {
                return ResourceManager.GetString("JobIsLockedByUser", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string JobLockGenericExceptionText {
            get {
                return ResourceManager.GetString("JobLockGenericExceptionText", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string JobMustBeInDb {
            get {
                return ResourceManager.GetString("JobMustBeInDb", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string JobNotInCurrentConnectionExceptionText {
            get {
                return ResourceManager.GetString("JobNotInCurrentConnectionExceptionText", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string JobOperationDeleted {
            get {
                return ResourceManager.GetString("JobOperationDeleted", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string JobOperationInserted {
            get {
                return ResourceManager.GetString("JobOperationInserted", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string JobOperationNotInDB {
            get {
                return ResourceManager.GetString("JobOperationNotInDB", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string JobOperationUnchanged {
            get {
                return ResourceManager.GetString("JobOperationUnchanged", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string JobOperationUntouched {
            get {
                return ResourceManager.GetString("JobOperationUntouched", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string JobOperationUpdated {
            get {
                return ResourceManager.GetString("JobOperationUpdated", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string JobPerimeterRuleDefNotFound {
            get {
                return ResourceManager.GetString("JobPerimeterRuleDefNotFound", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string JobsNotSupported {
            get {
                return ResourceManager.GetString("JobsNotSupported", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string JobTemplateAlreadInDatabase {
            get {
                return ResourceManager.GetString("JobTemplateAlreadInDatabase", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string JobTemplateNotYetInDatabase {
            get {
                return ResourceManager.GetString("JobTemplateNotYetInDatabase", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string JobTopicNotModifiable {
            get {
                return ResourceManager.GetString("JobTopicNotModifiable", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string LineColumnMessage {
            get {
                return ResourceManager.GetString("LineColumnMessage", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string LoadingCompounds {
            get {
                return ResourceManager.GetString("LoadingCompounds", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string LoadingDataChecks {
            get {
                return ResourceManager.GetString("LoadingDataChecks", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string LoadingDataModelCodes {
            get {
                return ResourceManager.GetString("LoadingDataModelCodes", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string LoadingDocumentExplorer {
            get {
                return ResourceManager.GetString("LoadingDocumentExplorer", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string LoadingDomains {
            get {
                return ResourceManager.GetString("LoadingDomains", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string LoadingFeatureClasses {
            get {
                return ResourceManager.GetString("LoadingFeatureClasses", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string LoadingJobs {
            get {
                return ResourceManager.GetString("LoadingJobs", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string LoadingLabelDefinitions {
            get {
                return ResourceManager.GetString("LoadingLabelDefinitions", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string LoadingLabelRegenerations {
            get {
                return ResourceManager.GetString("LoadingLabelRegenerations", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string LoadingLabels {
            get {
                return ResourceManager.GetString("LoadingLabels", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string LoadingPositionFinder {
            get {
                return ResourceManager.GetString("LoadingPositionFinder", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string LoadingRegenerateRelations {
            get {
                return ResourceManager.GetString("LoadingRegenerateRelations", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string LoadingRuleBases {
            get {
                return ResourceManager.GetString("LoadingRuleBases", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string LoadingSystemMetaTables {
            get {
                return ResourceManager.GetString("LoadingSystemMetaTables", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string LoadingTopics {
            get {
                return ResourceManager.GetString("LoadingTopics", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string LoadingUtilityDictionary {
            get {
                return ResourceManager.GetString("LoadingUtilityDictionary", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string LoadingVariables {
            get {
                return ResourceManager.GetString("LoadingVariables", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string LoadingWorkflows {
            get {
                return ResourceManager.GetString("LoadingWorkflows", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string LockingTypeConversionInvalid {
            get {
                return ResourceManager.GetString("LockingTypeConversionInvalid", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string LogicalTopologyFlowBackward {
            get {
                return ResourceManager.GetString("LogicalTopologyFlowBackward", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string LogicalTopologyFlowBoth {
            get {
                return ResourceManager.GetString("LogicalTopologyFlowBoth", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string LogicalTopologyFlowForward {
            get {
                return ResourceManager.GetString("LogicalTopologyFlowForward", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string LrsAssetFeatureClassUsedException_Message {
            get {
                return ResourceManager.GetString("LrsAssetFeatureClassUsedException_Message", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string LrsFeatureClassUsedException_Message {
            get {
                return ResourceManager.GetString("LrsFeatureClassUsedException_Message", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string LrsOwnedDomainExceptionException_Message {
            get {
                return ResourceManager.GetString("LrsOwnedDomainExceptionException_Message", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string LrsSegmentFeatureClassUsedException_Message {
            get {
                return ResourceManager.GetString("LrsSegmentFeatureClassUsedException_Message", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string MetaDataAddOperationCanceled {
            get {
                return ResourceManager.GetString("MetaDataAddOperationCanceled", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string MetaDataInfoInconsistent {
            get {
                return ResourceManager.GetString("MetaDataInfoInconsistent", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string MetaDataInfoInconsistentFor {
            get {
                return ResourceManager.GetString("MetaDataInfoInconsistentFor", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string MetaDataRemoveOperationCanceled {
            get {
                return ResourceManager.GetString("MetaDataRemoveOperationCanceled", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string MetaDataUpdateOperationCanceled {
            get {
                return ResourceManager.GetString("MetaDataUpdateOperationCanceled", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string Msg_FeatureClassInsufficientPrivileges {
            get {
                return ResourceManager.GetString("Msg_FeatureClassInsufficientPrivileges", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string Msg_FeatureClassNameAlreadyUsed {
            get {
                return ResourceManager.GetString("Msg_FeatureClassNameAlreadyUsed", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string Msg_FeatureClassNotFound {
            get {
                return ResourceManager.GetString("Msg_FeatureClassNotFound", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string Msg_FeatureClassReadOnly {
            get {
                return ResourceManager.GetString("Msg_FeatureClassReadOnly", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string Msg_FeatureClassWithIDNotFound {
            get {
                return ResourceManager.GetString("Msg_FeatureClassWithIDNotFound", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string Msg_FeatureNotFound {
            get {
                return ResourceManager.GetString("Msg_FeatureNotFound", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string Msg_MissingLabelText {
            get {
                return ResourceManager.GetString("Msg_MissingLabelText", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string Msg_MoreThanOneMappingEntryForAColumn {
            get {
                return ResourceManager.GetString("Msg_MoreThanOneMappingEntryForAColumn", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string Msg_MoreThanOneMappingEntryForATable {
            get {
                return ResourceManager.GetString("Msg_MoreThanOneMappingEntryForATable", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string Msg_PackageInsufficientPrivileges {
            get {
                return ResourceManager.GetString("Msg_PackageInsufficientPrivileges", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string Msg_ProfileNameAlreadyUsedException {
            get {
                return ResourceManager.GetString("Msg_ProfileNameAlreadyUsedException", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string Msg_SequenceInsufficientPrivileges {
            get {
                return ResourceManager.GetString("Msg_SequenceInsufficientPrivileges", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string Msg_TableInsufficientPrivileges {
            get {
                return ResourceManager.GetString("Msg_TableInsufficientPrivileges", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string NoJobTopicWithFcExceptionText {
            get {
                return ResourceManager.GetString("NoJobTopicWithFcExceptionText", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string None {
            get {
                return ResourceManager.GetString("None", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string NoPrimaryKeyFound {
            get {
                return ResourceManager.GetString("NoPrimaryKeyFound", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string NotEnoughFieldsSelected {
            get {
                return ResourceManager.GetString("NotEnoughFieldsSelected", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string OnlyLineStringCanBeSplit {
            get {
                return ResourceManager.GetString("OnlyLineStringCanBeSplit", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string OnlyLineStringsCanBeJoined {
            get {
                return ResourceManager.GetString("OnlyLineStringsCanBeJoined", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string OpeningConnectionToIndustryModel {
            get {
                return ResourceManager.GetString("OpeningConnectionToIndustryModel", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string OptimizingTable {
            get {
                return ResourceManager.GetString("OptimizingTable", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string PartialPostingOnlyInEmptyJob {
            get {
                return ResourceManager.GetString("PartialPostingOnlyInEmptyJob", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string Password {
            get {
                return ResourceManager.GetString("Password", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string PerimeterFeatureClassUsedException_Message {
            get {
                return ResourceManager.GetString("PerimeterFeatureClassUsedException_Message", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ReadAfterInsert {
            get {
                return ResourceManager.GetString("ReadAfterInsert", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string RefRowAlreadyInDatabase {
            get {
                return ResourceManager.GetString("RefRowAlreadyInDatabase", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string RefRowNotInDatabase {
            get {
                return ResourceManager.GetString("RefRowNotInDatabase", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string RelationChildAttributeClassDoesNotExist {
            get {
                return ResourceManager.GetString("RelationChildAttributeClassDoesNotExist", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string RelationMergeMode_FirstWins {
            get {
                return ResourceManager.GetString("RelationMergeMode_FirstWins", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string RelationMergeMode_Identical {
            get {
                return ResourceManager.GetString("RelationMergeMode_Identical", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string RelationMergeMode_Keep {
            get {
                return ResourceManager.GetString("RelationMergeMode_Keep", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string RelationMergeMode_MergeIdenticalKeepOthers {
            get {
                return ResourceManager.GetString("RelationMergeMode_MergeIdenticalKeepOthers", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string RelationMergeMode_None {
            get {
                return ResourceManager.GetString("RelationMergeMode_None", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string RelationSplitMode_Assign {
            get {
                return ResourceManager.GetString("RelationSplitMode_Assign", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string RelationSplitMode_None {
            get {
                return ResourceManager.GetString("RelationSplitMode_None", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string RelationSplitMode_Split {
            get {
                return ResourceManager.GetString("RelationSplitMode_Split", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string RepairJobConfiguration {
            get {
                return ResourceManager.GetString("RepairJobConfiguration", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string RibbonLocationRealWorldView {
            get {
                return ResourceManager.GetString("RibbonLocationRealWorldView", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string RuleDefinitionParameterNameForFeatureClass {
            get {
                return ResourceManager.GetString("RuleDefinitionParameterNameForFeatureClass", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string SchematicFeatureClassUsedException_Message {
            get {
                return ResourceManager.GetString("SchematicFeatureClassUsedException_Message", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ServerName {
            get {
                return ResourceManager.GetString("ServerName", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ServiceName {
            get {
                return ResourceManager.GetString("ServiceName", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string SqlServerSQLServerAuthentication {
            get {
                return ResourceManager.GetString("SqlServerSQLServerAuthentication", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string SqlServerWindowsAuthentication {
            get {
                return ResourceManager.GetString("SqlServerWindowsAuthentication", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string Status {
            get {
                return ResourceManager.GetString("Status", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string StatusFormInvalidOperationAbortThreadOnCancel {
            get {
                return ResourceManager.GetString("StatusFormInvalidOperationAbortThreadOnCancel", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string StatusFormInvalidOperationDoJobInGuiThread {
            get {
                return ResourceManager.GetString("StatusFormInvalidOperationDoJobInGuiThread", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string SysConnectionVersionNumberDetailsFormat {
            get {
                return ResourceManager.GetString("SysConnectionVersionNumberDetailsFormat", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string SysConnectionVersionNumberDetailsFormatWithMinVersion {
            get {
                return ResourceManager.GetString("SysConnectionVersionNumberDetailsFormatWithMinVersion", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string SystemDataModelNewerThanApplication {
            get {
                return ResourceManager.GetString("SystemDataModelNewerThanApplication", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string TBConnectionVersionNumberDetailsFormat {
            get {
                return ResourceManager.GetString("TBConnectionVersionNumberDetailsFormat", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string TBConnectionVersionNumberDetailsFormatWithMinVersion {
            get {
                return ResourceManager.GetString("TBConnectionVersionNumberDetailsFormatWithMinVersion", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string TemplateFeatureCaption {
            get {
                return ResourceManager.GetString("TemplateFeatureCaption", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string TopologyDefinitionInvalid {
            get {
                return ResourceManager.GetString("TopologyDefinitionInvalid", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string TopologyFeatureClassUsedException_Message {
            get {
                return ResourceManager.GetString("TopologyFeatureClassUsedException_Message", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string TraceActionHighlight {
            get {
                return ResourceManager.GetString("TraceActionHighlight", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string TraceActionHighlightAndShowInTree {
            get {
                return ResourceManager.GetString("TraceActionHighlightAndShowInTree", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string TraceActionShowInTree {
            get {
                return ResourceManager.GetString("TraceActionShowInTree", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string TraceDirectionBackward {
            get {
                return ResourceManager.GetString("TraceDirectionBackward", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string TraceDirectionBoth {
            get {
                return ResourceManager.GetString("TraceDirectionBoth", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string TraceDirectionForward {
            get {
                return ResourceManager.GetString("TraceDirectionForward", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string TraceTypeCycleDetection {
            get {
                return ResourceManager.GetString("TraceTypeCycleDetection", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string TraceTypeMinCostSpanningTree {
            get {
                return ResourceManager.GetString("TraceTypeMinCostSpanningTree", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string TraceTypeReachability {
            get {
                return ResourceManager.GetString("TraceTypeReachability", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string TraceTypeShortestPath {
            get {
                return ResourceManager.GetString("TraceTypeShortestPath", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string TreeCategoryStandardName {
            get {
                return ResourceManager.GetString("TreeCategoryStandardName", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string TreeCategoryStandardNameAdditional {
            get {
                return ResourceManager.GetString("TreeCategoryStandardNameAdditional", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string TreeDefinitionStandardName {
            get {
                return ResourceManager.GetString("TreeDefinitionStandardName", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string TreeDefinitionStandardNameAdditional {
            get {
                return ResourceManager.GetString("TreeDefinitionStandardNameAdditional", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string TreeGroupStandardName {
            get {
                return ResourceManager.GetString("TreeGroupStandardName", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string TreeGroupStandardNameAdditional {
            get {
                return ResourceManager.GetString("TreeGroupStandardNameAdditional", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string TreeStatementStandardName {
            get {
                return ResourceManager.GetString("TreeStatementStandardName", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string TreeStatementStandardNameAdditional {
            get {
                return ResourceManager.GetString("TreeStatementStandardNameAdditional", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string UnexpectedCharacterErrorMsg {
            get {
                return ResourceManager.GetString("UnexpectedCharacterErrorMsg", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string UnexpectedEndOfQueryErrorMsg {
            get {
                return ResourceManager.GetString("UnexpectedEndOfQueryErrorMsg", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string UnexpectedTokenErrorMsg {
            get {
                return ResourceManager.GetString("UnexpectedTokenErrorMsg", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string UnknownParsingErrorMsg {
            get {
                return ResourceManager.GetString("UnknownParsingErrorMsg", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string UnnamedLocationDefinition {
            get {
                return ResourceManager.GetString("UnnamedLocationDefinition", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string UpdateTopobaseUserToCurrentVersion {
            get {
                return ResourceManager.GetString("UpdateTopobaseUserToCurrentVersion", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string UpdateTopobaseUserVersionShouldBe {
            get {
                return ResourceManager.GetString("UpdateTopobaseUserVersionShouldBe", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string UpdatingCoordinateSystem {
            get {
                return ResourceManager.GetString("UpdatingCoordinateSystem", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string UpdatingFeatureClass {
            get {
                return ResourceManager.GetString("UpdatingFeatureClass", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string UpdatingSystemTables {
            get {
                return ResourceManager.GetString("UpdatingSystemTables", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string UserName {
            get {
                return ResourceManager.GetString("UserName", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string UserNameForNoSelectedUser {
            get {
                return ResourceManager.GetString("UserNameForNoSelectedUser", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string UserNoPermission {
            get {
                return ResourceManager.GetString("UserNoPermission", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string UtilityEntityFeatureClassUsedException_Message {
            get {
                return ResourceManager.GetString("UtilityEntityFeatureClassUsedException_Message", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string UtilityFeatureClassUsedException_Message {
            get {
                return ResourceManager.GetString("UtilityFeatureClassUsedException_Message", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ValidationExceptionInterfaceNotImplemented {
            get {
                return ResourceManager.GetString("ValidationExceptionInterfaceNotImplemented", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ValidationExceptionMissingInstance {
            get {
                return ResourceManager.GetString("ValidationExceptionMissingInstance", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ValidationExceptionNullConnection {
            get {
                return ResourceManager.GetString("ValidationExceptionNullConnection", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ValidationTextLengthError {
            get {
                return ResourceManager.GetString("ValidationTextLengthError", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ValidationTextLengthErrorWithCaption {
            get {
                return ResourceManager.GetString("ValidationTextLengthErrorWithCaption", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ValidationTextNullableError {
            get {
                return ResourceManager.GetString("ValidationTextNullableError", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ValidationTextNullableErrorWithCaption {
            get {
                return ResourceManager.GetString("ValidationTextNullableErrorWithCaption", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ValidationTextNumericExpectedError {
            get {
                return ResourceManager.GetString("ValidationTextNumericExpectedError", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ValidationTextNumericExpectedErrorWithCaption {
            get {
                return ResourceManager.GetString("ValidationTextNumericExpectedErrorWithCaption", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ValidationTextNumericRangeError {
            get {
                return ResourceManager.GetString("ValidationTextNumericRangeError", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string ValidationTextNumericRangeErrorWithCaption {
            get {
                return ResourceManager.GetString("ValidationTextNumericRangeErrorWithCaption", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string VersionNumberMalformed {
            get {
                return ResourceManager.GetString("VersionNumberMalformed", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string VertAlignBaseline {
            get {
                return ResourceManager.GetString("VertAlignBaseline", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string VertAlignBottom {
            get {
                return ResourceManager.GetString("VertAlignBottom", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string VertAlignCapline {
            get {
                return ResourceManager.GetString("VertAlignCapline", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string VertAlignHalfline {
            get {
                return ResourceManager.GetString("VertAlignHalfline", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string VertAlignTop {
            get {
                return ResourceManager.GetString("VertAlignTop", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string WarningTextWithSolutionCurrentJobIsLocked {
            get {
                return ResourceManager.GetString("WarningTextWithSolutionCurrentJobIsLocked", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string WarningTextWithSolutionCurrentJobWithUseStateNotEditable {
            get {
                return ResourceManager.GetString("WarningTextWithSolutionCurrentJobWithUseStateNotEditable", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string WarningTextWithSolutionJobPerimeterNotSet {
            get {
                return ResourceManager.GetString("WarningTextWithSolutionJobPerimeterNotSet", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string WarningTextWithSolutionJobStateDoesNotAllowFeatureManipulation {
            get {
                return ResourceManager.GetString("WarningTextWithSolutionJobStateDoesNotAllowFeatureManipulation", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute]
        internal static string WarningTextWithSolutionMultipleJobStatesDoNotAllowFeatureManipulation {
            get {
                return ResourceManager.GetString("WarningTextWithSolutionMultipleJobStatesDoNotAllowFeatureManipulation", resourceCulture);
            }
        }

        public static class KeyNames {
            public const string AdminUser = "AdminUser";
            public const string ApplicationNewerThanIndustryModel = "ApplicationNewerThanIndustryModel";
            public const string ApplicationNewerThanIndustryModelUpdateAdvice = "ApplicationNewerThanIndustryModelUpdateAdvice";
            public const string ApplicationNewerThanSystemDataModel = "ApplicationNewerThanSystemDataModel";
            public const string ApplicationNewerThanSystemDataModelUpdateAdvice = "ApplicationNewerThanSystemDataModelUpdateAdvice";
            public const string ApplicationTooOldToConnectToIndustryModelFallbackText = "ApplicationTooOldToConnectToIndustryModelFallbackText";
            public const string ApplicationTooOldToConnectToSystemUserFallbackText = "ApplicationTooOldToConnectToSystemUserFallbackText";
            public const string AsSysDba = "AsSysDba";
            public const string AttributeCaptionAccuracyHeight = "AttributeCaptionAccuracyHeight";
            public const string AttributeCaptionAccuracyPosition = "AttributeCaptionAccuracyPosition";
            public const string AttributeCaptionHeightReliable = "AttributeCaptionHeightReliable";
            public const string AttributeCaptionPointNumber = "AttributeCaptionPointNumber";
            public const string AttributeCaptionPositionReliable = "AttributeCaptionPositionReliable";
            public const string AttributeCaptionReliabilityHeight = "AttributeCaptionReliabilityHeight";
            public const string AttributeCaptionReliabilityPosition = "AttributeCaptionReliabilityPosition";
            public const string AttributeDescriptionAccuracyHeight = "AttributeDescriptionAccuracyHeight";
            public const string AttributeDescriptionAccuracyPosition = "AttributeDescriptionAccuracyPosition";
            public const string AttributeDescriptionHeightReliable = "AttributeDescriptionHeightReliable";
            public const string AttributeDescriptionPointNumber = "AttributeDescriptionPointNumber";
            public const string AttributeDescriptionPositionReliable = "AttributeDescriptionPositionReliable";
            public const string AttributeDescriptionReliabilityHeight = "AttributeDescriptionReliabilityHeight";
            public const string AttributeDescriptionReliabilityPosition = "AttributeDescriptionReliabilityPosition";
            public const string AttributeMustBeUnique = "AttributeMustBeUnique";
            public const string AttributeMustNotBeNull = "AttributeMustNotBeNull";
            public const string BytesUnit = "BytesUnit";
            public const string Cancel = "Cancel";
            public const string CanNotSplitAtStartOrEnd = "CanNotSplitAtStartOrEnd";
            public const string CanNotUpdateGuestUser = "CanNotUpdateGuestUser";
            public const string CantTemporarySwitchJobBecauseNotInDB = "CantTemporarySwitchJobBecauseNotInDB";
            public const string CantTemporarySwitchJobBecauseOtherPlugInPreventsIt = "CantTemporarySwitchJobBecauseOtherPlugInPreventsIt";
            public const string CaptionSingleSegmentCompound = "CaptionSingleSegmentCompound";
            public const string ChangingSelectedJobTemporaryFailed = "ChangingSelectedJobTemporaryFailed";
            public const string CharactersUnit = "CharactersUnit";
            public const string CheckingAndUpdatingIndustryModelVersion = "CheckingAndUpdatingIndustryModelVersion";
            public const string CheckingAndUpdatingSystemModelVersion = "CheckingAndUpdatingSystemModelVersion";
            public const string CollectionMustNotBeEmpty = "CollectionMustNotBeEmpty";
            public const string ColumnAREACaption = "ColumnAREACaption";
            public const string ColumnAREADescription = "ColumnAREADescription";
            public const string ColumnLENGTH2DCaption = "ColumnLENGTH2DCaption";
            public const string ColumnLENGTH2DDescription = "ColumnLENGTH2DDescription";
            public const string ColumnLENGTH3DCaption = "ColumnLENGTH3DCaption";
            public const string ColumnLENGTH3DDescription = "ColumnLENGTH3DDescription";
            public const string ColumnLENGTHCaption = "ColumnLENGTHCaption";
            public const string ColumnLENGTHDescription = "ColumnLENGTHDescription";
            public const string ColumnParentFIDCaption = "ColumnParentFIDCaption";
            public const string ColumnParentFIDDescription = "ColumnParentFIDDescription";
            public const string CompoundNoChild = "CompoundNoChild";
            public const string CompoundNoError = "CompoundNoError";
            public const string CompoundNotConnected = "CompoundNotConnected";
            public const string CompoundSlaveLineNotConnected = "CompoundSlaveLineNotConnected";
            public const string CompoundTooManyLines = "CompoundTooManyLines";
            public const string ConditionTypeEdge = "ConditionTypeEdge";
            public const string ConditionTypeNode = "ConditionTypeNode";
            public const string ConflictFeaturesInWrongJob = "ConflictFeaturesInWrongJob";
            public const string ConnectionNotOpenExceptionText = "ConnectionNotOpenExceptionText";
            public const string ConsoleStatusDisplayFormatStringOnlyPercentage = "ConsoleStatusDisplayFormatStringOnlyPercentage";
            public const string ConsoleStatusDisplayFormatStringWithStatus = "ConsoleStatusDisplayFormatStringWithStatus";
            public const string CoordinateSystemOperationCanceled = "CoordinateSystemOperationCanceled";
            public const string CreatingSpatialIncedForFeatureClass = "CreatingSpatialIncedForFeatureClass";
            public const string DataCheck_Inactive_Suffix = "DataCheck_Inactive_Suffix";
            public const string DataCheck_WithoutRLS_Suffix = "DataCheck_WithoutRLS_Suffix";
            public const string DataModelCodeMalformed = "DataModelCodeMalformed";
            public const string DbDataModelAvailableUpdates = "DbDataModelAvailableUpdates";
            public const string DbDataModelHasToBeUpdatedX = "DbDataModelHasToBeUpdatedX";
            public const string DefaultFeatureRepresentation = "DefaultFeatureRepresentation";
            public const string DimensionFeatureClassUsedException_Message = "DimensionFeatureClassUsedException_Message";
            public const string DocumentAlreadyJobEnabled = "DocumentAlreadyJobEnabled";
            public const string DocumentNotJobEnabled = "DocumentNotJobEnabled";
            public const string DoNotUseGeometryInParameter = "DoNotUseGeometryInParameter";
            public const string DropFC = "DropFC";
            public const string DroppingSpatialIndices = "DroppingSpatialIndices";
            public const string EmptyFC = "EmptyFC";
            public const string EmptyFeatureClasses = "EmptyFeatureClasses";
            public const string EmptyTopic = "EmptyTopic";
            public const string EmptyTopobase = "EmptyTopobase";
            public const string EmptyTopobaseStatus = "EmptyTopobaseStatus";
            public const string EnumDescriptionLrsBehaviorLocationBased = "EnumDescriptionLrsBehaviorLocationBased";
            public const string EnumDescriptionLrsBehaviorMeasureBased = "EnumDescriptionLrsBehaviorMeasureBased";
            public const string EnumDescriptionLrsBehaviorStatic = "EnumDescriptionLrsBehaviorStatic";
            public const string EnumDescriptionLrsBehaviorUndefined = "EnumDescriptionLrsBehaviorUndefined";
            public const string EnumDescriptionLrsFeatureClassRoleAsset = "EnumDescriptionLrsFeatureClassRoleAsset";
            public const string EnumDescriptionLrsFeatureClassRoleSegment = "EnumDescriptionLrsFeatureClassRoleSegment";
            public const string EnumDescriptionLrsFeatureClassRoleUndefined = "EnumDescriptionLrsFeatureClassRoleUndefined";
            public const string EnumDescriptionLrsOffsetSystemGeodetic = "EnumDescriptionLrsOffsetSystemGeodetic";
            public const string EnumDescriptionLrsOffsetSystemMathematical = "EnumDescriptionLrsOffsetSystemMathematical";
            public const string EnumDescriptionLrsOffsetSystemUndefined = "EnumDescriptionLrsOffsetSystemUndefined";
            public const string EnumDescriptionLrsOrientationBehaviorAbsolute = "EnumDescriptionLrsOrientationBehaviorAbsolute";
            public const string EnumDescriptionLrsOrientationBehaviorRelative = "EnumDescriptionLrsOrientationBehaviorRelative";
            public const string EnumDescriptionLrsOrientationBehaviorUndefined = "EnumDescriptionLrsOrientationBehaviorUndefined";
            public const string ErrorArcLinearizeMustBePositive = "ErrorArcLinearizeMustBePositive";
            public const string ErrorAreaModificationToleranceMustBePositive = "ErrorAreaModificationToleranceMustBePositive";
            public const string ErrorCaption = "ErrorCaption";
            public const string ErrorDimensionInvalidRange = "ErrorDimensionInvalidRange";
            public const string ErrorFileNameIsRequired = "ErrorFileNameIsRequired";
            public const string ErrorMessageInvalidIntersectionFcTypes = "ErrorMessageInvalidIntersectionFcTypes";
            public const string ErrorOnLockingJob = "ErrorOnLockingJob";
            public const string ErrorOnReleaseJobLock = "ErrorOnReleaseJobLock";
            public const string ErrorOnSwitchingJobLocking = "ErrorOnSwitchingJobLocking";
            public const string ErrorPasswordIsRequired = "ErrorPasswordIsRequired";
            public const string ErrorPointSnapMustBePositive = "ErrorPointSnapMustBePositive";
            public const string ErrorReadingDBSessionInfo = "ErrorReadingDBSessionInfo";
            public const string ErrorRecursiveStatement = "ErrorRecursiveStatement";
            public const string ErrorTextNotEnoughMemoryToOpenConnection = "ErrorTextNotEnoughMemoryToOpenConnection";
            public const string ErrorTextUnableToOpenConnection = "ErrorTextUnableToOpenConnection";
            public const string ExceptionFeatureClassWithPerimeterNotAllowed = "ExceptionFeatureClassWithPerimeterNotAllowed";
            public const string ExceptionMessageOpenTBConnectionFailedException = "ExceptionMessageOpenTBConnectionFailedException";
            public const string ExceptionTextAttributeNotFound = "ExceptionTextAttributeNotFound";
            public const string ExceptionTextAttributeNotFoundOnTheTable = "ExceptionTextAttributeNotFoundOnTheTable";
            public const string ExceptionTextAttributeNotFoundWithConnection = "ExceptionTextAttributeNotFoundWithConnection";
            public const string ExceptionTextCanNotExecuteUnifinishedQuery = "ExceptionTextCanNotExecuteUnifinishedQuery";
            public const string ExceptionTextChangingDatabaseNotSupported = "ExceptionTextChangingDatabaseNotSupported";
            public const string ExceptionTextColdNotEvaluate = "ExceptionTextColdNotEvaluate";
            public const string ExceptionTextCorruptData = "ExceptionTextCorruptData";
            public const string ExceptionTextDatabaseUserDoesntContainIndustryModel = "ExceptionTextDatabaseUserDoesntContainIndustryModel";
            public const string ExceptionTextDataCheckFailed = "ExceptionTextDataCheckFailed";
            public const string ExceptionTextDocumentAlreadyInWorkspace = "ExceptionTextDocumentAlreadyInWorkspace";
            public const string ExceptionTextDocumentMustHaveOneDocumentView = "ExceptionTextDocumentMustHaveOneDocumentView";
            public const string ExceptionTextDocumentNotFound = "ExceptionTextDocumentNotFound";
            public const string ExceptionTextDocumentViewHasNoDocumentID = "ExceptionTextDocumentViewHasNoDocumentID";
            public const string ExceptionTextDocumentViewNotFound = "ExceptionTextDocumentViewNotFound";
            public const string ExceptionTextDomainInsufficientPrivileges = "ExceptionTextDomainInsufficientPrivileges";
            public const string ExceptionTextDomainNotFound = "ExceptionTextDomainNotFound";
            public const string ExceptionTextFcInsufficientPrivileges = "ExceptionTextFcInsufficientPrivileges";
            public const string ExceptionTextFcIsReadOnly = "ExceptionTextFcIsReadOnly";
            public const string ExceptionTextFeatureClassJobDisabledException = "ExceptionTextFeatureClassJobDisabledException";
            public const string ExceptionTextFeatureClassJobEnabledException = "ExceptionTextFeatureClassJobEnabledException";
            public const string ExceptionTextFeatureClassNotInJobTopic = "ExceptionTextFeatureClassNotInJobTopic";
            public const string ExceptionTextFeatureDeletedInJob = "ExceptionTextFeatureDeletedInJob";
            public const string ExceptionTextFeatureNotInFeatureClass = "ExceptionTextFeatureNotInFeatureClass";
            public const string ExceptionTextFeatureRuleNotApplicableToFClass = "ExceptionTextFeatureRuleNotApplicableToFClass";
            public const string ExceptionTextFeaturesModifiedInJob = "ExceptionTextFeaturesModifiedInJob";
            public const string ExceptionTextFileNameNotAllowed = "ExceptionTextFileNameNotAllowed";
            public const string ExceptionTextFlowAttributeNameNotSet = "ExceptionTextFlowAttributeNameNotSet";
            public const string ExceptionTextIncrementRangeIsFull = "ExceptionTextIncrementRangeIsFull";
            public const string ExceptionTextIndexNotValidForList = "ExceptionTextIndexNotValidForList";
            public const string ExceptionTextInvalidAttributeName = "ExceptionTextInvalidAttributeName";
            public const string ExceptionTextInvalidCommandTimeout = "ExceptionTextInvalidCommandTimeout";
            public const string ExceptionTextInvalidCommandType = "ExceptionTextInvalidCommandType";
            public const string ExceptionTextInvalidDataParameterType = "ExceptionTextInvalidDataParameterType";
            public const string ExceptionTextInvalidDomainName = "ExceptionTextInvalidDomainName";
            public const string ExceptionTextInvalidEnumValue = "ExceptionTextInvalidEnumValue";
            public const string ExceptionTextInvalidFeatureClassDefinition = "ExceptionTextInvalidFeatureClassDefinition";
            public const string ExceptionTextInvalidFID = "ExceptionTextInvalidFID";
            public const string ExceptionTextInvalidGuidException = "ExceptionTextInvalidGuidException";
            public const string ExceptionTextInvalidInfoValue = "ExceptionTextInvalidInfoValue";
            public const string ExceptionTextInvalidJobToExtract = "ExceptionTextInvalidJobToExtract";
            public const string ExceptionTextInvalidLabelDefinition = "ExceptionTextInvalidLabelDefinition";
            public const string ExceptionTextInvalidPassword = "ExceptionTextInvalidPassword";
            public const string ExceptionTextInvalidRelation = "ExceptionTextInvalidRelation";
            public const string ExceptionTextInvalidRelationType = "ExceptionTextInvalidRelationType";
            public const string ExceptionTextInvalidTableName = "ExceptionTextInvalidTableName";
            public const string ExceptionTextInvalidTopicName = "ExceptionTextInvalidTopicName";
            public const string ExceptionTextInvalidTransactionType = "ExceptionTextInvalidTransactionType";
            public const string ExceptionTextInvalidUser = "ExceptionTextInvalidUser";
            public const string ExceptionTextInvalidUtilityTopology = "ExceptionTextInvalidUtilityTopology";
            public const string ExceptionTextJobCannotBeSelected = "ExceptionTextJobCannotBeSelected";
            public const string ExceptionTextJobDataNotFoundException = "ExceptionTextJobDataNotFoundException";
            public const string ExceptionTextJobFeatureClassDisableNotPossibleException = "ExceptionTextJobFeatureClassDisableNotPossibleException";
            public const string ExceptionTextJobFeatureClassNotJobEnabled = "ExceptionTextJobFeatureClassNotJobEnabled";
            public const string ExceptionTextJobHirachicalViewNoDataFoundForPointInTime = "ExceptionTextJobHirachicalViewNoDataFoundForPointInTime";
            public const string ExceptionTextJobLockedException = "ExceptionTextJobLockedException";
            public const string ExceptionTextJobNotEditable = "ExceptionTextJobNotEditable";
            public const string ExceptionTextJobNotOnlyOneInitialStateException = "ExceptionTextJobNotOnlyOneInitialStateException";
            public const string ExceptionTextJobNotReachableForJob = "ExceptionTextJobNotReachableForJob";
            public const string ExceptionTextJobNotReachableForJobTopic = "ExceptionTextJobNotReachableForJobTopic";
            public const string ExceptionTextJobObjectNotExist = "ExceptionTextJobObjectNotExist";
            public const string ExceptionTextJobOperationNotAllowed = "ExceptionTextJobOperationNotAllowed";
            public const string ExceptionTextJobPasswordWrong = "ExceptionTextJobPasswordWrong";
            public const string ExceptionTextJobPerimeterCannotBeCreated = "ExceptionTextJobPerimeterCannotBeCreated";
            public const string ExceptionTextJobPerimeterNotModifiableHistView = "ExceptionTextJobPerimeterNotModifiableHistView";
            public const string ExceptionTextJobPurgeFailed = "ExceptionTextJobPurgeFailed";
            public const string ExceptionTextJobTopicCannotBeRolledback = "ExceptionTextJobTopicCannotBeRolledback";
            public const string ExceptionTextJobTopicNotEditable = "ExceptionTextJobTopicNotEditable";
            public const string ExceptionTextJobTransactionAlreadyOpen = "ExceptionTextJobTransactionAlreadyOpen";
            public const string ExceptionTextJobVersionMissing = "ExceptionTextJobVersionMissing";
            public const string ExceptionTextJobVersionNotMatch = "ExceptionTextJobVersionNotMatch";
            public const string ExceptionTextJobWrongJobTransitionConfiguration = "ExceptionTextJobWrongJobTransitionConfiguration";
            public const string ExceptionTextLabelFeatureClassWithoutParentFeatureClass = "ExceptionTextLabelFeatureClassWithoutParentFeatureClass";
            public const string ExceptionTextMissingInternalUnit = "ExceptionTextMissingInternalUnit";
            public const string ExceptionTextMissingIntersectionCalculator = "ExceptionTextMissingIntersectionCalculator";
            public const string ExceptionTextMultipleJobPurgeFailed = "ExceptionTextMultipleJobPurgeFailed";
            public const string ExceptionTextNetworkConditionInUse = "ExceptionTextNetworkConditionInUse";
            public const string ExceptionTextParameterNameNotFound = "ExceptionTextParameterNameNotFound";
            public const string ExceptionTextPerimeterFcNotAllowed = "ExceptionTextPerimeterFcNotAllowed";
            public const string ExceptionTextPositionFinderEntryNotFound = "ExceptionTextPositionFinderEntryNotFound";
            public const string ExceptionTextPositionFinderIDAlreadyExists = "ExceptionTextPositionFinderIDAlreadyExists";
            public const string ExceptionTextPrimaryKeyNotFound = "ExceptionTextPrimaryKeyNotFound";
            public const string ExceptionTextPrimaryKeyNotInQuery = "ExceptionTextPrimaryKeyNotInQuery";
            public const string ExceptionTextReferenceFeatureWriteProtected = "ExceptionTextReferenceFeatureWriteProtected";
            public const string ExceptionTextTableAliasNeededForField = "ExceptionTextTableAliasNeededForField";
            public const string ExceptionTextTableAliasNotInQuery = "ExceptionTextTableAliasNotInQuery";
            public const string ExceptionTextTableInWhereClauseNotFound = "ExceptionTextTableInWhereClauseNotFound";
            public const string ExceptionTextTableMappingEntryAlreadyExists = "ExceptionTextTableMappingEntryAlreadyExists";
            public const string ExceptionTextTableNotFound = "ExceptionTextTableNotFound";
            public const string ExceptionTextTableNotFoundForField = "ExceptionTextTableNotFoundForField";
            public const string ExceptionTextTableNotFoundWithConnection = "ExceptionTextTableNotFoundWithConnection";
            public const string ExceptionTextTableNotInQuery = "ExceptionTextTableNotInQuery";
            public const string ExceptionTextTablesNotLockable = "ExceptionTextTablesNotLockable";
            public const string ExceptionTextTBVariableKeyInvalid = "ExceptionTextTBVariableKeyInvalid";
            public const string ExceptionTextTopologyNotfound = "ExceptionTextTopologyNotfound";
            public const string ExceptionTextUniqueIdentiferNotFound = "ExceptionTextUniqueIdentiferNotFound";
            public const string ExceptionTextUnknownDataType = "ExceptionTextUnknownDataType";
            public const string ExceptionTextUnknownErrorOccurredDuringUpdateIndustryModel = "ExceptionTextUnknownErrorOccurredDuringUpdateIndustryModel";
            public const string ExceptionTextUnknownFeatureClassType = "ExceptionTextUnknownFeatureClassType";
            public const string ExceptionTextUnknownFeatureClassTypeForFc = "ExceptionTextUnknownFeatureClassTypeForFc";
            public const string ExceptionTextUnknownIntersectionType = "ExceptionTextUnknownIntersectionType";
            public const string ExceptionTextUnsupportedDataType = "ExceptionTextUnsupportedDataType";
            public const string ExceptionTextUpdateOnViewNotPossible = "ExceptionTextUpdateOnViewNotPossible";
            public const string ExceptionTextValueNotInEnum = "ExceptionTextValueNotInEnum";
            public const string ExceptionTextViewportNotFound = "ExceptionTextViewportNotFound";
            public const string ExceptionTextWorkspaceDocumentViewNotFound = "ExceptionTextWorkspaceDocumentViewNotFound";
            public const string ExceptionTextWorkspaceNameAlreadyExists = "ExceptionTextWorkspaceNameAlreadyExists";
            public const string ExceptionTextWorkspaceNotFound = "ExceptionTextWorkspaceNotFound";
            public const string ExceptionTextWrongFeatureClassType = "ExceptionTextWrongFeatureClassType";
            public const string ExceptionTextWrongGeometryType = "ExceptionTextWrongGeometryType";
            public const string ExceptionTextWrongPrimaryKeyType = "ExceptionTextWrongPrimaryKeyType";
            public const string ExceptionTextWrongTopologyType = "ExceptionTextWrongTopologyType";
            public const string FailedToCreateSpatialIndecesForSystemTables = "FailedToCreateSpatialIndecesForSystemTables";
            public const string FeatureAlreadyLockedException = "FeatureAlreadyLockedException";
            public const string FeatureClassesLockedException_FeatureClassesLockedException_Message = "FeatureClassesLockedException_FeatureClassesLockedException_Message";
            public const string FeatureClassesLockedException_FeatureClassesLockedException_Message_OneFeatureClass = "FeatureClassesLockedException_FeatureClassesLockedException_Message_OneFeatureClass";
            public const string FeatureClassJobEnableStateWrong = "FeatureClassJobEnableStateWrong";
            public const string FeatureClassNeedsToBeJobDisabled = "FeatureClassNeedsToBeJobDisabled";
            public const string FeatureClassNeedsToBeJobDisabledRepairNotPossible = "FeatureClassNeedsToBeJobDisabledRepairNotPossible";
            public const string FeatureClassNeedsToBeJobEnabled = "FeatureClassNeedsToBeJobEnabled";
            public const string FeatureClassTypeAttribute = "FeatureClassTypeAttribute";
            public const string FeatureClassTypeCentroid = "FeatureClassTypeCentroid";
            public const string FeatureClassTypeCollection = "FeatureClassTypeCollection";
            public const string FeatureClassTypeCompoundLineString = "FeatureClassTypeCompoundLineString";
            public const string FeatureClassTypeCompoundPolygon = "FeatureClassTypeCompoundPolygon";
            public const string FeatureClassTypeDimension = "FeatureClassTypeDimension";
            public const string FeatureClassTypeLabel = "FeatureClassTypeLabel";
            public const string FeatureClassTypeLineString = "FeatureClassTypeLineString";
            public const string FeatureClassTypePoint = "FeatureClassTypePoint";
            public const string FeatureClassTypePolygon = "FeatureClassTypePolygon";
            public const string FeatureClassWrongLockingType = "FeatureClassWrongLockingType";
            public const string FeatureClassWrongLockingTypeRepairNotPossible = "FeatureClassWrongLockingTypeRepairNotPossible";
            public const string FeatureDoesNotMatch = "FeatureDoesNotMatch";
            public const string FeatureLockingTypeChangeNotPossibleWhenDisable = "FeatureLockingTypeChangeNotPossibleWhenDisable";
            public const string FeatureWrongJobTopicExceptionText = "FeatureWrongJobTopicExceptionText";
            public const string FileName = "FileName";
            public const string FormatedNullValue = "FormatedNullValue";
            public const string FormatExceptionTextAttrNotFound = "FormatExceptionTextAttrNotFound";
            public const string GenericFormsDefaultRegisterName = "GenericFormsDefaultRegisterName";
            public const string GenericFormsDialogToolbarDomain = "GenericFormsDialogToolbarDomain";
            public const string GenericFormsDialogToolbarFeature = "GenericFormsDialogToolbarFeature";
            public const string GenericFormsDialogToolbarLabel = "GenericFormsDialogToolbarLabel";
            public const string GenericFormsDialogToolbarOthers = "GenericFormsDialogToolbarOthers";
            public const string GenericFormsDialogToolbarUnknown = "GenericFormsDialogToolbarUnknown";
            public const string GenericFormsDocumentManagerDocumentsAvailable = "GenericFormsDocumentManagerDocumentsAvailable";
            public const string GenericFormsDocumentManagerNoDocumentsAvailable = "GenericFormsDocumentManagerNoDocumentsAvailable";
            public const string GuestUserInsufficientPrivileges = "GuestUserInsufficientPrivileges";
            public const string HorAlignCenter = "HorAlignCenter";
            public const string HorAlignLeft = "HorAlignLeft";
            public const string HorAlignRight = "HorAlignRight";
            public const string IncompatibleParameterTypesForName = "IncompatibleParameterTypesForName";
            public const string IndustryModelNewerThanApplication = "IndustryModelNewerThanApplication";
            public const string InitialCatalog = "InitialCatalog";
            public const string InsertWithoutPrimaryKeyNotSupported = "InsertWithoutPrimaryKeyNotSupported";
            public const string IntersectionFeatureClassUsedException_Message = "IntersectionFeatureClassUsedException_Message";
            public const string IntersectionTopicCaption = "IntersectionTopicCaption";
            public const string InvalidEnumValue = "InvalidEnumValue";
            public const string InvalidGeometryFound = "InvalidGeometryFound";
            public const string InvalidGeometryType = "InvalidGeometryType";
            public const string InvalidLockingType = "InvalidLockingType";
            public const string ItemWasNullInCollection = "ItemWasNullInCollection";
            public const string JobDisableFeatureClass = "JobDisableFeatureClass";
            public const string JobDisableFeatureClasses = "JobDisableFeatureClasses";
            public const string JobEnableFeatureClass = "JobEnableFeatureClass";
            public const string JobEnableFeatureClasses = "JobEnableFeatureClasses";
            public const string JobIsLockedByUser = "JobIsLockedByUser";
            public const string JobLockGenericExceptionText = "JobLockGenericExceptionText";
            public const string JobMustBeInDb = "JobMustBeInDb";
            public const string JobNotInCurrentConnectionExceptionText = "JobNotInCurrentConnectionExceptionText";
            public const string JobOperationDeleted = "JobOperationDeleted";
            public const string JobOperationInserted = "JobOperationInserted";
            public const string JobOperationNotInDB = "JobOperationNotInDB";
            public const string JobOperationUnchanged = "JobOperationUnchanged";
            public const string JobOperationUntouched = "JobOperationUntouched";
            public const string JobOperationUpdated = "JobOperationUpdated";
            public const string JobPerimeterRuleDefNotFound = "JobPerimeterRuleDefNotFound";
            public const string JobsNotSupported = "JobsNotSupported";
            public const string JobTemplateAlreadInDatabase = "JobTemplateAlreadInDatabase";
            public const string JobTemplateNotYetInDatabase = "JobTemplateNotYetInDatabase";
            public const string JobTopicNotModifiable = "JobTopicNotModifiable";
            public const string LineColumnMessage = "LineColumnMessage";
            public const string LoadingCompounds = "LoadingCompounds";
            public const string LoadingDataChecks = "LoadingDataChecks";
            public const string LoadingDataModelCodes = "LoadingDataModelCodes";
            public const string LoadingDocumentExplorer = "LoadingDocumentExplorer";
            public const string LoadingDomains = "LoadingDomains";
            public const string LoadingFeatureClasses = "LoadingFeatureClasses";
            public const string LoadingJobs = "LoadingJobs";
            public const string LoadingLabelDefinitions = "LoadingLabelDefinitions";
            public const string LoadingLabelRegenerations = "LoadingLabelRegenerations";
            public const string LoadingLabels = "LoadingLabels";
            public const string LoadingPositionFinder = "LoadingPositionFinder";
            public const string LoadingRegenerateRelations = "LoadingRegenerateRelations";
            public const string LoadingRuleBases = "LoadingRuleBases";
            public const string LoadingSystemMetaTables = "LoadingSystemMetaTables";
            public const string LoadingTopics = "LoadingTopics";
            public const string LoadingUtilityDictionary = "LoadingUtilityDictionary";
            public const string LoadingVariables = "LoadingVariables";
            public const string LoadingWorkflows = "LoadingWorkflows";
            public const string LockingTypeConversionInvalid = "LockingTypeConversionInvalid";
            public const string LogicalTopologyFlowBackward = "LogicalTopologyFlowBackward";
            public const string LogicalTopologyFlowBoth = "LogicalTopologyFlowBoth";
            public const string LogicalTopologyFlowForward = "LogicalTopologyFlowForward";
            public const string LrsAssetFeatureClassUsedException_Message = "LrsAssetFeatureClassUsedException_Message";
            public const string LrsFeatureClassUsedException_Message = "LrsFeatureClassUsedException_Message";
            public const string LrsOwnedDomainExceptionException_Message = "LrsOwnedDomainExceptionException_Message";
            public const string LrsSegmentFeatureClassUsedException_Message = "LrsSegmentFeatureClassUsedException_Message";
            public const string MetaDataAddOperationCanceled = "MetaDataAddOperationCanceled";
            public const string MetaDataInfoInconsistent = "MetaDataInfoInconsistent";
            public const string MetaDataInfoInconsistentFor = "MetaDataInfoInconsistentFor";
            public const string MetaDataRemoveOperationCanceled = "MetaDataRemoveOperationCanceled";
            public const string MetaDataUpdateOperationCanceled = "MetaDataUpdateOperationCanceled";
            public const string Msg_FeatureClassInsufficientPrivileges = "Msg_FeatureClassInsufficientPrivileges";
            public const string Msg_FeatureClassNameAlreadyUsed = "Msg_FeatureClassNameAlreadyUsed";
            public const string Msg_FeatureClassNotFound = "Msg_FeatureClassNotFound";
            public const string Msg_FeatureClassReadOnly = "Msg_FeatureClassReadOnly";
            public const string Msg_FeatureClassWithIDNotFound = "Msg_FeatureClassWithIDNotFound";
            public const string Msg_FeatureNotFound = "Msg_FeatureNotFound";
            public const string Msg_MissingLabelText = "Msg_MissingLabelText";
            public const string Msg_MoreThanOneMappingEntryForAColumn = "Msg_MoreThanOneMappingEntryForAColumn";
            public const string Msg_MoreThanOneMappingEntryForATable = "Msg_MoreThanOneMappingEntryForATable";
            public const string Msg_PackageInsufficientPrivileges = "Msg_PackageInsufficientPrivileges";
            public const string Msg_ProfileNameAlreadyUsedException = "Msg_ProfileNameAlreadyUsedException";
            public const string Msg_SequenceInsufficientPrivileges = "Msg_SequenceInsufficientPrivileges";
            public const string Msg_TableInsufficientPrivileges = "Msg_TableInsufficientPrivileges";
            public const string NoJobTopicWithFcExceptionText = "NoJobTopicWithFcExceptionText";
            public const string None = "None";
            public const string NoPrimaryKeyFound = "NoPrimaryKeyFound";
            public const string NotEnoughFieldsSelected = "NotEnoughFieldsSelected";
            public const string OnlyLineStringCanBeSplit = "OnlyLineStringCanBeSplit";
            public const string OnlyLineStringsCanBeJoined = "OnlyLineStringsCanBeJoined";
            public const string OpeningConnectionToIndustryModel = "OpeningConnectionToIndustryModel";
            public const string OptimizingTable = "OptimizingTable";
            public const string PartialPostingOnlyInEmptyJob = "PartialPostingOnlyInEmptyJob";
            public const string Password = "Password";
            public const string PerimeterFeatureClassUsedException_Message = "PerimeterFeatureClassUsedException_Message";
            public const string ReadAfterInsert = "ReadAfterInsert";
            public const string RefRowAlreadyInDatabase = "RefRowAlreadyInDatabase";
            public const string RefRowNotInDatabase = "RefRowNotInDatabase";
            public const string RelationChildAttributeClassDoesNotExist = "RelationChildAttributeClassDoesNotExist";
            public const string RelationMergeMode_FirstWins = "RelationMergeMode_FirstWins";
            public const string RelationMergeMode_Identical = "RelationMergeMode_Identical";
            public const string RelationMergeMode_Keep = "RelationMergeMode_Keep";
            public const string RelationMergeMode_MergeIdenticalKeepOthers = "RelationMergeMode_MergeIdenticalKeepOthers";
            public const string RelationMergeMode_None = "RelationMergeMode_None";
            public const string RelationSplitMode_Assign = "RelationSplitMode_Assign";
            public const string RelationSplitMode_None = "RelationSplitMode_None";
            public const string RelationSplitMode_Split = "RelationSplitMode_Split";
            public const string RepairJobConfiguration = "RepairJobConfiguration";
            public const string RibbonLocationRealWorldView = "RibbonLocationRealWorldView";
            public const string RuleDefinitionParameterNameForFeatureClass = "RuleDefinitionParameterNameForFeatureClass";
            public const string SchematicFeatureClassUsedException_Message = "SchematicFeatureClassUsedException_Message";
            public const string ServerName = "ServerName";
            public const string ServiceName = "ServiceName";
            public const string SqlServerSQLServerAuthentication = "SqlServerSQLServerAuthentication";
            public const string SqlServerWindowsAuthentication = "SqlServerWindowsAuthentication";
            public const string Status = "Status";
            public const string StatusFormInvalidOperationAbortThreadOnCancel = "StatusFormInvalidOperationAbortThreadOnCancel";
            public const string StatusFormInvalidOperationDoJobInGuiThread = "StatusFormInvalidOperationDoJobInGuiThread";
            public const string SysConnectionVersionNumberDetailsFormat = "SysConnectionVersionNumberDetailsFormat";
            public const string SysConnectionVersionNumberDetailsFormatWithMinVersion = "SysConnectionVersionNumberDetailsFormatWithMinVersion";
            public const string SystemDataModelNewerThanApplication = "SystemDataModelNewerThanApplication";
            public const string TBConnectionVersionNumberDetailsFormat = "TBConnectionVersionNumberDetailsFormat";
            public const string TBConnectionVersionNumberDetailsFormatWithMinVersion = "TBConnectionVersionNumberDetailsFormatWithMinVersion";
            public const string TemplateFeatureCaption = "TemplateFeatureCaption";
            public const string TopologyDefinitionInvalid = "TopologyDefinitionInvalid";
            public const string TopologyFeatureClassUsedException_Message = "TopologyFeatureClassUsedException_Message";
            public const string TraceActionHighlight = "TraceActionHighlight";
            public const string TraceActionHighlightAndShowInTree = "TraceActionHighlightAndShowInTree";
            public const string TraceActionShowInTree = "TraceActionShowInTree";
            public const string TraceDirectionBackward = "TraceDirectionBackward";
            public const string TraceDirectionBoth = "TraceDirectionBoth";
            public const string TraceDirectionForward = "TraceDirectionForward";
            public const string TraceTypeCycleDetection = "TraceTypeCycleDetection";
            public const string TraceTypeMinCostSpanningTree = "TraceTypeMinCostSpanningTree";
            public const string TraceTypeReachability = "TraceTypeReachability";
            public const string TraceTypeShortestPath = "TraceTypeShortestPath";
            public const string TreeCategoryStandardName = "TreeCategoryStandardName";
            public const string TreeCategoryStandardNameAdditional = "TreeCategoryStandardNameAdditional";
            public const string TreeDefinitionStandardName = "TreeDefinitionStandardName";
            public const string TreeDefinitionStandardNameAdditional = "TreeDefinitionStandardNameAdditional";
            public const string TreeGroupStandardName = "TreeGroupStandardName";
            public const string TreeGroupStandardNameAdditional = "TreeGroupStandardNameAdditional";
            public const string TreeStatementStandardName = "TreeStatementStandardName";
            public const string TreeStatementStandardNameAdditional = "TreeStatementStandardNameAdditional";
            public const string UnexpectedCharacterErrorMsg = "UnexpectedCharacterErrorMsg";
            public const string UnexpectedEndOfQueryErrorMsg = "UnexpectedEndOfQueryErrorMsg";
            public const string UnexpectedTokenErrorMsg = "UnexpectedTokenErrorMsg";
            public const string UnknownParsingErrorMsg = "UnknownParsingErrorMsg";
            public const string UnnamedLocationDefinition = "UnnamedLocationDefinition";
            public const string UpdateTopobaseUserToCurrentVersion = "UpdateTopobaseUserToCurrentVersion";
            public const string UpdateTopobaseUserVersionShouldBe = "UpdateTopobaseUserVersionShouldBe";
            public const string UpdatingCoordinateSystem = "UpdatingCoordinateSystem";
            public const string UpdatingFeatureClass = "UpdatingFeatureClass";
            public const string UpdatingSystemTables = "UpdatingSystemTables";
            public const string UserName = "UserName";
            public const string UserNameForNoSelectedUser = "UserNameForNoSelectedUser";
            public const string UserNoPermission = "UserNoPermission";
            public const string UtilityEntityFeatureClassUsedException_Message = "UtilityEntityFeatureClassUsedException_Message";
            public const string UtilityFeatureClassUsedException_Message = "UtilityFeatureClassUsedException_Message";
            public const string ValidationExceptionInterfaceNotImplemented = "ValidationExceptionInterfaceNotImplemented";
            public const string ValidationExceptionMissingInstance = "ValidationExceptionMissingInstance";
            public const string ValidationExceptionNullConnection = "ValidationExceptionNullConnection";
            public const string ValidationTextLengthError = "ValidationTextLengthError";
            public const string ValidationTextLengthErrorWithCaption = "ValidationTextLengthErrorWithCaption";
            public const string ValidationTextNullableError = "ValidationTextNullableError";
            public const string ValidationTextNullableErrorWithCaption = "ValidationTextNullableErrorWithCaption";
            public const string ValidationTextNumericExpectedError = "ValidationTextNumericExpectedError";
            public const string ValidationTextNumericExpectedErrorWithCaption = "ValidationTextNumericExpectedErrorWithCaption";
            public const string ValidationTextNumericRangeError = "ValidationTextNumericRangeError";
            public const string ValidationTextNumericRangeErrorWithCaption = "ValidationTextNumericRangeErrorWithCaption";
            public const string VersionNumberMalformed = "VersionNumberMalformed";
            public const string VertAlignBaseline = "VertAlignBaseline";
            public const string VertAlignBottom = "VertAlignBottom";
            public const string VertAlignCapline = "VertAlignCapline";
            public const string VertAlignHalfline = "VertAlignHalfline";
            public const string VertAlignTop = "VertAlignTop";
            public const string WarningTextWithSolutionCurrentJobIsLocked = "WarningTextWithSolutionCurrentJobIsLocked";
            public const string WarningTextWithSolutionCurrentJobWithUseStateNotEditable = "WarningTextWithSolutionCurrentJobWithUseStateNotEditable";
            public const string WarningTextWithSolutionJobPerimeterNotSet = "WarningTextWithSolutionJobPerimeterNotSet";
            public const string WarningTextWithSolutionJobStateDoesNotAllowFeatureManipulation = "WarningTextWithSolutionJobStateDoesNotAllowFeatureManipulation";
            public const string WarningTextWithSolutionMultipleJobStatesDoNotAllowFeatureManipulation = "WarningTextWithSolutionMultipleJobStatesDoNotAllowFeatureManipulation";
        }
    }
}
