namespace Autodesk.Map.IM.Modules.Electric.Common.Properties {
    internal partial class Resources {
        public static class KeyNames {
            public const string AddNewCrossSectionSegmentCommandName = "AddNewCrossSectionSegmentCommandName";

            public const string ButtonReturnWorldMap = "ButtonReturnWorldMap";

            public const string ButtonShowElectricExplorerWeb = "ButtonShowElectricExplorerWeb";

            public const string CanntChange0SegmentHasConnected1 = "CanntChange0SegmentHasConnected1";

            public const string CanntDeleteDuctFromCsTemplate = "CanntDeleteDuctFromCsTemplate";

            public const string CanntDeleteSegment01GoingThroughSeveralSegments = "CanntDeleteSegment01GoingThroughSeveralSegments";

            public const string CanntUpdateDuctTemplateNoEnoughSpace = "CanntUpdateDuctTemplateNoEnoughSpace";

            public const string CantAddConductorToSameDuct = "CantAddConductorToSameDuct";

            public const string CantAddConductorToSameSegment = "CantAddConductorToSameSegment";

            public const string CantAddDuctToSameDuct = "CantAddDuctToSameDuct";

            public const string CantAddDuctToSameSegment = "CantAddDuctToSameSegment";

            public const string CantAddFeatureToSameSegment = "CantAddFeatureToSameSegment";

            public const string CantDeleteDuctNotEnoughUnassignedSnappoints = "CantDeleteDuctNotEnoughUnassignedSnappoints";

            public const string CantMoveCsDuctFromCsTemplate = "CantMoveCsDuctFromCsTemplate";

            public const string CantMoveCsDuctToItsInternal = "CantMoveCsDuctToItsInternal";

            public const string CantMoveSnappointParentCsDuctFromCsTemplate = "CantMoveSnappointParentCsDuctFromCsTemplate";

            public const string CantSwapDuctsTheDuct0IsPartOfTemplate = "CantSwapDuctsTheDuct0IsPartOfTemplate";

            public const string CantSwapDuctsWithDifferentSegments = "CantSwapDuctsWithDifferentSegments";

            public const string CantSwapDuctWithItsInnerDuct = "CantSwapDuctWithItsInnerDuct";

            public const string CircuitAndFlowReconfigurationWorkflowFinished = "CircuitAndFlowReconfigurationWorkflowFinished";

            public const string CLI_ClearOnlySelected = "CLI_ClearOnlySelected";

            public const string CLI_CopyValuesFromFeatureFIDOr0ForNone0 = "CLI_CopyValuesFromFeatureFIDOr0ForNone0";

            public const string CLI_DefineTheState = "CLI_DefineTheState";

            public const string CLI_DefineTypeToDigitize = "CLI_DefineTypeToDigitize";

            public const string CLI_Error_FIDNotFoundInFeatureClass = "CLI_Error_FIDNotFoundInFeatureClass";

            public const string CLI_Error_InvalidFid0 = "CLI_Error_InvalidFid0";

            public const string CLI_Error_IsNotAValidFeatureClassNameOrCaption = "CLI_Error_IsNotAValidFeatureClassNameOrCaption";

            public const string CLI_Error_OnlyTheDefinedNamesCanBeUsed0 = "CLI_Error_OnlyTheDefinedNamesCanBeUsed0";

            public const string CLI_FeatureContainer = "CLI_FeatureContainer";

            public const string CLI_KeyWord_AllContainer = "CLI_KeyWord_AllContainer";

            public const string CLI_KeyWord_Delete = "CLI_KeyWord_Delete";

            public const string CLI_KeyWord_Mirror = "CLI_KeyWord_Mirror";

            public const string CLI_KeyWord_New = "CLI_KeyWord_New";

            public const string CLI_KeyWord_Off = "CLI_KeyWord_Off";

            public const string CLI_KeyWord_On = "CLI_KeyWord_On";

            public const string CLI_KeyWord_Rotate = "CLI_KeyWord_Rotate";

            public const string CLI_KeyWord_Scale = "CLI_KeyWord_Scale";

            public const string CLI_KeyWord_SplitJoinConductor = "CLI_KeyWord_SplitJoinConductor";

            public const string CLI_KeyWord_SplitJoinDuct = "CLI_KeyWord_SplitJoinDuct";

            public const string CLI_KeyWord_SplitJoinSegment = "CLI_KeyWord_SplitJoinSegment";

            public const string CLI_Message_FeaturesNotFound0 = "CLI_Message_FeaturesNotFound0";

            public const string CLI_Message_InvalidEntries0 = "CLI_Message_InvalidEntries0";

            public const string CLI_Message_SelectionContainsUnsupportedItemS0 = "CLI_Message_SelectionContainsUnsupportedItemS0";

            public const string CLI_Message_UseSelectedElectricFeaturesInElectricExplorerToCreate = "CLI_Message_UseSelectedElectricFeaturesInElectricExplorerToCreate";

            public const string CLI_Msg_AssignTheCircuit0ToTheSelectedFeederDevice1 = "CLI_Msg_AssignTheCircuit0ToTheSelectedFeederDevice1";

            public const string CLI_Msg_FeederDevice0FoundInStructure1 = "CLI_Msg_FeederDevice0FoundInStructure1";

            public const string CLI_Msg_SelectedFeature0IsNotADevice = "CLI_Msg_SelectedFeature0IsNotADevice";

            public const string CLI_Msg_SelectedStructureCannotHaveInternalFeatures = "CLI_Msg_SelectedStructureCannotHaveInternalFeatures";

            public const string CLI_Msg_SelectFeederDevice = "CLI_Msg_SelectFeederDevice";

            public const string CLI_Msg_SelectTheFeederDevice = "CLI_Msg_SelectTheFeederDevice";

            public const string CLI_Msg_StructureContainsMoreThenOneFeederDevice = "CLI_Msg_StructureContainsMoreThenOneFeederDevice";

            public const string CLI_Msg_StructureHasNoFeederDevice = "CLI_Msg_StructureHasNoFeederDevice";

            public const string CLI_Msg_TheSelectedFeature01IsNotAValidFeederDevice2 = "CLI_Msg_TheSelectedFeature01IsNotAValidFeederDevice2";

            public const string CLI_Msg_TheSelectedFeatureIsNotAValidCircuitFeederDevice = "CLI_Msg_TheSelectedFeatureIsNotAValidCircuitFeederDevice";

            public const string CLI_Msg_TheSelectedFeatureIsNotAValidSegment = "CLI_Msg_TheSelectedFeatureIsNotAValidSegment";

            public const string CLI_Msg_UseInternalViewToSelectTheFeederDevice = "CLI_Msg_UseInternalViewToSelectTheFeederDevice";

            public const string CLI_Prompt_AreYouSureYouWantToDeleteTheSelectedStructureInternals = "CLI_Prompt_AreYouSureYouWantToDeleteTheSelectedStructureInternals";

            public const string CLI_Prompt_CrossSection = "CLI_Prompt_CrossSection";

            public const string CLI_Prompt_ElectricFeaturesAreSelectedInTheElectricExplorerBut = "CLI_Prompt_ElectricFeaturesAreSelectedInTheElectricExplorerBut";

            public const string CLI_Prompt_EnterFIDS = "CLI_Prompt_EnterFIDS";

            public const string CLI_Prompt_SelectConductorsToJoin = "CLI_Prompt_SelectConductorsToJoin";

            public const string CLI_Prompt_SelectConductorsToJoinOntoThePrimary = "CLI_Prompt_SelectConductorsToJoinOntoThePrimary";

            public const string CLI_Prompt_SelectDuctsToJoin = "CLI_Prompt_SelectDuctsToJoin";

            public const string CLI_Prompt_SelectDuctsToJoinOntoThePrimary = "CLI_Prompt_SelectDuctsToJoinOntoThePrimary";

            public const string CLI_Prompt_SelectPrimaryConductor = "CLI_Prompt_SelectPrimaryConductor";

            public const string CLI_Prompt_SelectPrimaryDuct = "CLI_Prompt_SelectPrimaryDuct";

            public const string CLI_Prompt_SelectPrimarySegment = "CLI_Prompt_SelectPrimarySegment";

            public const string CLI_Prompt_SelectProfile = "CLI_Prompt_SelectProfile";

            public const string CLI_Prompt_SelectSegmentsToJoin = "CLI_Prompt_SelectSegmentsToJoin";

            public const string CLI_Prompt_SelectSegmentsToJoinOntoThePrimary = "CLI_Prompt_SelectSegmentsToJoinOntoThePrimary";

            public const string CLI_Prompt_SelectTheConductorToSplit = "CLI_Prompt_SelectTheConductorToSplit";

            public const string CLI_Prompt_SelectTheDuctToSplit = "CLI_Prompt_SelectTheDuctToSplit";

            public const string CLI_Prompt_SelectTheSegmentToSplit = "CLI_Prompt_SelectTheSegmentToSplit";

            public const string CLI_Prompt_WhichFeatureTypeWouldYouLikeToJoin = "CLI_Prompt_WhichFeatureTypeWouldYouLikeToJoin";

            public const string CLI_Prompt_WhichFeatureTypeWouldYouLikeToSplit = "CLI_Prompt_WhichFeatureTypeWouldYouLikeToSplit";

            public const string CLI_SelectTheStructures = "CLI_SelectTheStructures";

            public const string CLIMapStandard_SelectObject = "CLIMapStandard_SelectObject";

            public const string CommandNameCreateCircuit = "CommandNameCreateCircuit";

            public const string CommandNameCreateConductor = "CommandNameCreateConductor";

            public const string CommandNameCreateDevice = "CommandNameCreateDevice";

            public const string CommandNameCreateDuct = "CommandNameCreateDuct";

            public const string CommandNameCreateFiber = "CommandNameCreateFiber";

            public const string CommandNameCreatePole = "CommandNameCreatePole";

            public const string CommandNameCreateSegment = "CommandNameCreateSegment";

            public const string CommandNameCreateStructure = "CommandNameCreateStructure";

            public const string CommandNameDeleteSelectedItems = "CommandNameDeleteSelectedItems";

            public const string CommandNameJoinConductors = "CommandNameJoinConductors";

            public const string CommandNameJoinDucts = "CommandNameJoinDucts";

            public const string CommandNameJoinSegments = "CommandNameJoinSegments";

            public const string CommandNameSelectFromTrace = "CommandNameSelectFromTrace";

            public const string CommandNameSelectInsertPointForTemplate = "CommandNameSelectInsertPointForTemplate";

            public const string CommandNameSplit = "CommandNameSplit";

            public const string ConductorIsNotConnectedToTwoDevices = "ConductorIsNotConnectedToTwoDevices";

            public const string ConductorSDeviceSAlreadyAssignedToACircuitAssignFeature = "ConductorSDeviceSAlreadyAssignedToACircuitAssignFeature";

            public const string ConfigureVoltageAttributesErrorMainInstruction = "ConfigureVoltageAttributesErrorMainInstruction";

            public const string ConfigureVoltageAttributesErrorMessage = "ConfigureVoltageAttributesErrorMessage";

            public const string ConfigureVoltageAttributesErrorTitle = "ConfigureVoltageAttributesErrorTitle";

            public const string Confirm_AddTopology = "Confirm_AddTopology";

            public const string Confirm_AssignCircuitToConductor = "Confirm_AssignCircuitToConductor";

            public const string Confirm_AssignCircuitToDevice = "Confirm_AssignCircuitToDevice";

            public const string CrossSectionAutoPlaceConfirmMessage = "CrossSectionAutoPlaceConfirmMessage";

            public const string CrossSectionLabelTextBeforeInsertUpdate = "CrossSectionLabelTextBeforeInsertUpdate";

            public const string DefaultNewProfileName = "DefaultNewProfileName";

            public const string DefaultProfileName_All = "DefaultProfileName_All";

            public const string DefaultProfileName_StructureInternal = "DefaultProfileName_StructureInternal";

            public const string DefaultProfileName_Underground = "DefaultProfileName_Underground";

            public const string Device0DoesNotLieOnTheConductor1 = "Device0DoesNotLieOnTheConductor1";

            public const string DeviceType_Conductor = "DeviceType_Conductor";

            public const string DeviceType_Feeder = "DeviceType_Feeder";

            public const string DeviceType_Load = "DeviceType_Load";

            public const string DeviceType_NotSupported = "DeviceType_NotSupported";

            public const string DeviceType_Protective = "DeviceType_Protective";

            public const string DeviceType_Switchable = "DeviceType_Switchable";

            public const string DeviceType_Undefined = "DeviceType_Undefined";

            public const string DialogButtonCreateMaintenance = "DialogButtonCreateMaintenance";

            public const string DialogButtonCreateObservation = "DialogButtonCreateObservation";

            public const string DialogButtonFindAlternativeSupply = "DialogButtonFindAlternativeSupply";

            public const string DialogButtonFindFedDevices = "DialogButtonFindFedDevices";

            public const string DialogButtonFindFeeders = "DialogButtonFindFeeders";

            public const string DialogButtonFindOpenDevices = "DialogButtonFindOpenDevices";

            public const string DialogTitleConnectDeviceWithConductor = "DialogTitleConnectDeviceWithConductor";

            public const string DialogTitleSelectTheDisplayModelForTheStructuralInternal = "DialogTitleSelectTheDisplayModelForTheStructuralInternal";

            public const string digitizeAnchorPoint = "digitizeAnchorPoint";

            public const string DigitizeCsDecoration = "DigitizeCsDecoration";

            public const string DigitizeOriginCrossSection = "DigitizeOriginCrossSection";

            public const string DigitizeOriginPoint = "DigitizeOriginPoint";

            public const string DigitizePrompt = "DigitizePrompt";

            public const string DigitizeSnappoint = "DigitizeSnappoint";

            public const string DigitizeSnappointArray = "DigitizeSnappointArray";

            public const string dlgTitle_DataError = "dlgTitle_DataError";

            public const string dlgTitle_Delete = "dlgTitle_Delete";

            public const string dlgTitle_Error = "dlgTitle_Error";

            public const string ElectricDocumentAdminPageTitle = "ElectricDocumentAdminPageTitle";

            public const string ElectricExplorerOptionTitle = "ElectricExplorerOptionTitle";

            public const string ElectricExplorerTitle = "ElectricExplorerTitle";

            public const string ElectricExplorerWebTitle = "ElectricExplorerWebTitle";

            public const string ElectricFeatureSelectorWithPhaseLabelText = "ElectricFeatureSelectorWithPhaseLabelText";

            public const string ErrorMessage_AttributeShouldHaveValue = "ErrorMessage_AttributeShouldHaveValue";

            public const string ErrorMessage_CantCreateConductorDuctsNotConsecutive = "ErrorMessage_CantCreateConductorDuctsNotConsecutive";

            public const string ErrorMessage_CantCreateConductorNoSegmentsWereSelected = "ErrorMessage_CantCreateConductorNoSegmentsWereSelected";

            public const string ErrorMessage_CantCreateConductorSegmentHasNoCrossSectionTemplateAssigned = "ErrorMessage_CantCreateConductorSegmentHasNoCrossSectionTemplateAssigned";

            public const string ErrorMessage_CantCreateConductorSegmentsNotConsecutive = "ErrorMessage_CantCreateConductorSegmentsNotConsecutive";

            public const string ErrorMessage_CantCreateDuctNoSegmentsWereSelected = "ErrorMessage_CantCreateDuctNoSegmentsWereSelected";

            public const string ErrorMessage_CantCreateDuctSegmentHasNoCrossSectionTemplateAssigned = "ErrorMessage_CantCreateDuctSegmentHasNoCrossSectionTemplateAssigned";

            public const string ErrorMessage_CantCreateDuctSegmentsNotConsecutive = "ErrorMessage_CantCreateDuctSegmentsNotConsecutive";

            public const string ErrorMessage_CantFind01ParentFeature23 = "ErrorMessage_CantFind01ParentFeature23";

            public const string ErrorMessage_CurrentWorkflowCannotWorkInLiveJobState = "ErrorMessage_CurrentWorkflowCannotWorkInLiveJobState";

            public const string ErrorMessage_NoAssignedSnappointsAvailableInSegment = "ErrorMessage_NoAssignedSnappointsAvailableInSegment";

            public const string ErrorMessage_NoTemplateAssigned = "ErrorMessage_NoTemplateAssigned";

            public const string ErrorMessage_NoUnassignedSnappointsAvailableInDuct = "ErrorMessage_NoUnassignedSnappointsAvailableInDuct";

            public const string ErrorMessage_NoUnassignedSnappointsAvailableInSegment = "ErrorMessage_NoUnassignedSnappointsAvailableInSegment";

            public const string ErrorMessage_SegmentsAreNotConsecutive = "ErrorMessage_SegmentsAreNotConsecutive";

            public const string ErrorMessage_SelectedSegmentNotPreselected = "ErrorMessage_SelectedSegmentNotPreselected";

            public const string ErrorMessage_SnappointAlreadyOccupied = "ErrorMessage_SnappointAlreadyOccupied";

            public const string ErrorMessageCouldNotCreateAConductorObject = "ErrorMessageCouldNotCreateAConductorObject";

            public const string ErrorMessageCouldNotCreateADeviceObject = "ErrorMessageCouldNotCreateADeviceObject";

            public const string ErrorMessageCouldNotCreateADuctObject = "ErrorMessageCouldNotCreateADuctObject";

            public const string ErrorMessageCouldNotCreateASegmentObject = "ErrorMessageCouldNotCreateASegmentObject";

            public const string ErrorMessageCrossSectionConductorIsNotRelatedToAConductor = "ErrorMessageCrossSectionConductorIsNotRelatedToAConductor";

            public const string ErrorMessageCrossSectionDecorationIsNotRealtedToACrossSection = "ErrorMessageCrossSectionDecorationIsNotRealtedToACrossSection";

            public const string ErrorMessageCrossSectionDuctIsNotRelatedToADuct = "ErrorMessageCrossSectionDuctIsNotRelatedToADuct";

            public const string ErrorMessageCrossSectionIsNotRelatedToASegment = "ErrorMessageCrossSectionIsNotRelatedToASegment";

            public const string ErrorMessageDecorationLineIsNotRelatedToACrossSection = "ErrorMessageDecorationLineIsNotRelatedToACrossSection";

            public const string ErrorMessageSelectedFeatureIsNotAValidDevice = "ErrorMessageSelectedFeatureIsNotAValidDevice";

            public const string ErrorMessageStandaloneDuctIsNotSupported = "ErrorMessageStandaloneDuctIsNotSupported";

            public const string ErrorMsg_CannotFindDeleteJobState = "ErrorMsg_CannotFindDeleteJobState";

            public const string ErrorMsg_CannotFindLiveJobState = "ErrorMsg_CannotFindLiveJobState";

            public const string ErrorMsg_CannotFindPendingJobState = "ErrorMsg_CannotFindPendingJobState";

            public const string errorMsg_CannotHaveStructureInternal = "errorMsg_CannotHaveStructureInternal";

            public const string ErrorMsg_ChangeJobState0Failed = "ErrorMsg_ChangeJobState0Failed";

            public const string errorMsg_ColumnOffsetOutOfRange = "errorMsg_ColumnOffsetOutOfRange";

            public const string errorMsg_FeatureClassNotFound = "errorMsg_FeatureClassNotFound";

            public const string errorMsg_InvalidCsConductor = "errorMsg_InvalidCsConductor";

            public const string errorMsg_InvalidFeature01CantFindRelatedConductor = "errorMsg_InvalidFeature01CantFindRelatedConductor";

            public const string errorMsg_InvalidFeature01CantFindRelatedDuct = "errorMsg_InvalidFeature01CantFindRelatedDuct";

            public const string errorMsg_InvalidSegment = "errorMsg_InvalidSegment";

            public const string errorMsg_ItemAndRadiusOutOfRange = "errorMsg_ItemAndRadiusOutOfRange";

            public const string ErrorMsg_ModelAlreadyApplied = "ErrorMsg_ModelAlreadyApplied";

            public const string errorMsg_OtherDeviceAtThatLocation = "errorMsg_OtherDeviceAtThatLocation";

            public const string ErrorMsg_PendingOrOpenJobs01 = "ErrorMsg_PendingOrOpenJobs01";

            public const string ErrorMsg_PositionNumberOccupied = "ErrorMsg_PositionNumberOccupied";

            public const string errorMsg_RowOffsetOutOfRange = "errorMsg_RowOffsetOutOfRange";

            public const string ErrorMsg_ThereArePendingOrOpenJobs0 = "ErrorMsg_ThereArePendingOrOpenJobs0";

            public const string errorMSG_UnknownDataError = "errorMSG_UnknownDataError";

            public const string errorMSG_Unkonw = "errorMSG_Unkonw";

            public const string ErrorMSG_ValueIsNotAnInteger = "ErrorMSG_ValueIsNotAnInteger";

            public const string ErrorMSG_ValueMustBeGreaterThan0 = "ErrorMSG_ValueMustBeGreaterThan0";

            public const string ErrorTextMaintenanceWorkflowCircuitAndFlowLoopsFound = "ErrorTextMaintenanceWorkflowCircuitAndFlowLoopsFound";

            public const string ErrorTextMaintenanceWorkflowPhaseLoopsFound = "ErrorTextMaintenanceWorkflowPhaseLoopsFound";

            public const string Exception_AtLeast2ConductorsMustBeSelectedToPerformeAJoin = "Exception_AtLeast2ConductorsMustBeSelectedToPerformeAJoin";

            public const string exception_availableOnlyEmbeded = "exception_availableOnlyEmbeded";

            public const string exception_CannotMoveBetweenUnassignedSnappoints = "exception_CannotMoveBetweenUnassignedSnappoints";

            public const string exception_CannotMoveConductorsInsufficientPrivileges = "exception_CannotMoveConductorsInsufficientPrivileges";

            public const string exception_CannotMoveCrossSectionsInsufficientPrivileges = "exception_CannotMoveCrossSectionsInsufficientPrivileges";

            public const string exception_CannotMoveDuctsInsufficientPrivileges = "exception_CannotMoveDuctsInsufficientPrivileges";

            public const string exception_CannotMoveOutofCrossSection = "exception_CannotMoveOutofCrossSection";

            public const string exception_CannotMoveSegmentDiscontinuousConductors = "exception_CannotMoveSegmentDiscontinuousConductors";

            public const string exception_CannotMoveSegmentDiscontinuousDucts = "exception_CannotMoveSegmentDiscontinuousDucts";

            public const string exception_CanNotUpdateTopology = "exception_CanNotUpdateTopology";

            public const string exception_canntFind0LinkedWith12 = "exception_canntFind0LinkedWith12";

            public const string exception_canntSwapTwoCSDuctInDifferentCS = "exception_canntSwapTwoCSDuctInDifferentCS";

            public const string exception_CantConnectBetweenInternalExternal = "exception_CantConnectBetweenInternalExternal";

            public const string exception_CantCreateNewCrossSection0 = "exception_CantCreateNewCrossSection0";

            public const string exception_CantDigitizeInternalDirectly = "exception_CantDigitizeInternalDirectly";

            public const string exception_CantFindExternalStructureOfFeature01 = "exception_CantFindExternalStructureOfFeature01";

            public const string exception_CantFindOuterCsDuct01 = "exception_CantFindOuterCsDuct01";

            public const string exception_CantFindSnappointWithPositionNumber0 = "exception_CantFindSnappointWithPositionNumber0";

            public const string exception_CantMove01ItsOuterDuct2IntersectDuct3 = "exception_CantMove01ItsOuterDuct2IntersectDuct3";

            public const string exception_CantMove01NotInSegment2 = "exception_CantMove01NotInSegment2";

            public const string exception_CantMoveConductorToStandalone = "exception_CantMoveConductorToStandalone";

            public const string exception_CantMoveDuct0FromCsTemplate = "exception_CantMoveDuct0FromCsTemplate";

            public const string exception_CantMoveDuct0InnersGoingOtherElements = "exception_CantMoveDuct0InnersGoingOtherElements";

            public const string exception_CantMoveDuct0ToItsInnerDuct1 = "exception_CantMoveDuct0ToItsInnerDuct1";

            public const string exception_CantMoveFeatureNoUnassignedSnappointIn01 = "exception_CantMoveFeatureNoUnassignedSnappointIn01";

            public const string exception_CantMoveFeaturePosition0OccupiedInSegment1 = "exception_CantMoveFeaturePosition0OccupiedInSegment1";

            public const string exception_CantMoveInternalOut = "exception_CantMoveInternalOut";

            public const string exception_CantScaleCsElement012 = "exception_CantScaleCsElement012";

            public const string exception_CantSplitConductor = "exception_CantSplitConductor";

            public const string exception_changeJobState0Failed1 = "exception_changeJobState0Failed1";

            public const string exception_Conductor0AlreadyConnectedDevice1 = "exception_Conductor0AlreadyConnectedDevice1";

            public const string exception_Conductor0AlreadyConnectedDevice1InStructure2 = "exception_Conductor0AlreadyConnectedDevice1InStructure2";

            public const string Exception_ContainerAlreadyExists = "Exception_ContainerAlreadyExists";

            public const string Exception_ContainerMustInheritSystemWindowsFormsControl = "Exception_ContainerMustInheritSystemWindowsFormsControl";

            public const string Exception_ContainerMustInheritTopobaseFormsControl = "Exception_ContainerMustInheritTopobaseFormsControl";

            public const string Exception_ContainerNameIsNotDefined = "Exception_ContainerNameIsNotDefined";

            public const string exception_CrossSectionOrientationOutOfRange01 = "exception_CrossSectionOrientationOutOfRange01";

            public const string exception_DataErrorCantFind01ReferredBy234 = "exception_DataErrorCantFind01ReferredBy234";

            public const string exception_DataErrorCantFind0AssociateWith12 = "exception_DataErrorCantFind0AssociateWith12";

            public const string exception_DefinedFeatureClassIsNotAGeometryOrUtilityFeatureClass = "exception_DefinedFeatureClassIsNotAGeometryOrUtilityFeatureClass";

            public const string Exception_DefineOrientationAborted = "Exception_DefineOrientationAborted";

            public const string Exception_DefiningZAborted = "Exception_DefiningZAborted";

            public const string exception_DisplayModelFileNotExist = "exception_DisplayModelFileNotExist";

            public const string exception_DuctCanNotBeMovedToHimSelf = "exception_DuctCanNotBeMovedToHimSelf";

            public const string exception_DuctHasRelatedDuctArea = "exception_DuctHasRelatedDuctArea";

            public const string Exception_DuctIsAssignedToASegmentWhichHasNoModelDefined = "Exception_DuctIsAssignedToASegmentWhichHasNoModelDefined";

            public const string exception_DuctIsNotConnectedToSegment = "exception_DuctIsNotConnectedToSegment";

            public const string exception_DuctNotSplitException = "exception_DuctNotSplitException";

            public const string exception_ElectricFeatureHasOnlyOneVoltageAttribute = "exception_ElectricFeatureHasOnlyOneVoltageAttribute";

            public const string exception_ElectricToolsNotFound = "exception_ElectricToolsNotFound";

            public const string exception_ExternalStructure01NotModifiable = "exception_ExternalStructure01NotModifiable";

            public const string exception_FailedToCreateStructureInternal0 = "exception_FailedToCreateStructureInternal0";

            public const string exception_Feature01Attribute2CanntBeNull = "exception_Feature01Attribute2CanntBeNull";

            public const string exception_Feature01IsNotLinkedToFeature23 = "exception_Feature01IsNotLinkedToFeature23";

            public const string exception_Feature0IsNotPartOfATemplate = "exception_Feature0IsNotPartOfATemplate";

            public const string exception_FeatureClassEsWithReferenceToTheTemplate = "exception_FeatureClassEsWithReferenceToTheTemplate";

            public const string exception_FeatureGroupNotFound = "exception_FeatureGroupNotFound";

            public const string exception_FeatureRuleNotFound = "exception_FeatureRuleNotFound";

            public const string exception_FixErrors01FailedDetailInfo2 = "exception_FixErrors01FailedDetailInfo2";

            public const string exception_InternalFeature01OutOfArea2345 = "exception_InternalFeature01OutOfArea2345";

            public const string exception_InvalidDM_AttributeMissing = "exception_InvalidDM_AttributeMissing";

            public const string exception_InvalidDM_FClassMissing = "exception_InvalidDM_FClassMissing";

            public const string exception_InvalidFeature01 = "exception_InvalidFeature01";

            public const string exception_InvalidFeature01Attr2CantBeNull = "exception_InvalidFeature01Attr2CantBeNull";

            public const string exception_InvalidFeature01Geometry = "exception_InvalidFeature01Geometry";

            public const string exception_InvalidInternalFeature01AttriNoFound = "exception_InvalidInternalFeature01AttriNoFound";

            public const string Exception_InvalidOffsetValue = "Exception_InvalidOffsetValue";

            public const string exception_InvalidParentSegment01 = "exception_InvalidParentSegment01";

            public const string exception_InvalidPhaseValue01 = "exception_InvalidPhaseValue01";

            public const string exception_InvalidRotateOrientation = "exception_InvalidRotateOrientation";

            public const string exception_InvalidSegmentFid0 = "exception_InvalidSegmentFid0";

            public const string exception_InvalidStateValue01 = "exception_InvalidStateValue01";

            public const string exception_InvalidStructureFeature01AttriNoFound = "exception_InvalidStructureFeature01AttriNoFound";

            public const string exception_InvalidStructureFeatureClass0 = "exception_InvalidStructureFeatureClass0";

            public const string exception_InvalidTemplateFeature_AttrMissing = "exception_InvalidTemplateFeature_AttrMissing";

            public const string exception_InvalidTemplateID0 = "exception_InvalidTemplateID0";

            public const string Exception_InvalidValue0 = "Exception_InvalidValue0";

            public const string Exception_InvalidValueDefaultScaleFactor = "Exception_InvalidValueDefaultScaleFactor";

            public const string Exception_InvalidValueLength = "Exception_InvalidValueLength";

            public const string Exception_JoinAborted = "Exception_JoinAborted";

            public const string exception_LinesAreParallel = "exception_LinesAreParallel";

            public const string exception_LineStringIsNotConsecutiv = "exception_LineStringIsNotConsecutiv";

            public const string exception_ModelNotDefinedFor01 = "exception_ModelNotDefinedFor01";

            public const string exception_MultipleDevicesFound = "exception_MultipleDevicesFound";

            public const string exception_NoDisplayModelForStructureInternal = "exception_NoDisplayModelForStructureInternal";

            public const string exception_NoInternalDeviceForConnect = "exception_NoInternalDeviceForConnect";

            public const string exception_NoOuterConductorForConnect = "exception_NoOuterConductorForConnect";

            public const string exception_NoSnappointAvailableOn01 = "exception_NoSnappointAvailableOn01";

            public const string exception_NotEnoughUnassignedSnapPointsAvailableOnThe01ToMoveThe23 = "exception_NotEnoughUnassignedSnapPointsAvailableOnThe01ToMoveThe23";

            public const string exception_NotUniquePositionNumber = "exception_NotUniquePositionNumber";

            public const string exception_NotUniquePositionOrder0 = "exception_NotUniquePositionOrder0";

            public const string exception_NullFeature01Geometry = "exception_NullFeature01Geometry";

            public const string exception_NullIsAssignedAttribute = "exception_NullIsAssignedAttribute";

            public const string exception_PositionNumber0NotFoundOnSegment12 = "exception_PositionNumber0NotFoundOnSegment12";

            public const string exception_PositionNumberIsNull01 = "exception_PositionNumberIsNull01";

            public const string Exception_ReconfigureCircuitAndFlow_Feeder_FeederIsNotPartOfCircuit = "Exception_ReconfigureCircuitAndFlow_Feeder_FeederIsNotPartOfCircuit";

            public const string exception_Segment0NoTemplate = "exception_Segment0NoTemplate";

            public const string exception_SegmentHasNoGeometry = "exception_SegmentHasNoGeometry";

            public const string exception_SegmentNoFound = "exception_SegmentNoFound";

            public const string exception_SegmentNotSplitException = "exception_SegmentNotSplitException";

            public const string exception_SelectConductorToConnect = "exception_SelectConductorToConnect";

            public const string exception_SelectDeviceToConnect = "exception_SelectDeviceToConnect";

            public const string exception_SnappointsNotFound = "exception_SnappointsNotFound";

            public const string Exception_SpecifyRotationAngle = "Exception_SpecifyRotationAngle";

            public const string Exception_StructureCanNotResize = "Exception_StructureCanNotResize";

            public const string exception_StructureFID0NotFound = "exception_StructureFID0NotFound";

            public const string exception_SupportsOnlyStraits = "exception_SupportsOnlyStraits";

            public const string exception_Template0AssociateTo12NotFound = "exception_Template0AssociateTo12NotFound";

            public const string exception_TemplateInstanceNotFound = "exception_TemplateInstanceNotFound";

            public const string exception_TemplateMetaTablesNotFoundOrNotLoaded = "exception_TemplateMetaTablesNotFoundOrNotLoaded";

            public const string exception_TemplateNotDefinedFor01 = "exception_TemplateNotDefinedFor01";

            public const string exception_The01isAlreadyOnTheSnappoint = "exception_The01isAlreadyOnTheSnappoint";

            public const string exception_theNewFidModelHasNoEnoughSpace = "exception_theNewFidModelHasNoEnoughSpace";

            public const string exception_thePositionNumber0NotFound = "exception_thePositionNumber0NotFound";

            public const string exception_ThereAreNoPositionNumberAssigned = "exception_ThereAreNoPositionNumberAssigned";

            public const string exception_ThereAreNoPositionNumberAssignedToTheSnapPointOfTheTemplate = "exception_ThereAreNoPositionNumberAssignedToTheSnapPointOfTheTemplate";

            public const string exception_ThereAreNoTemplateAssociated = "exception_ThereAreNoTemplateAssociated";

            public const string exception_ThereAreNoUnassignedSnappointsAvailable = "exception_ThereAreNoUnassignedSnappointsAvailable";

            public const string exception_TheScaleOutofRange = "exception_TheScaleOutofRange";

            public const string Exception_TheSplitPointIsNotLocatedOnAParentItemCheckTheGeometryOfTheFeatures = "Exception_TheSplitPointIsNotLocatedOnAParentItemCheckTheGeometryOfTheFeatures";

            public const string Exception_UtilityFeatureNotFoundForFeature = "Exception_UtilityFeatureNotFoundForFeature";

            public const string exception_ValueMustBeGreaterThan0 = "exception_ValueMustBeGreaterThan0";

            public const string exception_ValueMustBeGreaterThanOrEquals0 = "exception_ValueMustBeGreaterThanOrEquals0";

            public const string ExceptionAtLeast2DuctsMustBeSelectedToPerformeAJoin = "ExceptionAtLeast2DuctsMustBeSelectedToPerformeAJoin";

            public const string ExceptionAtLeast2SegmentsMustBeSelectedToPerformeAJoin = "ExceptionAtLeast2SegmentsMustBeSelectedToPerformeAJoin";

            public const string ExceptionCouldNotCreateDeviceFromFeature = "ExceptionCouldNotCreateDeviceFromFeature";

            public const string ExceptionFeature0IsNotASegment = "ExceptionFeature0IsNotASegment";

            public const string ExceptionMessage_MoreThanOneStructureSelectedPleaseSelectOnlyOneStructure = "ExceptionMessage_MoreThanOneStructureSelectedPleaseSelectOnlyOneStructure";

            public const string ExceptionMessageNoFunctionFoundToDuplicateThe01Typ2 = "ExceptionMessageNoFunctionFoundToDuplicateThe01Typ2";

            public const string ExceptionText_Conductor0HasAnInvalidGeometryDuplicateVertexesOrLinear = "ExceptionText_Conductor0HasAnInvalidGeometryDuplicateVertexesOrLinear";

            public const string ExceptionText_Duct0HasAnInvalidGeometryDuplicateVertexesOrLinearArcs = "ExceptionText_Duct0HasAnInvalidGeometryDuplicateVertexesOrLinearArcs";

            public const string ExceptionText_NoSegmentFoundBelowTheStructuralNode0 = "ExceptionText_NoSegmentFoundBelowTheStructuralNode0";

            public const string ExceptionText_Segment0HasAnInvalidGeometryDuplicateVertexesOrLinear = "ExceptionText_Segment0HasAnInvalidGeometryDuplicateVertexesOrLinear";

            public const string ExceptionText_StructureNode0DoesNotLieOnTheSegment1 = "ExceptionText_StructureNode0DoesNotLieOnTheSegment1";

            public const string ExceptionTextArcsNotSupportedInGeodeticCS = "ExceptionTextArcsNotSupportedInGeodeticCS";

            public const string ExceptionTextCannotJoinDuctsWithDiverseTemplates = "ExceptionTextCannotJoinDuctsWithDiverseTemplates";

            public const string ExceptionTextCannotJoinInnerDuctWithOuterDuct = "ExceptionTextCannotJoinInnerDuctWithOuterDuct";

            public const string ExceptionTextCannotJoinSegmentsWithDiverseTemplates = "ExceptionTextCannotJoinSegmentsWithDiverseTemplates";

            public const string ExceptionTextCantConstructSpatialObject = "ExceptionTextCantConstructSpatialObject";

            public const string ExceptionTextDuctsAreLocatedInTheSameSegment = "ExceptionTextDuctsAreLocatedInTheSameSegment";

            public const string ExceptionTextFeature01IsNotAValidFeeder = "ExceptionTextFeature01IsNotAValidFeeder";

            public const string ExceptionTextFeature0IsNotAValidDevice = "ExceptionTextFeature0IsNotAValidDevice";

            public const string ExceptionTextFeature0IsNotAValidStructuralNode = "ExceptionTextFeature0IsNotAValidStructuralNode";

            public const string ExceptionTextFeatureClassDoesNotExist = "ExceptionTextFeatureClassDoesNotExist";

            public const string ExceptionTextInsertFeatureWithAttributeNotNull = "ExceptionTextInsertFeatureWithAttributeNotNull";

            public const string ExceptionTextInvalidGeometryOfFeature = "ExceptionTextInvalidGeometryOfFeature";

            public const string ExceptionTextJobTopicOfJobNotEditable = "ExceptionTextJobTopicOfJobNotEditable";

            public const string ExceptionTextNoFinalJobStateFoundUnableToRunStructureUpdate = "ExceptionTextNoFinalJobStateFoundUnableToRunStructureUpdate";

            public const string ExceptionTextNoPathFromOpenToLiveJobStateFound = "ExceptionTextNoPathFromOpenToLiveJobStateFound";

            public const string ExceptionTextNotPossibleToModifyInHistoricalView = "ExceptionTextNotPossibleToModifyInHistoricalView";

            public const string ExceptionTextSelectFeaturClassOperationCancelled = "ExceptionTextSelectFeaturClassOperationCancelled";

            public const string ExceptionTextSelectFeatureOperationCancelled = "ExceptionTextSelectFeatureOperationCancelled";

            public const string ExceptionTextSelectFeatureTypeOperationCanceled = "ExceptionTextSelectFeatureTypeOperationCanceled";

            public const string ExceptionTextSpecifiedParsingMethodNotImplemented = "ExceptionTextSpecifiedParsingMethodNotImplemented";

            public const string ExceptionTextStartFeatureHasToBeInCircuit = "ExceptionTextStartFeatureHasToBeInCircuit";

            public const string ExceptionTextStartFeatureHasToHavePhaseAssignedOrNewPhaseIsSet = "ExceptionTextStartFeatureHasToHavePhaseAssignedOrNewPhaseIsSet";

            public const string ExceptionTextStartFeatureNotAssignedWhenStartingWorkflow = "ExceptionTextStartFeatureNotAssignedWhenStartingWorkflow";

            public const string ExceptionTextTheElectricModuleDoesNotSupportSoftSplit = "ExceptionTextTheElectricModuleDoesNotSupportSoftSplit";

            public const string ExceptionTextTheFeature0HasAnInvalidGeometry = "ExceptionTextTheFeature0HasAnInvalidGeometry";

            public const string exeception_CantFindCsTemplateDefinition = "exeception_CantFindCsTemplateDefinition";

            public const string execption_ConductorSCanOnlyBeConnectedToOneDevice = "execption_ConductorSCanOnlyBeConnectedToOneDevice";

            public const string Feature0IsNotAConductor = "Feature0IsNotAConductor";

            public const string Feature0IsNotADuct = "Feature0IsNotADuct";

            public const string Feature0IsNotAValidElectricFeature = "Feature0IsNotAValidElectricFeature";

            public const string FeatureClassNotSupportedAsNewPole = "FeatureClassNotSupportedAsNewPole";

            public const string FeatureClassNotSupportedAsNewSegment = "FeatureClassNotSupportedAsNewSegment";

            public const string FeatureClassNotSupportedAsNewStructure = "FeatureClassNotSupportedAsNewStructure";

            public const string FeatureClassNotSupportedAsNewTower = "FeatureClassNotSupportedAsNewTower";

            public const string FeatureContainerName_Devices = "FeatureContainerName_Devices";

            public const string FeatureContainerName_Structures = "FeatureContainerName_Structures";

            public const string FeatureRuleDescForbidDuplicateDevice = "FeatureRuleDescForbidDuplicateDevice";

            public const string FeatureRuleDescrAutoSplitSegment = "FeatureRuleDescrAutoSplitSegment";

            public const string FeatureRuleDescrComputeNextMaintenanceDate = "FeatureRuleDescrComputeNextMaintenanceDate";

            public const string FeatureRuleDescrCreateDuctCrossSection = "FeatureRuleDescrCreateDuctCrossSection";

            public const string FeatureRuleDescrCreateSegmentCrossSection = "FeatureRuleDescrCreateSegmentCrossSection";

            public const string FeatureRuleDescrDeleteConductor = "FeatureRuleDescrDeleteConductor";

            public const string FeatureRuleDescrDeleteCSConductor = "FeatureRuleDescrDeleteCSConductor";

            public const string FeatureRuleDescrDeleteCSDuct = "FeatureRuleDescrDeleteCSDuct";

            public const string FeatureRuleDescrDeleteDuct = "FeatureRuleDescrDeleteDuct";

            public const string FeatureRuleDescrDeleteInternalFeature = "FeatureRuleDescrDeleteInternalFeature";

            public const string FeatureRuleDescrDeleteSegment = "FeatureRuleDescrDeleteSegment";

            public const string FeatureRuleDescrDeleteSnappoint = "FeatureRuleDescrDeleteSnappoint";

            public const string FeatureRuleDescrDeleteStructurePoint = "FeatureRuleDescrDeleteStructurePoint";

            public const string FeatureRuleDescriptionInsertStructureInternal = "FeatureRuleDescriptionInsertStructureInternal";

            public const string FeatureRuleDescrMoveAccordingSegment = "FeatureRuleDescrMoveAccordingSegment";

            public const string FeatureRuleDescrMoveAccordingSnappoint = "FeatureRuleDescrMoveAccordingSnappoint";

            public const string FeatureRuleDescrMoveConductorInCrossSection = "FeatureRuleDescrMoveConductorInCrossSection";

            public const string FeatureRuleDescrMoveCsLegendDecoration = "FeatureRuleDescrMoveCsLegendDecoration";

            public const string FeatureRuleDescrMoveDuctInCrossSection = "FeatureRuleDescrMoveDuctInCrossSection";

            public const string FeatureRuleDescrPropagateElectricValues = "FeatureRuleDescrPropagateElectricValues";

            public const string FeatureRuleDescrRotateCrossSection = "FeatureRuleDescrRotateCrossSection";

            public const string FeatureRuleDescrScaleCrossSection = "FeatureRuleDescrScaleCrossSection";

            public const string FeatureRuleDescrScaleCrossSectionDuct = "FeatureRuleDescrScaleCrossSectionDuct";

            public const string FeatureRuleDescrSplitMergeValidation = "FeatureRuleDescrSplitMergeValidation";

            public const string FeatureRuleDescrUpdatesTheDashboard = "FeatureRuleDescrUpdatesTheDashboard";

            public const string FeatureRuleDescrValidateConnectivity = "FeatureRuleDescrValidateConnectivity";

            public const string FeatureRuleWarningTemplateIsNotDuctModelSuitable = "FeatureRuleWarningTemplateIsNotDuctModelSuitable";

            public const string FeatureRuleWarningTemplateIsNotSegmentModelSuitable = "FeatureRuleWarningTemplateIsNotSegmentModelSuitable";

            public const string Feeder0HasNoForwardConnectedConductors = "Feeder0HasNoForwardConnectedConductors";

            public const string FeederTypeTitle = "FeederTypeTitle";

            public const string FlowOfCircuitIsntWellDefinedRunOtherWorkflowForCircuit = "FlowOfCircuitIsntWellDefinedRunOtherWorkflowForCircuit";

            public const string FunctionNameAddElementsFromMap = "FunctionNameAddElementsFromMap";

            public const string FunctionNameAddNewCrossSection = "FunctionNameAddNewCrossSection";

            public const string FunctionNameAddTopologyToConductor = "FunctionNameAddTopologyToConductor";

            public const string FunctionNameAddTopologyToDevice = "FunctionNameAddTopologyToDevice";

            public const string FunctionNameCircuitFromTrace = "FunctionNameCircuitFromTrace";

            public const string FunctionNameClearAll = "FunctionNameClearAll";

            public const string FunctionNameClearSelected = "FunctionNameClearSelected";

            public const string FunctionNameDelete = "FunctionNameDelete";

            public const string FunctionNameDigitizeNewConductor = "FunctionNameDigitizeNewConductor";

            public const string FunctionNameHighlight = "FunctionNameHighlight";

            public const string FunctionNameHighlightAll = "FunctionNameHighlightAll";

            public const string FunctionNameHighlightSelected = "FunctionNameHighlightSelected";

            public const string FunctionNameInvertSelection = "FunctionNameInvertSelection";

            public const string FunctionNameJoin = "FunctionNameJoin";

            public const string FunctionNameMirrorCrossSection = "FunctionNameMirrorCrossSection";

            public const string FunctionNameNewCircuit = "FunctionNameNewCircuit";

            public const string FunctionNameNewConductor = "FunctionNameNewConductor";

            public const string FunctionNameNewDuct = "FunctionNameNewDuct";

            public const string FunctionNameNewFiber = "FunctionNameNewFiber";

            public const string FunctionNameNewPole = "FunctionNameNewPole";

            public const string FunctionNameNewSegment = "FunctionNameNewSegment";

            public const string FunctionNameNewTower = "FunctionNameNewTower";

            public const string FunctionNameReconfigureCircuit = "FunctionNameReconfigureCircuit";

            public const string FunctionNameRefresh = "FunctionNameRefresh";

            public const string FunctionNameRemoveInternal = "FunctionNameRemoveInternal";

            public const string FunctionNameRemoveTopologyToConductor = "FunctionNameRemoveTopologyToConductor";

            public const string FunctionNameRotateCrossSection = "FunctionNameRotateCrossSection";

            public const string FunctionNameScaleCrossSection = "FunctionNameScaleCrossSection";

            public const string FunctionNameSelectFromMap = "FunctionNameSelectFromMap";

            public const string FunctionNameSelectFromTrace = "FunctionNameSelectFromTrace";

            public const string FunctionNameSelectInferior = "FunctionNameSelectInferior";

            public const string FunctionNameSelectStartFeeder = "FunctionNameSelectStartFeeder";

            public const string FunctionNameSelectSuperior = "FunctionNameSelectSuperior";

            public const string FunctionNameShowForm = "FunctionNameShowForm";

            public const string FunctionNameSplit = "FunctionNameSplit";

            public const string FunctionNameStructureInternal = "FunctionNameStructureInternal";

            public const string FunctionNameSwapDuct = "FunctionNameSwapDuct";

            public const string FunctionNameTemplates = "FunctionNameTemplates";

            public const string FunctionNoTemplatesAvailable = "FunctionNoTemplatesAvailable";

            public const string FunctionToolTipDigitizeNewConductor = "FunctionToolTipDigitizeNewConductor";

            public const string FunctionToolTipJoinConductorsInTheMap = "FunctionToolTipJoinConductorsInTheMap";

            public const string FunctionToolTipJoinDuctsInTheMap = "FunctionToolTipJoinDuctsInTheMap";

            public const string FunctionToolTipJoinSegmentsInTheMap = "FunctionToolTipJoinSegmentsInTheMap";

            public const string FunctionToolTipJoinTheSelectedConductorsWithTheFirstSelectedConductor = "FunctionToolTipJoinTheSelectedConductorsWithTheFirstSelectedConductor";

            public const string FunctionToolTipJoinTheSelectedDuctsWithTheFirstSelectedDuct = "FunctionToolTipJoinTheSelectedDuctsWithTheFirstSelectedDuct";

            public const string FunctionToolTipJoinTheSelectedSegmentsWithTheFirstSelectedSegment = "FunctionToolTipJoinTheSelectedSegmentsWithTheFirstSelectedSegment";

            public const string FunctionToolTipNewConductor = "FunctionToolTipNewConductor";

            public const string FunctionToolTipRefreshTheCurrentList = "FunctionToolTipRefreshTheCurrentList";

            public const string FunctionToolTipSplitConductorInTheMap = "FunctionToolTipSplitConductorInTheMap";

            public const string FunctionToolTipSplitDuctInTheMap = "FunctionToolTipSplitDuctInTheMap";

            public const string FunctionToolTipSplitSegmentInTheMap = "FunctionToolTipSplitSegmentInTheMap";

            public const string FunctionToolTipSplitTheSelectedConductor = "FunctionToolTipSplitTheSelectedConductor";

            public const string FunctionToolTipSplitTheSelectedDuct = "FunctionToolTipSplitTheSelectedDuct";

            public const string FunctionToolTipSplitTheSelectedSegment = "FunctionToolTipSplitTheSelectedSegment";

            public const string GetColumnOffset = "GetColumnOffset";

            public const string GetRadius = "GetRadius";

            public const string GetRowOffset = "GetRowOffset";

            public const string GridViewColumnDeviceClassName = "GridViewColumnDeviceClassName";

            public const string GridViewColumnFeatureClassCaption = "GridViewColumnFeatureClassCaption";

            public const string grpContainerVisibilityText = "grpContainerVisibilityText";

            public const string help_ElectricOptions = "help_ElectricOptions";

            public const string InvalidColumnOffset = "InvalidColumnOffset";

            public const string InvalidColumns = "InvalidColumns";

            public const string InvalidCsTemplate0WrongOrignNumber = "InvalidCsTemplate0WrongOrignNumber";

            public const string InvalidDuctTemplate0SnappointsMustBeUnassigned = "InvalidDuctTemplate0SnappointsMustBeUnassigned";

            public const string InvalidItems = "InvalidItems";

            public const string InvalidOperationException_HistoryFeatureClass = "InvalidOperationException_HistoryFeatureClass";

            public const string InvalidRadius = "InvalidRadius";

            public const string InvalidRowOffset = "InvalidRowOffset";

            public const string InvalidRows = "InvalidRows";

            public const string InvalidTemplate0NullIsAssigned = "InvalidTemplate0NullIsAssigned";

            public const string InvalidTemplate0NullPositionNumber = "InvalidTemplate0NullPositionNumber";

            public const string InvalidTemplate0Positionnumber1NotUnique = "InvalidTemplate0Positionnumber1NotUnique";

            public const string InvalidTemplate0UseNoExistingReferRow = "InvalidTemplate0UseNoExistingReferRow";

            public const string InvalidTopology = "InvalidTopology";

            public const string LogicalTracing_TracingWorkerMethod_Resolve_network_loops = "LogicalTracing_TracingWorkerMethod_Resolve_network_loops";

            public const string LogicalTracing_TracingWorkerMethod_Search_phase_loops = "LogicalTracing_TracingWorkerMethod_Search_phase_loops";

            public const string LogicalTracing_TracingWorkerMethod_Validate_circuits = "LogicalTracing_TracingWorkerMethod_Validate_circuits";

            public const string MapCommandELAddByFID = "MapCommandELAddByFID";

            public const string MapCommandELAddFromMap = "MapCommandELAddFromMap";

            public const string MapCommandELAddFromTrace = "MapCommandELAddFromTrace";

            public const string MapCommandELAddUndergroundConductor = "MapCommandELAddUndergroundConductor";

            public const string MapCommandELAutoHighlight = "MapCommandELAutoHighlight";

            public const string MapCommandELAutoZoom = "MapCommandELAutoZoom";

            public const string MapCommandELClearContainer = "MapCommandELClearContainer";

            public const string MapCommandELCreateCircuitFromSelection = "MapCommandELCreateCircuitFromSelection";

            public const string MapCommandELCreateDevice = "MapCommandELCreateDevice";

            public const string MapCommandELCreateDuct = "MapCommandELCreateDuct";

            public const string MapCommandELCreateFiber = "MapCommandELCreateFiber";

            public const string MapCommandELCreateLinestringConductor = "MapCommandELCreateLinestringConductor";

            public const string MapCommandELCreateSegment = "MapCommandELCreateSegment";

            public const string MapCommandELCreateStructure = "MapCommandELCreateStructure";

            public const string MapCommandELCrossSection = "MapCommandELCrossSection";

            public const string MapCommandELDeleteStructureInternal = "MapCommandELDeleteStructureInternal";

            public const string MapCommandELDuplicateFeature = "MapCommandELDuplicateFeature";

            public const string MapCommandELJoin = "MapCommandELJoin";

            public const string MapCommandELProfile = "MapCommandELProfile";

            public const string MapCommandELShowStructureInternal = "MapCommandELShowStructureInternal";

            public const string MapCommandELSplit = "MapCommandELSplit";

            public const string MapCommandELSwapDucts = "MapCommandELSwapDucts";

            public const string MapCommandsELCreateCircuitFromTrace = "MapCommandsELCreateCircuitFromTrace";

            public const string mbox_DeleteSelectedFeatures = "mbox_DeleteSelectedFeatures";

            public const string mboxTitle_DeleteFeatures = "mboxTitle_DeleteFeatures";

            public const string MenuItemCrossSectionDuct = "MenuItemCrossSectionDuct";

            public const string MenuItemDecorationLine = "MenuItemDecorationLine";

            public const string MenuItemDecorationPoint = "MenuItemDecorationPoint";

            public const string MenuItemDecorationPolygon = "MenuItemDecorationPolygon";

            public const string MenuItemFunctionCreateMaintenance = "MenuItemFunctionCreateMaintenance";

            public const string MenuItemFunctionCreateObservation = "MenuItemFunctionCreateObservation";

            public const string MenuItemFunctionFindAlternativeSupply = "MenuItemFunctionFindAlternativeSupply";

            public const string MenuItemFunctionFindFedDevices = "MenuItemFunctionFindFedDevices";

            public const string MenuItemFunctionFindFeeders = "MenuItemFunctionFindFeeders";

            public const string MenuItemFunctionFindOpenDevices = "MenuItemFunctionFindOpenDevices";

            public const string MenuItemFunctionMain = "MenuItemFunctionMain";

            public const string MenuItemSnapPointArray = "MenuItemSnapPointArray";

            public const string MenuItemSnapPointSingle = "MenuItemSnapPointSingle";

            public const string Message_JoinConductorS0IntoConductor1FirstSelected = "Message_JoinConductorS0IntoConductor1FirstSelected";

            public const string Message_JoinDuctS0IntoDuct1FirstSelected = "Message_JoinDuctS0IntoDuct1FirstSelected";

            public const string MessageBox_Title_Error = "MessageBox_Title_Error";

            public const string MessageJoinSegmentS0IntoSegment1FirstSelected = "MessageJoinSegmentS0IntoSegment1FirstSelected";

            public const string MisconfigurationBetweenCircuitAndFeederDevice = "MisconfigurationBetweenCircuitAndFeederDevice";

            public const string ModuleName = "ModuleName";

            public const string msg_DeleteProfile = "msg_DeleteProfile";

            public const string msgActiveCommandInACAD = "msgActiveCommandInACAD";

            public const string MsgCircuitNotEqual = "MsgCircuitNotEqual";

            public const string MsgConductorFound = "MsgConductorFound";

            public const string MsgDeviceFound = "MsgDeviceFound";

            public const string MsgDevices0MovedToInternal = "MsgDevices0MovedToInternal";

            public const string MsgEstablishConnByHand = "MsgEstablishConnByHand";

            public const string MsgExistingDevice0Deleted = "MsgExistingDevice0Deleted";

            public const string MsgInsertStructure = "MsgInsertStructure";

            public const string MsgLayer0NotFound = "MsgLayer0NotFound";

            public const string MsgMoveDevicesToStructure = "MsgMoveDevicesToStructure";

            public const string MsgMultiDevices0AtSamePotion = "MsgMultiDevices0AtSamePotion";

            public const string MsgNoAvailableStructureFound = "MsgNoAvailableStructureFound";

            public const string MsgNoConductorFound = "MsgNoConductorFound";

            public const string MsgNoDeviceFound = "MsgNoDeviceFound";

            public const string MsgNoOuterTopologyForDevice = "MsgNoOuterTopologyForDevice";

            public const string MsgNoSegmentFound = "MsgNoSegmentFound";

            public const string MsgNoStructureFound = "MsgNoStructureFound";

            public const string MsgNoStructureInternalFound = "MsgNoStructureInternalFound";

            public const string MsgOuterTopologyForDeviceRemoved = "MsgOuterTopologyForDeviceRemoved";

            public const string MsgPhaseNotEqual = "MsgPhaseNotEqual";

            public const string MsgSegmentFound = "MsgSegmentFound";

            public const string MsgStructure0Created = "MsgStructure0Created";

            public const string MsgStructureFound = "MsgStructureFound";

            public const string MsgStructures0AreEmpty = "MsgStructures0AreEmpty";

            public const string msgtitle_Warning = "msgtitle_Warning";

            public const string MsgVoltageNotEqual = "MsgVoltageNotEqual";

            public const string NoFeaturesSelectedFilterFC = "NoFeaturesSelectedFilterFC";

            public const string NoFeaturesSelectedFilterFCs = "NoFeaturesSelectedFilterFCs";

            public const string NoPhase = "NoPhase";

            public const string NullLocation = "NullLocation";

            public const string NumberOfFibersToCreate = "NumberOfFibersToCreate";

            public const string OnlyFeederSwitchableDevicesOrConductorsCanBeStartFeatures = "OnlyFeederSwitchableDevicesOrConductorsCanBeStartFeatures";

            public const string opt_captionShowFormAfterCreateNew = "opt_captionShowFormAfterCreateNew";

            public const string opt_grpAttributeVisibilityOrder = "opt_grpAttributeVisibilityOrder";

            public const string opt_grpFeatureCreation = "opt_grpFeatureCreation";

            public const string opt_grpLastUsedFeatures = "opt_grpLastUsedFeatures";

            public const string OptionPageTabTitle_CrossSection = "OptionPageTabTitle_CrossSection";

            public const string OptionPageTabTitle_StructureInternal = "OptionPageTabTitle_StructureInternal";

            public const string PhaseReconfigurationWorkflowFinished = "PhaseReconfigurationWorkflowFinished";

            public const string ProgressbarMessage_InstanceTemplate = "ProgressbarMessage_InstanceTemplate";

            public const string ProgressbarMessage_LoadFeatures = "ProgressbarMessage_LoadFeatures";

            public const string ProgressbarMessage_LoadTemplateFeatures = "ProgressbarMessage_LoadTemplateFeatures";

            public const string ProgressTextClearCircuitOfFeaturesNotInCircuit = "ProgressTextClearCircuitOfFeaturesNotInCircuit";

            public const string ProgressTextClearCircuitOfStopFeatures = "ProgressTextClearCircuitOfStopFeatures";

            public const string ProgressTextSetCircuitOfFeaturesInTheCircuit = "ProgressTextSetCircuitOfFeaturesInTheCircuit";

            public const string ProgressTextUpdateFlowOfFeaturesInTheCircuit = "ProgressTextUpdateFlowOfFeaturesInTheCircuit";

            public const string PromptAssignedSnappointPositionNumberOutOfRange = "PromptAssignedSnappointPositionNumberOutOfRange";

            public const string PromptChoosePoint = "PromptChoosePoint";

            public const string PromptChooseSnapPoint = "PromptChooseSnapPoint";

            public const string PromptCreateStructureInternal = "PromptCreateStructureInternal";

            public const string PromptDeleteSnapPointAssocatedCrossSectionDuct = "PromptDeleteSnapPointAssocatedCrossSectionDuct";

            public const string PromptEnterHeightOfPoint = "PromptEnterHeightOfPoint";

            public const string PromptKeywordNotSupported = "PromptKeywordNotSupported";

            public const string PromptMoveFeature = "PromptMoveFeature";

            public const string PromptNeedResetUnassingedDuct = "PromptNeedResetUnassingedDuct";

            public const string PromptReadonlyFeature = "PromptReadonlyFeature";

            public const string PromptReplaceExistingFeature = "PromptReplaceExistingFeature";

            public const string PromptScaleCrossSectionFactor = "PromptScaleCrossSectionFactor";

            public const string PromptSelectCrossSectionOrientation = "PromptSelectCrossSectionOrientation";

            public const string PromptSelectCrossSectionToDelete = "PromptSelectCrossSectionToDelete";

            public const string PromptSelectCrossSectionToMirror = "PromptSelectCrossSectionToMirror";

            public const string PromptSelectCrossSectionToRotate = "PromptSelectCrossSectionToRotate";

            public const string PromptSelectCrossSectionToScale = "PromptSelectCrossSectionToScale";

            public const string PromptSelectPointOutPerimeter = "PromptSelectPointOutPerimeter";

            public const string PromptSelectSegmentOutPerimeter = "PromptSelectSegmentOutPerimeter";

            public const string PromptSelectStructure = "PromptSelectStructure";

            public const string PromptSnappointPositionNumberCantNull = "PromptSnappointPositionNumberCantNull";

            public const string PromptSnappointPositionNumberExists = "PromptSnappointPositionNumberExists";

            public const string PromptUnassignedIsNotContinual = "PromptUnassignedIsNotContinual";

            public const string PromptUnassignedSnappointPositionNumberOutOfRange = "PromptUnassignedSnappointPositionNumberOutOfRange";

            public const string ReconfigureCircuitAndFlow_DifferentCircuits_AdditionalInfo = "ReconfigureCircuitAndFlow_DifferentCircuits_AdditionalInfo";

            public const string ReconfigureCircuitAndFlow_DifferentCircuits_Content = "ReconfigureCircuitAndFlow_DifferentCircuits_Content";

            public const string ReconfigureCircuitAndFlow_DifferentCircuits_Message = "ReconfigureCircuitAndFlow_DifferentCircuits_Message";

            public const string ReconfigurePhaseSelectStartFeature = "ReconfigurePhaseSelectStartFeature";

            public const string RootNodeFoundLoopsInCircuit = "RootNodeFoundLoopsInCircuit";

            public const string SearchingForFeaturesWithIncompatiblePhase = "SearchingForFeaturesWithIncompatiblePhase";

            public const string SearchTemplateNameFindAllConnectedElectric = "SearchTemplateNameFindAllConnectedElectric";

            public const string SearchTemplateNameFindAllConnectedStructural = "SearchTemplateNameFindAllConnectedStructural";

            public const string SearchTemplateNameFindAlternativeSupply = "SearchTemplateNameFindAlternativeSupply";

            public const string SearchTemplateNameFindFedDevices = "SearchTemplateNameFindFedDevices";

            public const string SearchTemplateNameFindFeeders = "SearchTemplateNameFindFeeders";

            public const string SearchTemplateNameFindOpenDevices = "SearchTemplateNameFindOpenDevices";

            public const string SearchTemplateNameReconfigureCircuitAndFlow = "SearchTemplateNameReconfigureCircuitAndFlow";

            public const string SearchTemplateNameReconfigurePhase = "SearchTemplateNameReconfigurePhase";

            public const string SegmentHasNoTemplateAssigned = "SegmentHasNoTemplateAssigned";

            public const string SegmentLabelTextBeforeInsertUpdate = "SegmentLabelTextBeforeInsertUpdate";

            public const string SegmentUpdateMsgMoveDuct01 = "SegmentUpdateMsgMoveDuct01";

            public const string SegmentUpdateOptionAll = "SegmentUpdateOptionAll";

            public const string SegmentUpdateOptionCancel = "SegmentUpdateOptionCancel";

            public const string SegmentUpdateOptionCurrent = "SegmentUpdateOptionCurrent";

            public const string SegmentUpdateOptionSelected = "SegmentUpdateOptionSelected";

            public const string SelectAnyKindOfDevicesExceptFeeders = "SelectAnyKindOfDevicesExceptFeeders";

            public const string SelectCircuitFeederDevice = "SelectCircuitFeederDevice";

            public const string SelectCircuitFeederDeviceWithWarning = "SelectCircuitFeederDeviceWithWarning";

            public const string SelectCompatiblePhaseComboboxText = "SelectCompatiblePhaseComboboxText";

            public const string SelectCompatiblePhaseForHighlightedFeature = "SelectCompatiblePhaseForHighlightedFeature";

            public const string SelectConductorForNewFibers = "SelectConductorForNewFibers";

            public const string SelectConductorsDevicesForNewCircuit = "SelectConductorsDevicesForNewCircuit";

            public const string SelectDeviceToSplitConductor = "SelectDeviceToSplitConductor";

            public const string SelectedDuctIsEmptySelectConductorFeederProtectiveSwitchableDeviceAsStartFeature = "SelectedDuctIsEmptySelectConductorFeederProtectiveSwitchableDeviceAsStartFeature";

            public const string SelectedDuctIsEmptySelectDeviceConductorAsStartFeature = "SelectedDuctIsEmptySelectDeviceConductorAsStartFeature";

            public const string SelectedFeatureHasNoOutputCircuitAssignOneInForm = "SelectedFeatureHasNoOutputCircuitAssignOneInForm";

            public const string SelectedFeatureIsNotInCircuitAssignOneInForm = "SelectedFeatureIsNotInCircuitAssignOneInForm";

            public const string SelectedFeatureNotInCircuitForPhaseReconfiguration = "SelectedFeatureNotInCircuitForPhaseReconfiguration";

            public const string SelectElectricalDeviceOrConductor = "SelectElectricalDeviceOrConductor";

            public const string SelectElectricalOrStructuralFeature = "SelectElectricalOrStructuralFeature";

            public const string SelectEndFeaturePrompt = "SelectEndFeaturePrompt";

            public const string selectfeature_first0CSDuct = "selectfeature_first0CSDuct";

            public const string selectfeature_Second0CSDuct = "selectfeature_Second0CSDuct";

            public const string SelectFeaturesFromMapCommandName = "SelectFeaturesFromMapCommandName";

            public const string SelectNotThroughFeaturesPrompt = "SelectNotThroughFeaturesPrompt";

            public const string SelectNotThroughFeaturesPromptContinue = "SelectNotThroughFeaturesPromptContinue";

            public const string SelectPointFeatureToSplitDuct = "SelectPointFeatureToSplitDuct";

            public const string SelectPointFeatureToSplitSegment = "SelectPointFeatureToSplitSegment";

            public const string SelectPrompt = "SelectPrompt";

            public const string SelectPromptForNew = "SelectPromptForNew";

            public const string SelectPromptToContinue = "SelectPromptToContinue";

            public const string SelectSegment = "SelectSegment";

            public const string SelectStartFeatureFromSameTopology = "SelectStartFeatureFromSameTopology";

            public const string SelectStartFeaturePrompt = "SelectStartFeaturePrompt";

            public const string SelectStartPhaseForReconfigurePhaseWorkflow = "SelectStartPhaseForReconfigurePhaseWorkflow";

            public const string SelectStopFeatureFromSameTopology = "SelectStopFeatureFromSameTopology";

            public const string Specify1FeatureClassInstruction = "Specify1FeatureClassInstruction";

            public const string SpecifySomeFeatureClassesInstruction = "SpecifySomeFeatureClassesInstruction";

            public const string StartFeatureIsStopCondition = "StartFeatureIsStopCondition";

            public const string StatusMessage_UpdateTemplate = "StatusMessage_UpdateTemplate";

            public const string Structure0DoesNotLieOnTheDuct1 = "Structure0DoesNotLieOnTheDuct1";

            public const string StructureInternal = "StructureInternal";

            public const string SwapDuct01SegmentUpdateMsg = "SwapDuct01SegmentUpdateMsg";

            public const string TabFeatureContainers = "TabFeatureContainers";

            public const string TabGeneral = "TabGeneral";

            public const string TemplateNameAlreadyExists = "TemplateNameAlreadyExists";

            public const string TemplateNameBlank = "TemplateNameBlank";

            public const string TemplateNameEmpty = "TemplateNameEmpty";

            public const string TemplateNameTooLong = "TemplateNameTooLong";

            public const string TemplateWorkflowInstruction = "TemplateWorkflowInstruction";

            public const string TheContainer0IsNotSupportedByThisCommand = "TheContainer0IsNotSupportedByThisCommand";

            public const string TheTopologyConnectivityTable01HasInvalidEntriesTheEntries = "TheTopologyConnectivityTable01HasInvalidEntriesTheEntries";

            public const string ToolStripText_ReconfigCircuit = "ToolStripText_ReconfigCircuit";

            public const string ToolStripText_ReconfigCircuit_All = "ToolStripText_ReconfigCircuit_All";

            public const string ToolStripText_ReconfigPhase = "ToolStripText_ReconfigPhase";

            public const string ToolStripText_ReconfigPhase_All = "ToolStripText_ReconfigPhase_All";

            public const string toolTip_AddToElectricExplorer = "toolTip_AddToElectricExplorer";

            public const string toolTip_AutoHighlightSelectedFeatureInGraphic = "toolTip_AutoHighlightSelectedFeatureInGraphic";

            public const string toolTip_AutoZoomSelectedFeatureInGraphic = "toolTip_AutoZoomSelectedFeatureInGraphic";

            public const string toolTip_ClearAllContainers = "toolTip_ClearAllContainers";

            public const string toolTip_SelectFeatureFromMap = "toolTip_SelectFeatureFromMap";

            public const string toolTip_SelectFeatureFromTrace = "toolTip_SelectFeatureFromTrace";

            public const string toolTip_ShowDocumentSettings = "toolTip_ShowDocumentSettings";

            public const string TooManyConductorsSelectedInContainer = "TooManyConductorsSelectedInContainer";

            public const string TracingCouldNotFindEndFeature = "TracingCouldNotFindEndFeature";

            public const string TracingStatusFormTextDetectingLoops = "TracingStatusFormTextDetectingLoops";

            public const string TracingStatusFormTextExecuteTracing = "TracingStatusFormTextExecuteTracing";

            public const string TracingStatusFormTextReadingFeatures = "TracingStatusFormTextReadingFeatures";

            public const string TracingTemplateCommentFormat = "TracingTemplateCommentFormat";

            public const string TRNodeAlternativeSupply = "TRNodeAlternativeSupply";

            public const string TRNodeCurrentSupply = "TRNodeCurrentSupply";

            public const string TRNodeFCCount = "TRNodeFCCount";

            public const string TRNodeOtherFeatures = "TRNodeOtherFeatures";

            public const string TRRootNodeTextTracingResult = "TRRootNodeTextTracingResult";

            public const string txt_DisplayModelFileExtension = "txt_DisplayModelFileExtension";

            public const string UnableToConfigureCircuitDueToFeederDeviceWithoutPhase = "UnableToConfigureCircuitDueToFeederDeviceWithoutPhase";

            public const string UnableToConfigureCircuitSinceNotFoundInDatabase = "UnableToConfigureCircuitSinceNotFoundInDatabase";

            public const string UnableToConfigureCircuitWithoutFeederDevice = "UnableToConfigureCircuitWithoutFeederDevice";

            public const string UpdateMessageCreateUpdatingJob = "UpdateMessageCreateUpdatingJob";

            public const string UpdateMessageDeleteUpdatingJob = "UpdateMessageDeleteUpdatingJob";

            public const string UpdateMessageErrorsInFeatureGroupFixed = "UpdateMessageErrorsInFeatureGroupFixed";

            public const string UpdateMessageFeature01Updated = "UpdateMessageFeature01Updated";

            public const string UpdateMessageHorVer0Updated = "UpdateMessageHorVer0Updated";

            public const string UpdateMessageMigrationJobSubmitted = "UpdateMessageMigrationJobSubmitted";

            public const string UpdateMessageSubmitUpdatingJob = "UpdateMessageSubmitUpdatingJob";

            public const string UpdateMessageTemplate01ErrorFixed = "UpdateMessageTemplate01ErrorFixed";

            public const string Version4000150001_UpdateStructure_Failed_to_convert_the_attribute_UserFlag_of_StructureDeco___0___to_long = "Version4000150001_UpdateStructure_Failed_to_convert_the_attribute_UserFlag_of_StructureDeco___0___to_long";

            public const string Version4000150001Description = "Version4000150001Description";

            public const string WaitWhileWorkflowRuns = "WaitWhileWorkflowRuns";

            public const string WarnMessage_RemoveSelectedSegmentConfirmation = "WarnMessage_RemoveSelectedSegmentConfirmation";

            public const string WarnMessage_SelectedSegmentHasNoTemplateAssigned = "WarnMessage_SelectedSegmentHasNoTemplateAssigned";

            public const string WarnMessage_SelectedSegmentsShouldShareSamelWithSpecifiedModel = "WarnMessage_SelectedSegmentsShouldShareSamelWithSpecifiedModel";

            public const string WarnMessage_SelectedSegmentsShouldShareSameTemplate = "WarnMessage_SelectedSegmentsShouldShareSameTemplate";

            public const string WarnMessage_SelectedSnappointIsNotEmpty = "WarnMessage_SelectedSnappointIsNotEmpty";

            public const string WarnMessage_TemplateHasBeenUsed = "WarnMessage_TemplateHasBeenUsed";

            public const string WarnMessage_TemplateNotCompatibleWithSelectedSegmentFeature = "WarnMessage_TemplateNotCompatibleWithSelectedSegmentFeature";

            public const string WorkflowCaptionCreateDuctTemplate = "WorkflowCaptionCreateDuctTemplate";

            public const string WorkflowCaptionCrossSectionIsAsymmetric = "WorkflowCaptionCrossSectionIsAsymmetric";

            public const string WorkflowCaptionCrossSectionIsAsymmetricDesc = "WorkflowCaptionCrossSectionIsAsymmetricDesc";

            public const string WorkflowCaptionCrossSectionTemplateMaintenance = "WorkflowCaptionCrossSectionTemplateMaintenance";

            public const string WorkflowCaptionFindAlternativeSupply = "WorkflowCaptionFindAlternativeSupply";

            public const string WorkflowCaptionFindConnected = "WorkflowCaptionFindConnected";

            public const string WorkflowCaptionFindFedDevices = "WorkflowCaptionFindFedDevices";

            public const string WorkflowCaptionFindFeeders = "WorkflowCaptionFindFeeders";

            public const string WorkflowCaptionFindOpenDevices = "WorkflowCaptionFindOpenDevices";

            public const string WorkflowCaptionReconfigureCircuitAndFlow = "WorkflowCaptionReconfigureCircuitAndFlow";

            public const string WorkflowCaptionReconfigurePhase = "WorkflowCaptionReconfigurePhase";

            public const string WorkflowMaintainWebGridViewCaptionSegmentModel = "WorkflowMaintainWebGridViewCaptionSegmentModel";

            public const string WorkflowNotExecutableInAlternativeLocation = "WorkflowNotExecutableInAlternativeLocation";

            public const string WorkflowProgressMessageCreateTemplateFeatures = "WorkflowProgressMessageCreateTemplateFeatures";

            public const string WorkflowSelectSnappointInWorkflow = "WorkflowSelectSnappointInWorkflow";

            public const string WorkflowTitleFormat = "WorkflowTitleFormat";
        }
    }
}
