/*
 * Wraps a native LcTlExternalLink behind the NativeHandle base so managed code can create one,
 * wrap one handed over from native code, and read its name. The public constructor allocates and
 * builds a new native object and registers it with Write ownership and no parent. InternalCreator
 * and InternalFactory instead wrap an existing pointer with the ownership and parent the caller
 * supplies. Name runs RuntimeChecks on the wrapper, then reaches the native object through
 * GetNativePtr, which reads the pointer back out of the base class.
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
    public class LcTlExternalLink
        : NativeHandle
    {
        /// <summary>
        /// Builds the native object in two guarded stages: if the call after allocation throws, the
        /// inner finally frees the raw memory, and if anything later fails, the outer finally
        /// disposes this wrapper instead of leaving it half set up.
        /// </summary>
        public unsafe LcTlExternalLink()
            : base(null)
        {
            bool initialised = false;
            try
            {
                global::LcTlExternalLink* nativeValue = (global::LcTlExternalLink*)global::Module1.@new(144U);
                global::LcTlExternalLink* constructedValue = null;
                bool constructed = false;
                try
                {
                    // When allocation yields null the construction call is skipped, so
                    // constructedValue stays null and a null pointer is what gets passed to
                    // InternalInit.
                    if (nativeValue != null)
                    {
                        constructedValue = global::Module1.lw(nativeValue);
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
                // Ownership is Write with no parent here, unlike wrappers made through
                // InternalCreator, which take whatever ownership and parent their caller supplies.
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

        #region LcTlExternalLink Boilerplate Constructor and Factory required to be a NativeHandle
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected LcTlExternalLink(NativeHandleInit init)
            : base(init)
        {

        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static NativeHandle InternalFactory(NativeHandleInit reserved)
        {
            LcTlExternalLink wrappedObject = new LcTlExternalLink(reserved);
            NativeHandleImpl.GetOwnership(wrappedObject);
            return wrappedObject;
        }
        #endregion //LcTlExternalLink Boilerplate Constructor and Factory required to be a NativeHandle

        #region Wrapper Specific Members
        public override bool IsReadOnly { get { return false; } }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public unsafe static new LcTlExternalLink InternalCreator(IntPtr handleIn, sbyte* handleName, sbyte* wrapperNameNS, NativeHandleOwnership ownership, NativeHandle parent)
        {
            global::LcTlExternalLink* handle = (global::LcTlExternalLink*)handleIn.ToPointer();
            // A null native pointer gives a null wrapper rather than a wrapper around nothing.
            if (handle == null)
            {
                return null;
            }
            string handleNameReplaced = new String(global::Module1.no((void*)handle, ((sbyte*)handleName) + 2U, wrapperNameNS)).Replace("::", ".");
            string wrapperNameReplaced = new String(wrapperNameNS).Replace("::", ".");
            NativeHandleInit init = new NativeHandleInit(handle, ownership, parent);
            NativeHandle obj = InternalFactory(init);
            if (obj == null)
            {
                obj = InternalFactory(init);
            }
            return (LcTlExternalLink)obj;
        }

        internal unsafe global::LcTlExternalLink* GetNativePtr()
        {
            return (global::LcTlExternalLink*)((IntPtr)NativeHandleImpl.GetHandle(this)).ToPointer();
        }

        /// <summary>
        /// Copies the native text into a new managed string up to its first zero byte; a null
        /// pointer from the native side yields an empty string, and the result no longer depends on
        /// the native buffer afterwards.
        /// </summary>
        public unsafe String Name()
        {
            NativeHandleImpl.RuntimeChecks(this, /*allowRead*/true);
            return new String(global::Module1.lx(this.GetNativePtr()));
        }
        #endregion //LcTlExternalLink Wrapper Specific Members
    } // class LcTlExternalLink

}  // Autodesk.Navisworks.Api.Interop
