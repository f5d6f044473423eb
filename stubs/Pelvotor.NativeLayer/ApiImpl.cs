// Stands in for the host's native rotation functions that Rotation3D calls (LcLRotation3f, the
// quaternion a, b, c, d). Records live in memory from the process heap and copy as they are; the
// host's rotation arithmetic is not there, so its functions give default values and make no record.
public unsafe partial struct LcLRotation3f
{
    public double b;
    public double c;
    public double d;
}

public static unsafe partial class ApiImpl
{
    public static void* New(ulong size) { return (void*)System.Runtime.InteropServices.Marshal.AllocHGlobal((System.IntPtr)(long)size); }

    public static void Delete(void* p, ulong size) { NativeMethods.Free3(p); }

    public static void LcLRotation3f_copy(LcLRotation3f* at, double* from)
    {
        LcLRotation3f* source = (LcLRotation3f*)from;
        at->a = source->a; at->b = source->b; at->c = source->c; at->d = source->d;
    }

    public static void LcLRotation3f_delete(LcLRotation3f* r) { NativeMethods.Free3(r); }

    public static void LcLRotation3f_release(LcLRotation3f* r, uint flags) { NativeMethods.Free3(r); }

    public static void LcUWeakReferenceHandle_delete(LcUWeakReferenceHandle* handle) { }

    public static double LC_REAL_EPSILON() { return NativeMethods.ComUtilGetTolerance(); }

    public static bool LcLRotation3f_equalsObj(LcLRotation3f* a, LcLRotation3f* b) { return default; }

    public static bool LcLRotation3f_equalsPos(LcLRotation3f* a, LcLRotation3f* b, double tolerance) { return default; }

    public static bool LcLRotation3f_isIdentity(LcLRotation3f* r) { return default; }

    public static uint LcLRotation3f_hashCode(LcLRotation3f* r) { return default; }

    public static double LcLRotation3f_getValue(LcLRotation3f* r, LcLUnitVec3f* axis) { return default; }

    public static bool LcLRotation3f_hasNaN(LcLRotation3f* r) { return default; }

    public static LcLRotation3f* LcLRotation3f_identity() { return default; }

    public static bool LcLRotation3f_factorEulerXYZ(LcLRotation3f* r, double* x, double* y, double* z) { return default; }
}
