/*
 * An opaque 32-byte block in native C++ class layout, whose first 4 bytes are _sharedCount.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 32)]
[NativeCppClass]
internal struct LcOglOGSNonConsolidationStates
{
	private int _sharedCount;
}
