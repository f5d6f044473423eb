/*
 * Cylinder-shaped texture-space wrapper. It has the same domain calls as the box, backed by tnr
 * and tnq, plus SetCapDirection, which passes a cap axis and U and V axes to tnp. Each instance
 * method validates this wrapper, reads its handle and checks any vector arguments for null and
 * disposal. Only then does it make its single native call, keeping every wrapper it used alive
 * until that call returns.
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

  public class LcOpTextureSpaceCylinder : LcOpTextureSpace
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
#pragma warning disable 1591
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected unsafe LcOpTextureSpaceCylinder( ref NativeHandleInit init ) : base( ref init ) {}
#pragma warning restore 1591

    [EditorBrowsable(EditorBrowsableState.Never)]
#pragma warning disable 1591
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public unsafe static NativeHandle InternalFactory( ref NativeHandleInit reserved )
    {
      LcOpTextureSpaceCylinder newRet = new LcOpTextureSpaceCylinder( ref reserved );
      NativeHandleImpl.GetOwnership( newRet );
      return newRet;
    }
#pragma warning restore 1591

    public override bool IsReadOnly { [return: global::System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]get { return (bool)( false ); } }

    internal unsafe global::LcOpTextureSpaceCylinder* GetNativePtr()
    {
      void *thisPtr = ( void * ) this.m_handle;
      System.GC.KeepAlive( this );
      return (global::LcOpTextureSpaceCylinder*) thisPtr;
    }

    public unsafe void SetDomain( Vector3D min, Vector3D max )
    {

      // RuntimeChecks takes false in the two setters and true in GetDomain, matching the box
      // class.
      NativeHandleImpl.RuntimeChecks( this, false );

      void* thisPtr = ( void * ) this.m_handle;
      System.GC.KeepAlive( this );
      // Validation order is min null, min disposed, max null, max disposed. The first failure
      // throws, and no native call is made.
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
    
      // Raw handles taken here stay valid only while the wrappers live, which is why the KeepAlive
      // calls follow tnr.
      void *minPtr = ( void * ) min.Handle;
      void *maxPtr = ( void * ) max.Handle;


      NativeFunctions.tnr((global::LcOpTextureSpaceCylinder*)thisPtr ,(global::LcLVec3f*)minPtr ,(global::LcLVec3f*)maxPtr);

      // Without these KeepAlive calls the JIT may treat min, max and this as dead once their
      // handles are read, letting collection run during tnr.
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


      // tnq receives the cylinder pointer and both vector pointers. With a void return, the two
      // caller-supplied vectors are the only channel for any domain it reports.
      NativeFunctions.tnq((global::LcOpTextureSpaceCylinder*)thisPtr ,(global::LcLVec3f*)minPtr ,(global::LcLVec3f*)maxPtr);

      GC.KeepAlive( min );
      GC.KeepAlive( max );
      GC.KeepAlive( this );
    }

    public unsafe void SetCapDirection( LcOpTextureSpaceAxisDirection cap, LcOpTextureSpaceAxisDirection udir, LcOpTextureSpaceAxisDirection vdir )
    {

      NativeHandleImpl.RuntimeChecks( this, false );

      void* thisPtr = ( void * ) this.m_handle;
      System.GC.KeepAlive( this );
      // cap, udir and vdir are converted by numeric cast only, so an undefined managed value is
      // not rejected and reaches tnp unchanged.
      global::LcOpTextureSpace.AxisDirection nativeCap = (global::LcOpTextureSpace.AxisDirection)(cap);
      global::LcOpTextureSpace.AxisDirection nativeUdir = (global::LcOpTextureSpace.AxisDirection)(udir);
      global::LcOpTextureSpace.AxisDirection nativeVdir = (global::LcOpTextureSpace.AxisDirection)(vdir);


      // tnp gets the cylinder pointer first, then the cap axis, then udir and vdir, in the order
      // the parameters are declared.
      NativeFunctions.tnp((global::LcOpTextureSpaceCylinder*)thisPtr ,(global::LcOpTextureSpace.AxisDirection)(nativeCap) ,(global::LcOpTextureSpace.AxisDirection)(nativeUdir) ,(global::LcOpTextureSpace.AxisDirection)(nativeVdir));

      GC.KeepAlive( cap );
      GC.KeepAlive( udir );
      GC.KeepAlive( vdir );
      GC.KeepAlive( this );
    }
  }
}
