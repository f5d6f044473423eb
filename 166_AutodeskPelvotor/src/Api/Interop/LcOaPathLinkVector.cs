#define CODE_ANALYSIS

namespace Autodesk.Pelvotor.Api.Interop
{
  using System;
  using System.ComponentModel;
  using System.Diagnostics.CodeAnalysis;
  using System.Runtime.InteropServices;
  using Autodesk.Pelvotor.Internal;
  using Autodesk.Pelvotor.Internal.ApiImplementation;

  /// <summary>
  /// Wraps <c>LcOaPathLinkVector</c>.
  /// </summary>
  public class LcOaPathLinkVector : NativeHandle
  {
    #region NativeHandle
    /// <summary>
    /// Implements the <see cref="NativeHandle"/> pattern. Called only by
    /// <see cref="NativeHandleImpl"/> to consume <see
    /// cref="NativeHandle.Dispose()"/> or <see
    /// cref="NativeHandle.DisposeByQueue()"/> or finalization. Called at most
    /// once for a given instance of this class.
    /// </summary>
    /// <param name="queue">
    /// When true, called on a non-finalizer thread, can safely do work such as
    /// allocating and deallocating unmanaged memory. When false, called on a
    /// finalizer thread, should do as little work as possible.
    /// </param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected unsafe override void InternalCleanup(
        [MarshalAs(UnmanagedType.U1)] Boolean queue)
    {
      // Only a queued cleanup can throw here; a finalizer must not throw, so the eEXTERNAL check
      // is skipped on that thread.
      if (queue)
      {
        var ownership = NativeHandleImpl.GetOwnership(this);
        // An eEXTERNAL wrapper does not own its native vector, so reaching queued cleanup for it
        // is an internal error, not something to release.
        if (NativeHandleOwnership.eEXTERNAL == ownership)
        {
          throw new InvalidOperationException("Internal error: " +
              "!Api::Interop::LcOaPathLinkVector should be supressed for " +
              "eEXTERNAL");
        }
      }

      // The native object is typed as Logical here, unlike the wrapper name; all casts in this
      // class must stay consistent with that type.
      var ptr = (Logical*)NativeHandleImpl.GetHandle(this);
      // GC.KeepAlive keeps the wrapper alive until the raw pointer has been read, so finalization
      // cannot race with this method.
      GC.KeepAlive(this);
      if (null != ptr)
      {
        var ownership = NativeHandleImpl.GetOwnership(this);
        switch (ownership)
        {
          case NativeHandleOwnership.eWRAPPER:
          case NativeHandleOwnership.eREF_COUNTED:
          // Queued cleanup uses the full release call; the finalizer path re-reads the handle,
          // checks for null and uses the lighter call with a flag of 1.
          if (queue)
          {
            {
              NativeFunctions.tcr((Logical*)NativeHandleImpl.GetHandle(this));
              GC.KeepAlive(this);
            }
          }
          else
          {
            Logical* _ptr = (Logical*)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            if (_ptr != null)
            {
                NativeFunctions.tcq(_ptr, 1);
            }
          }
          break;

          case NativeHandleOwnership.eWEAK_REFERENCE:
          // The weak reference is cleared on the wrapper before it is freed, so a repeated cleanup
          // cannot free it twice.
          if (queue)
          {
            LcUWeakReferenceHandle * weakRefImplPtr = (LcUWeakReferenceHandle*)NativeHandleImpl.GetWeakRef(this);
            if (weakRefImplPtr != null)
            {
                NativeHandleImpl.SetWeakRef(this, 0);
                NativeFunctions.ssz(weakRefImplPtr);
            }
          }
          else
          {
            NativeHandleImpl.CleanupAnyWeakRef(this);
          }
          break;
        }
      }

      // The handle is reset in every case, so a disposed wrapper holds null and not a dangling
      // pointer.
      NativeHandleImpl.SetHandle(this, new IntPtr());
      GC.KeepAlive(this);
    }

    /// <summary>
    /// Do not use. Do not hide. In general, should perform minimal
    /// initialisation and defer all actions to <see
    /// cref="InternalInitialise()"/>.
    /// </summary>
    /// <param name="init">
    /// A structure describing ownership, a native pointer and an optional
    /// source handle. Retained only while this constructor executes.
    /// </param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcOaPathLinkVector(ref NativeHandleInit init)
        : base(ref init)
    {
    }

    /// <summary>
    /// Do not use this.
    /// </summary>
    /// <param name="reserved">
    /// Reserved for internal use.
    /// </param>
    /// <returns>
    /// Do not use this.
    /// </returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static NativeHandle InternalFactory(
        ref NativeHandleInit reserved)
    {
      LcOaPathLinkVector o = new LcOaPathLinkVector(ref reserved);
      NativeHandleImpl.GetOwnership(o);
      return o;
    }
    #endregion

    #region Properties
    /// <summary>
    /// Indicates whether this class is Read-only.
    /// </summary>
    /// <value>true if this class is Read-only, or false otherwise.</value>
    public override Boolean IsReadOnly
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get { return false; }
    }
    #endregion

    #region Constructors
    /// <summary>
    /// Do not use this.
    /// </summary>
    /// <param name="handleIn">
    /// The handle.
    /// </param>
    /// <param name="ownership">
    /// Specifies the ownership.
    /// </param>
    /// <param name="parent">
    /// The handle's parent.
    /// </param>
    /// <returns>
    /// A new instance of <c>LcOaPathLinkVector</c> or null.
    /// </returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static unsafe LcOaPathLinkVector InternalCreator(
        IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
      // A zero handle gives null and no wrapper is created.
      var ptr = (Logical*)handleIn.ToPointer();
      if (null == ptr)
      {
        return null;
      }
      else
      {
        NativeHandleInit init;
        init.NativePtr = (void*)ptr;
        init.Ownership = ownership;
        init.Source = parent;
        LcOaPathLinkVector o = new LcOaPathLinkVector(ref init);
        NativeHandleImpl.GetOwnership(o);
        return o;
      }
    }
    #endregion
    
    internal unsafe Logical* GetNativePtr()
    {
      var t = (Logical*)NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      return t;
    }
  }
}
