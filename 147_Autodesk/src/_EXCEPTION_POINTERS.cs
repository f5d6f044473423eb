/// <summary>
/// Sixteen bytes by explicit Size, though only one long field is declared.
/// </summary>
[global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Sequential, Size = 16)]
[global::System.Runtime.CompilerServices.NativeCppClass]
internal struct _EXCEPTION_POINTERS
{
    private long m_value;
}
