/*
 * Saves the project as a template through one of the exporter plugins. Each exporter plugin adds a
 * filter to a save dialog, and the template exporter's filter is preselected. The file chosen in
 * the dialog decides the exporter. The exporter is then prepared, run over the project's root
 * entity, and closed, after which template options are written for the same path. The save folder
 * is kept in settings so the next dialog opens there. Export errors are reported in a message box
 * rather than rethrown.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Globalization;

using Autodesk.Takeoff;
using Autodesk.Takeoff.Core.Commands.Resources;
using Autodesk.Takeoff.Core.Export;
using Autodesk.Takeoff.Common;

using Autodesk.Takeoff.Common.UI;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Utilities;
using Autodesk.Takeoff.Utilities.Common;
using Autodesk.Takeoff.Utilities.Controls;
using Autodesk.Takeoff.Utilities.Diagnostics;
using Autodesk.Takeoff.Plugin;
using Autodesk.Takeoff.Plugin.Helpers;

namespace Autodesk.Takeoff.Core.Commands
{
    /// <summary>
    /// Command to save a Project as a smaller sized template (without sheet drawings & measurements)
    /// </summary>
    class SaveProjectAsTemplateCommand : ACommand
    {
        public SaveProjectAsTemplateCommand(Common.Interfaces.ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
            Enabled = false; // From the first implemented version, this command will run only in the BIM360 Export
        }

        public override void DoExecute()
        {
            try
            {
                // A null result means there is no list of components at all, and the command does
                // nothing.
                List<ITakeoffPluginComponent> exporterPluginComponents = TakeoffPluginUtilities.GetPluginComponents(TakeoffPluginComponentType.Exporter);
                if (exporterPluginComponents != null)
                {
                    string exportFilterString = string.Empty;
                    // Both counters are 1-based to match SaveFileDialog.FilterIndex. The template
                    // exporter's index defaults to the first filter.
                    int attExporterIndex = 1;
                    int indexFilter = 1;
                    List<ITakeoffPluginExporter> exporters = new List<ITakeoffPluginExporter>();

                    foreach (ITakeoffPluginComponent item in exporterPluginComponents)
                    {
                        // Components that are not exporters are skipped and get no filter slot.
                        // This keeps position i in exporters in line with filter index i+1.
                        ITakeoffPluginExporter exporterPluginComponent = item as ITakeoffPluginExporter;
                        if (exporterPluginComponent != null)
                        {
                            if (exportFilterString.Length > 0)
                                exportFilterString += "|";

                            // Each entry is a "description (*.ext)|*.ext" pair. For example,
                            // exporters X and then the template exporter give two pairs joined by
                            // "|", and attExporterIndex ends as 2.
                            string temp = string.Format(CultureInfo.CurrentCulture, "{0} (*.{1})|*.{2}", 
                                                                exporterPluginComponent.FileDescription, 
                                                                exporterPluginComponent.FileExtension, 
                                                                exporterPluginComponent.FileExtension);
                            exportFilterString += temp;

                            exporters.Add(exporterPluginComponent);

                            // The template exporter is found by comparing its runtime type name as
                            // a string.
                            if (exporterPluginComponent.GetType().Name == "TemplateExporterComponentATT")
                                attExporterIndex = indexFilter;
                            indexFilter++;
                        }
                    }

                    // When no component was an exporter, no dialog is shown.
                    if (exportFilterString.Length == 0)
                        return;

                    SaveFileDialog saveDlg = new SaveFileDialog();
                    saveDlg.Title = Commands.Resources.Commands.STR_SAVEASTEMPLATESAVE_CAPTION;
                    saveDlg.Filter = exportFilterString;
                    saveDlg.FilterIndex = attExporterIndex;

                    // Because the user can switch a project from 2008-2011 saveAs 2008-2011, I didnt store
                    // the filename in the local settings. Look first to see if the settings sharedpath exists.... 
                    // if it doesnt, look at the product appdata path.
                    // This will always ensure that we dont popup the savedialog with a null dir path...
                    // 
                    string productAppDataPath = TemplateUtils.GetAppDataTemplatePath;
                    // An empty saved path falls back to the app-data template folder, and that
                    // folder is also written back into settings.
                    if (string.IsNullOrEmpty(TakeoffInstance.TakeoffSettings.SaveAsTemplatePath))
                    {
                        TakeoffInstance.TakeoffSettings.SaveAsTemplatePath = productAppDataPath;
                    }

                    saveDlg.InitialDirectory = TakeoffInstance.TakeoffSettings.SaveAsTemplatePath;
                    saveDlg.OverwritePrompt = true;
                    saveDlg.AddExtension = true;
                    saveDlg.ValidateNames = true;
                    saveDlg.SupportMultiDottedExtensions = false;
                    // This assignment comes last, so the dialog's own overwrite prompt is off. The
                    // loop below handles existing files itself.
                    saveDlg.OverwritePrompt = false;

                    bool dialogDone = false;
                    DialogResult saveRes = DialogResult.None;
                    // The dialog is shown again until the user cancels, picks a file that does not
                    // exist, or confirms overwriting a writable file.
                    while (!dialogDone)
                    {
                        dialogDone = true;

                        //Show save dialog
                        saveRes = saveDlg.ShowDialog(TakeoffInstance.TakeoffForm.Form);

                        if (DialogResult.OK == saveRes && File.Exists(saveDlg.FileName))
                        {
                            // Represents the attributes of a file or folder.
                            FileAttributes attributes = File.GetAttributes(saveDlg.FileName);

                            //If the file is read only show prompt to change 
                            if ((attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                            {
                                // Choosing a read-only file shows a warning and reopens the
                                // dialog.
                                dialogDone = false;
                                string readOnlyMsg = string.Format(Commands.Resources.Commands.STR_SAVEREADONLYFILETEXT, Path.GetFileName(saveDlg.FileName));
                                MessageBox.Show(TakeoffInstance.TakeoffForm.Form, readOnlyMsg, TakeoffInstance.TakeoffApplication.ApplicationProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                            else
                            {
                                //If trying to overwrite an existing file show an overwrite prompt
                                string overwriteMsg = string.Format(Commands.Resources.Commands.STR_SAVEASPROMPTOVERWRITEFILE, Path.GetFileName(saveDlg.FileName));
                                // Answering No reopens the dialog. Yes keeps the chosen path and
                                // ends the loop.
                                if (DialogResult.No == MessageBox.Show(TakeoffInstance.TakeoffForm.Form, overwriteMsg, TakeoffInstance.TakeoffApplication.ApplicationProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Warning))
                                {
                                    dialogDone = false;
                                }
                            }
                         }
                    }

                    ITakeoffPluginExporter selectedExporter = null;
                    // Only a confirmed OK goes on to export. Cancel ends the command here.
                    if (saveRes == DialogResult.OK)
                    {
                        try
                        {
                            //Start Monitoring the operation
                            MetricMonitor.Instance.Push(new MonitorItemTimer("ExportTemplate: "));

                            //Save the current path settings before preparing..
                            SaveLocalSettings(saveDlg);

                            //Get out to select the exporter based on the file type...
                            selectedExporter = exporters[saveDlg.FilterIndex - 1];
                            // The text after the last dot is compared with the exporter's
                            // extension as a case-sensitive string. If it differs, the extension
                            // is appended. For example, "plan.v1" with extension "abc" becomes
                            // "plan.v1.abc", and a name with no dot gets ".abc" added.
                            int extensionIndex = saveDlg.FileName.LastIndexOf('.');
                            string fileExtension = string.Empty;

                            if (extensionIndex != -1)
                                fileExtension = saveDlg.FileName.Substring(extensionIndex + 1);

                            if (fileExtension != selectedExporter.FileExtension)
                                saveDlg.FileName = saveDlg.FileName.Insert(saveDlg.FileName.Length, "." + selectedExporter.FileExtension);

                            //Inform the exporter of its target database
                            string savePath = saveDlg.FileName;

                            // Apply options
                            object exporterOptions = (selectedExporter as ITakeoffPluginComponent).GetOptions();

                            // The exporter must be prepared with the target path and its options
                            // before the export runs and before Close.
                            selectedExporter.Prepare(savePath, exporterOptions);
                            // The static instance is set before the export calls below.
                            ExportUtilities.TakeoffInstance = TakeoffInstance;
                            CIP.waypointReachedTemplate("export", savePath);

                            //use the takeoff entity processor to Execute the exporter
                            var entityProcessor = TakeoffInstance.ActiveProject.EntityProcessor;

                            // Without an entity processor nothing is exported, but the exporter is
                            // still closed.
                            if (entityProcessor != null)
                            {
                                ExportUtilities.ExportTemplate(selectedExporter, entityProcessor.RootEntity);
                            }

                            //Closedown the exporter
                            selectedExporter.Close();
                            // Runs after the exporter is closed, on the same path.
                            ExportUtilities.ExportTemplateOption(savePath, entityProcessor.RootEntity);

                            //We are done with monitoring operation
                            MetricMonitor.Instance.Pop();
                        }
                        catch (Exception e)
                        {
                            // On any failure the chosen exporter is disposed, if one was chosen,
                            // and the message is shown. The exception is not rethrown.
                            if (selectedExporter != null)
                            {
                                selectedExporter.Dispose();
                            }

                            //Show the error message from exporter
                            ErrMsgReporter.ShowExcliamMsgBox(e.Message);
                        }
                    }
                }
            }
            catch (PathTooLongException ex)
            {
                // Reached only for a too-long path thrown outside the inner try, such as from
                // File.GetAttributes in the dialog loop. Errors inside the inner try are handled
                // by its own catch.
                MessageBox.Show(ex.Message, TakeoffInstance.TakeoffApplication.ApplicationProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                base.Execute();
            }
        }

        /// <summary>
        /// Called before the export starts, so the chosen folder is kept even if the export then
        /// fails.
        /// </summary>
        private void SaveLocalSettings(SaveFileDialog saveFileDialog)
        {
            // Only the folder is kept, not the file name, so the next dialog opens in the same
            // place.
            TakeoffInstance.TakeoffSettings.SaveAsTemplatePath = Path.GetDirectoryName(saveFileDialog.FileName);
        }
    }
}
