/*
 * Wraps a native property group, which sits between LcTkPropertiesFile, the source of groups, and
 * LcTkProperty, which each group hands out in turn. Static Initialise, Terminate and IsInitialised
 * forward to native code without touching any instance. Instance reads run RuntimeChecks, take the
 * native pointer and call NativeMethods. GetProperty wraps each returned native property with this
 * group as its parent.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
    public partial class LcTkPropertyGroup : NativeHandle
    {
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected LcTkPropertyGroup(ref NativeHandleInit init) : base(ref init)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            LcTkPropertyGroup group = new LcTkPropertyGroup(ref reserved);
            NativeHandleImpl.GetOwnership(group);
            return group;
        }

        public override bool IsReadOnly => false;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static unsafe LcTkPropertyGroup InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            global::LcTkPropertyGroup* native = (global::LcTkPropertyGroup*)handleIn.ToPointer();
            if (native == null)
            {
                return null;
            }

            NativeHandleInit init = new NativeHandleInit(native, ownership, parent);
            return (LcTkPropertyGroup)InternalFactory(ref init);
        }

        internal unsafe global::LcTkPropertyGroup* GetNativePtr()
        {
            void* handle = NativeHandleImpl.GetHandle(this).ToPointer();
            GC.KeepAlive(this);
            return (global::LcTkPropertyGroup*)handle;
        }

        public static void Initialise()
        {
            global::NativeMethods.PropertyGroupInitialise();
        }

        public static void Terminate()
        {
            global::NativeMethods.PropertyGroupTerminate();
        }

        public static bool IsInitialised()
        {
            return global::NativeMethods.PropertyGroupIsInitialised();
        }

        /// <summary>
        /// Evaluated on every access through GetName, so the name is read again each time.
        /// </summary>
        public string Name => GetName();

        private int GetPropertyNum()
        {
            unsafe
            {
                NativeHandleImpl.RuntimeChecks(this, true);
                int count = global::NativeMethods.PropertyGroupGetPropertyNum(GetNativePtr());
                // Holds the wrapper reachable until the count has come back from native code.
                GC.KeepAlive(this);
                return count;
            }
        }

        public int PropertyNum => GetPropertyNum();

        public LcTkProperty GetProperty(int index)
        {
            unsafe
            {
                NativeHandleImpl.RuntimeChecks(this, true);
                // Pairs with PropertyNum for iteration. The index is not range-checked here, and a
                // null native pointer produces a null result. A new LcTkProperty wrapper is built
                // on each call, even for the same index. Passing this as the parent also keeps the
                // group reachable until the wrapping call returns.
                return LcTkProperty.InternalCreator(new IntPtr(global::NativeMethods.PropertyGroupGetProperty(GetNativePtr(), index)), NativeHandleOwnership.eEXTERNAL, this);
            }
        }
    }
}
