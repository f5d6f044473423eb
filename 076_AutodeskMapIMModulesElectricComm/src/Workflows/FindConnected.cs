using System;
using System.Collections.Generic;
using System.Globalization;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Forms.UserControls.Tracing;
using Autodesk.Map.IM.Forms.UserControls.Tracing.DefaultControls;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.Properties;
using Autodesk.Map.IM.Modules.Electric.Common.Tracing;
using Autodesk.Map.IM.Workflows;

namespace Autodesk.Map.IM.Modules.Electric.Common.Workflows
{
    using LogicalTopology = Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology;
    /// <summary>
    /// Describs the find connected workflow
    /// </summary>
    public class FindConnected : AdvancedAnalysisWorkflow
    {
        #region constructor

        /// <summary>
        /// The constructor.
        /// </summary>
        public FindConnected(WorkflowSupport workflowSupport)
            : this(workflowSupport, true)
        {
        }

        /// <summary>
        /// The constructor.
        /// </summary>
        public FindConnected(WorkflowSupport workflowSupport, bool displayResultInFeatureExplorer)
            : base(workflowSupport, Autodesk.Map.IM.Modules.Electric.Common.ElectricHelper.GetInstance(workflowSupport.Document.Connection).ElectricalTopology, displayResultInFeatureExplorer, true, new TracingSettingsData("ElectricExplorer"))
        {
        }

        #endregion

        #region Properties and methods

        /// <summary>
        /// Gets the name of the Workflow.
        /// </summary>
        public override string Name
        {
            get { return Resources.WorkflowCaptionFindConnected; }
        }

        /// <summary>
        /// Gets the topology based on the start feature tracing is done.
        /// If the start feature is a electric feature the electric topology is returned otherwise the structural topology.
        /// </summary>
        protected override LogicalTopology LogicalTopology
        {
            get
            {
                // If none or more than one Start Feature is set, the tracing does not work, and they are returned, giving the validator the change to
                // generate an error.
                if (this.TracingFeatureSelectionData.StartFeatures == null ||
                    this.TracingFeatureSelectionData.StartFeatures.Count == 0)
                {
                    // With no start feature there is nothing to choose by, so the current topology
                    // is kept and the validator reports the missing pick.
                    return (LogicalTopology) Topology;
                }
                // Only the first start feature decides the topology; a feature whose class is not
                // an electric base class is treated as structural.
                if (this.ElectricTopology.BaseClasses.Contains(this.TracingFeatureSelectionData.StartFeatures[0].FeatureClass))
                {
                    return ElectricTopology;
                }

                return StructuralTopology;
            }
        }

        /// <summary>
        /// Gets the network search template matching the current topology.
        /// </summary>
        protected override NetworkSearchTemplate NetworkSearchTemplate
        {
            get
            {
                // Reads LogicalTopology, so the template follows the first start feature: electric
                // templates for electric features, structural ones otherwise.
                if (this.ElectricTopology == this.LogicalTopology)
                {
                    return this.TopologySearchTemplatesFactory.GetOrCreateTemplate(CommonSearchTemplateType.FindAllConnectedElectric, this.Document.Connection);
                }

                return this.TopologySearchTemplatesFactory.GetOrCreateTemplate(CommonSearchTemplateType.FindAllConnectedStructural, this.Document.Connection);
            }
        }

        /// <summary>
        /// Sets some default values that should be used to initialize the data object.
        /// Those values should not be persisted in profiles.
        /// </summary>
        protected override void SetDefaultValuesToDataObject()
        {
            base.SetDefaultValuesToDataObject();

            // The validator gets both topologies so a start or stop pick from either network can
            // be accepted, as long as start and stop share one topology.
            this.TracingFeatureSelectionData.TracingFeatureSelectionValidator = new FindConnectedStartStopFeatureValidator(
                this.TracingContainerData, this.ElectricTopology, this.StructuralTopology, this.FeatureItemFetcher);
        }

        /// <summary>
        /// Updates the LogicalTopology if the StartFeature changes.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void TracingContainerData_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.TracingContainerData_PropertyChanged(sender, e);
            // Runs only when at least one start feature exists; clearing the start picks leaves
            // the template, direction and topology as they were.
            if (e.PropertyName == "StartFeatures"
                && TracingContainerData != null
                && TracingContainerData.StartFeatures != null && TracingContainerData.StartFeatures.Count > 0)
            {
                //update network search template (depending of start feature)
                TracingContainerData.SelectedNetworkSearchTemplate = NetworkSearchTemplate;
                // The trace direction is taken from the new template, so it must be set after
                // SelectedNetworkSearchTemplate, never before.
                TracingContainerData.TraceDirection = TracingContainerData.SelectedNetworkSearchTemplate.Direction;

                //update topology (depending of start feature)
                Topology = LogicalTopology;
            }
        }
        #endregion Properties and methods
        #region Private Classes
        /// <summary>
        /// Special featureselection validator for the find connected tracingworkflow.
        /// This validator allows electric and structural network features as start and stop features.
        /// </summary>
        private class FindConnectedStartStopFeatureValidator : ITracingFeatureSelectionValidator
        {
            private readonly ITracingContainerData tracingContainerData;
            private readonly LogicalTopology electricTopology;
            private readonly LogicalTopology structuralTopology;
            private readonly IFeatureItemFetcher featureItemFetcher;

            /// <summary>
            /// Initializes a new instance of the <see cref="Workflows.FindConnected.FindConnectedStartStopFeatureValidator" />
            /// class.
            /// </summary>
            /// <param name="tracingContainerData"> </param>
            /// <param name="electricTopology">The electric topology. Cannot be null.</param>
            /// <param name="structuralTopology">The structural topology. Cannot be null.</param>
            /// <param name="featureItemFetcher"></param>
            public FindConnectedStartStopFeatureValidator(ITracingContainerData tracingContainerData,
                LogicalTopology electricTopology, LogicalTopology structuralTopology, IFeatureItemFetcher featureItemFetcher)
            {
                // All four arguments are required because every validation step reads the
                // container's picks, a topology or the fetcher.
                if (tracingContainerData == null)
                {
                    throw new ArgumentNullException("tracingContainerData");
                }
                if (electricTopology == null)
                {
                    throw new ArgumentNullException("electricTopology");
                }

                if (structuralTopology == null)
                {
                    throw new ArgumentNullException("structuralTopology");
                }

                if (featureItemFetcher == null)
                {
                    throw new ArgumentNullException("featureItemFetcher");
                }

                this.tracingContainerData = tracingContainerData;
                this.electricTopology = electricTopology;
                this.structuralTopology = structuralTopology;
                this.featureItemFetcher = featureItemFetcher;
            }

            /// <summary>
            /// Gets the tracingcontainerdata
            /// </summary>
            private ITracingContainerData TracingContainerData
            {
                get { return this.tracingContainerData; }
            }

            /// <summary>
            /// Gets the electric topology.
            /// </summary>
            private LogicalTopology ElectricTopology
            {
                get { return this.electricTopology; }
            }

            /// <summary>
            /// Gets the structural topology.
            /// </summary>
            private LogicalTopology StructuralTopology
            {
                get { return this.structuralTopology; }
            }

            #region ITracingFeatureSelectionValidator Members

            /// <summary>
            /// Validates the start feature.
            /// </summary>
            /// <param name="feature">The feature.</param>
            /// <param name="filteredFeatureClasses">The filtered feature classes.</param>
            /// <param name="errorMessage">If validation failed, this contains a error message.</param>
            /// <param name="additionalSelectedFeatures"></param>
            /// <returns>Indicates whether validation succeeded or failed.</returns>
            public bool ValidateStartFeature(ref Feature feature, ICollection<FeatureClass> filteredFeatureClasses,
                out string errorMessage, out ICollection<Feature> additionalSelectedFeatures)
            {
                if (feature == null)
                {
                    throw new ArgumentNullException("feature");
                }

                LogicalTopologyFeatureItem startFeature = null;
                additionalSelectedFeatures = new List<Feature>();
                // The feature is passed by ref, so after this call it may be replaced by a
                // conductor's feature in the topology instead of the picked cross section or duct.
                if (!ResolveFeature(ref feature, out startFeature, out errorMessage, ref additionalSelectedFeatures) ||
                    startFeature == null)
                {
                    return false;
                }

                //Start feature can't be a stop condition
                ElectricFeature featureItem = startFeature as ElectricFeature;
                // Only electric features can be stop conditions; a structural start item gives a
                // null cast and skips this check.
                if (featureItem != null && featureItem.IsStopFeature)
                {
                    errorMessage = Resources.StartFeatureIsStopCondition;
                    return false;
                }

                // This topology is the one the start item belongs to; it can differ from the
                // workflow's current topology until the start feature changes.
                LogicalTopology topology = startFeature.Topology;

                //No stop feature set?
                if (this.TracingContainerData.StopFeatures.Count == 0)
                {
                    // Validate if selected start feature is valid electrical or structural feature
                    // i.e. Check whether selected feature topology is not null and equals either the electric topology or the structural topology
                    if (topology != null && (topology.Equals(ElectricTopology) || topology.Equals(StructuralTopology)))
                    {
                        errorMessage = null;
                        return true;
                    }
                    errorMessage = Resources.SelectElectricalOrStructuralFeature;
                    return false;
                }

                // start feature is selected, just set the currenttopology to the topology of the startFeature
                Feature stopFeature = TracingContainerData.StopFeatures[0];
                // Only the first stop feature is compared; further stop picks are not checked
                // here.
                LogicalTopologyFeatureItem stopItem = this.featureItemFetcher.GetFeatureItem<LogicalTopologyFeatureItem>(stopFeature);
                LogicalTopology topologyStop = null;
                if (stopItem != null)
                {
                    topologyStop = stopItem.Topology;
                }
                // If the stop feature has no item or no topology, the start pick is accepted
                // without a topology comparison.
                if (topologyStop != null)
                {
                    if (topologyStop.Equals(topology))
                    {
                        errorMessage = null;
                        return true;
                    }
                    // The message names the stop feature's topology so the user knows which
                    // network the start pick must come from.
                    errorMessage = string.Format(CultureInfo.CurrentCulture, Resources.SelectStartFeatureFromSameTopology,
                        topologyStop.Name);
                    return false;
                }
                errorMessage = null;
                return true;
            }

            /// <summary>
            /// Validates the stop feature.
            /// </summary>
            /// <param name="feature">The feature.</param>
            /// <param name="errorMessage">If validation failed, this contains a error message.</param>
            /// <param name="additionalSelectedFeatures"></param>
            /// <returns>Indicates whether validation succeeded or failed.</returns>
            public bool ValidateStopFeature(ref Feature feature, out string errorMessage, out ICollection<Feature> additionalSelectedFeatures)
            {
                if (feature == null)
                {
                    throw new ArgumentNullException("feature");
                }

                LogicalTopologyFeatureItem stopFeature = null;
                additionalSelectedFeatures = new List<Feature>();
                // Stop picks are resolved the same way as start picks, so ducts and cross sections
                // also become conductors here.
                if (!ResolveFeature(ref feature, out stopFeature, out errorMessage, ref additionalSelectedFeatures) || 
                    stopFeature == null)
                {
                    return false;
                }

                LogicalTopology topology = stopFeature.Topology;
                //No Start feature set?
                if (this.TracingContainerData.StartFeatures == null || this.TracingContainerData.StartFeatures.Count == 0)
                {
                    // Validate if selected stop feature is valid electrical or structural feature
                    // i.e. Check whether selected feature topology is not null and equals either electric topology or the structural topology
                    if (topology != null && (topology.Equals(ElectricTopology) || topology.Equals(StructuralTopology)))
                    {
                        errorMessage = null;
                        return true;
                    }
                    errorMessage = Resources.SelectElectricalOrStructuralFeature;
                    return false;
                }

                // At least there are one start feature(s) available. has one existing stop feature, just compare the topologies
                Feature startFeature = this.TracingContainerData.StartFeatures[0];
                // Only the first start feature is compared, and an unresolvable start pick lets
                // any stop feature through.
                LogicalTopologyFeatureItem startItem = this.featureItemFetcher.GetFeatureItem<LogicalTopologyFeatureItem>(startFeature);
                LogicalTopology startTopology = null;
                if (startItem != null)
                {
                    startTopology = startItem.Topology;
                }
                if (startTopology != null)
                {
                    if (startTopology.Equals(topology))
                    {
                        errorMessage = null;
                        return true;
                    }
                    errorMessage = string.Format(CultureInfo.CurrentCulture, Resources.SelectStopFeatureFromSameTopology, startTopology.Name);
                    return false;
                }
                errorMessage = null;
                return true;
            }

            /// <summary>
            /// Validates the end feature.
            /// FindConnected has no end featureselector. this method cannot be called.
            /// </summary>
            /// <param name="feature">The feature.</param>
            /// <param name="errorMessage">If validation failed, this contains a error message.</param>
            /// <param name="additionalSelectedFeatures"></param>
            /// <returns>Indicates whether validation succeeded or failed.</returns>
            public bool ValidateEndFeature(ref Feature feature, out string errorMessage, out ICollection<Feature> additionalSelectedFeatures)
            {
                // Throws instead of returning false, because this workflow never offers an end
                // feature selector.
                throw new NotImplementedException("The find connected workflow in ElectricCE does not support end feature(s).");
            }

            /// <summary>
            /// validates the startfeature and finds the featureitem in the free selected feature.
            /// </summary>
            /// <param name="feature">The Selected feature</param>
            /// <param name="startFeatureItem">The featureitem</param>
            /// <param name="errorMessage">Error message</param>
            /// <param name="additionalSelectedFeatures"></param>
            /// <returns>Is feature valid</returns>
            private bool ResolveFeature(ref Feature feature, out LogicalTopologyFeatureItem startFeatureItem, out string errorMessage, ref ICollection<Feature> additionalSelectedFeatures)
            {
                // Checks the more specific item kinds first. A cross section conductor or duct has
                // to be mapped to real conductors before the general LogicalTopologyFeatureItem
                // branch is tried.
                var featureItem = this.featureItemFetcher.GetFeatureItem<IFeatureItem>(feature);
                additionalSelectedFeatures = new List<Feature>();

                if (featureItem is CrossSectionConductor)
                {
                    var crossSectionConductor = (CrossSectionConductor)featureItem;
                    // Feature is cleared first, so a failed lookup leaves the ref argument null
                    // instead of the unresolved pick.
                    feature = null;
                    startFeatureItem = (LogicalTopologyFeatureItem)crossSectionConductor.GetConductor();
                    if (startFeatureItem == null)
                    {
                        errorMessage = Resources.SelectElectricalOrStructuralFeature;
                        return false;
                    }
                    feature = startFeatureItem.FeatureInTopology;
                    errorMessage = null;
                    return true;
                }

                if (featureItem is CrossSectionDuct)
                {
                    var crossSectionDuct = (CrossSectionDuct)featureItem;
                    feature = null;
                    IDuct duct = crossSectionDuct.GetDuct();
                    if (duct == null)
                    {
                        startFeatureItem = null;
                        errorMessage = Resources.SelectedDuctIsEmptySelectDeviceConductorAsStartFeature;
                        return false;
                    }

                    // A duct that exists but carries no conductors gives the same error as a
                    // missing duct.
                    FeatureItemCollection<IConductor> conductors = duct.GetConductors();
                    if (conductors == null || conductors.Count == 0)
                    {
                        startFeatureItem = null;
                        errorMessage = Resources.SelectedDuctIsEmptySelectDeviceConductorAsStartFeature;
                        return false;
                    }
                    // The first conductor becomes the pick. The loop adds the rest, so a duct with
                    // 3 conductors gives 1 primary feature and 2 additional selected features.
                    startFeatureItem = (LogicalTopologyFeatureItem)conductors[0];
                    feature = startFeatureItem.FeatureInTopology;

                    for (int i = 1; i < conductors.Count; i++)
                    {
                        additionalSelectedFeatures.Add(conductors[i].FeatureInTopology);
                    }

                    errorMessage = null;
                    return true;
                }

                // A duct picked directly, not through a cross section, is resolved to its
                // conductors the same way.
                if (featureItem is Duct)
                {
                    var duct = (IDuct)featureItem;
                    feature = null;
                    var conductors = duct.GetConductors();
                    if (conductors == null || conductors.Count == 0)
                    {
                        startFeatureItem = null;
                        errorMessage = Resources.SelectedDuctIsEmptySelectDeviceConductorAsStartFeature;
                        return false;
                    }
                    startFeatureItem = (LogicalTopologyFeatureItem)conductors[0];
                    feature = startFeatureItem.FeatureInTopology;

                    for (int i = 1; i < conductors.Count; i++)
                    {
                        additionalSelectedFeatures.Add(conductors[i].FeatureInTopology);
                    }

                    errorMessage = null;
                    return true;
                }

                if (featureItem is LogicalTopologyFeatureItem)
                {
                    startFeatureItem = (LogicalTopologyFeatureItem)featureItem;
                    feature = startFeatureItem.FeatureInTopology;
                    errorMessage = null;
                    return true;
                }

                // Anything that is not a topology feature item, including a null result from the
                // fetcher, is rejected.
                startFeatureItem = null;
                errorMessage = Resources.SelectElectricalOrStructuralFeature;
                return false;
            }
            #endregion
        }
        #endregion Private Classes
    }
}
