// Stands in for the host's native 2D vector primitives that Vector2D calls (LcLVec2f: two
// doubles). The records live in memory from the process heap; comparisons, lengths and angles are
// done on their two values.
public static unsafe class UnlockedMethods
{
    /// <summary>
    /// Each vector is read as two doubles at its pointer. Memory comes from Marshal.AllocHGlobal
    /// and goes back through NativeMethods.Free3, the reference-count and weak-handle calls have
    /// empty bodies, and both epsilons return the same ComUtilGetTolerance value. A zero-length
    /// vector gives an angle of 0, and it matches in direction only another zero-length vector.
    /// </summary>
    public static void* new_(ulong size) { return (void*)System.Runtime.InteropServices.Marshal.AllocHGlobal((System.IntPtr)(long)size); }

    public static void delete(void* p, ulong size) { NativeMethods.Free3(p); }

    public static LcLVec2f* LcLVec2fCopyConstruct(LcLVec2f* at, LcLVec2f* from)
    {
        double* p = (double*)at, q = (double*)from;
        p[0] = q[0]; p[1] = q[1];
        return at;
    }

    public static void LcLVec2fListDispose(LcLVec2f* v) { NativeMethods.Free3(v); }

    public static void LcLVec2fSetReferenceCount(LcLVec2f* v, uint count) { }

    public static void LcUWeakReferenceHandleDispose(LcUWeakReferenceHandle* handle) { }

    public static double LcEpsilonEpsilon() { return NativeMethods.ComUtilGetTolerance(); }

    public static double LcEpsilonDirectionEpsilon() { return NativeMethods.ComUtilGetTolerance(); }

    public static bool LcVec2fEquals(LcLVec2f* a, LcLVec2f* b)
    {
        double* p = (double*)a, q = (double*)b;
        return p[0] == q[0] && p[1] == q[1];
    }

    public static bool LcVec2fTolerantEquals(LcLVec2f* a, LcLVec2f* b, double tolerance)
    {
        double* p = (double*)a, q = (double*)b;
        return System.Math.Abs(p[0] - q[0]) <= tolerance && System.Math.Abs(p[1] - q[1]) <= tolerance;
    }

    public static bool LcVec2fDirectionEquals(LcLVec2f* a, LcLVec2f* b, double tolerance)
    {
        double la = LcVec2fLength(a), lb = LcVec2fLength(b);
        if (la == 0.0 || lb == 0.0) return la == lb;
        double* p = (double*)a, q = (double*)b;
        return System.Math.Abs(p[0] / la - q[0] / lb) <= tolerance && System.Math.Abs(p[1] / la - q[1] / lb) <= tolerance;
    }

    public static double LcVec2fDot(LcLVec2f* a, LcLVec2f* b)
    {
        double* p = (double*)a, q = (double*)b;
        return p[0] * q[0] + p[1] * q[1];
    }

    public static double LcVec2fCross(LcLVec2f* a, LcLVec2f* b)
    {
        double* p = (double*)a, q = (double*)b;
        return p[0] * q[1] - p[1] * q[0];
    }

    public static bool LcVec2fIsZero(LcLVec2f* a)
    {
        double* p = (double*)a;
        return p[0] == 0.0 && p[1] == 0.0;
    }

    public static double LcVec2fLength2(LcLVec2f* a) { return LcVec2fDot(a, a); }

    public static double LcVec2fLength(LcLVec2f* a) { return System.Math.Sqrt(LcVec2fLength2(a)); }

    /// <summary>The angle between the vectors, from 0 to pi.</summary>
    public static double LcVec2fAngle(LcLVec2f* a, LcLVec2f* b)
    {
        double lengths = LcVec2fLength(a) * LcVec2fLength(b);
        if (lengths == 0.0) return 0.0;
        return System.Math.Acos(System.Math.Max(-1.0, System.Math.Min(1.0, LcVec2fDot(a, b) / lengths)));
    }

    /// <summary>The angle from the first vector to the second, from 0 to 2 pi, counterclockwise
    /// when the reference turns that way from the first.</summary>
    public static double LcVec2fAngle(LcLVec2f* a, LcLVec2f* b, LcLVec2f* reference)
    {
        double angle = LcVec2fAngle(a, b);
        bool sameTurn = (LcVec2fCross(a, b) >= 0.0) == (LcVec2fCross(a, reference) >= 0.0);
        return sameTurn ? angle : 2.0 * System.Math.PI - angle;
    }

    public static uint LcBaseVec2fHashCode(LcLBaseVec2f* a)
    {
        double* p = (double*)a;
        return (uint)(p[0].GetHashCode() ^ (p[1].GetHashCode() << 1));
    }
}
