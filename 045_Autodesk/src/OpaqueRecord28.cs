/*
 * Opaque 28-byte native C++ value; only its first 4 bytes are named.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 28)]
[NativeCppClass]
internal struct OpaqueRecord28
{
	int m_data;
}
