/*
 * An opaque 8-byte block in native C++ class layout, filled entirely by _ptr.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct LcOpActiveState
{
	private long _ptr;
}
