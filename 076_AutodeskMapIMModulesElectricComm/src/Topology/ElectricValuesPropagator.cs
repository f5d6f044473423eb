/*
 * Fills missing circuit, phase and voltage values on an electric feature and on the features
 * reachable from it, then checks every recorded link between features for consistent values.
 * Execute first takes values from the start feature's known neighbours, writes them into the start
 * feature's empty fields, and then runs a reachability trace that copies values outward in
 * breadth-first order. Neighbours that are stop features or feeders are not written; they are
 * added to the shared interacting-feature map instead. CheckExistingLinks then validates every
 * pair in that map, collects the affected circuits per kind of failure and gathers error text in
 * Errors. Event handlers on the feature classes involved keep the Feature objects stored in the
 * map current while the features are being updated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.LogicalTopology.Analysis;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Tracing;
using Autodesk.Map.IM.Tracing.Data;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.Tools;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.Electric.Common.Topology
{
    using LogicalTopology = Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology;
    public class ElectricValuesPropagator
    {
        private readonly System.Collections.Generic.HashSet<string> attributesToIgnore;
        private readonly TBConnection connection;
        /// <summary>
        /// Maps a feature to the list of its neighbours, each paired with the topology flow toward
        /// that neighbour. Keys are compared with FeatureIdEqualityComparer, and values are kept in
        /// lists, so a feature can hold several neighbours. The map starts with the constructor's
        /// single entry. The breadth-first pass adds more pairs, and the update handler replaces
        /// stale Feature objects in it.
        /// </summary>
        private readonly MultiHashMap<Feature, KeyValuePair<Feature, LogicalTopology.Flow>, List<KeyValuePair<Feature, LogicalTopology.Flow>>> interactingFeatures =
            new MultiHashMap<Feature, KeyValuePair<Feature, LogicalTopology.Flow>, List<KeyValuePair<Feature, LogicalTopology.Flow>>>(
                FeatureIdEqualityComparer.Instance,
                ContainerManipulators.ListManipulator<KeyValuePair<Feature, LogicalTopology.Flow>>.Instance);
        private readonly LogicalTopology electricTopology;
        /// <summary>
        /// Created lazily by the FeatureItemFetcher property and reused after that.
        /// </summary>
        private IFeatureItemFetcher featureItemFetcher;
        /// <summary>
        /// The three propagate flags start true and are only ever cleared, by Execute and by
        /// SetValuesForInteractingFeatures. A flag cleared in one Execute call therefore stays
        /// cleared for later calls on the same instance.
        /// </summary>
        private bool propagateCircuit = true;
        private bool propagateVoltage = true;
        private bool propagatePhase = true;

        /// <summary>
        /// Holds the IDs of feature classes whose events are already handled, so each class is
        /// subscribed to only once.
        /// </summary>
        private readonly Autodesk.Map.IM.Collections.Generic.HashSet<long> observedFeatureClasses = new Autodesk.Map.IM.Collections.Generic.HashSet<long>();

        /// <summary>
        /// Gathers the distinct error texts from IsLinkValid across every Execute call on this
        /// instance.
        /// </summary>
        private IList<string> errors = new List<string>();

        /// <summary>
        /// Uses an empty ignore set, so circuit, phase and voltage may all be propagated.
        /// </summary>
        public ElectricValuesPropagator([NotNull] TBConnection connection,
                                        [NotNull] LogicalTopology electricTopology,
                                        [NotNull] KeyValuePair<Feature, List<KeyValuePair<Feature, LogicalTopology.Flow>>> interactingFeatures)
            : this(connection, electricTopology, interactingFeatures, new System.Collections.Generic.HashSet<string>())
        {
        }

        public ElectricValuesPropagator([NotNull] TBConnection connection,
                                        [NotNull] LogicalTopology electricTopology,
                                        [NotNull] KeyValuePair<Feature, List<KeyValuePair<Feature, LogicalTopology.Flow>>> interactingFeatures,
                                        [NotNull] System.Collections.Generic.HashSet<string> attributesToIgnore)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }
            if (electricTopology == null)
            {
                throw new ArgumentNullException("electricTopology");
            }
            if (attributesToIgnore == null)
            {
                throw new ArgumentNullException("attributesToIgnore");
            }
            this.connection = connection;
            this.electricTopology = electricTopology;
            // Seeds the map with the start feature and its known neighbours, then subscribes to
            // the feature classes of all of them.
            this.interactingFeatures[interactingFeatures.Key] = interactingFeatures.Value;
            ObserveFeatureUpdate(interactingFeatures.Key);
            ObserveFeatureUpdate(interactingFeatures.Value);
            this.attributesToIgnore = attributesToIgnore;
        }

        private void ObserveFeatureUpdate(IEnumerable<KeyValuePair<Feature, LogicalTopology.Flow>> features)
        {
            foreach (var feature in features)
            {
                ObserveFeatureUpdate(feature.Key);
            }
        }

        /// <summary>
        /// Routes both Updated and Inserted events of the feature's class to FeatureClassUpdated.
        /// The subscription happens only when Put reports the class ID as newly added, so a class
        /// never gets two handlers. A null feature is ignored.
        /// </summary>
        private void ObserveFeatureUpdate(Feature feature)
        {
            if (feature == null)
            {
                return;
            }

            if (observedFeatureClasses.Put(feature.FeatureClass.ID))
            {
                feature.FeatureClass.Updated += FeatureClassUpdated;
                feature.FeatureClass.Inserted += FeatureClassUpdated;
            }
        }

        /// <summary>
        /// Replaces every stored Feature whose FID matches the event with the event's Feature. This
        /// works for keys and for neighbour entries, and the flow stays the same. For example, if
        /// key A has neighbours [(B, Forward)] and B is updated, A is stored again with [(B',
        /// Forward)]. The map is copied into a list first, because the loop removes and re-puts
        /// entries.
        /// </summary>
        private void FeatureClassUpdated(object sender, FeatureEventArgs featureEventArgs)
        {
            var modifiedFeatures =
                new List<KeyValuePair<Feature, ICollection<KeyValuePair<Feature, LogicalTopology.Flow>>>>(
                    interactingFeatures);
            foreach (var pair in modifiedFeatures)
            {
                var involved = false;

                var changedFeature = pair.Key;
                var fid = featureEventArgs.FID;
                if (pair.Key.FID == fid)
                {
                    involved = true;
                    changedFeature = featureEventArgs.Feature;
                }

                // Works on a copy of the neighbour list, so entries of the stored list are not
                // replaced while it is being read.
                var value = new List<KeyValuePair<Feature, LogicalTopology.Flow>>(pair.Value);
                for (var i = 0; i < value.Count; i++)
                {
                    var entry = value[i];
                    if (entry.Key.FID == fid)
                    {
                        value[i] = new KeyValuePair<Feature, LogicalTopology.Flow>(featureEventArgs.Feature, entry.Value);
                        involved = true;
                    }
                }

                // Remove and Put rebuild the entry. When the key itself changed, the entry is
                // stored under the new Feature object; otherwise it is stored under the old key
                // with the updated list.
                if (involved)
                {
                    interactingFeatures.Remove(changedFeature);
                    interactingFeatures.Put(changedFeature, value);
                }
            }
        }

        /// <summary>
        /// Runs the full pass. It determines values, fills the start feature, propagates to
        /// reachable features, then validates all links and reports the failed circuits to the
        /// updater. It returns false when any link check failed. When the updater is already
        /// suspended, it returns true without doing anything.
        /// </summary>
        public bool Execute([NotNull] ElectricFeature startFeature, [NotNull] CommonElectricTopologyUpdater updater)
        {
            var success = true;

            if (startFeature == null)
            {
                throw new ArgumentNullException("startFeature");
            }

            if (updater == null)
            {
                throw new ArgumentNullException("updater");
            }

            // This returns early if the updater is already suspended. The work below runs inside a
            // controller taken from that same suspended flag.
            if (updater.suspended)
            {
                return success;
            }

            using (updater.suspended.GetController(true))
            {
                // Ignoring either circuit attribute turns off circuit propagation entirely, for
                // both the circuit and the output circuit.
                if (attributesToIgnore.Contains("FID_CIRCUIT") || attributesToIgnore.Contains("FID_OUTPUT_CIRCUIT"))
                {
                    propagateCircuit = false;
                }

                if (attributesToIgnore.Contains("ID_PHASE"))
                {
                    propagatePhase = false;
                }

                // The voltage attribute names come from the start feature. Ignoring either its
                // primary or its secondary voltage attribute turns off all voltage propagation.
                if (attributesToIgnore.Contains(startFeature.PrimaryVoltageAttributeName) ||
                    attributesToIgnore.Contains(startFeature.SecondaryVoltageAttributeName))
                {
                    propagateVoltage = false;
                }

                KeyValuePair<ICircuit, LogicalTopology.Flow>? circuitInfo;
                Phase? phase;
                long? voltageId;
                DetermineValuesToPropagate(startFeature, out circuitInfo, out phase, out voltageId);

                // Failed circuits are collected in sets during the checks below and reported to
                // the updater only after all checks are done.
                var circuitFailures = new Autodesk.Map.IM.Collections.Generic.HashSet<ICircuit>();
                var phaseFailures = new Autodesk.Map.IM.Collections.Generic.HashSet<ICircuit>();
                var voltageFailures = new Autodesk.Map.IM.Collections.Generic.HashSet<ICircuit>();


                // The start feature must be filled first, because SetValuesForInteractingFeatures
                // limits propagation to values the start feature holds once this step is done.
                SetValuesOfFeature(startFeature, circuitInfo, phase, voltageId, circuitFailures);

                SetValuesForInteractingFeatures(startFeature);

                success &= CheckExistingLinks(circuitFailures, phaseFailures, voltageFailures);

                foreach (var circuit in circuitFailures)
                {
                    updater.OnCircuitFailure(circuit);
                }
                foreach (var circuit in phaseFailures)
                {
                    updater.OnPhaseFailure(circuit);
                }
                foreach (var circuit in voltageFailures)
                {
                    updater.OnCircuitFailure(circuit);
                }
                // Clears the updater's entry for the start feature's topology feature once
                // processing is complete.
                updater[startFeature.FeatureInTopology] = null;
            }

            return success;
        }

        /// <summary>
        /// Gets the fetcher from FeatureItemFetcher.GetInstance on first access and caches it in
        /// featureItemFetcher.
        /// </summary>
        [NotNull]
        public IFeatureItemFetcher FeatureItemFetcher
        {
            get
            {
                return featureItemFetcher ?? (featureItemFetcher =
                                              Autodesk.Map.IM.Modules.Common.API.FeatureItemFetcher.GetInstance(connection,
                                                                             "ElectricFeatureFetcher",
                                                                             true));
            }
        }

        /// <summary>
        /// Returns the live list, not a copy.
        /// </summary>
        public IList<string> Errors
        {
            get { return errors; }
        }

        /// <summary>
        /// Collects the distinct circuits, phases and voltage IDs of the start feature's recorded
        /// neighbours, skipping stop features and neighbours the fetcher cannot resolve. An output
        /// value is set only when exactly one distinct candidate exists. For example, neighbours
        /// carrying circuits 10, 10 and 12 give two distinct circuits, so circuitInfo is null.
        /// Neighbours carrying 10 and 10 give circuit 10, together with the flow of the first
        /// neighbour that supplied it.
        /// </summary>
        private void DetermineValuesToPropagate(ElectricFeature startFeature, out KeyValuePair<ICircuit, LogicalTopology.Flow>? circuitInfo, out Phase? phase, out long? voltageId)
        {
            var allCircuits = new List<KeyValuePair<ICircuit, LogicalTopology.Flow>>();
            var allPhaseExtents = new List<Phase>();
            var allVoltages = new List<long>();
            var interacting = interactingFeatures[startFeature.FeatureInTopology];

            foreach (var interactingFeatureInfo in interacting)
            {
                var candidate = FeatureItemFetcher.GetFeatureItem<ElectricFeature>(interactingFeatureInfo.Key);
                if (candidate == null)
                {
                    continue;
                }
                var flow = interactingFeatureInfo.Value;
                if (!candidate.IsStopFeature)
                {
                    if (propagateCircuit)
                    {
                        // A neighbour with an output circuit that is reached with Backward flow
                        // supplies its output circuit. In every other case the neighbour supplies
                        // its ordinary circuit. Circuits are de-duplicated by FID, not by object.
                        if (candidate.HasOutputCircuit && flow == LogicalTopology.Flow.Backward)
                        {
                            if (candidate.OutputCircuitFID.HasValue && !allCircuits.Any(x => x.Key.FID == candidate.OutputCircuitFID) && candidate.OutputCircuit != null)
                            {
                                allCircuits.Add(new KeyValuePair<ICircuit, LogicalTopology.Flow>(candidate.OutputCircuit,
                                                                                                 flow));
                            }
                        }
                        else
                        {
                            if (candidate.CircuitFID.HasValue && !allCircuits.Any(x => x.Key.FID == candidate.CircuitFID) && candidate.Circuit != null)
                            {
                                allCircuits.Add(new KeyValuePair<ICircuit, LogicalTopology.Flow>(candidate.Circuit,
                                                                                                 flow));
                            }
                        }
                    }
                    if (propagatePhase)
                    {
                        if (candidate.IsPhaseDefined)
                        {
                            if (!allPhaseExtents.Contains(candidate.Phase.Value))
                            {
                                allPhaseExtents.Add(candidate.Phase.Value);
                            }
                        }
                    }
                    if (propagateVoltage)
                    {
                        var voltageAttribute = candidate.VoltageAttribute;
                        if (voltageAttribute != null)
                        {
                            // A neighbour with two voltage attributes that is reached with
                            // Backward flow supplies its secondary voltage; otherwise it supplies
                            // its primary voltage. Neighbours without a voltage attribute supply
                            // nothing.
                            if (candidate.HasTwoVoltageAttributes)
                            {
                                if (flow == LogicalTopology.Flow.Backward)
                                {
                                    if (candidate.SecondaryVoltageId.HasValue)
                                    {
                                        if (!allVoltages.Contains(candidate.SecondaryVoltageId.Value))
                                        {
                                            allVoltages.Add(candidate.SecondaryVoltageId.Value);
                                        }
                                    }
                                }
                                else
                                {
                                    if (candidate.PrimaryVoltageId.HasValue)
                                    {
                                        if (!allVoltages.Contains(candidate.PrimaryVoltageId.Value))
                                        {
                                            allVoltages.Add(candidate.PrimaryVoltageId.Value);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                if (candidate.PrimaryVoltageId.HasValue)
                                {
                                    if (!allVoltages.Contains(candidate.PrimaryVoltageId.Value))
                                    {
                                        allVoltages.Add(candidate.PrimaryVoltageId.Value);
                                    }
                                }
                            }
                        }
                    }
                }
            }



            if (allCircuits.Count == 1)
            {
                circuitInfo = allCircuits[0];
            }
            else
            {
                circuitInfo = null;
            }

            if (allPhaseExtents.Count == 1)
            {
                phase = allPhaseExtents[0];
            }
            else
            {
                phase = null;
            }

            if (allVoltages.Count == 1)
            {
                voltageId = allVoltages[0];
            }
            else
            {
                voltageId = null;
            }
        }

        /// <summary>
        /// For an ordinary feature, this fills only fields that are still empty and never
        /// overwrites existing values. For a stop feature, it instead clears any circuit and output
        /// circuit and records those circuits as failures. Update is called once, and only when
        /// something changed.
        /// </summary>
        private static void SetValuesOfFeature([NotNull] IElectricFeature elFeature,
                                               [CanBeNull] KeyValuePair<ICircuit, LogicalTopology.Flow>? circuit,
                                               Phase? phase,
                                               long? voltageId,
                                               [NotNull] ICollection<ICircuit> circuitFailures)
        {
            if (!elFeature.IsStopFeature)
            {
                var isFeatureDirty = false;

                if (circuit != null)
                {
                    // The chosen circuit goes into the output circuit only when the feature has an
                    // empty output circuit and the circuit came from a Forward neighbour.
                    // Otherwise it goes into the ordinary circuit, but only if that is empty. For
                    // example, an empty output circuit with a Backward circuit falls through to
                    // the ordinary circuit.
                    if (elFeature.HasOutputCircuit && (elFeature.OutputCircuitFID == null) && (circuit.Value.Value == LogicalTopology.Flow.Forward))
                    {
                        elFeature.OutputCircuit = circuit.Value.Key;
                        isFeatureDirty = true;
                    }
                    else if (elFeature.CircuitFID == null)
                    {
                        elFeature.Circuit = circuit.Value.Key;
                        isFeatureDirty = true;
                    }
                }

                if (!elFeature.IsPhaseDefined)
                {
                    if (phase != null)
                    {
                        elFeature.Phase = phase.Value;
                        isFeatureDirty = true;
                    }
                }

                // The propagated voltage always goes into the primary voltage. The secondary
                // voltage is never written here.
                if (elFeature.PrimaryVoltageId == null)
                {
                    if (voltageId != null)
                    {
                        elFeature.PrimaryVoltageId = voltageId.Value;
                        isFeatureDirty = true;
                    }
                }

                if (isFeatureDirty)
                {
                    elFeature.Update();
                }
            }
            else
            {
                bool isFeatureDirty = false;
                if (elFeature.CircuitFID != null)
                {
                    circuitFailures.Add(elFeature.Circuit);
                    elFeature.Circuit = null;
                    isFeatureDirty = true;
                }
                if (elFeature.OutputCircuitFID != null)
                {
                    // The Contains check stops the same circuit from being added twice when it is
                    // both the circuit and the output circuit.
                    if (!circuitFailures.Contains(elFeature.OutputCircuit))
                    {
                        circuitFailures.Add(elFeature.OutputCircuit);
                    }
                    elFeature.OutputCircuitFID = null;
                    isFeatureDirty = true;
                }
                if (isFeatureDirty)
                {
                    elFeature.Update();
                }
            }
        }

        /// <summary>
        /// Narrows each propagate flag to values the start feature actually holds after it has been
        /// filled. It then traces from the start feature when at least one flag is still set.
        /// Nothing is propagated from a stop feature, and nothing is propagated if the trace fails.
        /// </summary>
        private void SetValuesForInteractingFeatures(
            [NotNull] ElectricFeature elFeature)
        {
            propagateCircuit &= (elFeature.Circuit != null);
            propagatePhase &= (elFeature.Phase != null);
            propagateVoltage &= (elFeature.PrimaryVoltageId != null || elFeature.SecondaryVoltageId != null);

            if (!elFeature.IsStopFeature)
            {
                if (propagateCircuit || propagatePhase || propagateVoltage)
                {
                    var finder = new ElementFinder(electricTopology);
                    // EVPData carries the finder, the fetcher and the three flags into the trace
                    // nodes.
                    var data = new EVPData(elFeature, finder, FeatureItemFetcher, propagateVoltage, propagateCircuit, propagatePhase);
                    var startNode = new EVPElectricFeature(elFeature, data);
                    TracingResult tracingResult;
                    if (!PerformTrace(startNode, out tracingResult))
                    {
                        return;
                    }

                    SetValuesInBreadthFirstOrder(tracingResult);
                }
            }
        }

        /// <summary>
        /// The trace result is a tree whose levels alternate between features and the links leaving
        /// them. Each neighbour takes its values from the feature one level up, so values spread
        /// outward from the start feature, level by level. Neighbours that are stop features or
        /// feeders are neither written nor traversed. Instead, they are recorded as interacting
        /// pairs of the current feature, so CheckExistingLinks validates those boundaries later.
        /// </summary>
        private void SetValuesInBreadthFirstOrder(TracingResult tracingResult)
        {
            var queue = new Queue<TracingResult>();
            queue.Enqueue(tracingResult);
            while (queue.Count > 0)
            {
                var current = queue.Dequeue();
                var eVPElectricFeature = (EVPElectricFeature)current.Item;
                var electricFeature = eVPElectricFeature.ElectricFeature;

                foreach (var connectionChild in current.Children)
                {
                    var connection = (EVPLink)connectionChild.Item;
                    var flow = connection.Flow;

                    foreach (var neighbourChild in connectionChild.Children)
                    {
                        var neighbour = (EVPElectricFeature)neighbourChild.Item;
                        var neighbourFeature = neighbour.ElectricFeature;
                        if (neighbour.IsStopFeature || neighbourFeature.GetDeviceType() == DeviceType.Feeder)
                        {
                            // PutValue appends the pair to the current feature's list. The feature
                            // classes of both ends are then observed, so later updates replace
                            // these stored Feature objects.
                            interactingFeatures.PutValue(
                                electricFeature.FeatureInTopology,
                                new KeyValuePair<Feature, LogicalTopology.Flow>(neighbourFeature.FeatureInTopology, flow));
                            ObserveFeatureUpdate(electricFeature.FeatureInTopology);
                            ObserveFeatureUpdate(neighbourFeature.FeatureInTopology);
                            continue;
                        }

                        // The neighbour is written before it is enqueued, so it already holds its
                        // values when it later acts as the source for the next level.
                        SetValuesOnInteractingFeature(electricFeature, neighbourFeature, flow);

                        queue.Enqueue(neighbourChild);
                    }
                }
            }
        }

        /// <summary>
        /// Copies the source's values into the target's empty fields, according to the flow from
        /// source to target. A source with an output circuit passes that output circuit along
        /// Forward links, and its ordinary circuit otherwise. A two-voltage source passes its
        /// secondary voltage along Forward links, and its primary voltage otherwise. For example, a
        /// source with primary ID 3 and secondary ID 7 gives a Forward target primary 7, and gives
        /// primary 3 to a target on any other link.
        /// </summary>
        private void SetValuesOnInteractingFeature(ElectricFeature sourceFeature,
                                                   ElectricFeature targetFeature, LogicalTopology.Flow flow)
        {
            if (targetFeature.IsStopFeature)
            {
                return;
            }

            var isFeatureDirty = false;

            if (propagateCircuit)
            {
                if (sourceFeature.HasOutputCircuit && flow == LogicalTopology.Flow.Forward)
                {
                    if (sourceFeature.OutputCircuitFID != null)
                    {
                        if (targetFeature.CircuitFID == null)
                        {
                            targetFeature.CircuitFID = sourceFeature.OutputCircuitFID;
                            isFeatureDirty = true;
                        }
                    }
                }
                else
                {
                    if (sourceFeature.CircuitFID != null)
                    {
                        if (targetFeature.CircuitFID == null)
                        {
                            targetFeature.CircuitFID = sourceFeature.CircuitFID;
                            isFeatureDirty = true;
                        }
                    }
                }
            }

            if (propagatePhase)
            {
                if (sourceFeature.Phase != null && !targetFeature.IsPhaseDefined)
                {
                    targetFeature.Phase = sourceFeature.Phase.Value;
                    isFeatureDirty = true;
                }
            }

            // Voltage is copied only when the source has a voltage attribute, in addition to the
            // voltage flag being set.
            var voltageAttribute = sourceFeature.VoltageAttribute;
            if (propagateVoltage && (voltageAttribute != null))
            {
                if (sourceFeature.HasTwoVoltageAttributes && flow == LogicalTopology.Flow.Forward)
                {
                    if (sourceFeature.SecondaryVoltageId != null)
                    {
                        if (targetFeature.PrimaryVoltageId == null)
                        {
                            targetFeature.PrimaryVoltageId = sourceFeature.SecondaryVoltageId;
                            isFeatureDirty = true;
                        }
                    }
                }
                else
                {
                    if (sourceFeature.PrimaryVoltageId != null)
                    {
                        if (targetFeature.PrimaryVoltageId == null)
                        {
                            targetFeature.PrimaryVoltageId = sourceFeature.PrimaryVoltageId;
                            isFeatureDirty = true;
                        }
                    }
                }
            }

            // Update is called only when at least one field of the target changed.
            if (isFeatureDirty)
            {
                targetFeature.Update();
            }
        }

        /// <summary>
        /// Runs the registered Reachability algorithm from the single start node in both directions
        /// and returns the algorithm's success result. The traced tree is returned through
        /// tracingResult.
        /// </summary>
        [NotNull]
        private bool PerformTrace([NotNull] EVPElectricFeature startNode, out TracingResult tracingResult)
        {
            var traceAlgorithms = new TracingAlgorithms();
            traceAlgorithms.RegisterDefaultAlgorithms();
            var traceAlgorithm = traceAlgorithms.GetAlgorithm(TraceType.Reachability);
            return traceAlgorithm.Trace(new ITopologyItem[] { startNode }, null, Direction.Both, true,
                                        out tracingResult);
        }

        /// <summary>
        /// Checks each pair in the interacting map. This includes the starting entry and any
        /// stop-feature or feeder boundaries added during propagation. Features that cannot be
        /// resolved are skipped. Because &amp;= evaluates its right side every time, every link is
        /// checked and its failures are collected even after an earlier failure.
        /// </summary>
        private bool CheckExistingLinks([NotNull] Autodesk.Map.IM.Collections.Generic.HashSet<ICircuit> circuitFailures,
                                        [NotNull] Autodesk.Map.IM.Collections.Generic.HashSet<ICircuit> phaseFailures,
                                        [NotNull] Autodesk.Map.IM.Collections.Generic.HashSet<ICircuit> voltageFailures)
        {
            var success = true;
            foreach (var feature in interactingFeatures.Keys)
            {
                var elFeature = ElectricFeature.Get(feature);
                if (elFeature == null)
                {
                    continue;
                }

                var interactingPairs = interactingFeatures[feature];
                foreach (var pair in interactingPairs)
                {
                    var interacting = FeatureItemFetcher.GetFeatureItem<ElectricFeature>(pair.Key);
                    if (interacting == null)
                    {
                        continue;
                    }

                    success &= IsLinkValid(elFeature, interacting, pair.Value, circuitFailures, phaseFailures, voltageFailures);
                }
            }
            return success;
        }

        /// <summary>
        /// Runs three checks on a link, for circuit, voltage and phase. A failed check, or a check
        /// reporting loads from different circuits, adds the circuits of both ends to that check's
        /// failure set. Only a failed check adds its description to the error text and makes the
        /// result false. Links with a stop feature at either end are not checked and count as
        /// valid.
        /// </summary>
        private bool IsLinkValid([NotNull] IElectricFeature elFeature,
                                 [NotNull] IElectricFeature interacting,
                                 LogicalTopology.Flow flow,
                                 [NotNull] Autodesk.Map.IM.Collections.Generic.HashSet<ICircuit> circuitFailures,
                                 [NotNull] Autodesk.Map.IM.Collections.Generic.HashSet<ICircuit> phaseFailures,
                                 [NotNull] Autodesk.Map.IM.Collections.Generic.HashSet<ICircuit> voltageFailures)
        {
            var success = true;
            var errorStringBuilder = new StringBuilder();

            if (!elFeature.IsStopFeature && !interacting.IsStopFeature)
            {
                string failureDescription;
                var checkSuccess = true;
                var loadsFromDifferentCircuits = false;
                string errorAttribute;
                checkSuccess = elFeature.CheckCircuitOfLink(interacting, flow, out errorAttribute, out failureDescription,
                                              out loadsFromDifferentCircuits);
                if (!checkSuccess || loadsFromDifferentCircuits)
                {
                    if (interacting.Circuit != null)
                    {
                        circuitFailures.Put(interacting.Circuit);
                    }

                    // The attribute named by the circuit check decides whether the feature's
                    // output circuit or its ordinary circuit is recorded as failed.
                    if (errorAttribute.Equals("FID_OUTPUT_CIRCUIT", StringComparison.Ordinal))
                    {
                        if (elFeature.OutputCircuit != null)
                        {
                            circuitFailures.Put(elFeature.OutputCircuit);
                        }
                    }
                    else
                    {
                        if (elFeature.Circuit != null)
                        {
                            circuitFailures.Put(elFeature.Circuit);
                        }
                    }
                }
                if (!checkSuccess)
                {
                    errorStringBuilder.AppendLine(failureDescription);
                    errorStringBuilder.AppendLine();
                    success = false;
                }

                string errorAttr;
                checkSuccess = elFeature.CheckVoltageOfLink(interacting, flow, out errorAttr, out failureDescription,
                                              out loadsFromDifferentCircuits);
                if (!checkSuccess || loadsFromDifferentCircuits)
                {
                    if (interacting.Circuit != null)
                    {
                        voltageFailures.Put(interacting.Circuit);
                    }
                    if (elFeature.Circuit != null)
                    {
                        voltageFailures.Put(elFeature.Circuit);
                    }
                }
                if (!checkSuccess)
                {
                    errorStringBuilder.AppendLine(failureDescription);
                    errorStringBuilder.AppendLine();
                    success = false;
                }

                checkSuccess = elFeature.CheckPhaseOfLink(interacting, flow, out failureDescription,
                                                                      out loadsFromDifferentCircuits);
                if (!checkSuccess || loadsFromDifferentCircuits)
                {
                    if (interacting.Circuit != null)
                    {
                        phaseFailures.Put(interacting.Circuit);
                    }
                    if (elFeature.Circuit != null)
                    {
                        phaseFailures.Put(elFeature.Circuit);
                    }
                }
                if (!checkSuccess)
                {
                    errorStringBuilder.AppendLine(failureDescription);
                    errorStringBuilder.AppendLine();
                    success = false;
                }

            }

            // The descriptions are separated by blank lines and the whole text is trimmed. The
            // text is stored only if the same text is not already in Errors, so a failure repeated
            // on several links appears once.
            var errorString = errorStringBuilder.ToString().Trim();
            if (!success && !errors.Contains(errorString))
            {
                errors.Add(errorString);
            }

            return success;
        }
    }
}
