/*
 * An opaque 24-byte block in native C++ class layout, whose first 4 bytes are _owner.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 24)]
[NativeCppClass]
internal struct LcOglTextGlyphAtlas2D
{
	private int _owner;
}
