/*
 * Declares two 24-byte native-layout types in the global namespace; the interop selection wrapper
 * casts its handles to the first of them.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 24)]
[NativeCppClass]
internal struct LcOpElementItemSelection
{
  private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 24)]
[NativeCppClass]
internal struct LcOpExchangeComponentList
{
  private long data;
}
