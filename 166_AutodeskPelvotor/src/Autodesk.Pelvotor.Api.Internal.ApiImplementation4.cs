/*
 * Declares a 40-byte opaque native-layout type for zone render options.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 40)]
[UnsafeValueType]
[NativeCppClass]
internal struct LcOpZoneRenderOptions
{
  private double data;
}
