/*
 * Exposes a native timeliner settings saved item through a single property,
 * DefaultSimulationStatus. Reading wraps the native status pointer with NotOwnedMutable ownership
 * and the settings item as parent. Writing runs the write check, rejects a null or disposed
 * status, passes both native pointers to the native setter and keeps both wrappers alive until it
 * returns. Read-only state follows the ownership of the handle.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Timeliner
{
  public class TimelinerSettings : SavedItem
  {
    [SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )]
    [EditorBrowsable( EditorBrowsableState.Never )]
    protected TimelinerSettings( ref NativeHandleInit init )
      : base( ref init ) { }

    [EditorBrowsable( EditorBrowsableState.Never )]
    [SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )]
    public static NativeHandle InternalFactory( ref NativeHandleInit reserved )
    {
      TimelinerSettings wrapper = new TimelinerSettings( ref reserved );
      NativeHandleImpl.GetOwnership( wrapper );
      return wrapper;
    }

    //==========================================================================
    // Standard Properties.
    //==========================================================================
    public override bool IsReadOnly
    {
      [return: MarshalAs( UnmanagedType.U1 )]
      get { return InternalIsReadOnlyByOwnership(); }
    }

    internal unsafe LcTlSettingsItem* GetNativePtr()
    {
            return (LcTlSettingsItem*)NativeHandleImpl.GetHandle(this);
    }

    //==========================================================================
    // DefaultSimulationStatus property.
    //==========================================================================
    private unsafe SimulationStatus GetDefaultSimulationStatus()
    {
      NativeHandleImpl.RuntimeChecks( this, true );
      // Each read builds its wrapper from the pointer the native getter returns at that moment.
      return SimulationStatus.InternalCreator( (IntPtr)LcTimelinerSettingsItemMethods.GetDefaultSimulationStatus1( GetNativePtr() ), NativeHandleOwnership.NotOwnedMutable, this );
    }

    private unsafe void SetDefaultSimulationStatus( SimulationStatus status )
    {
      NativeHandleImpl.RuntimeChecks( this, false );

      LcTlSettingsItem* arg0 = GetNativePtr();

      // A null status throws ArgumentNullException and a disposed one ArgumentException, both
      // before any native call.
      if ( null == (NativeHandle)status )
      {
        throw new ArgumentNullException( "status", "Argument 'status' is null" );
      }
      if ( (object)status != null && status.IsDisposed )
      {
        throw new ArgumentException( "Argument 'status' has been Disposed", "status" );
      }

      LcTlSimulationStatus* arg2 = (LcTlSimulationStatus*)NativeHandleImpl.GetHandle( status );

      LcTimelinerSettingsItemMethods.SetDefaultSimulationStatus1( arg0, arg2 );
      // KeepAlive holds both wrappers until the native setter, which sees only raw pointers, has
      // returned.
      GC.KeepAlive( status );
      GC.KeepAlive( this );
    }

    public SimulationStatus DefaultSimulationStatus
    {
      get { return GetDefaultSimulationStatus(); }
      set { SetDefaultSimulationStatus( value ); }
    }
  }
}
