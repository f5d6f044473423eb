/*
 * Wraps a native LcOaFragment pointer directly on NativeHandle, with no intermediate wrapper type.
 * InternalFactory creates the wrapper from a NativeHandleInit and returns it as a NativeHandle.
 * GetNativePtr reads the stored handle back as a typed pointer, and IsReadOnly always reports
 * false.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
  public class LcOaFragment : NativeHandle
  {
    [SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )]
    [EditorBrowsable( EditorBrowsableState.Never )]
    protected LcOaFragment( ref NativeHandleInit init ) : base( ref init ) {}

    [SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )] [EditorBrowsable( EditorBrowsableState.Never )]
    public static NativeHandle InternalFactory( ref NativeHandleInit reserved )
    {
      LcOaFragment si = new LcOaFragment( ref reserved );
      NativeHandleImpl.GetOwnership( si );
      return si;
    }

    #region IsReadOnly implementation
    public override unsafe bool IsReadOnly
    {
      [return: MarshalAs( UnmanagedType.U1 )]
      get
      {
        return false;
      }
    }
    #endregion
    #region Internal ObjectPtr() methods

    internal unsafe global::LcOaFragment* GetNativePtr()
    {
      global::LcOaFragment* result = (global::LcOaFragment*)NativeHandleImpl.GetHandle( this );
      // Keeps this wrapper reachable until the handle has been read, so the garbage collector
      // cannot collect it while the raw pointer is being fetched.
      GC.KeepAlive(this);
      return result;
    }
    #endregion
    #region Additional Members
    #endregion
  }
}
