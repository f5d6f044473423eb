/*
 * Builds and runs the desktop version of the tracing panel. InitDefaultControls creates the
 * template-selection, feature-selection and options controls, but adds each one only when that
 * control reports itself visible, docked at the top and enabled by its own flag. Trace runs the
 * topology tracer in one of two ways: inside a modal, cancellable status form whose worker returns
 * results through an ObjectContainer, or as a direct call. It then highlights the result features
 * and/or opens a result window, depending on the action flags of the selected search template.
 * Tracing errors go to the tracer's error display and are rethrown when that display does not
 * handle them.
 */
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.UserControls.Properties;
using Autodesk.Map.IM.Forms.UserControls.Tracing.DefaultControls;
using Autodesk.Map.IM.Forms.UserControls.Tracing.Result;
using Autodesk.Map.IM.Tracing;
using ApplicationException = System.ApplicationException;

namespace Autodesk.Map.IM.Forms.UserControls.Tracing
{
  /// <summary>
  /// The default tracing controller with tracing settings
  /// </summary>
  public class DefaultTracingControllerDesktop : AbstractTracingController
  {

    /// <summary>
    /// Initializes a new instance of the <see cref="DefaultTracingControllerDesktop"/> class.
    /// </summary>
    /// <param name="document">The document.</param>
    /// <param name="topology">The topology.</param>
    /// <param name="tracingContainer">The tracing container.</param>
    /// <param name="tracingSettingsData">The tracing settings.</param>
    /// <param name="isThemeSupportable">want to display theme info or not</param>
    /// <rpsModuleId>2.5 Tracing</rpsModuleId>
    public DefaultTracingControllerDesktop(Document document, Topology topology, ITracingContainer tracingContainer, TracingSettingsData tracingSettingsData, bool isThemeSupportable)
      : base(document, topology, tracingContainer, tracingSettingsData, isThemeSupportable)
    {
    }
    /// <summary>
    /// Initializes a new instance of the <see cref="DefaultTracingControllerDesktop"/> class.
    /// </summary>
    /// <param name="document">The document.</param>
    /// <param name="topology">The topology.</param>
    /// <param name="tracingContainer">The tracing container.</param>
    /// <param name="tracingSettingsData">The tracing settings.</param>
    /// <rpsModuleId>2.5 Tracing</rpsModuleId>
    public DefaultTracingControllerDesktop(Document document, Topology topology, ITracingContainer tracingContainer, TracingSettingsData tracingSettingsData)
      : base(document, topology, tracingContainer, tracingSettingsData, false)
    {
    }

    /// <summary>
    /// Initializes the default controls.
    /// </summary>
    /// <param name="isThemeSupportable">Indicates if theme is supportable(default is false)</param>
    protected override void InitDefaultControls(bool isThemeSupportable = false)
    {
      RemoveAllControls();
      TracingTemplateSelectionDesktop tracingTemplateSelectionControl = new TracingTemplateSelectionDesktop(isThemeSupportable);

      // The data object is created only for a control that will be shown, so hidden controls never
      // get data or an ID and are never added.
      if (tracingTemplateSelectionControl.IsTracingControlVisible)
      {
        TracingTemplateSelectionData tracingTemplateSelectionData = new TracingTemplateSelectionData(this);

        tracingTemplateSelectionControl.Data = tracingTemplateSelectionData;
        tracingTemplateSelectionControl.ID = TRACINGTEMPLATESELECTIONID;
        tracingTemplateSelectionControl.Dock = DockStyle.Top;
        tracingTemplateSelectionControl.Enabled = tracingTemplateSelectionControl.IsTracingControlEnabled;

        AddControl(tracingTemplateSelectionControl);
      }

      TracingFeatureSelectionDesktop tracingFeatureSelectionControl = new TracingFeatureSelectionDesktop(isThemeSupportable);

      if (tracingFeatureSelectionControl.IsTracingControlVisible)
      {

        // The cast throws InvalidCastException if Topology is not a LogicalTopology, so this
        // default controller requires a logical topology whenever feature selection is visible.
        TracingFeatureSelectionData tracingFeatureSelectionData =
          new TracingFeatureSelectionData(
            this,
            new TracingFeatureSelectionDefaultValidator((Data.Doc.Topologies.LogicalTopology)Topology, TracingContainerData),
            true, true);

        // The stop-condition data is attached to the feature-selection control and is not added as
        // a control of its own. It is bound to the same controller as the other data objects.
        StopCondition.StopConditionData stopConditionData = new StopCondition.StopConditionData(this) { DisplayTitle = false };

        tracingFeatureSelectionControl.Data = tracingFeatureSelectionData;
        tracingFeatureSelectionControl.StopConditionData = stopConditionData;
        tracingFeatureSelectionControl.ID = TRACINGFEATURESELECTIONID;
        tracingFeatureSelectionControl.Dock = DockStyle.Top;
        tracingFeatureSelectionControl.Enabled = tracingFeatureSelectionControl.IsTracingControlEnabled;

        AddControl(tracingFeatureSelectionControl);
      }

      TracingOptionsDesktop tracingOptionsControl = new TracingOptionsDesktop(isThemeSupportable);

      if (tracingOptionsControl.IsTracingControlVisible)
      {
        TracingOptionsData tracingOptionsData = new TracingOptionsData(this);

        tracingOptionsControl.Data = tracingOptionsData;
        tracingOptionsControl.ID = TRACINGOPTIONSID;
        tracingOptionsControl.Dock = DockStyle.Top;
        tracingOptionsControl.Enabled = tracingOptionsControl.IsTracingControlEnabled;

        AddControl(tracingOptionsControl);
      }
    }
    /// <summary>
    /// Shows the error message.
    /// </summary>
    /// <param name="message">The message.</param>
    protected override void ShowErrorMessage(string message)
    {
      // Shows a warning box with only an OK button, using the shared tracing title from the
      // resources.
      MessageBox.Show(message, Resources.TRMessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
    }
        /// <summary>
        /// Traces this instance.
        /// </summary>
        /// <returns>A boolean determining if the trace was successfully performed</returns>
        public override bool Trace()
    {
      // TracingWithProgressBar chooses the path. The status-form path runs the trace through
      // TracingProcessDesktop_Worker. The other path calls the tracer directly on the current
      // thread.
      if (TracingWithProgressBar)
      {
        ObjectContainer result = new ObjectContainer();
        StatusForm<object> statusForm = StatusForm<object>.CreateContinuousForm(TracingProcessDesktop_Worker);
        // The worker reads these parameters by position, so their order here must stay tracer,
        // controller, result container.
        statusForm.SetParameters(TopologyTracer, this, result);
        statusForm.CancelButtonEnabled = true;
        statusForm.Status = Resources.TRStatusFormTextExecutingTrace;
        // Cancel asks the tracer to stop. Any dialog result other than OK makes Trace return false
        // and leaves the previous result properties unchanged.
        statusForm.CancelClicked += (sender2, e2) => TopologyTracer.StopTracing();


        try
        {
          if (statusForm.ShowDialog() != DialogResult.OK) return false;
          // The worker stores a two-element array of features and tracing result. If that array is
          // missing or has a different length, the result properties keep their earlier values,
          // but Trace still goes on to the action step and returns true.
          object[] param = result.O as object[];
          if (param != null && param.Length == 2)
          {
            TracingResultFeatures = param[0] as IList<Feature>;
            OriginalTracingResult = param[1] as TracingResult;
          }

        }
        catch (System.Exception e)
        {
          // The tracer's error display decides the outcome. If it reports the error as handled,
          // Trace returns false. Otherwise the bare throw rethrows the exception with its original
          // stack.
          if (!TopologyTracer.ShowTracingErrorMessage(e))
            throw;
          return false;
        }
      }
      else
      {
        try
        {
          IList<Feature> features;
          TracingResult result;
          TopologyTracer.Trace(this, out features, out result);
          TracingResultFeatures = features;
          OriginalTracingResult = result;
        }
        catch (System.Exception e)
        {
          bool result = false;
          // The error display is run through the desktop's Invoke, and its answer is captured in
          // the local flag. The rethrow decision reads whatever value the invoked delegate
          // assigned.
          ThreadStart threadStart = new ThreadStart(delegate
          {
            result = TopologyTracer.ShowTracingErrorMessage(e);
          });
          Document.ApplicationObject.Desktop.Invoke(threadStart);
          if (!result)
            throw;
          return false;
        }
      }
      // Action is tested as a bit set against the zero value. For example, with Action equal to
      // Highlight alone, only HighlightFeatures runs. With Highlight and ShowInTree both set, the
      // result window also opens, but only when IsResultDisplayedInFeatureExplorer is true.
      if ((TracingContainerData.SelectedNetworkSearchTemplate.Action & NetworkSearchTemplate.TraceAction.Highlight) != default(NetworkSearchTemplate.TraceAction) ||
          (TracingContainerData.SelectedNetworkSearchTemplate.Action & NetworkSearchTemplate.TraceAction.ShowInTree) != default(NetworkSearchTemplate.TraceAction))
      {
        if ((TracingContainerData.SelectedNetworkSearchTemplate.Action & NetworkSearchTemplate.TraceAction.Highlight) != default(NetworkSearchTemplate.TraceAction))
        {
          HighlightFeatures();
        }
        if ((TracingContainerData.SelectedNetworkSearchTemplate.Action & NetworkSearchTemplate.TraceAction.ShowInTree) != default(NetworkSearchTemplate.TraceAction) && IsResultDisplayedInFeatureExplorer)
        {
          ShowResultFeatures();
        }
      }
      return true;
    }
    /// <summary>
    /// Runs the TracingWorker with the given parameters.
    /// </summary>
    /// <param name="form">StatusForm object to be used.</param>
    /// <param name="parameter">Array containing parameters to be passed to the thread function.</param>
    private void TracingProcessDesktop_Worker(IStatusDisplay form, params object[] parameter)
    {
      // The parameters are unpacked by position with as-casts, so a wrong order yields null
      // references here rather than a cast exception.
      Tracing.TopologyTracer.ITopologyTracer topologyTracer = parameter[0] as Tracing.TopologyTracer.ITopologyTracer;
      AbstractTracingController controller = parameter[1] as AbstractTracingController;
      ObjectContainer result = parameter[2] as ObjectContainer;
      IList<Feature> features;
      TracingResult transactionResult;
      topologyTracer.Trace(controller, out features, out transactionResult);
      // The array order here must match the indexes that Trace reads back, which are features
      // first and the tracing result second.
      object[] param = { features, transactionResult };
      result.O = param;
    }

    private void ShowResultFeatures()
    {
       // The window is built from the tracer's geometry and attribute result collections, not from
       // TracingResultFeatures. It opens modelessly, so Trace returns without waiting for it to
       // close.
       TracingResultDesktop tdf = new TracingResultDesktop(Document,TopologyTracer.ResultFeaturesGeometry, TopologyTracer.ResultFeaturesAttribute);
      tdf.Show();
    }
    private void HighlightFeatures()
    {
      // A null or empty result list skips highlighting. Otherwise the tracer's highlight call is
      // passed to the desktop's Invoke.
      if (TracingResultFeatures == null || TracingResultFeatures.Count <= 0) return;
      ThreadStart threadStart = HighlightFeaturesStart;
      Document.ApplicationObject.Desktop.Invoke(threadStart);
    }

    private void HighlightFeaturesStart()
    {
      TopologyTracer.HighlightFeatures();
    }
  }
}
