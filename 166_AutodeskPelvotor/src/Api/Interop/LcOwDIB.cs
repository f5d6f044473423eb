namespace Autodesk.Pelvotor.Api.Interop
{
  using System;
  using System.ComponentModel;
  using System.Diagnostics.CodeAnalysis;
  using System.Runtime.InteropServices;
  using Autodesk.Pelvotor.Internal.ApiImplementation;

  public class LcOwDIB : NativeHandle
  {
    /// <summary>
    /// Interal use only
    /// </summary>
    /// <param name="queue">Interal use only</param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected unsafe override void InternalCleanup( [MarshalAs(UnmanagedType.U1)] bool queue )
    {
      if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
        throw new InvalidOperationException("Internal error: !Api::Interop::LcOwDIB should be supressed for eEXTERNAL");

      global::LcOwDIB* ptr = (global::LcOwDIB*)NativeHandleImpl.GetHandleFollowingView(this);
      System.GC.KeepAlive(this);

      if (null != ptr)
      {
        NativeHandleOwnership own = NativeHandleImpl.GetOwnership(this);

        if (NativeHandleOwnership.eREF_COUNTED == own || NativeHandleOwnership.eWRAPPER == own)
        {
          if (queue)
          {
            global::LcOwDIB* _free_tmp = (global::LcOwDIB*)NativeHandleImpl.GetHandleFollowingView(this);
            System.GC.KeepAlive(this);

#if DEBUG
          NativeHandleImpl.PrintNativeRelease(NativeHandle.HandlesTracePid, "RELEASE", "LcOwDIB", (IntPtr)_free_tmp);
#endif
            global::LcOwDIB.DeleteIfNotReferenced(_free_tmp);
          }
          else
          {
            global::LcOwDIB* _release_tmp = (global::LcOwDIB*)NativeHandleImpl.GetHandleFollowingView(this);
            System.GC.KeepAlive(this);

            if (_release_tmp != null)
              _release_tmp->release();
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
    protected LcOwDIB( ref NativeHandleInit init )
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
      LcOwDIB ret = new LcOwDIB(ref reserved);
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
    public unsafe static LcOwDIB InternalCreator( IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent )
    {

      LcOwDIB ret;
      global::LcOwDIB* ptr = (global::LcOwDIB*)handleIn.ToPointer();
      if (ptr == null) return null;
      NativeHandleInit init;
      init.NativePtr = (void*)ptr;
      init.Ownership = ownership;
      init.Source = parent;
      ret = new LcOwDIB(ref init);

      NativeHandleImpl.GetOwnership(ret);  // Just jump-start it.
      return ret;
    }

    internal unsafe global::LcOwDIB* GetNativePtr()
    {
      global::LcOwDIB* ptr = (global::LcOwDIB*)NativeHandleImpl.GetHandleFollowingView(this);
      System.GC.KeepAlive(this);

      return ptr;
    }

    /// <summary>
    /// Determines whether its state is in a valid condition 
    /// </summary>
    /// <returns>True if its state is valid, false otherwise.</returns>
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool IsValid()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      global::LcOwDIB* nthis = (global::LcOwDIB*)NativeHandleImpl.GetHandleFollowingView(this);
      System.GC.KeepAlive(this);
     
      bool result = global::LcOwDIB.IsValid(nthis);

      System.GC.KeepAlive(this);
      return result;
    }
    /// <summary>
    /// For internal use only
    /// </summary>
    public unsafe IntPtr GetBitteltaTroSwig()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      global::LcOwDIB* nthis = (global::LcOwDIB*)NativeHandleImpl.GetHandleFollowingView(this);
      System.GC.KeepAlive(this);

      IntPtr result = (IntPtr)global::LcOwDIB.GetBitteltaTro(nthis);

      System.GC.KeepAlive(this);
      return result;
    }
    /// <summary>
    /// For internal use only
    /// </summary>
    public unsafe IntPtr GetBitsSwig()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      global::LcOwDIB* nthis = (global::LcOwDIB*)NativeHandleImpl.GetHandleFollowingView(this);
      System.GC.KeepAlive(this);

      IntPtr result = (IntPtr)global::LcOwDIB.GetBits(nthis);

      System.GC.KeepAlive(this);
      return result;
    }

  }
}
