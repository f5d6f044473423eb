/*
 * Wraps an electric feature as a graph node for propagation, using the FID of its topology feature
 * as id and a constant cost of 1. Edges are fetched once from the shared EVPData and kept. The
 * stop rule reads the start feature and the propagate flags held in that EVPData.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Tracing.Data;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.Electric.Common.Topology
{
    [DebuggerDisplay("Id: {Id}, Edges: {Edges.Count}, Cost: {Cost}, IsStopFeature: {IsStopFeature}")]
    internal class EVPElectricFeature : INode
    {
        private EVPData data;
        private ICollection<IEdge> edges;

        public EVPElectricFeature([NotNull] ElectricFeature electricFeature, [NotNull] EVPData data)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }

            if (electricFeature == null)
            {
                throw new ArgumentNullException("electricFeature");
            }

            ElectricFeature = electricFeature;
            this.data = data;
        }

        public ElectricFeature ElectricFeature { get; private set; }

        /// <summary>
        /// Compares ids only, so any topology item with the same FID counts as identical, whatever
        /// its type.
        /// </summary>
        public bool IsIdenticalTo(ITopologyItem item)
        {
            if (item == null)
            {
                return false;
            }

            return Id == item.Id;
        }

        public long Id
        {
            get { return ElectricFeature.FeatureInTopology.FID; }
        }

        /// <summary>
        /// The start feature is never a stop feature, and a feature flagged as stop always is one.
        /// Otherwise the result is true only when every enabled kind of value is present. For
        /// example, with only circuit propagation on, a feature with a circuit returns true and one
        /// without returns false.
        /// </summary>
        public bool IsStopFeature
        {
            get
            {
                if (ElectricFeature.Equals(data.StartFeature))
                {
                    return false;
                }

                if (ElectricFeature.IsStopFeature)
                {
                    return true;
                }

                var circuitAttributeIsOk = !data.PropagateCircuit || ElectricFeature.Circuit != null;
                // Phase counts as present only when it is defined and not virtual.
                var phasesIsOk = !data.PropagatePhase || (ElectricFeature.IsPhaseDefined && !ElectricFeature.HasVirtualPhase);
                var voltageIsOk = !data.PropagateVoltage || ElectricFeature.PrimaryVoltageId != null;
                // A feature with two voltage attributes also needs the secondary voltage when
                // voltages propagate.
                if (ElectricFeature.HasTwoVoltageAttributes)
                {
                    voltageIsOk &= (!data.PropagateVoltage || ElectricFeature.SecondaryVoltageId != null);
                }

                return circuitAttributeIsOk && phasesIsOk && voltageIsOk;
            }
        }
        
        public double Cost
        {
            get { return 1; }
        }

        /// <summary>
        /// Built on the first read through EVPData.GetEdges and cached, so later topology changes
        /// are not seen by this node object.
        /// </summary>
        public ICollection<IEdge> Edges
        {
            get
            {
                if (edges == null)
                {
                    edges = data.GetEdges(this);
                }

                return edges;
            }
        }
    }
}
