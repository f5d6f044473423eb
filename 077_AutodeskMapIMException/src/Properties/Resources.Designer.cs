namespace Autodesk.Map.IM.Exception.Properties
{
    using System;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((resourceMan == null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Autodesk.Map.IM.Exception.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }
        
        internal static string AccountLocked {
            get {
                return ResourceManager.GetString("AccountLocked", resourceCulture);
            }
        }

        internal static string AdditionalDatabaseExceptionText {
            get {
                return ResourceManager.GetString("AdditionalDatabaseExceptionText", resourceCulture);
            }
        }

        internal static string AnOperationInABackgroundWorkerProcessHasBeenStopped {
            get {
                return ResourceManager.GetString("AnOperationInABackgroundWorkerProcessHasBeenStopped", resourceCulture);
            }
        }

        internal static string ApplicationModulesDataModelUpdateFailed {
            get {
                return ResourceManager.GetString("ApplicationModulesDataModelUpdateFailed", resourceCulture);
            }
        }

        internal static string BackgroundThreadException {
            get {
                return ResourceManager.GetString("BackgroundThreadException", resourceCulture);
            }
        }

        internal static string BulkStatementFailed {
            get {
                return ResourceManager.GetString("BulkStatementFailed", resourceCulture);
            }
        }

        internal static string CallNotGenuineExceptionMessage {
            get {
                return ResourceManager.GetString("CallNotGenuineExceptionMessage", resourceCulture);
            }
        }

        internal static string CannotDecreaseColumnLength {
            get {
                return ResourceManager.GetString("CannotDecreaseColumnLength", resourceCulture);
            }
        }

        internal static string CannotModifyColumnNotNullBecauseAlreadyDefined {
            get {
                return ResourceManager.GetString("CannotModifyColumnNotNullBecauseAlreadyDefined", resourceCulture);
            }
        }

        internal static string CannotModifyColumnNullBecauseAlreadyDefined {
            get {
                return ResourceManager.GetString("CannotModifyColumnNullBecauseAlreadyDefined", resourceCulture);
            }
        }

        internal static string ConnectionLost {
            get {
                return ResourceManager.GetString("ConnectionLost", resourceCulture);
            }
        }

        internal static string CstrctArgumentException {
            get {
                return ResourceManager.GetString("CstrctArgumentException", resourceCulture);
            }
        }

        internal static string CstrctChildFeatureUndefined {
            get {
                return ResourceManager.GetString("CstrctChildFeatureUndefined", resourceCulture);
            }
        }

        internal static string CstrctErrorWithCoordinateOfPoint {
            get {
                return ResourceManager.GetString("CstrctErrorWithCoordinateOfPoint", resourceCulture);
            }
        }

        internal static string CstrctErrorWithOffset {
            get {
                return ResourceManager.GetString("CstrctErrorWithOffset", resourceCulture);
            }
        }

        internal static string CstrctErrorWithRadius {
            get {
                return ResourceManager.GetString("CstrctErrorWithRadius", resourceCulture);
            }
        }

        internal static string CstrctErrorWithTangent {
            get {
                return ResourceManager.GetString("CstrctErrorWithTangent", resourceCulture);
            }
        }

        internal static string CstrctFormatException {
            get {
                return ResourceManager.GetString("CstrctFormatException", resourceCulture);
            }
        }

        internal static string CstrctIdenticalArcs {
            get {
                return ResourceManager.GetString("CstrctIdenticalArcs", resourceCulture);
            }
        }

        internal static string CstrctInfiniteNumber {
            get {
                return ResourceManager.GetString("CstrctInfiniteNumber", resourceCulture);
            }
        }

        internal static string CstrctInfinitePoint {
            get {
                return ResourceManager.GetString("CstrctInfinitePoint", resourceCulture);
            }
        }

        internal static string CstrctInsertFeatureFailed {
            get {
                return ResourceManager.GetString("CstrctInsertFeatureFailed", resourceCulture);
            }
        }

        internal static string CstrctNotEnoughInformation {
            get {
                return ResourceManager.GetString("CstrctNotEnoughInformation", resourceCulture);
            }
        }

        internal static string CstrctOverflowException {
            get {
                return ResourceManager.GetString("CstrctOverflowException", resourceCulture);
            }
        }

        internal static string CstrctUndefinedNumber {
            get {
                return ResourceManager.GetString("CstrctUndefinedNumber", resourceCulture);
            }
        }

        internal static string CstrctUndefinedPoint {
            get {
                return ResourceManager.GetString("CstrctUndefinedPoint", resourceCulture);
            }
        }

        internal static string CstrctXMLValidationError {
            get {
                return ResourceManager.GetString("CstrctXMLValidationError", resourceCulture);
            }
        }

        internal static string CurrentlyOpenWorkspaceCanNotBeDropped {
            get {
                return ResourceManager.GetString("CurrentlyOpenWorkspaceCanNotBeDropped", resourceCulture);
            }
        }

        internal static string DatabaseHasBeenShutDown {
            get {
                return ResourceManager.GetString("DatabaseHasBeenShutDown", resourceCulture);
            }
        }

        internal static string DatabaseIsReadOnly {
            get {
                return ResourceManager.GetString("DatabaseIsReadOnly", resourceCulture);
            }
        }

        internal static string DatabaseOutOfMemoryDetails {
            get {
                return ResourceManager.GetString("DatabaseOutOfMemoryDetails", resourceCulture);
            }
        }

        internal static string DatabasetableDoesAlreadyExist {
            get {
                return ResourceManager.GetString("DatabasetableDoesAlreadyExist", resourceCulture);
            }
        }

        internal static string DataIsReadOnly {
            get {
                return ResourceManager.GetString("DataIsReadOnly", resourceCulture);
            }
        }

        internal static string DocumentAlreadyExists {
            get {
                return ResourceManager.GetString("DocumentAlreadyExists", resourceCulture);
            }
        }

        internal static string DocumentAlreadyInWorkspace {
            get {
                return ResourceManager.GetString("DocumentAlreadyInWorkspace", resourceCulture);
            }
        }

        internal static string DocumentAtLeastOneDocumentView {
            get {
                return ResourceManager.GetString("DocumentAtLeastOneDocumentView", resourceCulture);
            }
        }

        internal static string DocumentExplorerStatementNotComplete {
            get {
                return ResourceManager.GetString("DocumentExplorerStatementNotComplete", resourceCulture);
            }
        }

        internal static string DocumentViewAlreadyExistsImport {
            get {
                return ResourceManager.GetString("DocumentViewAlreadyExistsImport", resourceCulture);
            }
        }

        internal static string DocumentViewExists {
            get {
                return ResourceManager.GetString("DocumentViewExists", resourceCulture);
            }
        }

        internal static string DocumentViewHasNoDocumentID {
            get {
                return ResourceManager.GetString("DocumentViewHasNoDocumentID", resourceCulture);
            }
        }

        internal static string DocumentViewWasNotFound {
            get {
                return ResourceManager.GetString("DocumentViewWasNotFound", resourceCulture);
            }
        }

        internal static string DocumentWasNotFound {
            get {
                return ResourceManager.GetString("DocumentWasNotFound", resourceCulture);
            }
        }

        internal static string DomainEntryNotFound {
            get {
                return ResourceManager.GetString("DomainEntryNotFound", resourceCulture);
            }
        }

        internal static string EndOfFileOnCommunicationChannel {
            get {
                return ResourceManager.GetString("EndOfFileOnCommunicationChannel", resourceCulture);
            }
        }

        internal static string ErrorWithConnection {
            get {
                return ResourceManager.GetString("ErrorWithConnection", resourceCulture);
            }
        }

        internal static string ExceededMaximumConnectTime {
            get {
                return ResourceManager.GetString("ExceededMaximumConnectTime", resourceCulture);
            }
        }

        internal static string ExceededMaximumIdleTime {
            get {
                return ResourceManager.GetString("ExceededMaximumIdleTime", resourceCulture);
            }
        }

        internal static string ExceptionTextInvalidViewDefinition {
            get {
                return ResourceManager.GetString("ExceptionTextInvalidViewDefinition", resourceCulture);
            }
        }

        internal static string ExplorerCategoryIDAlreadyExists {
            get {
                return ResourceManager.GetString("ExplorerCategoryIDAlreadyExists", resourceCulture);
            }
        }

        internal static string ExplorerCategoryNotFound {
            get {
                return ResourceManager.GetString("ExplorerCategoryNotFound", resourceCulture);
            }
        }

        internal static string ExplorerCatTypeNotFound {
            get {
                return ResourceManager.GetString("ExplorerCatTypeNotFound", resourceCulture);
            }
        }

        internal static string ExplorerDefinitionIDAlreadyExists {
            get {
                return ResourceManager.GetString("ExplorerDefinitionIDAlreadyExists", resourceCulture);
            }
        }

        internal static string ExplorerDefinitionNotFound {
            get {
                return ResourceManager.GetString("ExplorerDefinitionNotFound", resourceCulture);
            }
        }

        internal static string ExplorerDefStmtNotFound {
            get {
                return ResourceManager.GetString("ExplorerDefStmtNotFound", resourceCulture);
            }
        }

        internal static string ExplorerGroupDefNotFound {
            get {
                return ResourceManager.GetString("ExplorerGroupDefNotFound", resourceCulture);
            }
        }

        internal static string ExplorerGroupNotFound {
            get {
                return ResourceManager.GetString("ExplorerGroupNotFound", resourceCulture);
            }
        }

        internal static string ExplorerNewChildCategoryAlreadyParent {
            get {
                return ResourceManager.GetString("ExplorerNewChildCategoryAlreadyParent", resourceCulture);
            }
        }

        internal static string ExplorerNewChildStatementAlreadyParent {
            get {
                return ResourceManager.GetString("ExplorerNewChildStatementAlreadyParent", resourceCulture);
            }
        }

        internal static string ExplorerNodeTypeIDAlreadyExists {
            get {
                return ResourceManager.GetString("ExplorerNodeTypeIDAlreadyExists", resourceCulture);
            }
        }

        internal static string ExplorerNodeTypeNotFound {
            get {
                return ResourceManager.GetString("ExplorerNodeTypeNotFound", resourceCulture);
            }
        }

        internal static string ExplorerNotRegisteredNodeType {
            get {
                return ResourceManager.GetString("ExplorerNotRegisteredNodeType", resourceCulture);
            }
        }

        internal static string ExplorerStatementIDAlreadyExists {
            get {
                return ResourceManager.GetString("ExplorerStatementIDAlreadyExists", resourceCulture);
            }
        }

        internal static string ExplorerStatementNotFound {
            get {
                return ResourceManager.GetString("ExplorerStatementNotFound", resourceCulture);
            }
        }

        internal static string ExplorerStmtRecursiveError {
            get {
                return ResourceManager.GetString("ExplorerStmtRecursiveError", resourceCulture);
            }
        }

        internal static string ExplorerStmtStmtNotFound {
            get {
                return ResourceManager.GetString("ExplorerStmtStmtNotFound", resourceCulture);
            }
        }

        internal static string ExplorerStmtTypeNotFound {
            get {
                return ResourceManager.GetString("ExplorerStmtTypeNotFound", resourceCulture);
            }
        }

        internal static string ExploreStatementRecursive {
            get {
                return ResourceManager.GetString("ExploreStatementRecursive", resourceCulture);
            }
        }

        internal static string FeatureClassInJob {
            get {
                return ResourceManager.GetString("FeatureClassInJob", resourceCulture);
            }
        }

        internal static string FeatureClassInJobType {
            get {
                return ResourceManager.GetString("FeatureClassInJobType", resourceCulture);
            }
        }

        internal static string FeatureClassInTopology {
            get {
                return ResourceManager.GetString("FeatureClassInTopology", resourceCulture);
            }
        }

        internal static string FeatureClassNotFound {
            get {
                return ResourceManager.GetString("FeatureClassNotFound", resourceCulture);
            }
        }

        internal static string FeatureClassNotInJob {
            get {
                return ResourceManager.GetString("FeatureClassNotInJob", resourceCulture);
            }
        }

        internal static string FeatureClassNotModifiableInJob {
            get {
                return ResourceManager.GetString("FeatureClassNotModifiableInJob", resourceCulture);
            }
        }

        internal static string FeatureClassNotRasterFeatureClass {
            get {
                return ResourceManager.GetString("FeatureClassNotRasterFeatureClass", resourceCulture);
            }
        }

        internal static string FeatureLockedExceptionText {
            get {
                return ResourceManager.GetString("FeatureLockedExceptionText", resourceCulture);
            }
        }

        internal static string FeatureNotFound {
            get {
                return ResourceManager.GetString("FeatureNotFound", resourceCulture);
            }
        }

        internal static string FeatureOutsideJobPerimeter {
            get {
                return ResourceManager.GetString("FeatureOutsideJobPerimeter", resourceCulture);
            }
        }

        internal static string FeatureRuleNotApplicableToFClass {
            get {
                return ResourceManager.GetString("FeatureRuleNotApplicableToFClass", resourceCulture);
            }
        }

        internal static string FileNameNotAllowed {
            get {
                return ResourceManager.GetString("FileNameNotAllowed", resourceCulture);
            }
        }

        internal static string FileNotFound {
            get {
                return ResourceManager.GetString("FileNotFound", resourceCulture);
            }
        }

        internal static string GraphicIntegrityViolated {
            get {
                return ResourceManager.GetString("GraphicIntegrityViolated", resourceCulture);
            }
        }

        internal static string GraphicInvalidVertexToBeRemoved {
            get {
                return ResourceManager.GetString("GraphicInvalidVertexToBeRemoved", resourceCulture);
            }
        }

        internal static string GraphicPolygonCrossesItself {
            get {
                return ResourceManager.GetString("GraphicPolygonCrossesItself", resourceCulture);
            }
        }

        internal static string GraphicPolygonNotClosed {
            get {
                return ResourceManager.GetString("GraphicPolygonNotClosed", resourceCulture);
            }
        }

        internal static string GraphicTooFewVerticesInLS {
            get {
                return ResourceManager.GetString("GraphicTooFewVerticesInLS", resourceCulture);
            }
        }

        internal static string HistoricalViewReadOnly {
            get {
                return ResourceManager.GetString("HistoricalViewReadOnly", resourceCulture);
            }
        }

        internal static string IllegalAttributeName {
            get {
                return ResourceManager.GetString("IllegalAttributeName", resourceCulture);
            }
        }

        internal static string IllegalDomainTableName {
            get {
                return ResourceManager.GetString("IllegalDomainTableName", resourceCulture);
            }
        }

        internal static string IllegalFeatureClassDefinition {
            get {
                return ResourceManager.GetString("IllegalFeatureClassDefinition", resourceCulture);
            }
        }

        internal static string IllegalFeatureClassName {
            get {
                return ResourceManager.GetString("IllegalFeatureClassName", resourceCulture);
            }
        }

        internal static string IllegalFID {
            get {
                return ResourceManager.GetString("IllegalFID", resourceCulture);
            }
        }

        internal static string IllegalGuid {
            get {
                return ResourceManager.GetString("IllegalGuid", resourceCulture);
            }
        }

        internal static string IllegalInfoValue {
            get {
                return ResourceManager.GetString("IllegalInfoValue", resourceCulture);
            }
        }

        internal static string IllegalLabelDefinition {
            get {
                return ResourceManager.GetString("IllegalLabelDefinition", resourceCulture);
            }
        }

        internal static string IllegalLineStringGeometry {
            get {
                return ResourceManager.GetString("IllegalLineStringGeometry", resourceCulture);
            }
        }

        internal static string IllegalNumberOfDimensions {
            get {
                return ResourceManager.GetString("IllegalNumberOfDimensions", resourceCulture);
            }
        }

        internal static string IllegalPointGeometry {
            get {
                return ResourceManager.GetString("IllegalPointGeometry", resourceCulture);
            }
        }

        internal static string IllegalRelationDefinition {
            get {
                return ResourceManager.GetString("IllegalRelationDefinition", resourceCulture);
            }
        }

        internal static string IllegalTableName {
            get {
                return ResourceManager.GetString("IllegalTableName", resourceCulture);
            }
        }

        internal static string IllegalTopicName {
            get {
                return ResourceManager.GetString("IllegalTopicName", resourceCulture);
            }
        }

        internal static string IllegalUserName {
            get {
                return ResourceManager.GetString("IllegalUserName", resourceCulture);
            }
        }

        internal static string IllegalWorkspaceDefinition {
            get {
                return ResourceManager.GetString("IllegalWorkspaceDefinition", resourceCulture);
            }
        }

        internal static string IndexInUnusableState {
            get {
                return ResourceManager.GetString("IndexInUnusableState", resourceCulture);
            }
        }

        internal static string InitFailedSeeLogFiles {
            get {
                return ResourceManager.GetString("InitFailedSeeLogFiles", resourceCulture);
            }
        }

        internal static string InnerRingMustLieInside {
            get {
                return ResourceManager.GetString("InnerRingMustLieInside", resourceCulture);
            }
        }

        internal static string InsufficientPrivilegesOnDatabase {
            get {
                return ResourceManager.GetString("InsufficientPrivilegesOnDatabase", resourceCulture);
            }
        }

        internal static string InvalidDatabase {
            get {
                return ResourceManager.GetString("InvalidDatabase", resourceCulture);
            }
        }

        internal static string InvalidUsername {
            get {
                return ResourceManager.GetString("InvalidUsername", resourceCulture);
            }
        }

        internal static string InvalidUsernamePassword {
            get {
                return ResourceManager.GetString("InvalidUsernamePassword", resourceCulture);
            }
        }

        internal static string IOErrorWritingBlockToFileExceptionText {
            get {
                return ResourceManager.GetString("IOErrorWritingBlockToFileExceptionText", resourceCulture);
            }
        }

        internal static string JobDataNotFound {
            get {
                return ResourceManager.GetString("JobDataNotFound", resourceCulture);
            }
        }

        internal static string JobErrorConflictOnMergeForward {
            get {
                return ResourceManager.GetString("JobErrorConflictOnMergeForward", resourceCulture);
            }
        }

        internal static string JobErrorInSetState {
            get {
                return ResourceManager.GetString("JobErrorInSetState", resourceCulture);
            }
        }

        internal static string JobFCVersionDisabledNonSystemSelectedJob {
            get {
                return ResourceManager.GetString("JobFCVersionDisabledNonSystemSelectedJob", resourceCulture);
            }
        }

        internal static string JobFeatureClassDisableNotPossible {
            get {
                return ResourceManager.GetString("JobFeatureClassDisableNotPossible", resourceCulture);
            }
        }

        internal static string JobFeatureClassNotInSelectedJob {
            get {
                return ResourceManager.GetString("JobFeatureClassNotInSelectedJob", resourceCulture);
            }
        }

        internal static string JobFeatureClassNotJobEnabled {
            get {
                return ResourceManager.GetString("JobFeatureClassNotJobEnabled", resourceCulture);
            }
        }

        internal static string JobFeatureClassStateNotOpen {
            get {
                return ResourceManager.GetString("JobFeatureClassStateNotOpen", resourceCulture);
            }
        }

        internal static string JobHirachicalViewNoDataFoundForPointInTime {
            get {
                return ResourceManager.GetString("JobHirachicalViewNoDataFoundForPointInTime", resourceCulture);
            }
        }

        internal static string JobIDMustExist {
            get {
                return ResourceManager.GetString("JobIDMustExist", resourceCulture);
            }
        }

        internal static string JobIsLocked {
            get {
                return ResourceManager.GetString("JobIsLocked", resourceCulture);
            }
        }

        internal static string JobNotOnlyOneInitialState {
            get {
                return ResourceManager.GetString("JobNotOnlyOneInitialState", resourceCulture);
            }
        }

        internal static string JobNoTransitionBetweenStatesFound {
            get {
                return ResourceManager.GetString("JobNoTransitionBetweenStatesFound", resourceCulture);
            }
        }

        internal static string JobReadOnly {
            get {
                return ResourceManager.GetString("JobReadOnly", resourceCulture);
            }
        }

        internal static string JobTypeCantBeDeleted {
            get {
                return ResourceManager.GetString("JobTypeCantBeDeleted", resourceCulture);
            }
        }

        internal static string JobTypeNotFound {
            get {
                return ResourceManager.GetString("JobTypeNotFound", resourceCulture);
            }
        }

        internal static string JobWrongJobTransitionConfiguration {
            get {
                return ResourceManager.GetString("JobWrongJobTransitionConfiguration", resourceCulture);
            }
        }

        internal static string LabelDefDoesNotBelongToLabel {
            get {
                return ResourceManager.GetString("LabelDefDoesNotBelongToLabel", resourceCulture);
            }
        }

        internal static string LabelFCMustHaveValidParentFC {
            get {
                return ResourceManager.GetString("LabelFCMustHaveValidParentFC", resourceCulture);
            }
        }

        internal static string LicenseAdlmInitializedFailed {
            get {
                return ResourceManager.GetString("LicenseAdlmInitializedFailed", resourceCulture);
            }
        }

        internal static string LicenseCheckinFailed {
            get {
                return ResourceManager.GetString("LicenseCheckinFailed", resourceCulture);
            }
        }

        internal static string LicenseCheckoutFailed {
            get {
                return ResourceManager.GetString("LicenseCheckoutFailed", resourceCulture);
            }
        }

        internal static string LicenseReadRegistryFailed {
            get {
                return ResourceManager.GetString("LicenseReadRegistryFailed", resourceCulture);
            }
        }

        internal static string LicenseWriteRegistryFailed {
            get {
                return ResourceManager.GetString("LicenseWriteRegistryFailed", resourceCulture);
            }
        }

        internal static string MathBudgeNull {
            get {
                return ResourceManager.GetString("MathBudgeNull", resourceCulture);
            }
        }

        internal static string MathBudgeTooBigOrToSmall {
            get {
                return ResourceManager.GetString("MathBudgeTooBigOrToSmall", resourceCulture);
            }
        }

        internal static string MathDistanceFromStartAndEndPointToCenterDifferent {
            get {
                return ResourceManager.GetString("MathDistanceFromStartAndEndPointToCenterDifferent", resourceCulture);
            }
        }

        internal static string MathDivisionByZero {
            get {
                return ResourceManager.GetString("MathDivisionByZero", resourceCulture);
            }
        }

        internal static string MathIdenticalPoints {
            get {
                return ResourceManager.GetString("MathIdenticalPoints", resourceCulture);
            }
        }

        internal static string MathIdenticalPointsArc {
            get {
                return ResourceManager.GetString("MathIdenticalPointsArc", resourceCulture);
            }
        }

        internal static string MathIdenticalPointsStraightLine {
            get {
                return ResourceManager.GetString("MathIdenticalPointsStraightLine", resourceCulture);
            }
        }

        internal static string MathInappropriateArcs {
            get {
                return ResourceManager.GetString("MathInappropriateArcs", resourceCulture);
            }
        }

        internal static string MathIncompatibleDimensions {
            get {
                return ResourceManager.GetString("MathIncompatibleDimensions", resourceCulture);
            }
        }

        internal static string MathIndexOutOfRangeException {
            get {
                return ResourceManager.GetString("MathIndexOutOfRangeException", resourceCulture);
            }
        }

        internal static string MathInfiniteNumber {
            get {
                return ResourceManager.GetString("MathInfiniteNumber", resourceCulture);
            }
        }

        internal static string MathMatrixNotSymmetric {
            get {
                return ResourceManager.GetString("MathMatrixNotSymmetric", resourceCulture);
            }
        }

        internal static string MathMatrixSingular {
            get {
                return ResourceManager.GetString("MathMatrixSingular", resourceCulture);
            }
        }

        internal static string MathMethodNotImplemented {
            get {
                return ResourceManager.GetString("MathMethodNotImplemented", resourceCulture);
            }
        }

        internal static string MathNegativeTolerance {
            get {
                return ResourceManager.GetString("MathNegativeTolerance", resourceCulture);
            }
        }

        internal static string MathNullParameter {
            get {
                return ResourceManager.GetString("MathNullParameter", resourceCulture);
            }
        }

        internal static string MathNullVector {
            get {
                return ResourceManager.GetString("MathNullVector", resourceCulture);
            }
        }

        internal static string MathOverflowException {
            get {
                return ResourceManager.GetString("MathOverflowException", resourceCulture);
            }
        }

        internal static string MathPointsOnALine {
            get {
                return ResourceManager.GetString("MathPointsOnALine", resourceCulture);
            }
        }

        internal static string MathRadiusNull {
            get {
                return ResourceManager.GetString("MathRadiusNull", resourceCulture);
            }
        }

        internal static string MathRadiusTooSmall {
            get {
                return ResourceManager.GetString("MathRadiusTooSmall", resourceCulture);
            }
        }

        internal static string MathSigmaMultipleOf2Pi {
            get {
                return ResourceManager.GetString("MathSigmaMultipleOf2Pi", resourceCulture);
            }
        }

        internal static string MathSigmaNull {
            get {
                return ResourceManager.GetString("MathSigmaNull", resourceCulture);
            }
        }

        internal static string MathUndefinedCenter {
            get {
                return ResourceManager.GetString("MathUndefinedCenter", resourceCulture);
            }
        }

        internal static string MathUndefinedNumber {
            get {
                return ResourceManager.GetString("MathUndefinedNumber", resourceCulture);
            }
        }

        internal static string MathUndefinedStartingPoint {
            get {
                return ResourceManager.GetString("MathUndefinedStartingPoint", resourceCulture);
            }
        }

        internal static string MathWrongParameterType {
            get {
                return ResourceManager.GetString("MathWrongParameterType", resourceCulture);
            }
        }

        internal static string MaxNumberOfSessionsExceeded {
            get {
                return ResourceManager.GetString("MaxNumberOfSessionsExceeded", resourceCulture);
            }
        }

        internal static string MessageDeletedFeatureCannotBeUpdated {
            get {
                return ResourceManager.GetString("MessageDeletedFeatureCannotBeUpdated", resourceCulture);
            }
        }

        internal static string MessageFeatureHasChildren {
            get {
                return ResourceManager.GetString("MessageFeatureHasChildren", resourceCulture);
            }
        }

        internal static string MessageGeometryIsInvalid {
            get {
                return ResourceManager.GetString("MessageGeometryIsInvalid", resourceCulture);
            }
        }

        internal static string MessageInvalidSqlStatement {
            get {
                return ResourceManager.GetString("MessageInvalidSqlStatement", resourceCulture);
            }
        }

        internal static string MessageNoJobSelected {
            get {
                return ResourceManager.GetString("MessageNoJobSelected", resourceCulture);
            }
        }

        internal static string MessageNoSuchJobFound {
            get {
                return ResourceManager.GetString("MessageNoSuchJobFound", resourceCulture);
            }
        }

        internal static string MessageTextInvalidSqlInLabelDefinitionException {
            get {
                return ResourceManager.GetString("MessageTextInvalidSqlInLabelDefinitionException", resourceCulture);
            }
        }

        internal static string MessageUnableToDetermineDimensionalityOfGeometry {
            get {
                return ResourceManager.GetString("MessageUnableToDetermineDimensionalityOfGeometry", resourceCulture);
            }
        }

        internal static string MessageVPDNotSupported {
            get {
                return ResourceManager.GetString("MessageVPDNotSupported", resourceCulture);
            }
        }

        internal static string MiscellaneousOffsetMaximumOffsetDueToBendsOnTheLeft {
            get {
                return ResourceManager.GetString("MiscellaneousOffsetMaximumOffsetDueToBendsOnTheLeft", resourceCulture);
            }
        }

        internal static string MiscellaneousOffsetMaximumOffsetDueToBendsOnTheRight {
            get {
                return ResourceManager.GetString("MiscellaneousOffsetMaximumOffsetDueToBendsOnTheRight", resourceCulture);
            }
        }

        internal static string MiscellaneousOffsetMinimalLengthOfArcElementIsSmallerThanOffsetOnTheLeft {
            get {
                return ResourceManager.GetString("MiscellaneousOffsetMinimalLengthOfArcElementIsSmallerThanOffsetOnTheLeft", resourceCulture);
            }
        }

        internal static string MiscellaneousOffsetMinimalLengthOfArcElementIsSmallerThanOffsetOnTheRight {
            get {
                return ResourceManager.GetString("MiscellaneousOffsetMinimalLengthOfArcElementIsSmallerThanOffsetOnTheRight", resourceCulture);
            }
        }

        internal static string MiscellaneousOffsetMinimalLengthOfSegmentElementIsSmallerThanOffsetOnTheLeft {
            get {
                return ResourceManager.GetString("MiscellaneousOffsetMinimalLengthOfSegmentElementIsSmallerThanOffsetOnTheLeft", resourceCulture);
            }
        }

        internal static string MiscellaneousOffsetMinimalLengthOfSegmentElementIsSmallerThanOffsetOnTheRight {
            get {
                return ResourceManager.GetString("MiscellaneousOffsetMinimalLengthOfSegmentElementIsSmallerThanOffsetOnTheRight", resourceCulture);
            }
        }

        internal static string MiscellaneousOffsetMinimalRadiusIsSmallerThanOffsetOnTheLeft {
            get {
                return ResourceManager.GetString("MiscellaneousOffsetMinimalRadiusIsSmallerThanOffsetOnTheLeft", resourceCulture);
            }
        }

        internal static string MiscellaneousOffsetMinimalRadiusIsSmallerThanOffsetOnTheRight {
            get {
                return ResourceManager.GetString("MiscellaneousOffsetMinimalRadiusIsSmallerThanOffsetOnTheRight", resourceCulture);
            }
        }

        internal static string MiscellaneousOffsetTooFewIntersections {
            get {
                return ResourceManager.GetString("MiscellaneousOffsetTooFewIntersections", resourceCulture);
            }
        }

        internal static string MiscellaneousOffsetTooFewIntersectionsLineOnTheLeft {
            get {
                return ResourceManager.GetString("MiscellaneousOffsetTooFewIntersectionsLineOnTheLeft", resourceCulture);
            }
        }

        internal static string MiscellaneousOffsetTooFewIntersectionsLineOnTheRight {
            get {
                return ResourceManager.GetString("MiscellaneousOffsetTooFewIntersectionsLineOnTheRight", resourceCulture);
            }
        }

        internal static string MiscellaneousOffsetTooManyIntersections {
            get {
                return ResourceManager.GetString("MiscellaneousOffsetTooManyIntersections", resourceCulture);
            }
        }

        internal static string MiscellaneousOffsetTooManyIntersectionsLineOnTheLeft {
            get {
                return ResourceManager.GetString("MiscellaneousOffsetTooManyIntersectionsLineOnTheLeft", resourceCulture);
            }
        }

        internal static string MiscellaneousOffsetTooManyIntersectionsLineOnTheRight {
            get {
                return ResourceManager.GetString("MiscellaneousOffsetTooManyIntersectionsLineOnTheRight", resourceCulture);
            }
        }

        internal static string MissingOrInvalidColumnName {
            get {
                return ResourceManager.GetString("MissingOrInvalidColumnName", resourceCulture);
            }
        }

        internal static string NoAppropriateServiceHandlerFound {
            get {
                return ResourceManager.GetString("NoAppropriateServiceHandlerFound", resourceCulture);
            }
        }

        internal static string NoDataModelCodesFound {
            get {
                return ResourceManager.GetString("NoDataModelCodesFound", resourceCulture);
            }
        }

        internal static string NodeNotFound {
            get {
                return ResourceManager.GetString("NodeNotFound", resourceCulture);
            }
        }

        internal static string NoJobPerimeterSpecified {
            get {
                return ResourceManager.GetString("NoJobPerimeterSpecified", resourceCulture);
            }
        }

        internal static string NotAllFeaturesInImportDatabase {
            get {
                return ResourceManager.GetString("NotAllFeaturesInImportDatabase", resourceCulture);
            }
        }

        internal static string NotAllFeaturesInSourceDatabase {
            get {
                return ResourceManager.GetString("NotAllFeaturesInSourceDatabase", resourceCulture);
            }
        }

        internal static string NotConnectedToDatabase {
            get {
                return ResourceManager.GetString("NotConnectedToDatabase", resourceCulture);
            }
        }

        internal static string NotConnectedToDatabaseFormat {
            get {
                return ResourceManager.GetString("NotConnectedToDatabaseFormat", resourceCulture);
            }
        }

        internal static string NotExactOneLineTopologyDefinition {
            get {
                return ResourceManager.GetString("NotExactOneLineTopologyDefinition", resourceCulture);
            }
        }

        internal static string NotExactOnePointTopologyDefinition {
            get {
                return ResourceManager.GetString("NotExactOnePointTopologyDefinition", resourceCulture);
            }
        }

        internal static string NotLoggedOn {
            get {
                return ResourceManager.GetString("NotLoggedOn", resourceCulture);
            }
        }

        internal static string NotLoggedOnFormat {
            get {
                return ResourceManager.GetString("NotLoggedOnFormat", resourceCulture);
            }
        }

        internal static string NotPartOfSelectedJob {
            get {
                return ResourceManager.GetString("NotPartOfSelectedJob", resourceCulture);
            }
        }

        internal static string NotPrivilegedUserExceptionMessage {
            get {
                return ResourceManager.GetString("NotPrivilegedUserExceptionMessage", resourceCulture);
            }
        }

        internal static string NullPasswordGiven {
            get {
                return ResourceManager.GetString("NullPasswordGiven", resourceCulture);
            }
        }

        internal static string OperationFailedIndexInvalid {
            get {
                return ResourceManager.GetString("OperationFailedIndexInvalid", resourceCulture);
            }
        }

        internal static string OperationFailedIndexInvalidOnX {
            get {
                return ResourceManager.GetString("OperationFailedIndexInvalidOnX", resourceCulture);
            }
        }

        internal static string OperationFailedSpatialIndexInvalid {
            get {
                return ResourceManager.GetString("OperationFailedSpatialIndexInvalid", resourceCulture);
            }
        }

        internal static string OperationFailedSpatialIndexInvalidOnX {
            get {
                return ResourceManager.GetString("OperationFailedSpatialIndexInvalidOnX", resourceCulture);
            }
        }

        internal static string OperationFailedSpatialIndexMissing {
            get {
                return ResourceManager.GetString("OperationFailedSpatialIndexMissing", resourceCulture);
            }
        }

        internal static string OperationFailedSpatialIndexMissingOnX {
            get {
                return ResourceManager.GetString("OperationFailedSpatialIndexMissingOnX", resourceCulture);
            }
        }

        internal static string OverflowError {
            get {
                return ResourceManager.GetString("OverflowError", resourceCulture);
            }
        }

        internal static string ParentHasNoLabelsDefined {
            get {
                return ResourceManager.GetString("ParentHasNoLabelsDefined", resourceCulture);
            }
        }

        internal static string PositionFinderEntryNotFound {
            get {
                return ResourceManager.GetString("PositionFinderEntryNotFound", resourceCulture);
            }
        }

        internal static string PositionFinderIDAlreadyExists {
            get {
                return ResourceManager.GetString("PositionFinderIDAlreadyExists", resourceCulture);
            }
        }

        internal static string PrimaryKeyNotDefined {
            get {
                return ResourceManager.GetString("PrimaryKeyNotDefined", resourceCulture);
            }
        }

        internal static string PrimaryKeyNotListedInSql {
            get {
                return ResourceManager.GetString("PrimaryKeyNotListedInSql", resourceCulture);
            }
        }

        internal static string PublicDocumentViewCanOnlyBeDeletedByAdmin {
            get {
                return ResourceManager.GetString("PublicDocumentViewCanOnlyBeDeletedByAdmin", resourceCulture);
            }
        }

        internal static string PublicDocumentViewCanOnlyBeUpdatedByAdmin {
            get {
                return ResourceManager.GetString("PublicDocumentViewCanOnlyBeUpdatedByAdmin", resourceCulture);
            }
        }

        internal static string PublicWorkspaceCanOnlyBeDeletedByAdmin {
            get {
                return ResourceManager.GetString("PublicWorkspaceCanOnlyBeDeletedByAdmin", resourceCulture);
            }
        }

        internal static string PublicWorkspaceCanOnlyBeUpdatedByAdmin {
            get {
                return ResourceManager.GetString("PublicWorkspaceCanOnlyBeUpdatedByAdmin", resourceCulture);
            }
        }

        internal static string RegisterArgumentNullException {
            get {
                return ResourceManager.GetString("RegisterArgumentNullException", resourceCulture);
            }
        }

        internal static string RegisterAssemblyCouldNotBeCompiled {
            get {
                return ResourceManager.GetString("RegisterAssemblyCouldNotBeCompiled", resourceCulture);
            }
        }

        internal static string RegisterDLLDoesNotImplementInterface {
            get {
                return ResourceManager.GetString("RegisterDLLDoesNotImplementInterface", resourceCulture);
            }
        }

        internal static string RegisterNoScriptDefined {
            get {
                return ResourceManager.GetString("RegisterNoScriptDefined", resourceCulture);
            }
        }

        internal static string RegisterNotSupportedLanguage {
            get {
                return ResourceManager.GetString("RegisterNotSupportedLanguage", resourceCulture);
            }
        }

        internal static string RegisterObjectDisposedException {
            get {
                return ResourceManager.GetString("RegisterObjectDisposedException", resourceCulture);
            }
        }

        internal static string RegisterScriptNotFound {
            get {
                return ResourceManager.GetString("RegisterScriptNotFound", resourceCulture);
            }
        }

        internal static string RegisterWhileReadingFile {
            get {
                return ResourceManager.GetString("RegisterWhileReadingFile", resourceCulture);
            }
        }

        internal static string RegisterWin32Exception {
            get {
                return ResourceManager.GetString("RegisterWin32Exception", resourceCulture);
            }
        }

        internal static string RelationBetweenWSAndDVNotFound {
            get {
                return ResourceManager.GetString("RelationBetweenWSAndDVNotFound", resourceCulture);
            }
        }

        internal static string RootJobReadOnly {
            get {
                return ResourceManager.GetString("RootJobReadOnly", resourceCulture);
            }
        }

        internal static string RowToUpdateUniqueIdentifier {
            get {
                return ResourceManager.GetString("RowToUpdateUniqueIdentifier", resourceCulture);
            }
        }

        internal static string SessionHasBeenKilled {
            get {
                return ResourceManager.GetString("SessionHasBeenKilled", resourceCulture);
            }
        }

        internal static string SessionHasBeenKilledFormat {
            get {
                return ResourceManager.GetString("SessionHasBeenKilledFormat", resourceCulture);
            }
        }

        internal static string SurfaceGeometryInTableInvalid {
            get {
                return ResourceManager.GetString("SurfaceGeometryInTableInvalid", resourceCulture);
            }
        }

        internal static string TopologyDefinitionInvalid {
            get {
                return ResourceManager.GetString("TopologyDefinitionInvalid", resourceCulture);
            }
        }

        internal static string TopologyInJobType {
            get {
                return ResourceManager.GetString("TopologyInJobType", resourceCulture);
            }
        }

        internal static string TopologyInvalidStartNode {
            get {
                return ResourceManager.GetString("TopologyInvalidStartNode", resourceCulture);
            }
        }

        internal static string TopologyNotFound {
            get {
                return ResourceManager.GetString("TopologyNotFound", resourceCulture);
            }
        }

        internal static string TracingInvalidTemplate {
            get {
                return ResourceManager.GetString("TracingInvalidTemplate", resourceCulture);
            }
        }

        internal static string UnableToAllocateMemory {
            get {
                return ResourceManager.GetString("UnableToAllocateMemory", resourceCulture);
            }
        }

        internal static string UnableToUpdateView {
            get {
                return ResourceManager.GetString("UnableToUpdateView", resourceCulture);
            }
        }

        internal static string UnknownDataType {
            get {
                return ResourceManager.GetString("UnknownDataType", resourceCulture);
            }
        }

        internal static string UnknownError {
            get {
                return ResourceManager.GetString("UnknownError", resourceCulture);
            }
        }

        internal static string UnknownFeatureClassType {
            get {
                return ResourceManager.GetString("UnknownFeatureClassType", resourceCulture);
            }
        }

        internal static string UnknownGeometry {
            get {
                return ResourceManager.GetString("UnknownGeometry", resourceCulture);
            }
        }

        internal static string UnknownIntersectionType {
            get {
                return ResourceManager.GetString("UnknownIntersectionType", resourceCulture);
            }
        }

        internal static string UnknownTopologyType {
            get {
                return ResourceManager.GetString("UnknownTopologyType", resourceCulture);
            }
        }

        internal static string UnsupportedDataType {
            get {
                return ResourceManager.GetString("UnsupportedDataType", resourceCulture);
            }
        }

        internal static string UnsupportedGeometry {
            get {
                return ResourceManager.GetString("UnsupportedGeometry", resourceCulture);
            }
        }

        internal static string ValueTooLargeExceptionText {
            get {
                return ResourceManager.GetString("ValueTooLargeExceptionText", resourceCulture);
            }
        }

        internal static string VersionIDAlreadyExists {
            get {
                return ResourceManager.GetString("VersionIDAlreadyExists", resourceCulture);
            }
        }

        internal static string VersionNotFound {
            get {
                return ResourceManager.GetString("VersionNotFound", resourceCulture);
            }
        }

        internal static string ViewportCanNotBeRemovedInUseByDV {
            get {
                return ResourceManager.GetString("ViewportCanNotBeRemovedInUseByDV", resourceCulture);
            }
        }

        internal static string ViewportCanNotBeSetNotAvailableForDV {
            get {
                return ResourceManager.GetString("ViewportCanNotBeSetNotAvailableForDV", resourceCulture);
            }
        }

        internal static string ViewportNotFound {
            get {
                return ResourceManager.GetString("ViewportNotFound", resourceCulture);
            }
        }

        internal static string WorkspaceAlreadyExistsImport {
            get {
                return ResourceManager.GetString("WorkspaceAlreadyExistsImport", resourceCulture);
            }
        }

        internal static string WorkspaceGroupNotFound {
            get {
                return ResourceManager.GetString("WorkspaceGroupNotFound", resourceCulture);
            }
        }

        internal static string WorkspaceNameAlreadyExists {
            get {
                return ResourceManager.GetString("WorkspaceNameAlreadyExists", resourceCulture);
            }
        }

        internal static string WorkspaceWasNotFound {
            get {
                return ResourceManager.GetString("WorkspaceWasNotFound", resourceCulture);
            }
        }

        internal static string WorkspaceWithIDIsNotAccessible {
            get {
                return ResourceManager.GetString("WorkspaceWithIDIsNotAccessible", resourceCulture);
            }
        }

        internal static string WrongFeatureClassType {
            get {
                return ResourceManager.GetString("WrongFeatureClassType", resourceCulture);
            }
        }

        internal static string WrongGeometryType {
            get {
                return ResourceManager.GetString("WrongGeometryType", resourceCulture);
            }
        }

        internal static string WrongPrimaryKeyType {
            get {
                return ResourceManager.GetString("WrongPrimaryKeyType", resourceCulture);
            }
        }

        internal static string WrongTopologyType {
            get {
                return ResourceManager.GetString("WrongTopologyType", resourceCulture);
            }
        }

        internal static string WrongWorkspace {
            get {
                return ResourceManager.GetString("WrongWorkspace", resourceCulture);
            }
        }
    }
}
