/*
 * Holds the metadata feature chosen in an export workflow and checks it. The check produces an
 * error text, and that text also decides whether the data is complete. Whether a property name and
 * number are required comes from the exporter of a SelectScopeData. That flag is read when the
 * handler is attached and read again whenever the scope data's Exporter changes.
 */
namespace Autodesk.Map.IM.Modules.WasteWater.Workflows
{
    using System.ComponentModel;

    using Autodesk.Map.IM.Modules.WasteWater.API;
    using Autodesk.Map.IM.Workflows;
    using Autodesk.Map.IM.Workflows.Forms;

    using JetBrains.Annotations;

    using Properties;
    using Workflows;

    /// <summary>
    /// Class <c>ExportMetadataComboxData</c> is used to manage the error text and data settings for the export Metada combox data.
    /// </summary>
    [WorkflowDataControl(typeof(ExportMetadataComboxControlDesktop), null)]
    internal class ExportMetadataComboxData : WorkflowData
    {
        private MetadataFeature selectedFeature;
        internal ExportMetadataComboxData([NotNull] WorkflowSupport workflowSupport, [NotNull] string key) 
            : base(workflowSupport, key)
        {
        }

        public MetadataFeature SelectedMetadata
        {
            get
            {
                return selectedFeature;
            }
            set
            {
                selectedFeature = value;
                // Raising the change lets the workflow re-read ErrorText and DataComplete for the
                // new selection.
                OnDataChanged();
            }
        }

        private bool CheckPropertyNameNumber { get; set; }
        public string ErrorText
        {
            get
            {
                if (selectedFeature == null)
                {
                    // With no selection this error is returned whatever the exporter requires.
                    return Resources.ExportWorkflowMetadataErrorText;
                }

                // A null or empty name or number fails only when the exporter demands both. For
                // example, name "A" with an empty number passes unless the flag is true.
                if (CheckPropertyNameNumber
                    && (string.IsNullOrEmpty(selectedFeature.PropertyName)
                    || string.IsNullOrEmpty(selectedFeature.PropertyNumber)))
                {
                    return Resources.PropertyNameNumberEmptyNotAllowed;
                }

                return string.Empty;
            }
        }

        private void SelectedExporterChanged([NotNull] object sender, [NotNull] PropertyChangedEventArgs e)
        {
            SelectScopeData data = sender as SelectScopeData;
            // Other property changes and a null exporter are ignored, so the previous flag stays
            // in effect.
            if (e.PropertyName.Equals(nameof(SelectScopeData.Exporter)) && data != null && data.Exporter != null)
            {
                CheckPropertyNameNumber = data.Exporter.RequiresPropertyNameNumber;
                OnDataChanged();
            }
        }
        internal void AttachExporterChangedHanlder([NotNull] SelectScopeData scopeData)
        {
            scopeData.PropertyChanged += SelectedExporterChanged;
            // Exporter is read directly, so it must already be set on scopeData. The flag is set
            // here without raising OnDataChanged.
            CheckPropertyNameNumber = scopeData.Exporter.RequiresPropertyNameNumber;
        }
        public override void SaveSettings()
        {
        }

        public override void RetrieveSettings()
        {
        }

        public override bool DataComplete
        {
            get
            {
                // The data is complete only when every check in ErrorText passes.
                return string.IsNullOrEmpty(this.ErrorText);
            }
        }
    }
}
