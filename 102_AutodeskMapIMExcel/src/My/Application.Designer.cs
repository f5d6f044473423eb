namespace Autodesk.Map.IM.Excel.My
{
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("MyTemplate", "10.0.0.0")]
    [global::Microsoft.VisualBasic.HideModuleName()]
    [global::Microsoft.VisualBasic.CompilerServices.StandardModuleAttribute()]
    static internal class MyProject
    {
        
        private static readonly ThreadSafeObjectProvider<global::Autodesk.Map.IM.Excel.My.MyComputer> m_ComputerObjectProvider = new ThreadSafeObjectProvider<global::Autodesk.Map.IM.Excel.My.MyComputer>();
        
        private static readonly ThreadSafeObjectProvider<global::Autodesk.Map.IM.Excel.My.MyApplication> m_AppObjectProvider = new ThreadSafeObjectProvider<global::Autodesk.Map.IM.Excel.My.MyApplication>();
        
        private static readonly ThreadSafeObjectProvider<global::Microsoft.VisualBasic.ApplicationServices.User> m_UserObjectProvider = new ThreadSafeObjectProvider<global::Microsoft.VisualBasic.ApplicationServices.User>();
        
        private static readonly ThreadSafeObjectProvider<MyWebServices> m_MyWebServicesObjectProvider = new ThreadSafeObjectProvider<MyWebServices>();
        
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        [global::Microsoft.VisualBasic.MyGroupCollection("System.Web.Services.Protocols.SoapHttpClientProtocol", "Create__Instance__", "Dispose__Instance__", "")]
        sealed internal class MyWebServices
        {
            
            [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
            [global::System.Diagnostics.DebuggerHidden()]
            public override bool Equals(object o)
            {
                return base.Equals(global::System.Runtime.CompilerServices.RuntimeHelpers.GetObjectValue(o));
            }
            
            [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
            [global::System.Diagnostics.DebuggerHidden()]
            public override int GetHashCode()
            {
                return base.GetHashCode();
            }
            
            [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
            [global::System.Diagnostics.DebuggerHidden()]
            internal new System.Type GetType()
            {
                return typeof(MyWebServices);
            }
            
            [global::System.Diagnostics.DebuggerHidden()]
            [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
            public override string ToString()
            {
                return base.ToString();
            }
            
            [global::System.Diagnostics.DebuggerHidden()]
            private static T Create__Instance__<T>(T instance) where T : new()
            {
                if (instance == null)
                {
                    return new T();
                }
                else
                {
                    return instance;
                }
            }
            
            [global::System.Diagnostics.DebuggerHidden()]
            private void Dispose__Instance__<T>(ref T instance)
            {
                instance = default(T);
            }
        }
        
        
        [global::System.ComponentModel.Design.HelpKeywordAttribute("My.Application")]
        static internal global::Autodesk.Map.IM.Excel.My.MyApplication Application
        {
            [global::System.Diagnostics.DebuggerHidden()]
            get
            {
                return m_AppObjectProvider.GetInstance;
            }
        }

        [global::System.ComponentModel.Design.HelpKeywordAttribute("My.Computer")]
        static internal global::Autodesk.Map.IM.Excel.My.MyComputer Computer
        {
            [global::System.Diagnostics.DebuggerHidden()]
            get
            {
                return m_ComputerObjectProvider.GetInstance;
            }
        }

        [global::System.ComponentModel.Design.HelpKeywordAttribute("My.User")]
        static internal global::Microsoft.VisualBasic.ApplicationServices.User User
        {
            [global::System.Diagnostics.DebuggerHidden()]
            get
            {
                return m_UserObjectProvider.GetInstance;
            }
        }

        [global::System.ComponentModel.Design.HelpKeywordAttribute("My.WebServices")]
        static internal MyWebServices WebServices
        {
            [global::System.Diagnostics.DebuggerHidden()]
            get
            {
                return m_MyWebServicesObjectProvider.GetInstance;
            }
        }
        
        [global::System.Runtime.InteropServices.ComVisible(false)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        sealed internal class ThreadSafeObjectProvider<T> where T : new()
        {
            
            private readonly global::Microsoft.VisualBasic.MyServices.Internal.ContextValue<T> m_Context = new global::Microsoft.VisualBasic.MyServices.Internal.ContextValue<T>();
            
            internal T GetInstance
            {
                [global::System.Diagnostics.DebuggerHidden()]
                get
                {
                    if ((m_Context.Value == null))
                    {
                        m_Context.Value = new T();
                    }
                    return m_Context.Value;
                }
            }
        }
    }
}

namespace Autodesk.Map.IM.Excel.My
{
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("MyTemplate", "10.0.0.0")]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    internal class MyApplication : global::Microsoft.VisualBasic.ApplicationServices.ApplicationBase
    {
    }
}

namespace Autodesk.Map.IM.Excel.My
{
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("MyTemplate", "10.0.0.0")]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    internal class MyComputer : global::Microsoft.VisualBasic.Devices.Computer
    {
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        [global::System.Diagnostics.DebuggerHidden()]
        public MyComputer()
        {
        }
    }
}

namespace Autodesk.Map.IM.Excel.My.Resources
{
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    ///</summary>
    // This class was auto-generated by the StronglyTypedResourceBuilder
    // class via a tool like ResGen or Visual Studio.
    // To add or remove a member, edit your .ResX file then rerun ResGen
    // with the /str option, or rebuild your VS project.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0"), 
     global::System.Diagnostics.DebuggerNonUserCodeAttribute(), 
     global::System.Runtime.CompilerServices.CompilerGeneratedAttribute(), 
     global::Microsoft.VisualBasic.CompilerServices.StandardModuleAttribute(), 
     global::Microsoft.VisualBasic.HideModuleNameAttribute()]
    internal sealed class Resources
    {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Autodesk.Map.IM.Excel.Resources", typeof(Resources).Assembly);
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
        
        /// <summary>
        ///   Looks up a localized string similar to Ascii file direct.
        ///</summary>
        internal static string AsciiFileDirect {
            get {
                return ResourceManager.GetString("AsciiFileDirect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ascii file..
        ///</summary>
        internal static string AsciiFileFormData {
            get {
                return ResourceManager.GetString("AsciiFileFormData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Switch to view mode?.
        ///</summary>
        internal static string ChangeToViewMode {
            get {
                return ResourceManager.GetString("ChangeToViewMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Switch active window to view mode?.
        ///</summary>
        internal static string ChangeToViewModeToExecuteFunction {
            get {
                return ResourceManager.GetString("ChangeToViewModeToExecuteFunction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Datatype of &apos;{0}&apos; is not supported as keycolumn..
        ///</summary>
        internal static string DatatypeNotSupportedAsKeycolumn {
            get {
                return ResourceManager.GetString("DatatypeNotSupportedAsKeycolumn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Discontinuous rows are found within the selection..
        ///</summary>
        internal static string DiscontinuousRowSelectionIsNotSupported {
            get {
                return ResourceManager.GetString("DiscontinuousRowSelectionIsNotSupported", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error: The maximum number of rows for Excel (65536) will be exceeded..
        ///</summary>
        internal static string ErrorMaxRowsForExcelExceeded {
            get {
                return ResourceManager.GetString("ErrorMaxRowsForExcelExceeded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An error has occured. Please refer to the log file for details..
        ///</summary>
        internal static string ErrorOccured {
            get {
                return ResourceManager.GetString("ErrorOccured", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Excel.
        ///</summary>
        internal static string Excel {
            get {
                return ResourceManager.GetString("Excel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Excel direct.
        ///</summary>
        internal static string ExcelDirect {
            get {
                return ResourceManager.GetString("ExcelDirect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Excel..
        ///</summary>
        internal static string ExcelFormData {
            get {
                return ResourceManager.GetString("ExcelFormData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Excel import direct.
        ///</summary>
        internal static string ExcelImportDirect {
            get {
                return ResourceManager.GetString("ExcelImportDirect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Excel is not detected. The maximum number of rows for Excel (65536) will be exceeded..
        ///</summary>
        internal static string ExcelNotDetectedMaxRowsExceeded {
            get {
                return ResourceManager.GetString("ExcelNotDetectedMaxRowsExceeded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Excel update direct.
        ///</summary>
        internal static string ExcelUpdateDirect {
            get {
                return ResourceManager.GetString("ExcelUpdateDirect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit in Excel.
        ///</summary>
        internal static string help_ExcelEditForm {
            get {
                return ResourceManager.GetString("help_ExcelEditForm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export to Excel / Sheetname.
        ///</summary>
        internal static string help_ExportDialog {
            get {
                return ResourceManager.GetString("help_ExportDialog", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Import.
        ///</summary>
        internal static string Import {
            get {
                return ResourceManager.GetString("Import", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Excel-Import done..
        ///</summary>
        internal static string ImportDone {
            get {
                return ResourceManager.GetString("ImportDone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &apos;Excel API Add-On&apos; missing. Install the &apos;Excel API multi pack&apos; from AutoCAD MAP 3D pack.
        ///</summary>
        internal static string InstallMultiPack {
            get {
                return ResourceManager.GetString("InstallMultiPack", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please choose an Excel file..
        ///</summary>
        internal static string msgChooseExcelFile {
            get {
                return ResourceManager.GetString("msgChooseExcelFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The column is not a fieldname, input ignored!.
        ///</summary>
        internal static string msgColumnNoFieldname {
            get {
                return ResourceManager.GetString("msgColumnNoFieldname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Column &apos;{0}&apos; is missing. Please check input!.
        ///</summary>
        internal static string msgColumnNotFound1 {
            get {
                return ResourceManager.GetString("msgColumnNotFound1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You should define a table or one or more fieldnames..
        ///</summary>
        internal static string msgDefineFieldnames {
            get {
                return ResourceManager.GetString("msgDefineFieldnames", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Excel did not start. Please make sure that the Excel application is installed correctly..
        ///</summary>
        internal static string msgExcelNotStarted {
            get {
                return ResourceManager.GetString("msgExcelNotStarted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Field &apos;{0}&apos; not found, check input!.
        ///</summary>
        internal static string msgFieldNotFound1 {
            get {
                return ResourceManager.GetString("msgFieldNotFound1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No, the changes cannot be undone..
        ///</summary>
        internal static string msgNotUndoChanges {
            get {
                return ResourceManager.GetString("msgNotUndoChanges", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to If &apos;Yes&apos; is choosen, a later &apos;undo&apos; will have no effect on the current operation..
        ///</summary>
        internal static string msgOperationUpdatesExistingData {
            get {
                return ResourceManager.GetString("msgOperationUpdatesExistingData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Should Excel be started?.
        ///</summary>
        internal static string msgStartExcel {
            get {
                return ResourceManager.GetString("msgStartExcel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You have to define the Key-Columns to use the &apos;Create SQL&apos; option..
        ///</summary>
        internal static string NoKeyColumnsDefined {
            get {
                return ResourceManager.GetString("NoKeyColumnsDefined", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Nothing selected..
        ///</summary>
        internal static string NothingSelected {
            get {
                return ResourceManager.GetString("NothingSelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete all rows before Import?.
        ///</summary>
        internal static string qDeleteRowsBeforeImport {
            get {
                return ResourceManager.GetString("qDeleteRowsBeforeImport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update data in &apos;{0}&apos;?.
        ///</summary>
        internal static string qUpdateExistingRecords {
            get {
                return ResourceManager.GetString("qUpdateExistingRecords", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update records?.
        ///</summary>
        internal static string qUpdateRecords {
            get {
                return ResourceManager.GetString("qUpdateRecords", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SQL maker active - Generate SQL files....
        ///</summary>
        internal static string sCreateSqlFile {
            get {
                return ResourceManager.GetString("sCreateSqlFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Excel (*.xls;*.xlsx;*.xlsm)|*.xls;*.xlsx;*.xlsm.
        ///</summary>
        internal static string sExcelFilter {
            get {
                return ResourceManager.GetString("sExcelFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Excel update.
        ///</summary>
        internal static string sExcelUpdate {
            get {
                return ResourceManager.GetString("sExcelUpdate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Information.
        ///</summary>
        internal static string sInformation {
            get {
                return ResourceManager.GetString("sInformation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Oracle SQL.
        ///</summary>
        internal static string sOracleSql {
            get {
                return ResourceManager.GetString("sOracleSql", resourceCulture);
            }
        }
        
        internal static string sOracleSqlLoader {
            get {
                return ResourceManager.GetString("sOracleSqlLoader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PostGre SQL.
        ///</summary>
        internal static string sPostGreSql {
            get {
                return ResourceManager.GetString("sPostGreSql", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SQL.
        ///</summary>
        internal static string Sql {
            get {
                return ResourceManager.GetString("Sql", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The directory does not exist..
        ///</summary>
        internal static string TheDirectoryDoesNotExist {
            get {
                return ResourceManager.GetString("TheDirectoryDoesNotExist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update done.
        ///</summary>
        internal static string UpdateDone {
            get {
                return ResourceManager.GetString("UpdateDone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Word serial letter.
        ///</summary>
        internal static string WordSerialLetter {
            get {
                return ResourceManager.GetString("WordSerialLetter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Definition does not match file type..
        ///</summary>
        internal static string WrongFormat {
            get {
                return ResourceManager.GetString("WrongFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to XML.
        ///</summary>
        internal static string Xml {
            get {
                return ResourceManager.GetString("Xml", resourceCulture);
            }
        }
    }
}
