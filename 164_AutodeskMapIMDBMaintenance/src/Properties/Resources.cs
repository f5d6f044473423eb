/*
 * Gives typed, culture-aware access to the string resources embedded with this assembly. Each
 * static property hands a fixed key to one ResourceManager that is built on first use and then
 * shared, together with the single resourceCulture override. When Culture is left null, every
 * lookup follows the calling thread's CurrentUICulture. Setting Culture redirects all later
 * lookups from every thread at once. The nested KeyNames class repeats each key as a compile-time
 * constant, so code that needs the key itself, such as an attribute argument, a switch label or a
 * direct GetString call, uses the same spelling as the properties.
 */
namespace Autodesk.Map.IM.DBMaintenance.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Autodesk.Map.IM.ResXFileCodeGenerator.IMSimpleResXFileCodeGenerator", "1.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resources {
        
        /// <summary>
        /// Holds the one ResourceManager after the first read of the ResourceManager property and
        /// is null before that. Nothing in this class resets it or assigns it anywhere else, so the
        /// base name and assembly it was built with stay fixed for the life of the process.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Starts as null, and every property below passes it unchanged to GetString. With null,
        /// the manager uses the calling thread's CurrentUICulture. Because the field is static, a
        /// non-null value stored here becomes a single override shared by every property and every
        /// thread in the process.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;

        
        /// <summary>
        /// Every member is static, so an instance carries no state of its own. The constructor is
        /// internal, which keeps creation inside this assembly and matches the internal access of
        /// the class itself.
        /// </summary>
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        [JetBrains.Annotations.NotNull]
        internal static global::System.Resources.ResourceManager ResourceManager {
            // Creation is lazy: the manager is built inside this getter, not in a field
            // initializer or static constructor. Code that never reads a string never constructs
            // it, and the first read of any string property triggers it, because they all pass
            // through here.
            get {
                // The null test takes no lock. If two threads reach it together before the field
                // is set, each may build its own manager and the later assignment stays in the
                // field. Both instances are constructed from the same base name and assembly, so
                // they resolve the same keys to the same entries.
                if ((resourceMan == null)) {
                    // The base name must equal the manifest name of the embedded resources, and
                    // lookups go to the assembly holding this class plus its culture satellites.
                    // For example, a thread with UI culture de-DE makes the manager probe the
                    // de-DE and de satellites before the main assembly. If no resource set can be
                    // found even for the neutral culture, GetString throws
                    // MissingManifestResourceException on the first property read, not when the
                    // program starts.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Autodesk.Map.IM.DBMaintenance.Properties.Resources", typeof(Resources).Assembly);
                    // The field is written only here, and only after the constructor has returned
                    // a complete manager. Every later call sees it as non-null, skips the creation
                    // branch and returns this same instance.
                    resourceMan = temp;
                }
                // Every string property reaches GetString through this getter, so each of them
                // shares this one cached manager and the resource sets it loads.
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        [JetBrains.Annotations.NotNull]
        internal static global::System.Globalization.CultureInfo Culture
        {
            // Returns null until something assigns it. Null here means no override, not an error:
            // lookups then fall back to each thread's UI culture.
            get
            {
                return resourceCulture;
            }
            // An assignment affects only lookups made after it, and affects all of them at once,
            // because one static field serves every property and every thread. Assigning null
            // restores lookups that follow each thread's CurrentUICulture.
            set
            {
                // The value is stored without any check, so any CultureInfo is accepted. With
                // CultureInfo.InvariantCulture, GetString skips the satellite assemblies and reads
                // the neutral resources held in the main assembly directly.
                resourceCulture = value;
            }
        }
        
        /// <summary>
        /// NotNull is an annotation for static-analysis tools that read it; it adds no check at run
        /// time. The value returned is exactly what GetString yields for this key.
        /// </summary>
        [JetBrains.Annotations.NotNull]
        internal static string AnalysisFinishedNoProblems {
            get {
                // Example: with Culture null and the thread's UI culture set to fr-CA, GetString
                // tries fr-CA, then fr, then the neutral resources in this assembly. It returns
                // the first entry named AnalysisFinishedNoProblems that it finds along that chain.
                return ResourceManager.GetString("AnalysisFinishedNoProblems", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string AnalysisFinishedProblemsFound {
            get {
                // Each read repeats the lookup, because this class does not keep the returned
                // string. Changing Culture between two reads of this property can therefore return
                // text from two different cultures.
                return ResourceManager.GetString("AnalysisFinishedProblemsFound", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string AnalysisOngoing {
            get {
                // Key matching is case-sensitive unless the manager's IgnoreCase flag is set, and
                // this class never sets it. A resource entry spelled analysisongoing would not
                // satisfy this lookup.
                return ResourceManager.GetString("AnalysisOngoing", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string AnalyzingTableRelations {
            get {
                // A key that is absent from every resource set along the fallback chain makes
                // GetString return null rather than throw. A missing entry therefore shows up as a
                // null string at the point of use, not at this property.
                return ResourceManager.GetString("AnalyzingTableRelations", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string BatchAnalyzingDocument {
            get {
                // The key literal here and the matching constant in KeyNames are two separate
                // strings. Renaming the resource entry means changing both. Otherwise this
                // property's lookup misses while code using the constant still compiles against
                // the old name.
                return ResourceManager.GetString("BatchAnalyzingDocument", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string CheckNotSupportedForX {
            get {
                // The text is returned unformatted. If the entry holds composite format items, the
                // caller fills them, for instance with string.Format. An entry using {0} and {1}
                // then needs at least two arguments, or string.Format throws FormatException.
                return ResourceManager.GetString("CheckNotSupportedForX", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string CleanUpLogTablesDescription {
            get {
                // Example: Culture null and UI culture es-MX gives the lookup order es-MX, es,
                // neutral. If only an es satellite exists, that entry is returned; if neither
                // exists, the neutral entry is returned.
                return ResourceManager.GetString("CleanUpLogTablesDescription", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string CleanUpLogTablesFailed {
            get {
                // Culture-dependent lookups do not depend on which thread created the manager.
                // With Culture null, two threads whose UI cultures are de-DE and ja-JP can read
                // this property at the same time, and each gets its own culture's entry or that
                // culture's fallback.
                return ResourceManager.GetString("CleanUpLogTablesFailed", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string CleanUpLogTablesStatusAnalyzing {
            get {
                // Once Resources.Culture is set to it-IT, this property returns the it-IT entry
                // even on a thread whose UI culture is en-US. The reason is that resourceCulture
                // is then non-null and is passed explicitly, taking precedence over the thread's
                // culture.
                return ResourceManager.GetString("CleanUpLogTablesStatusAnalyzing", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string CleanUpLogTablesStatusFixing {
            get {
                // The first property read anywhere in this class, whichever property it is, pays
                // for creating the manager. Later reads of this property reuse that manager and
                // the resource sets it has already loaded.
                return ResourceManager.GetString("CleanUpLogTablesStatusFixing", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string CleanUpLogTablesSuccessful {
            get {
                // With Culture set to CultureInfo.InvariantCulture, this returns the neutral entry
                // even if a satellite for the thread's culture exists, because the invariant
                // culture has no more specific resources to probe.
                return ResourceManager.GetString("CleanUpLogTablesSuccessful", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string CleanUpLogTablesTableNotEmpty {
            get {
                // The property exposes only a getter, so resource text cannot be replaced through
                // this class. Changing what a caller sees means changing the resource entry, or
                // changing Culture to select a different entry.
                return ResourceManager.GetString("CleanUpLogTablesTableNotEmpty", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string CleanUpLogTablesTitle {
            get {
                // Properties appear in case-insensitive alphabetical order of their keys, and
                // KeyNames follows the same order. A new entry placed where its name sorts keeps
                // the two lists easy to compare line by line.
                return ResourceManager.GetString("CleanUpLogTablesTitle", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string ExceptionOccuredInBatch {
            get {
                // The property name and the key literal match exactly, as they do elsewhere in
                // this class. The spelling must therefore stay identical in the property, the key,
                // the KeyNames constant and the resource entry.
                return ResourceManager.GetString("ExceptionOccuredInBatch", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string FailedToRemovedTheRelation0 {
            get {
                // Because the key and the property name match,
                // nameof(Resources.FailedToRemovedTheRelation0) produces the same key string as
                // the literal here. Either form locates the same entry.
                return ResourceManager.GetString("FailedToRemovedTheRelation0", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string FeatureClassExtentsTooNarrow {
            get {
                // The culture argument is resourceCulture read at call time, not copied when the
                // manager was built. An override set after the manager already exists still
                // applies to this lookup.
                return ResourceManager.GetString("FeatureClassExtentsTooNarrow", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string FeatureClassExtentsTooWide {
            get {
                // A satellite assembly for a given culture needs to hold only some entries. If a
                // fr satellite lacks this key, a fr-FR lookup continues to the neutral resources
                // for this entry while other keys still come from fr.
                return ResourceManager.GetString("FeatureClassExtentsTooWide", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string FeatureClassNotPartOfUtility {
            get {
                // No argument checking happens here: the key is a fixed literal, and the only
                // variable input is resourceCulture, which may be null or any CultureInfo.
                return ResourceManager.GetString("FeatureClassNotPartOfUtility", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string FinishedWithErrors {
            get {
                // Example: Culture null and UI culture en-GB gives the lookup order en-GB, en,
                // neutral. When no en satellites are deployed, the neutral text is returned for
                // both en-GB and en-US threads.
                return ResourceManager.GetString("FinishedWithErrors", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string FinishedWithWarnings {
            get {
                // Reading this property from a static initializer elsewhere in the assembly
                // creates the manager at that moment. The lazy getter does not depend on any
                // earlier setup call.
                return ResourceManager.GetString("FinishedWithWarnings", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string FixableChecks {
            get {
                // Like the other properties, this one returns a new lookup result each time;
                // callers that compare the text should compare with string equality, not object
                // identity.
                return ResourceManager.GetString("FixableChecks", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string FixFinished {
            get {
                // The text depends on the culture in effect at the moment of the read. A value
                // kept in a long-lived field keeps the old language after Culture or the thread's
                // UI culture changes; read the property again to pick up the change.
                return ResourceManager.GetString("FixFinished", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string FixFinishedNumber {
            get {
                // If the entry contains format items, formatting with CultureInfo.CurrentCulture
                // and looking up text with the UI culture can use two different cultures. For
                // example, text taken from a de satellite can still have its numbers formatted for
                // en-US.
                return ResourceManager.GetString("FixFinishedNumber", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string FixOngoing {
            get {
                // Only this key literal ties the property to its resource entry. Renaming the
                // property alone leaves the lookup unchanged, while editing the literal alone
                // breaks it.
                return ResourceManager.GetString("FixOngoing", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string FormsCheckDescription {
            get {
                // The key contains no culture information; culture selection happens entirely
                // inside GetString, using resourceCulture or the thread's UI culture.
                return ResourceManager.GetString("FormsCheckDescription", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string FormsCheckInBatchMode {
            get {
                // Example: Culture null and UI culture nl-BE gives the lookup order nl-BE, nl,
                // neutral. A thread that switches its UI culture to nl-NL afterwards gets the
                // nl-NL chain on its next read.
                return ResourceManager.GetString("FormsCheckInBatchMode", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string FormsCheckIssueFound {
            get {
                // Entries in the resource file are keyed only by name, so two properties must
                // never share a key literal unless they are meant to return identical text. Here
                // the key is unique within the class.
                return ResourceManager.GetString("FormsCheckIssueFound", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string FormsCheckTitle {
            get {
                return ResourceManager.GetString("FormsCheckTitle", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string GatherStatisticsAnalyzedLongTimeAgo {
            get {
                // Lookups for different keys share the resource sets already loaded for a culture.
                // The first read for a new culture loads that culture's set, and later reads of
                // any property in the same culture reuse it.
                return ResourceManager.GetString("GatherStatisticsAnalyzedLongTimeAgo", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string GatherStatisticsAnalyzedTable {
            get {
                // Keys are plain strings compared as written. A stray space or changed letter in
                // either this literal or the resource entry makes the lookup fall through the
                // whole chain and yield null.
                return ResourceManager.GetString("GatherStatisticsAnalyzedTable", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string GatherStatisticsColumnLastAnalyzed {
            get {
                // Setting Culture to a neutral culture such as pt, rather than a specific one such
                // as pt-BR, starts the lookup at pt and then goes to the neutral resources,
                // skipping any pt-BR satellite.
                return ResourceManager.GetString("GatherStatisticsColumnLastAnalyzed", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string GatherStatisticsDescription {
            get {
                // The getter has no side effects beyond the lazy creation of the manager. Reading
                // it repeatedly, for example while rebuilding a list, changes no state in this
                // class.
                return ResourceManager.GetString("GatherStatisticsDescription", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string GatherStatisticsNeverAnalyzed {
            get {
                return ResourceManager.GetString("GatherStatisticsNeverAnalyzed", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string GatherStatisticsStatusAnalyzing {
            get {
                // Example: two threads, one with UI culture de-CH and one with fr-CH, reading this
                // with Culture null get de-CH, then de, then neutral on the first, and fr-CH, then
                // fr, then neutral on the second.
                return ResourceManager.GetString("GatherStatisticsStatusAnalyzing", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string GatherStatisticsStatusFixing {
            get {
                // The same lookup rules apply whether this is read on a UI thread or a worker
                // thread: only resourceCulture, when set, or that thread's UI culture decides
                // which entry comes back.
                return ResourceManager.GetString("GatherStatisticsStatusFixing", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string GatherStatisticsTitle {
            get {
                return ResourceManager.GetString("GatherStatisticsTitle", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string GeometryValidationDescription {
            get {
                // Example: Culture set to de-DE while the neutral resources lack this key gives
                // de-DE, then de, then neutral. GetString returns null only if none of these holds
                // the key.
                return ResourceManager.GetString("GeometryValidationDescription", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string GeometryValidationInvalidGeometry {
            get {
                // When the entry contains format items, callers must keep the argument order the
                // text expects. Swapping arguments produces wrong text without any exception being
                // raised.
                return ResourceManager.GetString("GeometryValidationInvalidGeometry", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string GeometryValidationStatusAnalyzing {
            get {
                return ResourceManager.GetString("GeometryValidationStatusAnalyzing", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string GeometryValidationTitle {
            get {
                return ResourceManager.GetString("GeometryValidationTitle", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string GeomFeatureNoAttributeFeature {
            get {
                // Nothing here trims or alters the returned text. Leading or trailing spaces and
                // line breaks stored in the resource entry reach the caller exactly as stored.
                return ResourceManager.GetString("GeomFeatureNoAttributeFeature", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string IndicesDescription {
            get {
                return ResourceManager.GetString("IndicesDescription", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string IndicesInvalidPrimaryKeyConstraintName {
            get {
                // The key for this property contains no separators, and its KeyNames constant
                // carries the identical string, so either form can be used wherever a key is
                // expected.
                return ResourceManager.GetString("IndicesInvalidPrimaryKeyConstraintName", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string IndicesInvalidPrimaryKeyIndexName {
            get {
                return ResourceManager.GetString("IndicesInvalidPrimaryKeyIndexName", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string IndicesRenamingConstraintFailed {
            get {
                return ResourceManager.GetString("IndicesRenamingConstraintFailed", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string IndicesRenamingIndexFailed {
            get {
                return ResourceManager.GetString("IndicesRenamingIndexFailed", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string IndicesStatusAnalyzingConstraints {
            get {
                // Every status and title property resolves independently. A culture that supplies
                // only some of the keys in this group gives mixed-language output, with the
                // missing keys falling back to the neutral text.
                return ResourceManager.GetString("IndicesStatusAnalyzingConstraints", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string IndicesStatusAnalyzingIndices {
            get {
                return ResourceManager.GetString("IndicesStatusAnalyzingIndices", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string IndicesStatusRenamingConstraint {
            get {
                return ResourceManager.GetString("IndicesStatusRenamingConstraint", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string IndicesStatusRenamingIndex {
            get {
                return ResourceManager.GetString("IndicesStatusRenamingIndex", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string IndicesTitle {
            get {
                // Switching Culture back to null after a temporary override makes the next read of
                // this property use the thread's UI culture again; earlier results are not
                // refreshed.
                return ResourceManager.GetString("IndicesTitle", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string InvalidFcIdAttrValues {
            get {
                return ResourceManager.GetString("InvalidFcIdAttrValues", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string InvalidObjectsDescription {
            get {
                return ResourceManager.GetString("InvalidObjectsDescription", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string InvalidObjectsIssueFunction {
            get {
                // Example: with Culture null and UI culture sv-SE, the lookup order is sv-SE, sv,
                // neutral. If only a neutral entry exists, a Swedish-locale session shows the
                // neutral text.
                return ResourceManager.GetString("InvalidObjectsIssueFunction", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string InvalidObjectsIssuePackage {
            get {
                return ResourceManager.GetString("InvalidObjectsIssuePackage", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string InvalidObjectsIssuePackageBody {
            get {
                return ResourceManager.GetString("InvalidObjectsIssuePackageBody", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string InvalidObjectsIssueProcedure {
            get {
                return ResourceManager.GetString("InvalidObjectsIssueProcedure", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string InvalidObjectsIssueTrigger {
            get {
                // Reading this property never throws for a missing key, but it can throw
                // MissingManifestResourceException when no resource set is available even for the
                // neutral culture.
                return ResourceManager.GetString("InvalidObjectsIssueTrigger", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string InvalidObjectsIssueView {
            get {
                return ResourceManager.GetString("InvalidObjectsIssueView", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string InvalidObjectsRecompilationFailed {
            get {
                return ResourceManager.GetString("InvalidObjectsRecompilationFailed", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string InvalidObjectsRecompilationSkipped {
            get {
                // The getter does not cache per culture. Alternating Culture between en and de
                // between reads alternates the returned text, at the cost of one lookup per read.
                return ResourceManager.GetString("InvalidObjectsRecompilationSkipped", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string InvalidObjectsRecompilationSuccessful {
            get {
                return ResourceManager.GetString("InvalidObjectsRecompilationSuccessful", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string InvalidObjectsStatusAnalyzing {
            get {
                return ResourceManager.GetString("InvalidObjectsStatusAnalyzing", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string InvalidObjectsStatusFixing {
            get {
                return ResourceManager.GetString("InvalidObjectsStatusFixing", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string InvalidObjectsTitle {
            get {
                return ResourceManager.GetString("InvalidObjectsTitle", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string JobsStatusAnalyzingFeatureClassState {
            get {
                // The key and the property name match, so reflection over this class can obtain
                // keys from property names. The KeyNames constants give the same strings without
                // reflection.
                return ResourceManager.GetString("JobsStatusAnalyzingFeatureClassState", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string JobsStatusAnalyzingJobOldVersion {
            get {
                return ResourceManager.GetString("JobsStatusAnalyzingJobOldVersion", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string JobsStatusAnalyzingJobOldVersionFID {
            get {
                return ResourceManager.GetString("JobsStatusAnalyzingJobOldVersionFID", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string JobsStatusAnalyzingJobOldVersionState {
            get {
                return ResourceManager.GetString("JobsStatusAnalyzingJobOldVersionState", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string JobsStatusAnalyzingVersionsOfFeaturePerJob {
            get {
                return ResourceManager.GetString("JobsStatusAnalyzingVersionsOfFeaturePerJob", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string LabelTextPage {
            get {
                // A culture with a satellite that holds this key returns that text even when the
                // neutral entry differs. Changing only the neutral text does not change what such
                // cultures show.
                return ResourceManager.GetString("LabelTextPage", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string NonFixableChecks {
            get {
                return ResourceManager.GetString("NonFixableChecks", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string Relation0NotFound {
            get {
                // When the entry has format items, an example with a single {0} takes one
                // argument, such as a relation identifier:
                // string.Format(Resources.Relation0NotFound, 12) places 12 at {0}.
                return ResourceManager.GetString("Relation0NotFound", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string RemovedRelation0Between12And34 {
            get {
                // If the entry uses items up to {4}, string.Format needs five arguments in total;
                // passing four raises FormatException when the call runs, not when the property is
                // read.
                return ResourceManager.GetString("RemovedRelation0Between12And34", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string ReportsCheckDescription {
            get {
                return ResourceManager.GetString("ReportsCheckDescription", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string ReportsCheckInBatchMode {
            get {
                return ResourceManager.GetString("ReportsCheckInBatchMode", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string ReportsCheckIssueFound {
            get {
                return ResourceManager.GetString("ReportsCheckIssueFound", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string ReportsCheckTitle {
            get {
                return ResourceManager.GetString("ReportsCheckTitle", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string ResultColumnAttribute {
            get {
                // Example: with Culture set to fr-FR and a thread UI culture of en-US, the
                // override wins, and the lookup order is fr-FR, fr, neutral for this key.
                return ResourceManager.GetString("ResultColumnAttribute", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string ResultColumnErrorMessage {
            get {
                return ResourceManager.GetString("ResultColumnErrorMessage", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string ResultColumnFC {
            get {
                return ResourceManager.GetString("ResultColumnFC", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string ResultColumnFID {
            get {
                // The key is case-sensitive as written, so the capital letters in this literal
                // must match the resource entry's capitals exactly for the lookup to succeed.
                return ResourceManager.GetString("ResultColumnFID", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string ResultColumnHeaderMessage {
            get {
                return ResourceManager.GetString("ResultColumnHeaderMessage", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string ResultColumnHeaderResult {
            get {
                return ResourceManager.GetString("ResultColumnHeaderResult", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string ResultColumnHeaderValue {
            get {
                return ResourceManager.GetString("ResultColumnHeaderValue", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string ResultColumnInfo {
            get {
                return ResourceManager.GetString("ResultColumnInfo", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string ResultColumnJobID {
            get {
                return ResourceManager.GetString("ResultColumnJobID", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string ResultColumnJobVersion {
            get {
                return ResourceManager.GetString("ResultColumnJobVersion", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string ResultColumnLabelDef_DefinitionID {
            get {
                // Underscores are ordinary characters in the key. The literal, the property name
                // and the KeyNames constant all keep them in the same positions.
                return ResourceManager.GetString("ResultColumnLabelDef_DefinitionID", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string ResultColumnLabelDef_Label_Definition_Name {
            get {
                return ResourceManager.GetString("ResultColumnLabelDef_Label_Definition_Name", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string ResultColumnLabelDef_Label_Feature_Class {
            get {
                return ResourceManager.GetString("ResultColumnLabelDef_Label_Feature_Class", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string ResultColumnNumberOfFeatures {
            get {
                return ResourceManager.GetString("ResultColumnNumberOfFeatures", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string ResultColumnObjectName {
            get {
                return ResourceManager.GetString("ResultColumnObjectName", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string ResultColumnRelationID {
            get {
                // Each property in this group resolves on its own. Changing Culture partway
                // through building a result list can mix languages across the text read before and
                // after the change.
                return ResourceManager.GetString("ResultColumnRelationID", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string ResultColumnTable {
            get {
                return ResourceManager.GetString("ResultColumnTable", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string ResultColumnUtility {
            get {
                return ResourceManager.GetString("ResultColumnUtility", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string SequencesColumnDifference {
            get {
                return ResourceManager.GetString("SequencesColumnDifference", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string SequencesColumnName {
            get {
                return ResourceManager.GetString("SequencesColumnName", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string SequencesDescription {
            get {
                return ResourceManager.GetString("SequencesDescription", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string SequencesNotAValidPrimaryKeyType {
            get {
                // The returned text carries no culture tag. Callers cannot tell from the string
                // whether it came from a satellite or from the neutral resources.
                return ResourceManager.GetString("SequencesNotAValidPrimaryKeyType", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string SequencesStatusAnalyzing {
            get {
                return ResourceManager.GetString("SequencesStatusAnalyzing", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string SequencesStatusFixing {
            get {
                return ResourceManager.GetString("SequencesStatusFixing", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string SequencesTitle {
            get {
                return ResourceManager.GetString("SequencesTitle", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string SequencesValueFixed {
            get {
                // Example: with Culture null and UI culture pl-PL, GetString tries pl-PL, pl, then
                // neutral; a Polish satellite lacking only this key still yields the neutral text
                // for it.
                return ResourceManager.GetString("SequencesValueFixed", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string SequencesValueNotCorrect {
            get {
                return ResourceManager.GetString("SequencesValueNotCorrect", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string SequencesValueNotFixed {
            get {
                return ResourceManager.GetString("SequencesValueNotFixed", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string SettingsThema {
            get {
                // The key is used exactly as written, with no namespace or prefix added; the base
                // name given to the manager already selects which resource set is searched.
                return ResourceManager.GetString("SettingsThema", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string SpatialDescription {
            get {
                return ResourceManager.GetString("SpatialDescription", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string SpatialIndexCreationFailed {
            get {
                return ResourceManager.GetString("SpatialIndexCreationFailed", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string SpatialIndexCreationSucceeded {
            get {
                return ResourceManager.GetString("SpatialIndexCreationSucceeded", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string SpatialMetaDataInserted {
            get {
                // Reads are independent of each other, so the order in which callers read
                // properties in this group has no effect on the text each one returns.
                return ResourceManager.GetString("SpatialMetaDataInserted", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string SpatialNoMetaDataFound {
            get {
                return ResourceManager.GetString("SpatialNoMetaDataFound", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string SpatialNoSpatialIndexExist {
            get {
                return ResourceManager.GetString("SpatialNoSpatialIndexExist", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string SpatialNoValidSpatialIndexExist {
            get {
                return ResourceManager.GetString("SpatialNoValidSpatialIndexExist", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string SpatialStatusAnalyzing {
            get {
                return ResourceManager.GetString("SpatialStatusAnalyzing", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string SpatialStatusFixing {
            get {
                // As with every property here, the lazy manager creation applies; if this is the
                // first string read in the process, this read also pays for creating the manager.
                return ResourceManager.GetString("SpatialStatusFixing", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string SpatialTitle {
            get {
                return ResourceManager.GetString("SpatialTitle", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string TBAttributeAttributeAdded {
            get {
                return ResourceManager.GetString("TBAttributeAttributeAdded", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string TBAttributeAttributeMissingInTbAttribute {
            get {
                return ResourceManager.GetString("TBAttributeAttributeMissingInTbAttribute", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string TBAttributeDescription {
            get {
                // Example: Culture set to ja while the thread uses ja-JP starts the lookup at ja,
                // so a ja-JP satellite entry is not consulted for this read.
                return ResourceManager.GetString("TBAttributeDescription", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string TBAttributeStatusAnalyzing {
            get {
                return ResourceManager.GetString("TBAttributeStatusAnalyzing", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string TBAttributeStatusFixing {
            get {
                return ResourceManager.GetString("TBAttributeStatusFixing", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string TBAttributeTitle {
            get {
                return ResourceManager.GetString("TBAttributeTitle", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string TBDictionaryDescription {
            get {
                return ResourceManager.GetString("TBDictionaryDescription", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string TBDictionaryInvalidConfiguration {
            get {
                return ResourceManager.GetString("TBDictionaryInvalidConfiguration", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string TBDictionaryInvalidTableOrView {
            get {
                return ResourceManager.GetString("TBDictionaryInvalidTableOrView", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string TBDictionaryRemoved {
            get {
                // A key that exists only in a satellite, not in the neutral resources, is found
                // only for cultures on that satellite's chain; every other culture gets null for
                // it.
                return ResourceManager.GetString("TBDictionaryRemoved", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string TBDictionaryStatusAnalyzing {
            get {
                return ResourceManager.GetString("TBDictionaryStatusAnalyzing", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string TBDictionaryStatusFixing {
            get {
                return ResourceManager.GetString("TBDictionaryStatusFixing", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string TBDictionaryTitle {
            get {
                return ResourceManager.GetString("TBDictionaryTitle", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string TBDictionaryUnableToCreateTopic {
            get {
                return ResourceManager.GetString("TBDictionaryUnableToCreateTopic", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string TBDictionaryUpdated {
            get {
                return ResourceManager.GetString("TBDictionaryUpdated", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string TBDictionaryUpdateFailed {
            get {
                return ResourceManager.GetString("TBDictionaryUpdateFailed", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string TBDictionaryWrongLabelFClassDefinition {
            get {
                // The key and the KeyNames constant must be edited together. Code that passes the
                // constant straight to ResourceManager.GetString would otherwise look up a
                // different entry than this property.
                return ResourceManager.GetString("TBDictionaryWrongLabelFClassDefinition", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string TBDictionaryWrongModelFClassID {
            get {
                return ResourceManager.GetString("TBDictionaryWrongModelFClassID", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string TBDictionaryWrongParentFClassID {
            get {
                return ResourceManager.GetString("TBDictionaryWrongParentFClassID", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string TBDictionaryWrongTableDoesNotExistValue {
            get {
                return ResourceManager.GetString("TBDictionaryWrongTableDoesNotExistValue", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string TBDictionaryWrongTopicID {
            get {
                return ResourceManager.GetString("TBDictionaryWrongTopicID", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string TBLabelDef_Title {
            get {
                // The underscore followed by Title is part of the key. This entry and the one for
                // TBLabelDefs_Description differ in more than the s, so each needs its own
                // resource entry.
                return ResourceManager.GetString("TBLabelDef_Title", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string TBLabelDefs_Description {
            get {
                return ResourceManager.GetString("TBLabelDefs_Description", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string TBLabelDefs_Issue_Label_scale_query_is_invalid {
            get {
                // Long keys are matched in full, character by character, and no prefix matching
                // takes place, so a resource entry that is cut short is not found.
                return ResourceManager.GetString("TBLabelDefs_Issue_Label_scale_query_is_invalid", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string TBLabelDefs_Issue_Label_text_query_is_invalid {
            get {
                return ResourceManager.GetString("TBLabelDefs_Issue_Label_text_query_is_invalid", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string TBLabelDefs_ProgressStatus {
            get {
                return ResourceManager.GetString("TBLabelDefs_ProgressStatus", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string TBRelationDescription {
            get {
                return ResourceManager.GetString("TBRelationDescription", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string TBRelationsChildColumnNotFound {
            get {
                // Example: Culture null and UI culture ko-KR gives ko-KR, ko, neutral. Adding a ko
                // satellite later changes what this returns without any change to this code.
                return ResourceManager.GetString("TBRelationsChildColumnNotFound", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string TBRelationsChildTableOrViewNotFound {
            get {
                return ResourceManager.GetString("TBRelationsChildTableOrViewNotFound", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string TBRelationsEntryAlreadyExists {
            get {
                return ResourceManager.GetString("TBRelationsEntryAlreadyExists", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string TBRelationsParentColumnNotFound {
            get {
                return ResourceManager.GetString("TBRelationsParentColumnNotFound", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string TBRelationsParentTableOrViewNotFound {
            get {
                return ResourceManager.GetString("TBRelationsParentTableOrViewNotFound", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string TBRelationTitle {
            get {
                return ResourceManager.GetString("TBRelationTitle", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string TBUfidAddedFIDs {
            get {
                // If the entry contains a count placeholder, the caller supplies the number. For
                // example, an entry with {0} formatted with 3 shows 3 where {0} stood.
                return ResourceManager.GetString("TBUfidAddedFIDs", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string TBUfidDescription {
            get {
                return ResourceManager.GetString("TBUfidDescription", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string TBUfidMissingFID {
            get {
                return ResourceManager.GetString("TBUfidMissingFID", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string TBUfidObsoleteFID {
            get {
                return ResourceManager.GetString("TBUfidObsoleteFID", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string TBUfidRemovedFIDs {
            get {
                return ResourceManager.GetString("TBUfidRemovedFIDs", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string TBUfidStatusAnalyzingMissing {
            get {
                return ResourceManager.GetString("TBUfidStatusAnalyzingMissing", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string TBUfidStatusAnalyzingObsolete {
            get {
                return ResourceManager.GetString("TBUfidStatusAnalyzingObsolete", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string TBUfidStatusFixingMissing {
            get {
                return ResourceManager.GetString("TBUfidStatusFixingMissing", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string TBUfidStatusFixingObsolete {
            get {
                return ResourceManager.GetString("TBUfidStatusFixingObsolete", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string TBUfidTitle {
            get {
                return ResourceManager.GetString("TBUfidTitle", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string TBUfidTotal {
            get {
                return ResourceManager.GetString("TBUfidTotal", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string Title {
            get {
                // A short key is still an exact key: only an entry named precisely Title matches,
                // not any entry whose name merely contains it.
                return ResourceManager.GetString("Title", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string TitleMenuItem {
            get {
                return ResourceManager.GetString("TitleMenuItem", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string UpdatedFeatureClassExtents {
            get {
                return ResourceManager.GetString("UpdatedFeatureClassExtents", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string UpdatedFeatureClassExtentsAndRecreatedIndex {
            get {
                // Reading this property after Culture has been assigned
                // CultureInfo.InvariantCulture gives the neutral text regardless of the thread's
                // UI culture.
                return ResourceManager.GetString("UpdatedFeatureClassExtentsAndRecreatedIndex", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string UtilitiesDescription {
            get {
                return ResourceManager.GetString("UtilitiesDescription", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string UtilitiesStatusSearchingBadFcIdAttrValues {
            get {
                return ResourceManager.GetString("UtilitiesStatusSearchingBadFcIdAttrValues", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string UtilitiesStatusSearchingFeaturesWithoutAttributeFeature {
            get {
                return ResourceManager.GetString("UtilitiesStatusSearchingFeaturesWithoutAttributeFeature", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string UtilitiesTitle {
            get {
                return ResourceManager.GetString("UtilitiesTitle", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string ViewDefinitionColumnUnderlyingFC {
            get {
                // The lookup result reflects whatever resource files are deployed with the
                // assembly; swapping a satellite changes the text for that culture without any
                // change here.
                return ResourceManager.GetString("ViewDefinitionColumnUnderlyingFC", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string ViewDefinitionColumnViewFC {
            get {
                return ResourceManager.GetString("ViewDefinitionColumnViewFC", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string ViewDefinitionDescription {
            get {
                return ResourceManager.GetString("ViewDefinitionDescription", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string ViewDefinitionFIDandGEOMdontMatch {
            get {
                return ResourceManager.GetString("ViewDefinitionFIDandGEOMdontMatch", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string ViewDefinitionSelectOnViewFailed {
            get {
                return ResourceManager.GetString("ViewDefinitionSelectOnViewFailed", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string ViewDefinitionStatusAnalyzing {
            get {
                return ResourceManager.GetString("ViewDefinitionStatusAnalyzing", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string ViewDefinitionTitle {
            get {
                return ResourceManager.GetString("ViewDefinitionTitle", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string ViewDefinitionUnderlyingFeatureClassIsAttributeFC {
            get {
                return ResourceManager.GetString("ViewDefinitionUnderlyingFeatureClassIsAttributeFC", resourceCulture);
            }
        }
        
        [JetBrains.Annotations.NotNull]
        internal static string ViewDefinitionUnderlyingFeatureClassNotFound {
            get {
                // This is the last lookup property. Each of the constants in KeyNames below
                // carries the same key as one of the properties above, in the same order.
                return ResourceManager.GetString("ViewDefinitionUnderlyingFeatureClassNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key names for the resource strings that are declared in this resource file
        /// </summary>
        public static class KeyNames {
            
            /// <summary>
            /// The nested class is public, but Resources is internal, so these constants are never
            /// accessible beyond Resources' own reach. As constants they also work where C#
            /// requires compile-time values, such as attribute arguments and switch case labels,
            /// which the properties above cannot fill.
            /// </summary>
            public const string AnalysisFinishedNoProblems = "AnalysisFinishedNoProblems";
            
            public const string AnalysisFinishedProblemsFound = "AnalysisFinishedProblemsFound";
            
            public const string AnalysisOngoing = "AnalysisOngoing";
            
            public const string AnalyzingTableRelations = "AnalyzingTableRelations";
            
            public const string BatchAnalyzingDocument = "BatchAnalyzingDocument";
            
            public const string CheckNotSupportedForX = "CheckNotSupportedForX";
            
            public const string CleanUpLogTablesDescription = "CleanUpLogTablesDescription";
            
            public const string CleanUpLogTablesFailed = "CleanUpLogTablesFailed";
            
            public const string CleanUpLogTablesStatusAnalyzing = "CleanUpLogTablesStatusAnalyzing";
            
            public const string CleanUpLogTablesStatusFixing = "CleanUpLogTablesStatusFixing";
            
            public const string CleanUpLogTablesSuccessful = "CleanUpLogTablesSuccessful";
            
            public const string CleanUpLogTablesTableNotEmpty = "CleanUpLogTablesTableNotEmpty";
            
            public const string CleanUpLogTablesTitle = "CleanUpLogTablesTitle";
            
            public const string ExceptionOccuredInBatch = "ExceptionOccuredInBatch";
            
            /// <summary>
            /// Passing a constant to ResourceManager.GetString without a culture ignores
            /// Resources.Culture and uses the thread's UI culture. Pass Resources.Culture as the
            /// second argument to get the same result as the matching property.
            /// </summary>
            public const string FailedToRemovedTheRelation0 = "FailedToRemovedTheRelation0";
            
            public const string FeatureClassExtentsTooNarrow = "FeatureClassExtentsTooNarrow";
            
            public const string FeatureClassExtentsTooWide = "FeatureClassExtentsTooWide";
            
            public const string FeatureClassNotPartOfUtility = "FeatureClassNotPartOfUtility";
            
            public const string FinishedWithErrors = "FinishedWithErrors";
            
            public const string FinishedWithWarnings = "FinishedWithWarnings";
            
            public const string FixableChecks = "FixableChecks";
            
            public const string FixFinished = "FixFinished";
            
            public const string FixFinishedNumber = "FixFinishedNumber";
            
            public const string FixOngoing = "FixOngoing";
            
            public const string FormsCheckDescription = "FormsCheckDescription";
            
            public const string FormsCheckInBatchMode = "FormsCheckInBatchMode";
            
            public const string FormsCheckIssueFound = "FormsCheckIssueFound";
            
            public const string FormsCheckTitle = "FormsCheckTitle";
            
            public const string GatherStatisticsAnalyzedLongTimeAgo = "GatherStatisticsAnalyzedLongTimeAgo";
            
            public const string GatherStatisticsAnalyzedTable = "GatherStatisticsAnalyzedTable";
            
            public const string GatherStatisticsColumnLastAnalyzed = "GatherStatisticsColumnLastAnalyzed";
            
            public const string GatherStatisticsDescription = "GatherStatisticsDescription";
            
            public const string GatherStatisticsNeverAnalyzed = "GatherStatisticsNeverAnalyzed";
            
            public const string GatherStatisticsStatusAnalyzing = "GatherStatisticsStatusAnalyzing";
            
            public const string GatherStatisticsStatusFixing = "GatherStatisticsStatusFixing";
            
            public const string GatherStatisticsTitle = "GatherStatisticsTitle";
            
            public const string GeometryValidationDescription = "GeometryValidationDescription";
            
            public const string GeometryValidationInvalidGeometry = "GeometryValidationInvalidGeometry";
            
            public const string GeometryValidationStatusAnalyzing = "GeometryValidationStatusAnalyzing";
            
            public const string GeometryValidationTitle = "GeometryValidationTitle";
            
            /// <summary>
            /// Const values are copied into every call site when the code compiles. Changing a
            /// value here takes effect at a call site only when the code containing it is compiled
            /// again.
            /// </summary>
            public const string GeomFeatureNoAttributeFeature = "GeomFeatureNoAttributeFeature";
            
            public const string IndicesDescription = "IndicesDescription";
            
            public const string IndicesInvalidPrimaryKeyConstraintName = "IndicesInvalidPrimaryKeyConstraintName";
            
            public const string IndicesInvalidPrimaryKeyIndexName = "IndicesInvalidPrimaryKeyIndexName";
            
            public const string IndicesRenamingConstraintFailed = "IndicesRenamingConstraintFailed";
            
            public const string IndicesRenamingIndexFailed = "IndicesRenamingIndexFailed";
            
            public const string IndicesStatusAnalyzingConstraints = "IndicesStatusAnalyzingConstraints";
            
            public const string IndicesStatusAnalyzingIndices = "IndicesStatusAnalyzingIndices";
            
            public const string IndicesStatusRenamingConstraint = "IndicesStatusRenamingConstraint";
            
            public const string IndicesStatusRenamingIndex = "IndicesStatusRenamingIndex";
            
            public const string IndicesTitle = "IndicesTitle";
            
            public const string InvalidFcIdAttrValues = "InvalidFcIdAttrValues";
            
            public const string InvalidObjectsDescription = "InvalidObjectsDescription";
            
            public const string InvalidObjectsIssueFunction = "InvalidObjectsIssueFunction";
            
            public const string InvalidObjectsIssuePackage = "InvalidObjectsIssuePackage";
            
            public const string InvalidObjectsIssuePackageBody = "InvalidObjectsIssuePackageBody";
            
            public const string InvalidObjectsIssueProcedure = "InvalidObjectsIssueProcedure";
            
            public const string InvalidObjectsIssueTrigger = "InvalidObjectsIssueTrigger";

            /// <summary>
            /// Example: switch (key) { case Resources.KeyNames.InvalidObjectsIssueView: ... }
            /// compiles because the value is a constant. The same switch over
            /// Resources.InvalidObjectsIssueView, a property, would not compile.
            /// </summary>
            public const string InvalidObjectsIssueView = "InvalidObjectsIssueView";
            
            public const string InvalidObjectsRecompilationFailed = "InvalidObjectsRecompilationFailed";
            
            public const string InvalidObjectsRecompilationSkipped = "InvalidObjectsRecompilationSkipped";
            
            public const string InvalidObjectsRecompilationSuccessful = "InvalidObjectsRecompilationSuccessful";
            
            public const string InvalidObjectsStatusAnalyzing = "InvalidObjectsStatusAnalyzing";
            
            public const string InvalidObjectsStatusFixing = "InvalidObjectsStatusFixing";
            
            public const string InvalidObjectsTitle = "InvalidObjectsTitle";
            
            public const string JobsStatusAnalyzingFeatureClassState = "JobsStatusAnalyzingFeatureClassState";
            
            public const string JobsStatusAnalyzingJobOldVersion = "JobsStatusAnalyzingJobOldVersion";
            
            public const string JobsStatusAnalyzingJobOldVersionFID = "JobsStatusAnalyzingJobOldVersionFID";
            
            public const string JobsStatusAnalyzingJobOldVersionState = "JobsStatusAnalyzingJobOldVersionState";
            
            public const string JobsStatusAnalyzingVersionsOfFeaturePerJob = "JobsStatusAnalyzingVersionsOfFeaturePerJob";
            
            public const string LabelTextPage = "LabelTextPage";
            
            public const string NonFixableChecks = "NonFixableChecks";
            
            /// <summary>
            /// The value equals nameof(Resources.Relation0NotFound), because the property names
            /// match their keys; both forms yield the key string Relation0NotFound.
            /// </summary>
            public const string Relation0NotFound = "Relation0NotFound";
            
            public const string RemovedRelation0Between12And34 = "RemovedRelation0Between12And34";
            
            public const string ReportsCheckDescription = "ReportsCheckDescription";
            
            public const string ReportsCheckInBatchMode = "ReportsCheckInBatchMode";
            
            public const string ReportsCheckIssueFound = "ReportsCheckIssueFound";
            
            public const string ReportsCheckTitle = "ReportsCheckTitle";
            
            public const string ResultColumnAttribute = "ResultColumnAttribute";
            
            public const string ResultColumnErrorMessage = "ResultColumnErrorMessage";
            
            public const string ResultColumnFC = "ResultColumnFC";
            
            public const string ResultColumnFID = "ResultColumnFID";
            
            public const string ResultColumnHeaderMessage = "ResultColumnHeaderMessage";
            
            public const string ResultColumnHeaderResult = "ResultColumnHeaderResult";
            
            public const string ResultColumnHeaderValue = "ResultColumnHeaderValue";
            
            public const string ResultColumnInfo = "ResultColumnInfo";
            
            public const string ResultColumnJobID = "ResultColumnJobID";
            
            public const string ResultColumnJobVersion = "ResultColumnJobVersion";
            
            /// <summary>
            /// Underscores in the value match the property name and the resource entry. A constant
            /// that dropped or added one would point at a different key.
            /// </summary>
            public const string ResultColumnLabelDef_DefinitionID = "ResultColumnLabelDef_DefinitionID";
            
            public const string ResultColumnLabelDef_Label_Definition_Name = "ResultColumnLabelDef_Label_Definition_Name";
            
            public const string ResultColumnLabelDef_Label_Feature_Class = "ResultColumnLabelDef_Label_Feature_Class";
            
            public const string ResultColumnNumberOfFeatures = "ResultColumnNumberOfFeatures";
            
            public const string ResultColumnObjectName = "ResultColumnObjectName";
            
            public const string ResultColumnRelationID = "ResultColumnRelationID";
            
            public const string ResultColumnTable = "ResultColumnTable";
            
            public const string ResultColumnUtility = "ResultColumnUtility";
            
            public const string SequencesColumnDifference = "SequencesColumnDifference";
            
            public const string SequencesColumnName = "SequencesColumnName";
            
            public const string SequencesDescription = "SequencesDescription";
            
            public const string SequencesNotAValidPrimaryKeyType = "SequencesNotAValidPrimaryKeyType";
            
            public const string SequencesStatusAnalyzing = "SequencesStatusAnalyzing";
            
            public const string SequencesStatusFixing = "SequencesStatusFixing";
            
            public const string SequencesTitle = "SequencesTitle";
            
            public const string SequencesValueFixed = "SequencesValueFixed";
            
            public const string SequencesValueNotCorrect = "SequencesValueNotCorrect";
            
            public const string SequencesValueNotFixed = "SequencesValueNotFixed";
            
            /// <summary>
            /// Each constant's value is the key string only, never the localized text; reading it
            /// needs no ResourceManager and does not trigger the lazy creation above.
            /// </summary>
            public const string SettingsThema = "SettingsThema";
            
            public const string SpatialDescription = "SpatialDescription";
            
            public const string SpatialIndexCreationFailed = "SpatialIndexCreationFailed";
            
            public const string SpatialIndexCreationSucceeded = "SpatialIndexCreationSucceeded";
            
            public const string SpatialMetaDataInserted = "SpatialMetaDataInserted";
            
            public const string SpatialNoMetaDataFound = "SpatialNoMetaDataFound";
            
            public const string SpatialNoSpatialIndexExist = "SpatialNoSpatialIndexExist";

            /// <summary>
            /// A value here can be compared with a key held in a variable using ordinary string
            /// equality, matching the case-sensitive way the manager compares keys.
            /// </summary>
            public const string SpatialNoValidSpatialIndexExist = "SpatialNoValidSpatialIndexExist";
            
            public const string SpatialStatusAnalyzing = "SpatialStatusAnalyzing";
            
            public const string SpatialStatusFixing = "SpatialStatusFixing";
            
            public const string SpatialTitle = "SpatialTitle";
            
            public const string TBAttributeAttributeAdded = "TBAttributeAttributeAdded";
            
            public const string TBAttributeAttributeMissingInTbAttribute = "TBAttributeAttributeMissingInTbAttribute";
            
            public const string TBAttributeDescription = "TBAttributeDescription";
            
            public const string TBAttributeStatusAnalyzing = "TBAttributeStatusAnalyzing";
            
            public const string TBAttributeStatusFixing = "TBAttributeStatusFixing";
            
            public const string TBAttributeTitle = "TBAttributeTitle";
            
            public const string TBDictionaryDescription = "TBDictionaryDescription";
            
            public const string TBDictionaryInvalidConfiguration = "TBDictionaryInvalidConfiguration";
            
            public const string TBDictionaryInvalidTableOrView = "TBDictionaryInvalidTableOrView";
            
            public const string TBDictionaryRemoved = "TBDictionaryRemoved";
            
            public const string TBDictionaryStatusAnalyzing = "TBDictionaryStatusAnalyzing";
            
            public const string TBDictionaryStatusFixing = "TBDictionaryStatusFixing";
            
            public const string TBDictionaryTitle = "TBDictionaryTitle";
            
            public const string TBDictionaryUnableToCreateTopic = "TBDictionaryUnableToCreateTopic";
            
            public const string TBDictionaryUpdated = "TBDictionaryUpdated";
            
            public const string TBDictionaryUpdateFailed = "TBDictionaryUpdateFailed";
            
            public const string TBDictionaryWrongLabelFClassDefinition = "TBDictionaryWrongLabelFClassDefinition";
            
            public const string TBDictionaryWrongModelFClassID = "TBDictionaryWrongModelFClassID";
            
            public const string TBDictionaryWrongParentFClassID = "TBDictionaryWrongParentFClassID";
            
            public const string TBDictionaryWrongTableDoesNotExistValue = "TBDictionaryWrongTableDoesNotExistValue";
            
            public const string TBDictionaryWrongTopicID = "TBDictionaryWrongTopicID";
            
            /// <summary>
            /// The constants for TBLabelDef_Title and TBLabelDefs_Description are distinct strings,
            /// so a lookup that uses one never returns the other's text.
            /// </summary>
            public const string TBLabelDef_Title = "TBLabelDef_Title";
            
            public const string TBLabelDefs_Description = "TBLabelDefs_Description";
            
            public const string TBLabelDefs_Issue_Label_scale_query_is_invalid = "TBLabelDefs_Issue_Label_scale_query_is_invalid";
            
            public const string TBLabelDefs_Issue_Label_text_query_is_invalid = "TBLabelDefs_Issue_Label_text_query_is_invalid";
            
            public const string TBLabelDefs_ProgressStatus = "TBLabelDefs_ProgressStatus";
            
            public const string TBRelationDescription = "TBRelationDescription";
            
            public const string TBRelationsChildColumnNotFound = "TBRelationsChildColumnNotFound";
            
            public const string TBRelationsChildTableOrViewNotFound = "TBRelationsChildTableOrViewNotFound";
            
            public const string TBRelationsEntryAlreadyExists = "TBRelationsEntryAlreadyExists";
            
            public const string TBRelationsParentColumnNotFound = "TBRelationsParentColumnNotFound";
            
            public const string TBRelationsParentTableOrViewNotFound = "TBRelationsParentTableOrViewNotFound";
            
            public const string TBRelationTitle = "TBRelationTitle";
            
            /// <summary>
            /// Adding a resource means adding three matching pieces: the entry in the resource
            /// file, a lookup property above and a constant here, all spelled the same.
            /// </summary>
            public const string TBUfidAddedFIDs = "TBUfidAddedFIDs";
            
            public const string TBUfidDescription = "TBUfidDescription";
            
            public const string TBUfidMissingFID = "TBUfidMissingFID";
            
            public const string TBUfidObsoleteFID = "TBUfidObsoleteFID";
            
            public const string TBUfidRemovedFIDs = "TBUfidRemovedFIDs";
            
            public const string TBUfidStatusAnalyzingMissing = "TBUfidStatusAnalyzingMissing";
            
            public const string TBUfidStatusAnalyzingObsolete = "TBUfidStatusAnalyzingObsolete";
            
            public const string TBUfidStatusFixingMissing = "TBUfidStatusFixingMissing";
            
            public const string TBUfidStatusFixingObsolete = "TBUfidStatusFixingObsolete";
            
            public const string TBUfidTitle = "TBUfidTitle";
            
            public const string TBUfidTotal = "TBUfidTotal";
            
            /// <summary>
            /// The constant Title holds only the key; the text for it comes from the Title property
            /// or from GetString called with this constant and the current culture.
            /// </summary>
            public const string Title = "Title";
            
            public const string TitleMenuItem = "TitleMenuItem";
            
            public const string UpdatedFeatureClassExtents = "UpdatedFeatureClassExtents";
            
            public const string UpdatedFeatureClassExtentsAndRecreatedIndex = "UpdatedFeatureClassExtentsAndRecreatedIndex";
            
            public const string UtilitiesDescription = "UtilitiesDescription";
            
            public const string UtilitiesStatusSearchingBadFcIdAttrValues = "UtilitiesStatusSearchingBadFcIdAttrValues";
            
            public const string UtilitiesStatusSearchingFeaturesWithoutAttributeFeature = "UtilitiesStatusSearchingFeaturesWithoutAttributeFeature";
            
            public const string UtilitiesTitle = "UtilitiesTitle";
            
            public const string ViewDefinitionColumnUnderlyingFC = "ViewDefinitionColumnUnderlyingFC";
            
            public const string ViewDefinitionColumnViewFC = "ViewDefinitionColumnViewFC";
            
            public const string ViewDefinitionDescription = "ViewDefinitionDescription";
            
            public const string ViewDefinitionFIDandGEOMdontMatch = "ViewDefinitionFIDandGEOMdontMatch";
            
            public const string ViewDefinitionSelectOnViewFailed = "ViewDefinitionSelectOnViewFailed";
            
            public const string ViewDefinitionStatusAnalyzing = "ViewDefinitionStatusAnalyzing";
            
            public const string ViewDefinitionTitle = "ViewDefinitionTitle";
            
            public const string ViewDefinitionUnderlyingFeatureClassIsAttributeFC = "ViewDefinitionUnderlyingFeatureClassIsAttributeFC";
            
            /// <summary>
            /// This is the final constant. Keeping this list in the same order as the properties
            /// lets a line-by-line comparison reveal a key that was added to one list but not the
            /// other.
            /// </summary>
            public const string ViewDefinitionUnderlyingFeatureClassNotFound = "ViewDefinitionUnderlyingFeatureClassNotFound";
        }
    }
}
