/// <summary>
/// Sixteen bytes by explicit Size with one int field; UnsafeValueType requests buffer-overrun
/// protection.
/// </summary>
[global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Sequential, Size = 16)]
[global::System.Runtime.CompilerServices.UnsafeValueType]
[global::System.Runtime.CompilerServices.NativeCppClass]
internal struct _GUID
{
    private int m_value;
}
