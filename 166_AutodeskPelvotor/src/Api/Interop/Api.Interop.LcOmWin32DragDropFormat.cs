/*
 * Wraps a native drag-and-drop format object in a NativeHandle and offers static GetName and
 * GetId, which need no instance. Wrappers are built by InternalFactory or InternalCreator, and
 * InternalCleanup releases the native object according to its ownership mode before zeroing the
 * stored handle.
 */
#define CODE_ANALYSIS
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.ComponentModel;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
  public class LcOmWin32DragDropFormat:NativeHandle
  {
    /// <summary>
    /// Releases the native object by ownership mode, and queue chooses between hsv and
    /// Module1.delete for owned objects.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override unsafe void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
    {
      // A queued cleanup of an eEXTERNAL handle throws before any release, leaving the handle set.
      if(queue &&
         NativeHandleOwnership.eEXTERNAL ==
             NativeHandleImpl.GetOwnership(this))
        throw new System.InvalidOperationException("Internal error: !Api::Interop::LcOmWin32DragDropFormat should be supressed for eEXTERNAL");

      // With a zero handle nothing is released, so calling cleanup twice is harmless.
      if (((IntPtr)NativeHandleImpl.GetHandle(this)) != IntPtr.Zero)
      {
        var ownership = NativeHandleImpl.GetOwnership(this);
        // Only these four modes release anything; other modes just get the handle cleared.
        if (ownership == NativeHandleOwnership.eMANAGED ||
            ownership == NativeHandleOwnership.eGUARD ||
            ownership == NativeHandleOwnership.eEXTERNAL_VALID_UNTIL_NEXT_QUERY ||
            ownership == NativeHandleOwnership.eWEAK_REFERENCE)
        {
            if (ownership == NativeHandleOwnership.eWEAK_REFERENCE)
            {
                if (queue)
                {
                    LcUWeakReferenceHandle* weakRef = (LcUWeakReferenceHandle*)NativeHandleImpl.GetWeakRef(this);
                    if (weakRef != null)
                    {
                        // The weak reference is removed from the wrapper before hii receives it,
                        // so it is handed over once.
                        NativeHandleImpl.SetWeakRef(this, 0);
                        NativeFunctions.hii(weakRef);
                    }
                }
                else
                {
                    // Without queue, NativeHandleImpl.CleanupAnyWeakRef handles the weak
                    // reference.
                    NativeHandleImpl.CleanupAnyWeakRef(this);
                } // end if (queue).
            } // end if (ownership == NativeHandleOwnership.eWEAK_REFERENCE).
            else
            {
                if (queue)
                {
                    // Queued release goes through hsv; the non-queued branch passes the same
                    // pointer to Module1.delete.
                    NativeFunctions.hsv((((global::LcOmWin32DragDropFormat*)((IntPtr)NativeHandleImpl.GetHandle(this)))));
                } // end if (queue).
                else
                {
                    Module1.delete((((global::LcOmWin32DragDropFormat*)((IntPtr)NativeHandleImpl.GetHandle(this)))));
                } // end if (queue) else.
            } // end if (ownership == NativeHandleOwnership.eWEAK_REFERENCE) else.
        }
      } // end if (this->GetHandle() != NULL).
      // Cleared for every mode, so GetNativePtr returns null afterwards.
      IntPtr  nullHandle = ((IntPtr)0);
      NativeHandleImpl.SetHandle(this, nullHandle);
    } // end LcOmWin32DragDropFormat::InternalCleanup.

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected LcOmWin32DragDropFormat(ref NativeHandleInit init)
      : base(ref init)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      // The value GetOwnership returns is discarded.
      LcOmWin32DragDropFormat res = new LcOmWin32DragDropFormat(ref reserved);
      NativeHandleImpl.GetOwnership(res);
      return res;
    }

    public override bool IsReadOnly
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        // Always reports the wrapper as writable.
        return false;
      }
    }

    /// <summary>
    /// A zero pointer returns null; otherwise the wrapper records the pointer, the ownership and
    /// the parent as Source.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static unsafe LcOmWin32DragDropFormat InternalCreator(IntPtr handleIn,
                                           NativeHandleOwnership ownership,
                                           NativeHandle parent)
    {
      LcOmWin32DragDropFormat res;
      global::LcOmWin32DragDropFormat* handle = (global::LcOmWin32DragDropFormat*)handleIn;
      if (handle == null) return null;
      NativeHandleInit init;
      init.NativePtr = handle;
      init.Ownership = ownership;
      init.Source = parent;
      res = new LcOmWin32DragDropFormat(ref init);
      NativeHandleImpl.GetOwnership(res);
      return res;
    }

    internal unsafe global::LcOmWin32DragDropFormat* GetNativePtr()
    {
      // Returns the stored handle as a typed pointer with no check.
      return (global::LcOmWin32DragDropFormat*)((IntPtr)NativeHandleImpl.GetHandle(this));
    }

    public static unsafe string GetName()
    {
      // The string(char*) constructor copies characters up to the first null into a new managed
      // string, so the result does not depend on the native buffer afterwards.
      return new string(NativeFunctions.hsy());
    }

    public static uint GetId()
    {
      // Passes on the value from hsx unchanged.
      return (NativeFunctions.hsx());
    }
  }
}
