/*
 * An opaque 152-byte block in native C++ class layout, whose first 8 bytes are _ptr.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 152)]
[NativeCppClass]
internal struct LcOglCacheVertexData
{
	private long _ptr;
}
