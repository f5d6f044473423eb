using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
    /// <summary>
    /// Managed wrapper over a native external-links record, used to count its links.
    /// </summary>
    public class LcTlExternalLinksElement : NativeHandle
    {
        // Protected constructor to prevent the end user from creating objects directly
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected LcTlExternalLinksElement(Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init)
            : base(init)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static Autodesk.Pelvotor.Api.NativeHandle InternalFactory(NativeHandleInit reserved)
        {
            // The factory takes ownership of the new wrapper, unlike InternalCreator, which passes
            // on the caller's ownership.
            Autodesk.Pelvotor.Api.Interop.LcTlExternalLinksElement instance = new Autodesk.Pelvotor.Api.Interop.LcTlExternalLinksElement(reserved);
            NativeHandleImpl.GetOwnership(instance);
            return instance;
        }

        public override bool IsReadOnly { [return: MarshalAs(UnmanagedType.U1)] get { return false; } }

        [EditorBrowsable(EditorBrowsableState.Never)]
        unsafe public static Autodesk.Pelvotor.Api.Interop.LcTlExternalLinksElement InternalCreator(IntPtr handleIn, sbyte* handleName, sbyte* wrapperNameNS, NativeHandleOwnership ownership, NativeHandle parent)
        {
            Autodesk.Pelvotor.Api.Interop.LcTlExternalLinksElement baseWrapper;
            String managedTypeName;

            global::LcTlExternalLinksElement* providedHandle = (global::LcTlExternalLinksElement*)handleIn.ToPointer();

            if (providedHandle == null)
                return null;

            // handleName + 2 skips the first two characters of the native name before the class
            // cast.
            managedTypeName = new String(global::Module1.no((void*)providedHandle, handleName + 2, wrapperNameNS));
            // Native names use "::" between scopes, so they are converted to the dotted form that
            // older factories looked up; InternalFactory now builds the wrapper itself.
            managedTypeName = managedTypeName.Replace("::", ".");

            // this is to be ready for the c# 2.0 version which is compatible with the C++ mangled names
            String mmangledTypeName = new String(wrapperNameNS);
            mmangledTypeName = mmangledTypeName.Replace("::", "."); // don't forget old ojects using the old names syntax!!!

            NativeHandleInit interfacedInit = new NativeHandleInit((void*)providedHandle, ownership, parent);
            baseWrapper = (LcTlExternalLinksElement)InternalFactory(interfacedInit);

            // If the resolved name is not registered, the wrapper name is tried next, and null is
            // returned when neither is.
            if (baseWrapper == null)
            {
                baseWrapper = (LcTlExternalLinksElement)InternalFactory(interfacedInit);
                // to be back compatible with all those really really old plugins...
                if (baseWrapper == null)
                    return null;
            }

            return (Autodesk.Pelvotor.Api.Interop.LcTlExternalLinksElement)baseWrapper;
        }
        unsafe internal global::LcTlExternalLinksElement* GetNativePtr()
        {
            return (global::LcTlExternalLinksElement*)NativeHandleImpl.GetHandle(this).ToPointer();
        }


    public unsafe int GetNumLinks( LcOpState state)
    {
        // Checks that the wrapper is still valid before its native pointer is used.
        NativeHandleImpl.RuntimeChecks(this, true);
        global::LcTlExternalLinksElement *pLc = GetNativePtr();
        
        if ((state!=null) && state.IsDisposed)
            throw new System.ArgumentException("Argument 'state' has been Disposed", "state");
        // A null state is passed to native code as a null pointer; a disposed state is rejected
        // first.
        global::LcOpState* pstate = (global::LcOpState*)0;
        if ((state!= null))
            pstate = (global::LcOpState*)NativeHandleImpl.GetHandle(state).ToPointer();
        return LcTlElementNative.LcTlExternalLinksElement_GetNumLinks(pLc, pstate);
    }

    }
}
