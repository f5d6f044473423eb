/*
 * Wraps a native global-properties object and provides static calls that initialise and terminate
 * native state, ask whether it is initialised, and get or set the presenter's maximum image
 * texture size. The static members call NativeFunctions directly and need no instance. Instance
 * wrappers come from InternalFactory or InternalCreator, and InternalCleanup releases them by
 * ownership mode, like the other wrappers, before zeroing the handle.
 */
#define CODE_ANALYSIS
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.ComponentModel;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
  public class LcOwGlobalProps:NativeHandle
  {
    /// <summary>
    /// Releases the native object by ownership mode, and queue chooses between hsq and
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
        throw new System.InvalidOperationException("Internal error: !Api::Interop::LcOwGlobalProps should be supressed for eEXTERNAL");

      // A zero handle skips release, which makes repeated cleanup harmless.
      if (((IntPtr)NativeHandleImpl.GetHandle(this)) != IntPtr.Zero)
      {
        var ownership = NativeHandleImpl.GetOwnership(this);
        // Modes other than these four release nothing and only have the handle cleared.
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
                        // The weak reference is cleared on the wrapper first, so hii receives it
                        // only once.
                        NativeHandleImpl.SetWeakRef(this, 0);
                        NativeFunctions.hii(weakRef);
                    }
                }
                else
                {
                    NativeHandleImpl.CleanupAnyWeakRef(this);
                } // end if (queue).
            } // end if (ownership == NativeHandleOwnership.eWEAK_REFERENCE).
            else
            {
                if (queue)
                {
                    // Queued release passes the pointer to hsq; otherwise it goes to
                    // Module1.delete.
                    NativeFunctions.hsq((((global::LcOwGlobalProps*)((IntPtr)NativeHandleImpl.GetHandle(this)))));
                } // end if (queue).
                else
                {
                    Module1.delete((((global::LcOwGlobalProps*)((IntPtr)NativeHandleImpl.GetHandle(this)))));
                } // end if (queue) else.
            } // end if (ownership == NativeHandleOwnership.eWEAK_REFERENCE) else.
        }
      } // end if (this->GetHandle() != NULL).
      // Cleared whatever the mode, so GetNativePtr returns null after cleanup.
      IntPtr  nullHandle = ((IntPtr)0);
      NativeHandleImpl.SetHandle(this, nullHandle);
    } // end LcOwGlobalProps::InternalCleanup.

    [EditorBrowsable(EditorBrowsableState.Never)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcOwGlobalProps(ref NativeHandleInit init)
      : base(ref init)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      // The value GetOwnership returns is discarded.
      LcOwGlobalProps res = new LcOwGlobalProps(ref reserved);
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
    /// Returns null for a zero pointer; otherwise the wrapper records the pointer, ownership and
    /// parent.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static unsafe LcOwGlobalProps InternalCreator(IntPtr handleIn,
                                           NativeHandleOwnership ownership,
                                           NativeHandle parent)
    {
      LcOwGlobalProps res;
      global::LcOwGlobalProps* handle = (global::LcOwGlobalProps*)handleIn;
      if (handle == null) return null;
      NativeHandleInit init;
      init.NativePtr = handle;
      init.Ownership = ownership;
      init.Source = parent;
      res = new LcOwGlobalProps(ref init);
      NativeHandleImpl.GetOwnership(res);
      return res;
    }

    internal unsafe global::LcOwGlobalProps* GetNativePtr()
    {
      return ((global::LcOwGlobalProps*)((IntPtr)NativeHandleImpl.GetHandle(this)));
    }

    /// <summary>
    /// Static, with no instance or arguments; it only calls htm.
    /// </summary>
    public static void Initialise()
    {
      NativeFunctions.htm();
    }

    /// <summary>
    /// Static counterpart to Initialise; it only calls htl.
    /// </summary>
    public static void Terminate()
    {
      NativeFunctions.htl();
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public static bool IsInitialised()
    {
      // Any non-zero result counts as initialised: 2 gives true and 0 gives false.
      return (NativeFunctions.htk() != 0);
    }

    public static Autodesk.Pelvotor.Api.PresenterMaxImageTextureSize GetPresenterMaxImageTextureSize()
    {
      // Casts the native value straight to the managed enum with no range check, so a value with
      // no named member still comes back as that enum type.
      return ((Autodesk.Pelvotor.Api.PresenterMaxImageTextureSize)NativeFunctions.htj());
    }

    public static void SetPresenterMaxImageTextureSize(Autodesk.Pelvotor.Api.PresenterMaxImageTextureSize mits)
    {
      // Converts through int, so a managed member with value 2 reaches native code as
      // EPresenterMITS 2; the two enums must therefore share numeric values.
      NativeFunctions.hti((global::LcOwGlobalProps.EPresenterMITS)((int)mits));
    }
  }
}
