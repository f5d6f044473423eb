/*
 * Wraps a native set of saved-item identifiers with calls to enter an item, remove an item
 * recursively, clear the set and swap contents with another set. Wrappers come from
 * InternalFactory or from InternalCreator, which returns null for a null native pointer and
 * otherwise records pointer, ownership mode and parent. InternalCleanup releases the native object
 * according to that ownership mode and whether cleanup is queued, then zeroes the stored handle.
 * Every mutating method runs RuntimeChecks with false before reading the native handle.
 */
using System;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using NativeHandleInit = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit;
using NativeHandleImpl = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl;
using NativeHandleOwnership = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership;

namespace Autodesk.Pelvotor.Api.Interop
{
    /// <summary>A container for a set of saved item NUID's.</summary>
    public class LcOpSavedItemGuidSet : NativeHandle
    {
        /// <summary>
        /// queue selects between two release paths. eWRAPPER and eREF_COUNTED use
        /// GuidSetWrapperRelease when queued and drop one reference otherwise; eWEAK_REFERENCE
        /// destroys or cleans up the weak reference. An eEXTERNAL wrapper reaches no native release
        /// when not queued.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override unsafe void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
        {
            // A queued cleanup of an eEXTERNAL wrapper is treated as an internal error and throws
            // before the handle is read or cleared.
            if (queue && Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL == Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this))
            {
                throw new System.InvalidOperationException("Internal error: !Api::Interop::LcOpSavedItemGuidSet should be supressed for eEXTERNAL");
            }
            void* handle = (void*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
            global::System.GC.KeepAlive(this);
            // A handle that is already zero skips all release work but still reaches the final
            // reset.
            if (null != handle)
            {
                Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this);
                // The two owning modes, where this wrapper releases the native set itself.
                if (Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eWRAPPER == ownership || Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eREF_COUNTED == ownership)
                {
                    if (queue)
                    {
                        global::LcOpSavedItemGuidSet* __nativeThis__ = (global::LcOpSavedItemGuidSet*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
                        global::System.GC.KeepAlive(this);
                        NativeMethods.GuidSetWrapperRelease(__nativeThis__);
                    }
                    else
                    {
                        global::LcOpSavedItemGuidSet* native__this__ = (global::LcOpSavedItemGuidSet*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
                        global::System.GC.KeepAlive(this);
                        if (native__this__ != null)
                        {
                            // Releases a single reference held through this wrapper.
                            NativeMethods.GuidSetUnref(native__this__, 1u);
                        }
                    }
                }
                else if (Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eWEAK_REFERENCE == ownership)
                {
                    if (queue)
                    {
                        // The stored weak reference is cleared before it is destroyed, so the
                        // wrapper never holds a pointer to a destroyed weak reference.
                        global::LcUWeakReferenceHandle* weak_ref = (global::LcUWeakReferenceHandle*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetWeakRef(this);
                        if (null != weak_ref)
                        {
                            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.SetWeakRef(this, (nint)0);
                            NativeMethods.DestroyWeakReference(weak_ref);
                        }
                    }
                    else
                    {
                        // Not queued: weak-reference cleanup is left to NativeHandleImpl.
                        Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.CleanupAnyWeakRef(this);
                    }
                }
            }
            // Zeroed for every ownership mode, so after cleanup the wrapper no longer points at
            // the native set even when nothing was released.
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.SetHandle(this, (nint)0);
            global::System.GC.KeepAlive(this);
        }
      /// <summary>Constructor for InternalFactory</summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
      protected LcOpSavedItemGuidSet(ref NativeHandleInit init) : base(ref init)
      {
      }
      /// <summary>Factory method for internal use.</summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
      public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
      {
         // Built from reserved; ownership is queried once after construction and not used.
         LcOpSavedItemGuidSet result = new LcOpSavedItemGuidSet(ref reserved);
         NativeHandleImpl.GetOwnership(result);
         return result;
      }
      /// <inheritdoc/>
      public override bool IsReadOnly
      {
         [return: MarshalAs(UnmanagedType.U1)]
         get
         {
            // The set always reports itself writable, whatever its ownership mode.
            return false;
         }
      }

      /// <summary>A private method for internal use.</summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      public static unsafe new LcOpSavedItemGuidSet InternalCreator(System.IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            // A zero handleIn yields null rather than a wrapper around a null pointer.
            global::LcOpSavedItemGuidSet* __nativeThis__ = ((global::LcOpSavedItemGuidSet*)(handleIn.ToPointer()));
            if (null == __nativeThis__)
            {
                return null;
            }
            global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init;
            init.NativePtr = __nativeThis__;
            init.Ownership = ownership;
            // parent is stored as the source of the new wrapper, alongside the given ownership
            // mode.
            init.Source = parent;
            LcOpSavedItemGuidSet result = new LcOpSavedItemGuidSet(ref init);
            global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(result);
            return result;
        }
      /// <summary>A private method for internal use.</summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      internal unsafe global::LcOpSavedItemGuidSet* GetNativePtr()
        {
            global::LcOpSavedItemGuidSet* GetNativePtr__RetVal = (global::LcOpSavedItemGuidSet*)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            return GetNativePtr__RetVal;
        }
      /// <summary>Returns true if specified item was successfully added.</summary>
      [return: MarshalAs(UnmanagedType.U1)]
      public unsafe bool Enter(SavedItem item, uint flags)
        {
            // Enter, RemoveRecursive, Clear and Swap all change the set, so each uses
            // RuntimeChecks with false.
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcOpSavedItemGuidSet* __nativeThis__ = (global::LcOpSavedItemGuidSet*)NativeHandleImpl.GetHandle(this);
            if (item is not null && item.IsDisposed)
            throw new global::System.ArgumentException("Argument 'item' has been Disposed", "item");
            // A null item is allowed and is passed as a null native pointer; only a disposed item
            // is rejected.
            global::LcOpSavedItem* native_item = null;
         if (null != item)
            native_item = (global::LcOpSavedItem*)NativeHandleImpl.GetHandle(item);
            // flags is passed through unchanged, and the boolean result is native code's answer.
            bool Enter__RetVal = NativeMethods.GuidSetEnter(__nativeThis__, native_item, flags);
            global::System.GC.KeepAlive(item);
            global::System.GC.KeepAlive(flags);
            global::System.GC.KeepAlive(this);
        return Enter__RetVal;
      }
      /// <summary>Removes item and its descendants from the guid set.</summary>
      public unsafe void RemoveRecursive(SavedItem item)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcOpSavedItemGuidSet* __nativeThis__ = (global::LcOpSavedItemGuidSet*)NativeHandleImpl.GetHandle(this);
            if (item is not null && item.IsDisposed)
            throw new global::System.ArgumentException("Argument 'item' has been Disposed", "item");
            // As in Enter, a null item is passed as a null pointer instead of being rejected.
            global::LcOpSavedItem* native_item = null;
         if (null != item)
            native_item = (global::LcOpSavedItem*)NativeHandleImpl.GetHandle(item);
            NativeMethods.GuidSetRemoveRecursive(__nativeThis__, native_item);
            global::System.GC.KeepAlive(item);
            global::System.GC.KeepAlive(this);
      }

      public unsafe void Clear()
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcOpSavedItemGuidSet* __nativeThis__ = (global::LcOpSavedItemGuidSet*)NativeHandleImpl.GetHandle(this);
            // Empties the native set after the checks pass.
            NativeMethods.GuidSetClear(__nativeThis__);
            global::System.GC.KeepAlive(this);
      }
      /// <param name="guid_set">An LcOpSavedItemGuidSet object to swap content with.</param>
      public unsafe void Swap(LcOpSavedItemGuidSet guid_set)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcOpSavedItemGuidSet* __nativeThis__ = (global::LcOpSavedItemGuidSet*)NativeHandleImpl.GetHandle(this);
            // Unlike Enter and RemoveRecursive, guid_set must be non-null and not disposed before
            // its handle is read.
            if (null == guid_set)
                throw new global::System.ArgumentNullException("guid_set", "Argument 'guid_set' is null");
            if (guid_set is not null && guid_set.IsDisposed)
                throw new global::System.ArgumentException("Argument 'guid_set' has been Disposed", "guid_set");
            global::LcOpSavedItemGuidSet* native_guid_set = (global::LcOpSavedItemGuidSet*)NativeHandleImpl.GetHandle(guid_set);
            // Both native set pointers are passed; the two KeepAlive calls below keep both
            // wrappers reachable until the swap has finished.
            NativeMethods.GuidSetSwap(__nativeThis__, native_guid_set);
            global::System.GC.KeepAlive(guid_set);
            global::System.GC.KeepAlive(this);
      }
    }
}
