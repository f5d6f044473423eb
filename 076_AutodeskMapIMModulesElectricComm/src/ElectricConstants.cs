namespace Autodesk.Map.IM.Modules.Electric.Common
{
    /// <summary>
    /// The names of the electric model's circuit attributes and of the parameter a circuit's FID is bound to
    /// (the circuit and flow reconfiguration reads and clears them).
    /// </summary>
    internal static class ElectricConstants
    {
        /// <summary>The attribute holding the FID of the circuit a feature belongs to.</summary>
        public const string AttributeNameCircuit = "FID_CIRCUIT";

        /// <summary>The attribute holding the FID of the circuit a device feeds.</summary>
        public const string AttributeNameOutputCircuit = "FID_OUTPUT_CIRCUIT";

        /// <summary>The name of the parameter bound to a circuit's FID.</summary>
        public const string ParameterNameCircuitFID = "circuitfid";
    }
}
