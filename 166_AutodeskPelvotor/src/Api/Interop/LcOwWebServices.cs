namespace Autodesk.Pelvotor.Api.Interop
{
  using System;
  using System.ComponentModel;
  using System.Diagnostics.CodeAnalysis;
  using System.Runtime.InteropServices;
  using Autodesk.Pelvotor.Internal.ApiImplementation;

  public class LcOwWebServices : NativeHandle
  {
    /// <summary>
    /// Interal use only
    /// </summary>
    /// <param name="queue">Interal use only</param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected unsafe override void InternalCleanup( [MarshalAs(UnmanagedType.U1)] bool queue )
    {
      if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
        throw new InvalidOperationException("Internal error: !Api::Interop::LcOwWebServices should be supressed for eEXTERNAL");

      global::LcOwWebServices* ptr = (global::LcOwWebServices*)NativeHandleImpl.GetHandleFollowingView(this);
      System.GC.KeepAlive(this);

      if (null != ptr)
      {
        NativeHandleOwnership own = NativeHandleImpl.GetOwnership(this);

        if (NativeHandleOwnership.eREF_COUNTED == own || NativeHandleOwnership.eWRAPPER == own)
        {
          if (queue)
          {
            global::LcOwWebServices* _free_tmp = (global::LcOwWebServices*)NativeHandleImpl.GetHandleFollowingView(this);
            System.GC.KeepAlive(this);

#if DEBUG
          NativeHandleImpl.PrintNativeRelease(NativeHandle.HandlesTracePid, "RELEASE", "LcOwWebServices", (IntPtr)_free_tmp);
#endif
            global::LcOwWebServices.DeleteIfNotReferenced(_free_tmp);
          }
          else
          {
            global::LcOwWebServices* _release_tmp = (global::LcOwWebServices*)NativeHandleImpl.GetHandleFollowingView(this);
            System.GC.KeepAlive(this);

            global::LcOwWebServices.Delete(_release_tmp);
          }
        }
        else if (NativeHandleOwnership.eWEAK_REFERENCE == own)
        {
          if (queue)
          {
            LcUWeakReferenceHandle* weakRef = (LcUWeakReferenceHandle*)NativeHandleImpl.GetWeakRef(this);

            if (null != weakRef)
            {
              NativeHandleImpl.SetWeakRef(this, 0L);
              weakRef->release();
            }
          }
          else
          {
            NativeHandleImpl.CleanupAnyWeakRef(this);
          }
        }
      }

      NativeHandleImpl.SetHandle(this, IntPtr.Zero);
      System.GC.KeepAlive(this);
    }

    /// <summary>
    /// Interal use only
    /// /// </summary>
    /// <param name="init">Interal use only</param>
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected LcOwWebServices( ref NativeHandleInit init )
      : base(ref init)
    {
    }

    /// <summary>
    /// Interal use only
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static NativeHandle InternalFactory( ref NativeHandleInit reserved )
    {
      LcOwWebServices ret = new LcOwWebServices(ref reserved);
      NativeHandleImpl.GetOwnership(ret);  // Just jump-start it.
      return ret;
    }

    /// <summary>
    /// Internal use only
    /// </summary>
    public override bool IsReadOnly
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return false;
      }
    }

    /// <summary>
    /// Interal use only
    /// </summary>
    /// <param name="handleIn">Interal use only</param>
    /// <param name="ownership">Interal use only</param>
    /// <param name="parent">Interal use only</param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public unsafe static LcOwWebServices InternalCreator( IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent )
    {

      LcOwWebServices ret;
      global::LcOwWebServices* ptr = (global::LcOwWebServices*)handleIn.ToPointer();
      if (ptr == null) return null;
      NativeHandleInit init;
      init.NativePtr = (void*)ptr;
      init.Ownership = ownership;
      init.Source = parent;
      ret = new LcOwWebServices(ref init);

      NativeHandleImpl.GetOwnership(ret);  // Just jump-start it.
      return ret;
    }

    internal unsafe global::LcOwWebServices* GetNativePtr()
    {
      global::LcOwWebServices* ptr = (global::LcOwWebServices*)NativeHandleImpl.GetHandleFollowingView(this);
      System.GC.KeepAlive(this);

      return ptr;
    }

  }
}
