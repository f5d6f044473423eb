/*
 * Opaque 41-byte native value; Size gives 33 bytes beyond its 8-byte long.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 41)]
[UnsafeValueType]
[NativeCppClass]
internal struct OpaqueRecord41
{
	long m_data;
}
