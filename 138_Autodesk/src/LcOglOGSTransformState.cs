/*
 * An opaque 144-byte block in native C++ class layout, whose first 8 bytes are _ptr.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 144)]
[UnsafeValueType]
[NativeCppClass]
internal struct LcOglOGSTransformState
{
	private long _ptr;
}
