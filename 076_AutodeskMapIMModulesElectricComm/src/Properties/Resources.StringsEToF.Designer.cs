namespace Autodesk.Map.IM.Modules.Electric.Common.Properties {
    internal partial class Resources {
        
                [JetBrains.Annotations.NotNull]
        internal static string exception_InvalidRotateOrientation {
            get {
                return ResourceManager.GetString("exception_InvalidRotateOrientation", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string exception_InvalidSegmentFid0 {
            get {
                return ResourceManager.GetString("exception_InvalidSegmentFid0", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string exception_InvalidStateValue01 {
            get {
                return ResourceManager.GetString("exception_InvalidStateValue01", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string exception_InvalidStructureFeature01AttriNoFound {
            get {
                return ResourceManager.GetString("exception_InvalidStructureFeature01AttriNoFound", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string exception_InvalidStructureFeatureClass0 {
            get {
                return ResourceManager.GetString("exception_InvalidStructureFeatureClass0", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string exception_InvalidTemplateFeature_AttrMissing {
            get {
                return ResourceManager.GetString("exception_InvalidTemplateFeature_AttrMissing", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string exception_InvalidTemplateID0 {
            get {
                return ResourceManager.GetString("exception_InvalidTemplateID0", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string Exception_InvalidValue0 {
            get {
                return ResourceManager.GetString("Exception_InvalidValue0", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string Exception_InvalidValueDefaultScaleFactor {
            get {
                return ResourceManager.GetString("Exception_InvalidValueDefaultScaleFactor", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string Exception_InvalidValueLength {
            get {
                return ResourceManager.GetString("Exception_InvalidValueLength", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string Exception_JoinAborted {
            get {
                return ResourceManager.GetString("Exception_JoinAborted", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string exception_LinesAreParallel {
            get {
                return ResourceManager.GetString("exception_LinesAreParallel", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string exception_LineStringIsNotConsecutiv {
            get {
                return ResourceManager.GetString("exception_LineStringIsNotConsecutiv", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string exception_ModelNotDefinedFor01 {
            get {
                return ResourceManager.GetString("exception_ModelNotDefinedFor01", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string exception_MultipleDevicesFound {
            get {
                return ResourceManager.GetString("exception_MultipleDevicesFound", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string exception_NoDisplayModelForStructureInternal {
            get {
                return ResourceManager.GetString("exception_NoDisplayModelForStructureInternal", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string exception_NoInternalDeviceForConnect {
            get {
                return ResourceManager.GetString("exception_NoInternalDeviceForConnect", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string exception_NoOuterConductorForConnect {
            get {
                return ResourceManager.GetString("exception_NoOuterConductorForConnect", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string exception_NoSnappointAvailableOn01 {
            get {
                return ResourceManager.GetString("exception_NoSnappointAvailableOn01", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string exception_NotEnoughUnassignedSnapPointsAvailableOnThe01ToMoveThe23 {
            get {
                return ResourceManager.GetString("exception_NotEnoughUnassignedSnapPointsAvailableOnThe01ToMoveThe23", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string exception_NotUniquePositionNumber {
            get {
                return ResourceManager.GetString("exception_NotUniquePositionNumber", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string exception_NotUniquePositionOrder0 {
            get {
                return ResourceManager.GetString("exception_NotUniquePositionOrder0", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string exception_NullFeature01Geometry {
            get {
                return ResourceManager.GetString("exception_NullFeature01Geometry", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string exception_NullIsAssignedAttribute {
            get {
                return ResourceManager.GetString("exception_NullIsAssignedAttribute", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string exception_PositionNumber0NotFoundOnSegment12 {
            get {
                return ResourceManager.GetString("exception_PositionNumber0NotFoundOnSegment12", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string exception_PositionNumberIsNull01 {
            get {
                return ResourceManager.GetString("exception_PositionNumberIsNull01", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string Exception_ReconfigureCircuitAndFlow_Feeder_FeederIsNotPartOfCircuit {
            get {
                return ResourceManager.GetString("Exception_ReconfigureCircuitAndFlow_Feeder_FeederIsNotPartOfCircuit", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string exception_Segment0NoTemplate {
            get {
                return ResourceManager.GetString("exception_Segment0NoTemplate", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string exception_SegmentHasNoGeometry {
            get {
                return ResourceManager.GetString("exception_SegmentHasNoGeometry", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string exception_SegmentNoFound {
            get {
                return ResourceManager.GetString("exception_SegmentNoFound", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string exception_SegmentNotSplitException {
            get {
                return ResourceManager.GetString("exception_SegmentNotSplitException", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string exception_SelectConductorToConnect {
            get {
                return ResourceManager.GetString("exception_SelectConductorToConnect", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string exception_SelectDeviceToConnect {
            get {
                return ResourceManager.GetString("exception_SelectDeviceToConnect", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string exception_SnappointsNotFound {
            get {
                return ResourceManager.GetString("exception_SnappointsNotFound", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string Exception_SpecifyRotationAngle {
            get {
                return ResourceManager.GetString("Exception_SpecifyRotationAngle", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string Exception_StructureCanNotResize {
            get {
                return ResourceManager.GetString("Exception_StructureCanNotResize", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string exception_StructureFID0NotFound {
            get {
                return ResourceManager.GetString("exception_StructureFID0NotFound", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string exception_SupportsOnlyStraits {
            get {
                return ResourceManager.GetString("exception_SupportsOnlyStraits", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string exception_Template0AssociateTo12NotFound {
            get {
                return ResourceManager.GetString("exception_Template0AssociateTo12NotFound", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string exception_TemplateInstanceNotFound {
            get {
                return ResourceManager.GetString("exception_TemplateInstanceNotFound", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string exception_TemplateMetaTablesNotFoundOrNotLoaded {
            get {
                return ResourceManager.GetString("exception_TemplateMetaTablesNotFoundOrNotLoaded", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string exception_TemplateNotDefinedFor01 {
            get {
                return ResourceManager.GetString("exception_TemplateNotDefinedFor01", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string exception_The01isAlreadyOnTheSnappoint {
            get {
                return ResourceManager.GetString("exception_The01isAlreadyOnTheSnappoint", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string exception_theNewFidModelHasNoEnoughSpace {
            get {
                return ResourceManager.GetString("exception_theNewFidModelHasNoEnoughSpace", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string exception_thePositionNumber0NotFound {
            get {
                return ResourceManager.GetString("exception_thePositionNumber0NotFound", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string exception_ThereAreNoPositionNumberAssigned {
            get {
                return ResourceManager.GetString("exception_ThereAreNoPositionNumberAssigned", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string exception_ThereAreNoPositionNumberAssignedToTheSnapPointOfTheTemplate {
            get {
                return ResourceManager.GetString("exception_ThereAreNoPositionNumberAssignedToTheSnapPointOfTheTemplate", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string exception_ThereAreNoTemplateAssociated {
            get {
                return ResourceManager.GetString("exception_ThereAreNoTemplateAssociated", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string exception_ThereAreNoUnassignedSnappointsAvailable {
            get {
                return ResourceManager.GetString("exception_ThereAreNoUnassignedSnappointsAvailable", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string exception_TheScaleOutofRange {
            get {
                return ResourceManager.GetString("exception_TheScaleOutofRange", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string Exception_TheSplitPointIsNotLocatedOnAParentItemCheckTheGeometryOfTheFeatures {
            get {
                return ResourceManager.GetString("Exception_TheSplitPointIsNotLocatedOnAParentItemCheckTheGeometryOfTheFeatures", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string Exception_UtilityFeatureNotFoundForFeature {
            get {
                return ResourceManager.GetString("Exception_UtilityFeatureNotFoundForFeature", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string exception_ValueMustBeGreaterThan0 {
            get {
                return ResourceManager.GetString("exception_ValueMustBeGreaterThan0", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string exception_ValueMustBeGreaterThanOrEquals0 {
            get {
                return ResourceManager.GetString("exception_ValueMustBeGreaterThanOrEquals0", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string ExceptionAtLeast2DuctsMustBeSelectedToPerformeAJoin {
            get {
                return ResourceManager.GetString("ExceptionAtLeast2DuctsMustBeSelectedToPerformeAJoin", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string ExceptionAtLeast2SegmentsMustBeSelectedToPerformeAJoin {
            get {
                return ResourceManager.GetString("ExceptionAtLeast2SegmentsMustBeSelectedToPerformeAJoin", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string ExceptionCouldNotCreateDeviceFromFeature {
            get {
                return ResourceManager.GetString("ExceptionCouldNotCreateDeviceFromFeature", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string ExceptionFeature0IsNotASegment {
            get {
                return ResourceManager.GetString("ExceptionFeature0IsNotASegment", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string ExceptionMessage_MoreThanOneStructureSelectedPleaseSelectOnlyOneStructure {
            get {
                return ResourceManager.GetString("ExceptionMessage_MoreThanOneStructureSelectedPleaseSelectOnlyOneStructure", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string ExceptionMessageNoFunctionFoundToDuplicateThe01Typ2 {
            get {
                return ResourceManager.GetString("ExceptionMessageNoFunctionFoundToDuplicateThe01Typ2", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string ExceptionText_Conductor0HasAnInvalidGeometryDuplicateVertexesOrLinear {
            get {
                return ResourceManager.GetString("ExceptionText_Conductor0HasAnInvalidGeometryDuplicateVertexesOrLinear", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string ExceptionText_Duct0HasAnInvalidGeometryDuplicateVertexesOrLinearArcs {
            get {
                return ResourceManager.GetString("ExceptionText_Duct0HasAnInvalidGeometryDuplicateVertexesOrLinearArcs", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string ExceptionText_NoSegmentFoundBelowTheStructuralNode0 {
            get {
                return ResourceManager.GetString("ExceptionText_NoSegmentFoundBelowTheStructuralNode0", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string ExceptionText_Segment0HasAnInvalidGeometryDuplicateVertexesOrLinear {
            get {
                return ResourceManager.GetString("ExceptionText_Segment0HasAnInvalidGeometryDuplicateVertexesOrLinear", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string ExceptionText_StructureNode0DoesNotLieOnTheSegment1 {
            get {
                return ResourceManager.GetString("ExceptionText_StructureNode0DoesNotLieOnTheSegment1", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string ExceptionTextArcsNotSupportedInGeodeticCS {
            get {
                return ResourceManager.GetString("ExceptionTextArcsNotSupportedInGeodeticCS", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string ExceptionTextCannotJoinDuctsWithDiverseTemplates {
            get {
                return ResourceManager.GetString("ExceptionTextCannotJoinDuctsWithDiverseTemplates", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string ExceptionTextCannotJoinInnerDuctWithOuterDuct {
            get {
                return ResourceManager.GetString("ExceptionTextCannotJoinInnerDuctWithOuterDuct", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string ExceptionTextCannotJoinSegmentsWithDiverseTemplates {
            get {
                return ResourceManager.GetString("ExceptionTextCannotJoinSegmentsWithDiverseTemplates", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string ExceptionTextCantConstructSpatialObject {
            get {
                return ResourceManager.GetString("ExceptionTextCantConstructSpatialObject", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string ExceptionTextDuctsAreLocatedInTheSameSegment {
            get {
                return ResourceManager.GetString("ExceptionTextDuctsAreLocatedInTheSameSegment", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string ExceptionTextFeature01IsNotAValidFeeder {
            get {
                return ResourceManager.GetString("ExceptionTextFeature01IsNotAValidFeeder", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string ExceptionTextFeature0IsNotAValidDevice {
            get {
                return ResourceManager.GetString("ExceptionTextFeature0IsNotAValidDevice", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string ExceptionTextFeature0IsNotAValidStructuralNode {
            get {
                return ResourceManager.GetString("ExceptionTextFeature0IsNotAValidStructuralNode", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string ExceptionTextFeatureClassDoesNotExist {
            get {
                return ResourceManager.GetString("ExceptionTextFeatureClassDoesNotExist", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string ExceptionTextInsertFeatureWithAttributeNotNull {
            get {
                return ResourceManager.GetString("ExceptionTextInsertFeatureWithAttributeNotNull", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string ExceptionTextInvalidGeometryOfFeature {
            get {
                return ResourceManager.GetString("ExceptionTextInvalidGeometryOfFeature", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string ExceptionTextJobTopicOfJobNotEditable {
            get {
                return ResourceManager.GetString("ExceptionTextJobTopicOfJobNotEditable", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string ExceptionTextNoFinalJobStateFoundUnableToRunStructureUpdate {
            get {
                return ResourceManager.GetString("ExceptionTextNoFinalJobStateFoundUnableToRunStructureUpdate", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string ExceptionTextNoPathFromOpenToLiveJobStateFound {
            get {
                return ResourceManager.GetString("ExceptionTextNoPathFromOpenToLiveJobStateFound", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string ExceptionTextNotPossibleToModifyInHistoricalView {
            get {
                return ResourceManager.GetString("ExceptionTextNotPossibleToModifyInHistoricalView", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string ExceptionTextSelectFeaturClassOperationCancelled {
            get {
                return ResourceManager.GetString("ExceptionTextSelectFeaturClassOperationCancelled", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string ExceptionTextSelectFeatureOperationCancelled {
            get {
                return ResourceManager.GetString("ExceptionTextSelectFeatureOperationCancelled", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string ExceptionTextSelectFeatureTypeOperationCanceled {
            get {
                return ResourceManager.GetString("ExceptionTextSelectFeatureTypeOperationCanceled", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string ExceptionTextSpecifiedParsingMethodNotImplemented {
            get {
                return ResourceManager.GetString("ExceptionTextSpecifiedParsingMethodNotImplemented", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string ExceptionTextStartFeatureHasToBeInCircuit {
            get {
                return ResourceManager.GetString("ExceptionTextStartFeatureHasToBeInCircuit", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string ExceptionTextStartFeatureHasToHavePhaseAssignedOrNewPhaseIsSet {
            get {
                return ResourceManager.GetString("ExceptionTextStartFeatureHasToHavePhaseAssignedOrNewPhaseIsSet", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string ExceptionTextStartFeatureNotAssignedWhenStartingWorkflow {
            get {
                return ResourceManager.GetString("ExceptionTextStartFeatureNotAssignedWhenStartingWorkflow", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string ExceptionTextTheElectricModuleDoesNotSupportSoftSplit {
            get {
                return ResourceManager.GetString("ExceptionTextTheElectricModuleDoesNotSupportSoftSplit", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string ExceptionTextTheFeature0HasAnInvalidGeometry {
            get {
                return ResourceManager.GetString("ExceptionTextTheFeature0HasAnInvalidGeometry", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string exeception_CantFindCsTemplateDefinition {
            get {
                return ResourceManager.GetString("exeception_CantFindCsTemplateDefinition", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string execption_ConductorSCanOnlyBeConnectedToOneDevice {
            get {
                return ResourceManager.GetString("execption_ConductorSCanOnlyBeConnectedToOneDevice", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string Feature0IsNotAConductor {
            get {
                return ResourceManager.GetString("Feature0IsNotAConductor", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string Feature0IsNotADuct {
            get {
                return ResourceManager.GetString("Feature0IsNotADuct", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string Feature0IsNotAValidElectricFeature {
            get {
                return ResourceManager.GetString("Feature0IsNotAValidElectricFeature", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string FeatureClassNotSupportedAsNewPole {
            get {
                return ResourceManager.GetString("FeatureClassNotSupportedAsNewPole", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string FeatureClassNotSupportedAsNewSegment {
            get {
                return ResourceManager.GetString("FeatureClassNotSupportedAsNewSegment", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string FeatureClassNotSupportedAsNewStructure {
            get {
                return ResourceManager.GetString("FeatureClassNotSupportedAsNewStructure", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string FeatureClassNotSupportedAsNewTower {
            get {
                return ResourceManager.GetString("FeatureClassNotSupportedAsNewTower", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string FeatureContainerName_Devices {
            get {
                return ResourceManager.GetString("FeatureContainerName_Devices", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string FeatureContainerName_Structures {
            get {
                return ResourceManager.GetString("FeatureContainerName_Structures", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string FeatureRuleDescForbidDuplicateDevice {
            get {
                return ResourceManager.GetString("FeatureRuleDescForbidDuplicateDevice", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string FeatureRuleDescrAutoSplitSegment {
            get {
                return ResourceManager.GetString("FeatureRuleDescrAutoSplitSegment", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string FeatureRuleDescrComputeNextMaintenanceDate {
            get {
                return ResourceManager.GetString("FeatureRuleDescrComputeNextMaintenanceDate", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string FeatureRuleDescrCreateDuctCrossSection {
            get {
                return ResourceManager.GetString("FeatureRuleDescrCreateDuctCrossSection", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string FeatureRuleDescrCreateSegmentCrossSection {
            get {
                return ResourceManager.GetString("FeatureRuleDescrCreateSegmentCrossSection", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string FeatureRuleDescrDeleteConductor {
            get {
                return ResourceManager.GetString("FeatureRuleDescrDeleteConductor", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string FeatureRuleDescrDeleteCSConductor {
            get {
                return ResourceManager.GetString("FeatureRuleDescrDeleteCSConductor", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string FeatureRuleDescrDeleteCSDuct {
            get {
                return ResourceManager.GetString("FeatureRuleDescrDeleteCSDuct", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string FeatureRuleDescrDeleteDuct {
            get {
                return ResourceManager.GetString("FeatureRuleDescrDeleteDuct", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string FeatureRuleDescrDeleteInternalFeature {
            get {
                return ResourceManager.GetString("FeatureRuleDescrDeleteInternalFeature", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string FeatureRuleDescrDeleteSegment {
            get {
                return ResourceManager.GetString("FeatureRuleDescrDeleteSegment", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string FeatureRuleDescrDeleteSnappoint {
            get {
                return ResourceManager.GetString("FeatureRuleDescrDeleteSnappoint", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string FeatureRuleDescrDeleteStructurePoint {
            get {
                return ResourceManager.GetString("FeatureRuleDescrDeleteStructurePoint", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string FeatureRuleDescriptionInsertStructureInternal {
            get {
                return ResourceManager.GetString("FeatureRuleDescriptionInsertStructureInternal", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string FeatureRuleDescrMoveAccordingSegment {
            get {
                return ResourceManager.GetString("FeatureRuleDescrMoveAccordingSegment", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string FeatureRuleDescrMoveAccordingSnappoint {
            get {
                return ResourceManager.GetString("FeatureRuleDescrMoveAccordingSnappoint", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string FeatureRuleDescrMoveConductorInCrossSection {
            get {
                return ResourceManager.GetString("FeatureRuleDescrMoveConductorInCrossSection", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string FeatureRuleDescrMoveCsLegendDecoration {
            get {
                return ResourceManager.GetString("FeatureRuleDescrMoveCsLegendDecoration", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string FeatureRuleDescrMoveDuctInCrossSection {
            get {
                return ResourceManager.GetString("FeatureRuleDescrMoveDuctInCrossSection", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string FeatureRuleDescrPropagateElectricValues {
            get {
                return ResourceManager.GetString("FeatureRuleDescrPropagateElectricValues", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string FeatureRuleDescrRotateCrossSection {
            get {
                return ResourceManager.GetString("FeatureRuleDescrRotateCrossSection", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string FeatureRuleDescrScaleCrossSection {
            get {
                return ResourceManager.GetString("FeatureRuleDescrScaleCrossSection", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string FeatureRuleDescrScaleCrossSectionDuct {
            get {
                return ResourceManager.GetString("FeatureRuleDescrScaleCrossSectionDuct", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string FeatureRuleDescrSplitMergeValidation {
            get {
                return ResourceManager.GetString("FeatureRuleDescrSplitMergeValidation", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string FeatureRuleDescrUpdatesTheDashboard {
            get {
                return ResourceManager.GetString("FeatureRuleDescrUpdatesTheDashboard", resourceCulture);
            }
        }
        
                [JetBrains.Annotations.NotNull]
        internal static string FeatureRuleDescrValidateConnectivity {
            get {
                return ResourceManager.GetString("FeatureRuleDescrValidateConnectivity", resourceCulture);
            }
        }
    }
}
