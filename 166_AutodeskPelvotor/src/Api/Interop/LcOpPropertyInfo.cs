/*
 * Presents one native property entry of a diff to managed code: its name, its diff type and two
 * values. InternalFactory and InternalCreator wrap a native pointer with an ownership kind and
 * parent, GetNativePtr reads it back, and InternalCleanup frees or detaches it by ownership before
 * zeroing the handle. Name is found by following the first pointer stored in the native object and
 * wrapping that address as a non-owning NamedConstant.
 */
#define CODE_ANALYSIS

using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
  public partial class LcOpPropertyInfo : NativeHandle
  {
    /// <summary>
    /// Queue true defers the release through the queue call, and queue false releases at once, but
    /// only for eWRAPPER and eREF_COUNTED. Weak references are only dropped or cleaned, other kinds
    /// are left alone, and the handle is cleared in every path.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override unsafe void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
    {
      // An eEXTERNAL handle may not be cleaned through the queue; this throws before any native
      // call.
      if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
      {
        throw new InvalidOperationException("Internal error: !Api::Interop::LcOpPropertyInfo should be supressed for eEXTERNAL");
      }
      if (this.GetNativePtr() != null)
      {
        NativeHandleOwnership ownership = NativeHandleImpl.GetOwnership(this);
        if (ownership == NativeHandleOwnership.eWRAPPER || ownership == NativeHandleOwnership.eREF_COUNTED)
        {
          if (queue)
          {
            NativeMethods.QueueReleasePropertyInfo(this.GetNativePtr());
          }
          else
          {
            // The pointer is taken again and released only if non-null.
            global::LcOpPropertyInfo* nativePtr = this.GetNativePtr();
            if (nativePtr != null)
            {
              NativeMethods.ReleasePropertyInfo(nativePtr, 1U);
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
                // The weak-reference slot is set to zero before the drop call, so the wrapper
                // never keeps the released reference.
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
      // With the handle zeroed, a repeated cleanup finds a null pointer and only resets again.
      NativeHandleImpl.SetHandle(this, IntPtr.Zero);
      GC.KeepAlive(this);
    }

    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected LcOpPropertyInfo(ref NativeHandleInit init) : base(ref init)
    {
    }

    /// <summary>
    /// The wrapper is made from the init struct as is; null handling is left to InternalCreator.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      LcOpPropertyInfo lcOpPropertyInfo = new LcOpPropertyInfo(ref reserved);
      NativeHandleImpl.GetOwnership(lcOpPropertyInfo);
      return lcOpPropertyInfo;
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
    /// Returns null for a zero pointer; otherwise it records pointer, ownership and parent in the
    /// new wrapper.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static unsafe LcOpPropertyInfo InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
      global::LcOpPropertyInfo* ptr = (global::LcOpPropertyInfo*)((void*)handleIn);
      LcOpPropertyInfo result;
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
        LcOpPropertyInfo lcOpPropertyInfo = new LcOpPropertyInfo(ref init);
        NativeHandleImpl.GetOwnership(lcOpPropertyInfo);
        result = lcOpPropertyInfo;
      }
      return result;
    }

    /// <summary>
    /// KeepAlive stops finalization and handle reset until the pointer has been read.
    /// </summary>
    internal unsafe global::LcOpPropertyInfo* GetNativePtr()
    {
      void* @void = NativeHandleImpl.GetHandle(this).ToPointer();
      GC.KeepAlive(this);
      return (global::LcOpPropertyInfo*)@void;
    }

    private unsafe NamedConstant GetName()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      // The first 8 bytes of the native object are read as an address, and that address, not the
      // object's own, is wrapped as an eEXTERNAL NamedConstant parented to this property.
      return NamedConstant.InternalCreator(new IntPtr(*(long*)NativeHandleImpl.GetHandle(this).ToPointer()), NativeHandleOwnership.eEXTERNAL, this);
    }

    public NamedConstant Name
    {
      get
      {
        return this.GetName();
      }
    }

    /// <summary>
    /// GetType returns LcOpPropertyInfoDiffType, so it is a member of this class and not
    /// Object.GetType.
    /// </summary>
    public LcOpPropertyInfoDiffType Type
    {
      get
      {
        return this.GetType();
      }
    }

    /// <summary>
    /// Value1 and Value2 are read through GetValue1 and GetValue2 on each access.
    /// </summary>
    public VariantData Value1
    {
      get
      {
        return this.GetValue1();
      }
    }

    public VariantData Value2
    {
      get
      {
        return this.GetValue2();
      }
    }
  }
}
