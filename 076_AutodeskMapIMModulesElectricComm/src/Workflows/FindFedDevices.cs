using System;
using System.Collections.Generic;
using System.Globalization;
using System.Collections;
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
    /// Describes the FindFedDevices workflow
    /// </summary>
    public class FindFedDevices : AdvancedAnalysisWorkflow
    {
        /// <summary>
        /// Public within the assembly as a named key; it is not read in this class.
        /// </summary>
        internal const string START_FEATURE = ":startFeature";

        #region constructor

        /// <summary>
        /// The  constructor.
        /// </summary>
        public FindFedDevices(WorkflowSupport workflowSupport)
            : this(workflowSupport, true)
        {
        }

        /// <summary>
        /// The constructor.
        /// </summary>
        public FindFedDevices(WorkflowSupport workflowSupport, bool displayResultInFeatureExplorer)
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
            get { return Resources.WorkflowCaptionFindFedDevices; }
        }

        /// <summary>
        /// Removes the controls from the TracingContainer.
        /// </summary>
        protected override void RemoveControlsFromTracingContainer()
        {
            // The tracing options control is removed because this workflow always traces with the
            // fixed fed devices template.
            base.RemoveControlsFromTracingContainer();
            //Remove the tracing options from the FindFedDevice
            AbstractTracingController.RemoveControl("TRACING_OPTIONS");
        }

        /// <summary>
        /// Gets the network search template for finding fed devices.
        /// </summary>
        protected override NetworkSearchTemplate NetworkSearchTemplate
        {
            get
            {
                // A single template is used whatever the start feature is, unlike FindConnected,
                // which switches by topology.
                return this.TopologySearchTemplatesFactory.GetOrCreateTemplate(CommonSearchTemplateType.FindFedDevices, this.Document.Connection);
            }
        }

        /// <summary>
        /// Gets the electric topology.
        /// </summary>
        protected override LogicalTopology LogicalTopology
        {
            get
            {
                // Always electric: fed devices are traced only through the electric network, so
                // structural picks are never valid here.
                return this.ElectricTopology;
            }
        }

        /// <summary>
        /// Sets some default values that should be used to initialize the data object.
        /// Those values should not be persisted in profiles.
        /// </summary>
        protected override void SetDefaultValuesToDataObject()
        {
            base.SetDefaultValuesToDataObject();

            // Only the electric topology is passed; this validator does not compare start and stop
            // picks with each other.
            this.TracingFeatureSelectionData.TracingFeatureSelectionValidator = new FindFedDevicedStartStopFeatureValidator(
                this.ElectricTopology, this.FeatureItemFetcher);
        }
        #endregion Properties and methods
        #region Private Classes
        /// <summary>
        /// Special featureselection validator for the find fed devices tracing workflow.
        /// This validator allow electric feeder features as start and stop features.
        /// </summary>
        private class FindFedDevicedStartStopFeatureValidator : ITracingFeatureSelectionValidator
        {
            private readonly LogicalTopology electricTopology;
            private readonly IFeatureItemFetcher featureItemFetcher;

            /// <summary>
            /// Initializes a new instance of the
            /// <see cref="Workflows.FindFedDevices.FindFedDevicedStartStopFeatureValidator" /> class.
            /// </summary>
            /// <param name="electricTopology">The electric topology. Cannot be null.</param>
            /// <param name="featureItemFetcher"></param>
            public FindFedDevicedStartStopFeatureValidator(LogicalTopology electricTopology, IFeatureItemFetcher featureItemFetcher)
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

            /// <summary>
            /// Gets the electric topology.
            /// </summary>
            private LogicalTopology ElectricTopology
            {
                get { return this.electricTopology; }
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

                ElectricFeature startFeature = null;
                additionalSelectedFeatures = new List<Feature>();
                // The resolve step only accepts electric features, so a structural pick fails here
                // before the device type check.
                if (!ResolveFeature(ref feature, out startFeature, out errorMessage, ref additionalSelectedFeatures) || 
                    startFeature == null)
                {
                    return false;
                }

                //Only feeder, protective and switchable devices or conductors allowed
                DeviceType deviceType = startFeature.GetDeviceType();
                // A duct resolves to a conductor, so it passes this check. A pick of any other
                // device type is rejected even if it is electric.
                if (deviceType != DeviceType.Feeder &&
                        deviceType != DeviceType.Protective &&
                        deviceType != DeviceType.Switchable &&
                        deviceType != DeviceType.Conductor)
                {
                    errorMessage = Resources.OnlyFeederSwitchableDevicesOrConductorsCanBeStartFeatures;
                    return false;
                }

                //No stop condition
                if (startFeature.IsStopFeature)
                {
                    errorMessage = Resources.StartFeatureIsStopCondition;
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

                ElectricFeature stopFeature = null;
                additionalSelectedFeatures = new List<Feature>();
                if (!ResolveFeature(ref feature, out stopFeature, out errorMessage, ref additionalSelectedFeatures) || stopFeature == null)
                {
                    // Any resolve failure is replaced with the same topology message, so the
                    // specific error from ResolveFeature is not shown for stop picks.
                    errorMessage = string.Format(CultureInfo.CurrentCulture, Resources.SelectStopFeatureFromSameTopology, this.ElectricTopology.Name);
                    return false;
                }
                {
                    errorMessage = null;
                    return true;
                }
            }

            /// <summary>
            /// Validates the end feature.
            /// FindFedDevice has no end featureselector. this method cannot be called.
            /// </summary>
            /// <param name="feature">The feature.</param>
            /// <param name="errorMessage">If validation failed, this contains a error message.</param>
            /// <param name="additionalSelectedFeatures"></param>
            /// <returns>Indicates whether validation succeeded or failed.</returns>
            public bool ValidateEndFeature(ref Feature feature, out string errorMessage, out ICollection<Feature> additionalSelectedFeatures)
            {
                throw new NotImplementedException("The find fed devices workflow in ElectricCE does not support end feature(s).");
            }

            /// <summary>
            /// validates the startfeature and finds the featureitem in the free selected feature.
            /// </summary>
            /// <param name="feature">The Selected feature</param>
            /// <param name="startFeatureItem">The featureitem</param>
            /// <param name="errorMessage">Error message</param>
            /// <param name="additionalSelectedFeatures"></param>
            /// <returns>Is feature valid</returns>
            private bool ResolveFeature(ref Feature feature, out ElectricFeature startFeatureItem, out string errorMessage, ref ICollection<Feature> additionalSelectedFeatures)
            {
                // Same order as in FindConnected: cross sections and ducts first, then any
                // electric feature, so the conductors can stand in for the container.
                var featureItem = this.featureItemFetcher.GetFeatureItem<IFeatureItem>(feature);
                additionalSelectedFeatures = new List<Feature>();

                if (featureItem is CrossSectionConductor)
                {
                    var crossSectionConductor = (CrossSectionConductor)featureItem;
                    feature = null;
                    // The cast assumes the conductor item is an ElectricFeature; a null conductor
                    // is reported as an invalid start type.
                    startFeatureItem = (ElectricFeature)crossSectionConductor.GetConductor();
                    if (startFeatureItem == null)
                    {
                        errorMessage = Resources.OnlyFeederSwitchableDevicesOrConductorsCanBeStartFeatures;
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
                        errorMessage = Resources.OnlyFeederSwitchableDevicesOrConductorsCanBeStartFeatures;
                        return false;
                    }

                    FeatureItemCollection<IConductor> conductors = duct.GetConductors();
                    if (conductors == null || conductors.Count == 0)
                    {
                        startFeatureItem = null;
                        // An empty duct gets its own message, separate from the generic type error
                        // used when the duct itself is missing.
                        errorMessage = Resources.SelectedDuctIsEmptySelectConductorFeederProtectiveSwitchableDeviceAsStartFeature;
                        return false;
                    }
                    // The first conductor is validated as the start; the others are added as extra
                    // picks and are not type-checked here.
                    startFeatureItem = (ElectricFeature)conductors[0];
                    feature = startFeatureItem.FeatureInTopology;

                    for (int i = 1; i < conductors.Count; i++)
                    {
                        additionalSelectedFeatures.Add(conductors[i].FeatureInTopology);
                    }

                    errorMessage = null;
                    return true;
                }

                if (featureItem is Duct)
                {
                    var duct = (IDuct)featureItem;
                    feature = null;
                    var conductors = duct.GetConductors();
                    if (conductors == null || conductors.Count == 0)
                    {
                        startFeatureItem = null;
                        errorMessage = Resources.SelectedDuctIsEmptySelectConductorFeederProtectiveSwitchableDeviceAsStartFeature;
                        return false;
                    }
                    startFeatureItem = (ElectricFeature)conductors[0];
                    feature = startFeatureItem.FeatureInTopology;

                    for (int i = 1; i < conductors.Count; i++)
                    {
                        additionalSelectedFeatures.Add(conductors[i].FeatureInTopology);
                    }

                    errorMessage = null;
                    return true;
                }

                if (featureItem is ElectricFeature)
                {
                    startFeatureItem = (ElectricFeature)featureItem;
                    feature = startFeatureItem.FeatureInTopology;
                    errorMessage = null;
                    return true;
                }

                // Non-electric items, structural ones included, and a null fetch result all end
                // here.
                startFeatureItem = null;
                errorMessage = Resources.OnlyFeederSwitchableDevicesOrConductorsCanBeStartFeatures;
                return false;
            }

            #endregion
        }
        #endregion Private Classes
    }
}
