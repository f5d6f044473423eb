/*
 * Opaque 44-byte native value with a leading int, marked UnsafeValueType.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 44)]
[UnsafeValueType]
[NativeCppClass]
internal struct _Cvtvec
{
	int m_data;
}
