namespace Autodesk.Map.IM.Modules.Electric.Common.Properties {
    internal partial class Resources {

        [global::JetBrains.Annotations.NotNull()]
        internal static string TracingStatusFormTextReadingFeatures {
            get {
                return ResourceManager.GetString("TracingStatusFormTextReadingFeatures", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNull()]
        internal static string TracingTemplateCommentFormat {
            get {
                return ResourceManager.GetString("TracingTemplateCommentFormat", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNull()]
        internal static string TRNodeAlternativeSupply {
            get {
                return ResourceManager.GetString("TRNodeAlternativeSupply", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNull()]
        internal static string TRNodeCurrentSupply {
            get {
                return ResourceManager.GetString("TRNodeCurrentSupply", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNull()]
        internal static string TRNodeFCCount {
            get {
                return ResourceManager.GetString("TRNodeFCCount", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNull()]
        internal static string TRNodeOtherFeatures {
            get {
                return ResourceManager.GetString("TRNodeOtherFeatures", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNull()]
        internal static string TRRootNodeTextTracingResult {
            get {
                return ResourceManager.GetString("TRRootNodeTextTracingResult", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNull()]
        internal static string txt_DisplayModelFileExtension {
            get {
                return ResourceManager.GetString("txt_DisplayModelFileExtension", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNull()]
        internal static string UnableToConfigureCircuitDueToFeederDeviceWithoutPhase {
            get {
                return ResourceManager.GetString("UnableToConfigureCircuitDueToFeederDeviceWithoutPhase", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNull()]
        internal static string UnableToConfigureCircuitSinceNotFoundInDatabase {
            get {
                return ResourceManager.GetString("UnableToConfigureCircuitSinceNotFoundInDatabase", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNull()]
        internal static string UnableToConfigureCircuitWithoutFeederDevice {
            get {
                return ResourceManager.GetString("UnableToConfigureCircuitWithoutFeederDevice", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNull()]
        internal static string UpdateMessageCreateUpdatingJob {
            get {
                return ResourceManager.GetString("UpdateMessageCreateUpdatingJob", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNull()]
        internal static string UpdateMessageDeleteUpdatingJob {
            get {
                return ResourceManager.GetString("UpdateMessageDeleteUpdatingJob", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNull()]
        internal static string UpdateMessageErrorsInFeatureGroupFixed {
            get {
                return ResourceManager.GetString("UpdateMessageErrorsInFeatureGroupFixed", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNull()]
        internal static string UpdateMessageFeature01Updated {
            get {
                return ResourceManager.GetString("UpdateMessageFeature01Updated", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNull()]
        internal static string UpdateMessageHorVer0Updated {
            get {
                return ResourceManager.GetString("UpdateMessageHorVer0Updated", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNull()]
        internal static string UpdateMessageMigrationJobSubmitted {
            get {
                return ResourceManager.GetString("UpdateMessageMigrationJobSubmitted", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNull()]
        internal static string UpdateMessageSubmitUpdatingJob {
            get {
                return ResourceManager.GetString("UpdateMessageSubmitUpdatingJob", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNull()]
        internal static string UpdateMessageTemplate01ErrorFixed {
            get {
                return ResourceManager.GetString("UpdateMessageTemplate01ErrorFixed", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNull()]
        internal static string Version4000150001_UpdateStructure_Failed_to_convert_the_attribute_UserFlag_of_StructureDeco___0___to_long {
            get {
                return ResourceManager.GetString("Version4000150001_UpdateStructure_Failed_to_convert_the_attribute_UserFlag_of_StructureDeco___0___to_long", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNull()]
        internal static string Version4000150001Description {
            get {
                return ResourceManager.GetString("Version4000150001Description", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNull()]
        internal static string WaitWhileWorkflowRuns {
            get {
                return ResourceManager.GetString("WaitWhileWorkflowRuns", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNull()]
        internal static string WarnMessage_RemoveSelectedSegmentConfirmation {
            get {
                return ResourceManager.GetString("WarnMessage_RemoveSelectedSegmentConfirmation", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNull()]
        internal static string WarnMessage_SelectedSegmentHasNoTemplateAssigned {
            get {
                return ResourceManager.GetString("WarnMessage_SelectedSegmentHasNoTemplateAssigned", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNull()]
        internal static string WarnMessage_SelectedSegmentsShouldShareSamelWithSpecifiedModel {
            get {
                return ResourceManager.GetString("WarnMessage_SelectedSegmentsShouldShareSamelWithSpecifiedModel", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNull()]
        internal static string WarnMessage_SelectedSegmentsShouldShareSameTemplate {
            get {
                return ResourceManager.GetString("WarnMessage_SelectedSegmentsShouldShareSameTemplate", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNull()]
        internal static string WarnMessage_SelectedSnappointIsNotEmpty {
            get {
                return ResourceManager.GetString("WarnMessage_SelectedSnappointIsNotEmpty", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNull()]
        internal static string WarnMessage_TemplateHasBeenUsed {
            get {
                return ResourceManager.GetString("WarnMessage_TemplateHasBeenUsed", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNull()]
        internal static string WarnMessage_TemplateNotCompatibleWithSelectedSegmentFeature {
            get {
                return ResourceManager.GetString("WarnMessage_TemplateNotCompatibleWithSelectedSegmentFeature", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNull()]
        internal static string WorkflowCaptionCreateDuctTemplate {
            get {
                return ResourceManager.GetString("WorkflowCaptionCreateDuctTemplate", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNull()]
        internal static string WorkflowCaptionCrossSectionIsAsymmetric {
            get {
                return ResourceManager.GetString("WorkflowCaptionCrossSectionIsAsymmetric", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNull()]
        internal static string WorkflowCaptionCrossSectionIsAsymmetricDesc {
            get {
                return ResourceManager.GetString("WorkflowCaptionCrossSectionIsAsymmetricDesc", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNull()]
        internal static string WorkflowCaptionCrossSectionTemplateMaintenance {
            get {
                return ResourceManager.GetString("WorkflowCaptionCrossSectionTemplateMaintenance", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNull()]
        internal static string WorkflowCaptionFindAlternativeSupply {
            get {
                return ResourceManager.GetString("WorkflowCaptionFindAlternativeSupply", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNull()]
        internal static string WorkflowCaptionFindConnected {
            get {
                return ResourceManager.GetString("WorkflowCaptionFindConnected", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNull()]
        internal static string WorkflowCaptionFindFedDevices {
            get {
                return ResourceManager.GetString("WorkflowCaptionFindFedDevices", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNull()]
        internal static string WorkflowCaptionFindFeeders {
            get {
                return ResourceManager.GetString("WorkflowCaptionFindFeeders", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNull()]
        internal static string WorkflowCaptionFindOpenDevices {
            get {
                return ResourceManager.GetString("WorkflowCaptionFindOpenDevices", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNull()]
        internal static string WorkflowCaptionReconfigureCircuitAndFlow {
            get {
                return ResourceManager.GetString("WorkflowCaptionReconfigureCircuitAndFlow", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNull()]
        internal static string WorkflowCaptionReconfigurePhase {
            get {
                return ResourceManager.GetString("WorkflowCaptionReconfigurePhase", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNull()]
        internal static string WorkflowMaintainWebGridViewCaptionSegmentModel {
            get {
                return ResourceManager.GetString("WorkflowMaintainWebGridViewCaptionSegmentModel", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNull()]
        internal static string WorkflowNotExecutableInAlternativeLocation {
            get {
                return ResourceManager.GetString("WorkflowNotExecutableInAlternativeLocation", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNull()]
        internal static string WorkflowProgressMessageCreateTemplateFeatures {
            get {
                return ResourceManager.GetString("WorkflowProgressMessageCreateTemplateFeatures", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNull()]
        internal static string WorkflowSelectSnappointInWorkflow {
            get {
                return ResourceManager.GetString("WorkflowSelectSnappointInWorkflow", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNull()]
        internal static string WorkflowTitleFormat {
            get {
                return ResourceManager.GetString("WorkflowTitleFormat", resourceCulture);
            }
        }
    }
}
