/*
 * Validates the imported features on a background thread, then turns the result into error texts,
 * navigation state and log file text. When the page has loaded it creates a
 * DataValidationController, passing RefreshValidation as its callback. Each run of
 * RefreshValidation subscribes to the wizard controller's finish event and starts
 * ValidateFeaturesBackgroundThread with a progress display from CreateStatusDisplay, which
 * disables the page while the work runs. Disposing that display calls DisposeStatusDisplay, which
 * re-enables the page, reads the controller's errors and warnings, and disables the following
 * navigation links when any error exists. The log button fills the log template from the
 * controller's counts and feature lists, and IsPageComplete calls Store to raise the import's
 * completed steps to DataValidated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.ExceptionDialog;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.WpfControls.Wizard.Pages;
using Autodesk.Map.IM.Modules.WasteWater.API;
using Autodesk.Map.IM.Modules.WasteWater.Exchange.DataMatching;
using Autodesk.Map.IM.Modules.WasteWater.Properties;
using Autodesk.Map.IM.Tools.Localization;
using Autodesk.Map.IM.Tracing;
using JetBrains.Annotations;

using Dialog = Autodesk.Map.IM.ExceptionDialog.Dialog;
namespace Autodesk.Map.IM.Modules.WasteWater.Exchange.Wizard.Pages
{
    /// <summary>
    /// Interaction logic fro ValidateDataPage.xaml
    /// </summary>
    public partial class ValidateDataPage : WasteWaterImportBasePage
    {
        /// <summary>
        /// Data Validation Controller
        /// </summary>
        [CanBeNull]
        private DataValidationController dataValidationController;

        /// <summary>
        /// Classification Model not found indicates, that the error text
        /// <see cref="Properties.Resources.ErrorTextRequiredClassificationModelOrDefaultNotFound"/> needs to be displayed
        /// </summary>
        private bool classificationModelNotFound;
         
        /// <summary>
        /// Create a new instance of ValidateDataPage
        /// </summary>
        public ValidateDataPage()
        {
            InitializeComponent();
            // Registers the page under the name "_this" in its name scope so it can be found by
            // that name.
            base.RegisterName("_this", this);
            // Validation starts only after the page has loaded. Until then
            // dataValidationController is null, and the methods that check it return without doing
            // anything.
            this.Loaded += ValidateDataPage_Loaded;
        }

        /// <summary>
        /// Gets the name of the log file.
        /// </summary>
        /// <value>
        /// The name of the log file.
        /// </value>
        [NotNull]
        public override string LogFileName
        {
            get { return Properties.Resources.ObservationVsImportTypeLogFileName; }
        }

        /// <summary>
        /// Gets the path to the log file template.
        /// </summary>
        /// <value>
        /// The path to the log file template.
        /// </value>
        [NotNull]
        public override string LogFileTemplate
        {
            get { return Properties.Resources.ObservationVsImportTypeLogTemplate; }
        }

        /// <summary>
        /// Sets the place holders in the log file to the specified data object.
        /// </summary>
        /// <param name="dataObject">The data object.</param>
        private void SetLogFilePlaceholders([NotNull] WasteWaterImportDataObject dataObject)
        {
            // do nothing if there is no validation controller
            if(dataValidationController == null)
                return;

            // Each placeholder name is a key in the log template, so these strings must match the
            // template exactly.
            SetLogFilePlaceholderValue(@"INTERMEDIATE_DOCUMENT_NAME", dataObject.ImportDocument.Name);
            SetLogFilePlaceholderValue(@"FINAL_DOCUMENT_NAME", dataObject.MainDocument.Name);
            SetLogFilePlaceholderValue(@"IMPORT_NAME", dataObject.Import.Name);
            SetLogFilePlaceholderValue(@"IMPORT_TYPE", dataObject.SelectedImporterName);

            // Joins the selected file names with ", ", so files a.xml and b.xml give "a.xml,
            // b.xml". An empty selection leaves an empty string.
            String importFiles = String.Empty;
            bool firstIteration = true;
            foreach (var selectedFile in dataObject.SelectedFiles)
            {
                if (firstIteration)
                    firstIteration = false;
                else
                    importFiles += @", ";
                importFiles += selectedFile.Name;
            }
            SetLogFilePlaceholderValue(@"IMPORT_FILES", importFiles);

            // Any remaining error marks the whole feature validation as Failed. Only a count of
            // zero gives Success.
            String featureValidationResult = dataValidationController.GetErrorCount() > 0
                                             ? TaskResult.Failed.GetEnumDescription()
                                             : TaskResult.Success.GetEnumDescription();
            SetLogFilePlaceholderValue(@"FEATURE_VALIDATION_RESULT", featureValidationResult);
            
            var validFeatures = dataValidationController.GetValidFeatures();
            var ignoredFeaturesWithErrors = dataValidationController.GetIgnoredFeaturesWithErrors();
            var errorsByKind = dataValidationController.GetErrorFeaturesGroupedByErrorType();

            SetLogFilePlaceholderValue(@"NOF_SUCCESSFULLY_VALIDATED_FEATURES", validFeatures.Count.ToString());
            SetLogFilePlaceholderValue(@"NOF_IGNORED_FEATURES_WITH_ERRORS", ignoredFeaturesWithErrors.Count.ToString());
            // The non-validated count is the controller's error count, not the size of a feature
            // list.
            SetLogFilePlaceholderValue(@"NOF_NONVALIDATED_FEATURES", dataValidationController.GetErrorCount().ToString());

            // Writes each valid feature as a "- " line, with a line break between entries but none
            // after the last.
            String validationDetails = String.Empty;
            firstIteration = true;
            foreach (var feature in validFeatures)
            {
                if (firstIteration)
                    firstIteration = false;
                else
                    validationDetails += Environment.NewLine;
                validationDetails += String.Format(@"- {0}", feature.GetStringForUser());
            }
            // The joined text goes through CheckForNullOrEmpty before it is placed, so an empty
            // list is handled the same way in every details placeholder.
            SetLogFilePlaceholderValue(@"VALIDATION_DETAILS", WasteWaterImportDataObject.CheckForNullOrEmpty(validationDetails));


            String ignoredDetails = String.Empty;
            firstIteration = true;
            foreach (var feature in ignoredFeaturesWithErrors)
            {
                if (firstIteration)
                    firstIteration = false;
                else
                    ignoredDetails += Environment.NewLine;
                ignoredDetails += String.Format(@"- {0}", feature.GetStringForUser());
            }
            SetLogFilePlaceholderValue(@"IGNORED_DETAILS", WasteWaterImportDataObject.CheckForNullOrEmpty(ignoredDetails));

            String errorsDetails = String.Empty;
            firstIteration = true;
            // Each error kind writes a header line from ErrorTypeFormat, followed by one indented
            // "  - " line per feature. Groups are separated by a line break, so two kinds with one
            // feature each give four lines.
            foreach (var errorKindFeatures in errorsByKind)
            {
                if (firstIteration)
                    firstIteration = false;
                else
                    errorsDetails += Environment.NewLine;
                errorsDetails += String.Format(Properties.Resources.ErrorTypeFormat, errorKindFeatures.Key);
                foreach (var feature in errorKindFeatures.Value)
                {
                    errorsDetails += String.Format(@"{0}  - {1}", Environment.NewLine, feature.GetStringForUser());
                }
            }
            SetLogFilePlaceholderValue(@"ERRORS_DETAILS", WasteWaterImportDataObject.CheckForNullOrEmpty(errorsDetails));
        }

        /// <summary>
        /// Handles the Loaded event of the ValidateDataPage control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void ValidateDataPage_Loaded([NotNull] object sender, [NotNull] RoutedEventArgs e)
        {
            // RefreshValidation is passed in so the controller can start a new validation run
            // itself.
            dataValidationController = new DataValidationController(DataObject.Import, DataObject.ImportDocument, featureExplorer, RefreshValidation);

            RefreshValidation();
        }

        /// <summary>
        /// Starts the validation again
        /// </summary>
        private void RefreshValidation()
        {
            // Clears the flag so that a missing classification model from an earlier run does not
            // block a later one.
            classificationModelNotFound = false;
            // Re-enables Next before the run. If errors are found, DisposeStatusDisplay disables
            // the following links again.
            Controller.EnableNextLink();
            // The handler removes itself when it runs, so each run holds exactly one subscription.
            Controller.BackgroundExecutionFinished += ControllerOnBackgroundExecutionFinished;

            // CreateStatusDisplay throws if the progress panel is already visible, so a second run
            // cannot start while one is active.
            Controller.BeginExecuteInBackground<object>(ValidateFeaturesBackgroundThread, CreateStatusDisplay());
        }

        /// <summary>
        /// Handles the Click event of the LogButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void LogButton_Click([NotNull] object sender, [NotNull] RoutedEventArgs e)
        {
            try
            {
                // Order matters: the template is set up, then its placeholders are filled, then
                // the log file is written, and only then is it shown.
                InitializeLogFileTemplate();
                SetLogFilePlaceholders(DataObject);
                InitializeLogFile(null);
                ViewLogCommand.Execute(null, this);
            }
            catch (System.Exception exception)
            {
                string title = Title;
                // With page title "Check", the title becomes the import title followed by " -
                // Check". An empty page title gives the import title alone.
                title = string.IsNullOrEmpty(title) ? Properties.Resources.WasteWaterImportTitle : Properties.Resources.WasteWaterImportTitle + @" - " + title;
                // Only exceptions that HandleException does not handle are shown in the exception
                // dialog and then rethrown.
                if (!exception.HandleException(Controller.DataObject.ImportDocument, title))
                {
                    Dialog.ShowExceptionDialog(exception);
                    throw;
                }
            }
        }

        /// <summary>
        /// Validate Features Background Thread
        /// </summary>
        /// <param name="statusDisplay"></param>
        /// <param name="data"></param>
        private void ValidateFeaturesBackgroundThread([NotNull] IStatusDisplay statusDisplay, [CanBeNull] params object[] data)
        {
            // Throws if this runs before the Loaded handler has created the controller.
            if (dataValidationController == null)
                throw new InvalidOperationException(@"A data validation controller needs to be created before this method can be called.");
            try
            {
                // The display was built with DisposeStatusDisplay as its callback, so leaving this
                // block restores the UI and publishes the results, including after an early
                // return. The "as" cast yields null for a display that is not disposable, and
                // using accepts null.
                using (statusDisplay as System.IDisposable)
                {
                    StatusDisplaySequence statusDisplaySequence = new StatusDisplaySequence(statusDisplay, 0.1, 0.7);
                    // The first task loads the feature matching and the second validates the data.
                    statusDisplaySequence.NextTask();
                    // Old matching is cleared first. If loading returns null, the run ends with no
                    // matching set and no validation done.
                    dataValidationController.ClearDataMatching();
                    DataMatching.DataMatching dataMatching = Controller.LoadStateOfFeatures(statusDisplaySequence);
                    if(dataMatching == null)
                        return;
                    dataValidationController.SetDataMatching(dataMatching);
                    
                    statusDisplaySequence.NextTask();
                    dataValidationController.ValidateData(statusDisplaySequence);
                }
            }
            catch (ThreadAbortException)
            {
                // Rethrown here so a thread abort never reaches the general handler and its
                // exception dialog.
                throw;
            }
            catch (RegistryException)
            {
                // OnValidateSemanticalErrorsAndWarnings reads this flag. The UI changes below go
                // through the Dispatcher because this code runs on the background thread.
                classificationModelNotFound = true;
                // required model not found, display error message
                Dispatcher.Invoke(() =>
                                  {
                                    SetValidationResults(new[] { Properties.Resources.ErrorTextRequiredClassificationModelOrDefaultNotFound }, null);
                                    // Navigation past this page stays blocked because the required
                                    // model is missing.
                                    Controller.DisableFollowingNavigationLinks();
                                  });
            }
            catch (System.Exception exception)
            {
                string title = null;
                // Title is a property of a UI element, so it is read synchronously on the UI
                // thread.
                Dispatcher.Invoke(() => { title = Title; });
                if (string.IsNullOrEmpty(title))
                {
                    title = Properties.Resources.WasteWaterImportTitle;
                }
                else
                {
                    title = Properties.Resources.WasteWaterImportTitle + @" - " + title;
                }
                // Same handling as in LogButton_Click: exceptions that HandleException does not
                // handle are shown in the dialog and rethrown on the background thread.
                if (!exception.HandleException(Controller.DataObject.ImportDocument, title))
                {
                    Dialog.ShowExceptionDialog(exception);
                    throw;
                }
            }
        }

        /// <summary>
        /// Event handler, that is called when background execution is done
        /// </summary>
        private void ControllerOnBackgroundExecutionFinished([NotNull] object sender, [NotNull] EventArgs args)
        {
            // Unsubscribes at once so the handler runs only once per RefreshValidation call.
            Controller.BackgroundExecutionFinished -= ControllerOnBackgroundExecutionFinished;
            if (dataValidationController != null)
            {
                // Refreshes the feature explorer after every finished run, whatever its result.
                dataValidationController.RefreshExplorer();
            }
            LogButton.IsEnabled = true;
        }

        /// <summary>
        /// Creates an instance of <see cref="ProgressBarStatusDisplay"/> and disables the userinterface.
        /// The created instance needs to be disposed when the progress bar is no longer needed.
        /// </summary>
        /// <returns>The created instance of <see cref="ProgressBarStatusDisplay"/>.</returns>
        [NotNull]
        private ProgressBarStatusDisplay CreateStatusDisplay()
        {
            // Prevents a second status display while one is active. The visible progress panel
            // serves as the "running" marker.
            if (StackPanelProgress.Visibility == Visibility.Visible)
                throw new InvalidOperationException();
            ProgressBarStatusDisplay statusDisplay = new ProgressBarStatusDisplay(ProgressBar, TextBoxProgressBar, DisposeStatusDisplay);
            GenericDelegate setUserInterface = delegate
                                               {
                                                   StackPanelProgress.Visibility = Visibility.Visible;
                                                   LogButton.IsEnabled = false;
                                                   FeatureExplorerHost.IsEnabled = false;
                                                   // Cancel is disabled while work runs and is turned
                                                   // back on in DisposeStatusDisplay.
                                                   Controller.GetButton(@"CancelButton").IsEnabled = false; 
                                                   Controller.DisableNavigationPanel();
                                                   // Pumps pending messages so the disabled state
                                                   // appears before the work starts.
                                                   System.Windows.Forms.Application.DoEvents();
                                               };
            // On the UI thread the delegate runs directly. From any other thread it is invoked
            // synchronously through the controller's dispatcher.
            if (CheckAccess())
            {
                setUserInterface();
            }
            else
            {
                // use the controller's dispatcher, 
                // this assures appropriate thread safety when the progress bar is accessed
                Controller.Dispatcher.Invoke(setUserInterface, System.Windows.Threading.DispatcherPriority.Normal);
            }

            return statusDisplay;
        }

        /// <summary>
        /// Disposes the ststus displsy
        /// </summary>
        /// <param name="disposing">True if the status display is being disposed properly.</param>
        private void DisposeStatusDisplay(bool disposing)
        {
            // Nothing is reset unless disposing is true.
            if (disposing)
            {
                GenericDelegate resetUserInterface = delegate
                                                     {
                                                         StackPanelProgress.Visibility = Visibility.Hidden;
                                                         LogButton.IsEnabled = true;
                                                         FeatureExplorerHost.IsEnabled = true;
                                                         Controller.GetButton(@"CancelButton").IsEnabled = true;
                                                         Controller.EnableNavigationPanel();
                                                         // Both lists stay null when there is no controller,
                                                         // so SetValidationResults is then given no errors
                                                         // and no warnings.
                                                         IList<string> validationErrors = null;
                                                         IList<string> validationWarnings = null;
                                                         if (dataValidationController!=null)
                                                         { 
                                                             // ToArray takes a snapshot of the controller's lists
                                                             // at this moment.
                                                             validationErrors = dataValidationController.ErrorsOccurred.ToArray();
                                                             validationWarnings = dataValidationController.WarningsOccurred.ToArray();
                                                             // A single error is enough to block every link after
                                                             // this page.
                                                             if (validationErrors.Count > 0)
                                                             {
                                                                 Controller.DisableFollowingNavigationLinks();
                                                             }
                                                         }
                                                         SetValidationResults(validationErrors, validationWarnings, false);
                                                         // Pumps pending messages so the restored UI appears
                                                         // right away.
                                                         System.Windows.Forms.Application.DoEvents();
                                                     };
                
                if (CheckAccess())
                {
                    resetUserInterface();
                }
                else
                {
                    // use the controller's dispatcher, 
                    // this assures appropriate thread safety when the progress bar is accessed
                    Controller.Dispatcher.Invoke(resetUserInterface, System.Windows.Threading.DispatcherPriority.Normal);
                }
            }
        }

        /// <summary>
        /// Validate semantical errors and warnings
        /// </summary>
        /// <param name="validationErrors">The validation errors</param>
        /// <param name="validationWarnings">The validation warnings</param>
        protected override void OnValidateSemanticalErrorsAndWarnings(ref IList<string> validationErrors, ref IList<string> validationWarnings)
        {
            // nothing to do if no validation controller has been set
            if(dataValidationController == null)
                return;

            // display error if classificationModel was not found
            if (classificationModelNotFound)
            {
                // Replaces the errors and returns early, so the counts below are not added and the
                // warnings are left as they were.
                validationErrors = new []{ Properties.Resources.ErrorTextRequiredClassificationModelOrDefaultNotFound }; 
                return;
            }

            int foundErrors = dataValidationController.GetErrorCount();
            int foundLengthErrors = dataValidationController.GetLengthErrorCount();

            // Both lists are reset so only the current counts are reported. With no errors of
            // either kind, both stay null.
            validationErrors = null;
            validationWarnings = null;

            if (foundErrors > 0)
            {
                string errorText = string.Format(System.Globalization.CultureInfo.CurrentCulture, Properties.Resources.ErrorTextNumofRemainingObservationErrors, foundErrors);
                // A List with room for two is used so a length-check message can be added. For
                // example, 3 errors and 2 length errors give two texts.
                validationErrors = new List<string>(2){errorText};
            }
            if (foundLengthErrors > 0)
            {
                string errorText = string.Format(System.Globalization.CultureInfo.CurrentCulture, Properties.Resources.ErrorTextNumofRemainingLengthCheckErrors, foundLengthErrors);
                // An array is created only when there were no observation errors, so Add is only
                // ever called on the List.
                if (validationErrors == null)
                    validationErrors = new[] { errorText };
                else
                    validationErrors.Add(errorText);
            }
        }

        /// <summary>
        /// Determines whether the page has been completed and the entered information is valid.
        /// </summary>
        /// <returns><c>true</c> if the page is complete, otherwise <c>false</c>.</returns>
        public override bool IsPageComplete()
        {
            // Storing happens only after the base checks pass.
            if (!base.IsPageComplete())
            {
                return false;
            }

            // call the store methode
            using (ProgressBarStatusDisplay statusDisplay = CreateStatusDisplay())
            {
                // The status display disables the UI during Store. Disposing it re-enables the UI
                // and recomputes the validation results.
                Store(statusDisplay);
            }
            
            // Store's return value is not checked. Once the base check passes, the page is
            // reported complete.
            return true;
        }

        /// <summary>
        /// Stores the specified data.
        /// </summary>
        /// <param name="statusDisplay">The <see cref="IStatusDisplay"/> to show the progress of the operation, may be <c>null</c>.</param>
        /// <returns><c>True</c> if the data could be stored successfully.</returns>
        [DelegationMethod]
        public bool Store([CanBeNull]IStatusDisplay statusDisplay)
        {
            // A null display is replaced with a DummyStatusDisplay, so the sequence always has a
            // display to report to.
            if (statusDisplay == null)
                statusDisplay = new DummyStatusDisplay();

            StatusDisplaySequence statusDisplaySequence = new StatusDisplaySequence(statusDisplay, new double[] { 3, 1 });
            statusDisplaySequence.Status = Properties.Resources.SavingStateOfImportFeatures;
            statusDisplaySequence.NextTask();
            // The completed steps only move forward. An import that is already past DataValidated
            // stays unchanged and is not updated.
            if (DataObject.Import.StepsCompleted < ImportSteps.DataValidated)
            {
                DataObject.Import.StepsCompleted = ImportSteps.DataValidated;
                // Writes the changed step only when it actually changed.
                DataObject.Import.Update();
            }
            statusDisplaySequence.NextTask();
            // Assigns the import back to itself, which runs the property's setter again with the
            // current value.
            DataObject.Import = DataObject.Import;

            return true;
        }
    }
}
