using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Exchange.CoordinateFiles.Export.UI;
using Autodesk.Map.IM.Exchange.CoordinateFiles.Properties;
using Autodesk.Map.IM.Utilities;
using Autodesk.Map.IM.Workflows;
using Autodesk.Map.IM.Workflows.Forms;

namespace Autodesk.Map.IM.Exchange.CoordinateFiles.Export
{
    /// <summary>
    /// The coordinate export that the document plug-in starts: one workflow container with the export
    /// options (<see cref="CoordinateExportData"/>) and the features to export (084's feature
    /// selection). OK either previews the chosen report for the selected features or writes them
    /// through the chosen exporter into a file. No part held this class; it is written from the
    /// plug-in's calls and the export data and exporters it joins.
    /// </summary>
    public class CoordinateExportWorkflow
    {
        /// <summary>Reports offered for the export declare this parameter; it gets the FIDs to report.</summary>
        public const string ReportParameterName = "LIST_FID";

        private const string ExportDataKey = "CoordinateExportData";
        private const string FeatureSelectionKey = "CoordinateExportFeatures";

        /// <summary>Set by the caller before <see cref="Start"/>.</summary>
        public WorkflowSupport WorkflowSupport { get; set; }

        public CoordinateExportData ExportData { get; private set; }

        public FeatureSelectionData FeatureSelectionData { get; private set; }

        /// <summary>Shows the options and the feature selection with the given exporters.</summary>
        public void Start(ICollection<CoordinateExporter> exporters)
        {
            if (WorkflowSupport == null)
            {
                throw new InvalidOperationException("No WorkflowSupport set");
            }

            ExportData = new CoordinateExportData(WorkflowSupport, ExportDataKey, exporters, ReportParameterName);
            FeatureSelectionData = new FeatureSelectionData(WorkflowSupport, FeatureSelectionKey, typeof(CoordinateExportWorkflow).Namespace);

            var container = WorkflowContainerFactory.Create(WorkflowSupport, ContainerButtons.OkCancel, Resources.WorkflowTitleCoordinateExport, false);
            container.AddUserControl(WorkflowUserControlFactory.Create(ExportData));
            container.AddUserControl(WorkflowUserControlFactory.Create(FeatureSelectionData));
            container.Closed += (sender, e) =>
            {
                if (container.DialogResult != DialogResult.OK)
                {
                    return;
                }

                ExportData.SaveSettings();
                Execute();
            };
            WorkflowSupport.WorkflowExplorerFlyIn.ShowWorkflowContainer(container);
        }

        private void Execute()
        {
            var features = (FeatureSelectionData.SelectedFeatures?.Values ?? Enumerable.Empty<ICollection<Feature>>())
                .SelectMany(list => list).ToList();
            var utilityFeatures = (FeatureSelectionData.SelectedUtilityFeatures?.Values ?? Enumerable.Empty<ICollection<UtilityFeature>>())
                .SelectMany(list => list).ToList();
            if (features.Count + utilityFeatures.Count == 0)
            {
                WorkflowSupport.ShowMessageBox(Resources.ExportFeaturesNoFeatureSelected, MessageBoxIcon.Information);
                return;
            }

            if (ExportData.ExportType == ExportType.GenerateReport)
            {
                var fids = features.Select(f => f.FID).Concat(utilityFeatures.Select(f => (f.AttrFeature ?? f.GeomFeature).FID));
                ExportData.SelectedReport.SetParameter(ReportParameterName, string.Join(",", fids.Select(fid => fid.ToString(CultureInfo.InvariantCulture))));
                ExportData.SelectedReport.PreView();
                return;
            }

            var exporter = ExportData.SelectedCoordinateExporter;
            using (var dialog = new SaveFileDialog())
            {
                dialog.DefaultExt = exporter.DefaultFileExtension;
                dialog.Filter = string.IsNullOrEmpty(exporter.DefaultFileExtension)
                    ? string.Empty
                    : string.Format(CultureInfo.InvariantCulture, "{0} (*.{1})|*.{1}", exporter.Name, exporter.DefaultFileExtension);
                dialog.OverwritePrompt = !ExportData.AppendExistingFile;
                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                exporter.ExportFile = new FileInfo(dialog.FileName);
            }

            ErrorLog log;
            bool exported = Export(exporter, features, utilityFeatures, new DummyStatusDisplay(), out log);
            if (!exported)
            {
                WorkflowSupport.ShowMessageBox(Resources.ErrExportFailed + Environment.NewLine + string.Join(Environment.NewLine, log.FatalErrors), MessageBoxIcon.Error);
            }
            else if (log.HasErrors)
            {
                WorkflowSupport.ShowMessageBox(Resources.ErrExportSuccessfulErrors + Environment.NewLine + string.Join(Environment.NewLine, log.ExportErrors), MessageBoxIcon.Warning);
            }
            else
            {
                WorkflowSupport.ShowMessageBox(Resources.ExportFinishedSuccessfully, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Writes the features through the exporter with the append and field-code choices of the
        /// export data; the features carry no field code of their own.
        /// </summary>
        public bool Export(CoordinateExporter exporter, IEnumerable<Feature> features, IEnumerable<UtilityFeature> utilityFeatures, IStatusDisplay status, out ErrorLog log)
        {
            exporter.AppendExistingFile = ExportData.AppendExistingFile;
            exporter.ExportFieldCodes = ExportData.ExportFieldCode;
            return exporter.Export(
                features.Select(f => new KeyValuePair<Feature, string>(f, null)).ToList(),
                utilityFeatures.Select(f => new KeyValuePair<UtilityFeature, string>(f, null)).ToList(),
                status, out log);
        }
    }
}
