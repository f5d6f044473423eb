using System;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
    /// <summary>
    /// Base of every managed wrapper over a native object: holds the native pointer, who owns it,
    /// an optional weak reference record, and the document and parent the wrapper belongs to.
    /// </summary>
    public abstract partial class NativeHandle : IDisposable
    {
        protected internal IntPtr m_handle;
        private NativeHandleOwnership m_ownership;
        private unsafe void* m_weakRef;

        protected unsafe NativeHandle(ref NativeHandleInit init)
        {
            m_handle = (IntPtr)init.NativePtr;
            m_ownership = init.Ownership;
            ParentObject = init.Source;
            NativeHandleImpl.InitDocumentObject(this, init.Source);
        }

        /// <summary>
        /// The same start for wrappers that hand their init over by value.
        /// </summary>
        protected NativeHandle(NativeHandleInit init) : this(ref init)
        {
        }

        /// <summary>
        /// A wrapper that makes its own native object starts empty (base(null)) and takes the object
        /// through InternalInit once it is constructed.
        /// </summary>
        protected NativeHandle(object unused)
        {
        }

        protected unsafe void InternalInit(void* nativePtr, NativeHandleOwnership ownership, NativeHandle parent)
        {
            m_handle = (IntPtr)nativePtr;
            m_ownership = ownership;
            ParentObject = parent;
            NativeHandleImpl.InitDocumentObject(this, parent);
        }

        /// <summary>
        /// The same start, for wrappers that hold their new native object as an IntPtr.
        /// </summary>
        protected unsafe void InternalInit(IntPtr nativePtr, NativeHandleOwnership ownership, NativeHandle parent)
        {
            InternalInit((void*)nativePtr, ownership, parent);
        }

        internal IntPtr Handle
        {
            get { return m_handle; }
            set { m_handle = value; }
        }

        internal NativeHandleOwnership Ownership
        {
            get { return m_ownership; }
        }

        protected internal IntPtr GetHandle()
        {
            return m_handle;
        }

        internal unsafe void* WeakRef
        {
            get { return m_weakRef; }
            set { m_weakRef = value; }
        }

        internal Document DocumentObject { get; set; }

        internal NativeHandle ParentObject { get; set; }

        public abstract bool IsReadOnly
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get;
        }

        /// <summary>
        /// True while the wrapper still holds a native object.
        /// </summary>
        public bool IsDisposed
        {
            get { return m_handle == IntPtr.Zero; }
        }

        /// <summary>
        /// Releases the wrapper's hold on the native object. A wrapper with no cleanup of its own
        /// only drops its pointer and weak reference: the native object stays with its owner.
        /// </summary>
        protected virtual void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
        {
            CleanupAnyWeakRef();
            m_handle = IntPtr.Zero;
        }

        public void Dispose()
        {
            InternalCleanup(false);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// What a wrapper's constructor calls when it fails after taking its native object.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            InternalCleanup(false);
        }

        internal unsafe bool CleanupAnyWeakRef()
        {
            if (m_weakRef == null)
            {
                return false;
            }
            m_weakRef = null;
            return true;
        }

        /// <summary>
        /// A wrapper may change its native object only when it owns it; one that looks at an object
        /// owned elsewhere is read-only. Wrappers whose objects follow other rules override this.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        protected virtual bool InternalIsReadOnlyByOwnership()
        {
            return m_ownership != NativeHandleOwnership.eWRAPPER && m_ownership != NativeHandleOwnership.eMANAGED;
        }

        /// <summary>
        /// Adds a reference to a reference-counted native object; wrappers of such objects override
        /// this, others hold no count.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        protected virtual bool InternalRC()
        {
            return false;
        }

        /// <summary>
        /// A weak reference to the native object, for wrappers whose objects can be weakly
        /// referenced; others have none.
        /// </summary>
        protected virtual unsafe void* InternalWR()
        {
            return null;
        }

        /// <summary>
        /// The read checks, in the form the wrappers that take no flag call.
        /// </summary>
        internal void RuntimeChecks()
        {
            RuntimeChecks(true);
        }

        internal void RuntimeChecks(bool qconst)
        {
            if (m_handle == IntPtr.Zero)
            {
                throw new ObjectDisposedException(GetType().FullName);
            }
            if (!qconst && IsReadOnly)
            {
                throw new InvalidOperationException("Object is Read-Only");
            }
        }

        internal static void CheckOwnership(NativeHandle obj)
        {
            if (obj != null && obj.m_ownership != NativeHandleOwnership.eWRAPPER && obj.m_ownership != NativeHandleOwnership.eREF_COUNTED)
            {
                throw new InvalidOperationException("Object is not owned by its wrapper");
            }
        }

        internal static void ReleaseOwnership(NativeHandle obj)
        {
            if (obj != null)
            {
                CheckOwnership(obj);
                obj.m_ownership = NativeHandleOwnership.eEXTERNAL;
            }
        }

        internal static bool CanSafeTransferOwnershipFrom(NativeHandle from)
        {
            return from != null && from.m_handle != IntPtr.Zero && from.m_ownership == NativeHandleOwnership.eWRAPPER;
        }

        internal static bool CanSafeTransferOwnershipTo(NativeHandle to)
        {
            return to != null && to.m_ownership != NativeHandleOwnership.eWEAK_REFERENCE;
        }

        internal static bool SafeTransferOwnership(NativeHandle to, NativeHandle from)
        {
            if (!CanSafeTransferOwnershipFrom(from) || !CanSafeTransferOwnershipTo(to))
            {
                return false;
            }
            // The native object is now owned by the native side of 'to' (the collection or group
            // it is put in): its wrapper keeps the handle, stays writable and no longer frees it.
            from.m_ownership = NativeHandleOwnership.eMANAGED;
            from.ParentObject = to;
            return true;
        }
    }
}
