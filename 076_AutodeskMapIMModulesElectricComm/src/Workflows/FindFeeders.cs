/*
 * Runs a feeder search on the electric logical topology. The user picks feeder device classes, and
 * each choice becomes a search condition on a fresh copy of the FindFeeders search template. After
 * tracing, the workflow keeps only the leaf devices of the chosen classes that lie past a
 * Forward-flowing link from each start feature. The feeder type data object is the shared state,
 * read both when the template is rebuilt and when results are filtered. Results appear in a
 * separate Close-only feature explorer container, and a nested validator resolves cross-section,
 * duct and electric items to topology features before they are accepted as start or stop features.
 */
#region Using Statements

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.Tracing;
using Autodesk.Map.IM.Modules.Electric.Common.Workflows.Forms;
using Autodesk.Map.IM.Settings;
using Autodesk.Map.IM.Tracing;
using Autodesk.Map.IM.Workflows;
using Autodesk.Map.IM.Workflows.Forms;
using Autodesk.Map.IM.Workflows.Forms.Builder;
using Autodesk.Map.IM.Forms.UserControls.Tracing;
using Autodesk.Map.IM.Forms.UserControls.Tracing.DefaultControls;
using Autodesk.Map.IM.LogicalTopology.Tracing;

#endregion

namespace Autodesk.Map.IM.Modules.Electric.Common.Workflows
{
    /// <summary>
    /// This workflow allows the user to find all feeders form a given feature in the logical electric network.
    /// </summary>
    public class FindFeeders : AdvancedAnalysisWorkflow
    {
        #region Private Constants

        /// <summary>
        /// Holds the feeder class selection. It is assigned only in BuildFeederTypeControl, so
        /// FeederTypeData_DataChanged and AnalyzeTraceResult depend on that control having been
        /// built first.
        /// </summary>
        private Forms.ChooseDeviceFeatureClassData feederTypeData;

        /// <summary>
        /// Copied into TracingContainerData.IncludeStopFeatures each time defaults are set, so
        /// traces in this workflow include stop features.
        /// </summary>
        private const bool includeStopFeatures = true;

        /// <summary>
        /// Key under which the feeder type chooser data is created.
        /// </summary>
        private const string FeederTypeDataKey = "wkFindFeeders";

        /// <summary>
        /// Working copy of the FindFeeders template. It is a clone, so conditions added for the
        /// chosen feeder types go onto this copy and not onto the object returned by the factory.
        /// </summary>
        private NetworkSearchTemplate networkSearchTemplate;

        #endregion
        #region Constructors
        /// <summary>
        /// Initializes a new FindFeeders workflow using the given workflow
        /// support.
        /// </summary>
        /// <param name="workflowSupport">the workflow support to use.</param>
        public FindFeeders( WorkflowSupport workflowSupport )
            : this( workflowSupport, true )
        {
        }
       
        /// <summary>
        /// Hands the base workflow the connection's electrical topology and a tracing settings
        /// object named ElectricExplorer; the one-argument constructor forwards here with
        /// displayResultInFeatureExplorer set to true.
        /// </summary>
        public FindFeeders( WorkflowSupport workflowSupport, bool displayResultInFeatureExplorer )
            : base( workflowSupport, Autodesk.Map.IM.Modules.Electric.Common.ElectricHelper.GetInstance(workflowSupport.Document.Connection).ElectricalTopology, displayResultInFeatureExplorer, false, 
            new Autodesk.Map.IM.Forms.UserControls.Tracing.TracingSettingsData("ElectricExplorer") )
        {
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets the workflow's name.
        /// </summary>
        public override string Name
        {
            get
            {
                return Autodesk.Map.IM.Modules.Electric.Common.Properties.Resources.WorkflowCaptionFindFeeders;
            }
        }

        protected override  NetworkSearchTemplate NetworkSearchTemplate
        {
            get
            {
                // Created lazily on first read. FeederTypeData_DataChanged later replaces the
                // field with a new clone, and reads after that return the new one.
                if (networkSearchTemplate == null)
                {
                    networkSearchTemplate = TopologySearchTemplatesFactory.GetOrCreateTemplate(CommonSearchTemplateType.FindFeeders, this.Document.Connection).Clone();
                }                
                return networkSearchTemplate;
            }
        }

        protected override global::Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology LogicalTopology
        {
            get
            {
                // The base workflow traces on whatever ElectricTopology returns.
                return this.ElectricTopology;
            }
        }
        #endregion


        protected override void RemoveControlsFromTracingContainer()
        {
            base.RemoveControlsFromTracingContainer();
            // After the base removals, the control registered under TRACING_OPTIONS is also taken
            // off the tracing controller.
            AbstractTracingController.RemoveControl("TRACING_OPTIONS");
        }

        protected override void AddControlsToWorkflowContainer()
        {
            // Throws InvalidOperationException when the pre-workflow container does not exist,
            // because the feeder type control has nowhere else to be added.
            if (PreWorkflowContainer == null)
            {
                throw new InvalidOperationException("The WorkflowContainer of the NetworkTraceContainerBuilder cannot be null when adding the feeder type control!");
            }
            // Building the control also assigns feederTypeData and wires its DataChanged handler,
            // so this call must come before any selection change or result filtering.
            PreWorkflowContainer.AddUserControl(BuildFeederTypeControl());
        }


        protected override void SetDefaultValuesToDataObject()
        {
            base.SetDefaultValuesToDataObject();
            TracingContainerData.IncludeStopFeatures = includeStopFeatures;
            // Start and stop selections go through the nested validator. It resolves ducts and
            // cross sections to conductors before accepting them.
            TracingFeatureSelectionData.TracingFeatureSelectionValidator = new FindFeedersStartStopFeatureValidator(this.ElectricTopology, this.FeatureItemFetcher);
        }


        /// <summary>
        /// Filters the finished trace down to feeder devices and shows them. It reads both the
        /// controller's original result tree and its flat result feature list, which must describe
        /// the same features.
        /// </summary>
        protected override void DisplayResultContainer()
        {
            TracingResult tracingResult = this.AbstractTracingController.OriginalTracingResult;
            IList<Feature> originalResultFeatures = this.AbstractTracingController.TracingResultFeatures;
            // Maps each topology FID to its feature item, so tree nodes that carry only a feature
            // or link FIDs can be turned back into electric items. Add throws if two result
            // features map to the same FID.
            Dictionary<long, ElectricFeature> electricFeatures = new Dictionary<long, ElectricFeature>( originalResultFeatures.Count );
            foreach (Feature f in originalResultFeatures)
            {
                ElectricFeature ed = FeatureItemFetcher.GetFeatureItem<ElectricFeature>(f);
                // Features the fetcher cannot return as an ElectricFeature stay out of the map,
                // and any later lookup of their FID throws KeyNotFoundException.
                if (ed != null)
                {
                    electricFeatures.Add( ed.FeatureInTopology.FID, ed );
                }
            }

            TracingResult[] fedBySubStations;
            // A root node with an item is the single start feature itself. A root node without one
            // groups several starts, one child per start, and each child is processed the same
            // way.
            if (tracingResult.Item != null)
            {
                fedBySubStations = new TracingResult[] { tracingResult };
            }
            else
            {
                fedBySubStations = tracingResult.Children;
            }

            List<ElectricFeature> fedDevices = new List<ElectricFeature>();
            foreach (TracingResult subStationResult in fedBySubStations)
            {
                IBaseFeature feature = (IBaseFeature)subStationResult.Item;
                // The start feature must be in the map; otherwise the indexer throws.
                ElectricFeature startFeature = electricFeatures[feature.Fid];
                Feature featureInTopology = startFeature.FeatureInTopology;

                foreach (TracingResult trr in subStationResult.Children)
                {
                    // Only link nodes directly under a start are considered; other children are
                    // skipped.
                    ITracingLink link = trr.Item as ITracingLink;
                    ElectricFeature connectedFeature;
                    // A branch is walked only when the link touches this start and the start's
                    // connection to the other end has Forward flow.
                    if (link != null && IsUpstreamFromStartFeature(link, featureInTopology, electricFeatures, out connectedFeature))
                    {
                        // Appends to the shared fedDevices list, so devices from all starts and
                        // branches end up in one list in trace order.
                        AnalyzeTraceResult(trr, electricFeatures, fedDevices );
                    }
                }
            }

            // Both lists are built from fedDevices in the same order, so index i in each refers to
            // the same device: geometry features first, attribute features second.
            IList<Feature> geomFeatures = GetGeometryFeatures(fedDevices);
            IList<Feature> attributeFeatures = GetAttributeFeatures(fedDevices);

            NetworkTraceContainerBuilder.NetworkTraceResultFeatureExplorerData resultWorkflowData = new NetworkTraceContainerBuilder.NetworkTraceResultFeatureExplorerData(WorkflowSupport, "NetworkTraceFeatureExplorerData", geomFeatures, attributeFeatures);

            IWorkflowContainer resultFeatureExplorerContainer = WorkflowContainerFactory.Create(WorkflowSupport, ContainerButtons.Close, Autodesk.Map.IM.Modules.Electric.Common.Properties.Resources.ModuleName, false);
            // Closing the result container runs the same handler as the post-workflow container.
            resultFeatureExplorerContainer.Closed += new EventHandler(PostWorkflowContainer_Closed);
            resultFeatureExplorerContainer.AddUserControl(WorkflowUserControlFactory.Create(resultWorkflowData));
            WorkflowSupport.WorkflowExplorerFlyIn.ShowWorkflowContainer(resultFeatureExplorerContainer);
        }

        private void FeederTypeData_DataChanged(WorkflowData data, EventArgs e)
        {
            // Without tracing container data nothing is rebuilt, and the previous template stays
            // in place.
            if (TracingContainerData != null)
            {
                // Starts from a fresh clone on every change, so conditions from the previous
                // selection are dropped rather than piling up.
                networkSearchTemplate = TopologySearchTemplatesFactory.GetOrCreateTemplate(CommonSearchTemplateType.FindFeeders, Document.Connection).Clone();

                HashSet<FeatureClass> feederTypes = new HashSet<FeatureClass>(feederTypeData.SelectedFeatureClasses);
                // With nothing selected, the clean template is used with no extra conditions.
                if (feederTypes.Count > 0)
                {
                    Dictionary<string, string> searchValues = new Dictionary<string, string>(feederTypes.Count);
                    //add any additional conditions
                    foreach (FeatureClass fc in feederTypes)
                    {
                        // Each selected class name is paired with the value "1"; the HashSet above
                        // has already removed repeated classes.
                        searchValues.Add(fc.Name, "1");
                    }

                    // The factory is given the chosen classes, an empty first value set and the
                    // name-to-"1" values, and returns the conditions for all of them joined by OR,
                    // per its name.
                    IList<NetworkSearchCondition> tracingConditions = TopologySearchTemplatesFactory.CreateGeneralConditionsWithORStatementForAllFcs((global::Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology)Topology,
                        NetworkSearchTemplate.Name, feederTypes, new Dictionary<string, string>(), searchValues);

                    foreach (NetworkSearchCondition condition in tracingConditions)
                    {
                        // NetworkSearchTemplate returns the field that was just reassigned, so the
                        // conditions go onto the new clone that is then selected below.
                        NetworkSearchTemplate.Conditions.Add(new NetworkSearchTemplateCondition(condition));
                    }
                }
                TracingContainerData.SelectedNetworkSearchTemplate = networkSearchTemplate;
            }
        }

        private IWorkflowUserControl BuildFeederTypeControl()
        {
            // Offers every electrical feature class except those registered as load or conductor
            // device classes.
            IList<FeatureClass> featureClasses
                = new List<FeatureClass>(ElectricHelper.GetElectricalFeatureClasses());
            DeviceClasses deviceClasses =
                Electric.Common.API.DeviceClassAttributesExtension.GetDeviceClassAttributes(Document.Connection);

            ICollection<DeviceClass> loadClasses = deviceClasses[global::Autodesk.Map.IM.Modules.Electric.Common.API.DeviceType.Load];
            foreach (DeviceClass deviceClass in loadClasses)
            {
                // Removing a class that is not in the list leaves the list unchanged.
                featureClasses.Remove(this.Document.Connection.FeatureClasses[deviceClass.FeatureClassId]);
            }
            ICollection<DeviceClass> conductorClasses = deviceClasses[global::Autodesk.Map.IM.Modules.Electric.Common.API.DeviceType.Conductor];
            foreach (DeviceClass conductorClass in conductorClasses)
            {
                featureClasses.Remove(this.Document.Connection.FeatureClasses[conductorClass.FeatureClassId]);
            }
            feederTypeData = new Forms.ChooseDeviceFeatureClassData(WorkflowSupport, FeederTypeDataKey, featureClasses, true, false, true, Autodesk.Map.IM.Modules.Electric.Common.Properties.Resources.FeederTypeTitle, "Autodesk.Map.IM.Modules.Electric.Common", @"Find_Feeder_Type");
            // Each change of the selection rebuilds the search template through
            // FeederTypeData_DataChanged.
            feederTypeData.DataChanged += new WorkflowData.DataChangedDelegate(FeederTypeData_DataChanged);

            return WorkflowUserControlFactory.Create(feederTypeData);
        }

        /// <summary>
        /// Walks one branch depth-first with an explicit stack instead of recursion. Each leaf node
        /// that is an electric device of a chosen feeder class is appended to feeders; inner nodes
        /// only push their children.
        /// </summary>
        private void AnalyzeTraceResult(TracingResult tracingResult, Dictionary<long, ElectricFeature> electricFeatures,
            IList<ElectricFeature> feeders)
        {
            
            if (tracingResult == null)
            {
                throw new ArgumentNullException("tracingResult");
            }
            Stack<TracingResult> traceResultStack = new Stack<TracingResult>();
            traceResultStack.Push(tracingResult);

            // The selection is read once per branch, and feederTypeData must already exist.
            HashSet<FeatureClass> feederTypes = new HashSet<FeatureClass>(feederTypeData.SelectedFeatureClasses);
            while (traceResultStack.Count > 0)
            {
                TracingResult current = traceResultStack.Pop();
                IBaseFeature feature = current.Item as IBaseFeature;

                // Only leaf nodes that carry a feature are tested; nodes with children, and link
                // nodes, are simply expanded.
                if (feature != null && current.Children.Length == 0)
                {
                    // Throws KeyNotFoundException if the leaf's FID was not mapped in
                    // DisplayResultContainer.
                    ElectricFeature ed = electricFeatures[feature.Fid];
                    // Both tests must pass: the item must implement IDevice and its feature class
                    // must be among the selected feeder types.
                    if ((ed is IDevice) && feederTypes.Contains(ed.FeatureClass))
                    {
                        feeders.Add(ed);
                    }
                }

                foreach (TracingResult child in current.Children)
                {
                    traceResultStack.Push(child);
                }
            }
        }

        /// <summary>
        /// Returns whether or not a given tracing link is upstream (i.e. flows into) the given start feature.
        /// </summary>
        /// <param name="tracingLink">The tracing link which links two electric devices.</param>
        /// <param name="startFeature">The electric device to which a potentially upstream electric device is attached.</param>
        /// <param name="electricFeatures">Hash of ElectricFeatures (this allows linkage between a feature's Feature Item and its Feature) for any electric features from the tracing results.</param>
        /// <param name="connectedFeature">The electric device that is potentially upstream.</param>
        private bool IsUpstreamFromStartFeature(ITracingLink tracingLink, Feature startFeature, Dictionary<long, ElectricFeature> electricFeatures, out ElectricFeature connectedFeature)
        {
            // Orients the link around the start. For a link with FidFrom 7 and FidTo 12 and a
            // start FID of 12, startFeatureId becomes 12 and connectedFeatureId becomes 7.
            long startFeatureId;
            long connectedFeatureId;
            if (tracingLink.FidFrom == startFeature.FID)
            {
                startFeatureId = tracingLink.FidFrom;
                connectedFeatureId = tracingLink.FidTo;
            }
            else if (tracingLink.FidTo == startFeature.FID)
            {
                startFeatureId = tracingLink.FidTo;
                connectedFeatureId = tracingLink.FidFrom;
            }
            else
            {
                // A link that touches the start at neither end gives false with no connected
                // feature.
                connectedFeature = null;
                return false;
            }

            ElectricFeature startElectricFeature = electricFeatures[startFeatureId];
            // Both ends must be in the map, or the indexer throws.
            ElectricFeature connectedElectricFeature = electricFeatures[connectedFeatureId];

            // Requests only connections to the connected feature's class, which narrows the
            // GetConnections lookup.
            Autodesk.Map.IM.Collections.Generic.HashSet<long> requestedFCs = new Autodesk.Map.IM.Collections.Generic.HashSet<long>();
            requestedFCs.Add(connectedElectricFeature.FeatureInTopology.FeatureClass.ID);

            List<KeyValuePair<global::Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology.Flow, Feature>> connections = startElectricFeature.GetConnections(requestedFCs);

            foreach (KeyValuePair<global::Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology.Flow, Feature> conn in connections)
            {
                // Matches on the topology feature. The flow of the first match decides the result,
                // and only Forward counts as true.
                if (conn.Value.Equals(connectedElectricFeature.FeatureInTopology))
                {
                    connectedFeature = connectedElectricFeature;
                    return conn.Key == global::Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology.Flow.Forward;
                }
            }
            // The start has no connection to the other end of the link, so the branch is rejected.
            connectedFeature = null;
            return false;
        }

        /// <summary>
        /// Uses each item's Feature for the attribute list shown in the feature explorer.
        /// </summary>
        private IList<Feature> GetAttributeFeatures(List<ElectricFeature> fedDevices)
        {
            List<Feature> features = new List<Feature>(fedDevices.Count);
            foreach (ElectricFeature ed in fedDevices)
            {
                features.Add(ed.Feature);
            }
            return features;
        }

        /// <summary>
        /// Uses each item's GeomFeature, in the same order as GetAttributeFeatures, so both lists
        /// line up by index.
        /// </summary>
        private IList<Feature> GetGeometryFeatures(List<ElectricFeature> fedDevices)
        {
            List<Feature> features = new List<Feature>(fedDevices.Count);
            foreach (ElectricFeature ed in fedDevices)
            {
                features.Add(ed.GeomFeature);
            }
            return features;
        }

        /// <summary>
        /// Custom tracing start/stop feature validator for the find feeders workflow.
        /// </summary>
        private class FindFeedersStartStopFeatureValidator : ITracingFeatureSelectionValidator
        {
            /// <summary>
            /// Used only to name the topology in the stop feature error message.
            /// </summary>
            private readonly global::Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology electricTopology;
            private readonly IFeatureItemFetcher featureItemFetcher;

            /// <summary>
            /// Allocates and initializes a new instance of the FindFeedersStartStopFeatureValidator class.
            /// </summary>
            /// <param name="electricTopology">The electric topology which is used in this workflow.</param>
            /// <param name="featureItemFetcher">Is used to obtain the feature item from a feature.</param>
            public FindFeedersStartStopFeatureValidator(global::Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology electricTopology, IFeatureItemFetcher featureItemFetcher)
            {
                if (electricTopology == null)
                {
                    throw new ArgumentNullException("electricTopology");
                }
                if (featureItemFetcher == null)
                {
                    throw new ArgumentNullException("featureItemFetcher");
                }
                this.electricTopology = electricTopology;
                this.featureItemFetcher = featureItemFetcher;
            }

            private global::Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology ElectricTopology
            {
                get
                {
                    return this.electricTopology;
                }
            }

            /// <summary>
            /// The feature is passed by ref because resolution may replace it with its topology
            /// feature, or with a conductor found through a duct.
            /// </summary>
            public bool ValidateStartFeature(ref Feature feature, ICollection<FeatureClass> filteredFeatureClasses, out string errorMessage, out ICollection<Feature> additionalSelectedFeatures)
            {
                if (feature == null)
                {
                    throw new ArgumentNullException("feature");
                }

                ElectricFeature startFeatureItem = null;
                additionalSelectedFeatures = new List<Feature>();
                // ResolveFeature creates a new additional-features list, replacing the one made
                // just above.
                bool resolved = ResolveFeature(ref feature, out startFeatureItem, out errorMessage, ref additionalSelectedFeatures);
                // A failed resolution keeps the error message ResolveFeature set.
                if (!resolved || startFeatureItem == null)
                {
                    return false;
                }

                // A resolved feature that is itself a stop feature cannot start the trace.
                if (startFeatureItem.IsStopFeature)
                {
                    errorMessage = Autodesk.Map.IM.Modules.Electric.Common.Properties.Resources.StartFeatureIsStopCondition;
                    return false;
                }
                errorMessage = null;
                return true;
            }

            public bool ValidateStopFeature(ref Feature feature, out string errorMessage, out ICollection<Feature> additionalSelectedFeatures)
            {
                if (feature == null)
                {
                    throw new ArgumentNullException("feature");
                }

                ElectricFeature startFeatureItem = null;
                additionalSelectedFeatures = new List<Feature>();
                bool resolved = ResolveFeature(ref feature, out startFeatureItem, out errorMessage, ref additionalSelectedFeatures);
                if (!resolved || startFeatureItem == null)
                {
                    // Any error from ResolveFeature is replaced with a message that names this
                    // validator's topology.
                    errorMessage = string.Format(CultureInfo.CurrentCulture
                        , Autodesk.Map.IM.Modules.Electric.Common.Properties.Resources.SelectStopFeatureFromSameTopology
                        , this.ElectricTopology.Name);
                    return false;
                }

                errorMessage = null;
                return true;
            }

            public bool ValidateEndFeature(ref Feature feature, out string errorMessage, out ICollection<Feature> additionalSelectedFeatures)
            {
                throw new NotImplementedException("The find feeders workflow in ElectricCE does not support end feature(s).");
            }

            /// <summary>
            /// Resolves the correct Feature and FeatureItem from the Feature that is passed into it. For more information about resolving features, see the FeatureItem.GetFeature() method documentation in "Modules.Common".
            /// </summary>
            /// <param name="feature">The Feature that needs to be resolved.</param>
            /// <param name="startFeatureItem">The startFeatureItem that was resolved.</param>
            /// <param name="errorMessage">The error message that should be displayed if the Feature could not be resolved into what are considered valid start/stop features.</param>
            /// <param name="additionalSelectedFeatures">The list of additional features that need to be selected after a feature has been resolved.</param>
            /// <returns>True if the Feature was resolved successfully. False otherwise.</returns>
            private bool ResolveFeature(ref Feature feature, out ElectricFeature startFeatureItem, out string errorMessage,
                ref ICollection<Feature> additionalSelectedFeatures)
            {
                // The item's type decides how the feature resolves. The checks run in this order,
                // and the first type that matches decides.
                IFeatureItem featureItem = this.featureItemFetcher.GetFeatureItem<IFeatureItem>(feature);
                // Starts a new list, so only the extra features found in this call are reported
                // back to the caller.
                additionalSelectedFeatures = new List<Feature>();

                // see FeatureItem.GetFeature() for information regarding resolving features
                if (featureItem is CrossSectionConductor)
                {
                    CrossSectionConductor cscItem = (CrossSectionConductor)featureItem;
                    // The feature is cleared first, so a branch that fails hands the caller a null
                    // feature.
                    feature = null;
                    // A cross-section conductor resolves to its conductor, whose topology feature
                    // becomes the selected feature.
                    startFeatureItem = (ElectricFeature)cscItem.GetConductor();
                    if (startFeatureItem == null)
                    {
                        errorMessage = Autodesk.Map.IM.Modules.Electric.Common.Properties.Resources.SelectElectricalDeviceOrConductor;
                        return false;
                    }
                    feature = startFeatureItem.FeatureInTopology;
                    errorMessage = null;
                    return true;
                }
                if (featureItem is CrossSectionDuct)
                {
                    CrossSectionDuct cdItem = (CrossSectionDuct)featureItem;
                    feature = null;
                    // A cross-section duct resolves through its duct to the conductors inside it.
                    IDuct dItem = cdItem.GetDuct();
                    if (dItem == null)
                    {
                        startFeatureItem = null;
                        errorMessage = Autodesk.Map.IM.Modules.Electric.Common.Properties.Resources.SelectElectricalDeviceOrConductor;
                        return false;
                    }
                    FeatureItemCollection<IConductor> conditMembers = dItem.GetConductors();
                    // A duct with no conductors, or none returned, cannot supply a start feature.
                    if (conditMembers == null || conditMembers.Count == 0)
                    {
                        startFeatureItem = null;
                        errorMessage = Autodesk.Map.IM.Modules.Electric.Common.Properties.Resources.SelectedDuctIsEmptySelectDeviceConductorAsStartFeature;
                        return false;
                    }

                    // For a duct holding three conductors, conductor 0 becomes the start item and
                    // conductors 1 and 2 are returned as additional selections by their topology
                    // features.
                    startFeatureItem = (ElectricFeature)conditMembers[0];
                    feature = startFeatureItem.FeatureInTopology;
                    for (int i = 1; i < conditMembers.Count; i++)
                    {
                        additionalSelectedFeatures.Add(conditMembers[i].FeatureInTopology);
                    }

                    errorMessage = null;
                    return true;
                }
                if (featureItem is Duct)
                {
                    // A plain duct is handled like a cross-section duct, except that it already is
                    // the duct.
                    IDuct dItem = (IDuct)featureItem;
                    feature = null;
                    FeatureItemCollection<IConductor> conditMembers = dItem.GetConductors();
                    if (conditMembers == null || conditMembers.Count == 0)
                    {
                        startFeatureItem = null;
                        errorMessage = Autodesk.Map.IM.Modules.Electric.Common.Properties.Resources.SelectedDuctIsEmptySelectDeviceConductorAsStartFeature;
                        return false;
                    }

                    startFeatureItem = (ElectricFeature)conditMembers[0];
                    feature = startFeatureItem.FeatureInTopology;
                    for (int i = 1; i < conditMembers.Count; i++)
                    {
                        // Each further conductor is cast to ILogicalTopologyFeatureItem to read
                        // its topology feature.
                        additionalSelectedFeatures.Add(((ILogicalTopologyFeatureItem)conditMembers[i]).FeatureInTopology);
                    }

                    errorMessage = null;
                    return true;
                }
                if (featureItem is ElectricFeature)
                {
                    // Any other electric feature resolves to itself, and the feature is swapped
                    // for its topology feature.
                    startFeatureItem = (ElectricFeature)featureItem;
                    feature = startFeatureItem.FeatureInTopology;
                    errorMessage = null;
                    return true;
                }
                // Any other item, including a null one from the fetcher, is rejected with the
                // device-or-conductor message.
                startFeatureItem = null;
                errorMessage = Autodesk.Map.IM.Modules.Electric.Common.Properties.Resources.SelectElectricalDeviceOrConductor;
                return false;
            }
        }
    }
}
