/*
 * Writes point features and utility features to a GSI file, appending when AppendExistingFile is
 * set, through a converter fixed to 16 characters and 1/10 mm precision. Features are first
 * grouped by field code, with empty codes mapped to a placeholder, and then written group by
 * group, one measurement line per feature. When field codes are exported, a code line follows the
 * first measurement written in each group. Every line takes the next value of one shared line
 * identification counter that wraps from 9999 to 0. Per-feature failures are logged as export
 * errors, while file errors and user cancellation are logged as fatal and return false.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security;
using System.Globalization;
using Autodesk.Map.IM.Exchange.CoordinateFiles;
using Autodesk.Map.IM.Exchange.CoordinateFiles.Common.Gsi;
using Autodesk.Map.IM.Exchange.CoordinateFiles.Properties;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Utilities;

namespace Autodesk.Map.IM.Exchange.CoordinateFiles.Export.Gsi
{

	/// <summary>
	/// Exports features as numeric GSI file.
	/// </summary>
	[CoordinateExporterDescription(
		"ExporterNameGsiExporter",
		"ExporterDescriptionGsiExporter", IsConfigurable = false, SupportsFileExpanding = true, DefaultFileExtension = "gsi")]
	public class GsiExporter : CoordinateExporter
	{
		/// <summary>
		/// Export the given features to the GSI file
		/// </summary>
		/// <param name="features">Features that will be exported to the file</param>
		/// <param name="utilityFeatures">Features that will be exported to the file</param>
		/// <param name="statusForm">Status form that will be updated during export</param>
		/// <param name="log">Error log</param>
		/// <returns>True, if no fatal error occured</returns>
		public override bool Export(IList<KeyValuePair<Feature, string>> features, IList<KeyValuePair<UtilityFeature, string>> utilityFeatures, IStatusDisplay statusForm, out ErrorLog log)
		{
			// ExportFile must be set before Export is called; without it the method throws instead
			// of logging.
			if (null == ExportFile)
			{
				throw new InvalidOperationException();
			}

			int numFeatures = features.Count + utilityFeatures.Count;
			DefaultErrorLog defaultLog = new DefaultErrorLog(numFeatures, this.SettingsOverwiew);
			log = defaultLog;

			try
			{
				// The writer is disposed on return, which flushes all lines written by
				// ExportFeatures.
				using (StreamWriter writer = new StreamWriter(ExportFile.FullName, AppendExistingFile))
				{
					GsiConverter gsiConverter = new GsiConverter(
						GsiFormatDefinition.GsiFormat.SixteenChars,
						GsiFormatDefinition.MeasurementUnit.Meter1_10MMPrecisition);

					return this.ExportFeatures(
						features,
						utilityFeatures, 
						writer,
						statusForm,
						defaultLog,
						gsiConverter,
						ExportFieldCodes);
				}
			}
			catch (System.Exception ex)
			{
				// Only these file-access exceptions become a fatal log entry and a false result;
				// any other exception is rethrown unchanged.
				if (ex is UnauthorizedAccessException || ex is SecurityException || ex is PathTooLongException || ex is ArgumentException ||
					ex is ArgumentNullException || ex is DirectoryNotFoundException || ex is IOException)
				{
					defaultLog.AddFatalError(string.Format(CultureInfo.CurrentCulture, Resources.ErrFileCouldNotBeCreated, ex.Message));
					return false;
				}
				throw;
			}
		}

		/// <summary>
		/// Export the features to a GSI file using the given writer
		/// </summary>
		private bool ExportFeatures(
			IList<KeyValuePair<Feature, string>> features, 
			IList<KeyValuePair<UtilityFeature, string>> utilityFeatures,
			StreamWriter writer, 
			IStatusDisplay statusForm, 
			DefaultErrorLog log,
			GsiConverter gsiConverter, 
			bool exportFieldCodes)
		{
			// Groups features by field code so that all features sharing a code are written
			// together. Plain features are stored with a null attribute part and utility features
			// as geometry/attribute pairs.
			MultiHashMap<string, KeyValuePair<Feature, Feature>, List<KeyValuePair<Feature, Feature>>> commonFeatureMap = 
				new MultiHashMap<string, KeyValuePair<Feature, Feature>, List<KeyValuePair<Feature, Feature>>>(Autodesk.Map.IM.Collections.Generic.ContainerManipulators.ListManipulator<KeyValuePair<Feature, Feature>>.Instance);
			
			int numFeatures = features.Count + utilityFeatures.Count;
			statusForm.Maximum = numFeatures;
			statusForm.Status = String.Format(CultureInfo.CurrentCulture, Resources.ExportStatusForm, statusForm.Value, numFeatures);
			
			foreach (var kv in features)
			{
				string fieldCode = kv.Value;
				// A missing code still groups under the placeholder; the warning is logged only
				// when codes are actually written.
				if (String.IsNullOrEmpty(fieldCode))
				{
					fieldCode = GsiFormatDefinition.UndefinedFieldCodePlaceHolder;

					if (exportFieldCodes)
					{
						log.AddWarning(string.Format(CultureInfo.CurrentCulture, Resources.GsiErrNoFieldCodeAllocated, kv.Key.GetStringForUser(), GsiFormatDefinition.UndefinedFieldCodePlaceHolder));
					}
				}

				commonFeatureMap.PutValue(fieldCode, new KeyValuePair<Feature, Feature>(kv.Key, null));
			}

			foreach (var kv in utilityFeatures)
			{
				string fieldCode = kv.Value;
				if (String.IsNullOrEmpty(fieldCode))
				{
					fieldCode = GsiFormatDefinition.UndefinedFieldCodePlaceHolder;

					if (exportFieldCodes)
					{
						string entryText = string.Empty;

						// The warning names the attribute feature when present, otherwise the
						// geometry feature, otherwise an empty text.
						if (null != kv.Key.AttrFeature)
						{
							entryText = kv.Key.AttrFeature.GetStringForUser();
						}
						else if (null != kv.Key.GeomFeature)
						{
							entryText = kv.Key.GeomFeature.GetStringForUser();
						}

						log.AddWarning(string.Format(CultureInfo.CurrentCulture, Resources.GsiErrNoFieldCodeAllocated, entryText, GsiFormatDefinition.UndefinedFieldCodePlaceHolder));
					}
				}

				commonFeatureMap.PutValue(fieldCode, new KeyValuePair<Feature, Feature>(kv.Key.GeomFeature, kv.Key.AttrFeature));
			}


			// One counter spans all groups, so identifications keep rising across field codes.
			int lineIdentation = 0;
			foreach (string fieldCode in commonFeatureMap.Keys)
			{
				ICollection<KeyValuePair<Feature, Feature>> collection;
				if (commonFeatureMap.TryGetValue(fieldCode, out collection))
				{
					bool firstMeasurement = true;
					foreach (KeyValuePair<Feature, Feature> geomAttrFeatures in collection)
					{
						// allow values from 0 to 9999
						if (lineIdentation > 9999)
						{
							lineIdentation = 0;
						}

						string line;
						string error;
						// A failing feature writes nothing and does not advance the counter.
						if (gsiConverter.TryGetLine(geomAttrFeatures.Key,geomAttrFeatures.Value, lineIdentation, out line, out error))
						{

							// write the calculated line to file
							writer.WriteLine(line);
							lineIdentation++;

							// Only the first successfully written feature of a group gets a code
							// line, which takes the next identification after it.
							if (exportFieldCodes && firstMeasurement)
							{
								if (lineIdentation > 9999)
								{
									lineIdentation = 0;
								}

								// write the corresponding field code
								if (gsiConverter.TryGetFieldCodeLine(fieldCode, lineIdentation, out line, out error))
								{
									// write the calculated line to file
									writer.WriteLine(line);
									lineIdentation++;
								}
								else
								{
									log.AddExportError(error);
								}

								// Cleared even when the code line fails, so a group never gets a
								// second attempt.
								firstMeasurement = false;
							}
						}
						else
						{
							log.AddExportError(error);
						}

						// Progress advances for every feature, successful or not, and cancellation
						// is checked after each one; lines already written stay in the file.
						if (null != statusForm)
						{
							if (statusForm.CancelRequested)
							{
								log.AddFatalError(Resources.GsiErrAbortedByUser);
								return false;
							}

							updateStatusForm(statusForm, numFeatures);
						}
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Increments the progress value and refreshes the status text with the new count.
		/// </summary>
		private void updateStatusForm(IStatusDisplay statusForm, int numFeatures)
		{
			statusForm.Value += 1;
			statusForm.Status = string.Format(CultureInfo.CurrentCulture, Resources.ExportStatusForm, statusForm.Value, numFeatures);
		}

	}
}
