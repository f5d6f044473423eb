/*
 * Native-side members of Color, whose record is three doubles in R, G, B order. Components are
 * read by index straight from the handle's memory. Arithmetic and construction go through
 * NativeMethods and return new colors whose wrappers own the native record (eWRAPPER, no parent).
 */
using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
    /// <summary>
    /// The members of Color that read or make its native record: three doubles, R, G and B.
    /// </summary>
    public partial class Color
    {
        private unsafe double GetValue(int index)
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            // Only 0, 1 and 2 are valid: GetValue(1) is green and GetValue(2) is blue. Index 3
            // would read past the three doubles, so it throws instead.
            if (index < 0 || index > 2)
            {
                throw new ArgumentOutOfRangeException("index");
            }
            double value = ((double*)NativeHandleImpl.GetHandle(this).ToPointer())[index];
            GC.KeepAlive(this);
            return value;
        }

        private double GetG()
        {
            return GetValue(1);
        }

        private double GetB()
        {
            return GetValue(2);
        }

        public unsafe Color Add(Color value)
        {
            return Combine(value, &NativeMethods.ColorAdd);
        }

        public unsafe Color Subtract(Color value)
        {
            return Combine(value, &NativeMethods.ColorSubtract);
        }

        public unsafe Color Multiply(double intensity)
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            LcLColor3f* result = NativeMethods.ColorMultiply(GetNativePtr(), intensity);
            GC.KeepAlive(this);
            return InternalCreator((IntPtr)result, NativeHandleOwnership.eWRAPPER, null);
        }

        /// <summary>
        /// Add and Subtract share this body and differ only in the native function pointer they
        /// pass. Both operands are checked and kept alive across the call.
        /// </summary>
        private unsafe Color Combine(Color value, delegate*<LcLColor3f*, LcLColor3f*, LcLColor3f*> operation)
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            // The cast to object makes this a reference test, so any == operator that Color
            // defines is not used for the null check.
            if ((object)value == null)
            {
                throw new ArgumentNullException("value");
            }
            NativeHandleImpl.RuntimeChecks(value, true);
            LcLColor3f* result = operation(GetNativePtr(), value.GetNativePtr());
            GC.KeepAlive(value);
            GC.KeepAlive(this);
            return InternalCreator((IntPtr)result, NativeHandleOwnership.eWRAPPER, null);
        }

        private static unsafe Color Create(double r, double g, double b)
        {
            return InternalCreator((IntPtr)NativeMethods.ColorNew(r, g, b), NativeHandleOwnership.eWRAPPER, null);
        }

        private static Color CreateBlack()
        {
            return Create(0.0, 0.0, 0.0);
        }

        private static Color CreateWhite()
        {
            // White is 1.0 in each component and black is 0.0, while each primary sets only its
            // own component to 1.0.
            return Create(1.0, 1.0, 1.0);
        }

        private static Color CreateRed()
        {
            return Create(1.0, 0.0, 0.0);
        }

        private static Color CreateGreen()
        {
            return Create(0.0, 1.0, 0.0);
        }

        private static Color CreateBlue()
        {
            return Create(0.0, 0.0, 1.0);
        }
    }
}
