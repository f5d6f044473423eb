using System;
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Pelvotor.Api
{
    /// <summary>
    /// A named user value.
    /// </summary>
    public partial class NamedConstant : NativeHandle
    {
        #region Source

        public override string ToString()
        {
            // A disposed wrapper has no native handle, so it returns fixed text instead of calling
            // native code. Otherwise the result has the form Name(DisplayName).
            if (IsDisposed)
                return "Disposed";
            string postfix = ")";
            string displayName = GetUserNameW();
            string prefix = "(";
            // Both native reads finish before the wrapper is released by the KeepAlive below.
            string ret = GetName() + prefix + displayName + postfix;
            GC.KeepAlive(this);
            return ret;
        }
        public override int GetHashCode()
        {
            // Every disposed instance hashes to 0. This stays consistent with Equals, which never
            // reports a disposed instance equal to anything.
            if (IsDisposed)
                return 0;
            return CalcHashCode();
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected override unsafe void InternalCleanup([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool queue)
        {
            // Finalizer-queue cleanup must never touch eEXTERNAL names, because their owner
            // releases them.
            if (queue && (Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL == Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this)))
            {
                throw new InvalidOperationException("Internal error: !Api::NamedConstant should be supressed for eEXTERNAL");
            }

            // It is much more efficient to do the null-test against the native handle rather than the reference returned by GetNativePtr.
            global::LcUName* local_this = (global::LcUName*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer();
            GC.KeepAlive(this);
            if (local_this != null)
            {
                Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership local_ownership = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this);
                if (local_ownership == Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eWRAPPER || local_ownership == Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eREF_COUNTED)
                {
                    // The finalizer thread releases one reference and lets native deferred
                    // destruction run without waiting.
                    if (queue)
                    {
                        // we are in the garbage collection thread so it is safe to destruct the object that we just abandoned.
                        // The dtor will call AutoVariableBase::Finalize which will call AutoVariableBase::DoFinWork
                        // which will kick off the deferred destruction process and return immediately without waiting for completion.
                        global::LcUName* local_thisCopy = (global::LcUName*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer();
                        GC.KeepAlive(this);
                        ApiImpl.ApiDecRef(local_thisCopy);
                    }
                    else
                    {
                        // we are in the main thread , so do not call the dtor for the object because as soon as we return
                        // the automatic variable destructor will call AutoVariableBase::Finalize which will call AutoVariableBase::DoFinWork
                        // which will block until the destructor queue is processed.  Just Free the instance memory. 
                        // Do not initiate the deferred destruction process because it might destruct the handle we are trying to free.
                        // This is the only one we are going to free because after this we will zero the member variable in the wrapper that contains the pointer.

                        global::LcUName* local_thisCopy = (global::LcUName*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer();
                        GC.KeepAlive(this);
                        // The calling thread frees the memory directly, so it does not block on or
                        // trigger the deferred destructor queue.
                        SetToNullAndDelete(local_thisCopy);
                    }
                }
                else if (local_ownership == Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eWEAK_REFERENCE)
                {
                    if (queue)
                    {
                        global::LcUWeakReferenceHandle* local_ptr = (global::LcUWeakReferenceHandle*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetWeakRef(this);
                        if (local_ptr != null)
                        {
                            // The weak ref is cleared before removal so the wrapper holds no stale
                            // entry.
                            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.SetWeakRef(this, 0);
                            global::WeakRefManager.RemoveWeakRef(local_ptr);
                        }
                    }
                    else
                    {
                        Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.CleanupAnyWeakRef(this);
                    }
                }
            }

            // The handle is zeroed on every path, so IsDisposed-style checks and later calls see
            // null.
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.SetHandle(this, (System.IntPtr)0);
            GC.KeepAlive(this); // do not let this go until after the native obj is deleted or this might be collected and the native memory freed out from under the native "this".
            return;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        protected override unsafe bool InternalRC()
        { unsafe { unchecked { LcUName* pthis = this.GetNativePtr(); pthis->m_RefCount++; GC.KeepAlive(this); } } return true; }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected NamedConstant(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init) : base(ref init)
        { }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static NativeHandle InternalFactory(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
        {
            NamedConstant ptr = new NamedConstant(ref reserved);
            // The result is discarded. The call validates ownership and may throw before the
            // wrapper is returned.
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(ptr); // undocumented side effect: checks that ownership is REF_COUNTED or LAST_CHANCE, may throw ArgumentException
            return ptr;
        }

        public override bool IsReadOnly
        {
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                // Named values cannot be changed through this wrapper.
                return true;
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static unsafe NamedConstant InternalCreator(System.IntPtr handleIn, Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership, NativeHandle parent)
        {
            unsafe
            {
                LcUName* pHandle = (LcUName*)handleIn.ToPointer();
                // A null native handle gives a null wrapper.
                if (pHandle == null)
                    return null;
                Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved;
                reserved.NativePtr = pHandle;
                reserved.Ownership = ownership;
                reserved.Source = parent;
                NamedConstant ptr = new NamedConstant(ref reserved);
                Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(ptr); // undocumented side effect: checks that ownership is REF_COUNTED or LAST_CHANCE, may throw ArgumentException
                return ptr;
            }
        }

        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public override unsafe bool Equals(object obj)
        {
            // Null, a non-NamedConstant, and either side disposed all return false, so a disposed
            // name equals nothing, not even itself.
            if (null == obj)
            {
                return false;
            }

            NamedConstant nc = obj as NamedConstant;
            if ((object)nc == null)
            {
                return false;
            }

            if (IsDisposed)
            {
                return false;
            }
            if (nc.IsDisposed)
            {
                GC.KeepAlive(this);
                return false;
            }

            // The same wrapper object is equal to itself without any native call.
            if (Object.ReferenceEquals(this, nc))
            {
                // if they are the same item then yes they are the same
                return true;
            }

            LcUName* ptr = (LcUName*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(nc).ToPointer();
            // Two wrappers around one native pointer are equal without a native call.
            if (this.GetNativePtr() == ptr)
            {
                // if the handle swapped over so they are the same they are the same
                return true;
            }

            // otherwise fall through and see if they are the same.
            bool ret = NativeFunctions.LcUName_ApiWrapperHandle_Equals(this.GetNativePtr(), ptr);
            GC.KeepAlive(this);
            return ret;
        }

        internal unsafe LcUName* GetNativePtr()
        {
            IntPtr local_ptr = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            return (LcUName*)local_ptr.ToPointer();
        }

        public string DisplayName { get { return GetUserNameW(); } }
        public string Name { get { return GetName(); } }
        /// <summary>
        /// ExtractBaseName fills the out value, and the property returns whatever it produced.
        /// </summary>
        public string BaseName { get { string unamebase = null; ExtractBaseName(out unamebase); return unamebase; } }
        private unsafe int GetInt() { Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true); System.Int32 local_ret; local_ret = NativeFunctions.LcUName_ApiWrapper_GetInt(GetNativePtr()); GC.KeepAlive(this); return local_ret; }
        /// <summary>
        /// Returns an int value.
        /// </summary>
        public int Value { get { return GetInt(); } }
        /// <summary>
        /// Equality test.  Uses user name for comparison.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public unsafe bool UserEquals(Autodesk.Pelvotor.Api.NamedConstant other)
        {
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
            System.Boolean local_ret;
            LcUName* local_pother;
            // The cast makes this a reference null test against the base type, avoiding any
            // overloaded equality.
            if ((NativeHandle)null == (NativeHandle)other)
            {
                throw new System.ArgumentNullException("other", "Argument 'other' is null");
            }
            // A disposed argument has no native handle to compare, so it is rejected before its
            // pointer is read.
            if ((object)other != null && other.IsDisposed)
            {
                
                throw new System.ArgumentException("Argument 'other' has been Disposed", "other");
            }
            local_pother = (LcUName*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(other).ToPointer();
            local_ret = NativeFunctions.LcUName_ApiWrapper_UserEquals(GetNativePtr(), local_pother);
            // Both wrappers stay alive until the native comparison has returned, since both raw
            // pointers are in use.
            GC.KeepAlive(other);
            GC.KeepAlive(this);
            return local_ret;
        }

        /// <summary>
        /// Runs RuntimeChecks first, so GetHashCode relies on its own IsDisposed test to avoid this
        /// path for disposed names.
        /// </summary>
        internal unsafe int CalcHashCode() { Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true); System.Int32 local_ret; local_ret = NativeFunctions.LcUName_ApiWrapperHandle_CalcHashCode(GetNativePtr()); GC.KeepAlive(this); return local_ret; }

        internal static unsafe string StandardInternalName(Interop.LcUNameStandardNameEnum name)
        {
            sbyte* utf8Name = NativeFunctions.LcUName_ApiWrapperHandle_StandardInternalName((global::LcUName.StandardNameEnum)name);
            GC.KeepAlive(name);
            // The native name comes back as UTF-8 bytes and is decoded into a managed string.
            return Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.MarshalFromUtf8(utf8Name);
        }
        #endregion



    }; // class NamedConstant
}; // namespace Autodesk.Pelvotor.Api
