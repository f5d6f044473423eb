/*
 * Wraps a native light item for managed callers. The protected constructor binds the wrapper to a
 * native handle, InternalFactory builds one and claims ownership, and GetNativePtr exposes the raw
 * pointer. IsReadOnly is fixed at false.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
  using System;
  using System.ComponentModel;
  using System.Diagnostics.CodeAnalysis;
  using System.Drawing;
  using System.Windows;
  using Autodesk.Pelvotor.Api.DocumentParts;
  using Autodesk.Pelvotor.Api.Interop.ComApi;
  using Autodesk.Pelvotor.Api.Plugins;
  using Autodesk.Pelvotor.Internal.ApiImplementation;

  using Point = System.Windows.Point;

  public class LcOpLightItemWeb : LcOpLightItem
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
#pragma warning disable 1591
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected unsafe LcOpLightItemWeb( ref NativeHandleInit init ) : base( ref init ) {}
#pragma warning restore 1591

    [EditorBrowsable(EditorBrowsableState.Never)]
#pragma warning disable 1591
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public unsafe static NativeHandle InternalFactory( ref NativeHandleInit reserved )
    {
      // InternalFactory is hidden from editors. It builds the wrapper from the init record and
      // runs GetOwnership on it before returning it as a plain NativeHandle.
      LcOpLightItemWeb newRet = new LcOpLightItemWeb( ref reserved );
      NativeHandleImpl.GetOwnership( newRet );
      return newRet;
    }
#pragma warning restore 1591

    public override bool IsReadOnly { [return: global::System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]get { return (bool)( false ); } }

    internal unsafe global::LcOpLightItemWeb* GetNativePtr()
    {
      void *thisPtr = ( void * ) this.m_handle;
      // KeepAlive keeps the wrapper reachable until after its handle has been read.
      System.GC.KeepAlive( this );
      return (global::LcOpLightItemWeb*) thisPtr;
    }
  }
}
