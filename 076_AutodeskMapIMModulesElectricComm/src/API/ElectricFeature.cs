using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Serialization;

using JetBrains.Annotations;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Utilities;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Data.Doc.Topologies;
using static Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology;
using Autodesk.Map.IM.FeatureRules;
using Autodesk.Map.IM.LogicalTopology.FeatureRules;
using Autodesk.Map.IM.LogicalTopology.OnlineMode;
using Autodesk.Map.IM.LogicalTopology.Analysis;
using Autodesk.Map.IM.Modules.Common.API;

using Autodesk.Map.IM.Modules.Electric.Common.Properties;

namespace Autodesk.Map.IM.Modules.Electric.Common.API
{
    using Topology = Autodesk.Map.IM.Data.Doc.Topologies.Topology;
    using Autodesk.Map.IM.Collections.Generic;
    using Attribute = Autodesk.Map.IM.Data.Attribute;

    /// <summary>
    /// Provides read and write access to the electric properties of a feature item.
    /// </summary>
    /// <remarks>
    /// <para>
    /// <see cref="ElectricFeature"/> is the most generic class to manage properties which
    /// are common to all <see cref="Autodesk.Map.IM.Modules.Electric.Common.API.Electric Model"/>
    /// features, whether they are link (implemented as 
    /// <see cref="Autodesk.Map.IM.Modules.Electric.Common.API.Conductor"/>) 
    /// or point (implemented as <see cref="Autodesk.Map.IM.Modules.Electric.Common.API.Device"/>)
    /// based.
    /// </para>
    /// <para>
    /// As these classes inherit from <see cref="FeatureItem"/>, it is very easy to use query
    /// expression - enabled enumerations in order to work with electric features:
    /// </para>
    /// <code language="C#" source="..\..\Code-Samples\Electric.Common\Program.cs" 
    ///  region="ElectricFeature enumeration" />
    /// </remarks>
    public abstract class ElectricFeature : MixedTopologyFeatureItem, IElectricFeature
    {
        #region ATTRIBUTE_ID_PHASE

        /// <summary>
        /// Used to store and retrieve the attribute value, that represents the attribute
        /// <i>ID_PHASE</i>.
        /// </summary>
        public const string ATTRIBUTE_ID_PHASE = "ID_PHASE";

        #endregion 

        #region ATTRIBUTE_ID_STATE

        /// <summary>
        /// Used to store and retrieve the attribute value, that represents the attribute
        /// <i>ID_STATE</i>.
        /// </summary>
        public const string ATTRIBUTE_ID_STATE = "ID_STATE";

        #endregion

        #region ATTRIBUTE_FID_CIRCUIT

        /// <summary>
        /// Used to store and retrieve the attribute value, that represents the attribute
        /// <i>FID_CIRCUIT</i>.
        /// </summary>
        public const string ATTRIBUTE_FID_CIRCUIT = "FID_CIRCUIT";

        #endregion

        #region ATTRIBUTE_FID_OUTPUT_CIRCUIT

        /// <summary>
        /// Used to store and retrieve the attribute value, that represents the attribute
        /// <i>FID_OUTPUT_CIRCUIT</i>.
        /// </summary>
        public const string ATTRIBUTE_FID_OUTPUT_CIRCUIT = "FID_OUTPUT_CIRCUIT";

        #endregion

        #region VoltageAttribute

        /// <summary>
        /// Stores the voltage attribute, that will be used to find all primary and secondary
        /// voltages for this class.
        /// This value can be null.
        /// </summary>
        VoltageAttribute voltageAttribute;

        /// <summary>
        /// Gets the voltage attribute, that will be used to find all primary and secondary
        /// voltages for this class.
        /// This value can be null.
        /// </summary>
        [CanBeNull]
        public VoltageAttribute VoltageAttribute
        {
            get
            {
                if (voltageAttribute == null)
                {
                    // The other considered alternatives were:
                    // 1. Read the EL_VOLTAGE_ATTRIBUTE defined in the class VoltageAttributes
                    // 2. Store the structure as a private field (like how PrimaryVoltageId and
                    // SecondaryVoltageId are handled)
                    // Both those alternatives were rejected as they are more directed towards a
                    // set-once, get many operations and hence not suitable for this class

                    // However if the class in question did have an EL_VOLTAGE_ATTRIBUTE entry 
                    // (for instance it is a class other than EL_RISER, EL_SUPPLY_POINT,
                    // EL_SECONDARY_BANK), then still the default voltage attributes should be
                    // returned.
                    VoltageAttributes voltageAttributes =
                        VoltageAttributesExtension.GetVoltageAttributes(Connection);

                    // The result is cached for the life of this item, so a class with no entry
                    // looks it up again on every read, because null is not cached.
                    voltageAttribute = voltageAttributes[FeatureClass.ID];
                }

                return voltageAttribute;
            }
        }

        #endregion

        #region HasTwoVoltageAttributes

        /// <summary>
        /// Indicates, if the current fc has two voltage attributes per feature.
        /// </summary>
        public bool HasTwoVoltageAttributes
        {
            get
            {
                var attr = VoltageAttribute;
                // Both names must be non-empty; in this file only transformer-like features are
                // expected to have two voltages.
                return attr != null && !string.IsNullOrEmpty(attr.PrimaryVoltageName) && !string.IsNullOrEmpty(attr.SecondaryVoltageName);
            }
        }

        /// <summary>
        /// Gets all nodes, that are directly connected with this feature.
        /// </summary>
        /// <returns>All directly connected nodes</returns>
        [NotNull]
        public GeometryFeatureItemCollection<IPointLogicalTopologyFeatureItem> GetConnectedNodes()
        {
            // Only point classes of this topology are collected, so conductors are never returned
            // as nodes.
            HashSet<long> pointFC = new HashSet<long>();
            foreach (FeatureClass topologyClass in Topology.FeatureClasses)
            {
                if (topologyClass.Type == FeatureClassType.Point)
                {
                    pointFC.Add(topologyClass.ID);
                }
            }

            HashMap<long, Feature> connectedTypes = GetLinkedFeatures(pointFC);
            GeometryFeatureItemCollection<IPointLogicalTopologyFeatureItem> collection =
                new GeometryFeatureItemCollection<IPointLogicalTopologyFeatureItem>(
                Connection, connectedTypes.Count);

            foreach (Feature linkedFeature in connectedTypes.Values)
            {
                // Point features that do not resolve to an IDevice are skipped, so the collection
                // can be smaller than its initial capacity.
                IDevice feature = FeatureItemFetcher.GetFeatureItem<IDevice>(linkedFeature);
                if (feature != null)
                {
                    collection.Add(feature);
                }
            }

            return collection;
        }

        /// <summary>
        /// Gets all conductors (actually all types of the feature class EL_CONDUCTOR), which are
        /// connected with this feature (all <see cref="Flow.Backward">backward</see> and
        /// <see cref="Flow.Forward">forward</see> connections except SEGMENT and REFERENCE_LINE).
        /// </summary>
        /// <returns>
        /// All conductor types, which are linked with this feature.
        /// </returns>
        [NotNull]
        public LineStringFeatureItemCollection<IConductor> GetConnectedConductors()
        {
            return GetConnectedConductors(Flow.Both);
        }

        /// <summary>
        /// Gets all conductors (actually all types of the feature class EL_CONDUCTOR), which are 
        /// connected with this feature with the flow explicitly specified by the
        /// <paramref name="flowFilter"/> parameter (all <see cref="Flow.Backward">backward</see> and
        /// <see cref="Flow.Forward">forward</see> connections except SEGMENT and REFERENCE_LINE).
        /// </summary>
        /// <param name="flowFilter">The link's flow to consider for connected link retrieval</param>
        /// <returns>
        /// All conductor types, which are linked with this feature.
        /// </returns>
        public LineStringFeatureItemCollection<IConductor> GetConnectedConductors(Flow flowFilter)
        {
            HashSet<long> conductorFeatureClassId = new HashSet<long>();
            // EL_LINE is preferred when it exists; otherwise EL_CONDUCTOR must exist, because Get
            // is used for it.
            FeatureClass electricLineFC = Connection.FeatureClasses["EL_LINE"]
                ?? Connection.FeatureClasses.Get("EL_CONDUCTOR");
            conductorFeatureClassId.Put(electricLineFC.ID);

            HashMap<long, Feature> connectedTypes = GetLinkedFeatures(conductorFeatureClassId, flowFilter);
            List<IConductor> loadedConductors = new List<IConductor>(connectedTypes.Count);
            foreach (Feature feat in connectedTypes.Values)
            {
                // Ignore other conductors still due to the available flow filter other line types
                // can exist
                if (feat.FeatureClass.ID == electricLineFC.ID)
                {
                    IConductor cond = FeatureItemFetcher.GetFeatureItem<IConductor>(feat);
                    if (cond != null)
                    {
                        loadedConductors.Add(cond);
                    }
                }
            }

            return new LineStringFeatureItemCollection<IConductor>(
                Connection, loadedConductors);
        }

        /// <summary>
        /// Gets all devices (actually all feature classes except EL_CONDUCTOR), which are linked
        /// with this feature (all <see cref="Flow.Backward">backward</see> and
        /// <see cref="Flow.Forward">forward</see> connections except SEGMENT and REFERENCE_LINE).
        /// </summary>
        /// <returns>
        /// All device feature classes, which are linked with this feature.
        /// </returns>
        [NotNull]
        public GeometryFeatureItemCollection<IDevice> GetConnectedDevices()
        {
            HashSet<long> featureClassId = new HashSet<long>();
            FeatureClass conductorFC = Connection.FeatureClasses.Get("EL_CONDUCTOR");
            foreach (FeatureClass fc in Topology.BaseClasses)
            {
                // Every base class of the topology except EL_CONDUCTOR counts as a device class.
                if (fc.ID == conductorFC.ID)
                {
                    continue;
                }
                featureClassId.Put(fc.ID);
            }

            HashMap<long, Feature> connectedTypes = GetLinkedFeatures(featureClassId);
            List<IDevice> loadedDevices = new List<IDevice>(connectedTypes.Count);
            foreach (Feature feat in connectedTypes.Values)
            {
                if (feat.FeatureClass.ID != conductorFC.ID)
                {
                    IDevice dev = FeatureItemFetcher.GetFeatureItem<IDevice>(feat);
                    if (dev != null)
                    {
                        loadedDevices.Add(dev);
                    }
                }
            }

            return new GeometryFeatureItemCollection<IDevice>(
                Connection, loadedDevices);
        }

        #endregion

        #region CircuitFID

        /// <summary>
        /// Gets or sets the circuit FID of this feature.
        /// </summary>
        public long? CircuitFID
        {
            get
            {
                Attribute circuitFIDAttribute = Feature.Attributes[ATTRIBUTE_FID_CIRCUIT];
                if (circuitFIDAttribute == null)
                {
                    // Without an FID_CIRCUIT attribute the value lives only in this instance
                    // field, so it is lost when the item is fetched again and is never written to
                    // the database.
                    return circuitFIDassigned;
                    // because devices give us their own circuit FID storage to
                    // potentially subsequently create the equivalent circuit feature (do not use the
                    // Circuit setter as well as it would create a new circuit feature item every time
                    // a reference is retrieved).
                }
                else
                {
                    if (circuitFIDAttribute.IsDBNull)
                    {
                        return null;
                    }
                    else
                    {
                        return circuitFIDAttribute.ValueLong;
                    }
                }
            }
            set
            {
                Attribute circuitFIDAttribute = Feature.Attributes[ATTRIBUTE_FID_CIRCUIT];
                if (circuitFIDAttribute == null)
                {
                    circuitFIDassigned = value; 
                    // because devices give us their own circuit FID storage to
                    // potentially subsequently create the equivalent circuit feature (do not use the
                    // Circuit setter as well as it would create a new circuit feature item every time
                    // a reference is set).
                }
                else
                {
                    circuitFIDAttribute.Value = value;
                }
            }
        }

        long? circuitFIDassigned = null;

        #endregion

        #region Circuit

        /// <summary>
        /// Stores the circuit of this feature.
        /// </summary>
        ICircuit circuit;

        /// <summary>
        /// Gets or sets the circuit of this feature.
        /// </summary>
        [CanBeNullAttribute]
        public ICircuit Circuit
        {
            get
            {
                // The cached circuit is not checked against CircuitFID, so after CircuitFID is set
                // directly this getter keeps returning the older circuit.
                if (circuit == null)
                {
                    // Without a circuit attribute the circuit is inherited from a connected
                    // conductor. Assigning through the setter stores that conductor's FID in
                    // circuitFIDassigned.
                    if (!Feature.Attributes.Contains(ATTRIBUTE_FID_CIRCUIT))
                    {
                        // The current feature does not have a circuit attribute!
                        // Try to get it from a connected conductor:
                        Circuit = GetCircuitFromConnectedConductor();

                        return circuit;
                    }
                    else
                    {
                        // The attribute exists:
                        if (CircuitFID == null)
                        {
                            return null; // because circuit is null
                        }
                        Circuit = FeatureItemFetcher.GetFeatureItem<ICircuit>(CircuitFID.Value);
                    }
                }

                return circuit;
            }
            set
            {
                circuit = value;

                if (value == null)
                {
                    // Clears the FID only when it differs, so an attribute that is already DBNull
                    // is not written again.
                    if (CircuitFID != null)
                    {
                        CircuitFID = null;
                    }
                }
                else
                {
                    if (CircuitFID != value.FID)
                    {
                        CircuitFID = value.FID;
                    }
                }
            }
        }

        #endregion

        #region OutputCircuitFID

        /// <summary>
        /// Gets or sets the optional output circuit FID feature of this feature.
        /// </summary>
        public long? OutputCircuitFID
        {
            get
            {
                if (HasOutputCircuit)
                {
                    Autodesk.Map.IM.Data.Attribute circuitFIDAttribute = Feature.Attributes.Get(
                        ATTRIBUTE_FID_OUTPUT_CIRCUIT);
                    if (circuitFIDAttribute.IsDBNull)
                    {
                        return null;
                    }
                    else
                    {
                        return circuitFIDAttribute.ValueLong;
                    }
                }
                return null;
            }
            set
            {
                if (HasOutputCircuit)
                {
                    Autodesk.Map.IM.Data.Attribute circuitFIDAttribute = Feature.Attributes.Get(
                        ATTRIBUTE_FID_OUTPUT_CIRCUIT);
                    circuitFIDAttribute.Value = value;
                }
            }
        }

        #endregion
        #region OutputCircuit

        /// <summary>
        /// Stores the optional output circuit of this feature.
        /// </summary>
        ICircuit outputCircuit;

        /// <summary>
        /// Gets or sets the optional output circuit feature of this feature.
        /// </summary>
        [CanBeNullAttribute]
        public ICircuit OutputCircuit
        {
            get
            {
                if (HasOutputCircuit)
                {
                    // The cache is refreshed whenever the stored output circuit FID has changed,
                    // unlike Circuit, which keeps its cached value.
                    if (outputCircuit == null ||
                        ((OutputCircuitFID == null) || outputCircuit.FID != OutputCircuitFID.Value))
                    {
                        if (OutputCircuitFID == null)
                        {
                            return null;
                        }
                        outputCircuit = FeatureItemFetcher.GetFeatureItem<ICircuit>(OutputCircuitFID.Value);
                        return outputCircuit;
                    }
                }
                
                return outputCircuit;
            }
            set
            {
                // On classes without FID_OUTPUT_CIRCUIT, assigning does nothing and the getter
                // keeps returning null.
                if (HasOutputCircuit)
                {
                    outputCircuit = value;

                    if (value == null)
                    {
                        OutputCircuitFID = null;
                    }
                    else
                    {
                        if (OutputCircuitFID != value.FID)
                        {
                            OutputCircuitFID = value.FID;
                        }
                    }
                }
            }
        }

        #endregion
        #region HasOutputCircuit

        /// <summary>
        /// Used to indicate if the output circuit exist
        /// </summary>
        public bool HasOutputCircuit
        {
            get
            {
                return Feature.Attributes.Contains(ATTRIBUTE_FID_OUTPUT_CIRCUIT);
            }
        }

        #endregion

        #region Phase

        /// <summary>
        /// Gets or sets the Phase of this feature.
        /// </summary>
        public Phase? Phase
        {
            get
            {
                Attribute phaseAttribute = Feature.Attributes[ATTRIBUTE_ID_PHASE];
                // A missing ID_PHASE attribute means the phase is virtual: a phase set during
                // editing wins, and otherwise the phase of a connected conductor is used.
                if (null == phaseAttribute) // NULL is allowed, if the phase is overwritten on attribute level.
                {
                    if (tempPhase.HasValue)
                    {
                        return tempPhase;
                    }
                    return GetPhaseFromConnectedConductor();
                }
                else
                {
                    if (phaseAttribute.IsDBNull)
                    {
                        return null;
                    }
                    else
                    {
                        // The stored integer is cast straight to the enum without an IsDefined
                        // check, so an unexpected database value comes back as an unnamed Phase.
                        return (Phase)phaseAttribute.ValueInt;
                    }
                }
            }
            set
            {
                Attribute phaseAttribute = Feature.Attributes[ATTRIBUTE_ID_PHASE];
                if (null == phaseAttribute) // ID_PHASE is allowed, if the phase is overwritten on attribute level.
                {
                    tempPhase = value;
                }
                else
                {
                    if (value == null)
                    {
                        phaseAttribute.Value = DBNull.Value;
                    }
                    else
                    {
                        // Enum.IsDefined rejects casts of integers that are not named members, so
                        // no unknown code reaches the database.
                        if (!Enum.IsDefined(typeof(Phase), value.Value))
                        {
                            throw new InvalidOperationElectricException(
                                String.Format(Resources.exception_InvalidPhaseValue01,
                                value, PhaseOperations.GetSupportedValueStrings(Connection)));
                        }
                        phaseAttribute.Value = (int)value.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Indicates whether the phase of this feature is not stored in an ID_PHASE attribute.
        /// </summary>
        public bool HasVirtualPhase
        {
            get
            {
                Attribute phaseAttribute = Feature.Attributes[ATTRIBUTE_ID_PHASE];
                return (null == phaseAttribute); // ID_PHASE is allowed, if the phase is overwritten on attribute level.
            }
        }

        Phase? tempPhase = null; // used if the current FC does not have an ID_PHASE attribute defined. (Contains the Phase temporary during editing.)

        /// <summary>
        /// Used to indicate if the phase is defined.
        /// </summary>
        public bool IsPhaseDefined
        {
            get
            {
                // Reads Phase up to four times; with a virtual phase each read can search for a
                // connected conductor again.
                return !(Phase == null
                   || Phase == API.Phase.other
                   || Phase == API.Phase.tbd
                   || Phase == API.Phase.unknown);
            }
        }

        #endregion

        #region State

        /// <summary>
        /// Gets or sets the state.
        /// <para>
        /// returns <c>null</c> if the state attribute is <c>NULL</c>.
        /// </para>
        /// </summary>
        public State? State
        {
            get
            {
                Autodesk.Map.IM.Data.Attribute stateAttribute = Feature.Attributes[ATTRIBUTE_ID_STATE];
                if ((null == stateAttribute) || (stateAttribute.IsDBNull))
                {
                    return null;
                }
                else
                {
                    return (State)stateAttribute.ValueInt;
                }
            }
            set
            {
                if (value == null)
                {
                    // Unlike the getter, the setter expects ID_STATE to exist, so on a class
                    // without it the write goes through Attributes.Get with no null check.
                    Feature.Attributes.Get(ATTRIBUTE_ID_STATE).Value = DBNull.Value;
                    return;
                }
                else
                {
                    if (!Enum.IsDefined(typeof(State), value.Value))
                    {
                        throw new InvalidOperationElectricException(String.Format(Resources.exception_InvalidStateValue01,
                            value, StateOperations.GetSupportedValueStrings(Connection)));
                    }
                    // The value is first cast to int, then widened to long for the attribute.
                    Feature.Attributes.Get(ATTRIBUTE_ID_STATE).Value = (long)(int)value.Value;
                }
            }
        }

        /// <summary>
        /// Indicates wether the state is a stop state
        /// </summary>
        public virtual bool IsStopFeature
        {
            get
            {
                if (State.HasValue)
                {
                    // This must stay in line with STOP_STATES below; the two lists are kept
                    // separately.
                    return (this.State.Value == API.State.Inactive) ||
                        (this.State.Value == API.State.Open) ||
                        (this.State.Value == API.State.Deenergized);
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Array that contains all the stop states
        /// </summary>
        public static readonly State[] STOP_STATES = new State[] { API.State.Inactive, API.State.Open, API.State.Deenergized };
        #endregion
    
        #region PrimaryVoltageId

		/// <summary>
        /// Gets or sets the primary voltage id of a feature.
        /// </summary>
        public long? PrimaryVoltageId
        {
            get
            {
                string attributeName = PrimaryVoltageAttributeName;
                if (string.IsNullOrEmpty(attributeName))
                {
                    return null;
                }

                Autodesk.Map.IM.Data.Attribute idAttribute = Feature.Attributes[attributeName];
                if (null == idAttribute)
                {
                    return null;
                }

                if (idAttribute.IsDBNull)
                {
                    return null;
                }
                else
                {
                    return idAttribute.ValueLong;
                }
            }
            set
            {
                string attributeName = PrimaryVoltageAttributeName;
                if (string.IsNullOrEmpty(attributeName))
                {
                    return;
                }

                Autodesk.Map.IM.Data.Attribute idAttribute = Feature.Attributes[attributeName];
                if (null == idAttribute)
                {
                    return;
                }
                else
                {
                    if (value == null)
                    {
                        idAttribute.Value = DBNull.Value;
                    }
                    else
                    {
                        idAttribute.Value = value.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the attribute name responsible for the primary voltage identifier. The attribute is retrieved
        /// from the VoltageAttribute class.
        /// </summary>
        [NotNull]
        public string PrimaryVoltageAttributeName
        {
            get
            {
                // Don't return early if the Voltage Attribute value is null
                if (this.VoltageAttribute != null &&
                    this.VoltageAttribute.PrimaryVoltageName != null)
                {
                    return this.VoltageAttribute.PrimaryVoltageName;
                }
                // Safeguard the search for attributes incase the EL_VOLTAGE_ATTRIBUTE table didn't get read properly
                // or no entry for the FC has been defined in this table
                else
                {
                    var allAttributes = VoltageAttributes.FindVoltageAttributesInFeatureClass(this.FeatureClass);
                    if (allAttributes != null && allAttributes.Count > 0)
                    {
                        // The first voltage attribute found in the class is used; with several
                        // candidates, the order of the search decides.
                        return allAttributes[0].Name;
                    }
                    // Returns an empty string rather than null so that the [NotNull] promise
                    // holds; callers test it with IsNullOrEmpty.
                    return string.Empty;
                }
            }
        }
		
		#endregion

        #region SecondaryVoltageId

		/// <summary>
        /// Gets or sets the secondary voltage id of a feature.
        /// </summary>
        public long? SecondaryVoltageId
        {
            get
            {
                string attributeName = SecondaryVoltageAttributeName;
                if (string.IsNullOrEmpty(attributeName))
                {
                    return null;
                }
                
                Autodesk.Map.IM.Data.Attribute idAttribute = Feature.Attributes[attributeName];
                if (null == idAttribute)
                {
                    return null;
                }

                if (idAttribute.IsDBNull)
                {
                    return null;
                }
                else
                {
                    return idAttribute.ValueLong;
                }
            }
            set
            {
                string attributeName = SecondaryVoltageAttributeName;
                if (string.IsNullOrEmpty(attributeName))
                {
                    return;
                }
                
                Autodesk.Map.IM.Data.Attribute idAttribute = Feature.Attributes[attributeName];
                if (null == idAttribute)
                {
                    return;
                }
                else
                {
                    if (value == null)
                    {
                        idAttribute.Value = DBNull.Value;
                    }
                    else
                    {
                        idAttribute.Value = value.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the attribute name responsible for the secondary voltage identifier. The attribute is retrieved
        /// from the VoltageAttribute class.
        /// </summary>
        [CanBeNull]
        public string SecondaryVoltageAttributeName
        {
            get
            {
                if (this.VoltageAttribute == null)
                {
                    // Returns empty when there is no mapping but can return null when the mapping
                    // has no secondary name; both mean "no secondary voltage".
                    return string.Empty;
                }
                return this.VoltageAttribute.SecondaryVoltageName;
            }
        }

        #endregion

        #region FeatureRules

        /// <summary>
        /// Stores the feature rules of the connection.
        /// </summary>
        CommonFeatureRules featureRules;

        /// <summary>
        /// Gets the feature rules of the connection.
        /// </summary>
        /// <exception cref="FeatureRulesNotFoundException">If no feature rules are available.</exception>
        [NotNull]
        protected CommonFeatureRules FeatureRules
        {
            get
            {
                if (featureRules == null)
                {
                    featureRules = CommonFeatureRules.GetFeatureRules(Connection);
                    if (featureRules == null)
                    {
                        throw new FeatureRulesNotFoundException();
                    }
                }
                return featureRules;
            }
        }

        #endregion

        #region CheckPhaseOfLink

        /// <summary>
        /// Checks the condition, if the phase of this feature and another feature match of a currently
        /// edited link.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This method is evaluated at runtime if a link between two stop features is created
        /// or changed. The link can be created or changed. If the link is created, the
        /// interacting feature does not have a virtual link yet. If the concurrency is used the
        /// other feature (the interacting feature) can be edited by another user at the same
        /// time while you edit the link. 
        /// </para>
        /// <para>
        /// The check is made for the both conditions "from this feature to the other feature" and 
        /// "from the other feature to this feature".
        /// An overriden implementation can ignore the <paramref name = "flow"/> parameter, if
        /// the feature implements the <see cref="IMixedTopologyFeatureItem" />. For non-bidirectional 
        /// phases (only for EL_CIRCUIT at the time this is written) and voltages the semantic of a 
        /// inverted link is complete different. 
        /// If one of the features does not exist, this method is not called at all.
        /// </para>
        /// </remarks>
        /// <param name="interacting">the feature that interacts with this feature.</param>
        /// <param name="flow">The flow of the interacting link for the checked direction.
        /// Normally this is a simple value and not a flag.
        /// </param>
        /// <param name="message">Contains a message string, that should propagated to the user, if this method returns false.
        /// Can be <c>null</c>, if the return value is <c>true</c>.</param>
        /// <param name="undefinedToDefinedLink">undefinedToDefinedLink</param>
        /// <returns><c>True</c> if the condition (this fits into the interacting feature) is met, 
        /// otherwise <c>false</c>.</returns>
        public virtual bool CheckPhaseOfLink(
            [NotNull] IElectricFeature interacting, Flow flow, 
            [NotNull] out string message, out bool undefinedToDefinedLink)
        {
            if (interacting == null)
            {
                throw new ArgumentNullException(@"interacting");
            }
            undefinedToDefinedLink = false;
            message = string.Empty;

            // Stop features (Inactive, Open, Deenergized) pass every phase check, because no phase
            // flows through them.
            if (IsStopFeature || interacting.IsStopFeature)
            {
                return true; // because it does not matter for stop elements
            }

            if (IsPhaseDefined && interacting.IsPhaseDefined)
            {
                bool doesNotFit = false;
                switch (flow)
                {
                    case Flow.Backward:
                        // Back tests this phase against the interacting one and Forward tests the
                        // reverse; PhaseOperations.IsPhaseCompatible is directional, so Symmetric
                        // needs both calls to pass.
                        doesNotFit = !PhaseOperations.IsPhaseCompatible(Phase.Value, interacting.Phase.Value);
                        break;
                    case Flow.Forward:
                        doesNotFit = !PhaseOperations.IsPhaseCompatible(interacting.Phase.Value, Phase.Value);
                        break;
                    case Flow.Both:
                        doesNotFit = !(PhaseOperations.IsPhaseCompatible(Phase.Value, interacting.Phase.Value) &&
                            PhaseOperations.IsPhaseCompatible(interacting.Phase.Value, Phase.Value));
                        break;
                }
                if (doesNotFit)
                {
                    // A point feature is reported as the "from" side and a line as the "to" side;
                    // when both roles land on the same object, the input order is used instead.
                    IElectricFeature fromFeature = (Geometry is Point) ? this : interacting;
                    IElectricFeature toFeature = (Geometry is LineString) ? this : interacting;

                    if (fromFeature == toFeature) // it is possible to test a link, where the To or From is missing, 
                        // because the failing parameter has Phase = null !
                    {
                        // at the proof time, the geometry was changed! Use the input parameters.
                        fromFeature = this;
                        toFeature = interacting;
                    }

                    message = String.Format(CultureInfo.CurrentCulture, Resources.MsgPhaseNotEqual,
                        fromFeature.FID, fromFeature.FeatureClass.Caption, fromFeature.Phase,
                        toFeature.FID, toFeature.FeatureClass.Caption, toFeature.Phase);

                    return false; // because they are incompatible.
                }
            }
            else
            {
                // Exactly one side has a defined phase; null, other, tbd and unknown all count as
                // undefined, so this link is only flagged and not rejected.
                if (IsPhaseDefined || interacting.IsPhaseDefined)
                {
                    undefinedToDefinedLink = true;
                }
            }
            return true;
        }

        #endregion

        #region CheckVoltageOfLink

        /// <summary>
        /// Checks the condition, if the voltage of the other feature match or it is handled by a 
        /// transformer.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This method is evaluated at runtime if a link between two stop features is created
        /// or changed. The link can be created or changed. If the link is created, the
        /// interacting feature does not have a virtual link yet. If the concurrency is used the
        /// other feature (the interacting feature) can be edited by another user at the same
        /// time while you edit the link. 
        /// </para>
        /// <para>
        /// The check is made for the both conditions "from this feature to the other feature" and 
        /// "from the other feature to this feature".
        /// An overriden implementation can ignore the <paramref name="flow"/> parameter, if
        /// the feature implements the <see cref="IMixedTopologyFeatureItem" />. If one of the features
        /// does not exist, this method is not called at all.
        /// </para>
        /// <para>
        /// Attention: ATTRIBUTE_VOLTAGE (always defined, mostly ignored) is not the same as PrimaryVoltageAttributeName (must be defined in the limits)!
        /// </para>
        /// </remarks>
        /// <param name="interacting">the feature that interacts with this feature.</param>
        /// <param name="flow">The flow of the interacting link for the checked direction.
        /// Normally this is a simple value and not a flag.
        /// </param>
        /// <param name="checkedAttributeName">Contains the primary voltage attribute name, which failes the checked (for the entry point).</param>
        /// <param name="message">Contains a message string, that should propagated to the user, if this method returns false.
        /// Can be <c>null</c>, if the return value is <c>true</c>.</param>
        /// <param name="undefinedToDefinedLink">A flag indicating that a link between an undefined and a defined element was established.</param>
        /// <returns><c>True</c> if the condition (this fits into the interacting feature) is met, 
        /// otherwise <c>false</c>.</returns>
        public virtual bool CheckVoltageOfLink(
            [NotNull] IElectricFeature interacting, Flow flow,
            out string checkedAttributeName, [NotNull] out string message,
            out bool undefinedToDefinedLink)
        {
            if (interacting == null)
            {
                throw new ArgumentNullException(@"interacting");
            }

            var voltageTbdDomain = Connection.Domains["EL_VOLTAGE_TBD"];

            // Q: why do the electric features need this "switch" here?
            // A: the method "CheckPhaseOfLink" handles a phase attribute! Not all electric
            //  elements have such an attribute. Also, the "phase" attribute is an "intrinsic" 
            //  attribute of an element and not a connection-related one. A "voltage" attribute
            //  is a connection-related one and different for "from-to" links, because the
            //  voltage is changed between two elements. So there are cases where voltages
            //  are not compatible as they should be. Currently, the primary voltage cannot
            //  be different for a same link (so the check is equal for both "switching-directions".
            //  The direction of a link is very import, because sometimes, a transformer changes
            //  one of the two given voltages. 
            //  The secondary voltage on a transformer (only this element has two voltages) must be 
            //  compatible with the primary of the downstream neighbor element - not with his
            //  secondary voltage!
            if (HasTwoVoltageAttributes)
            {
                // "this" has the secondary and the primary voltage.
                return CheckVoltage2VFeatureToFeature(this, interacting, flow, voltageTbdDomain, out checkedAttributeName, out message, out undefinedToDefinedLink);
            }
            // The attribute name is set before the call and the callee's own name is discarded, so
            // a failure is reported against this feature's primary voltage attribute.
            if (interacting.HasTwoVoltageAttributes)
            {
                // "interacting" has the secondary and the primary voltage.
                checkedAttributeName = PrimaryVoltageAttributeName; // This is possible, because this function overrides the primary voltage name, if set!
                // The roles are swapped so the transformer is always the first argument, and the
                // flow is reversed to keep the direction as seen from the transformer.
                return CheckVoltage2VFeatureToFeature(interacting, this, Link.Reversed(flow), voltageTbdDomain, out _, out message, out undefinedToDefinedLink);
            }

            // no transformers, edges can have the same properties:
            undefinedToDefinedLink = false;
            message = string.Empty;
            checkedAttributeName = string.Empty;

            // This stop-feature shortcut runs after the transformer branches, so a link to a
            // transformer is voltage-checked even when one side is open or inactive.
            if (IsStopFeature || interacting.IsStopFeature)
            {
                return true; // because it does not matter for stop elements
            }

            if (!CheckVoltagePrimaryToPrimary(this, interacting, ref undefinedToDefinedLink,
                voltageTbdDomain,
                out checkedAttributeName,
                out string thisVoltage,
                out _, out string otherVoltage))
            {
                // A conductor is always reported as the "to" side, matching its place as the
                // downstream end of the link.
                IElectricFeature fromFeature = (Geometry is LineString) ? interacting : this;
                IElectricFeature toFeature = (Geometry is LineString) ? this : interacting;
                string fromVoltage = (Geometry is LineString) ? otherVoltage : thisVoltage; // according to the two previous lines.
                string toVoltage = (Geometry is LineString) ? thisVoltage : otherVoltage;

                message = String.Format(CultureInfo.CurrentCulture, Resources.MsgVoltageNotEqual,
                    fromFeature.FID, fromFeature.FeatureClass.Caption, fromVoltage,
                    toFeature.FID, toFeature.FeatureClass.Caption, toVoltage);

                return false;
            }

            return true;
        }

        static bool CheckVoltage2VFeatureToFeature(IElectricFeature electricFeature, IElectricFeature interacting, Flow flow, Domain voltageDomain, out string checkedAttributeName, out string message, out bool undefinedToDefinedLink)
        {
            if (!electricFeature.HasTwoVoltageAttributes)
            {
                throw new InvalidOperationElectricException(string.Format(Resources.exception_ElectricFeatureHasOnlyOneVoltageAttribute, electricFeature.FeatureClass.Caption, "EL_VOLTAGE_ATTRIBUTE"));
            }

            bool result = true;
            string tmpAttrName = null;
            string fromVoltage = null, toVoltage = null;
            undefinedToDefinedLink = false;
            message = string.Empty;
            switch (flow)
            {
                // Back means the transformer's secondary feeds the interacting feature, so the
                // secondary is compared with the other side's primary.
                case Flow.Backward: // from secondary to primary downstream
                    result = CheckVoltageSecondaryToPrimary(electricFeature, interacting, ref undefinedToDefinedLink,
                        voltageDomain,
                        out checkedAttributeName,
                        out fromVoltage,
                        out _, out toVoltage);
                    break;
                case Flow.Forward: // from upstream to "primary"
                    if (interacting.HasTwoVoltageAttributes) // from upstream to secondary downstream
                    {
                        // The out parameters are given in swapped order, so the voltage strings
                        // and attribute name still refer to the "from" and "to" roles of this
                        // method.
                        result = CheckVoltageSecondaryToPrimary(interacting, electricFeature, ref undefinedToDefinedLink,
                          voltageDomain,
                          out _, out toVoltage,
                          out checkedAttributeName, out fromVoltage);
                    }
                    else // from upstream to "primary" -> check primary to primary
                    {
                        result = CheckVoltagePrimaryToPrimary(interacting, electricFeature, ref undefinedToDefinedLink,
                          voltageDomain,
                          out _, out toVoltage,
                          out checkedAttributeName, out fromVoltage);
                    }
                    break;
                case Flow.Both:
                default:
                    // test all possible combinations. Use an "OR" logic for them.
                    bool first = false;
                    checkedAttributeName = string.Empty;
                    fromVoltage = string.Empty;
                    toVoltage = string.Empty;
                    string tmpFromVoltage, tmpToVoltage;
                    if (!CheckVoltagePrimaryToPrimary(electricFeature, interacting, ref first,
                        voltageDomain,
                        out tmpAttrName,
                        out tmpFromVoltage,
                        out _, out tmpToVoltage))
                    {
                        result = false;
                        checkedAttributeName = tmpAttrName;
                        fromVoltage = tmpFromVoltage;
                        toVoltage = tmpToVoltage;
                    }
                    if (!result || first)
                    {
                        first = false;
                        if (!CheckVoltageSecondaryToPrimary(electricFeature, interacting, ref first,
                            voltageDomain,
                            out tmpAttrName,
                            out tmpFromVoltage,
                            out _, out tmpToVoltage))
                        {
                            result = false;
                            checkedAttributeName = tmpAttrName;
                            fromVoltage = tmpFromVoltage;
                            toVoltage = tmpToVoltage;
                        }
                        else
                        {
                            result = true;
                        }
                    }
                    // Runs only if the earlier checks passed or the previous check met an
                    // undefined value; this covers two transformers linked back to back.
                    if ((result || first) && interacting.HasTwoVoltageAttributes)
                    {
                        first = false;
                        if (!CheckVoltageSecondaryToPrimary(interacting, electricFeature, ref first,
                            voltageDomain,
                            out _, out tmpToVoltage,
                            out tmpAttrName, out tmpFromVoltage))
                        {
                            result = false;
                            checkedAttributeName = tmpAttrName;
                            fromVoltage = tmpFromVoltage;
                            toVoltage = tmpToVoltage;
                        }
                    }
                    break;
            }
            if (!result)
            {
                IElectricFeature fromFeature = (electricFeature.Geometry is LineString) ? interacting : electricFeature;
                IElectricFeature toFeature = (electricFeature.Geometry is LineString) ? electricFeature : interacting;
                // Mirrors the feature swap above, so each voltage string stays with the feature it
                // was read from.
                string fromVoltageS = (electricFeature.Geometry is LineString) ? toVoltage : fromVoltage;
                string toVoltageS = (electricFeature.Geometry is LineString) ? fromVoltage : toVoltage;

                message = String.Format(CultureInfo.CurrentCulture, Resources.MsgVoltageNotEqual,
                    fromFeature.FID, fromFeature.FeatureClass.Caption, fromVoltageS,
                    toFeature.FID, toFeature.FeatureClass.Caption, toVoltageS);

                return false;
            }
            return true;
        }

        static bool CheckVoltagePrimaryToPrimary([NotNull] IElectricFeature from, [NotNull] IElectricFeature to, ref bool undefinedToDefinedLink, Domain voltageDomain, out string fromVoltageAttrName, out string fromVoltageString, out string toVoltageAttrName, out string toVoltageString)
        {
            if (from == null)
            {
                throw new ArgumentNullException("from");
            }
            if (to == null)
            {
                throw new ArgumentNullException("to");
            }

            GetPrimaryVoltageForFeature(from, voltageDomain, out fromVoltageAttrName, out fromVoltageString);
            GetPrimaryVoltageForFeature(to, voltageDomain, out toVoltageAttrName, out toVoltageString);

            // Two defined ids must be equal. A missing id on either side passes and only marks an
            // undefined-to-defined link; two missing ids pass without the mark.
            if (from.PrimaryVoltageId != null && to.PrimaryVoltageId != null && from.PrimaryVoltageId != to.PrimaryVoltageId)
            {
                return false;
            }
            if ((from.PrimaryVoltageId == null
                && to.PrimaryVoltageId != null) || (to.PrimaryVoltageId == null && from.PrimaryVoltageId != null))
            {
                undefinedToDefinedLink = true; // because one feature has a undefined value.
            }
            return true;
        }

        static bool CheckVoltageSecondaryToPrimary(IElectricFeature from, IElectricFeature to, ref bool undefinedToDefinedLink, Domain voltageDomain, out string fromVoltageAttrName, out string fromSecondaryVoltage, out string toVoltageAttrName, out string toPrimaryVoltage)
        {
            GetSecondaryVoltageForFeature(from, voltageDomain, out fromVoltageAttrName, out fromSecondaryVoltage);
            GetPrimaryVoltageForFeature(to, voltageDomain, out toVoltageAttrName, out toPrimaryVoltage);
            // Same rule as primary to primary, but the upstream secondary id is compared with the
            // downstream primary id.
            if (from.SecondaryVoltageId != null && to.PrimaryVoltageId != null && from.SecondaryVoltageId != to.PrimaryVoltageId)
            {
                return false;
            }
            if ((from.SecondaryVoltageId == null
                && to.PrimaryVoltageId != null) || (to.PrimaryVoltageId == null && from.SecondaryVoltageId != null))
            {
                undefinedToDefinedLink = true; // because one feature has a undefined value.
            }
            return true;
        }

        #endregion

        #region CheckCircuitOfLink

        /// <summary>
        /// Checks the condition, if the circuit of this feature and another feature match of a currently
        /// edited link.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This method is evaluated at runtime if a link between two stop features is created
        /// or changed. The link can be created or changed. If the link is created, the
        /// interacting feature does not have a virtual link yet. If the concurrency is used the
        /// other feature (the interacting feature) can be edited by another user at the same
        /// time while you edit the link. 
        /// </para>
        /// <para>
        /// The check is made for the both conditions "from this feature to the other feature" and 
        /// "from the other feature to this feature".
        /// An overriden implementation can ignore the <paramref name = "flow"/> parameter, if
        /// the feature implements the <see cref="IMixedTopologyFeatureItem" />. If one of the features
        /// does not exist, this method is not called at all.
        /// </para>
        /// </remarks>
        /// <param name="interacting">the feature that interacts with this feature.</param>
        /// <param name="flow">The flow of the interacting link for the checked direction.
        /// Normally this is a simple value and not a flag.
        /// </param>
        /// <param name="message">Contains a message string, that should propagated to the user, if this method returns false.
        /// Can be <c>null</c>, if the return value is <c>true</c>.</param>
        /// <param name="undefinedToDefinedLink">A flag indicating that a link was established</param>
        /// <returns><c>True</c> if the condition (this fits into the interacting feature) is met, 
        /// otherwise <c>false</c>.</returns>
        [Obsolete(@"Use CheckCircuitOfLink(IElectricFeature, Flow, out string, out string, out bool) instead.", true)]
        public virtual bool CheckCircuitOfLink([NotNull] IElectricFeature interacting, Flow flow, [CanBeNull] out string message, out bool undefinedToDefinedLink)
        {
            // Marked obsolete with error=true, so callers cannot compile against this overload; it
            // only forwards and drops the attribute name.
            return CheckCircuitOfLink(interacting, flow, out _, out message, out undefinedToDefinedLink);
        }

        /// <summary>
        /// Checks the condition, if the circuit of this feature and another feature match of a currently
        /// edited link.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This method is evaluated at runtime if a link between two stop features is created
        /// or changed. The link can be created or changed. If the link is created, the
        /// interacting feature does not have a virtual link yet. If the concurrency is used the
        /// other feature (the interacting feature) can be edited by another user at the same
        /// time while you edit the link. 
        /// </para>
        /// <para>
        /// The check is made for the both conditions "from this feature to the other feature" and 
        /// "from the other feature to this feature".
        /// An overriden implementation can ignore the <paramref name = "flow"/> parameter, if
        /// the feature implements the <see cref="IMixedTopologyFeatureItem" />. If one of the features
        /// does not exist, this method is not called at all.
        /// </para>
        /// </remarks>
        /// <param name="interacting">the feature that interacts with this feature.</param>
        /// <param name="flow">The flow of the interacting link for the checked direction.
        /// Normally this is a simple value and not a flag.
        /// </param>
        /// <param name="checkedAttributeName">Contains the checked attribute name, that failed this check.</param>
        /// <param name="message">Contains a message string, that should propagated to the user, if this method returns false.
        /// Can be <c>null</c>, if the return value is <c>true</c>.</param>
        /// <param name="undefinedToDefinedLink">A flag indicating that a link was established</param>
        /// <returns><c>True</c> if the condition (this fits into the interacting feature) is met, 
        /// otherwise <c>false</c>.</returns>
        public virtual bool CheckCircuitOfLink([NotNull] IElectricFeature interacting, Flow flow, out string checkedAttributeName, [CanBeNull] out string message, out bool undefinedToDefinedLink)
        {
            if (interacting == null)
            {
                throw new ArgumentNullException(@"interacting");
            }
            checkedAttributeName = ATTRIBUTE_FID_CIRCUIT;
            undefinedToDefinedLink = false;
            message = string.Empty;

            if (IsStopFeature || interacting.IsStopFeature)
            {
                return true; // because it does not matter for stop elements
            }

            // Q: Why are no topology extensions prooved by the ElectricModules?
            // A: Because more than one topology extension is possible per FC and
            // because the logic should be handled by the topology extensions itself.

            IElectricFeature from = (Geometry is Point) ? this : interacting;
            IElectricFeature to = (Geometry is LineString) ? this : interacting;
            if (from == to) // it is possible to test a link, where the To or From is missing, 
                // because the failing parameter has CircuitFID = null.
            {
                // at the proof time, the geometry was changed! Use the input parameters.
                from = this;
                to = interacting;
            }

            // With Forward flow the interacting feature's output circuit is compared with this
            // feature's circuit instead of its input circuit, so a device such as a cut-out can
            // start a partial circuit.
            if (interacting.HasOutputCircuit && flow == Flow.Forward) // because if we use temporary protective elements on the circuit, the above formula
                // does not longer provide a connection to the partial circuit (eg cut-out).
            {
                checkedAttributeName = ATTRIBUTE_FID_OUTPUT_CIRCUIT;
                if (interacting.OutputCircuitFID != null && CircuitFID != null && !(interacting.OutputCircuitFID.Equals(CircuitFID)))
                {
                    long fromFID, toFID;
                    // The from/to FIDs come from whichever side owns the output circuit, so the
                    // message shows the output circuit next to the circuit it was compared with.
                    if (interacting == from) // were reversed by the fwdReverseEquality test at outer level.
                    {
                        fromFID = from.OutputCircuitFID.Value;
                        toFID = to.CircuitFID.Value;
                    }
                    else
                    {
                        fromFID = from.CircuitFID.Value;
                        toFID = to.OutputCircuitFID.Value;
                    }
                    message = String.Format(CultureInfo.CurrentCulture, Resources.MsgCircuitNotEqual,
                        from.FID, from.FeatureClass.Caption, fromFID,
                        to.FID, to.FeatureClass.Caption, toFID);

                    return false;
                }
                // Set whenever either value is non-null, including when both are defined and
                // equal, unlike the phase and voltage checks.
                undefinedToDefinedLink = interacting.OutputCircuitFID != null || CircuitFID != null;
            }
            else if (HasOutputCircuit && flow == Flow.Backward)
            {
                checkedAttributeName = ATTRIBUTE_FID_OUTPUT_CIRCUIT;
                if (OutputCircuitFID != null && interacting.CircuitFID != null && !OutputCircuitFID.Equals(interacting.CircuitFID))
                {
                    long fromFID, toFID;
                    if (this == from) // were reversed by the fwdReverseEquality test at outer level.
                    {
                        fromFID = from.OutputCircuitFID.Value;
                        toFID = to.CircuitFID.Value;
                    }
                    else
                    {
                        fromFID = from.CircuitFID.Value;
                        toFID = to.OutputCircuitFID.Value;
                    }
                    message = String.Format(CultureInfo.CurrentCulture, Resources.MsgCircuitNotEqual,
                             from.FID, from.FeatureClass.Caption, fromFID, to.FID, to.FeatureClass.Caption, toFID);

                    return false;
                }
                undefinedToDefinedLink = OutputCircuitFID != null || interacting.CircuitFID != null;
            }
            else
            {
                // The comparison uses CircuitFID.Value so a nullable is compared with a plain
                // long; both values are known non-null here.
                if (interacting.CircuitFID != null && CircuitFID != null && !(interacting.CircuitFID.Equals(CircuitFID.Value)))
                {// use .Value to call the overriden Equals method = 

                    message = String.Format(CultureInfo.CurrentCulture, Resources.MsgCircuitNotEqual,
                        from.FID, from.FeatureClass.Caption, from.CircuitFID.Value,
                        to.FID, to.FeatureClass.Caption, to.CircuitFID.Value);

                    return false; // because they are incompatible.
                }
                undefinedToDefinedLink = interacting.CircuitFID != null || CircuitFID != null;
            }

            return true;
        }

        #endregion

        #region GetCircuitFromConnectedConductor

        /// <summary>
        /// Used to get the attribute from a connected conductor.
        /// </summary>
        /// <returns>The circuit or null, if no circuit was found</returns>
        [CanBeNull]
        ICircuit GetCircuitFromConnectedConductor()
        {
            // Try to get it from a connected conductor:
            IConductor conductor = GetBackwardOrBothConnectedConductor();
            if (conductor == null)
            {
                return null;
            }
            return conductor.Circuit;
        }

        /// <summary>
        /// Used to get the phase attribute from a connected conductor.
        /// </summary>
        /// <returns>The phase or null, if no phase was found</returns>
        Phase? GetPhaseFromConnectedConductor()
        {
            // Try to get it from a connected conductor:
            IConductor conductor = GetBackwardOrBothConnectedConductor();
            if (conductor == null)
            {
                return null;
            }
            return conductor.Phase;
        }

        /// <summary>
        /// Gets the backward, or if not available the forwards or both conected conductors.
        /// </summary>
        /// <returns>backward, or if not available the forwards or both conected conductors. Returns <c>null</c> if none are found.</returns>
        [CanBeNull]
        IConductor GetBackwardOrBothConnectedConductor()
        {
            FeatureClass conductorClass = Connection.FeatureClasses["EL_CONDUCTOR"];
            if(conductorClass == null)
                return null;
            var linkedFeatures = GetConnections(new HashSet<long> { conductorClass.ID });
            if(linkedFeatures.Count == 0)
                return null;

            // If more than one conductor is linked to the device / facility, the FID of the first found conductor is taken.
            List<Feature> bothFlows = new List<Feature>(linkedFeatures.Count);
            foreach (KeyValuePair<Flow, Feature> linkedEntry in linkedFeatures)
            {
                // A Forward connection is returned at once. Symmetric ones are used only when no
                // Forward one exists, and Back and Inactive ones are never used.
                if (linkedEntry.Key == Flow.Forward)
                {
                    return FeatureItemFetcher.GetFeatureItem<IConductor>(linkedEntry.Value);
                }
                else if (linkedEntry.Key == Flow.Both)
                {
                    bothFlows.Add(linkedEntry.Value);
                }
                // Ignore Back and Inactive flows
            }
            if (bothFlows.Count == 0)
            {
                return null;
            }
            // With several Symmetric conductors, the first one enumerated supplies the phase or
            // circuit.
            return FeatureItemFetcher.GetFeatureItem<IConductor>(bothFlows[0]);
        }

        #endregion

        #region IsValidFeatureClass

        /// <summary>
        /// Determines whether the specified feature class is a valid implementation.
        /// </summary>
        protected override bool IsValidFeatureClass([CanBeNull] FeatureClass featureClass)
        {
            if (featureClass == null)
            {
                return false;
            }
            FeatureClass featureClassToAccess;
            if (featureClass.IsAttributeTable)
            {
                UtilityFeatureClass utilityFeatureClass;
                // An attribute table is valid only through its utility class, and then its
                // geometry class is checked against the electrical topology.
                if (IsUtilityFeatureClass(featureClass, out utilityFeatureClass))
                {
                    featureClassToAccess = utilityFeatureClass.GeomFeatureClass;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                featureClassToAccess = featureClass;
            }

            return ElectricHelper.GetInstance(featureClass.Connection).ElectricalTopology.FeatureClasses.Contains(featureClassToAccess);
        }

        #endregion

        #region GetPrimaryVoltageForFeature

        /// <summary>
        /// Gets the primary voltage for a feature.
        /// </summary>
        /// <param name="feature">The feature. Must not be <c>null</c>.</param>
        /// <param name="voltageDomain">The primary voltage domain.</param>
        /// <param name="voltageAttrName">Returns the primary voltage attribute name of the feature.</param>
        /// <param name="voltage">Returns the primary voltage of the feature.</param>
        protected static void GetPrimaryVoltageForFeature([NotNull] IElectricFeature feature, Domain voltageDomain, out string voltageAttrName, out string voltage)
        {
            if (feature == null)
            {
                throw new ArgumentNullException(@"feature");
            }

            voltageAttrName = feature.PrimaryVoltageAttributeName;
            if (feature.PrimaryVoltageId != null)
            {
                if (voltageDomain != null && voltageDomain.Entries.Contains(feature.PrimaryVoltageId.Value))
                {
                    // Shows the domain caption when the id is listed; otherwise the raw number is
                    // shown, for example id 20 with no domain entry prints "20".
                    voltage = voltageDomain.Entries[(long)feature.PrimaryVoltageId].Value;
                }
                else
                {
                    voltage = feature.PrimaryVoltageId.Value.ToString(CultureInfo.CurrentCulture);        
                }
            }
            else
            {
                voltage = string.Empty;
            }
        }

        #endregion
        #region GetSecondaryVoltageForFeature

        /// <summary>
        /// Gets the secondary voltage for a feature.
        /// </summary>
        /// <param name="feature">The feature. Must not be <c>null</c>.</param>
        /// <param name="voltageDomain">The secondary voltage domain.</param>
        /// <param name="voltageAttrName">Returns the secondary voltage attribute name of the feature.</param>
        /// <param name="voltage">Returns the secondary voltage of the feature.</param>
        protected static void GetSecondaryVoltageForFeature([NotNull] IElectricFeature feature, Domain voltageDomain, out string voltageAttrName, out string voltage)
        {
            if (feature == null)
            {
                throw new ArgumentNullException(@"feature");
            }

            voltageAttrName = feature.SecondaryVoltageAttributeName;
            if (feature.SecondaryVoltageId != null)
            {
                if (voltageDomain != null && voltageDomain.Entries.Contains(feature.SecondaryVoltageId.Value))
                {
                    voltage = voltageDomain.Entries[(long)feature.SecondaryVoltageId].Value;
                }
                else
                {
                    voltage = feature.SecondaryVoltageId.Value.ToString(CultureInfo.CurrentCulture);        
                }
            }
            else
            {
                voltage = string.Empty;
            }
        }

        #endregion

        #region Validation

        #region ValidateAttributeFeatureClass

        /// <summary>
        /// If the registered validate method is a instance member, then the self reference "cast" is provided here.
        /// </summary>
        /// <param name="attributeFeatureClass">The attribute feature class</param>
        /// <returns>The result</returns>
        [UsedImplicitlyAttribute]
        static bool? ValidateAttributeFeatureClass([NotNull] FeatureClass attributeFeatureClass)
        {
            return null;
        }

        #endregion
        #region ValidateGeometryFeatureClass

        /// <summary>
        /// If the registered validate method is a instance member, then the self reference "cast" is provided here.
        /// </summary>
        /// <param name="geometryFeatureClass">The geometry feature class</param>
        [UsedImplicitlyAttribute]
        static bool? ValidateGeometryFeatureClass([NotNull] FeatureClass geometryFeatureClass)
        {
            // Geometry classes are checked against the electrical topology; the other validators
            // return null and so make no decision.
            return GetTopology(geometryFeatureClass.Connection).FeatureClasses.Contains(geometryFeatureClass);
        }

        #endregion

        #region ValidateAttributeFeature

        /// <summary>
        /// If the registered validate method is a instance member, then the self reference "cast" is provided here.
        /// </summary>
        /// <param name="attributeFeature">The attribute feature</param>
        [UsedImplicitlyAttribute]
        static bool? ValidateAttributeFeature([NotNull] Feature attributeFeature)
        {
            return null;
        }

        #endregion
        #region ValidateGeometryFeature

        /// <summary>
        /// If the registered validate method is a instance member, then the self reference "cast" is provided here.
        /// </summary>
        /// <param name="geometryFeature">The geometry feature</param>
        [UsedImplicitlyAttribute]
        static bool? ValidateGeometryFeature([NotNull] Feature geometryFeature)
        {
            return null;
        }

        #endregion

        #endregion

        #region GetTopology

        /// <summary>
        /// Gets the topology.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <returns>The topology.</returns>
        [NotNull]
        protected static Topology GetTopology([NotNull] TBConnection connection)
        {
            return ElectricHelper.GetInstance(connection).ElectricalTopology;
        }

        #endregion

        #region Get
        /// <summary>
        /// Gets the electric feature item for a given feature.
        /// </summary>
        /// <param name="feature">The feature.</param>
        /// <returns>The feature item for a given feature.</returns>
        [CanBeNull]
        new public static IElectricFeature Get([NotNull] Feature feature)
        {
            // A feature that is not a valid conductor is handed to Device.Get, which can return
            // null.
            return Conductor.IsValidFeature(feature) ? (IElectricFeature)Conductor.Get(feature) : (IElectricFeature)Device.Get(feature);
        }
        /// <summary>
        /// Gets the electric feature item for a given utility feature.
        /// </summary>
        /// <param name="utilityFeature">The utility feature.</param>
        /// <returns>The feature item for a given feature.</returns>
        [CanBeNull]
        new public static IElectricFeature Get([NotNull] UtilityFeature utilityFeature)
        {
            return Conductor.IsValidFeature(utilityFeature.AttrFeature) ? (IElectricFeature)Conductor.Get(utilityFeature) : (IElectricFeature)Device.Get(utilityFeature);
        }
        #endregion
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ElectricFeature"/> class.
        /// </summary>
        /// <param name="feature">The feature.</param>
        protected ElectricFeature([NotNull] Feature feature)
            : base(feature)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ElectricFeature"/> class.
        /// </summary>
        protected ElectricFeature([NotNull] Feature feature, [NotNull] Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology topology)
            : base(feature, topology)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ElectricFeature"/> class.
        /// </summary>
        /// <param name="utilityFeature">The utility feature.</param>
        protected ElectricFeature([NotNull] UtilityFeature utilityFeature)
            : base(utilityFeature)
        {
        }
        #endregion

        #region ExternalStructureFID

        /// <summary>
        /// Gets or sets the FID of the external structure.
        /// </summary>
        public long? ExternalStructureFID
        {
            get
            {
                Attribute externalStructureFIDAttribute = Feature.Attributes[ATTRIBUTE_FID_EXTERNAL_STRUCTURE];
                if ((externalStructureFIDAttribute == null) || (externalStructureFIDAttribute.IsDBNull))
                {
                    return null;
                }
                return externalStructureFIDAttribute.ValueLong;
            }
            set
            {
                Attribute externalStructureFIDAttribute = Feature.Attributes[ATTRIBUTE_FID_EXTERNAL_STRUCTURE];
                if (externalStructureFIDAttribute == null)
                {
                    return;
                }
                if (value.HasValue)
                {
                    externalStructureFIDAttribute.Value = value.Value;
                }
                else
                {
                    // Clearing writes null here, while the other setters write DBNull.Value.
                    externalStructureFIDAttribute.Value = null;
                }
            }
        }
        #endregion
        
        #region ExternalStructure
        /// <summary>
        /// Gets the external structure of the feature.
        /// </summary>
        /// <returns>The external structure of the feature.</returns>
        /// <exception cref="T:Autodesk.Map.IM.Exception.InvalidStructureFeatureException">The associated external structure is invalid.</exception>
        [CanBeNull]
        public IExternalStructureFeatureItem ExternalStructure
        {
            get
            {
                if (ExternalStructureFID == null)
                {
                    return null;
                }
                StructuralNode r = StructuralNode.UnknownStructuralNode.Get(Connection, ExternalStructureFID.Value);

                if (r == null)
                {
                    return null;
                }

                // A structure that exists but cannot hold internals throws rather than returning
                // null, so callers can tell a bad link from no link.
                if (!r.CanHaveInternals())
                {
                    throw new InvalidStructureFeatureException(r.Feature);
                }

                return r;
            }
        }

        /// <summary>
        /// Gets the external structure of the feature by calculating its position by examining the geometry.
        /// </summary>
        /// <returns>Returns <c>null</c> if an external structure is not found or else gets the external structure in which the feature is located.</returns>
        [CanBeNull]
        public IExternalStructureFeatureItem GetExternalStructureByGeometry()
        {
            if (GeomFeature.FeatureClass.Type == FeatureClassType.Point)
            {
                // structure are points..
                Point point = Geometry as Point;
                if (point != null)
                {
                    return StructuralNode.GetExternalStructure(Connection, point);
                }
            }
            else if (GeomFeature.FeatureClass.Type == FeatureClassType.LineString)
            {
                // devices on conductor are linestrings ..
                LineString line = Geometry as LineString;
                if (line != null)
                {
                    // Use the start point of the line.
                    LinePoint l = line.StartPoint;
                    // For line-based devices, the structure is looked up at the line's start point
                    // only.
                    return StructuralNode.GetExternalStructure(Connection, new Point(l.X, l.Y));
                }
            }
            return null;
        }

        #endregion

        #region IsValidInternalFeature

        /// <summary>
        /// Determines whether the items feature class are valid.
        /// </summary>
        /// <returns>Whether if the items feature class are valid.</returns>
        public bool IsValidInternalFeature()
        {
            if (!IsValidFeatureClass(FeatureClass))
            {
                return false;
            }
            return ValidateInternalFeatureClass(FeatureClass);
        }
        #endregion
        #region ValidateInternalFeatureClass

        /// <summary>
        /// Determines whether the specified feature class is a valid implementation.
        /// </summary>
        /// <param name="featureClass">The feature class.</param>
        /// <returns><c>true</c> if the specified feature class is a valid implementation; otherwise, <c>false</c>.</returns>
        public static bool ValidateInternalFeatureClass([NotNull] FeatureClass featureClass)
        {
            UtilityFeatureClass utilityFC;
            if (IsUtilityFeatureClass(featureClass, out utilityFC))
            {
                // Returns false when the class is a utility class but no UtilityFeatureClass was
                // given back.
                if (utilityFC != null)
                {
                    return utilityFC.AttrFeatureClass.Attributes.Contains(ATTRIBUTE_FID_EXTERNAL_STRUCTURE);
                }
            }
            else
            {
                return featureClass.Attributes.Contains(ATTRIBUTE_FID_EXTERNAL_STRUCTURE);
            }
            return false;
        }
        #endregion

        #region Update
        /// <summary>
        /// Updates the feature in the database.
        /// </summary>
        /// <returns>Whether or not the update was successful.</returns>
        public override bool Update()
        {
            // in case that this feature belongs to an external structure a dummy update will 
            // be called that an existing check is triggered
            // notice that this is no real update only a dummy one that updated the hit server flag
            // if no hint server is required this does not have any effect
            if (ExternalStructureFID.HasValue)
            {
                // Touches the owning structure before saving so its job perimeter check runs
                // again; Update uses UnknownStructuralNode while Delete uses StructuralNode.Get.
                StructuralNode r = StructuralNode.UnknownStructuralNode.Get(Connection, ExternalStructureFID.Value);
                if (r != null)
                    r.JobPerimeterCheckDummyUpdate();
            }

            if (UtilityFeature != null)
            {
                bool retVal = UtilityFeature.UtilityFeatureClass.UpdateFeature(UtilityFeature);
                // After a utility update, the attribute feature is put back into Feature so later
                // reads see the stored row.
                Feature = UtilityFeature.AttrFeature;
                return retVal;
            }

            return base.Update();
        }

        #endregion

        #region Delete
        /// <summary>
        /// Deletes this feature from the database.
        /// </summary>
        /// <returns>
        /// Whether or not the update was successful.
        /// </returns>
        public override bool Delete()
        {
            // in case that this feature belongs to an external structure a dummy update will 
            // be called that an existing check is triggered
            // notice that this is no real update only a dummy one that updated the hit server flag
            // if no hint server is required this does not have any effect
            if (ExternalStructureFID.HasValue)
            {
                StructuralNode r = StructuralNode.Get(Connection, ExternalStructureFID.Value);
                if (r != null)
                    r.JobPerimeterCheckDummyUpdate();
            }

            if (UtilityFeature != null)
            {
                return UtilityFeature.UtilityFeatureClass.DeleteFeature(UtilityFeature);
            }

            return base.Delete();
        }

        #endregion

        #region DisconnectAllFeatures

        /// <summary>
        /// Deletes the connections to all unconnected (from this feature) or internal (from this feature) features.
        /// </summary>
        /// <param name="internalFeature">The internal feature flag.</param>
        /// <returns>The number of deleted links.</returns>
        /// <exception cref="T:Autodesk.Map.IM.Modules.Common.API.FeatureItemHasNoGeometryException">If the feature has no geometry.</exception>
        public int DisconnectAllFeatures(bool internalFeature)
        {
            if (!HasGeometry)
            {
                throw new FeatureItemHasNoGeometryException(this);
            }
            int deletedLinks = 0;
            LogicalTopologyRules logicalTopologyRules =
                Connection.GetFeatureRulePlugIn<LogicalTopologyRules>();
            ITopologyTransactionContainer baseTransactionContainer = null;
            TopologyTransaction transaction = null;
            bool closeTransaction = false;
            try
            {
                // test if featurerules contain a cached transaction
                if (logicalTopologyRules != null)
                {
                    baseTransactionContainer = logicalTopologyRules.GetCurrentTransactionFor(Topology);
                    transaction = (TopologyTransaction)baseTransactionContainer.GetOrCreateTransaction();
                }
                if (transaction == null)
                {
                    closeTransaction = true;
                    transaction = new TopologyTransaction(Connection, Topology);
                }
                List<long> disconnectFIDs = new List<long>();
                // An empty class set is passed here, so every linked feature is considered and the
                // internal/external filter below does the selection.
                foreach (KeyValuePair<long, Feature> linkedEntry in this.GetLinkedFeatures(new HashSet<long>()))
                {
                    ElectricFeature electricFeature = Get(linkedEntry.Value) as ElectricFeature;
                    if (electricFeature != null)
                    {
                        // Keeps a neighbour only when its "has an external structure" state
                        // matches the flag: true removes links to internal features, false removes
                        // links to external ones.
                        if ((electricFeature.ExternalStructureFID != null) == internalFeature)
                        {
                            if (electricFeature.HasGeometry)
                            {
                                disconnectFIDs.Add(electricFeature.FIDGeom.Value);
                            }
                        }
                    }
                }
                // Links are read by geometry FID, so the collected neighbours are stored by
                // FIDGeom rather than FID; a link is removed when either end is in that list.
                ICollection<Link> allLinks = transaction.GetLinks(this.FIDGeom.Value, false);
                foreach (Link link in allLinks)
                {
                    if (disconnectFIDs.Contains(link.FidFrom) || disconnectFIDs.Contains(link.FidTo))
                    {
                        transaction.RemoveLink(link);
                        deletedLinks++;
                    }
                }
            }
            finally
            {
                if (transaction != null)
                {
                    // Only a transaction created here is saved and disposed; a cached one from the
                    // feature rules belongs to its container and is left open for the surrounding
                    // edit.
                    if (closeTransaction)
                    {
                        try
                        {
                            transaction.SaveToDb();
                        }
                        catch (System.Exception ex)
                        {
                            bool databaseError = false;
                            System.Exception internalEx = ex;
                            // Walks the whole InnerException chain, because the database failure
                            // can be wrapped several levels deep; only that case is rewrapped as
                            // StructureInternalException, anything else is rethrown unchanged.
                            do
                            {
                                if (IndustryModelException.IsDatabaseOperationException(internalEx))
                                {
                                    databaseError = true;
                                    break;
                                }
                                internalEx = internalEx.InnerException;
                            } while (internalEx != null);
                            if (databaseError)
                            {
                                string messageText = string.Format(Resources.exception_CanNotUpdateTopology, transaction.Topology.Name, ex.Message);
                                throw new StructureInternalException(messageText, ex);
                            }
                            throw;
                        }
                        transaction.Dispose();
                    }
                }

                // The container is disposed even when no transaction was obtained from it or when
                // saving threw, so it never outlives this call.
                if(baseTransactionContainer != null)
                    baseTransactionContainer.Dispose();
            }
            return deletedLinks;
        }

        #endregion

        #region ConnectInternalDeviceWithExternalConductor

        /// <summary>
        /// Connects the internal device (<paramref name="internalDevice">device</paramref>) 
        /// with the external conductor (<paramref name="externalConductor">conductor</paramref>).
        /// </summary>
        /// <param name="externalConductor">The external conductor.</param>
        /// <param name="internalDevice">The internal device.</param>
        /// <exception cref="T:System.ArgumentNullException">if <paramref name="externalConductor">conductor</paramref> or <paramref name="internalDevice">device</paramref> is <c>null</c>.</exception>
        /// <exception cref="T:NoConnectionForInternalDeviceException">An exception is thrown if no connection is detected and allowed.</exception>
        /// <exception cref="T:InvalidOperationElectricException">An exception is thrown if an equal link already exists and if an conductor is already connected to a device in the structure.</exception>
        /// <exception cref="T:NoGeometricalLinkException">An exception is thrown if the geometry of <paramref name="externalConductor">conductor</paramref> and <paramref name="internalDevice">device</paramref> doesn't fit.</exception>
        /// <exception cref="T:StructureInternalException">An exception is thrown if the operation wasn't successful.</exception>
        public static void ConnectInternalDeviceWithExternalConductor([NotNull] Conductor externalConductor, [NotNull] Device internalDevice)
        {
            if (externalConductor == null)
            {
                throw new ArgumentNullException(@"externalConductor");
            }
            if (internalDevice == null)
            {
                throw new ArgumentNullException(@"internalDevice");
            }

            // validate the connection
            if (!ValidateConnection(externalConductor, internalDevice))
            {
                return;
            }

            LogicalTopologyRules logicalTopologyRules =
                externalConductor.Connection.GetFeatureRulePlugIn<LogicalTopologyRules>();

            // get a potential transaction
            ITopologyTransactionContainer baseTransactionContainer = null;
            TopologyTransaction transaction = null;
            bool closeTransaction = false;
            try
            {
                // test if featurerules contain a cached transaction
                if (logicalTopologyRules != null)
                {
                    baseTransactionContainer = logicalTopologyRules.GetCurrentTransactionFor(externalConductor.Topology);
                    transaction = (TopologyTransaction)baseTransactionContainer.GetOrCreateTransaction();
                }
                // if not create one
                if (transaction == null)
                {
                    closeTransaction = true;
                    transaction = new TopologyTransaction(externalConductor.Connection, externalConductor.Topology);
                }

                // get all other data need to add the connection.
                IExternalStructureFeatureItem externalStructure = internalDevice.ExternalStructure;
                if (externalStructure == null)
                {
                    throw new StructureNotFoundException(string.Format(Resources.exception_CantFindExternalStructureOfFeature01, internalDevice.FeatureClass, internalDevice.FID));
                }

                // The flow is taken from the conductor's relation to the structure, not to the
                // device, because the device lies inside the structure and shares its position.
                Flow connection = GetConnection(externalConductor, externalStructure);
                if (connection == Flow.None)
                {
                    // Inactive means no existing link and no start or end match was found;
                    // Symmetric is used so the new link still carries flow in both directions.
                    connection = Flow.Both; // important default value
                }

                // already have an connection between a device AND a structure AND a conductor
                if (transaction.SearchLink(externalConductor.FID, internalDevice.FID, false) != null)
                {
                    return; // just return without error message  
                }

                Feature f = externalConductor.GeomFeature;
                Feature f1 = internalDevice.GeomFeature;
                // Topology features are looked up by the geometry feature's FID and class, which
                // can differ from the attribute feature of a utility feature.
                TopologyFeature from = transaction.GetTopologyFeature(f.FID, f.FeatureClass.ID);
                TopologyFeature to = transaction.GetTopologyFeature(f1.FID, f1.FeatureClass.ID);

                transaction.AddLink(from, to, connection);
            }
            finally
            {
                if (transaction != null)
                {
                    if (closeTransaction)
                    {
                        try
                        {
                            transaction.SaveToDb();
                        }
                        catch (System.Exception ex)
                        {
                            bool databaseError = false;
                            System.Exception internalEx = ex;
                            do
                            {
                                if (IndustryModelException.IsDatabaseOperationException(internalEx))
                                {
                                    databaseError = true;
                                    break;
                                }
                                internalEx = internalEx.InnerException;
                            } while (internalEx != null);
                            if (databaseError)
                            {
                                string messageText = string.Format(Resources.exception_CanNotUpdateTopology, transaction.Topology.Name, ex.Message);
                                throw new StructureInternalException(messageText, ex);
                            }
                            throw;
                        }
                        transaction.Dispose();
                    }
                }

                if (baseTransactionContainer != null)
                    baseTransactionContainer.Dispose();
            }
        }
        #endregion
        #region ValidateConnection

        /// <summary>
        /// Validates the connection between the conductor and device.
        /// </summary>
        /// <param name="externalConductor">The conductor to use.</param>
        /// <param name="internalDevice">The device to use.</param>
        /// <returns><c>true</c> if valid; else false</returns>
        /// <exception cref="T:System.ArgumentNullException">if <paramref name="externalConductor">conductor</paramref> or <paramref name="internalDevice">device</paramref> is <c>null</c>.</exception>
        /// <exception cref="T:NoConnectionForInternalDeviceException">An exception is thrown the validation fails.</exception>
        /// <exception cref="T:StructureInternalException">An exception is thrown if the operation wasn't successful.</exception>
        static bool ValidateConnection(
            [NotNull] Conductor externalConductor, [NotNull] Device internalDevice)
        {
            if (externalConductor == null)
            {
                throw new ArgumentNullException(@"externalConductor");
            }
            if (internalDevice == null)
            {
                throw new ArgumentNullException(@"internalDevice");
            }

            // Only an external conductor (no structure FID) may connect to an internal device
            // (with a structure FID); any other pairing throws instead of returning false.
            if (externalConductor.ExternalStructureFID != null || internalDevice.ExternalStructureFID == null)
            {
                throw new InvalidOperationElectricException(Resources.exception_CantConnectBetweenInternalExternal);
            }
            // validate the connection
            // Conductor must have a geometry
            if (!externalConductor.HasGeometry)
            {
                throw new FeatureItemHasNoGeometryException(externalConductor);
            }
            // get the structure for the internal geometry
            IExternalStructureFeatureItem nextStructure = internalDevice.ExternalStructure;
            if (nextStructure == null)
            {
                throw new StructureNotFoundException(string.Format(Resources.exception_CantFindExternalStructureOfFeature01, internalDevice.FeatureClass, internalDevice.FID));
            }
            // validate geomotrical connection between device and conductor (one point of the conductor should lie on the device) 
            // else connection between both is necessary (in the case of a tap configuration)
            if (!nextStructure.Geometry.Equals(externalConductor.Start) && !nextStructure.Geometry.Equals(externalConductor.End))
            {
                throw new NoGeometricalLinkException(externalConductor.Feature, nextStructure.Feature);
            }
            
            // this conductor must not have another device like this device in the structure
            GeometryFeatureItemCollection<IDevice> conductorDevices = externalConductor.GetConnectedDevices();
            // The conductor may reach one device per structure: an internal device in the same
            // structure, or an external device at the structure's point, both count as that single
            // slot.
            foreach (Device dev in conductorDevices)
            {
                if (dev.ExternalStructureFID != null)
                {
                    var strc = dev.ExternalStructure;
                    if (strc == null)
                    {
                        throw new StructureNotFoundException(dev.ExternalStructureFID.Value);
                    }
                    if (strc.FID == nextStructure.FID)
                    {
                        string message = string.Format(
                            Resources.exception_Conductor0AlreadyConnectedDevice1InStructure2,
                            externalConductor.Feature.GetStringForUser(),
                            dev.Feature.GetStringForUser(),
                            nextStructure.Feature.GetStringForUser());
                        throw new InvalidOperationElectricException(message);
                    }
                }
                else // dev.ExternalStructureFID == null
                {
                    // check if the conductor has a free connection on the structure
                    if (nextStructure.Geometry.Equals(dev.Geometry))
                    {
                        string message = string.Format(Resources.exception_Conductor0AlreadyConnectedDevice1, externalConductor.Feature.GetStringForUser(), dev.Feature.GetStringForUser());
                        throw new InvalidOperationElectricException(message);
                    }
                }
            }
            return true;
        }
        #endregion
        #region GetConnection

        /// <summary>
        /// Gets the connection direction.
        /// </summary>
        /// <remarks>Geometric interpretation of start and end point is done here.</remarks>
        /// <param name="conductor">The conductor.</param>
        /// <param name="structure">The structure.</param>
        /// <returns>The connection direction.</returns>
        static Flow GetConnection(
            [NotNull] IConductor conductor,
            [NotNull] IPointFeatureItem structure)
        {
            if (conductor == null)
            {
                throw new ArgumentNullException(@"conductor");
            }
            if (structure == null)
            {
                throw new ArgumentNullException(@"structure");
            }

            // Get connections, already added in the structure!
            ICollection<ISegment> segments = conductor.ParentSegments;
            // When the conductor already belongs to segments, the flow stored in the topology
            // wins; the geometric test below is used only for conductors not yet in the topology.
            if (segments.Count > 0) // Implies HasTopologyInformation == true
            {// Connections, already added in the topology.
                foreach (var s in segments)
                {
                    using (Autodesk.Map.IM.LogicalTopology.Analysis.ElementFinder ef = new Autodesk.Map.IM.LogicalTopology.Analysis.ElementFinder(s.Topology))
                    {
                        foreach (KeyValuePair<Flow, Feature> kv in ef.Connections(s.GeomFeature)) // potential connections ..
                        {
                            if (structure.GeomFeature != null && kv.Value.FID == structure.GeomFeature.FID)
                            {
                                return kv.Key;
                            }
                        }
                    }
                }
            }
            else
            {
                if (!structure.HasGeometry || !conductor.HasGeometry)
                {
                    return Flow.None;
                }
                Point p = structure.Geometry;
                LineString l = conductor.Geometry;
                double tolerance = conductor.GeomFeature.FeatureClass.SDOTolerance;
                // Uses the feature class SDO tolerance, so an end within tolerance of the
                // structure counts. A structure at the start gives Forward and one at the end
                // gives Back; if both ends match, the start wins.
                if (p.Tolerance2DEquals(l.StartPoint, tolerance))
                {
                    return Flow.Forward;
                }
                else if (p.Tolerance2DEquals(l.EndPoint, tolerance))
                {
                    return Flow.Backward;
                }
            }
            // Also reached when segments exist but none of them connects to the structure.
            return Flow.None;
        }
        #endregion

        public static readonly string ATTRIBUTE_FID_EXTERNAL_STRUCTURE = "FID_EXTERNAL_STRUCTURE";

    }
}
