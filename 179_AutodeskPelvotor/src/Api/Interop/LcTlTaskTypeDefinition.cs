/*
 * Wraps a native LcTlTaskTypeDefinition so managed code can create one, wrap one passed over from
 * native code, and read its name. The public constructor allocates and builds the native object
 * and registers it with Write ownership and no parent. InternalCreator and InternalFactory wrap an
 * existing pointer under whatever ownership and parent the caller passes. Name runs RuntimeChecks,
 * fetches the raw pointer through GetNativePtr and copies the native text into a managed string.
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
    public class LcTlTaskTypeDefinition
        : NativeHandle
    {
        /// <summary>
        /// If the call that follows allocation throws, the inner finally frees the raw memory; if
        /// InternalInit or GetOwnership throws later, the outer finally disposes the wrapper
        /// instead of leaving it half set up.
        /// </summary>
        public unsafe LcTlTaskTypeDefinition()
            : base(null)
        {
            bool initialised = false;
            try
            {
                global::LcTlTaskTypeDefinition* nativeValue = (global::LcTlTaskTypeDefinition*)global::Module1.@new(92U);
                global::LcTlTaskTypeDefinition* constructedValue = null;
                bool constructed = false;
                try
                {
                    // A null allocation skips the construction call, so InternalInit receives a
                    // null pointer.
                    if (nativeValue != null)
                    {
                        constructedValue = global::Module1.lt(nativeValue);
                    }
                    constructed = true;
                }
                finally
                {
                    if (!constructed)
                    {
                        global::Module1.delete((void*)nativeValue);
                    }
                }
                InternalInit((void*)constructedValue, NativeHandleOwnership.Write, (NativeHandle)null);
                Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this);
                initialised = true;
            }
            finally
            {
                if (!initialised)
                {
                    Dispose(true);
                }
            }
        }

        #region LcTlTaskTypeDefinition Boilerplate Constructor and Factory required to be a NativeHandle
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected LcTlTaskTypeDefinition(NativeHandleInit init)
            : base(init)
        {

        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static NativeHandle InternalFactory(NativeHandleInit reserved)
        {
            LcTlTaskTypeDefinition wrappedObject = new LcTlTaskTypeDefinition(reserved);
            NativeHandleImpl.GetOwnership(wrappedObject);
            return wrappedObject;
        }
        #endregion //LcTlTaskTypeDefinition Boilerplate Constructor and Factory required to be a NativeHandle

        #region Wrapper Specific Members
        public override bool IsReadOnly { get { return false; } }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public unsafe static new LcTlTaskTypeDefinition InternalCreator(IntPtr handleIn, sbyte* handleName, sbyte* wrapperNameNS, NativeHandleOwnership ownership, NativeHandle parent)
        {
            global::LcTlTaskTypeDefinition* handle = (global::LcTlTaskTypeDefinition*)handleIn.ToPointer();
            // A null native pointer gives a null wrapper.
            if (handle == null)
            {
                return null;
            }
            string handleNameReplaced = new String(global::Module1.no((void*)handle, ((sbyte*)handleName) + 2U, wrapperNameNS)).Replace("::", ".");
            string wrapperNameReplaced = new String(wrapperNameNS).Replace("::", ".");
            // The caller's ownership and parent go into the init record, so a wrapper made here
            // can carry a different ownership and a parent, unlike the public constructor, which
            // uses Write and no parent.
            NativeHandleInit init = new NativeHandleInit(handle, ownership, parent);
            NativeHandle obj = InternalFactory(init);
            if (obj == null)
            {
                obj = InternalFactory(init);
            }
            return (LcTlTaskTypeDefinition)obj;
        }

        internal unsafe global::LcTlTaskTypeDefinition* GetNativePtr()
        {
            return (global::LcTlTaskTypeDefinition*)((IntPtr)NativeHandleImpl.GetHandle(this)).ToPointer();
        }

        public unsafe String Name()
        {
            // Read access is allowed for this call, like the other read-only getters in
            // these wrappers, so a read-only handle passes the runtime check here.
            NativeHandleImpl.RuntimeChecks(this, /*allowRead*/true);
            // The native text is copied up to its first zero byte, and a null pointer gives an
            // empty string.
            return new String(global::Module1.lu(this.GetNativePtr()));
        }
        #endregion //LcTlTaskTypeDefinition Wrapper Specific Members
    } // class LcTlTaskTypeDefinition

}  // Autodesk.Navisworks.Api.Interop
