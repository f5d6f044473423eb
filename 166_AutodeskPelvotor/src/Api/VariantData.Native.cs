/*
 * Wraps a native variant value and reads it out in the type the caller asks for. Three private
 * getters read the value as a double, a 64-bit integer or a pointer. Each one checks the handle
 * and keeps the wrapper alive around one native call. Every To method is built on one of these
 * getters, so the caller must pick the one that matches the stored type. Point values are made in
 * native code and wrapped with eWRAPPER ownership.
 */
using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
    /// <summary>
    /// The members of VariantData that read or make its native value (LcUData): the value in each of
    /// its types, and the point values.
    /// </summary>
    public partial class VariantData
    {
        /// <summary>Creates a 3D point value.</summary>
        public static unsafe VariantData FromPoint3D(double x, double y, double z)
        {
            return InternalCreator((IntPtr)NativeMethods.DataFromPoint3D(x, y, z), NativeHandleOwnership.eWRAPPER, null);
        }

        /// <summary>Creates a 2D point value.</summary>
        public static unsafe VariantData FromPoint2D(double x, double y)
        {
            return InternalCreator((IntPtr)NativeMethods.DataFromPoint2D(x, y), NativeHandleOwnership.eWRAPPER, null);
        }

        private unsafe double GetDouble()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            double value = NativeMethods.DataGetDouble(GetNativePtr());
            GC.KeepAlive(this);
            return value;
        }

        private unsafe long GetInt64()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            long value = NativeMethods.DataGetInt64(GetNativePtr());
            GC.KeepAlive(this);
            return value;
        }

        private unsafe void* GetPointer()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            void* value = NativeMethods.DataGetPointer(GetNativePtr());
            GC.KeepAlive(this);
            return value;
        }

        public double ToDouble() { return GetDouble(); }

        /// <summary>
        /// Length, angle, area and volume all return the stored double unchanged; no unit
        /// conversion happens here.
        /// </summary>
        public double ToDoubleLength() { return GetDouble(); }

        public double ToDoubleAngle() { return GetDouble(); }

        public double ToDoubleArea() { return GetDouble(); }

        public double ToDoubleVolume() { return GetDouble(); }

        public int ToInt32() { return (int)GetInt64(); }

        public uint ToNat32() { return (uint)GetInt64(); }

        public long ToInt64() { return GetInt64(); }

        public ulong ToNat64() { return (ulong)GetInt64(); }

        /// <summary>
        /// Any nonzero integer counts as true, so 2 and -1 both give true.
        /// </summary>
        public bool ToBoolean() { return GetInt64() != 0; }

        /// <summary>
        /// The integer is taken as DateTime ticks; a value outside the DateTime range makes the
        /// constructor throw ArgumentOutOfRangeException.
        /// </summary>
        public DateTime ToDateTime() { return new DateTime(GetInt64()); }

        public unsafe string ToDisplayString() { return NativeHandleImpl.MarshalFromUtf8((sbyte*)GetPointer()); }

        public unsafe string ToIdentifierString() { return NativeHandleImpl.MarshalFromUtf8((sbyte*)GetPointer()); }

        public unsafe NamedConstant ToNamedConstant()
        {
            // The constant is wrapped with eEXTERNAL ownership and this VariantData is passed
            // along, unlike the eWRAPPER values that the factories make.
            return NamedConstant.InternalCreator((IntPtr)GetPointer(), NativeHandleOwnership.eEXTERNAL, this);
        }

        public unsafe Point3D ToPoint3D()
        {
            // The pointer is read as consecutive doubles in x, y, z order.
            var p = (double*)GetPointer();
            return Point3D.Create(p[0], p[1], p[2]);
        }

        public unsafe Point2D ToPoint2D()
        {
            var p = (double*)GetPointer();
            return Point2D.Create(p[0], p[1]);
        }
    }
}
