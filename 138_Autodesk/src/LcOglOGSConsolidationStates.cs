/*
 * An opaque 12-byte block in native C++ class layout, whose first 4 bytes are _sharedCount.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 12)]
[NativeCppClass]
internal struct LcOglOGSConsolidationStates
{
	private int _sharedCount;
}
