/*
 * Implements three-component vectors kept in native memory, together with the functions that work
 * on native vector pointers. Public arithmetic reads X, Y and Z through GetValue and returns a new
 * vector from Create, leaving its operands unchanged. The private static functions work on the
 * three doubles behind an LcLVec3f pointer: allocation, copying and freeing, exact, tolerant and
 * direction comparison, length, dot product, angles and hashing.
 */
using System;
using System.Globalization;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
    /// <summary>
    /// The members of Vector3D that read or make its native record: three doubles, X, Y and Z.
    /// The arithmetic is done here and its result made as a new record.
    /// </summary>
    public partial class Vector3D
    {
        private unsafe string ToStringImpl()
        {
            return string.Format(CultureInfo.CurrentCulture, "({0},{1},{2})", GetX(), GetY(), GetZ());
        }

        private unsafe double GetValue(int index)
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            // Indices 0 to 2 are X, Y and Z; any other index throws before the native memory is
            // read.
            if (index < 0 || index > 2)
            {
                throw new ArgumentOutOfRangeException("index");
            }
            double value = ((double*)NativeHandleImpl.GetHandle(this))[index];
            GC.KeepAlive(this);
            return value;
        }

        private double GetY()
        {
            return GetValue(1);
        }

        private double GetZ()
        {
            return GetValue(2);
        }

        internal static unsafe Vector3D Create(double x, double y, double z)
        {
            return InternalCreator((IntPtr)NativeMethods.Vec3fNew(x, y, z), NativeHandleOwnership.eWRAPPER, null);
        }

        private static Vector3D Operand(Vector3D vector, string name)
        {
            // Comparing as object tests only the reference, and the given name becomes the
            // exception's parameter name.
            if ((object)vector == null)
            {
                throw new ArgumentNullException(name);
            }
            return vector;
        }

        public Vector3D Add(double value)
        {
            // The scalar is added to every component: (1, 2, 3).Add(1) gives (2, 3, 4).
            return Create(GetX() + value, GetY() + value, GetZ() + value);
        }

        public Vector3D Add(Vector3D vector)
        {
            Operand(vector, "vector");
            return Create(GetX() + vector.X, GetY() + vector.Y, GetZ() + vector.Z);
        }

        public Vector3D Subtract(double value)
        {
            return Create(GetX() - value, GetY() - value, GetZ() - value);
        }

        public Vector3D Subtract(Vector3D vector)
        {
            Operand(vector, "vector");
            return Create(GetX() - vector.X, GetY() - vector.Y, GetZ() - vector.Z);
        }

        public Vector3D Multiply(double value)
        {
            return Create(GetX() * value, GetY() * value, GetZ() * value);
        }

        /// <summary>
        /// Multiplies each component by the same component of the other vector.
        /// </summary>
        public Vector3D Multiply(Vector3D vector)
        {
            Operand(vector, "vector");
            return Create(GetX() * vector.X, GetY() * vector.Y, GetZ() * vector.Z);
        }

        public Vector3D Divide(double value)
        {
            // Division by zero gives infinities or NaN by double rules and does not throw.
            return Create(GetX() / value, GetY() / value, GetZ() / value);
        }

        public Vector3D Divide(Vector3D vector)
        {
            Operand(vector, "vector");
            // Works component by component: (4, 6, 8) divided by (2, 3, 4) gives (2, 2, 2).
            return Create(GetX() / vector.X, GetY() / vector.Y, GetZ() / vector.Z);
        }

        private static Vector3D CreateZero()
        {
            return Create(0.0, 0.0, 0.0);
        }

        private static Vector3D CreateX()
        {
            return Create(1.0, 0.0, 0.0);
        }

        private static Vector3D CreateY()
        {
            return Create(0.0, 1.0, 0.0);
        }

        private static Vector3D CreateZ()
        {
            return Create(0.0, 0.0, 1.0);
        }

        private static unsafe void* C_cons_Vec3f()
        {
            return NativeMethods.Vec3fAllocate();
        }

        private static unsafe LcLVec3f* C_ctor_Vec3f(LcLVec3f* at, LcLVec3f* from)
        {
            return NativeMethods.Vec3fCopy(at, from);
        }

        private static unsafe void C_destructor_Vec3f(void* block)
        {
            NativeMethods.Vec3fFree((LcLVec3f*)block);
        }

        private static unsafe void C_Vec3f_CleanupWrapper(LcLVec3f* vector)
        {
            // Hands the pointer to DeleteOnAnyThread, whereas C_Vec3f_cleanup below frees it at
            // once with Vec3fFree.
            HandleHandleOps.DeleteOnAnyThread(vector);
        }

        private static unsafe void C_Vec3f_cleanup(LcLVec3f* vector, int exIsOk)
        {
            NativeMethods.Vec3fFree(vector);
        }

        private static unsafe void C_WR_Cleanup(LcUWeakReferenceHandle* weakRef)
        {
            WeakRefHandleOps.DeleteOnAnyThread(weakRef);
        }

        private static unsafe bool C_eq_Vec3f(LcLVec3f* a, LcLVec3f* b)
        {
            double* p = (double*)a, q = (double*)b;
            // Exact comparison: any difference, however small, makes the vectors unequal, and NaN
            // components never match.
            return p[0] == q[0] && p[1] == q[1] && p[2] == q[2];
        }

        private static unsafe bool C_eq_Vec3f2(LcLVec3f* a, LcLVec3f* b, double tolerance)
        {
            double* p = (double*)a, q = (double*)b;
            return Math.Abs(p[0] - q[0]) <= tolerance && Math.Abs(p[1] - q[1]) <= tolerance && Math.Abs(p[2] - q[2]) <= tolerance;
        }

        /// <summary>
        /// Two directions are equal when the vectors scaled to unit length are equal within the
        /// tolerance.
        /// </summary>
        private static unsafe bool C_eq_Vec3fDir2(LcLVec3f* a, LcLVec3f* b, double tolerance)
        {
            double* p = (double*)a, q = (double*)b;
            // Each vector is scaled to unit length before comparing, so (2,0,0) and (5,0,0) both
            // become (1,0,0) and count as equal.
            double lp = Math.Sqrt(p[0] * p[0] + p[1] * p[1] + p[2] * p[2]);
            double lq = Math.Sqrt(q[0] * q[0] + q[1] * q[1] + q[2] * q[2]);
            // A zero vector has no direction: two zero vectors are equal, and a zero vector never
            // equals a nonzero one.
            if (lp == 0.0 || lq == 0.0)
            {
                return lp == lq;
            }
            return Math.Abs(p[0] / lp - q[0] / lq) <= tolerance && Math.Abs(p[1] / lp - q[1] / lq) <= tolerance && Math.Abs(p[2] / lp - q[2] / lq) <= tolerance;
        }

        private static unsafe bool C_ToColor(LcLColor3f* value)
        {
            return null != value;
        }

        private static unsafe bool C_IsZero(LcLVec3f* v)
        {
            double* p = (double*)v;
            return p[0] == 0.0 && p[1] == 0.0 && p[2] == 0.0;
        }

        private static unsafe double C_Length(LcLVec3f* v)
        {
            // The square root of the sum of squared components: (3, 4, 0) gives 25 and then 5.
            return Math.Sqrt(C_Length2(v));
        }

        private static unsafe double C_Length2(LcLVec3f* v)
        {
            double* p = (double*)v;
            return p[0] * p[0] + p[1] * p[1] + p[2] * p[2];
        }

        private static unsafe double C_Dot(LcLVec3f* a, LcLVec3f* b)
        {
            double* p = (double*)a, q = (double*)b;
            return p[0] * q[0] + p[1] * q[1] + p[2] * q[2];
        }

        /// <summary>
        /// The angle between the vectors, from 0 to pi.
        /// </summary>
        private static unsafe double C_AngleBetween(LcLVec3f* a, LcLVec3f* b)
        {
            double lengths = C_Length(a) * C_Length(b);
            // If either vector has zero length, the angle is reported as 0 instead of dividing by
            // zero.
            if (lengths == 0.0)
            {
                return 0.0;
            }
            // The dot product divided by the product of the lengths is the cosine. Clamping it to
            // -1..1 stops rounding from making Acos return NaN. For (1,0,0) and (0,2,0) the cosine
            // is 0 and the angle is pi/2.
            return Math.Acos(Math.Max(-1.0, Math.Min(1.0, C_Dot(a, b) / lengths)));
        }

        /// <summary>
        /// The angle from this vector to the other, from 0 to 2 pi, turning the way that makes the
        /// cross product point along the reference.
        /// </summary>
        private static unsafe double C_AngleWithReference(LcLVec3f* a, LcLVec3f* b, LcLVec3f* reference)
        {
            double angle = C_AngleBetween(a, b);
            double* p = (double*)a, q = (double*)b, r = (double*)reference;
            double cx = p[1] * q[2] - p[2] * q[1];
            double cy = p[2] * q[0] - p[0] * q[2];
            double cz = p[0] * q[1] - p[1] * q[0];
            // A negative dot of the cross product with the reference turns the result into 2 pi
            // minus the angle. From (1,0,0) to (0,1,0) with reference (0,0,-1), that gives 3pi/2
            // instead of pi/2.
            return cx * r[0] + cy * r[1] + cz * r[2] < 0.0 ? 2.0 * Math.PI - angle : angle;
        }

        private static unsafe uint C_HashCode(LcLBaseVec3f* v)
        {
            double* p = (double*)v;
            // The shifts usually give permutations such as (1,2,3) and (3,2,1) different hashes,
            // which plain XOR would not.
            return (uint)(p[0].GetHashCode() ^ (p[1].GetHashCode() << 1) ^ (p[2].GetHashCode() << 2));
        }

        private static double Value_VECTOR3D()
        {
            // Value_VECTOR3D and Value_DIRECTION3D both return the same native tolerance, so
            // vector and direction comparisons share it.
            return NativeMethods.ComUtilGetTolerance();
        }

        private static double Value_DIRECTION3D()
        {
            return NativeMethods.ComUtilGetTolerance();
        }
    }
}
