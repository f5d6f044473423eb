/*
 * Gives managed access to one native property category in a diff: its name, its property list and
 * its diff type. Wrappers are made by InternalFactory or InternalCreator and freed by
 * InternalCleanup, whose action depends on the recorded ownership kind and on whether release is
 * queued. Name is read straight from native memory: the first pointer-sized field of the native
 * object is taken as the address of a zero-terminated UTF-16 string and copied into a new managed
 * string on each read.
 */
#define CODE_ANALYSIS

using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
  public partial class LcOpPropertyCategoryInfo : NativeHandle
  {
    /// <summary>
    /// Only eWRAPPER and eREF_COUNTED handles release the category, either queued or at once;
    /// eWEAK_REFERENCE handles drop or clean their weak link; other kinds free nothing. The handle
    /// is always zeroed at the end.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override unsafe void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
    {
      // Queued cleanup of an eEXTERNAL handle is rejected with an exception, before the pointer
      // check.
      if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
      {
        throw new InvalidOperationException("Internal error: !Api::Interop::LcOpPropertyCategoryInfo should be supressed for eEXTERNAL");
      }
      if (this.GetNativePtr() != null)
      {
        NativeHandleOwnership ownership = NativeHandleImpl.GetOwnership(this);
        if (ownership == NativeHandleOwnership.eWRAPPER || ownership == NativeHandleOwnership.eREF_COUNTED)
        {
          if (queue)
          {
            NativeMethods.QueueReleasePropertyCategoryInfo(this.GetNativePtr());
          }
          else
          {
            // The immediate release rereads the pointer and skips a null one.
            global::LcOpPropertyCategoryInfo* nativePtr = this.GetNativePtr();
            if (nativePtr != null)
            {
              NativeMethods.ReleasePropertyCategoryInfo(nativePtr, 1U);
            }
          }
        }
        else
        {
          if (ownership == NativeHandleOwnership.eWEAK_REFERENCE)
          {
            if (queue)
            {
              LcUWeakReferenceHandle* weakReference = (LcUWeakReferenceHandle*)NativeHandleImpl.GetWeakRef(this);
              if (weakReference != null)
              {
                // Clearing the weak-reference slot before dropping it keeps the wrapper from
                // holding a stale reference.
                NativeHandleImpl.SetWeakRef(this, 0L);
                NativeMethods.DropWeakReference(weakReference);
              }
            }
            else
            {
              NativeHandleImpl.CleanupAnyWeakRef(this);
            }
          }
        }
      }
      // Zeroing the handle makes a later cleanup find a null pointer and do no native work.
      NativeHandleImpl.SetHandle(this, IntPtr.Zero);
      GC.KeepAlive(this);
    }

    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected LcOpPropertyCategoryInfo(ref NativeHandleInit init) : base(ref init)
    {
    }

    /// <summary>
    /// Wraps the init struct as given, so a null native pointer still produces a wrapper here.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      LcOpPropertyCategoryInfo lcOpPropertyCategoryInfo = new LcOpPropertyCategoryInfo(ref reserved);
      NativeHandleImpl.GetOwnership(lcOpPropertyCategoryInfo);
      return lcOpPropertyCategoryInfo;
    }

    public override bool IsReadOnly
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return false;
      }
    }

    /// <summary>
    /// Null native pointers map to a null wrapper; any other pointer is wrapped with the given
    /// ownership and the parent as Source.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static unsafe LcOpPropertyCategoryInfo InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
      global::LcOpPropertyCategoryInfo* ptr = (global::LcOpPropertyCategoryInfo*)((void*)handleIn);
      LcOpPropertyCategoryInfo result;
      if (ptr == null)
      {
        result = null;
      }
      else
      {
        NativeHandleInit init = new NativeHandleInit
        {
          NativePtr = (void*)ptr,
          Ownership = ownership,
          Source = parent
        };
        LcOpPropertyCategoryInfo lcOpPropertyCategoryInfo = new LcOpPropertyCategoryInfo(ref init);
        NativeHandleImpl.GetOwnership(lcOpPropertyCategoryInfo);
        result = lcOpPropertyCategoryInfo;
      }
      return result;
    }

    /// <summary>
    /// KeepAlive prevents the wrapper from being finalized, and its handle reset, before the
    /// pointer has been returned.
    /// </summary>
    internal unsafe global::LcOpPropertyCategoryInfo* GetNativePtr()
    {
      void* @void = NativeHandleImpl.GetHandle(this).ToPointer();
      GC.KeepAlive(this);
      return (global::LcOpPropertyCategoryInfo*)@void;
    }

    private unsafe string GetName()
    {
      // RuntimeChecks validates the wrapper before the native memory is read.
      NativeHandleImpl.RuntimeChecks(this, true);
      void* @void = NativeHandleImpl.GetHandle(this).ToPointer();
      GC.KeepAlive(this);
      // The first 8 bytes at the handle are read as a pointer to chars, and new string copies up
      // to the first zero char. For example, a field pointing at 'W','a','l','l',0 gives "Wall".
      // The copy does not depend on the native buffer afterwards.
      string result = new string((char*)*(long*)@void);
      // KeepAlive after the copy keeps the wrapper, and so the native memory, alive until the
      // characters have been read.
      GC.KeepAlive(this);
      return result;
    }

    public string Name
    {
      get
      {
        return this.GetName();
      }
    }

    /// <summary>
    /// Reads through GetProperties on every access.
    /// </summary>
    public LcOpPropertyInfoVector Properties
    {
      get
      {
        return this.GetProperties();
      }
    }

    /// <summary>
    /// GetType here returns LcOpPropertyCategoryInfoDiffType, so it is this class's own member and
    /// not Object.GetType.
    /// </summary>
    public LcOpPropertyCategoryInfoDiffType Type
    {
      get
      {
        return this.GetType();
      }
    }
  }
}
