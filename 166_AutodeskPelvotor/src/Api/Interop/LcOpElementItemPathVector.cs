/*
 * Declares managed wrappers for a native element item path vector and for an option set. The
 * vector wrapper follows the shared lifetime pattern. InternalCreator wraps a non-null pointer
 * together with its ownership kind and parent, and InternalCleanup deletes the object, queues its
 * deletion, or drops a weak reference before zeroing the handle. LcOpOptionSet exposes indexed
 * find selections and element item paths. Its Get and Edit calls return wrappers over native
 * objects marked eEXTERNAL with the option set as their source, and its Set calls pass an existing
 * wrapper's native pointer in.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
  public partial class LcOpElementItemPathVector : NativeHandle
  {
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected LcOpElementItemPathVector(ref NativeHandleInit init) : base(ref init)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      var handle = new LcOpElementItemPathVector(ref reserved);
      NativeHandleImpl.GetOwnership(handle);
      return handle;
    }

    public override bool IsReadOnly
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return false;
      }
    }
  }

  unsafe public partial class LcOpElementItemPathVector
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override void InternalCleanup(bool queue)
    {
      // Queued cleanup of an eEXTERNAL handle is an error. A direct cleanup of one only zeroes the
      // handle.
      if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
      {
        throw new InvalidOperationException("Internal error: !Api::Interop::LcOpElementItemPathVector should be supressed for eEXTERNAL");
      }

      var current = (void*) NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      if (current != null)
      {
        var ownership = NativeHandleImpl.GetOwnership(this);
        if (ownership == NativeHandleOwnership.eWRAPPER || ownership == NativeHandleOwnership.eREF_COUNTED)
        {
          var owned = GetNativePtr();
          if (queue)
          {
            // The queued path passes the pointer to the native queue as it is, without a null
            // check.
            __Internal.QueueDeleteElementItemPathVector(owned);
          }
          else if (owned != null)
          {
            // The immediate delete runs only for a non-null pointer.
            __Internal.DeleteElementItemPathVector(owned, 1u);
          }
        }
        else if (ownership == NativeHandleOwnership.eWEAK_REFERENCE)
        {
          if (queue)
          {
            var weakRef = (LcUWeakReferenceHandle*) NativeHandleImpl.GetWeakRef(this);
            if (weakRef != null)
            {
              NativeHandleImpl.SetWeakRef(this, 0L);
              // The weak reference is released only after the stored slot has been zeroed, so it
              // is not released a second time.
              __Internal.ReleaseWeakReference(weakRef);
            }
          }
          else
          {
            NativeHandleImpl.CleanupAnyWeakRef(this);
          }
        }
      }

      // Because the handle is zeroed on every non-throwing path, a second cleanup sees null and
      // returns without releasing anything.
      NativeHandleImpl.SetHandle(this, IntPtr.Zero);
      GC.KeepAlive(this);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public new static LcOpElementItemPathVector InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
      var handle = handleIn;
      // The handle is read as a NativeElementItemPathVector pointer; zero gives null instead of a
      // wrapper.
      var nativePtr = (NativeElementItemPathVector*) handle.ToPointer();
      if (nativePtr == null)
      {
        return null;
      }

      var init = new NativeHandleInit
      {
        NativePtr = nativePtr, 
        Ownership = ownership, 
        Source = parent
      };
      var result = new LcOpElementItemPathVector(ref init);
      NativeHandleImpl.GetOwnership(result);
      return result;
    }

    internal NativeElementItemPathVector* GetNativePtr()
    {
      var pointer = (void*) NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      return (NativeElementItemPathVector*) pointer;
    }
  }
  
  public partial class LcOpOptionSet : LcUExOptionSet
  {
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected LcOpOptionSet(ref NativeHandleInit init) : base(ref init)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      var handle = new LcOpOptionSet(ref reserved);
      NativeHandleImpl.GetOwnership(handle);
      return handle;
    }

    public override bool IsReadOnly
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return false;
      }
    }
  }

  unsafe public partial class LcOpOptionSet
  {
    internal global::LcOpOptionSet* GetNativePtr()
    {
      // Yields null when no native object is stored; KeepAlive holds the wrapper until the read is
      // done.
      var pointer = (void*) NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      return (global::LcOpOptionSet*) pointer;
    }
  }
  
  unsafe public partial class LcOpOptionSet
  {
    public static void Initialise()
    {
      // These static calls keep no managed state. Initialisation and termination are forwarded
      // directly to native code, and IsInitialised asks the native side on each call.
      __Internal.OptionSetInitialise();
    }

    public static void Terminate()
    {
      __Internal.OptionSetTerminate();
    }

    public static bool IsInitialised()
    {
      var ret = __Internal.OptionSetIsInitialised();
      var __ret = ret;
      return __ret;
    }

    public Selection GetFindSelection(int index)
    {
      // The wrapper checks run before the native pointer is taken.
      NativeHandleImpl.RuntimeChecks(this, false);
      var thisPtr = NativeHandleImpl.GetHandle(this).ToPointer();
      GC.KeepAlive(this);
      // The index is passed to native code without any managed range check.
      var ret = __Internal.OptionSetGetFindSelection((global::LcOpOptionSet*) thisPtr, index);
      var __ret = ret;
      GC.KeepAlive(index);
      // The result is wrapped as eEXTERNAL with this option set as its Source. Under the cleanup
      // pattern in this document, an eEXTERNAL handle is never deleted, only zeroed. A zero result
      // gives null if Selection.InternalCreator follows the same pattern.
      var wrapper = Selection.InternalCreator((IntPtr) __ret, NativeHandleOwnership.eEXTERNAL, this);
      return wrapper;
    }

    public Selection EditFindSelection(int index)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      var thisPtr = NativeHandleImpl.GetHandle(this).ToPointer();
      GC.KeepAlive(this);
      var ret = __Internal.OptionSetEditFindSelection((global::LcOpOptionSet*) thisPtr, index);
      var __ret = ret;
      GC.KeepAlive(index);
      // Wrapped the same way as GetFindSelection, but obtained through the native edit call.
      var wrapper = Selection.InternalCreator((IntPtr) __ret, NativeHandleOwnership.eEXTERNAL, this);
      return wrapper;
    }

    public void SetFindSelection(int index, Selection selection)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      var thisPtr = NativeHandleImpl.GetHandle(this).ToPointer();
      GC.KeepAlive(this);
      // A null selection throws ArgumentNullException, and a disposed one throws
      // ArgumentException, before any native call is made.
      if (((NativeHandle) null) == ((NativeHandle) selection))
      {
        throw new ArgumentNullException("selection", "Argument 'selection' is null");
      }

      if (selection != null && selection.IsDisposed == true)
      {
        throw new ArgumentException("Argument 'selection' has been Disposed", "selection");
      }

      var __ownedThisObject = selection;
      var ownedThisObjectPtr = NativeHandleImpl.GetHandle(__ownedThisObject).ToPointer();
      // Only the selection's native pointer is passed; the managed selection object itself is not
      // handed over.
      __Internal.OptionSetSetFindSelection((global::LcOpOptionSet*) thisPtr, index, (LcOpFindSelection*) ownedThisObjectPtr);
      GC.KeepAlive(index);
      // Keeps both the selection and this set reachable until the native call returns, so neither
      // finalizer can free a pointer in mid-call.
      GC.KeepAlive(__ownedThisObject);
      GC.KeepAlive(this);
    }

    public static string FindSelectionClass()
    {
      var ret = __Internal.OptionSetFindSelectionClass();
      // Converts the native UTF-8 class name into a managed string.
      var __ret = NativeHandleImpl.MarshalFromUtf8(ret);
      return __ret;
    }

    public SavedItemReference GetElementItemPath(int index)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      var thisPtr = NativeHandleImpl.GetHandle(this).ToPointer();
      GC.KeepAlive(this);
      var ret = __Internal.OptionSetGetElementItemPath((global::LcOpOptionSet*) thisPtr, index);
      var __ret = ret;
      GC.KeepAlive(index);
      // The returned item path is wrapped as eEXTERNAL, with this set as its parent.
      var wrapper = SavedItemReference.InternalCreator((IntPtr) __ret, NativeHandleOwnership.eEXTERNAL, this);
      return wrapper;
    }

    public SavedItemReference EditElementItemPath(int index)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      var thisPtr = NativeHandleImpl.GetHandle(this).ToPointer();
      GC.KeepAlive(this);
      var ret = __Internal.OptionSetEditElementItemPath((global::LcOpOptionSet*) thisPtr, index);
      var __ret = ret;
      GC.KeepAlive(index);
      var wrapper = SavedItemReference.InternalCreator((IntPtr) __ret, NativeHandleOwnership.eEXTERNAL, this);
      return wrapper;
    }

    public void SetElementItemPath(int index, SavedItemReference path)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      var thisPtr = NativeHandleImpl.GetHandle(this).ToPointer();
      GC.KeepAlive(this);
      // A null path throws ArgumentNullException and a disposed path throws ArgumentException;
      // index is not checked.
      if (((NativeHandle) null) == ((NativeHandle) path))
      {
        throw new ArgumentNullException("path", "Argument 'path' is null");
      }

      if (path != null && path.IsDisposed == true)
      {
        throw new ArgumentException("Argument 'path' has been Disposed", "path");
      }

      var __ownedThisObject = path;
      var ownedThisObjectPtr = NativeHandleImpl.GetHandle(__ownedThisObject).ToPointer();
      // The path's native pointer is passed as an LcOpElementItemPath, and the KeepAlive calls
      // that follow cover the duration of the call.
      __Internal.OptionSetSetElementItemPath((global::LcOpOptionSet*) thisPtr, index, (LcOpElementItemPath*) ownedThisObjectPtr);
      GC.KeepAlive(index);
      GC.KeepAlive(__ownedThisObject);
      GC.KeepAlive(this);
    }

    public static string ElementItemPathClass()
    {
      var ret = __Internal.OptionSetElementItemPathClass();
      // The UTF-8 result is converted into a managed string.
      var __ret = NativeHandleImpl.MarshalFromUtf8(ret);
      return __ret;
    }
  }
}
