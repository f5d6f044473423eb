/*
 * Wraps a native LcTlTabWindowHook that managed code can only obtain through InternalFactory,
 * since the class has no public constructor and no InternalCreator of its own. Initialise hands an
 * Int32 to the native object and ParentHWND reads one back, and both run RuntimeChecks before
 * GetNativePtr pulls the raw pointer out of the base class.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using Autodesk.Pelvotor.Api;

using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
    public class LcTlTabWindowHook
        : NativeHandle
    {
        #region LcTlTabWindowHook Boilerplate Constructor and Factory required to be a NativeHandle
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected LcTlTabWindowHook(NativeHandleInit init)
            : base(init)
        {

        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static NativeHandle InternalFactory(NativeHandleInit reserved)
        {
            LcTlTabWindowHook wrappedObject = new LcTlTabWindowHook(reserved);
            NativeHandleImpl.GetOwnership(wrappedObject);
            return wrappedObject;
        }
        #endregion //LcTlTabWindowHook Boilerplate Constructor and Factory required to be a NativeHandle

        #region Wrapper Specific Members
        public override bool IsReadOnly { get { return false; } }

        internal unsafe global::LcTlTabWindowHook* GetNativePtr()
        {
            return (global::LcTlTabWindowHook*)((IntPtr)NativeHandleImpl.GetHandle(this)).ToPointer();
        }

        /// <summary>
        /// hParent is passed to native code as given, with no range or validity check on the
        /// managed side; GC.KeepAlive then keeps this wrapper reachable until the native call has
        /// returned.
        /// </summary>
        public unsafe void Initialise(Int32 hParent)
        {
            NativeHandleImpl.RuntimeChecks(this);
            global::Module1.ko(this.GetNativePtr(), hParent);
            GC.KeepAlive(this);
        }

        public unsafe Int32 ParentHWND()
        {
            NativeHandleImpl.RuntimeChecks(this);
            return global::Module1.kp(this.GetNativePtr());
        }

        #endregion //LcTlTabWindowHook Wrapper Specific Members
    } // class LcTlTabWindowHook

}  // Autodesk.Navisworks.Api.Interop
