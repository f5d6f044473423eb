/*
 * Wraps a native LcOpFilePlugin as an LcOpPlugin subclass that adds no operations of its own. It
 * supplies only the construction paths and the typed pointer access that let such native objects
 * appear through the shared handle system, and its IsReadOnly always reports false.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
  using Autodesk.Pelvotor.Internal.ApiImplementation;
  using System;
  using System.ComponentModel;
  using System.Diagnostics.CodeAnalysis;
  using System.Runtime.InteropServices;
  using System.Security.Permissions;

  #region LcOpFilePlugin

  public class LcOpFilePlugin : LcOpPlugin
  {
    #region Protected Constructors

    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable( EditorBrowsableState.Never )]
    protected LcOpFilePlugin(
      ref NativeHandleInit init
      ) : base( ref init )
    {
    }

    [SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )] [EditorBrowsable( EditorBrowsableState.Never )]
    public static new NativeHandle InternalFactory(
      ref NativeHandleInit reserved
      )
    {
      var result = new LcOpFilePlugin(ref reserved);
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

    internal unsafe global::LcOpFilePlugin* GetNativePtr()
    {
      // The wrapper is kept reachable only up to the handle read; a caller that uses the returned
      // pointer afterwards must keep the wrapper alive itself.
      var result = ( global::LcOpFilePlugin* )NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      return result;
    }

    #endregion
  }
  #endregion
}
