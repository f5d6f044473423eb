/*
 * Opaque 40-byte native value, one long plus unnamed bytes, flagged UnsafeValueType.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 40)]
[NativeCppClass]
[UnsafeValueType]
internal struct OpaqueRecord40
{
	long m_data;
}
