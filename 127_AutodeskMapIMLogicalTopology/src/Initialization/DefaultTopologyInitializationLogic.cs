/*
 * Builds and maintains connection links between the features of a logical topology, based on
 * whether their geometries interact within a tolerance. It first narrows the topology to geometric
 * base classes and to the geometry attribute alone. CreateLiveConnections then does a bulk pass
 * over an in-memory database, testing each spatially close pair once. The edit handlers (add,
 * modify, remove, split, join) recompute links inside a TopologyTransaction; split and join
 * compare stored flows with recomputed ones through FlowDiff, so that flow bits differing from the
 * computed value carry over to the new features. Each handler takes a ref flag and does nothing
 * when that flag is already true.
 */
using EqualityComparers = Autodesk.Map.IM.Collections.Generic.EqualityComparers;
using System.Collections.Generic;

using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.LogicalTopology.OnlineMode;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.SpaceGeometry;

namespace Autodesk.Map.IM.LogicalTopology.Initialization
{
    using LogicalTopology = Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology;

    /// <summary>
    /// Use this implementation to define a custom initialization logic.
    /// For example if you need fast operations but no PersistentLinks and you don't care about
    /// exact computation you can define an initialization that will only compute link existence or
    /// you can define it not to compute links with a certain flow (see LogicalTopology.Flow)
    /// based on what types of feature you have.
    /// </summary>
    public class DefaultTopologyInitializationLogic : ITopologyInitializationLogic
    {
        /// <summary>
        /// You can return null if you want all feature classes.
        /// </summary>
        /// <param name="topology">
        /// The Logical topology to cache
        /// </param>
        /// <returns>
        /// The supported base feature classes of the topology.
        /// </returns>
        public IList<FeatureClass> GetSupportedFeatureClasses(LogicalTopology topology)
        {
            // The result starts empty and gains one entry per base class with an accepted type, so
            // it is never null; a topology with no such base classes yields an empty list.
            List<FeatureClass> features = new List<FeatureClass>();

            foreach (FeatureClass baseClass in topology.BaseClasses)
            {
                switch (baseClass.Type)
                {
                // Only these geometric class types are kept, since links are derived from spatial
                // interaction.
                case FeatureClassType.Point:
                case FeatureClassType.Polygon:
                case FeatureClassType.LineString:
                case FeatureClassType.CompoundPolygon:
                case FeatureClassType.CompoundLineString:
                case FeatureClassType.Centroid:
                    features.Add(baseClass);
                    break;
                // Any other class type is left out of the list.
                default:
                    break;
                }
            }

            return features;
        }

        /// <summary>
        /// Set to null in order to include all attributes.
        /// </summary>
        /// <param name="topology">
        /// The Logical topology to check the attributes for.
        /// </param>
        /// <param name="fc">
        /// Feature class to get attributes for.
        /// </param>
        /// <returns>
        /// Returns the attributes needed for the DefaultTopology when checking for interactions.
        /// </returns>
        public IList<Data.Attribute> GetNeededAttributes(LogicalTopology topology, FeatureClass fc)
        {
            // Attribute tables and classes without a geometry attribute get null instead of an
            // array, because there is no geometry to test.
            if (fc.IsAttributeTable || fc.Attributes.Geometry == null)
            {
                return null;
            }

            // A one-element array holding only the geometry attribute is enough, because the
            // interaction tests in this class work on geometry alone.
            Data.Attribute[] neededAttributes = new Data.Attribute[1];
            neededAttributes[0] = fc.Attributes.Geometry;
            return neededAttributes;
        }

        /// <summary>Create live connections.</summary>
        /// <param name="db">The db.</param>
        /// <param name="tolerance">The tolerance.</param>
        /// <param name="fidGetter">The fid getter.</param>
        /// <param name="connectionsCreated">if set to <c>true</c> [connections created].</param>
        public void CreateLiveConnections(Autodesk.Map.IM.LogicalTopology.Initialization.InMemoryDb db, Tolerance tolerance, FidGetter fidGetter, ref bool connectionsCreated)
        {
            // The whole pass is skipped once the flag is set, so links are not created twice for
            // the same database.
            if (!connectionsCreated)
            {
                // The topology is read from the cache so that the allowed-connection rules between
                // split classes can be checked per pair.
                Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology logicalTopology = db.Cache.Topology;
                // The cache maps each packed feature to its spatial form, so that a feature met
                // many times as a candidate is converted only once.
                var spatialFeatures = new WeakReferenceHashMap<PackedFeature, SpatialFeature>(
                    EqualityComparers.DefaultEqualityComparer<PackedFeature>.Instance);
                foreach (PackedFeature feature in db.Features)
                {
                    // Invalid features start no search of their own.
                    if (!feature.IsValid)
                    {
                        continue;
                    }

                    // The spatial form of the outer feature is built lazily, only once some
                    // candidate passes the connection rule, and is reused for the rest of its
                    // candidates.
                    SpatialFeature firstCandidate = null;
                    // The search box is the feature's box widened by the tolerance, so that
                    // features which only come within tolerance of it are also returned.
                    var enlargedBox = new MutableBoundingBox3D<object>(feature, null);
                    enlargedBox.ExpandByTolerance(tolerance);
                    Tracing.TraceUtils.Assert(enlargedBox.IsValid);
                    foreach (PackedFeature candidate in db.GetFeatures(enlargedBox))
                    {
                        // Testing only when the outer fid is not larger visits each unordered pair
                        // once: for fids 5 and 9 the pair is tested while handling 5 and skipped
                        // while handling 9. Equal fids let a feature be tested against itself,
                        // which can produce a self-link.
                        if (feature.Fid <= candidate.Fid)
                        {
                            // The cache size is recorded here so that a later step can tell
                            // whether this iteration added an entry.
                            int prevAdded = spatialFeatures.Count;

                            // If either feature has no split class, the pair is allowed without
                            // asking the topology; otherwise the topology rule decides.
                            if ((feature.Definition.TopologyFcSplit == null) ||
                                (candidate.Definition.TopologyFcSplit == null)
                                || logicalTopology.IsConnectionAllowed(feature.Definition.TopologyFcSplit, candidate.Definition.TopologyFcSplit))
                            {
                                SpatialFeature secondCandidate;
                                if (firstCandidate == null)
                                {
                                    if (!spatialFeatures.TryGetValue(feature, out firstCandidate))
                                    {
                                        firstCandidate = feature.CreateSpatialFeature();
                                        spatialFeatures.Add(feature, firstCandidate);
                                    }
                                }

                                // CreateSpatialFeature can give null, and a feature without a
                                // spatial form can link to nothing, so the remaining candidates
                                // are abandoned.
                                if (firstCandidate == null)
                                {
                                    break;
                                }
                                else if (!spatialFeatures.TryGetValue(candidate, out secondCandidate))
                                {
                                    secondCandidate = candidate.CreateSpatialFeature();
                                    spatialFeatures.Add(candidate, secondCandidate);
                                }

                                // A link is only added when both spatial forms exist, they
                                // interact within the tolerance and the resulting flow is not
                                // None; each link takes a fresh fid from the fid getter.
                                if (secondCandidate != null
                                    && firstCandidate.InteractsWith(secondCandidate, tolerance, out LogicalTopology.Flow flow) && (flow != LogicalTopology.Flow.None))
                                {
                                    db.AddLink(fidGetter.NextFid, feature, candidate, flow);
                                }
                                else if (prevAdded != spatialFeatures.Count)
                                {
                                    spatialFeatures.Remove(candidate);

                                }
                            }
                        }
                    }
                }

                // The flag is set even when no links were made.
                connectionsCreated = true;
            }
        }

        /// <summary>Adds the feature.</summary>
        /// <param name="feature">The feature.</param>
        /// <param name="trans">The trans.</param>
        /// <param name="topologyUpdated">if set to <c>true</c> [topology updated].</param>
        public void AddFeature(TopologyFeature feature, TopologyTransaction trans, ref bool topologyUpdated)
        {
            // Nothing happens if another logic has already updated the topology for this edit.
            if (!topologyUpdated)
            {
                // A feature with no spatial form gets no links, but the flag is still set below.
                SpatialFeature spatialFeature = trans.GetSpatialFeature(feature);
                if (spatialFeature != null)
                {
                    foreach (TopologyFeature candidate in trans.FindLinkCandidatesSpatially(
                        feature, false))
                    {
                        SpatialFeature candidateSpatialFeature =
                            trans.GetSpatialFeature(candidate);
                        LogicalTopology.Flow flow;
                        // A link needs both an interaction within the transaction tolerance and a
                        // flow other than None.
                        if (spatialFeature.InteractsWith(
                            candidateSpatialFeature, trans.Tolerance, out flow)
                            && flow != LogicalTopology.Flow.None)
                        {
                            // The link runs from the added feature to the candidate with the flow
                            // computed from the added feature's side.
                            trans.AddLink(feature, candidate, flow);
                        }
                    }
                }

                topologyUpdated = true;
            }
        }

        /// <summary>Modifies the feature.</summary>
        /// <param name="oldFeature">The old feature.</param>
        /// <param name="feature">The feature.</param>
        /// <param name="trans">The trans.</param>
        /// <param name="topologyUpdated">if set to <c>true</c> [topology updated].</param>
        public void ModifyFeature(TopologyFeature oldFeature, TopologyFeature feature,
            TopologyTransaction trans, ref bool topologyUpdated)
        {
            if (!topologyUpdated)
            {
                SpatialFeature spatialFeature = trans.GetSpatialFeature(feature);
                SpatialFeature oldFeatureSpatialFeature = trans.GetSpatialFeature(oldFeature);

                // Links from the old state are keyed by the fid at their other end, so they can be
                // matched with the candidates found for the new geometry.
                var oldLinks = new HashMap<long, OnlineMode.Link>(EqualityComparers.Int64EqualityComparer.Instance);
                foreach (OnlineMode.Link link in trans.GetLinks(oldFeature, false))
                {
                    SpatialFeature from;
                    // The end that is the edited feature is tested with its old spatial form; the
                    // other end uses its spatial form from the transaction.
                    if (link.FidFrom == oldFeature.Fid)
                    {
                        from = oldFeatureSpatialFeature;
                    }
                    else
                    {
                        // A link whose other end cannot be resolved is marked deleted.
                        if (link.From == null)
                        {
                            link.IsDeleted = true;
                        }

                        from = trans.GetSpatialFeature(link.From);
                    }

                    SpatialFeature to;
                    if (link.FidTo == oldFeature.Fid)
                    {
                        to = oldFeatureSpatialFeature;
                    }
                    else
                    {
                        if (link.To == null)
                        {
                            link.IsDeleted = true;
                        }

                        to = trans.GetSpatialFeature(link.To);
                    }

                    LogicalTopology.Flow flow;
                    // Only links whose ends still interact under the old geometry are entered in
                    // oldLinks; links left out of oldLinks are not touched by the removal pass
                    // below.
                    if (from != null && to != null
                        && from.InteractsWith(to, trans.Tolerance, out flow))
                    {
                        // For a self-link, GetOtherFid returns the edited feature's own fid, which
                        // then serves as the key.
                        oldLinks.Add(link.GetOtherFid(oldFeature.Fid), link);
                    }
                }

                // Holds the fids of neighbors that still interact after the edit; old links to any
                // other fid are removed at the end.
                var fidsToKeep = new Collections.Generic.HashSet<long>(EqualityComparers.Int64EqualityComparer.Instance);
                if (spatialFeature != null)
                {
                    foreach (TopologyFeature candidate in trans.FindLinkCandidatesSpatially(
                        feature, false))
                    {
                        SpatialFeature candidateSpatialFeature =
                            trans.GetSpatialFeature(candidate);
                        LogicalTopology.Flow flow;
                        if (spatialFeature.InteractsWith(
                            candidateSpatialFeature, trans.Tolerance, out flow)
                            && flow != LogicalTopology.Flow.None)
                        {
                            fidsToKeep.Add(candidate.Fid);
                            OnlineMode.Link oldLink;
                            // An existing link to the same neighbor is kept and updated rather
                            // than replaced, so the link keeps its identity.
                            if (oldLinks.TryGetValue(candidate.Fid, out oldLink))
                            {
                                LogicalTopology.Flow oldFlow = oldLink.Flow;
                                // The flow is computed from the edited feature's side, so it is
                                // reversed when the stored link starts at the neighbor. For a link
                                // From=neighbor, To=feature, the computed flow is flipped before
                                // it is compared.
                                if (feature.Fid != oldLink.From.Fid)
                                {
                                    flow = OnlineMode.Link.Reversed(flow);
                                }

                                // The stored flow is only written when it differs from the
                                // recomputed value.
                                if (oldFlow != flow)
                                {
                                    oldLink.Flow = flow;
                                }
                            }
                            else
                            {
                                // The neighbor had no matching old link, so a new one is created.
                                trans.AddLink(feature, candidate, flow);
                            }
                        }
                    }
                }

                // Old links whose neighbor no longer interacts with the new geometry are removed.
                foreach (KeyValuePair<long, OnlineMode.Link> oldLink in oldLinks)
                {
                    if (!fidsToKeep.Contains(oldLink.Key))
                    {
                        oldLink.Value.Remove();
                    }
                }

                topologyUpdated = true;
            }
        }

        /// <summary>Removes the feature.</summary>
        /// <param name="feature">The feature.</param>
        /// <param name="trans">The trans.</param>
        /// <param name="topologyUpdated">if set to <c>true</c> [topology updated].</param>
        public void RemoveFeature(TopologyFeature feature, TopologyTransaction trans, ref bool topologyUpdated)
        {
            if (!topologyUpdated)
            {
                // Removing a feature only drops its links; no new interactions are searched.
                trans.RemoveAllLinks(feature);
                topologyUpdated = true;
            }
        }

        /// <summary>Splits the feature.</summary>
        /// <param name="oldFeature">The old feature.</param>
        /// <param name="newFeatures">The new features.</param>
        /// <param name="trans">The trans.</param>
        /// <param name="topologyUpdated">if set to <c>true</c> [topology updated].</param>
        public void SplitFeature(TopologyFeature oldFeature, IList<TopologyFeature> newFeatures,
            TopologyTransaction trans, ref bool topologyUpdated)
        {
            if (!topologyUpdated)
            {
                // remove link for old feature
                // save old connections flow states -- assign them back if still connected
                // re-create links.
                LogicalTopology.Flow typicalFlow = LogicalTopology.Flow.None;
                // Stores, for each old neighbor, the stored flow as seen from the old feature
                // toward that neighbor. The comparer matches features by fid.
                var oldConnections = new HashMap<TopologyFeature, LogicalTopology.Flow>(
                    new TopologyFeatureEqualityComparer());
                foreach (OnlineMode.Link link in trans.GetLinks(oldFeature, false))
                {
                    // When the old feature is the From end, the flow is taken as stored.
                    if (link.FidFrom == oldFeature.Fid)
                    {
                        // A self-link's flow is kept apart as typicalFlow, reversed, to match the
                        // reversal applied to the recomputed self-flow below.
                        if (link.FidTo == link.FidFrom)
                        {
                            typicalFlow = OnlineMode.Link.Reversed(link.Flow);
                        }
                        else if (link.To == null)
                        {
                            link.IsDeleted = true;
                        }
                        else
                        {
                            // Indexer assignment lets a later link to the same neighbor overwrite
                            // an earlier one.
                            oldConnections[link.To] = link.Flow;
                        }
                    }
                    else if (link.From == null)
                    {
                        link.IsDeleted = true;
                    }
                    else
                    {
                        // When the old feature is the To end, the flow is reversed so that every
                        // entry is seen from the old feature.
                        oldConnections[link.From] = OnlineMode.Link.Reversed(link.Flow);
                    }
                }

                // Stays None unless the old feature is allowed to connect to itself and interacts
                // with itself.
                LogicalTopology.Flow flow = LogicalTopology.Flow.None;
                var oldFlows = new List<KeyValuePair<TopologyFeature, FlowDiff>>();
                SpatialFeature spatialFeature = trans.GetSpatialFeature(oldFeature);
                if (spatialFeature != null)
                {
                    // The recomputed self-flow is reversed so it can be compared directly with
                    // typicalFlow.
                    if (trans.IsConnectionAllowed(oldFeature.Definition, oldFeature.Definition)
                        && spatialFeature.InteractsWith(spatialFeature, trans.Tolerance, out flow))
                    {
                        flow = OnlineMode.Link.Reversed(flow);
                    }

                    // Recomputes the old feature's flows to its neighbors, so that stored flows
                    // differing from what geometry gives can be found.
                    foreach (TopologyFeature candidate in trans.FindLinkCandidatesSpatially(
                        oldFeature, false))
                    {
                        SpatialFeature candidateSpatialFeature =
                            trans.GetSpatialFeature(candidate);
                        LogicalTopology.Flow candidateFlow;
                        if (spatialFeature.InteractsWith(
                            candidateSpatialFeature, trans.Tolerance, out candidateFlow)
                            && candidateFlow != LogicalTopology.Flow.None)
                        {
                            LogicalTopology.Flow oldFlow;
                            // GetAndRemove takes the neighbor out of oldConnections, so the
                            // neighbors left there afterwards are the ones that were linked but
                            // are no longer computed.
                            if (!oldConnections.GetAndRemove(candidate, out oldFlow))
                            {
                                oldFlow = LogicalTopology.Flow.None;
                            }

                            // Only neighbors whose stored flow differs from the computed one get a
                            // FlowDiff; pairs that match need nothing carried over.
                            if (candidateFlow != oldFlow)
                            {
                                oldFlows.Add(new KeyValuePair<TopologyFeature, FlowDiff>(
                                    candidate, new FlowDiff(candidateFlow, oldFlow)));
                            }
                        }
                    }
                }

                // A neighbor that was linked but no longer computed gets FlowDiff(None, stored):
                // every stored bit counts as added and none as removed, so applying it later gives
                // back the stored flow.
                foreach (KeyValuePair<TopologyFeature, LogicalTopology.Flow> oldConnection in
                    oldConnections)
                {
                    oldFlows.Add(new KeyValuePair<TopologyFeature, FlowDiff>(
                        oldConnection.Key, new FlowDiff(
                            LogicalTopology.Flow.None, oldConnection.Value)));
                }

                // Slot i holds the computed connections of newFeatures[i]; the indexes must stay
                // aligned.
                var newConnectionsList =
                    new List<HashMap<TopologyFeature, LogicalTopology.Flow>>(newFeatures.Count);
                // Pieces already processed are skipped as candidates of later pieces, so a
                // connection between two pieces is kept once, in the map of the lower index. With
                // pieces 0, 1 and 2, the link between 0 and 1 lives in map 0.
                var alreadyTested =
                    new Collections.Generic.HashSet<TopologyFeature>(newFeatures.Count, oldConnections.Comparer);
                for (int i = 0; i < newFeatures.Count; i++)
                {
                    TopologyFeature newTopologyFeature = newFeatures[i];

                    var newConnections = new HashMap<TopologyFeature, LogicalTopology.Flow>(
                        oldConnections.Comparer);
                    // The variable is reused for each piece's own spatial form.
                    spatialFeature = trans.GetSpatialFeature(newTopologyFeature);
                    if (spatialFeature != null)
                    {
                        foreach (TopologyFeature candidate in trans.FindLinkCandidatesSpatially(
                            newTopologyFeature, false))
                        {
                            if (!alreadyTested.Contains(candidate))
                            {
                                SpatialFeature candidateSpatialFeature =
                                    trans.GetSpatialFeature(candidate);
                                LogicalTopology.Flow candidateFlow;
                                if (spatialFeature.InteractsWith(
                                    candidateSpatialFeature, trans.Tolerance, out candidateFlow)
                                    && candidateFlow != LogicalTopology.Flow.None)
                                {
                                    newConnections.Add(candidate, candidateFlow);
                                }
                            }
                        }
                    }

                    // A map is added even when the piece has no spatial form, to keep the index
                    // alignment.
                    newConnectionsList.Add(newConnections);
                    alreadyTested.Add(newTopologyFeature);
                }

                // When the stored self-flow differs from the recomputed one, the difference is
                // moved onto the connection between the first and the last piece. This branch
                // needs newFeatures to be non-empty, since it reads element 0.
                if (flow != typicalFlow)
                {
                    LogicalTopology.Flow existingFlow;
                    if (!newConnectionsList[0].GetAndRemove(
                        newFeatures[newFeatures.Count - 1], out existingFlow))
                    {
                        existingFlow = LogicalTopology.Flow.None;
                    }

                    // FlowDiff(flow, typicalFlow) applied to the computed first-to-last flow gives
                    // that flow corrected by the stored self-flow; a None result leaves the
                    // connection out.
                    existingFlow = new FlowDiff(flow, typicalFlow).ApplyDiff(existingFlow);
                    if (existingFlow != LogicalTopology.Flow.None)
                    {
                        newConnectionsList[0].Add(
                            newFeatures[newFeatures.Count - 1], existingFlow);
                    }
                }

                // Each neighbor with a flow difference is corrected on every piece that computed a
                // connection to it.
                foreach (KeyValuePair<TopologyFeature, FlowDiff> oldFlow in oldFlows)
                {
                    TopologyFeature candidate = oldFlow.Key;
                    FlowDiff flowDiff = oldFlow.Value;

                    bool hasNeighbor = false;
                    for (int i = 0; i < newFeatures.Count; i++)
                    {
                        HashMap<TopologyFeature, LogicalTopology.Flow> newConnections =
                            newConnectionsList[i];

                        LogicalTopology.Flow existingFlow;
                        // GetAndRemove followed by Add replaces the value, and the entry is
                        // dropped when the corrected flow is None.
                        if (newConnections.GetAndRemove(candidate, out existingFlow))
                        {
                            hasNeighbor = true;
                            existingFlow = flowDiff.ApplyDiff(existingFlow);
                            if (existingFlow != LogicalTopology.Flow.None)
                            {
                                newConnections.Add(candidate, existingFlow);
                            }
                        }
                    }

                    // No piece computed a connection to this neighbor, so the stored bits alone
                    // decide whether it is reattached.
                    if (!hasNeighbor)
                    {
                        // Applying the diff to None leaves only its added bits, which is the flow
                        // that was stored but not computed.
                        LogicalTopology.Flow reattachmentFlow = flowDiff.ApplyDiff(
                            LogicalTopology.Flow.None);

                        Geometry oldGeometry = candidate.Geometry;
                        if (reattachmentFlow != LogicalTopology.Flow.None)
                        {
                            for (int i = 0; i < newFeatures.Count; i++)
                            {
                                Geometry newGeometry = newFeatures[i].Geometry;
                                // The neighbor is attached to every piece whose geometry interacts
                                // with its geometry in 2D within the tolerance value, which can be
                                // more than one piece.
                                System.Predicate<Geometry> predicate =
                                    newGeometry.AnyInteract2DPredicate(trans.Tolerance.Value);
                                if (predicate(oldGeometry))
                                {
                                    newConnectionsList[i].Add(candidate, reattachmentFlow);
                                }
                            }
                        }
                    }
                }

                // All links of the old feature are removed before the pieces get theirs, so none
                // point at the replaced feature.
                trans.RemoveAllLinks(oldFeature);
                for (int i = 0; i < newFeatures.Count; i++)
                {
                    TopologyFeature newTopologyFeature = newFeatures[i];

                    foreach (KeyValuePair<TopologyFeature, LogicalTopology.Flow> connection in
                        newConnectionsList[i])
                    {
                        // A computed connection becomes a link only when the two definitions may
                        // connect.
                        if (trans.IsConnectionAllowed(
                            newTopologyFeature.Definition, connection.Key.Definition))
                        {
                            trans.AddLink(newTopologyFeature, connection.Key, connection.Value);
                        }
                    }
                }

                topologyUpdated = true;
            }
        }

        /// <summary>Joins the features.</summary>
        /// <param name="oldFeatures">The old features.</param>
        /// <param name="newFeature">The new feature.</param>
        /// <param name="trans">The trans.</param>
        /// <param name="topologyUpdated">if set to <c>true</c> [topology updated].</param>
        public void JoinFeatures(IList<TopologyFeature> oldFeatures,
            TopologyFeature newFeature, TopologyTransaction trans, ref bool topologyUpdated)
        {
            if (!topologyUpdated)
            {
                // remove link for old feature
                // save old connections flow states -- assign them back if still connected
                // re-create links.
                var oldFeaturesMap = Collections.Generic.HashSet<TopologyFeature>.Items(
                    new TopologyFeatureEqualityComparer(), oldFeatures);
                var oldConnections =
                    new HashMap<TopologyFeature, LogicalTopology.Flow>(oldFeaturesMap.Comparer);
                // Stored links of all pieces are merged into one flow per outside neighbor, seen
                // from the pieces.
                for (int i = 0; i < oldFeatures.Count; i++)
                {
                    TopologyFeature oldFeature = oldFeatures[i];

                    foreach (OnlineMode.Link link in trans.GetLinks(oldFeature, false))
                    {
                        TopologyFeature oldEnd;
                        LogicalTopology.Flow flowEnd;
                        // As in split, a flow stored with the neighbor as From end is reversed so
                        // that every entry is seen from the pieces.
                        if (link.FidFrom == oldFeature.Fid)
                        {
                            oldEnd = link.To;
                            flowEnd = link.Flow;
                        }
                        else
                        {
                            oldEnd = link.From;
                            flowEnd = OnlineMode.Link.Reversed(link.Flow);
                        }

                        if (oldEnd == null)
                        {
                            link.IsDeleted = true;
                        }
                        else if (!oldFeaturesMap.Contains(oldEnd))
                        {
                            LogicalTopology.Flow existingFlow;
                            if (oldConnections.TryGetValue(oldEnd, out existingFlow))
                            {
                                // Flows to the same neighbor are merged with OR: if piece A had
                                // flow P to X and piece B had Q, X gets P|Q.
                                existingFlow |= flowEnd;
                                oldConnections[oldEnd] = existingFlow;
                            }
                            else
                            {
                                oldConnections.Add(oldEnd, flowEnd);
                            }
                        }
                    }
                }

                // The flows recomputed from the old pieces are merged the same way, so they can be
                // compared with the stored merge.
                var newJoin = new HashMap<TopologyFeature, LogicalTopology.Flow>(
                    oldFeaturesMap.Comparer);
                for (int i = 0; i < oldFeatures.Count; i++)
                {
                    TopologyFeature oldFeature = oldFeatures[i];

                    SpatialFeature spatialFeature = trans.GetSpatialFeature(oldFeature);
                    if (spatialFeature != null)
                    {
                        foreach (TopologyFeature candidate in trans.FindLinkCandidatesSpatially(
                            oldFeature, false))
                        {
                            if (!oldFeaturesMap.Contains(candidate))
                            {
                                SpatialFeature candidateSpatialFeature =
                                    trans.GetSpatialFeature(candidate);
                                LogicalTopology.Flow flow;
                                if (spatialFeature.InteractsWith(
                                    candidateSpatialFeature, trans.Tolerance, out flow)
                                    && flow != LogicalTopology.Flow.None)
                                {
                                    LogicalTopology.Flow existingFlow;
                                    if (newJoin.TryGetValue(candidate, out existingFlow))
                                    {
                                        existingFlow |= flow;
                                        newJoin[candidate] = existingFlow;
                                    }
                                    else
                                    {
                                        newJoin.Add(candidate, flow);
                                    }
                                }
                            }
                        }
                    }
                }

                // Each neighbor whose merged stored flow differs from the merged computed flow
                // gets a FlowDiff; matching neighbors need none.
                var oldFlows = new List<KeyValuePair<TopologyFeature, FlowDiff>>();
                foreach (KeyValuePair<TopologyFeature, LogicalTopology.Flow> kvp in newJoin)
                {
                    LogicalTopology.Flow oldFlow;
                    if (!oldConnections.GetAndRemove(kvp.Key, out oldFlow))
                    {
                        oldFlow = LogicalTopology.Flow.None;
                    }

                    if (oldFlow != kvp.Value)
                    {
                        oldFlows.Add(new KeyValuePair<TopologyFeature, FlowDiff>(
                            kvp.Key, new FlowDiff(kvp.Value, oldFlow)));
                    }
                }

                // Neighbors that were linked but are no longer computed from the old pieces keep
                // all their stored bits as added bits.
                foreach (KeyValuePair<TopologyFeature, LogicalTopology.Flow> oldConnection in
                    oldConnections)
                {
                    oldFlows.Add(new KeyValuePair<TopologyFeature, FlowDiff>(
                        oldConnection.Key, new FlowDiff(
                        LogicalTopology.Flow.None, oldConnection.Value)));
                }

                // The connections of the joined feature are computed from its own geometry.
                var newConnections =
                    new HashMap<TopologyFeature, LogicalTopology.Flow>(oldFeaturesMap.Comparer);
                SpatialFeature newSpatialFeature = trans.GetSpatialFeature(newFeature);
                if (newSpatialFeature != null)
                {
                    foreach (TopologyFeature candidate in trans.FindLinkCandidatesSpatially(
                        newFeature, false))
                    {
                        SpatialFeature candidateSpatialFeature = trans.GetSpatialFeature(candidate);
                        LogicalTopology.Flow flow;
                        if (newSpatialFeature.InteractsWith(
                            candidateSpatialFeature, trans.Tolerance, out flow)
                            && flow != LogicalTopology.Flow.None)
                        {
                            newConnections.Add(candidate, flow);
                        }
                    }
                }

                foreach (KeyValuePair<TopologyFeature, FlowDiff> oldFlow in oldFlows)
                {
                    TopologyFeature candidate = oldFlow.Key;
                    FlowDiff flowDiff = oldFlow.Value;

                    LogicalTopology.Flow existingFlow;
                    // A neighbor with a difference but no computed connection starts from None, so
                    // only its added bits remain, and it is only linked if any are left.
                    if (!newConnections.GetAndRemove(candidate, out existingFlow))
                    {
                        existingFlow = LogicalTopology.Flow.None;
                    }

                    existingFlow = flowDiff.ApplyDiff(existingFlow);
                    if (existingFlow != LogicalTopology.Flow.None)
                    {
                        newConnections.Add(candidate, existingFlow);
                    }
                }

                // Links of all old pieces are removed before the joined feature's links are added.
                for (int i = 0; i < oldFeatures.Count; i++)
                {
                    trans.RemoveAllLinks(oldFeatures[i]);
                }

                foreach (KeyValuePair<TopologyFeature, LogicalTopology.Flow> connection in
                    newConnections)
                {
                    // A computed connection becomes a link only when the definitions may connect.
                    if (trans.IsConnectionAllowed(
                        newFeature.Definition, connection.Key.Definition))
                    {
                        trans.AddLink(newFeature, connection.Key, connection.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Holds the bits by which a stored flow departs from a computed one, so the same change
        /// can be applied to a new computed flow. Flow values are handled as bit sets.
        /// </summary>
        private struct FlowDiff
        {
            private LogicalTopology.Flow addedFlow;
            private LogicalTopology.Flow subtractedFlow;

            public FlowDiff(LogicalTopology.Flow calculatedFlow, LogicalTopology.Flow existingFlow)
            {
                // Bits that are stored but not computed. For calculated A|B and stored A|C this is
                // C.
                this.addedFlow = existingFlow & ~calculatedFlow;
                // Bits that are computed but not stored; in the same example this is B.
                this.subtractedFlow = calculatedFlow & ~existingFlow;
            }

            public LogicalTopology.Flow ApplyDiff(LogicalTopology.Flow flow)
            {
                // The two masks never share a bit (one lies within the stored flow, the other
                // outside it), so the order of these two steps does not change the result.
                // ApplyDiff(A|B) gives A|C, and ApplyDiff(B|D) gives C|D.
                flow &= ~this.subtractedFlow;
                flow |= this.addedFlow;
                return flow;
            }
        }

        /// <summary>
        /// Matches features by fid, so that different objects for the same feature count as one key
        /// in the maps and sets above.
        /// </summary>
        private class TopologyFeatureEqualityComparer : System.Collections.Generic.IEqualityComparer<TopologyFeature>
        {
            public bool Equals(TopologyFeature x, TopologyFeature y)
            {
                return x.Fid == y.Fid;
            }

            public int GetHashCode(TopologyFeature obj)
            {
                return obj.Fid.GetHashCode();
            }
        }
    }
}
