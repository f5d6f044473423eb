/*
 * Opaque 4-byte native C++ value, laid out sequentially around one int.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct HWND__
{
	int m_data;
}
