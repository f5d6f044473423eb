#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer;
using Autodesk.Map.IM.Forms.UserControls.FunctionOnFeature;
using Autodesk.Map.IM.Forms.UserControls.Utils;
using Autodesk.Map.IM.Utilities;
using Autodesk.Map.IM.Utilities.App;
using JetBrains.Annotations;
using Exception = Autodesk.Map.IM.Exception.IndustryModelException;

#endregion

namespace Autodesk.Map.IM.Modules.Common
{
	/// <summary>
	/// This class is meant to contain methods to operate on Utility Features
	/// </summary>
	public class UtilityFunctionsOnFeature
	{
		[NotNull] private readonly UtilityConstants _utilityConstants;

		/// <summary>
		/// Initializes a new instance of the <see cref="T:Autodesk.Map.IM.Modules.Common.UtilityFunctionsOnFeature"/> class. 
		/// </summary>
		/// <param name="utilityConstants">The interface with the module</param>
		public UtilityFunctionsOnFeature([NotNull] UtilityConstants utilityConstants)
		{
			if (utilityConstants == null)
				throw new ArgumentNullException("utilityConstants");

			_utilityConstants = utilityConstants;
		}

		/// <summary>
		/// Determines if a features represents a utility point
		/// </summary>
		public bool IsUtilityPointAttribute([NotNull] Forms.Dialog dialog)
		{
			if (dialog == null)
				throw new ArgumentNullException("dialog");

			// Only the module's geometry type is checked; the dialog itself is not inspected
			// beyond the null check.
			return _utilityConstants.UtilityEntity != null && _utilityConstants.UtilityEntity.GeometryType == FeatureClassType.Point;
		}

		/// <summary>
		/// This method shows the sections that enter into the input point
		/// </summary>
		/// <param name="dialog">The main dialog</param>
		/// <param name="allFeaturesInFilter">Meant to indicate if it should be applied to all features in filter (when true) or only to the filled dialog feature (when false).</param>
		/// <param name="moduleName">The name of the module to display in any error messages that happen in case the user doesn't have any selected feature. This could be the name of the dll in which this method is called.</param>
		public void ShowInputSectionsFunction([NotNull] Forms.Dialog dialog, string moduleName, bool allFeaturesInFilter)
		{
			// The flags are passed as (getStartingSections, getEndingSections); input sections are
			// the lines that end at the point.
			ShowConnectedSections(dialog, moduleName, allFeaturesInFilter, false, true);
		}

		/// <summary>
		/// This method shows the sections that depart from the input point
		/// </summary>
		/// <param name="dialog">The main dialog</param>
		/// <param name="allFeaturesInFilter">Meant to indicate if it should be applied to all features in filter (when true) or only to the filled dialog feature (when false).</param>
		/// <param name="moduleName">The name of the module to display in any error messages that happen in case the user doesn't have any selected feature. This could be the name of the dll in which this method is called.</param>
		public void ShowOutputSectionsFunction([NotNull] Forms.Dialog dialog, string moduleName, bool allFeaturesInFilter)
		{
			// Output sections are the lines that start at the point.
			ShowConnectedSections(dialog, moduleName, allFeaturesInFilter, true, false);
		}

		/// <summary>
		/// This method shows the sections that enter into as well as depart from the input point
		/// </summary>
		/// <param name="dialog">The main dialog</param>
		/// <param name="allFeaturesInFilter">Meant to indicate if it should be applied to all features in filter (when true) or only to the filled dialog feature (when false).</param>
		/// <param name="moduleName">The name of the module to display in any error messages that happen in case the user doesn't have any selected feature. This could be the name of the dll in which this method is called.</param>
		public void ShowConnectedSectionsFunction([NotNull] Forms.Dialog dialog, string moduleName, bool allFeaturesInFilter)
		{
			ShowConnectedSections(dialog, moduleName, allFeaturesInFilter, true, true);
		}

		/// <summary>
		/// Calls the workerMethod. It's a static method to ensure the normal behaviour of this kind of methods
		/// </summary>
		/// <param name="functionOnFeatureData">The data needed for the moduleEntity method</param>
		/// <param name="progressstatusText">The progress text to show when this process is running</param>
		/// <param name="featureClassesToCheckModifiable">Dictionary where the string key is the feature class name and the value is an array of PriviledgeType's that need to checked as to whether it's modifiable. Not modifiable(s) featureclasses will show an error and exit this method. Add null as the value of the dictionary to simply check if the fclass is modifiable</param>
		/// <param name="workerMethod">Method called to calculate</param>
		/// <param name="progressFinishCallBack">Method called when the process has finished</param>
		public static void InvokeFunctionOnFeature([NotNull] FunctionOnFeatureData functionOnFeatureData, [CanBeNull] string progressstatusText, [CanBeNull] IDictionary<string, PrivilegeType[]> featureClassesToCheckModifiable, [NotNull] ProgressBar<FunctionOnFeatureData>.WorkerMethodDelegate workerMethod, [NotNull] EventHandler<ProgressBarEventArgs> progressFinishCallBack)
		{
			if (Equals(null, functionOnFeatureData))
				throw new ArgumentNullException("functionOnFeatureData");

			// Check if the feature class is editable in the current job
			if (functionOnFeatureData.document.Connection.IsJobEnabled && featureClassesToCheckModifiable != null)
			{
				foreach (string fClassName in featureClassesToCheckModifiable.Keys)
				{
					// Class names not found on the connection are skipped silently instead of
					// aborting.
					FeatureClass fClass = functionOnFeatureData.document.Connection.FeatureClasses[fClassName];
					FeatureClass fLabelClass =  null;
					PrivilegeType[] privTypesToCheckInFClass = featureClassesToCheckModifiable[fClassName];
					if (fClass != null)
					{
						fLabelClass = fClass.LabelFeatureClass;
						if (!fClass.ModifiableInSelectedJob)
						{
							ShowMessageBox(string.Format(Properties.Resources.FeatureClassNotEditableInJob, fClass.Caption), functionOnFeatureData.moduleName, MessageBoxIcon.Error, functionOnFeatureData.document);
							return;
						}
						// The message string is filled in by IsDatabaseOperationAllowed and is
						// reused for the label-class check.
						string message = null;
						if (privTypesToCheckInFClass != null && !fClass.IsDatabaseOperationAllowed(privTypesToCheckInFClass, out message))
						{
							ShowMessageBox(message, functionOnFeatureData.moduleName, MessageBoxIcon.Error, functionOnFeatureData.document);
							return;
						}
						
						// The label class must be editable too, because editing a feature can also
						// touch its labels; the first failure shows an error and stops before any
						// work starts.
						if (fLabelClass != null && !fLabelClass.ModifiableInSelectedJob)
						{

							ShowMessageBox(string.Format(Properties.Resources.FeatureClassNotEditableInJob, fLabelClass.Caption), functionOnFeatureData.moduleName, MessageBoxIcon.Error, functionOnFeatureData.document);
							return;
						}

						if (fLabelClass != null && privTypesToCheckInFClass != null && !fLabelClass.IsDatabaseOperationAllowed(privTypesToCheckInFClass, out message))
						{
							ShowMessageBox(message, functionOnFeatureData.moduleName, MessageBoxIcon.Error, functionOnFeatureData.document);
							return;
						}
					}
				}
			}

			// Show the progress bar and do the creation
			using (functionOnFeatureData.document.Map.InitiateDrawBurst())
			{
				ProgressBar<FunctionOnFeatureData> createProgress = new ProgressBar<FunctionOnFeatureData>(IsDesktop(), workerMethod)
				{
					Data = functionOnFeatureData
				};
				// The handler is attached before the bar is shown so the Finished event cannot be
				// missed.
				createProgress.Finished += progressFinishCallBack;
				createProgress.ShowProgressBar(progressstatusText ?? String.Empty, true);
			}
		}

		/// <summary>
		/// Callback method called when the creation process has finished. 
		/// </summary>
		/// <param name="sender">The process that has finished</param>
		/// <param name="e">Arguments of the Finished event</param>
		public static void CreateProgress_Finished([NotNull] object sender, [NotNull] ProgressBarEventArgs e)
		{
			ProgressBar<FunctionOnFeatureData> createProgress = sender as ProgressBar<FunctionOnFeatureData>;
			// Senders of any other type are ignored, so no message is shown for them.
			if (createProgress == null)
				return;

			ShowSuccessOrError(Properties.Resources.ErrorCreation, Properties.Resources.CreationSuccess, createProgress, e);
		}

		/// <summary>
		/// Callback method called when the calculation process has finished. 
		/// </summary>
		/// <param name="sender">The process that has finished</param>
		/// <param name="e">Arguments of the Finished event The creation result (whether it was successful for all inputted features or failed on some or all of them) to display to the user</param>
		public static void CalculationProgress_Finished([NotNull] object sender, [NotNull] ProgressBarEventArgs e)
		{
			ProgressBar<FunctionOnFeatureData> calculateProgress = sender as ProgressBar<FunctionOnFeatureData>;
			if (calculateProgress == null)
				return;

			ShowSuccessOrError(Properties.Resources.ErrorCalculation, Properties.Resources.CalculateSuccess, calculateProgress, e);
		}

		// Shows either the input sections, the output sections or all connected sections of all inputted features
		private void ShowConnectedSections([NotNull] Forms.Dialog dialog, string moduleName, bool allFeaturesInFilter, bool getStartingSections, bool getEndingSections)
		{
			if (dialog == null)
				throw new ArgumentNullException("dialog");

			if (!dialog.Record.Available)
			{
				FunctionOnFeatureHelper.ShowNoRecordWarning(dialog.ApplicationObject, moduleName);
				return;
			}

			List<long> fids = new List<long>();
			if (allFeaturesInFilter)
				fids.AddRange(dialog.Record.Fids);
			else
				fids.Add(dialog.Record.Fid());

			if (_utilityConstants.UtilityEntity == null)
				return;

			FeatureClass fc = _utilityConstants.UtilityEntity.GeomFeatureClass;
			List<long> utilityFids = new List<long>();
			// The dialog FIDs are turned into IN conditions on FID_ATTR, which maps dialog records
			// to geometry feature FIDs in the module's geometry class.
			IEnumerable<KeyValuePair<string, IList<DataParameter>>> joins = Data.DAL.Extensions.BuildMultipleInConditionsEnumerable(dialog.Connection, "FID_ATTR", fids, "fid", fc.Attributes.Get("FID_ATTR"));
			foreach (KeyValuePair<string, IList<DataParameter>> keyValuePair in joins)
			{
				// Only the table name and the generated condition are formatted into the SQL; the
				// values travel as parameters.
				string query = String.Format(CultureInfo.CurrentCulture, "SELECT fid FROM {0} WHERE {1}", fc.Name, keyValuePair.Key);
				using (Command cmd = new Command(query, dialog.Document.Connection))
				{
					cmd.Parameters.AddRange(keyValuePair.Value);
					using (DataReader dr = cmd.ExecuteReader())
					{
						int ordinal = dr.GetOrdinal("fid");
						while (dr.Read())
						{
							utilityFids.Add(dr.GetInt64(ordinal));
						}
					}
				}
			}
			
			IList<UtilityFeature> lines;
			if (getStartingSections && getEndingSections)
				lines = UtilityPoint.GetConnectedLines(_utilityConstants.UtilityEntity.Utility, utilityFids);
			else if (getStartingSections)
				lines = UtilityPoint.GetStartingLines(_utilityConstants.UtilityEntity.Utility, utilityFids);
			else if (getEndingSections)
				lines = UtilityPoint.GetEndingLines(_utilityConstants.UtilityEntity.Utility, utilityFids);
			else
				return;

			if (lines.Count == 0)
				return;

			UtilityFeatureClassExtensions.OpenGenericDialog(dialog.Document, lines);

			// Highlighting only happens when the map is connected; the generic dialog opens either
			// way.
			if (dialog.Document.Map.IsConnected(false))
				UtilityFeatureClassExtensions.HighlightFeatures(dialog.Document, lines, true);
		}

		private static bool IsDesktop()
		{
			return ProductInfo.CurrentlyRunning != Product.Web;
		}

		private static void ShowSuccessOrError([NotNull] string errorMessage, [NotNull] string successMessage, [NotNull] ProgressBar<FunctionOnFeatureData> progressBar, [NotNull] ProgressBarEventArgs e)
		{
			FunctionOnFeatureData progressBarData;
			progressBarData = progressBar.Data;

			// Either a recorded per-feature error or an exception from the worker counts as
			// failure, and the success message is then never shown.
			if (progressBarData.errorFids.Count != 0 || e.Exception != null)
			{
				System.Text.StringBuilder sb = new System.Text.StringBuilder(errorMessage);

				if (e.Exception != null)
					sb.AppendLine(e.Exception.Message);

				// Error texts are separated by a newline and a comma; for three errors the message
				// reads "e1\n,e2\n,e3\n" after the header.
				int count = 1;
				foreach (KeyValuePair<long, System.Text.StringBuilder> errorFid in progressBarData.errorFids)
				{
					sb.AppendLine(errorFid.Value.ToString());

					if (count < progressBarData.errorFids.Count)
						sb.Append(",");

					count += 1;
				}

				ShowMessageBox(sb.ToString(), progressBarData.moduleName, MessageBoxIcon.Error, progressBarData.document);
			}
			else
			{
				ShowMessageBox(successMessage, progressBarData.moduleName, MessageBoxIcon.Information, progressBarData.document);
			}
		}

		// Shows the given message with the given title and icon.
		private static void ShowMessageBox(string text, string title, MessageBoxIcon icon, Document document)
		{
			// The desktop uses a Windows Forms box with an icon; the web product has no icon and
			// routes through the application object.
			if (IsDesktop())
				MessageBox.Show(text, title, MessageBoxButtons.OK, icon);
			else
				document.ApplicationObject.MessageBox(text, title);
		}
	}
}
