using System.Collections.Generic;
using System.ComponentModel;
using Autodesk.Map.IM.Modules.Electric.Common;
using Autodesk.Map.IM.Modules.Electric.Common.API;

namespace Autodesk.Map.IM.Modules.Electric.Common.Tracing
{
    /// <summary>
    /// This class is used in events about when circuits are found.
    /// This can be used to verify that the current circuit is a valid circuit, since switches can affect where power flows.
    /// A new circuit is calculated after a switch has been operated, which then could mean that the current circuit
    /// is not supported by the current switch status.
    /// </summary>
    public class CircuitsEventArgs : CancelEventArgs
    {
        /// <summary>
        /// Creates a new instance of the CircuitsEventArgs class.
        /// </summary>
        /// <param name="currentCircuit"></param>
        /// <param name="otherCircuits"></param>
        public CircuitsEventArgs(ICircuit currentCircuit, ICollection<ICircuit> otherCircuits)
        {
            // Both values are stored as passed, with no null checks. CurrentCircuit may be null,
            // as the property documentation notes.
            this.CurrentCircuit = currentCircuit;
            // The collection is stored as given. Because the event args inherit from
            // CancelEventArgs, a handler can set Cancel to reject the circuit.
            this.OtherCircuits = otherCircuits;
        }
        /// <summary>
        /// Current circuit, which can be null if the current feature is not part of the electric topology.
        /// </summary>
        public ICircuit CurrentCircuit { get; set; }
        /// <summary>
        /// All electric circuits
        /// </summary>
        public ICollection<ICircuit> OtherCircuits { get; set; }
    }
}
