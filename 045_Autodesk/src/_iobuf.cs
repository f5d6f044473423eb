/*
 * Opaque 8-byte native C++ value exactly filled by its one long.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct _iobuf
{
	long m_data;
}
