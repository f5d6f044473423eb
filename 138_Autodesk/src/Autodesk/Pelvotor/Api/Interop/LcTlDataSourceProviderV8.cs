/*
 * Wraps native data-source provider entries. Static methods look entries up in a native list,
 * either by index or by provider kind, and instance methods read an entry's provider kind and its
 * identifying strings. Every lookup goes through InternalCreator, which turns a null native
 * pointer into a null result and otherwise builds a wrapper with ownership Unknown and no parent.
 * Strings are copied into new managed strings on each call. GetEntryCount and GetEntry together
 * allow the entries to be walked by index.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
    using System;
    using Autodesk.Pelvotor.Api;
    using Autodesk.Pelvotor.Internal.ApiImplementation;
    using System.ComponentModel;

    public class LcTlDataSourceProviderV8 : NativeHandle
    {
        [EditorBrowsable(EditorBrowsableState.Never), System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcTlDataSourceProviderV8(ref NativeHandleInit init) : base(ref init)
        {
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference"), EditorBrowsable(EditorBrowsableState.Never)]
        public new static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            LcTlDataSourceProviderV8 handle = new LcTlDataSourceProviderV8(ref reserved);
            NativeHandleImpl.GetOwnership(handle);
            return handle;
        }

        public override bool IsReadOnly =>
            false;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public new static LcTlDataSourceProviderV8 InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            unsafe
            {
                global::LcTlDataSourceProviderV8* localPtr = (global::LcTlDataSourceProviderV8*) handleIn.ToPointer();
                // A null native pointer yields null rather than a wrapper, so FindByProvider and
                // GetEntry return null when native code finds nothing.
                if (localPtr == null)
                {
                    return null;
                }
                // Ownership and parent come from the caller. Both static lookups in this class
                // pass Unknown and null.
                NativeHandleInit reserved = new NativeHandleInit((void*) localPtr, ownership, parent);
                return (LcTlDataSourceProviderV8) InternalFactory(ref reserved);
            }
        }

        internal unsafe global::LcTlDataSourceProviderV8* GetNativePtr()
        {
            void* pointer = (void*) NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            return (global::LcTlDataSourceProviderV8*) pointer;
        }

        public LcTlDataSourceProviderV8Provider GetProvider()
        {
            LcTlDataSourceProviderV8Provider provider;
            NativeHandleImpl.RuntimeChecks(this, true);
            unsafe
            {
                // The cast is a plain numeric conversion, so a native value with no matching
                // managed member still comes back as that number.
                provider = (LcTlDataSourceProviderV8Provider) NativeMethods.LcTlDataSourceProviderV8_GetProvider(this.GetNativePtr());
            }
            GC.KeepAlive(this);
            return provider;
        }

        public string GetV8Id()
        {
            string str;
            NativeHandleImpl.RuntimeChecks(this, true);
            unsafe
            {
                // Each call allocates a fresh managed string from the native characters.
                // GetProgId, GetId and GetName below work the same way, so a returned string does
                // not follow later native changes.
                str = new string(NativeMethods.LcTlDataSourceProviderV8_GetV8Id(this.GetNativePtr()));
            }
            GC.KeepAlive(this);
            return str;
        }

        public string GetProgId()
        {
            string str;
            NativeHandleImpl.RuntimeChecks(this, true);
            unsafe
            {
                str = new string(NativeMethods.LcTlDataSourceProviderV8_GetProgId(this.GetNativePtr()));
            }
            GC.KeepAlive(this);
            return str;
        }

        public string GetId()
        {
            string str;
            NativeHandleImpl.RuntimeChecks(this, true);
            unsafe
            {
                str = new string(NativeMethods.LcTlDataSourceProviderV8_GetId(this.GetNativePtr()));
            }
            GC.KeepAlive(this);
            return str;
        }

        public string GetName()
        {
            string str;
            NativeHandleImpl.RuntimeChecks(this, true);
            unsafe
            {
                str = new string(NativeMethods.LcTlDataSourceProviderV8_GetName(this.GetNativePtr()));
            }
            GC.KeepAlive(this);
            return str;
        }

        public static LcTlDataSourceProviderV8 FindByProvider(LcTlDataSourceProviderV8Provider provider)
        {
            unsafe
            {
                // The managed enum is cast back to the native nested Provider type with no
                // validation.
                global::LcTlDataSourceProviderV8* found = NativeMethods.LcTlDataSourceProviderV8_FindByProvider((global::LcTlDataSourceProviderV8.Provider) provider);
                GC.KeepAlive(provider);
                return InternalCreator((IntPtr) (void*) found, NativeHandleOwnership.Unknown, null);
            }
        }

        public static int GetEntryCount()
        {
            int entryCount;
            entryCount = NativeMethods.LcTlDataSourceProviderV8_GetEntryCount();
            return entryCount;
        }

        public static LcTlDataSourceProviderV8 GetEntry(int ndx)
        {
            unsafe
            {
                // ndx goes to native code without a managed range check. The result still passes
                // through InternalCreator, so a null entry pointer becomes null.
                global::LcTlDataSourceProviderV8* entry = NativeMethods.LcTlDataSourceProviderV8_GetEntry(ndx);
                GC.KeepAlive(ndx);
                return InternalCreator((IntPtr) (void*) entry, NativeHandleOwnership.Unknown, null);
            }
        }
    }
}
