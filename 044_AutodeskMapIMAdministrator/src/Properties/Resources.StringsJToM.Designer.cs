namespace Autodesk.Map.IM.Administrator.Properties {
    /// <summary>
    /// A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal partial class Resources {

        /// <summary>
        ///   Looks up a localized string similar to All feature classes will be enabled..
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string JobEnableAllFeatureClasses {
            get {
                return ResourceManager.GetString("JobEnableAllFeatureClasses", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There is no feature class to enable..
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string JobEnableFormNoFeatureClass {
            get {
                return ResourceManager.GetString("JobEnableFormNoFeatureClass", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enabling jobs.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string JobEnabling {
            get {
                return ResourceManager.GetString("JobEnabling", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The value you entered cannot be accepted, because it is not of the correct type..
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string jobEnablingInvalidValue {
            get {
                return ResourceManager.GetString("jobEnablingInvalidValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unit:.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string jobEnablingUnitText {
            get {
                return ResourceManager.GetString("jobEnablingUnitText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The value is not inside the specified range..
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string jobEnablingValueOutsideRange {
            get {
                return ResourceManager.GetString("jobEnablingValueOutsideRange", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Jobs.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string Jobs {
            get {
                return ResourceManager.GetString("Jobs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Feature Class Name.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string JobSettingsPanelFCNameCol {
            get {
                return ResourceManager.GetString("JobSettingsPanelFCNameCol", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There are more than one perimeter feature classes in the selected topic..
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string JobSettingsPanelMoreThanOnePerimFc {
            get {
                return ResourceManager.GetString("JobSettingsPanelMoreThanOnePerimFc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There is no perimeter or perimeter cut feature class in the selected topic..
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string JobSettingsPanelNoPerimeterFc {
            get {
                return ResourceManager.GetString("JobSettingsPanelNoPerimeterFc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to _SYS_TMP_SCALE.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string JobSettingsPanelPerimBuffer {
            get {
                return ResourceManager.GetString("JobSettingsPanelPerimBuffer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to _SYS_TMP_PERIMETER_CUT.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string JobSettingsPanelPerimFc {
            get {
                return ResourceManager.GetString("JobSettingsPanelPerimFc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Topic Name.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string JobSettingsPanelTopicName {
            get {
                return ResourceManager.GetString("JobSettingsPanelTopicName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Jobs are not supported with Oracle 11.1/11.2/12.0/12.1/12.2.0..
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string JobsNotSupportedWithOracle_11_1 {
            get {
                return ResourceManager.GetString("JobsNotSupportedWithOracle_11_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Label.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string Label {
            get {
                return ResourceManager.GetString("Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Definition ID.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string LabelDefinitionID {
            get {
                return ResourceManager.GetString("LabelDefinitionID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to %{ID} %{ATTR:BEZEICHNUNG}.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string LabelTextFeatureRule {
            get {
                return ResourceManager.GetString("LabelTextFeatureRule", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Example of a label text.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string LabelTextFeatureRuleTitle {
            get {
                return ResourceManager.GetString("LabelTextFeatureRuleTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Length.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string Length {
            get {
                return ResourceManager.GetString("Length", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A line feature &apos;{0}&apos; with the same unit already exists..
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string LineFCAlreadyUsed {
            get {
                return ResourceManager.GetString("LineFCAlreadyUsed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to LineString.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string LineString {
            get {
                return ResourceManager.GetString("LineString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Autodesk_Extension.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string ListViewGroup_CustomModulesExtensions {
            get {
                return ResourceManager.GetString("ListViewGroup_CustomModulesExtensions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Loading coordinate systems xml file..
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string LoadingCoordinateSystems {
            get {
                return ResourceManager.GetString("LoadingCoordinateSystems", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Location / system name already exists..
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string LocationNameAlreadyExists {
            get {
                return ResourceManager.GetString("LocationNameAlreadyExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Location / system name may contain only characters: {0}.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string LocationNameRange {
            get {
                return ResourceManager.GetString("LocationNameRange", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Logical Topology tolerance is invalid..
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string LogicalTopologyInvalidTolerance {
            get {
                return ResourceManager.GetString("LogicalTopologyInvalidTolerance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A logical topology with this name already exists..
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string LogicalTopologyNameAlreadyExists {
            get {
                return ResourceManager.GetString("LogicalTopologyNameAlreadyExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The name of the logical topology is too short..
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string LogicalTopologyNameTooShort {
            get {
                return ResourceManager.GetString("LogicalTopologyNameTooShort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Logical topology can not be created or updated because there is no geometry in the utility information table..
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string LogicalTopologyUtilityGeometry {
            get {
                return ResourceManager.GetString("LogicalTopologyUtilityGeometry", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Utility information is not supported for point or linestring feature classes. System_DisableUtilInfo-trigger will be used..
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string LogTopologyUtiliyPointLineString {
            get {
                return ResourceManager.GetString("LogTopologyUtiliyPointLineString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to LRS.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string Lrs {
            get {
                return ResourceManager.GetString("Lrs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0}: LRS name ({1}) already exists..
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string LrsCaptionAlreadyExists {
            get {
                return ResourceManager.GetString("LrsCaptionAlreadyExists", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Attributes with a domain that are used in the table are not found.
        ///Do you want to delete the domains?.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainForm_CannotDeleteDomain_MainMessage {
            get {
                return ResourceManager.GetString("MainForm_CannotDeleteDomain_MainMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Feature class found in rules, but the attribute in table not found.
        ///Do you want to delete all attributes with &apos;ID&apos; that pointing to the right feature class?.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainForm_CannotDeleteFeatureClass_MainMessage {
            get {
                return ResourceManager.GetString("MainForm_CannotDeleteFeatureClass_MainMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Topic found in rules, but the attribute in the topic not found.
        ///Do you want to delete all attributes with &apos;ID&apos; that pointing to the right topic?.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainForm_CannotDeleteTopic_MainMessage {
            get {
                return ResourceManager.GetString("MainForm_CannotDeleteTopic_MainMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Active.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormActive {
            get {
                return ResourceManager.GetString("MainFormActive", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Adding Reliability and Accuracy Attributes.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormAddingReliabilityAndAccuracyAttributes {
            get {
                return ResourceManager.GetString("MainFormAddingReliabilityAndAccuracyAttributes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Analyzing Feature Class....
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormAnalyzingFeatureClass {
            get {
                return ResourceManager.GetString("MainFormAnalyzingFeatureClass", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Attribute Caption.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormAttributeCaption {
            get {
                return ResourceManager.GetString("MainFormAttributeCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data Type.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormAttributeDataType {
            get {
                return ResourceManager.GetString("MainFormAttributeDataType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Default.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormAttributeDefault {
            get {
                return ResourceManager.GetString("MainFormAttributeDefault", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Description.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormAttributeDescription {
            get {
                return ResourceManager.GetString("MainFormAttributeDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Length / Precision.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormAttributeLengthPrecision {
            get {
                return ResourceManager.GetString("MainFormAttributeLengthPrecision", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Attribute Name.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormAttributeName {
            get {
                return ResourceManager.GetString("MainFormAttributeName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Optional.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormAttributeOptional {
            get {
                return ResourceManager.GetString("MainFormAttributeOptional", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Relations.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormAttributeRelations {
            get {
                return ResourceManager.GetString("MainFormAttributeRelations", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Scale.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormAttributeScale {
            get {
                return ResourceManager.GetString("MainFormAttributeScale", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unit.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormAttributeUnit {
            get {
                return ResourceManager.GetString("MainFormAttributeUnit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Building Compounds.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormBuildingCompounds {
            get {
                return ResourceManager.GetString("MainFormBuildingCompounds", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Building Compounds in Empty Feature Class and Insert Data into Feature Class.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormBuildingCompoundsInFeatureClass {
            get {
                return ResourceManager.GetString("MainFormBuildingCompoundsInFeatureClass", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Administrator.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormCaption {
            get {
                return ResourceManager.GetString("MainFormCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Checking spatial configuration.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormCheckingSpatialConfiguration {
            get {
                return ResourceManager.GetString("MainFormCheckingSpatialConfiguration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Clean up entries in tbufid table.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormCleaningUpTBUFid {
            get {
                return ResourceManager.GetString("MainFormCleaningUpTBUFid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cleanup entries in &apos;tbufid&apos; table.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormCleanupEntriesInTBUFid {
            get {
                return ResourceManager.GetString("MainFormCleanupEntriesInTBUFid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to clearing.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormClearing {
            get {
                return ResourceManager.GetString("MainFormClearing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Clearing Feature Class....
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormClearingFeatureClass {
            get {
                return ResourceManager.GetString("MainFormClearingFeatureClass", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Collecting Data....
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormCollectingData {
            get {
                return ResourceManager.GetString("MainFormCollectingData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Compounds successfully built..
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormCompoundsSuccessfullyBuilt {
            get {
                return ResourceManager.GetString("MainFormCompoundsSuccessfullyBuilt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Converting Feature Class....
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormConvertingFeatureClass {
            get {
                return ResourceManager.GetString("MainFormConvertingFeatureClass", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Convert to feature class finished..
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormConvertToFeatureClass {
            get {
                return ResourceManager.GetString("MainFormConvertToFeatureClass", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Can not convert - another user already converted another feature class..
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormConvertToFeatureClassAttention {
            get {
                return ResourceManager.GetString("MainFormConvertToFeatureClassAttention", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Creating / Replacing all Triggers.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormCreateReplaceAllTriggers {
            get {
                return ResourceManager.GetString("MainFormCreateReplaceAllTriggers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Creating / Replacing Triggers for &apos;{0}&apos;.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormCreateReplaceTriggers {
            get {
                return ResourceManager.GetString("MainFormCreateReplaceTriggers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Creating Area Tolopoly.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormCreatingAreaTopology {
            get {
                return ResourceManager.GetString("MainFormCreatingAreaTopology", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Creating Auto Labels - initial run possibly takes a longer time...
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormCreatingAutoLabels {
            get {
                return ResourceManager.GetString("MainFormCreatingAutoLabels", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Creating Featue Class....
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormCreatingFeatureClass {
            get {
                return ResourceManager.GetString("MainFormCreatingFeatureClass", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Creating Grants....
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormCreatingGrants {
            get {
                return ResourceManager.GetString("MainFormCreatingGrants", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Creating intersection procedure.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormCreatingIntersection {
            get {
                return ResourceManager.GetString("MainFormCreatingIntersection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Creating or Replacing all Topobase Triggers.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormCreatingOrReplacingTBTriggers {
            get {
                return ResourceManager.GetString("MainFormCreatingOrReplacingTBTriggers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Creating Spatial Index.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormCreatingSpatialIndex {
            get {
                return ResourceManager.GetString("MainFormCreatingSpatialIndex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Creating Triggers.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormCreatingTriggers {
            get {
                return ResourceManager.GetString("MainFormCreatingTriggers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Creating Utility Model....
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormCreatingUtilityModel {
            get {
                return ResourceManager.GetString("MainFormCreatingUtilityModel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data Type.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormDataType {
            get {
                return ResourceManager.GetString("MainFormDataType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Default.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormDefault {
            get {
                return ResourceManager.GetString("MainFormDefault", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Definition of the Attribute is not valid..
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormDefinitionOfAttributeNotValid {
            get {
                return ResourceManager.GetString("MainFormDefinitionOfAttributeNotValid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do you really want to remove the attribute &apos;{0}&apos; from the feature class?.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormDeleteAttributeFromFeatureClass {
            get {
                return ResourceManager.GetString("MainFormDeleteAttributeFromFeatureClass", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do you really want to drop &quot;{0}&quot; from the database?.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormDeleteFeatureClass {
            get {
                return ResourceManager.GetString("MainFormDeleteFeatureClass", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete historic jobs.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormDeleteHistoricJobs {
            get {
                return ResourceManager.GetString("MainFormDeleteHistoricJobs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete jobs before.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormDeleteJobsBefore {
            get {
                return ResourceManager.GetString("MainFormDeleteJobsBefore", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do you really want to delete the network condition &apos;{0}&apos;?.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormDeleteSelectedNetworkCondition {
            get {
                return ResourceManager.GetString("MainFormDeleteSelectedNetworkCondition", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do you really want to drop the tracing configuration &quot;{0}&quot; from the database?.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormDeleteSelectedTracingTemplate {
            get {
                return ResourceManager.GetString("MainFormDeleteSelectedTracingTemplate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Deleting Label Definition.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormDeletingLabelDefinition {
            get {
                return ResourceManager.GetString("MainFormDeletingLabelDefinition", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Deleting Reliability and Accuracy Attributes.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormDeletingReliabilityAndAccuracyAttributes {
            get {
                return ResourceManager.GetString("MainFormDeletingReliabilityAndAccuracyAttributes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dimension.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormDimension {
            get {
                return ResourceManager.GetString("MainFormDimension", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Disable all Compound Triggers and Triggers.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormDisableAllTriggers {
            get {
                return ResourceManager.GetString("MainFormDisableAllTriggers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Disable all Topobase Triggers.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormDisableAllTriggersInTopobase {
            get {
                return ResourceManager.GetString("MainFormDisableAllTriggersInTopobase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Disable Compound Triggers for &apos;{0}&apos;.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormDisableCompoundTriggerInFeatureClass {
            get {
                return ResourceManager.GetString("MainFormDisableCompoundTriggerInFeatureClass", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Disable Compound Triggers.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormDisableCompoundTriggersInFeatureClass {
            get {
                return ResourceManager.GetString("MainFormDisableCompoundTriggersInFeatureClass", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Disable Jobs for &apos;{0}&apos;.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormDisableJobsForFeatureClass {
            get {
                return ResourceManager.GetString("MainFormDisableJobsForFeatureClass", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Disable Triggers for &apos;{0}&apos;.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormDisableTriggersInFeatureClass {
            get {
                return ResourceManager.GetString("MainFormDisableTriggersInFeatureClass", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Domain.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormDomain {
            get {
                return ResourceManager.GetString("MainFormDomain", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Drop all Spatial Indices.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormDropAllSpatialIndices {
            get {
                return ResourceManager.GetString("MainFormDropAllSpatialIndices", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Drop Generalization.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormDropGeneralization {
            get {
                return ResourceManager.GetString("MainFormDropGeneralization", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dropping Domain.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormDroppingDomain {
            get {
                return ResourceManager.GetString("MainFormDroppingDomain", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dropping Feature Class....
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormDroppingFeatureClass {
            get {
                return ResourceManager.GetString("MainFormDroppingFeatureClass", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dropping intersection procedure.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormDroppingIntersection {
            get {
                return ResourceManager.GetString("MainFormDroppingIntersection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dropping Spatial Index.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormDroppingSpatialIndex {
            get {
                return ResourceManager.GetString("MainFormDroppingSpatialIndex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dropping Spatial Index on &apos;{0}&apos;.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormDroppingSpatialIndexOnFeatureClass {
            get {
                return ResourceManager.GetString("MainFormDroppingSpatialIndexOnFeatureClass", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dropping Topobase Triggers.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormDroppingTBTriggers {
            get {
                return ResourceManager.GetString("MainFormDroppingTBTriggers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dropping Topic.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormDroppingTopic {
            get {
                return ResourceManager.GetString("MainFormDroppingTopic", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dropping Topology.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormDroppingTopology {
            get {
                return ResourceManager.GetString("MainFormDroppingTopology", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dropping Triggers.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormDroppingTriggers {
            get {
                return ResourceManager.GetString("MainFormDroppingTriggers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Drop Schemaplan.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormDropSchemaplan {
            get {
                return ResourceManager.GetString("MainFormDropSchemaplan", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dropping Spatial Index in &apos;{0}&apos;.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormDropSpatialIndexInFeatureClass {
            get {
                return ResourceManager.GetString("MainFormDropSpatialIndexInFeatureClass", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to It is not allowed to drop the topic..
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormDropTopicNotAllowed {
            get {
                return ResourceManager.GetString("MainFormDropTopicNotAllowed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Drop Triggers.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormDropTriggers {
            get {
                return ResourceManager.GetString("MainFormDropTriggers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dropping Utility Information.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormDropUtilityInformation {
            get {
                return ResourceManager.GetString("MainFormDropUtilityInformation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There is no generalization feature class to empty..
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormEmptyGeneralizationFeatureClasses {
            get {
                return ResourceManager.GetString("MainFormEmptyGeneralizationFeatureClasses", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Empty topic.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormEmptyingTopic {
            get {
                return ResourceManager.GetString("MainFormEmptyingTopic", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Empty topobase.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormEmptyingTopobase {
            get {
                return ResourceManager.GetString("MainFormEmptyingTopobase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There is no schematic feature class to empty..
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormEmptySchematicFeatureClasses {
            get {
                return ResourceManager.GetString("MainFormEmptySchematicFeatureClasses", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enable all Compound Triggers and Triggers.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormEnableAllTriggers {
            get {
                return ResourceManager.GetString("MainFormEnableAllTriggers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enable all Topobase Triggers.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormEnableAllTriggersInTopobase {
            get {
                return ResourceManager.GetString("MainFormEnableAllTriggersInTopobase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enable Compound Triggers for &apos;{0}&apos;.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormEnableCompoundTriggerInFeatureClass {
            get {
                return ResourceManager.GetString("MainFormEnableCompoundTriggerInFeatureClass", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enable Compound Triggers.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormEnableCompoundTriggersInFeatureClass {
            get {
                return ResourceManager.GetString("MainFormEnableCompoundTriggersInFeatureClass", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enable Triggers for &apos;{0}&apos;.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormEnableTriggersInFeatureClass {
            get {
                return ResourceManager.GetString("MainFormEnableTriggersInFeatureClass", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Entries removed from &apos;tbufid&apos; table.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormEntriesRemovedFromTBUFid {
            get {
                return ResourceManager.GetString("MainFormEntriesRemovedFromTBUFid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Erasing feature history process was failed.{0}{0}If you still want to erase it, contact with system administrator.{0}{0}Process detail can be found in &apos;TB_JOB_LOG&apos; table.
        ///bu using &apos;PROCESS_GUID&apos; column..
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormErasingFeatureHistoryFailed {
            get {
                return ResourceManager.GetString("MainFormErasingFeatureHistoryFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Some erasing feature history process was failed and None erased..
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormErasingFeatureHistoryFailedNoneCompleted {
            get {
                return ResourceManager.GetString("MainFormErasingFeatureHistoryFailedNoneCompleted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An error occured while creating the triggers..
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormErrorInFeatureRulesEditor {
            get {
                return ResourceManager.GetString("MainFormErrorInFeatureRulesEditor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Executing database COMMIT as another user is waiting for this step.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormExecutingDatabaseCommit {
            get {
                return ResourceManager.GetString("MainFormExecutingDatabaseCommit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Executing database ROLLBACK as another user is waiting for this step.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormExecutingDatabaseRollback {
            get {
                return ResourceManager.GetString("MainFormExecutingDatabaseRollback", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Feature Class.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormFeatureClass {
            get {
                return ResourceManager.GetString("MainFormFeatureClass", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormFeatureClassName {
            get {
                return ResourceManager.GetString("MainFormFeatureClassName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormFeatureClassType {
            get {
                return ResourceManager.GetString("MainFormFeatureClassType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Finished.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormFinished {
            get {
                return ResourceManager.GetString("MainFormFinished", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to OID.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormID {
            get {
                return ResourceManager.GetString("MainFormID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Info.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormInfo {
            get {
                return ResourceManager.GetString("MainFormInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Initalization.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormInitialization {
            get {
                return ResourceManager.GetString("MainFormInitialization", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Insert Missing Entries.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormInsertMissingEntries {
            get {
                return ResourceManager.GetString("MainFormInsertMissingEntries", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Insert/Update Missing Entries.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormInsertUpdateMissingEntries {
            get {
                return ResourceManager.GetString("MainFormInsertUpdateMissingEntries", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Intersection.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormIntersection {
            get {
                return ResourceManager.GetString("MainFormIntersection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Job.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormJob {
            get {
                return ResourceManager.GetString("MainFormJob", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Disable.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormJobDisable {
            get {
                return ResourceManager.GetString("MainFormJobDisable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enable.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormJobEnable {
            get {
                return ResourceManager.GetString("MainFormJobEnable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Job meta data is not valid, because {0} cant not be found in topic &apos;{1} ({2})&apos;.
        ///Check job table configuration..
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormJobMetaDataIsIncorrect {
            get {
                return ResourceManager.GetString("MainFormJobMetaDataIsIncorrect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Job found in &apos;TB_JOB&apos;, but in &apos;TB_JOB_MAIL&apos; table..
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormJobsCannotBeDeleted {
            get {
                return ResourceManager.GetString("MainFormJobsCannotBeDeleted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Found {0} jobs that can be deleted..
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormJobsFoundAreErasable {
            get {
                return ResourceManager.GetString("MainFormJobsFoundAreErasable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Key.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormKey {
            get {
                return ResourceManager.GetString("MainFormKey", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Active.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormLabelActive {
            get {
                return ResourceManager.GetString("MainFormLabelActive", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Definition &apos;{0}&apos;.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormLabelDefinition {
            get {
                return ResourceManager.GetString("MainFormLabelDefinition", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Label ID.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormLabelID {
            get {
                return ResourceManager.GetString("MainFormLabelID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Label Definition ID.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormLabelLabelDefID {
            get {
                return ResourceManager.GetString("MainFormLabelLabelDefID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Label ID.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormLabelLabelID {
            get {
                return ResourceManager.GetString("MainFormLabelLabelID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Label Name.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormLabelName {
            get {
                return ResourceManager.GetString("MainFormLabelName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Length / Precision.
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormLengthPrecision {
            get {
                return ResourceManager.GetString("MainFormLengthPrecision", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to It is not allowed to change a domain for an attribute already used in the table..
        /// </summary>
        [global::JetBrains.Annotations.NotNull]
        internal static string MainFormModifyDomainNotAllowed {
            get {
                return ResourceManager.GetString("MainFormModifyDomainNotAllowed", resourceCulture);
            }
        }
    }
}
