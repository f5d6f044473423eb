using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;

namespace Autodesk.Map.IM.Workflows.Forms
{
    using LogicalTopology = Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology;
    /// <summary>
    /// Represents the data used for user selection of trace start-stop features.
    /// </summary>
    [WorkflowUserControl(typeof(TraceStartStopFeatureControlDesktop), null)]
    public class TraceStartStopFeatureData : WorkflowData
    {
        /// <summary>
        /// Stop features in the order they were added; AddStopFeature keeps this list free of
        /// duplicates and of the start and end features.
        /// </summary>
        private readonly List<Feature> stopFeatures = new List<Feature>();
        private readonly ICollection<LogicalTopology> topologies;
        private readonly bool stopFeaturesAllowed;
        private readonly ITraceStartStopFeatureValidator validator;
        private bool endFeatureRequired;
        private Feature startFeature;
        private Feature endFeature;
        private AssembleStopConditionData assembleStopConditionData;

        /// <summary>
        /// Initializes a new instance of the <see cref="TraceStartStopFeatureData" /> class.
        /// </summary>
        /// <param name="workflowSupport">The workflow support instance.</param>
        /// <param name="key">The key associated with the workflow.</param>
        /// <param name="topology">The logical topology.</param>
        /// <param name="stopFeaturesAllowed">if set to <c>true</c> stop features are allowed.</param>
        /// <param name="validator">The validator used for validation of the selected features.</param>
        public TraceStartStopFeatureData(WorkflowSupport workflowSupport, string key, LogicalTopology topology, bool stopFeaturesAllowed, ITraceStartStopFeatureValidator validator)
            : this(workflowSupport, key, new[] { topology }, stopFeaturesAllowed, validator)
        {
            // This runs after the chained constructor, which has already wrapped the null into a
            // one-element collection, so that call does not reject it.
            if (topology == null)
            {
                throw new ArgumentNullException("topology");
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TraceStartStopFeatureData"/> class.
        /// </summary>
        /// <param name="workflowSupport">The workflow support instance.</param>
        /// <param name="key">The key associated with the workflow.</param>
        /// <param name="topologies">The logical topologies.</param>
        /// <param name="stopFeaturesAllowed">if set to <c>true</c> stop features are allowed.</param>
        /// <param name="validator">The validator used for validation of the selected features.</param>
        public TraceStartStopFeatureData(WorkflowSupport workflowSupport, string key, ICollection<LogicalTopology> topologies, bool stopFeaturesAllowed, ITraceStartStopFeatureValidator validator)
            : base(workflowSupport, key, null, null)
        {
            if (topologies == null)
            {
                throw new ArgumentNullException("topologies");
            }
            this.topologies = topologies;
            this.stopFeaturesAllowed = stopFeaturesAllowed;
            if (validator != null)
            {
                // With no validator, every feature passes the IsValid checks.
                this.validator = validator;
                // Gives the validator access back to this data, so it can check a pick against
                // features already chosen.
                this.validator.Data = this;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the required data is complete.
        /// </summary>
        /// <value>
        ///   <c>true</c> if data complete; otherwise, <c>false</c>.
        /// </value>
        public override bool DataComplete
        {
            get
            {
                // A start feature is always required.
                if (StartFeature == null)
                {
                    return false;
                }
                // Reads as EndFeatureRequired ^ (EndFeature == null), because == binds tighter
                // than ^. Required and missing gives true ^ true = false. Not required and unset
                // gives false ^ true = true. An end feature that is set while not required also
                // gives false.
                return EndFeatureRequired ^ EndFeature == null;
            }
        }

        /// <summary>
        /// Gets the logical topologies.
        /// </summary>
        /// <value>
        /// The logical topologies.
        /// </value>
        public ICollection<LogicalTopology> Topologies
        {
            get { return topologies; }
        }

        /// <summary>
        /// Gets the logical topology containing the start feature.
        /// </summary>
        /// <value>
        /// The logical topology of start feature.
        /// </value>
        public LogicalTopology TopologyOfStartFeature
        {
            get
            {
                if (startFeature == null)
                {
                    return null;
                }
                // Returns the first topology whose base classes include the start feature's class,
                // or null if none do.
                foreach (LogicalTopology topology in Topologies)
                {
                    if (topology.BaseClasses.Contains(startFeature.FeatureClass))
                    {
                        return topology;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Gets a value indicating whether stop features are allowed.
        /// </summary>
        /// <value>
        /// <c>true</c> if stop features are allowed; otherwise, <c>false</c>.
        /// </value>
        public bool StopFeaturesAllowed
        {
            get { return stopFeaturesAllowed; }
        }

        /// <summary>
        /// Gets or sets the start feature.
        /// </summary>
        /// <value>
        /// The start feature.
        /// </value>
        public Feature StartFeature
        {
            get
            {
                return startFeature;
            }
            set
            {
                // Compares by feature identity, so assigning an equal feature raises no
                // DataChanged.
                if(!FeatureIdEqualityComparer.Instance.Equals(startFeature, value))
                {
                    startFeature = value;
                    OnDataChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the end feature.
        /// </summary>
        /// <value>
        /// The end feature.
        /// </value>
        public Feature EndFeature
        {
            get
            {
                return endFeature;
            }
            set
            {
                if(!FeatureIdEqualityComparer.Instance.Equals(endFeature, value))
                {
                    endFeature = value;
                    OnDataChanged();
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the assemble stop condition data.
        /// </summary>
        /// <value>
        /// The assemble stop condition data or <c>null</c> if no stop conditions are required.
        /// </value>
        public AssembleStopConditionData AssembleStopConditionData
        {
            get
            {
                return assembleStopConditionData;
            }
            set
            {
                if (assembleStopConditionData != value)
                {
                    assembleStopConditionData = value;
                    OnDataChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether a end feature is required.
        /// </summary>
        /// <value>
        /// <c>true</c> if a end feature is required; otherwise <c>false</c>.
        /// </value>
        public bool EndFeatureRequired
        {
            get
            {
                return endFeatureRequired;
            }
            set
            {
                if (endFeatureRequired != value)
                {
                    endFeatureRequired = value;
                    OnDataChanged();
                }
            }
        }
        
        /// <summary>
        /// Gets a list of stop features.
        /// </summary>
        /// <returns>The list of stop features.</returns>
        public List<Feature> GetStopFeatures()
        {
            return stopFeatures;
        }

        /// <summary>
        /// Adds a new stop feature.
        /// </summary>
        /// <param name="feature">The feature to add.</param>
        public void AddStopFeature(Feature feature)
        {
            // Ignores a feature that already appears as start, end or stop, and raises no event
            // for it.
            if (!AlreadyExists(feature))
            {
                stopFeatures.Add(feature);
                OnDataChanged();
            }
        }

        /// <summary>
        /// Removes a feature.
        /// </summary>
        /// <param name="feature">The feature to remove.</param>
        public void RemoveFeature(Feature feature)
        {
            if (feature == null)
            {
                throw new ArgumentNullException("feature");
            }
            FeatureIdEqualityComparer comparer = FeatureIdEqualityComparer.Instance;
            // Checks start first, then end, then stop features, and removes only the first match;
            // DataChanged is raised even when nothing matched.
            if (comparer.Equals(StartFeature, feature))
            {
                // Sets the field directly so only one DataChanged event is raised, at the end of
                // the method.
                startFeature = null;
            }
            else if (comparer.Equals(EndFeature, feature))
            {
                endFeature = null;
            }
            else if (stopFeatures.Contains(feature))
            {
                stopFeatures.Remove(feature);
            }
            OnDataChanged();
        }

        /// <summary>
        /// Clears the list of features.
        /// </summary>
        public void ClearFeatures()
        {
            startFeature = null;
            endFeature = null;
            stopFeatures.Clear();
            OnDataChanged();
        }

        internal bool IsValidStartFeature(Feature feature, out string errorMessage)
        {
            if (validator == null)
            {
                errorMessage = null;
                return true;
            }
            return validator.IsValidStartFeature(feature, out errorMessage);
        }

        internal bool IsValidStopFeature(Feature feature, out string errorMessage)
        {
            if (validator == null)
            {
                errorMessage = null;
                return true;
            }
            return validator.IsValidStopFeature(feature, out errorMessage);
        }

        internal bool IsValidEndFeature(Feature feature, out string errorMessage)
        {
            if (validator == null)
            {
                errorMessage = null;
                return true;
            }
            return validator.IsValidEndFeature(feature, out errorMessage);
        }

        private bool AlreadyExists(Feature newFeature)
        {
            bool newFeatureAlreadyExists = false;
            // Start and end are compared by feature id; the stop list uses the list's own
            // equality.
            if (FeatureIdEqualityComparer.Instance.Equals(StartFeature, newFeature) ||
                FeatureIdEqualityComparer.Instance.Equals(EndFeature, newFeature) ||
                stopFeatures.Contains(newFeature))
            {
                newFeatureAlreadyExists = true;
            }
            return newFeatureAlreadyExists;
        }

        public override void RetrieveSettings()
        {
        }

        public override void SaveSettings()
        {
            // Only stop-condition settings are saved; the chosen features are not kept.
            if (assembleStopConditionData != null)
            {
                assembleStopConditionData.SaveSettings();
            }
        }
    }
}
