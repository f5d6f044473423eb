/*
 * Bit flags for a direction: inbound, outbound, or both combined.
 */
namespace WCFExtrasPlus.Soap
{
    [System.Flags]
    internal enum SoapHeaderDirection
    {
        In = 0x1,
        Out = 0x2,
        /// <summary>
        /// Equals In | Out (0x1 | 0x2), so it matches both flags.
        /// </summary>
        InOut = 0x3
    }
}
