/*
 * Extracts the SQLite databases embedded in a drawing template, checks them against the active
 * document's connection, and rewrites the template when their structure needs updating.
 * ReadDrawingIntoMemoryAndExtractSqliteFiles must run first, because it records the selected
 * drawing and fills internalExtractedSqliteFiles, which Validate then reads. Validate opens the
 * first extracted file and asks the user whether to go on when data model codes or label
 * definitions of the active connection are missing there. It then runs any pending structure
 * updates. When updates were applied, the original drawing is copied to a temporary file whose
 * embedded databases are replaced with the updated files, and TemporaryDrawingFile exposes that
 * copy.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Autodesk.IDM.Embedded;
using Autodesk.IDM.Embedded.Schema;
using Autodesk.IDM.RealDWGEmbedded;
using Autodesk.Map.IM.Administrator.Properties;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Tools.DrawingSelector;
using Autodesk.Map.IM.Update;
using JetBrains.Annotations;
using log4net;
using Application = Autodesk.Map.IM.Forms.Application;
using Extensions = Autodesk.Map.IM.Update.Forms.Extensions;
using TaskDialog = Autodesk.Map.IM.Forms.Desktop.TaskDialog;
using Version = Autodesk.Map.IM.Data.Version;

namespace Autodesk.Map.IM.Administrator.EditSetOfflineEditing
{
    internal class EditSetOfflineEditingDrawingSelectorAdmin : BaseDrawingSelector
    {
        #region Private member

        private readonly ILog logger = LogManager.GetLogger(typeof(EditSetOfflineEditingDrawingSelectorAdmin));

        private readonly Application application;
        private readonly UserControl parentControl;

        /// <summary>
        /// Pairs each extracted file path with the embedded database entry it came from; it is set
        /// by the extraction method and read by Validate and SaveAllSqliteFilesIntoTemplate.
        /// </summary>
        private IList<EmbeddedFileInfo> internalExtractedSqliteFiles;
        private string selectedDrawingFile;
        /// <summary>
        /// Stays null until CopyOriginalIndustryModelFile runs, which happens only when Validate
        /// applied structure updates.
        /// </summary>
        private string temporaryDrawingFile;

        #endregion

        #region Constructor

        public EditSetOfflineEditingDrawingSelectorAdmin([NotNull] Application application, [NotNull] UserControl parentControl)
        {
            if (application == null)
                throw new ArgumentNullException("application");
            if (parentControl == null)
                throw new ArgumentNullException("parentControl");

            this.application = application;
            this.parentControl = parentControl;
        }

        #endregion

        #region Overrides

        public override bool ReadDrawingIntoMemoryAndExtractSqliteFiles([NotNull] String selectedDrawingFile, out IList<String> extractedSqliteFiles, out String message, FileAccess fileAccess = FileAccess.ReadWrite)
        {
            if (String.IsNullOrEmpty(selectedDrawingFile)) {
                throw new ArgumentException("selectedDrawingFile");
            }

            // Outputs and per-run state are reset first, so a later call does not report files or
            // a temporary drawing left over from an earlier run.
            extractedSqliteFiles = new List<String>();
            internalExtractedSqliteFiles = new List<EmbeddedFileInfo>();
            message = null;
            temporaryDrawingFile = null;
            this.selectedDrawingFile = selectedDrawingFile;

            try {
                using (RealDWGFileReader reader = new RealDWGFileReader(selectedDrawingFile, fileAccess)) {
                    EmbeddedDrawingFiles schema = reader.ReadEmbeddedSchema();
                    if (schema != null) {
                        ICollection<EmbeddedDrawingFilesDatabase> databases = schema.Databases;
                        foreach (EmbeddedDrawingFilesDatabase database in databases) {
                            // Each extracted file is named after the drawing without its
                            // extension, e.g. Water.dwt gives Water in the temporary folder; the
                            // "Default" fallback applies only when GetFileNameWithoutExtension
                            // returns null.
                            String filename = Path.GetFileNameWithoutExtension(selectedDrawingFile) ?? "Default";
                            String extractedSqLiteFile = Path.Combine(GetSqliteFileTemporaryFolder(), filename);

                            reader.ReadAndDecompressSqLiteDatabase(database.Id, extractedSqLiteFile);
                            extractedSqliteFiles.Add(extractedSqLiteFile);
                            internalExtractedSqliteFiles.Add(new EmbeddedFileInfo(extractedSqLiteFile, database));
                        }

                        // A readable schema with no databases falls through to the not-a-template
                        // message below, as does a missing schema.
                        if (extractedSqliteFiles.Count > 0) {
                            return true;
                        }
                    }

                    message = Resources.ExceptionIsNotIndustryDrawingTemplate;
                    return false;
                }
            }
            catch (System.Exception ex) {
                message = String.Format(Resources.ExceptionDuringExtractEmbeddedIndustrySqliteFile, ex.Message);
                // Deletes the files that were already extracted before the exception occurred.
                DeleteExtractedSqliteFiles(extractedSqliteFiles);
                return false;
            }
        }

        public override bool Validate(out string message)
        {
            message = null;

            // Without a prior extraction, an active document and a workspace there is nothing to
            // compare, so validation fails with a null message.
            if (internalExtractedSqliteFiles == null || internalExtractedSqliteFiles.Count == 0 ||
                application.Documents == null || application.Documents.Active == null || application.Workspace == null)
                return false;
            TBConnection connection = application.Documents.Active.Connection;
            if (connection == null)
                return false;

            try {
                // Only the first extracted file is opened for the checks, as a local SQLite
                // connection backed by the local system connection.
                ConnectionIdentifier.SQLite connectionIdentifier = ConnectionIdentifier.Create<ConnectionIdentifier.SQLite>();
                connectionIdentifier.FileName = internalExtractedSqliteFiles[0].SqliteFile;

                using (TBConnection embeddedSqliteFileTbConnection = new TBConnection(connectionIdentifier, false, Autodesk.Map.IM.Sys.LocalSysConnectionManager.Instance.LocalSysConnection)) {
                    embeddedSqliteFileTbConnection.Open();
                    if (!embeddedSqliteFileTbConnection.IsOpen)
                        return false;

                    // Collects the codes present on the active connection but absent from the
                    // embedded file; e.g. active codes A and B checked against embedded A yield
                    // [B].
                    IList<DMCodeNumber> missingDataModelCodes =
                         connection.DataModelCodes.Where(dmCode => !embeddedSqliteFileTbConnection.DataModelCodes.ContainsKey(dmCode.Code)).Select(dmCodeNumber => dmCodeNumber.Code).ToList();
                    if (missingDataModelCodes.Count > 0) {
                        StringBuilder dataModelCodeBuffer = new StringBuilder();
                        using (UpdatePlugInHandler updatePlugInHandler = new UpdatePlugInHandler(connection, application.Workspace)) {
                            // A plug-in adds a line only if its module is available for the SQLite
                            // identifier and its code is still missing; codes that no plug-in
                            // claims are not listed, and an empty buffer skips the dialog.
                            foreach (DocumentStructureUpdatePlugIn plugIn in updatePlugInHandler.AllStructureUpdatePlugIns) {
                                if (plugIn.IsModuleAvailable(connectionIdentifier) == false)
                                    continue;

                                if (plugIn.DataModelCode == null)
                                    continue;

                                if (missingDataModelCodes.Contains(plugIn.DataModelCode) == false)
                                    continue;

                                // The display text falls back first to the module name stored in
                                // the active connection's versions, then to the MissingModuleName
                                // pattern with the bare code.
                                if (String.IsNullOrEmpty(plugIn.DataModelCodeText)) {
                                    Version version = connection.Versions[plugIn.DataModelCode];
                                    if (version != null && String.IsNullOrEmpty(version.ModuleName) == false)
                                        dataModelCodeBuffer.AppendLine(String.Format("{0} ({1})", version.ModuleName, plugIn.DataModelCode));
                                    else
                                        dataModelCodeBuffer.AppendLine(String.Format(Resources.MissingModuleName, plugIn.DataModelCode));
                                }
                                else {
                                    dataModelCodeBuffer.AppendLine(String.Format("{0} ({1})", plugIn.DataModelCodeText, plugIn.DataModelCode));
                                }

                                // Removing the code stops a second plug-in with the same code from
                                // listing it twice, and lets the loop end once every code has been
                                // named.
                                missingDataModelCodes.Remove(plugIn.DataModelCode);
                                if (missingDataModelCodes.Count == 0)
                                    break;
                            }
                        }

                        // The user may continue anyway; answering No ends validation with a null
                        // message.
                        if (String.IsNullOrEmpty(dataModelCodeBuffer.ToString()) == false && ShowTaskDialog(Resources.ExceptionMissingModulesAndExtensionsMainInstruction,
                                    String.Format(Resources.ExceptionMissingModulesAndExtensionsContentText, dataModelCodeBuffer)) == false)
                            return false;
                    }

                    // The active connection is the source and the embedded file the target, so the
                    // list names definitions whose queries fail in the SQLite file.
                    IList<LabelDef> missingLabels = GetProviderSpecificLabelDefinitions(connection, embeddedSqliteFileTbConnection);
                    if (missingLabels != null && missingLabels.Count > 0) {
                        StringBuilder labelNameBuffer = new StringBuilder();
                        foreach (LabelDef labelDef in missingLabels) {
                            labelNameBuffer.AppendLine(String.Format(Resources.ExceptionProviderSpecificLabelDefPattern, labelDef.ID, labelDef.Name));
                        }

                        if (ShowTaskDialog(Resources.ExceptionProviderSpecificLabelDefMainInstruction, String.Format(Resources.ExceptionProviderSpecificLabelDefContentText,
                                    labelNameBuffer)) == false)
                            return false;
                    }

                    // update structure of embedded SQLite file to be the same structure of TBSys database
                    message = UpdateStructureOfEmbeddedSqliteFile(embeddedSqliteFileTbConnection);

                    // A non-empty message from the structure update means the update was cancelled
                    // or failed; null means it succeeded or there was nothing to update.
                    if (String.IsNullOrEmpty(message) == false) { return false; }
                }
            }
            catch (System.Exception ex) {
                // HandleException is tried first, and the generic exception dialog appears only
                // when it reports the exception as unhandled.
                if (ex.HandleException(application, Config.ProductInfo.CurrentProductName) == false)
                    Autodesk.Map.IM.ExceptionDialog.Dialog.ShowExceptionDialog(ex, false, true);
                message = ex.Message;

                return false;
            }
            finally {
                // Runs on every exit from the try block, success included, so afterwards the
                // extracted data exists only as compressed copies inside the temporary template,
                // if one was written.
                List<string> fileList = internalExtractedSqliteFiles.Select(embeddedFileInfo => embeddedFileInfo.SqliteFile).ToList();
                DeleteExtractedSqliteFiles(fileList);
            }

            return true;
        }

        /// <summary>
        /// Path of the rewritten copy of the template, or null when no structure update was
        /// applied.
        /// </summary>
        public string TemporaryDrawingFile { get { return temporaryDrawingFile; } }

        #endregion

        #region Private methods

        /// <summary>
        /// Asks a Yes/No warning question and returns false only when the user answers No. Off the
        /// UI thread, the dialog is marshalled through parentControl.Invoke, which blocks until the
        /// dialog closes, so the captured flag is set before it is read.
        /// </summary>
        private bool ShowTaskDialog(string mainInstruction, String contentText)
        {
            if (parentControl.InvokeRequired) {
                bool continueStoringTemplate = true;
                parentControl.Invoke(new GenericDelegate(() => {
                    if (TaskDialog.Show(mainInstruction, Config.ProductInfo.CurrentProductName, contentText, TaskDialogButtons.Yes | TaskDialogButtons.No, TaskDialogIcons.Warning) == TaskDialogResult.No)
                        continueStoringTemplate = false;
                }));

                if (continueStoringTemplate == false)
                    return false;
            }
            else {
                if (TaskDialog.Show(mainInstruction, Config.ProductInfo.CurrentProductName, contentText, TaskDialogButtons.Yes | TaskDialogButtons.No, TaskDialogIcons.Warning) == TaskDialogResult.No)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Method gets a list of label definitions from sourceConnection that are missing in targetConnection or are provider specific (IDs from 10000 on) and cannot be executed in targetConnection.
        /// </summary>
        /// <param name="sourceConnection">Database connection where the provider specific label definitions are read from.</param>
        /// <param name="targetConnection">Database connection that is tested for compatibility for sourceConnection.</param>
        /// <returns>The missing label definitions.</returns>
        private IList<LabelDef> GetProviderSpecificLabelDefinitions([NotNull] TBConnection sourceConnection, [NotNull] TBConnection targetConnection)
        {
            if (sourceConnection == null)
                throw new ArgumentNullException("sourceConnection");
            if (targetConnection == null)
                throw new ArgumentNullException("targetConnection");

            List<LabelDef> missingLabelDefs = new List<LabelDef>();
            foreach (LabelDef sourceLabelDef in sourceConnection.LabelDefs) {
                LabelDef targetLabelDef = targetConnection.LabelDefs[sourceLabelDef.ID];

                // Test if current label definition does not exist in destination db or is a provider specific label definition.
                if (targetLabelDef == null || sourceLabelDef.ID >= 10000L) {
                    try {
                        // Both statements are run only to see whether they execute, and an
                        // exception from either marks the definition as missing; e.g. ID 10005
                        // whose geometry select fails is reported.
                        targetConnection.ExecuteNonQuery(sourceLabelDef.SelectStatement);
                        targetConnection.ExecuteNonQuery(sourceLabelDef.GeomSelectStatement);
                    }
                    catch (System.Exception) {
                        missingLabelDefs.Add(sourceLabelDef);
                    }
                }
            }

            if (missingLabelDefs.Count > 0) {
                // Sorting by ID gives the dialog a stable ascending order.
                missingLabelDefs.Sort((lf1, lf2) => lf1.ID.CompareTo(lf2.ID));
            }

            return missingLabelDefs;
        }

        private String UpdateStructureOfEmbeddedSqliteFile([NotNull] TBConnection connection)
        {
            if (connection == null)
                throw new ArgumentNullException("connection");
            // Only a local, non-enterprise connection, such as the embedded SQLite file, is
            // accepted for updating here.
            if (connection.Identifier.EnterpriseMode)
                throw new ArgumentException("The passed TBConnection is in enterprise mode!");

            String errorMessage = null;

            try {
                // No workspace is passed here, unlike the plug-in lookup in Validate.
                using (UpdatePlugInHandler updatePlugInHandler = new UpdatePlugInHandler(connection, null)) {
                    if (updatePlugInHandler.HasOpenUpdates) {
                        // The dialog runs the pending updates; if any remain open afterwards, the
                        // user cancelled or an update failed, and the template is left untouched.
                        Extensions.ShowUpdateDialog(updatePlugInHandler);

                        if (updatePlugInHandler.HasOpenUpdates) {
                            return errorMessage = Resources.ExceptionStructureUpdateOfSqliteFileCancelledOrFailed;
                        }

                        // The copy, not the selected drawing, receives the updated databases: old
                        // entries are removed first, then the extracted files are written back.
                        CopyOriginalIndustryModelFile();

                        RemoveAllSqliteFilesFromTemplate();
                        SaveAllSqliteFilesIntoTemplate();
                    }
                }
            }
            catch (System.Exception exc) {
                logger.Error("There is an error occured while saving Edit Set- and Offline Editing industry model template. " +
                    "Updating structure of embedded SQLite file failed.", exc);
                // Exceptions are turned into a formatted message instead of propagating, so
                // Validate sees them as a non-empty message.
                errorMessage = String.Format(Resources.ExceptionDuringStructureUpdateOfEmbeddedIndustrySqliteFile, exc.Message);
            }

            return errorMessage;
        }

        private void CopyOriginalIndustryModelFile()
        {
            string filename = Path.GetFileName(selectedDrawingFile) ?? "Default.dwt";
            string temporaryFile = Path.Combine(GetSqliteFileTemporaryFolder(), filename);

            // File.Copy without overwrite throws if a file of that name already exists in the
            // temporary folder, and that exception reaches the catch in
            // UpdateStructureOfEmbeddedSqliteFile.
            File.Copy(selectedDrawingFile, temporaryFile);
            // Clears only the read-only bit and keeps the other attributes, so the RealDWG writer
            // can open the copy for writing.
            File.SetAttributes(temporaryFile, File.GetAttributes(temporaryFile) & ~FileAttributes.ReadOnly);
            temporaryDrawingFile = temporaryFile;
        }

        /// <summary>
        /// Removes all sqlite files from the industry structure template.
        /// </summary>
        private void RemoveAllSqliteFilesFromTemplate()
        {
            EmbeddedDrawingFiles schema;
            // The reader is disposed before the writer opens the same file, so the two never hold
            // it at the same time.
            using (RealDWGFileReader reader = new RealDWGFileReader(temporaryDrawingFile, FileAccess.ReadWrite)) {
                schema = reader.ReadEmbeddedSchema();
            }

            if (schema != null && schema.Databases != null) {
                using (RealDWGFileWriter writer = new RealDWGFileWriter(temporaryDrawingFile)) {
                    foreach (EmbeddedDrawingFilesDatabase database in schema.Databases) {
                        // Entries that have a Uri are only dropped from the schema; entries
                        // without one also have their stored data deleted.
                        if (database.Uri == null)
                            writer.Delete(database.Id);

                        schema.RemoveDatabase(database);
                        // The schema is rewritten after every removal rather than once at the end.
                        writer.WriteEmbeddedSchema(schema);
                    }
                }
            }
        }

        private void SaveAllSqliteFilesIntoTemplate()
        {
            if (internalExtractedSqliteFiles == null || internalExtractedSqliteFiles.Count == 0)
                return;

            EmbeddedDrawingFiles schema;

            List<EmbeddedFileInfo> embeddedFiles = new List<EmbeddedFileInfo>();
            using (RealDWGFileReader reader = new RealDWGFileReader(temporaryDrawingFile, FileAccess.ReadWrite)) {
                schema = reader.ReadEmbeddedSchema();
                foreach (EmbeddedFileInfo embeddedFileInfo in internalExtractedSqliteFiles) {
                    // Each database entry gets a fresh key from the reader, and the shared
                    // EmbeddedDrawingFilesDatabase object is changed in place, so
                    // internalExtractedSqliteFiles sees the new Id as well.
                    embeddedFileInfo.EmbeddedDrawingFilesDatabase.Id = reader.GetNewKeyFor(embeddedFileInfo.EmbeddedDrawingFilesDatabase.Id);
                    embeddedFiles.Add(embeddedFileInfo);
                }
            }

            if (schema != null) {
                using (RealDWGFileWriter writer = new RealDWGFileWriter(temporaryDrawingFile)) {
                    foreach (EmbeddedFileInfo embeddedFileInfo in embeddedFiles) {
                        // Each file is compressed under its new key, its entry is added to the
                        // schema and the schema is rewritten, one database at a time.
                        writer.CompressAndWriteSqLiteDatabase(embeddedFileInfo.EmbeddedDrawingFilesDatabase.Id, embeddedFileInfo.SqliteFile);
                        schema.AddDatabase(embeddedFileInfo.EmbeddedDrawingFilesDatabase);
                        writer.WriteEmbeddedSchema(schema);
                    }
                }
            }
        }

        #endregion

        #region Nested types

        /// <summary>
        /// Keeps an extracted file path together with the schema entry it was read from, so that
        /// the entry can be added again after the template has been cleaned.
        /// </summary>
        private class EmbeddedFileInfo
        {
            private readonly String sqliteFile;
            private readonly EmbeddedDrawingFilesDatabase embeddedDatabase;

            public EmbeddedFileInfo(String sqliteFile, EmbeddedDrawingFilesDatabase embeddedDatabase)
            {
                this.sqliteFile = sqliteFile;
                this.embeddedDatabase = embeddedDatabase;
            }

            public String SqliteFile { get { return sqliteFile; } }

            public EmbeddedDrawingFilesDatabase EmbeddedDrawingFilesDatabase { get { return embeddedDatabase; } }
        }

        #endregion
    }
}
