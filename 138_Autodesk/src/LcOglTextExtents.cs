/*
 * An opaque 48-byte block in native C++ class layout, whose first 8 bytes are _advance.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 48)]
[UnsafeValueType]
[NativeCppClass]
internal struct LcOglTextExtents
{
	private double _advance;
}
