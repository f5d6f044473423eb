/*
 * An opaque 32-byte block in native C++ class layout, whose first 8 bytes are _ptr.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 32)]
[NativeCppClass]
internal struct LcOglGeometryTask
{
	private long _ptr;
}
