using System;
using static Autodesk.Map.IM.Tracing.TracingAlgorithm;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.FeatureRules;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.LogicalTopology;
using Autodesk.Map.IM.LogicalTopology.FeatureRules;
using Autodesk.Map.IM.LogicalTopology.OnlineMode;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.Properties;
using Autodesk.Map.IM.Modules.Electric.Common.Tracing;
using Autodesk.Map.IM.Modules.Electric.Common.Topology;
using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Tools.Extensions;
using Autodesk.Map.IM.Utilities;
using Autodesk.Map.IM.Workflows;
using log4net;
using Flow = Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology.Flow;
using JetBrains.Annotations;


namespace Autodesk.Map.IM.Modules.Electric.Common.Workflows.API
{
    /// <summary>
    /// This workflow will reconfigure a circuit and flow. When a switch is opened or closed, a valid circuit and direction of flow must exist.
    /// This workflow, given a feeder, will navigate the topology (given all stop features) and find a circuit that is valid. If this circuit can not be
    /// found, the workflow will find the features that create the loop in the network.
    /// If no exceptions are handled, it will update the electric circuit and flow properties in the
    /// network, so that when a flow trace is performed within a circuit, a valid trace is found.
    /// </summary>
    public class ReconfigureCircuitAndFlow
    {
        /// <summary>
        /// The feeder
        /// </summary>
        [NotNull] private readonly IDevice feeder;
        /// <summary>
        /// The tracing result
        /// </summary>
        private LogicalTracingResult tracingResult;

        /// <summary>
        /// The feature update cache. This item when no value is set, is automatically initialized to avoid null references.
        /// </summary>
        private FeatureUpdateCache featureUpdateCache;

        /// <summary>
        /// The validate callback, this item when no value is set, while needed, is automatically mocked with a <see cref="DummyStatusDisplay"/> to avoid null references.
        /// </summary>
        private IStatusDisplay statusDisplay;

        /// <summary>
        /// This template defines what happens during the trace. This template is automatically provided when no value is set, to avoid null references.
        /// </summary>
        private NetworkSearchTemplate traceTemplate;
        /// <summary>
        /// The fids of the features that are connected in the backward direction. This value is only valid after <see cref="ValidateNetwork"/>
        /// has been called.
        /// </summary>
        private System.Collections.Generic.HashSet<long> backwardConnectedFID;

        /// <summary>
        /// The status sequence used while tracing.
        /// </summary>
        private StatusDisplaySequence statusSequence;

        /// <summary>
        /// Initializes a new instance of the <see cref="ReconfigureCircuitAndFlow"/> class.
        /// In the event that the device is not a valid device or the device does not have a valid circuit set, an <see cref="InvalidOperationElectricException"/> will be thrown.
        /// Like the all engineering workflows it is expected that the Workflow caller handles this error, and displays a user-readable message.
        /// </summary>
        /// <param name="feeder">The feeder.</param>
        /// <exception cref="InvalidOperationElectricException">
        /// This feeder FID 01 has no circuit set<br/><br/>-or-<br/><br/>
        /// Feature 01 is not a valid feeder, featuretype: 02.
        /// </exception>
        public ReconfigureCircuitAndFlow([NotNull] IDevice feeder)
        {
            if (feeder == null)
            {
                throw new ArgumentNullException("feeder");
            }
            // Only feeders may start this workflow; any other device type is rejected with its FID
            // and type in the message.
            var deviceType = feeder.GetDeviceType();
            if (deviceType != DeviceType.Feeder)
            {
                throw new InvalidOperationElectricException(string.Format(Common.Properties.Resources.ExceptionTextFeature01IsNotAValidFeeder, feeder.FID, deviceType));
            }
            // A feeder without forward conductors is accepted only when it has at most one
            // conductor in total and any output circuit it has carries a value; otherwise it
            // throws.
            var connectedconductors = feeder.GetConnectedConductors(Flow.Forward);
            if (connectedconductors.Count == 0)
            {
                // there are no forward connected conductors for this feeder.
                if ((feeder.HasOutputCircuit && !feeder.OutputCircuitFID.HasValue) ||
                    feeder.GetConnectedConductors().Count > 1)
                {
                    throw new InvalidOperationElectricException(String.Format(Common.Properties.Resources.Feeder0HasNoForwardConnectedConductors, feeder.FID));
                }
            }
            else if (!feeder.CircuitFID.HasValue)
            {
                throw new InvalidOperationElectricException(
                    String.Format(Common.Properties.Resources.Exception_ReconfigureCircuitAndFlow_Feeder_FeederIsNotPartOfCircuit,
                        feeder.FID));
            }

            this.feeder = feeder;
        }
        /// <summary>
        /// Gets the feeder for this workflow.
        /// </summary>
        /// <value>The feeder.</value>
        public IDevice Feeder
        {
            get { return feeder; }
        }

        /// <summary>
        /// Gets the tracing result. This result is only accessible after <see cref="ValidateNetwork"/> has been called.
        /// </summary>
        /// <value>The tracing result.</value>
        public LogicalTracingResult TracingResult
        {
            get { return tracingResult; }
            private set
            {
                // The result is taken straight from the trace, so a null here means the trace
                // produced nothing and is reported rather than stored.
                if (value == null) throw new ArgumentNullException("value");
                tracingResult = value;
            }
        }

        /// <summary>
        /// Gets or sets the feature update cache. When no value is set, it will be initialized to avoid null references.
        /// This cache object is used during unit- and integration tests to improve performance.
        /// </summary>
        /// <value>The feature update cache.</value>
        public FeatureUpdateCache FeatureUpdateCache
        {
            get 
            { 
                // Created lazily so callers that never set a cache still get a working, empty one.
                if (featureUpdateCache == null)
                {
                    featureUpdateCache = new FeatureUpdateCache();
                }
                return featureUpdateCache; 
            }
            set { featureUpdateCache = value; }
        }
        /// <summary>
        /// The status display object, that shows the status of the operation.
        /// </summary>
        /// <value>
        /// The validate callback.
        /// </value>
        public IStatusDisplay StatusDisplay
        {
            get 
            {
                // Falls back to a display that shows nothing, so tracing can report progress
                // without a caller-supplied display.
                return statusDisplay ?? (statusDisplay = new DummyStatusDisplay());
            }
            set { statusDisplay = value; }
        }
        /// <summary>
        /// Gets or sets the trace template. This template defines what the a trace goes through in the networks.
        /// </summary>
        /// <value>The trace template.</value>
        public NetworkSearchTemplate TraceTemplate
        {
            get
            {
                // The default template is built once from the feeder's connection and then reused
                // for later traces.
                if (traceTemplate == null)
                {
                    var searchTemplateFactory = CommonTopologySearchTemplatesFactory.GetInstance(Feeder.FeatureClass.Connection, "TopologySearchTemplateFactory", false);
                    traceTemplate = searchTemplateFactory.GetOrCreateTemplate(CommonSearchTemplateType.ReconfigureCircuitAndFlow, Feeder.FeatureClass.Connection);
                }

                return traceTemplate;
            }
            set { traceTemplate = value; }
        }

        /// <summary>
        /// Gets the loop feature list. If the trace has been detected a loop, this is the list of features connected to the loop created by edits
        /// </summary>
        /// <value>The loop feature list.</value>
        public IList<Autodesk.Map.IM.Data.Feature> LoopFeatureList { get; private set; }
        /// <summary>
        /// Gets the electric topology.
        /// </summary>
        /// <value>The electric topology.</value>
        private Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology ElectricTopology
        {
            get { return (Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology)ElectricHelper.GetInstance(Feeder.FeatureClass.Connection).ElectricalTopology; }
        }

        /// <summary>
        /// Gets the electric tracing object. This object is only accessible after ValidateNetwork has been called.
        /// </summary>
        /// <value>The tracing.</value>
        public LogicalTracing Tracing { get; private set; }

        /// <summary>
        /// Gets the original (new) circuit of the network. If the circuit does not exist, null is returned
        /// </summary>
        /// <value>The circuit FID.</value>
        public ICircuit Circuit
        {
            get
            {
                // A feeder with an output circuit feeds that circuit downstream, so it takes
                // precedence over the circuit the feeder itself sits in.
                if (Feeder.HasOutputCircuit)
                {
                    return Feeder.OutputCircuit;
                }
                return Feeder.Circuit;
            }
        }

        /// <summary>
        /// Gets the backward connected FIDs. This is only valid after <see cref="ValidateNetwork()"/> has been called.
        /// </summary>
        /// <value>The backward connected FIDs.</value>
        public ICollection<long> BackwardConnectedFIDs
        {
            get 
            {
                // Before validation has run there is no set yet, so an empty array is returned
                // instead of null.
                if (backwardConnectedFID == null)
                {
                    return new long[0];
                }
                return backwardConnectedFID;
            }
        }

        /// <summary>
        /// Occurs when the tracing algorithm has or needs to retrace the circuit. The <see cref="CircuitsEventArgs.ValidatedCircuits"/> of the 
        /// <see cref="CircuitsEventArgs"/> passed tot the event handler encapsulates a collection (also called the circuit list or r-list) 
        /// containing the first result features. If the such a collection does not exist, the <see cref="CircuitsEventArgs.ValidatedCircuits"/> 
        /// property will be null. Setting the <see cref="CircuitsEventArgs.ValidatedCircuits"/> in the event handler, will override the 
        /// number and result features from the resulting trace. If valid circuit lists are found by this event handler (e.g. from a previous trace),
        /// Thess list can be (re)used to define the circuit that will be traced. Be aware that re-using r-lists comes without warranty, as the validity
        /// of a circuits list can not be decided by the Electric tracing. Logical and/or Electric circuit update validity are responsibility of the user.
        /// use of an invalid circuit list <b>WILL</b> result in invalid logical and electric circuits.s
        /// If not circuit lists are found by the handler when the event is raised, the tracing algorithm will proceed with the regular tracing.
        /// </summary>
        public event EventHandler<CircuitsEventArgs> ValidateCircuits;
        /// <summary>
        /// This method validates the network by tracing from the feeder. Loops are detected when the data model supports it;
        /// features connected backward to the feeder are used as stop features.
        /// </summary>
        /// <returns><c>true</c> if a valid circuit could be found <c>false</c> if not..</returns>
        public bool ValidateNetwork()
        {
            Tracing = new LogicalTracing(Feeder.Connection.GetDocument().ApplicationObject, Feeder.GeomFeature, ElectricTopology, TraceTemplate, Feeder.FeatureClass.Connection);
            // Loop detection depends on the data model, so it is enabled only when the connection
            // carries that data model code.
            Tracing.DetectLoops = Feeder.Connection.DataModelCodes.ContainsKey(new DMCodeNumber("2.11.0"));
            Tracing.IncludeStopFeatures = true;
            // enables you to return the circuits from an earlier validation run...
            
            if (ValidateCircuits != null)
            {
                // Handlers are forwarded so a caller can supply circuit lists from an earlier run
                // instead of tracing again.
                Tracing.ValidateCircuits += ValidateCircuits;
            }

            // The feeder is itself a stop feature, so it must not end the trace at its own start
            // point.
            Tracing.TreatStartFeaturesAsNonStopping = true;
            var theDevice = (Device)feeder;
            this.backwardConnectedFID = new System.Collections.Generic.HashSet<long>();
            var backward = theDevice.GetConnections();
            // With exactly one connection there is nothing behind the feeder to block; with two or
            // more, every backward neighbour becomes a stop so the trace cannot leak upstream into
            // the source side.
            if (backward.Count != 1)
            {
                foreach (var pair in backward)
                {
                    if (pair.Key == Flow.Backward)
                    {
                        Tracing.StopFIDs.Put(pair.Value.FID);
                        this.backwardConnectedFID.Put(pair.Value.FID);
                    }
                }
            }

            // Only a sequence created here is reset afterwards; a sequence set by a caller keeps
            // running across calls.
            var ownsStatusSequence = statusSequence == null;
            try
            {
                if (ownsStatusSequence)
                {
                    // Two equally weighted tasks; the first one covers this trace.
                    statusSequence = new StatusDisplaySequence(StatusDisplay, new double[] { 1, 1 });
                }
                statusSequence.NextTask();
                if (!Tracing.Trace(statusSequence))
                {
                    throw new InvalidOperationElectricException("Failed to trace");
                }
                TracingResult = Tracing.TracingResult;
                // A detected loop or an aborted trace both mean no valid circuit, so the caller
                // receives the loop features, which are null if the trace was only aborted.
                if (Tracing.LoopFeatureList != null || Tracing.Aborted)
                {
                    LoopFeatureList = Tracing.LoopFeatureList;

                    return false;
                }
                return true;
            }
            finally
            {
                if (ownsStatusSequence)
                {
                    statusSequence = null;
                }
            }
        }

        /// <summary>
        /// Reconfigures the feeder's circuit: traces from the feeder (<see cref="ValidateNetwork"/>) and, when the
        /// trace stops (loops found or cancelled), changes nothing and returns false. Otherwise the features that
        /// left the circuit lose it, the traced features get it, and the traced links take the trace's flow.
        /// </summary>
        /// <returns><c>false</c> when the trace stopped or the steps were cancelled.</returns>
        public bool Execute()
        {
            if (!ValidateNetwork())
            {
                return false;
            }
            IsCancelRequested cancelChecker = () => Tracing.Aborted;
            ICircuit circuit = Circuit;
            ClearCircuitOfFeaturesNotInCircuit(circuit, TracingResult.ResultFeatures, FeatureUpdateCache, cancelChecker);
            SetCircuitOfFeaturesInCircuit(circuit, TracingResult, FeatureUpdateCache, cancelChecker);
            UpdateFlowOfFeaturesInCircuit(TracingResult, cancelChecker);
            return !cancelChecker();
        }

        /// <summary>
        /// Clears the circuit (i.e. sets to <code>DBNull</code>) of features, that are not part of the new circuit.
        /// </summary>
        /// <param name="circuit">The original (old) circuit for the feeder.</param>
        /// <param name="resultFeatureSubResult">The result feature sub result.</param>
        /// <param name="featureUpdateCache">The feature update cache.</param>
        /// <param name="cancelChecker">The cancel checker that allows for operation cancelation.</param>
        private void ClearCircuitOfFeaturesNotInCircuit([CanBeNull] ICircuit circuit, LogicalTracingSubResult resultFeatureSubResult, FeatureUpdateCache featureUpdateCache, IsCancelRequested cancelChecker)
        {
            // A null circuit means the feeder never had one, so no feature can still carry a stale
            // value.
            if (circuit == null)
            {
                // this means there never was a circuit; so we do not need to clear features.
                return;
            }
            var fidMap = resultFeatureSubResult.FidMap;
            ICollection<long> featureList;
            foreach (var featureClass in ElectricTopology.BaseClasses)
            {
                if (featureClass.Attributes.Contains(ElectricConstants.AttributeNameCircuit))
                {
                    if (cancelChecker()) return;
                    // A class that the trace did not reach has no entry in the map, and all of its
                    // features in the old circuit must then be cleared.
                    if (!fidMap.TryGetValue(featureClass.ID, out featureList))
                    {
                        featureList = new List<long>();
                    }
                    var parameters = new DataParameter[]
                    {
                        new DataParameter(ElectricConstants.ParameterNameCircuitFID, DbDataType.Int64, circuit.FID, ParameterDirection.Input)
                    };
                    var where = String.Format("{0} = :{1}", ElectricConstants.AttributeNameCircuit, ElectricConstants.ParameterNameCircuitFID);
                    // Every feature still marked with the old circuit FID, for example FIDs 10, 11
                    // and 12; if the trace reached 10 and 11, only 12 is left to clear.
                    var resultFids = new List<long>(featureClass.GetFeatureIDs(where, parameters));
                    // Iterates backwards so RemoveAt does not shift entries that have not been
                    // checked yet.
                    for (var i = resultFids.Count - 1; i >= 0; i--)
                    {
                        var value = resultFids[i];
                        if (featureList.Contains(value))
                        {
                            resultFids.RemoveAt(i);
                        }
                    }

                    FeatureList features = featureClass.GetFeatures(false, resultFids);
                    for (int i = 0, n = features.Count; i < n; i++)
                    {
                        Feature feature = features[i];
                        object cachedObject = featureUpdateCache.GetCachedObject(feature);
                        // The cached instance is edited so changes collect in one object per
                        // feature; utility features carry their attributes on the attribute
                        // feature.
                        if (cachedObject is UtilityFeature)
                        {
                            feature = ((UtilityFeature) cachedObject).AttrFeature;
                        }
                        else
                        {
                            feature = ((Feature) cachedObject);
                        }
                        var circuitFIDAttr = feature.Attributes.Get(ElectricConstants.AttributeNameCircuit);
                        // A value already modified in this session is left alone so this pass does
                        // not overwrite an assignment made earlier.
                        if (!circuitFIDAttr.Modified)
                        {
                            circuitFIDAttr.Value = DBNull.Value;
                        }
                        var outputCircuitAttr = feature.Attributes[ElectricConstants.AttributeNameOutputCircuit];
                        // The output circuit is cleared too, but only when the class has it, it
                        // holds a value and it is unmodified.
                        if (outputCircuitAttr != null && !outputCircuitAttr.IsDBNull && !outputCircuitAttr.Modified)
                        {
                            outputCircuitAttr.Value = DBNull.Value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clears the circuit of stop (switch/fuse) features, so that if a switch is opened, and the tracing algorithm does not touch a switch, which was once
        /// closed, the switch is no longer part of the circuit.
        /// </summary>
        /// <param name="stopFeatureSubResult">The stop feature sub result.</param>
        /// <param name="featureUpdateCache">The feature update cache.</param>
        /// <param name="cancelChecker">The cancel checker that allows for operation cancelation.</param>
        /// <param name="filterFID">The filter fid.</param>
        private static void ClearCircuitOfStopFeatures(LogicalTracingSubResult stopFeatureSubResult, FeatureUpdateCache featureUpdateCache, IsCancelRequested cancelChecker, ICollection<long> filterFID)
        {
            if (stopFeatureSubResult.Count == 0) return;
            foreach(var feature in stopFeatureSubResult.Features)
            {
                if (cancelChecker()) return;
                // This excludes everything with outputCircuit
                if (feature.Attributes.Contains("FID_OUTPUT_CIRCUIT"))
                {
                    continue;
                }

                IElectricFeature electricFeature;
                object cachedObject = featureUpdateCache.GetCachedObject(feature);
                if (cachedObject is UtilityFeature)
                {
                    electricFeature = ElectricFeature.Get((UtilityFeature)cachedObject);
                }
                else
                {
                    electricFeature = ElectricFeature.Get((Feature)cachedObject);
                }

                if (electricFeature.CircuitFID.HasValue)
                {
                    // Both the feature FID and its geometry FID are checked, because the filter
                    // may hold either one.
                    if (filterFID.Contains(electricFeature.FID))
                    {
                        // the switch that just changed position is not cleared.
                        continue;
                    }

                    if (electricFeature.FIDGeom.HasValue && filterFID.Contains(electricFeature.FIDGeom.Value))
                    {
                        // the switch that just changed position is not cleared.
                        continue;
                    }

                    // if the strict start connectivity does not detect it is in the circuit, then it is not in the circuit and should be cleared.
                    electricFeature.CircuitFID = null;
                }
            }
        }

        /// <summary>
        /// Sets the circuit of features in circuit.
        /// </summary>
        /// <param name="circuit">The circuit.</param>
        /// <param name="theTracingResult">The tracing result.</param>
        /// <param name="featureUpdateCache">The feature update cache.</param>
        /// <param name="cancelChecker">The cancel checker that allows for operation cancelation.</param>
        private void SetCircuitOfFeaturesInCircuit(ICircuit circuit, LogicalTracingResult theTracingResult, FeatureUpdateCache featureUpdateCache, IsCancelRequested cancelChecker)
        {
            if (cancelChecker()) return;

            if (theTracingResult.Count == 0)
            {
                return;
            }
            // Only stop features that are also backward-connected to the feeder are skipped; stop
            // features downstream still get the new circuit.
            var stopFids = new Autodesk.Map.IM.Collections.Generic.HashSet<long>(theTracingResult.StopFeatures.Count);
            //BUG_UTILITYNETWORK-1033 switch operation, only touch the circuit of the switch, clear everything else. 
            foreach (var fid in theTracingResult.StopFeatures.Fids.Where(fid => BackwardConnectedFIDs.Contains(fid)))
            {
                stopFids.Put(fid);
            }

            var workflow = Feeder.FeatureClass.Connection.GetFeatureRulePlugIn<LogicalTopologyRules>();
            var issuers = new Dictionary<long, IElectricFeature>();
            ITopologyTransactionContainer transactionContainer = null;
            TopologyTransaction mergeTransaction = null;
            var disposeMergeTransaction = false;
            try
            {
                // When the topology rules plug-in is present, its current transaction is joined so
                // link changes merge with the edit in progress.
                if (workflow != null)
                {
                    transactionContainer = workflow.GetCurrentTransactionFor(ElectricTopology);
                    mergeTransaction = transactionContainer.GetOrCreateTransaction();
                }
                if (mergeTransaction == null)
                {
                    // A transaction created here is owned by this method, which must save and
                    // dispose it in the finally block.
                    disposeMergeTransaction = true;
                    mergeTransaction = new TopologyTransaction(Feeder.FeatureClass.Connection, ElectricTopology);
                }
                long? circuitFID = circuit != null ? circuit.FID : (long?)null;
                foreach (var item in theTracingResult.ResultFeatures.TracingFeatures.Where(f => !stopFids.Contains(f.Fid)))
                {
                    if (cancelChecker()) return;
                    var electricFeature = GetElectricFeature(featureUpdateCache, item);
                    if (electricFeature == null)
                    {
                        throw new InvalidOperationElectricException(String.Format(Common.Properties.Resources.Feature0IsNotAValidElectricFeature, item.Feature.FID));
                    }

                    // Features are registered as they are visited so a child can find its parent's
                    // instance without another cache lookup.
                    if(!issuers.ContainsKey(electricFeature.FID))
                    {
                        issuers.Add(electricFeature.FID, electricFeature);
                    }
                    // Unchanged features are skipped, unless a device with an output circuit still
                    // has a different output circuit.
                    if (circuitFID == electricFeature.CircuitFID)
                    {
                        // is is the same circuit
                        if (!electricFeature.HasOutputCircuit) continue;
                        if (circuitFID == electricFeature.OutputCircuitFID) continue;
                    }

                    IElectricFeature parentElectricFeature = null;

                    if (item.Parent != null && item.Parent.Feature != null && !issuers.TryGetValue(item.Parent.Feature.FID, out parentElectricFeature))
                    {
                        // there must be a link, so always throw. 
                        parentElectricFeature = GetElectricFeature(featureUpdateCache, item.Parent);
                        if (parentElectricFeature == null)
                        {
                            throw new InvalidOperationElectricException(String.Format(Common.Properties.Resources.Feature0IsNotAValidElectricFeature, item.Parent.Feature.FID));
                        }
                    }
                    if (electricFeature.HasOutputCircuit)
                    {
                        // if true, we have really found a device that is part of an output circuit device eg.
                        // A fuse is part of a circuit. We find it, but also find a switch, that has an out put circuit set.
                        // The fuse set would be set to the 'switch' output circuit. So that a trace in the circuit terminates at the switch
                        // however we now use the connections to set the location
                        if (electricFeature.OutputCircuitFID.HasValue && item.Parent != null)
                        {
                            // if one of the 2 features is a switch, so the item with outputcircuit set, or the parent, which must have an 'internal' connection
                            // then we take the input connection and set the circuit for both.
                            var link = mergeTransaction.SearchLink(item.Parent.Fid, item.Fid, false);
                            if (link == null)
                            {
                                // Without a connecting link the side cannot be determined, so the
                                // feature is left unchanged.
                                continue;
                            }
                            if (link.FidFrom == item.Fid && link.Flow == Flow.Forward || 
                                link.FidFrom == item.Parent.Fid && link.Flow == Flow.Backward)
                            {
                                // the item is the last link in the chain
                                // or the parent is just in front of the item, and the item is not connected to a source feeder
                                electricFeature.OutputCircuit = circuit;
                            }
                            else
                            {
                                electricFeature.Circuit = circuit;
                            }
                            continue;
                        }
                        // A device that has an output circuit attribute with no value yet has both
                        // values set to the traced circuit.
                        if (circuit != null && item.Parent != null)
                        {
                            // BUG_UTILITYNETWORK-1534 . 
                            if (!electricFeature.OutputCircuitFID.HasValue)
                            {
                                // in this case Circuit && OutputCircuit are mandatory -> electricFeature shoulld have OUTPUT_CIRCUIT set..
                                electricFeature.OutputCircuitFID = circuitFID;
                            }
                            if (electricFeature.CircuitFID != circuitFID)
                            {
                                electricFeature.Circuit = circuit;
                            }
                            continue;
                        }
                    }
                    else
                    {
                        if (electricFeature.CircuitFID != circuitFID)
                        {
                            electricFeature.Circuit = circuit;
                        }
                    }
                    // Set the circuit of the parent that has an output circuit
                    if (parentElectricFeature != null && parentElectricFeature.HasOutputCircuit)
                    {
                        // Applies the same link-direction rule to the parent when its output
                        // circuit differs from the traced circuit.
                        if(parentElectricFeature.OutputCircuitFID.HasValue && parentElectricFeature.OutputCircuitFID != circuitFID)
                        {
                            // we *should* be able to cut trace earlier...but someone else could have edited the OUTPUT_CIRCUIT of the parent..
                            var link = mergeTransaction.SearchLink(parentElectricFeature.FID, electricFeature.FID, false);
                            if (link != null)
                            {
                                if (link.FidFrom == parentElectricFeature.FID && link.Flow == Flow.Forward ||
                                    link.FidFrom == electricFeature.FID && link.Flow == Flow.Backward)
                                {
                                    parentElectricFeature.OutputCircuit = circuit;
                                }
                                else 
                                {
                                    parentElectricFeature.Circuit = circuit;
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                // Only a transaction owned here is saved; a joined one is saved by whoever owns
                // the container.
                if (mergeTransaction != null && disposeMergeTransaction)
                {
                    SaveToDatabase(mergeTransaction);
                    mergeTransaction.Dispose();
                }

                if (transactionContainer != null)
                {
                    transactionContainer.Dispose();
                }
            }
        }

        private IElectricFeature GetElectricFeature(FeatureUpdateCache featureUpdateCacheParameter, LogicalTracingResultFeature tracingResultFeature)
        {
            IElectricFeature electricFeature;
            object cachedObject = featureUpdateCacheParameter.GetCachedObject(tracingResultFeature.Feature);
            if (cachedObject is UtilityFeature)
            {
                electricFeature = ElectricFeature.Get((UtilityFeature)cachedObject);
            }
            else
            {
                electricFeature = ElectricFeature.Get((Feature)cachedObject);
            }
            return electricFeature;
        }


        /// <summary>
        /// Updates flow direction of features in circuit.
        /// </summary>
        /// <param name="theTracingResult">The tracing result.</param>
        /// <param name="cancelChecker">The cancel checker that allows for operation cancelation.</param>
        private void UpdateFlowOfFeaturesInCircuit(LogicalTracingResult theTracingResult, IsCancelRequested cancelChecker)
        {
            if (cancelChecker()) return;
            // If the tracing result contains stop features, we don't want that their flow direction gets updated
            var stopFids = new Autodesk.Map.IM.Collections.Generic.HashSet<long>(theTracingResult.StopFeatures.Count);
            foreach (var fid in theTracingResult.StopFeatures.Fids)
            {
                stopFids.Put(fid);
            }
            var workflow = Feeder.FeatureClass.Connection.GetFeatureRulePlugIn<LogicalTopologyRules>();
            ITopologyTransactionContainer transactionContainer = null;
            TopologyTransaction mergeTransaction = null;
            var disposeTransaction = false;
            try
            {
                if (workflow != null)
                {
                    transactionContainer = workflow.GetCurrentTransactionFor(ElectricTopology);
                    mergeTransaction = transactionContainer.GetOrCreateTransaction();
                }
                if (mergeTransaction == null)
                {
                    disposeTransaction = true;
                    mergeTransaction = new TopologyTransaction(Feeder.FeatureClass.Connection, ElectricTopology);
                }
                foreach (var item in theTracingResult.ResultFeatures.TracingFeatures)
                {
                    if (cancelChecker()) return;
                    // Stop features are excluded so the trace does not change flow on switches and
                    // similar stops.
                    foreach (var child in item.Children.Where(child => !stopFids.Contains(child.Fid)))
                    {
                        var link = mergeTransaction.SearchLink(item.Feature.FID, child.Feature.FID, false);
                        if (link == null) continue;
                        // Flow is stored relative to the link's from end: Forward when the parent
                        // is the from feature, Back when the link was stored from child to parent.
                        link.Flow = link.FidFrom == item.Fid ? Flow.Forward : Flow.Backward;
                    }
                }

            }
            finally
            {
                if (mergeTransaction != null)
                {
                    // On cancel, link flow edits are not saved, even to a joined transaction.
                    if (!cancelChecker())
                    {
                        SaveToDatabase(mergeTransaction);
                    }
                    if (disposeTransaction)
                    {
                        mergeTransaction.Dispose();

                    }
                }

                if (transactionContainer != null)
                {
                    transactionContainer.Dispose();
                }
            }
        }

        /// <summary>
        /// Saves to database.
        /// </summary>
        /// <param name="transaction">The transaction.</param>
        /// <exception cref="InvalidOperationElectricException"></exception>
        /// <exception cref="Exception"></exception>
        private void SaveToDatabase(TopologyTransaction transaction)
        {
            try
            {
                transaction.SaveToDb();
                // Saving is asynchronous, so the writer must finish before errors surface and the
                // method returns.
                transaction.Writer.WaitForCompletion();
            }
            catch (System.Exception e)
            {
                bool isDatabaseException = false;
                System.Exception e1 = e;
                // Walks the inner exceptions so that a database or lock failure buried in a
                // wrapper is still found.
                do
                {
                    if (IndustryModelException.IsDatabaseOperationException(e1) ||
                        e1 is LinksLockedException)
                    {
                        isDatabaseException = true;
                        break;
                    }
                    e1 = e1.InnerException;
                } while (e1 != null);

                if (isDatabaseException)
                {
                    // The message uses the innermost matching exception, while the whole chain is
                    // logged.
                    var msg = string.Format(Common.Properties.Resources.exception_CanNotUpdateTopology, transaction.Topology.Caption, e1.Message);
                    var log = LogManager.GetLogger(typeof(LogicalTopologyRules));
                    log.Error(msg, e);
                    throw new InvalidOperationElectricException(msg);
                }
                throw;

            }
        }


        /// <summary>
        /// Suspends the topology updater.
        /// </summary>
        /// <returns>The topology updater controller, or <code>null</code> if no update controller is found.</returns>
        [CanBeNull]
        protected StateController<bool> SuspendTopologyUpdater()
        {
            var updater = CommonElectricTopologyUpdater.GetTopologyUpdater(feeder.FeatureClass.Connection);
            // Returns a controller only when this call performs the suspend, so a suspend already
            // in place is left alone when the controller is released.
            if (updater != null && !updater.suspended.Value)
            {
                return updater.suspended.GetController(true);
            }
            return null;
        }

    }
}
