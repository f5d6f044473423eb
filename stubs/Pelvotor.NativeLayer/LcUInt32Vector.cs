// Stands in for the host's native vector of 32-bit values (LcUInt32Vector) behind the managed
// wrapper of the same name. The host cannot be had: every function does nothing and returns the
// default value
// (empty, nothing found).
public unsafe partial struct LcUInt32Vector
{
    public static void InternalDelete(LcUInt32Vector* obj) { }
    public static void global__op_delete(LcUInt32Vector* obj, int flags) { }
    public static int impl_Find(LcUInt32Vector* v, int value) { return -1; }
    public static int impl_ItemAt(LcUInt32Vector* v, int index) { return default; }
    public static void impl_SetFrom(LcUInt32Vector* v, LcUInt32Vector* from) { }
    public static void impl_SetSize(LcUInt32Vector* v, int size) { }
    public static void impl_Reserve(LcUInt32Vector* v, int n) { }
    public static void impl_PushBack(LcUInt32Vector* v, int x) { }
    public static void impl_Swap(LcUInt32Vector* v, LcUInt32Vector* x) { }
    public static int impl_Size(LcUInt32Vector* v) { return default; }
    public static void impl_Clear(LcUInt32Vector* v) { }
    public static int impl_Compare(LcUInt32Vector* v, LcUInt32Vector* to) { return default; }
}
