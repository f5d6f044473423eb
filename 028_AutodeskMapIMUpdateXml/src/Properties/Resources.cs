/*
 * Exposes the assembly's embedded string table as static, culture-aware properties, so callers
 * read localized texts by member name instead of passing keys themselves. Every string property
 * calls the ResourceManager property. That property builds the manager on first use and keeps it
 * in a static field for all later lookups. The Culture property holds the culture passed to every
 * lookup; while it is null, the manager resolves each string against the calling thread's current
 * UI culture. No call order is required: the first string read creates the manager, and Culture
 * can be set before or between reads, taking effect on the next lookup.
 */
namespace Autodesk.Map.IM.Update.Xml.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    // 此类是由 IMSimpleResXFileCodeGenerator 类使用 1.0.0.0 版自动生成的
    // 若要添加或移除成员，请编辑 .ResX 文件，然后重新运行 ResGen
    // (以 Microsoft Visual Studio 为例) 或者重新生成 VS 项目。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Autodesk.Map.IM.ResXFileCodeGenerator.IMSimpleResXFileCodeGenerator", "1.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal partial class Resources {
        
        /// <summary>
        /// The constructor is empty and creates no state. Every other member is static, so callers
        /// never need an instance, and the internal modifier keeps construction inside this
        /// assembly.
        /// </summary>
        internal Resources() {
        }
        
        /// <summary>
        ///   返回此类使用的缓存的 ResourceManager 实例。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        [JetBrains.Annotations.NotNullAttribute()]
        internal static global::System.Resources.ResourceManager ResourceManager {
            // Returns the one ResourceManager shared by every string property below. It is created
            // lazily, so no resources are touched until the first text is requested.
            get {
                // ReferenceEquals compares the reference directly, so this is a plain null test
                // that no overloaded equality operator can change. A null field means that no
                // lookup has happened yet.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name must equal the manifest name of the embedded resources, which
                    // is the namespace plus the type name. If no matching neutral resources exist,
                    // GetString throws MissingManifestResourceException instead of returning text.
                    // Satellite assemblies for other cultures are looked up relative to the
                    // assembly that contains this type.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Autodesk.Map.IM.Update.Xml.Properties.Resources", typeof(Resources).Assembly);
                    // The manager is built in a local and only then stored, so the field holds
                    // either null or a fully constructed instance. Later calls skip construction
                    // and reuse that instance.
                    resourceMan = temp;
                }
                // Every getter receives this same instance, so the manager's per-culture cache of
                // loaded resource sets is shared across all properties. A culture's set is read
                // once and then served from memory.
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   使用此强类型资源类，为所有资源查找
        ///   重写当前线程的 CurrentUICulture 属性。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        [JetBrains.Annotations.NotNullAttribute()]
        internal static global::System.Globalization.CultureInfo Culture {
            // Returns the override culture, or null when none has been set. Null is the normal
            // state: it tells GetString to use the current thread's CurrentUICulture at the moment
            // of each call.
            get {
                return resourceCulture;
            }
            // The backing field is static, so a value set here changes the language of every later
            // lookup on every thread in the process, not just the caller's. Assigning null
            // restores per-thread resolution. Example: after setting a French culture, a thread
            // whose UI culture is German also receives French texts.
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        /// Every getter in this type follows the same pattern: it passes a key identical to its own
        /// name, plus the override culture, to GetString. The lookup walks the culture chain, for
        /// example de-AT, then de, then the neutral resources, and returns the first match. The
        /// NotNull annotation is only a hint for code analysis and is not checked at run time. If
        /// the key is absent at every level, GetString returns null.
        /// </summary>
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string DefaultValueDomainEntryValue {
            get {
                return ResourceManager.GetString("DefaultValueDomainEntryValue", resourceCulture);
            }
        }

        /// <summary>
        /// Reads the text stored under this exact key. Because the key is a string literal,
        /// renaming the property leaves the lookup intact. Renaming the table entry without
        /// changing this literal makes the getter return null.
        /// </summary>
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string DefaultVersionDescriptionOfReverseEngineeredSchema {
            get {
                return ResourceManager.GetString("DefaultVersionDescriptionOfReverseEngineeredSchema", resourceCulture);
            }
        }

        /// <summary>
        /// The getter performs no formatting. Any placeholders the stored text may contain are
        /// returned untouched, so a caller that needs argument substitution must apply it itself.
        /// </summary>
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string ErrorTextLastlySavedWithIncompatibleVersion {
            get {
                return ResourceManager.GetString("ErrorTextLastlySavedWithIncompatibleVersion", resourceCulture);
            }
        }

        /// <summary>
        /// Each read repeats the lookup instead of keeping the result. If Culture changes between
        /// two reads of this property, the two reads can return different languages.
        /// </summary>
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string ErrorTextTemplateValidationFailure {
            get {
                return ResourceManager.GetString("ErrorTextTemplateValidationFailure", resourceCulture);
            }
        }

        /// <summary>
        /// The manager compares keys case-sensitively unless its IgnoreCase flag is switched on,
        /// and nothing in this type does that. A table entry that differs from this literal only in
        /// letter case is therefore not found.
        /// </summary>
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string ExceptionMessageStringCannotBeEmpty {
            get {
                return ResourceManager.GetString("ExceptionMessageStringCannotBeEmpty", resourceCulture);
            }
        }

        /// <summary>
        /// The text comes back exactly as stored. This getter applies no trimming, escaping or
        /// line-break conversion.
        /// </summary>
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string ExceptionTextInvalidXmlDataModel {
            get {
                return ResourceManager.GetString("ExceptionTextInvalidXmlDataModel", resourceCulture);
            }
        }

        /// <summary>
        /// This key and the next differ only by a suffix, but they are separate entries. Each
        /// getter reads only its own key, so one can be present while the other is missing and
        /// returns null.
        /// </summary>
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string ExceptionTextNoVersionFoundInVersionGraph {
            get {
                return ResourceManager.GetString("ExceptionTextNoVersionFoundInVersionGraph", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string ExceptionTextNoVersionFoundInVersionGraphIncludingDescription {
            get {
                return ResourceManager.GetString("ExceptionTextNoVersionFoundInVersionGraphIncludingDescription", resourceCulture);
            }
        }

        /// <summary>
        /// If the entry under this key holds a non-string object, GetString throws
        /// InvalidOperationException instead of converting it. Only string entries can be read
        /// through these getters.
        /// </summary>
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string ExceptionTextUnableToConvertValueToRequiredType {
            get {
                return ResourceManager.GetString("ExceptionTextUnableToConvertValueToRequiredType", resourceCulture);
            }
        }

        /// <summary>
        /// Like every getter here, this one depends only on the static manager and the static
        /// culture and keeps no per-instance state. Any code in the assembly can read it without
        /// setup.
        /// </summary>
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string InvalidAttributeValueInEditor {
            get {
                return ResourceManager.GetString("InvalidAttributeValueInEditor", resourceCulture);
            }
        }

        /// <summary>
        /// The key contains two consecutive underscores and is matched character for character.
        /// Changing the literal to a single underscore would break the lookup unless the table
        /// entry changes with it.
        /// </summary>
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string LinearReferenceSystemNode_InitWithValidatingValues_LRS__DefaultName {
            get {
                return ResourceManager.GetString("LinearReferenceSystemNode_InitWithValidatingValues_LRS__DefaultName", resourceCulture);
            }
        }

        /// <summary>
        /// This key and the one above share a long common prefix. The manager treats each key as an
        /// opaque name, so neither is derived from the other, and nothing composes keys at run
        /// time.
        /// </summary>
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string LinearReferenceSystemNode_InitWithValidatingValues_LRS_DefaultPrefix {
            get {
                return ResourceManager.GetString("LinearReferenceSystemNode_InitWithValidatingValues_LRS_DefaultPrefix", resourceCulture);
            }
        }

        /// <summary>
        /// The key is passed verbatim. Its parts, separated by underscores, carry no meaning for
        /// the manager and are not split or parsed anywhere in this type.
        /// </summary>
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string LrsAssetFeatureClassNode_InitWithValidatingValues_Specify_AssetFC {
            get {
                return ResourceManager.GetString("LrsAssetFeatureClassNode_InitWithValidatingValues_Specify_AssetFC", resourceCulture);
            }
        }

        /// <summary>
        /// A missing localized entry for this key falls back to the neutral text instead of
        /// failing. Example: with a Japanese UI culture and no Japanese satellite, the neutral
        /// value is returned.
        /// </summary>
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string LrsSegmentFeatureClassNode_InitWithValidatingValues_Specify_SegmentFC {
            get {
                return ResourceManager.GetString("LrsSegmentFeatureClassNode_InitWithValidatingValues_Specify_SegmentFC", resourceCulture);
            }
        }

        /// <summary>
        /// The ProgressText entries from here through ProgressTextUpdatingResources are independent
        /// lookups. Reading one loads the whole resource set for the active culture once, and the
        /// other entries in that culture are then served from the cached set.
        /// </summary>
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string ProgressTextLoadingDomainTables {
            get {
                return ResourceManager.GetString("ProgressTextLoadingDomainTables", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string ProgressTextLoadingIntersections {
            get {
                return ResourceManager.GetString("ProgressTextLoadingIntersections", resourceCulture);
            }
        }

        /// <summary>
        /// As with its neighbours, the culture used here is fixed at the moment of the call. A text
        /// fetched earlier does not change if Culture is set afterwards.
        /// </summary>
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string ProgressTextLoadingLabelDefinitions {
            get {
                return ResourceManager.GetString("ProgressTextLoadingLabelDefinitions", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string ProgressTextLoadingLrsDefinitions {
            get {
                return ResourceManager.GetString("ProgressTextLoadingLrsDefinitions", resourceCulture);
            }
        }

        /// <summary>
        /// GetString is called again on each read with no local caching. Reading this property
        /// inside a loop therefore costs one dictionary lookup per iteration.
        /// </summary>
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string ProgressTextLoadingSequences {
            get {
                return ResourceManager.GetString("ProgressTextLoadingSequences", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string ProgressTextLoadingTables {
            get {
                return ResourceManager.GetString("ProgressTextLoadingTables", resourceCulture);
            }
        }

        /// <summary>
        /// The key is a single literal and is not assembled from the words Topics and
        /// FeatureClasses. A table entry named differently for either part would not be found.
        /// </summary>
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string ProgressTextLoadingTopicsAndFeatureClasses {
            get {
                return ResourceManager.GetString("ProgressTextLoadingTopicsAndFeatureClasses", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string ProgressTextLoadingTopologies {
            get {
                return ResourceManager.GetString("ProgressTextLoadingTopologies", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string ProgressTextLoadingUtilityModels {
            get {
                return ResourceManager.GetString("ProgressTextLoadingUtilityModels", resourceCulture);
            }
        }

        /// <summary>
        /// This is the last of the ProgressText entries in this type. It shares the same manager
        /// and culture and behaves identically to the ones above.
        /// </summary>
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string ProgressTextUpdatingResources {
            get {
                return ResourceManager.GetString("ProgressTextUpdatingResources", resourceCulture);
            }
        }

        /// <summary>
        /// The Prop_Category entries from here through Prop_Category_StructureInfo each return one
        /// text. No grouping or lookup of categories happens here; the getters only fetch strings.
        /// </summary>
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string Prop_Category_File {
            get {
                return ResourceManager.GetString("Prop_Category_File", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string Prop_Category_GenerateCode {
            get {
                return ResourceManager.GetString("Prop_Category_GenerateCode", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string Prop_Category_MainSettings {
            get {
                return ResourceManager.GetString("Prop_Category_MainSettings", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string Prop_Category_Misc {
            get {
                return ResourceManager.GetString("Prop_Category_Misc", resourceCulture);
            }
        }

        /// <summary>
        /// Reads its entry under the override culture when one is set. Otherwise the lookup uses
        /// the calling thread's UI culture, so two threads with different UI cultures can get
        /// different texts from the same property.
        /// </summary>
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string Prop_Category_SqlStatements {
            get {
                return ResourceManager.GetString("Prop_Category_SqlStatements", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string Prop_Category_StructureInfo {
            get {
                return ResourceManager.GetString("Prop_Category_StructureInfo", resourceCulture);
            }
        }

        /// <summary>
        /// Most Prop_IntersectionNode entries come in pairs ending in _Description and _Name. Each
        /// half is its own key, so a pair can be partly translated: the missing half falls back to
        /// the neutral text while the other half appears localized.
        /// </summary>
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string Prop_IntersectionNode_BufferSelectionPrimFeatureClass_Description {
            get {
                return ResourceManager.GetString("Prop_IntersectionNode_BufferSelectionPrimFeatureClass_Description", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string Prop_IntersectionNode_BufferSelectionPrimFeatureClass_Name {
            get {
                return ResourceManager.GetString("Prop_IntersectionNode_BufferSelectionPrimFeatureClass_Name", resourceCulture);
            }
        }

        /// <summary>
        /// These two Category keys and their neighbours are plain strings. The getter does not
        /// check whether a matching _Name or _Description entry exists.
        /// </summary>
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string Prop_IntersectionNode_Category_PrimaryFC {
            get {
                return ResourceManager.GetString("Prop_IntersectionNode_Category_PrimaryFC", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string Prop_IntersectionNode_Category_SecondaryFC {
            get {
                return ResourceManager.GetString("Prop_IntersectionNode_Category_SecondaryFC", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string Prop_IntersectionNode_ExecuteInJobStates_Description {
            get {
                return ResourceManager.GetString("Prop_IntersectionNode_ExecuteInJobStates_Description", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string Prop_IntersectionNode_ExecuteInJobStates_Name {
            get {
                return ResourceManager.GetString("Prop_IntersectionNode_ExecuteInJobStates_Name", resourceCulture);
            }
        }

        /// <summary>
        /// The getter passes only a key and a culture. It has no link to any feature class or other
        /// data, and the result depends only on the resource table.
        /// </summary>
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string Prop_IntersectionNode_IntersectionFeatureClassName_Description {
            get {
                return ResourceManager.GetString("Prop_IntersectionNode_IntersectionFeatureClassName_Description", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string Prop_IntersectionNode_IntersectionFeatureClassName_Name {
            get {
                return ResourceManager.GetString("Prop_IntersectionNode_IntersectionFeatureClassName_Name", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string Prop_IntersectionNode_IsAdjustArea_Description {
            get {
                return ResourceManager.GetString("Prop_IntersectionNode_IsAdjustArea_Description", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string Prop_IntersectionNode_IsAdjustArea_Name {
            get {
                return ResourceManager.GetString("Prop_IntersectionNode_IsAdjustArea_Name", resourceCulture);
            }
        }

        /// <summary>
        /// If the resource set for the requested culture is missing, the manager tries the parent
        /// culture and then the neutral resources before giving up. An unlocalized entry therefore
        /// still yields readable text.
        /// </summary>
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string Prop_IntersectionNode_IsStoreGeometry_Description {
            get {
                return ResourceManager.GetString("Prop_IntersectionNode_IsStoreGeometry_Description", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string Prop_IntersectionNode_IsStoreGeometry_Name {
            get {
                return ResourceManager.GetString("Prop_IntersectionNode_IsStoreGeometry_Name", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string Prop_IntersectionNode_Name_Description {
            get {
                return ResourceManager.GetString("Prop_IntersectionNode_Name_Description", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string Prop_IntersectionNode_Name_Name {
            get {
                return ResourceManager.GetString("Prop_IntersectionNode_Name_Name", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string Prop_IntersectionNode_PrimaryFeatureClassName_Description {
            get {
                return ResourceManager.GetString("Prop_IntersectionNode_PrimaryFeatureClassName_Description", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string Prop_IntersectionNode_PrimaryFeatureClassName_Name {
            get {
                return ResourceManager.GetString("Prop_IntersectionNode_PrimaryFeatureClassName_Name", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string Prop_IntersectionNode_SecondaryFeatureClassName_Description {
            get {
                return ResourceManager.GetString("Prop_IntersectionNode_SecondaryFeatureClassName_Description", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string Prop_IntersectionNode_SecondaryFeatureClassName_Name {
            get {
                return ResourceManager.GetString("Prop_IntersectionNode_SecondaryFeatureClassName_Name", resourceCulture);
            }
        }

        /// <summary>
        /// The returned text is the same object the manager holds in its cached set. Strings are
        /// immutable, so callers cannot alter the shared copy through it.
        /// </summary>
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string Prop_IntersectionNode_ToleranceAdjustArea_Description {
            get {
                return ResourceManager.GetString("Prop_IntersectionNode_ToleranceAdjustArea_Description", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string Prop_IntersectionNode_ToleranceAdjustArea_Name {
            get {
                return ResourceManager.GetString("Prop_IntersectionNode_ToleranceAdjustArea_Name", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string Prop_IntersectionNode_UpdateStatementPrimaryFeatureClass_Description {
            get {
                return ResourceManager.GetString("Prop_IntersectionNode_UpdateStatementPrimaryFeatureClass_Description", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string Prop_IntersectionNode_UpdateStatementPrimaryFeatureClass_Name {
            get {
                return ResourceManager.GetString("Prop_IntersectionNode_UpdateStatementPrimaryFeatureClass_Name", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string Prop_IntersectionNode_UpdateStatementSecondaryFeatureClass_Description {
            get {
                return ResourceManager.GetString("Prop_IntersectionNode_UpdateStatementSecondaryFeatureClass_Description", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string Prop_IntersectionNode_UpdateStatementSecondaryFeatureClass_Name {
            get {
                return ResourceManager.GetString("Prop_IntersectionNode_UpdateStatementSecondaryFeatureClass_Name", resourceCulture);
            }
        }

        /// <summary>
        /// The Primary and Secondary variants of this entry are separate keys with separate
        /// getters. Changing one in the resource table does not affect the other.
        /// </summary>
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string Prop_IntersectionNode_UseJobIdForPrimaryFeatureClass_Description {
            get {
                return ResourceManager.GetString("Prop_IntersectionNode_UseJobIdForPrimaryFeatureClass_Description", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string Prop_IntersectionNode_UseJobIdForPrimaryFeatureClass_Name {
            get {
                return ResourceManager.GetString("Prop_IntersectionNode_UseJobIdForPrimaryFeatureClass_Name", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string Prop_IntersectionNode_UseJobIdForSecondaryFeatureClass_Description {
            get {
                return ResourceManager.GetString("Prop_IntersectionNode_UseJobIdForSecondaryFeatureClass_Description", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string Prop_IntersectionNode_UseJobIdForSecondaryFeatureClass_Name {
            get {
                return ResourceManager.GetString("Prop_IntersectionNode_UseJobIdForSecondaryFeatureClass_Name", resourceCulture);
            }
        }

        /// <summary>
        /// The key string is the only link between this property and its text. A compile-time
        /// reference to the property still succeeds even if the entry has been removed; the failure
        /// shows up only at run time as a null result.
        /// </summary>
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string Prop_IntersectionNode_WhereClauseExcludeAdjustment_Description {
            get {
                return ResourceManager.GetString("Prop_IntersectionNode_WhereClauseExcludeAdjustment_Description", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string Prop_IntersectionNode_WhereClauseExcludeAdjustment_Name {
            get {
                return ResourceManager.GetString("Prop_IntersectionNode_WhereClauseExcludeAdjustment_Name", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string Prop_IntersectionNode_WhereClausePrimaryFeatureClass_Description {
            get {
                return ResourceManager.GetString("Prop_IntersectionNode_WhereClausePrimaryFeatureClass_Description", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string Prop_IntersectionNode_WhereClausePrimaryFeatureClass_Name {
            get {
                return ResourceManager.GetString("Prop_IntersectionNode_WhereClausePrimaryFeatureClass_Name", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string Prop_IntersectionNode_WhereClauseSecondaryFeatureClass_Description {
            get {
                return ResourceManager.GetString("Prop_IntersectionNode_WhereClauseSecondaryFeatureClass_Description", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string Prop_IntersectionNode_WhereClauseSecondaryFeatureClass_Name {
            get {
                return ResourceManager.GetString("Prop_IntersectionNode_WhereClauseSecondaryFeatureClass_Name", resourceCulture);
            }
        }

        /// <summary>
        /// The Prop_LinearReferenceSystemNode getters read only _Description keys. This type
        /// declares no matching _Name getters for them.
        /// </summary>
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string Prop_LinearReferenceSystemNode_Name_Description {
            get {
                return ResourceManager.GetString("Prop_LinearReferenceSystemNode_Name_Description", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string Prop_LinearReferenceSystemNode_OffsetSystem_Description {
            get {
                return ResourceManager.GetString("Prop_LinearReferenceSystemNode_OffsetSystem_Description", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string Prop_LinearReferenceSystemNode_Prefix_Description {
            get {
                return ResourceManager.GetString("Prop_LinearReferenceSystemNode_Prefix_Description", resourceCulture);
            }
        }

        /// <summary>
        /// In the Prop_RelationNode keys, the word Description comes before the member part, the
        /// reverse of the Prop_IntersectionNode pattern. The literal must be kept exactly in this
        /// form to match the table.
        /// </summary>
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string Prop_RelationNode_Description_Active {
            get {
                return ResourceManager.GetString("Prop_RelationNode_Description_Active", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string Prop_RelationNode_Description_MergeMode {
            get {
                return ResourceManager.GetString("Prop_RelationNode_Description_MergeMode", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string Prop_RelationNode_Description_ParentColumn {
            get {
                return ResourceManager.GetString("Prop_RelationNode_Description_ParentColumn", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string Prop_RelationNode_Description_ParentTable {
            get {
                return ResourceManager.GetString("Prop_RelationNode_Description_ParentTable", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string Prop_RelationNode_Description_RelationType {
            get {
                return ResourceManager.GetString("Prop_RelationNode_Description_RelationType", resourceCulture);
            }
        }

        /// <summary>
        /// The literal key must match its table entry letter for letter, including its spelling.
        /// Any change on only one side makes the getter return null.
        /// </summary>
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string Prop_RelationNode_Description_SpliMode {
            get {
                return ResourceManager.GetString("Prop_RelationNode_Description_SpliMode", resourceCulture);
            }
        }

        /// <summary>
        /// The Prop_ResourceElement getters follow the _Description and _Name pairing for Key, Text
        /// and UserDefinedKey. That gives six independent lookups in total.
        /// </summary>
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string Prop_ResourceElement_Key_Description {
            get {
                return ResourceManager.GetString("Prop_ResourceElement_Key_Description", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string Prop_ResourceElement_Key_Name {
            get {
                return ResourceManager.GetString("Prop_ResourceElement_Key_Name", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string Prop_ResourceElement_Text_Description {
            get {
                return ResourceManager.GetString("Prop_ResourceElement_Text_Description", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string Prop_ResourceElement_Text_Name {
            get {
                return ResourceManager.GetString("Prop_ResourceElement_Text_Name", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string Prop_ResourceElement_UserDefinedKey_Description {
            get {
                return ResourceManager.GetString("Prop_ResourceElement_UserDefinedKey_Description", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string Prop_ResourceElement_UserDefinedKey_Name {
            get {
                return ResourceManager.GetString("Prop_ResourceElement_UserDefinedKey_Name", resourceCulture);
            }
        }

        /// <summary>
        /// Each Prop_VersionGraph getter is independent of the others. Reading the _Name text does
        /// not fetch the _Description text, and vice versa.
        /// </summary>
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string Prop_VersionGraph_CaptionPrefixFallback_Description {
            get {
                return ResourceManager.GetString("Prop_VersionGraph_CaptionPrefixFallback_Description", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string Prop_VersionGraph_CaptionPrefixFallback_Name {
            get {
                return ResourceManager.GetString("Prop_VersionGraph_CaptionPrefixFallback_Name", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string Prop_VersionGraph_DataModelCode_Description {
            get {
                return ResourceManager.GetString("Prop_VersionGraph_DataModelCode_Description", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string Prop_VersionGraph_DataModelCode_Name {
            get {
                return ResourceManager.GetString("Prop_VersionGraph_DataModelCode_Name", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string Prop_VersionGraph_Description_Description {
            get {
                return ResourceManager.GetString("Prop_VersionGraph_Description_Description", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string Prop_VersionGraph_Description_Name {
            get {
                return ResourceManager.GetString("Prop_VersionGraph_Description_Name", resourceCulture);
            }
        }

        /// <summary>
        /// Unlike most of the neighbouring Prop_VersionGraph entries, ModifiedBy and ModifiedDate
        /// have only a _Name getter in this type; there is no _Description getter for either.
        /// </summary>
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string Prop_VersionGraph_ModifiedBy_Name {
            get {
                return ResourceManager.GetString("Prop_VersionGraph_ModifiedBy_Name", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string Prop_VersionGraph_ModifiedDate_Name {
            get {
                return ResourceManager.GetString("Prop_VersionGraph_ModifiedDate_Name", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string Prop_VersionGraph_Template_Description {
            get {
                return ResourceManager.GetString("Prop_VersionGraph_Template_Description", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string Prop_VersionGraph_Template_Name {
            get {
                return ResourceManager.GetString("Prop_VersionGraph_Template_Name", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string Prop_VersionGraph_Version_Description {
            get {
                return ResourceManager.GetString("Prop_VersionGraph_Version_Description", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string Prop_VersionGraph_Version_Name {
            get {
                return ResourceManager.GetString("Prop_VersionGraph_Version_Name", resourceCulture);
            }
        }

        /// <summary>
        /// The five RelationType getters differ only in the key they read. The single capital
        /// letter after RelationType_ is part of the key and is not interpreted here.
        /// </summary>
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string RelationType_C_DonTDeleteTheChildWhenTheParentExists {
            get {
                return ResourceManager.GetString("RelationType_C_DonTDeleteTheChildWhenTheParentExists", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string RelationType_D_DeleteChildWhenParentIsDeleted {
            get {
                return ResourceManager.GetString("RelationType_D_DeleteChildWhenParentIsDeleted", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string RelationType_L_DonTAlterTheChildL {
            get {
                return ResourceManager.GetString("RelationType_L_DonTAlterTheChildL", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string RelationType_N_SetChildToParentRelationToNULL {
            get {
                return ResourceManager.GetString("RelationType_N_SetChildToParentRelationToNULL", resourceCulture);
            }
        }

        /// <summary>
        /// The key ends with a repeated letter after the descriptive words. It is matched as
        /// written, so the literal and the table entry must change together.
        /// </summary>
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string RelationType_P_DonTDeleteTheChildWhenChildrenExistsP {
            get {
                return ResourceManager.GetString("RelationType_P_DonTDeleteTheChildWhenChildrenExistsP", resourceCulture);
            }
        }

        /// <summary>
        /// This getter is a plain text lookup like the others. It creates no topic and checks no
        /// data.
        /// </summary>
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string TopicCaption_LinearReferencingSystems {
            get {
                return ResourceManager.GetString("TopicCaption_LinearReferencingSystems", resourceCulture);
            }
        }

        /// <summary>
        /// The VE_ getters from here on, like every other getter, only return text. They perform no
        /// validation themselves, and the returned message does not depend on any value being
        /// checked.
        /// </summary>
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string VE_BelongsToExternalDataModel {
            get {
                return ResourceManager.GetString("VE_BelongsToExternalDataModel", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string VE_DomainNameMustEndWithTBD {
            get {
                return ResourceManager.GetString("VE_DomainNameMustEndWithTBD", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string VE_FCIsNotALabelFC {
            get {
                return ResourceManager.GetString("VE_FCIsNotALabelFC", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string VE_LabelFCCannotBeAddedToATopic {
            get {
                return ResourceManager.GetString("VE_LabelFCCannotBeAddedToATopic", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string VE_LabelFCCannotBeASubFC {
            get {
                return ResourceManager.GetString("VE_LabelFCCannotBeASubFC", resourceCulture);
            }
        }

        /// <summary>
        /// The name mentions a suffix, but the getter never examines one. It simply reads the
        /// stored message for this key.
        /// </summary>
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string VE_LabelFeatureClassNameMustEndWithTBL {
            get {
                return ResourceManager.GetString("VE_LabelFeatureClassNameMustEndWithTBL", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string VE_LockedByOwner {
            get {
                return ResourceManager.GetString("VE_LockedByOwner", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string VE_StringCannotBeEmpty {
            get {
                return ResourceManager.GetString("VE_StringCannotBeEmpty", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string VE_StringHasAnInvalidCharacters {
            get {
                return ResourceManager.GetString("VE_StringHasAnInvalidCharacters", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string VE_StringIsAKeyWord {
            get {
                return ResourceManager.GetString("VE_StringIsAKeyWord", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string VE_StringTooLong {
            get {
                return ResourceManager.GetString("VE_StringTooLong", resourceCulture);
            }
        }

        /// <summary>
        /// This message and the next are returned unformatted. Any minimum or maximum that the
        /// stored text may refer to has to be supplied by whoever formats it.
        /// </summary>
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string VE_TheNumberIsTooBigMax0 {
            get {
                return ResourceManager.GetString("VE_TheNumberIsTooBigMax0", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string VE_TheNumberIsTooSmallMin0 {
            get {
                return ResourceManager.GetString("VE_TheNumberIsTooSmallMin0", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string VE_TheStringHasAnInsufficientLengthMin {
            get {
                return ResourceManager.GetString("VE_TheStringHasAnInsufficientLengthMin", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string VE_TypeDoesNotMatchName {
            get {
                return ResourceManager.GetString("VE_TypeDoesNotMatchName", resourceCulture);
            }
        }

        /// <summary>
        /// With no override culture set, two threads reading this property at the same time can
        /// receive different languages, because each call uses its own thread's UI culture.
        /// </summary>
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string VE_UniqueConstraint {
            get {
                return ResourceManager.GetString("VE_UniqueConstraint", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string VE_ValueIsNull {
            get {
                return ResourceManager.GetString("VE_ValueIsNull", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string VE_ViewHasToStartWithSelect {
            get {
                return ResourceManager.GetString("VE_ViewHasToStartWithSelect", resourceCulture);
            }
        }

        /// <summary>
        /// The banner text is returned as stored, with no escaping or line-break changes applied by
        /// this getter.
        /// </summary>
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string WarningBannerInXmlFile {
            get {
                return ResourceManager.GetString("WarningBannerInXmlFile", resourceCulture);
            }
        }

        /// <summary>
        /// This key and the next share the same structure and differ only in Caption versus
        /// Description. Each is looked up on its own.
        /// </summary>
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string WarningCaptionCannotBeSetForAnAttributeInATable {
            get {
                return ResourceManager.GetString("WarningCaptionCannotBeSetForAnAttributeInATable", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string WarningDescriptionCannotBeSetForAnAttributeInATable {
            get {
                return ResourceManager.GetString("WarningDescriptionCannotBeSetForAnAttributeInATable", resourceCulture);
            }
        }

        /// <summary>
        /// This is the last getter in the type and behaves like all the others. When the neutral
        /// resources exist but hold no entry under this key, it returns null instead of throwing.
        /// </summary>
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string WarningTextLastlySavedWithNewerVersion {
            get {
                return ResourceManager.GetString("WarningTextLastlySavedWithNewerVersion", resourceCulture);
            }
        }
    }
}
