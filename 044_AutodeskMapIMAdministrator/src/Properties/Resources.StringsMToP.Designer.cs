namespace Autodesk.Map.IM.Administrator.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal partial class Resources {
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MainFormModifyFeatureClassNotAllowed {
            get {
                return ResourceManager.GetString("MainFormModifyFeatureClassNotAllowed", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MainFormName {
            get {
                return ResourceManager.GetString("MainFormName", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MainFormNextFreeFID {
            get {
                return ResourceManager.GetString("MainFormNextFreeFID", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MainFormNoJobFoundWhichIsDeletable {
            get {
                return ResourceManager.GetString("MainFormNoJobFoundWhichIsDeletable", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MainFormNoJobs {
            get {
                return ResourceManager.GetString("MainFormNoJobs", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MainFormNotImplemented {
            get {
                return ResourceManager.GetString("MainFormNotImplemented", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MainFormNumberOfFeatures {
            get {
                return ResourceManager.GetString("MainFormNumberOfFeatures", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MainFormOnlySupportedForAreaTopologies {
            get {
                return ResourceManager.GetString("MainFormOnlySupportedForAreaTopologies", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MainFormOnlySupportedForOracle {
            get {
                return ResourceManager.GetString("MainFormOnlySupportedForOracle", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MainFormOperationFailed {
            get {
                return ResourceManager.GetString("MainFormOperationFailed", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MainFormOptimizing {
            get {
                return ResourceManager.GetString("MainFormOptimizing", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MainFormOptional {
            get {
                return ResourceManager.GetString("MainFormOptional", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MainFormProcessingJob {
            get {
                return ResourceManager.GetString("MainFormProcessingJob", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MainFormReady {
            get {
                return ResourceManager.GetString("MainFormReady", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MainFormReallyBuildCompoundsInAllFeatureClasses {
            get {
                return ResourceManager.GetString("MainFormReallyBuildCompoundsInAllFeatureClasses", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MainFormReallyClearAllFeaturesFromTopobase {
            get {
                return ResourceManager.GetString("MainFormReallyClearAllFeaturesFromTopobase", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MainFormReallyClearTopicFromFeatures {
            get {
                return ResourceManager.GetString("MainFormReallyClearTopicFromFeatures", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MainFormReallyClearTopology {
            get {
                return ResourceManager.GetString("MainFormReallyClearTopology", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MainFormReallyCreateAllAutoLabels {
            get {
                return ResourceManager.GetString("MainFormReallyCreateAllAutoLabels", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MainFormReallyDeleteDomain {
            get {
                return ResourceManager.GetString("MainFormReallyDeleteDomain", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MainFormReallyDeleteFeatureClass {
            get {
                return ResourceManager.GetString("MainFormReallyDeleteFeatureClass", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MainFormReallyDeleteLabelDefinition {
            get {
                return ResourceManager.GetString("MainFormReallyDeleteLabelDefinition", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MainFormReallyDeleteTopic {
            get {
                return ResourceManager.GetString("MainFormReallyDeleteTopic", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MainFormReallyDeleteUtilityModel {
            get {
                return ResourceManager.GetString("MainFormReallyDeleteUtilityModel", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MainFormReallyDisableCompoundsTriggersInFeatureClasses {
            get {
                return ResourceManager.GetString("MainFormReallyDisableCompoundsTriggersInFeatureClasses", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MainFormReallyDisableJobsForFeatureClass {
            get {
                return ResourceManager.GetString("MainFormReallyDisableJobsForFeatureClass", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MainFormReallyDropIntersection {
            get {
                return ResourceManager.GetString("MainFormReallyDropIntersection", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MainFormReallyDropTopology {
            get {
                return ResourceManager.GetString("MainFormReallyDropTopology", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MainFormReallyDropTriggersInFeatureClass {
            get {
                return ResourceManager.GetString("MainFormReallyDropTriggersInFeatureClass", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MainFormReallyEnableCompoundsTriggersInFeatureClasses {
            get {
                return ResourceManager.GetString("MainFormReallyEnableCompoundsTriggersInFeatureClasses", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MainFormReallyEnableFeatureClassForJobs {
            get {
                return ResourceManager.GetString("MainFormReallyEnableFeatureClassForJobs", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MainFormReallyInitializeTopology {
            get {
                return ResourceManager.GetString("MainFormReallyInitializeTopology", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MainFormReallyIntersect {
            get {
                return ResourceManager.GetString("MainFormReallyIntersect", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MainFormReallyOptimizeDatabaseForAllFeatureClasses {
            get {
                return ResourceManager.GetString("MainFormReallyOptimizeDatabaseForAllFeatureClasses", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MainFormReallyOptimizeDatabaseForFeatureClass {
            get {
                return ResourceManager.GetString("MainFormReallyOptimizeDatabaseForFeatureClass", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MainFormReallyOptimizeDatabaseForTopobase {
            get {
                return ResourceManager.GetString("MainFormReallyOptimizeDatabaseForTopobase", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MainFormReallyOptimizeMostImportantTables {
            get {
                return ResourceManager.GetString("MainFormReallyOptimizeMostImportantTables", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MainFormReallyUpdateAllLabelTextsInTopic {
            get {
                return ResourceManager.GetString("MainFormReallyUpdateAllLabelTextsInTopic", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MainFormReallyUpdateAllLabelTextsInTopobase {
            get {
                return ResourceManager.GetString("MainFormReallyUpdateAllLabelTextsInTopobase", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MainFormRecreateSpatialIndexInFeatureClass {
            get {
                return ResourceManager.GetString("MainFormRecreateSpatialIndexInFeatureClass", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MainFormRecreateSpatialIndices {
            get {
                return ResourceManager.GetString("MainFormRecreateSpatialIndices", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MainFormRecreatingSpatialIndex {
            get {
                return ResourceManager.GetString("MainFormRecreatingSpatialIndex", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MainFormReferenceID {
            get {
                return ResourceManager.GetString("MainFormReferenceID", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MainFormRelations {
            get {
                return ResourceManager.GetString("MainFormRelations", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MainFormResetingFIDSequence {
            get {
                return ResourceManager.GetString("MainFormResetingFIDSequence", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MainFormRestoredEntriesInTBUFid {
            get {
                return ResourceManager.GetString("MainFormRestoredEntriesInTBUFid", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MainFormRestoreMissingEntriesInTBUFid {
            get {
                return ResourceManager.GetString("MainFormRestoreMissingEntriesInTBUFid", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MainFormRestoringFeatureClass {
            get {
                return ResourceManager.GetString("MainFormRestoringFeatureClass", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MainFormRoundAllGeometries {
            get {
                return ResourceManager.GetString("MainFormRoundAllGeometries", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MainFormRoundGeometryOnFeatureClass {
            get {
                return ResourceManager.GetString("MainFormRoundGeometryOnFeatureClass", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MainFormRoundingGeometriesOnFeatureClass {
            get {
                return ResourceManager.GetString("MainFormRoundingGeometriesOnFeatureClass", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MainFormScale {
            get {
                return ResourceManager.GetString("MainFormScale", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MainFormSchematicDropFeatureClassNotAllowed {
            get {
                return ResourceManager.GetString("MainFormSchematicDropFeatureClassNotAllowed", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MainFormSDODimension {
            get {
                return ResourceManager.GetString("MainFormSDODimension", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MainFormSDOReferenceID {
            get {
                return ResourceManager.GetString("MainFormSDOReferenceID", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MainFormSDOTolerance {
            get {
                return ResourceManager.GetString("MainFormSDOTolerance", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MainFormSelectJob {
            get {
                return ResourceManager.GetString("MainFormSelectJob", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MainFormSelectStatement {
            get {
                return ResourceManager.GetString("MainFormSelectStatement", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MainFormSettingEnvironmentVariables {
            get {
                return ResourceManager.GetString("MainFormSettingEnvironmentVariables", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MainFormShortValue {
            get {
                return ResourceManager.GetString("MainFormShortValue", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MainFormSureToDropTriggersInFeatureClass {
            get {
                return ResourceManager.GetString("MainFormSureToDropTriggersInFeatureClass", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MainFormTolerance {
            get {
                return ResourceManager.GetString("MainFormTolerance", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MainFormTopic {
            get {
                return ResourceManager.GetString("MainFormTopic", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MainFormTopobaseAdministrator {
            get {
                return ResourceManager.GetString("MainFormTopobaseAdministrator", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MainFormTopology {
            get {
                return ResourceManager.GetString("MainFormTopology", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MainFormType {
            get {
                return ResourceManager.GetString("MainFormType", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MainFormUnableToDeleteTopology {
            get {
                return ResourceManager.GetString("MainFormUnableToDeleteTopology", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MainFormUnableToDeleteTopoSchema {
            get {
                return ResourceManager.GetString("MainFormUnableToDeleteTopoSchema", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MainFormUnit {
            get {
                return ResourceManager.GetString("MainFormUnit", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MainFormUpdateAllTextsInFeatureClass {
            get {
                return ResourceManager.GetString("MainFormUpdateAllTextsInFeatureClass", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MainFormUpdatingAreaAttribute {
            get {
                return ResourceManager.GetString("MainFormUpdatingAreaAttribute", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MainFormUpdatingLabelTexts {
            get {
                return ResourceManager.GetString("MainFormUpdatingLabelTexts", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MainFormUpdatingLabelTextsInTopic {
            get {
                return ResourceManager.GetString("MainFormUpdatingLabelTextsInTopic", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MainFormUpdatingLengthAttribute {
            get {
                return ResourceManager.GetString("MainFormUpdatingLengthAttribute", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MainFormUsersLockSystemTables {
            get {
                return ResourceManager.GetString("MainFormUsersLockSystemTables", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MainFormUtilityModelContainsSchemaModels {
            get {
                return ResourceManager.GetString("MainFormUtilityModelContainsSchemaModels", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MainFormUtilityModelSuccessfullyRemoved {
            get {
                return ResourceManager.GetString("MainFormUtilityModelSuccessfullyRemoved", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MainFormValidateJobData {
            get {
                return ResourceManager.GetString("MainFormValidateJobData", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MainFormValue {
            get {
                return ResourceManager.GetString("MainFormValue", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MainFormVerifying {
            get {
                return ResourceManager.GetString("MainFormVerifying", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MainFormWarning {
            get {
                return ResourceManager.GetString("MainFormWarning", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MainFormWorking {
            get {
                return ResourceManager.GetString("MainFormWorking", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MainInstructionTextErrorOccurredDuringBackgroundProcess {
            get {
                return ResourceManager.GetString("MainInstructionTextErrorOccurredDuringBackgroundProcess", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MisaLorAgentPage {
            get {
                return ResourceManager.GetString("MisaLorAgentPage", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MisaLorSetUpError {
            get {
                return ResourceManager.GetString("MisaLorSetUpError", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MaxEasting {
            get {
                return ResourceManager.GetString("MaxEasting", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MaxElevation {
            get {
                return ResourceManager.GetString("MaxElevation", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MaxNorthing {
            get {
                return ResourceManager.GetString("MaxNorthing", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MenuItemDataModel {
            get {
                return ResourceManager.GetString("MenuItemDataModel", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MenuItemMisaLor {
            get {
                return ResourceManager.GetString("MenuItemMisaLor", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MenuItemSettings {
            get {
                return ResourceManager.GetString("MenuItemSettings", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MenuItemWebLayout {
            get {
                return ResourceManager.GetString("MenuItemWebLayout", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MgAuthenticateFail {
            get {
                return ResourceManager.GetString("MgAuthenticateFail", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MgAuthenticatePass {
            get {
                return ResourceManager.GetString("MgAuthenticatePass", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MgAuthenticateTitle {
            get {
                return ResourceManager.GetString("MgAuthenticateTitle", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MinCoordinatesSmallerThanMaxCoordinates {
            get {
                return ResourceManager.GetString("MinCoordinatesSmallerThanMaxCoordinates", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MinEasting {
            get {
                return ResourceManager.GetString("MinEasting", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MinElevation {
            get {
                return ResourceManager.GetString("MinElevation", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MinNorthing {
            get {
                return ResourceManager.GetString("MinNorthing", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MissingModuleName {
            get {
                return ResourceManager.GetString("MissingModuleName", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MissingOrInvalidColumnNameInRuleDefinition {
            get {
                return ResourceManager.GetString("MissingOrInvalidColumnNameInRuleDefinition", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string ModuleCouldNotBeLoaded {
            get {
                return ResourceManager.GetString("ModuleCouldNotBeLoaded", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Modules {
            get {
                return ResourceManager.GetString("Modules", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string ModulNotCompatible {
            get {
                return ResourceManager.GetString("ModulNotCompatible", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Msg_FeatureClassNameAlreadyUsed {
            get {
                return ResourceManager.GetString("Msg_FeatureClassNameAlreadyUsed", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string msg_Replaced01WithANewVersion {
            get {
                return ResourceManager.GetString("msg_Replaced01WithANewVersion", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MsgBoxWarningCannotDecreasePriority {
            get {
                return ResourceManager.GetString("MsgBoxWarningCannotDecreasePriority", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MsgBoxWarningCannotIncreasePriority {
            get {
                return ResourceManager.GetString("MsgBoxWarningCannotIncreasePriority", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MsgDeleteConditionTitle {
            get {
                return ResourceManager.GetString("MsgDeleteConditionTitle", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string NoCoordinateSystem {
            get {
                return ResourceManager.GetString("NoCoordinateSystem", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string NoCoordinateSystemSet {
            get {
                return ResourceManager.GetString("NoCoordinateSystemSet", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string NoFeatureClass {
            get {
                return ResourceManager.GetString("NoFeatureClass", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string NoModelFeatureclass {
            get {
                return ResourceManager.GetString("NoModelFeatureclass", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string NoModule {
            get {
                return ResourceManager.GetString("NoModule", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string None {
            get {
                return ResourceManager.GetString("None", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string NoParentTopic {
            get {
                return ResourceManager.GetString("NoParentTopic", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string NoParentTopicSelected {
            get {
                return ResourceManager.GetString("NoParentTopicSelected", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string NoSRIDComboboxEntry {
            get {
                return ResourceManager.GetString("NoSRIDComboboxEntry", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string NotAllInputsAreValid {
            get {
                return ResourceManager.GetString("NotAllInputsAreValid", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string NotEmpty {
            get {
                return ResourceManager.GetString("NotEmpty", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string NotImplemented {
            get {
                return ResourceManager.GetString("NotImplemented", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string NoTopobaseAvailable {
            get {
                return ResourceManager.GetString("NoTopobaseAvailable", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string NoTopologyFound {
            get {
                return ResourceManager.GetString("NoTopologyFound", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string NoTopologyFoundTitle {
            get {
                return ResourceManager.GetString("NoTopologyFoundTitle", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string NotSupported {
            get {
                return ResourceManager.GetString("NotSupported", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string NoValidArcLinearizeTolerance {
            get {
                return ResourceManager.GetString("NoValidArcLinearizeTolerance", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string NoValidMaxAreaModificationTolerance {
            get {
                return ResourceManager.GetString("NoValidMaxAreaModificationTolerance", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string NoValidNumberForToleranceOrBuffer {
            get {
                return ResourceManager.GetString("NoValidNumberForToleranceOrBuffer", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string NoValidPointSnapValue {
            get {
                return ResourceManager.GetString("NoValidPointSnapValue", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string NoViewAvailable {
            get {
                return ResourceManager.GetString("NoViewAvailable", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string OneOrMore {
            get {
                return ResourceManager.GetString("OneOrMore", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string OnlyOne {
            get {
                return ResourceManager.GetString("OnlyOne", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string OpenAdministrator {
            get {
                return ResourceManager.GetString("OpenAdministrator", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string openFileExtensionFilterText_DataModelFile {
            get {
                return ResourceManager.GetString("openFileExtensionFilterText_DataModelFile", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string openFileTitle_SelectADataModelFile {
            get {
                return ResourceManager.GetString("openFileTitle_SelectADataModelFile", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string OperationTimeout {
            get {
                return ResourceManager.GetString("OperationTimeout", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string OptionalZeroOrOne {
            get {
                return ResourceManager.GetString("OptionalZeroOrOne", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string OtherSearchConditonWithSameName {
            get {
                return ResourceManager.GetString("OtherSearchConditonWithSameName", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string OtherSearchTemplateWithSameName {
            get {
                return ResourceManager.GetString("OtherSearchTemplateWithSameName", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string PasswordsNotIdentical {
            get {
                return ResourceManager.GetString("PasswordsNotIdentical", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string PerimeterFcNotJobEnabled {
            get {
                return ResourceManager.GetString("PerimeterFcNotJobEnabled", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string PleaseDeclareTypePublic {
            get {
                return ResourceManager.GetString("PleaseDeclareTypePublic", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string PleaseEnterAValue {
            get {
                return ResourceManager.GetString("PleaseEnterAValue", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string PleaseEnterPassword {
            get {
                return ResourceManager.GetString("PleaseEnterPassword", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string PleaseSetGeomSelectStmt {
            get {
                return ResourceManager.GetString("PleaseSetGeomSelectStmt", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string PleaseStartTopobaseAdministratorfromClient {
            get {
                return ResourceManager.GetString("PleaseStartTopobaseAdministratorfromClient", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string PluginAlreadyLoadedException_PluginAlreadyLoadedException_Message {
            get {
                return ResourceManager.GetString("PluginAlreadyLoadedException_PluginAlreadyLoadedException_Message", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Point {
            get {
                return ResourceManager.GetString("Point", resourceCulture);
            }
        }
    }
}
