/*
 * Exposes a native simulation task type saved item with five SimulationStatus slots: start, end,
 * underrun, overrun and simulation start. These are read and written through properties and,
 * internally, through Edit methods. Each getter runs RuntimeChecks as a read, asks the native item
 * for a status pointer and wraps it with NotOwnedMutable ownership and this item as parent. Each
 * setter runs RuntimeChecks as a write, rejects a null or disposed status, hands both native
 * pointers to the native setter and then keeps both wrappers alive. Static Initialise, Terminate
 * and IsInitialised forward to a separate native method class and act on no instance.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Timeliner
{
  public class SimulationTaskType : SavedItem
  {
    [SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )]
    [EditorBrowsable( EditorBrowsableState.Never )]
    protected SimulationTaskType( ref NativeHandleInit init )
      : base( ref init ) { }

    [SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )]
    [EditorBrowsable( EditorBrowsableState.Never )]
    public static new NativeHandle InternalFactory( ref NativeHandleInit reserved )
    {
      SimulationTaskType wrapper = new SimulationTaskType( ref reserved );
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

    internal unsafe LcTlSimulationTaskTypeItem* GetNativePtr()
    {
            return (LcTlSimulationTaskTypeItem*)NativeHandleImpl.GetHandle(this);
    }

    //==========================================================================
    // StartStatus property.
    //==========================================================================
    private unsafe SimulationStatus GetStartStatus()
    {
      // The second argument is true for reads and false for the setters and Edit methods
      // throughout this class.
      NativeHandleImpl.RuntimeChecks( this, true );
      // The wrapper is built over the pointer the native getter returns, with NotOwnedMutable
      // ownership and this item passed as parent.
      return SimulationStatus.InternalCreator( (IntPtr)LcTimelinerSimulationTaskTypeItemMethods.GetStartStatus1( GetNativePtr() ), NativeHandleOwnership.NotOwnedMutable, this );
    }

    private unsafe void SetStartStatus( SimulationStatus status )
    {
      NativeHandleImpl.RuntimeChecks( this, false );

      // The native pointer is taken after RuntimeChecks but before the argument tests, so a null
      // or disposed status throws only once the write check has passed.
      LcTlSimulationTaskTypeItem* arg0 = GetNativePtr();

      // The cast makes the null test resolve against the NativeHandle type, so any equality
      // operator NativeHandle declares is used instead of a bare reference compare.
      if ( null == (NativeHandle)status )
      {
        throw new ArgumentNullException( "status", "Argument 'status' is null" );
      }
      // Casting to object forces a plain reference test before IsDisposed is read; a disposed
      // status raises ArgumentException rather than ArgumentNullException.
      if ( (object)status != null && status.IsDisposed )
      {
        throw new ArgumentException( "Argument 'status' has been Disposed", "status" );
      }

      LcTlSimulationStatus* arg2 = (LcTlSimulationStatus*)NativeHandleImpl.GetHandle( status );

      // The native setter receives raw pointers only; the KeepAlive calls after it keep both
      // wrappers reachable until it returns, so the collector cannot reclaim them mid-call.
      LcTimelinerSimulationTaskTypeItemMethods.SetStartStatus1( arg0, arg2 );
      GC.KeepAlive( status );
      GC.KeepAlive( this );
    }

    /// <summary>
    /// Each get goes through GetStartStatus and each set through SetStartStatus, so reads and
    /// writes reach separate native entry points.
    /// </summary>
    public SimulationStatus StartStatus
    {
      get { return GetStartStatus(); }
      set { SetStartStatus( value ); }
    }

    //==========================================================================
    // EndStatus property.
    //==========================================================================
    private unsafe SimulationStatus GetEndStatus()
    {
      // Same read pattern as the start status, over the native end-status getter.
      NativeHandleImpl.RuntimeChecks( this, true );
      return SimulationStatus.InternalCreator( (IntPtr)LcTimelinerSimulationTaskTypeItemMethods.GetEndStatus1( GetNativePtr() ), NativeHandleOwnership.NotOwnedMutable, this );
    }

    private unsafe void SetEndStatus( SimulationStatus status )
    {
      // Same write sequence as SetStartStatus: write check, null test, disposed test, native call,
      // then KeepAlive on both wrappers.
      NativeHandleImpl.RuntimeChecks( this, false );

      LcTlSimulationTaskTypeItem* arg0 = GetNativePtr();

      if ( null == (NativeHandle)status )
      {
        throw new ArgumentNullException( "status", "Argument 'status' is null" );
      }
      if ( (object)status != null && status.IsDisposed )
      {
        throw new ArgumentException( "Argument 'status' has been Disposed", "status" );
      }

      LcTlSimulationStatus* arg2 = (LcTlSimulationStatus*)NativeHandleImpl.GetHandle( status );

      LcTimelinerSimulationTaskTypeItemMethods.SetEndStatus1( arg0, arg2 );
      GC.KeepAlive( status );
      GC.KeepAlive( this );
    }

    public SimulationStatus EndStatus
    {
      get { return GetEndStatus(); }
      set { SetEndStatus( value ); }
    }

    //==========================================================================
    // UnderrunStatus property.
    //==========================================================================
    private unsafe SimulationStatus GetUnderrunStatus()
    {
      NativeHandleImpl.RuntimeChecks( this, true );
      return SimulationStatus.InternalCreator( (IntPtr)LcTimelinerSimulationTaskTypeItemMethods.GetUnderrunStatus1( GetNativePtr() ), NativeHandleOwnership.NotOwnedMutable, this );
    }

    private unsafe void SetUnderrunStatus( SimulationStatus status )
    {
      NativeHandleImpl.RuntimeChecks( this, false );

      LcTlSimulationTaskTypeItem* arg0 = GetNativePtr();

      if ( null == (NativeHandle)status )
      {
        throw new ArgumentNullException( "status", "Argument 'status' is null" );
      }
      if ( (object)status != null && status.IsDisposed )
      {
        throw new ArgumentException( "Argument 'status' has been Disposed", "status" );
      }

      LcTlSimulationStatus* arg2 = (LcTlSimulationStatus*)NativeHandleImpl.GetHandle( status );

      LcTimelinerSimulationTaskTypeItemMethods.SetUnderrunStatus1( arg0, arg2 );
      GC.KeepAlive( status );
      GC.KeepAlive( this );
    }

    /// <summary>
    /// The overrun status below repeats this same get and set pattern, each direction with its own
    /// native entry point.
    /// </summary>
    public SimulationStatus UnderrunStatus
    {
      get { return GetUnderrunStatus(); }
      set { SetUnderrunStatus( value ); }
    }

    //==========================================================================
    // OverrunStatus property.
    //==========================================================================
    private unsafe SimulationStatus GetOverrunStatus()
    {
      NativeHandleImpl.RuntimeChecks( this, true );
      return SimulationStatus.InternalCreator( (IntPtr)LcTimelinerSimulationTaskTypeItemMethods.GetOverrunStatus1( GetNativePtr() ), NativeHandleOwnership.NotOwnedMutable, this );
    }

    private unsafe void SetOverrunStatus( SimulationStatus status )
    {
      NativeHandleImpl.RuntimeChecks( this, false );

      LcTlSimulationTaskTypeItem* arg0 = GetNativePtr();

      if ( null == (NativeHandle)status )
      {
        throw new ArgumentNullException( "status", "Argument 'status' is null" );
      }
      if ( (object)status != null && status.IsDisposed )
      {
        throw new ArgumentException( "Argument 'status' has been Disposed", "status" );
      }

      LcTlSimulationStatus* arg2 = (LcTlSimulationStatus*)NativeHandleImpl.GetHandle( status );

      LcTimelinerSimulationTaskTypeItemMethods.SetOverrunStatus1( arg0, arg2 );
      GC.KeepAlive( status );
      GC.KeepAlive( this );
    }

    public SimulationStatus OverrunStatus
    {
      get { return GetOverrunStatus(); }
      set { SetOverrunStatus( value ); }
    }

    //==========================================================================
    // SimulationStartStatus property.
    //==========================================================================
    private unsafe SimulationStatus GetSimStartStatus()
    {
      NativeHandleImpl.RuntimeChecks( this, true );
      // The simulation start status is read through GetSimStartStatus1 and wrapped like the other
      // four.
      return SimulationStatus.InternalCreator( (IntPtr)LcTimelinerSimulationTaskTypeItemMethods.GetSimStartStatus1( GetNativePtr() ), NativeHandleOwnership.NotOwnedMutable, this );
    }

    private unsafe void SetSimStartStatus( SimulationStatus status )
    {
      NativeHandleImpl.RuntimeChecks( this, false );

      LcTlSimulationTaskTypeItem* arg0 = GetNativePtr();

      if ( null == (NativeHandle)status )
      {
        throw new ArgumentNullException( "status", "Argument 'status' is null" );
      }
      if ( (object)status != null && status.IsDisposed )
      {
        throw new ArgumentException( "Argument 'status' has been Disposed", "status" );
      }

      LcTlSimulationStatus* arg2 = (LcTlSimulationStatus*)NativeHandleImpl.GetHandle( status );

      LcTimelinerSimulationTaskTypeItemMethods.SetSimStartStatus1( arg0, arg2 );
      GC.KeepAlive( status );
      GC.KeepAlive( this );
    }

    /// <summary>
    /// The public name SimulationStartStatus maps onto the SimStart accessors and native methods.
    /// </summary>
    public SimulationStatus SimulationStartStatus
    {
      get { return GetSimStartStatus(); }
      set { SetSimStartStatus( value ); }
    }

    //==========================================================================
    // Static queries.
    //==========================================================================
    internal static new int GetSavedItemType()
    {
      // Declared new to hide SavedItem's version; the type code comes from the native method class
      // and is not interpreted here.
      return LcTimelinerSimulationTaskTypeItemMethods.GetSavedItemType1();
    }

    //==========================================================================
    // Internal methods for modification that are not accessible from API.
    //==========================================================================

    internal static void Initialise()
    {
      // Initialise, Terminate and IsInitialised call LcTlSimulationTaskTypeItemMethods, not the
      // LcTimelinerSimulationTaskTypeItemMethods class that the instance accessors use.
      LcTlSimulationTaskTypeItemMethods.Initialise();
    }


    internal static void Terminate()
    {
      LcTlSimulationTaskTypeItemMethods.Terminate();
    }


    [return: MarshalAs( UnmanagedType.U1 )]
    internal static bool IsInitialised()
    {
      return LcTlSimulationTaskTypeItemMethods.IsInitialised1();
    }


    internal unsafe SimulationStatus EditStartStatus()
    {
      // Edit methods resemble the getters, but they pass false to RuntimeChecks and call the
      // native Edit entry points; the result is wrapped the same way, with NotOwnedMutable
      // ownership and this item as parent.
      NativeHandleImpl.RuntimeChecks( this, false );
      return SimulationStatus.InternalCreator( (IntPtr)LcTimelinerSimulationTaskTypeItemMethods.EditStartStatus1( GetNativePtr() ), NativeHandleOwnership.NotOwnedMutable, this );
    }


    internal unsafe SimulationStatus EditEndStatus()
    {
      // Edit counterpart of GetEndStatus; the remaining Edit methods below follow the same shape
      // for the underrun, overrun and simulation start statuses.
      NativeHandleImpl.RuntimeChecks( this, false );
      return SimulationStatus.InternalCreator( (IntPtr)LcTimelinerSimulationTaskTypeItemMethods.EditEndStatus1( GetNativePtr() ), NativeHandleOwnership.NotOwnedMutable, this );
    }


    internal unsafe SimulationStatus EditUnderrunStatus()
    {
      NativeHandleImpl.RuntimeChecks( this, false );
      return SimulationStatus.InternalCreator( (IntPtr)LcTimelinerSimulationTaskTypeItemMethods.EditUnderrunStatus1( GetNativePtr() ), NativeHandleOwnership.NotOwnedMutable, this );
    }


    internal unsafe SimulationStatus EditOverrunStatus()
    {
      NativeHandleImpl.RuntimeChecks( this, false );
      return SimulationStatus.InternalCreator( (IntPtr)LcTimelinerSimulationTaskTypeItemMethods.EditOverrunStatus1( GetNativePtr() ), NativeHandleOwnership.NotOwnedMutable, this );
    }


    internal unsafe SimulationStatus EditSimStartStatus()
    {
      NativeHandleImpl.RuntimeChecks( this, false );
      return SimulationStatus.InternalCreator( (IntPtr)LcTimelinerSimulationTaskTypeItemMethods.EditSimStartStatus1( GetNativePtr() ), NativeHandleOwnership.NotOwnedMutable, this );
    }
  }
}
