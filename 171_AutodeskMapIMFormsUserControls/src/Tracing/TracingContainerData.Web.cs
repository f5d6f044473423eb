using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Tracing;
using Autodesk.Map.IM.Collections.Generic;

namespace Autodesk.Map.IM.Forms.UserControls.Tracing
{
    /// <summary>
    /// Represents container data for tracing.
    /// </summary>
    public class TracingContainerData : AbstractTracingData, ITracingContainerData, ITracing, IDisposable
    {
        /// <summary>
        /// Represents the selected trace template.
        /// </summary>
        private NetworkSearchTemplate selectedNetworkSearchTemplate;

        /// <summary>
        /// List of start features.
        /// </summary>
        IList<Feature> startFeatures;
        /// <summary>
        /// List of end features.
        /// </summary>
        private IList<Feature> endFeatures;
        /// <summary>
        /// List of stop features.
        /// </summary>
        private IList<Feature> stopFeatures;

        /// <summary>
        /// Stores the structured stop conditions.
        /// </summary>
        private ICollection<NetworkSearchCondition> stopConditions;


        /// <summary>
        /// Stays All until UpdateRelatedProperty takes a direction from a template whose algorithm
        /// supports directions.
        /// </summary>
        private NetworkSearchTemplate.TraceDirection traceDirection = NetworkSearchTemplate.TraceDirection.Both;

        /// <summary>
        /// Starts as true; UpdateRelatedProperty brings it into line with the selected algorithm.
        /// </summary>
        private bool supportsDirections = true;

        private bool includeStopFeatures;
        private bool isStartFeatureSelectionAllowed;
        private bool isMultipleStartFeatureSelectionAllowed;
        private bool isStopFeatureSelectionAllowed;
        /// <summary>
        /// isEndFeatureButtonEnabled is the backing field of IsEndFeatureSelectionAllowed.
        /// </summary>
        private bool isEndFeatureButtonEnabled;
        private bool isMultipleEndFeatureSelectionAllowed;

        /// <summary>
        /// Initializes a new instance of the <see cref="TracingContainerData"/> class.
        /// </summary>
        /// <param name="abstractTracingController">The abstract tracing controller.</param>
        public TracingContainerData(AbstractTracingController abstractTracingController)
            : base(abstractTracingController)
        {
            // Add event handler
            PropertyChanged += TracingContainerData_PropertyChanged;
        }

        /// <summary>
        /// Represents the selected trace template.
        /// </summary>
        public NetworkSearchTemplate SelectedNetworkSearchTemplate
        {
            get
            {
                return selectedNetworkSearchTemplate;
            }
            set
            {
                // A null template is ignored, so once a template is chosen this setter cannot
                // clear it.
                if (value == null)
                {
                    return;
                }
                // Set it
                selectedNetworkSearchTemplate = value;
                // The change is announced before UpdateRelatedProperty runs. Listeners therefore
                // see the new template while the flags and feature lists still hold the values
                // derived from the previous one.
                NotifyPropertyChanged("SelectedNetworkSearchTemplate");
                UpdateRelatedProperty();
            }
        }


        /// <summary>
        /// List of start features
        /// </summary>
        public IList<Feature> StartFeatures
        {
            get
            {
                // Created on first read, so the getter never returns null. Assigning null, as
                // UpdateRelatedProperty does, yields a fresh empty list on the next read.
                if (startFeatures == null)
                {
                    startFeatures = new List<Feature>();
                }
                return startFeatures;
            }

            set
            {
                // The list is stored as given. The Add and Remove methods change the same list in
                // place and then assign it back here, and that assignment is what raises the
                // change notification.
                startFeatures = value;
                NotifyPropertyChanged("StartFeatures");
            }
        }

        /// <summary>
        /// List of end features
        /// </summary>
        public IList<Feature> EndFeatures
        {
            get
            {
                if (endFeatures == null)
                {
                    endFeatures = new List<Feature>();
                }
                return endFeatures;
            }

            set
            {
                endFeatures = value;
                NotifyPropertyChanged("EndFeatures");
            }
        }

        /// <summary>
        /// List of stop features
        /// </summary>
        public IList<Feature> StopFeatures
        {
            get
            {
                if (stopFeatures == null)
                {
                    stopFeatures = new List<Feature>();
                }
                return stopFeatures;
            }

            set
            {
                stopFeatures = value;
                NotifyPropertyChanged("StopFeatures");
            }
        }

        /// <summary>
        /// UpdateRelatedProperty sets this to the point feature classes for a Prim spanning tree
        /// algorithm, and to null for any other algorithm on a logical topology.
        /// </summary>
        public ICollection<FeatureClass> TracingValidatorFilteredFeatureClasses
        {
            get;
            set;
        }

        /// <summary>
        /// Set from the algorithm's MinStartItems. While false, AddStartFeature and
        /// AddStartFeatures do nothing, and no start feature is needed to trace.
        /// </summary>
        public bool IsStartFeatureSelectionAllowed
        {
            get
            {
                return isStartFeatureSelectionAllowed;
            }

            set
            {
                isStartFeatureSelectionAllowed = value;
                NotifyPropertyChanged("IsStartFeatureSelectionAllowed");
            }
        }

        /// <summary>
        /// Set from MaxStartItems greater than 1. While false, adding a start feature replaces the
        /// current one instead of appending.
        /// </summary>
        public bool IsMultipleStartFeatureSelectionAllowed
        {
            get
            {
                return isMultipleStartFeatureSelectionAllowed;
            }

            set
            {
                isMultipleStartFeatureSelectionAllowed = value;
                NotifyPropertyChanged("IsMultipleStartFeatureSelectionAllowed");
            }
        }

        public bool IsStopFeatureSelectionAllowed
        {
            get
            {
                return isStopFeatureSelectionAllowed;
            }

            set
            {
                isStopFeatureSelectionAllowed = value;
                NotifyPropertyChanged("IsStopFeatureSelectionAllowed");
            }
        }

        /// <summary>
        /// Set from the algorithm's MinEndItems. While false, end features cannot be added and none
        /// are needed to trace.
        /// </summary>
        public bool IsEndFeatureSelectionAllowed
        {
            get
            {
                return isEndFeatureButtonEnabled;
            }

            set
            {
                isEndFeatureButtonEnabled = value;
                NotifyPropertyChanged("IsEndFeatureSelectionAllowed");
            }
        }

        public bool IsMultipleEndFeatureSelectionAllowed
        {
            get
            {
                return isMultipleEndFeatureSelectionAllowed;
            }

            set
            {
                isMultipleEndFeatureSelectionAllowed = value;
                NotifyPropertyChanged("IsMultipleEndFeatureSelectionAllowed");
            }
        }

        /// <summary>
        /// Forced to All when the algorithm has no directions; otherwise taken from the selected
        /// template.
        /// </summary>
        public NetworkSearchTemplate.TraceDirection TraceDirection
        {
            get
            {
                return traceDirection;
            }
            set
            {
                traceDirection = value;
                NotifyPropertyChanged("TraceDirection");
            }
        }

        public bool SupportsDirections
        {
            get
            {
                return supportsDirections;
            }
            set
            {
                supportsDirections = value;
                NotifyPropertyChanged("SupportsDirections");
            }
        }

        /// <summary>
        /// Gets or sets the structured stop conditions.
        /// </summary>
        /// <value>
        /// The structured stop conditions.
        /// </value>
        public ICollection<NetworkSearchCondition> StopConditions
        {
            // Unlike the feature lists, this getter creates nothing and returns null until a
            // collection is assigned.
            get
            {
                return stopConditions;
            }
            set
            {
                stopConditions = value;
                NotifyPropertyChanged("StopConditions");
            }
        }

        #region ITracingContainerData Members Web Specific
        /// <summary>
        /// Indicates, if the data changed.
        /// </summary>
        public event EventHandler<EventArgs> DataChanged;

        /// <summary>
        /// Called, if data in container changed. Override this function for specific operation.
        /// </summary>
        public void OnDataChanged()
        {
            // DataChanged is raised with null event args, so handlers must not read e.
            if (DataChanged != null) DataChanged(this, null);
        }
        #endregion

        /// <summary>
        /// Indicates, if all conditions are fulfilled for tracing.
        /// </summary>
        /// <value>True, if all conditions are fulfilled for tracing</value>
        public bool IsTracingConditionFulfilled
        {
            get
            {
                // Tracing needs a template, plus at least one start or end feature only where that
                // selection is allowed. Stop features are never required. For example, a template
                // allowing only start features is ready with one start feature and no end feature.
                if (SelectedNetworkSearchTemplate == null)
                {
                    return false;
                }
                if (IsStartFeatureSelectionAllowed && StartFeatures.Count == 0)
                {
                    return false;
                }
                if (IsEndFeatureSelectionAllowed && EndFeatures.Count == 0)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Add a single start feature.
        /// </summary>
        /// <param name="feature">The feature to add</param>
        public void AddStartFeature(Feature feature)
        {
            // Check
            if (feature == null)
            {
                return;
            }
            // Check if it is allowed to add a start feature
            if (IsStartFeatureSelectionAllowed == false)
            {
                // While start selection is not allowed, the call is ignored rather than rejected.
                return;
            }
            // Check if the feature already exists
            if (AlreadyExists(feature) == false)
            {
                // Check if multiple features are allowed
                if (IsMultipleStartFeatureSelectionAllowed == true)
                {
                    // GetUpdatedFeatureList returns the same list it was given; assigning it back
                    // raises the notification.
                    StartFeatures = GetUpdatedFeatureList(StartFeatures, feature, true);
                }
                else
                // Only one feature is allowed, so replace it
                {
                    // With single selection, a new feature replaces the current one. For example,
                    // [A] plus B becomes [B].
                    StartFeatures = new List<Feature>()
                    {
                        feature
                    };
                }
            }
        }

        /// <summary>
        /// Add multiple features as start feature.
        /// </summary>
        /// <param name="features">The features to add</param>
        public void AddStartFeatures(ICollection<Feature> features)
        {
            // Check
            if (features == null)
            {
                // Only null returns early. An empty collection still reaches the assignment below
                // and raises a change notification.
                return;
            }

            // Check if it is allowed to add a start feature
            if (IsStartFeatureSelectionAllowed == false)
            {
                return;
            }

            // Store local
            IList<Feature> items = StartFeatures;

            // Iterate the features and add it
            foreach (Feature feature in features)
            {
                // Check if the feature already exists
                if (AlreadyExists(feature) == false)
                {
                    // Check if multiple features are allowed
                    if (IsMultipleStartFeatureSelectionAllowed == true)
                    {
                        items = GetUpdatedFeatureList(items, feature, true);
                    }
                    else
                    // Only one feature is allowed, so replace it
                    {
                        // In single mode the last new feature of the batch wins. For example, [A]
                        // plus {B, C} becomes [C].
                        items = new List<Feature>()
                        {
                            feature
                        };
                    }
                }
            }
            // One assignment after the loop raises a single notification for the whole batch.
            StartFeatures = items;
        }


        /// <summary>
        /// Add a stop feature.
        /// </summary>
        /// <param name="feature">The feature to add</param>
        public void AddStopFeature(Feature feature)
        {
            // Check
            if (feature == null)
            {
                return;
            }

            // Check if the feature already exists
            if (AlreadyExists(feature) == false)
            {
                // Stop features have no single-selection mode; each new feature is appended.
                StopFeatures = GetUpdatedFeatureList(StopFeatures, feature, true);
            }
        }

        /// <summary>
        /// Add multiple features as stop features.
        /// </summary>
        /// <param name="features">The features to add</param>
        public void AddStopFeatures(ICollection<Feature> features)
        {
            // Check
            if (features == null || features.Count == 0)
            {
                // Unlike the start and end batch methods, an empty collection also returns here,
                // so no notification is raised.
                return;
            }

            // Store local
            IList<Feature> items = StopFeatures;

            // Iterate the features and add it
            foreach (Feature feature in features)
            {
                // Check if the feature already exists
                if (AlreadyExists(feature) == false)
                {
                    items = GetUpdatedFeatureList(items, feature, true);
                }
            }
            StopFeatures = items;
        }

        /// <summary>
        /// Add an end feature
        /// </summary>
        /// <param name="feature">The feature to add</param>
        public void AddEndFeature(Feature feature)
        {
            // Check
            if (feature == null)
            {
                return;
            }
            // Check if it is allowed to add an end feature
            if (IsEndFeatureSelectionAllowed == false)
            {
                return;
            }
            // Check if the feature already exists
            if (AlreadyExists(feature) == false)
            {
                // Check if multiple features are allowed
                if (IsMultipleEndFeatureSelectionAllowed == true)
                {
                    EndFeatures = GetUpdatedFeatureList(EndFeatures, feature, true);
                }
                else
                // Only one feature is allowed, so replace it
                {
                    // Same replacement rule as for start features: [A] plus B becomes [B].
                    EndFeatures = new List<Feature>()
                    {
                        feature
                    };
                }
            }
        }

        /// <summary>
        /// Add multiple features as end feature.
        /// </summary>
        /// <param name="features">The features to add</param>
        public void AddEndFeatures(ICollection<Feature> features)
        {
            // Check
            if (features == null)
            {
                return;
            }
            // Check if it is allowed to add an end feature
            if (IsEndFeatureSelectionAllowed == false)
            {
                return;
            }

            // Store local
            IList<Feature> items = EndFeatures;

            // Iterate the features and add it
            foreach (Feature feature in features)
            {
                // Check if the feature already exists
                if (AlreadyExists(feature) == false)
                {
                    // Check if multiple features are allowed
                    if (IsMultipleEndFeatureSelectionAllowed == true)
                    {
                        items = GetUpdatedFeatureList(items, feature, true);
                    }
                    else
                    // Only one feature is allowed, so replace it
                    {
                        items = new List<Feature>()
                        {
                            feature
                        };
                    }
                }
            }
            // One notification for the whole batch; an empty, non-null collection still raises it.
            EndFeatures = items;
        }

        /// <summary>
        /// Remove a feature. The feature will be removed from wherever it exists.
        /// </summary>
        /// <param name="feature">The feature to remove</param>
        public void RemoveFeature(Feature feature)
        {
            // Check
            if (feature == null)
            {
                return;
            }

            // Check the where the feature exists and remove it
            if (StartFeatures.Contains(feature))
            {
                // Lists are checked in the order start, stop, end, and only the first one holding
                // the feature is changed. The Add methods keep a feature in at most one list.
                StartFeatures = GetUpdatedFeatureList(StartFeatures, feature, false);
            }
            else if (StopFeatures.Contains(feature))
            {
                StopFeatures = GetUpdatedFeatureList(StopFeatures, feature, false);
            }
            else if (EndFeatures.Contains(feature))
            {
                EndFeatures = GetUpdatedFeatureList(EndFeatures, feature, false);
            }
        }

        #region ITracing Members Web Specific
        /// <summary>
        /// Specifies whether a tracing stop was required.
        /// </summary>
        public TracingAlgorithm.IsCancelRequested CancelRequested
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Specifies the specified tracing type.
        /// </summary>
        public Direction Direction
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Specifies whether stop feature should be included in tracing result.
        /// </summary>
        public bool IncludeStopFeatures
        {
            get
            {
                return includeStopFeatures;
            }
            set
            {
                includeStopFeatures = value;
                NotifyPropertyChanged("IncludeStopFeatures");
            }
        }

        /// <summary>
        /// Array of considered stops id's
        /// </summary>
        public Autodesk.Map.IM.Collections.Generic.HashSet<long> TemporaryStopIds
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        public IDictionary<long, TemporaryStopType> TemporaryStopIdStates
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Specifies the specified tracing type.
        /// </summary>
        public TraceType TraceType
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Collection of different tracing algorithms.
        /// </summary>
        public TracingAlgorithms TracingAlgorithms
        {
            get
            {
                throw new NotImplementedException();
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Disposes this instance.
        /// </summary>
        public void Dispose()
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Update all values to depending on the selected NetworkSearchTemplate
        /// </summary>
        private void UpdateRelatedProperty()
        {
            // Only change relevant values
            if (SelectedNetworkSearchTemplate != null)
            {
                // This lookup casts Topology to LogicalTopology and runs before the switch on
                // Topology.Type.
                TracingAlgorithms tracingAlgorithms = new LogicalTopology.Tracing.LogicalTracingAlgorithms((Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology)Topology);
                // The algorithm is chosen by the template's Type, and all flags below are derived
                // from it.
                TracingAlgorithm tracingAlgorithm = tracingAlgorithms.GetAlgorithm((Autodesk.Map.IM.Tracing.TraceType)selectedNetworkSearchTemplate.Type);

                // Update the point feature classes for the selected NetworkSearchTemplate
                switch (Topology.Type)
                {
                    case TopologyType.Logical:
                        LogicalTopology.Tracing.LogicalTopologyPrimSpanningTree primSpanningTree =
                            tracingAlgorithm as
                            LogicalTopology.Tracing.LogicalTopologyPrimSpanningTree;
                        // The Prim Spanning Tree is only usable with point feature classes
                        if (primSpanningTree != null)
                        {
                            Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology owner = Topology as Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology;
                            if (owner == null)
                            {
                                throw new InvalidOperationException("The LogicalTopology cannot be null.");
                            }
                            List<FeatureClass> pointFeatureClasses = new List<FeatureClass>();
                            // Only base classes that the spanning tree accepts as points go into
                            // the validator filter.
                            foreach (FeatureClass featureClass in owner.BaseClasses)
                            {
                                if (primSpanningTree.IsPoint(featureClass))
                                {
                                    pointFeatureClasses.Add(featureClass);
                                }
                            }
                            TracingValidatorFilteredFeatureClasses = pointFeatureClasses;

                            // Now remove all currently selected start features that have a non-point feature class.
                            if (StartFeatures.Count > 0)
                            {
                                List<Feature> features = new List<Feature>();
                                foreach (Feature startFeature in StartFeatures)
                                {
                                    if (TracingValidatorFilteredFeatureClasses.Contains(startFeature.FeatureClass))
                                    {
                                        features.Add(startFeature);
                                        break;
                                    }
                                }
                                StartFeatures = features;
                            }
                        }
                        else
                        {
                            // Null means no filtering for algorithms other than the Prim spanning
                            // tree.
                            TracingValidatorFilteredFeatureClasses = null;
                        }
                        break;
                    default:
                        throw new NotImplementedException();
                }

                // Setters always notify, so a value is assigned only when it changes, to avoid
                // redundant DataChanged events. The flag checks below follow the same pattern.
                if (SupportsDirections != tracingAlgorithm.SupportsDirections)
                {
                    SupportsDirections = tracingAlgorithm.SupportsDirections;
                }

                // Update TraceDirection
                if (tracingAlgorithm.SupportsDirections == false)
                {
                    TraceDirection = NetworkSearchTemplate.TraceDirection.Both;
                }
                else
                {
                    TraceDirection = SelectedNetworkSearchTemplate.Direction;
                }

                // Update IsMultipleStartFeatureSelection and IsMultipleEndFeatureSelection
                if (tracingAlgorithm.MaxStartItems > 1)
                {
                    // The multiple-selection checks run before the minimum checks. A list is
                    // therefore first cut to one item, and then cleared entirely if the algorithm
                    // needs no such features.
                    if (IsMultipleStartFeatureSelectionAllowed == false)
                    {
                        IsMultipleStartFeatureSelectionAllowed = true;
                    }
                }
                else
                {
                    if (IsMultipleStartFeatureSelectionAllowed == true)
                    {
                        IsMultipleStartFeatureSelectionAllowed = false;
                    }
                    // Remove all start features apart of the first
                    if (StartFeatures.Count > 1)
                    {
                        // The first feature is kept. For example, [A, B, C] becomes [A].
                        StartFeatures = new List<Feature>() { StartFeatures[0] };
                    }
                }

                // Update IsStartFeatureSelection
                if (tracingAlgorithm.MinStartItems > 0)
                {
                    if (IsStartFeatureSelectionAllowed == false)
                    {
                        IsStartFeatureSelectionAllowed = true;
                    }
                }
                else
                {
                    if (IsStartFeatureSelectionAllowed == true)
                    {
                        IsStartFeatureSelectionAllowed = false;
                    }
                    // Remove all start features
                    if (StartFeatures.Count > 0)
                    {
                        // Null is assigned instead of an empty list; the getter recreates an empty
                        // list on the next read.
                        StartFeatures = null;
                    }
                }

                // Update IsMultipleEndFeatureSelection
                if (tracingAlgorithm.MaxEndItems > 1)
                {
                    if (IsMultipleEndFeatureSelectionAllowed == false)
                    {
                        IsMultipleEndFeatureSelectionAllowed = true;
                    }
                }
                else
                {
                    if (IsMultipleEndFeatureSelectionAllowed == true)
                    {
                        IsMultipleEndFeatureSelectionAllowed = false;
                    }
                    // Remove all end features apart of the first
                    if (EndFeatures.Count > 1)
                    {
                        // The first end feature is kept. For example, [A, B] becomes [A].
                        EndFeatures = new List<Feature>() { EndFeatures[0] };
                    }
                }

                // Update IsEndFeatureSelection
                if (tracingAlgorithm.MinEndItems > 0)
                {
                    if (IsEndFeatureSelectionAllowed == false)
                    {
                        IsEndFeatureSelectionAllowed = true;
                    }
                }
                else
                {
                    if (IsEndFeatureSelectionAllowed == true)
                    {
                        IsEndFeatureSelectionAllowed = false;
                    }
                    // Remove all end features
                    if (EndFeatures.Count > 0)
                    {
                        EndFeatures = null;
                    }
                }
            }
        }

        /// <summary>
        /// Checks if the feature already exists.
        /// </summary>
        /// <param name="newFeature">The feature</param>
        /// <returns>True if it already exists, false if not</returns>
        private bool AlreadyExists(Feature newFeature)
        {
            // Check
            if (newFeature == null)
            {
                // Null counts as not present. Every caller has already returned on null before
                // this point.
                return false;
            }

            // The feature with the FID shall only be added once. So check if existing
            bool alreadyExists = false;
            // All three lists are searched, so a feature that is already a stop feature cannot be
            // added as a start or end feature until it is removed.
            if (StartFeatures.Contains(newFeature)
                || StopFeatures.Contains(newFeature)
                || EndFeatures.Contains(newFeature))
            {
                alreadyExists = true;
            }
            return alreadyExists;
        }

        /// <summary>
        /// Returns an updated features list. This method removes or adds a feature according to the <c>addFeature</c> parameter.
        /// </summary>
        /// <param name="features">The feature list</param>
        /// <param name="feature">The feature to add</param>
        /// <param name="addFeature"><c>True</c> to add the feature, <c>false</c> to remove the feature</param>
        /// <returns>Updated feature list</returns>
        private IList<Feature> GetUpdatedFeatureList(IList<Feature> features, Feature feature, bool addFeature)
        {
            // Check
            if (features == null)
            {
                // The given list is changed in place and returned; no copy is made.
                throw new ArgumentNullException("features");
            }
            if (feature == null)
            {
                throw new ArgumentNullException("feature");
            }
            // Update
            if (addFeature)
            {
                // No duplicate check is made here; callers check AlreadyExists first.
                features.Add(feature);
            }
            else
            {
                features.Remove(feature);
            }
            // Return
            return features;
        }

        /// <summary>
        /// Called if tracing container data changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TracingContainerData_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Every property change on this object is forwarded as DataChanged.
            OnDataChanged();
        }

        #endregion
    }
}
