/*
 * Wraps a native LcClClashUtils pointer and offers static calls forwarded one-to-one to Module1:
 * an Initialise, Terminate and IsInitialised trio plus two unit-test hooks. No managed state sits
 * between the calls, so any order they need is not checked here. Instances come only from
 * InternalCreator and InternalFactory, which registers each wrapper with
 * NativeHandleImpl.GetOwnership.
 */
#pragma warning disable 1591

namespace Autodesk.Pelvotor.Api.Interop
{
    using System;
    using System.ComponentModel;
    using System.Runtime.InteropServices;
    using Autodesk.Pelvotor.Internal.ApiImplementation;


    public class LcClClashUtils : Autodesk.Pelvotor.Api.NativeHandle
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcClClashUtils(ref NativeHandleInit init) : base(ref init)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static global::Autodesk.Pelvotor.Api.NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            var h = new LcClClashUtils(ref reserved);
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
        public static unsafe LcClClashUtils InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, Autodesk.Pelvotor.Api.NativeHandle parent)
        {
            // Returns null for a zero handle; any other pointer is wrapped through InternalFactory
            // with the given ownership and parent.
            var ptr = (global::LcClClashUtils *)handleIn.ToPointer();
            if (ptr == null)
            {
                return null;
            }

            var init = new NativeHandleInit(ptr, ownership, parent);

            return (LcClClashUtils)InternalFactory(ref init);
        }

        internal unsafe global::LcClClashUtils * GetNativePtr()
        {
            // Casts the handle held by NativeHandleImpl to the native type; the pointer is only
            // meaningful while this wrapper is alive.
            return (global::LcClClashUtils *)NativeHandleImpl.GetHandle(this).ToPointer();
        }

        public static void Initialise()
        {
            global::Module1.bec();
        }

        public static void Terminate()
        {
            global::Module1.beb();
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsInitialised()
        {
            return global::Module1.bea();
        }

        public static void AddFakeIgnorePluginForUnitTest(int version)
        {
            // The version int is handed to native code unchanged; no range is checked here.
            global::Module1.bdy(version);
            GC.KeepAlive(version);
        }

        public static void RegisterPluginsForUnitTest()
        {
            // Takes no arguments and returns nothing, so the managed side cannot tell whether
            // registration took place.
            global::Module1.bdx();
        }
    }
}
#pragma warning restore 1591
