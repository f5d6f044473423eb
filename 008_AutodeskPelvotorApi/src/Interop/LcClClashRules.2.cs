/*
 * Wraps a native LcClClashRules pointer and forwards a static lifecycle of three calls to Module1:
 * Initialise, Terminate and IsInitialised. Instances are built only through InternalCreator, which
 * turns a null pointer into null, and InternalFactory, which registers the new wrapper with
 * NativeHandleImpl.GetOwnership. GetNativePtr recovers the typed pointer from the stored handle.
 */
#pragma warning disable 1591

namespace Autodesk.Pelvotor.Api.Interop
{
    using System;
    using System.ComponentModel;
    using System.Runtime.InteropServices;
    using Autodesk.Pelvotor.Internal.ApiImplementation;


    public class LcClClashRules : Autodesk.Pelvotor.Api.NativeHandle
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcClClashRules(ref NativeHandleInit init) : base(ref init)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static global::Autodesk.Pelvotor.Api.NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            var h = new LcClClashRules(ref reserved);
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(h);
            return h;
        }


        public override bool IsReadOnly {
            [return: MarshalAs(UnmanagedType.U1)]
            get {
                return false;
            }
        }


        [EditorBrowsable(EditorBrowsableState.Never)]
        public static unsafe LcClClashRules InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, Autodesk.Pelvotor.Api.NativeHandle parent)
        {
            // A null handle returns null without calling the factory; otherwise the pointer,
            // ownership mode and parent travel together in a NativeHandleInit.
            var ptr = (global::LcClClashRules *)handleIn.ToPointer();
            if (ptr == null)
            {
                return null;
            }

            var init = new NativeHandleInit(ptr, ownership, parent);

            return (LcClClashRules)InternalFactory(ref init);
        }

        internal unsafe global::LcClClashRules * GetNativePtr()
        {
            return (global::LcClClashRules *)NativeHandleImpl.GetHandle(this).ToPointer();
        }

        public static void Initialise()
        {
            global::Module1.bdu();
        }

        public static void Terminate()
        {
            global::Module1.bdt();
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsInitialised()
        {
            // The result comes straight from Module1.bds; no managed state is consulted, so
            // calling Initialise twice or Terminate first is handled only by the native side.
            return global::Module1.bds();
        }
    }
}
#pragma warning restore 1591
