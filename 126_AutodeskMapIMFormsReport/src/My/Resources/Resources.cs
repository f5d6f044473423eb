#pragma warning disable CS1591

namespace Autodesk.Map.IM.Forms.Report.My.Resources {
    
    
    /// <summary>
    ///   Provides access to the string resources.
    /// </summary>
    [global::Microsoft.VisualBasic.CompilerServices.StandardModuleAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::Microsoft.VisualBasic.HideModuleName()]
    internal sealed class Resources {
        
        /// <summary>
        /// Holds the single manager behind every string property. It is null until the first read
        /// of ResourceManager, is set once there, and nothing in this class clears it afterwards,
        /// so it lives for the rest of the application domain.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Override culture shared by every property in the class and by every thread, because the
        /// field is static. It stays null unless Culture is assigned, and null makes GetString fall
        /// back to the current thread's CurrentUICulture on each call.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        /// Marking the member as advanced hides it from completion lists in editors set to hide
        /// advanced members. Its accessibility does not change, and code in the assembly can still
        /// call it directly.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            // Every string getter below reaches the resources through this accessor, so the first
            // string read anywhere in the program is what triggers construction of the manager.
            get {
                // No lock guards this check. If two threads make their first read at the same
                // moment, each can build a manager, and the later assignment replaces the earlier
                // one. Both are built from the same base name and assembly, so they resolve keys
                // alike.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name must equal the manifest name of the embedded neutral resources
                    // without the ".resources" suffix. Passing this class's own assembly makes the
                    // lookup search that assembly and the satellite assemblies placed beside it.
                    // If the base name matches nothing and no satellite supplies the key, the
                    // first GetString call throws MissingManifestResourceException rather than
                    // returning null.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Autodesk.Map.IM.Forms.Report.Resources", typeof(Resources).Assembly);
                    // The construction goes through a local, so the field only ever receives a
                    // fully built manager. A reader never sees a partly initialised instance here.
                    resourceMan = temp;
                }
                // Later calls skip the null check's body and return the same instance. That
                // instance caches each culture's resource set after loading it, so repeated
                // lookups reuse the sets already loaded and do not read the assembly again.
                return resourceMan;
            }
        }
        
        /// <summary>
        /// Lets code in the assembly pin all lookups to one culture regardless of the thread's UI
        /// culture. It is hidden from completion lists the same way as ResourceManager.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                // Returns whatever was last assigned, and null until then. A null here does not
                // mean invariant: it means each lookup uses the calling thread's CurrentUICulture
                // at that moment.
                return resourceCulture;
            }
            set {
                // The value is stored without checks and takes effect on the next property read on
                // any thread. For example, after setting de-AT, a lookup tries the de-AT
                // satellite, then the de satellite, and then the neutral resources in the main
                // assembly. Assigning null restores per-thread behaviour.
                resourceCulture = value;
            }
        }
        
        /// <summary>
        /// Each string property follows one pattern: the key literal equals the property name, and
        /// the getter passes it to GetString with the shared culture. A key that no culture in the
        /// fallback chain contains yields null, so callers that display or format the result
        /// receive null rather than an exception.
        /// </summary>
        internal static string AddTextControl {
            get {
                // GetString throws InvalidOperationException if the entry under this key holds a
                // non-string object. So the resource entry must be a plain string for this
                // property to work.
                return ResourceManager.GetString("AddTextControl", resourceCulture);
            }
        }
        
        /// <summary>
        /// Nothing is stored between reads. Reading the property twice performs two lookups, and a
        /// Culture change between them can give two different texts for the same key.
        /// </summary>
        internal static string ApplicationTitle {
            get {
                return ResourceManager.GetString("ApplicationTitle", resourceCulture);
            }
        }
        
        /// <summary>
        /// The literal must stay character-for-character identical to the resource entry name,
        /// spelled exactly as it is here. The manager matches keys case-sensitively by default, and
        /// nothing in this class turns on IgnoreCase.
        /// </summary>
        internal static string AReportWithThisNameAllreadyExists {
            get {
                return ResourceManager.GetString("AReportWithThisNameAllreadyExists", resourceCulture);
            }
        }
        
        internal static string Chart {
            get {
                return ResourceManager.GetString("Chart", resourceCulture);
            }
        }
        
        /// <summary>
        /// The two chart messages are independent entries. Which one a caller shows is decided
        /// outside this class, and both resolve through the same culture chain.
        /// </summary>
        internal static string ChartInvalidData {
            get {
                return ResourceManager.GetString("ChartInvalidData", resourceCulture);
            }
        }
        
        internal static string ChartInvalidSql {
            get {
                return ResourceManager.GetString("ChartInvalidSql", resourceCulture);
            }
        }
        
        /// <summary>
        /// This entry and CheckDoneProblemsSeeLog are looked up separately. The caller picks one
        /// according to the outcome of its check; this class holds no state about that outcome.
        /// </summary>
        internal static string CheckDoneNoProblems {
            get {
                return ResourceManager.GetString("CheckDoneNoProblems", resourceCulture);
            }
        }
        
        internal static string CheckDoneProblemsSeeLog {
            get {
                return ResourceManager.GetString("CheckDoneProblemsSeeLog", resourceCulture);
            }
        }
        
        /// <summary>
        /// The text comes back exactly as stored in the resource entry, with no trimming or other
        /// processing applied on the way.
        /// </summary>
        internal static string CheckingReports {
            get {
                return ResourceManager.GetString("CheckingReports", resourceCulture);
            }
        }
        
        internal static string CheckSyntax {
            get {
                return ResourceManager.GetString("CheckSyntax", resourceCulture);
            }
        }
        
        internal static string CodeIsOk {
            get {
                return ResourceManager.GetString("CodeIsOk", resourceCulture);
            }
        }
        
        internal static string CodeLine {
            get {
                return ResourceManager.GetString("CodeLine", resourceCulture);
            }
        }
        
        internal static string Column {
            get {
                return ResourceManager.GetString("Column", resourceCulture);
            }
        }
        
        /// <summary>
        /// The stored text is returned unformatted. If it contains composite-format placeholders,
        /// the caller fills them, for example with string.Format. A mismatch between placeholders
        /// and arguments then surfaces at that call and not in this getter.
        /// </summary>
        internal static string ColumnXyNotFoundInSum {
            get {
                return ResourceManager.GetString("ColumnXyNotFoundInSum", resourceCulture);
            }
        }
        
        /// <summary>
        /// The value resolves through the thread's UI culture unless Culture is set, so two threads
        /// with different UI cultures can read different titles at the same time.
        /// </summary>
        internal static string DefaultReportHtmlTitle {
            get {
                return ResourceManager.GetString("DefaultReportHtmlTitle", resourceCulture);
            }
        }
        
        internal static string DefaultReportName {
            get {
                return ResourceManager.GetString("DefaultReportName", resourceCulture);
            }
        }
        
        internal static string DefinitionSavedAsReport {
            get {
                return ResourceManager.GetString("DefinitionSavedAsReport", resourceCulture);
            }
        }
        
        internal static string DeleteReportTitle {
            get {
                return ResourceManager.GetString("DeleteReportTitle", resourceCulture);
            }
        }
        
        internal static string DeleteSelectedReports {
            get {
                return ResourceManager.GetString("DeleteSelectedReports", resourceCulture);
            }
        }
        
        /// <summary>
        /// All of the Error entries are read when the message is needed. An error message built
        /// after a Culture change therefore uses the new culture, even if the failure itself
        /// happened earlier.
        /// </summary>
        internal static string ErrorCompilingUserdefinedFunctions {
            get {
                return ResourceManager.GetString("ErrorCompilingUserdefinedFunctions", resourceCulture);
            }
        }
        
        internal static string ErrorExecutingChartScripting {
            get {
                return ResourceManager.GetString("ErrorExecutingChartScripting", resourceCulture);
            }
        }
        
        internal static string ErrorInFunction {
            get {
                return ResourceManager.GetString("ErrorInFunction", resourceCulture);
            }
        }
        
        internal static string ErrorInScriptCodeOfReport {
            get {
                return ResourceManager.GetString("ErrorInScriptCodeOfReport", resourceCulture);
            }
        }
        
        internal static string ErrorInUserdefinedFunction {
            get {
                return ResourceManager.GetString("ErrorInUserdefinedFunction", resourceCulture);
            }
        }
        
        internal static string ErrorMeasureAttribute {
            get {
                return ResourceManager.GetString("ErrorMeasureAttribute", resourceCulture);
            }
        }
        
        internal static string ErrorMeasureField {
            get {
                return ResourceManager.GetString("ErrorMeasureField", resourceCulture);
            }
        }
        
        internal static string ErrorMeasureItem {
            get {
                return ResourceManager.GetString("ErrorMeasureItem", resourceCulture);
            }
        }
        
        /// <summary>
        /// This getter itself depends on the resource manager and the loaded resource sets. It adds
        /// no handling of its own for failures raised during the lookup.
        /// </summary>
        internal static string ErrorOutOfWin32Handles {
            get {
                return ResourceManager.GetString("ErrorOutOfWin32Handles", resourceCulture);
            }
        }
        
        internal static string ErrorText {
            get {
                return ResourceManager.GetString("ErrorText", resourceCulture);
            }
        }
        
        internal static string FileNameTooLong {
            get {
                return ResourceManager.GetString("FileNameTooLong", resourceCulture);
            }
        }
        
        internal static string Form {
            get {
                return ResourceManager.GetString("Form", resourceCulture);
            }
        }
        
        internal static string FunctionName {
            get {
                return ResourceManager.GetString("FunctionName", resourceCulture);
            }
        }
        
        internal static string GroupCanNotBeRemoved {
            get {
                return ResourceManager.GetString("GroupCanNotBeRemoved", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key begins with lowercase help_, and its literal has to match the resource entry
        /// exactly as written here for the lookup to find it.
        /// </summary>
        internal static string help_AddDBContorlDialog {
            get {
                return ResourceManager.GetString("help_AddDBContorlDialog", resourceCulture);
            }
        }
        
        internal static string help_AddTBControlDialog {
            get {
                return ResourceManager.GetString("help_AddTBControlDialog", resourceCulture);
            }
        }
        
        internal static string help_ContentEditorDialog {
            get {
                return ResourceManager.GetString("help_ContentEditorDialog", resourceCulture);
            }
        }
        
        internal static string help_ErrorListDialog {
            get {
                return ResourceManager.GetString("help_ErrorListDialog", resourceCulture);
            }
        }
        
        /// <summary>
        /// Each help entry is an ordinary string resource. This class attaches no behaviour to it,
        /// and whatever the caller does with the text happens elsewhere.
        /// </summary>
        internal static string help_FunctionCodeDialog {
            get {
                return ResourceManager.GetString("help_FunctionCodeDialog", resourceCulture);
            }
        }
        
        internal static string help_OptionDialog {
            get {
                return ResourceManager.GetString("help_OptionDialog", resourceCulture);
            }
        }
        
        internal static string help_ParameterDialog {
            get {
                return ResourceManager.GetString("help_ParameterDialog", resourceCulture);
            }
        }
        
        internal static string help_PlugInDialog {
            get {
                return ResourceManager.GetString("help_PlugInDialog", resourceCulture);
            }
        }
        
        internal static string help_ReportCreateWizzard {
            get {
                return ResourceManager.GetString("help_ReportCreateWizzard", resourceCulture);
            }
        }
        
        internal static string help_ReportNewEditDialog {
            get {
                return ResourceManager.GetString("help_ReportNewEditDialog", resourceCulture);
            }
        }
        
        internal static string help_ReportOpenDialog {
            get {
                return ResourceManager.GetString("help_ReportOpenDialog", resourceCulture);
            }
        }
        
        internal static string help_ReportRemoveDialog {
            get {
                return ResourceManager.GetString("help_ReportRemoveDialog", resourceCulture);
            }
        }
        
        internal static string help_SqlExpressionDialog {
            get {
                return ResourceManager.GetString("help_SqlExpressionDialog", resourceCulture);
            }
        }
        
        /// <summary>
        /// The capital H sets this key apart from the lowercase help_ keys around it. With
        /// case-sensitive matching it names its own entry, so changing the case on either side
        /// alone makes the getter return null.
        /// </summary>
        internal static string Help_SqlRelationWizzard {
            get {
                return ResourceManager.GetString("Help_SqlRelationWizzard", resourceCulture);
            }
        }
        
        internal static string Help_SqlWorkbenchDialog {
            get {
                return ResourceManager.GetString("Help_SqlWorkbenchDialog", resourceCulture);
            }
        }
        
        internal static string help_UnitForm {
            get {
                return ResourceManager.GetString("help_UnitForm", resourceCulture);
            }
        }
        
        internal static string Information {
            get {
                return ResourceManager.GetString("Information", resourceCulture);
            }
        }
        
        /// <summary>
        /// The property name and key keep the same mixed casing. Renaming the property breaks
        /// callers at compile time, but changing only the key string fails quietly at run time with
        /// null.
        /// </summary>
        internal static string InValidDLL {
            get {
                return ResourceManager.GetString("InValidDLL", resourceCulture);
            }
        }
        
        internal static string InvalidSelectStatement {
            get {
                return ResourceManager.GetString("InvalidSelectStatement", resourceCulture);
            }
        }
        
        internal static string InvalidXML {
            get {
                return ResourceManager.GetString("InvalidXML", resourceCulture);
            }
        }
        
        internal static string InvalidXMLFile {
            get {
                return ResourceManager.GetString("InvalidXMLFile", resourceCulture);
            }
        }
        
        internal static string Landscape {
            get {
                return ResourceManager.GetString("Landscape", resourceCulture);
            }
        }
        
        internal static string Line {
            get {
                return ResourceManager.GetString("Line", resourceCulture);
            }
        }
        
        internal static string Loading {
            get {
                return ResourceManager.GetString("Loading", resourceCulture);
            }
        }
        
        internal static string MemoryTableNotFound {
            get {
                return ResourceManager.GetString("MemoryTableNotFound", resourceCulture);
            }
        }
        
        internal static string MenuEntryReportDesigner {
            get {
                return ResourceManager.GetString("MenuEntryReportDesigner", resourceCulture);
            }
        }
        
        /// <summary>
        /// The MessageBoxTitle entries are separate keys with no shared prefix logic. Each getter
        /// looks up exactly one name and never composes a key from parts.
        /// </summary>
        internal static string MessageBoxTitle {
            get {
                return ResourceManager.GetString("MessageBoxTitle", resourceCulture);
            }
        }
        
        internal static string MessageBoxTitleActionContainsNoPages {
            get {
                return ResourceManager.GetString("MessageBoxTitleActionContainsNoPages", resourceCulture);
            }
        }
        
        internal static string MessageBoxTitleActionNoPaperSizesForDefaultPrinter {
            get {
                return ResourceManager.GetString("MessageBoxTitleActionNoPaperSizesForDefaultPrinter", resourceCulture);
            }
        }
        
        internal static string MessageBoxTitleActionNoPrinterInstalled {
            get {
                return ResourceManager.GetString("MessageBoxTitleActionNoPrinterInstalled", resourceCulture);
            }
        }
        
        internal static string MessageBoxTitleActionPaperFormatNotSupported {
            get {
                return ResourceManager.GetString("MessageBoxTitleActionPaperFormatNotSupported", resourceCulture);
            }
        }
        
        /// <summary>
        /// This entry, AReportWithThisNameAllreadyExists and NameAlreadyExists are distinct keys.
        /// Editing the text of one leaves the others unchanged, because no property here reuses
        /// another's key.
        /// </summary>
        internal static string MsgDuplicateReportName {
            get {
                return ResourceManager.GetString("MsgDuplicateReportName", resourceCulture);
            }
        }
        
        internal static string MsgStringLiteralTooLong {
            get {
                return ResourceManager.GetString("MsgStringLiteralTooLong", resourceCulture);
            }
        }
        
        internal static string MsgUnableToUpdateReport {
            get {
                return ResourceManager.GetString("MsgUnableToUpdateReport", resourceCulture);
            }
        }
        
        internal static string NameAlreadyExists {
            get {
                return ResourceManager.GetString("NameAlreadyExists", resourceCulture);
            }
        }
        
        internal static string NewFunction {
            get {
                return ResourceManager.GetString("NewFunction", resourceCulture);
            }
        }
        
        internal static string NewName {
            get {
                return ResourceManager.GetString("NewName", resourceCulture);
            }
        }
        
        internal static string NewParameter {
            get {
                return ResourceManager.GetString("NewParameter", resourceCulture);
            }
        }
        
        internal static string NewPluginFunction {
            get {
                return ResourceManager.GetString("NewPluginFunction", resourceCulture);
            }
        }
        
        internal static string NewReport {
            get {
                return ResourceManager.GetString("NewReport", resourceCulture);
            }
        }
        
        internal static string NewSql {
            get {
                return ResourceManager.GetString("NewSql", resourceCulture);
            }
        }
        
        internal static string NoDialogXYAvailable {
            get {
                return ResourceManager.GetString("NoDialogXYAvailable", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key starts lowercase, unlike most of its neighbours. The lookup uses the literal
        /// exactly as written, so its spelling and case must match the resource entry.
        /// </summary>
        internal static string noPagesInReport {
            get {
                return ResourceManager.GetString("noPagesInReport", resourceCulture);
            }
        }
        
        internal static string NoPapersizesForDefaultPrinter {
            get {
                return ResourceManager.GetString("NoPapersizesForDefaultPrinter", resourceCulture);
            }
        }
        
        internal static string NoPrintersAreInstalled {
            get {
                return ResourceManager.GetString("NoPrintersAreInstalled", resourceCulture);
            }
        }
        
        internal static string NoReportDefinitionsFoundInFile {
            get {
                return ResourceManager.GetString("NoReportDefinitionsFoundInFile", resourceCulture);
            }
        }
        
        internal static string NoReportFile {
            get {
                return ResourceManager.GetString("NoReportFile", resourceCulture);
            }
        }
        
        internal static string NoReportnameDefined {
            get {
                return ResourceManager.GetString("NoReportnameDefined", resourceCulture);
            }
        }
        
        internal static string NoReportsFile {
            get {
                return ResourceManager.GetString("NoReportsFile", resourceCulture);
            }
        }
        
        internal static string NoSQLDefinedForThisGroup {
            get {
                return ResourceManager.GetString("NoSQLDefinedForThisGroup", resourceCulture);
            }
        }
        
        internal static string NoViewerFound {
            get {
                return ResourceManager.GetString("NoViewerFound", resourceCulture);
            }
        }
        
        internal static string OnlyWorksWithIE {
            get {
                return ResourceManager.GetString("OnlyWorksWithIE", resourceCulture);
            }
        }
        
        /// <summary>
        /// The long and short variants are separate entries. Choosing between them is left to the
        /// caller; the getters only fetch the stored text.
        /// </summary>
        internal static string pageOfLong {
            get {
                return ResourceManager.GetString("pageOfLong", resourceCulture);
            }
        }
        
        internal static string pageOfShort {
            get {
                return ResourceManager.GetString("pageOfShort", resourceCulture);
            }
        }
        
        internal static string pageSizeTooLarge {
            get {
                return ResourceManager.GetString("pageSizeTooLarge", resourceCulture);
            }
        }
        
        internal static string paperSizeNotHandledByPrinter {
            get {
                return ResourceManager.GetString("paperSizeNotHandledByPrinter", resourceCulture);
            }
        }
        
        internal static string paperWidthHeightInvalid {
            get {
                return ResourceManager.GetString("paperWidthHeightInvalid", resourceCulture);
            }
        }
        
        internal static string ParameterName {
            get {
                return ResourceManager.GetString("ParameterName", resourceCulture);
            }
        }
        
        /// <summary>
        /// The message and its title are two lookups. Both use the same culture at the moment of
        /// each read, so changing Culture between the two reads can mix languages.
        /// </summary>
        internal static string PDFPrinterNotExist {
            get {
                return ResourceManager.GetString("PDFPrinterNotExist", resourceCulture);
            }
        }
        
        internal static string PDFPrinterNotExistTitle {
            get {
                return ResourceManager.GetString("PDFPrinterNotExistTitle", resourceCulture);
            }
        }
        
        internal static string PleaseCloseThePdfViewer {
            get {
                return ResourceManager.GetString("PleaseCloseThePdfViewer", resourceCulture);
            }
        }
        
        /// <summary>
        /// Every PleaseSelect entry is resolved on demand with no default. A missing translation
        /// falls back along the culture chain to the neutral text, and only a key absent everywhere
        /// gives null.
        /// </summary>
        internal static string PleaseSelect {
            get {
                return ResourceManager.GetString("PleaseSelect", resourceCulture);
            }
        }
        
        internal static string PleaseSelectAControlFirst {
            get {
                return ResourceManager.GetString("PleaseSelectAControlFirst", resourceCulture);
            }
        }
        
        internal static string PleaseSelectAFileFrom {
            get {
                return ResourceManager.GetString("PleaseSelectAFileFrom", resourceCulture);
            }
        }
        
        internal static string PleaseSelectBodyZone {
            get {
                return ResourceManager.GetString("PleaseSelectBodyZone", resourceCulture);
            }
        }
        
        internal static string PleaseSelectOnlyOneControl {
            get {
                return ResourceManager.GetString("PleaseSelectOnlyOneControl", resourceCulture);
            }
        }
        
        internal static string PlugInFunctionName {
            get {
                return ResourceManager.GetString("PlugInFunctionName", resourceCulture);
            }
        }
        
        internal static string PlugInNotFound {
            get {
                return ResourceManager.GetString("PlugInNotFound", resourceCulture);
            }
        }
        
        internal static string Portrait {
            get {
                return ResourceManager.GetString("Portrait", resourceCulture);
            }
        }
        
        internal static string PositionValidationMessage {
            get {
                return ResourceManager.GetString("PositionValidationMessage", resourceCulture);
            }
        }
        
        internal static string PrepareReport {
            get {
                return ResourceManager.GetString("PrepareReport", resourceCulture);
            }
        }
        
        internal static string PriorityChangeAlarm {
            get {
                return ResourceManager.GetString("PriorityChangeAlarm", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Property_All keys share a prefix, but nothing here enumerates or filters by it. To
        /// reach a new entry through this class, both a resource entry and a matching getter with
        /// the identical key literal are needed.
        /// </summary>
        internal static string Property_All_AfterQuery {
            get {
                return ResourceManager.GetString("Property_All_AfterQuery", resourceCulture);
            }
        }
        
        internal static string Property_All_AutoSize {
            get {
                return ResourceManager.GetString("Property_All_AutoSize", resourceCulture);
            }
        }
        
        internal static string Property_All_BeforeQuery {
            get {
                return ResourceManager.GetString("Property_All_BeforeQuery", resourceCulture);
            }
        }
        
        internal static string Property_All_Config {
            get {
                return ResourceManager.GetString("Property_All_Config", resourceCulture);
            }
        }
        
        internal static string Property_All_Content {
            get {
                return ResourceManager.GetString("Property_All_Content", resourceCulture);
            }
        }
        
        /// <summary>
        /// The lookup returns the display text for this key only. How the text is tied to an actual
        /// control property is handled outside this class.
        /// </summary>
        internal static string Property_All_DynamicMultiLine {
            get {
                return ResourceManager.GetString("Property_All_DynamicMultiLine", resourceCulture);
            }
        }
        
        internal static string Property_All_FillColor {
            get {
                return ResourceManager.GetString("Property_All_FillColor", resourceCulture);
            }
        }
        
        internal static string Property_All_FontBold {
            get {
                return ResourceManager.GetString("Property_All_FontBold", resourceCulture);
            }
        }
        
        internal static string Property_All_FontItalic {
            get {
                return ResourceManager.GetString("Property_All_FontItalic", resourceCulture);
            }
        }
        
        internal static string Property_All_FontName {
            get {
                return ResourceManager.GetString("Property_All_FontName", resourceCulture);
            }
        }
        
        internal static string Property_All_FontSize {
            get {
                return ResourceManager.GetString("Property_All_FontSize", resourceCulture);
            }
        }
        
        internal static string Property_All_FontStrikeout {
            get {
                return ResourceManager.GetString("Property_All_FontStrikeout", resourceCulture);
            }
        }
        
        internal static string Property_All_FontUnderlined {
            get {
                return ResourceManager.GetString("Property_All_FontUnderlined", resourceCulture);
            }
        }
        
        internal static string Property_All_ForeColor {
            get {
                return ResourceManager.GetString("Property_All_ForeColor", resourceCulture);
            }
        }
        
        internal static string Property_All_Format {
            get {
                return ResourceManager.GetString("Property_All_Format", resourceCulture);
            }
        }
        
        internal static string Property_All_Glue {
            get {
                return ResourceManager.GetString("Property_All_Glue", resourceCulture);
            }
        }
        
        internal static string Property_All_Height {
            get {
                return ResourceManager.GetString("Property_All_Height", resourceCulture);
            }
        }
        
        internal static string Property_All_HorizontalAlign {
            get {
                return ResourceManager.GetString("Property_All_HorizontalAlign", resourceCulture);
            }
        }
        
        internal static string Property_All_KeepSize {
            get {
                return ResourceManager.GetString("Property_All_KeepSize", resourceCulture);
            }
        }
        
        internal static string Property_All_Left {
            get {
                return ResourceManager.GetString("Property_All_Left", resourceCulture);
            }
        }
        
        internal static string Property_All_LineSize {
            get {
                return ResourceManager.GetString("Property_All_LineSize", resourceCulture);
            }
        }
        
        internal static string Property_All_Locked {
            get {
                return ResourceManager.GetString("Property_All_Locked", resourceCulture);
            }
        }
        
        internal static string Property_All_PageBreakBefore {
            get {
                return ResourceManager.GetString("Property_All_PageBreakBefore", resourceCulture);
            }
        }
        
        internal static string Property_All_Parallel {
            get {
                return ResourceManager.GetString("Property_All_Parallel", resourceCulture);
            }
        }
        
        internal static string Property_All_PdfFontName {
            get {
                return ResourceManager.GetString("Property_All_PdfFontName", resourceCulture);
            }
        }
        
        internal static string Property_All_PictureFile {
            get {
                return ResourceManager.GetString("Property_All_PictureFile", resourceCulture);
            }
        }
        
        internal static string Property_All_Priority {
            get {
                return ResourceManager.GetString("Property_All_Priority", resourceCulture);
            }
        }
        
        /// <summary>
        /// As with the other Property_All entries, the result depends on the culture active when
        /// the property is read, not on when the manager was built.
        /// </summary>
        internal static string Property_All_RepeatHeadOnNewPage {
            get {
                return ResourceManager.GetString("Property_All_RepeatHeadOnNewPage", resourceCulture);
            }
        }
        
        internal static string Property_All_ResetPageCounter {
            get {
                return ResourceManager.GetString("Property_All_ResetPageCounter", resourceCulture);
            }
        }
        
        internal static string Property_All_Script {
            get {
                return ResourceManager.GetString("Property_All_Script", resourceCulture);
            }
        }
        
        internal static string Property_All_ShowFoot {
            get {
                return ResourceManager.GetString("Property_All_ShowFoot", resourceCulture);
            }
        }
        
        internal static string Property_All_ShowHead {
            get {
                return ResourceManager.GetString("Property_All_ShowHead", resourceCulture);
            }
        }
        
        internal static string Property_All_Sql {
            get {
                return ResourceManager.GetString("Property_All_Sql", resourceCulture);
            }
        }
        
        internal static string Property_All_SqlSource {
            get {
                return ResourceManager.GetString("Property_All_SqlSource", resourceCulture);
            }
        }
        
        internal static string Property_All_Suppress {
            get {
                return ResourceManager.GetString("Property_All_Suppress", resourceCulture);
            }
        }
        
        internal static string Property_All_SuppressDuplicates {
            get {
                return ResourceManager.GetString("Property_All_SuppressDuplicates", resourceCulture);
            }
        }
        
        internal static string Property_All_SuppressIfNoRecords {
            get {
                return ResourceManager.GetString("Property_All_SuppressIfNoRecords", resourceCulture);
            }
        }
        
        internal static string Property_All_Top {
            get {
                return ResourceManager.GetString("Property_All_Top", resourceCulture);
            }
        }
        
        internal static string Property_All_Vertical {
            get {
                return ResourceManager.GetString("Property_All_Vertical", resourceCulture);
            }
        }
        
        internal static string Property_All_VerticalAlign {
            get {
                return ResourceManager.GetString("Property_All_VerticalAlign", resourceCulture);
            }
        }
        
        internal static string Property_All_VerticalAutoHeight {
            get {
                return ResourceManager.GetString("Property_All_VerticalAutoHeight", resourceCulture);
            }
        }
        
        internal static string Property_All_Width {
            get {
                return ResourceManager.GetString("Property_All_Width", resourceCulture);
            }
        }
        
        internal static string Property_All_WidthAscii {
            get {
                return ResourceManager.GetString("Property_All_WidthAscii", resourceCulture);
            }
        }
        
        /// <summary>
        /// This is the last of the Property_All group. Like the rest, it performs one keyed lookup
        /// per read and caches nothing in this class.
        /// </summary>
        internal static string Property_All_WordWrap {
            get {
                return ResourceManager.GetString("Property_All_WordWrap", resourceCulture);
            }
        }
        
        internal static string RenameReport {
            get {
                return ResourceManager.GetString("RenameReport", resourceCulture);
            }
        }
        
        internal static string RenameReportTitle {
            get {
                return ResourceManager.GetString("RenameReportTitle", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Report entries from here on are separate keys. Each read reaches the manager through
        /// the lazily initialised property, so reading any of them first would also trigger
        /// construction.
        /// </summary>
        internal static string ReportBody {
            get {
                return ResourceManager.GetString("ReportBody", resourceCulture);
            }
        }
        
        internal static string ReportDetail {
            get {
                return ResourceManager.GetString("ReportDetail", resourceCulture);
            }
        }
        
        internal static string ReportFoot {
            get {
                return ResourceManager.GetString("ReportFoot", resourceCulture);
            }
        }
        
        internal static string ReportGroup {
            get {
                return ResourceManager.GetString("ReportGroup", resourceCulture);
            }
        }
        
        internal static string ReportHasNoParameter {
            get {
                return ResourceManager.GetString("ReportHasNoParameter", resourceCulture);
            }
        }
        
        internal static string ReportHead {
            get {
                return ResourceManager.GetString("ReportHead", resourceCulture);
            }
        }
        
        internal static string Reportname {
            get {
                return ResourceManager.GetString("Reportname", resourceCulture);
            }
        }
        
        internal static string ReportNameCannotBeNull {
            get {
                return ResourceManager.GetString("ReportNameCannotBeNull", resourceCulture);
            }
        }
        
        internal static string ReportNameInvalid {
            get {
                return ResourceManager.GetString("ReportNameInvalid", resourceCulture);
            }
        }
        
        internal static string ReportPage {
            get {
                return ResourceManager.GetString("ReportPage", resourceCulture);
            }
        }
        
        internal static string ReportPreview {
            get {
                return ResourceManager.GetString("ReportPreview", resourceCulture);
            }
        }
        
        internal static string ReportSection {
            get {
                return ResourceManager.GetString("ReportSection", resourceCulture);
            }
        }
        
        internal static string ReportZone {
            get {
                return ResourceManager.GetString("ReportZone", resourceCulture);
            }
        }
        
        internal static string SaveBeforeExport {
            get {
                return ResourceManager.GetString("SaveBeforeExport", resourceCulture);
            }
        }
        
        internal static string SaveBeforeExportHint {
            get {
                return ResourceManager.GetString("SaveBeforeExportHint", resourceCulture);
            }
        }
        
        /// <summary>
        /// The returned text is not combined with any other resource here. A caller that needs a
        /// composite message joins the pieces itself.
        /// </summary>
        internal static string SaveChangesToCheck {
            get {
                return ResourceManager.GetString("SaveChangesToCheck", resourceCulture);
            }
        }
        
        internal static string SaveCurrentReport {
            get {
                return ResourceManager.GetString("SaveCurrentReport", resourceCulture);
            }
        }
        
        internal static string SelectedDirectoryNotValid {
            get {
                return ResourceManager.GetString("SelectedDirectoryNotValid", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key starts with a lowercase letter, and the literal is used exactly as written.
        /// </summary>
        internal static string sNewTitle {
            get {
                return ResourceManager.GetString("sNewTitle", resourceCulture);
            }
        }
        
        /// <summary>
        /// The special entries are plain strings like the others. Any meaning given to them, such
        /// as matching them against report text, lies in code outside this class.
        /// </summary>
        internal static string specialAverage {
            get {
                return ResourceManager.GetString("specialAverage", resourceCulture);
            }
        }
        
        internal static string specialContinuePage {
            get {
                return ResourceManager.GetString("specialContinuePage", resourceCulture);
            }
        }
        
        internal static string specialNotFirstRecord {
            get {
                return ResourceManager.GetString("specialNotFirstRecord", resourceCulture);
            }
        }
        
        internal static string specialPageCount {
            get {
                return ResourceManager.GetString("specialPageCount", resourceCulture);
            }
        }
        
        internal static string specialPageIndex {
            get {
                return ResourceManager.GetString("specialPageIndex", resourceCulture);
            }
        }
        
        internal static string specialPageOf {
            get {
                return ResourceManager.GetString("specialPageOf", resourceCulture);
            }
        }
        
        /// <summary>
        /// If this entry holds placeholders for a parameter, the getter leaves them in place and
        /// returns the raw pattern for the caller to fill.
        /// </summary>
        internal static string specialPageOfParameter {
            get {
                return ResourceManager.GetString("specialPageOfParameter", resourceCulture);
            }
        }
        
        internal static string specialPrintDate {
            get {
                return ResourceManager.GetString("specialPrintDate", resourceCulture);
            }
        }
        
        internal static string specialPrintTime {
            get {
                return ResourceManager.GetString("specialPrintTime", resourceCulture);
            }
        }
        
        internal static string specialRecordCount {
            get {
                return ResourceManager.GetString("specialRecordCount", resourceCulture);
            }
        }
        
        internal static string specialRecordIndex {
            get {
                return ResourceManager.GetString("specialRecordIndex", resourceCulture);
            }
        }
        
        internal static string specialSum {
            get {
                return ResourceManager.GetString("specialSum", resourceCulture);
            }
        }
        
        internal static string SqlName {
            get {
                return ResourceManager.GetString("SqlName", resourceCulture);
            }
        }
        
        internal static string SQLSourceNotDatabasetable {
            get {
                return ResourceManager.GetString("SQLSourceNotDatabasetable", resourceCulture);
            }
        }
        
        /// <summary>
        /// The resource manager itself only loads and caches resource sets. This getter supplies
        /// the key and culture and does no other work.
        /// </summary>
        internal static string SqlwithParametersCanNotBeTested {
            get {
                return ResourceManager.GetString("SqlwithParametersCanNotBeTested", resourceCulture);
            }
        }
        
        internal static string TableNotFound {
            get {
                return ResourceManager.GetString("TableNotFound", resourceCulture);
            }
        }
        
        internal static string Text {
            get {
                return ResourceManager.GetString("Text", resourceCulture);
            }
        }
        
        internal static string TextToInsert {
            get {
                return ResourceManager.GetString("TextToInsert", resourceCulture);
            }
        }
        
        /// <summary>
        /// The toolbar entries resolve through the same shared culture. Changing Culture before the
        /// toolbar texts are read changes all of them together, because every getter reads the one
        /// static field.
        /// </summary>
        internal static string ToolbarButtonAddDBControl {
            get {
                return ResourceManager.GetString("ToolbarButtonAddDBControl", resourceCulture);
            }
        }
        
        internal static string ToolbarButtonAddLabel {
            get {
                return ResourceManager.GetString("ToolbarButtonAddLabel", resourceCulture);
            }
        }
        
        internal static string ToolbarButtonAddLine {
            get {
                return ResourceManager.GetString("ToolbarButtonAddLine", resourceCulture);
            }
        }
        
        internal static string ToolbarButtonChart {
            get {
                return ResourceManager.GetString("ToolbarButtonChart", resourceCulture);
            }
        }
        
        internal static string ToolbarButtonNew {
            get {
                return ResourceManager.GetString("ToolbarButtonNew", resourceCulture);
            }
        }
        
        internal static string ToolbarButtonOpen {
            get {
                return ResourceManager.GetString("ToolbarButtonOpen", resourceCulture);
            }
        }
        
        internal static string ToolbarButtonPicture {
            get {
                return ResourceManager.GetString("ToolbarButtonPicture", resourceCulture);
            }
        }
        
        internal static string ToolbarButtonPreView {
            get {
                return ResourceManager.GetString("ToolbarButtonPreView", resourceCulture);
            }
        }
        
        internal static string ToolbarButtonPrint {
            get {
                return ResourceManager.GetString("ToolbarButtonPrint", resourceCulture);
            }
        }
        
        internal static string ToolbarButtonSave {
            get {
                return ResourceManager.GetString("ToolbarButtonSave", resourceCulture);
            }
        }
        
        internal static string Topobase {
            get {
                return ResourceManager.GetString("Topobase", resourceCulture);
            }
        }
        
        internal static string unableToAccessPrinterSettings {
            get {
                return ResourceManager.GetString("unableToAccessPrinterSettings", resourceCulture);
            }
        }
        
        internal static string Units {
            get {
                return ResourceManager.GetString("Units", resourceCulture);
            }
        }
        
        internal static string Update {
            get {
                return ResourceManager.GetString("Update", resourceCulture);
            }
        }
        
        /// <summary>
        /// The text is returned as stored. Whatever numeric check leads a caller to show it happens
        /// outside this getter.
        /// </summary>
        internal static string UseNumericColumnForSumAndAvrg {
            get {
                return ResourceManager.GetString("UseNumericColumnForSumAndAvrg", resourceCulture);
            }
        }
        
        /// <summary>
        /// The ValidationMsg entries are looked up when a message is shown, so each read costs one
        /// dictionary lookup in the cached resource set for the active culture.
        /// </summary>
        internal static string ValidationMsgFunctionCodeNameIsRequired {
            get {
                return ResourceManager.GetString("ValidationMsgFunctionCodeNameIsRequired", resourceCulture);
            }
        }
        
        internal static string ValidationMsgParameterNameIsRequired {
            get {
                return ResourceManager.GetString("ValidationMsgParameterNameIsRequired", resourceCulture);
            }
        }
        
        internal static string ValidationMsgPlugInFunctionNameIsRequired {
            get {
                return ResourceManager.GetString("ValidationMsgPlugInFunctionNameIsRequired", resourceCulture);
            }
        }
        
        internal static string ValidationMsgSqlExpressionNameIsRequired {
            get {
                return ResourceManager.GetString("ValidationMsgSqlExpressionNameIsRequired", resourceCulture);
            }
        }
        
        /// <summary>
        /// This entry and the title variant below are separate keys. Neither getter checks any
        /// length itself; each only supplies the message text.
        /// </summary>
        internal static string ValidationMsgTextContentTooLong {
            get {
                return ResourceManager.GetString("ValidationMsgTextContentTooLong", resourceCulture);
            }
        }
        
        internal static string ValidationMsgTitleContentTooLong {
            get {
                return ResourceManager.GetString("ValidationMsgTitleContentTooLong", resourceCulture);
            }
        }
        
        internal static string Warning {
            get {
                return ResourceManager.GetString("Warning", resourceCulture);
            }
        }
        
        internal static string WebOptimized {
            get {
                return ResourceManager.GetString("WebOptimized", resourceCulture);
            }
        }
        
        internal static string wordFormular {
            get {
                return ResourceManager.GetString("wordFormular", resourceCulture);
            }
        }
        
        internal static string wordManage {
            get {
                return ResourceManager.GetString("wordManage", resourceCulture);
            }
        }
        
        internal static string wordPage {
            get {
                return ResourceManager.GetString("wordPage", resourceCulture);
            }
        }
        
        internal static string wordTableList {
            get {
                return ResourceManager.GetString("wordTableList", resourceCulture);
            }
        }
        
        /// <summary>
        /// The XmlExchange entries come from the same base name as every other property. A culture
        /// missing from the satellites falls back to the neutral text in the main assembly.
        /// </summary>
        internal static string XmlExchangeExportXml {
            get {
                return ResourceManager.GetString("XmlExchangeExportXml", resourceCulture);
            }
        }
        
        internal static string XmlExchangeImport {
            get {
                return ResourceManager.GetString("XmlExchangeImport", resourceCulture);
            }
        }
        
        internal static string XmlExchangeImportXml {
            get {
                return ResourceManager.GetString("XmlExchangeImportXml", resourceCulture);
            }
        }
        
        internal static string XmlExchangeSaveXml {
            get {
                return ResourceManager.GetString("XmlExchangeSaveXml", resourceCulture);
            }
        }
        
        internal static string XmlExchangeSaveXmlFile {
            get {
                return ResourceManager.GetString("XmlExchangeSaveXmlFile", resourceCulture);
            }
        }
        
        internal static string XmlExchangeWrite {
            get {
                return ResourceManager.GetString("XmlExchangeWrite", resourceCulture);
            }
        }
        
        /// <summary>
        /// This message and the next are independent entries. A caller can show either one without
        /// loading anything beyond the resource set already cached for its culture.
        /// </summary>
        internal static string YouCanNotRemoveThisPage {
            get {
                return ResourceManager.GetString("YouCanNotRemoveThisPage", resourceCulture);
            }
        }
        
        /// <summary>
        /// The final property follows the same pattern as all the others: one fixed key, the shared
        /// culture, and a null result if the key is absent from every culture in the chain.
        /// </summary>
        internal static string YouCanNotRemoveThisZone {
            get {
                return ResourceManager.GetString("YouCanNotRemoveThisZone", resourceCulture);
            }
        }
    }
}
