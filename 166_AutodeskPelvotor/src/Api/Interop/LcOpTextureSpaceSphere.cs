/*
 * Sphere texture-space wrapper with only the standard protected constructor, InternalFactory, a
 * false IsReadOnly and GetNativePtr; everything else comes from LcOpTextureSpace.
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

  public class LcOpTextureSpaceSphere : LcOpTextureSpace
  {
    /// <summary>
    /// Hidden from editors and kept out of XML-doc warnings, like the factory below.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
#pragma warning disable 1591
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected unsafe LcOpTextureSpaceSphere( ref NativeHandleInit init ) : base( ref init ) {}
#pragma warning restore 1591

    [EditorBrowsable(EditorBrowsableState.Never)]
#pragma warning disable 1591
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public unsafe static NativeHandle InternalFactory( ref NativeHandleInit reserved )
    {
      // GetOwnership is applied to the new wrapper before it is returned as a NativeHandle.
      LcOpTextureSpaceSphere newRet = new LcOpTextureSpaceSphere( ref reserved );
      NativeHandleImpl.GetOwnership( newRet );
      return newRet;
    }
#pragma warning restore 1591

    public override bool IsReadOnly { [return: global::System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]get { return (bool)( false ); } }

    internal unsafe global::LcOpTextureSpaceSphere* GetNativePtr()
    {
      void *thisPtr = ( void * ) this.m_handle;
      // The cast adds no type check: the handle is simply reinterpreted as a sphere pointer.
      System.GC.KeepAlive( this );
      return (global::LcOpTextureSpaceSphere*) thisPtr;
    }
  }
}
