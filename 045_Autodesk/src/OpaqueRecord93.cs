/*
 * Opaque 93-byte native value with one named long, marked UnsafeValueType.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 93)]
[NativeCppClass]
[UnsafeValueType]
internal struct OpaqueRecord93
{
	long m_data;
}
