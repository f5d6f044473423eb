/*
 * Holds the features a workflow step has selected, and lets the user add to them by picking in the
 * map, by running a logical trace, or from the inserted and updated features of the selected job.
 * Every path ends in AddFeatures, which filters the features to the allowed feature classes, puts
 * them into a hash set, raises FeaturesAdded and then DataChanged. The trace path opens an
 * OK/Cancel container with the shared start/stop and trace option controls. While the user edits
 * them, a change of start feature pushes its topology into the options, and an option change
 * decides whether an end feature is required. On OK the trace runs under a progress bar, and its
 * result is merged in Trace_Finished.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.UserControls.Utils;
using Autodesk.Map.IM.LogicalTopology.Tracing;
using Autodesk.Map.IM.Tracing;
using Autodesk.Map.IM.Workflows.Properties;


namespace Autodesk.Map.IM.Workflows.Forms
{
    /// <summary>
    /// The second attribute argument is null, so only a desktop control type is named; TextBoxData
    /// at the end of the document names both a desktop and a web control.
    /// </summary>
    [WorkflowUserControl(typeof(SelectFeaturesControlDesktop), null)]
    public class SelectFeaturesData : WorkflowData
    {
        /// <summary>
        /// Shared with the trace container in SelectFromTrace; its start, end and stop features
        /// feed ExecuteTrace and ExecuteTraceThread.
        /// </summary>
        private readonly TraceStartStopFeatureData traceStartStopFeatureData;
        /// <summary>
        /// Supplies the trace template, topology, direction and stop-feature option; its Topology
        /// is kept in step with the start feature by TraceStartStopFeatureData_DataChanged.
        /// </summary>
        private readonly TraceOptionsData traceOptionsData;
        /// <summary>
        /// The live selection; this object is only cleared and refilled, never replaced, which is
        /// why SelectedFeatures hands out copies.
        /// </summary>
        private readonly Autodesk.Map.IM.Collections.Generic.HashSet<Feature> selectedFeatures = new Autodesk.Map.IM.Collections.Generic.HashSet<Feature>();
        /// <summary>
        /// An empty set means no restriction: FilterToAllowedFeatureClasses then lets every feature
        /// through.
        /// </summary>
        private Autodesk.Map.IM.Collections.Generic.HashSet<FeatureClass> allowedFeatureClasses = new Autodesk.Map.IM.Collections.Generic.HashSet<FeatureClass>();
        /// <summary>
        /// Written by ExecuteTraceThread on the progress bar's worker and read in Trace_Finished;
        /// null marks a trace that returned false.
        /// </summary>
        private IList<Feature> traceResultFeatures;
        private bool showAddFromJobButton;

        /// <summary>
        /// Both data objects are required; subscribing to their DataChanged events is what keeps
        /// topology and the end-feature requirement coordinated while the trace controls are open.
        /// </summary>
        public SelectFeaturesData(WorkflowSupport workflowSupport, string key, TraceStartStopFeatureData traceStartStopFeatureData, TraceOptionsData traceOptionsData)
            : base(workflowSupport, key, null, null)
        {
            if (traceStartStopFeatureData == null) throw new ArgumentNullException("traceStartStopFeatureData");
            if (traceOptionsData == null) throw new ArgumentNullException("traceOptionsData");

            this.traceStartStopFeatureData = traceStartStopFeatureData;
            this.traceOptionsData = traceOptionsData;
            this.traceStartStopFeatureData.DataChanged += TraceStartStopFeatureData_DataChanged;
            this.traceOptionsData.DataChanged += TraceOptionsData_DataChanged;
        }

        #region Public Properties

        public TraceStartStopFeatureData TraceStartStopFeatureData
        {
            get { return traceStartStopFeatureData; }
        }

        public TraceOptionsData TraceOptionsData
        {
            get { return traceOptionsData; }
        }

        /// <summary>
        /// Only stored here; setting it raises DataChanged even when the value is unchanged.
        /// </summary>
        public bool ShowAddFromJobButton
        {
            get { return showAddFromJobButton; }
            set
            {
                showAddFromJobButton = value;
                OnDataChanged();
            }
        }

        /// <summary>
        /// Setting a new filter also drops already selected features whose class is not allowed,
        /// then raises DataChanged once.
        /// </summary>
        public Autodesk.Map.IM.Collections.Generic.HashSet<FeatureClass> AllowedFeatureClasses
        {
            get { return allowedFeatureClasses; }
            set
            {
                if (value == null) throw new ArgumentNullException("value");

                allowedFeatureClasses = value;

                // The copy into a List is needed because, with an empty filter,
                // FilterToAllowedFeatureClasses returns selectedFeatures itself, and the Clear on
                // the next line would then wipe the features before they are put back.
                ICollection<Feature> filteredSelectedFeatures = new List<Feature>(FilterToAllowedFeatureClasses(selectedFeatures));
                selectedFeatures.Clear();
                foreach (Feature feature in filteredSelectedFeatures) selectedFeatures.Put(feature);

                OnDataChanged();
            }
        }

        /// <summary>
        /// Returns a new list each time, so changing it does not change the selection; use
        /// AddFeatures instead.
        /// </summary>
        public List<Feature> SelectedFeatures
        {
            get { return new List<Feature>(selectedFeatures); }
        }

        #endregion

        /// <summary>
        /// Fires after features have been added.
        /// </summary>
        public event EventHandler<FeaturesAddedEventArgs> FeaturesAdded;
        /// <summary>
        /// Empty collections raise nothing, so subscribers only ever see at least one feature.
        /// </summary>
        private void FireFeatureAdded(ReadOnlyCollection<Feature> featuresAdded)
        {
            if (featuresAdded.Count == 0) return;

            if (FeaturesAdded != null) FeaturesAdded(this, new FeaturesAddedEventArgs(featuresAdded));
        }

        /// <summary>
        /// Carries a read-only view of the features passed in one AddFeatures call, after
        /// filtering.
        /// </summary>
        public class FeaturesAddedEventArgs : EventArgs
        {
            readonly ReadOnlyCollection<Feature> featuresAdded;

            internal FeaturesAddedEventArgs(ReadOnlyCollection<Feature> featuresAdded)
            {
                this.featuresAdded = featuresAdded;
            }

            public ReadOnlyCollection<Feature> FeaturesAdded
            {
                get { return featuresAdded; }
            }
        }

        /// <summary>
        /// The event reports all filtered input features, including ones that were already
        /// selected. Example: allowed classes {A}, input with one feature of class A and one of
        /// class B: only the A feature is put and reported. Input with only class B features:
        /// FeaturesAdded is not raised, but DataChanged still is.
        /// </summary>
        public void AddFeatures(ICollection<Feature> features)
        {
            if (features == null) throw new ArgumentNullException("features");

            // An empty input returns before any event, unlike an input that filtering later
            // empties.
            if (features.Count == 0) return;

            // May return the input collection itself when no filter is set, or a new set
            // otherwise.
            features = FilterToAllowedFeatureClasses(features);

            foreach (Feature feature in features) selectedFeatures.Put(feature);

            List<Feature> added = new List<Feature>(features);
            FireFeatureAdded(added.AsReadOnly());

            OnDataChanged();
        }

        /// <summary>
        /// Returns silently if the map is not connected; otherwise the features are read in the
        /// interaction callback.
        /// </summary>
        internal void SelectInMap()
        {
            if (Document.Map.IsConnected(true) == false) return;

            Document.ApplicationObject.Interaction(SelectInMap_Interaction);
        }

        private void SelectInMap_Interaction(object sender, InteractionEventArgs e)
        {
            // Whatever the map returns as current features is added; a null list adds nothing and
            // raises no event.
            FeatureList features = Document.Map.GetFeatures();
            if (features != null) AddFeatures(features);
        }

        /// <summary>
        /// Clears the start/stop features and the options topology before showing the container, so
        /// a previous trace does not carry over; the topology comes back once a start feature is
        /// chosen, through TraceStartStopFeatureData_DataChanged.
        /// </summary>
        internal void SelectFromTrace()
        {
            if (Document.Map.IsConnected(true) == false) return;

            GeneralWorkflowContainerData data = new GeneralWorkflowContainerData(WorkflowSupport, ContainerButtons.OkCancel);
            IWorkflowContainer container = WorkflowContainerFactory.Create(data);
            container.Closed += TraceContainer_Closed;
            // Added as data without a control, so its DataComplete rules take part in the
            // container's completeness check.
            container.AddWorkflowData(new TraceDataCompleteClass(WorkflowSupport, "TraceDataCompleteClass", this));

            TraceStartStopFeatureData traceStartStopFeatureData = TraceStartStopFeatureData;
            traceStartStopFeatureData.ClearFeatures();
            container.AddUserControl(WorkflowUserControlFactory.Create(traceStartStopFeatureData));

            TraceOptionsData traceOptionsData = TraceOptionsData;
            traceOptionsData.Topology = null;
            container.AddUserControl(WorkflowUserControlFactory.Create(traceOptionsData));

            WorkflowSupport.WorkflowExplorerFlyIn.ShowWorkflowContainer(container, true);
        }

        /// <summary>
        /// Anything other than OK just hides the controls and leaves the selection as it was; OK
        /// starts the trace.
        /// </summary>
        private void TraceContainer_Closed(object sender, EventArgs e)
        {
            IWorkflowContainer container = (IWorkflowContainer)sender;
            if (container.DialogResult != DialogResult.OK)
            {
                WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls(false);
                return;
            }

            ExecuteTrace();
        }

        #region Trace

        /// <summary>
        /// Completeness class that checks the trace after the ok button is pressed. 
        /// </summary>
        private class TraceDataCompleteClass : WorkflowData
        {
            private readonly SelectFeaturesData parent;
            /// <summary>
            /// Remembers the non-point start feature already warned about, so the message box is
            /// shown once per feature and not on each evaluation of DataComplete.
            /// </summary>
            private Feature lastSelectedStartFeature;

            internal TraceDataCompleteClass(WorkflowSupport workflowSupport, string key, SelectFeaturesData parent)
                : base(workflowSupport, key, null, null)
            {
                this.parent = parent;
            }

            /// <summary>
            /// Complete only when template and topology exist, a start feature is present if the
            /// algorithm needs one, and the end count fits the algorithm's range. Example:
            /// MinEndItems 1, MaxEndItems 1 and no end feature gives 0, which is below 1, so the
            /// result is false.
            /// </summary>
            public override bool DataComplete
            {
                get
                {
                    NetworkSearchTemplate template = parent.TraceOptionsData.SelectedTraceTemplate;
                    Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology topology = parent.TraceOptionsData.Topology;

                    if (template == null || topology == null)
                    {
                        lastSelectedStartFeature = null;
                        return false;
                    }

                    TracingAlgorithms algorithms = new LogicalTracingAlgorithms(topology);
                    // The template's stored type is cast to the tracing TraceType to pick the
                    // matching algorithm.
                    TracingAlgorithm templateAlgorithm = algorithms.GetAlgorithm((Autodesk.Map.IM.Tracing.TraceType)template.Type);

                    // Algorithms without start/end edge support accept only point
                    // start features.
                    if (templateAlgorithm.SupportsStartEndEdges == false)
                    {
                        Feature startFeature = parent.TraceStartStopFeatureData.StartFeature;
                        if (startFeature != null && startFeature.FeatureClass.Type != FeatureClassType.Point)
                        {
                            // Features are compared with FeatureIdEqualityComparer, so a non-point
                            // start feature is warned about only on the first evaluation after it
                            // is chosen.
                            if (FeatureIdEqualityComparer.Instance.Equals(lastSelectedStartFeature, startFeature) == false)
                            {
                                WorkflowSupport.Application.MessageBox(Resources.TracingTemplateSupportsOnlyPointsAsStartFeatures, WorkflowSupport.ModuleName);
                                lastSelectedStartFeature = startFeature;
                            }

                            return false;
                        }
                    }
                    // Reset once the start feature passes, so choosing the same non-point feature
                    // again later warns again.
                    lastSelectedStartFeature = null;

                    if (parent.TraceStartStopFeatureData.StartFeature == null && templateAlgorithm.MinStartItems > 0) return false;

                    // At most one end feature exists, so the count is 0 or 1.
                    int numEndItems = parent.TraceStartStopFeatureData.EndFeature == null ? 0 : 1;
                    return numEndItems >= templateAlgorithm.MinEndItems && numEndItems <= templateAlgorithm.MaxEndItems;
                }
            }

            public override void SaveSettings()
            {
                // Do nothing.
            }

            public override void RetrieveSettings()
            {
                // Do nothing.
            }
        }

        /// <summary>
        /// Keeps the options' topology equal to the topology of the current start feature; this is
        /// what refills it after SelectFromTrace set it to null.
        /// </summary>
        private void TraceStartStopFeatureData_DataChanged(WorkflowData data, EventArgs e)
        {
            var startStopFeatureData = (TraceStartStopFeatureData)data;
            traceOptionsData.Topology = startStopFeatureData.TopologyOfStartFeature;
        }

        /// <summary>
        /// Sets EndFeatureRequired when the chosen algorithm needs at least one end item; without a
        /// template or topology, no end feature is required.
        /// </summary>
        private void TraceOptionsData_DataChanged(WorkflowData data, EventArgs e)
        {
            NetworkSearchTemplate selectedTemplate = TraceOptionsData.SelectedTraceTemplate;

            if (selectedTemplate != null && TraceOptionsData.Topology != null)
            {
                var topology = TraceOptionsData.Topology;
                LogicalTracingAlgorithms algorithms = new LogicalTracingAlgorithms(topology);

                TracingAlgorithm algorithm = algorithms.GetAlgorithm((Autodesk.Map.IM.Tracing.TraceType)selectedTemplate.Type);
                TraceStartStopFeatureData.EndFeatureRequired = (algorithm.MinEndItems > 0);
            }
            else
            {
                TraceStartStopFeatureData.EndFeatureRequired = false;
            }
        }

        /// <summary>
        /// Builds a LogicalTracing from the current options and shows it under a progress bar; the
        /// work itself runs in ExecuteTraceThread, and the result is handled in Trace_Finished.
        /// </summary>
        private void ExecuteTrace()
        {
            // Check whether the client level requires the old or the new progress bar.
            ProgressBar<LogicalTracing> progressBar =
                new ProgressBar<LogicalTracing>(ProductInfo.CurrentlyRunning == Product.Desktop, ExecuteTraceThread);
            // Trace_Finished reads traceResultFeatures, which the worker method sets.
            progressBar.Finished += Trace_Finished;
           
            // Stop conditions are added to a clone, not to the template object held in the
            // options.
            var clonedSearchTemplate = traceOptionsData.SelectedTraceTemplate.Clone();
            if(traceStartStopFeatureData.AssembleStopConditionData !=null)
            {
                foreach(var networkSearchCondition in traceStartStopFeatureData.AssembleStopConditionData.StopConditions)
                {
                    clonedSearchTemplate.Conditions.Add(new NetworkSearchTemplateCondition(networkSearchCondition));
                }
            }

            // The delegate polls CancelClicked, which lets the running trace see a cancel request.
            LogicalTracing tracing = new LogicalTracing(traceStartStopFeatureData.TopologyOfStartFeature,
                                                        clonedSearchTemplate, () => progressBar.CancelClicked);
            
            // Options whose controls are disabled are not applied, so LogicalTracing keeps its own
            // values for them.
            if (TraceOptionsData.CheckboxIncludeStopFeatureEnabled)
                tracing.IncludeStopFeatures = traceOptionsData.IncludeStopFeatures;

            if (TraceOptionsData.ComboBoxFlowDirectionEnabled)
                tracing.Direction = (Autodesk.Map.IM.Tracing.Direction)traceOptionsData.TraceDirection;

            // The progress bar hands this object to ExecuteTraceThread as its second argument.
            progressBar.Data = tracing;

            progressBar.ShowProgressBar(Workflows.Properties.Resources.ExecutingTraceProgressBarStatus, true);
        }

        /// <summary>
        /// Two progress steps: the trace itself, then reading the result features. Stop features
        /// are registered by FID as temporary stop items after clearing old entries. When no end
        /// feature is set, endFeatures is null.
        /// </summary>
        private void ExecuteTraceThread(IStatusDisplay statusDisplay, LogicalTracing tracing)
        {
            // Must match the two PerformStep calls below.
            const int numProgressBarSteps = 2;
            statusDisplay.Maximum = numProgressBarSteps;

            tracing.TemporaryStopIdStates.Clear();
            foreach (var stopFeature in traceStartStopFeatureData.GetStopFeatures())
            {
                tracing.TemporaryStopIdStates.Put(stopFeature.FID, TemporaryStopType.IsStopItem);
            }

            Feature[] endFeatures = null;
            if (traceStartStopFeatureData.EndFeature != null)
            {
                endFeatures = new Feature[]
                    {
                        traceStartStopFeatureData.EndFeature
                    };
            }
            

            TracingResult tracingResult;
            // A trace that returns false leaves traceResultFeatures null, which Trace_Finished
            // treats like a cancel.
            if (tracing.Trace(new[] { traceStartStopFeatureData.StartFeature }, endFeatures, out tracingResult))
            {
                statusDisplay.PerformStep();

                statusDisplay.Status = Resources.ReadingFeaturesFromDatabase;
                traceResultFeatures = tracing.ConvertTracingResult(tracingResult);

                statusDisplay.PerformStep();
            }
            else
            {
                traceResultFeatures = null;
            }
        }



        /// <summary>
        /// An exception is passed to HandleException and the controls are hidden. Otherwise a
        /// non-empty result is merged into the selection, while a cancel, a failed trace or an
        /// empty result clears the whole selection.
        /// </summary>
        private void Trace_Finished(object sender, ProgressBarEventArgs e)
        {
            if (e.Exception != null)
            {
                WorkflowSupport.HandleException(e.Exception);
                WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();
                return;
            }

            if (e.Succeeded && traceResultFeatures != null && traceResultFeatures.Count > 0)
            {
                // if trace is succeeded the trace result features are added to the current selected features
                AddFeatures(traceResultFeatures);
            }
            else
            {
                // if user cancelled or trace wasn't succeeded the selected features are cleared
                selectedFeatures.Clear();
                OnDataChanged();
            }
            WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls(false);
        }

        #endregion

        /// <summary>
        /// Only acts when the selected job reports changed features.
        /// </summary>
        internal void AddFeaturesFromJob()
        {
            Job job = Document.Connection.Jobs.Selected;

            if(job.FeaturesChanged)
            {
                List<Feature> modifiedFeatures = GetModifiedFeaturesWithoutTopo(job);
                AddFeatures(modifiedFeatures);
            }
        }

        /// <summary>
        /// Keeps only features whose class is in allowedFeatureClasses, collected in a new hash
        /// set.
        /// </summary>
        private ICollection<Feature> FilterToAllowedFeatureClasses(ICollection<Feature> value)
        {
            // No filter: the same collection object is returned, not a copy.
            if (AllowedFeatureClasses.Count == 0) return value;

            var onlyAllowedValues = new Autodesk.Map.IM.Collections.Generic.HashSet<Feature>(value.Count);

            foreach (Feature feature in value)
            {
                if (allowedFeatureClasses.Contains(feature.FeatureClass)) onlyAllowedValues.Put(feature);
            }

            return onlyAllowedValues;
        }

        /// <summary>
        /// Collects the support feature classes of every area topology, then returns the inserted
        /// and updated features from all job topics whose class is not among them. Deleted features
        /// are ignored.
        /// </summary>
        private List<Feature> GetModifiedFeaturesWithoutTopo(Job job)
        {
            //Topologies
            var topoFeatureClasses = new Autodesk.Map.IM.Collections.Generic.HashSet<FeatureClass>();
            foreach (Topology topology in Document.Connection.Topologies)
            {
                var areaTopology = topology as AreaTopology;
                if(areaTopology != null)
                {
                    foreach (FeatureClass featureClass in topology.SupportFeatureClasses)
                    {
                        topoFeatureClasses.Put(featureClass);
                    }
                }
            }

            var jobConflictFeatures = new List<JobConflictFeature>();
            foreach (JobTopic jobTopic in job.JobTopics)
            {
                jobConflictFeatures.AddRange(jobTopic.GetModifiedFeatures());
            }

            var featuresChanged = new List<Feature>();
            foreach (JobConflictFeature jobConflictFeature in jobConflictFeatures)
            {
                JobOperation jobOp = jobConflictFeature.JobOperation;
                if (jobOp == JobOperation.Inserted || jobOp == JobOperation.Updated)
                {
                    if(!topoFeatureClasses.Contains(jobConflictFeature.FeatureClass))
                    {
                        featuresChanged.Add(jobConflictFeature.Feature);      
                    }
                }
            }

            return featuresChanged;
        }

        /// <summary>
        /// Nothing is persisted; the selection lives only in memory.
        /// </summary>
        public override void RetrieveSettings()
        {
            // Do nothing
        }

        public override void SaveSettings()
        {
            // Do nothing
        }
    }
}
