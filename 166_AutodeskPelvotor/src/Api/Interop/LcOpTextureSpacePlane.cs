/*
 * Plane-shaped texture-space wrapper exposing a domain defined by two vectors. SetDomain sends min
 * and max to tnz, and GetDomain passes them to tny. Both check this wrapper, reject a null or
 * disposed vector before reading handles, and keep every wrapper alive until the native call
 * returns. Unlike the box and cylinder wrappers, it has no direction setter.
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

  public class LcOpTextureSpacePlane : LcOpTextureSpace
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
#pragma warning disable 1591
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected unsafe LcOpTextureSpacePlane( ref NativeHandleInit init ) : base( ref init ) {}
#pragma warning restore 1591

    [EditorBrowsable(EditorBrowsableState.Never)]
#pragma warning disable 1591
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public unsafe static NativeHandle InternalFactory( ref NativeHandleInit reserved )
    {
      LcOpTextureSpacePlane newRet = new LcOpTextureSpacePlane( ref reserved );
      NativeHandleImpl.GetOwnership( newRet );
      return newRet;
    }
#pragma warning restore 1591

    public override bool IsReadOnly { [return: global::System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]get { return (bool)( false ); } }

    internal unsafe global::LcOpTextureSpacePlane* GetNativePtr()
    {
      void *thisPtr = ( void * ) this.m_handle;
      System.GC.KeepAlive( this );
      return (global::LcOpTextureSpacePlane*) thisPtr;
    }

    public unsafe void SetDomain( Vector3D min, Vector3D max )
    {

      // Called with false here and with true in GetDomain.
      NativeHandleImpl.RuntimeChecks( this, false );

      void* thisPtr = ( void * ) this.m_handle;
      System.GC.KeepAlive( this );
      // A null min throws ArgumentNullException and a disposed one throws ArgumentException, both
      // naming the parameter. max is checked the same way afterwards.
      if( ( NativeHandle )( null ) == ( NativeHandle )min )
        {
          throw new ArgumentNullException("min", "Argument 'min' is null");
        }
      if ((object)min != null && min.IsDisposed)
      {
        throw new ArgumentException("Argument 'min' has been Disposed", "min");
      }
      if( ( NativeHandle )( null ) == ( NativeHandle )max )
        {
          throw new ArgumentNullException("max", "Argument 'max' is null");
        }
      if ((object)max != null && max.IsDisposed)
      {
        throw new ArgumentException("Argument 'max' has been Disposed", "max");
      }
    
      // Both handles are read only once all four checks pass.
      void *minPtr = ( void * ) min.Handle;
      void *maxPtr = ( void * ) max.Handle;


      // Argument order is this, min, max. Swapping min and max here would hand tnz the vectors the
      // other way round, with no managed check to catch it.
      NativeFunctions.tnz((global::LcOpTextureSpacePlane*)thisPtr ,(global::LcLVec3f*)minPtr ,(global::LcLVec3f*)maxPtr);

      GC.KeepAlive( min );
      GC.KeepAlive( max );
      GC.KeepAlive( this );
    }

    public unsafe void GetDomain( Vector3D min, Vector3D max )
    {
      NativeHandleImpl.RuntimeChecks( this, true );

      void* thisPtr = ( void * ) this.m_handle;
      System.GC.KeepAlive( this );
      if( ( NativeHandle )( null ) == ( NativeHandle )min )
        {
          throw new ArgumentNullException("min", "Argument 'min' is null");
        }
      if ((object)min != null && min.IsDisposed)
      {
        throw new ArgumentException("Argument 'min' has been Disposed", "min");
      }
      if( ( NativeHandle )( null ) == ( NativeHandle )max )
        {
          throw new ArgumentNullException("max", "Argument 'max' is null");
        }
      if ((object)max != null && max.IsDisposed)
      {
        throw new ArgumentException("Argument 'max' has been Disposed", "max");
      }
    
      void *minPtr = ( void * ) min.Handle;
      void *maxPtr = ( void * ) max.Handle;


      // With no return value, whatever tny reports about the plane's domain can only arrive
      // through the min and max vectors passed in.
      NativeFunctions.tny((global::LcOpTextureSpacePlane*)thisPtr ,(global::LcLVec3f*)minPtr ,(global::LcLVec3f*)maxPtr);

      // Each wrapper whose raw pointer tny received is kept reachable until the call ends.
      GC.KeepAlive( min );
      GC.KeepAlive( max );
      GC.KeepAlive( this );
    }
  }
}
