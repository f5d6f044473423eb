// Stands in for the host's native property list functions that DataPropertyCollection calls on its
// vector of property pointers (NativePropertyList, the vector's storage). The host cannot be had:
// like the other functions here, each does nothing and returns the default value.
public unsafe partial struct NativePropertyList
{
}

public static unsafe partial class NativeMethods
{
    public static void SetPropertyAt(NativePropertyList* list, long slot, LcOaProperty* property) { }
    public static void AddProperty(NativePropertyList* list, LcOaProperty* property) { }
    public static void InsertProperty(NativePropertyList* list, long slot, LcOaProperty* property) { }
    public static int IndexOfProperty(NativePropertyList* list, LcOaProperty* property) { return -1; }
    public static void ClearProperties(NativePropertyList* list) { }
}
