/*
 * Opaque 51-byte native value with one named long, marked UnsafeValueType.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 51)]
[UnsafeValueType]
[NativeCppClass]
internal struct OpaqueRecord51
{
	long m_data;
}
