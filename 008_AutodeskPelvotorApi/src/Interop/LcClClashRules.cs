/*
 * Handle wrapper for native clash rules whose only behaviour is a static lifecycle: Initialise,
 * Terminate and IsInitialised each forward directly to NativeFunctions with no managed state.
 * InternalCreator turns a raw pointer into a wrapper, returning null for a zero pointer, and
 * InternalFactory builds it and registers ownership.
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

    public partial class LcClClashRules : NativeHandle
    {
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected LcClClashRules(ref NativeHandleInit init) : base(ref init)
        {
        }

        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            LcClClashRules rules = new LcClClashRules(ref reserved);
            NativeHandleImpl.GetOwnership(rules);
            return rules;
        }

        public static void Initialise()
        {
            LcClClashRules_Initialise();
        }

        public static void Terminate()
        {
            LcClClashRules_Terminate();
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsInitialised()
        {
            // The answer is read from native code on each call; nothing is cached here.
            return LcClClashRules_IsInitialised();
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
        public static unsafe LcClClashRules InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            global::LcClClashRules* rulesPtr = (global::LcClClashRules*) handleIn.ToPointer();
            // A null pointer returns null instead of a wrapper, so callers must check the result.
            if (rulesPtr == null)
            {
                return null;
            }
            NativeHandleInit reserved = new NativeHandleInit((void*) rulesPtr, ownership, parent);
            return (LcClClashRules) InternalFactory(ref reserved);
        }

        internal unsafe global::LcClClashRules* GetNativePtr()
        {
            // Casts the stored handle back to the native type; the KeepAlive that follows holds
            // the wrapper until the read is done.
            global::LcClClashRules* handle = (global::LcClClashRules*)((IntPtr)NativeHandleImpl.GetHandle(this));
            GC.KeepAlive(this);
            return handle;
        }
    }
}
