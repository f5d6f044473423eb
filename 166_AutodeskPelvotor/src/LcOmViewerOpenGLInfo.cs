/*
 * Opaque 96-byte native layout that the managed wrapper's native pointer points to.
 */
using Microsoft.VisualC;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[NativeCppClass()]
[DebugInfoInPDB()]
[MiscellaneousBits(65)]
[StructLayout(LayoutKind.Sequential, Size=96)]
internal struct LcOmViewerOpenGLInfo {
    long storage;
}
