namespace Autodesk.Map.IM.Modules.Electric.Common.Properties {
    using global::System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal partial class Resources {

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string FeatureRuleWarningTemplateIsNotDuctModelSuitable {
            get {
                return ResourceManager.GetString("FeatureRuleWarningTemplateIsNotDuctModelSuitable", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string FeatureRuleWarningTemplateIsNotSegmentModelSuitable {
            get {
                return ResourceManager.GetString("FeatureRuleWarningTemplateIsNotSegmentModelSuitable", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Feeder0HasNoForwardConnectedConductors {
            get {
                return ResourceManager.GetString("Feeder0HasNoForwardConnectedConductors", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string FeederTypeTitle {
            get {
                return ResourceManager.GetString("FeederTypeTitle", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string FlowOfCircuitIsntWellDefinedRunOtherWorkflowForCircuit {
            get {
                return ResourceManager.GetString("FlowOfCircuitIsntWellDefinedRunOtherWorkflowForCircuit", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string FunctionNameAddElementsFromMap {
            get {
                return ResourceManager.GetString("FunctionNameAddElementsFromMap", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string FunctionNameAddNewCrossSection {
            get {
                return ResourceManager.GetString("FunctionNameAddNewCrossSection", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string FunctionNameAddTopologyToConductor {
            get {
                return ResourceManager.GetString("FunctionNameAddTopologyToConductor", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string FunctionNameAddTopologyToDevice {
            get {
                return ResourceManager.GetString("FunctionNameAddTopologyToDevice", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string FunctionNameCircuitFromTrace {
            get {
                return ResourceManager.GetString("FunctionNameCircuitFromTrace", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string FunctionNameClearAll {
            get {
                return ResourceManager.GetString("FunctionNameClearAll", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string FunctionNameClearSelected {
            get {
                return ResourceManager.GetString("FunctionNameClearSelected", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string FunctionNameDelete {
            get {
                return ResourceManager.GetString("FunctionNameDelete", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string FunctionNameDigitizeNewConductor {
            get {
                return ResourceManager.GetString("FunctionNameDigitizeNewConductor", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string FunctionNameHighlight {
            get {
                return ResourceManager.GetString("FunctionNameHighlight", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string FunctionNameHighlightAll {
            get {
                return ResourceManager.GetString("FunctionNameHighlightAll", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string FunctionNameHighlightSelected {
            get {
                return ResourceManager.GetString("FunctionNameHighlightSelected", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string FunctionNameInvertSelection {
            get {
                return ResourceManager.GetString("FunctionNameInvertSelection", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string FunctionNameJoin {
            get {
                return ResourceManager.GetString("FunctionNameJoin", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string FunctionNameMirrorCrossSection {
            get {
                return ResourceManager.GetString("FunctionNameMirrorCrossSection", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string FunctionNameNewCircuit {
            get {
                return ResourceManager.GetString("FunctionNameNewCircuit", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string FunctionNameNewConductor {
            get {
                return ResourceManager.GetString("FunctionNameNewConductor", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string FunctionNameNewDuct {
            get {
                return ResourceManager.GetString("FunctionNameNewDuct", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string FunctionNameNewFiber {
            get {
                return ResourceManager.GetString("FunctionNameNewFiber", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string FunctionNameNewPole {
            get {
                return ResourceManager.GetString("FunctionNameNewPole", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string FunctionNameNewSegment {
            get {
                return ResourceManager.GetString("FunctionNameNewSegment", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string FunctionNameNewTower {
            get {
                return ResourceManager.GetString("FunctionNameNewTower", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string FunctionNameReconfigureCircuit {
            get {
                return ResourceManager.GetString("FunctionNameReconfigureCircuit", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string FunctionNameRefresh {
            get {
                return ResourceManager.GetString("FunctionNameRefresh", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string FunctionNameRemoveInternal {
            get {
                return ResourceManager.GetString("FunctionNameRemoveInternal", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string FunctionNameRemoveTopologyToConductor {
            get {
                return ResourceManager.GetString("FunctionNameRemoveTopologyToConductor", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string FunctionNameRotateCrossSection {
            get {
                return ResourceManager.GetString("FunctionNameRotateCrossSection", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string FunctionNameScaleCrossSection {
            get {
                return ResourceManager.GetString("FunctionNameScaleCrossSection", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string FunctionNameSelectFromMap {
            get {
                return ResourceManager.GetString("FunctionNameSelectFromMap", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string FunctionNameSelectFromTrace {
            get {
                return ResourceManager.GetString("FunctionNameSelectFromTrace", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string FunctionNameSelectInferior {
            get {
                return ResourceManager.GetString("FunctionNameSelectInferior", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string FunctionNameSelectStartFeeder {
            get {
                return ResourceManager.GetString("FunctionNameSelectStartFeeder", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string FunctionNameSelectSuperior {
            get {
                return ResourceManager.GetString("FunctionNameSelectSuperior", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string FunctionNameShowForm {
            get {
                return ResourceManager.GetString("FunctionNameShowForm", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string FunctionNameSplit {
            get {
                return ResourceManager.GetString("FunctionNameSplit", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string FunctionNameStructureInternal {
            get {
                return ResourceManager.GetString("FunctionNameStructureInternal", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string FunctionNameSwapDuct {
            get {
                return ResourceManager.GetString("FunctionNameSwapDuct", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string FunctionNameTemplates {
            get {
                return ResourceManager.GetString("FunctionNameTemplates", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string FunctionNoTemplatesAvailable {
            get {
                return ResourceManager.GetString("FunctionNoTemplatesAvailable", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string FunctionToolTipDigitizeNewConductor {
            get {
                return ResourceManager.GetString("FunctionToolTipDigitizeNewConductor", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string FunctionToolTipJoinConductorsInTheMap {
            get {
                return ResourceManager.GetString("FunctionToolTipJoinConductorsInTheMap", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string FunctionToolTipJoinDuctsInTheMap {
            get {
                return ResourceManager.GetString("FunctionToolTipJoinDuctsInTheMap", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string FunctionToolTipJoinSegmentsInTheMap {
            get {
                return ResourceManager.GetString("FunctionToolTipJoinSegmentsInTheMap", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string FunctionToolTipJoinTheSelectedConductorsWithTheFirstSelectedConductor {
            get {
                return ResourceManager.GetString("FunctionToolTipJoinTheSelectedConductorsWithTheFirstSelectedConductor", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string FunctionToolTipJoinTheSelectedDuctsWithTheFirstSelectedDuct {
            get {
                return ResourceManager.GetString("FunctionToolTipJoinTheSelectedDuctsWithTheFirstSelectedDuct", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string FunctionToolTipJoinTheSelectedSegmentsWithTheFirstSelectedSegment {
            get {
                return ResourceManager.GetString("FunctionToolTipJoinTheSelectedSegmentsWithTheFirstSelectedSegment", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string FunctionToolTipNewConductor {
            get {
                return ResourceManager.GetString("FunctionToolTipNewConductor", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string FunctionToolTipRefreshTheCurrentList {
            get {
                return ResourceManager.GetString("FunctionToolTipRefreshTheCurrentList", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string FunctionToolTipSplitConductorInTheMap {
            get {
                return ResourceManager.GetString("FunctionToolTipSplitConductorInTheMap", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string FunctionToolTipSplitDuctInTheMap {
            get {
                return ResourceManager.GetString("FunctionToolTipSplitDuctInTheMap", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string FunctionToolTipSplitSegmentInTheMap {
            get {
                return ResourceManager.GetString("FunctionToolTipSplitSegmentInTheMap", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string FunctionToolTipSplitTheSelectedConductor {
            get {
                return ResourceManager.GetString("FunctionToolTipSplitTheSelectedConductor", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string FunctionToolTipSplitTheSelectedDuct {
            get {
                return ResourceManager.GetString("FunctionToolTipSplitTheSelectedDuct", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string FunctionToolTipSplitTheSelectedSegment {
            get {
                return ResourceManager.GetString("FunctionToolTipSplitTheSelectedSegment", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string GetColumnOffset {
            get {
                return ResourceManager.GetString("GetColumnOffset", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string GetRadius {
            get {
                return ResourceManager.GetString("GetRadius", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string GetRowOffset {
            get {
                return ResourceManager.GetString("GetRowOffset", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string GridViewColumnDeviceClassName {
            get {
                return ResourceManager.GetString("GridViewColumnDeviceClassName", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string GridViewColumnFeatureClassCaption {
            get {
                return ResourceManager.GetString("GridViewColumnFeatureClassCaption", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string grpContainerVisibilityText {
            get {
                return ResourceManager.GetString("grpContainerVisibilityText", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string help_ElectricOptions {
            get {
                return ResourceManager.GetString("help_ElectricOptions", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string InvalidColumnOffset {
            get {
                return ResourceManager.GetString("InvalidColumnOffset", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string InvalidColumns {
            get {
                return ResourceManager.GetString("InvalidColumns", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string InvalidCsTemplate0WrongOrignNumber {
            get {
                return ResourceManager.GetString("InvalidCsTemplate0WrongOrignNumber", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string InvalidDuctTemplate0SnappointsMustBeUnassigned {
            get {
                return ResourceManager.GetString("InvalidDuctTemplate0SnappointsMustBeUnassigned", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string InvalidItems {
            get {
                return ResourceManager.GetString("InvalidItems", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string InvalidOperationException_HistoryFeatureClass {
            get {
                return ResourceManager.GetString("InvalidOperationException_HistoryFeatureClass", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string InvalidRadius {
            get {
                return ResourceManager.GetString("InvalidRadius", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string InvalidRowOffset {
            get {
                return ResourceManager.GetString("InvalidRowOffset", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string InvalidRows {
            get {
                return ResourceManager.GetString("InvalidRows", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string InvalidTemplate0NullIsAssigned {
            get {
                return ResourceManager.GetString("InvalidTemplate0NullIsAssigned", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string InvalidTemplate0NullPositionNumber {
            get {
                return ResourceManager.GetString("InvalidTemplate0NullPositionNumber", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string InvalidTemplate0Positionnumber1NotUnique {
            get {
                return ResourceManager.GetString("InvalidTemplate0Positionnumber1NotUnique", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string InvalidTemplate0UseNoExistingReferRow {
            get {
                return ResourceManager.GetString("InvalidTemplate0UseNoExistingReferRow", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string InvalidTopology {
            get {
                return ResourceManager.GetString("InvalidTopology", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string LogicalTracing_TracingWorkerMethod_Resolve_network_loops {
            get {
                return ResourceManager.GetString("LogicalTracing_TracingWorkerMethod_Resolve_network_loops", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string LogicalTracing_TracingWorkerMethod_Search_phase_loops {
            get {
                return ResourceManager.GetString("LogicalTracing_TracingWorkerMethod_Search_phase_loops", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string LogicalTracing_TracingWorkerMethod_Validate_circuits {
            get {
                return ResourceManager.GetString("LogicalTracing_TracingWorkerMethod_Validate_circuits", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MapCommandELAddByFID {
            get {
                return ResourceManager.GetString("MapCommandELAddByFID", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MapCommandELAddFromMap {
            get {
                return ResourceManager.GetString("MapCommandELAddFromMap", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MapCommandELAddFromTrace {
            get {
                return ResourceManager.GetString("MapCommandELAddFromTrace", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MapCommandELAddUndergroundConductor {
            get {
                return ResourceManager.GetString("MapCommandELAddUndergroundConductor", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MapCommandELAutoHighlight {
            get {
                return ResourceManager.GetString("MapCommandELAutoHighlight", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MapCommandELAutoZoom {
            get {
                return ResourceManager.GetString("MapCommandELAutoZoom", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MapCommandELClearContainer {
            get {
                return ResourceManager.GetString("MapCommandELClearContainer", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MapCommandELCreateCircuitFromSelection {
            get {
                return ResourceManager.GetString("MapCommandELCreateCircuitFromSelection", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MapCommandELCreateDevice {
            get {
                return ResourceManager.GetString("MapCommandELCreateDevice", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MapCommandELCreateDuct {
            get {
                return ResourceManager.GetString("MapCommandELCreateDuct", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MapCommandELCreateFiber {
            get {
                return ResourceManager.GetString("MapCommandELCreateFiber", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MapCommandELCreateLinestringConductor {
            get {
                return ResourceManager.GetString("MapCommandELCreateLinestringConductor", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MapCommandELCreateSegment {
            get {
                return ResourceManager.GetString("MapCommandELCreateSegment", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MapCommandELCreateStructure {
            get {
                return ResourceManager.GetString("MapCommandELCreateStructure", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MapCommandELCrossSection {
            get {
                return ResourceManager.GetString("MapCommandELCrossSection", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MapCommandELDeleteStructureInternal {
            get {
                return ResourceManager.GetString("MapCommandELDeleteStructureInternal", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MapCommandELDuplicateFeature {
            get {
                return ResourceManager.GetString("MapCommandELDuplicateFeature", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MapCommandELJoin {
            get {
                return ResourceManager.GetString("MapCommandELJoin", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MapCommandELProfile {
            get {
                return ResourceManager.GetString("MapCommandELProfile", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MapCommandELShowStructureInternal {
            get {
                return ResourceManager.GetString("MapCommandELShowStructureInternal", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MapCommandELSplit {
            get {
                return ResourceManager.GetString("MapCommandELSplit", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MapCommandELSwapDucts {
            get {
                return ResourceManager.GetString("MapCommandELSwapDucts", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MapCommandsELCreateCircuitFromTrace {
            get {
                return ResourceManager.GetString("MapCommandsELCreateCircuitFromTrace", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string mbox_DeleteSelectedFeatures {
            get {
                return ResourceManager.GetString("mbox_DeleteSelectedFeatures", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string mboxTitle_DeleteFeatures {
            get {
                return ResourceManager.GetString("mboxTitle_DeleteFeatures", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MenuItemCrossSectionDuct {
            get {
                return ResourceManager.GetString("MenuItemCrossSectionDuct", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MenuItemDecorationLine {
            get {
                return ResourceManager.GetString("MenuItemDecorationLine", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MenuItemDecorationPoint {
            get {
                return ResourceManager.GetString("MenuItemDecorationPoint", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MenuItemDecorationPolygon {
            get {
                return ResourceManager.GetString("MenuItemDecorationPolygon", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MenuItemFunctionCreateMaintenance {
            get {
                return ResourceManager.GetString("MenuItemFunctionCreateMaintenance", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MenuItemFunctionCreateObservation {
            get {
                return ResourceManager.GetString("MenuItemFunctionCreateObservation", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MenuItemFunctionFindAlternativeSupply {
            get {
                return ResourceManager.GetString("MenuItemFunctionFindAlternativeSupply", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MenuItemFunctionFindFedDevices {
            get {
                return ResourceManager.GetString("MenuItemFunctionFindFedDevices", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MenuItemFunctionFindFeeders {
            get {
                return ResourceManager.GetString("MenuItemFunctionFindFeeders", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MenuItemFunctionFindOpenDevices {
            get {
                return ResourceManager.GetString("MenuItemFunctionFindOpenDevices", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MenuItemFunctionMain {
            get {
                return ResourceManager.GetString("MenuItemFunctionMain", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MenuItemSnapPointArray {
            get {
                return ResourceManager.GetString("MenuItemSnapPointArray", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MenuItemSnapPointSingle {
            get {
                return ResourceManager.GetString("MenuItemSnapPointSingle", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Message_JoinConductorS0IntoConductor1FirstSelected {
            get {
                return ResourceManager.GetString("Message_JoinConductorS0IntoConductor1FirstSelected", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Message_JoinDuctS0IntoDuct1FirstSelected {
            get {
                return ResourceManager.GetString("Message_JoinDuctS0IntoDuct1FirstSelected", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MessageBox_Title_Error {
            get {
                return ResourceManager.GetString("MessageBox_Title_Error", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MessageJoinSegmentS0IntoSegment1FirstSelected {
            get {
                return ResourceManager.GetString("MessageJoinSegmentS0IntoSegment1FirstSelected", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MisconfigurationBetweenCircuitAndFeederDevice {
            get {
                return ResourceManager.GetString("MisconfigurationBetweenCircuitAndFeederDevice", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string ModuleName {
            get {
                return ResourceManager.GetString("ModuleName", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string msg_DeleteProfile {
            get {
                return ResourceManager.GetString("msg_DeleteProfile", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string msgActiveCommandInACAD {
            get {
                return ResourceManager.GetString("msgActiveCommandInACAD", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MsgCircuitNotEqual {
            get {
                return ResourceManager.GetString("MsgCircuitNotEqual", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MsgConductorFound {
            get {
                return ResourceManager.GetString("MsgConductorFound", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MsgDeviceFound {
            get {
                return ResourceManager.GetString("MsgDeviceFound", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MsgDevices0MovedToInternal {
            get {
                return ResourceManager.GetString("MsgDevices0MovedToInternal", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MsgEstablishConnByHand {
            get {
                return ResourceManager.GetString("MsgEstablishConnByHand", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MsgExistingDevice0Deleted {
            get {
                return ResourceManager.GetString("MsgExistingDevice0Deleted", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MsgInsertStructure {
            get {
                return ResourceManager.GetString("MsgInsertStructure", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MsgLayer0NotFound {
            get {
                return ResourceManager.GetString("MsgLayer0NotFound", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MsgMoveDevicesToStructure {
            get {
                return ResourceManager.GetString("MsgMoveDevicesToStructure", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MsgMultiDevices0AtSamePotion {
            get {
                return ResourceManager.GetString("MsgMultiDevices0AtSamePotion", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MsgNoAvailableStructureFound {
            get {
                return ResourceManager.GetString("MsgNoAvailableStructureFound", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MsgNoConductorFound {
            get {
                return ResourceManager.GetString("MsgNoConductorFound", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MsgNoDeviceFound {
            get {
                return ResourceManager.GetString("MsgNoDeviceFound", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MsgNoOuterTopologyForDevice {
            get {
                return ResourceManager.GetString("MsgNoOuterTopologyForDevice", resourceCulture);
            }
        }
    }
}
