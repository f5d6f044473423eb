/*
 * Opaque 35-byte native value, marked UnsafeValueType as holding a buffer that may overflow.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 35)]
[UnsafeValueType]
[NativeCppClass]
internal struct OpaqueRecord35
{
	long m_data;
}
