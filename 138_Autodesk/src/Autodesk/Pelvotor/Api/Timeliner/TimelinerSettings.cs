using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

using Autodesk.Pelvotor.Internal;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop.ComApi;

namespace Autodesk.Pelvotor.Api.Timeliner
{
  /// <summary>
  /// A saved item holding Timeliner-wide settings, currently the default simulation status given to
  /// new tasks.
  /// </summary>
  public partial class TimelinerSettings : SavedItem
  {
    #region Constructors and Static Factories

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )]
    protected TimelinerSettings(ref NativeHandleInit init) : base(ref init)
    {
    }

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      var ret = new TimelinerSettings(ref reserved);
      // The settings wrapper owns the native handle once it is created.
      NativeHandleImpl.GetOwnership(ret);
      return ret;
    }

    #endregion

    #region Properties

    /// <summary>
    /// <para>
    /// Checks whether or not the saved item is read-only.
    /// </para>
    /// <para>
    /// Read-only or partially-listed selection sets ?rarely used, are applicable to a select few listings only, and are not supported
    /// unless expressly mentioned. For all others this property returns <c>true</c> if the object is either constant (eg
    /// client-supplied) or can only be changed using a command.
    /// </para>
    /// </summary>
    public override bool IsReadOnly
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get { return InternalIsReadOnlyByOwnership(); }
    }

    internal unsafe LcTlSettingsItem *GetNativePtr()
    {
      var ret = (LcTlSettingsItem*)(void*)(IntPtr) NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this); return ret;
    }

    #endregion

    /// <summary>
    /// The returned status is borrowed from the settings item with collection ownership. Holding it
    /// past the settings' lifetime leaves a dangling native pointer.
    /// </summary>
    private unsafe SimulationStatus GetDefaultSimulationStatus() 
    { 
      NativeHandleImpl.RuntimeChecks(this, true);
      return SimulationStatus.InternalCreator((IntPtr) (void*) Module1.zw( GetNativePtr() ) , NativeHandleOwnership.kCollection, this);; 
    }

    /// <summary>
    /// The write check comes before the argument checks, so a read-only settings item fails first
    /// even when status is null.
    /// </summary>
    private unsafe void SetDefaultSimulationStatus(SimulationStatus status) 
    { 
      NativeHandleImpl.RuntimeChecks(this, false);
      LcTlSettingsItem* _interop_this_ = GetNativePtr();
      if ( null == ( (NativeHandle) status ) )
      { throw new ArgumentNullException("status", @"Argument 'status' is null"); }
      // A disposed status has no native handle, so it is rejected before GetHandle would fail on
      // it.
      if ( (Object) status != null && status.IsDisposed )
      { throw new ArgumentException("Argument 'status' has been Disposed", "status"); }
      var tempstatus = NativeHandleImpl.GetHandle(status);
      LcTlSimulationStatus* _interop_status = (LcTlSimulationStatus*)(void*)(IntPtr) tempstatus;
      // The native setter receives the status's pointer. Keeping status alive covers the full
      // call.
      Module1.zx( _interop_this_,_interop_status );
      GC.KeepAlive( status ); GC.KeepAlive( this );
    }

    /// <summary>
    /// Returns or sets the simulation status to be used as the default starting simulation status for new
    /// tasks added to the timeliner.
    /// </summary>
    public SimulationStatus DefaultSimulationStatus 
    { 
      get { return GetDefaultSimulationStatus();}
      set { SetDefaultSimulationStatus(value); } 
    }

  }
}
