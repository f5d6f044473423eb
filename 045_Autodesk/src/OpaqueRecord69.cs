/*
 * Opaque 69-byte native value with one named long, marked UnsafeValueType.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 69)]
[NativeCppClass]
[UnsafeValueType]
internal struct OpaqueRecord69
{
	long m_data;
}
