/*
 * Opaque 12-byte native C++ value; Size pads its 4-byte int out to 12.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 12)]
[NativeCppClass]
internal struct OpaqueRecord12
{
	int m_data;
}
