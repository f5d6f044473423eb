/*
 * Box-shaped texture space whose domain and face directions are set through native calls.
 * SetDomain and GetDomain share one pattern: check this wrapper, read its handle, and reject a
 * null or disposed min or max. They then pass the three raw pointers to one native entry and keep
 * all three wrappers alive until it returns. SetDirection converts three axis enums by numeric
 * cast and passes them with the box pointer.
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

  public class LcOpTextureSpaceBox : LcOpTextureSpace
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
#pragma warning disable 1591
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected unsafe LcOpTextureSpaceBox( ref NativeHandleInit init ) : base( ref init ) {}
#pragma warning restore 1591

    [EditorBrowsable(EditorBrowsableState.Never)]
#pragma warning disable 1591
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public unsafe static NativeHandle InternalFactory( ref NativeHandleInit reserved )
    {
      LcOpTextureSpaceBox newRet = new LcOpTextureSpaceBox( ref reserved );
      NativeHandleImpl.GetOwnership( newRet );
      return newRet;
    }
#pragma warning restore 1591

    public override bool IsReadOnly { [return: global::System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]get { return (bool)( false ); } }

    internal unsafe global::LcOpTextureSpaceBox* GetNativePtr()
    {
      void *thisPtr = ( void * ) this.m_handle;
      System.GC.KeepAlive( this );
      return (global::LcOpTextureSpaceBox*) thisPtr;
    }

    public unsafe void SetDomain( Vector3D min, Vector3D max )
    {

      // Setters call RuntimeChecks with false; getters call it with true.
      NativeHandleImpl.RuntimeChecks( this, false );

      void* thisPtr = ( void * ) this.m_handle;
      System.GC.KeepAlive( this );
      // Null is tested before disposal because IsDisposed could not be read from a null argument.
      // min is fully validated before max is looked at.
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
    
      // Handles are read only after validation, so a disposed vector never supplies a pointer.
      void *minPtr = ( void * ) min.Handle;
      void *maxPtr = ( void * ) max.Handle;


      // The vectors' handles are passed as LcLVec3f pointers, so each Vector3D must wrap a native
      // vector of that layout.
      NativeFunctions.tnw((global::LcOpTextureSpaceBox*)thisPtr ,(global::LcLVec3f*)minPtr ,(global::LcLVec3f*)maxPtr);

      // Keeping min, max and this reachable until after tnw returns stops any of them from being
      // collected while native code still uses their pointers.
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


      // Nothing is returned. Any domain read by tnv can only come back through the two vectors
      // whose handles are passed, so callers supply existing vectors rather than receiving new
      // ones.
      NativeFunctions.tnv((global::LcOpTextureSpaceBox*)thisPtr ,(global::LcLVec3f*)minPtr ,(global::LcLVec3f*)maxPtr);

      GC.KeepAlive( min );
      GC.KeepAlive( max );
      GC.KeepAlive( this );
    }

    public unsafe void SetDirection( LcOpTextureSpaceAxisDirection surface, LcOpTextureSpaceAxisDirection udir, LcOpTextureSpaceAxisDirection vdir )
    {

      NativeHandleImpl.RuntimeChecks( this, false );

      void* thisPtr = ( void * ) this.m_handle;
      System.GC.KeepAlive( this );
      // Each of the three axis enums is cast by value to the native AxisDirection, with no range
      // check here, so an undefined value reaches tnu as is.
      global::LcOpTextureSpace.AxisDirection nativeSurface = (global::LcOpTextureSpace.AxisDirection)(surface);
      global::LcOpTextureSpace.AxisDirection nativeUdir = (global::LcOpTextureSpace.AxisDirection)(udir);
      global::LcOpTextureSpace.AxisDirection nativeVdir = (global::LcOpTextureSpace.AxisDirection)(vdir);


      NativeFunctions.tnu((global::LcOpTextureSpaceBox*)thisPtr ,(global::LcOpTextureSpace.AxisDirection)(nativeSurface) ,(global::LcOpTextureSpace.AxisDirection)(nativeUdir) ,(global::LcOpTextureSpace.AxisDirection)(nativeVdir));

      GC.KeepAlive( surface );
      GC.KeepAlive( udir );
      GC.KeepAlive( vdir );
      GC.KeepAlive( this );
    }
  }
}
