/*
 * Opaque 85-byte native value; 77 bytes follow its long unnamed, and it is flagged
 * UnsafeValueType.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 85)]
[UnsafeValueType]
[NativeCppClass]
internal struct OpaqueRecord85
{
	long m_data;
}
