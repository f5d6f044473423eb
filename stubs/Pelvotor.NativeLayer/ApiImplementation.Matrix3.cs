// Stands in for the host's native 3x3 matrix (LcLMatrix3f) and the functions that Matrix3 calls
// through ApiImplementation: nine doubles in heap memory, row by row, compared within a tolerance.
public unsafe partial struct LcLMatrix3f
{
    public fixed double m[9];
}

public static unsafe class ApiImplementation
{
    public static class LcLMatrix3f
    {
        public static void sUnRef(global::LcLMatrix3f* matrix) { NativeMethods.Free3(matrix); }

        public static void AssignApi(global::LcLMatrix3f* to, global::LcLMatrix3f* from)
        {
            for (int i = 0; i < 9; i++) to->m[i] = from->m[i];
        }

        public static double sDefaultTolerance() { return NativeMethods.ComUtilGetTolerance(); }

        public static bool sEquals(global::LcLMatrix3f* a, global::LcLMatrix3f* b, double tolerance)
        {
            for (int i = 0; i < 9; i++)
            {
                if (System.Math.Abs(a->m[i] - b->m[i]) > tolerance) return false;
            }
            return true;
        }

        public static new bool Equals(global::LcLMatrix3f* a, global::LcLMatrix3f* b) { return sEquals(a, b, 0.0); }

        public static bool sIsIdentity(global::LcLMatrix3f* a)
        {
            for (int i = 0; i < 9; i++)
            {
                if (a->m[i] != (i % 4 == 0 ? 1.0 : 0.0)) return false;
            }
            return true;
        }

        public static bool sIsZero(global::LcLMatrix3f* a)
        {
            for (int i = 0; i < 9; i++)
            {
                if (a->m[i] != 0.0) return false;
            }
            return true;
        }

        public static double sDeterminant(global::LcLMatrix3f* a)
        {
            double* m = a->m;
            return m[0] * (m[4] * m[8] - m[5] * m[7]) - m[1] * (m[3] * m[8] - m[5] * m[6]) + m[2] * (m[3] * m[7] - m[4] * m[6]);
        }

        public static double sGet(global::LcLMatrix3f* a, int row, int column) { return a->m[row * 3 + column]; }

        public static uint sHashCode(global::LcLMatrix3f* a)
        {
            uint hash = 17;
            for (int i = 0; i < 9; i++) hash = hash * 31 + (uint)a->m[i].GetHashCode();
            return hash;
        }
    }

    public static class LcUWeakReferenceHandle
    {
        public static void sUnRef(global::LcUWeakReferenceHandle* handle) { }
    }
}
