/*
 * Wraps a native task-type-definitions element pointer in a managed NativeHandle and exposes its
 * count of task definitions. InternalCreator turns a raw IntPtr into a wrapper through
 * InternalFactory, which builds the object and passes it to NativeHandleImpl.GetOwnership.
 * GetNumTaskDefs first runs the runtime checks, then gets this wrapper's native pointer through
 * GetNativePtr, and passes an optional operation state to the native call.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
    public class LcTlTaskTypeDefinitionsElement : NativeHandle
    {
        // Protected constructor to prevent the end user from creating objects directly
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected LcTlTaskTypeDefinitionsElement(Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init)
            : base(init)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static Autodesk.Pelvotor.Api.NativeHandle InternalFactory(NativeHandleInit reserved)
        {
            Autodesk.Pelvotor.Api.Interop.LcTlTaskTypeDefinitionsElement instance = new Autodesk.Pelvotor.Api.Interop.LcTlTaskTypeDefinitionsElement(reserved);
            // GetOwnership is applied to the new wrapper before it is returned, so callers of
            // InternalFactory get an object already registered with NativeHandleImpl.
            NativeHandleImpl.GetOwnership(instance);
            return instance;
        }

        /// <summary>
        /// Always reports writable; the bool is marshalled as a one-byte U1 value for native
        /// callers.
        /// </summary>
        public override bool IsReadOnly { [return: MarshalAs(UnmanagedType.U1)] get { return false; } }

        [EditorBrowsable(EditorBrowsableState.Never)]
        unsafe public static Autodesk.Pelvotor.Api.Interop.LcTlTaskTypeDefinitionsElement InternalCreator(IntPtr handleIn, sbyte* handleName, sbyte* wrapperNameNS, NativeHandleOwnership ownership, NativeHandle parent)
        {
            Autodesk.Pelvotor.Api.Interop.LcTlTaskTypeDefinitionsElement baseWrapper;
            String managedTypeName;

            global::LcTlTaskTypeDefinitionsElement* providedHandle = (global::LcTlTaskTypeDefinitionsElement*)handleIn.ToPointer();

            // A zero IntPtr gives a null pointer here, and the method returns null before any name
            // handling or wrapper creation.
            if (providedHandle == null)
                return null;

            managedTypeName = new String(global::Module1.no((void*)providedHandle, handleName + 2, wrapperNameNS));
            // Native "::" separators are converted to "." as older factories keyed them; InternalFactory now builds the wrapper itself.
            managedTypeName = managedTypeName.Replace("::", ".");

            // this is to be ready for the c# 2.0 version which is compatible with the C++ mangled names
            String mmangledTypeName = new String(wrapperNameNS);
            mmangledTypeName = mmangledTypeName.Replace("::", "."); // don't forget old ojects using the old names syntax!!!

            // The init carries the native pointer, the caller's ownership mode and the parent
            // handle; the protected constructor passes it on to the base class.
            NativeHandleInit interfacedInit = new NativeHandleInit((void*)providedHandle, ownership, parent);
            baseWrapper = (LcTlTaskTypeDefinitionsElement)InternalFactory(interfacedInit);

            if (baseWrapper == null)
            {
                baseWrapper = (LcTlTaskTypeDefinitionsElement)InternalFactory(interfacedInit);
                // to be back compatible with all those really really old plugins...
                if (baseWrapper == null)
                    return null;
            }

            return (Autodesk.Pelvotor.Api.Interop.LcTlTaskTypeDefinitionsElement)baseWrapper;
        }
        unsafe internal global::LcTlTaskTypeDefinitionsElement* GetNativePtr()
        {
            // Casts the handle that NativeHandleImpl stores for this wrapper back to the native
            // element type.
            return (global::LcTlTaskTypeDefinitionsElement*)NativeHandleImpl.GetHandle(this).ToPointer();
        }


        public unsafe int GetNumTaskDefs(LcOpState state)
        {
            // RuntimeChecks runs before the native pointer is fetched or the state argument is
            // examined.
            NativeHandleImpl.RuntimeChecks(this, true);
            global::LcTlTaskTypeDefinitionsElement* pLc = GetNativePtr();

            // A null state is allowed and reaches the native call as a null pointer; only a
            // disposed state is rejected, with an ArgumentException naming 'state'.
            if ((state != null) && state.IsDisposed)
                throw new System.ArgumentException("Argument 'state' has been Disposed", "state");
            global::LcOpState* pstate = (global::LcOpState*)0;
            if ((state != null))
                pstate = (global::LcOpState*)NativeHandleImpl.GetHandle(state).ToPointer();
            // The count comes from the native call each time and is not cached on the managed
            // side.
            return LcTlElementNative.LcTlTaskTypeDefinitionsElement_GetNumTaskDefs(pLc, pstate);
        }

        
    }
}
