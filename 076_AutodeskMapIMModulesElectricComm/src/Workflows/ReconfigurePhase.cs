/*
 * Reassigns electrical phases through a circuit, starting at one feature and following the logical
 * trace downstream. PreWorkflow picks the start feature and an optional new start phase, or
 * finishes at once when StartFeature is already set. ExecuteWorkflow traces unless TracingResult
 * was supplied, applies the new start phase, then walks the trace one parent/child link at a time
 * through a shared enumerator. Each incompatible child stops the walk and opens a phase dialog
 * whose Closed handler applies the choice and resumes, while StartManipulateData polls
 * manipulateDataSucceeded until the walk ends or is canceled. previousPhaseDict remembers replaced
 * phases so children that matched their parent's old phase follow it without a prompt.
 */
using System;
using static Autodesk.Map.IM.Forms.Extensions;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using log4net;

using Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.FeatureRules;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.LogicalTopology;
using Autodesk.Map.IM.LogicalTopology.FeatureRules;
using Autodesk.Map.IM.LogicalTopology.OnlineMode;
using Autodesk.Map.IM.Map;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.Tracing;
using Autodesk.Map.IM.Utilities;
using Autodesk.Map.IM.Workflows;
using Autodesk.Map.IM.Workflows.Forms;

namespace Autodesk.Map.IM.Modules.Electric.Common.Workflows
{
    public class ReconfigurePhase : AdvancedMaintenanceWorkflow
    {
        /// <summary>
        /// Start phase chosen in the start dialog; null keeps the start feature's current phase,
        /// and ExecuteWorkflow requires either this or an existing phase.
        /// </summary>
        Phase? newStartPhase;
        /// <summary>
        /// Phase each changed feature had before this workflow changed it, keyed by FID;
        /// Dictionary.Add throws if the same FID is recorded twice.
        /// </summary>
        readonly Dictionary<Int64, Phase?> previousPhaseDict = new Dictionary<Int64, Phase?>();

        IElectricFeature startFeature;
        /// <summary>
        /// Only features that belong to a circuit are accepted, because the walk and the final
        /// circuit update both go through StartFeature.Circuit.
        /// </summary>
        public IElectricFeature StartFeature
        {
            get { return startFeature; }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("value");

                if (value.Circuit == null)
                    throw new ArgumentException(Properties.Resources.ExceptionTextStartFeatureHasToBeInCircuit, "value");

                startFeature = value;
            }
        }

        LogicalTracingResult tracingResult;

        /// <summary>
        /// When assigned before ExecuteWorkflow runs, tracing is skipped and this result is walked
        /// directly.
        /// </summary>
        public LogicalTracingResult TracingResult
        {
            get
            {
                return tracingResult;
            }

            set
            {
                if (value == null)
                    throw new ArgumentNullException("value");

                tracingResult = value;
            }
        }

        #region Trace output for faster processing after first move
        IEnumerator<LogicalTracingResultFeature> traceResultEnumerator;

        /// <summary>
        /// Created lazily and never reset, so each call to GetNextFeatureWithIncompatiblePhase
        /// resumes after the feature the previous call stopped on, and
        /// SelectCompatiblePhaseContainer_Closed reads Current to find that same feature.
        /// </summary>
        IEnumerator<LogicalTracingResultFeature> TraceResultEnumerator
        {
            get
            {
                if (traceResultEnumerator == null)
                    traceResultEnumerator = TracingResult.ResultFeatures.TracingFeatures.GetEnumerator();
                return traceResultEnumerator;
            }
        }
        #endregion // Trace output for faster processing after first move

        /// <summary>
        /// Null while the walk is still running; true or false ends the polling loop in
        /// StartManipulateData.
        /// </summary>
        Boolean? manipulateDataSucceeded;
        string errorMessageDuringWorkflow;
        FeatureUpdateCache featureUpdateCache;

        /// <summary>
        /// Drawing-editor interaction started while a phase dialog is open; disposed in the
        /// dialog's Closed handler, HandleException and Dispose.
        /// </summary>
        IDisposable interaction;
        /// <summary>
        /// Kept in a field so progress steps and cancel checks continue across the separate walk
        /// calls made from dialog handlers.
        /// </summary>
        IStatusDisplay processIncompatibleFeaturesStatusDisplay;

        /// <summary>
        /// Win32 lookup; with a null parent and class it searches top-level windows by title alone.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "FindWindowEx", SetLastError = true)]
        static extern IntPtr FindWindowEx(IntPtr hwndParent, IntPtr hwndChildAfter, string lpszClass, string lpszWindow);

        public ReconfigurePhase(WorkflowSupport workflowSupport)
            : base(workflowSupport)
        {
        }

        public override string Name { get { return Autodesk.Map.IM.Modules.Electric.Common.Properties.Resources.WorkflowCaptionReconfigurePhase; } }

        public override Boolean AllowCancel { get { return true; } }

        /// <summary>
        /// ExecuteWorkflow shows flyin containers and pumps window messages, so it runs on the GUI
        /// thread.
        /// </summary>
        public override Boolean ExecuteInGuiThread { get { return true; } }

        public override Boolean ShowProgressBarOverWorkflowControl { get { return true; } }


        /// <summary>
        /// Fetches or creates the search template up front. With a preset StartFeature the step
        /// succeeds immediately and newStartPhase stays null; otherwise success or failure is
        /// reported later by SelectStartFeature_Closed.
        /// </summary>
        public override void PreWorkflow()
        {
            CommonTopologySearchTemplatesFactory.GetOrCreateTemplate(CommonSearchTemplateType.ReconfigurePhase, Document.Connection);

            if (StartFeature == null)
            {
                IWorkflowContainer selectStartFeatureContainer = CreateSelectStartFeatureContainer();

                WorkflowSupport.WorkflowExplorerFlyIn.ShowWorkflowContainer(selectStartFeatureContainer);
            }
            else
            {
                OnPreWorkflowFinished(WorkflowResult.Succeeded);
            }
        }

        /// <summary>
        /// The feature chooser is limited to the topology's base classes and the combo box lists
        /// the default phases; the data keys "SelectFeatureData" and "SelectPhaseData" are read
        /// back by SelectStartFeature_Closed.
        /// </summary>
        IWorkflowContainer CreateSelectStartFeatureContainer()
        {
            IWorkflowContainer container = WorkflowContainerFactory.Create(WorkflowSupport, ContainerButtons.OkCancel, Properties.Resources.ModuleName, false);

            IList<FeatureClass> baseClasses = ElectricTopology.BaseClasses;

            // ChooseFeatureData takes an array, so the list is copied into one.
            var baseClassesArr = new FeatureClass[baseClasses.Count];

            baseClasses.CopyTo(baseClassesArr, 0);

            ChooseFeatureData stratFeatureData = new ChooseFeatureData(WorkflowSupport, "SelectFeatureData", false, true, baseClassesArr);

            stratFeatureData.Title = Properties.Resources.ReconfigurePhaseSelectStartFeature;

            // SelectStartFeature_FeatureSelected assigns ChosenFeatures and LabelText; this flag
            // makes any DataChanged raised during that call return at once instead of re-entering.
            bool alreadyWithinFeatureSelectedMethod = false;

            stratFeatureData.DataChanged += delegate(WorkflowData data, EventArgs e)
            {
                if (alreadyWithinFeatureSelectedMethod) return;

                alreadyWithinFeatureSelectedMethod = true;

                try
                {
                    SelectStartFeature_FeatureSelected(data);
                }
                finally
                {
                    alreadyWithinFeatureSelectedMethod = false;
                }
            };

            IWorkflowUserControl p1Select = WorkflowUserControlFactory.Create(stratFeatureData);

            container.AddUserControl(p1Select);

            ComboBoxData comboBoxData = new ComboBoxData(WorkflowSupport, "SelectPhaseData",
                                                         Properties.Resources.SelectStartPhaseForReconfigurePhaseWorkflow,
                                                         "EL MAINTENANCE Workflows", "Reconfigure Phase: Start Phase");

            var phaseItems = new List<ComboBoxData.DataItem>();

            // Each item shows the phase's domain text and carries the Phase value as its tag.
            foreach (Phase phase in PhaseOperations.DefaultPhaseValues)
            {
                String itemText = PhaseOperations.GetDomainValueString(phase, Document.Connection);

                phaseItems.Add(new ComboBoxData.DataItem(itemText, phase));
            }

            comboBoxData.AvailableItems = phaseItems.ToArray();

            IWorkflowUserControl p2Select = WorkflowUserControlFactory.Create(comboBoxData);

            container.AddUserControl(p2Select);


            // Closing the container, by OK or Cancel, is what ends PreWorkflow.
            container.Closed += new EventHandler(SelectStartFeature_Closed);

            return container;
        }

        /// <summary>
        /// Acts only when exactly one feature is chosen. A feature that is not an electric feature,
        /// or is outside a circuit, has the selection cleared and a message shown; otherwise the
        /// label shows the feature class caption and the current phase, or the no-phase text.
        /// </summary>
        void SelectStartFeature_FeatureSelected(WorkflowData data)
        {
            WorkflowSupport.WorkflowExplorerFlyIn.Refresh();

            ChooseFeatureData chooseFeatureData = (ChooseFeatureData)data;

            FeatureList featureList = chooseFeatureData.ChosenFeatures;
            if (featureList.Count != 1)
                return;

            Feature selectedFeature = featureList[0];

            var electricFeature = FeatureItemFetcher.GetFeatureItem<ElectricFeature>(selectedFeature);

            if (electricFeature == null)
            {
                chooseFeatureData.ChosenFeatures = new FeatureList();

                WorkflowSupport.ShowMessageBox(Autodesk.Map.IM.Modules.Electric.Common.Properties.Resources.ErrorMessageSelectedFeatureIsNotAValidDevice, MessageBoxIcon.Information);

                return;
            }

            if (electricFeature.Circuit == null)
            {
                chooseFeatureData.ChosenFeatures = new FeatureList();

                WorkflowSupport.ShowMessageBox(Autodesk.Map.IM.Modules.Electric.Common.Properties.Resources.SelectedFeatureNotInCircuitForPhaseReconfiguration,
                                               System.Windows.Forms.MessageBoxIcon.Information,
                                               electricFeature.FeatureClass.Caption, electricFeature.FID);

                return;
            }

            string phaseText;

            if (electricFeature.Phase != null)
                phaseText = PhaseOperations.GetDomainValueString(electricFeature.Phase.Value, Document.Connection);
            else
                phaseText = Properties.Resources.NoPhase;

            // The literal "{0}" is passed as the first argument, so the formatted label still
            // contains a {0} placeholder.
            chooseFeatureData.LabelText = String.Format(CultureInfo.CurrentCulture,
                                                        Properties.Resources.ElectricFeatureSelectorWithPhaseLabelText,
                                                        "{0}", electricFeature.FeatureClass.Caption, phaseText);
        }

        /// <summary>
        /// Cancel fails PreWorkflow. On OK the first chosen feature goes through the StartFeature
        /// setter, which throws for null or circuit-less features, and the selected tag becomes the
        /// new start phase.
        /// </summary>
        void SelectStartFeature_Closed(object sender, EventArgs e)
        {
            IWorkflowContainer container = (IWorkflowContainer)sender;

            if (container.DialogResult != System.Windows.Forms.DialogResult.OK)
            {
                OnPreWorkflowFinished(WorkflowResult.Failed);
                return;
            }

            ChooseFeatureData stratFeatureData = (ChooseFeatureData)container.DataList["SelectFeatureData"];
            ComboBoxData phaseSelection = (ComboBoxData)container.DataList["SelectPhaseData"];

            Feature origStartFeature = stratFeatureData.ChosenFeatures[0];
            StartFeature = FeatureItemFetcher.GetFeatureItem<ElectricFeature>(origStartFeature);

            newStartPhase = (Phase)phaseSelection.SelectedItem.Tag;

            OnPreWorkflowFinished(WorkflowResult.Succeeded);
        }

        /// <summary>
        /// Needs a start feature and either its existing phase or a new one. The update cache is
        /// stored because every phase change is made on cached copies.
        /// </summary>
        public override void ExecuteWorkflow(FeatureUpdateCache theFeatureUpdateCache, IStatusDisplay statusDisplay)
        {
            if (StartFeature == null)
                throw new InvalidOperationException(Properties.Resources.ExceptionTextStartFeatureNotAssignedWhenStartingWorkflow);

            if (StartFeature.Phase == null && newStartPhase == null)
                throw new InvalidOperationException(Properties.Resources.ExceptionTextStartFeatureHasToHavePhaseAssignedOrNewPhaseIsSet);

            this.featureUpdateCache = theFeatureUpdateCache;

            // Suspends topology updating before any phase is written.
            SuspendTopologyUpdater();

            // A supplied trace goes straight to the walk; otherwise StartTracing traces first and
            // then starts the walk itself.
            if (TracingResult != null)
            {
                StartManipulateData(statusDisplay);
            }
            else
            {
                WorkflowSupport.WorkflowExplorerFlyIn.ShowMessage(Properties.Resources.WaitWhileWorkflowRuns);

                StartTracing(statusDisplay);
            }
        }

        /// <summary>
        /// Traces from the start feature with loop detection and stop features included, parsed
        /// depth-first; the walk consumes the resulting feature order as it is.
        /// </summary>
        void StartTracing(IStatusDisplay statusDisplay)
        {
            NetworkSearchTemplate tmplt = CommonTopologySearchTemplatesFactory.GetOrCreateTemplate(CommonSearchTemplateType.ReconfigurePhase, Document.Connection);

            LogicalTracing tracing = new LogicalTracing(WorkflowSupport.Application, StartFeature.Feature, ElectricTopology, tmplt, Document.Connection);

            tracing.DetectLoops = true;

            tracing.IncludeStopFeatures = true;

            tracing.ResultParseMethod = LogicalTracing.TreeParseMethod.DeepSearch;

            // Two equally weighted subtasks share the progress display: the trace, then the walk.
            var statusDisplaySeq = new StatusDisplaySequence(statusDisplay, new Double[] { 1, 1 });

            try
            {
                statusDisplaySeq.NextTask();

                if (tracing.Trace(statusDisplaySeq) == false)
                {
                    OnWorkflowFinished(WorkflowResult.Failed);
                    return;
                }
            }
            catch (System.Exception ex)
            {
                // Exceptions the handler does not accept are rethrown; accepted ones end the
                // workflow as failed.
                if (!ex.HandleException(Document, Properties.Resources.ModuleName, tracing.CustomExceptionHandler))
                    throw;
                else
                    OnWorkflowFinished(WorkflowResult.Failed);

                return;
            }

            this.TracingResult = tracing.TracingResult;

            // The new start phase is written to the cached copy and the old one is recorded.
            // Example: start had phase P and the user picked Q; the dictionary gets start→P, so a
            // child still on P that is not compatible with Q is moved to Q without a prompt.
            if (newStartPhase != null)
            {
                IElectricFeature startFeatureFromCache;

                if (StartFeature.IsUtilityWrapper)
                {
                    Autodesk.Map.IM.Utilities.UtilityFeature startFeature = StartFeature.UtilityFeature;

                    featureUpdateCache.GetCachedItem(ref startFeature);

                    startFeatureFromCache = ElectricFeature.Get(startFeature);
                }
                else
                {
                    Feature startFeature = StartFeature.Feature;

                    featureUpdateCache.GetCachedItem(ref startFeature);

                    startFeatureFromCache = ElectricFeature.Get(startFeature);
                }

                // A missing phase counts as different, so a start feature without a phase always
                // gets the new one.
                if (startFeatureFromCache.Phase == null || startFeatureFromCache.Phase.Value != newStartPhase.Value)
                {
                    this.previousPhaseDict.Add(startFeatureFromCache.FID, startFeatureFromCache.Phase);

                    startFeatureFromCache.Phase = newStartPhase.Value;
                }
            }

            statusDisplaySeq.NextTask();

            StartManipulateData(statusDisplaySeq);
        }

        /// <summary>
        /// Sets the status text, sets the maximum to the trace count and starts the walk. The walk
        /// returns as soon as a dialog opens, so the loop below waits in 100 ms steps; dialog
        /// handlers run through DoEvents and continue the walk until manipulateDataSucceeded is
        /// set, or a cancel request sets it to false.
        /// </summary>
        void StartManipulateData(IStatusDisplay statusDisplay)
        {
            processIncompatibleFeaturesStatusDisplay = statusDisplay;
            processIncompatibleFeaturesStatusDisplay.Status = Properties.Resources.SearchingForFeaturesWithIncompatiblePhase;
            processIncompatibleFeaturesStatusDisplay.Maximum = TracingResult.Count;

            ProcessIncompatibleFeature();

            // check here for status display afterwards, if user canceled execute cancel
            while (manipulateDataSucceeded == null)
            {
                Thread.Sleep(100);

                if (statusDisplay.IsCancelRequested())
                {
                    manipulateDataSucceeded = false;
                }
                else if (ProductInfo.CurrentlyRunning != Product.MilSoft)
                {
                    // process pending window messages (from the popup gui)
                    System.Windows.Forms.Application.DoEvents();
                }
            }

            // Cancel is checked again here because a cancel inside the walk ends it without an
            // error message, which sets the flag to true.
            if (!statusDisplay.IsCancelRequested() && manipulateDataSucceeded.Value)
            {
                Feature circuitFeature = StartFeature.Circuit.Feature;

                featureUpdateCache.GetCachedItem(ref circuitFeature);

                Circuit startCircuit = new Circuit(circuitFeature);

                // A circuit already marked configured is left alone. Otherwise it becomes
                // configured only when the start feature is the circuit's feeder device; if it is
                // not the feeder, null becomes false and false stays false.
                if (startCircuit.IsPhaseConfigured == null || startCircuit.IsPhaseConfigured.Value == false)
                {
                    IDevice feeder = startCircuit.GetFeederDevice();

                    if (feeder != null && StartFeature.FID == feeder.FID)
                    {
                        startCircuit.IsPhaseConfigured = true;
                    }
                    else if (startCircuit.IsPhaseConfigured == null)
                    {
                        startCircuit.IsPhaseConfigured = false;
                    }
                }

                OnWorkflowFinished(WorkflowResult.Succeeded);
            }
            else
                OnWorkflowFinished(WorkflowResult.Failed);
        }

        /// <summary>
        /// When another incompatible feature exists, highlights it and shows the phase dialog, then
        /// returns; the walk resumes from the dialog's Closed handler. When none is left, the flag
        /// records failure if an error message came back, else success.
        /// </summary>
        void ProcessIncompatibleFeature()
        {
            IElectricFeature incompatibleFeature;
            Phase[] compatiblePhases;
            string errorMessage;

            if (GetNextFeatureWithIncompatiblePhase(out incompatibleFeature, out compatiblePhases, out errorMessage))
            {
                Document.Map.HighlightFeatures(new FeatureList(incompatibleFeature.Feature), Autodesk.Map.IM.Map.MapLogic.HighlightModes.Highlight, true);

                IWorkflowContainer selectCompatiblePhaseContainer = BuildSelectCompatiblePhaseContainer(incompatibleFeature, compatiblePhases);

                selectCompatiblePhaseContainer.Closed += new EventHandler(SelectCompatiblePhaseContainer_Closed);

                // A throwaway StatusForm is created only to read its window title, with the
                // product name as fallback. If a top-level window with that title exists, document
                // activation is disabled and a drawing-editor interaction is started on that
                // window's control while the dialog is open.
                if (ProductInfo.CurrentlyRunning != Product.MilSoft)
                {
                    string windowTitle;

                    using(StatusForm<Object> sampleForm = new StatusForm<Object>(delegate{}))
                    {
                        windowTitle = sampleForm.Text;
                    }

                    if (String.IsNullOrEmpty(windowTitle))
                        windowTitle = ProductInfo.CurrentProductName;

                    IntPtr hWnd = FindWindowEx(IntPtr.Zero, IntPtr.Zero, null, windowTitle);

                    if (hWnd != IntPtr.Zero)
                    {
                        Application.MapInterface.EnableDocumentActivation(false);

                        interaction = Application.MapInterface.StartDrawingEditorInteraction(Control.FromHandle(hWnd));
                    }
                }

                WorkflowSupport.WorkflowExplorerFlyIn.ShowWorkflowContainer(selectCompatiblePhaseContainer);
            }
            else
            {
                if (!String.IsNullOrEmpty(errorMessage))
                {
                    this.errorMessageDuringWorkflow = errorMessage;

                    this.manipulateDataSucceeded = false;
                }
                else
                    this.manipulateDataSucceeded = true;
            }
        }

        /// <summary>
        /// Uses the current topology transaction from the LogicalTopologyRules plug-in when one
        /// exists, else creates its own. Returns true with the next downstream feature whose phase
        /// must be chosen and the phases compatible with its parent; returns false when the trace
        /// is exhausted, canceled or has an undefined flow, with errorMessage set only in the last
        /// case.
        /// </summary>
        Boolean GetNextFeatureWithIncompatiblePhase(out IElectricFeature incompatibleFeature, out Phase[] compatiblePhases, out string errorMessage)
        {
            errorMessage = null;

            LogicalTopologyRules logicalTopologyRules = FeatureRules.Extensions.GetFeatureRulePlugIn<LogicalTopologyRules>(Document.Connection);

            ITopologyTransactionContainer topologyTransactionContainer = null;

            TopologyTransaction transaction = null;

            Boolean newTransaction = false;

            try
            {
                if (logicalTopologyRules != null)
                {
                    topologyTransactionContainer = logicalTopologyRules.GetCurrentTransactionFor(ElectricTopology);

                    transaction = topologyTransactionContainer.GetOrCreateTransaction();
                }

                if (transaction == null)
                {
                    newTransaction = true;

                    transaction = new TopologyTransaction(Document.Connection, ElectricTopology);
                }

                // Each step advances the shared enumerator and the progress bar. A cancel request
                // breaks out with no error message, which StartManipulateData then reports as
                // failure.
                while (TraceResultEnumerator.MoveNext())
                {
                    processIncompatibleFeaturesStatusDisplay.PerformStep();

                    if (processIncompatibleFeaturesStatusDisplay.IsCancelRequested())
                        break;

                    LogicalTracingResultFeature resultFeature = TraceResultEnumerator.Current;

                    // Features without a parent, such as the trace root, have no upstream link to
                    // check.
                    if (resultFeature.Parent == null)
                        continue;

                    // Looks up the link between parent and child by FID; a link with flow in both
                    // directions means the circuit's direction is undefined, so the walk stops
                    // with a message that names the circuit FID and points to the circuit and flow
                    // workflow.
                    Link link = transaction.SearchLink(resultFeature.Parent.Feature.FID, resultFeature.Feature.FID, false);

                    if (link.Flow == Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology.Flow.Both)
                    {
                        errorMessage = String.Format(CultureInfo.CurrentCulture,
                                                     Properties.Resources.FlowOfCircuitIsntWellDefinedRunOtherWorkflowForCircuit,
                                                     StartFeature.Circuit.FID,
                                                     Properties.Resources.WorkflowCaptionReconfigureCircuitAndFlow);

                        incompatibleFeature = null;
                        compatiblePhases = null;

                        return false;
                    }

                    // The cache returns either a UtilityFeature or a Feature, and the electric
                    // wrapper is built around whichever it is, so changes land on the cached
                    // object.
                    Object cachedObject = featureUpdateCache.GetCachedObject(resultFeature.Feature);

                    // Stop features have any phase removed and are not compared with their parent.
                    if (resultFeature.IsStopFeature)
                    {
                        IElectricFeature stopFeature;

                        if (cachedObject is UtilityFeature)
                            stopFeature = ElectricFeature.Get((UtilityFeature)cachedObject);
                        else
                            stopFeature = ElectricFeature.Get((Feature)cachedObject);

                        if (stopFeature.Phase != null)
                            stopFeature.Phase = null;

                        continue;
                    }

                    cachedObject = featureUpdateCache.GetCachedObject(resultFeature.Parent.Feature);

                    IElectricFeature upstreamFeature;
                    if (cachedObject is UtilityFeature)
                        upstreamFeature = ElectricFeature.Get((UtilityFeature)cachedObject);
                    else
                        upstreamFeature = ElectricFeature.Get((Feature)cachedObject);

                    cachedObject = featureUpdateCache.GetCachedObject(resultFeature.Feature);

                    IElectricFeature downstreamFeature;
                    if (cachedObject is UtilityFeature)
                        downstreamFeature = ElectricFeature.Get((UtilityFeature)cachedObject);
                    else
                        downstreamFeature = ElectricFeature.Get((Feature)cachedObject);

                    // A child that has a phase compatible with its parent's phase needs no change.
                    if (downstreamFeature.Phase != null && PhaseOperations.IsPhaseCompatible(upstreamFeature.Phase.Value, downstreamFeature.Phase.Value))
                        continue;

                    Phase? previousPhase;

                    // If the parent was changed in this run and the child still has the parent's
                    // old phase (two nulls also count as equal), the child follows the parent and
                    // is recorded in turn, so a change spreads down a chain of matching features
                    // without prompts.
                    if (previousPhaseDict.TryGetValue(upstreamFeature.FID, out previousPhase) && downstreamFeature.Phase == previousPhase)
                    {
                        previousPhaseDict.Add(downstreamFeature.FID, downstreamFeature.Phase);

                        downstreamFeature.Phase = upstreamFeature.Phase;

                        continue;
                    }

                    // Every other child, including one without a phase, needs a choice from the
                    // phases compatible with its parent's phase.
                    incompatibleFeature = downstreamFeature;
                    compatiblePhases = PhaseOperations.GetCompatiblePhases(upstreamFeature.Phase.Value);

                    return true;
                }
            }
            finally
            {
                // Only a transaction created here is saved and disposed; the container is disposed
                // either way.
                if (transaction != null && newTransaction)
                {
                    SaveToDatabase(transaction);

                    transaction.Dispose();
                }

                if (topologyTransactionContainer != null)
                    topologyTransactionContainer.Dispose();
            }

            incompatibleFeature = null;
            compatiblePhases = null;

            return false;
        }


        /// <summary>
        /// Saves the topology transaction and waits for its writer. On failure the exception and
        /// its inner exceptions are searched for a database operation error or locked links; such a
        /// failure is logged and shown to the user and then swallowed, while any other exception is
        /// rethrown.
        /// </summary>
        void SaveToDatabase(TopologyTransaction transaction)
        {
            try
            {
                transaction.SaveToDb();

                transaction.Writer.WaitForCompletion();
            }
            catch (System.Exception ex)
            {
                Boolean dbWriteException = false;

                System.Exception currEx = ex;

                do
                {
                    if (IndustryModelException.IsDatabaseOperationException(currEx) || currEx is LinksLockedException)
                    {
                        dbWriteException = true;
                        break;
                    }

                    currEx = currEx.InnerException;
                }
                while (currEx != null);

                if (dbWriteException)
                {
                    // currEx is the matching exception because the loop breaks on it, so its
                    // message is the one reported.
                    String error = String.Format(Properties.Resources.exception_CanNotUpdateTopology,
                                                transaction.Topology.Caption,
                                                currEx.Message);

                    ILog logger = LogManager.GetLogger(typeof(LogicalTopologyRules));
                    logger.Error(error, ex);
                    Document.ApplicationObject.MessageBox(error, Properties.Resources.dlgTitle_Error);
                }
                else
                    throw;
            }
        }





        /// <summary>
        /// Builds the phase dialog for one highlighted feature. A non-selectable prompt item comes
        /// first and is preselected, followed by the compatible phases in the given order; Sorted
        /// is off so the prompt stays on top.
        /// </summary>
        IWorkflowContainer BuildSelectCompatiblePhaseContainer(IElectricFeature electricFeature, Phase[] compatiblePhases)
        {
            IWorkflowContainer container = WorkflowContainerFactory.Create(WorkflowSupport, ContainerButtons.OkCancel, Properties.Resources.ModuleName, false);

            ComboBoxData phaseSelection = new ComboBoxData(WorkflowSupport, "SelectPhaseData",
                                                           String.Format(CultureInfo.CurrentCulture,
                                                                         Properties.Resources.SelectCompatiblePhaseForHighlightedFeature,
                                                                         electricFeature.FeatureClass.Caption, electricFeature.FID), null, null);

            var availableItems = new List<ComboBoxData.DataItem>();
            availableItems.Add(new ComboBoxData.DataItem(Properties.Resources.SelectCompatiblePhaseComboboxText, null) { ValidSelection = false });

            // Create a availableItems for the phase selection
            foreach (Phase phase in compatiblePhases)
            {
                String itemText = phase.GetDomainValueString(Document.Connection);

                availableItems.Add(new ComboBoxData.DataItem(itemText, phase));
            }

            phaseSelection.Sorted = false;
            phaseSelection.AvailableItems = availableItems.ToArray();
            phaseSelection.SelectedItem = availableItems[0];

            IWorkflowUserControl p2Select = WorkflowUserControlFactory.Create(phaseSelection);

            container.AddUserControl(p2Select);

            return container;
        }

        /// <summary>
        /// Ends the map interaction, re-enables document activation and removes the highlight.
        /// Cancel sets the flag to false, which ends the polling loop. On OK the chosen phase is
        /// applied to the enumerator's current feature, which is the one the dialog was built for
        /// because the enumerator has not moved since.
        /// </summary>
        void SelectCompatiblePhaseContainer_Closed(object sender, EventArgs e)
        {
            if (interaction != null)
            {
                interaction.Dispose();
                Application.MapInterface.EnableDocumentActivation(true);
            }

            Document.Map.UnhighlightFeatures();

            IWorkflowContainer container = (IWorkflowContainer)sender;

            if (container.DialogResult != System.Windows.Forms.DialogResult.OK)
            {
                manipulateDataSucceeded = false;

                return;
            }

            WorkflowSupport.WorkflowExplorerFlyIn.ShowMessage(Properties.Resources.WaitWhileWorkflowRuns);

            ComboBoxData phaseSelection = (ComboBoxData)container.DataList["SelectPhaseData"];

            Phase phase = (Phase)phaseSelection.SelectedItem.Tag;

            Object cachedObject = featureUpdateCache.GetCachedObject(TraceResultEnumerator.Current.Feature);

            IElectricFeature electricFeature;
            if (cachedObject is UtilityFeature)
                electricFeature = ElectricFeature.Get((UtilityFeature)cachedObject);
            else
                electricFeature = ElectricFeature.Get((Feature)cachedObject);

            // Only a real change is recorded, so children that share this feature's old phase can
            // follow it later in the walk.
            if (electricFeature.Phase == null || electricFeature.Phase.Value != phase)
            {
                previousPhaseDict.Add(electricFeature.FID, electricFeature.Phase);

                electricFeature.Phase = phase;
            }

            // Continues the walk from the next trace feature.
            ProcessIncompatibleFeature();
        }

        /// <summary>
        /// Only the parent workflow clears highlights and reports results. When loops were found it
        /// shows and highlights them, then returns without the error message and without calling
        /// OnPostWorkflowFinished here; otherwise a successful run gets a completion message. Any
        /// error message collected during the walk is shown as a warning before finishing.
        /// </summary>
        public override void PostWorkflow(WorkflowResult mainWorkflowResult)
        {
            if (IsParentWorkflow)
            {
                Document.Map.UnhighlightFeatures();

                if (LoopFeatureList != null)
                {
                    IWorkflowContainer loopsFeatureExplorerContainer = BuildFeatureExplorerForLoops(Properties.Resources.ErrorTextMaintenanceWorkflowPhaseLoopsFound);

                    loopsFeatureExplorerContainer.Closed += new EventHandler(LoopsFeatureExplorerContainer_Closed);

                    WorkflowSupport.WorkflowExplorerFlyIn.ShowWorkflowContainer(loopsFeatureExplorerContainer);

                    Document.Map.HighlightFeatures(new FeatureList(LoopFeatureList), Autodesk.Map.IM.Map.MapLogic.HighlightModes.Highlight, true);

                    return;
                }
                else if (mainWorkflowResult == WorkflowResult.Succeeded)
                {
                    WorkflowSupport.ShowMessageBox(Properties.Resources.PhaseReconfigurationWorkflowFinished, MessageBoxIcon.Information);
                }
            }

            if (!String.IsNullOrEmpty(errorMessageDuringWorkflow))
                WorkflowSupport.ShowMessageBox(errorMessageDuringWorkflow, MessageBoxIcon.Warning);

            OnPostWorkflowFinished();
        }

        /// <summary>
        /// Ends any open map interaction and restores document activation before the base handling
        /// runs.
        /// </summary>
        public override Boolean HandleException(System.Exception ex)
        {
            if (interaction != null)
            {
                interaction.Dispose();
                Application.MapInterface.EnableDocumentActivation(true);
            }

            return base.HandleException(ex);
        }

        /// <summary>
        /// On disposal only the map interaction is released here, before the base class cleans up.
        /// </summary>
        protected override void Dispose(Boolean disposing)
        {
            if (disposing)
            {
                if (interaction != null)
                {
                    interaction.Dispose();
                }
            }
            base.Dispose(disposing);
        }
    }
}
