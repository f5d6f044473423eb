/*
 * Opaque 49-byte native value; 41 bytes follow its long unnamed, and it is flagged
 * UnsafeValueType.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 49)]
[UnsafeValueType]
[NativeCppClass]
internal struct OpaqueRecord49
{
	long m_data;
}
