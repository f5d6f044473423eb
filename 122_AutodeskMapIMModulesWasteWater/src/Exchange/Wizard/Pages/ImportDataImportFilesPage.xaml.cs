/*
 * Runs the wizard's file-import step as an automatic task and turns its outcome into a TaskResult.
 * It then fills the import log template's placeholders from the shared WasteWaterImportDataObject.
 * The controller performs the import and reports progress through the status display, and this
 * page reads the data object's warnings, errors, times and imported features afterwards. When the
 * task finishes, two navigation links are disabled, and the log message box is hidden once the
 * page has loaded.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using log4net;

using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Forms.WpfControls.Wizard.Pages;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.WasteWater.API;
using Autodesk.Map.IM.Modules.WasteWater.Properties;
using Autodesk.Map.IM.Tools.Localization;

namespace Autodesk.Map.IM.Modules.WasteWater.Exchange.Wizard.Pages
{
	public partial class ImportDataImportFilesPage : WasteWaterImportAutomaticWizardPage
	{
		private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		public ImportDataImportFilesPage()
		{
			InitializeComponent();
			// Subscribing here ties the link disabling to this page's own automatic task.
			AutomaticTaskFinished += ImportDataImportFilesPage_AutomaticTaskFinished;
			Loaded += ImportDataImportFilesPage_Loaded;
		}

		private void ImportDataImportFilesPage_Loaded(object sender, RoutedEventArgs e)
		{
			HideLogMessagesTbx();
		}

		/// <summary>
		/// Called by the base page to do the work; the returned result also feeds the IMPORT_RESULT
		/// placeholder.
		/// </summary>
		protected override TaskResult WasteWaterImportPerformAutomaticTask(WasteWaterImportDataObject dataObject, Data.Util.IStatusDisplay status)
		{
			TaskResult result;

			if (Controller.ImportFiles(status))
			{
				status.Status = Properties.Resources.ProgressTextFileImportStepFinished;
				// Success needs an empty warning list: with 2 warnings the result is
				// SucceedWithWarning, not Success.
				result = dataObject.ImportWarnings.Count == 0 ? TaskResult.Success : TaskResult.SucceedWithWarning;
			}
			else
			{
				// On failure the progress bar is reset to its minimum so it does not show a
				// partial fill.
				status.Value = status.Minimum;
				status.Status = Properties.Resources.ProgressTextFileImportStepFailed;
				// A failed import caused by a cancel request is reported as Cancelled rather than
				// Failed.
				result = status.CancelRequested ? TaskResult.Cancelled : TaskResult.Failed;
			}

			// Placeholders are filled on both paths, so the log also describes failed and
			// cancelled imports.
			SetLogFilePlaceholders(dataObject, result);
			return result;
		}

		public override string LogFileName
		{
			get { return Properties.Resources.ImportLogFileName; }
		}

		public override string LogFileTemplate
		{
			get { return Properties.Resources.ImportLogTemplate; }
		}


		private void SetLogFilePlaceholders(WasteWaterImportDataObject dataObject, TaskResult taskResult)
		{
			//Import details
			SetLogFilePlaceholderValue("INTERMEDIATE_DOCUMENT_NAME", dataObject.ImportDocument.Name);
			SetLogFilePlaceholderValue("IMPORT_NAME", ((MetadataFeature)dataObject.Import).Name);
			SetLogFilePlaceholderValue("IMPORT_TYPE", dataObject.SelectedImporterName);

			// Builds a comma-separated list, e.g. files a.csv and b.csv give "a.csv, b.csv"; with
			// no files the value stays empty.
			string selectedFileNames = string.Empty;
			bool firstRun = true;
			foreach (FileInfo selectedFile in dataObject.SelectedFiles)
			{
				if (firstRun)
				{
					firstRun = false;
				}
				else
				{
					selectedFileNames += ", ";
				}
				selectedFileNames += selectedFile.Name;
			}
			SetLogFilePlaceholderValue("IMPORT_FILES", selectedFileNames);

			SetLogFilePlaceholderValue("IMPORT_RESULT", taskResult.GetEnumDescription());
			SetLogFilePlaceholderValue("NOF_OF_ERRORS", dataObject.ImportErrors.Count.ToString());

			//Automatic task
			SetLogFilePlaceholderValue("AUTOMATIC_TASK_START_TIME", dataObject.StartImportTime.ToLongTimeString());
			SetLogFilePlaceholderValue("AUTOMATIC_TASK_END_TIME", dataObject.EndImportTime.ToLongTimeString());
			// The duration is a TimeSpan string, e.g. start 10:00:00 and end 10:05:30 give
			// "00:05:30".
			SetLogFilePlaceholderValue("AUTOMATIC_TASK_DURATION", (dataObject.EndImportTime - dataObject.StartImportTime).ToString());

			//Details about the imported data
			StringBuilder successfulImportedFeatures = new StringBuilder();
			firstRun = true;
			// Collects feature IDs across all feature classes; its size becomes the successfully
			// imported count.
			HashSet<long> alreadyHandledFirstLevelFeatures = new HashSet<long>(EqualityComparers.Int64EqualityComparer.Instance);
			// Grouping by class ID lets each class resolve its feature descriptions in one
			// GetStringForUser call.
			foreach (IGrouping<long?, ImportedFeature> importedFeatureGroup in dataObject.Import.ImportedFeatures.Cast<ImportedFeature>().GroupBy(f => f.FClassId))
			{
				// Features without a class ID cannot be resolved, so they are logged as a warning
				// and left out of the list.
				if (importedFeatureGroup.Key == null)
				{
					logger.WarnFormat("Found at least one '{0}' feature whose '{1}' is empty. Such features are not listed in the log file.", "WW_IMPORTED_FEATURE", "F_CLASS_ID");
					continue;
				}

				FeatureClass featureClass = dataObject.Document.Connection.FeatureClasses[(long)importedFeatureGroup.Key];
				if (featureClass == null)
				{
					logger.WarnFormat("No feature class found for ID = '{0}'. Such features are not listed in the log file.", (long)importedFeatureGroup.Key);
					continue;
				}

				//Get a string representation for each feature
				ITbDictionary<long, string> stringRepresentations = featureClass.GetStringForUser(importedFeatureGroup.Where(feature => feature.FeatureFID != null).Select(feature => (long)feature.FeatureFID).ToArray());
				if (stringRepresentations == null)
				{
					logger.WarnFormat("No feature representation found for feature class '{0}'. Such features are not listed in the log file.", featureClass.Name);
					continue;
				}

				foreach (System.Collections.Generic.KeyValuePair<long, string> stringRepresentationKeyValuePair in stringRepresentations)
				{
					// A line is appended only when Put on the shared set returns true, so the list
					// and the count at 140 follow the same set.
					if (alreadyHandledFirstLevelFeatures.Put(stringRepresentationKeyValuePair.Key))
					{
						if (firstRun)
						{
							firstRun = false;
						}
						else
						{
							successfulImportedFeatures.AppendLine();
						}
						successfulImportedFeatures.AppendFormat("- {0}", stringRepresentationKeyValuePair.Value);
					}
				}
			}
			// This counts the entries in the set, not the imported-feature rows, so skipped groups
			// and null FIDs are not included.
			SetLogFilePlaceholderValue("NOF_SUCCESSFULLY_IMPORTED_FEATURES", alreadyHandledFirstLevelFeatures.Count.ToString());
			// CheckForNullOrEmpty is applied to the text, which is empty when no feature was
			// listed.
			SetLogFilePlaceholderValue("SUCCESSFULLY_IMPORTED_FEATURES", WasteWaterImportDataObject.CheckForNullOrEmpty(successfulImportedFeatures.ToString()));

			// Warnings and errors use the same "- item" one-per-line format as the feature list.
			StringBuilder importWarnings = new StringBuilder();
			firstRun = true;
			foreach (string importWarning in dataObject.ImportWarnings)
			{
				if (firstRun)
				{
					firstRun = false;
				}
				else
				{
					importWarnings.AppendLine();
				}
				importWarnings.AppendFormat("- {0}", importWarning);
			}
			SetLogFilePlaceholderValue("IMPORT_WARNINGS", WasteWaterImportDataObject.CheckForNullOrEmpty(importWarnings.ToString()));

			StringBuilder importErrors = new StringBuilder();
			firstRun = true;
			foreach (string importError in dataObject.ImportErrors)
			{
				if (firstRun)
				{
					firstRun = false;
				}
				else
				{
					importErrors.AppendLine();
				}
				importErrors.AppendFormat("- {0}", importError);
			}
			SetLogFilePlaceholderValue("IMPORT_ERRORS", WasteWaterImportDataObject.CheckForNullOrEmpty(importErrors.ToString()));
		}

		/// <summary>
		/// Once the import has run, the links to the file-selection page and this page are
		/// disabled.
		/// </summary>
		private void ImportDataImportFilesPage_AutomaticTaskFinished(object sender, AutomaticTaskFinishedEventArgs e)
		{
			Controller.DisableLink(Controller.NavigationPanel.LnkImportDataSpecifyImportFilePage.Name);
			Controller.DisableLink(Controller.NavigationPanel.LnkImportDataImportFilesPage.Name);
		}
	}
}
