/*
 * Texture-space wrapper for the explicit kind that adds no members of its own. It can be built by
 * InternalFactory, reports IsReadOnly as false, and hands out its native pointer through
 * GetNativePtr.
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

  public class LcOpTextureSpaceExplicit : LcOpTextureSpace
  {
    /// <summary>
    /// Protected, so only InternalFactory or a subclass can bind a wrapper to a native handle.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
#pragma warning disable 1591
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected unsafe LcOpTextureSpaceExplicit( ref NativeHandleInit init ) : base( ref init ) {}
#pragma warning restore 1591

    [EditorBrowsable(EditorBrowsableState.Never)]
#pragma warning disable 1591
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public unsafe static NativeHandle InternalFactory( ref NativeHandleInit reserved )
    {
      LcOpTextureSpaceExplicit newRet = new LcOpTextureSpaceExplicit( ref reserved );
      NativeHandleImpl.GetOwnership( newRet );
      return newRet;
    }
#pragma warning restore 1591

    public override bool IsReadOnly { [return: global::System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]get { return (bool)( false ); } }

    internal unsafe global::LcOpTextureSpaceExplicit* GetNativePtr()
    {
      void *thisPtr = ( void * ) this.m_handle;
      // Reading m_handle and then calling KeepAlive keeps this wrapper reachable until the pointer
      // has been taken.
      System.GC.KeepAlive( this );
      return (global::LcOpTextureSpaceExplicit*) thisPtr;
    }
  }
}
