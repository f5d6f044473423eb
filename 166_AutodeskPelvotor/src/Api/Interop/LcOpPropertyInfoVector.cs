/*
 * Holds a native property-info vector behind a NativeHandle and offers only lifecycle plumbing:
 * creation from a pointer, pointer access and release by ownership kind. The native type is
 * PropertyInfoVectorNative, so GetNativePtr, InternalCreator and the immediate release all use
 * that type rather than a same-named native struct. InternalFactory and InternalCreator store the
 * pointer, ownership and parent, and InternalCleanup releases or detaches the pointer and then
 * zeroes the handle.
 */
#define CODE_ANALYSIS

using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
  /// <summary>
  /// The class exposes no data accessors; the vector is only created, handed on and released
  /// through these members.
  /// </summary>
  public class LcOpPropertyInfoVector : NativeHandle
  {
    /// <summary>
    /// Owning kinds (eWRAPPER, eREF_COUNTED) release the vector, queued or at once. eWEAK_REFERENCE
    /// gives up only its weak link, and other kinds free nothing. The handle is zeroed at the end
    /// of every path.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override unsafe void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
    {
      // Queued cleanup is refused for eEXTERNAL handles by throwing before anything is released.
      if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
      {
        throw new InvalidOperationException("Internal error: !Api::Interop::LcOpPropertyInfoVector should be supressed for eEXTERNAL");
      }
      if (this.GetNativePtr() != null)
      {
        NativeHandleOwnership ownership = NativeHandleImpl.GetOwnership(this);
        if (ownership == NativeHandleOwnership.eWRAPPER || ownership == NativeHandleOwnership.eREF_COUNTED)
        {
          if (queue)
          {
            NativeMethods.QueueReleasePropertyInfoVector(this.GetNativePtr());
          }
          else
          {
            // The immediate release rechecks the pointer and skips it when null.
            global::PropertyInfoVectorNative* nativePtr = this.GetNativePtr();
            if (nativePtr != null)
            {
              NativeMethods.ReleasePropertyInfoVector(nativePtr, 1U);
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
                // The slot is cleared before the drop, so the wrapper keeps no link to the
                // reference being given up.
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
      // A zeroed handle makes GetNativePtr return null, so later cleanups skip the native calls.
      NativeHandleImpl.SetHandle(this, IntPtr.Zero);
      GC.KeepAlive(this);
    }

    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected LcOpPropertyInfoVector(ref NativeHandleInit init) : base(ref init)
    {
    }

    /// <summary>
    /// Builds the wrapper from the init struct without turning a null pointer into a null result.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      LcOpPropertyInfoVector lcOpPropertyInfoVector = new LcOpPropertyInfoVector(ref reserved);
      NativeHandleImpl.GetOwnership(lcOpPropertyInfoVector);
      return lcOpPropertyInfoVector;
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
    /// A zero handleIn gives null; any other value is cast to PropertyInfoVectorNative and wrapped
    /// with the given ownership and parent.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static unsafe LcOpPropertyInfoVector InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
      global::PropertyInfoVectorNative* ptr = (global::PropertyInfoVectorNative*)((void*)handleIn);
      LcOpPropertyInfoVector result;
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
        LcOpPropertyInfoVector lcOpPropertyInfoVector = new LcOpPropertyInfoVector(ref init);
        NativeHandleImpl.GetOwnership(lcOpPropertyInfoVector);
        result = lcOpPropertyInfoVector;
      }
      return result;
    }

    /// <summary>
    /// KeepAlive keeps the wrapper reachable until the handle is read, so the pointer cannot be
    /// reset mid-call.
    /// </summary>
    internal unsafe global::PropertyInfoVectorNative* GetNativePtr()
    {
      void* @void = NativeHandleImpl.GetHandle(this).ToPointer();
      GC.KeepAlive(this);
      return (global::PropertyInfoVectorNative*)@void;
    }
  }
}
