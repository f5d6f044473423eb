// Stands in for the host's native geometry records (colours, points, vectors) behind the managed
// geometry classes: each is three doubles in memory from the process heap, which the managed
// classes read and write themselves. The host's other geometry work is not there.
public static unsafe partial class NativeMethods
{
    public static double* Allocate3(double a, double b, double c)
    {
        double* p = (double*)System.Runtime.InteropServices.Marshal.AllocHGlobal(3 * sizeof(double));
        p[0] = a; p[1] = b; p[2] = c;
        return p;
    }

    public static void Free3(void* p)
    {
        if (p != null) System.Runtime.InteropServices.Marshal.FreeHGlobal((System.IntPtr)p);
    }

    /// <summary>The host's length tolerance for comparisons of geometry.</summary>
    public static double ComUtilGetTolerance() { return 1e-6; }

    public static LcLColor3f* ColorNew(double r, double g, double b) { return (LcLColor3f*)Allocate3(r, g, b); }
    public static LcLColor3f* ColorAdd(LcLColor3f* a, LcLColor3f* b) { double* p = (double*)a, q = (double*)b; return (LcLColor3f*)Allocate3(p[0] + q[0], p[1] + q[1], p[2] + q[2]); }
    public static LcLColor3f* ColorSubtract(LcLColor3f* a, LcLColor3f* b) { double* p = (double*)a, q = (double*)b; return (LcLColor3f*)Allocate3(p[0] - q[0], p[1] - q[1], p[2] - q[2]); }
    public static LcLColor3f* ColorMultiply(LcLColor3f* a, double intensity) { double* p = (double*)a; return (LcLColor3f*)Allocate3(p[0] * intensity, p[1] * intensity, p[2] * intensity); }

    public static LcLVec3f* Vec3fNew(double x, double y, double z) { return (LcLVec3f*)Allocate3(x, y, z); }
    public static void* Vec3fAllocate() { return Allocate3(0, 0, 0); }
    public static LcLVec3f* Vec3fCopy(LcLVec3f* at, LcLVec3f* from) { double* p = (double*)at, q = (double*)from; p[0] = q[0]; p[1] = q[1]; p[2] = q[2]; return at; }
    public static void Vec3fFree(LcLVec3f* v) { Free3(v); }

    public static LcLPos3f* Pos3fNew(double x, double y, double z) { return (LcLPos3f*)Allocate3(x, y, z); }

    public static LcLVec2f* Vec2fNew(double x, double y) { return (LcLVec2f*)Allocate3(x, y, 0); }

    public static LcLPos2f* Pos2fNew(double x, double y) { return (LcLPos2f*)Allocate3(x, y, 0); }
}

/// <summary>Deletes the three-double records, on the application thread or from any thread.</summary>
public static unsafe class HandleHandleOps
{
    public static void DeleteOnAnyThread(void* record) { NativeMethods.Free3(record); }
    public static void DeleteOnAppThread(void* record) { NativeMethods.Free3(record); }
}

/// <summary>Deletes native weak-reference handles from any thread.</summary>
public static unsafe class WeakRefHandleOps
{
    public static void DeleteOnAnyThread(LcUWeakReferenceHandle* handle) { }
}

/// <summary>Copy-constructs native numeric records into memory the caller gives.</summary>
public static unsafe class NumericFactories
{
    public static LcLColor3f* Color(LcLColor3f* at, LcLColor3f* from) { double* p = (double*)at, q = (double*)from; p[0] = q[0]; p[1] = q[1]; p[2] = q[2]; return at; }
}

public static unsafe partial class NativeMethods
{
    /// <summary>The empty box; the host cannot be had, so none is made.</summary>
    public static LcLBox3f* LcLBox3f_NewEmpty() { return default; }
}
