using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.LogicalTopology.FeatureRules;
using Autodesk.Map.IM.LogicalTopology.Initialization;
using Autodesk.Map.IM.LogicalTopology.OnlineMode;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.Tools;
using JetBrains.Annotations;
using Attribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.Modules.Electric.Common.Topology
{
    using Link = Autodesk.Map.IM.LogicalTopology.OnlineMode.Link;
	/// <summary>
	/// Common topology updater used by modules for managing electric topology using the Autodesk.Map.IM.LogicalTopology topology adapter. This base class
	/// provides a implementation of the TopologyUpdater for topologies that are connection based using TopologyTransaction.
	/// </summary>
	public abstract class CommonElectricTopologyUpdater : TopologyUpdater
	{
        /// <summary>
        /// Set while an add, modify or remove is being handled; those handlers do nothing while it
        /// is true, so link changes they make themselves do not trigger another round of updates.
        /// </summary>
        public BoolFlag updating = new BoolFlag(false);

        /// <summary>
        /// While true, AddFeature, ModifyFeature and RemoveFeature skip all link maintenance.
        /// AddFeature and ModifyFeature still report the topology as updated.
        /// </summary>
        public BoolFlag suspended = new BoolFlag(false);

        /// <summary>
        /// The feature item fetcher used to fetch electric features.
        /// </summary>
        private IFeatureItemFetcher featureItemFetcher;

        /// <summary>
        /// Caches information about value propagators for features. This is an optimization to avoid having to recreate
        /// value propagators for every topology update. For large complex networks the call to get_electric_connections can be very costly.
        /// While the value propagator is defined, it is assumed that there aren't any write operations to the network in a way that would
        /// change connections. When an editing tool completes an edits sequence, and before any write operations to the database
        /// the editing tool should clear out this cache. I.e. a new edit sequence is started, and this cache will then be empty.
        /// </summary>
        private readonly HashMap<Feature, ElectricValuesPropagator> valuePropagators = new HashMap<Feature, ElectricValuesPropagator>(FeatureIdEqualityComparer.Instance);

        /// <summary>
        /// Cache for observed feature classes in the value propagators. This is for performance purpose to avoid too many registrations of events.
        /// </summary>
        private readonly Autodesk.Map.IM.Collections.Generic.HashSet<long> observedFeatureClasses = new Autodesk.Map.IM.Collections.Generic.HashSet<long>();

        /// <summary>
        /// A cache of connections that have updater(s) registered.
        /// </summary>
        private static readonly WeakReferenceHashMap<TBConnection, CommonElectricTopologyUpdater> connectionToTopologyUpdaters =
            new WeakReferenceHashMap<TBConnection, CommonElectricTopologyUpdater>(
                EqualityComparers.ReferenceEqualityComparer<TBConnection>.Instance);

        /// <summary>
        /// Raised when a feature that is not a stop feature is removed while it belongs to a
        /// circuit, after the circuit has been marked as not configured.
        /// </summary>
        public event EventHandler<CircuitEventArgs> CircuitFailure;

        public event EventHandler<CircuitEventArgs> VoltageFailure;

        /// <summary>
        /// Raised after the circuit has been marked as not phase configured.
        /// </summary>
        public event EventHandler<CircuitEventArgs> PhaseFailure;

        /// <summary>
        /// Raised before links are created. Handlers may list features in CancelLinkGeomFeatures so
        /// that no link is made to them.
        /// </summary>
        public event EventHandler<LinksCreatingCancelEventArgs> LinkCreating;

        /// <summary>
        /// This method is called when the updater is loaded. It registers the topology updater to
        /// the <see cref="TBConnection"/>. If you need other resources to be loaded, you 
        /// have to override this method and call the base method.
        /// </summary>
        /// <param name="sender">Source of the event (should be null).</param>
        /// <param name="e">Additional event informations (should be null).</param>
        public override void OnLoad(object sender, EventArgs e)
        {
            base.OnLoad(sender, e);
            // Registers this updater under its connection so GetTopologyUpdater can find it. The
            // key is matched by reference, so only the same connection object finds it again.
            connectionToTopologyUpdaters.Put(Connection, this);
        }

        /// <summary>
        /// This method is called when the updater is unloading. If you need to unload 
        /// other ressources, you have to override this method and call the base method.
        /// </summary>
        /// <param name="sender">Source of the event (should be null).</param>
        /// <param name="e">Additional event informations (should be null).</param>
        public override void OnUnload(object sender, EventArgs e)
        {
            base.OnUnload(sender, e);
            if (Connection != null)
            {
                // The connection may already be gone at unload, and then there is nothing to
                // remove. Without this removal a later lookup could return an updater that has
                // been unloaded.
                connectionToTopologyUpdaters.Remove(Connection);
            }
        }

        /// <summary>
        /// Get a reference to the feature item fetcher used to fetch electric features. 
        /// </summary>
        [NotNull]
        public IFeatureItemFetcher FeatureItemFetcher
        {
            get
            {
                // Created lazily on first use and then reused for the life of the updater.
                if (featureItemFetcher == null)
                {
                    featureItemFetcher = Modules.Common.API.FeatureItemFetcher.GetInstance(Connection, "ElectricFeatureFetcher", true);
                }
                return featureItemFetcher;
            }
        }

        /// <summary>
        /// Gets or sets the value propagator for a feature.
        /// </summary>
        /// <param name="feature">The feature.</param>
        /// <returns>The value propagator, if any.</returns>
        [CanBeNull]
        public ElectricValuesPropagator this[[NotNull] Feature feature]
		{
            get
            {
                if (feature == null)
                {
                    throw new ArgumentNullException("feature");
                }
                ElectricValuesPropagator propagator;
                // TryGetValue leaves the out value null when the feature is not cached, so a
                // missing entry returns null.
                valuePropagators.TryGetValue(feature, out propagator);
                return propagator;
            }
            set
            {
                if (feature == null)
                {
                    throw new ArgumentNullException("feature");
                }
                if (value == null)
                {
                    valuePropagators.Remove(feature);
                    observedFeatureClasses.Remove(feature.FeatureClass.ID);
                    return;
                }
                valuePropagators[feature] = value;
                // Features are matched by ID, so assigning again for the same feature replaces the
                // old propagator.
                ObserveFeature(feature);
            }
        }

        /// <summary>
        /// Observes a feature for update to feature class.
        /// </summary>
        /// <param name="feature">The feature.</param>
        private void ObserveFeature(Feature feature)
        {
            if (feature == null)
            {
                return;
            }

            // Only observe the feature class once
            if (observedFeatureClasses.Put(feature.FeatureClass.ID))
            {
                // React if the value propagator seems to be invalidated due to updates
                // to the feature class, this could happen (for reconnection) when the AFC is configured.
                feature.FeatureClass.Updated += FeatureClassUpdated;
                // Inserts run through the same handler as updates.
                feature.FeatureClass.Inserted += FeatureClassUpdated;
            }
        }

        /// <summary>
        /// Called when an updated occurs to this feature class.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="featureEventArgs">The feature event args.</param>
        private void FeatureClassUpdated(object sender, Events.FeatureEventArgs featureEventArgs)
        {
            ElectricValuesPropagator propagator;
            if (valuePropagators.TryGetValue(featureEventArgs.Feature, out propagator))
            {
                // Remove and add again. 
                valuePropagators.Remove(featureEventArgs.Feature);
                valuePropagators.Put(featureEventArgs.Feature, propagator);
            }
        }

        /// <summary>
        /// This topology updater cannot initialize topologies fully, since the update is
        /// made online instead.
        /// </summary>
        /// <param name="topology">The topology description.</param>
        /// <returns><c>false</c>, always.</returns>
        public override bool HandleInitializationOf(
			Data.Doc.Topologies.LogicalTopology topology)
		{
			// Initialization is never handled here. Links are kept up to date feature by feature
			// as edits happen.
			return false;
		}

        /// <summary>
        /// This topology updater handles the online mode of electric topologies.
        /// </summary>
        /// <param name="topology">The topology description.</param>
        /// <returns><c>true</c> if the topology is an electric topology.</returns>
        public override bool HandleOnlineModeOf(
            Data.Doc.Topologies.LogicalTopology topology)
        {
            return IsElectricTopology(topology);
        }

        /// <summary>
        /// This method fills the specified collection with all FeatureClasses that are supported
        /// by this TopologyUpdater, for a certain topology.
        /// </summary>
        /// <param name="topology">The topology to be updated.</param>
        /// <returns>Inspect this instance of <see cref="List{FeatureClass}"/>.</returns>
        public override IList<FeatureClass> GetSupportedFeatureClasses(Data.Doc.Topologies.LogicalTopology topology)
        {
            // If the topology is not electric, the list comes back empty instead of null.
            List<FeatureClass> supportedBaseClasses = new List<FeatureClass>();
            if (IsElectricTopology(topology))
            {
                foreach (FeatureClass baseClass in topology.BaseClasses)
                {
                    supportedBaseClasses.Add(baseClass);
                }
            }
            return supportedBaseClasses;
        }

        /// <summary>
        /// This method is used to determine if the topology is an "Electric Topology". 
        /// </summary>
        /// <param name="topology">The topology.</param>
        /// <returns></returns>
        protected abstract bool IsElectricTopology(Data.Doc.Topologies.LogicalTopology topology);

        /// <summary>
        /// This method returns a list of all attributes needed for a certain FeatureClass. 
        /// The list does not contain the polygon/line/geometry field.
        /// </summary>
        /// <param name="topology">The topology to be updated.</param>
        /// <param name="fc">The feature class.</param>
        /// <returns>Inspect this instance of <see cref="List{Attribute}"/> result.</returns>
        public override IList<Attribute> GetNeededAttributes(Data.Doc.Topologies.LogicalTopology topology, FeatureClass fc)
		{
			// One attribute is taken to be the primary key, so a class whose only attribute is the
			// key gets null rather than an empty list.
			int attributeCount = fc.Attributes.Count - 1;

			if (attributeCount <= 0)
			{
				return null;
			}

			// The count is used only to size the list. Every attribute that is not a primary key
			// is added.
			List<Attribute> attributes = new List<Attribute>(attributeCount);

			foreach (Attribute attribute in fc.Attributes)
			{
				if (!attribute.IsPrimaryKey)
				{
					attributes.Add(attribute);
				}
			}

			return attributes;
		}

		/// <summary>
		/// Always throws NotSupportedException. Only available in offline mode.
        /// </summary>
        /// <param name="db">The Autodesk.Map.IM.LogicalTopology.InitializationInMemoryDb.</param>
        /// <param name="tolerance">The tolerance to use.</param>
        /// <param name="fidGetter">A fid getter.</param>
        /// <param name="connectionsCreated">Is <c>true</c> if at least one connection is created.</param>
        public override void CreateLiveConnections(InMemoryDb db, Tolerance tolerance, FidGetter fidGetter, ref bool connectionsCreated)
		{
			// Live connections are never built in bulk here, because this updater works only in
			// online mode.
			throw new NotSupportedException();
		}

        /// <summary>
        /// This method is called by the TopologyAdapter when a new feature is created.
        /// </summary>
        /// <param name="feature">The new feature.</param>
        /// <param name="trans">A <see cref="TopologyTransaction"/>.</param>
        /// <param name="topologyUpdated">Is <c>true</c> if the topology has been updated.</param>
        public override void AddFeature(TopologyFeature feature, TopologyTransaction trans, ref bool topologyUpdated)
        {
            // Skipped when the call comes from inside an update already running, or when updates
            // are suspended. topologyUpdated is still set to true afterwards, so other updaters
            // will not handle the feature either.
            if (!updating.Value && !suspended.Value)
            {
                // The controller sets the flag for the whole block and clears it again on dispose,
                // even if an exception is thrown.
                using (updating.GetController(true))
                {
                    // If another updater has already handled the feature, no links are created
                    // here.
                    if (!topologyUpdated)
                    {
                        List<KeyValuePair<Feature, Data.Doc.Topologies.LogicalTopology.Flow>> interactingFeaturesToFlow =
                            new List<KeyValuePair<Feature, Data.Doc.Topologies.LogicalTopology.Flow>>();

                        SpatialFeature newSpatialFeature = trans.GetSpatialFeature(feature);
                        // flow is passed by ref to InteractsWith, which sets the flow of each
                        // candidate relative to the new feature. That value is stored with the
                        // candidate.
                        Data.Doc.Topologies.LogicalTopology.Flow flow = Data.Doc.Topologies.LogicalTopology.Flow.None;
                        foreach (TopologyFeature featureToTest in
                            trans.FindLinkCandidatesSpatially(feature, false))
                        {
                            SpatialFeature spatialCand =
                                trans.GetSpatialFeature(featureToTest);

                            if (newSpatialFeature.InteractsWith(
                                spatialCand, trans.Tolerance, out flow))
                            {
                                interactingFeaturesToFlow.Add(
                                    new KeyValuePair<Feature, Data.Doc.Topologies.LogicalTopology.Flow>(
                                     ConvertToFeature(featureToTest), flow));
                            }
                        }

                        // A new feature has no existing links, so there are no links to check
                        // again and no attributes to ignore.
                        MaintainLinks(trans, ConvertToFeature(feature), interactingFeaturesToFlow,
                            new List<Link>(), new System.Collections.Generic.HashSet<string>());
                    }
                }
            }
            // Set even when the work above was skipped, so the feature counts as handled by this
            // updater.
            topologyUpdated = true;
        }

        /// <summary>
        /// This method is called by the TopologyAdapter when a feature is modified.
        /// </summary>
        /// <param name="feature">The topology feature (updated).</param>
        /// <param name="oldFeature">The topology feature before the change.</param>
        /// <param name="trans">A <see cref="TopologyTransaction"/>.</param>
        /// <param name="topologyUpdated">Is <c>true</c> if the topology has been updated.</param>
        public override void ModifyFeature(TopologyFeature oldFeature, TopologyFeature feature,
            TopologyTransaction trans, ref bool topologyUpdated)
        {
            if (!updating.Value && !suspended.Value)
            {
                using (updating.GetController(true))
                {
                    if (!topologyUpdated)
                    {
                        SpatialFeature spatialFeature = trans.GetSpatialFeature(feature);
                        SpatialFeature oldSpatialFeature = trans.GetSpatialFeature(oldFeature);

                        HashMap<long, Link> oldLinks = new HashMap<long, Link>(EqualityComparers.Int64EqualityComparer.Instance);
                        List<Link> restoreLinks = new List<Link>();
                        // The old links are sorted. A link whose ends still touch when the old
                        // geometry is used is keyed by the other end's FID. A link whose ends no
                        // longer touch, or whose end is missing, is kept in restoreLinks for
                        // another check.
                        foreach (Link linkToCheck in trans.GetLinks(oldFeature, false))
                        {
                            SpatialFeature spatialFrom = trans.GetSpatialFeature(linkToCheck.From);
                            // The transaction may return the updated geometry for this feature, so
                            // the geometry from before the change is put in place here.
                            if (linkToCheck.FidFrom == oldFeature.Fid)
                            {
                                spatialFrom = oldSpatialFeature;
                            }
                            SpatialFeature spatialTo = trans.GetSpatialFeature(linkToCheck.To);
                            if (linkToCheck.FidTo == oldFeature.Fid)
                            {
                                spatialTo = oldSpatialFeature;
                            }
                            if (spatialFrom != null && spatialTo != null)
                            {
                                if (spatialFrom.InteractsWith(spatialTo, trans.Tolerance))
                                {
                                    // Add is used, not Put. A second link to the same other
                                    // feature would throw or clash, depending on how HashMap
                                    // handles duplicate keys.
                                    oldLinks.Add(linkToCheck.GetOtherFid(oldFeature.Fid), linkToCheck);
                                }
                                else
                                {
                                    restoreLinks.Add(linkToCheck);
                                }
                            }
                            else
                            {
                                restoreLinks.Add(linkToCheck);
                            }
                        }
                        List<KeyValuePair<Feature, Data.Doc.Topologies.LogicalTopology.Flow>> interactingFeaturesToFlow =
                            new List<KeyValuePair<Feature, Data.Doc.Topologies.LogicalTopology.Flow>>();

                        Autodesk.Map.IM.Collections.Generic.HashSet<long> olfFidsReFound = new Autodesk.Map.IM.Collections.Generic.HashSet<long>(
                            EqualityComparers.Int64EqualityComparer.Instance);

                        Data.Doc.Topologies.LogicalTopology.Flow flow = Data.Doc.Topologies.LogicalTopology.Flow.None;
                        foreach (TopologyFeature featureToTest in
                            trans.FindLinkCandidatesSpatially(feature, false))
                        {
                            SpatialFeature candSpatial =
                                trans.GetSpatialFeature(featureToTest);

                            // A candidate that still touches and already had a link keeps that
                            // link, which is checked again. Only candidates with no link are
                            // treated as new connections.
                            if (spatialFeature.InteractsWith(candSpatial, trans.Tolerance, out flow))
                            {
                                // Found again means the old link to this candidate is kept when
                                // the unmatched old links are removed below.
                                olfFidsReFound.Add(featureToTest.Fid);
                                Link linkFound;
                                if (oldLinks.TryGetValue(featureToTest.Fid, out linkFound))
                                {
                                    restoreLinks.Add(linkFound);
                                }
                                else
                                {
                                    interactingFeaturesToFlow.Add(
                                        new KeyValuePair<Feature, Data.Doc.Topologies.LogicalTopology.Flow>(
                                         ConvertToFeature(featureToTest), flow));
                                }
                            }
                        }

                        // Find which features that has been broken by attribute change.
                        System.Collections.Generic.HashSet<string> attributesToIgnore = new System.Collections.Generic.HashSet<string>();
                        IEnumerator<KeyValuePair<string, object>> oldAttributes = oldFeature.Attributes();
                        while (oldAttributes.MoveNext())
                        {
                            KeyValuePair<string, object> attribute = oldAttributes.Current;
                            // Only attributes that changed to null are collected. The propagator
                            // ignores them, because a cleared value could conflict with connected
                            // features.
                            if (!object.Equals(oldFeature[attribute.Key], feature[attribute.Key]) &&
                                object.Equals(null, feature[attribute.Key]))
                            {
                                attributesToIgnore.Add(attribute.Key);
                            }
                        }

                        MaintainLinks(trans, ConvertToFeature(feature), interactingFeaturesToFlow,
                            restoreLinks, attributesToIgnore);

                        // Remove old links that has not been reepropagated.
                        foreach (KeyValuePair<long, Link> linkToRemove in oldLinks)
                        {
                            if (!olfFidsReFound.Contains(linkToRemove.Key))
                            {
                                linkToRemove.Value.Remove();
                            }
                        }
                    }
                }
            }
            topologyUpdated = true;
        }

        /// <summary>
        /// This method is called by the TopologyAdapter when a feature is deleted.
        /// </summary>
        /// <param name="feature">The feature being deleted.</param>
        /// <param name="trans">A <see cref="TopologyTransaction"/>.</param>
        /// <param name="topologyUpdated">Is <c>true</c> if the topology has been updated.</param>
        public override void RemoveFeature(TopologyFeature feature,
            TopologyTransaction trans, ref bool topologyUpdated)
        {
            if (!updating.Value && !suspended.Value)
            {
                using (updating.GetController(true))
                {
                    if (!topologyUpdated)
                    {
                        ElectricFeature electricFeature = GetElectricFeature(feature);
                        // Stop features are left out, and so are features with no circuit.
                        // Removing any other electric feature makes its circuit fail.
                        if (electricFeature != null && !electricFeature.IsStopFeature && electricFeature.Circuit != null)
                        {
                            // Notify if the user has deleted a source device.
                            OnCircuitFailure(electricFeature.Circuit);
                        }

                        // All links of the deleted feature are removed, whatever their flow.
                        trans.RemoveAllLinks(feature);
                        topologyUpdated = true;
                    }
                    // This second assignment is also reached when topologyUpdated was already
                    // true. It does not run when updates are skipped, which is unlike AddFeature
                    // and ModifyFeature.
                    topologyUpdated = true;
                }
            }
        }

        /// <summary>
        /// This method handles when a feature has been split to new pieces. It updates the
        /// connections accordingly.
        /// </summary>
        /// <param name="oldFeature">The old TopologyFeature.</param>
        /// <param name="newFeatures">The new featueres that the old feature has been split into.</param>
        /// <param name="trans">A <see cref="TopologyTransaction"/>.</param>
        /// <param name="topologyUpdated">Is <c>true</c> if the topology has been updated.</param>
        public override void SplitFeature(TopologyFeature oldFeature, IList<TopologyFeature> newFeatures, TopologyTransaction trans, ref bool topologyUpdated)
        {
            // Only conductors are handled. Any other split feature keeps its links as they are.
            Feature oldApiFeature = ConvertToFeature(oldFeature);
            IConductor conductor = Conductor.Get(oldApiFeature);

            // If this is a conductor placed outside on a structure, dont bother.
            if ((conductor == null) || conductor.ExternalStructureFID != null)
            {
                return;
            }

            ICollection<Link> links = trans.GetLinks(oldFeature, false);
            if (links.Count > 0)
            {
                // For each link check if any of the features has been split.
                foreach (Link link in links)
                {
                    // Assume that the From is a device.
                    bool isDevice = true;
                    IDevice myDevice = GetInternalDevice(link.From);
                    if (myDevice == null)
                    {
                        myDevice = GetInternalDevice(link.To);
                        isDevice = false;
                    }

                    // If any of the To or From of a link is a device.
                    if (myDevice != null)
                    {
                        // Retrive the structure it is placed on. We require that a device is placed on a structure.
                        IExternalStructureFeatureItem externalStructureFeatureItem = (myDevice).ExternalStructure;

                        TopologyFeature deviceFeature = null;
                        TopologyFeature conductorFeature = null;
                        if (isDevice)
                        {
                            deviceFeature = link.From;
                            // In this branch the device is From, and the conductor end becomes the
                            // new piece that touches the device's structure.
                            conductorFeature = GetInteractingTopologyFeature(newFeatures,
                                externalStructureFeatureItem.Geometry, externalStructureFeatureItem.Tolerance);
                        }
                        else
                        {
                            conductorFeature = link.To;
                            // Here the device is To, yet conductorFeature is set to the device and
                            // deviceFeature to the new piece. The new link keeps the old From-To
                            // orientation, so the old flow still applies.
                            deviceFeature = GetInteractingTopologyFeature(newFeatures,
                               externalStructureFeatureItem.Geometry, externalStructureFeatureItem.Tolerance);
                        }
                        // If no new piece touches the structure, the old link is left in place.
                        if (deviceFeature != null && conductorFeature != null)
                        {
                            // Duplicate the link.
                            trans.AddLink(deviceFeature, conductorFeature, link.Flow);
                            // Remove the old.
                            trans.RemoveLink(link);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets a  <see cref="TopologyFeature"/> close to which a device is placed.
        /// </summary>
        /// <param name="topologyFeatures">The topology features.</param>
        /// <param name="point">The point where one is a crossed searching.</param>
        /// <param name="tolerance">The tolerance to use when searching.</param>
        /// <returns>A topology feature, if any.</returns>
        [CanBeNull]
        private TopologyFeature GetInteractingTopologyFeature(
            [NotNull] IList<TopologyFeature> topologyFeatures, [CanBeNull] Graphic.Point point, double tolerance)
        {
            // A structure with no geometry matches nothing.
            if (point == null)
            {
                return null;
            }
            foreach (TopologyFeature feature in topologyFeatures)
            {
                // Only line pieces are matched, using their start and end points in 3D within the
                // tolerance. The first piece that matches is returned.
                Graphic.LineString line = feature.Geometry as Graphic.LineString;
                if (line != null)
                {
                    if (line.StartPoint.Tolerance3DEquals(point, tolerance) ||
                        line.EndPoint.Tolerance3DEquals(point, tolerance))
                    {
                        return feature;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns a device only when it is placed on an external structure. Devices not on a
        /// structure count as no device.
        /// </summary>
        [CanBeNull]
        private IDevice GetInternalDevice(
            [CanBeNull] TopologyFeature topologyFeature)
        {
            if (topologyFeature == null)
            {
                return null;
            }

            Feature apiFeature = ConvertToFeature(topologyFeature);
            if (apiFeature == null)
            {
                return null;
            }

            if (!Device.IsValidFeature(apiFeature))
            {
                return null;
            }

            Device device = Device.Get(apiFeature);

            if (device != null && device.ExternalStructure != null)
            {
                return device;
            }
            return null;
        }

        /// <summary>
        /// Called when features are joined. 
        /// </summary>
        /// <param name="oldFeatures">The old features.</param>
        /// <param name="newFeature">The new feature.</param>
        /// <param name="trans">The transaction.</param>
        /// <param name="topologyUpdated">If set to <c>true</c> [topology updated].</param>
        public override void JoinFeatures(IList<TopologyFeature> oldFeatures,
            TopologyFeature newFeature, TopologyTransaction trans, ref bool topologyUpdated)
        {
        }

        /// <summary>
        /// Gets the electric feature.
        /// </summary>
        /// <param name="topoFeature">The topo feature.</param>
        /// <returns></returns>
        private ElectricFeature GetElectricFeature(
            [NotNull] TopologyFeature topoFeature)
        {
            Feature feature = ConvertToFeature(topoFeature);
            return FeatureItemFetcher.GetFeatureItem<ElectricFeature>(feature);
        }

        /// <summary>
        /// Converts to feature.
        /// </summary>
        /// <param name="feature">The feature.</param>
        /// <returns></returns>
        [CanBeNull]
        private Feature ConvertToFeature(
            [NotNull] TopologyFeature feature)
        {
            // A new Feature object is built with the same FID and the non-key attribute values of
            // the topology feature. It is not a stored feature being read, so feature classes
            // compare these by ID.
            FeatureClass featureClass = Connection.FeatureClasses.Get(feature.Definition.FcId);
            Feature newFeature = featureClass.CreateFeature(feature.Fid);
            foreach (Attribute attribute in newFeature.Attributes)
            {
                if (!attribute.IsPrimaryKey)
                {
                    attribute.Value = feature[attribute.Name];
                }
            }
            return newFeature;
        }

        /// <summary>
        /// Gets the linked features from a certain feature.
        /// </summary>
        /// <param name="f">The  <see cref="Feature"/>.</param>
        /// <param name="trans">A <see cref="TopologyTransaction"/>.</param>
        /// <returns>The linked features.</returns>
        private List<KeyValuePair<Feature, Data.Doc.Topologies.LogicalTopology.Flow>>
            GetLinkedFeatures(Feature f, TopologyTransaction trans)
        {
            List<KeyValuePair<Feature, Data.Doc.Topologies.LogicalTopology.Flow>> results =
                new List<KeyValuePair<Feature, Data.Doc.Topologies.LogicalTopology.Flow>>();

            // Flows come back relative to f: they are kept when f is From and reversed when f is
            // To. So Forward always means from f toward the other feature.
            foreach (Link link in trans.GetLinks(f.FID, false))
            {
                TopologyFeature otherFeature;
                Data.Doc.Topologies.LogicalTopology.Flow newFlow;
                if (link.FidFrom == f.FID)
                {
                    otherFeature = link.To;
                    newFlow = link.Flow;
                }
                else
                {
                    otherFeature = link.From;
                    newFlow = Link.Reversed(link.Flow);
                }

                if (otherFeature == null)
                {
                    // Weird. Remove link and continue.
                    link.Remove();
                    continue;
                }

                results.Add(new KeyValuePair<Feature, Data.Doc.Topologies.LogicalTopology.Flow>(
                  ConvertToFeature(otherFeature), newFlow));
            }
            return results;
        }

        /// <summary>
        /// Maintains links of a certain feature and links that might be affected by the features update or creation.
        /// </summary>
        /// <param name="trans">A <see cref="TopologyTransaction"/>.</param>
        /// <param name="feature">The feature to be maintained.</param>
        /// <param name="interactingFeaturesToFlow">
        /// The interacting features to flow and their flow relative orientation to <paramref name="feature"/>. 
        /// </param>
        /// <param name="linksToCheck">The links that needs to be validated against <paramref name="feature"/>.</param>
        /// <param name="attributesToIgnore">
        /// A list of attribute that has changed to NULL and might be in conflict 
        /// with other connectors. This list can also be used for checking value rule
        /// satisfaction, but only to ignore one specific attribute.
        /// </param>
        private void MaintainLinks(TopologyTransaction trans, Feature feature,
            List<KeyValuePair<Feature, Data.Doc.Topologies.LogicalTopology.Flow>> interactingFeaturesToFlow,
            IEnumerable<Link> linksToCheck, System.Collections.Generic.HashSet<string> attributesToIgnore)
        {
            // Listeners are asked before any links are made, and the features they cancel are
            // removed from the list.
            LinksCreatingCancelEventArgs e = new LinksCreatingCancelEventArgs(
              feature, interactingFeaturesToFlow);

            OnLinkCreating(e);

            // if any cancel flags is true
            if (e.CancelLinkGeomFeatures != null &&
              e.CancelLinkGeomFeatures.Count > 0)
            {
                // remove it
                foreach (Feature cancelFeature in e.CancelLinkGeomFeatures)
                {
                    // For each cancelled feature, only the first entry with that FID is removed.
                    // The break also keeps the list from being changed while it is still being
                    // looped over.
                    foreach (KeyValuePair<Feature, Data.Doc.Topologies.LogicalTopology.Flow> entry in interactingFeaturesToFlow)
                    {
                        if (entry.Key.FID == cancelFeature.FID)
                        {
                            interactingFeaturesToFlow.Remove(entry);
                            break;
                        }
                    }
                }
            }

            List<KeyValuePair<Feature, Data.Doc.Topologies.LogicalTopology.Flow>> oldLinks =
                new List<KeyValuePair<Feature, Data.Doc.Topologies.LogicalTopology.Flow>>();

            List<KeyValuePair<Feature, Link>> newLinks =
                new List<KeyValuePair<Feature, Link>>();

            // Each old link is stated from this feature's side. Flow is reversed when the feature
            // is the To end, so every entry reads as flow from this feature to the other.
            foreach (Link oldLink in linksToCheck)
            {
                if (oldLink.FidFrom == feature.FID)
                {
                    oldLinks.Add(new KeyValuePair<Feature, Data.Doc.Topologies.LogicalTopology.Flow>(
                        ConvertToFeature(oldLink.To), oldLink.Flow));
                    newLinks.Add(new KeyValuePair<Feature, Link>(ConvertToFeature(oldLink.To), oldLink));
                }
                else
                {
                    oldLinks.Add(new KeyValuePair<Feature, Data.Doc.Topologies.LogicalTopology.Flow>(
                        ConvertToFeature(oldLink.From), Link.Reversed(oldLink.Flow)));
                    newLinks.Add(new KeyValuePair<Feature, Link>(ConvertToFeature(oldLink.From), oldLink));
                }
            }

            // Do any of the links need to have flow corrected relative to the other features.
            DefineFlowForNewLinks(trans, interactingFeaturesToFlow, newLinks);
            // The propagator sees the kept links and the new links together. Only the new ones are
            // created below.
            oldLinks.AddRange(interactingFeaturesToFlow);

            IElectricHelper electricHelper = feature.FeatureClass.Connection.GetElectricHelper();
            CreateLinks(trans, feature, interactingFeaturesToFlow);

            ElectricValuesPropagator propagator = new ElectricValuesPropagator(Connection,
                (Data.Doc.Topologies.LogicalTopology)electricHelper.ElectricalTopology,
                new KeyValuePair<Feature, List<KeyValuePair<Feature, Data.Doc.Topologies.LogicalTopology.Flow>>>(
                    feature, oldLinks), attributesToIgnore);

            // Replaces any cached propagator for this feature, because its links may have changed.
            valuePropagators[feature] = propagator;
            ObserveFeature(feature);
        }

        /// <summary>
        /// Defines the flow for new links since these values are not set when sent to this method.
        /// For two features to connect, their flow must be compatible. Directed flow can be the same type or no-flow.
        /// </summary>
        /// <param name="trans">A <see cref="TopologyTransaction"/>.</param>
        /// <param name="interactingFeaturesToFlow"> An <see cref="IList{T}"/> of  <see cref="Feature"/>  and 
        /// <see cref="Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology"/> flow enums that maintains what flow types are supported against other <see cref="Feature"/> and connected 
        /// feature in the links.</param>
        /// <param name="oldLinksToCheck">An <see cref="IEnumerable{T}"/> of  <see cref="Feature"/>  and 
        /// <see cref="Link"/> that contains the old <see cref="Link"/>.</param>
        private void DefineFlowForNewLinks(TopologyTransaction trans,
            IList<KeyValuePair<Feature, Data.Doc.Topologies.LogicalTopology.Flow>> interactingFeaturesToFlow,
            IEnumerable<KeyValuePair<Feature, Link>> oldLinksToCheck)
        {
            // Lists indexes of interactingFeaturesToFlow. Resolved candidates have a neighbour
            // with one-way or two-way flow. Unresolved candidates have no links or only
            // non-directed ones.
            List<int> finalizedLinks = new List<int>();
            List<int> oldLinks = new List<int>();
            bool keepOldLinks = false;

            foreach (KeyValuePair<Feature, Link> feat in oldLinksToCheck)
            {
                Feature f = feat.Key;
                Link l = feat.Value;

                Data.Doc.Topologies.LogicalTopology.Flow flow =
                    Data.Doc.Topologies.LogicalTopology.Flow.None;
                if (f.FID == l.FidFrom)
                {
                    // The link is stated from the other feature's side, so the flow is reversed
                    // when that feature is the From end.
                    flow = Link.Reversed(l.Flow);
                }
                else
                {
                    flow = l.Flow;
                }

                // If any existing link carries two-way flow, every unresolved new link is later
                // set to Forward.
                if (flow == Data.Doc.Topologies.LogicalTopology.Flow.Both)
                {
                    keepOldLinks = true;
                    break;
                }
            }

            for (int i = 0; i < interactingFeaturesToFlow.Count; i++)
            {
                KeyValuePair<Feature, Data.Doc.Topologies.LogicalTopology.Flow> other =
                    interactingFeaturesToFlow[i];

                List<KeyValuePair<Feature, Data.Doc.Topologies.LogicalTopology.Flow>> otherLinked =
                    GetLinkedFeatures(other.Key, trans);

                if (otherLinked.Count == 0)
                {
                    oldLinks.Add(i);
                }
                else
                {
                    // This check is always true here, because the empty case is handled above.
                    if (otherLinked.Count > 0)
                    {
                        bool fromComesBefore = false;
                        bool foundTo = false;
                        foreach (KeyValuePair<Feature, Data.Doc.Topologies.LogicalTopology.Flow> otherMove in
                            otherLinked)
                        {
                            // A Forward flow from a neighbour is remembered, but the loop goes on
                            // in case there is a TwoWay. A TwoWay flow ends the loop at once.
                            switch (otherMove.Value)
                            {
                                case Data.Doc.Topologies.LogicalTopology.Flow.Forward:
                                    fromComesBefore = true;
                                    break;
                                case Data.Doc.Topologies.LogicalTopology.Flow.Both:
                                    foundTo = true;
                                    break;
                                default:
                                    break;
                            }
                            if (foundTo)
                            {
                                break;
                            }
                        }

                        if (foundTo)
                        {
                            interactingFeaturesToFlow[i] = new KeyValuePair<Feature, Data.Doc.Topologies.LogicalTopology.Flow>
                                (other.Key, Data.Doc.Topologies.LogicalTopology.Flow.Both);
                            finalizedLinks.Add(i);

                            keepOldLinks = true;
                        }
                        else if (fromComesBefore)
                        {
                            interactingFeaturesToFlow[i] = new KeyValuePair<Feature, Data.Doc.Topologies.LogicalTopology.Flow>
                                (other.Key, Data.Doc.Topologies.LogicalTopology.Flow.Forward);
                            finalizedLinks.Add(i);
                        }
                        else
                        {
                            oldLinks.Add(i);
                        }
                    }
                }
            }

            // Nothing changes unless at least one candidate is unresolved and there is a directed
            // reference. Example: one candidate resolved to Forward and one unresolved, with no
            // two-way flow, makes the unresolved one Reversed(Forward).
            if (oldLinks.Count > 0 && (finalizedLinks.Count > 0 || keepOldLinks))
            {
                if (keepOldLinks)
                {
                    foreach (int index in oldLinks)
                    {
                        interactingFeaturesToFlow[index] = new KeyValuePair<Feature, Data.Doc.Topologies.LogicalTopology.Flow>(
                            interactingFeaturesToFlow[index].Key, Data.Doc.Topologies.LogicalTopology.Flow.Forward);
                    }
                }
                else
                {
                    // Without two-way flow, a flow is inferred only when there is exactly one
                    // resolved and one unresolved candidate. Any other mix keeps the flow from the
                    // spatial test.
                    if (finalizedLinks.Count == 1 && oldLinks.Count == 1)
                    {
                        interactingFeaturesToFlow[oldLinks[0]] = new KeyValuePair<Feature, Data.Doc.Topologies.LogicalTopology.Flow>(
                            interactingFeaturesToFlow[oldLinks[0]].Key,
                            Link.Reversed(interactingFeaturesToFlow[finalizedLinks[0]].Value));
                    }
                }
            }
        }

        /// <summary>
        /// Creates feature links in the topology for the specified feature and a list of interacting
        /// features and their given flow relative to the feature..
        /// </summary>
        /// <param name="trans">Transactions used when creating the links.</param>
        /// <param name="feature">The new feature to be connected to <paramref name="interactingFeaturesToFlow"/>.</param>
        /// <param name="interactingFeaturesToFlow">The interacting features to connect to <paramref name="feature"/>.</param>
        private static void CreateLinks(
            TopologyTransaction trans, Feature feature,
            IEnumerable<KeyValuePair<Feature, Data.Doc.Topologies.LogicalTopology.Flow>> interactingFeaturesToFlow)
        {
            foreach (KeyValuePair<Feature, Data.Doc.Topologies.LogicalTopology.Flow> tuple in interactingFeaturesToFlow)
            {
                Feature fToCheck = tuple.Key;
                Data.Doc.Topologies.LogicalTopology.Flow flow = tuple.Value;

                // Every link is created with the feature as From, so each flow is relative to the
                // feature.
                trans.AddLink(trans.ConvertToTopologyFeature(feature), trans.ConvertToTopologyFeature(fToCheck), flow);
            }
        }

        /// <summary>
        /// Called on circuit failure.
        /// </summary>
        /// <param name="circuit">The circuit.</param>
        /// <exception cref="ArgumentNullException"><paramref name="circuit" /> is <c>null</c>.</exception>
        internal void OnCircuitFailure([NotNull] ICircuit circuit)
        {
            if (circuit == null)
            {
                throw new ArgumentNullException("circuit");
            }

            // An unknown state counts as configured. The circuit is written only when the flag
            // actually changes, and it is written before listeners are told.
            if (circuit.IsCircuitConfigured == null || circuit.IsCircuitConfigured.Value)
            {
                circuit.IsCircuitConfigured = false;
                circuit.Update();
            }

            if (CircuitFailure != null)
            {
                CircuitFailure(this, new CircuitEventArgs(circuit));
            }
        }

        /// <summary>
        /// Called when a voltage failure happens.
        /// </summary>
        /// <param name="circuit">The circuit.</param>
        internal void OnVoltageFailure(Common.API.Circuit circuit)
        {
            if (VoltageFailure != null)
            {
                VoltageFailure(this, new CircuitEventArgs(circuit));
            }
        }

        /// <summary>
        /// Called when phase failure happens.
        /// </summary>
        /// <param name="circuit">The circuit.</param>
        internal void OnPhaseFailure(ICircuit circuit)
        {
            // circuit is used without a null check here, unlike OnCircuitFailure. As there, an
            // unknown state counts as configured, and the circuit is updated only on change.
            if (circuit.IsPhaseConfigured == null || circuit.IsPhaseConfigured.Value)
            {
                circuit.IsPhaseConfigured = false;
                circuit.Update();
            }

            if (PhaseFailure != null)
            {
                PhaseFailure(this, new CircuitEventArgs(circuit));
            }
        }

        private void OnLinkCreating(LinksCreatingCancelEventArgs e)
        {
            if (LinkCreating != null)
            {
                LinkCreating(this, e);
            }
        }

        /// <summary>
        /// Gets the topology updater.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <returns>An electric topology updater, if any and exists.</returns>
        [CanBeNull]
        public static CommonElectricTopologyUpdater GetTopologyUpdater([NotNull] TBConnection connection)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }
            CommonElectricTopologyUpdater updater = null;
            // Null when no updater has been registered under this connection object, or when the
            // weak entry has been collected.
            connectionToTopologyUpdaters.TryGetValue(connection, out updater);
            return updater;
        }

        /// <summary>
        /// Regiters the value propagater for feature. 
        /// </summary>
        /// <param name="electricFeature">The electric feature.</param>
        /// <returns><c>true</c> if the value propagator was registered.</returns>
        public bool RegiterValuePropagaterForFeature(Modules.Electric.Common.API.ElectricFeature electricFeature)
        {
            // An existing cached propagator is never replaced, and the method then returns false.
            ElectricValuesPropagator propagator = this[electricFeature.FeatureInTopology];

            // This method should only be used for AFC events (how to validate that?), when new elec feature is added to network.
            // or if reconnection is used to reconnect.
            if (propagator == null)
            {
                //// We can reuse some info from the electric features.
                List<KeyValuePair<Feature, Data.Doc.Topologies.LogicalTopology.Flow>> linkedFeatures =
                    new List<KeyValuePair<Feature, Data.Doc.Topologies.LogicalTopology.Flow>>();
                System.Collections.Generic.HashSet<string> attributes = new System.Collections.Generic.HashSet<string>();

                // The empty set is passed as the FIDs argument of GetConnections. Each entry is
                // flipped into feature-to-flow order to match the propagator's input.
                foreach (KeyValuePair<Data.Doc.Topologies.LogicalTopology.Flow, Feature> conn in electricFeature.GetConnections(new Autodesk.Map.IM.Collections.Generic.HashSet<long>(0)))
                {
                    linkedFeatures.Add(new KeyValuePair<Feature, Data.Doc.Topologies.LogicalTopology.Flow>(conn.Value, conn.Key));
                }

                foreach (var attribute in electricFeature.Feature.Attributes)
                {
                    // The same rule as in ModifyFeature: modified attributes that are now null are
                    // ignored by the propagator.
                    if (attribute.Modified && attribute.IsDBNull)
                    {
                        attributes.Add(attribute.Name);
                    }
                }

                propagator = new ElectricValuesPropagator(
                    Connection, electricFeature.Topology, new KeyValuePair<Feature,
                    List<
                    KeyValuePair<Feature,
                        Data.Doc.Topologies.LogicalTopology.Flow>>>(electricFeature.FeatureInTopology,
                    linkedFeatures), attributes);

                // The setter also attaches feature class events for the class, the first time it
                // is seen.
                this[electricFeature.FeatureInTopology] = propagator;
                return true;
            }
            return false;
        }
    }
}
