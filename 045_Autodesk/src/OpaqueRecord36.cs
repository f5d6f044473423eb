/*
 * Opaque 36-byte native value; a long names 8 bytes, and the rest is unnamed padding.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 36)]
[NativeCppClass]
[UnsafeValueType]
internal struct OpaqueRecord36
{
	long m_data;
}
