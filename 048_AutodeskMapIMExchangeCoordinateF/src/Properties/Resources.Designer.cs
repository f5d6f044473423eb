namespace Autodesk.Map.IM.Exchange.CoordinateFiles.Properties {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resources {
        private static System.Resources.ResourceManager resourceMan;
        private static System.Globalization.CultureInfo resourceCulture;
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    System.Resources.ResourceManager temp = new System.Resources.ResourceManager("Autodesk.Map.IM.Exchange.CoordinateFiles.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static string ButtonBack {
            get {
                return ResourceManager.GetString("ButtonBack", resourceCulture);
            }
        }

        internal static string ButtonCancel {
            get {
                return ResourceManager.GetString("ButtonCancel", resourceCulture);
            }
        }

        internal static string ButtonClose {
            get {
                return ResourceManager.GetString("ButtonClose", resourceCulture);
            }
        }

        internal static string ButtonOk {
            get {
                return ResourceManager.GetString("ButtonOk", resourceCulture);
            }
        }

        internal static string CoordinateExporterFormatDefinitionNotSet {
            get {
                return ResourceManager.GetString("CoordinateExporterFormatDefinitionNotSet", resourceCulture);
            }
        }

        internal static string CoordinateSystemTransformationIsNotRequired {
            get {
                return ResourceManager.GetString("CoordinateSystemTransformationIsNotRequired", resourceCulture);
            }
        }

        internal static string DefaultLogName {
            get {
                return ResourceManager.GetString("DefaultLogName", resourceCulture);
            }
        }

        internal static string DefaultValueDefinitionIndex {
            get {
                return ResourceManager.GetString("DefaultValueDefinitionIndex", resourceCulture);
            }
        }

        internal static string DialogTitleExport {
            get {
                return ResourceManager.GetString("DialogTitleExport", resourceCulture);
            }
        }

        internal static string DirectoryDoesNotExist {
            get {
                return ResourceManager.GetString("DirectoryDoesNotExist", resourceCulture);
            }
        }

        internal static string DistributionTextCoordinateSystemTransformationFailed {
            get {
                return ResourceManager.GetString("DistributionTextCoordinateSystemTransformationFailed", resourceCulture);
            }
        }

        internal static string DistributionTextDistributedTo {
            get {
                return ResourceManager.GetString("DistributionTextDistributedTo", resourceCulture);
            }
        }

        internal static string DistributionTextFeatureClassHasNoInsertPrivilege {
            get {
                return ResourceManager.GetString("DistributionTextFeatureClassHasNoInsertPrivilege", resourceCulture);
            }
        }

        internal static string DistributionTextFeatureClassIsNotModifiableInSelectedJob {
            get {
                return ResourceManager.GetString("DistributionTextFeatureClassIsNotModifiableInSelectedJob", resourceCulture);
            }
        }

        internal static string DistributionTextFeatureClassIsReadOnly {
            get {
                return ResourceManager.GetString("DistributionTextFeatureClassIsReadOnly", resourceCulture);
            }
        }

        internal static string DistributionTextFeatureClassNotFoundInTargetDocument {
            get {
                return ResourceManager.GetString("DistributionTextFeatureClassNotFoundInTargetDocument", resourceCulture);
            }
        }

        internal static string DistributionTextFieldCodeNotAvailableInCurrentFieldCodeList {
            get {
                return ResourceManager.GetString("DistributionTextFieldCodeNotAvailableInCurrentFieldCodeList", resourceCulture);
            }
        }

        internal static string DistributionTextMaintenanceJobSelected {
            get {
                return ResourceManager.GetString("DistributionTextMaintenanceJobSelected", resourceCulture);
            }
        }

        internal static string DistributionTextTargetDocumentNotFoundInCurrentWorkspace {
            get {
                return ResourceManager.GetString("DistributionTextTargetDocumentNotFoundInCurrentWorkspace", resourceCulture);
            }
        }

        internal static string DistributionUnknownError {
            get {
                return ResourceManager.GetString("DistributionUnknownError", resourceCulture);
            }
        }

        internal static string DocumentNotAccessible {
            get {
                return ResourceManager.GetString("DocumentNotAccessible", resourceCulture);
            }
        }

        internal static string DocumentNotFoundOrNotAccessible {
            get {
                return ResourceManager.GetString("DocumentNotFoundOrNotAccessible", resourceCulture);
            }
        }

        internal static string ErrExportAborted {
            get {
                return ResourceManager.GetString("ErrExportAborted", resourceCulture);
            }
        }

        internal static string ErrExportFailed {
            get {
                return ResourceManager.GetString("ErrExportFailed", resourceCulture);
            }
        }

        internal static string ErrExportSuccessfulErrors {
            get {
                return ResourceManager.GetString("ErrExportSuccessfulErrors", resourceCulture);
            }
        }

        internal static string ErrExportSuccessfulNoErrors {
            get {
                return ResourceManager.GetString("ErrExportSuccessfulNoErrors", resourceCulture);
            }
        }

        internal static string ErrFileCouldNotBeCreated {
            get {
                return ResourceManager.GetString("ErrFileCouldNotBeCreated", resourceCulture);
            }
        }

        internal static string ErrGsiLineIdentificationTooLarge {
            get {
                return ResourceManager.GetString("ErrGsiLineIdentificationTooLarge", resourceCulture);
            }
        }

        internal static string ErrGsiLineIdentificationValueRange {
            get {
                return ResourceManager.GetString("ErrGsiLineIdentificationValueRange", resourceCulture);
            }
        }

        internal static string ErrGsiValueTooLarge {
            get {
                return ResourceManager.GetString("ErrGsiValueTooLarge", resourceCulture);
            }
        }

        internal static string ErrMessageExpandingNotSupported {
            get {
                return ResourceManager.GetString("ErrMessageExpandingNotSupported", resourceCulture);
            }
        }

        internal static string ErrMessageFieldCodeListMissing {
            get {
                return ResourceManager.GetString("ErrMessageFieldCodeListMissing", resourceCulture);
            }
        }

        internal static string ErrMessageFieldCodeListNotSupported {
            get {
                return ResourceManager.GetString("ErrMessageFieldCodeListNotSupported", resourceCulture);
            }
        }

        internal static string ErrMessageFormatDefintionNotSet {
            get {
                return ResourceManager.GetString("ErrMessageFormatDefintionNotSet", resourceCulture);
            }
        }

        internal static string ErrMessageInvalidDefinitionFile {
            get {
                return ResourceManager.GetString("ErrMessageInvalidDefinitionFile", resourceCulture);
            }
        }

        internal static string ErrMessageNoExporterSelected {
            get {
                return ResourceManager.GetString("ErrMessageNoExporterSelected", resourceCulture);
            }
        }

        internal static string ErrMessageNoOutputFile {
            get {
                return ResourceManager.GetString("ErrMessageNoOutputFile", resourceCulture);
            }
        }

        internal static string ErrMessageNoReportSelected {
            get {
                return ResourceManager.GetString("ErrMessageNoReportSelected", resourceCulture);
            }
        }

        internal static string ErrorDoubleFeature {
            get {
                return ResourceManager.GetString("ErrorDoubleFeature", resourceCulture);
            }
        }

        internal static string ErrorLogAttributeMissing {
            get {
                return ResourceManager.GetString("ErrorLogAttributeMissing", resourceCulture);
            }
        }

        internal static string ErrorLogFeatureExportNotPossible {
            get {
                return ResourceManager.GetString("ErrorLogFeatureExportNotPossible", resourceCulture);
            }
        }

        internal static string ErrorLogNoFieldCode {
            get {
                return ResourceManager.GetString("ErrorLogNoFieldCode", resourceCulture);
            }
        }

        internal static string ErrorLogNoGeometry {
            get {
                return ResourceManager.GetString("ErrorLogNoGeometry", resourceCulture);
            }
        }

        internal static string ErrorLogNoHeight {
            get {
                return ResourceManager.GetString("ErrorLogNoHeight", resourceCulture);
            }
        }

        internal static string ErrorLogNoPointGeometry {
            get {
                return ResourceManager.GetString("ErrorLogNoPointGeometry", resourceCulture);
            }
        }

        internal static string ErrorLogValueLengthTooShort {
            get {
                return ResourceManager.GetString("ErrorLogValueLengthTooShort", resourceCulture);
            }
        }

        internal static string ErrorNoGeometry {
            get {
                return ResourceManager.GetString("ErrorNoGeometry", resourceCulture);
            }
        }

        internal static string ErrorNoGeometryInFeatureClass {
            get {
                return ResourceManager.GetString("ErrorNoGeometryInFeatureClass", resourceCulture);
            }
        }

        internal static string ErrorNoUtilityFeatureClass {
            get {
                return ResourceManager.GetString("ErrorNoUtilityFeatureClass", resourceCulture);
            }
        }

        internal static string ErrorTheSelectedSurveyProjectHasBeenDeleted {
            get {
                return ResourceManager.GetString("ErrorTheSelectedSurveyProjectHasBeenDeleted", resourceCulture);
            }
        }

        internal static string ErrTextFormatDefinitionCannotBeLoaded {
            get {
                return ResourceManager.GetString("ErrTextFormatDefinitionCannotBeLoaded", resourceCulture);
            }
        }

        internal static string ExceptionTextExportNoSettingsControl {
            get {
                return ResourceManager.GetString("ExceptionTextExportNoSettingsControl", resourceCulture);
            }
        }

        internal static string ExportedFeatures {
            get {
                return ResourceManager.GetString("ExportedFeatures", resourceCulture);
            }
        }

        internal static string ExporterAppendExistingFile {
            get {
                return ResourceManager.GetString("ExporterAppendExistingFile", resourceCulture);
            }
        }

        internal static string ExporterDescription {
            get {
                return ResourceManager.GetString("ExporterDescription", resourceCulture);
            }
        }

        internal static string ExporterDescriptionGenericExporter {
            get {
                return ResourceManager.GetString("ExporterDescriptionGenericExporter", resourceCulture);
            }
        }

        internal static string ExporterDescriptionGsiExporter {
            get {
                return ResourceManager.GetString("ExporterDescriptionGsiExporter", resourceCulture);
            }
        }

        internal static string ExporterDescriptionUndefined {
            get {
                return ResourceManager.GetString("ExporterDescriptionUndefined", resourceCulture);
            }
        }

        internal static string ExporterDestination {
            get {
                return ResourceManager.GetString("ExporterDestination", resourceCulture);
            }
        }

        internal static string ExporterFieldCodeListName {
            get {
                return ResourceManager.GetString("ExporterFieldCodeListName", resourceCulture);
            }
        }

        internal static string ExporterFormatDefinitionFile {
            get {
                return ResourceManager.GetString("ExporterFormatDefinitionFile", resourceCulture);
            }
        }

        internal static string ExporterName {
            get {
                return ResourceManager.GetString("ExporterName", resourceCulture);
            }
        }

        internal static string ExporterNameGenericExporter {
            get {
                return ResourceManager.GetString("ExporterNameGenericExporter", resourceCulture);
            }
        }

        internal static string ExporterNameGsiExporter {
            get {
                return ResourceManager.GetString("ExporterNameGsiExporter", resourceCulture);
            }
        }

        internal static string ExporterNameUndefined {
            get {
                return ResourceManager.GetString("ExporterNameUndefined", resourceCulture);
            }
        }

        internal static string ExportError {
            get {
                return ResourceManager.GetString("ExportError", resourceCulture);
            }
        }

        internal static string ExporterSettings {
            get {
                return ResourceManager.GetString("ExporterSettings", resourceCulture);
            }
        }

        internal static string ExportFeatureExplorerRootNode {
            get {
                return ResourceManager.GetString("ExportFeatureExplorerRootNode", resourceCulture);
            }
        }

        internal static string ExportFeatureExplorerSelectFeatures {
            get {
                return ResourceManager.GetString("ExportFeatureExplorerSelectFeatures", resourceCulture);
            }
        }

        internal static string ExportFeaturesNoFeatureSelected {
            get {
                return ResourceManager.GetString("ExportFeaturesNoFeatureSelected", resourceCulture);
            }
        }

        internal static string ExportFeaturesNotSupportedInWeb {
            get {
                return ResourceManager.GetString("ExportFeaturesNotSupportedInWeb", resourceCulture);
            }
        }

        internal static string ExportFinishedSuccessfully {
            get {
                return ResourceManager.GetString("ExportFinishedSuccessfully", resourceCulture);
            }
        }

        internal static string ExportStatusForm {
            get {
                return ResourceManager.GetString("ExportStatusForm", resourceCulture);
            }
        }

        internal static string FatalError {
            get {
                return ResourceManager.GetString("FatalError", resourceCulture);
            }
        }

        internal static string FeatureClassNotFoundInDocument {
            get {
                return ResourceManager.GetString("FeatureClassNotFoundInDocument", resourceCulture);
            }
        }

        internal static string FeatureClassNotSetInDistribution {
            get {
                return ResourceManager.GetString("FeatureClassNotSetInDistribution", resourceCulture);
            }
        }

        internal static string FeaturesToExport {
            get {
                return ResourceManager.GetString("FeaturesToExport", resourceCulture);
            }
        }

        internal static string FileAlreadyExistQuestion {
            get {
                return ResourceManager.GetString("FileAlreadyExistQuestion", resourceCulture);
            }
        }

        internal static string FileAlreadyExistTitle {
            get {
                return ResourceManager.GetString("FileAlreadyExistTitle", resourceCulture);
            }
        }

        internal static string FileDoesntExistInImportDialog {
            get {
                return ResourceManager.GetString("FileDoesntExistInImportDialog", resourceCulture);
            }
        }

        internal static string FileOpenDialogDefFilter {
            get {
                return ResourceManager.GetString("FileOpenDialogDefFilter", resourceCulture);
            }
        }

        internal static string FileOpenDialogTextFilter {
            get {
                return ResourceManager.GetString("FileOpenDialogTextFilter", resourceCulture);
            }
        }

        internal static string FilePreviewColumn {
            get {
                return ResourceManager.GetString("FilePreviewColumn", resourceCulture);
            }
        }

        internal static string FilePreviewIndex {
            get {
                return ResourceManager.GetString("FilePreviewIndex", resourceCulture);
            }
        }

        internal static string FileSaveDialogErrExtension {
            get {
                return ResourceManager.GetString("FileSaveDialogErrExtension", resourceCulture);
            }
        }

        internal static string FileSaveDialogErrFilter {
            get {
                return ResourceManager.GetString("FileSaveDialogErrFilter", resourceCulture);
            }
        }

        internal static string FileSaveDialogLogExtension {
            get {
                return ResourceManager.GetString("FileSaveDialogLogExtension", resourceCulture);
            }
        }

        internal static string FileSaveDialogLogFilter {
            get {
                return ResourceManager.GetString("FileSaveDialogLogFilter", resourceCulture);
            }
        }

        internal static string FormatDefinitionManager {
            get {
                return ResourceManager.GetString("FormatDefinitionManager", resourceCulture);
            }
        }

        internal static string FormatDefinitionManagerFile {
            get {
                return ResourceManager.GetString("FormatDefinitionManagerFile", resourceCulture);
            }
        }

        internal static string FormatManagerDialogBoxHtm {
            get {
                return ResourceManager.GetString("FormatManagerDialogBoxHtm", resourceCulture);
            }
        }

        internal static string GenericFileParserName {
            get {
                return ResourceManager.GetString("GenericFileParserName", resourceCulture);
            }
        }

        internal static string GsiErrAbortedByUser {
            get {
                return ResourceManager.GetString("GsiErrAbortedByUser", resourceCulture);
            }
        }

        internal static string GsiErrConvertFailure {
            get {
                return ResourceManager.GetString("GsiErrConvertFailure", resourceCulture);
            }
        }

        internal static string GsiErrFeatureNotPoint {
            get {
                return ResourceManager.GetString("GsiErrFeatureNotPoint", resourceCulture);
            }
        }

        internal static string GsiErrFieldCodeTooLong {
            get {
                return ResourceManager.GetString("GsiErrFieldCodeTooLong", resourceCulture);
            }
        }

        internal static string GsiErrFieldCodeWriteFailure {
            get {
                return ResourceManager.GetString("GsiErrFieldCodeWriteFailure", resourceCulture);
            }
        }

        internal static string GsiErrGeomNotPoint {
            get {
                return ResourceManager.GetString("GsiErrGeomNotPoint", resourceCulture);
            }
        }

        internal static string GsiErrGeomteryMissing {
            get {
                return ResourceManager.GetString("GsiErrGeomteryMissing", resourceCulture);
            }
        }

        internal static string GsiErrNoFieldCodeAllocated {
            get {
                return ResourceManager.GetString("GsiErrNoFieldCodeAllocated", resourceCulture);
            }
        }

        internal static string GsiErrPointNumberMissing {
            get {
                return ResourceManager.GetString("GsiErrPointNumberMissing", resourceCulture);
            }
        }

        internal static string GsiErrPointNumberNotSet {
            get {
                return ResourceManager.GetString("GsiErrPointNumberNotSet", resourceCulture);
            }
        }

        internal static string InvalidFileName {
            get {
                return ResourceManager.GetString("InvalidFileName", resourceCulture);
            }
        }

        internal static string InvalidFileNameTitle {
            get {
                return ResourceManager.GetString("InvalidFileNameTitle", resourceCulture);
            }
        }

        internal static string InvalidFormatDefinitionEndIndexBeforeStartIndex {
            get {
                return ResourceManager.GetString("InvalidFormatDefinitionEndIndexBeforeStartIndex", resourceCulture);
            }
        }

        internal static string InvalidFormatDefinitionIndexUsedTwice {
            get {
                return ResourceManager.GetString("InvalidFormatDefinitionIndexUsedTwice", resourceCulture);
            }
        }

        internal static string InvalidFormatDefinitionInvalidIndex {
            get {
                return ResourceManager.GetString("InvalidFormatDefinitionInvalidIndex", resourceCulture);
            }
        }

        internal static string LogExtension {
            get {
                return ResourceManager.GetString("LogExtension", resourceCulture);
            }
        }

        internal static string LogFileCoordinateFilesImported {
            get {
                return ResourceManager.GetString("LogFileCoordinateFilesImported", resourceCulture);
            }
        }

        internal static string LogFileDefinitionFileUsed {
            get {
                return ResourceManager.GetString("LogFileDefinitionFileUsed", resourceCulture);
            }
        }

        internal static string LogTextDistributionConfigurationError {
            get {
                return ResourceManager.GetString("LogTextDistributionConfigurationError", resourceCulture);
            }
        }

        internal static string LogTextNFeaturesInsertedIntoFeatureClass {
            get {
                return ResourceManager.GetString("LogTextNFeaturesInsertedIntoFeatureClass", resourceCulture);
            }
        }

        internal static string LogTextNFeaturesInsertedIntoFeatureClassWithFC {
            get {
                return ResourceManager.GetString("LogTextNFeaturesInsertedIntoFeatureClassWithFC", resourceCulture);
            }
        }

        internal static string LogTextNFeaturesInsertedInTotal {
            get {
                return ResourceManager.GetString("LogTextNFeaturesInsertedInTotal", resourceCulture);
            }
        }

        internal static string LogTextNoFeaturesInserted {
            get {
                return ResourceManager.GetString("LogTextNoFeaturesInserted", resourceCulture);
            }
        }

        internal static string LogTextNPointsCanNotBeDistributed {
            get {
                return ResourceManager.GetString("LogTextNPointsCanNotBeDistributed", resourceCulture);
            }
        }

        internal static string LogTextNPointsCouldNotBeDistributed {
            get {
                return ResourceManager.GetString("LogTextNPointsCouldNotBeDistributed", resourceCulture);
            }
        }

        internal static string LogTextNPointsCouldNotBeDistributedCheckFieldCode {
            get {
                return ResourceManager.GetString("LogTextNPointsCouldNotBeDistributedCheckFieldCode", resourceCulture);
            }
        }

        internal static string LogTextNPointsHaveBeenAdded {
            get {
                return ResourceManager.GetString("LogTextNPointsHaveBeenAdded", resourceCulture);
            }
        }

        internal static string LogTextNPointsParsedFromFile {
            get {
                return ResourceManager.GetString("LogTextNPointsParsedFromFile", resourceCulture);
            }
        }

        internal static string LogTextNPointsWithFieldCodeCouldNotBeDistributed {
            get {
                return ResourceManager.GetString("LogTextNPointsWithFieldCodeCouldNotBeDistributed", resourceCulture);
            }
        }

        internal static string MenuNameExport {
            get {
                return ResourceManager.GetString("MenuNameExport", resourceCulture);
            }
        }

        internal static string MenuNameImport {
            get {
                return ResourceManager.GetString("MenuNameImport", resourceCulture);
            }
        }

        internal static string MessageNoCoordinateSystemTransformation_CannotCreateTransformation {
            get {
                return ResourceManager.GetString("MessageNoCoordinateSystemTransformation_CannotCreateTransformation", resourceCulture);
            }
        }

        internal static string MessageNoCoordinateSystemTransformationIsNeeded {
            get {
                return ResourceManager.GetString("MessageNoCoordinateSystemTransformationIsNeeded", resourceCulture);
            }
        }

        internal static string MessageNoCoordinateSystemTransformationMissingSourceDefinition {
            get {
                return ResourceManager.GetString("MessageNoCoordinateSystemTransformationMissingSourceDefinition", resourceCulture);
            }
        }

        internal static string MessageNoCoordinateSystemTransformationMissingTargetDefinition {
            get {
                return ResourceManager.GetString("MessageNoCoordinateSystemTransformationMissingTargetDefinition", resourceCulture);
            }
        }

        internal static string MessageUndefinedCoordinateSystem {
            get {
                return ResourceManager.GetString("MessageUndefinedCoordinateSystem", resourceCulture);
            }
        }

        internal static string No {
            get {
                return ResourceManager.GetString("No", resourceCulture);
            }
        }

        internal static string NoAssociatedApplicationForFileExtension {
            get {
                return ResourceManager.GetString("NoAssociatedApplicationForFileExtension", resourceCulture);
            }
        }

        internal static string NoCoordinateFileSelected {
            get {
                return ResourceManager.GetString("NoCoordinateFileSelected", resourceCulture);
            }
        }

        internal static string NoDefinitionFileSelected {
            get {
                return ResourceManager.GetString("NoDefinitionFileSelected", resourceCulture);
            }
        }

        internal static string NoDistributablePoints {
            get {
                return ResourceManager.GetString("NoDistributablePoints", resourceCulture);
            }
        }

        internal static string NoDocWithSurvey {
            get {
                return ResourceManager.GetString("NoDocWithSurvey", resourceCulture);
            }
        }

        internal static string NoRealFunctionForAdminPreview {
            get {
                return ResourceManager.GetString("NoRealFunctionForAdminPreview", resourceCulture);
            }
        }

        internal static string NoSurveyProjectOrFCSelected {
            get {
                return ResourceManager.GetString("NoSurveyProjectOrFCSelected", resourceCulture);
            }
        }

        internal static string NoTargetDocumentAssignedInTheFieldCode {
            get {
                return ResourceManager.GetString("NoTargetDocumentAssignedInTheFieldCode", resourceCulture);
            }
        }

        internal static string ParseExceptionFromToMismatch {
            get {
                return ResourceManager.GetString("ParseExceptionFromToMismatch", resourceCulture);
            }
        }

        internal static string ParseExceptionIndexWasOutOfRange {
            get {
                return ResourceManager.GetString("ParseExceptionIndexWasOutOfRange", resourceCulture);
            }
        }

        internal static string ParseExceptionInvalidValue {
            get {
                return ResourceManager.GetString("ParseExceptionInvalidValue", resourceCulture);
            }
        }

        internal static string ParseExceptionInvalidValueIndex {
            get {
                return ResourceManager.GetString("ParseExceptionInvalidValueIndex", resourceCulture);
            }
        }

        internal static string ParseExceptionNullValue {
            get {
                return ResourceManager.GetString("ParseExceptionNullValue", resourceCulture);
            }
        }

        internal static string ParseExceptionNullValueIndex {
            get {
                return ResourceManager.GetString("ParseExceptionNullValueIndex", resourceCulture);
            }
        }

        internal static string ParseExceptionValueOutOfRange {
            get {
                return ResourceManager.GetString("ParseExceptionValueOutOfRange", resourceCulture);
            }
        }

        internal static string ParseExceptionValueOutOfRangeIndex {
            get {
                return ResourceManager.GetString("ParseExceptionValueOutOfRangeIndex", resourceCulture);
            }
        }

        internal static string ParsingCoordinateFile {
            get {
                return ResourceManager.GetString("ParsingCoordinateFile", resourceCulture);
            }
        }

        internal static string ParsingExceptionMessage {
            get {
                return ResourceManager.GetString("ParsingExceptionMessage", resourceCulture);
            }
        }

        internal static string ParsingSelectedDefinitionFileFailed {
            get {
                return ResourceManager.GetString("ParsingSelectedDefinitionFileFailed", resourceCulture);
            }
        }

        internal static string PleaseDefineASeparatorInOrderToParseTheFile {
            get {
                return ResourceManager.GetString("PleaseDefineASeparatorInOrderToParseTheFile", resourceCulture);
            }
        }

        internal static string ProgressTextImportingFilesStepCancelled {
            get {
                return ResourceManager.GetString("ProgressTextImportingFilesStepCancelled", resourceCulture);
            }
        }

        internal static string ProgressTextImportingFilesStepFinished {
            get {
                return ResourceManager.GetString("ProgressTextImportingFilesStepFinished", resourceCulture);
            }
        }

        internal static string ProgressTextImportingFilesStepFinishedWithErrors {
            get {
                return ResourceManager.GetString("ProgressTextImportingFilesStepFinishedWithErrors", resourceCulture);
            }
        }

        internal static string ProgressTextParsingDefinitionStepFailed {
            get {
                return ResourceManager.GetString("ProgressTextParsingDefinitionStepFailed", resourceCulture);
            }
        }

        internal static string ProgressTextParsingFilesStepFailed {
            get {
                return ResourceManager.GetString("ProgressTextParsingFilesStepFailed", resourceCulture);
            }
        }

        internal static string ProgressTextParsingFilesStepFinished {
            get {
                return ResourceManager.GetString("ProgressTextParsingFilesStepFinished", resourceCulture);
            }
        }

        internal static string ProgressTextParsingFilesStepFinishedWithWarnings {
            get {
                return ResourceManager.GetString("ProgressTextParsingFilesStepFinishedWithWarnings", resourceCulture);
            }
        }

        internal static string ProgressTextSkippingNPoints {
            get {
                return ResourceManager.GetString("ProgressTextSkippingNPoints", resourceCulture);
            }
        }

        internal static string ProgressTextWritingNPointsIntoFC {
            get {
                return ResourceManager.GetString("ProgressTextWritingNPointsIntoFC", resourceCulture);
            }
        }

        internal static string ProgressTextWritingNPointsWithFieldCodeIntoFC {
            get {
                return ResourceManager.GetString("ProgressTextWritingNPointsWithFieldCodeIntoFC", resourceCulture);
            }
        }

        internal static string QuestionNoDocWithSurvey {
            get {
                return ResourceManager.GetString("QuestionNoDocWithSurvey", resourceCulture);
            }
        }

        internal static string SaveFileFilterTemplate {
            get {
                return ResourceManager.GetString("SaveFileFilterTemplate", resourceCulture);
            }
        }

        internal static string SelectFeaturesExplorerAddActionName {
            get {
                return ResourceManager.GetString("SelectFeaturesExplorerAddActionName", resourceCulture);
            }
        }

        internal static string SelectFeaturesExplorerAddActionToolTip {
            get {
                return ResourceManager.GetString("SelectFeaturesExplorerAddActionToolTip", resourceCulture);
            }
        }

        internal static string SelectFeaturesExplorerRemoveActionName {
            get {
                return ResourceManager.GetString("SelectFeaturesExplorerRemoveActionName", resourceCulture);
            }
        }

        internal static string SelectFeaturesExplorerRemoveActionToolTip {
            get {
                return ResourceManager.GetString("SelectFeaturesExplorerRemoveActionToolTip", resourceCulture);
            }
        }

        internal static string SelectFeaturesFeatureAlreadySelected {
            get {
                return ResourceManager.GetString("SelectFeaturesFeatureAlreadySelected", resourceCulture);
            }
        }

        internal static string SelectFeaturesFeatureNotPointFeature {
            get {
                return ResourceManager.GetString("SelectFeaturesFeatureNotPointFeature", resourceCulture);
            }
        }

        internal static string SelectFeaturesFieldCodeNodeTemplate {
            get {
                return ResourceManager.GetString("SelectFeaturesFieldCodeNodeTemplate", resourceCulture);
            }
        }

        internal static string StartExportWorkflow {
            get {
                return ResourceManager.GetString("StartExportWorkflow", resourceCulture);
            }
        }

        internal static string StatusExportFeatures {
            get {
                return ResourceManager.GetString("StatusExportFeatures", resourceCulture);
            }
        }

        internal static string StatusMessageStartCoordinateSystemTransformation {
            get {
                return ResourceManager.GetString("StatusMessageStartCoordinateSystemTransformation", resourceCulture);
            }
        }

        internal static string SuccessfullySavedTheFormatDefinition {
            get {
                return ResourceManager.GetString("SuccessfullySavedTheFormatDefinition", resourceCulture);
            }
        }

        internal static string Summary {
            get {
                return ResourceManager.GetString("Summary", resourceCulture);
            }
        }

        internal static string SurveyDocumentFoundInWorkspace {
            get {
                return ResourceManager.GetString("SurveyDocumentFoundInWorkspace", resourceCulture);
            }
        }

        internal static string TaskRunning {
            get {
                return ResourceManager.GetString("TaskRunning", resourceCulture);
            }
        }

        internal static string TextEditor {
            get {
                return ResourceManager.GetString("TextEditor", resourceCulture);
            }
        }

        internal static string TheDirectoryDoesNotExist {
            get {
                return ResourceManager.GetString("TheDirectoryDoesNotExist", resourceCulture);
            }
        }

        internal static string Title {
            get {
                return ResourceManager.GetString("Title", resourceCulture);
            }
        }

        internal static string TitleExport {
            get {
                return ResourceManager.GetString("TitleExport", resourceCulture);
            }
        }

        internal static string ToolTipParsingByPosition {
            get {
                return ResourceManager.GetString("ToolTipParsingByPosition", resourceCulture);
            }
        }

        internal static string ToolTipParsingBySeparator {
            get {
                return ResourceManager.GetString("ToolTipParsingBySeparator", resourceCulture);
            }
        }

        internal static string TreeNodeWithCountTemplate {
            get {
                return ResourceManager.GetString("TreeNodeWithCountTemplate", resourceCulture);
            }
        }

        internal static string UndefinedFieldCode {
            get {
                return ResourceManager.GetString("UndefinedFieldCode", resourceCulture);
            }
        }

        internal static string ValueEasting {
            get {
                return ResourceManager.GetString("ValueEasting", resourceCulture);
            }
        }

        internal static string ValueFieldCode {
            get {
                return ResourceManager.GetString("ValueFieldCode", resourceCulture);
            }
        }

        internal static string ValueHeight {
            get {
                return ResourceManager.GetString("ValueHeight", resourceCulture);
            }
        }

        internal static string ValueHeightAccuracy {
            get {
                return ResourceManager.GetString("ValueHeightAccuracy", resourceCulture);
            }
        }

        internal static string ValueHeightIsReliable {
            get {
                return ResourceManager.GetString("ValueHeightIsReliable", resourceCulture);
            }
        }

        internal static string ValueHeightReliability {
            get {
                return ResourceManager.GetString("ValueHeightReliability", resourceCulture);
            }
        }

        internal static string ValueIdentifier {
            get {
                return ResourceManager.GetString("ValueIdentifier", resourceCulture);
            }
        }

        internal static string ValueNorthing {
            get {
                return ResourceManager.GetString("ValueNorthing", resourceCulture);
            }
        }

        internal static string ValuePositionAccuracy {
            get {
                return ResourceManager.GetString("ValuePositionAccuracy", resourceCulture);
            }
        }

        internal static string ValuePositionIsReliable {
            get {
                return ResourceManager.GetString("ValuePositionIsReliable", resourceCulture);
            }
        }

        internal static string ValuePositionReliability {
            get {
                return ResourceManager.GetString("ValuePositionReliability", resourceCulture);
            }
        }

        internal static string Warning {
            get {
                return ResourceManager.GetString("Warning", resourceCulture);
            }
        }

        internal static string WorkflowTitleCoordinateExport {
            get {
                return ResourceManager.GetString("WorkflowTitleCoordinateExport", resourceCulture);
            }
        }

        internal static string Yes {
            get {
                return ResourceManager.GetString("Yes", resourceCulture);
            }
        }
    }
}
