/*
 * An opaque 120-byte block in native C++ class layout, whose first 8 bytes are _ptr.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 120)]
[UnsafeValueType]
[NativeCppClass]
internal struct LcOpCutView
{
	private long _ptr;
}
