/*
 * Opaque 39-byte native value naming only a leading long; flagged UnsafeValueType.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 39)]
[UnsafeValueType]
[NativeCppClass]
internal struct OpaqueRecord39
{
	long m_data;
}
