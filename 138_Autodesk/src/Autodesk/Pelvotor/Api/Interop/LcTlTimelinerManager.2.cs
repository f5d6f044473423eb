/*
 * Wraps a native timeliner manager object in a managed handle derived from LcOpStateWatcher, and
 * adds three static calls that forward straight to native methods without touching any instance.
 * Instances come from InternalFactory, which builds the wrapper and only then has NativeHandleImpl
 * take ownership of its native handle before returning it.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
  public class LcTlTimelinerManager : LcOpStateWatcher
  {
    [SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )]
    [EditorBrowsable( EditorBrowsableState.Never )]
    protected LcTlTimelinerManager( ref NativeHandleInit init )
      : base(ref init) { }

    [EditorBrowsable( EditorBrowsableState.Never )]
    [SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )]
    public static NativeHandle InternalFactory( ref NativeHandleInit reserved )
    {
      LcTlTimelinerManager wrapper = new LcTlTimelinerManager( ref reserved );
      NativeHandleImpl.GetOwnership( wrapper );
      return wrapper;
    }

    //==========================================================================
    // Standard Properties.
    //==========================================================================

    public override bool IsReadOnly
    {
      // Always false, unlike the saved-item wrappers in this namespace, which ask
      // InternalIsReadOnlyByOwnership.
      [return: MarshalAs( UnmanagedType.U1 )]
      get { return false; }
    }

    internal unsafe global::LcTlTimelinerManager* GetNativePtr()
    {
      // Reinterprets the handle that NativeHandleImpl stores for this wrapper as a pointer to the
      // native manager type.
      return (global::LcTlTimelinerManager*)NativeHandleImpl.GetHandle( this );
    }

    //==========================================================================
    // Static methods.
    //==========================================================================
    [return: MarshalAs( UnmanagedType.U1 )]
    public static bool IsValid()
    {
      // Static, so it reports on native state rather than on any wrapper instance.
      return LcTlTimelinerManagerMethods.IsValid1();
    }


    public static void TerminateState()
    {
      LcTlTimelinerManagerMethods.TerminateState();
    }


    public static Int64 GetComPluginContainer()
    {
      return LcTlTimelinerManagerMethods.GetComPluginContainer();
    }
  }
}
