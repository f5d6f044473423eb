/*
 * Opaque 37-byte native value with one long, flagged UnsafeValueType as a possible overrun buffer.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 37)]
[NativeCppClass]
[UnsafeValueType]
internal struct OpaqueRecord37
{
	long m_data;
}
