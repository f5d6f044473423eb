// Stands in for the host's native variant value (LcUData) that VariantData wraps: a 16-byte block in
// heap memory whose first int is the type tag (the numbers of VariantDataType) and whose second
// word holds the value, a number as it is, or a pointer to a point record or a UTF-8 text.
public static unsafe partial class Module1
{
    public static System.IntPtr sse(ulong size, bool a1)
    {
        System.IntPtr p = System.Runtime.InteropServices.Marshal.AllocHGlobal((System.IntPtr)(long)size);
        for (ulong i = 0; i < size; i++) ((byte*)p)[i] = 0;
        return p;
    }

    public static void ssd(LcUData* to, LcUData* from)
    {
        ((long*)to)[0] = ((long*)from)[0];
        ((long*)to)[1] = ((long*)from)[1];
    }

    public static void nmc(void* block) { NativeMethods.Free3(block); }

    public static void ___CxxCallUnwindDelDtor(delegate*<void*, void> dtor, void* block) { dtor(block); }
}

public static unsafe partial class NativeMethods
{
    private static LcUData* DataNew(int tag, long payload)
    {
        var p = (LcUData*)Module1.sse(16, false);
        ((int*)p)[0] = tag;
        ((long*)p)[1] = payload;
        return p;
    }

    public static LcUData* DataFromPoint3D(double x, double y, double z) { return DataNew(12, (long)Pos3fNew(x, y, z)); }

    public static LcUData* DataFromPoint2D(double x, double y) { return DataNew(13, (long)Pos2fNew(x, y)); }

    public static double DataGetDouble(LcUData* p) { return ((double*)p)[1]; }

    public static long DataGetInt64(LcUData* p) { return ((long*)p)[1]; }

    public static void* DataGetPointer(LcUData* p) { return (void*)((long*)p)[1]; }
}

/// <summary>The property values: the host's properties are not there, so each reads as a None value.</summary>
public static unsafe partial class NativeMethods
{
    public static LcUData* GetPropertyValue(LcOaProperty* property) { return DataNew(0, 0); }

    public static LcUData* ParsePropertyValue(LcOaProperty* property, string text) { return DataNew(0, 0); }
}
