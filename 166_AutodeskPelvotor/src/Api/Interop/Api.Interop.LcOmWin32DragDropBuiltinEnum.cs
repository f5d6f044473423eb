/*
 * Wraps a native drag-and-drop enum object in a NativeHandle, with ownership-driven cleanup and a
 * static FormatString accessor. Wrappers are built by InternalFactory or InternalCreator and hold
 * the native pointer until InternalCleanup releases it by mode and zeroes it. The class is
 * partial, and FormatString delegates to GetFormatString.
 */
#define CODE_ANALYSIS
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.ComponentModel;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
  public partial class LcOmWin32DragDropBuiltinEnum:NativeHandle
  {
    /// <summary>
    /// Releases the native object by ownership mode, and queue chooses between hsu and
    /// Module1.delete for owned objects.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override unsafe void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
    {
      // A queued cleanup of an eEXTERNAL handle throws before any release, so the handle stays
      // set.
      if(queue &&
         NativeHandleOwnership.eEXTERNAL ==
             NativeHandleImpl.GetOwnership(this))
        throw new System.InvalidOperationException("Internal error: !Api::Interop::LcOmWin32DragDropBuiltinEnum should be supressed for eEXTERNAL");

      // A zero handle skips release, which makes a repeated cleanup do nothing but clear the
      // handle again.
      if (((IntPtr)NativeHandleImpl.GetHandle(this)) != IntPtr.Zero)
      {
        var ownership = NativeHandleImpl.GetOwnership(this);
        // Modes outside these four release nothing here and only have the handle cleared below.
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
                        // The weak reference is cleared on the wrapper before it goes to hii, so
                        // it cannot be passed twice.
                        NativeHandleImpl.SetWeakRef(this, 0);
                        NativeFunctions.hii(weakRef);
                    }
                }
                else
                {
                    // Without queue, the weak reference is left to
                    // NativeHandleImpl.CleanupAnyWeakRef.
                    NativeHandleImpl.CleanupAnyWeakRef(this);
                } // end if (queue).
            } // end if (ownership == NativeHandleOwnership.eWEAK_REFERENCE).
            else
            {
                if (queue)
                {
                    // Queued release hands the pointer to hsu; the non-queued branch passes it to
                    // Module1.delete, with no extra null test because the handle was already found
                    // non-zero.
                    NativeFunctions.hsu((((global::LcOmWin32DragDropBuiltinEnum*)((IntPtr)NativeHandleImpl.GetHandle(this)))));
                } // end if (queue).
                else
                {
                    Module1.delete((((global::LcOmWin32DragDropBuiltinEnum*)((IntPtr)NativeHandleImpl.GetHandle(this)))));
                } // end if (queue) else.
            } // end if (ownership == NativeHandleOwnership.eWEAK_REFERENCE) else.
        }
      } // end if (this->GetHandle() != NULL).
      // Cleared for every mode, so GetNativePtr returns null after cleanup.
      IntPtr  nullHandle = ((IntPtr)0);
      NativeHandleImpl.SetHandle(this, nullHandle);
    } // end LcOmWin32DragDropBuiltinEnum::InternalCleanup.

    [EditorBrowsable(EditorBrowsableState.Never)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcOmWin32DragDropBuiltinEnum(ref NativeHandleInit init)
      : base(ref init)
    {
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      // The result of GetOwnership is discarded, and the wrapper is returned unchanged.
      LcOmWin32DragDropBuiltinEnum res = new LcOmWin32DragDropBuiltinEnum(ref reserved);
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
    /// A zero pointer yields null rather than a wrapper; otherwise the pointer, ownership and
    /// parent go into NativeHandleInit for the constructor.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static unsafe LcOmWin32DragDropBuiltinEnum InternalCreator(IntPtr handleIn,
                                           NativeHandleOwnership ownership,
                                           NativeHandle parent)
    {
      LcOmWin32DragDropBuiltinEnum res;
      global::LcOmWin32DragDropBuiltinEnum* handle = (global::LcOmWin32DragDropBuiltinEnum*)handleIn;
      if (handle == null) return null;
      NativeHandleInit init;
      init.NativePtr = handle;
      init.Ownership = ownership;
      init.Source = parent;
      res = new LcOmWin32DragDropBuiltinEnum(ref init);
      NativeHandleImpl.GetOwnership(res);
      return res;
    }

    internal unsafe global::LcOmWin32DragDropBuiltinEnum* GetNativePtr()
    {
      // Returns the stored handle as a typed pointer without any check.
      return (global::LcOmWin32DragDropBuiltinEnum*)((IntPtr)NativeHandleImpl.GetHandle(this));
    }

    /// <summary>
    /// Every read calls GetFormatString again and nothing is cached; the result is whatever it
    /// writes to its out parameter.
    /// </summary>
    public static string FormatString
    {
      get
      {
        string formatString = null;
        GetFormatString(out formatString);
        return formatString;
      }
    }
  }
}
