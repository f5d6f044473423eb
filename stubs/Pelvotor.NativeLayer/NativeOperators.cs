// Stands in for the host's native delete operator that the unit-state wrapper calls with the
// storage it owns; the storage comes from the process heap, as the other records here.
public static unsafe class NativeOperators
{
    public static void Delete(void* storage, ulong size) { NativeMethods.Free3(storage); }
}

/// <summary>The node attribute count: the host's nodes are not there, so a node has none.</summary>
public static unsafe partial class NativeFunctions
{
    public static int odt(LcOaNode* node) { return default; }
}
