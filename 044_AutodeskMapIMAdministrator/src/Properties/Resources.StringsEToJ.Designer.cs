namespace Autodesk.Map.IM.Administrator.Properties {
    internal partial class Resources
    {
        [JetBrains.Annotations.NotNull]
        internal static string error_OnlyOneParameterAllowed => ResourceManager.GetString("error_OnlyOneParameterAllowed", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string error_TheRequiredModuleExtensionWithTheModelCode0WasNotFound => ResourceManager.GetString("error_TheRequiredModuleExtensionWithTheModelCode0WasNotFound", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string ErrorCouldNotAddAttribute0toFeatureClass1 => ResourceManager.GetString("ErrorCouldNotAddAttribute0toFeatureClass1", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string ErrorCouldNotCreateDomain => ResourceManager.GetString("ErrorCouldNotCreateDomain", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string ErrorCouldNotCreateOrUpdateFeatureClass => ResourceManager.GetString("ErrorCouldNotCreateOrUpdateFeatureClass", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string ErrorCouldNotEditAttribute0OnFeatureClass1 => ResourceManager.GetString("ErrorCouldNotEditAttribute0OnFeatureClass1", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string ErrorCouldNotEditDefinitionGroup => ResourceManager.GetString("ErrorCouldNotEditDefinitionGroup", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string ErrorCouldNotEditRuleBase => ResourceManager.GetString("ErrorCouldNotEditRuleBase", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string ErrorCouldNotEditRuleDefinition => ResourceManager.GetString("ErrorCouldNotEditRuleDefinition", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string ErrorIntersectionSettingsInvalid => ResourceManager.GetString("ErrorIntersectionSettingsInvalid", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string ErrorLabelDefSettingsInvalid => ResourceManager.GetString("ErrorLabelDefSettingsInvalid", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string ErrorLogicalTopologyNoFeatureClassSelected => ResourceManager.GetString("ErrorLogicalTopologyNoFeatureClassSelected", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string errorMSG_TheModule01IsAlreadyLoadedPleaseSelectTheModuleInThe => ResourceManager.GetString("errorMSG_TheModule01IsAlreadyLoadedPleaseSelectTheModuleInThe", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string errorMSG_TheModuleIsRequiredByOtherModules0 => ResourceManager.GetString("errorMSG_TheModuleIsRequiredByOtherModules0", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string ErrorSearchConditionSettingsInvalid => ResourceManager.GetString("ErrorSearchConditionSettingsInvalid", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string ErrorSearchTemplateSettingsInvalid => ResourceManager.GetString("ErrorSearchTemplateSettingsInvalid", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string ErrorSettingValueCannotBeConverted => ResourceManager.GetString("ErrorSettingValueCannotBeConverted", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string ErrorTopologySettingsInvalid => ResourceManager.GetString("ErrorTopologySettingsInvalid", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string ErrorUtilityMissingAttributeFeatureClass => ResourceManager.GetString("ErrorUtilityMissingAttributeFeatureClass", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string ErrorUtilityMissingLineStringFeatureClass => ResourceManager.GetString("ErrorUtilityMissingLineStringFeatureClass", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string ErrorUtilityMissingPointFeatureClass => ResourceManager.GetString("ErrorUtilityMissingPointFeatureClass", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string ErrorUtilityMissingTopology => ResourceManager.GetString("ErrorUtilityMissingTopology", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string ErrorUtilitySettingsInvalid => ResourceManager.GetString("ErrorUtilitySettingsInvalid", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string ErrUpdateCoordinateSystem => ResourceManager.GetString("ErrUpdateCoordinateSystem", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string exception_DataModel0WithTheModelCode1IsAlreadyLoaded => ResourceManager.GetString("exception_DataModel0WithTheModelCode1IsAlreadyLoaded", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string ExceptionCannotOpenDrawingTemplateMainInstruction => ResourceManager.GetString("ExceptionCannotOpenDrawingTemplateMainInstruction", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string ExceptionDuringExtractEmbeddedIndustrySqliteFile => ResourceManager.GetString("ExceptionDuringExtractEmbeddedIndustrySqliteFile", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string ExceptionDuringStructureUpdateOfEmbeddedIndustrySqliteFile => ResourceManager.GetString("ExceptionDuringStructureUpdateOfEmbeddedIndustrySqliteFile", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string ExceptionFileDoesNotExistsMainInstruction => ResourceManager.GetString("ExceptionFileDoesNotExistsMainInstruction", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string ExceptionIsNotIndustryDrawingTemplate => ResourceManager.GetString("ExceptionIsNotIndustryDrawingTemplate", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string ExceptionMessageThe0YouHaveChoosenToRemoveIsRequiredByOnOrMoreDataModels => ResourceManager.GetString("ExceptionMessageThe0YouHaveChoosenToRemoveIsRequiredByOnOrMoreDataModels", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string ExceptionMessageThePerimeterFeatureRuleOnFeatureClass0CannotBeFound => ResourceManager.GetString("ExceptionMessageThePerimeterFeatureRuleOnFeatureClass0CannotBeFound", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string ExceptionMessageTheRequiredModuleOrExtensionWithTheDataModelCode0Was => ResourceManager.GetString("ExceptionMessageTheRequiredModuleOrExtensionWithTheDataModelCode0Was", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string ExceptionMissingModulesAndExtensionsContentText => ResourceManager.GetString("ExceptionMissingModulesAndExtensionsContentText", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string ExceptionMissingModulesAndExtensionsMainInstruction => ResourceManager.GetString("ExceptionMissingModulesAndExtensionsMainInstruction", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string ExceptionProviderSpecificLabelDefContentText => ResourceManager.GetString("ExceptionProviderSpecificLabelDefContentText", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string ExceptionProviderSpecificLabelDefMainInstruction => ResourceManager.GetString("ExceptionProviderSpecificLabelDefMainInstruction", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string ExceptionProviderSpecificLabelDefPattern => ResourceManager.GetString("ExceptionProviderSpecificLabelDefPattern", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string ExceptionStructureUpdateOfSqliteFileCancelledOrFailed => ResourceManager.GetString("ExceptionStructureUpdateOfSqliteFileCancelledOrFailed", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string ExceptionTextAnInstanceOfThePlugIn0CannotBeCreatedPleaseCheckThe => ResourceManager.GetString("ExceptionTextAnInstanceOfThePlugIn0CannotBeCreatedPleaseCheckThe", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string ExceptionTextCanNotCreatePlugIn => ResourceManager.GetString("ExceptionTextCanNotCreatePlugIn", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string ExceptionTextInvalidFileSelectedNoValidIndustryModelFound => ResourceManager.GetString("ExceptionTextInvalidFileSelectedNoValidIndustryModelFound", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string ExceptionTitleApplyJobSettings => ResourceManager.GetString("ExceptionTitleApplyJobSettings", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string ExceptionTitleBrowseDataModelFile => ResourceManager.GetString("ExceptionTitleBrowseDataModelFile", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string ExceptionTitleCheckCompatibility => ResourceManager.GetString("ExceptionTitleCheckCompatibility", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string ExceptionTitleCreateNewDocument => ResourceManager.GetString("ExceptionTitleCreateNewDocument", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string ExceptionTitleLoadModules => ResourceManager.GetString("ExceptionTitleLoadModules", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string ExceptionTitleSetPerimeterFeatureClass => ResourceManager.GetString("ExceptionTitleSetPerimeterFeatureClass", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string ExceptionTitleValidateUserInput => ResourceManager.GetString("ExceptionTitleValidateUserInput", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string ExistingObjectTypeMaterializedView => ResourceManager.GetString("ExistingObjectTypeMaterializedView", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string ExistingObjectTypeSynonym => ResourceManager.GetString("ExistingObjectTypeSynonym", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string ExistingObjectTypeTable => ResourceManager.GetString("ExistingObjectTypeTable", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string ExistingObjectTypeView => ResourceManager.GetString("ExistingObjectTypeView", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string ExtensionNotCompatible => ResourceManager.GetString("ExtensionNotCompatible", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string Extensions => ResourceManager.GetString("Extensions", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string FcReadOnlyTableNotExists => ResourceManager.GetString("FcReadOnlyTableNotExists", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string FcReadyOnlyTableExists => ResourceManager.GetString("FcReadyOnlyTableExists", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string FeatureClass => ResourceManager.GetString("FeatureClass", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string FeatureClassAlreadyContainsAttribute => ResourceManager.GetString("FeatureClassAlreadyContainsAttribute", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string FeatureClassCaptionCannotBeEmpty => ResourceManager.GetString("FeatureClassCaptionCannotBeEmpty", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string FeatureClassColumnName => ResourceManager.GetString("FeatureClassColumnName", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string FeatureClassFormCreateTitle => ResourceManager.GetString("FeatureClassFormCreateTitle", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string FeatureClassFormEditTitle => ResourceManager.GetString("FeatureClassFormEditTitle", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string FeatureClassNameInvalid => ResourceManager.GetString("FeatureClassNameInvalid", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string FeatureClassTypeToBeChecked => ResourceManager.GetString("FeatureClassTypeToBeChecked", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string FeatureRepresentationInvalid => ResourceManager.GetString("FeatureRepresentationInvalid", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string FeatureRuleAdministrator => ResourceManager.GetString("FeatureRuleAdministrator", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string FileFilter => ResourceManager.GetString("FileFilter", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string FillInNameForTheGroup => ResourceManager.GetString("FillInNameForTheGroup", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string FindObjectDomain => ResourceManager.GetString("FindObjectDomain", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string FindObjectFeatureClass => ResourceManager.GetString("FindObjectFeatureClass", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string FindObjectTopic => ResourceManager.GetString("FindObjectTopic", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string FractionalPrecision => ResourceManager.GetString("FractionalPrecision", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string General => ResourceManager.GetString("General", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string GeomControlSridComboText => ResourceManager.GetString("GeomControlSridComboText", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string GeomStmtInvalid => ResourceManager.GetString("GeomStmtInvalid", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string GeomStmtNoSelectStmt => ResourceManager.GetString("GeomStmtNoSelectStmt", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string GroupBoxDigitize => ResourceManager.GetString("GroupBoxDigitize", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string GroupOfRuleBases => ResourceManager.GetString("GroupOfRuleBases", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string GroupOfRuleDefinitions => ResourceManager.GetString("GroupOfRuleDefinitions", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string GroupWithRuleDefinitions => ResourceManager.GetString("GroupWithRuleDefinitions", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string help => ResourceManager.GetString("help", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string help_AreaTopology => ResourceManager.GetString("help_AreaTopology", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string help_ChooseJobForm => ResourceManager.GetString("help_ChooseJobForm", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string help_ConnectionListenerForm => ResourceManager.GetString("help_ConnectionListenerForm", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string help_CreateColumnForm => ResourceManager.GetString("help_CreateColumnForm", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string help_CreateDomainForm => ResourceManager.GetString("help_CreateDomainForm", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string help_CreateFeatureClassForm => ResourceManager.GetString("help_CreateFeatureClassForm", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string help_CreateGeneralization => ResourceManager.GetString("help_CreateGeneralization", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string Help_CreateIndustryModelForm => ResourceManager.GetString("Help_CreateIndustryModelForm", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string help_CreateIntersectionForm => ResourceManager.GetString("help_CreateIntersectionForm", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string help_CreateSchematics => ResourceManager.GetString("help_CreateSchematics", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string help_CreateTopicForm => ResourceManager.GetString("help_CreateTopicForm", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string help_CreateUtilityForm => ResourceManager.GetString("help_CreateUtilityForm", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string help_DocumentAdminPageControl => ResourceManager.GetString("help_DocumentAdminPageControl", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string help_documentSettings => ResourceManager.GetString("help_documentSettings", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string help_EditColumn => ResourceManager.GetString("help_EditColumn", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string help_EditDefinitionGroupForm => ResourceManager.GetString("help_EditDefinitionGroupForm", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string help_EditFeatureClassForm => ResourceManager.GetString("help_EditFeatureClassForm", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string help_EditFeatureRulesMainForm => ResourceManager.GetString("help_EditFeatureRulesMainForm", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string help_EditLabelForm => ResourceManager.GetString("help_EditLabelForm", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string help_EditRuleBaseForm => ResourceManager.GetString("help_EditRuleBaseForm", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string help_EditRuleDefinitionForm => ResourceManager.GetString("help_EditRuleDefinitionForm", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string help_EditRuleDefinitionGroupForm => ResourceManager.GetString("help_EditRuleDefinitionGroupForm", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string help_EditRuloeBaseDefForm => ResourceManager.GetString("help_EditRuloeBaseDefForm", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string help_EditSetAndOfflineEditingAdminPage => ResourceManager.GetString("help_EditSetAndOfflineEditingAdminPage", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string help_EditTopicForm => ResourceManager.GetString("help_EditTopicForm", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string help_EditTopicVersioningForm => ResourceManager.GetString("help_EditTopicVersioningForm", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string help_FindObject => ResourceManager.GetString("help_FindObject", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string help_JobEnableForm => ResourceManager.GetString("help_JobEnableForm", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string help_LogicalTopologyProperties => ResourceManager.GetString("help_LogicalTopologyProperties", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string help_NetzworkTopology => ResourceManager.GetString("help_NetzworkTopology", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string help_RegenerateLabelForm => ResourceManager.GetString("help_RegenerateLabelForm", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string help_SearchConditionFrom => ResourceManager.GetString("help_SearchConditionFrom", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string help_SearchTemplateForm => ResourceManager.GetString("help_SearchTemplateForm", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string help_Spatial_settings_form => ResourceManager.GetString("help_Spatial_settings_form", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string help_UpdateCoordianteSystem => ResourceManager.GetString("help_UpdateCoordianteSystem", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string IDNeedsBeUnique => ResourceManager.GetString("IDNeedsBeUnique", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string IDValidNumber => ResourceManager.GetString("IDValidNumber", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string IllegalRuleBasesFound => ResourceManager.GetString("IllegalRuleBasesFound", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string Info => ResourceManager.GetString("Info", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string InitAbortedByUser => ResourceManager.GetString("InitAbortedByUser", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string InputValidationError => ResourceManager.GetString("InputValidationError", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string IntersectionInvalidFeatureClassTypes => ResourceManager.GetString("IntersectionInvalidFeatureClassTypes", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string IntersectionOperationFailedExistingTopic => ResourceManager.GetString("IntersectionOperationFailedExistingTopic", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string Intersections => ResourceManager.GetString("Intersections", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string IntersectionSelectFeatureClass => ResourceManager.GetString("IntersectionSelectFeatureClass", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string InvalidId => ResourceManager.GetString("InvalidId", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string InvalidNameForTopobase => ResourceManager.GetString("InvalidNameForTopobase", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string InvalidPassword => ResourceManager.GetString("InvalidPassword", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string InvalidPasswordForTopobase => ResourceManager.GetString("InvalidPasswordForTopobase", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string InvalidRuleBaseFoundRemoveTheRuleBaseSinceNoDefinitionCanBeFound => ResourceManager.GetString("InvalidRuleBaseFoundRemoveTheRuleBaseSinceNoDefinitionCanBeFound", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string InvalidSQLStmt => ResourceManager.GetString("InvalidSQLStmt", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string InvalidWebLayout => ResourceManager.GetString("InvalidWebLayout", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string Job0OfPrimaryFcNotAllowedResetTo1 => ResourceManager.GetString("Job0OfPrimaryFcNotAllowedResetTo1", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string Job0OfSecondaryFcNotAllowedResetTo1 => ResourceManager.GetString("Job0OfSecondaryFcNotAllowedResetTo1", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string JobAdvancedPerimeterSettings => ResourceManager.GetString("JobAdvancedPerimeterSettings", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string JobConfigRepairPossible => ResourceManager.GetString("JobConfigRepairPossible", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string JobConfigurationReparationFailed => ResourceManager.GetString("JobConfigurationReparationFailed", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string JobDisableAllFeatureClasses => ResourceManager.GetString("JobDisableAllFeatureClasses", resourceCulture);

        [JetBrains.Annotations.NotNull]
        internal static string JobDisabling => ResourceManager.GetString("JobDisabling", resourceCulture);
    }
}
