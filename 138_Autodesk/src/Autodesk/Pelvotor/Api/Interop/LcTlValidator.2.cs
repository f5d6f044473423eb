/*
 * Managed handle wrapper for a native validator object. It is built only through InternalFactory,
 * which takes ownership of the native handle after construction. It reports IsReadOnly as always
 * false and exposes the handle as a typed native pointer, and it defines no operations of its own.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
  public class LcTlValidator : NativeHandle
  {
    [EditorBrowsable( EditorBrowsableState.Never )]
    [SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )]
    protected LcTlValidator( ref NativeHandleInit init )
      : base( ref init ) { }

    [SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )]
    [EditorBrowsable( EditorBrowsableState.Never )]
    public static NativeHandle InternalFactory( ref NativeHandleInit reserved )
    {
      LcTlValidator wrapper = new LcTlValidator( ref reserved );
      NativeHandleImpl.GetOwnership( wrapper );
      return wrapper;
    }

    public override bool IsReadOnly
    {
      [return: MarshalAs( UnmanagedType.U1 )]
      get { return false; }
    }

    internal unsafe global::LcTlValidator* GetNativePtr()
    {
      return (global::LcTlValidator*)NativeHandleImpl.GetHandle( this );
    }
  }
}
