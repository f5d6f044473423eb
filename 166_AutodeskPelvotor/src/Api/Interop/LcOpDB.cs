/*
 * Wraps a native LcOpDB object as a handle whose static members forward straight to native calls.
 * They count and fetch exchange packages and plugins, read the control mode, switch state-watcher
 * plugins on and off, and signal application start-up and shutdown. Fetched packages and plugins
 * come back as eEXTERNAL wrappers, so the native side keeps ownership of them. The instance
 * members build wrappers from raw pointers and release the native object according to the
 * ownership recorded on the handle.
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


  #region LcOpDB

  public class LcOpDB : NativeHandle
  {

    #region Public Methods

    /// <summary>
    /// Releases the native object as its ownership requires, then zeroes the handle, so a second
    /// call finds a null pointer and skips every release step. When queue is true, weak references
    /// are dropped through the native weak-reference release and owned objects through
    /// InternalRelease. When queue is false, weak references go through CleanupAnyWeakRef and owned
    /// objects are deleted directly. Ownership values with no case, such as eEXTERNAL on the
    /// non-queued path, release nothing.
    /// </summary>
    [EditorBrowsable( EditorBrowsableState.Never )]
    protected override unsafe void InternalCleanup(
      [MarshalAs( UnmanagedType.U1 )]
      bool queue
      )
    {
      // An eEXTERNAL handle must never reach the queued path; this throws instead of releasing
      // memory the wrapper does not own.
      if( queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this) ) { throw new InvalidOperationException("Internal error: !Api::Interop::LcOpDB should be supressed for eEXTERNAL"); }
      var ptr = ( global::LcOpDB* )NativeHandleImpl.GetHandle(this);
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
                  // The stored weak reference is cleared before it is released, so a repeated
                  // cleanup cannot release the same reference twice.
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

          case NativeHandleOwnership.eWRAPPER:
          case NativeHandleOwnership.eREF_COUNTED:
            if (queue)
            {
              var comPtr = ( global::LcOpDB* )NativeHandleImpl.GetHandle(this);
              GC.KeepAlive(this);
              NativeFunctions.LcOpDB_InternalRelease( comPtr);
            }
            else
            {
              var ownPtr = ( global::LcOpDB* )NativeHandleImpl.GetHandle(this);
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
    protected LcOpDB(
      ref NativeHandleInit init
      ) : base( ref init )
    {
    }

    [SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )] [EditorBrowsable( EditorBrowsableState.Never )]
    public static new NativeHandle InternalFactory(
      ref NativeHandleInit reserved
      )
    {
      var result = new LcOpDB(ref reserved);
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
    public static unsafe LcOpDB InternalCreator(
      IntPtr handleIn,
      NativeHandleOwnership ownership,
      NativeHandle parent
      )
    {
      var result = default(LcOpDB);
      var validate = ( global::LcOpDB* )handleIn.ToPointer();
      // A zero pointer yields null instead of a wrapper around nothing.
      if ((IntPtr) validate == (IntPtr) 0) { return null; };
      NativeHandleInit init;
      init.NativePtr = validate;
      init.Ownership = ownership;
      init.Source = parent;
      result = new LcOpDB(ref init);
      NativeHandleImpl.GetOwnership(result);
      return result;
    }

    internal unsafe global::LcOpDB* GetNativePtr()
    {
      var result = ( global::LcOpDB* )NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      return result;
    }

    public static int GetNumExchangePackages(
      )
    {
      var result = NativeFunctions.LcOpDB_Static_GetNumExchangePackages();

      return result;
    }

    public static unsafe LcOpExchangePackage GetExchangePackage(
      int index
      )
    {
      var arg_index = index;
      // The index goes to native code unchecked; the managed side does no range test against
      // GetNumExchangePackages.
      var result = NativeFunctions.LcOpDB_Static_GetExchangePackage(arg_index);
      GC.KeepAlive(index);
      return LcOpExchangePackage.InternalCreator( ( IntPtr )result, NativeHandleOwnership.eEXTERNAL, null);
    }

    public static int GetNumPlugins(
      )
    {
      var result = NativeFunctions.LcOpDB_Static_GetNumPlugins();

      return result;
    }

    public static unsafe LcOpPlugin GetPlugin(
      int index
      )
    {
      var arg_index = index;
      // As in GetExchangePackage, the index is unchecked and the result is wrapped as eEXTERNAL.
      var result = NativeFunctions.LcOpDB_Static_GetPlugin(arg_index);
      GC.KeepAlive(index);
      return LcOpPlugin.InternalCreator( ( IntPtr )result, NativeHandleOwnership.eEXTERNAL, null);
    }

    public static LcOpDBEMode GetControlMode(
      )
    {
      // The native mode value is cast straight to LcOpDBEMode, with no check that it matches a
      // defined member.
      var result = ( LcOpDBEMode )NativeFunctions.LcOpDB_Static_GetControlMode();

      return result;
    }

    public static void ActivateStateWatcherPlugins(
      )
    {
      NativeFunctions.LcOpDB_Static_ActivateStateWatcherPlugins();
    }

    public static void AppInitialising(
      )
    {
      NativeFunctions.LcOpDB_Static_AppInitialising();
    }

    public static void AppTerminating(
      )
    {
      NativeFunctions.LcOpDB_Static_AppTerminating();
    }

    public static void DeactivateStateWatcherPlugins(
      )
    {
      NativeFunctions.LcOpDB_Static_DeactivateStateWatcherPlugins();
    }
    #endregion
  }

  #endregion
}
