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

    // A plane is four doubles: its unit normal, then its distance from the origin along the normal.
    public static double* PlaneNew(double x, double y, double z, double distance)
    {
        double* p = (double*)System.Runtime.InteropServices.Marshal.AllocHGlobal(4 * sizeof(double));
        p[0] = x; p[1] = y; p[2] = z; p[3] = distance;
        return p;
    }

    public static void PlaneRelease(LcLPlane3f* plane) { Free3(plane); }

    /// <summary>The signed distance of a point from the plane, positive on the normal's side.</summary>
    public static double PlaneDistance(LcLPlane3f* plane, double* point)
    {
        double* n = (double*)plane;
        return n[0] * point[0] + n[1] * point[1] + n[2] * point[2] - n[3];
    }

    /// <summary>The largest (or smallest) signed distance of a box's corners (min, then max) from the plane.</summary>
    public static double PlaneBoxDistance(LcLPlane3f* plane, LcLBox3f* box, bool max)
    {
        double* b = (double*)box;
        double result = max ? double.MinValue : double.MaxValue;
        double* corner = stackalloc double[3];
        for (int i = 0; i < 8; i++)
        {
            corner[0] = b[(i & 1) == 0 ? 0 : 3]; corner[1] = b[(i & 2) == 0 ? 1 : 4]; corner[2] = b[(i & 4) == 0 ? 2 : 5];
            double d = PlaneDistance(plane, corner);
            result = max ? System.Math.Max(result, d) : System.Math.Min(result, d);
        }
        return result;
    }

    public static bool PlaneEquals(LcLPlane3f* a, LcLPlane3f* b, double resnor, double resabs)
    {
        double* p = (double*)a, q = (double*)b;
        for (int i = 0; i < 3; i++) if (System.Math.Abs(p[i] - q[i]) > resnor) return false;
        return System.Math.Abs(p[3] - q[3]) <= resabs;
    }

    /// <summary>The plane through three points; false, and the plane unchanged, when they lie on a line.</summary>
    public static bool PlaneSetFromPoints(LcLPlane3f* plane, double* p0, double* p1, double* p2)
    {
        double ax = p1[0] - p0[0], ay = p1[1] - p0[1], az = p1[2] - p0[2];
        double bx = p2[0] - p0[0], by = p2[1] - p0[1], bz = p2[2] - p0[2];
        double nx = ay * bz - az * by, ny = az * bx - ax * bz, nz = ax * by - ay * bx;
        double length = System.Math.Sqrt(nx * nx + ny * ny + nz * nz);
        if (length <= ComUtilGetTolerance()) return false;
        double* n = (double*)plane;
        n[0] = nx / length; n[1] = ny / length; n[2] = nz / length;
        n[3] = n[0] * p0[0] + n[1] * p0[1] + n[2] * p0[2];
        return true;
    }

    public static void PlaneSetNormal(LcLPlane3f* plane, double* normal)
    {
        double* n = (double*)plane;
        n[0] = normal[0]; n[1] = normal[1]; n[2] = normal[2];
    }

    /// <summary>Whether a point lies in a triangle (by its barycentric coordinates, which are written when asked for).</summary>
    public static bool PointInTriangle(double* p, double* v0, double* v1, double* v2, double* barycentric)
    {
        double e0x = v1[0] - v0[0], e0y = v1[1] - v0[1], e0z = v1[2] - v0[2];
        double e1x = v2[0] - v0[0], e1y = v2[1] - v0[1], e1z = v2[2] - v0[2];
        double e2x = p[0] - v0[0], e2y = p[1] - v0[1], e2z = p[2] - v0[2];
        double d00 = e0x * e0x + e0y * e0y + e0z * e0z, d01 = e0x * e1x + e0y * e1y + e0z * e1z;
        double d11 = e1x * e1x + e1y * e1y + e1z * e1z, d20 = e2x * e0x + e2y * e0y + e2z * e0z;
        double d21 = e2x * e1x + e2y * e1y + e2z * e1z, denominator = d00 * d11 - d01 * d01;
        if (denominator == 0.0) return false;
        double v = (d11 * d20 - d01 * d21) / denominator, w = (d00 * d21 - d01 * d20) / denominator, u = 1.0 - v - w;
        if (barycentric != null) { barycentric[0] = u; barycentric[1] = v; barycentric[2] = w; }
        double tolerance = ComUtilGetTolerance();
        return u >= -tolerance && v >= -tolerance && w >= -tolerance;
    }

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
