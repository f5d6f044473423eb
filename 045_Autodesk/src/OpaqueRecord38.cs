/*
 * Opaque 38-byte native value; UnsafeValueType flags it as a buffer that may overflow.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 38)]
[UnsafeValueType]
[NativeCppClass]
internal struct OpaqueRecord38
{
	long m_data;
}
