/*
 * Opaque 32-byte native layout, where the single long field covers only the first 8 bytes.
 */
namespace Autodesk.Pelvotor.cleaner {
    using Microsoft.VisualC;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [NativeCppClass()]
    [DebugInfoInPDB()]
    [MiscellaneousBits(64)]
    [StructLayout(LayoutKind.Sequential, Size=32)]
    internal struct LcOpSelectionElement {
        long storage;
    }
}
