/*
 * Lets the user review imported features matched against existing ones and settle each differing
 * attribute by keeping the old value, taking the new one, or leaving it as a recorded conflict. On
 * load the page builds a FeatureToMatchController over the feature explorer and looks up the
 * import-conflict report feature class. It then loads the matching state on a background thread;
 * when that finishes, the explorer is refreshed and the first feature with problems is selected.
 * Each selection rebuilds a grid of attribute rows whose radio buttons write resolutions back to
 * the selected feature. Completing the page calls Store, which saves those resolutions, deletes
 * solved conflict records, inserts new ones and advances the import step.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using JetBrains.Annotations;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.ExceptionDialog;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Controller;
using Autodesk.Map.IM.Modules.WasteWater.Exchange.DataMatching;
using Autodesk.Map.IM.Modules.WasteWater.API;
using ImportResources = Autodesk.Map.IM.Modules.WasteWater.Properties.Resources;
using Autodesk.Map.IM.Util;

using RadioButton = System.Windows.Controls.RadioButton;
using TextBox = System.Windows.Controls.TextBox;
using Dialog = Autodesk.Map.IM.ExceptionDialog.Dialog;
namespace Autodesk.Map.IM.Modules.WasteWater.Exchange.Wizard.Pages
{
    /// <summary>
    /// Interaction logic for MatchAttributesPage.xaml
    /// </summary>
    public partial class MatchAttributesPage : WasteWaterImportBasePage
    {
        #region Public Dependency Properties

        /// <summary>
        /// Backs FixPanelDescription. The registered name differs from the CLR property name, so
        /// bindings must use "FixProblemDescription".
        /// </summary>
        public static readonly DependencyProperty FixProblemDescriptionProperty =
            DependencyProperty.Register("FixProblemDescription", typeof (string), typeof (MatchAttributesPage));

        /// <summary>
        /// Holds a Visibility rather than a bool, so the markup can bind it directly. No default
        /// metadata is given, so the value starts as default(Visibility), which is Visible, and
        /// FixOpenPossible reads true until it is first set.
        /// </summary>
        public static readonly DependencyProperty FixOpenVisibleProperty =
            DependencyProperty.Register("FixOpenVisible", typeof (Visibility), typeof (MatchAttributesPage));

        public static readonly DependencyProperty KeepOldVisibleProperty =
            DependencyProperty.Register("KeepOldVisible", typeof (Visibility), typeof (MatchAttributesPage));

        public static readonly DependencyProperty ReplaceWithNewVisibleProperty =
            DependencyProperty.Register("ReplaceWithNewVisible", typeof(Visibility), typeof(MatchAttributesPage));

        #endregion

        #region Private Fields

        /// <summary>
        /// Created in the Loaded handler and null before it, which is why the DataMatching setter
        /// checks it before building nodes.
        /// </summary>
        private FeatureToMatchController featureToMatchController;
        /// <summary>
        /// Written either through the DataMatching property or directly by the background load. The
        /// direct write skips the setter's node rebuild, so the background load builds the nodes
        /// itself.
        /// </summary>
        private DataMatching.DataMatching dataMatching = null;
        /// <summary>
        /// Maps grid rows to attributes: grid row r (r &gt;= 1) is attributeNames[r - 1]. The list
        /// is rebuilt in sorted order on every selection, so the radio handler relies on the grid
        /// and this list being filled together.
        /// </summary>
        private readonly List<string> attributeNames;
        /// <summary>
        /// Looked up by name on load and used to test for conflicts, to record ignored conflicts
        /// and, in Store, to delete and insert conflict features.
        /// </summary>
        private FeatureClass reportImportConflictFC;
        /// <summary>
        /// Cleared when the report feature class cannot be modified in the selected job. Without it
        /// the skip-conflict buttons stay disabled, and any remaining attribute conflict blocks
        /// validation.
        /// </summary>
        private bool ignoreConflictEnabled = true;
        #endregion

        #region Public Constructors

        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        public MatchAttributesPage() {
            InitializeComponent();
            // Registers the page under "_this" in its own name scope, so element-name lookups in
            // the markup resolve to the page itself.
            this.RegisterName("_this", this);
            this.attributeNames = new List<string>();
            // Controller, explorer and data setup wait until the page is loaded.
            Loaded += MatchAttributesPage_Loaded;
        }

        #endregion

        #region  Public Properties

        /// <summary>
        /// Setting a non-null value after the controller exists rebuilds the explorer nodes at
        /// once. A value set earlier is picked up by the Loaded handler instead.
        /// </summary>
        [CanBeNull]
        public DataMatching.DataMatching DataMatching
        {
            get { return this.dataMatching; }
            set
            {
                this.dataMatching = value;
                if (this.dataMatching != null && this.featureToMatchController != null)
                {
                    featureToMatchController.CreateNodesForDataMatching(dataMatching.FeaturesToMatch);
                    featureToMatchController.RefreshExplorer();
                }
            }
        }

        [CanBeNull]
        public string FixPanelDescription
        {
            get { return GetValue(FixProblemDescriptionProperty) as string; }
            set { SetValue(FixProblemDescriptionProperty, value); }
        }

        /// <summary>
        /// Converts between bool and Visibility. Only Visible reads as true, so a Hidden value also
        /// reads as false, while setting false always yields Collapsed.
        /// </summary>
        public bool FixOpenPossible
        {
            get { return (Visibility)GetValue(FixOpenVisibleProperty) == Visibility.Visible; }
            set { SetValue(FixOpenVisibleProperty, value ? Visibility.Visible : Visibility.Collapsed); }
        }

        public bool KeepOldPossible
        {
            get { return (Visibility)GetValue(KeepOldVisibleProperty) == Visibility.Visible; }
            set { SetValue(KeepOldVisibleProperty, value ? Visibility.Visible : Visibility.Collapsed); }
        }

        public bool ReplaceWithNewPossible
        {
            get { return (Visibility)GetValue(ReplaceWithNewVisibleProperty) == Visibility.Visible; }
            set { SetValue(ReplaceWithNewVisibleProperty, value ? Visibility.Visible : Visibility.Collapsed); }
        }
        #endregion

        #region  Public Methods

        /// <summary>
        /// Leaving the page stores all choices, with progress shown, and reports the page as
        /// incomplete when Store returns false on cancel.
        /// </summary>
        public override bool IsPageComplete() {
            // Store only runs once the base checks pass, so a failing base check never writes
            // anything.
            if (!base.IsPageComplete()) {
                return false;
            }
            bool stored;
            // The status display shows the progress panel, and disposing it at the end of the
            // using block hides the panel again. CreateStatusDisplay throws when the panel is
            // already visible, so this must not run while another display, such as the background
            // load's, is still open.
            using (var status = CreateStatusDisplay()) {
                stored = Store(status);
            }

            return stored;
        }
        #endregion

        #region  Protected And Internal Methods

        protected override void OnValidateSemanticalErrorsAndWarnings(ref IList<string> validationErrors, ref IList<string> validationWarnings)
        {
            // A missing DataMatching counts as not ready and produces the error message.
            bool isReadyToSaveState = DataMatching != null ? DataMatching.IsReadyToSaveState : false;
            // Ignoring conflicts is only allowed when the report class is writable. Otherwise a
            // single error group with code AttributeValuesConflicting is enough to block saving,
            // even when DataMatching itself reports ready.
            if (isReadyToSaveState && !ignoreConflictEnabled)
            {
                foreach (var pair in featureToMatchController.GetErrorFeaturesGroupedByErrorType())
                {
                    if (pair.Key.ErrorCode == DataMatchingErrorCode.AttributeValuesConflicting)
                        isReadyToSaveState = false;
                }
            }


            if (isReadyToSaveState) {
                // A null list means the page has no errors.
                validationErrors = null;
            } else {
                // Reports a single message that carries the controller's current error count, for
                // example "3" when three features still have errors.
                validationErrors = new String[] {string.Format(System.Globalization.CultureInfo.CurrentCulture,
                                                               ImportResources.NumErrorsRemaining,
                                                               featureToMatchController.GetErrorCount())};
            }

            // This page never raises warnings through validation.
            validationWarnings = null;
        }
        #endregion

        #region  Private Methods

        /// <summary>
        /// Only one status display may exist at a time, and the visible progress panel marks one as
        /// open.
        /// </summary>
        [NotNull]
        private ProgressBarStatusDisplay CreateStatusDisplay() {
            if (StackPanelProgress.Visibility == Visibility.Visible) {
                throw new InvalidOperationException();
            }
            // DisposeStatusDisplay is handed over as the dispose callback, so disposing the
            // display hides the panel it made visible.
            var result = new ProgressBarStatusDisplay(ProgressBar, TextBoxProgressBar, DisposeStatusDisplay);
            // On the UI thread the panel is shown directly. From another thread, such as the
            // background load, the change is marshalled through the controller's dispatcher.
            // DoEvents pumps pending messages so the panel is drawn before the long work starts.
            if (CheckAccess()) {
                StackPanelProgress.Visibility = Visibility.Visible;
                System.Windows.Forms.Application.DoEvents();
            } else {
                GenericDelegate a = delegate
                                    {
                                        StackPanelProgress.Visibility = Visibility.Visible;
                                        System.Windows.Forms.Application.DoEvents();
                                    };

                // Invoke is synchronous, so the caller only receives the display after the panel
                // is visible.
                Controller.Dispatcher.Invoke(a, DispatcherPriority.Normal, new object[0]);
            }

            return result;
        }

        /// <summary>
        /// Calls with disposing false do nothing, so only explicit disposal hides the panel. Hidden
        /// keeps the panel's layout space, and it also lets CreateStatusDisplay's Visible check
        /// pass again for the next display.
        /// </summary>
        private void DisposeStatusDisplay(bool disposing) {
            if (!disposing) {
                return;
            }

            // Uses the same thread split as CreateStatusDisplay, because a display created for a
            // background task is disposed on that background thread.
            if (this.CheckAccess()) {
                StackPanelProgress.Visibility = Visibility.Hidden;
                System.Windows.Forms.Application.DoEvents();
            } else {
                GenericDelegate a = delegate
                                    {
                                        StackPanelProgress.Visibility = Visibility.Hidden;
                                        System.Windows.Forms.Application.DoEvents();
                                    };

                Controller.Dispatcher.Invoke(a, DispatcherPriority.Normal, new object[0]);
            }
        }

        /// <summary>
        /// Selects the first feature, in FeaturesToMatch order, that is either not ready to save or
        /// still has conflicts. If none qualifies the selection is left unchanged. It reads the
        /// dataMatching field directly, so callers check it for null first.
        /// </summary>
        private void SelectNextFeatureWithProblems() {
            foreach (var dataMatchingFeatureToMatch in dataMatching.FeaturesToMatch) {
                if (!dataMatchingFeatureToMatch.IsReadyToSaveState || dataMatchingFeatureToMatch.HasConflicts) {
                    featureToMatchController.SelectNodeFor(dataMatchingFeatureToMatch);
                    return;
                }
            }
        }

        /// <summary>
        /// Save the current state of this dialog.
        /// <para>This method does not change any FID. That must be done by the caller.</para>
        /// </summary>
        /// <returns>Return <c>true</c> if saving has completed successfully</returns>
        /// <exception cref="InvalidOperationException">Thrown if the caller isn't the owner of the current open transaction</exception>
        /// <param name="status"></param>
        [BlameCallerForException(typeof(InvalidOperationException))]
        public bool Store([CanBeNull] IStatusDisplay status) {
            // Swapping in a dummy display means the rest of the method never has to test status
            // for null.
            if (status == null)
            {
                status = new DummyStatusDisplay();
            }

            status.Minimum = 0;
            // One progress step per feature plus one final step. For 10 features Maximum is 11:
            // the loop raises Value to 10 and the increment after the draw burst brings it to 11.
            status.Maximum = dataMatching.FeaturesToMatch.Count + 1;
            status.Value = 0;
            status.Status = ImportResources.SavingStateOfImportFeatures;

            // All database writes happen inside this scope, and the using block ends it on every
            // exit, including the early cancel returns.
            using (DataObject.ImportDocument.Map.InitiateDrawBurst()) {
                var newConflictFeatureList = new FeatureList();
                var conflictsToRemoveFromDBList = new List<long>();

                foreach (DataMatching.IFeatureToMatch ftm in dataMatching.FeaturesToMatch) {
                    // Cancelling returns false, but updates already written for earlier features
                    // stay in the database.
                    if (status.IsCancelRequested()) {
                        return false;
                    }
                    // Writes when either the new or the stored resolution text is non-empty.
                    // Clearing a stored resolution therefore still writes an empty value, while a
                    // feature with neither is not updated.
                    string saveAttributes = ftm.SaveResolvedConflicts();
                    string defaultAttributes = ftm.ImportedFeatures.GetResolvedConflicts();
                    // Save the conflicts to the feature
                    if (!string.IsNullOrEmpty(saveAttributes) || !string.IsNullOrEmpty(defaultAttributes)) {
                        ftm.ImportedFeatures.SetResolvedConflicts(saveAttributes);
                        ftm.ImportedFeatures.Update();
                    }

                    // Only features that still have conflicts contribute ignored conflicts that
                    // are not yet in the database.
                    if (ftm.HasConflicts) {
                        newConflictFeatureList.AddRange(ftm.GetIgnoredConflictsNotInDatabase());
                    }

                    // Solved conflicts are gathered from every feature, whether or not it still
                    // has other conflicts.
                    conflictsToRemoveFromDBList.AddRange(ftm.GetSolvedConflictsToRemoveFromDB());
                    status.Value++;
                }

                // Deletion runs before insertion and is called even with an empty id list.
                this.reportImportConflictFC.DeleteFeatures(conflictsToRemoveFromDBList);
                if (newConflictFeatureList.Count > 0) {
                    // FIDs are reserved for the whole list, but only features without a positive
                    // FID receive one. Features that already have an id keep it, and their
                    // reserved ids go unused.
                    using (var idGenerator = FidGetter.Create(DataObject.ImportDocument.Connection)) {
                        idGenerator.ReserveFids(newConflictFeatureList.Count);
                        foreach (Feature feature in newConflictFeatureList) {
                            if (0 >= feature.FID) {
                                feature.FID = idGenerator.NextFid;
                            }
                        }
                    }

                    this.reportImportConflictFC.InsertFeatures(newConflictFeatureList);
                }

                // A cancel here returns false after the conflict records were already changed, and
                // the import step is not advanced.
                if (status.IsCancelRequested()) {
                    return false;
                }

                // Save the step back, if it has changed.
                if (DataObject.Import.StepsCompleted< ImportSteps.MatchedAttributes) {
                    DataObject.Import.StepsCompleted = ImportSteps.MatchedAttributes;
                    DataObject.Import.Update();
                }
            }

            DataObject.Import = DataObject.Import;
            status.Value++;
            return true;
        }

        private void MatchAttributesPage_Loaded([NotNull] object sender, [NotNull] RoutedEventArgs e) {
            try {
                // The controller gets both documents, the explorer control and CreateStatusDisplay
                // as its factory for progress displays.
                featureToMatchController = new FeatureToMatchController(DataObject.ImportDocument,
                                                                        DataObject.MainDocument, featureExplorer, 
                                                                        new FeatureToMatchController.CreateStatusDisplay(
                                                                            CreateStatusDisplay), false);
                // Each selection in the explorer refreshes the fix panel and the attribute grid.
                featureToMatchController.AfterSelect += FeatureToMatchController_AfterSelect;
                // The fix panel stays hidden until the background load has finished.
                StackPanelFixProblem.Visibility = Visibility.Hidden;
                // Covers a DataMatching assigned before the page loaded, when the setter could not
                // build nodes yet.
                if (this.DataMatching != null)
                {
                    featureToMatchController.CreateNodesForDataMatching(this.DataMatching.FeaturesToMatch);
                    SelectNextFeatureWithProblems();
                }

                // The lookup is by a fixed class name, and the non-modifiable check right after it
                // dereferences the result.
                this.reportImportConflictFC = DataObject.ImportDocument.Connection.FeatureClasses["WW_REPORT_IMPORT_CONFLICT"];
                if (!reportImportConflictFC.ModifiableInSelectedJob)
                {
                    ignoreConflictEnabled = false;
                }

                    // Runs in background thread so that UI is displayed first...
                    Controller.BackgroundExecutionFinished += ControllerOnBackgroundExecutionFinished;
                // The finish handler is subscribed before the work starts, and it unsubscribes
                // itself, so each load is handled once. The background task gets its own status
                // display, which it disposes when done.
                Controller.BeginExecuteInBackground<object>(LoadDataBackgroundThread, CreateStatusDisplay());
            } catch (System.Exception exception) {
                // Builds the dialog title as the import title alone, or "import title - page
                // title" when the page has a title.
                string dialogTitle = this.Title;
                if (string.IsNullOrEmpty(dialogTitle))
                    dialogTitle = ImportResources.WasteWaterImportTitle;
                else
                    dialogTitle = ImportResources.WasteWaterImportTitle + @" - " + dialogTitle;
                // Exceptions that HandleException does not handle are shown in the exception
                // dialog and then rethrown.
                if (!exception.HandleException(Controller.DataObject.ImportDocument, dialogTitle)) {
                    Dialog.ShowExceptionDialog(exception, true, false);
                    throw;
                }
            }

        }

        /// <summary>
        /// Runs on a background thread, so controls and page properties must not be touched here
        /// except through the dispatcher.
        /// </summary>
        private void LoadDataBackgroundThread([NotNull] IStatusDisplay statusDisplay, [NotNull] params object[] data) {
            try {
                // The using block disposes the status display on every exit, which hides the
                // progress panel. The cast yields null for a display that is not IDisposable, and
                // using accepts null.
                using (statusDisplay as IDisposable) {
                    dataMatching = Controller.LoadStateOfFeatures(statusDisplay);
                    // With no matching state the method returns early. The finish handler still
                    // refreshes the explorer but selects nothing.
                    if (Equals(null, dataMatching)) {
                        return;
                    }

                    if (statusDisplay.IsCancelRequested()) {
                        // On cancel the explorer nodes are cleared, so no partial tree is shown.
                        featureToMatchController.Nodes.Clear();
                        return;
                    }

                    foreach (var featureToMatch in dataMatching.FeaturesToMatch)
                    {
                        // Each feature is tested against the report class before its node is
                        // created, so the nodes already carry the conflict state.
                        featureToMatch.TestForAttributeConflicts(reportImportConflictFC);
                    }
                    
                    featureToMatchController.CreateNodesForDataMatching(dataMatching.FeaturesToMatch);
                }
            } catch (System.Threading.ThreadAbortException) {
                // A thread abort is passed on untouched, without the error dialog.
                throw;
            } catch (System.Exception exception) {
                string dialogTitle = null;
                // Title is a dependency property, so it is read on the UI thread through the
                // dispatcher rather than from this thread.
                Dispatcher.Invoke(
                    delegate { dialogTitle = this.Title; });
                if (string.IsNullOrEmpty(dialogTitle))
                    dialogTitle = ImportResources.WasteWaterImportTitle;
                else
                    dialogTitle = ImportResources.WasteWaterImportTitle + @" - " + dialogTitle;
                if (!exception.HandleException(Controller.DataObject.ImportDocument, dialogTitle)) {
                    Dialog.ShowExceptionDialog(exception, true, false);
                    throw;
                }
            }
        }

        /// <summary>
        /// Unsubscribes first, so a later background execution on the same controller does not call
        /// this page again.
        /// </summary>
        private void ControllerOnBackgroundExecutionFinished([NotNull] object sender, [NotNull] EventArgs args) {
            Controller.BackgroundExecutionFinished -= ControllerOnBackgroundExecutionFinished;
            featureToMatchController.RefreshExplorer();
            if (dataMatching != null) {
                SelectNextFeatureWithProblems();
            }

            // The fix panel becomes visible only now, after the loaded data is in the explorer.
            StackPanelFixProblem.Visibility = Visibility.Visible;
            // When the report class is read-only in the job, a warning naming its caption explains
            // why conflicts cannot be skipped.
            if (!ignoreConflictEnabled)
            {
                SetValidationResults(null,
                    new[]
                    {
                        string.Format(System.Globalization.CultureInfo.CurrentCulture,
                            ImportResources.WarningFeatureClassNotModifiableInJob,
                            reportImportConflictFC.Caption)
                    });
            }
        }

        private void FeatureToMatchController_AfterSelect([NotNull] object sender, [NotNull] EventArgs e) {
            FixPanelDescription = featureToMatchController.GetDescriptionForSelectedNode();
            // The open button is shown only while the controller's open-matching action is
            // enabled.
            FixOpenPossible = featureToMatchController.GetAction("ACTION_OPEN_MATCHING").Enabled;

            IFeatureToMatch selectedFtm = featureToMatchController.GetSelectedFeatureToMatch();
            // With no selection, an excluded feature or a new feature there are no attribute pairs
            // to compare. The grid is hidden and the whole-feature keep-old and replace buttons
            // follow their actions.
            if (selectedFtm == null || selectedFtm.IsExcluded || selectedFtm.IsNewFeature) {
                GridFixConflicts.Visibility = Visibility.Collapsed;
                KeepOldPossible = featureToMatchController.GetAction("ACTION_KEEP_OLD_VALUES").Enabled;
                ReplaceWithNewPossible = featureToMatchController.GetAction("ACTION_REPLACE_WITH_NEW_VALUES").Enabled;
                return;
            }
            // For a matched feature the whole-feature buttons are hidden, and the per-attribute
            // grid is used instead.
            KeepOldPossible = false;
            ReplaceWithNewPossible = false;
            Feature matchingFeature = selectedFtm.MatchingFeature;
            Feature importedFeature = selectedFtm.Feature;
            
            List<KeyValuePair<string, OrderedPair<AttributeComparison>>> keyValuePairs =
                new List<KeyValuePair<string, OrderedPair<AttributeComparison>>>();
            // Pairs each attribute's live comparison (First) with the resolution to show (Second).
            // Second is the stored resolution unless the values are Equal or nothing is stored. An
            // attribute that differs (Conflict) and was resolved KeepNew before becomes the pair
            // (Conflict, KeepNew) and is shown with keep-new checked.
            foreach (string attributeName in selectedFtm.GetAttributesToCompare()) {
                AttributeComparison attributeComparison = selectedFtm.CompareAttribute(matchingFeature, importedFeature,
                                                                  attributeName);
                AttributeComparison storedResolution;
                if (attributeComparison == AttributeComparison.Equal ||
                    !selectedFtm.IsConflictResolved(attributeName, out storedResolution)) {
                    storedResolution = attributeComparison;
                }
                var resolution = new OrderedPair<AttributeComparison>(attributeComparison, storedResolution);
                keyValuePairs.Add(new KeyValuePair<string, OrderedPair<AttributeComparison>>(attributeName, resolution));
            }
            // Orders rows by live comparison: Conflict first, KeepOld and KeepNew next, Equal
            // last. Ties, KeepOld against KeepNew, and other unlisted combinations fall back to a
            // case-insensitive current-culture name order. For [Equal "A", Conflict "Z", KeepOld
            // "B"] the result is Z, B, A.
            keyValuePairs.Sort(
                (x, y) => {
                    if (x.Value.First != y.Value.First) {
                        switch (x.Value.First) {
                            case AttributeComparison.Conflict:
                                return -1;
                            case AttributeComparison.KeepNew:
                            case AttributeComparison.KeepOld:
                                switch (y.Value.First) {
                                    case AttributeComparison.Conflict:
                                        return 1;
                                    case AttributeComparison.Equal:
                                        return -1;
                                }
                                break;
                            case AttributeComparison.Equal:
                                return 1;
                        }
                    }
                    return StringComparer.CurrentCultureIgnoreCase.Compare(x.Key, y.Key);
                });
            // Children 0 to 3 form the header row and index 4 holds one more element. Each
            // attribute row adds a text box and three radio buttons, so n attributes need (n + 1)
            // * 4 + 1 children; 3 attributes need 17.
            int rowsRequired = (keyValuePairs.Count + 1) * 4 + 1;
            // Trims from the end, one row at a time: the last three radio buttons are detached
            // from the handler and removed, then the row's text box, then one row definition.
            while (GridFixConflicts.Children.Count > rowsRequired) {
                for (int i = 3; i >= 1; i--) {
                    int index = GridFixConflicts.Children.Count - 1;
                    RadioButton radioButton = (RadioButton) GridFixConflicts.Children[index];
                    radioButton.Checked -= GridFixConflictsRadioButton_Checked;
                    GridFixConflicts.Children.RemoveAt(index);
                }
                GridFixConflicts.Children.RemoveAt(GridFixConflicts.Children.Count - 1);
                GridFixConflicts.RowDefinitions.RemoveAt(GridFixConflicts.RowDefinitions.Count - 1);
            }
            // Grows one row at a time, copying row 0's height and the header controls' settings.
            while (GridFixConflicts.Children.Count < rowsRequired) {
                int newRow = GridFixConflicts.RowDefinitions.Count;
                RowDefinition rowDefinition = new RowDefinition();
                rowDefinition.Height = GridFixConflicts.RowDefinitions[0].Height;
                GridFixConflicts.RowDefinitions.Add(rowDefinition);
                TextBox templateTextBox = (TextBox) GridFixConflicts.Children[0];
                TextBox newTextBox = new TextBox();
                newTextBox.TextWrapping = templateTextBox.TextWrapping;
                newTextBox.IsReadOnly = templateTextBox.IsReadOnly;
                newTextBox.IsTabStop = templateTextBox.IsTabStop;
                newTextBox.Background = templateTextBox.Background;
                // The new box has no top border, and its bottom border takes the template's top
                // width, so stacked rows show one line between them instead of two.
                newTextBox.BorderThickness = new Thickness(templateTextBox.BorderThickness.Left,
                                                           0,
                                                           templateTextBox.BorderThickness.Right,
                                                           templateTextBox.BorderThickness.Top);
                newTextBox.SetValue(Grid.ColumnProperty, templateTextBox.GetValue(Grid.ColumnProperty));
                newTextBox.SetValue(Grid.RowProperty, newRow);
                GridFixConflicts.Children.Add(newTextBox);
                for (int i = 1; i < 4; i++) {
                    RadioButton template = (RadioButton) GridFixConflicts.Children[i];
                    RadioButton newRadioButton = new RadioButton();
                    newRadioButton.Margin = template.Margin;
                    newRadioButton.VerticalAlignment = template.VerticalAlignment;
                    // Using the row number as group name makes the three buttons of a row
                    // exclusive only with each other.
                    newRadioButton.GroupName = newRow.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    newRadioButton.SetValue(Grid.ColumnProperty, template.GetValue(Grid.ColumnProperty));
                    newRadioButton.SetValue(Grid.RowProperty, newRow);
                    newRadioButton.Checked += GridFixConflictsRadioButton_Checked;
                    GridFixConflicts.Children.Add(newRadioButton);
                }
            }
            // Starts past the four header children and the extra element at index 4.
            int gridChildIndex = 5;
            var backgroundTransparent = Brushes.Transparent;
            // A half-transparent brush highlights labels whose shown resolution is still Conflict.
            var conflictingAttributeBackgroundBrush =
                new SolidColorBrush(Color.FromArgb(128, 255, 64, 0));
            // importedAttributeValues counts rows shown as KeepOld and mergedAttributeValues rows
            // shown as KeepNew. totalConflicts counts Conflict rows, and totalResolveableConflicts
            // counts every row that is not Equal.
            int importedAttributeValues = 0;
            int mergedAttributeValues = 0;
            int totalResolveableConflicts = 0;
            int totalConflicts = 0;
            // Clear all previous values
            attributeNames.Clear();
            // Fills rows in sorted order and records each name, so grid row i + 1 maps back to
            // attributeNames[i].
            for (int i = 0; i < keyValuePairs.Count; i++) {
                string attributeName = keyValuePairs[i].Key;
                attributeNames.Add(attributeName);
                Autodesk.Map.IM.Data.Attribute attribute = selectedFtm.Feature.Attributes.Get(attributeName);
                AttributeComparison storedResolutionComparison = keyValuePairs[i].Value.Second;

                TextBox attributeLabel = (TextBox)GridFixConflicts.Children[gridChildIndex++];
                attributeLabel.Text = attribute.Caption;

                String matchingFeatureValue = selectedFtm.GetAttributeValueForUi(matchingFeature, attributeName);
                RadioButton keepOldRadioButton = (RadioButton)GridFixConflicts.Children[gridChildIndex++];
                keepOldRadioButton.Content = matchingFeatureValue;

                String importedFeatureValue = selectedFtm.GetAttributeValueForUi(importedFeature, attributeName);
                RadioButton keepNewRadioButton = (RadioButton)GridFixConflicts.Children[gridChildIndex++];
                keepNewRadioButton.Content = importedFeatureValue;

                RadioButton skipConflictRadioButton = (RadioButton)GridFixConflicts.Children[gridChildIndex++];
                // The skip button shows the old value, because a skipped conflict leaves the
                // existing value in place.
                skipConflictRadioButton.Content = matchingFeatureValue;

                // Hands the displayed old and new values to the feature to match.
                selectedFtm.SetAttributeValues(attributeName, matchingFeatureValue, importedFeatureValue);

                // Equal rows disable and clear all three buttons. Other rows enable keep-old and
                // keep-new, enable skip only when conflicts may be ignored, and check the stored
                // choice.
                switch (storedResolutionComparison)
                {
                    case AttributeComparison.Equal:
                        keepOldRadioButton.IsEnabled = false;
                        keepOldRadioButton.IsTabStop = false;
                        keepNewRadioButton.IsEnabled = false;
                        keepNewRadioButton.IsTabStop = false;
                        keepOldRadioButton.IsChecked = false;
                        keepNewRadioButton.IsChecked = false;
                        skipConflictRadioButton.IsChecked = false;
                        skipConflictRadioButton.IsEnabled = false;
                        skipConflictRadioButton.IsTabStop = false;
                        attributeLabel.Background = backgroundTransparent;
                        break;
                    case AttributeComparison.KeepOld:
                        keepOldRadioButton.IsEnabled = true;
                        keepOldRadioButton.IsTabStop = true;
                        keepNewRadioButton.IsEnabled = true;
                        keepNewRadioButton.IsTabStop = true;
                        skipConflictRadioButton.IsChecked = false;
                        skipConflictRadioButton.IsEnabled = ignoreConflictEnabled;
                        skipConflictRadioButton.IsTabStop = true;
                        // The handler is detached while the stored choice is checked in code, so
                        // showing it does not record the resolution again or add or remove
                        // conflict records.
                        keepOldRadioButton.Checked -= GridFixConflictsRadioButton_Checked;
                        keepOldRadioButton.IsChecked = true;
                        keepOldRadioButton.Checked += GridFixConflictsRadioButton_Checked;
                        keepNewRadioButton.IsChecked = false;
                        attributeLabel.Background = backgroundTransparent;
                        ++totalResolveableConflicts;
                        ++importedAttributeValues;
                        break;
                    case AttributeComparison.KeepNew:
                        keepOldRadioButton.IsEnabled = true;
                        keepOldRadioButton.IsTabStop = true;
                        keepNewRadioButton.IsEnabled = true;
                        keepNewRadioButton.IsTabStop = true;
                        keepOldRadioButton.IsChecked = false;
                        skipConflictRadioButton.IsChecked = false;
                        skipConflictRadioButton.IsEnabled = ignoreConflictEnabled;
                        skipConflictRadioButton.IsTabStop = true;
                        keepNewRadioButton.Checked -= GridFixConflictsRadioButton_Checked;
                        keepNewRadioButton.IsChecked = true;
                        keepNewRadioButton.Checked += GridFixConflictsRadioButton_Checked;
                        attributeLabel.Background = backgroundTransparent;
                        ++totalResolveableConflicts;
                        ++mergedAttributeValues;
                        break;
                    // A Conflict row is the only case that highlights its label.
                    case AttributeComparison.Conflict:
                        keepOldRadioButton.IsEnabled = true;
                        keepOldRadioButton.IsTabStop = true;
                        keepNewRadioButton.IsEnabled = true;
                        keepNewRadioButton.IsTabStop = true;
                        keepOldRadioButton.IsChecked = false;
                        keepNewRadioButton.IsChecked = false;
                        skipConflictRadioButton.IsEnabled = ignoreConflictEnabled;
                        skipConflictRadioButton.IsTabStop = true;
                        skipConflictRadioButton.Checked -= GridFixConflictsRadioButton_Checked;
                        skipConflictRadioButton.IsChecked = true;
                        skipConflictRadioButton.Checked += GridFixConflictsRadioButton_Checked;
                        attributeLabel.Background = conflictingAttributeBackgroundBrush;
                        ++totalConflicts;
                        ++totalResolveableConflicts;
                        break;
                }
                attributeLabel.Foreground = keepOldRadioButton.Foreground;
            }
            TextBox mergeHeading = (TextBox)GridFixConflicts.Children[0];
            RadioButton coHeading = (RadioButton)GridFixConflicts.Children[1];
            RadioButton cnHeading = (RadioButton)GridFixConflicts.Children[2];
            RadioButton mrHeading = (RadioButton)GridFixConflicts.Children[3];
                        
            // The header buttons show the mix of row states. Each header is checked when every
            // non-Equal row uses its choice, left indeterminate (null) when that choice shares the
            // rows with another, and unchecked when unused. With KeepOld 2, KeepNew 0 and Conflict
            // 1, the keep-old and skip headers become null and keep-new stays false.
            if ((importedAttributeValues != 0) && (mergedAttributeValues != 0) && (totalConflicts != 0))
            {
                coHeading.IsChecked = null;
                mrHeading.IsChecked = null;
                cnHeading.IsChecked = null;
            }
            else
            {
                coHeading.IsChecked = false;
                cnHeading.IsChecked = false;
                mrHeading.IsChecked = false;

                if (importedAttributeValues != 0)
                {
                    if ((mergedAttributeValues == 0) && (totalConflicts == 0))
                    {
                        // The handler is detached so that showing the header as checked does not
                        // apply keep-old to every attribute.
                        coHeading.Checked -= GridFixConflictsRadioButton_Checked;
                        coHeading.IsChecked = true;
                        coHeading.Checked += GridFixConflictsRadioButton_Checked;
                    }
                    else if(mergedAttributeValues != 0)
                    {
                        coHeading.IsChecked = null;
                        cnHeading.IsChecked = null;
                    }
                    else if(totalConflicts != 0)
                    {
                        coHeading.IsChecked = null;
                        mrHeading.IsChecked = null;
                    }                  
                }

                if (totalConflicts != 0)
                {
                    if ((mergedAttributeValues == 0) && (importedAttributeValues == 0))
                    {
                        mrHeading.Checked -= GridFixConflictsRadioButton_Checked;
                        mrHeading.IsChecked = true;
                        mrHeading.Checked += GridFixConflictsRadioButton_Checked;
                    }
                    else if(mergedAttributeValues != 0)
                    {
                        cnHeading.IsChecked = null;
                        mrHeading.IsChecked = null;
                    }
                    

                }

                // Covers rows that are all KeepNew, which the two blocks above do not handle.
                if ((mergedAttributeValues != 0) && (totalConflicts == 0) && (importedAttributeValues == 0))
                {
                    cnHeading.Checked -= GridFixConflictsRadioButton_Checked;
                    cnHeading.IsChecked = true;
                    cnHeading.Checked += GridFixConflictsRadioButton_Checked;
                }
            }
            // Headers are usable only when at least one attribute differs. The skip header also
            // needs conflicts to be ignorable.
            coHeading.IsEnabled = totalResolveableConflicts != 0;
            coHeading.IsTabStop = totalResolveableConflicts != 0;
            cnHeading.IsEnabled = totalResolveableConflicts != 0;
            cnHeading.IsTabStop = totalResolveableConflicts != 0;
            mrHeading.IsEnabled = totalResolveableConflicts != 0 && ignoreConflictEnabled;
            mrHeading.IsTabStop = totalResolveableConflicts != 0;

            mergeHeading.Foreground = coHeading.Foreground;
            GridFixConflicts.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Handles both attribute rows and the header row. It only runs for a matched feature that
        /// is neither excluded nor new, mirroring the grid's own visibility rule.
        /// </summary>
        private void GridFixConflictsRadioButton_Checked([NotNull] object sender, [NotNull] RoutedEventArgs e) {
            IFeatureToMatch selectedFtm = featureToMatchController.GetSelectedFeatureToMatch();
            if (selectedFtm == null || selectedFtm.IsExcluded || selectedFtm.IsNewFeature)
                return;

            var radioButton = (RadioButton) sender;
            // Maps the button's column to a choice: 1 is KeepOld, 2 is KeepNew, 3 is Conflict, and
            // anything else is None.
            int column = (int) radioButton.GetValue(Grid.ColumnProperty);
            int row = (int) radioButton.GetValue(Grid.RowProperty);


            AttributeComparison attributeComparison = AttributeComparison.None;
            if (column == 1)
                attributeComparison = AttributeComparison.KeepOld;
            else if (column == 2)
                attributeComparison = AttributeComparison.KeepNew;
            else if (column == 3)
                attributeComparison = AttributeComparison.Conflict;

            // Row 0 is the header, so the choice is applied to every attribute whose live values
            // differ. Conflict adds a report feature for that attribute, and any other choice
            // removes it.
            if (row == 0)
            {
                foreach (var attributeName in selectedFtm.GetAttributesToCompare())
                {
                    AttributeComparison ac = selectedFtm.CompareAttribute(selectedFtm.MatchingFeature, selectedFtm.Feature, attributeName);
                    if (ac != AttributeComparison.Equal) {
                        selectedFtm.ResolveConflict(attributeName, attributeComparison);
                        if (attributeComparison == AttributeComparison.Conflict) {
                            selectedFtm.AddImportConflictFeature(attributeName, reportImportConflictFC);
                        }
                        else {
                            selectedFtm.RemoveImportConflictFeature(attributeName);
                        }
                    }
                }
            } else {
                // Row r belongs to attributeNames[r - 1], as filled by the last selection.
                var value = attributeNames[row - 1];
                selectedFtm.ResolveConflict(value, attributeComparison);
                if (attributeComparison == AttributeComparison.Conflict) {
                    selectedFtm.AddImportConflictFeature(value, reportImportConflictFC);
                }
                else {
                    selectedFtm.RemoveImportConflictFeature(value);
                }
            }

            // Once no conflicts remain, the attribute-conflict error is dropped, while any other
            // errors on the feature stay.
            if (selectedFtm.HasErrors && !selectedFtm.HasConflicts)
            {
                selectedFtm.Errors.Remove(DataMatchingError.AttributeValuesConflicting());
            }
            
            featureToMatchController.RefreshFeatureExplorer();
        }

        /// <summary>
        /// Each whole-feature button re-checks that its action is still enabled and runs it with
        /// the controller as the target.
        /// </summary>
        private void FixOpen_Clicked([NotNull] object sender, [NotNull] RoutedEventArgs e) {
            UniversalAction action = featureToMatchController.GetAction("ACTION_OPEN_MATCHING");
            if (action.Enabled) {
                action.ExecuteAction(featureToMatchController, action);
            }
        }

        /// <summary>
        /// Runs the keep-old action only while the controller has it enabled.
        /// </summary>
        private void KeepOld_Clicked([NotNull] object sender, [NotNull] RoutedEventArgs e) {
            UniversalAction action = featureToMatchController.GetAction("ACTION_KEEP_OLD_VALUES");
            if (action.Enabled) {
                action.ExecuteAction(featureToMatchController, action);
            }
        }

        /// <summary>
        /// Runs the replace-with-new action only while the controller has it enabled.
        /// </summary>
        private void ReplaceWithNew_Clicked([NotNull] object sender, [NotNull] RoutedEventArgs e) {
            UniversalAction action = featureToMatchController.GetAction("ACTION_REPLACE_WITH_NEW_VALUES");
            if (action.Enabled) {
                action.ExecuteAction(featureToMatchController, action);
            }
        }
        #endregion
    }
}
