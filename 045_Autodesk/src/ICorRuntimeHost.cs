/*
 * Opaque 8-byte native C++ value holding a single long and nothing else visible.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ICorRuntimeHost
{
	long m_data;
}
