/*
 * Exposes a native export plugin's operations to managed callers: checking whether export is
 * possible, showing its dialog, running the export with or without a progress callback, and
 * beginning, querying and ending an export context. Each method follows one pattern: RuntimeChecks
 * runs on this wrapper, the native pointers of this and of the arguments are read, a disposed
 * argument is rejected, a null argument is passed as a null pointer, and the native
 * ExportPluginResource call runs. Every wrapper involved is then kept alive until that call
 * returns. Nothing here requires BeginContext and EndContext to be paired; each call forwards on
 * its own.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
  using Autodesk.Pelvotor.Internal.ApiImplementation;
  using System;
  using System.ComponentModel;
  using System.Diagnostics.CodeAnalysis;
  using System.Runtime.InteropServices;
  using System.Security.Permissions;

  #region LcOpExportPlugin

  public class LcOpExportPlugin : LcOpPlugin
  {
    #region Protected Constructors

    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable( EditorBrowsableState.Never )]
    protected LcOpExportPlugin(
      ref NativeHandleInit init
      ) : base( ref init )
    {
    }

    [SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )] [EditorBrowsable( EditorBrowsableState.Never )]
    public static new NativeHandle InternalFactory(
      ref NativeHandleInit reserved
      )
    {
      var result = new LcOpExportPlugin(ref reserved);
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

    internal unsafe global::LcOpExportPlugin* GetNativePtr()
    {
      var result = ( global::LcOpExportPlugin* )NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      return result;
    }

    #endregion
    #region Public Methods

    [return: MarshalAs( UnmanagedType.U1 )]
    public unsafe bool CanExport(
      LcOpPluginCaps reason,
      LcOpState state
      )
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      var arg_this = ( global::LcOpExportPlugin* )NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      { if( null != state && state.IsDisposed ) { throw new ArgumentException("Argument 'state' has been Disposed", "state"); } }
      // A null state is allowed and reaches the native call as a null pointer; a disposed one has
      // already been rejected with ArgumentException.
      var arg_state = ( global::LcOpState* )null;
      if( state != null ) { arg_state = ( global::LcOpState* )NativeHandleImpl.GetHandle(state); }
      // The reason crosses as its underlying uint value, so any LcOpPluginCaps value or
      // combination passes through unchanged.
      var result = NativeFunctions.ExportPluginResource_CanExport(arg_this, ( uint )reason, arg_state);
      // These keep the argument wrappers reachable until the native call returns, so finalization
      // cannot free the objects behind the raw pointers during the call.
      GC.KeepAlive(reason);
      GC.KeepAlive(state);
      GC.KeepAlive(this);
      return result;
    }

    /// <summary>
    /// Handles its arguments the same way as CanExport; the returned flag is whatever the native
    /// dialog call reports.
    /// </summary>
    [return: MarshalAs( UnmanagedType.U1 )]
    public unsafe bool Dialog(
      LcOpPluginCaps reason,
      LcOpState state
      )
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      var arg_this = ( global::LcOpExportPlugin* )NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      { if( null != state && state.IsDisposed ) { throw new ArgumentException("Argument 'state' has been Disposed", "state"); } }
      var arg_state = ( global::LcOpState* )null;
      if( state != null ) { arg_state = ( global::LcOpState* )NativeHandleImpl.GetHandle(state); }
      var result = NativeFunctions.ExportPluginResource_Dialog(arg_this, ( uint )reason, arg_state);
      GC.KeepAlive(reason);
      GC.KeepAlive(state);
      GC.KeepAlive(this);
      return result;
    }

    /// <summary>
    /// Export without progress reporting: the progress pointer is set to null explicitly, which
    /// gives the same native call as passing a null cb to the overload below.
    /// </summary>
    public unsafe LcOpPluginExportStatus Export(
      LcOpPluginCaps reason,
      LcOpState state
      )
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      var arg_this = ( global::LcOpExportPlugin* )NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      { if( null != state && state.IsDisposed ) { throw new ArgumentException("Argument 'state' has been Disposed", "state"); } }
      global::LcOpProgress* arg_cb;
      var arg_state = ( global::LcOpState* )null;
      if( state != null ) { arg_state = ( global::LcOpState* )NativeHandleImpl.GetHandle(state); }
      arg_cb = null;
      // Both overloads pass null as the trailing argument.
      var result = NativeFunctions.ExportPluginResource_Export(arg_this, ( uint )reason, arg_state, arg_cb, null);
      GC.KeepAlive(reason);
      GC.KeepAlive(state);
      GC.KeepAlive(this);
      // The native status code is cast to LcOpPluginExportStatus without a check that it is a
      // defined member.
      return (LcOpPluginExportStatus) result;
    }

    public unsafe LcOpPluginExportStatus Export(
      LcOpPluginCaps reason,
      LcOpState state,
      Progress cb
      )
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      var arg_this = ( global::LcOpExportPlugin* )NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      { if( null != state && state.IsDisposed ) { throw new ArgumentException("Argument 'state' has been Disposed", "state"); } }
      { if( null != cb && cb.IsDisposed ) { throw new ArgumentException("Argument 'cb' has been Disposed", "cb"); } }
      var arg_state = ( global::LcOpState* )null;
      if( state != null ) { arg_state = ( global::LcOpState* )NativeHandleImpl.GetHandle(state); }
      var arg_cb = ( global::LcOpProgress* )null;
      // A null cb gives a null progress pointer, the same as in the two-argument overload; a
      // disposed cb was rejected above.
      if( cb != null ) { arg_cb = ( global::LcOpProgress* )NativeHandleImpl.GetHandle(cb); }
      var result = NativeFunctions.ExportPluginResource_Export(arg_this, ( uint )reason, arg_state, arg_cb, null);
      GC.KeepAlive(reason);
      GC.KeepAlive(state);
      GC.KeepAlive(cb);
      GC.KeepAlive(this);
      return (LcOpPluginExportStatus) result;
    }

    /// <summary>
    /// Forwards to the native begin-context call. No managed state records that a context is open,
    /// so pairing it with EndContext is left to the caller and the native side.
    /// </summary>
    public unsafe void BeginContext(
      LcOpState state
      )
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      var arg_this = ( global::LcOpExportPlugin* )NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      { if( null != state && state.IsDisposed ) { throw new ArgumentException("Argument 'state' has been Disposed", "state"); } }
      var arg_state = ( global::LcOpState* )null;
      if( state != null ) { arg_state = ( global::LcOpState* )NativeHandleImpl.GetHandle(state); }
      NativeFunctions.ExportPluginResource_BeginContext(arg_this, arg_state);
      GC.KeepAlive(state);
      GC.KeepAlive(this);
    }

    public unsafe LcOpExportPluginContextState GetContextState(
      LcOpState state
      )
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      var arg_this = ( global::LcOpExportPlugin* )NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      { if( null != state && state.IsDisposed ) { throw new ArgumentException("Argument 'state' has been Disposed", "state"); } }
      var arg_state = ( global::LcOpState* )null;
      if( state != null ) { arg_state = ( global::LcOpState* )NativeHandleImpl.GetHandle(state); }
      // The native context state is cast to LcOpExportPluginContextState unchecked.
      var result = ( LcOpExportPluginContextState )NativeFunctions.ExportPluginResource_GetContextState(arg_this, arg_state);
      GC.KeepAlive(state);
      GC.KeepAlive(this);
      return result;
    }

    /// <summary>
    /// Mirrors BeginContext, with the same null and disposed rules for state.
    /// </summary>
    public unsafe void EndContext(
      LcOpState state
      )
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      var arg_this = ( global::LcOpExportPlugin* )NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      { if( null != state && state.IsDisposed ) { throw new ArgumentException("Argument 'state' has been Disposed", "state"); } }
      var arg_state = ( global::LcOpState* )null;
      if( state != null ) { arg_state = ( global::LcOpState* )NativeHandleImpl.GetHandle(state); }
      NativeFunctions.ExportPluginResource_EndContext(arg_this, arg_state);
      GC.KeepAlive(state);
      GC.KeepAlive(this);
    }
    #endregion
  }
  #endregion
}
