using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Internal;

namespace Autodesk.Pelvotor.Api.Interop
{
  /// <summary>
  /// The operations state watcher/controller that controls the generation of operations associated with timeliner functions that are required by the
  /// UI.
  /// </summary>
  public class LcTlTimelinerManager : LcOpStateWatcher
  {
    /// <summary>
    /// A state watcher that drives Timeliner operations. Its static members act on global native
    /// state, not on an instance.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )]
    protected LcTlTimelinerManager (ref NativeHandleInit init) : base(ref init){}

    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public new static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      // The manager takes ownership of its native handle, just as the saved-item wrappers do.
      var ret = new LcTlTimelinerManager(ref reserved);
      NativeHandleImpl.GetOwnership(ret);
      return ret;
    }

    #pragma warning disable 
    ///<summary>
    /// Checks whether or not the native handle is read-only.
    /// <para>
    /// Read-only or partially-listed selection sets ?rarely used, are applicable to a select few listings only, and are not supported unless
    /// expressly mentioned. For all others this property returns true if the object is either constant (eg client-supplied) or can only be
    /// changed using acommand.
    /// </para>
    /// </summary>
    public override bool IsReadOnly
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get{ return false;} 
    }
    #pragma warning restore 

    /// <summary>
    /// The global qualifier separates the native type from this same-named managed class.
    /// </summary>
    internal unsafe global::LcTlTimelinerManager* GetNativePtr()
    {
      var ret = (global::LcTlTimelinerManager*)(void*)(IntPtr) NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this); return ret;
    }
    ///<summary>
    /// Indicates if the manager is valid and can operate with the current configuration
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static System.Boolean IsValid()
    {
      // This is a static query of native global state, so no instance or runtime check is
      // involved.
      var _interop_ret_val_ = Module1.agv();
      return _interop_ret_val_;
    }

    /// <summary>
    /// Terminates the <see cref="LcTlTimelinerManager"/> and all of it's references.
    /// </summary>
    public static void TerminateState()
    {
      // This shuts down the global manager state. Wrappers that still depend on it should not be
      // used afterwards.
      Module1.agt();
    }

    /// <summary>
    /// Gets the address of the COM plug-in container.
    /// </summary>
    public static System.Int64 GetComPluginContainer()
    {
      // The container address is returned as a 64-bit integer, so callers have to turn it back
      // into a pointer themselves.
      var _interop_ret_val_ = Module1.agq();
      return _interop_ret_val_;
    }

  } // LcTlTimelinerManager

}
