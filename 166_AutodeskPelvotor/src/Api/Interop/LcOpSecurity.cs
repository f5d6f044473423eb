/*
 * Wraps a native LcOpSecurity object. Its static members initialise and terminate it, report
 * whether it is initialised, disable its UI, suspend and resume its heartbeat, and report its
 * internal version string, licensing mode, beta and development flags and security provider. These
 * reach native functions through global:: directly, where the other wrappers here go through
 * NativeFunctions. The instance side follows the shared handle pattern for building a wrapper from
 * a raw pointer and releasing it according to its ownership.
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
  

  #region LcOpSecurity

  public class LcOpSecurity : NativeHandle
  {

    #region Public Methods

    /// <summary>
    /// Uses the same ownership-driven release as the other handle wrappers: a queued cleanup
    /// releases weak references or calls LcOpSecurity_InternalRelease, a direct cleanup uses
    /// CleanupAnyWeakRef or delete, and in every case the handle ends at zero so later calls skip
    /// the release.
    /// </summary>
    [EditorBrowsable( EditorBrowsableState.Never )]
    protected override unsafe void InternalCleanup(
      [MarshalAs( UnmanagedType.U1 )]
      bool queue
      )
    {
      // A queued cleanup must not see eEXTERNAL ownership; that combination throws instead of
      // touching native memory.
      if( queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this) ) { throw new InvalidOperationException("Internal error: !Api::Interop::LcOpSecurity should be supressed for eEXTERNAL"); }
      var ptr = ( global::LcOpSecurity* )NativeHandleImpl.GetHandle(this);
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
                  // Clearing the weak-reference slot before releasing it keeps a second pass from
                  // releasing it again.
                  NativeHandleImpl.SetWeakRef( this, 0 );
                  LcUWeakReferenceReleaseReference( weakRef);
                }
              }
              else
              {
                NativeHandleImpl.CleanupAnyWeakRef(this);
              }
            }
            break;

          case NativeHandleOwnership.eWRAPPER:
          case NativeHandleOwnership.eREF_COUNTED:
            if (queue)
            {
              var comPtr = ( global::LcOpSecurity* )NativeHandleImpl.GetHandle(this);
              GC.KeepAlive(this);
              global::LcOpSecurity_InternalRelease( comPtr);
            }
            else
            {
              var ownPtr = ( global::LcOpSecurity* )NativeHandleImpl.GetHandle(this);
              GC.KeepAlive(this);
              global::delete(ownPtr, 1);
            }
            break;

          // no default
        }
      }
      // The handle is zeroed even when nothing was released, so any later GetNativePtr call
      // returns a null pointer.
      var assignptrtmp = IntPtr.Zero;
      NativeHandleImpl.SetHandle(this, assignptrtmp);
      GC.KeepAlive(this);
    }
    #endregion
    #region Protected Constructors

    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable( EditorBrowsableState.Never )]
    protected LcOpSecurity(
      ref NativeHandleInit init
      ) : base( ref init )
    {
    }

    [SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )] [EditorBrowsable( EditorBrowsableState.Never )]
    public static new NativeHandle InternalFactory(
      ref NativeHandleInit reserved
      )
    {
      var result = new LcOpSecurity(ref reserved);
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
    public static unsafe LcOpSecurity InternalCreator(
      IntPtr handleIn,
      NativeHandleOwnership ownership,
      NativeHandle parent
      )
    {
      var result = default(LcOpSecurity);
      var validate = ( global::LcOpSecurity* )handleIn.ToPointer();
      // A zero handle returns null instead of a wrapper.
      if ((IntPtr) validate == (IntPtr) 0) { return null; };
      NativeHandleInit init;
      init.NativePtr = validate;
      init.Ownership = ownership;
      init.Source = parent;
      result = new LcOpSecurity(ref init);
      NativeHandleImpl.GetOwnership(result);
      return result;
    }

    internal unsafe global::LcOpSecurity* GetNativePtr()
    {
      var result = ( global::LcOpSecurity* )NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      return result;
    }

    /// <summary>
    /// Initialise and Terminate only forward to native code and the wrapper tracks no state, so
    /// IsInitialised is the way to learn the native status.
    /// </summary>
    public static void Initialise(
      )
    {
      global::LcOpSecurity_Static_Initialise();
    }

    public static void Terminate(
      )
    {
      global::LcOpSecurity_Static_Terminate();
    }

    [return: MarshalAs( UnmanagedType.U1 )]
    public static bool IsInitialised(
      )
    {
      var result = global::LcOpSecurity_Static_IsInitialised();

      return result;
    }

    [return: MarshalAs( UnmanagedType.U1 )]
    public static bool DisableUI(
      )
    {
      var result = global::LcOpSecurity_Static_DisableUI();

      return result;
    }

    /// <summary>
    /// Suspend and resume each return the flag that native code reports; the wrapper keeps no count
    /// of outstanding suspends.
    /// </summary>
    [return: MarshalAs( UnmanagedType.U1 )]
    public static bool SuspendHeartbeat(
      )
    {
      var result = global::LcOpSecurity_Static_SuspendHeartbeat();

      return result;
    }

    [return: MarshalAs( UnmanagedType.U1 )]
    public static bool ResumeHeartbeat(
      )
    {
      var result = global::LcOpSecurity_Static_ResumeHeartbeat();

      return result;
    }

    public static unsafe String GetInternalVersion(
      )
    {
      // The String constructor copies the native characters up to the first null terminator; the
      // native buffer is not freed here.
      var arg_return = global::LcOpSecurity_Static_GetInternalVersion();
      return new String( arg_return);
    }

    public static LcOpSecurityLicensingMode GetLicensingMode(
      )
    {
      // The native value is cast to LcOpSecurityLicensingMode without a check that it is a defined
      // member.
      var result = ( LcOpSecurityLicensingMode )global::LcOpSecurity_Static_GetLicensingMode();

      return result;
    }

    [return: MarshalAs( UnmanagedType.U1 )]
    public static bool IsBeta(
      )
    {
      var result = global::LcOpSecurity_Static_IsBeta();

      return result;
    }

    [return: MarshalAs( UnmanagedType.U1 )]
    public static bool IsDevelopment(
      )
    {
      var result = global::LcOpSecurity_Static_IsDevelopment();

      return result;
    }

    public static unsafe LcOpSecurityProvider GetSecurityProvider(
      )
    {
      var result = global::LcOpSecurity_Static_GetSecurityProvider();
      // The provider wrapper is created with eEXTERNAL ownership, which marks the native provider
      // as not owned by the wrapper.
      return LcOpSecurityProvider.InternalCreator( ( IntPtr )result, NativeHandleOwnership.eEXTERNAL, null);
    }
    #endregion
  }

  #endregion
}
