/*
 * Matches features of an import document against a main document, shows the result in a feature
 * explorer, lets the user fix problem features, and saves the matching state when the page
 * completes. On Loaded, a FeatureToMatchController is built and a background job starts. That job
 * either runs a fresh match or reloads saved state, then fills the explorer. When it finishes, the
 * handler refreshes the explorer, selects the first problem feature, shows the fix panel and
 * enables the log button. The dataMatching field and the controller are shared by the UI thread
 * and the background job. Selection changes copy action states into the Fix*Possible properties,
 * which gate the fix buttons.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Controller;
using Autodesk.Map.IM.Forms.WpfControls.Wizard;
using Autodesk.Map.IM.Forms.WpfControls.Wizard.Pages;
using Autodesk.Map.IM.Modules.WasteWater.API;
using Autodesk.Map.IM.Modules.WasteWater.Exchange.DataMatching;
using Autodesk.Map.IM.Tools.Localization;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.WasteWater.Exchange.Wizard.Pages {
	public partial class MatchFeaturesPage : WasteWaterImportBasePage {
		/// <summary>
		/// Created only in the Loaded handler. Until then it is null, so the DataMatching setter
		/// cannot build nodes and the Loaded handler builds them instead.
		/// </summary>
		private FeatureToMatchController featureToMatchController;
		/// <summary>
		/// Written both by the DataMatching setter and directly by the background job. The direct
		/// write skips the setter's node creation, so the job creates the nodes itself.
		/// </summary>
		private DataMatching.DataMatching dataMatching;

		public MatchFeaturesPage() {
			InitializeComponent();

			// Registers the page in its own WPF name scope, so markup can refer to the page by the
			// name "_this".
			RegisterName("_this", this);
			Loaded += MatchFeaturesPage_Loaded;
		}

		[CanBeNull]
		public DataMatching.DataMatching DataMatching {
			get => dataMatching;
			// The explorer is filled here only when the controller already exists. A value set
			// before Loaded is shown by the Loaded handler.
			set {
				dataMatching = value;

				if (dataMatching != null && featureToMatchController != null) {
					featureToMatchController.CreateNodesForDataMatching(dataMatching.FeaturesToMatch);
				}
			}
		}

		/// <summary>
		/// Returns false if the base checks fail, if Store reports failure, or if a thrown
		/// exception is handled by HandleException. An exception that is not handled is shown in a
		/// dialog and then rethrown.
		/// </summary>
		public override bool IsPageComplete() {
			if (!base.IsPageComplete()) {
				return false;
			}

			// The status display is given DisposeStatusDisplay as a callback, which hides the
			// progress panel when called with disposing set to true. CreateStatusDisplay runs
			// outside the try, so its exception is not caught here.
			using (ProgressBarStatusDisplay statusDisplay = CreateStatusDisplay()) {
				try {
					if (!Store(statusDisplay)) {
						return false;
					}
				} catch (System.Exception ex) {
					if (!HandleException(ex))
						throw;

					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Reports one error while DataMatching is null or not ready to save. The error message
		/// carries the controller's current error count, for example the count 3 formatted into
		/// NumErrorsRemaining.
		/// </summary>
		protected override void OnValidateSemanticalErrorsAndWarnings(ref IList<string> validationErrors, ref IList<string> validationWarnings) {
			bool readyToSave = DataMatching != null ? DataMatching.IsReadyToSaveState : false;

			if (readyToSave) {
				// A null error list means there are no errors.
				validationErrors = null;
			} else {
				validationErrors = new[] {
					string.Format(System.Globalization.CultureInfo.CurrentCulture, Properties.Resources.NumErrorsRemaining, featureToMatchController.GetErrorCount())
				};
			}

			validationWarnings = null;
		}

		[NotNull]
		private ProgressBarStatusDisplay CreateStatusDisplay() {
			// The visible progress panel marks a status display in use, so a second display cannot
			// be created while one is active. The display created in Loaded keeps the panel
			// visible until the background job disposes it.
			if (StackPanelProgress.Visibility == Visibility.Visible) {
				throw new System.InvalidOperationException();
			}

			ProgressBarStatusDisplay statusDisplay = new ProgressBarStatusDisplay(ProgressBar, TextBoxProgressBar, DisposeStatusDisplay);

			// On the UI thread, the panel is shown directly and DoEvents pumps pending messages so
			// it paints at once. From another thread, the same work is marshalled synchronously
			// through the controller's dispatcher.
			if (CheckAccess()) {
				StackPanelProgress.Visibility = Visibility.Visible;
				System.Windows.Forms.Application.DoEvents();
			} else {
				GenericDelegate delegateSetControlVisible = delegate {
					StackPanelProgress.Visibility = Visibility.Visible;
					System.Windows.Forms.Application.DoEvents();
				};

				Controller.Dispatcher.Invoke(delegateSetControlVisible, System.Windows.Threading.DispatcherPriority.Normal);
			}

			return statusDisplay;
		}

		/// <summary>
		/// Does nothing when disposing is false. Otherwise it hides the panel on the UI thread,
		/// following the same thread rules as CreateStatusDisplay.
		/// </summary>
		private void DisposeStatusDisplay(bool disposing) {
			if (disposing) {
				if (CheckAccess()) {
					StackPanelProgress.Visibility = Visibility.Hidden;
					System.Windows.Forms.Application.DoEvents();
				} else {
					GenericDelegate delegateSetControlInvisible = delegate {
						StackPanelProgress.Visibility = Visibility.Hidden;
						System.Windows.Forms.Application.DoEvents();
					};

					Controller.Dispatcher.Invoke(delegateSetControlInvisible, System.Windows.Threading.DispatcherPriority.Normal);
				}
			}
		}

		/// <summary>
		/// Walks FeaturesToMatch in order and selects the first feature that is not ready to save.
		/// If none has problems, the selection stays unchanged.
		/// </summary>
		private void SelectNextFeatureWithProblems() {
			foreach (IFeatureToMatch featureToMatch in dataMatching.FeaturesToMatch) {
				if (!featureToMatch.IsReadyToSaveState) {
					featureToMatchController.SelectNodeFor(featureToMatch);

					return;
				}
			}
		}

		private bool HandleException(System.Exception ex) {
			string title = Title;
			// An empty page title gives just WasteWaterImportTitle. A title "X" gives
			// WasteWaterImportTitle + " - X".
			title = string.IsNullOrEmpty(title) ? Properties.Resources.WasteWaterImportTitle : Properties.Resources.WasteWaterImportTitle + " - " + title;

			// The HandleException extension decides whether the exception is handled. If not, it
			// is shown in a dialog and false is returned, so callers rethrow it.
			if (ex.HandleException(Controller.DataObject.ImportDocument, title) == false) {
				ExceptionDialog.Dialog.ShowExceptionDialog(ex, true, false);

				return false;
			}

			return true;
		}

		[DelegationMethod]
		public bool Store([CanBeNull] IStatusDisplay statusDisplay) {
			// The boolean result of saving the feature states decides whether IsPageComplete lets
			// the wizard continue.
			return DataMatching.SaveStateOfFeatures(statusDisplay);
		}

		public override string LogFileName => Properties.Resources.FeatureMatchingLogFileName;

		public override string LogFileTemplate => Properties.Resources.FeatureMatchingLogTemplate;

		/// <summary>
		/// Fills the named placeholders of the feature matching log template from the data object
		/// and the controller. LogButton_Click calls it after InitializeLogFileTemplate and before
		/// InitializeLogFile.
		/// </summary>
		private void SetLogFilePlaceholders([NotNull] WasteWaterImportDataObject dataObject) {
			SetLogFilePlaceholderValue("INTERMEDIATE_DOCUMENT_NAME", dataObject.ImportDocument.Name);
			SetLogFilePlaceholderValue("FINAL_DOCUMENT_NAME", dataObject.MainDocument.Name);
			// Import is cast to MetadataFeature to read its name.
			SetLogFilePlaceholderValue("IMPORT_NAME", ((MetadataFeature) dataObject.Import).Name);
			SetLogFilePlaceholderValue("IMPORT_TYPE", dataObject.SelectedImporterName);

			// import files list
			{
				// Joins the file names with ", ". For example, files a.csv and b.csv give "a.csv,
				// b.csv", and no files give an empty string.
				string importFiles = string.Empty;
				bool first = true;

				foreach (System.IO.FileInfo selectedFile in dataObject.SelectedFiles) {
					if (first) {
						first = false;
					} else {
						importFiles += ", ";
					}

					importFiles += selectedFile.Name;
				}

				SetLogFilePlaceholderValue("IMPORT_FILES", importFiles);
			}

			// feature matching result
			{
				// The result is Success only when the controller reports zero errors. Any error
				// count gives Failed.
				string importCheckResult = featureToMatchController.GetErrorCount() == 0 ? TaskResult.Success.GetEnumDescription() : TaskResult.Failed.GetEnumDescription();
				SetLogFilePlaceholderValue("FEATURE_MATCHING_RESULT", importCheckResult);
			}

			// new features
			System.Collections.Generic.ICollection<IFeatureToMatch> newFeatures = featureToMatchController.GetNewFeatures();
			SetLogFilePlaceholderValue("NOF_NEW_FEATURES", newFeatures.Count.ToString());

			// successfully matched features
			System.Collections.Generic.ICollection<IFeatureToMatch> matchedFeatures = featureToMatchController.GetMatchedFeatures();
			SetLogFilePlaceholderValue("NOF_SUCCESSFULLY_MATCHED_FEATURES", matchedFeatures.Count.ToString());

			// excluded features
			System.Collections.Generic.ICollection<IFeatureToMatch> excludedFeatures = featureToMatchController.GetExcludedFeatures();
			SetLogFilePlaceholderValue("NOF_EXCLUDED_FEATURES", excludedFeatures.Count.ToString());

			// features with errors
			SetLogFilePlaceholderValue("NOF_WITH_ERRORS", featureToMatchController.GetErrorCount().ToString());

			// new features details
			{
				// Builds one "- Representation" line per feature, separated by newlines. An empty
				// list leaves an empty string for CheckForNullOrEmpty.
				string report = string.Empty;
				bool first = true;

				foreach (IFeatureToMatch featureToMatch in newFeatures) {
					if (first) {
						first = false;
					} else {
						report += Environment.NewLine;
					}

					report += $"- {featureToMatch.Representation}";
				}

				SetLogFilePlaceholderValue("NEW_FEATURES_DETAILS", WasteWaterImportDataObject.CheckForNullOrEmpty(report));
			}

			// successfully matched features details
			{
				string report = string.Empty;
				bool first = true;

				foreach (IFeatureToMatch featureToMatch in matchedFeatures) {
					if (first) {
						first = false;
					} else {
						report += Environment.NewLine;
					}

					report += $"- {featureToMatch.Representation}";
				}

				SetLogFilePlaceholderValue("SUCCESSFULLY_MATCHED_FEATURES_DETAILS", WasteWaterImportDataObject.CheckForNullOrEmpty(report));
			}

			// excluded features details
			{
				string report = string.Empty;
				bool first = true;

				foreach (IFeatureToMatch featureToMatch in excludedFeatures) {
					if (first) {
						first = false;
					} else {
						report += Environment.NewLine;
					}

					report += $"- {featureToMatch.Representation}";
				}

				SetLogFilePlaceholderValue("EXCLUDED_FEATURES_DETAILS", WasteWaterImportDataObject.CheckForNullOrEmpty(report));
			}

			// features with errors
			{
				// Builds one block per error type: a heading from ErrorTypeFormat, then each
				// feature on its own line as "  - Representation". Blocks are separated by a
				// newline.
				Autodesk.Map.IM.Collections.Generic.MultiHashMap<DataMatchingError, IFeatureToMatch, System.Collections.Generic.List<IFeatureToMatch>> errorFeaturesByError = featureToMatchController.GetErrorFeaturesGroupedByErrorType();
				string report = string.Empty;

				bool first = true;

				foreach (System.Collections.Generic.KeyValuePair<DataMatchingError, System.Collections.Generic.ICollection<IFeatureToMatch>> errorDefinition in errorFeaturesByError) {
					if (first) {
						first = false;
					} else {
						report += Environment.NewLine;
					}

					report += string.Format(Properties.Resources.ErrorTypeFormat, errorDefinition.Key.Description);

					foreach (IFeatureToMatch featureToMatch in errorDefinition.Value) {
						report += $"{Environment.NewLine}  - {featureToMatch.Representation}";
					}
				}

				SetLogFilePlaceholderValue("FEATURE_WITH_ERRORS_DETAILS", WasteWaterImportDataObject.CheckForNullOrEmpty(report));
			}
		}

		private void MatchFeaturesPage_Loaded([NotNull] object sender, [NotNull] RoutedEventArgs e) {
			try {
				// The controller links the import and main documents to the explorer control. Its
				// AfterSelect event drives the fix panel state.
				featureToMatchController = new FeatureToMatchController(DataObject.ImportDocument, DataObject.MainDocument, featureExplorer, null, true);
				featureToMatchController.AfterSelect += FeatureToMatchController_AfterSelect;

				// The fix panel stays hidden until the background matching finishes.
				StackPanelFixProblem.Visibility = Visibility.Hidden;

				if (DataMatching != null) {
					featureToMatchController.CreateNodesForDataMatching(DataMatching.FeaturesToMatch);
					SelectNextFeatureWithProblems();
				}

				// The handler is subscribed before the job starts, so the finish event cannot be
				// missed. The status display created here is disposed by the background job.
				Controller.BackgroundExecutionFinished += ControllerOnBackgroundExecutionFinished;
				Controller.BeginExecuteInBackground(MatchToMainDocumentBackgroundThread, CreateStatusDisplay(), DataObject.Import);
			} catch (System.Exception ex) {
				if (!HandleException(ex))
					throw;
			}
		}

		/// <summary>
		/// Runs on a background thread with the import passed as data[0]. It matches anew while the
		/// import has not reached MatchedFeatures; otherwise it reloads the saved matching state.
		/// It then fills the explorer.
		/// </summary>
		private void MatchToMainDocumentBackgroundThread([NotNull] IStatusDisplay statusDisplay, [NotNull] params Import[] data) {
			if (data == null) {
				throw new System.ArgumentNullException("data");
			}

			if (data.Length == 0 || data[0] == null) {
				throw new System.ArgumentException("The data argument is empty of the item at the first position is a null reference.", "data");
			}

			Import import = data[0];

			try {
				// The display is disposed through IDisposable when it implements it, which hides
				// the progress panel when the job ends.
				using (statusDisplay as System.IDisposable) {
					if (import.StepsCompleted < ImportSteps.MatchedFeatures) {
						dataMatching = Controller.MatchImportFeaturesToMainFeatures(statusDisplay);
					} else {
						dataMatching = Controller.LoadStateOfFeatures(statusDisplay);
					}

					// Cancellation is checked only after matching returns, so dataMatching is
					// already assigned. The explorer is emptied and no nodes are created.
					if (statusDisplay.IsCancelRequested()) {
						featureToMatchController.Nodes.Clear();

						return;
					}

					featureToMatchController.CreateNodesForDataMatching(dataMatching.FeaturesToMatch);
				}
			} catch (System.Threading.ThreadAbortException) {
				throw;
			} catch (System.Exception exception) {
				string title = null;

				// Title is read on the UI thread through the page's dispatcher.
				Dispatcher.Invoke(delegate {
					title = Title;
				});

				if (string.IsNullOrEmpty(title)) {
					title = Properties.Resources.WasteWaterImportTitle;
				} else {
					title = Properties.Resources.WasteWaterImportTitle + " - " + title;
				}

				// An exception handled by the extension is swallowed, and the finish event still
				// runs.
				if (exception.HandleException(Controller.DataObject.ImportDocument, title) == false) {
					ExceptionDialog.Dialog.ShowExceptionDialog(exception, true, false);

					throw;
				}
			}
		}

		private void ControllerOnBackgroundExecutionFinished([NotNull] object sender, [NotNull] System.EventArgs args) {
			// Unsubscribes first, so the handler runs once per Loaded. It also runs after
			// cancellation or a handled error, which is why dataMatching is null-checked.
			Controller.BackgroundExecutionFinished -= ControllerOnBackgroundExecutionFinished;

			featureToMatchController.RefreshExplorer();
			if (dataMatching != null) {
				SelectNextFeatureWithProblems();
			}
			StackPanelFixProblem.Visibility = Visibility.Visible;
			LogButton.IsEnabled = true;
		}

		/// <summary>
		/// Copies the Enabled state of each of the five controller actions into the properties that
		/// gate the fix buttons.
		/// </summary>
		private void FeatureToMatchController_AfterSelect([NotNull] object sender, [NotNull] System.EventArgs e) {
			// update description of explorer selection
			FixPanelDescription = featureToMatchController.GetDescriptionForSelectedNode();

			FixSelectPossible = featureToMatchController.GetAction("ACTION_SELECT_MATCHING").Enabled;
			FixExcludePossible = featureToMatchController.GetAction("ACTION_EXCLUDE").Enabled;
			FixIgnorePossible = featureToMatchController.GetAction("ACTION_IGNORE_ERROR").Enabled;
			FixOpenPossible = featureToMatchController.GetAction("ACTION_OPEN_MATCHING").Enabled;
			FixMatchPossible = featureToMatchController.GetAction("ACTION_MATCH_AUTOMATICALLY").Enabled;
		}

		/// <summary>
		/// Enabled is checked again at click time, because the action state can change after the
		/// last selection. The other four fix handlers follow the same pattern with their own
		/// action.
		/// </summary>
		private void FixSelect_Clicked([NotNull] object sender, [NotNull] RoutedEventArgs e) {
			UniversalAction action = featureToMatchController.GetAction("ACTION_SELECT_MATCHING");

			if (action.Enabled) {
				action.ExecuteAction(featureToMatchController, action);
			}
		}

		private void FixExclude_Clicked([NotNull] object sender, [NotNull] RoutedEventArgs e) {
			UniversalAction action = featureToMatchController.GetAction("ACTION_EXCLUDE");

			if (action.Enabled) {
				action.ExecuteAction(featureToMatchController, action);
			}
		}

		private void FixIgnore_Clicked([NotNull] object sender, [NotNull] RoutedEventArgs e) {
			UniversalAction action = featureToMatchController.GetAction("ACTION_IGNORE_ERROR");

			if (action.Enabled) {
				action.ExecuteAction(featureToMatchController, action);
			}
		}

		private void FixOpen_Clicked([NotNull] object sender, [NotNull] RoutedEventArgs e) {
			UniversalAction action = featureToMatchController.GetAction("ACTION_OPEN_MATCHING");

			if (action.Enabled) {
				action.ExecuteAction(featureToMatchController, action);
			}
		}

		private void FixMatch_Clicked([NotNull] object sender, [NotNull] RoutedEventArgs e) {
			UniversalAction action = featureToMatchController.GetAction("ACTION_MATCH_AUTOMATICALLY");

			if (action.Enabled) {
				action.ExecuteAction(featureToMatchController, action);
			}
		}

		private void LogButton_Click(object sender, RoutedEventArgs e) {
			try {
					// Order matters: the template is loaded, its placeholders are filled, and the
					// log file is written before it is viewed. Failures go through
					// HandleException.
					InitializeLogFileTemplate();
					SetLogFilePlaceholders(DataObject);

					InitializeLogFile(null);

					ViewLogCommand.Execute(null, this);
				} catch (System.Exception ex) {
					if (!HandleException(ex))
						throw;
				}
		}

		/// <summary>
		/// Registered as "FixProblemDescription" while the CLR wrapper is named
		/// FixPanelDescription. Bindings in markup must use the registered name.
		/// </summary>
		public static readonly DependencyProperty FixProblemDescriptionProperty = DependencyProperty.Register("FixProblemDescription", typeof (string), typeof (MatchFeaturesPage));

		[CanBeNull]
		public string FixPanelDescription {
			get => GetValue(FixProblemDescriptionProperty) as string;
			set => SetValue(FixProblemDescriptionProperty, value);
		}

		/// <summary>
		///   True, if selection of problem features is possible for the the selected node.
		/// </summary>
		public static readonly DependencyProperty FixSelectPossibleProperty = DependencyProperty.Register("FixSelectPossible", typeof (bool), typeof (MatchFeaturesPage));

		/// <summary>
		///   True, if selection of problem features is possible for the the selected node.
		/// </summary>
		public bool FixSelectPossible {
			get => (bool) GetValue(FixSelectPossibleProperty);
			set => SetValue(FixSelectPossibleProperty, value);
		}

		/// <summary>
		///   True, if exclusion of the current selected import feature is possible for the the selected node.
		/// </summary>
		public static readonly DependencyProperty FixExcludePossibleProperty = DependencyProperty.Register("FixExcludePossible", typeof (bool), typeof (MatchFeaturesPage));

		/// <summary>
		///   True, if exclusion of the current selected import feature is possible for the the selected node.
		/// </summary>
		public bool FixExcludePossible {
			get => (bool) GetValue(FixExcludePossibleProperty);
			set => SetValue(FixExcludePossibleProperty, value);
		}

		/// <summary>
		/// Like the other Fix*Possible properties, it defaults to false until the first
		/// AfterSelect, so the matching fix action stays unavailable until a node is selected.
		/// </summary>
		public static readonly DependencyProperty FixIgnorePossibleProperty = DependencyProperty.Register("FixIgnorePossible", typeof (bool), typeof (MatchFeaturesPage));

		public bool FixIgnorePossible {
			get => (bool) GetValue(FixIgnorePossibleProperty);
			set => SetValue(FixIgnorePossibleProperty, value);
		}

		public static readonly DependencyProperty FixOpenPossibleProperty = DependencyProperty.Register("FixOpenPossible", typeof (bool), typeof (MatchFeaturesPage));

		public bool FixOpenPossible {
			get => (bool) GetValue(FixOpenPossibleProperty);
			set => SetValue(FixOpenPossibleProperty, value);
		}

		public static readonly DependencyProperty FixMatchPossibleProperty = DependencyProperty.Register("FixMatchPossible", typeof (bool), typeof (MatchFeaturesPage));

		public bool FixMatchPossible {
			get => (bool) GetValue(FixMatchPossibleProperty);
			set => SetValue(FixMatchPossibleProperty, value);
		}
	}
}
