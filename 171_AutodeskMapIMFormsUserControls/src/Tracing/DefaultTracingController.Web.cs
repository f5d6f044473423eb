using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Forms.Interaction;
using Autodesk.Map.IM.Forms.UserControls.Properties;
using Autodesk.Map.IM.Forms.UserControls.Tracing.DefaultControls;
using Autodesk.Map.IM.Forms.UserControls.Tracing.Result;
using Autodesk.Map.IM.Forms.UserControls.Tracing.StopCondition;
using Autodesk.Map.IM.Tracing;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.UserControls.Tracing
{
    /// <summary>
    /// Controller for Trace Utility
    /// </summary>
    public class DefaultTracingControllerWeb : AbstractTracingController
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DefaultTracingControllerWeb"/> class.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <param name="topology">The topology.</param>
        /// <param name="tracingContainer">The tracing container.</param>
        /// <param name="tracingSettingsData">The tracing settings data.</param>
        public DefaultTracingControllerWeb(Document document,
                                           Autodesk.Map.IM.Data.Doc.Topologies.Topology topology,
                                           ITracingContainer tracingContainer,
                                           TracingSettingsData tracingSettingsData)
            : base(document, topology, tracingContainer, tracingSettingsData)
        {
        }

        /// <summary>
        /// Initializes the default controls to be showed in this container.
        /// </summary>
        /// <param name="isThemeSupportable">
        /// <para><b>True</b>: If theme supportable.</para>
        /// <para><b>False</b>: If not theme supportable.</para>
        /// </param>
        protected override void InitDefaultControls(bool isThemeSupportable = false)
        {
            // Remove all controls.
            RemoveAllControls();

            #region TracingTemplateSelection

            // Create the TracingTemplateSelection container.
            TracingTemplateSelectionWeb tracingTemplateSelectionWeb
                = new TracingTemplateSelectionWeb();

            // The template panel is built only when the control reports itself visible. When it is
            // hidden, no TracingTemplateSelectionData is created and no control with this ID is
            // added.
            if (tracingTemplateSelectionWeb.IsTracingControlVisible)
            {
                // Create the TracingTemplateSelection data.
                TracingTemplateSelectionData tracingTemplateSelectionData =
                    new TracingTemplateSelectionData(this);

                // Set the data of TracingTemplateSelection container.
                tracingTemplateSelectionWeb.Data = tracingTemplateSelectionData;
                // Set the ID of TracingTemplateSelection container.
                tracingTemplateSelectionWeb.ID = TRACINGTEMPLATESELECTIONID;
                // Set the dock of TracingTemplateSelection container to Fill.
                tracingTemplateSelectionWeb.Dock = DockStyle.Fill;
                // Enable TracingTemplateSelection container if required.
                tracingTemplateSelectionWeb.Enabled =
                    tracingTemplateSelectionWeb.IsTracingControlEnabled;
                // Add TracingTemplateSelection container to TracingContainer.
                AddControl(tracingTemplateSelectionWeb);
            }
            #endregion TracingTemplateSelection

            #region TracingFeatureSelection

            // Create the TracingFeatureSelection container.
            TracingFeatureSelectionWeb tracingFeatureSelectionWeb
                = new TracingFeatureSelectionWeb();
            // Check if TracingFeatureSelection container must be added.
            if (tracingFeatureSelectionWeb.IsTracingControlVisible)
            {

                // Create the default validator for the data in the container.
                TracingFeatureSelectionDefaultValidator tracingFeatureSelectionDefaultValidator =
                    new TracingFeatureSelectionDefaultValidator((Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology)Topology, TracingContainerData);

                // Create the TracingFeatureSelection data.
                TracingFeatureSelectionData tracingFeatureSelectionData =
                    new TracingFeatureSelectionData(this, tracingFeatureSelectionDefaultValidator, true, true);

                // Create StopCondition data.
                StopConditionData stopConditionData =
                    new Tracing.StopCondition.StopConditionData(this);
                // The stop condition data is not added as a control of its own. It is handed to
                // the feature selection control, so it is only created when that control is
                // visible.
                stopConditionData.DisplayTitle = true;
                tracingFeatureSelectionWeb.StopConditionData = stopConditionData;

                // Set the data of TracingFeatureSelection container.
                tracingFeatureSelectionWeb.Data = tracingFeatureSelectionData;
                // Set the ID of TracingFeatureSelection container.
                tracingFeatureSelectionWeb.ID = TRACINGFEATURESELECTIONID;
                // Set the dock of tracingFeatureSelectionWeb container to Fill.
                tracingFeatureSelectionWeb.Dock = DockStyle.Fill;
                // Enable TracingFeatureSelection container if required.
                tracingFeatureSelectionWeb.Enabled =
                    tracingFeatureSelectionWeb.IsTracingControlEnabled;
                // Add TracingFeatureSelection container to TracingContainer.
                AddControl(tracingFeatureSelectionWeb);
            }

            #endregion TracingFeatureSelection

            #region TracingOptions

            // Create the TracingOptions container.
            TracingOptionsWeb tracingOptionsWeb
                = new TracingOptionsWeb();

            // Check if TracingOptions container must be added.
            if (tracingOptionsWeb.IsTracingControlVisible)
            {
                // Create the TracingOptions data.
                TracingOptionsData tracingOptionsData =
                    new TracingOptionsData(this);

                // Set the data of TracingOptions container.
                tracingOptionsWeb.Data = tracingOptionsData;
                // Set the ID of TracingOptions container.
                tracingOptionsWeb.ID = TRACINGOPTIONSID;
                // Set the dock of TracingOptions container to Fill.
                tracingOptionsWeb.Dock = DockStyle.Fill;
                // Enable TracingOptions container if required.
                tracingOptionsWeb.Enabled =
                    tracingOptionsWeb.IsTracingControlEnabled;
                // Add TracingOptions container to TracingContainer.
                AddControl(tracingOptionsWeb);
            }
            #endregion TracingOptions

        }

        /// <summary>
        /// Shows an error message box.
        /// </summary>
        /// <param name="message">Error message.</param>
        protected override void ShowErrorMessage(string message)
        {
            // Show a message box.
            Document.ApplicationObject.MessageBox(message, Properties.Resources.TRMessageBoxTitle);
        }

        /// <summary>
        /// This method is called when the Trace button is clicked.
        /// </summary>
        /// <returns><c>true</c> if tracing is successful, otherwise <c>false</c>.</returns>
        public override bool Trace()
        {
            // Both branches run the same trace. The progress bar branch does its work in the
            // task's Execute handler, and its Canceled handler stops the tracer. In that branch a
            // handled trace error does not change the return value, which is true once Run has
            // been called.
            if (TracingWithProgressBar)
            {
                ProgressBarTask progressBar = new ProgressBarTask();
                // Cancelling stops the tracer and clears the map highlight, so no highlight from
                // the cancelled run is left on the map.
                progressBar.Canceled += (sender3, e3) =>
                {
                    TopologyTracer.StopTracing();
                    this.Document.Map.UnhighlightFeatures();
                };
                progressBar.Execute += (a, b) =>
                {
                    // Max of 3 matches the values reported below: 1 after the trace, 2 after
                    // highlighting and the result dialog, 3 in the finally block.
                    progressBar.Max = 3;  // Steps: 1. trace, 2. highlight, 3. result feature explorer
                    progressBar.Status = Properties.Resources.TRStatusFormTextExecutingTrace;
                    try
                    {
                        progressBar.Value = 0;
                        IList<Feature> traceResultFeatures;
                        TracingResult result;
                        // Both results are stored before HighlightOrResultDialog runs, because
                        // HighlightFeatures reads TracingResultFeatures to decide whether to
                        // highlight.
                        TopologyTracer.Trace(this, out traceResultFeatures, out result);
                        TracingResultFeatures = traceResultFeatures;
                        OriginalTracingResult = result;
                        progressBar.Value = 1;
                        HighlightOrResultDialog();
                        progressBar.Value = 2;
                    }
                    catch (System.Exception ex)
                    {
                        // An error is rethrown only when ShowTracingErrorMessage returns false,
                        // and "throw;" keeps its original stack trace. Otherwise the error has
                        // been reported, and the highlight is cleared.
                        if (!TopologyTracer.ShowTracingErrorMessage(ex))
                        {
                            throw;
                        }
                        this.Document.Map.UnhighlightFeatures();
                    }
                    finally
                    {
                        // This runs on success, on a handled error and on a rethrow alike, so the
                        // bar always ends at 3 and Done is always called.
                        progressBar.Value = 3;
                        progressBar.Done();
                    }
                };
                progressBar.Run();
            }
            else
            {
                try
                {
                    IList<Feature> traceResultFeatures;
                    TracingResult result;
                    TopologyTracer.Trace(this, out traceResultFeatures, out result);
                    TracingResultFeatures = traceResultFeatures;
                    OriginalTracingResult = result;
                    HighlightOrResultDialog();
                }
                catch (System.Exception ex)
                {
                    if (!TopologyTracer.ShowTracingErrorMessage(ex))
                    {
                        throw;
                    }
                    this.Document.Map.UnhighlightFeatures();
                    // A reported error gives false. Errors the tracer does not report propagate to
                    // the caller.
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Action is a set of flags, so one template can ask for both map highlighting and the
        /// feature explorer. Neither happens when both flags are clear.
        /// </summary>
        private void HighlightOrResultDialog()
        {
            if ((TracingContainerData.SelectedNetworkSearchTemplate.Action & (TracingAction.HighlightInMap | TracingAction.DisplayResultInFeatureExplorer)) != 0)
            {
                // Highlight the result features.
                if ((TracingContainerData.SelectedNetworkSearchTemplate.Action & TracingAction.HighlightInMap) != 0)
                {
                    HighlightFeatures();
                }
                // Show the result features in feature explorer.
                if ((TracingContainerData.SelectedNetworkSearchTemplate.Action & TracingAction.DisplayResultInFeatureExplorer) != 0)
                {
                    // The template flag alone does not open the result window;
                    // IsResultDisplayedInFeatureExplorer must also be true.
                    if (IsResultDisplayedInFeatureExplorer)
                    {
                        ShowResultFeatures();
                    }
                }
            }
        }

        /// <summary>
        /// Shows the result in TracingResult dialog.
        /// </summary>
        private void ShowResultFeatures()
        {
            // Show the result features in feature explorer.
            TracingResultWeb tracingResult = new TracingResultWeb(Document, TopologyTracer.ResultFeaturesGeometry, TopologyTracer.ResultFeaturesAttribute);
            // The window is filled from the tracer's result geometry and attributes, not from
            // TracingResultFeatures.
            tracingResult.Show();
        }

        /// <summary>
        /// Highlight all result features.
        /// </summary>
        private void HighlightFeatures()
        {
            // A null or empty result skips highlighting, so an empty trace leaves the map
            // highlight as it was.
            if (TracingResultFeatures != null && TracingResultFeatures.Count > 0)
            {
                TopologyTracer.HighlightFeatures();
            }
        }
    }
}
