/// <summary>
/// Eight-byte sequential struct marked NativeCppClass, with one private long field.
/// </summary>
[global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Sequential, Size = 8)]
[global::System.Runtime.CompilerServices.NativeCppClass]
internal struct ICLRRuntimeHost
{
    private long m_value;
}
