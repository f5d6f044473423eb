/*
 * Drives the wastewater import wizard. It checks that an import document and a separate open
 * wastewater document exist with sufficient privileges, builds the wizard window, and enables
 * navigation links according to how far the current import has progressed. ImportFiles reads the
 * selected files on a producer thread into a ProducerConsumer queue. A consumer thread meanwhile
 * groups the features by class and inserts them through a second connection inside one
 * transaction; the method then adds media records, lets the importer adjust the import feature,
 * commits and records FilesImported. The UI thread and both workers share an ImportThreadData
 * holding the status display and Finished flags, and worker logging is marshalled through the
 * Dispatcher before it reaches the error and warning lists.
 */
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.ExceptionDialog;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.WpfControls.Navigation;
using Autodesk.Map.IM.Forms.WpfControls.Wizard;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.WasteWater.API;
using Autodesk.Map.IM.Modules.WasteWater.Exchange.DataMatching;
using Autodesk.Map.IM.Tools.Threading;
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;
using Autodesk.Windows;
using Dispatcher = System.Windows.Threading.Dispatcher;

using Dialog = Autodesk.Map.IM.ExceptionDialog.Dialog;
namespace Autodesk.Map.IM.Modules.WasteWater.Exchange.Wizard
{
    /// <summary>
    /// Wizard controller whose DataObject must be a WasteWaterImportDataObject holding the import
    /// and main documents; the constructor is private, so CreateController is the way to obtain one
    /// with its navigation panel.
    /// </summary>
    public class ImportController : DefaultWizardController
    {
        /// <summary>
        /// Settings section and key under which the last used importer name is stored per current
        /// user in the import document's settings; RestoreLastUseSettings reads this pair and
        /// SaveLastUsedSettings writes it.
        /// </summary>
        private const string settingsThema = "WastewaterImportController";
        private const string settingsKeyLastUsedImporterName = "LastUsedImporterName";
        
        [NotNull] private static readonly log4net.ILog logger =
            log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Non-null only while ImportFiles runs, from just before the worker threads start until
        /// its finally block; ImportRunning and CancelRunningImport use it to tell whether there is
        /// an import to stop.
        /// </summary>
        [CanBeNull] private ImportController.ImportThreadData importThreadData;
        /// <summary>
        /// Assigned by CreateController right after construction; the NavigationPanel getter throws
        /// until it is set.
        /// </summary>
        private WasteWaterImportNavigationPanel navigationPanel;

        /// <summary>
        /// Validates that both documents are present before RestoreLastUseSettings reads the import
        /// document's settings, then registers itself on the data object so code holding only the
        /// data object can reach the controller.
        /// </summary>
        private ImportController([NotNull] Autodesk.Map.IM.Forms.Application application, [NotNull] WasteWaterImportDataObject dataObject)
            : base(application, dataObject)
        {
            if (dataObject == null)
            {
                throw new ArgumentNullException("dataObject");
            }

            if (dataObject.MainDocument == null)
            {
                throw new ArgumentException("dataObject.MainDocument is a null reference.", "dataObject");
            }

            if (dataObject.ImportDocument == null)
            {
                throw new ArgumentException("dataObject.ImportDocument is a null reference.", "dataObject");
            }

            this.RestoreLastUseSettings();
            dataObject.Controller = this;
        }

        /// <summary>
        /// Returns null with errorMessage set when a precondition fails: the import document lacks
        /// the import data model code, no open document carries the wastewater code, that document
        /// is the import document itself, or privileges are missing in either. On success
        /// errorMessage is null and the returned controller already has its navigation panel.
        /// </summary>
        [CanBeNull]
        public static ImportController CreateController([NotNull]  Document importDocument, [CanBeNull] out string errorMessage)
        {
            if (importDocument == null)
            {
                throw new ArgumentNullException("importDocument");
            }

            // Documents are told apart only by these data model codes, looked up as keys in each
            // connection's DataModelCodes.
            var wwCode = new DMCodeNumber("2.02.00");
            var importCode = new DMCodeNumber("2.2.20");

            if (!importDocument.Connection.DataModelCodes.ContainsKey(importCode))
            {
                errorMessage = Properties.Resources.ImportDocumentNotFoundForImport;
                return null;
            }

            Document mainDocument = null; // querying the code for document right now
            // The first open document carrying the wastewater code becomes the main document;
            // later matches are ignored.
            foreach (Document anOpenDocument in importDocument.ApplicationObject.Documents)
            {
                if (anOpenDocument.Connection.DataModelCodes.ContainsKey(wwCode))
                {
                    mainDocument = anOpenDocument;
                    break;
                }
            }

            if (mainDocument == null)
            {
                errorMessage = Properties.Resources.MainDocumentNotFoundForImport;
                return null;
            }
            // If the first document with the wastewater code is the import document itself, the
            // import is refused even when another matching document appears later in the list.
            if (mainDocument == importDocument)
            {
                errorMessage = Properties.Resources.ImportAndMainDocumentHaveToBeDifferent;
                return null;
            }
            // Select and Insert rights on the WW_ classes of both documents are checked before the
            // broader DocumentManager checks.
            if (!HasWritePrivileges(mainDocument, importDocument, out errorMessage))
            {
                return null;
            }

            // HasAllDatabasePrivileges receives errorMessage by reference, so the message it sets
            // on failure is what the caller gets.
            if (!mainDocument.DocumentManager.HasAllDatabasePrivileges(ref errorMessage))
            {
                return null;
            }

            if (!importDocument.DocumentManager.HasAllDatabasePrivileges(ref errorMessage))
            {
                return null;
            }

            errorMessage = null;
            var dataObject = new WasteWaterImportDataObject(importDocument, mainDocument);
            
            var controller = new ImportController(importDocument.ApplicationObject, dataObject);
            // The panel is created here rather than in the constructor, so the NavigationPanel
            // getter throws for any controller not obtained through this method.
            controller.navigationPanel = new WasteWaterImportNavigationPanel();

            return controller;
        }

        /// <summary>
        /// Creates the window with the navigation panel and hooks Loaded and Closing: Loaded wires
        /// link-state updates and Closing asks for confirmation and stops a running import. Throws
        /// InvalidOperationException through NavigationPanel when no panel was set.
        /// </summary>
        [NotNull]
        [BlameCallerForException(typeof(InvalidOperationException))]
        public WizardWindow CreateWizardWindow()
        {
            var window = CreateWizardWindow(Properties.Resources.WasteWaterImportTitle, NavigationPanel);
            WizardControl.Loaded += this.WizardControl_Loaded;
            window.Closing += this.WizardWindow_Closing;
            return window;
        }

        /// <summary>
        /// Scans every existing WW_ feature class (prefix compared case-insensitively) of the main
        /// document, then of the import document, and fails on the first document where any such
        /// class lacks Select or Insert rights. Classes whose table does not exist are skipped.
        /// </summary>
        private static bool HasWritePrivileges([NotNull] Document mainDoc, [NotNull] Document importDoc,
            [CanBeNull] out string errorMessage)
        {
            var classNames = new List<string>();
            foreach (FeatureClass importFc in mainDoc.Connection.FeatureClasses)
            {
                if (!importFc.TableDoesNotExist && importFc.Name.StartsWith("WW_", StringComparison.InvariantCultureIgnoreCase) &&
                    !importFc.IsDatabaseOperationAllowed(PrivilegeType.Select, PrivilegeType.Insert))
                {
                    classNames.Add(importFc.Caption);
                }
            }
            if (classNames.Count > 0)
            {
                errorMessage = Properties.Resources.InsufficientPrivilegesClassesMainDocument;
                // Captions are listed only for up to five classes: with three failing classes the
                // message gains a line of the prefix followed by 'A, B, C', with six it keeps just
                // the generic text.
                if (classNames.Count <= 5)
                {
                    errorMessage += Environment.NewLine + Properties.Resources.FeatureClassesListPrefix + " " +
                                    string.Join(", ", classNames.ToArray());
                }
                return false;
            }

            // The main document passed, so the list is emptied and reused for the import document.
            classNames.Clear();
            foreach (FeatureClass importFc in importDoc.Connection.FeatureClasses)
            {
                if (!importFc.TableDoesNotExist && importFc.Name.StartsWith("WW_", StringComparison.InvariantCultureIgnoreCase) &&
                    !importFc.IsDatabaseOperationAllowed(PrivilegeType.Select, PrivilegeType.Insert))
                {
                    classNames.Add(importFc.Caption);
                }
            }
            if (classNames.Count > 0)
            {
                errorMessage = Properties.Resources.InsufficientPrivilegesClassesImportDocument;
                if (classNames.Count <= 5)
                {
                    errorMessage += Environment.NewLine + Properties.Resources.FeatureClassesListPrefix + " " +
                                    string.Join(", ", classNames.ToArray());
                }
                return false;
            }

            errorMessage = null;
            return true;
        }

        /// <summary>
        /// Typed view of the base data object; throws InvalidOperationException when it is null or
        /// of another type, so callers need no null check.
        /// </summary>
        [NotNull]
        internal WasteWaterImportDataObject DataObject
        {
            get
            {
                if (!(base.DataObject is WasteWaterImportDataObject))
                {
                    throw new InvalidOperationException("DataObject returns null or an invalid class type");
                }
                return (WasteWaterImportDataObject) base.DataObject;
            }
        }

        [NotNull]
        internal WasteWaterImportNavigationPanel NavigationPanel
        {
            get
            {
                if (this.navigationPanel == null)
                {
                    throw new InvalidOperationException("No navigation panel is set which is required for the wastewater import wizard.");
                }
                return this.navigationPanel;
            }
        }

        /// <summary>
        /// UI dispatcher used to marshal logging and error messages from worker threads; it is read
        /// without a null check, so it must be assigned before ImportFiles starts the worker
        /// threads.
        /// </summary>
        internal Dispatcher Dispatcher { get; set; }

        /// <summary>
        /// Asks for confirmation with a task dialog loaded from a XAML resource; any answer but Yes
        /// cancels the close. After Yes, a running import is cancelled and awaited before the
        /// window goes away.
        /// </summary>
        private void WizardWindow_Closing([NotNull] object sender, [NotNull] System.ComponentModel.CancelEventArgs e)
        {
            var dialog = TaskDialog.CreateFromFile(
                new Uri("/Autodesk.Map.IM.Forms.WpfControls;component/TaskDialogs/TaskDialogs.xaml", UriKind.RelativeOrAbsolute),
                "WWImport.CloseImportTaskDialog", 
                null);
            var dialogResult = (TaskDialogResult)dialog.Show();

            if(dialogResult != TaskDialogResult.Yes)
            {
                e.Cancel = true;
                return;
            }

            this.CancelRunningImport();
        }

        /// <summary>
        /// Runs once the wizard control is loaded; from then on every property change of the data
        /// object recomputes which navigation links are enabled.
        /// </summary>
        private void WizardControl_Loaded([NotNull] object sender, [NotNull] RoutedEventArgs e)
        {
            this.DataObject.PropertyChanged += this.DataObject_PropertyChanged;
            // Next becomes the default button and Finish stays hidden, so the user moves on with
            // Next or the link panel.
            this.DefineDefaultButton("NextButton");
            this.HideButton("FinishButton");
            this.SetNavigationLinkState();
        }

        private void DataObject_PropertyChanged([NotNull] object sender, [NotNull] System.ComponentModel.PropertyChangedEventArgs e)
        {
            this.SetNavigationLinkState();
        }

        /// <summary>
        /// Jumps to the page following the last completed import step; nothing happens when there
        /// is no import yet or all steps are done.
        /// </summary>
        internal void NavigateToImportState()
        {
            var link = this.GetNextNavigationLinkOfImportState();
            if (link != null)
            {
                // The navigation panel is told to skip its can-navigate requery before the jump.
                NavigationPanel.ForceCanNavigateRequery(false);
                NavigationPanel.NavigateTo(link);
            }
        }

        /// <summary>
        /// Maps StepsCompleted to the page of the next step by comparing in enum order, so the
        /// ImportSteps values must be ordered like the wizard pages. For example, MatchedFeatures
        /// fails the first two tests and yields the match attributes page. Returns null when there
        /// is no import, when it is already in the main document, and, with a logged warning, for
        /// any value beyond that.
        /// </summary>
        [CanBeNull]
        internal NavigationLink GetNextNavigationLinkOfImportState()
        {
            if (this.DataObject.Import == null)
            {
                // On the first page we do nothing
                return null;
            }
            NavigationLink link;
            ImportSteps stepsCompleted = this.DataObject.Import.StepsCompleted;
            if (stepsCompleted <= ImportSteps.None)
            {
                link = NavigationPanel.LnkImportDataSpecifyImportFilePage;
            }
            else if (stepsCompleted <= ImportSteps.FilesImported)
            {
                link = NavigationPanel.LnkMatchFeaturesPage;
            }
            else if (stepsCompleted <= ImportSteps.MatchedFeatures)
            {
                link = NavigationPanel.LnkMatchAttributesPage;
            }
            else if (stepsCompleted <= ImportSteps.MatchedAttributes)
            {
                link = NavigationPanel.LnkValidateDataPage;
            }
            else if (stepsCompleted <= ImportSteps.DataValidated)
            {
                link = NavigationPanel.LnkCreateGeometryPage;
            }
            else if (stepsCompleted <= ImportSteps.ObservationGeometriesCreated)
            {
                link = NavigationPanel.LnkCommitImportPage;
            }
            else if (stepsCompleted <= ImportSteps.CopiedMediaFiles)
            {
                link = NavigationPanel.LnkCommitImportUpdateFinalDocumentPage;
            }
            else if (stepsCompleted <= ImportSteps.ImportedInMainDocument)
            {
                // ImportedInMainDocument is the last step, so no further page exists.
                link = null;
            }
            else
            {
                logger.WarnFormat("No import wizard page found for finished step '{0}'", (int)stepsCompleted);
                link = null;
            }

            return link;
        }

        /// <summary>
        /// Prefers the importer name saved for the current user if it is still registered;
        /// otherwise takes the first registered importer, and leaves the selection untouched when
        /// none is registered.
        /// </summary>
        private void RestoreLastUseSettings()
        {
            var settings = DataObject.ImportDocument.Settings;

            var lastUsedImporterName = settings.ReadString(settingsThema,
                settingsKeyLastUsedImporterName, Settings.Dependency.CurrentUser);
            if (!String.IsNullOrEmpty(lastUsedImporterName) && ExchangeRegistry.RegisteredImporters.Contains(lastUsedImporterName))
            {
                DataObject.SelectedImporterName = lastUsedImporterName;
                return;
            }

            // The loop returns on its first item, so this picks the first registered importer and
            // does nothing on an empty registry.
            foreach (string importerName in ExchangeRegistry.RegisteredImporters)
            {
                DataObject.SelectedImporterName = importerName;
                return;
            }
        }

        /// <summary>
        /// Called at the start of ImportFiles, where SelectedImporter is already checked non-null,
        /// so the importer is remembered even if the import later fails.
        /// </summary>
        private void SaveLastUsedSettings()
        {
            Settings.Database settings = DataObject.ImportDocument.Settings;
            settings.Write(settingsThema, settingsKeyLastUsedImporterName, Settings.Dependency.CurrentUser,
                DataObject.SelectedImporter.Name);
        }

        /// <summary>
        /// Replaces the importer's file list with the files chosen in the wizard, so files from an
        /// earlier run are not read again.
        /// </summary>
        private void AssignFilesToImporter()
        {
            DataObject.SelectedImporter.Files.Clear();
            foreach (FileInfo file in DataObject.SelectedFiles)
            {
                DataObject.SelectedImporter.Files.Add(file);
            }
        }

        /// <summary>
        /// Returns true when jobs are disabled; otherwise the selected job must be in an editable
        /// state, and its message is passed back on failure.
        /// </summary>
        internal static bool CheckJobConfigurationForModifcation([NotNull] Document document, [CanBeNull] out string errorMessage)
        {
            if (document.Connection.IsJobEnabled)
            {
                var selectedJob = document.Connection.Jobs.Selected;
                if (!selectedJob.IsInEditableState(out errorMessage))
                {
                    return false;
                }
            }
            errorMessage = null;
            return true;
        }

        /// <summary>
        /// Recomputes the enabled state of every wizard link from the current import. Without an
        /// import, completedSteps is null and every lifted comparison with it is false, so only the
        /// select-import link stays enabled. File selection is open only before FilesImported and
        /// while the import is not stored; each later page is open from its prerequisite step up
        /// to, not including, ImportedInMainDocument. Example: with MatchedAttributes completed,
        /// the match features, match attributes and validate links are enabled and create geometry
        /// is not.
        /// </summary>
        private void SetNavigationLinkState()
        {
            bool isCurrentItemInDb = this.DataObject.Import != null && this.DataObject.Import.IsInDatabase();
            ImportSteps? completedSteps = this.DataObject.Import != null ? this.DataObject.Import.StepsCompleted : default(ImportSteps?);
            var linkStates = new List<KeyValuePair<NavigationLink, bool>>
            {
                // Step #0 - select import
                CreateLinkStatePair(NavigationPanel.LnkSelectImportPage, true),

                // Step #1 - read import file
                CreateLinkStatePair(NavigationPanel.LnkImportDataSpecifyImportFilePage, (completedSteps<ImportSteps.FilesImported) && !isCurrentItemInDb),
                CreateLinkStatePair(NavigationPanel.LnkImportDataImportFilesPage, completedSteps<ImportSteps.FilesImported && this.DataObject.SelectedFilesValid && !isCurrentItemInDb),
                CreateLinkStatePair(NavigationPanel.LnkMatchFeaturesPage, completedSteps, ImportSteps.FilesImported, ImportSteps.ImportedInMainDocument),

                // Step #2 - match attributes
                CreateLinkStatePair(NavigationPanel.LnkMatchAttributesPage, completedSteps, ImportSteps.MatchedFeatures, ImportSteps.ImportedInMainDocument),

                // Step #3 - validate
                CreateLinkStatePair(NavigationPanel.LnkValidateDataPage, completedSteps, ImportSteps.MatchedAttributes, ImportSteps.ImportedInMainDocument),

                // Step #4 - create geometry
                CreateLinkStatePair(NavigationPanel.LnkCreateGeometryPage, completedSteps, ImportSteps.DataValidated, ImportSteps.ImportedInMainDocument),

                // Step #5 - commit
                CreateLinkStatePair(NavigationPanel.LnkCommitImportPage, completedSteps, ImportSteps.ObservationGeometriesCreated, ImportSteps.ImportedInMainDocument),
                CreateLinkStatePair(NavigationPanel.LnkCommitImportCopyMediaFilesPage, completedSteps, ImportSteps.ObservationGeometriesCreated, ImportSteps.ImportedInMainDocument),

                // Step #6 - update final document
                CreateLinkStatePair(NavigationPanel.LnkCommitImportUpdateFinalDocumentPage, completedSteps, ImportSteps.ObservationGeometriesCreated, ImportSteps.ImportedInMainDocument)
            };

            this.SetEnabledStateOfLinks(linkStates);
        }

        /// <summary>
        /// Enables a link when minCompletedStep &lt;= completedSteps &lt; maxCompletedStep; a null
        /// completedSteps makes both comparisons false and leaves the link disabled.
        /// </summary>
        [NotNull]
        private static KeyValuePair<NavigationLink, bool> CreateLinkStatePair([NotNull] NavigationLink link,
            ImportSteps? completedSteps, ImportSteps minCompletedStep, ImportSteps maxCompletedStep)
        {
            bool state = completedSteps >= minCompletedStep && completedSteps < maxCompletedStep;
            return CreateLinkStatePair(link, state);
        }

        [NotNull]
        private static KeyValuePair<NavigationLink, bool> CreateLinkStatePair([NotNull] NavigationLink link, bool state)
        {
            return new KeyValuePair<NavigationLink, bool>(link, state);
        }

        private bool ImportRunning
        {
            get
            {
                return this.importThreadData != null;
            }
        }

        /// <summary>
        /// Requests cancellation through the shared status display and then keeps the UI thread
        /// waiting until both the file-reading and database-writing parts report Finished.
        /// ImportFiles sets both flags in its finally block, so the wait ends once that method has
        /// left its work.
        /// </summary>
        private void CancelRunningImport()
        {
            var threadData = this.importThreadData;
            if (threadData != null)
            {
                // request to abort the import thread 
                threadData.CurrentStatusDisplay.RequestCancel();

                // wait until thread has really completed. Otherwise the status display would be disposed which it is still accessed in the other thread
                while (!threadData.ImportData.Finished || !threadData.WriteData.Finished)
                {
                    // Pumping messages every 100 ms keeps the window responsive and lets
                    // dispatcher work queued by the workers run while waiting.
                    this.DoEvents();
                    System.Threading.Thread.Sleep(100);
                }
            }
        }

        /// <summary>
        /// Runs the whole file import and throws InvalidOperationException unless there is a
        /// selected importer, an import feature, valid files and an editable job. Returns false on
        /// cancellation, an unsuccessful importer result, a database-operation exception or
        /// recorded errors, and true otherwise. A null status is replaced by a display that shows
        /// nothing.
        /// </summary>
        public bool ImportFiles([CanBeNull] IStatusDisplay status)
        {
            if (DataObject.SelectedImporter == null)
            {
                throw new InvalidOperationException("Import can't be started without a selected importer.");
            }
            if (DataObject.Import == null)
            {
                throw new InvalidOperationException("Import can't be started without an import feature.");
            }
            if (!DataObject.SelectedFilesValid)
            {
                throw new InvalidOperationException("Import can't be started when the selected files aren't valid.");

            }

            string errorMessage;
            if (!CheckJobConfigurationForModifcation(DataObject.ImportDocument, out errorMessage))
            {
                throw new InvalidOperationException("Job configuration is not valid to import files.");
            }


            if (status == null)
            {
                status = new DummyStatusDisplay();
            }

            this.SaveLastUsedSettings();
            // Errors and warnings from a previous run are cleared before the workers can add new
            // ones.
            this.DataObject.ImportErrors.Clear();
            this.DataObject.ImportWarnings.Clear();
            var importer = DataObject.SelectedImporter;
            // The importer's file list must be filled before the producer thread starts reading.
            this.AssignFilesToImporter();

            // NextTask is called four times in this method, once per entry, moving through the
            // tasks in the listed order.
            var statusDisplaySequence = new StatusDisplaySequence(status,
                new double[]
                {
                    7, // reading and importing data
                    5, // writing to the database import document
                    1, // finishing imported features and adding media
                    2  // closing the import
                });
            statusDisplaySequence.Status = Properties.Resources.ImportingInspectionData;
            statusDisplaySequence.NextTask();

            try
            {
                // The start and end times bracket the import; the end time is set in finally, so
                // it is recorded on failure or cancellation too.
                DataObject.StartImportTime = DateTime.Now;
                // The draw burst of the import document's map is held for the whole import and
                // released by using whether the import succeeds or not.
                using (DataObject.ImportDocument.Map.InitiateDrawBurst(false))
                {
                    bool importTooLarge;

                    // A separate connection with the same identifier carries all inserts in its
                    // own transaction; using closes it once the transaction ends.
                    using (var connection = new TBConnection(DataObject.ImportDocument.Connection.Identifier,
                                DataObject.ImportDocument.Connection.TBSysConnection))
                    {
                        connection.Open();

                        // //D-92387 The import connection has to select the same job as selected in the main connection. Otherwise all changes are performed in the main job. 
                        if (connection.IsJobEnabled)
                        {
                            var mainJob = DataObject.Document.Connection.Jobs.Selected;
                            var importJob = connection.Jobs.Selected;
                            // When the selected job of the data object's document differs from the
                            // one on the new connection, the job with that ID is selected here if
                            // the new connection knows it; otherwise the new connection keeps its
                            // own selection.
                            if (mainJob != null && importJob != null && importJob.ID != mainJob.ID)
                            {                              
                                importJob = connection.Jobs[mainJob.ID];
                                if (importJob != null)
                                {
                                    connection.Jobs.SetSelectedJob(importJob);
                                }
                            }
                        }

                        // The transaction is committed only after every step succeeded and no
                        // cancel was requested; each early return leaves it uncommitted when using
                        // disposes it.
                        using (Transaction tra = connection.BeginTransaction())
                        {
                            // Created before the worker data objects, whose constructors link
                            // themselves into it as ImportData and WriteData.
                            this.importThreadData = new ImportController.ImportThreadData();
                            this.importThreadData.CurrentStatusDisplay = statusDisplaySequence;
                            try
                            {
                                // On both normal exits the consumer has been awaited before the
                                // queue is disposed at the end of this block.
                                using (var queue = new ProducerConsumer<FeatureItem>())
                                
                                {
                                    var importFileThreadData = new ImportController.ImportFileThreadData(
                                        this.importThreadData);
                                    importFileThreadData.Importer = importer;
                                    importFileThreadData.Import = DataObject.Import;
                                    importFileThreadData.ExchangeResult = new ExchangeResult();
                                    // Importer logging is forwarded to the error and warning lists
                                    // through the dispatcher, since the event can be raised on the
                                    // producer thread.
                                    importFileThreadData.ExchangeResult.LoggingAdded += this.ExchangeResult_LoggingAdded;
                                    
                                    // The producer reads the files through the importer and feeds
                                    // features into the queue; the consumer writes them through
                                    // the new connection.
                                    queue.RunProducerInBackgroundThread(ImportingProducerThread, importFileThreadData);
                                    var threadData = new WriteToDatabaseThreadData(this.importThreadData,
                                        DataObject.ImportDocument.Connection, connection);

                                    queue.RunConsumerInBackgroundThread(this.InsertIntoDatabaseConsumerThread,
                                        threadData);

                                    // wait until the producer is ready. It wakes up every 100 ms to check
                                    // whether the importer is ready or the status display wants to cancel the thread
                                    while (!queue.WaitForProducers(new TimeSpan(0, 0, 0, 0, 100)))
                                    {
                                        // when the status display wants to cancel the thread we don't wait for the
                                        // importer to finish adding features to the queue. The queue may be unavailable
                                        // in that case and this thread would block forever if it is not interruptible
                                        // when it blocks in this StatusDisplaySequence - which it is not.
                                        if (statusDisplaySequence.IsCancelRequested())
                                        {
                                            //      ... but wait for the consumer thread to stop before disposing the thread data. Reason see above.
                                            queue.WaitForConsumers(new TimeSpan(0, 0, 0, 0, 100));

                                            //      dispose the thread data to prevent hat the consumer thread will process anythings anymore.
                                            //      The consumer may dead-lock when is waiting for items producer has set into the queue.          
                                            queue.Dispose();
                                        }
                                    }
                                    
                                    // STATE: IMPORTER READ ALL INSPECTION DATA
                                    statusDisplaySequence.NextTask();

                                    // switch progress bar to consumer - the lead shortly before we get the last results from the importer 
                                    threadData.TakeProgressBarLead = true;

                                    // A cancel or a false importer result stops here: cancel is
                                    // requested so the consumer loop ends, and the consumer is
                                    // awaited before the queue is disposed.
                                    if (statusDisplaySequence.IsCancelRequested() || !importFileThreadData.ImportResult)
                                    {
                                        statusDisplaySequence.Status = Properties.Resources.ProgressTextImportCancelled;
                                        statusDisplaySequence.RequestCancel();
                                        queue.WaitForConsumers();
                                        return false;
                                    }
                                    statusDisplaySequence.Status = Properties.Resources.WritingToImportDocument;
                                    // Waits until the consumer has written everything still in the
                                    // queue.
                                    queue.WaitForConsumers();

                                    // 5000 or more inserted features trigger OptimizeDatabase
                                    // after the commit; 4999 do not.
                                    importTooLarge = threadData.InsertedFeatureCount >= 5000;
                                }

                                // STATE: IMPORT WROTE ALL FEATURES INTO THE DATABASE
                                if (statusDisplaySequence.IsCancelRequested())
                                {
                                    statusDisplaySequence.Status = Properties.Resources.ProgressTextImportCancelled;
                                    return false;
                                }

                                // Reached only when no cancel was requested while writing.
                                statusDisplaySequence.NextTask();
                                statusDisplaySequence.Status = Properties.Resources.FinishingImportedFeatures;

                                // Add the media information to the import document  
                                foreach (KeyValuePair<FileInfo, string> fileTupel in importer.MediaFiles)
                                {
                                    // Each media file pair from the importer becomes a
                                    // WW_IMPORT_MEDIA record in the same transaction, linked to
                                    // the import FID, with file name, source directory and the
                                    // paired server path.
                                    var importMedia = FeatureItem.CreateNew<ImportMedia>(connection,
                                        "WW_IMPORT_MEDIA");
                                    importMedia.ImportFID = DataObject.Import.FID;
                                    importMedia.FileName = fileTupel.Key.Name;
                                    importMedia.OriginalPath = fileTupel.Key.DirectoryName;
                                    importMedia.ServerPath = fileTupel.Value;
                                    importMedia.Insert();
                                }
                                DataObject.Import.ClearCachedImportMedias();

                                // get the primary features for import into the main document
                                // The features from the import document will be used to copy the updated attributes.
                                Feature importFeature = DataObject.Import.Feature;

                                // The import feature belongs to the document's connection, so a
                                // copy with the same class ID and FID is created on the
                                // transaction connection and given its attribute values and
                                // modified flags.
                                Feature finalImportFeature = connection.FeatureClasses[importFeature.FeatureClass.ID].CreateFeature(importFeature.FID);
                                foreach (Autodesk.Map.IM.Data.Attribute attributeImport in importFeature.Attributes)
                                {
                                    Autodesk.Map.IM.Data.Attribute attributeFinalImport = finalImportFeature.Attributes[attributeImport.Name];
                                    attributeFinalImport.Value = attributeImport.Value;
                                    attributeFinalImport.Modified = attributeImport.Modified;
                                }

                                // The importer works on an Import wrapping that transaction-side
                                // copy, so its changes belong to the uncommitted transaction.
                                importer.AfterImportModifications(new Import(finalImportFeature), connection, statusDisplaySequence);

                                //Copy attributes of finalImportFeature to importFeature
                                foreach (Autodesk.Map.IM.Data.Attribute attributeFinalImport in finalImportFeature.Attributes)
                                {
                                    // The importer's changes are copied back by attribute name, so
                                    // the in-memory import feature used by the wizard reflects
                                    // them too.
                                    Autodesk.Map.IM.Data.Attribute attributeImport = importFeature.Attributes[attributeFinalImport.Name];
                                    attributeImport.Value = attributeFinalImport.Value;
                                    attributeImport.Modified = attributeFinalImport.Modified;
                                }
                            }
                            catch (System.Exception ex)
                            {
                                // Database-operation failures become an import error shown in the
                                // results and end the import uncommitted; any other exception
                                // propagates.
                                if (IndustryModelException.IsDatabaseOperationException(ex))
                                {
                                    // show the exception in the result control
                                    AddImportErrorsAsync(ex.Message);
                                    return false;
                                }
                                throw;
                            }

                            // A cancel during the final steps still discards the transaction.
                            if (statusDisplaySequence.IsCancelRequested())
                            {
                                statusDisplaySequence.Status = Properties.Resources.ProgressTextImportCancelled;
                                return false;
                            }

                            tra.Commit();
                            // finish progress bar
                            statusDisplaySequence.Value = statusDisplaySequence.Maximum;
                        }
                    }

                    // STATE: IMPORT COMMITTED TO THE DATABASE
                    statusDisplaySequence.NextTask();
                    // Runs after the transaction connection is closed, against the document's own
                    // connection.
                    if (importTooLarge)
                    {
                        statusDisplaySequence.Status = Properties.Resources.OptimizingDatabaseAfterImport;
                        DataObject.ImportDocument.Connection.OptimizeDatabase();
                    }
                    statusDisplaySequence.Value = statusDisplaySequence.Maximum;
                }
            }
            finally
            {
                // Every part that was created is marked finished whatever the outcome, so a waiting
                // CancelRunningImport loop can end.
                if (importThreadData != null)
                {
                    if (importThreadData.ImportData != null)
                    {
                        importThreadData.ImportData.Finished = true;
                    }
                    if (importThreadData.WriteData != null)
                    {
                        importThreadData.WriteData.Finished = true;
                    }
                }
                // Clearing the field makes ImportRunning false again.
                importThreadData = null;
                DataObject.EndImportTime = DateTime.Now;
            }

            // save current state of import document
            if (DataObject.Import.StepsCompleted < ImportSteps.FilesImported)
            {
                // Reached only when no early return or exception happened; the step is raised to
                // FilesImported but never lowered, and the import row is updated.
                DataObject.Import.StepsCompleted = ImportSteps.FilesImported;
                DataObject.Import.Update();
            }

            // Errors recorded by the workers or by failed bulk inserts make the result false even
            // though the data was committed.
            if (DataObject.ImportErrors.Count > 0)
            {
                return false;
            }

            //STATE: IMPORT FINISHED
            return true;
        }

        /// <summary>
        /// Runs on whatever thread raises the importer's logging event and hands the message to the
        /// dispatcher-aware method.
        /// </summary>
        private void ExchangeResult_LoggingAdded([NotNull] object sender,
            [NotNull] ExchangeResultLoggingAddedEventArgs e)
        {
            this.AddImportLoggingsAsync(e.Logging);
        }

        /// <summary>
        /// On the dispatcher thread it adds warnings and errors to the data object's lists
        /// directly; other logging types are dropped. From another thread it queues itself at
        /// DataBind priority with BeginInvoke and returns at once, so workers never wait on the UI.
        /// </summary>
        private void AddImportLoggingsAsync([NotNull] ExchangeLoggingMessage logging)
        {
            if (Dispatcher.CheckAccess())
            {
                try
                {
                    switch (logging.LoggingType)
                    {
                        case LoggingType.Warning:
                            DataObject.ImportWarnings.Add(logging.Message);
                            break;
                        case LoggingType.Error:
                            DataObject.ImportErrors.Add(logging.Message);
                            break;
                    }
                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (System.Exception ex)
                {
                    // Exceptions the document's handler does not deal with are shown in the
                    // exception dialog and rethrown; ThreadAbortException is rethrown untouched.
                    if (!ex.HandleException(DataObject.ImportDocument, Properties.Resources.WasteWaterImportTitle))
                    {
                        Dialog.ShowExceptionDialog(ex, true, false);
                        throw;
                    }
                }
            }
            else
            {
                var logDelegate = new GenericDelegate<ExchangeLoggingMessage>(AddImportLoggingsAsync);
                // We don't need the result therefor we start the action even if he last action hast not returned yet.
                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.DataBind, logDelegate, logging);
            }
        }

        /// <summary>
        /// Same dispatcher routing as AddImportLoggingsAsync, for plain error text from database
        /// failures.
        /// </summary>
        private void AddImportErrorsAsync([NotNull] string errorMessage)
        {
            if (Dispatcher.CheckAccess())
            {
                try
                {
                    DataObject.ImportErrors.Add(errorMessage);
                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (System.Exception ex)
                {
                    if (!ex.HandleException(DataObject.ImportDocument, Properties.Resources.WasteWaterImportTitle))
                    {

                        Dialog.ShowExceptionDialog(ex, true, false);
                        throw;
                    }
                }
            }
            else
            {
                var errorDelegate = new GenericDelegate<string>(AddImportErrorsAsync);
                // We don't need the result therefor we start the action even if he last action hast not returned yet.
                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.DataBind, errorDelegate, errorMessage);
            }
        }

        /// <summary>
        /// Pumps pending UI work, except when running as the standalone product, where it does
        /// nothing. The empty Invoke at Background priority returns only after higher-priority
        /// dispatcher work has run, and then Windows Forms messages are processed.
        /// </summary>
        private void DoEvents()
        {
            var productInfo = Config.ProductInfo.CurrentlyRunning;
            if (productInfo != Config.Product.Standalone)
            {
                Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, (ThreadStart)(() => { }));
                System.Windows.Forms.Application.DoEvents();
            }
        }

        /// <summary>
        /// Producer entry point: runs the importer, which pushes features through the callback, and
        /// stores its result for ImportFiles to check. Finished is set even when the importer
        /// throws.
        /// </summary>
        private static void ImportingProducerThread([NotNull] ProducerCallback<FeatureItem> callback,
            [NotNull] object state)
        {
            var threadData = (ImportController.ImportFileThreadData) state;
            try
            {
                threadData.ImportResult = threadData.Importer.Import(callback, threadData.Import,
                    threadData.ParentData.CurrentStatusDisplay, threadData.ExchangeResult);
            }
            finally
            {
                threadData.Finished = true;
            }
        }

        /// <summary>
        /// Consumer entry point: drains the queue on a background thread, validates each feature,
        /// groups features by class and inserts them in batches through ImportConnection inside an
        /// open topology burst.
        /// </summary>
        private void InsertIntoDatabaseConsumerThread([NotNull] ConsumerCallback<FeatureItem> callback,
            [NotNull] object state)
        {
            var threadData = (WriteToDatabaseThreadData) state;


            // Every feature class that defines a topology on the import connection is collected
            // once, so each burst covers them all.
            var topologyClasses = new Autodesk.Map.IM.Collections.Generic.HashSet<FeatureClass>(EqualityComparers.DefaultEqualityComparer<FeatureClass>.Instance);
            foreach (var topology in threadData.ImportConnection.Topologies)
            {
                foreach (var featureClass in topology.DefiningFeatureClasses)
                {
                    topologyClasses.Put(featureClass);
                }

            }

            FeatureItem featureItem = null;
           
            try
            {
                ITopologyBurst burst = null;
                try
                {
                    // Topology work for the collected classes is grouped into a burst; the finally
                    // block disposes whichever burst is open on every exit.
                    burst = threadData.ImportConnection.StartTopologyBurst(topologyClasses);
                    int burstFeatureCount = 0;

                    IStatusDisplay statusDisplay = null;

                    MultiHashMap<FeatureClass, IFeatureItem, List<IFeatureItem>> featuresMap =
                        new MultiHashMap<FeatureClass, IFeatureItem, List<IFeatureItem>>(
                            400,
                            EqualityComparers.DefaultEqualityComparer<FeatureClass>.Instance,
                            ContainerManipulators.CollectingListManipulator<IFeatureItem>.Instance);

                    // The loop stops when the queue is exhausted or a cancel is requested; a
                    // cancel also skips the final flush below.
                    while (callback.Consume(out featureItem) && !threadData.ParentData.CurrentStatusDisplay.IsCancelRequested())
                    {
                        // Counted before validation, so features that fail validation still count
                        // toward the 5000 threshold in ImportFiles.
                        threadData.InsertedFeatureCount++;

                        string validationMessage;
                        // A failed validation only adds a warning; the feature is still queued for
                        // insert. A false result without text adds nothing.
                        if (!threadData.ValidateFeature(featureItem, out validationMessage)
                            && !string.IsNullOrEmpty(validationMessage))
                        {
                            AddImportLoggingsAsync(new ExchangeLoggingMessage(validationMessage, LoggingType.Warning));
                        }

                        // Looked up by ID on the import connection so the insert uses the class of
                        // the transaction connection, not that of the item's own connection.
                        FeatureClass fc = threadData.ImportConnection.FeatureClasses[featureItem.FeatureClass.ID];

                        featuresMap.AddValue(fc, featureItem);

                        int queueCount = featuresMap.ValuesCount;

                        // Features accumulate until the map holds 400 across all classes; then
                        // they are inserted together and the map is emptied. Example: 1000
                        // features give two batch inserts in the loop and 200 in the final flush.
                        if (queueCount < 400)
                        {
                            if (statusDisplay != null)
                            {
                                statusDisplay.PerformStep();
                            }
                            continue;
                        }

                        // switch progress bar to the consumer thread
                        if (statusDisplay == null && threadData.TakeProgressBarLead)
                        {
                            // The consumer drives the progress bar only after ImportFiles sets
                            // TakeProgressBarLead and a batch is reached; its maximum becomes the
                            // number of items still queued at that moment.
                            statusDisplay = threadData.ParentData.CurrentStatusDisplay;
                            statusDisplay.Maximum = callback.GetQueueCount();
                        }

                        // Before every eleventh batch the burst is disposed and a new one started,
                        // so one burst covers at most ten batches of 400 features.
                        if (burstFeatureCount >= 10)
                        {
                            // force commit topology burst
                            burst.Dispose();
                            burst = null;

                            burst = threadData.ImportConnection.StartTopologyBurst(topologyClasses);
                            burstFeatureCount = 0;
                        }

                        // Each batch is inserted per class and then cleared, so at most one batch
                        // is held in memory.
                        this.InsertFeatureMap(featuresMap);
                        featuresMap.Clear();

                        burstFeatureCount++;

                        if (statusDisplay != null)
                        {
                            statusDisplay.PerformStep();
                        }
                    }

                    // Inserts the leftover partial batch unless the import was cancelled.
                    if (!threadData.ParentData.CurrentStatusDisplay.IsCancelRequested())
                    {
                        InsertFeatureMap(featuresMap);
                        featuresMap.Clear();
                    }
                }
                finally
                {
                    if (burst != null)
                    {
                        burst.Dispose();
                    }
                }
            }
            finally
            {
                // Set even on an exception so the wait in CancelRunningImport can end.
                threadData.Finished = true;
            }
        }

        /// <summary>
        /// Inserts each class group with one bulk call. The first item's type picks the handling
        /// for the whole group: soft split lines give their attribute feature plus the geometry
        /// feature of each utility line, utility items their attribute and geometry features, all
        /// others their Feature. Geometry features go to the class of the first geometry feature
        /// and are inserted before the attribute features.
        /// </summary>
        private void InsertFeatureMap([NotNull] MultiHashMap<FeatureClass, IFeatureItem, List<IFeatureItem>> featureMap)
        {
            if (featureMap.Count == 0)
            {
                return;
            }
          
            foreach (var kvpair in featureMap)
            {
                FeatureClass fc = kvpair.Key;
                var features = new List<Feature>(kvpair.Value.Count);
                List<Feature> ufeatures;

                IEnumerator<IFeatureItem> enumerator = kvpair.Value.GetEnumerator();
                enumerator.MoveNext();
                // MoveNext was called once above, so Current is the group's first item; each
                // do-while includes it before advancing.
                if (enumerator.Current is SoftSplitUtilityLineFeatureItem)
                {
                    ufeatures = new List<Feature>(features.Capacity);
                    do
                    {
                        var sl = (SoftSplitUtilityLineFeatureItem)enumerator.Current;
                        features.Add(sl.SoftSplitUtilityLine.AttrFeature);
                        foreach (var ul in sl.SoftSplitUtilityLine.UtilityLines)
                        {
                            ufeatures.Add(ul.GeomFeature);
                        }
                    } while (enumerator.MoveNext());
                }
                else if (enumerator.Current is IUtilityFeatureItem)
                {
                    ufeatures = new List<Feature>(features.Capacity);
                    do
                    {
                        var iufi = (IUtilityFeatureItem)enumerator.Current;
                        features.Add(iufi.AttrFeature);
                        ufeatures.Add(iufi.GeomFeature);
                    } while (enumerator.MoveNext());
                }
                else
                {
                    ufeatures = null;
                    do
                    {
                        features.Add(enumerator.Current.Feature);
                    } while (enumerator.MoveNext());
                }
                
                try
                {
                    int insertedFeatures;

                    if (ufeatures != null)
                    {
                        FeatureClass utilityFc = fc.Connection.FeatureClasses[ufeatures[0].FeatureClass.ID];
                        insertedFeatures = utilityFc.InsertFeatures(ufeatures);
                        logger.DebugFormat("Inserted {0} features of class {1} in one SQL statement.", insertedFeatures, utilityFc.Name);
                    }

                    insertedFeatures = fc.InsertFeatures(features);
                    logger.DebugFormat("Inserted {0} features of class {1} in one SQL statement.", insertedFeatures, fc.Name);
                }
                catch (IndustryModelException ex)
                {
                    // Database-operation failures are recorded as import errors, one per failed
                    // statement of a bulk exception, and the remaining class groups are still
                    // inserted; other exceptions escape and end the consumer.
                    if (IndustryModelException.IsDatabaseOperationException(ex))
                    {
                        var bulkException = ex as BulkStatementFailedException;
                        if (bulkException != null)
                        {
                            foreach (var exPair in bulkException)
                            {
                                AddImportErrorsAsync(exPair.Value.Message);
                            }
                        }
                        else
                        {
                            AddImportErrorsAsync(ex.Message);
                        }
                    }
                    else
                    {
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Runs feature matching for this controller; returns null when a cancel was requested
        /// during FindFeaturesToMatch, otherwise the matching result.
        /// </summary>
        [CanBeNull]
        public DataMatching.DataMatching MatchImportFeaturesToMainFeatures([CanBeNull] IStatusDisplay status)
        {
            if (status == null)
            {
                status = new DummyStatusDisplay();
            }

            var dataMatching = new DataMatching.DataMatching(this);
            dataMatching.FindFeaturesToMatch(status);
            if (status.IsCancelRequested())
            {
                return null;
            }
            return dataMatching;
        }

        /// <summary>
        /// Same pattern as MatchImportFeaturesToMainFeatures, loading the stored matching state
        /// instead of searching for matches.
        /// </summary>
        [CanBeNull]
        public DataMatching.DataMatching LoadStateOfFeatures([CanBeNull] IStatusDisplay status)
        {
            if (status == null)
            {
                status = new DummyStatusDisplay();
            }

            var dataMatching = new DataMatching.DataMatching(this);
            dataMatching.LoadStateOfFeatures(status);
            if (status.IsCancelRequested())
            {
                return null;
            }
            return dataMatching;
        }

        /// <summary>
        /// State shared by the UI thread, producer and consumer of one ImportFiles run: the status
        /// display carries cancel requests and progress, and the two parts report completion
        /// through their Finished flags.
        /// </summary>
        private class ImportThreadData
        {
            internal IStatusDisplay CurrentStatusDisplay;
            internal ImportController.ImportFileThreadData ImportData;
            internal ImportController.WriteToDatabaseThreadData WriteData;
        }

        /// <summary>
        /// Producer side: the importer inputs, the importer's result and a Finished flag polled by
        /// CancelRunningImport.
        /// </summary>
        private class ImportFileThreadData
        {
            internal readonly ImportController.ImportThreadData ParentData;
            internal IImporter Importer;
            internal Import Import;
            internal bool ImportResult;
            internal ExchangeResult ExchangeResult;
            internal bool Finished;

            internal ImportFileThreadData([NotNull] ImportController.ImportThreadData parentData)
            {
                if (parentData == null)
                {
                    throw new ArgumentNullException("parentData");
                }

                this.ParentData = parentData;
                // Registering on the parent here lets ImportFiles and CancelRunningImport reach
                // this object through importThreadData.
                this.ParentData.ImportData = this;
            }
        }

        /// <summary>
        /// Consumer side: the progress hand-over flag, the inserted count, the connection used for
        /// inserts and the duplicate-section check by FID.
        /// </summary>
        private class WriteToDatabaseThreadData
        {
            internal readonly ImportController.ImportThreadData ParentData;
            internal bool TakeProgressBarLead;
            internal long InsertedFeatureCount;
            internal bool Finished;
            internal readonly TBConnection ImportConnection;
            private readonly FeatureClass sectionFc;
            /// <summary>
            /// Remembers, per section FID, the normalized manhole pair first seen, so a later
            /// import of the same section with other manholes is reported.
            /// </summary>
            private readonly BTree<long, ImportedSectionData> importedSectionValidationMap =
                new BTree<long, ImportedSectionData>(Comparers.Int64Comparer.Instance);

            internal WriteToDatabaseThreadData([NotNull] ImportController.ImportThreadData parentData,
                [NotNull] TBConnection connection, [NotNull] TBConnection importConnection)
            {
                if (parentData == null)
                {
                    throw new ArgumentNullException("parentData");
                }
                if (connection == null)
                {
                    throw new ArgumentNullException("connection");
                }
                if (importConnection == null)
                {
                    throw new ArgumentNullException("importConnection");
                }

                this.ParentData = parentData;
                this.ParentData.WriteData = this;
                // The WW_SECTION class comes from connection, the document connection, while
                // inserts go through importConnection.
                this.sectionFc = connection.FeatureClasses.Get("WW_SECTION");
                this.ImportConnection = importConnection;
            }

            /// <summary>
            /// Only ImportedFeature items are checked; anything else passes. A missing FID_FEATURE
            /// is logged and fails with no message, and features of the section class are checked
            /// for conflicting manholes.
            /// </summary>
            internal bool ValidateFeature([NotNull] IFeatureItem featureItem, [CanBeNull] out string errorMessage)
            {
                var importedFeature = featureItem as ImportedFeature;
                if (importedFeature != null)
                {
                    if (!importedFeature.FeatureFID.HasValue)
                    {
                        logger.ErrorFormat("A feature of {0} is imported with {1}=NULL which is invalid.",
                            "WW_IMPORTED_FEATURE", "FID_FEATURE");
                        errorMessage = null;
                        return false;
                    }

                    // Compared by class ID with the WW_SECTION class read from the document
                    // connection.
                    if (importedFeature.FClassId == this.sectionFc.ID &&
                        !this.ValidateImportedSectionFeature(importedFeature, out errorMessage))
                    {
                        return false;
                    }
                }

                errorMessage = null;
                return true;
            }

            private bool ValidateImportedSectionFeature([NotNull] ImportedFeature importedFeature,
                [CanBeNull] out string errorMessage)
            {
                long sectionFid = importedFeature.FeatureFID.Value;
                var sectionData = new ImportedSectionData(importedFeature.FromManhole, importedFeature.ToManhole);
                // Sections without any manhole pass. When Put returns true the pair was stored and
                // the section passes; otherwise the pair stored earlier for this FID is compared
                // below, and an equal pair, ignoring case, also passes.
                if (sectionData.IsDummyFeature || this.importedSectionValidationMap.Put(sectionFid, sectionData))
                {
                    errorMessage = null;
                    return true;
                }

                ImportedSectionData previousSectionData = this.importedSectionValidationMap[sectionFid];
                if (previousSectionData.Equals(sectionData))
                {
                    errorMessage = null;
                    return true;
                }

                string identifierCaption;
                string identifierValue;
                // The message names the section by its NAME_NUMBER in quotes when the section can
                // be read and has one, otherwise by the primary key caption and the FID.
                Feature section = this.sectionFc.GetFeature(sectionFid, false, false);
                if (section != null && !section.Attributes.IsDBNull("NAME_NUMBER"))
                {
                    Autodesk.Map.IM.Data.Attribute nameNumber = section.Attributes.Get("NAME_NUMBER");
                    identifierCaption = nameNumber.Caption;
                    identifierValue = "'" + nameNumber.ValueString + "'";
                }
                else
                {
                    Autodesk.Map.IM.Data.Attribute primaryKey = this.sectionFc.Attributes.PrimaryKey;
                    identifierCaption = primaryKey.Caption;
                    identifierValue = sectionFid.ToString();
                }

                // Both pairs are merged into a sorted list of distinct non-empty manhole names,
                // ignoring case. Example: earlier pair (M1, M2) and new pair (M1, M3) give M1, M2,
                // M3, so leadingManholes becomes M1', 'M2 and lastManhole M3, ready for the quoted
                // format string.
                List<string> manholes = new List<string>
                    {
                        previousSectionData.Manhole1,
                        previousSectionData.Manhole2,
                        sectionData.Manhole1,
                        sectionData.Manhole2
                    }
                    .Where(s => !string.IsNullOrEmpty(s))
                    .Distinct(StringComparer.CurrentCultureIgnoreCase)
                    .OrderBy(s => s, StringComparer.CurrentCultureIgnoreCase)
                    .ToList();

                string leadingManholes;
                string lastManhole;
                // With fewer than two distinct names, the two manholes of the new pair are used as
                // they stand.
                if (manholes.Count >= 2)
                {
                    leadingManholes = string.Join("', '", manholes.GetRange(0, manholes.Count - 1).ToArray());
                    lastManhole = manholes[manholes.Count - 1];
                }
                else
                {
                    leadingManholes = sectionData.Manhole1;
                    lastManhole = sectionData.Manhole2;
                }

                errorMessage = string.Format(Properties.Resources.ErrorMessageSectionImportedMoreThanOnceWithManholeInfo,
                    identifierCaption, identifierValue, leadingManholes, lastManhole);
                return false;
            }

            /// <summary>
            /// Unordered manhole pair of a section: the constructor stores the two names in ordinal
            /// order, so (B, A) and (A, B) give the same value.
            /// </summary>
            [DebuggerDisplay("Manhole1={Manhole1}; Manhole2={Manhole2}")]
            private struct ImportedSectionData : IEquatable<ImportedSectionData>
            {
                internal readonly string Manhole1;
                internal readonly string Manhole2;

                internal ImportedSectionData([CanBeNull] string manhole1, [CanBeNull] string manhole2)
                {
                    // CompareOrdinal treats null as less than any string, so a null manhole always
                    // lands in Manhole1.
                    if (string.CompareOrdinal(manhole1, manhole2) <= 0)
                    {
                        this.Manhole1 = manhole1;
                        this.Manhole2 = manhole2;
                    }
                    else
                    {
                        this.Manhole1 = manhole2;
                        this.Manhole2 = manhole1;
                    }
                }

                /// <summary>
                /// True when neither end has a manhole; such sections skip the duplicate check.
                /// </summary>
                internal bool IsDummyFeature
                {
                    get
                    {
                        return string.IsNullOrEmpty(this.Manhole1) && string.IsNullOrEmpty(this.Manhole2);
                    }
                }

                /// <summary>
                /// Compares both ends ordinally ignoring case; null equals only null, not an empty
                /// string.
                /// </summary>
                public bool Equals(ImportedSectionData other)
                {
                    return string.Equals(this.Manhole1, other.Manhole1, StringComparison.OrdinalIgnoreCase) &&
                           string.Equals(this.Manhole2, other.Manhole2, StringComparison.OrdinalIgnoreCase);
                }
            }
        }
    }
}
