/*
 * Opaque 8-byte native layout that the LcOpPluginEnum wrapper's GetNativePtr points to.
 */
using Microsoft.VisualC;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[NativeCppClass()]
[DebugInfoInPDB()]
[MiscellaneousBits(64)]
[StructLayout(LayoutKind.Sequential, Size=8)]
internal struct LcOpPluginEnum {
    long storage;
}
