// Stands in for the host's native point primitives that Point3D calls (LcLPos3f: three doubles).
// The records live in memory from the process heap; the comparisons and distances are done on
// their three values.
public static unsafe partial class UnsafeNativeMethods
{
    /// <summary>
    /// Each point is read as three doubles at its pointer. Memory comes from Marshal.AllocHGlobal,
    /// every release call (LcLPos3fFree ignores its flags) goes to NativeMethods.Free3, and
    /// releasing a weak handle does nothing.
    /// </summary>
    public static void* @new(ulong size) { return (void*)System.Runtime.InteropServices.Marshal.AllocHGlobal((System.IntPtr)(long)size); }

    public static void delete(void* p, ulong size) { NativeMethods.Free3(p); }

    public static LcLPos3f* LcLPos3fNew(LcLPos3f* at, LcLPos3f* from)
    {
        double* p = (double*)at, q = (double*)from;
        p[0] = q[0]; p[1] = q[1]; p[2] = q[2];
        return at;
    }

    public static void LcLPos3fDelRef(LcLPos3f* p) { NativeMethods.Free3(p); }

    public static void LcLPos3fFree(LcLPos3f* p, int flags) { NativeMethods.Free3(p); }

    public static void LcUWeakReferenceHandleDelRef(LcUWeakReferenceHandle* handle) { }

    public static double ComUtilGetTolerance() { return NativeMethods.ComUtilGetTolerance(); }

    public static bool LcLVec3fEquals(LcLVec3f* a, LcLVec3f* b)
    {
        double* p = (double*)a, q = (double*)b;
        return p[0] == q[0] && p[1] == q[1] && p[2] == q[2];
    }

    public static bool LcLPos3fEqualsLcLPos3fDouble(LcLPos3f* a, LcLPos3f* b, double tolerance)
    {
        double* p = (double*)a, q = (double*)b;
        return System.Math.Abs(p[0] - q[0]) <= tolerance && System.Math.Abs(p[1] - q[1]) <= tolerance && System.Math.Abs(p[2] - q[2]) <= tolerance;
    }

    public static bool LcLPos3fIsOrigin(LcLPos3f* a)
    {
        double* p = (double*)a;
        return p[0] == 0.0 && p[1] == 0.0 && p[2] == 0.0;
    }

    public static double LcLPos3fDist2ToOrigin(LcLVec3f* a)
    {
        double* p = (double*)a;
        return p[0] * p[0] + p[1] * p[1] + p[2] * p[2];
    }

    public static double LcLPos3fDistToOrigin(LcLVec3f* a) { return System.Math.Sqrt(LcLPos3fDist2ToOrigin(a)); }

    public static uint LcLPos3fHash(LcLBaseVec3f* a)
    {
        double* p = (double*)a;
        return (uint)(p[0].GetHashCode() ^ (p[1].GetHashCode() << 1) ^ (p[2].GetHashCode() << 2));
    }
}
