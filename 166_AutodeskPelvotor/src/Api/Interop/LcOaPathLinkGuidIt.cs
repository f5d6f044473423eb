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
  /// Wraps <c>LcOaPathLinkGuidIt</c>.
  /// </summary>
  public partial class LcOaPathLinkGuidIt : NativeHandle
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
      // Only a queued cleanup can throw here; a finalizer-thread call skips this check, because
      // throwing from a finalizer would tear down the process.
      if (queue)
      {
        var ownership = NativeHandleImpl.GetOwnership(this);
        // A wrapper marked eEXTERNAL does not own its native object, so reaching queued cleanup
        // for it means the caller failed to suppress disposal, and freeing would release memory
        // owned elsewhere.
        if (NativeHandleOwnership.eEXTERNAL == ownership)
        {
          throw new InvalidOperationException("Internal error: " +
              "!Api::Interop::LcOaPathLinkGuidIt should be supressed for " +
              "eEXTERNAL");
        }
      }

      // The handle is read once up front so that an already-cleared wrapper does nothing except
      // reset the handle below.
      var ptr = (global::LcOaPathLinkGuidIt*)NativeHandleImpl.GetHandle(this);
      // Each GC.KeepAlive after reading the raw handle keeps this wrapper reachable until the
      // pointer is read, so the finalizer cannot run and release the native object mid-call.
      GC.KeepAlive(this);
      if (null != ptr)
      {
        var ownership = NativeHandleImpl.GetOwnership(this);
        switch (ownership)
        {
          // Owned and ref-counted handles share one release path; weak references take the
          // separate branch below, and any other ownership value only has its handle cleared.
          case NativeHandleOwnership.eWRAPPER:
          case NativeHandleOwnership.eREF_COUNTED:
          // Queued cleanup releases through the full native release call, while the finalizer path
          // uses the lighter call with a flag of 1.
          if (queue)
          {
            {
              NativeFunctions.tcw((global::LcOaPathLinkGuidIt*)NativeHandleImpl.GetHandle(this));
              GC.KeepAlive(this);
            }
          }
          else
          {
            // The handle is read again rather than reusing ptr, and checked for null before the
            // native call.
            global::LcOaPathLinkGuidIt* _ptr = (global::LcOaPathLinkGuidIt*)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            if (_ptr != null)
            {
                NativeFunctions.tcv(_ptr, 1);
            }
          }
          break;

          case NativeHandleOwnership.eWEAK_REFERENCE:
          // On a normal thread the weak-reference record is detached from the wrapper before it is
          // freed, so no later cleanup can see it and free it a second time.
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
            // On the finalizer thread the weak reference is passed to NativeHandleImpl rather than
            // freed directly, which keeps finalizer work small.
            NativeHandleImpl.CleanupAnyWeakRef(this);
          }
          break;
        }
      }

      // The handle is always reset to zero, even when nothing was released, so any later read of
      // this wrapper gets a null pointer and never a freed one.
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
    protected LcOaPathLinkGuidIt(ref NativeHandleInit init)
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
      // The ownership read discards its result; it runs right after construction on every creation
      // path.
      LcOaPathLinkGuidIt o = new LcOaPathLinkGuidIt(ref reserved);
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
    /// A new instance of <c>LcOaPathLinkGuidIt</c> or null.
    /// </returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static unsafe LcOaPathLinkGuidIt InternalCreator(
        IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
      // A zero handle yields null rather than a wrapper around a null pointer, so callers must
      // check the result.
      var ptr = (global::LcOaPathLinkGuidIt*)handleIn.ToPointer();
      if (null == ptr)
      {
        return null;
      }
      else
      {
        NativeHandleInit init;
        init.NativePtr = (void*)ptr;
        init.Ownership = ownership;
        // The parent is stored as the source of the new wrapper and is held only through the init
        // structure passed to the constructor.
        init.Source = parent;
        LcOaPathLinkGuidIt o = new LcOaPathLinkGuidIt(ref init);
        NativeHandleImpl.GetOwnership(o);
        return o;
      }
    }
    #endregion
    
    internal unsafe global::LcOaPathLinkGuidIt* GetNativePtr()
    {
      var t = (global::LcOaPathLinkGuidIt*)NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      return t;
    }
    #region API
    /// <summary>
    /// The <c>LcOaPathLinkGuidIt</c> type's <c>Next</c> method.
    /// </summary>
    public unsafe void Next()
    {
      // The runtime checks run before the handle is read, so the native step is not reached
      // through a wrapper those checks reject.
      NativeHandleImpl.RuntimeChecks(this, false);
      NativeFunctions.tcs((global::LcOaPathLinkGuidIt*)NativeHandleImpl.GetHandle(this));
      GC.KeepAlive(this);
    }
    #endregion
  }
}
