namespace Autodesk.Map.IM.Administrator.Properties {
    internal partial class Resources {
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string PointFCAlreadyUsed {
            get {
                return ResourceManager.GetString("PointFCAlreadyUsed", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Polygon {
            get {
                return ResourceManager.GetString("Polygon", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string PrecisionAndScale {
            get {
                return ResourceManager.GetString("PrecisionAndScale", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string PromptOrientationValue {
            get {
                return ResourceManager.GetString("PromptOrientationValue", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string PromptZValue {
            get {
                return ResourceManager.GetString("PromptZValue", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Propagations {
            get {
                return ResourceManager.GetString("Propagations", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Properties {
            get {
                return ResourceManager.GetString("Properties", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string QueryIsEmpty {
            get {
                return ResourceManager.GetString("QueryIsEmpty", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string QueryNotValidDbErrorMessage {
            get {
                return ResourceManager.GetString("QueryNotValidDbErrorMessage", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string QuestionOptimizeDatabaseAfterJobEnableStateChange {
            get {
                return ResourceManager.GetString("QuestionOptimizeDatabaseAfterJobEnableStateChange", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string regenerationPreCondition {
            get {
                return ResourceManager.GetString("regenerationPreCondition", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string RemoveLogicalConnectivityEntries {
            get {
                return ResourceManager.GetString("RemoveLogicalConnectivityEntries", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string ReparationNotPossible {
            get {
                return ResourceManager.GetString("ReparationNotPossible", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string ReparationQuestion {
            get {
                return ResourceManager.GetString("ReparationQuestion", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string RepeatStringFormat {
            get {
                return ResourceManager.GetString("RepeatStringFormat", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string RepresentationColon {
            get {
                return ResourceManager.GetString("RepresentationColon", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string RepresentationComma {
            get {
                return ResourceManager.GetString("RepresentationComma", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string RepresentationFullStop {
            get {
                return ResourceManager.GetString("RepresentationFullStop", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string RepresentationHyphen {
            get {
                return ResourceManager.GetString("RepresentationHyphen", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string RepresentationQuotation {
            get {
                return ResourceManager.GetString("RepresentationQuotation", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Representations {
            get {
                return ResourceManager.GetString("Representations", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string RepresentationSpace {
            get {
                return ResourceManager.GetString("RepresentationSpace", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string RepresentationUnderscore {
            get {
                return ResourceManager.GetString("RepresentationUnderscore", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string RepresentationValueAttrCaption {
            get {
                return ResourceManager.GetString("RepresentationValueAttrCaption", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string RepresentationValueAttrName {
            get {
                return ResourceManager.GetString("RepresentationValueAttrName", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string RepresentationValueCaption {
            get {
                return ResourceManager.GetString("RepresentationValueCaption", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string RepresentationValueName {
            get {
                return ResourceManager.GetString("RepresentationValueName", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string RepresentationValueTopic {
            get {
                return ResourceManager.GetString("RepresentationValueTopic", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string RepresentationVerticalBar {
            get {
                return ResourceManager.GetString("RepresentationVerticalBar", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Reset {
            get {
                return ResourceManager.GetString("Reset", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Row {
            get {
                return ResourceManager.GetString("Row", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string RuleBase {
            get {
                return ResourceManager.GetString("RuleBase", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string RuleBaseAdTriggerEvent {
            get {
                return ResourceManager.GetString("RuleBaseAdTriggerEvent", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string RuleBaseAiTriggerEvent {
            get {
                return ResourceManager.GetString("RuleBaseAiTriggerEvent", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string RuleBaseAuTriggerEvent {
            get {
                return ResourceManager.GetString("RuleBaseAuTriggerEvent", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string RuleBaseBdTriggerEvent {
            get {
                return ResourceManager.GetString("RuleBaseBdTriggerEvent", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string RuleBaseBiTriggerEvent {
            get {
                return ResourceManager.GetString("RuleBaseBiTriggerEvent", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string RuleBaseBuTriggerEvent {
            get {
                return ResourceManager.GetString("RuleBaseBuTriggerEvent", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string RuleBaseDefinitionName {
            get {
                return ResourceManager.GetString("RuleBaseDefinitionName", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string RuleBaseNoTriggerEvent {
            get {
                return ResourceManager.GetString("RuleBaseNoTriggerEvent", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string RuleBaseTriggerCompilationFailed {
            get {
                return ResourceManager.GetString("RuleBaseTriggerCompilationFailed", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string RuleBaseTriggerCompilationNotOkWhenClosing {
            get {
                return ResourceManager.GetString("RuleBaseTriggerCompilationNotOkWhenClosing", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string RuleDefinition {
            get {
                return ResourceManager.GetString("RuleDefinition", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string RuleDefinitionGroupControlName {
            get {
                return ResourceManager.GetString("RuleDefinitionGroupControlName", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string RuleDefinitionNotEditable {
            get {
                return ResourceManager.GetString("RuleDefinitionNotEditable", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string RuleGroupWithoutRuleDefinitionFound {
            get {
                return ResourceManager.GetString("RuleGroupWithoutRuleDefinitionFound", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string RuleNotDeletable {
            get {
                return ResourceManager.GetString("RuleNotDeletable", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string RulesForFeatureClassAltered {
            get {
                return ResourceManager.GetString("RulesForFeatureClassAltered", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string SamplePointOrientation {
            get {
                return ResourceManager.GetString("SamplePointOrientation", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Save {
            get {
                return ResourceManager.GetString("Save", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string SaveDialogTextFilter {
            get {
                return ResourceManager.GetString("SaveDialogTextFilter", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string SaveLocationDefinition {
            get {
                return ResourceManager.GetString("SaveLocationDefinition", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string SaveSchemaPlan {
            get {
                return ResourceManager.GetString("SaveSchemaPlan", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string SaveSchemaPlanFailed {
            get {
                return ResourceManager.GetString("SaveSchemaPlanFailed", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string SaveSchemaPlanFailedTitle {
            get {
                return ResourceManager.GetString("SaveSchemaPlanFailedTitle", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string SaveSettingFailed {
            get {
                return ResourceManager.GetString("SaveSettingFailed", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string SaveSettingFailedTitle {
            get {
                return ResourceManager.GetString("SaveSettingFailedTitle", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string ScaleStmtInvalid {
            get {
                return ResourceManager.GetString("ScaleStmtInvalid", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string ScaleStmtNoSelectStmt {
            get {
                return ResourceManager.GetString("ScaleStmtNoSelectStmt", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string SchemaPlanTopologyNotValid {
            get {
                return ResourceManager.GetString("SchemaPlanTopologyNotValid", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string SchematicCollectionFeatureClass {
            get {
                return ResourceManager.GetString("SchematicCollectionFeatureClass", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string SchematicDescription {
            get {
                return ResourceManager.GetString("SchematicDescription", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string SchematicDisplayModel {
            get {
                return ResourceManager.GetString("SchematicDisplayModel", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string SchematicLineStringFeatureClass {
            get {
                return ResourceManager.GetString("SchematicLineStringFeatureClass", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string SchematicName {
            get {
                return ResourceManager.GetString("SchematicName", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string SchematicNameAlreadyExists {
            get {
                return ResourceManager.GetString("SchematicNameAlreadyExists", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string SchematicPointFeatureClass {
            get {
                return ResourceManager.GetString("SchematicPointFeatureClass", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string SchematicPolygonFeatureClass {
            get {
                return ResourceManager.GetString("SchematicPolygonFeatureClass", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string SchematicsCreateCollectionStringFeatureClass {
            get {
                return ResourceManager.GetString("SchematicsCreateCollectionStringFeatureClass", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string SchematicsCreateLineStringFeatureClass {
            get {
                return ResourceManager.GetString("SchematicsCreateLineStringFeatureClass", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string SchematicsCreatePointFeatureClass {
            get {
                return ResourceManager.GetString("SchematicsCreatePointFeatureClass", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string SchematicsCreatePolygonStringFeatureClass {
            get {
                return ResourceManager.GetString("SchematicsCreatePolygonStringFeatureClass", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string SchematicsDroppingFeatureClasses {
            get {
                return ResourceManager.GetString("SchematicsDroppingFeatureClasses", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string SchematicSetting {
            get {
                return ResourceManager.GetString("SchematicSetting", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string SchematicsNameRange {
            get {
                return ResourceManager.GetString("SchematicsNameRange", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string SchematicStatusBarTitle {
            get {
                return ResourceManager.GetString("SchematicStatusBarTitle", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string SchematicsWorkflowBuildSchematicNodeCaption {
            get {
                return ResourceManager.GetString("SchematicsWorkflowBuildSchematicNodeCaption", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string SchematicsWorkflowRootNodeCaption {
            get {
                return ResourceManager.GetString("SchematicsWorkflowRootNodeCaption", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string SchematicTopology {
            get {
                return ResourceManager.GetString("SchematicTopology", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string SchematicType {
            get {
                return ResourceManager.GetString("SchematicType", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string SchematicValue {
            get {
                return ResourceManager.GetString("SchematicValue", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string SearchConditionFormCostFunction {
            get {
                return ResourceManager.GetString("SearchConditionFormCostFunction", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string SearchConditionFormStopCondition {
            get {
                return ResourceManager.GetString("SearchConditionFormStopCondition", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string SearchConditionInvalid {
            get {
                return ResourceManager.GetString("SearchConditionInvalid", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string SearchConditionNameEmpty {
            get {
                return ResourceManager.GetString("SearchConditionNameEmpty", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string SearchTemplateNameEmpty {
            get {
                return ResourceManager.GetString("SearchTemplateNameEmpty", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string SelectedFeatureClass {
            get {
                return ResourceManager.GetString("SelectedFeatureClass", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string SelectOneRuleOfTheList {
            get {
                return ResourceManager.GetString("SelectOneRuleOfTheList", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string SelectStmtInvalid {
            get {
                return ResourceManager.GetString("SelectStmtInvalid", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string SetRelationToParentToNull {
            get {
                return ResourceManager.GetString("SetRelationToParentToNull", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string SetSubItemsName {
            get {
                return ResourceManager.GetString("SetSubItemsName", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Settings {
            get {
                return ResourceManager.GetString("Settings", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string SetupMenuItemAdministrator {
            get {
                return ResourceManager.GetString("SetupMenuItemAdministrator", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string SomeValuesAreNotSaved {
            get {
                return ResourceManager.GetString("SomeValuesAreNotSaved", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string SomeValuesWereNotSaved {
            get {
                return ResourceManager.GetString("SomeValuesWereNotSaved", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Spatial {
            get {
                return ResourceManager.GetString("Spatial", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string SpatialSettingsNone {
            get {
                return ResourceManager.GetString("SpatialSettingsNone", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string SpecificNumber {
            get {
                return ResourceManager.GetString("SpecificNumber", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Statement {
            get {
                return ResourceManager.GetString("Statement", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string StyleTemplateCreated {
            get {
                return ResourceManager.GetString("StyleTemplateCreated", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string SystemDefinition {
            get {
                return ResourceManager.GetString("SystemDefinition", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string TableAlreadyExist {
            get {
                return ResourceManager.GetString("TableAlreadyExist", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string TableNameEmpty {
            get {
                return ResourceManager.GetString("TableNameEmpty", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string TableNameNotAllowed {
            get {
                return ResourceManager.GetString("TableNameNotAllowed", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string TableNotExists {
            get {
                return ResourceManager.GetString("TableNotExists", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string TbtTreeViewMouseMoveLrsToolTip {
            get {
                return ResourceManager.GetString("TbtTreeViewMouseMoveLrsToolTip", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string TBWeb {
            get {
                return ResourceManager.GetString("TBWeb", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string TemplateDummyStringAttributeValue {
            get {
                return ResourceManager.GetString("TemplateDummyStringAttributeValue", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string TextStmtNoSelectStmt {
            get {
                return ResourceManager.GetString("TextStmtNoSelectStmt", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string The0DataModelRequiresTheFollowingDataModels1DoYouWant {
            get {
                return ResourceManager.GetString("The0DataModelRequiresTheFollowingDataModels1DoYouWant", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string TheLayerDirectoryDoesntExist {
            get {
                return ResourceManager.GetString("TheLayerDirectoryDoesntExist", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string ThePrototypeDrawingDoesntExist {
            get {
                return ResourceManager.GetString("ThePrototypeDrawingDoesntExist", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string TheValueAIsLessThanValueB {
            get {
                return ResourceManager.GetString("TheValueAIsLessThanValueB", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string TheValueIsNegative {
            get {
                return ResourceManager.GetString("TheValueIsNegative", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string TheValueIsNotANumber {
            get {
                return ResourceManager.GetString("TheValueIsNotANumber", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string TitleEnableClearJobHistory {
            get {
                return ResourceManager.GetString("TitleEnableClearJobHistory", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Tolerance {
            get {
                return ResourceManager.GetString("Tolerance", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string ToolTipDataModelForExistingPlugIn {
            get {
                return ResourceManager.GetString("ToolTipDataModelForExistingPlugIn", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string ToolTipDataModelForMissingPlugIn {
            get {
                return ResourceManager.GetString("ToolTipDataModelForMissingPlugIn", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Topic {
            get {
                return ResourceManager.GetString("Topic", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string TopicAlreadyExists {
            get {
                return ResourceManager.GetString("TopicAlreadyExists", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string TopicCaptionAlreadyExists {
            get {
                return ResourceManager.GetString("TopicCaptionAlreadyExists", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Topics {
            get {
                return ResourceManager.GetString("Topics", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string TopobaseAdminIconName {
            get {
                return ResourceManager.GetString("TopobaseAdminIconName", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Topologies {
            get {
                return ResourceManager.GetString("Topologies", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string TopologyCanNotAddFeatureClassNotTableBased {
            get {
                return ResourceManager.GetString("TopologyCanNotAddFeatureClassNotTableBased", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string TopologyDangerousFCRemovement {
            get {
                return ResourceManager.GetString("TopologyDangerousFCRemovement", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string TopologyInitializationFailed {
            get {
                return ResourceManager.GetString("TopologyInitializationFailed", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string TopologyInitialized {
            get {
                return ResourceManager.GetString("TopologyInitialized", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string TopologyNameExists {
            get {
                return ResourceManager.GetString("TopologyNameExists", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string TopologyNameInvalid {
            get {
                return ResourceManager.GetString("TopologyNameInvalid", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string TopologyNameIsInvalid {
            get {
                return ResourceManager.GetString("TopologyNameIsInvalid", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string TopologyNoLongerValidForSchematic {
            get {
                return ResourceManager.GetString("TopologyNoLongerValidForSchematic", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string TopologyPointSnapUnit {
            get {
                return ResourceManager.GetString("TopologyPointSnapUnit", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string UnableToConnectToNewIndustryModel0 {
            get {
                return ResourceManager.GetString("UnableToConnectToNewIndustryModel0", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string UnableToModifyRegenerateLabelEntries {
            get {
                return ResourceManager.GetString("UnableToModifyRegenerateLabelEntries", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Units {
            get {
                return ResourceManager.GetString("Units", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string UnitSymbolFormat {
            get {
                return ResourceManager.GetString("UnitSymbolFormat", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string UnknownLanguageDatamodel {
            get {
                return ResourceManager.GetString("UnknownLanguageDatamodel", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string UnknownTraceType {
            get {
                return ResourceManager.GetString("UnknownTraceType", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string UpdateCoordinateSystem {
            get {
                return ResourceManager.GetString("UpdateCoordinateSystem", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string UpdateCoordinateSystemConfirmation {
            get {
                return ResourceManager.GetString("UpdateCoordinateSystemConfirmation", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string UpdateCoordinateSystemCreateSpatiaIndicesForSystemTablesFailed {
            get {
                return ResourceManager.GetString("UpdateCoordinateSystemCreateSpatiaIndicesForSystemTablesFailed", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string UpdateCoordinateSystemCreateSpatialIndex {
            get {
                return ResourceManager.GetString("UpdateCoordinateSystemCreateSpatialIndex", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string UpdateCoordinateSystemDropSpatialIndices {
            get {
                return ResourceManager.GetString("UpdateCoordinateSystemDropSpatialIndices", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string UpdateCoordinateSystemFailed {
            get {
                return ResourceManager.GetString("UpdateCoordinateSystemFailed", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string UpdateCoordinateSystemFailedCreateIndex {
            get {
                return ResourceManager.GetString("UpdateCoordinateSystemFailedCreateIndex", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string UpdateCoordinateSystemNotSet {
            get {
                return ResourceManager.GetString("UpdateCoordinateSystemNotSet", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string UpdateCoordinateSystemSridProblem {
            get {
                return ResourceManager.GetString("UpdateCoordinateSystemSridProblem", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string UpdateCoordinateSystemUnitWillChange {
            get {
                return ResourceManager.GetString("UpdateCoordinateSystemUnitWillChange", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string UpdateCoordinateSystemUnitWillNotChange {
            get {
                return ResourceManager.GetString("UpdateCoordinateSystemUnitWillNotChange", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string UpdateCoordinateSystemUpdateSystemTables {
            get {
                return ResourceManager.GetString("UpdateCoordinateSystemUpdateSystemTables", resourceCulture);
            }
        }
    }
}
