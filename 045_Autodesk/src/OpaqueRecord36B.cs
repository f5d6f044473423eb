/*
 * Opaque 36-byte native value named only through one leading int.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 36)]
[NativeCppClass]
internal struct OpaqueRecord36B
{
	int m_data;
}
