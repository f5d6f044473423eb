/*
 * Wraps native pointers for three interop types in managed objects: each creator gives null for a
 * zero pointer, and otherwise packs the pointer, the ownership and the parent into a
 * NativeHandleInit that the type's own constructor takes by reference.
 */
using System;
using System.ComponentModel;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
    public partial class LcOpAppStateMonitor
    {
        /// <summary>Wraps a native object; a zero handle gives no wrapper.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static unsafe LcOpAppStateMonitor InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            // A zero pointer stops here, so this creator never makes a wrapper around a null
            // pointer.
            if (handleIn == IntPtr.Zero)
            {
                return null;
            }
            // Built with new, so any field of the struct left unset below is zeroed.
            NativeHandleInit init = new NativeHandleInit();
            init.NativePtr = handleIn.ToPointer();
            init.Ownership = ownership;
            init.Source = parent;
            // The constructor is called by name, so the result is always exactly this class.
            return new LcOpAppStateMonitor(ref init);
        }
    }

    public partial class LcOpAnimatorInterface
    {
        /// <summary>Wraps a native object; a zero handle gives no wrapper.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static unsafe LcOpAnimatorInterface InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            // Same steps as LcOpAppStateMonitor.InternalCreator, as is the creator below.
            if (handleIn == IntPtr.Zero)
            {
                return null;
            }
            NativeHandleInit init = new NativeHandleInit();
            init.NativePtr = handleIn.ToPointer();
            init.Ownership = ownership;
            init.Source = parent;
            return new LcOpAnimatorInterface(ref init);
        }
    }

    public partial class LcOpIdleMonitorInterface
    {
        /// <summary>Wraps a native object; a zero handle gives no wrapper.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static unsafe LcOpIdleMonitorInterface InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            if (handleIn == IntPtr.Zero)
            {
                return null;
            }
            NativeHandleInit init = new NativeHandleInit();
            init.NativePtr = handleIn.ToPointer();
            init.Ownership = ownership;
            init.Source = parent;
            return new LcOpIdleMonitorInterface(ref init);
        }
    }
}
