/*
 * Wraps a native LcTlTasksElement that managed code obtains only through InternalCreator or
 * InternalFactory, as the class has no public constructor. Its one operation, GetNumTasks, runs
 * the read-allowing RuntimeChecks and reads the raw pointer through GetNativePtr. It then turns
 * the optional LcOpState into a raw pointer or null and returns the native count unchanged.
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
    public class LcTlTasksElement
        : NativeHandle
    {
        #region LcTlTasksElement Boilerplate Constructor and Factory required to be a NativeHandle
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected LcTlTasksElement(NativeHandleInit init)
            : base(init)
        {

        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static NativeHandle InternalFactory(NativeHandleInit reserved)
        {
            LcTlTasksElement wrappedObject = new LcTlTasksElement(reserved);
            NativeHandleImpl.GetOwnership(wrappedObject);
            return wrappedObject;
        }
        #endregion //LcTlTasksElement Boilerplate Constructor and Factory required to be a NativeHandle

        #region Wrapper Specific Members
        /// <summary>
        /// IsReadOnly reports false for every instance, whatever ownership the wrapper was created
        /// with.
        /// </summary>
        public override bool IsReadOnly { get { return false; } }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public unsafe static new LcTlTasksElement InternalCreator(IntPtr handleIn, sbyte* handleName, sbyte* wrapperNameNS, NativeHandleOwnership ownership, NativeHandle parent)
        {
            global::LcTlTasksElement* handle = (global::LcTlTasksElement*)handleIn.ToPointer();
            // A null native pointer gives a null wrapper.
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
            return (LcTlTasksElement)obj;
        }

        internal unsafe global::LcTlTasksElement* GetNativePtr()
        {
            return (global::LcTlTasksElement*)((IntPtr)NativeHandleImpl.GetHandle(this)).ToPointer();
        }

        /// <summary>
        /// state may be null and is then passed on as a null pointer; a disposed state throws
        /// ArgumentException before the native call, and a disposed element is stopped earlier by
        /// RuntimeChecks.
        /// </summary>
        public unsafe Int32 GetNumTasks(LcOpState state)
        {
            NativeHandleImpl.RuntimeChecks(this, /*allowRead*/true);
            global::LcTlTasksElement* @__nativeThis = this.GetNativePtr();

            /* Null handle checking of input variables */
            if (state != null && state.IsDisposed)
                throw new ArgumentException("Argument 'state' has been Disposed", "state");

            global::LcOpState* @__marshalled_state = default(global::LcOpState*);
            if (state != null)
            {
                @__marshalled_state = (global::LcOpState*)((IntPtr)NativeHandleImpl.GetHandle(state)).ToPointer();
            }

            // The count comes back from native code as given, with no check here that it is zero
            // or above.
            return global::Module1.ly(@__nativeThis, @__marshalled_state);
        }
        #endregion //LcTlTasksElement Wrapper Specific Members
    } // class LcTlTasksElement

}  // Autodesk.Navisworks.Api.Interop
