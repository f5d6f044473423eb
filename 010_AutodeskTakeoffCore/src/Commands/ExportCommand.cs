/*
 * Exports the active project's takeoff data through a plugin exporter chosen by file type.
 * DoExecute requires a project, composite viewer, workbook processor and entity processor, asks
 * for workbook options, and builds a save-dialog filter from the available exporters. It takes the
 * target path from the dialog or, in third-party mode, from ThirdPartyImportExportHelper. It then
 * either runs a Timberline export or drives ExportUtilities through properties, all entities,
 * summary and sheet groups before closing the exporter. IsCompleteExecute reports whether that
 * last sequence finished.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;

using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.Core.Export;
using Autodesk.Takeoff.Core.ImportExport;
using Autodesk.Takeoff.Core.ImportExport.UI;
using Autodesk.Takeoff.Interop;
using Autodesk.Takeoff.Plugin;
using Autodesk.Takeoff.Plugin.Helpers;
using Autodesk.Takeoff.Utilities;
using Autodesk.Takeoff.Utilities.Common;
using Autodesk.Takeoff.Utilities.Attributes;
using Autodesk.Takeoff.Utilities.Controls;

namespace Autodesk.Takeoff.Core.Commands
{
    public class ExportCommand : ACommand
    {
        public ThirdPartyImportExportHelper thirdPartyImportExportHelper = new ThirdPartyImportExportHelper();
        private bool isCompleteExecute = false;
        private string mExportFilePath;
        private bool isThirdPartyAppExport;

        public ExportCommand(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
            // Starts disabled; something else must enable it.
            this.Enabled = false;
            isThirdPartyAppExport = false;
        }

        [DataOperation]
        public override void DoExecute()
        {
            // Reset on every run, so a run that returns early or fails reads false.
            isCompleteExecute = false;

            if (mTakeoffInstance.ActiveProject == null)
            {
                return;
            }

            CompositeViewer viewer = mTakeoffInstance.TakeoffCore.ViewerControl as CompositeViewer;

            if (viewer == null)
            {
                return;
            }

            IWorkbookProcessor workbookProcessor = mTakeoffInstance.TakeoffForm.WorkbookProcessor;
            if (workbookProcessor == null)
            {
                return;
            }

            ITakeoffEntityProcessor entityProcess = mTakeoffInstance.ActiveProject.EntityProcessor;
            if (entityProcess == null)
            {
                return;
            }

            List<ITakeoffPluginComponent> takeoffPluginComponents = TakeoffPluginUtilities.GetPluginComponents(TakeoffPluginComponentType.Exporter);
            if (takeoffPluginComponents != null)
            {
                // Used only if the options dialog returns OK; cancelling ends the command.
                bool isCurrentSheetOnly = true;

                using (ExportWorkBookOptionsDlg exportWorkBookOptionsDlg = new ExportWorkBookOptionsDlg())
                {
                    if (exportWorkBookOptionsDlg.ShowDialog() == DialogResult.OK)
                    {
                        isCurrentSheetOnly = exportWorkBookOptionsDlg.CurrentSheetOnly;

                        ExportUtilities.SetWorkbookOptions(exportWorkBookOptionsDlg.ExportHiddenTakeoff, exportWorkBookOptionsDlg.CurrentSheetOnly);
                    }
                    else
                    {
                        return;
                    }
                }
                   
                string filter = string.Empty;

                //Filter Index is 1 based
                int filterIndex = 1;

                // MAXCAD-1680  a problem with the saveFileDialog control, FilterIndex is not rspected when the file type is
                //              csv and extensions were added in the order of xls - csv - c2xml 
                //              this flag solved the proplem in the case where the exporter is the first that was added in the saveFileDialog
                //              and it's filter will be selected if index is not chnaged by the user but just typed filename and enter

                int defaultFilterInd = 1;

                // Kept parallel to the filter: filter entry k (1-based) belongs to exporters[k-1],
                // which is why later lookups use FilterIndex - 1.
                List<ITakeoffPluginExporter> exporters = new List<ITakeoffPluginExporter>();
                foreach (ITakeoffPluginComponent component in takeoffPluginComponents)
                {
                    ITakeoffPluginExporter exporter = component as ITakeoffPluginExporter;
                    if (exporter != null)
                    {
                        // A Timberline exporter is offered only when the root entity has a
                        // non-empty Timberline database path.
                        if (exporter.PluginType != TakeoffPluginComponentType.TimberlineExporter ||
                            (exporter.PluginType == TakeoffPluginComponentType.TimberlineExporter && !String.IsNullOrEmpty(entityProcess.GetTimberlineDatabasePath(entityProcess.RootEntity))))
                        {
                            if (filter.Length > 0)
                            {
                                if (exporter.GetType().Name != "CSVExporterComponent")
                                    filter += "|";
                            }

                            // The CSV exporter, matched by type name, is left out of both the
                            // filter and the list, so it adds no separator either.
                            if (exporter.GetType().Name != "CSVExporterComponent")
                            {
                                // An exporter with description "D" and extension "abc" adds "D
                                // (*.abc)|*.abc".
                                string newFilter = string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0} (*.{1})|*.{2}", exporter.FileDescription, exporter.FileExtension, exporter.FileExtension);
                                filter += newFilter;
                                exporters.Add(exporter);

                                // BFD-465 Export to excel shows a message that file is readonly.
                                if (exporter.GetType().Name == "ExcelExporterComponent")
                                {
                                    // The Excel exporter's position becomes the default index: if
                                    // it is the second entry added, defaultFilterInd is 2;
                                    // otherwise it stays 1.
                                    defaultFilterInd = filterIndex;
                                }

                                ++filterIndex;
                            }
                        }
                        
                    }
                }

                // No usable exporter was found.
                if (filter.Length == 0)
                    return;

                string initialFileName = string.Empty;
                string extension = string.Empty;

                SaveFileDialog saveFileDialog = new SaveFileDialog();
                if (!isThirdPartyAppExport)
                {
                    if (!InitializeSaveAsDialog(exporters, filter, defaultFilterInd, ref extension, ref initialFileName, ref saveFileDialog))
                    {
                        return;
                    }
                }
                else
                {
                    // In third-party mode the path comes from the helper and the extension from
                    // that path; only an empty path falls back to the dialog.
                    initialFileName = thirdPartyImportExportHelper.GetThirdPartyAppExportPath();
                    extension = System.IO.Path.GetExtension(initialFileName);
                    if (String.IsNullOrEmpty(initialFileName))
                    {
                        if (!InitializeSaveAsDialog(exporters, filter, defaultFilterInd,  ref extension, ref initialFileName, ref saveFileDialog))
                        {
                            return;
                        }
                    }
                }

                try
                {
                    // Stored before any extension is appended.
                    mExportFilePath = initialFileName;

                    int indexOfPt = initialFileName.LastIndexOf(".");
                    // "report" with ".abc" becomes "report.abc", and "a.b" becomes "a.b.abc"; the
                    // EndsWith check is case-sensitive.
                    if (-1 == indexOfPt || !initialFileName.EndsWith(extension))
                    {
                        initialFileName += extension;
                    }

                    // Remembered so the next save dialog opens in this directory.
                    mTakeoffInstance.TakeoffSettings.ExportPath = Path.GetDirectoryName(initialFileName);

                    CIP.waypointReachedTemplate("export", initialFileName);
                    
                    // When the helper supplied the path, the dialog was never shown and its
                    // FilterIndex keeps its default of 1; the loop below then picks the exporter
                    // whose extension matches case-insensitively, and the last match wins.
                    ITakeoffPluginExporter exporter = exporters[saveFileDialog.FilterIndex - 1];
                    if (isThirdPartyAppExport)
                    {
                        foreach (ITakeoffPluginExporter pluginExporter in exporters)
                        {
                            if ((String.Compare("." + pluginExporter.FileExtension, extension, true) == 0))
                            {
                                exporter = pluginExporter;
                            }
                        }
                    }

                    // Returns before isCompleteExecute is set, so a Timberline export leaves
                    // IsCompleteExecute false.
                    if (exporter.PluginType == TakeoffPluginComponentType.TimberlineExporter)
                    {
                        ExportTimberline(initialFileName, exporter);
                        return;
                    }

                    object options = exporter.GetOptions();
                    exporter.Prepare(initialFileName, options);

                    ExportUtilities.TakeoffInstance = mTakeoffInstance;
                    Dictionary<ITakeoffEntity, bool> sheetSelectionDic = new Dictionary<ITakeoffEntity, bool>();
                    // Each sheet maps to whether it is the selected sheet; Dictionary.Add throws
                    // on a duplicate key, and the general catch below reports it.
                    if (!isCurrentSheetOnly)
                    {
                        ExportUtilities.CalculateEntityCost(entityProcess.RootEntity);
                        foreach (ITakeoffEntity entity in entityProcess.RootEntity.Children)
                        {
                            sheetSelectionDic.Add(entity, (entity == workbookProcessor.SelectedSheet));
                        }
                    }
                    else
                    {
                        foreach (ITakeoffGroup st in workbookProcessor.GetSortedSheets())
                        {
                            sheetSelectionDic.Add(st, (st == workbookProcessor.SelectedSheet));
                        }
                    }
                    ExportUtilities.GetAllObjectsDWFProperties(exporter, entityProcess.RootEntity);
                    ExportUtilities.ExportAll(exporter, entityProcess.RootEntity);

                    // The summary covers all sheets when the selected sheet is the root itself or
                    // an item directly under the root.
                    bool isSummaryAllSheets = ((workbookProcessor.SelectedSheet is ITakeoffRoot) || ((workbookProcessor.SelectedSheet is ITakeoffItem) && (workbookProcessor.SelectedSheet.Parent is ITakeoffRoot)));
                    ExportUtilities.ExportSummary(exporter, entityProcess.RootEntity, isSummaryAllSheets);

                    ExportUtilities.ExportGroup(exporter, sheetSelectionDic);

                    exporter.Close();
                    ExportUtilities.CleanUp();
                    // Set only after Close and CleanUp have both returned.
                    isCompleteExecute = true;
                }
                catch (IOException ex)
                {
                    // All three handlers do the same thing: they show the message and leave
                    // isCompleteExecute false.
                    ErrMsgReporter.ShowExcliamMsgBox(ex.Message);
                }
                catch (TakeoffExportException ex)
                {
                    ErrMsgReporter.ShowExcliamMsgBox(ex.Message);
                }
                catch (Exception ex)
                {
                    ErrMsgReporter.ShowExcliamMsgBox(ex.Message);
                }
            }
        }

        public bool IsCompleteExecute
        {
            get
            {
                return isCompleteExecute;
            }
        }

        public string ExportFilePath
        {
            get
            {
                return mExportFilePath;
            }
            set
            {
                mExportFilePath = value;
            }
        }

        /// <summary>
        /// Setting this before DoExecute makes it take the target path from
        /// ThirdPartyImportExportHelper.
        /// </summary>
        public bool IsThirdPartyAppExport
        {
            get
            {
                return isThirdPartyAppExport;
            }
            set
            {
                isThirdPartyAppExport = value;
            }
        }

        /// <summary>
        /// Prefills the dialog with the filter, default index, title, the project file name without
        /// extension and the last export directory. OverwritePrompt is off because the loop below
        /// asks its own question. It returns true with the chosen file name and the extension of
        /// the exporter at the selected filter index, or false on cancel.
        /// </summary>
        private bool InitializeSaveAsDialog(List<ITakeoffPluginExporter> exporters, string filter, int filterIdx, ref string extension, ref string fileName,ref SaveFileDialog saveFileDialog)
        {
            DialogResult result = DialogResult.None;
            saveFileDialog.Filter = filter;
            saveFileDialog.FilterIndex = filterIdx;
            saveFileDialog.Title = Properties.Resources.STR_EXPORQUANTITIESTTITLE;

            string name = Path.GetFileName(mTakeoffInstance.ActiveProject.FilePath);
            int indexOfPt = name.LastIndexOf(".");
            // Precondition: the project file name contains a dot, as in "a.b.c", which gives
            // "a.b".
            name = name.Substring(0, indexOfPt);
            saveFileDialog.FileName = name;
            saveFileDialog.AddExtension = true;
            saveFileDialog.OverwritePrompt = false;
            saveFileDialog.InitialDirectory = mTakeoffInstance.TakeoffSettings.ExportPath;
            bool noProblemHere = false;
            // The dialog is shown again while an existing read-only file is picked or the user
            // declines to overwrite; cancel and new file names end the loop.
            while (!noProblemHere)
            {
                noProblemHere = true;
                result = saveFileDialog.ShowDialog(TakeoffInstance.TakeoffForm.Form);

                // BFD-465 Export to excel shows a message that file is readonly, needs a DialogResult.OK check!
                #region BFD-536 Force user to change filename when exporting in read-only mode
                if (DialogResult.OK == result && File.Exists(saveFileDialog.FileName))
                {
                    FileAttributes attributes = File.GetAttributes(saveFileDialog.FileName);
                    if ((FileAttributes.ReadOnly & attributes) == FileAttributes.ReadOnly)
                    {
                        noProblemHere = false;
                        string message = String.Format(Resources.Commands.STR_SAVEREADONLYFILETEXT, Path.GetFileName(saveFileDialog.FileName));
                        MessageBox.Show(TakeoffInstance.TakeoffForm.Form, message, TakeoffInstance.TakeoffApplication.ApplicationProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                    else
                    {
                        string message = string.Format(Resources.Commands.STR_SAVEASPROMPTOVERWRITEFILE, Path.GetFileName(saveFileDialog.FileName));
                        if (DialogResult.No == MessageBox.Show(TakeoffInstance.TakeoffForm.Form, message, TakeoffInstance.TakeoffApplication.ApplicationProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation))
                            noProblemHere = false;
                    }

                }
                #endregion
            }

            if (DialogResult.OK == result)
            {
                extension = "." + exporters[saveFileDialog.FilterIndex - 1].FileExtension;
                fileName = saveFileDialog.FileName;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Hands the root's Timberline database path to the exporter as its options, prepares the
        /// file, lets TimberlineExportHelper write from the root entity using the current section
        /// reference, and then closes the exporter.
        /// </summary>
        private void ExportTimberline(string fileName,ITakeoffPluginExporter exporter)
        {
            TimberlineExportHelper exportHelper = new TimberlineExportHelper(mTakeoffInstance.TakeoffCore.TakeoffInstanceEditor.CurrentSectionHref, mTakeoffInstance.ActiveProject.EntityProcessor);
            string dataBasePath = mTakeoffInstance.ActiveProject.EntityProcessor.GetTimberlineDatabasePath(mTakeoffInstance.ActiveProject.EntityProcessor.RootEntity);
            exporter.SetOptions(dataBasePath);
            object options = exporter.GetOptions();
            exporter.Prepare(fileName, options);
            exportHelper.Export(mTakeoffInstance.ActiveProject.EntityProcessor.RootEntity, exporter);
            exporter.Close();
        }
    }
}
