/*
 * Handle wrapper around native clash utility functions. Besides the static Initialise, Terminate
 * and IsInitialised lifecycle forwarders, it exposes two unit-test hooks that pass straight
 * through to NativeFunctions. The instance side is the usual plumbing: InternalCreator maps a
 * pointer to a wrapper or null, InternalFactory builds it and registers ownership, and
 * GetNativePtr reads the pointer back.
 */
#define CODE_ANALYSIS

namespace Autodesk.Pelvotor.Api.Interop
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;
    using Autodesk.Pelvotor.Internal.ApiImplementation;
    using static global::NativeFunctions;

    public partial class LcClClashUtils : NativeHandle
    {
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected LcClClashUtils(ref NativeHandleInit init) : base(ref init)
        {
        }

        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            LcClClashUtils utils = new LcClClashUtils(ref reserved);
            NativeHandleImpl.GetOwnership(utils);
            return utils;
        }

        public static void Initialise()
        {
            LcClClashUtils_Initialise();
        }

        public static void Terminate()
        {
            LcClClashUtils_Terminate();
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsInitialised()
        {
            return LcClClashUtils_IsInitialised();
        }

        /// <summary>
        /// Passes the version number unchanged to native code; no validation happens here.
        /// </summary>
        public static void AddFakeIgnorePluginForUnitTest(int version)
        {
            LcClClashUtils_AddFakeIgnorePluginForUnitTest(version);
            GC.KeepAlive(version);
        }

        /// <summary>
        /// Takes no arguments and keeps no managed record of the registration.
        /// </summary>
        public static void RegisterPluginsForUnitTest()
        {
            LcClClashUtils_RegisterPluginsForUnitTest();
        }

        public override unsafe bool IsReadOnly
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return false;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static unsafe LcClClashUtils InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            global::LcClClashUtils* utilsPtr = (global::LcClClashUtils*) handleIn.ToPointer();
            // A zero pointer gives null, skipping InternalFactory and ownership registration
            // entirely.
            if (utilsPtr == null)
            {
                return null;
            }
            // Ownership and parent are passed through exactly as the caller supplied them.
            NativeHandleInit reserved = new NativeHandleInit((void*) utilsPtr, ownership, parent);
            return (LcClClashUtils) InternalFactory(ref reserved);
        }

        internal unsafe global::LcClClashUtils* GetNativePtr()
        {
            global::LcClClashUtils* handle = (global::LcClClashUtils*)((IntPtr)NativeHandleImpl.GetHandle(this));
            // KeepAlive keeps this reachable until the handle has been fetched.
            GC.KeepAlive(this);
            return handle;
        }
    }
}
