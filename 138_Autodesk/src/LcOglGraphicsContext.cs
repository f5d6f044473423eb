/*
 * An opaque 448-byte block in native C++ class layout, whose first 8 bytes are _ptr.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 448)]
[UnsafeValueType]
[NativeCppClass]
internal struct LcOglGraphicsContext
{
	private long _ptr;
}
