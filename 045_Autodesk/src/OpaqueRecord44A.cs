/*
 * Opaque 44-byte native value with a leading long, marked UnsafeValueType.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 44)]
[NativeCppClass]
[UnsafeValueType]
internal struct OpaqueRecord44A
{
	long m_data;
}
