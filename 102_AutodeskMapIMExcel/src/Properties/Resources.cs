namespace Autodesk.Map.IM.Excel.Properties {
    using System.Reflection;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        /// <summary>
        /// Created on first use of ResourceManager; there is no locking, so two threads may each
        /// build one, which is harmless.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Null means lookups use the current thread's CurrentUICulture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                // Reference check avoids calling any overloaded equality operator.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name must match the embedded resources' manifest name, or every
                    // lookup returns null.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Autodesk.Map.IM.Excel.Properties.Resources", typeof(Resources).Assembly);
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
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                // Setting this affects all later lookups through this class, on every thread,
                // because the field is static.
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Direkte ASCII-Datei.
        /// </summary>
        internal static string AsciiFileDirect {
            get {
                // Returns null if the key is missing in both the requested culture and the neutral
                // resources.
                return ResourceManager.GetString("AsciiFileDirect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ASCII-Datei aus Eingabemaske.
        /// </summary>
        internal static string AsciiFileFormData {
            get {
                return ResourceManager.GetString("AsciiFileFormData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wechsle in den Viewmodus..
        /// </summary>
        internal static string ChangeToViewMode {
            get {
                return ResourceManager.GetString("ChangeToViewMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wechsle in den Viewmodus! Sonst steht die Funktion nicht zur Verfügung..
        /// </summary>
        internal static string ChangeToViewModeToExecuteFunction {
            get {
                return ResourceManager.GetString("ChangeToViewModeToExecuteFunction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Felder dieses Datentyps können nicht als Schlüsselfelder verwendet werden..
        /// </summary>
        internal static string DatatypeNotSupportedAsKeycolumn {
            get {
                return ResourceManager.GetString("DatatypeNotSupportedAsKeycolumn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unzusammenhängende Zeilenauswahl wird nicht unterstüzt!.
        /// </summary>
        internal static string DiscontinuousRowSelectionIsNotSupported {
            get {
                return ResourceManager.GetString("DiscontinuousRowSelectionIsNotSupported", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fehler: Die Anzahl der Datenzeilen ist größer als maximale Anzahl der Datenzeilen, die mit Excel angezeigt werden kann, 65536..
        /// </summary>
        internal static string ErrorMaxRowsForExcelExceeded {
            get {
                // The text names 65536 as the row limit for display in Excel.
                return ResourceManager.GetString("ErrorMaxRowsForExcelExceeded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Beim Export ist ein Fehler aufgetreten..
        /// </summary>
        internal static string ErrorOccured {
            get {
                return ResourceManager.GetString("ErrorOccured", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Excel.
        /// </summary>
        internal static string Excel {
            get {
                return ResourceManager.GetString("Excel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to direkter Export in eine neue Exceldatei.
        /// </summary>
        internal static string ExcelDirect {
            get {
                return ResourceManager.GetString("ExcelDirect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Excel aus Eingabemaske.
        /// </summary>
        internal static string ExcelFormData {
            get {
                return ResourceManager.GetString("ExcelFormData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Excel Tabelle importieren.
        /// </summary>
        internal static string ExcelImport {
            get {
                return ResourceManager.GetString("ExcelImport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to direkter Import einer Exceldatei.
        /// </summary>
        internal static string ExcelImportDirect {
            get {
                return ResourceManager.GetString("ExcelImportDirect", resourceCulture);
            }
        }
        
        /// <summary>
        /// No summary is shown; the text lives only in the resource file.
        /// </summary>
        internal static string ExcelNotDetectedMaxRowsExceeded {
            get {
                return ResourceManager.GetString("ExcelNotDetectedMaxRowsExceeded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Excel-Update.
        /// </summary>
        internal static string ExcelUpdate {
            get {
                return ResourceManager.GetString("ExcelUpdate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to direktes Update einer Exceldatei.
        /// </summary>
        internal static string ExcelUpdateDirect {
            get {
                return ResourceManager.GetString("ExcelUpdateDirect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Excel.
        /// </summary>
        internal static string help_ExcelEditForm {
            get {
                return ResourceManager.GetString("help_ExcelEditForm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Excel.
        /// </summary>
        internal static string help_ExportDialog {
            get {
                return ResourceManager.GetString("help_ExportDialog", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Importieren.
        /// </summary>
        internal static string Import {
            get {
                return ResourceManager.GetString("Import", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Der Import wurde mit %rows% Zeile/en vollendet..
        /// </summary>
        internal static string ImportDone {
            get {
                // %rows% is a placeholder the caller replaces with the imported row count.
                return ResourceManager.GetString("ImportDone", resourceCulture);
            }
        }
        
        /// <summary>
        /// No summary is shown; the text lives only in the resource file.
        /// </summary>
        internal static string InstallMultiPack {
            get {
                return ResourceManager.GetString("InstallMultiPack", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wählen Sie bitte eine gültige Exceldatei aus!.
        /// </summary>
        internal static string msgChooseExcelFile {
            get {
                return ResourceManager.GetString("msgChooseExcelFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Eine Spalte ohne Feldnamen kann nicht importiert werden.
        ///Spalte:&gt;&gt;&gt;\1&lt;&lt;&lt;.
        /// </summary>
        internal static string msgColumnNoFieldname {
            get {
                // \1 marks where the caller inserts the column name.
                return ResourceManager.GetString("msgColumnNoFieldname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Die Spalte\n\n\1\n\nist nicht auf dem Excelsheet vorhanden..
        /// </summary>
        internal static string msgColumnNotFound1 {
            get {
                // \1 marks the column name, and \n stands for a line break.
                return ResourceManager.GetString("msgColumnNotFound1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sie müssen mindestens einen Tabellenfeldnamen definieren!.
        /// </summary>
        internal static string msgDefineFieldnames {
            get {
                return ResourceManager.GetString("msgDefineFieldnames", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Excel ist nicht installiert!.
        /// </summary>
        internal static string msgExcelNotInstalled {
            get {
                return ResourceManager.GetString("msgExcelNotInstalled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Excel läuft nicht!
        ///Sorgen Sie dafür, dass Excel vor Start des Export gestartet ist.
        ///Starten Sie dazu bitte &apos;start.exe&apos;  not found..
        /// </summary>
        internal static string msgExcelNotStarted {
            get {
                return ResourceManager.GetString("msgExcelNotStarted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Das Feld\n\n\1\n\nist nicht in der Tabelle enthalten.
        ///Übernahme der Daten abgebrochen.
        ///.
        /// </summary>
        internal static string msgFieldNotFound1 {
            get {
                // \1 marks the field name, and \n stands for a line break.
                return ResourceManager.GetString("msgFieldNotFound1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bitte starten Sie 1. den Microsoft Excel Server 2. in Excel das entsprechende Arbeitsblatt.
        ///.
        /// </summary>
        internal static string msgStartExcel {
            get {
                return ResourceManager.GetString("msgStartExcel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Keine Schlüsselfelder definiert!.
        /// </summary>
        internal static string NoKeyColumnsDefined {
            get {
                return ResourceManager.GetString("NoKeyColumnsDefined", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Es wurden keine Datensätze zur Aktualisierung ausgewählt..
        /// </summary>
        internal static string NothingSelected {
            get {
                return ResourceManager.GetString("NothingSelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;ONLYUNIQUE&gt; wird nicht unterstützt!.
        /// </summary>
        internal static string OnlyUniqueConditionsSupported {
            get {
                // The angle brackets are XML-escaped in the summary; the resource text itself
                // holds the literal tag.
                return ResourceManager.GetString("OnlyUniqueConditionsSupported", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Vorhandene Datensätze aus der Zieltabelle löschen?.
        /// </summary>
        internal static string qDeleteRowsBeforeImport {
            get {
                return ResourceManager.GetString("qDeleteRowsBeforeImport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Vorhandene Datensätze ersetzen oder neue Datensätze einfügen?.
        /// </summary>
        internal static string qUpdateExistingRecords {
            get {
                return ResourceManager.GetString("qUpdateExistingRecords", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wollen Sie die markierten Datensätze aus Excel in die Tabelle schreiben?.
        /// </summary>
        internal static string qUpdateRecords {
            get {
                return ResourceManager.GetString("qUpdateRecords", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Zeile %row%/Spalte %column%.
        /// </summary>
        internal static string RowColumn {
            get {
                // %row% and %column% are placeholders the caller replaces.
                return ResourceManager.GetString("RowColumn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SQL-Script erstellen.
        /// </summary>
        internal static string sCreateSqlFile {
            get {
                return ResourceManager.GetString("sCreateSqlFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to *.xls|*.xls|*.*|*.*.
        /// </summary>
        internal static string sExcelFilter {
            get {
                // The value is a file-dialog filter string of pairs separated by "|" and must stay
                // in that form.
                return ResourceManager.GetString("sExcelFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Excel Sheet aktualisieren.
        /// </summary>
        internal static string sExcelUpdate {
            get {
                return ResourceManager.GetString("sExcelUpdate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Information.
        /// </summary>
        internal static string sInformation {
            get {
                return ResourceManager.GetString("sInformation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Oracle-SQL-Script.
        /// </summary>
        internal static string sOracleSql {
            get {
                return ResourceManager.GetString("sOracleSql", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Oracle-SQL-Loader-Script.
        /// </summary>
        internal static string sOracleSqlLoader {
            get {
                return ResourceManager.GetString("sOracleSqlLoader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PostgreSQL-Script.
        /// </summary>
        internal static string sPostGreSql {
            get {
                return ResourceManager.GetString("sPostGreSql", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SQL Exportmaske.
        /// </summary>
        internal static string Sql {
            get {
                return ResourceManager.GetString("Sql", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wählen Sie alle Felder aus.
        /// </summary>
        internal static string SqlExportFormCheckallText {
            get {
                return ResourceManager.GetString("SqlExportFormCheckallText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wählen Sie alle Felder ab.
        /// </summary>
        internal static string SqlExportFormUncheckallText {
            get {
                return ResourceManager.GetString("SqlExportFormUncheckallText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Das angegebene Verzeichnis existiert nicht.
        /// </summary>
        internal static string TheDirectoryDoesNotExist {
            get {
                return ResourceManager.GetString("TheDirectoryDoesNotExist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Die Datenübernahme erfolgt für diesen Feldtyp nicht..
        /// </summary>
        internal static string UnsupportedExportFlavor {
            get {
                return ResourceManager.GetString("UnsupportedExportFlavor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Die Datensätze wurden in die Tabelle übernommen..
        /// </summary>
        internal static string UpdateDone {
            get {
                return ResourceManager.GetString("UpdateDone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Word-Dokument.
        /// </summary>
        internal static string WordSerialLetter {
            get {
                return ResourceManager.GetString("WordSerialLetter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Format muss Stringform des Datatyps sein.
        /// </summary>
        internal static string WrongFormat {
            get {
                return ResourceManager.GetString("WrongFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to XML-Datei.
        /// </summary>
        internal static string Xml {
            get {
                return ResourceManager.GetString("Xml", resourceCulture);
            }
        }
    }
}
