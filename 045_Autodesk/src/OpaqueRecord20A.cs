/*
 * Opaque 20-byte native C++ value; the int covers 4 bytes and Size reserves 16 more.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 20)]
[NativeCppClass]
internal struct OpaqueRecord20A
{
	int m_data;
}
