using System.CodeDom.Compiler;
using System.Resources;
using System.Runtime.CompilerServices;

namespace Autodesk.Map.IM.Modules.Electric.Common.Properties
{
	internal partial class Resources
	{
		[JetBrains.Annotations.NotNull]
		internal static string MsgNoSegmentFound
		{
			get
			{
				return Resources.ResourceManager.GetString("MsgNoSegmentFound", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string MsgNoStructureFound
		{
			get
			{
				return Resources.ResourceManager.GetString("MsgNoStructureFound", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string MsgNoStructureInternalFound
		{
			get
			{
				return Resources.ResourceManager.GetString("MsgNoStructureInternalFound", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string MsgOuterTopologyForDeviceRemoved
		{
			get
			{
				return Resources.ResourceManager.GetString("MsgOuterTopologyForDeviceRemoved", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string MsgPhaseNotEqual
		{
			get
			{
				return Resources.ResourceManager.GetString("MsgPhaseNotEqual", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string MsgSegmentFound
		{
			get
			{
				return Resources.ResourceManager.GetString("MsgSegmentFound", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string MsgStructure0Created
		{
			get
			{
				return Resources.ResourceManager.GetString("MsgStructure0Created", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string MsgStructureFound
		{
			get
			{
				return Resources.ResourceManager.GetString("MsgStructureFound", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string MsgStructures0AreEmpty
		{
			get
			{
				return Resources.ResourceManager.GetString("MsgStructures0AreEmpty", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string msgtitle_Warning
		{
			get
			{
				return Resources.ResourceManager.GetString("msgtitle_Warning", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string MsgVoltageNotEqual
		{
			get
			{
				return Resources.ResourceManager.GetString("MsgVoltageNotEqual", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string NoFeaturesSelectedFilterFC
		{
			get
			{
				return Resources.ResourceManager.GetString("NoFeaturesSelectedFilterFC", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string NoFeaturesSelectedFilterFCs
		{
			get
			{
				return Resources.ResourceManager.GetString("NoFeaturesSelectedFilterFCs", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string NoPhase
		{
			get
			{
				return Resources.ResourceManager.GetString("NoPhase", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string NullLocation
		{
			get
			{
				return Resources.ResourceManager.GetString("NullLocation", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string NumberOfFibersToCreate
		{
			get
			{
				return Resources.ResourceManager.GetString("NumberOfFibersToCreate", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string OnlyFeederSwitchableDevicesOrConductorsCanBeStartFeatures
		{
			get
			{
				return Resources.ResourceManager.GetString("OnlyFeederSwitchableDevicesOrConductorsCanBeStartFeatures", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string opt_captionShowFormAfterCreateNew
		{
			get
			{
				return Resources.ResourceManager.GetString("opt_captionShowFormAfterCreateNew", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string opt_grpAttributeVisibilityOrder
		{
			get
			{
				return Resources.ResourceManager.GetString("opt_grpAttributeVisibilityOrder", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string opt_grpFeatureCreation
		{
			get
			{
				return Resources.ResourceManager.GetString("opt_grpFeatureCreation", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string opt_grpLastUsedFeatures
		{
			get
			{
				return Resources.ResourceManager.GetString("opt_grpLastUsedFeatures", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string OptionPageTabTitle_CrossSection
		{
			get
			{
				return Resources.ResourceManager.GetString("OptionPageTabTitle_CrossSection", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string OptionPageTabTitle_StructureInternal
		{
			get
			{
				return Resources.ResourceManager.GetString("OptionPageTabTitle_StructureInternal", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string PhaseReconfigurationWorkflowFinished
		{
			get
			{
				return Resources.ResourceManager.GetString("PhaseReconfigurationWorkflowFinished", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string ProgressbarMessage_InstanceTemplate
		{
			get
			{
				return Resources.ResourceManager.GetString("ProgressbarMessage_InstanceTemplate", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string ProgressbarMessage_LoadFeatures
		{
			get
			{
				return Resources.ResourceManager.GetString("ProgressbarMessage_LoadFeatures", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string ProgressbarMessage_LoadTemplateFeatures
		{
			get
			{
				return Resources.ResourceManager.GetString("ProgressbarMessage_LoadTemplateFeatures", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string ProgressTextClearCircuitOfFeaturesNotInCircuit
		{
			get
			{
				return Resources.ResourceManager.GetString("ProgressTextClearCircuitOfFeaturesNotInCircuit", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string ProgressTextClearCircuitOfStopFeatures
		{
			get
			{
				return Resources.ResourceManager.GetString("ProgressTextClearCircuitOfStopFeatures", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string ProgressTextSetCircuitOfFeaturesInTheCircuit
		{
			get
			{
				return Resources.ResourceManager.GetString("ProgressTextSetCircuitOfFeaturesInTheCircuit", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string ProgressTextUpdateFlowOfFeaturesInTheCircuit
		{
			get
			{
				return Resources.ResourceManager.GetString("ProgressTextUpdateFlowOfFeaturesInTheCircuit", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string PromptAssignedSnappointPositionNumberOutOfRange
		{
			get
			{
				return Resources.ResourceManager.GetString("PromptAssignedSnappointPositionNumberOutOfRange", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string PromptChoosePoint
		{
			get
			{
				return Resources.ResourceManager.GetString("PromptChoosePoint", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string PromptChooseSnapPoint
		{
			get
			{
				return Resources.ResourceManager.GetString("PromptChooseSnapPoint", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string PromptCreateStructureInternal
		{
			get
			{
				return Resources.ResourceManager.GetString("PromptCreateStructureInternal", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string PromptDeleteSnapPointAssocatedCrossSectionDuct
		{
			get
			{
				return Resources.ResourceManager.GetString("PromptDeleteSnapPointAssocatedCrossSectionDuct", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string PromptEnterHeightOfPoint
		{
			get
			{
				return Resources.ResourceManager.GetString("PromptEnterHeightOfPoint", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string PromptKeywordNotSupported
		{
			get
			{
				return Resources.ResourceManager.GetString("PromptKeywordNotSupported", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string PromptMoveFeature
		{
			get
			{
				return Resources.ResourceManager.GetString("PromptMoveFeature", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string PromptNeedResetUnassingedDuct
		{
			get
			{
				return Resources.ResourceManager.GetString("PromptNeedResetUnassingedDuct", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string PromptReadonlyFeature
		{
			get
			{
				return Resources.ResourceManager.GetString("PromptReadonlyFeature", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string PromptReplaceExistingFeature
		{
			get
			{
				return Resources.ResourceManager.GetString("PromptReplaceExistingFeature", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string PromptScaleCrossSectionFactor
		{
			get
			{
				return Resources.ResourceManager.GetString("PromptScaleCrossSectionFactor", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string PromptSelectCrossSectionOrientation
		{
			get
			{
				return Resources.ResourceManager.GetString("PromptSelectCrossSectionOrientation", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string PromptSelectCrossSectionToDelete
		{
			get
			{
				return Resources.ResourceManager.GetString("PromptSelectCrossSectionToDelete", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string PromptSelectCrossSectionToMirror
		{
			get
			{
				return Resources.ResourceManager.GetString("PromptSelectCrossSectionToMirror", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string PromptSelectCrossSectionToRotate
		{
			get
			{
				return Resources.ResourceManager.GetString("PromptSelectCrossSectionToRotate", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string PromptSelectCrossSectionToScale
		{
			get
			{
				return Resources.ResourceManager.GetString("PromptSelectCrossSectionToScale", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string PromptSelectPointOutPerimeter
		{
			get
			{
				return Resources.ResourceManager.GetString("PromptSelectPointOutPerimeter", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string PromptSelectSegmentOutPerimeter
		{
			get
			{
				return Resources.ResourceManager.GetString("PromptSelectSegmentOutPerimeter", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string PromptSelectStructure
		{
			get
			{
				return Resources.ResourceManager.GetString("PromptSelectStructure", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string PromptSnappointPositionNumberCantNull
		{
			get
			{
				return Resources.ResourceManager.GetString("PromptSnappointPositionNumberCantNull", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string PromptSnappointPositionNumberExists
		{
			get
			{
				return Resources.ResourceManager.GetString("PromptSnappointPositionNumberExists", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string PromptUnassignedIsNotContinual
		{
			get
			{
				return Resources.ResourceManager.GetString("PromptUnassignedIsNotContinual", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string PromptUnassignedSnappointPositionNumberOutOfRange
		{
			get
			{
				return Resources.ResourceManager.GetString("PromptUnassignedSnappointPositionNumberOutOfRange", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string ReconfigureCircuitAndFlow_DifferentCircuits_AdditionalInfo
		{
			get
			{
				return Resources.ResourceManager.GetString("ReconfigureCircuitAndFlow_DifferentCircuits_AdditionalInfo", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string ReconfigureCircuitAndFlow_DifferentCircuits_Content
		{
			get
			{
				return Resources.ResourceManager.GetString("ReconfigureCircuitAndFlow_DifferentCircuits_Content", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string ReconfigureCircuitAndFlow_DifferentCircuits_Message
		{
			get
			{
				return Resources.ResourceManager.GetString("ReconfigureCircuitAndFlow_DifferentCircuits_Message", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string ReconfigurePhaseSelectStartFeature
		{
			get
			{
				return Resources.ResourceManager.GetString("ReconfigurePhaseSelectStartFeature", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string RootNodeFoundLoopsInCircuit
		{
			get
			{
				return Resources.ResourceManager.GetString("RootNodeFoundLoopsInCircuit", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string SearchingForFeaturesWithIncompatiblePhase
		{
			get
			{
				return Resources.ResourceManager.GetString("SearchingForFeaturesWithIncompatiblePhase", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string SearchTemplateNameFindAllConnectedElectric
		{
			get
			{
				return Resources.ResourceManager.GetString("SearchTemplateNameFindAllConnectedElectric", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string SearchTemplateNameFindAllConnectedStructural
		{
			get
			{
				return Resources.ResourceManager.GetString("SearchTemplateNameFindAllConnectedStructural", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string SearchTemplateNameFindAlternativeSupply
		{
			get
			{
				return Resources.ResourceManager.GetString("SearchTemplateNameFindAlternativeSupply", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string SearchTemplateNameFindFedDevices
		{
			get
			{
				return Resources.ResourceManager.GetString("SearchTemplateNameFindFedDevices", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string SearchTemplateNameFindFeeders
		{
			get
			{
				return Resources.ResourceManager.GetString("SearchTemplateNameFindFeeders", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string SearchTemplateNameFindOpenDevices
		{
			get
			{
				return Resources.ResourceManager.GetString("SearchTemplateNameFindOpenDevices", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string SearchTemplateNameReconfigureCircuitAndFlow
		{
			get
			{
				return Resources.ResourceManager.GetString("SearchTemplateNameReconfigureCircuitAndFlow", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string SearchTemplateNameReconfigurePhase
		{
			get
			{
				return Resources.ResourceManager.GetString("SearchTemplateNameReconfigurePhase", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string SegmentHasNoTemplateAssigned
		{
			get
			{
				return Resources.ResourceManager.GetString("SegmentHasNoTemplateAssigned", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string SegmentLabelTextBeforeInsertUpdate
		{
			get
			{
				return Resources.ResourceManager.GetString("SegmentLabelTextBeforeInsertUpdate", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string SegmentUpdateMsgMoveDuct01
		{
			get
			{
				return Resources.ResourceManager.GetString("SegmentUpdateMsgMoveDuct01", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string SegmentUpdateOptionAll
		{
			get
			{
				return Resources.ResourceManager.GetString("SegmentUpdateOptionAll", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string SegmentUpdateOptionCancel
		{
			get
			{
				return Resources.ResourceManager.GetString("SegmentUpdateOptionCancel", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string SegmentUpdateOptionCurrent
		{
			get
			{
				return Resources.ResourceManager.GetString("SegmentUpdateOptionCurrent", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string SegmentUpdateOptionSelected
		{
			get
			{
				return Resources.ResourceManager.GetString("SegmentUpdateOptionSelected", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string SelectAnyKindOfDevicesExceptFeeders
		{
			get
			{
				return Resources.ResourceManager.GetString("SelectAnyKindOfDevicesExceptFeeders", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string SelectCircuitFeederDevice
		{
			get
			{
				return Resources.ResourceManager.GetString("SelectCircuitFeederDevice", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string SelectCircuitFeederDeviceWithWarning
		{
			get
			{
				return Resources.ResourceManager.GetString("SelectCircuitFeederDeviceWithWarning", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string SelectCompatiblePhaseComboboxText
		{
			get
			{
				return Resources.ResourceManager.GetString("SelectCompatiblePhaseComboboxText", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string SelectCompatiblePhaseForHighlightedFeature
		{
			get
			{
				return Resources.ResourceManager.GetString("SelectCompatiblePhaseForHighlightedFeature", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string SelectConductorForNewFibers
		{
			get
			{
				return Resources.ResourceManager.GetString("SelectConductorForNewFibers", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string SelectConductorsDevicesForNewCircuit
		{
			get
			{
				return Resources.ResourceManager.GetString("SelectConductorsDevicesForNewCircuit", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string SelectDeviceToSplitConductor
		{
			get
			{
				return Resources.ResourceManager.GetString("SelectDeviceToSplitConductor", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string SelectedDuctIsEmptySelectConductorFeederProtectiveSwitchableDeviceAsStartFeature
		{
			get
			{
				return Resources.ResourceManager.GetString("SelectedDuctIsEmptySelectConductorFeederProtectiveSwitchableDeviceAsStartFeature", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string SelectedDuctIsEmptySelectDeviceConductorAsStartFeature
		{
			get
			{
				return Resources.ResourceManager.GetString("SelectedDuctIsEmptySelectDeviceConductorAsStartFeature", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string SelectedFeatureHasNoOutputCircuitAssignOneInForm
		{
			get
			{
				return Resources.ResourceManager.GetString("SelectedFeatureHasNoOutputCircuitAssignOneInForm", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string SelectedFeatureIsNotInCircuitAssignOneInForm
		{
			get
			{
				return Resources.ResourceManager.GetString("SelectedFeatureIsNotInCircuitAssignOneInForm", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string SelectedFeatureNotInCircuitForPhaseReconfiguration
		{
			get
			{
				return Resources.ResourceManager.GetString("SelectedFeatureNotInCircuitForPhaseReconfiguration", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string SelectElectricalDeviceOrConductor
		{
			get
			{
				return Resources.ResourceManager.GetString("SelectElectricalDeviceOrConductor", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string SelectElectricalOrStructuralFeature
		{
			get
			{
				return Resources.ResourceManager.GetString("SelectElectricalOrStructuralFeature", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string SelectEndFeaturePrompt
		{
			get
			{
				return Resources.ResourceManager.GetString("SelectEndFeaturePrompt", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string selectfeature_first0CSDuct
		{
			get
			{
				return Resources.ResourceManager.GetString("selectfeature_first0CSDuct", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string selectfeature_Second0CSDuct
		{
			get
			{
				return Resources.ResourceManager.GetString("selectfeature_Second0CSDuct", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string SelectFeaturesFromMapCommandName
		{
			get
			{
				return Resources.ResourceManager.GetString("SelectFeaturesFromMapCommandName", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string SelectNotThroughFeaturesPrompt
		{
			get
			{
				return Resources.ResourceManager.GetString("SelectNotThroughFeaturesPrompt", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string SelectNotThroughFeaturesPromptContinue
		{
			get
			{
				return Resources.ResourceManager.GetString("SelectNotThroughFeaturesPromptContinue", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string SelectPointFeatureToSplitDuct
		{
			get
			{
				return Resources.ResourceManager.GetString("SelectPointFeatureToSplitDuct", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string SelectPointFeatureToSplitSegment
		{
			get
			{
				return Resources.ResourceManager.GetString("SelectPointFeatureToSplitSegment", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string SelectPrompt
		{
			get
			{
				return Resources.ResourceManager.GetString("SelectPrompt", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string SelectPromptForNew
		{
			get
			{
				return Resources.ResourceManager.GetString("SelectPromptForNew", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string SelectPromptToContinue
		{
			get
			{
				return Resources.ResourceManager.GetString("SelectPromptToContinue", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string SelectSegment
		{
			get
			{
				return Resources.ResourceManager.GetString("SelectSegment", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string SelectStartFeatureFromSameTopology
		{
			get
			{
				return Resources.ResourceManager.GetString("SelectStartFeatureFromSameTopology", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string SelectStartFeaturePrompt
		{
			get
			{
				return Resources.ResourceManager.GetString("SelectStartFeaturePrompt", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string SelectStartPhaseForReconfigurePhaseWorkflow
		{
			get
			{
				return Resources.ResourceManager.GetString("SelectStartPhaseForReconfigurePhaseWorkflow", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string SelectStopFeatureFromSameTopology
		{
			get
			{
				return Resources.ResourceManager.GetString("SelectStopFeatureFromSameTopology", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string Specify1FeatureClassInstruction
		{
			get
			{
				return Resources.ResourceManager.GetString("Specify1FeatureClassInstruction", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string SpecifySomeFeatureClassesInstruction
		{
			get
			{
				return Resources.ResourceManager.GetString("SpecifySomeFeatureClassesInstruction", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string StartFeatureIsStopCondition
		{
			get
			{
				return Resources.ResourceManager.GetString("StartFeatureIsStopCondition", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string StatusMessage_UpdateTemplate
		{
			get
			{
				return Resources.ResourceManager.GetString("StatusMessage_UpdateTemplate", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string Structure0DoesNotLieOnTheDuct1
		{
			get
			{
				return Resources.ResourceManager.GetString("Structure0DoesNotLieOnTheDuct1", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string StructureInternal
		{
			get
			{
				return Resources.ResourceManager.GetString("StructureInternal", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string SwapDuct01SegmentUpdateMsg
		{
			get
			{
				return Resources.ResourceManager.GetString("SwapDuct01SegmentUpdateMsg", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string TabFeatureContainers
		{
			get
			{
				return Resources.ResourceManager.GetString("TabFeatureContainers", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string TabGeneral
		{
			get
			{
				return Resources.ResourceManager.GetString("TabGeneral", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string TemplateNameAlreadyExists
		{
			get
			{
				return Resources.ResourceManager.GetString("TemplateNameAlreadyExists", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string TemplateNameBlank
		{
			get
			{
				return Resources.ResourceManager.GetString("TemplateNameBlank", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string TemplateNameEmpty
		{
			get
			{
				return Resources.ResourceManager.GetString("TemplateNameEmpty", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string TemplateNameTooLong
		{
			get
			{
				return Resources.ResourceManager.GetString("TemplateNameTooLong", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string TemplateWorkflowInstruction
		{
			get
			{
				return Resources.ResourceManager.GetString("TemplateWorkflowInstruction", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string TheContainer0IsNotSupportedByThisCommand
		{
			get
			{
				return Resources.ResourceManager.GetString("TheContainer0IsNotSupportedByThisCommand", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string TheTopologyConnectivityTable01HasInvalidEntriesTheEntries
		{
			get
			{
				return Resources.ResourceManager.GetString("TheTopologyConnectivityTable01HasInvalidEntriesTheEntries", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string ToolStripText_ReconfigCircuit
		{
			get
			{
				return Resources.ResourceManager.GetString("ToolStripText_ReconfigCircuit", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string ToolStripText_ReconfigCircuit_All
		{
			get
			{
				return Resources.ResourceManager.GetString("ToolStripText_ReconfigCircuit_All", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string ToolStripText_ReconfigPhase
		{
			get
			{
				return Resources.ResourceManager.GetString("ToolStripText_ReconfigPhase", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string ToolStripText_ReconfigPhase_All
		{
			get
			{
				return Resources.ResourceManager.GetString("ToolStripText_ReconfigPhase_All", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string toolTip_AddToElectricExplorer
		{
			get
			{
				return Resources.ResourceManager.GetString("toolTip_AddToElectricExplorer", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string toolTip_AutoHighlightSelectedFeatureInGraphic
		{
			get
			{
				return Resources.ResourceManager.GetString("toolTip_AutoHighlightSelectedFeatureInGraphic", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string toolTip_AutoZoomSelectedFeatureInGraphic
		{
			get
			{
				return Resources.ResourceManager.GetString("toolTip_AutoZoomSelectedFeatureInGraphic", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string toolTip_ClearAllContainers
		{
			get
			{
				return Resources.ResourceManager.GetString("toolTip_ClearAllContainers", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string toolTip_SelectFeatureFromMap
		{
			get
			{
				return Resources.ResourceManager.GetString("toolTip_SelectFeatureFromMap", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string toolTip_SelectFeatureFromTrace
		{
			get
			{
				return Resources.ResourceManager.GetString("toolTip_SelectFeatureFromTrace", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string toolTip_ShowDocumentSettings
		{
			get
			{
				return Resources.ResourceManager.GetString("toolTip_ShowDocumentSettings", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string TooManyConductorsSelectedInContainer
		{
			get
			{
				return Resources.ResourceManager.GetString("TooManyConductorsSelectedInContainer", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string TracingCouldNotFindEndFeature
		{
			get
			{
				return Resources.ResourceManager.GetString("TracingCouldNotFindEndFeature", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string TracingStatusFormTextDetectingLoops
		{
			get
			{
				return Resources.ResourceManager.GetString("TracingStatusFormTextDetectingLoops", Resources.resourceCulture);
			}
		}

		[JetBrains.Annotations.NotNull]
		internal static string TracingStatusFormTextExecuteTracing
		{
			get
			{
				return Resources.ResourceManager.GetString("TracingStatusFormTextExecuteTracing", Resources.resourceCulture);
			}
		}
	}
}
