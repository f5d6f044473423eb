/*
 * Opaque 44-byte native value with a leading int and no overrun marking.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 44)]
[NativeCppClass]
internal struct OpaqueRecord44B
{
	int m_data;
}
