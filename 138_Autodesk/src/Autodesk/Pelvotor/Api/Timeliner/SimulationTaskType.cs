/*
 * Wraps a native simulation task type item so managed code can read and replace its five
 * SimulationStatus values: start, end, underrun, overrun and simulation start. Each public
 * property forwards to a private getter and setter pair. That pair runs
 * NativeHandleImpl.RuntimeChecks, takes the raw pointer from GetNativePtr and calls its own
 * Module1 entry point. Getters wrap the returned native pointer in a SimulationStatus with
 * kCollection ownership and this item as parent. Setters reject a null or disposed status, pass
 * its native handle on, and keep both wrappers alive until the native call returns. Internal Edit
 * accessors and static initialise, terminate and query hooks also forward straight to native code.
 */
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
  /// <para>
  /// Represents a <see cref="TimelinerTaskType"/> that has some data associated with it about the visibility, appearance, and position of the 
  /// <see cref="ModelItem"/> <see cref="ModelGeometry"/> used by synchronized tasks.
  /// </para>
  /// <para>
  /// See <see cref="Autodesk.Navisworks.Api.Timeliner"/> for a full overview of the Timeliner API <see href="../../../dotnet_api_and_customization/Timeliner.html">more</see>
  /// </para>
  /// </summary>
  public class SimulationTaskType : SavedItem
  {
    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )]
    protected SimulationTaskType(ref NativeHandleInit init) : base(ref init){}

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      // The interop layer uses this factory to build a wrapper around an existing native handle;
      // the constructor only hands init to the base class.
      var ret = new SimulationTaskType(ref reserved);
      // Ownership is settled through NativeHandleImpl before the wrapper is returned, so no caller
      // sees it beforehand.
      NativeHandleImpl.GetOwnership(ret);
      return ret;
    }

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
      // Read-only state comes from the ownership recorded for this handle, not from a native
      // query.
      [return: MarshalAs(UnmanagedType.U1)]
      get { return InternalIsReadOnlyByOwnership(); }
    }

    internal unsafe LcTlSimulationTaskTypeItem *GetNativePtr()
    {
      // The handle held by NativeHandleImpl is cast straight to the native item pointer; nothing
      // checks its type.
      var ret = (LcTlSimulationTaskTypeItem*)(void*)(IntPtr) NativeHandleImpl.GetHandle(this);
      // KeepAlive only covers the lookup; a caller that keeps using the pointer must keep this
      // object reachable, as the setters do with their final KeepAlive.
      GC.KeepAlive(this); return ret;
    }

    private unsafe SimulationStatus GetStartStatus() 
    { 
      // Read path: every getter passes true here, while every setter and Edit method passes false.
      NativeHandleImpl.RuntimeChecks(this, true);
      // The native pointer is wrapped with kCollection ownership and this task type as parent, so
      // the status stays tied to this item.
      return SimulationStatus.InternalCreator((IntPtr) (void*) Module1.aac( GetNativePtr() ) , NativeHandleOwnership.kCollection, this);; 
    }

    private unsafe void SetStartStatus(SimulationStatus status) 
    { 
      // The write-mode check runs before the argument is validated, so any exception it raises
      // comes first.
      NativeHandleImpl.RuntimeChecks(this, false);
      // The item pointer is fetched once and reused for the native call below.
      LcTlSimulationTaskTypeItem* _interop_this_ = GetNativePtr();
      // The test is made on the NativeHandle type; a null status throws ArgumentNullException and
      // nothing is written.
      if ( null == ( (NativeHandle) status ) )
      { throw new ArgumentNullException("status", @"Argument 'status' is null"); }
      // A disposed status is also rejected before its handle is read, because its native handle
      // cannot be passed on.
      if ( (Object) status != null && status.IsDisposed )
      { throw new ArgumentException("Argument 'status' has been Disposed", "status"); }
      var tempstatus = NativeHandleImpl.GetHandle(status);
      // The status handle is cast to the native status type that the setter entry point expects.
      LcTlSimulationStatus* _interop_status = (LcTlSimulationStatus*)(void*)(IntPtr) tempstatus;
      Module1.aad( _interop_this_,_interop_status );
      // Both wrappers stay reachable until the native setter has returned, so neither can be
      // collected while its pointer is still in use.
      GC.KeepAlive( status ); GC.KeepAlive( this );
    }

    /// <summary>
    /// Returns or sets the <see cref="SimulationStatus"/> to be used during the start phase.
    /// </summary>
    public SimulationStatus StartStatus 
    { 
      // Every phase property pairs get and set this way; only the entry points differ: aac/aad for
      // start, aae/aaf for end, aag/aah for underrun, aai/aaj for overrun and aak/aal for
      // simulation start.
      get { return GetStartStatus();}
      set { SetStartStatus(value); } 
    }
    private unsafe SimulationStatus GetEndStatus() 
    { 
      NativeHandleImpl.RuntimeChecks(this, true);
      // Same read pattern as GetStartStatus, with the end-phase entry point.
      return SimulationStatus.InternalCreator((IntPtr) (void*) Module1.aae( GetNativePtr() ) , NativeHandleOwnership.kCollection, this);; 
    }

    private unsafe void SetEndStatus(SimulationStatus status) 
    { 
      NativeHandleImpl.RuntimeChecks(this, false);
      LcTlSimulationTaskTypeItem* _interop_this_ = GetNativePtr();
      if ( null == ( (NativeHandle) status ) )
      { throw new ArgumentNullException("status", @"Argument 'status' is null"); }
      if ( (Object) status != null && status.IsDisposed )
      { throw new ArgumentException("Argument 'status' has been Disposed", "status"); }
      var tempstatus = NativeHandleImpl.GetHandle(status);
      LcTlSimulationStatus* _interop_status = (LcTlSimulationStatus*)(void*)(IntPtr) tempstatus;
      // Validation and lifetime rules match SetStartStatus; only the target phase differs.
      Module1.aaf( _interop_this_,_interop_status );
      GC.KeepAlive( status ); GC.KeepAlive( this );
    }

    /// <summary>
    /// Returns or sets the <see cref="SimulationStatus"/> to be used during the end phase.
    /// </summary>
    public SimulationStatus EndStatus 
    { 
      get { return GetEndStatus();}
      set { SetEndStatus(value); } 
    }
    private unsafe SimulationStatus GetUnderrunStatus() 
    { 
      NativeHandleImpl.RuntimeChecks(this, true);
      return SimulationStatus.InternalCreator((IntPtr) (void*) Module1.aag( GetNativePtr() ) , NativeHandleOwnership.kCollection, this);; 
    }

    private unsafe void SetUnderrunStatus(SimulationStatus status) 
    { 
      NativeHandleImpl.RuntimeChecks(this, false);
      LcTlSimulationTaskTypeItem* _interop_this_ = GetNativePtr();
      if ( null == ( (NativeHandle) status ) )
      { throw new ArgumentNullException("status", @"Argument 'status' is null"); }
      if ( (Object) status != null && status.IsDisposed )
      { throw new ArgumentException("Argument 'status' has been Disposed", "status"); }
      var tempstatus = NativeHandleImpl.GetHandle(status);
      LcTlSimulationStatus* _interop_status = (LcTlSimulationStatus*)(void*)(IntPtr) tempstatus;
      // Writes the underrun-phase status, with the same null and disposed checks already passed
      // above.
      Module1.aah( _interop_this_,_interop_status );
      GC.KeepAlive( status ); GC.KeepAlive( this );
    }

    /// <summary>
    /// Returns or sets the <see cref="SimulationStatus"/> to be used during the underrun phase.
    /// </summary>
    public SimulationStatus UnderrunStatus 
    { 
      get { return GetUnderrunStatus();}
      set { SetUnderrunStatus(value); } 
    }
    private unsafe SimulationStatus GetOverrunStatus() 
    { 
      NativeHandleImpl.RuntimeChecks(this, true);
      return SimulationStatus.InternalCreator((IntPtr) (void*) Module1.aai( GetNativePtr() ) , NativeHandleOwnership.kCollection, this);; 
    }

    private unsafe void SetOverrunStatus(SimulationStatus status) 
    { 
      NativeHandleImpl.RuntimeChecks(this, false);
      LcTlSimulationTaskTypeItem* _interop_this_ = GetNativePtr();
      if ( null == ( (NativeHandle) status ) )
      { throw new ArgumentNullException("status", @"Argument 'status' is null"); }
      if ( (Object) status != null && status.IsDisposed )
      { throw new ArgumentException("Argument 'status' has been Disposed", "status"); }
      var tempstatus = NativeHandleImpl.GetHandle(status);
      LcTlSimulationStatus* _interop_status = (LcTlSimulationStatus*)(void*)(IntPtr) tempstatus;
      // Writes the overrun-phase status once both checks have passed.
      Module1.aaj( _interop_this_,_interop_status );
      GC.KeepAlive( status ); GC.KeepAlive( this );
    }

    /// <summary>
    /// Returns or sets the <see cref="SimulationStatus"/> to be used during the overrun phase.
    /// </summary>
    public SimulationStatus OverrunStatus 
    { 
      get { return GetOverrunStatus();}
      set { SetOverrunStatus(value); } 
    }
    private unsafe SimulationStatus GetSimStartStatus() 
    { 
      NativeHandleImpl.RuntimeChecks(this, true);
      return SimulationStatus.InternalCreator((IntPtr) (void*) Module1.aak( GetNativePtr() ) , NativeHandleOwnership.kCollection, this);; 
    }

    private unsafe void SetSimStartStatus(SimulationStatus status) 
    { 
      NativeHandleImpl.RuntimeChecks(this, false);
      LcTlSimulationTaskTypeItem* _interop_this_ = GetNativePtr();
      if ( null == ( (NativeHandle) status ) )
      { throw new ArgumentNullException("status", @"Argument 'status' is null"); }
      if ( (Object) status != null && status.IsDisposed )
      { throw new ArgumentException("Argument 'status' has been Disposed", "status"); }
      var tempstatus = NativeHandleImpl.GetHandle(status);
      LcTlSimulationStatus* _interop_status = (LcTlSimulationStatus*)(void*)(IntPtr) tempstatus;
      // Writes the simulation-start status through aal, the last of the five setters.
      Module1.aal( _interop_this_,_interop_status );
      GC.KeepAlive( status ); GC.KeepAlive( this );
    }

    /// <summary>
    /// Returns or sets the <see cref="SimulationStatus"/> to be used during the simulation start phase.
    /// </summary>
    public SimulationStatus SimulationStartStatus 
    { 
      get { return GetSimStartStatus();}
      set { SetSimStartStatus(value); } 
    }
    #region Internals
    /// <summary>
    /// The new modifier hides the SavedItem member; this class reports the fixed code 62, while
    /// TimelinerDataSource reports 60.
    /// </summary>
    new internal static Int32 GetSavedItemType()
    {
      return 62;
    } // GetSavedItemType

    /// <summary>
    /// These three static hooks keep no managed state; each one forwards directly to a native call.
    /// </summary>
    internal static void Initialise()
    {
      Module1.agl();
    }

    internal static void Terminate()
    {
      Module1.agk();
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static Boolean IsInitialised()
    {
      // Returns the native side's answer unchanged, marshalled as a one-byte boolean.
      return Module1.agj();
    }

    /// <summary>
    /// The Edit accessors reach the same five phases through separate entry points, aam to aaq.
    /// Unlike the getters they use the write-mode check, but they wrap results the same way.
    /// </summary>
    internal unsafe SimulationStatus EditStartStatus()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      return SimulationStatus.InternalCreator((IntPtr) (void*) Module1.aam( GetNativePtr() ) , NativeHandleOwnership.kCollection, this);;
    }

    internal unsafe SimulationStatus EditEndStatus()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      // Write-mode counterpart of GetEndStatus; the result is still parented to this item.
      return SimulationStatus.InternalCreator((IntPtr) (void*) Module1.aan( GetNativePtr() ) , NativeHandleOwnership.kCollection, this);;
    }

    internal unsafe SimulationStatus EditUnderrunStatus()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      return SimulationStatus.InternalCreator((IntPtr) (void*) Module1.aao( GetNativePtr() ) , NativeHandleOwnership.kCollection, this);;
    }

    internal unsafe SimulationStatus EditOverrunStatus()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      // Overrun phase through aap, checked as a write like the other Edit accessors.
      return SimulationStatus.InternalCreator((IntPtr) (void*) Module1.aap( GetNativePtr() ) , NativeHandleOwnership.kCollection, this);;
    }

    internal unsafe SimulationStatus EditSimStartStatus()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      // Simulation-start phase through aaq, the last of the five Edit accessors.
      return SimulationStatus.InternalCreator((IntPtr) (void*) Module1.aaq( GetNativePtr() ) , NativeHandleOwnership.kCollection, this);;
    }
    #endregion
  }
}
