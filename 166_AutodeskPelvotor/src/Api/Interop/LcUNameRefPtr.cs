using static NativeFunctions;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;

#pragma warning disable 1591
namespace Autodesk.Pelvotor.Api.Interop
{
    /// <summary>
    /// Managed wrapper over a native hw pointer; what cleanup does depends on the
    /// NativeHandleOwnership recorded for the handle.
    /// </summary>
    public class LcUNameRefPtr : NativeHandle
    {
        /// <summary>
        /// \internal
        /// Allows a custom cleanup of allocated content associated with Handle.
        /// Implementors are expected to override this method to customize the
        /// cleanup of custom handles.
        /// </summary>
        /// <param name="queue">when true cleanup independent objects, otherwise
        /// object is part of another complex wrapped type.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
        {
            // An eEXTERNAL handle has no native object to free, so queued cleanup reaching here is
            // treated as an internal error rather than silently ignored.
            if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
            {
                throw new InvalidOperationException("Internal error: !Api::Interop::LcUNameRefPtr should be supressed for eEXTERNAL");
            }
            IntPtr nativePtr = NativeHandleImpl.GetHandle(this);
            // Keeps this object reachable until the handle has been read, so the finalizer cannot
            // run while the native pointer is in use.
            GC.KeepAlive(this);
            unsafe
            {
                if(nativePtr.ToPointer() != null)
                {
                        switch(NativeHandleImpl.GetOwnership(this))
                        {
                            case NativeHandleOwnership.eWRAPPER:
                            case NativeHandleOwnership.eREF_COUNTED:
                                // Queued cleanup destroys the native object outright, while
                                // cleanup as part of another wrapper only releases this reference
                                // with a flush.
                                if(queue)
                                {
                                    var nativeHandle = NativeHandleImpl.GetHandle(this);
                                    GC.KeepAlive(this);
                                    LcUDestroy((hw*) nativeHandle.ToPointer());
                                }
                                else
                                {
                                    var native = (hw*) NativeHandleImpl.GetHandle(this).ToPointer();
                                    GC.KeepAlive(this);
                                    
                                    // The handle is read again after the outer check, so it is
                                    // tested for null again before Release is called.
                                    if(native != null)
                                    {
                                        native->Release(EReleaseFlags.eFLUSH);
                                    }
                                }

                                break;

                            case NativeHandleOwnership.eWEAK_REFERENCE:
                                if(queue)
                                {
                                    // The weak-reference slot is cleared before the handle is
                                    // destroyed, so a later cleanup finds zero and does not
                                    // destroy it twice.
                                    var weakRef = (LcUWeakReferenceHandle*)NativeHandleImpl.GetWeakRef(this);
                                    if(weakRef != null)
                                    {
                                        NativeHandleImpl.SetWeakRef(this, 0);
                                        LcUDestroyWeakReferenceHandle(weakRef);
                                    }
                                }
                                else
                                {
                                    // Non-queued weak references are left to the shared helper
                                    // instead of being destroyed here.
                                    NativeHandleImpl.CleanupAnyWeakRef(this);
                                }
                                break;
                        }
                    }
            }

            // The handle is always zeroed afterwards, so repeated cleanup finds a null pointer and
            // does nothing; eEXTERNAL with queue false also ends up here.
            NativeHandleImpl.SetHandle(this, (IntPtr) 0);
            GC.KeepAlive(this);
        }

#pragma warning restore 1591

        /// <summary>
        /// \internal
        /// Constructor, habitually used for wrapping a complex type as part of another
        /// wrapper - used in the derivation layer of the API to wrap handles of the
        /// native types. In particular used in InternalCreator() APIs.
        /// The native pointer can optionally "own" the native resource, meaning it
        /// will free memory when the checker is finalised, "ownership"==false means
        /// the native resource will not be freed and will be left to garbage collector.
        /// </summary>
        /// <param name="init">Native type pointer and optional ownership flag.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcUNameRefPtr(ref NativeHandleInit init)
            : base(ref init)
        {
        }

        /// <summary>
        /// \internal
        /// Constructor, habitually used for wrapping a complex type as part of another
        /// wrapper - used in the derivation layer of the API to wrap handles of the
        /// native types. In particular used in InternalCreator() APIs.
        /// The native pointer can optionally "own" the native resource, meaning it
        /// will free memory when the checker is finalised, "ownership"==false means
        /// the native resource will not be freed and will be left to garbage collector.
        /// </summary>
        /// <param name="reserved">One-of structure passed to base class. Not used.</param>
        /// <returns>An instance of a wrapper for a configured native handle.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            var managedObject = new LcUNameRefPtr(ref reserved); // not derived
            // The result of this call is discarded; only the side effects of reading the ownership
            // remain.
            NativeHandleImpl.GetOwnership(managedObject);
            return managedObject;
        }

        /// <summary>
        /// \internal
        /// Implementor should return true if the native handle has ReadOnly access.
        /// This will be used to guard against writable methods on a read only
        /// handle.
        /// </summary>
        public override bool IsReadOnly
        {
            // Always writable, so writable methods are never blocked on this type.
            [return: MarshalAs(UnmanagedType.U1)]
            get { return false; }
        }

        /// <summary>
        /// \internal
        /// Constructor, habitually used for wrapping a complex type as part of another
        /// wrapper - used in the derivation layer of the API to wrap handles of the
        /// native types. In particular used in InternalCreator() APIs.
        /// The native pointer can optionally "own" the native resource, meaning it
        /// will free memory when the checker is finalised, "ownership"==false means
        /// the native resource will not be freed and will be left to garbage collector.
        /// </summary>
        /// <param name="handleIn">Native handle to wrap if not null.</param>
        /// <param name="ownership">Controls whether managed object owns the native handle.</param>
        /// <param name="parent">A weak reference to the parent for native handles with long-lived
        /// lifetimes that need to reference a transient parent</param>
        /// <returns>A wrapper handle for an optional native handle.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static unsafe LcUNameRefPtr InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            // A null native handle yields a null wrapper rather than an empty one, so callers must
            // check for null.
            var nativePtr = (hw*) (handleIn.ToPointer());
            if(nativePtr == null)
            {
                return null;
            }
            NativeHandleInit init;
            init.NativePtr = nativePtr;
            init.Ownership = ownership;
            init.Source = parent;
            // Always builds the base type; no derived wrapper type is chosen here.
            var managedObject = new LcUNameRefPtr(ref init); // not derived
            NativeHandleImpl.GetOwnership(managedObject);
            return managedObject;
        }

        /// <summary>
        /// \internal
        /// Provides quick access and casting to the raw type of this managed object.
        /// </summary>
        internal unsafe hw* GetNativePtr()
        {
            IntPtr localNative = NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            return (hw*) (localNative.ToPointer());
        }
        
        public unsafe NamedConstant GetPtr()
        {
            // The checks run before the handle is dereferenced below.
            NativeHandleImpl.RuntimeChecks(this, false);
            var nativePtr = NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);  
            // The handle points at a slot holding the constant's native pointer; this reads that
            // 8-byte value and wraps it, so the result depends on the slot still being readable.
            var nativeCopy = new IntPtr(*(long*) nativePtr.ToPointer());
            // eEXTERNAL means the returned NamedConstant never frees the pointer it wraps, and
            // passing this as parent links it to this wrapper as its source.
            return NamedConstant.InternalCreator(nativeCopy, NativeHandleOwnership.eEXTERNAL, this);
        }



    }
}
