/*
 * Lets the user pick a plot library XML file, import it into the destination group with a progress
 * dialog, and then report what the importer logged. HandleBrowseClick fills the read-only path box
 * and enables Import. HandleImportClick opens the file and hands RunImport four positional
 * parameters through a StatusForm: the importer, the stream, the folder-structure flag and an
 * ImportResult holder. RunImport does the work and sends every UI action back through Invoke.
 * After the progress dialog closes, the log listener's invalid items and renamed folders and
 * templates are turned into a single task dialog. A ConflictHandler created per run answers naming
 * conflicts and can remember an apply-to-all choice for the rest of that run.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;

using Autodesk.Map.IM.ImportExport;
using Autodesk.Map.IM.ImportExport.Exceptions;
using Autodesk.Map.IM.Plot.Data.ImportExport;
using Autodesk.Map.IM.Plot.Data;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Plot.Components.Properties;

namespace Autodesk.Map.IM.Plot.Components
{
    using Exception = System.Exception;

    /// <summary>
    /// A dialog for plot importing
    /// </summary>
    public class PltImportForm : Form
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PltImportForm" /> class
        /// for the given plot connection and location.
        /// </summary>
        /// <param name="plotConnection">The plot connection.</param>
        /// <param name="destGroup">The destination group.</param>
        /// <exception cref="ArgumentNullException">
        /// If either <paramref name="plotConnection"/> or <paramref name="destGroup"/> is null.
        /// </exception>
        public PltImportForm(IPlotConnection plotConnection, IPlotLibraryGroup destGroup)
        {
            // Both arguments are checked before InitializeComponent, so a bad call throws before
            // any control exists.
            if (plotConnection == null)
            {
                throw new ArgumentNullException("plotConnection");
            }

            if (destGroup == null)
            {
                throw new ArgumentNullException("destGroup");
            }

            // Kept for the whole life of the form: Browse reads the export location from the
            // connection, Help reads its document, and Import uses both fields.
            this.plotConnection = plotConnection;
            this.destGroup = destGroup;

            InitializeComponent();
        }

        /// <summary>
        /// Handles the event of clicking the Import button.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void HandleImportClick(object sender, EventArgs e)
        {
            // The text box is read-only, and in this form only HandleBrowseClick writes it.
            string fileName = txtFileLocation.Text;
            Stream stream;
            try
            {
                // Building a FileInfo turns the text into a full path, and a malformed path throws
                // here; that error and any failure to open the file both go to the catch below.
                FileInfo fileInfo = new FileInfo(fileName);
                stream = new FileStream(fileInfo.FullName, FileMode.Open, FileAccess.Read);
            }
            catch (Exception ex)
            {
                // Converting file exception to handler acceptable exceptions (to display a nicer message)
                FileIOExceptionHandler fileIOExceptionHandler = new FileIOExceptionHandler(this, true);
                // If the handler recognises the exception, it shows its own message and the click
                // simply ends. An exception it does not recognise is rethrown with its stack
                // intact.
                fileIOExceptionHandler.UseTaskDialogStyle = true;
                if (!fileIOExceptionHandler.Handle(ex))
                {
                    throw;
                }
                else
                {
                    return;
                }
            }

            try
            {
                // Disposing the stream here covers failures that happen before RunImport closes
                // it. On the normal path RunImport has already closed it after ReadIn.
                using (stream)
                {
                    // StatusForm calls RunImport with the Parameters array set below. The order of
                    // that array must match the casts at the top of RunImport.
                    StatusForm<object> progressBar = new StatusForm<object>(RunImport);
                    progressBar.Text = Properties.Resources.txt_ImportProgressHeading;
                    progressBar.CancelButtonVisible = true;
                    progressBar.CancelButtonEnabled = true;
                    progressBar.Minimum = 0;
                    progressBar.Maximum = 100;
                    // Pressing Cancel only greys out the button. The import actually stops when
                    // the PlotBaseImporting handler in RunImport sees CancelRequested.
                    progressBar.CancelClicked += (o, args) => { progressBar.CancelButtonEnabled = false; };

                    XmlPlotLibraryImporter importer = new XmlPlotLibraryImporter(plotConnection);
                    ImportResult importResult = new ImportResult();
                    // Positions 0 to 3 are importer, stream, preserve flag and result holder. The
                    // ImportResult instance is the only channel through which RunImport reports
                    // success back here.
                    progressBar.Parameters = new object[] { importer, stream, chkMaintainFolderStructure.Checked, importResult };

                    // the import log listener keeps track of various ismatches in the xml importer.
                    using (XmlImportLogListener xmlLogListener = new XmlImportLogListener(importer))
                    {
                        // Show the progress dialog until everything is done or the cancel button is hit.
                        DialogResult result = progressBar.ShowDialog(this);

                        // Now log any errors and issues to the user
                        StringBuilder xmlInvalidBuilder = new StringBuilder();

                        int invalidBuilderIndex = 1;
                        StringBuilder errorsDetailsBuilder = new StringBuilder();
                        // Each entry pairs a key with the item names logged under it. For example,
                        // key A with items x and y adds "1) A", then a tab line for each of x and
                        // y, then an empty line from the nested AppendLine.
                        foreach (KeyValuePair<string, ICollection<string>> invalidXmlData in xmlLogListener.InvalidPlotBases)
                        {
                            StringBuilder xmlItemNamesBuilder = new StringBuilder();

                            foreach (string itemName in invalidXmlData.Value)
                            {
                                xmlItemNamesBuilder.AppendLine($"\t- {itemName}");
                            }

                            errorsDetailsBuilder.AppendLine($"{invalidBuilderIndex}) {invalidXmlData.Key}\n{xmlItemNamesBuilder}");
                            invalidBuilderIndex++;
                        }

                        // Invalid data is the only case treated as unresolved. It decides below
                        // whether the error dialog or the warning dialog is shown.
                        bool foundXmlInvalidErrors = false;
                        if (errorsDetailsBuilder.Length != 0)
                        {
                            foundXmlInvalidErrors = true;
                            xmlInvalidBuilder.AppendLine(string.Format(Properties.Resources.error_InvalidImportXmlData, errorsDetailsBuilder));
                        }

                        // Renamed folders get their own numbering, starting again at 1, and are
                        // formatted with the invariant culture.
                        int renamedBuilderIndex = 1;
                        StringBuilder renamedFoldersDetailsBuilder = new StringBuilder();
                        foreach (KeyValuePair<String, String> renamedFolder in xmlLogListener.RenamedFolders)
                        {
                            renamedFoldersDetailsBuilder.AppendLine(string.Format(CultureInfo.InvariantCulture, Properties.Resources.txt_RenamedItemPair, 
                                renamedBuilderIndex, renamedFolder.Key, renamedFolder.Value));
                            renamedBuilderIndex++;
                        }

                        if (renamedFoldersDetailsBuilder.Length != 0)
                        {
                            // A blank line is inserted only when an earlier section already wrote
                            // text, so the first section never starts with an empty line.
                            if (xmlInvalidBuilder.Length > 0)
                            {
                                xmlInvalidBuilder.AppendLine();
                            }

                            xmlInvalidBuilder.AppendLine(string.Format(Properties.Resources.error_ExistingFoldersRenamed, renamedFoldersDetailsBuilder));
                        }

                        // Renamed templates are handled the same way as folders, with a separate
                        // counter and their own heading resource.
                        int renamedBuilderIndexTemplates = 1;
                        StringBuilder renamedTemplatesDetailsBuilder = new StringBuilder();
                        foreach (KeyValuePair<String, String> renamedTemplate in xmlLogListener.RenamedTemplates)
                        {
                            renamedTemplatesDetailsBuilder.AppendLine(string.Format(CultureInfo.InvariantCulture, Properties.Resources.txt_RenamedItemPair,
                                renamedBuilderIndexTemplates, renamedTemplate.Key, renamedTemplate.Value));
                            renamedBuilderIndexTemplates++;
                        }

                        if (renamedTemplatesDetailsBuilder.Length != 0)
                        {
                            if (xmlInvalidBuilder.Length > 0)
                            {
                                xmlInvalidBuilder.AppendLine();
                            }

                            xmlInvalidBuilder.AppendLine(string.Format(Properties.Resources.error_ExistingTemplatesRenamed, renamedTemplatesDetailsBuilder));
                        }

                        string xmlInvalidErrors = xmlInvalidBuilder.ToString();

                        // The checks run in order of priority: invalid data shows an error,
                        // otherwise any rename text shows a warning, otherwise success is shown
                        // only if the progress dialog returned OK and ImportResult.Result is true.
                        // A cancelled or unsuccessful run with nothing logged shows no dialog and
                        // still reaches Close.
                        if (foundXmlInvalidErrors)
                        {
                            TaskDialog.Show(this, Resources.msg_IssuesDuringImportNotResolved, Resources.txt_ImportTaskDialogTitle, 
                                TaskDialogButtons.OK, TaskDialogIcons.Error, xmlInvalidErrors, false);
                        }
                        else if (!string.IsNullOrEmpty(xmlInvalidErrors)) // Non critical xml issues resolved.
                        {
                            TaskDialog.Show(this, Resources.msg_IssuesDuringImportResolved, Resources.txt_ImportTaskDialogTitle,
                               TaskDialogButtons.OK, TaskDialogIcons.Warning, xmlInvalidErrors, false);
                        }
                        else if (result == DialogResult.OK && importResult.Result)
                        {
                            TaskDialog.Show(this, Resources.msg_SuccessfullImport, Resources.txt_ImportTaskDialogTitle,
                                TaskDialogButtons.OK, TaskDialogIcons.Information, null, false);
                        }
                    }
                }
            }
            catch (StatusFormException statusFormException)
            {
                // Exceptions from RunImport arrive wrapped in a StatusFormException, so the inner
                // exception is the one that gets classified.
                Exception innerException = statusFormException.InnerException;
                // An IOException is reported with fixed text and the form is left open.
                if (innerException is IOException)
                {
                    TaskDialog.Show(this, Resources.msg_IssuesDuringImportNotResolved, Resources.txt_ImportTaskDialogTitle,
                        TaskDialogButtons.OK, TaskDialogIcons.Error, "Failed to properly close the import file.", false);
                    return;
                }

                // Import and export errors come next. This handler's Errors are joined one per
                // line into the details of a single error dialog.
                ImportExportExceptionHandler importExportExceptionHandler = new ImportExportExceptionHandler(this, false);
                importExportExceptionHandler.DirectOutput = false;
                if (importExportExceptionHandler.Handle(innerException))
                {
                    StringBuilder importErrorsBuilder = new StringBuilder();
                    foreach (string error in importExportExceptionHandler.Errors)
                    {
                        importErrorsBuilder.AppendLine(error);
                    }

                    TaskDialog.Show(this, Resources.msg_IssuesDuringImportNotResolved, Resources.txt_ImportTaskDialogTitle,
                        TaskDialogButtons.OK, TaskDialogIcons.Error, importErrorsBuilder.ToString(), false);
                    return;
                }

                // Failures the import handler does not recognise fall through to the global
                // handler, which reports them under the database-issues message.
                PltGlobalExceptionHandler globalExceptionHandler = new PltGlobalExceptionHandler(this, true, true);
                globalExceptionHandler.DirectOutput = false;
                if (globalExceptionHandler.Handle(innerException))
                {
                    StringBuilder databaseErrorsBuilder = new StringBuilder();
                    foreach (string error in globalExceptionHandler.Errors)
                    {
                        databaseErrorsBuilder.AppendLine(error);
                    }

                    TaskDialog.Show(this, Resources.msg_DatabaseIssuesDuringImportNotResolved, Resources.txt_ImportTaskDialogTitle,
                        TaskDialogButtons.OK, TaskDialogIcons.Error, databaseErrorsBuilder.ToString(), false);
                    return;
                }

                // An exception that none of the handlers recognise is rethrown, and the form is
                // not closed.
                throw;
            }

            // This is reached after any import that returned without an exception, whatever its
            // outcome. Only the handled error paths above return early and keep the form open.
            Close();
        }

        /// <summary>
        /// Runs the import procedure.
        /// </summary>
        /// <param name="statusDisplay">The status display.</param>
        /// <param name="args">The arguments.</param>
        /// <exception cref="ArgumentException">If <paramref name="args"/> doe not contain an object array of proper contents.</exception>
        /// <exception cref="ArgumentNullException">If <paramref name="args"/> is <see langword="null"/>.</exception>
        private void RunImport(IStatusDisplay statusDisplay, params object[] args)
        {
            // The first 4 are mandatory
            // Additional arguments are user specific
            statusDisplay.Status = Properties.Resources.txt_InitializingImport;

            // The casts follow the array built in HandleImportClick. A different order or length
            // fails here, before the status text changes again.
            XmlPlotLibraryImporter importer = (XmlPlotLibraryImporter)args[0];
            Stream stream = (Stream)args[1];
            bool selectedPreserveFolderStructure = (bool)args[2];

            // The whole file is read first, so PlotBaseCount is known before any progress is
            // reported. The stream is closed as soon as ReadIn finishes.
            importer.ReadIn(stream);
            stream.Close();

            int plotBaseCount = importer.PlotBaseCount;
            int currentPos = 0;

            // This fires once per plot base. Once a cancel is requested, the handler sets Cancel
            // and returns before touching progress.
            importer.PlotBaseImporting += delegate(Object xmlImporter, PlotBaseImportingEventArgs eventArgs)
                                        {
                                            if (statusDisplay.CancelRequested || eventArgs.Cancel)
                                            {
                                                eventArgs.Cancel = true;
                                                return;
                                            }

                                            Invoke(new MethodInvoker(
                                                       delegate
                                                           {
                                                               statusDisplay.Status = string.Format(Properties.Resources.txt_ImportCurrentPlot, eventArgs.XmlPlotBaseName);
                                                               // The counter is incremented inside the synchronous
                                                               // Invoke, so each update uses the next index in
                                                               // turn. With 4 plot bases the bar shows 0, 25, 50
                                                               // and 75, and does not reach 100 from this handler.
                                                               statusDisplay.Value = (int)(((double)currentPos++ / plotBaseCount) * 100);
                                                           }));
                                        };

            // One handler per run, so an apply-to-all choice lasts only for this import.
            ConflictHandler conflictHandler = new ConflictHandler(this);

            // The importer waits for a return value. The synchronous Invoke shows the dialog on
            // the window thread and writes the captured local before it is returned.
            importer.ConflictHandler = delegate(XmlPlotLibraryImporter.ConflictHandlerArgs conflictArgs)
                           {
                               ConflictHandling returnValue = ConflictHandling.NotSelected;

                               // Get window thread to handle the UI.
                               Invoke(new MethodInvoker(
                                          delegate
                                              {
                                                  returnValue = conflictHandler.ShowConflictHandlingDialog(conflictArgs);
                                              }));
                               
                               return returnValue;
                           };

            // The holder is reset before the version checks, so declining a check leaves Result
            // false and no success message appears.
            ImportResult importResult = (ImportResult)args[3];
            importResult.Result = false;
            importResult.ImportedItems = new List<IPlotLibraryItem>();
            bool continueWithImport = true;

            // Both version prompts run on the window thread. Answering anything but Yes to either
            // one clears continueWithImport, and ImportAll is then skipped.
            Invoke(new MethodInvoker(
                       () =>
                           {
                               // The tbsys check comes first; if the user declines it, the
                               // document-version prompt is never shown.
                               if (!importer.IsTbsysVersionMatch
                                   && TaskDialogResult.Yes
                                   != TaskDialog.Show(
                                       this,
                                       Resources.Warn_TbsysNotMatchInImport,
                                       Resources.txt_ImportTaskDialogTitle,
                                       TaskDialogButtons.YesNo,
                                       TaskDialogIcons.Warning,
                                       null,
                                       false))
                               {
                                   continueWithImport = false;
                                   return;
                               }

                               if (!importer.IsDocumentVersionMatch
                                   && TaskDialogResult.Yes
                                   != TaskDialog.Show(
                                       this,
                                       Resources.Warn_DocumentVersionNotMatchInImport,
                                       Resources.txt_ImportTaskDialogTitle,
                                       TaskDialogButtons.YesNo,
                                       TaskDialogIcons.Warning,
                                       null,
                                       false))
                               {
                                   continueWithImport = false;
                                   return;
                               }
                           }));

            if (!continueWithImport)
            {
                return;
            }
            
            ICollection<IPlotLibraryItem> importedItems;
            // ImportAll takes the inverse of the checkbox: it gets true when the user unchecked
            // the maintain-folder-structure option, which starts out checked.
            bool result = importer.ImportAll(destGroup, !selectedPreserveFolderStructure, out importedItems);
            importResult.ImportedItems = importedItems;
            importResult.Result = result;
        }

        /// <summary>
        /// Handles the event of clicking the Browse button.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void HandleBrowseClick(object sender, EventArgs e)
        {
            // The plot export location is used as the starting folder. An empty or null setting
            // leaves the dialog's default.
            string initialExportDirectory = plotConnection.Settings.PlotExportLocation;
            if (!string.IsNullOrEmpty(initialExportDirectory))
            {
                fileDialogImport.InitialDirectory = initialExportDirectory;
            }

            // Closing the file dialog without OK keeps the previous path and the current enabled
            // state of the controls.
            if (DialogResult.OK != fileDialogImport.ShowDialog(this))
            {
                return;
            }

            txtFileLocation.Text = fileDialogImport.FileName;
            // The folder option and the Import button become enabled once a file has been chosen.
            chkMaintainFolderStructure.Enabled = true;
            btnImport.Enabled = true;
        }

        /// <summary>
        /// Handles the event of clicking the Cancel button.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void HandleCancelClick(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Handles the event of clicking the Help button.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void HandleHelpClick(object sender, EventArgs e)
        {
            // Help is looked up in order: the connection document's application, then the active
            // application, then the desktop help call.
            Autodesk.Map.IM.Forms.Application app = null;

            // If we have a map, try to get it
            if (plotConnection.Document != null)
            {
                app = plotConnection.Document.ApplicationObject;
            }

            // If we don't have a map, then try to at least get the 
            // active map.
            if (app == null)
            {
                app = Autodesk.Map.IM.Forms.Application.Active;
            }

            // OK, if we have an application, use its help function.
            if (app != null)
            {
                app.ShowHelp(Resources.Help_ImportPlotAndPlotTemplate);
            }
            else
            {
                // Otherwise, just main the main help book.
                Autodesk.Map.IM.Forms.ApplicationDesktop.ShowHelp(Resources.Help_ImportPlotAndPlotTemplate);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Initializes this Form.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PltImportForm));
            this.btnImport = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnHelp = new System.Windows.Forms.Button();
            this.chkMaintainFolderStructure = new System.Windows.Forms.CheckBox();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.txtFileLocation = new System.Windows.Forms.TextBox();
            this.lblFileImport = new System.Windows.Forms.Label();
            this.lblMainText = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.fileDialogImport = new System.Windows.Forms.OpenFileDialog();
            this.pntLowerSeparatorLine = new System.Windows.Forms.Panel();
            this.layoutImportSection = new System.Windows.Forms.TableLayoutPanel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.pnlUpperSeparator = new Autodesk.Map.IM.Plot.Components.PltSeparatorLine();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.layoutImportSection.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel4.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnImport
            // 
            resources.ApplyResources(this.btnImport, "btnImport");
            this.btnImport.Name = "btnImport";
            this.btnImport.UseVisualStyleBackColor = true;
            this.btnImport.Click += new System.EventHandler(this.HandleImportClick);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.HandleCancelClick);
            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Click += new System.EventHandler(this.HandleHelpClick);
            // 
            // chkMaintainFolderStructure
            // 
            resources.ApplyResources(this.chkMaintainFolderStructure, "chkMaintainFolderStructure");
            this.chkMaintainFolderStructure.Checked = true;
            this.chkMaintainFolderStructure.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkMaintainFolderStructure.Name = "chkMaintainFolderStructure";
            this.chkMaintainFolderStructure.UseVisualStyleBackColor = true;
            // 
            // btnBrowse
            // 
            resources.ApplyResources(this.btnBrowse, "btnBrowse");
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.HandleBrowseClick);
            // 
            // txtFileLocation
            // 
            resources.ApplyResources(this.txtFileLocation, "txtFileLocation");
            this.txtFileLocation.BackColor = System.Drawing.SystemColors.Window;
            this.txtFileLocation.Name = "txtFileLocation";
            this.txtFileLocation.ReadOnly = true;
            this.txtFileLocation.TabStop = false;
            // 
            // lblFileImport
            // 
            resources.ApplyResources(this.lblFileImport, "lblFileImport");
            this.lblFileImport.Name = "lblFileImport";
            // 
            // lblMainText
            // 
            resources.ApplyResources(this.lblMainText, "lblMainText");
            this.lblMainText.MinimumSize = new System.Drawing.Size(0, 35);
            this.lblMainText.Name = "lblMainText";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.pntLowerSeparatorLine, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.pnlUpperSeparator, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.layoutImportSection, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.panel1, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel1, 1, 4);
            this.tableLayoutPanel1.MinimumSize = new System.Drawing.Size(0, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.lblMainText);
            this.panel1.Name = "panel1";
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.btnHelp);
            this.flowLayoutPanel1.Controls.Add(this.btnCancel);
            this.flowLayoutPanel1.Controls.Add(this.btnImport);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // fileDialogImport
            // 
            this.fileDialogImport.DefaultExt = "tbplx";
            resources.ApplyResources(this.fileDialogImport, "fileDialogImport");
            // 
            // pntLowerSeparatorLine
            // 
            resources.ApplyResources(this.pntLowerSeparatorLine, "pntLowerSeparatorLine");
            this.pntLowerSeparatorLine.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.tableLayoutPanel1.SetColumnSpan(this.pntLowerSeparatorLine, 3);
            this.pntLowerSeparatorLine.Name = "pntLowerSeparatorLine";
            // 
            // layoutImportSection
            // 
            resources.ApplyResources(this.layoutImportSection, "layoutImportSection");
            this.layoutImportSection.Controls.Add(this.panel4, 1, 0);
            this.layoutImportSection.Controls.Add(this.panel3, 0, 0);
            this.layoutImportSection.Name = "layoutImportSection";
            // 
            // panel3
            // 
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Controls.Add(this.txtFileLocation);
            this.panel3.Controls.Add(this.lblFileImport);
            this.panel3.Controls.Add(this.chkMaintainFolderStructure);
            this.panel3.Name = "panel3";
            // 
            // panel4
            // 
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.Controls.Add(this.btnBrowse);
            this.panel4.Name = "panel4";
            // 
            // pnlUpperSeparator
            // 
            resources.ApplyResources(this.pnlUpperSeparator, "pnlUpperSeparator");
            this.pnlUpperSeparator.HeadingLineVisible = true;
            this.pnlUpperSeparator.LineColor = System.Drawing.SystemColors.ActiveBorder;
            this.pnlUpperSeparator.Name = "pnlUpperSeparator";
            this.pnlUpperSeparator.TabStop = false;
            // 
            // PltImportForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "PltImportForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.layoutImportSection.ResumeLayout(false);
            this.layoutImportSection.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.ResumeLayout(false);

        }

        #region Import result data type
        /// <summary>
        /// A mutable holder shared by reference through the Parameters array. RunImport writes it
        /// and HandleImportClick reads it after ShowDialog returns.
        /// </summary>
        private class ImportResult
        {
            public ImportResult()
            {
                // The defaults mean a run that fails before writing here reads as unsuccessful
                // with no items.
                ImportedItems = new List<IPlotLibraryItem>();
                Result = false;
            }

            public bool Result { get; set; }

            public ICollection<IPlotLibraryItem> ImportedItems { get; set; }
        }
        #endregion Import result data type

        #region Members
        /// <summary>
        ///   The plot connection
        /// </summary>
        private IPlotConnection plotConnection;

        /// <summary>
        ///   The library group that will be the parent of the items being imported
        /// </summary>
        private IPlotLibraryGroup destGroup;

        private IContainer components = null;
        private Button btnImport;
        private Button btnCancel;
        private Button btnHelp;
        private Label lblMainText;
        private Button btnBrowse;
        private TextBox txtFileLocation;
        private Label lblFileImport;
        private CheckBox chkMaintainFolderStructure;
        private TableLayoutPanel tableLayoutPanel1;
        private Panel panel1;
        private PltSeparatorLine pnlUpperSeparator;
        private FlowLayoutPanel flowLayoutPanel1;
        private OpenFileDialog fileDialogImport;
        private Panel pntLowerSeparatorLine;
        private TableLayoutPanel layoutImportSection;
        private Panel panel3;
        private Panel panel4;

        /// <summary>
        /// Answers the importer's naming-conflict callback, asking the user only when needed and
        /// caching the choice when Apply to All is ticked.
        /// </summary>
        private class ConflictHandler
        {
            /// <summary>
            /// Ids passed to AddButton for the three choices. The result is read from
            /// SelectedConflictHandling rather than being compared with these ids here.
            /// </summary>
            private const int ImportAndReplaceButtonId = 1001;
            private const int DoNotImportButtonId = 1002;
            private const int ImportKeepButtonId = 1003;

            private IWin32Window parent;
            /// <summary>
            /// Stays null until the user ticks Apply to All; after that, later conflicts in the
            /// same run reuse the stored value.
            /// </summary>
            private ConflictHandling? conflictHandlingPlot;

            public ConflictHandler(IWin32Window parent)
            {
                this.parent = parent;
            }

            public ConflictHandling ShowConflictHandlingDialog(XmlPlotLibraryImporter.ConflictHandlerArgs args)
            {
                NamingConflictDialog conflictDialog = new NamingConflictDialog();

                // When the target group is an IPlotTemplateGroup, the conflict is answered with
                // Import straight away, before the cached choice is consulted.
                bool isPlotType = args.TargetGroup is IPlotTemplateGroup;
                if (isPlotType)
                {
                    return ConflictHandling.Import;
                }

                if (conflictHandlingPlot.HasValue)
                {
                    return conflictHandlingPlot.Value;
                }

                conflictDialog.Title = Properties.Resources.NamingConflictTitlePlot;
                conflictDialog.MainTask = Properties.Resources.NamingConflictThereIsAlreadyPlot;
                conflictDialog.AddButton(ImportAndReplaceButtonId, string.Format(Properties.Resources.NamingConflictPlotImportAndReplace, args.Name));
                conflictDialog.AddButton(DoNotImportButtonId, string.Format(Properties.Resources.NamingConflictPlotDoNotImport, args.Name));
                conflictDialog.AddButton(ImportKeepButtonId, string.Format(Properties.Resources.NamingConflictPlotImportKeep, args.NewName));

                Autodesk.Windows.TaskDialogResult result;

                do
                {
                    // The form passes itself as parent, and a null parent falls back to the
                    // AutoCAD main window. Any close other than OK asks for confirmation: Yes
                    // returns DoNotImport, No shows the conflict dialog again.
                    result = conflictDialog.ShowDialog(this.parent == null ? Autodesk.AutoCAD.ApplicationServices.Core.Application.MainWindow.Handle : this.parent.Handle);

                    // Ask for confimration for canceling the import
                    if (Autodesk.Windows.TaskDialogResult.OK != result && TaskDialogResult.Yes == TaskDialog.Show(new AutoCadWindowWrapper(Autodesk.AutoCAD.ApplicationServices.Core.Application.MainWindow.Handle),
                        Resources.txt_NamingConflictCancleImport, TaskDialogButtons.YesNo, TaskDialogIcons.Information))
                    {
                        // This answer is not cached, so the next conflict asks again.
                        return ConflictHandling.DoNotImport;
                    }
                }
                while (result != Autodesk.Windows.TaskDialogResult.OK);

                // Only a confirmed choice with Apply to All ticked is stored for the rest of this
                // ConflictHandler's life.
                if (conflictDialog.ApplyToAll)
                {
                    this.conflictHandlingPlot = conflictDialog.SelectedConflictHandling;
                }

                return conflictDialog.SelectedConflictHandling;
            }
        }
        #endregion Members
    }
}
