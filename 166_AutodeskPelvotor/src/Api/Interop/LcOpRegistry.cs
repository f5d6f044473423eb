/*
 * Wraps a native LcOpRegistry object as a handle whose static members load, save and initially
 * apply the global options. They forward to native calls that take no arguments and return no
 * results. On the instance side, InternalCreator turns a raw pointer and an ownership value into a
 * wrapper, and InternalCleanup releases the native object according to that ownership before
 * zeroing the handle.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
  using Autodesk.Pelvotor.Internal.ApiImplementation;
  using Autodesk.Pelvotor.Internal.LockApi;
  using System;
  using System.ComponentModel;
  using System.Diagnostics.CodeAnalysis;
  using System.Runtime.InteropServices;
  using System.Security.Permissions;


  #region LcOpRegistry

  public class LcOpRegistry : NativeHandle
  {

    #region Public Methods

    /// <summary>
    /// When queue is true, cleanup goes through the native weak-reference release or
    /// LcOpRegistry_InternalRelease; when it is false, through CleanupAnyWeakRef or a direct
    /// delete. Afterwards, and also when the pointer was already zero, the handle is set to zero,
    /// so repeat calls do nothing further.
    /// </summary>
    [EditorBrowsable( EditorBrowsableState.Never )]
    protected override unsafe void InternalCleanup(
      [MarshalAs( UnmanagedType.U1 )]
      bool queue
      )
    {
      // A queued cleanup of an eEXTERNAL handle is treated as an internal error, because the
      // wrapper has nothing of its own to release in that state.
      if( queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this) ) { throw new InvalidOperationException("Internal error: !Api::Interop::LcOpRegistry should be supressed for eEXTERNAL"); }
      var ptr = ( global::LcOpRegistry* )NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      var isOwned = IntPtr.Zero != ( IntPtr )ptr;
      if( isOwned )
      {
        switch( NativeHandleImpl.GetOwnership(this))
        {
          case NativeHandleOwnership.eWEAK_REFERENCE:
            {
              if (queue)
              {
                var weakRef = ( LcUWeakReferenceHandle* )NativeHandleImpl.GetWeakRef(this);
                if( IntPtr.Zero != ( IntPtr )weakRef )
                {
                  // Zeroing the stored weak reference first means a second queued cleanup sees
                  // zero and skips the release.
                  NativeHandleImpl.SetWeakRef( this, 0 );
                  NativeFunctions.LcUWeakReferenceReleaseReference( weakRef);
                }
              }
              else
              {
                NativeHandleImpl.CleanupAnyWeakRef(this);
              }
            }
            break;

          // eWRAPPER and eREF_COUNTED share one path; the ownership value does not choose between
          // release and delete, queue does.
          case NativeHandleOwnership.eWRAPPER:
          case NativeHandleOwnership.eREF_COUNTED:
            if (queue)
            {
              var comPtr = ( global::LcOpRegistry* )NativeHandleImpl.GetHandle(this);
              GC.KeepAlive(this);
              NativeFunctions.LcOpRegistry_InternalRelease( comPtr);
            }
            else
            {
              var ownPtr = ( global::LcOpRegistry* )NativeHandleImpl.GetHandle(this);
              GC.KeepAlive(this);
              NativeFunctions.delete(ownPtr, 1);
            }
            break;

          // no default
        }
      }
      var assignptrtmp = IntPtr.Zero;
      NativeHandleImpl.SetHandle(this, assignptrtmp);
      GC.KeepAlive(this);
    }
    #endregion
    #region Protected Constructors

    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable( EditorBrowsableState.Never )]
    protected LcOpRegistry(
      ref NativeHandleInit init
      ) : base( ref init )
    {
    }

    [SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )] [EditorBrowsable( EditorBrowsableState.Never )]
    public static new NativeHandle InternalFactory(
      ref NativeHandleInit reserved
      )
    {
      var result = new LcOpRegistry(ref reserved);
      NativeHandleImpl.GetOwnership(result);
      return result;
    }

    #endregion

    #region Internal Properties

    public override bool IsReadOnly
    {
      [return: MarshalAs( UnmanagedType.U1 )] get
      {
        return false;
      }
    }

    #endregion

    #region Internal Methods

    [EditorBrowsable( EditorBrowsableState.Never )]
    public static unsafe LcOpRegistry InternalCreator(
      IntPtr handleIn,
      NativeHandleOwnership ownership,
      NativeHandle parent
      )
    {
      var result = default(LcOpRegistry);
      var validate = ( global::LcOpRegistry* )handleIn.ToPointer();
      // For example, a handleIn of IntPtr.Zero returns null, so the caller gets no wrapper at all
      // rather than one around a null pointer.
      if ((IntPtr) validate == (IntPtr) 0) { return null; };
      NativeHandleInit init;
      init.NativePtr = validate;
      init.Ownership = ownership;
      init.Source = parent;
      result = new LcOpRegistry(ref init);
      NativeHandleImpl.GetOwnership(result);
      return result;
    }

    internal unsafe global::LcOpRegistry* GetNativePtr()
    {
      var result = ( global::LcOpRegistry* )NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      return result;
    }

    /// <summary>
    /// Load, save and apply are separate calls, and the wrapper imposes no order among them.
    /// </summary>
    public static void LoadGlobalOptions(
      )
    {
      NativeFunctions.LcOpRegistry_Static_LoadGlobalOptions();
    }

    public static void SaveGlobalOptions(
      )
    {
      NativeFunctions.LcOpRegistry_Static_SaveGlobalOptions();
    }

    public static void InitApplyGlobalOptions(
      )
    {
      NativeFunctions.LcOpRegistry_Static_InitApplyGlobalOptions();
    }
    #endregion
  }

  #endregion
}
