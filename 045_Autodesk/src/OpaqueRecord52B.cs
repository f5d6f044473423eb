/*
 * Opaque 52-byte native value with a leading int and no overrun marking.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 52)]
[NativeCppClass]
internal struct OpaqueRecord52B
{
	int m_data;
}
