namespace Autodesk.Map.IM.Modules.Electric.Common.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Autodesk.Map.IM.ResXFileCodeGenerator.IMSimpleResXFileCodeGenerator", "1.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal partial class Resources {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        [JetBrains.Annotations.NotNullAttribute()]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (resourceMan == null) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Autodesk.Map.IM.Modules.Electric.Common.Properties.Resources", typeof(global::Autodesk.Map.IM.Modules.Electric.Common.Properties.Resources).Assembly);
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
        [JetBrains.Annotations.CanBeNullAttribute()]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string AddNewCrossSectionSegmentCommandName {
            get {
                return ResourceManager.GetString("AddNewCrossSectionSegmentCommandName", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string ButtonReturnWorldMap {
            get {
                return ResourceManager.GetString("ButtonReturnWorldMap", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string ButtonShowElectricExplorerWeb {
            get {
                return ResourceManager.GetString("ButtonShowElectricExplorerWeb", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string CanntChange0SegmentHasConnected1 {
            get {
                return ResourceManager.GetString("CanntChange0SegmentHasConnected1", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string CanntDeleteDuctFromCsTemplate {
            get {
                return ResourceManager.GetString("CanntDeleteDuctFromCsTemplate", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string CanntDeleteSegment01GoingThroughSeveralSegments {
            get {
                return ResourceManager.GetString("CanntDeleteSegment01GoingThroughSeveralSegments", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string CanntUpdateDuctTemplateNoEnoughSpace {
            get {
                return ResourceManager.GetString("CanntUpdateDuctTemplateNoEnoughSpace", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string CantAddConductorToSameDuct {
            get {
                return ResourceManager.GetString("CantAddConductorToSameDuct", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string CantAddConductorToSameSegment {
            get {
                return ResourceManager.GetString("CantAddConductorToSameSegment", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string CantAddDuctToSameDuct {
            get {
                return ResourceManager.GetString("CantAddDuctToSameDuct", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string CantAddDuctToSameSegment {
            get {
                return ResourceManager.GetString("CantAddDuctToSameSegment", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string CantAddFeatureToSameSegment {
            get {
                return ResourceManager.GetString("CantAddFeatureToSameSegment", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string CantDeleteDuctNotEnoughUnassignedSnappoints {
            get {
                return ResourceManager.GetString("CantDeleteDuctNotEnoughUnassignedSnappoints", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string CantMoveCsDuctFromCsTemplate {
            get {
                return ResourceManager.GetString("CantMoveCsDuctFromCsTemplate", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string CantMoveCsDuctToItsInternal {
            get {
                return ResourceManager.GetString("CantMoveCsDuctToItsInternal", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string CantMoveSnappointParentCsDuctFromCsTemplate {
            get {
                return ResourceManager.GetString("CantMoveSnappointParentCsDuctFromCsTemplate", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string CantSwapDuctsTheDuct0IsPartOfTemplate {
            get {
                return ResourceManager.GetString("CantSwapDuctsTheDuct0IsPartOfTemplate", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string CantSwapDuctsWithDifferentSegments {
            get {
                return ResourceManager.GetString("CantSwapDuctsWithDifferentSegments", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string CantSwapDuctWithItsInnerDuct {
            get {
                return ResourceManager.GetString("CantSwapDuctWithItsInnerDuct", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string CircuitAndFlowReconfigurationWorkflowFinished {
            get {
                return ResourceManager.GetString("CircuitAndFlowReconfigurationWorkflowFinished", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string CLI_ClearOnlySelected {
            get {
                return ResourceManager.GetString("CLI_ClearOnlySelected", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string CLI_CopyValuesFromFeatureFIDOr0ForNone0 {
            get {
                return ResourceManager.GetString("CLI_CopyValuesFromFeatureFIDOr0ForNone0", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string CLI_DefineTheState {
            get {
                return ResourceManager.GetString("CLI_DefineTheState", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string CLI_DefineTypeToDigitize {
            get {
                return ResourceManager.GetString("CLI_DefineTypeToDigitize", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string CLI_Error_FIDNotFoundInFeatureClass {
            get {
                return ResourceManager.GetString("CLI_Error_FIDNotFoundInFeatureClass", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string CLI_Error_InvalidFid0 {
            get {
                return ResourceManager.GetString("CLI_Error_InvalidFid0", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string CLI_Error_IsNotAValidFeatureClassNameOrCaption {
            get {
                return ResourceManager.GetString("CLI_Error_IsNotAValidFeatureClassNameOrCaption", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string CLI_Error_OnlyTheDefinedNamesCanBeUsed0 {
            get {
                return ResourceManager.GetString("CLI_Error_OnlyTheDefinedNamesCanBeUsed0", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string CLI_FeatureContainer {
            get {
                return ResourceManager.GetString("CLI_FeatureContainer", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string CLI_KeyWord_AllContainer {
            get {
                return ResourceManager.GetString("CLI_KeyWord_AllContainer", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string CLI_KeyWord_Delete {
            get {
                return ResourceManager.GetString("CLI_KeyWord_Delete", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string CLI_KeyWord_Mirror {
            get {
                return ResourceManager.GetString("CLI_KeyWord_Mirror", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string CLI_KeyWord_New {
            get {
                return ResourceManager.GetString("CLI_KeyWord_New", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string CLI_KeyWord_Off {
            get {
                return ResourceManager.GetString("CLI_KeyWord_Off", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string CLI_KeyWord_On {
            get {
                return ResourceManager.GetString("CLI_KeyWord_On", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string CLI_KeyWord_Rotate {
            get {
                return ResourceManager.GetString("CLI_KeyWord_Rotate", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string CLI_KeyWord_Scale {
            get {
                return ResourceManager.GetString("CLI_KeyWord_Scale", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string CLI_KeyWord_SplitJoinConductor {
            get {
                return ResourceManager.GetString("CLI_KeyWord_SplitJoinConductor", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string CLI_KeyWord_SplitJoinDuct {
            get {
                return ResourceManager.GetString("CLI_KeyWord_SplitJoinDuct", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string CLI_KeyWord_SplitJoinSegment {
            get {
                return ResourceManager.GetString("CLI_KeyWord_SplitJoinSegment", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string CLI_Message_FeaturesNotFound0 {
            get {
                return ResourceManager.GetString("CLI_Message_FeaturesNotFound0", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string CLI_Message_InvalidEntries0 {
            get {
                return ResourceManager.GetString("CLI_Message_InvalidEntries0", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string CLI_Message_SelectionContainsUnsupportedItemS0 {
            get {
                return ResourceManager.GetString("CLI_Message_SelectionContainsUnsupportedItemS0", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string CLI_Message_UseSelectedElectricFeaturesInElectricExplorerToCreate {
            get {
                return ResourceManager.GetString("CLI_Message_UseSelectedElectricFeaturesInElectricExplorerToCreate", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string CLI_Msg_AssignTheCircuit0ToTheSelectedFeederDevice1 {
            get {
                return ResourceManager.GetString("CLI_Msg_AssignTheCircuit0ToTheSelectedFeederDevice1", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string CLI_Msg_FeederDevice0FoundInStructure1 {
            get {
                return ResourceManager.GetString("CLI_Msg_FeederDevice0FoundInStructure1", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string CLI_Msg_SelectedFeature0IsNotADevice {
            get {
                return ResourceManager.GetString("CLI_Msg_SelectedFeature0IsNotADevice", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string CLI_Msg_SelectedStructureCannotHaveInternalFeatures {
            get {
                return ResourceManager.GetString("CLI_Msg_SelectedStructureCannotHaveInternalFeatures", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string CLI_Msg_SelectFeederDevice {
            get {
                return ResourceManager.GetString("CLI_Msg_SelectFeederDevice", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string CLI_Msg_SelectTheFeederDevice {
            get {
                return ResourceManager.GetString("CLI_Msg_SelectTheFeederDevice", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string CLI_Msg_StructureContainsMoreThenOneFeederDevice {
            get {
                return ResourceManager.GetString("CLI_Msg_StructureContainsMoreThenOneFeederDevice", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string CLI_Msg_StructureHasNoFeederDevice {
            get {
                return ResourceManager.GetString("CLI_Msg_StructureHasNoFeederDevice", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string CLI_Msg_TheSelectedFeature01IsNotAValidFeederDevice2 {
            get {
                return ResourceManager.GetString("CLI_Msg_TheSelectedFeature01IsNotAValidFeederDevice2", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string CLI_Msg_TheSelectedFeatureIsNotAValidCircuitFeederDevice {
            get {
                return ResourceManager.GetString("CLI_Msg_TheSelectedFeatureIsNotAValidCircuitFeederDevice", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string CLI_Msg_TheSelectedFeatureIsNotAValidSegment {
            get {
                return ResourceManager.GetString("CLI_Msg_TheSelectedFeatureIsNotAValidSegment", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string CLI_Msg_UseInternalViewToSelectTheFeederDevice {
            get {
                return ResourceManager.GetString("CLI_Msg_UseInternalViewToSelectTheFeederDevice", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string CLI_Prompt_AreYouSureYouWantToDeleteTheSelectedStructureInternals {
            get {
                return ResourceManager.GetString("CLI_Prompt_AreYouSureYouWantToDeleteTheSelectedStructureInternals", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string CLI_Prompt_CrossSection {
            get {
                return ResourceManager.GetString("CLI_Prompt_CrossSection", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string CLI_Prompt_ElectricFeaturesAreSelectedInTheElectricExplorerBut {
            get {
                return ResourceManager.GetString("CLI_Prompt_ElectricFeaturesAreSelectedInTheElectricExplorerBut", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string CLI_Prompt_EnterFIDS {
            get {
                return ResourceManager.GetString("CLI_Prompt_EnterFIDS", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string CLI_Prompt_SelectConductorsToJoin {
            get {
                return ResourceManager.GetString("CLI_Prompt_SelectConductorsToJoin", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string CLI_Prompt_SelectConductorsToJoinOntoThePrimary {
            get {
                return ResourceManager.GetString("CLI_Prompt_SelectConductorsToJoinOntoThePrimary", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string CLI_Prompt_SelectDuctsToJoin {
            get {
                return ResourceManager.GetString("CLI_Prompt_SelectDuctsToJoin", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string CLI_Prompt_SelectDuctsToJoinOntoThePrimary {
            get {
                return ResourceManager.GetString("CLI_Prompt_SelectDuctsToJoinOntoThePrimary", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string CLI_Prompt_SelectPrimaryConductor {
            get {
                return ResourceManager.GetString("CLI_Prompt_SelectPrimaryConductor", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string CLI_Prompt_SelectPrimaryDuct {
            get {
                return ResourceManager.GetString("CLI_Prompt_SelectPrimaryDuct", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string CLI_Prompt_SelectPrimarySegment {
            get {
                return ResourceManager.GetString("CLI_Prompt_SelectPrimarySegment", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string CLI_Prompt_SelectProfile {
            get {
                return ResourceManager.GetString("CLI_Prompt_SelectProfile", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string CLI_Prompt_SelectSegmentsToJoin {
            get {
                return ResourceManager.GetString("CLI_Prompt_SelectSegmentsToJoin", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string CLI_Prompt_SelectSegmentsToJoinOntoThePrimary {
            get {
                return ResourceManager.GetString("CLI_Prompt_SelectSegmentsToJoinOntoThePrimary", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string CLI_Prompt_SelectTheConductorToSplit {
            get {
                return ResourceManager.GetString("CLI_Prompt_SelectTheConductorToSplit", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string CLI_Prompt_SelectTheDuctToSplit {
            get {
                return ResourceManager.GetString("CLI_Prompt_SelectTheDuctToSplit", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string CLI_Prompt_SelectTheSegmentToSplit {
            get {
                return ResourceManager.GetString("CLI_Prompt_SelectTheSegmentToSplit", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string CLI_Prompt_WhichFeatureTypeWouldYouLikeToJoin {
            get {
                return ResourceManager.GetString("CLI_Prompt_WhichFeatureTypeWouldYouLikeToJoin", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string CLI_Prompt_WhichFeatureTypeWouldYouLikeToSplit {
            get {
                return ResourceManager.GetString("CLI_Prompt_WhichFeatureTypeWouldYouLikeToSplit", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string CLI_SelectTheStructures {
            get {
                return ResourceManager.GetString("CLI_SelectTheStructures", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string CLIMapStandard_SelectObject {
            get {
                return ResourceManager.GetString("CLIMapStandard_SelectObject", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string CommandNameCreateCircuit {
            get {
                return ResourceManager.GetString("CommandNameCreateCircuit", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string CommandNameCreateConductor {
            get {
                return ResourceManager.GetString("CommandNameCreateConductor", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string CommandNameCreateDevice {
            get {
                return ResourceManager.GetString("CommandNameCreateDevice", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string CommandNameCreateDuct {
            get {
                return ResourceManager.GetString("CommandNameCreateDuct", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string CommandNameCreateFiber {
            get {
                return ResourceManager.GetString("CommandNameCreateFiber", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string CommandNameCreatePole {
            get {
                return ResourceManager.GetString("CommandNameCreatePole", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string CommandNameCreateSegment {
            get {
                return ResourceManager.GetString("CommandNameCreateSegment", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string CommandNameCreateStructure {
            get {
                return ResourceManager.GetString("CommandNameCreateStructure", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string CommandNameDeleteSelectedItems {
            get {
                return ResourceManager.GetString("CommandNameDeleteSelectedItems", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string CommandNameJoinConductors {
            get {
                return ResourceManager.GetString("CommandNameJoinConductors", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string CommandNameJoinDucts {
            get {
                return ResourceManager.GetString("CommandNameJoinDucts", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string CommandNameJoinSegments {
            get {
                return ResourceManager.GetString("CommandNameJoinSegments", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string CommandNameSelectFromTrace {
            get {
                return ResourceManager.GetString("CommandNameSelectFromTrace", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string CommandNameSelectInsertPointForTemplate {
            get {
                return ResourceManager.GetString("CommandNameSelectInsertPointForTemplate", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string CommandNameSplit {
            get {
                return ResourceManager.GetString("CommandNameSplit", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string ConductorIsNotConnectedToTwoDevices {
            get {
                return ResourceManager.GetString("ConductorIsNotConnectedToTwoDevices", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string ConductorSDeviceSAlreadyAssignedToACircuitAssignFeature {
            get {
                return ResourceManager.GetString("ConductorSDeviceSAlreadyAssignedToACircuitAssignFeature", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string ConfigureVoltageAttributesErrorMainInstruction {
            get {
                return ResourceManager.GetString("ConfigureVoltageAttributesErrorMainInstruction", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string ConfigureVoltageAttributesErrorMessage {
            get {
                return ResourceManager.GetString("ConfigureVoltageAttributesErrorMessage", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string ConfigureVoltageAttributesErrorTitle {
            get {
                return ResourceManager.GetString("ConfigureVoltageAttributesErrorTitle", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string Confirm_AddTopology {
            get {
                return ResourceManager.GetString("Confirm_AddTopology", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string Confirm_AssignCircuitToConductor {
            get {
                return ResourceManager.GetString("Confirm_AssignCircuitToConductor", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string Confirm_AssignCircuitToDevice {
            get {
                return ResourceManager.GetString("Confirm_AssignCircuitToDevice", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string CrossSectionAutoPlaceConfirmMessage {
            get {
                return ResourceManager.GetString("CrossSectionAutoPlaceConfirmMessage", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string CrossSectionLabelTextBeforeInsertUpdate {
            get {
                return ResourceManager.GetString("CrossSectionLabelTextBeforeInsertUpdate", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string DefaultNewProfileName {
            get {
                return ResourceManager.GetString("DefaultNewProfileName", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string DefaultProfileName_All {
            get {
                return ResourceManager.GetString("DefaultProfileName_All", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string DefaultProfileName_StructureInternal {
            get {
                return ResourceManager.GetString("DefaultProfileName_StructureInternal", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string DefaultProfileName_Underground {
            get {
                return ResourceManager.GetString("DefaultProfileName_Underground", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string Device0DoesNotLieOnTheConductor1 {
            get {
                return ResourceManager.GetString("Device0DoesNotLieOnTheConductor1", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string DeviceType_Conductor {
            get {
                return ResourceManager.GetString("DeviceType_Conductor", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string DeviceType_Feeder {
            get {
                return ResourceManager.GetString("DeviceType_Feeder", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string DeviceType_Load {
            get {
                return ResourceManager.GetString("DeviceType_Load", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string DeviceType_NotSupported {
            get {
                return ResourceManager.GetString("DeviceType_NotSupported", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string DeviceType_Protective {
            get {
                return ResourceManager.GetString("DeviceType_Protective", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string DeviceType_Switchable {
            get {
                return ResourceManager.GetString("DeviceType_Switchable", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string DeviceType_Undefined {
            get {
                return ResourceManager.GetString("DeviceType_Undefined", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string DialogButtonCreateMaintenance {
            get {
                return ResourceManager.GetString("DialogButtonCreateMaintenance", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string DialogButtonCreateObservation {
            get {
                return ResourceManager.GetString("DialogButtonCreateObservation", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string DialogButtonFindAlternativeSupply {
            get {
                return ResourceManager.GetString("DialogButtonFindAlternativeSupply", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string DialogButtonFindFedDevices {
            get {
                return ResourceManager.GetString("DialogButtonFindFedDevices", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string DialogButtonFindFeeders {
            get {
                return ResourceManager.GetString("DialogButtonFindFeeders", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string DialogButtonFindOpenDevices {
            get {
                return ResourceManager.GetString("DialogButtonFindOpenDevices", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string DialogTitleConnectDeviceWithConductor {
            get {
                return ResourceManager.GetString("DialogTitleConnectDeviceWithConductor", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string DialogTitleSelectTheDisplayModelForTheStructuralInternal {
            get {
                return ResourceManager.GetString("DialogTitleSelectTheDisplayModelForTheStructuralInternal", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string digitizeAnchorPoint {
            get {
                return ResourceManager.GetString("digitizeAnchorPoint", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string DigitizeCsDecoration {
            get {
                return ResourceManager.GetString("DigitizeCsDecoration", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string DigitizeOriginCrossSection {
            get {
                return ResourceManager.GetString("DigitizeOriginCrossSection", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string DigitizeOriginPoint {
            get {
                return ResourceManager.GetString("DigitizeOriginPoint", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string DigitizePrompt {
            get {
                return ResourceManager.GetString("DigitizePrompt", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string DigitizeSnappoint {
            get {
                return ResourceManager.GetString("DigitizeSnappoint", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string DigitizeSnappointArray {
            get {
                return ResourceManager.GetString("DigitizeSnappointArray", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string dlgTitle_DataError {
            get {
                return ResourceManager.GetString("dlgTitle_DataError", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string dlgTitle_Delete {
            get {
                return ResourceManager.GetString("dlgTitle_Delete", resourceCulture);
            }
        }
    }
}
