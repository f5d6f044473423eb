using System.Diagnostics.CodeAnalysis;
using static Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Modules.Common.API;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.Electric.Common.API
{
    /// <summary>
    /// Electric features used to define the electric topology.
    /// </summary>
    public interface IElectricFeature : IGeometryLogicalTopologyFeatureItem, IMixedTopologyFeatureItem
    {
        /// <summary>
        /// API wrapper for the "CircuitFID" column.
        /// The corresponding <see cref="ICircuit"/> object.
        /// </summary>
        [CanBeNull]
        ICircuit Circuit { get; set; }

        /// <summary>
        /// API wrapper for the "OutputCircuitFID" column.
        /// The corresponding <see cref="ICircuit"/> object.
        /// </summary>
        [CanBeNull]
        ICircuit OutputCircuit { get; set; }

        /// <summary>
        /// API wrapper for the "CircuitFID" column.
        /// </summary>
        long? CircuitFID { get; set; }

        /// <summary>
        /// API wrapper for the "OutputCircuitFID" column.
        /// </summary>
        long? OutputCircuitFID { get; set; }

        /// <summary>
        /// Backing property if false the IElectricFeature passes it's info to the logical topology.
        /// </summary>
        bool IsStopFeature { get; }

        /// <summary>
        /// Defines the primary voltage.
        /// </summary>
        long? PrimaryVoltageId { get; set; }

        /// <summary>
        /// Defines the AttributeName if only one is set up(for Devices).
        /// </summary>
        string PrimaryVoltageAttributeName { get; }

        /// <summary>
        /// Defines the secondary voltage.
        /// </summary>
        long? SecondaryVoltageId { get; set; }

        /// <summary>
        /// Defines the AttributeName if only one is set up(for Devices).
        /// </summary>
        string SecondaryVoltageAttributeName { get; }

        /// <summary>
        /// True, if the feature has a primary and a secondary voltage link rule.
        /// </summary>
        public bool HasTwoVoltageAttributes { get; }

        /// <summary>
        /// True, if the feature has an output circuit.
        /// </summary>
        public bool HasOutputCircuit { get; }

        /// <summary>
        /// Determines whether this feature has circuit state set in or out.
        /// </summary>
        State? State { get; }

        /// <summary>
        /// Gets or sets the phase.
        /// </summary>
        Phase? Phase { get; set; }

        /// <summary>
        /// True if Phase is defined else false.
        /// </summary>
        bool IsPhaseDefined { get; }

        /// <summary>
        /// ExternalStructure FID (of Ducts les but mandatory for Feeders or Transformers or Devices) can only be set if
        /// the LinkRule with InternalStructureClass of the type Point or the type LineString exists.
        /// </summary>
        public long? ExternalStructureFID { get; set; }

        /// <summary>
        /// Retrieves the external structure feature class, e.g. Manhole or Pole.
        /// </summary>
        IExternalStructureFeatureItem ExternalStructure { get; }

        /// <summary>
        /// Checks the phase of the observed feature with a neighbour feature. They must have the status undefined
        /// or the exact same phase to link together in the topology.
        /// </summary>
        /// <param name="interacting">The interacting feature.</param>
        /// <param name="flow">The flow.</param>
        /// <param name="message">[CanBeNull] A message if the phase is not same.</param>
        /// <param name="undefinedToDefinedLink">True if we have a connection between an undefined object and a defined object else false.</param>
        /// <returns>True, if the phase is same, otherwise false.</returns>
        bool CheckPhaseOfLink(IElectricFeature interacting, Flow flow, out string message, out bool undefinedToDefinedLink);

        /// <summary>
        /// Checks the voltage of a link. They must have the status undefined or the exact same voltage
        /// under the given voltage attribute to link together in the topology.
        /// </summary>
        /// <param name="interacting">The interacting feature.</param>
        /// <param name="flow">The of the feature. The flow defines the attribute and the association which can</param>
        /// <param name="checkedAttributeName">[CanBeNull] The type/name of the checked voltage attribute. Can be Null.</param>
        /// <param name="message">[CanBeNull] A message if the voltage is not same.</param>
        /// <param name="undefinedToDefinedLink">True if we have a connection between an undefined object and a defined object else false.</param>
        /// <returns>True, if and only if both attributes are undefined or defined with the same value, otherwise false.</returns>
        bool CheckVoltageOfLink(IElectricFeature interacting, Flow flow, out string checkedAttributeName,
            out string message, out bool undefinedToDefinedLink);


        /// <summary>
        /// Checks if a interacting feature is a circuit. If true a circuit with a undefined name will be set
        /// to the interacting circuit for a defined circuit or an undefined circuit will be set to the defined circuit.
        /// If the both are already defined they must have the same name and a exception will be thrown if not.
        /// </summary>
        /// <param name="interacting">The interacting feature.</param>
        /// <param name="flow">The of the feature. The flow defines the attribute and the association which can</param>
        /// <param name="message">[CanBeNull] A message if the circuit is not same.</param>
        /// <param name="undefinedToDefinedLink">True if we have a connection between an undefined object and a defined object else false.</param>
        /// <returns>True if changed the circuit, otherwise false.</returns>
        [SuppressMessage("ReSharper", "RedundantNameQualifier")]
        bool CheckCircuitOfLink(IElectricFeature interacting, Flow flow, out string message,
            out bool undefinedToDefinedLink);

        /// <summary>
        /// Checks if a interacting feature is a circuit. If true a circuit with a undefined name will be set
        /// to the interacting circuit for a defined circuit or an undefined circuit will be set to the defined circuit.
        /// If the both are already defined they must have the same name and a exception will be thrown if not.
        /// </summary>
        /// <param name="interacting">The interacting feature.</param>
        /// <param name="flow">The of the feature. The flow defines the attribute and the association which can</param>
        /// <param name="checkedAttributeName">[CanBeNull] The type/name of the checked circuit attribute. Can be Null.</param>
        /// <param name="message">[CanBeNull] A message if the circuit is not same.</param>
        /// <param name="undefinedToDefinedLink">True if we have a connection between an undefined object and a defined object else false.</param>
        /// <returns>True if changed the circuit, otherwise false.</returns>
        [SuppressMessage("ReSharper", "RedundantNameQualifier")]
        bool CheckCircuitOfLink(IElectricFeature interacting, Flow flow, out string checkedAttributeName,
            out string message, out bool undefinedToDefinedLink);
    }
}
