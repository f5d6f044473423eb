#pragma warning disable 1591

namespace Autodesk.Map.IM.DBMaintenance.Extension.Properties {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Autodesk.Map.IM.ResXFileCodeGenerator.IMSimpleResXFileCodeGenerator", "1.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        [JetBrains.Annotations.NotNull]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Autodesk.Map.IM.DBMaintenance.Extension.Properties.Resources", typeof(Resources).Assembly);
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
        [JetBrains.Annotations.CanBeNull]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        /// Looks up a localized string similar to A FID of class {0} in table {1} should be removed..
        /// </summary>
        [JetBrains.Annotations.NotNull]
        internal static string DataModelAttributeMissing {
            get {
                return ResourceManager.GetString("DataModelAttributeMissing", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Could not load Specialized DBMS Products dll due to: {0}.
        /// </summary>
        [JetBrains.Annotations.NotNull]
        internal static string DataModelCouldNotLoadAssembly {
            get {
                return ResourceManager.GetString("DataModelCouldNotLoadAssembly", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Could not load the DataModel genx file due to: {0}.
        /// </summary>
        [JetBrains.Annotations.NotNull]
        internal static string DataModelCouldNotLoadGenxFile {
            get {
                return ResourceManager.GetString("DataModelCouldNotLoadGenxFile", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Analyze table &apos;{0}&apos; against model &apos;{1}&apos;..
        /// </summary>
        [JetBrains.Annotations.NotNull]
        internal static string DataModelDescription {
            get {
                return ResourceManager.GetString("DataModelDescription", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to The DataModel {0}/{1}.genx file was updated based on the User specific genx..
        /// </summary>
        [JetBrains.Annotations.NotNull]
        internal static string DataModelDocumentUserGenxFile {
            get {
                return ResourceManager.GetString("DataModelDocumentUserGenxFile", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to The domain table &apos;{0}&apos; for attribute &apos;{1}&apos; in class &apos;{2}&apos; should have been renamed to &apos;{3}&apos;..
        /// </summary>
        [JetBrains.Annotations.NotNull]
        internal static string DataModelDomainTableMissing {
            get {
                return ResourceManager.GetString("DataModelDomainTableMissing", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Feature class ({0}) is missing..
        /// </summary>
        [JetBrains.Annotations.NotNull]
        internal static string DataModelFeatureClassMissing {
            get {
                return ResourceManager.GetString("DataModelFeatureClassMissing", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Feature Class &apos;{0}&apos; has been moved to Fabric &apos;{1}&apos;..
        /// </summary>
        [JetBrains.Annotations.NotNull]
        internal static string DataModelFeatureClassMoved {
            get {
                return ResourceManager.GetString("DataModelFeatureClassMoved", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Did not find the following expected plugins based on the update.xml file: {0}.
        /// </summary>
        [JetBrains.Annotations.NotNull]
        internal static string DataModelPlugInNotFound {
            get {
                return ResourceManager.GetString("DataModelPlugInNotFound", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Finding differences between the generated schema and the current database..
        /// </summary>
        [JetBrains.Annotations.NotNull]
        internal static string DataModelStatusFindDeleted {
            get {
                return ResourceManager.GetString("DataModelStatusFindDeleted", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Making diff..
        /// </summary>
        [JetBrains.Annotations.NotNull]
        internal static string DataModelStatusMakingDiff {
            get {
                return ResourceManager.GetString("DataModelStatusMakingDiff", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Parsing the user update file..
        /// </summary>
        [JetBrains.Annotations.NotNull]
        internal static string DataModelStatusParsingFile {
            get {
                return ResourceManager.GetString("DataModelStatusParsingFile", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Reverse Engineering the database to the schema..
        /// </summary>
        [JetBrains.Annotations.NotNull]
        internal static string DataModelStatusReverseEng {
            get {
                return ResourceManager.GetString("DataModelStatusReverseEng", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Table &apos;{0}&apos; is missing..
        /// </summary>
        [JetBrains.Annotations.NotNull]
        internal static string DataModelTableMissing {
            get {
                return ResourceManager.GetString("DataModelTableMissing", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to DataModel Schema Analysis.
        /// </summary>
        [JetBrains.Annotations.NotNull]
        internal static string DataModelTitle {
            get {
                return ResourceManager.GetString("DataModelTitle", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Spatial Dictionary {0} is missing..
        /// </summary>
        [JetBrains.Annotations.NotNull]
        internal static string DataModelTopicMissing {
            get {
                return ResourceManager.GetString("DataModelTopicMissing", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Error occurred while reading {0}..
        /// </summary>
        [JetBrains.Annotations.NotNull]
        internal static string ErrorReadingJobVersion {
            get {
                return ResourceManager.GetString("ErrorReadingJobVersion", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Error reading meta data for column {0}..
        /// </summary>
        [JetBrains.Annotations.NotNull]
        internal static string ErrorReadingMetaData {
            get {
                return ResourceManager.GetString("ErrorReadingMetaData", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to FID {0} is existing in job version table but is in different state {1} in feature class {2}. It should be in state {3}..
        /// </summary>
        [JetBrains.Annotations.NotNull]
        internal static string JobFCInDifferentState {
            get {
                return ResourceManager.GetString("JobFCInDifferentState", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to The following old versions for FID {0} are existing in job version table: {1}..
        /// </summary>
        [JetBrains.Annotations.NotNull]
        internal static string JobMultipleVersionsOfFeature {
            get {
                return ResourceManager.GetString("JobMultipleVersionsOfFeature", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to OldVersion {0} of tuple (Job ID: {1}, FID: {2}) in job version table has no corresponding tuple (FID: {2}, VERSION: {0}) in feature table..
        /// </summary>
        [JetBrains.Annotations.NotNull]
        internal static string JobOldVersionDoesntExist {
            get {
                return ResourceManager.GetString("JobOldVersionDoesntExist", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to OldVersion {0} of tuple (Job ID: {1}, FID: {2}) in job version table has another FID {3} in feature table..
        /// </summary>
        [JetBrains.Annotations.NotNull]
        internal static string JobOldVersionHasAnotherFID {
            get {
                return ResourceManager.GetString("JobOldVersionHasAnotherFID", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to OldVersion {0} of tuple (Job ID: {0}, FID: {2}) in job version table is not with state 3..
        /// </summary>
        [JetBrains.Annotations.NotNull]
        internal static string JobOldVersionWithWrongState {
            get {
                return ResourceManager.GetString("JobOldVersionWithWrongState", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to The tool detects problems concerning the job version table of the FDO SQL Server provider. If there are some, then their description will be shown and also what malfunctions these problems would cause without a cleanup. Additionally, the option, regarding which a correction of the item is possible quite straightforwardly, will be displayed..
        /// </summary>
        [JetBrains.Annotations.NotNull]
        internal static string JobsDescription {
            get {
                return ResourceManager.GetString("JobsDescription", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Column {0} should be &lt;= table JobVersion. Column {1} should be &lt; table JobOldVersion.
        /// </summary>
        [JetBrains.Annotations.NotNull]
        internal static string JobsResultColumnDescription {
            get {
                return ResourceManager.GetString("JobsResultColumnDescription", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Analyzing Feature Class States for FID {0}....
        /// </summary>
        [JetBrains.Annotations.NotNull]
        internal static string JobsStatusAnalyzingFeatureClassState {
            get {
                return ResourceManager.GetString("JobsStatusAnalyzingFeatureClassState", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Analyzing JobOldVersion for Job ID {0} and FID {1}....
        /// </summary>
        [JetBrains.Annotations.NotNull]
        internal static string JobsStatusAnalyzingJobOldVersion {
            get {
                return ResourceManager.GetString("JobsStatusAnalyzingJobOldVersion", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Analyzing JobOldVersion FID for Job ID {0} and FID {1}....
        /// </summary>
        [JetBrains.Annotations.NotNull]
        internal static string JobsStatusAnalyzingJobOldVersionFID {
            get {
                return ResourceManager.GetString("JobsStatusAnalyzingJobOldVersionFID", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Analyzing JobOldVersion State for Job ID {0} and FID {1}....
        /// </summary>
        [JetBrains.Annotations.NotNull]
        internal static string JobsStatusAnalyzingJobOldVersionState {
            get {
                return ResourceManager.GetString("JobsStatusAnalyzingJobOldVersionState", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Analyzing Versions of Feature for Job ID {0} and FID {1}....
        /// </summary>
        [JetBrains.Annotations.NotNull]
        internal static string JobsStatusAnalyzingVersionsOfFeaturePerJob {
            get {
                return ResourceManager.GetString("JobsStatusAnalyzingVersionsOfFeaturePerJob", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Analyzing if JobOldVersion {0} is lower than job &lt;{1}&gt;.
        /// </summary>
        [JetBrains.Annotations.NotNull]
        internal static string JobStatusAnalyzingCompareJobVersionOldVersion {
            get {
                return ResourceManager.GetString("JobStatusAnalyzingCompareJobVersionOldVersion", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Analyzing Job Version &lt;{0}&gt; not existing in table TB_JOB_VERSION.
        /// </summary>
        [JetBrains.Annotations.NotNull]
        internal static string JobStatusAnalzyingNonExistingJobVersion {
            get {
                return ResourceManager.GetString("JobStatusAnalzyingNonExistingJobVersion", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Job and Version Related Issues.
        /// </summary>
        [JetBrains.Annotations.NotNull]
        internal static string JobsTitle {
            get {
                return ResourceManager.GetString("JobsTitle", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to JOB_VERSION attribute&apos;s max value in TB_JOB_VERSION table..
        /// </summary>
        [JetBrains.Annotations.NotNull]
        internal static string JobVersionCurrValue {
            get {
                return ResourceManager.GetString("JobVersionCurrValue", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to This check verifies if JOB_VERSION attribute usage reaches {0} of total possible values..
        /// </summary>
        [JetBrains.Annotations.NotNull]
        internal static string JobVersionDescription {
            get {
                return ResourceManager.GetString("JobVersionDescription", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to OldVersion {3} of FID {1} is equal to the greatest version {4} of this feature: JobID {0} (FID {2}) .
        /// </summary>
        [JetBrains.Annotations.NotNull]
        internal static string JobVersionEqualsJobOldVersion {
            get {
                return ResourceManager.GetString("JobVersionEqualsJobOldVersion", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to JOB_VERSION attribute&apos;s max value.
        /// </summary>
        [JetBrains.Annotations.NotNull]
        internal static string JobVersionMaxValue {
            get {
                return ResourceManager.GetString("JobVersionMaxValue", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to jobVersion {0} of FID {1} in job version table has no corresponding version in feature table (required for job model)..
        /// </summary>
        [JetBrains.Annotations.NotNull]
        internal static string JobVersionMissingInFC {
            get {
                return ResourceManager.GetString("JobVersionMissingInFC", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to {&quot;JobID: {0} | FID: {1} | Job Version #{2}\n&quot;}.
        /// </summary>
        [JetBrains.Annotations.NotNull]
        internal static string JobVersionRepresentation {
            get {
                return ResourceManager.GetString("JobVersionRepresentation", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to {&quot;This is beginning to reach max value of {0} !\n&quot;}.
        /// </summary>
        [JetBrains.Annotations.NotNull]
        internal static string JobVersionThreshold {
            get {
                return ResourceManager.GetString("JobVersionThreshold", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to JOB_VERSION Max Values.
        /// </summary>
        [JetBrains.Annotations.NotNull]
        internal static string JobVersionTitle {
            get {
                return ResourceManager.GetString("JobVersionTitle", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to jobVersion {2} of FID {1} without Job (referential integrity not checked)..
        /// </summary>
        [JetBrains.Annotations.NotNull]
        internal static string JobVersionWithoutJob {
            get {
                return ResourceManager.GetString("JobVersionWithoutJob", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Read Max value.
        /// </summary>
        [JetBrains.Annotations.NotNull]
        internal static string ReadMaxValue {
            get {
                return ResourceManager.GetString("ReadMaxValue", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Reading {0} Size.
        /// </summary>
        [JetBrains.Annotations.NotNull]
        internal static string ReadSizeFromDB {
            get {
                return ResourceManager.GetString("ReadSizeFromDB", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Feature Class.
        /// </summary>
        [JetBrains.Annotations.NotNull]
        internal static string ResultColumnFC {
            get {
                return ResourceManager.GetString("ResultColumnFC", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to FID.
        /// </summary>
        [JetBrains.Annotations.NotNull]
        internal static string ResultColumnFID {
            get {
                return ResourceManager.GetString("ResultColumnFID", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Job ID.
        /// </summary>
        [JetBrains.Annotations.NotNull]
        internal static string ResultColumnJobID {
            get {
                return ResourceManager.GetString("ResultColumnJobID", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Job Old Version.
        /// </summary>
        [JetBrains.Annotations.NotNull]
        internal static string ResultColumnJobOldVersion {
            get {
                return ResourceManager.GetString("ResultColumnJobOldVersion", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Job Version.
        /// </summary>
        [JetBrains.Annotations.NotNull]
        internal static string ResultColumnJobVersion {
            get {
                return ResourceManager.GetString("ResultColumnJobVersion", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to name.
        /// </summary>
        [JetBrains.Annotations.NotNull]
        internal static string ResultColumnObjectName {
            get {
                return ResourceManager.GetString("ResultColumnObjectName", resourceCulture);
            }
        }

        public static class KeyNames {
            public const string DataModelAttributeMissing = "DataModelAttributeMissing";
            public const string DataModelCouldNotLoadAssembly = "DataModelCouldNotLoadAssembly";
            public const string DataModelCouldNotLoadGenxFile = "DataModelCouldNotLoadGenxFile";
            public const string DataModelDescription = "DataModelDescription";
            public const string DataModelDocumentUserGenxFile = "DataModelDocumentUserGenxFile";
            public const string DataModelDomainTableMissing = "DataModelDomainTableMissing";
            public const string DataModelFeatureClassMissing = "DataModelFeatureClassMissing";
            public const string DataModelFeatureClassMoved = "DataModelFeatureClassMoved";
            public const string DataModelPlugInNotFound = "DataModelPlugInNotFound";
            public const string DataModelStatusFindDeleted = "DataModelStatusFindDeleted";
            public const string DataModelStatusMakingDiff = "DataModelStatusMakingDiff";
            public const string DataModelStatusParsingFile = "DataModelStatusParsingFile";
            public const string DataModelStatusReverseEng = "DataModelStatusReverseEng";
            public const string DataModelTableMissing = "DataModelTableMissing";
            public const string DataModelTitle = "DataModelTitle";
            public const string DataModelTopicMissing = "DataModelTopicMissing";
            public const string ErrorReadingJobVersion = "ErrorReadingJobVersion";
            public const string ErrorReadingMetaData = "ErrorReadingMetaData";
            public const string JobFCInDifferentState = "JobFCInDifferentState";
            public const string JobMultipleVersionsOfFeature = "JobMultipleVersionsOfFeature";
            public const string JobOldVersionDoesntExist = "JobOldVersionDoesntExist";
            public const string JobOldVersionHasAnotherFID = "JobOldVersionHasAnotherFID";
            public const string JobOldVersionWithWrongState = "JobOldVersionWithWrongState";
            public const string JobsDescription = "JobsDescription";
            public const string JobsResultColumnDescription = "JobsResultColumnDescription";
            public const string JobsStatusAnalyzingFeatureClassState = "JobsStatusAnalyzingFeatureClassState";
            public const string JobsStatusAnalyzingJobOldVersion = "JobsStatusAnalyzingJobOldVersion";
            public const string JobsStatusAnalyzingJobOldVersionFID = "JobsStatusAnalyzingJobOldVersionFID";
            public const string JobsStatusAnalyzingJobOldVersionState = "JobsStatusAnalyzingJobOldVersionState";
            public const string JobsStatusAnalyzingVersionsOfFeaturePerJob = "JobsStatusAnalyzingVersionsOfFeaturePerJob";
            public const string JobStatusAnalyzingCompareJobVersionOldVersion = "JobStatusAnalyzingCompareJobVersionOldVersion";
            public const string JobStatusAnalzyingNonExistingJobVersion = "JobStatusAnalzyingNonExistingJobVersion";
            public const string JobsTitle = "JobsTitle";
            public const string JobVersionCurrValue = "JobVersionCurrValue";
            public const string JobVersionDescription = "JobVersionDescription";
            public const string JobVersionEqualsJobOldVersion = "JobVersionEqualsJobOldVersion";
            public const string JobVersionMaxValue = "JobVersionMaxValue";
            public const string JobVersionMissingInFC = "JobVersionMissingInFC";
            public const string JobVersionRepresentation = "JobVersionRepresentation";
            public const string JobVersionThreshold = "JobVersionThreshold";
            public const string JobVersionTitle = "JobVersionTitle";
            public const string JobVersionWithoutJob = "JobVersionWithoutJob";
            public const string ReadMaxValue = "ReadMaxValue";
            public const string ReadSizeFromDB = "ReadSizeFromDB";
            public const string ResultColumnFC = "ResultColumnFC";
            public const string ResultColumnFID = "ResultColumnFID";
            public const string ResultColumnJobID = "ResultColumnJobID";
            public const string ResultColumnJobOldVersion = "ResultColumnJobOldVersion";
            public const string ResultColumnJobVersion = "ResultColumnJobVersion";
            public const string ResultColumnObjectName = "ResultColumnObjectName";
        }
    }
}
#pragma warning restore 1591
