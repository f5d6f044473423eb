/*
 * Wraps a native iterator, typed through the Global class, that yields ModelGeometry wrappers. The
 * iterator's state is the first 64-bit field of the native object. IsValid tests that field for
 * nonzero, Equal compares it between two wrappers, Invalidate writes zero into it, and Current
 * passes its value to Global.tdj and wraps the result. Next advances the iterator through
 * Global.tdi. InternalCreator builds a wrapper around an existing pointer with a given ownership
 * and parent.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
  public class LcOaPathLinkImplicitFragPathIt : NativeHandle
  {
    [EditorBrowsable( EditorBrowsableState.Never )]
    protected unsafe override void InternalCleanup( [MarshalAs( UnmanagedType.U1 )] bool queue )
    {
      if ( queue ) 
      {
        if ( NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership( this ) )
        {
          throw new InvalidOperationException( "Internal error: !Api::Interop::LcOaPathLinkImplicitFragPathIt should be supressed for eEXTERNAL" );
        }
      }

      unsafe
      {
        Global.LcOaPathLinkImplicitFragPathIt* _self = GetNativePtr();
        if ( null != _self )
        {
          NativeHandleOwnership myOwnership = NativeHandleImpl.GetOwnership( this );
          if ( NativeHandleOwnership.eWRAPPER == myOwnership || NativeHandleOwnership.eREF_COUNTED == myOwnership )
          {
            // Queued cleanup hands the iterator to Global.tdk, and unqueued cleanup passes it to
            // Global.delete with the argument 16. Owned iterators are therefore released on both
            // paths, unlike LcOaNode and LcOaGroup.
            if ( queue )
            {
              Global.tdk( _self );
            }
            else
            {
              Global.delete( _self, 16 );
            }
          }
          else if ( NativeHandleOwnership.eWEAK_REFERENCE == myOwnership )
          {
            if ( queue )
            {
              Global.LcUWeakReferenceHandle* weakRef = (Global.LcUWeakReferenceHandle*)NativeHandleImpl.GetWeakRef( this );
              if ( null != weakRef )
              {
                // Zeroing the weak-reference slot first leaves the wrapper without it before
                // Global.ssz receives the pointer.
                NativeHandleImpl.SetWeakRef( this, 0 );

                Global.ssz( weakRef );
              }
            }
            else
            {
              NativeHandleImpl.CleanupAnyWeakRef( this );
            }
          }
        }

        // This runs even when the pointer was already null, so a repeated cleanup only clears the
        // handle again.
        NativeHandleImpl.SetHandle( this, new IntPtr( null ) );
        GC.KeepAlive(this);
      }
    }


    [SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )]
    [EditorBrowsable( EditorBrowsableState.Never )]
    protected LcOaPathLinkImplicitFragPathIt( ref NativeHandleInit init ) : base( ref init ) {}

    [SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )] [EditorBrowsable( EditorBrowsableState.Never )]
    public static NativeHandle InternalFactory( ref NativeHandleInit reserved )
    {
      LcOaPathLinkImplicitFragPathIt si = new LcOaPathLinkImplicitFragPathIt( ref reserved );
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
    #region Creator implementation
    // Creator is for internal use only.
    [EditorBrowsable( EditorBrowsableState.Never )]
    public static unsafe LcOaPathLinkImplicitFragPathIt InternalCreator( IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent )
    {
      Global.LcOaPathLinkImplicitFragPathIt* _handle = (Global.LcOaPathLinkImplicitFragPathIt*)handleIn.ToPointer();

      // A null native pointer produces a null wrapper rather than an object around nothing, so
      // callers must check the result.
      if ( null == _handle )
        return null;

      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit _init;

      _init.NativePtr = _handle;
      _init.Ownership = ownership;
      _init.Source = parent;

      LcOaPathLinkImplicitFragPathIt si = new LcOaPathLinkImplicitFragPathIt( ref _init );
      NativeHandleImpl.GetOwnership( si );
      return si;
    }
    #endregion
    #region Internal ObjectPtr() methods

    internal unsafe Global.LcOaPathLinkImplicitFragPathIt* GetNativePtr()
    {
      Global.LcOaPathLinkImplicitFragPathIt* result = (Global.LcOaPathLinkImplicitFragPathIt*)NativeHandleImpl.GetHandle( this );
      GC.KeepAlive(this);
      return result;
    }
    #endregion
    #region Additional Members

    // attribute
    public unsafe ModelGeometry Current()
    {
      NativeHandleImpl.RuntimeChecks( this );

      unsafe
      {
        Global.LcOaPathLinkImplicitFragPathIt* _this = (Global.LcOaPathLinkImplicitFragPathIt*)NativeHandleImpl.GetHandle( this );
        GC.KeepAlive(this);

        ModelGeometry temp;
        // Reads the native object's first 8 bytes as a long and hands that value to Global.tdj.
        // The result becomes an IntPtr, which ModelGeometry.InternalCustomCreator wraps together
        // with this iterator. There is no IsValid check, so after Invalidate the value passed is
        // 0.
        temp = ModelGeometry.InternalCustomCreator( new IntPtr(Global.tdj( *(long*)_this )), this );
        return temp;
      }
    }

    // void
    public unsafe void Next()
    {
      // Next passes false as the second argument to RuntimeChecks, as Invalidate does. The
      // read-only members use the one-argument form.
      NativeHandleImpl.RuntimeChecks( this, false );

      unsafe
      {
        Global.LcOaPathLinkImplicitFragPathIt* _this = (Global.LcOaPathLinkImplicitFragPathIt*)NativeHandleImpl.GetHandle( this );
        GC.KeepAlive(this);

        Global.tdi( _this );
        GC.KeepAlive(this);
      }

    }

    // bool
    [return: MarshalAs( UnmanagedType.U1 )]
    public unsafe bool IsValid()
    {
      NativeHandleImpl.RuntimeChecks( this );

      unsafe
      {
        Global.LcOaPathLinkImplicitFragPathIt* _this = (Global.LcOaPathLinkImplicitFragPathIt*)NativeHandleImpl.GetHandle( this );
        GC.KeepAlive(this);

        bool temp;
        // The iterator is valid when the first 64-bit field is nonzero. A field holding 0x10 gives
        // true, and the 0 written by Invalidate gives false.
        temp = *(long*)_this != 0;
        GC.KeepAlive(this);
        return temp;
      }
    }

    // bool
    [return: MarshalAs( UnmanagedType.U1 )]
    public unsafe bool Equal( LcOaPathLinkImplicitFragPathIt p )
    {
      NativeHandleImpl.RuntimeChecks( this );

      unsafe
      {
        Global.LcOaPathLinkImplicitFragPathIt* _this = (Global.LcOaPathLinkImplicitFragPathIt*)NativeHandleImpl.GetHandle( this );
        GC.KeepAlive(this);

        if ( (NativeHandle)null == (NativeHandle)p )
        {
          throw new System.ArgumentNullException( "p", "Argument 'p' is null" );
        }

        // A disposed argument is rejected before its handle is read.
        if ( null != p && p.IsDisposed )
        {
          throw new System.ArgumentException( "Argument 'p' has been Disposed", "p" );
        }

        Global.LcOaPathLinkImplicitFragPathIt* pPtr = (Global.LcOaPathLinkImplicitFragPathIt*)NativeHandleImpl.GetHandle( p );
        bool temp;
        // Equality compares only the first 64-bit field of each native object, not the wrappers or
        // the pointers. Two invalidated iterators both hold 0 and therefore compare equal.
        temp = *(long*)_this == *(long*)pPtr;
        GC.KeepAlive(p);
        GC.KeepAlive(this);
        return temp;
      }
    }

    // void
    public unsafe void Invalidate()
    {
      NativeHandleImpl.RuntimeChecks( this, false );

      unsafe
      {
        // Invalidate overwrites only the first 64-bit field with zero. This makes IsValid false
        // and Equal true against any other invalidated iterator, but the native object itself is
        // not released.
        Global.LcOaPathLinkImplicitFragPathIt* _this = (Global.LcOaPathLinkImplicitFragPathIt*)NativeHandleImpl.GetHandle( this );
        GC.KeepAlive(this);

        *(long*)_this = 0 ;
        GC.KeepAlive(this);
      }

    }
    #endregion
  }
}
