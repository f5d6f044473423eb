/*
 * Wraps a single circuit for event handlers; the constructor rejects null, and the field is
 * read-only, so Circuit is never null and never changes after construction.
 */
using System;
using Autodesk.Map.IM.Modules.Electric.Common.API;

namespace Autodesk.Map.IM.Modules.Electric.Common.Topology
{
    public class CircuitEventArgs : EventArgs
    {
        private readonly ICircuit circuit;

        public CircuitEventArgs(ICircuit circuit)
        {
            if (circuit == null) { throw new ArgumentNullException(nameof(circuit)); }

            this.circuit = circuit;
        }

        public ICircuit Circuit
        {
            get
            {
                return circuit;
            }
        }
    }
}
