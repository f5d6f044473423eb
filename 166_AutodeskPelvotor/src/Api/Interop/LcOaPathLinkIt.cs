/*
 * Wraps a native LcOaPathLinkIt iterator that yields ModelItem wrappers, working through
 * NativeFunctions. Its state is the first 64-bit field of the native object. IsValid tests that
 * field for nonzero, Equal compares it across two iterators, Invalidate zeroes it, and Current
 * passes it to NativeFunctions.tdj before wrapping the result. Next moves the iterator through tcy
 * and NextSibling through tcx. InternalCleanup releases the native object according to ownership
 * kind and queue flag, and InternalCreator wraps an existing pointer.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
  public partial class LcOaPathLinkIt : NativeHandle
  {
    [EditorBrowsable( EditorBrowsableState.Never )]
    protected unsafe override void InternalCleanup( [MarshalAs( UnmanagedType.U1 )] bool queue )
    {
      if ( queue ) 
      {
        if ( NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership( this ) )
        {
          throw new InvalidOperationException( "Internal error: !Api::Interop::LcOaPathLinkIt should be supressed for eEXTERNAL" );
        }
      }

      unsafe
      {
        global::LcOaPathLinkIt* _self = GetNativePtr();
        if ( null != _self )
        {
          NativeHandleOwnership myOwnership = NativeHandleImpl.GetOwnership( this );
          if ( NativeHandleOwnership.eWRAPPER == myOwnership || NativeHandleOwnership.eREF_COUNTED == myOwnership )
          {
            // Owned iterators are released on both paths: queued cleanup goes through tdc, and
            // unqueued cleanup goes through tdb with the argument 1u.
            if ( queue )
            {
              NativeFunctions.tdc( _self );
            }
            else
            {
              // The handle is read again here instead of reusing _self, and tdb is called only if
              // that second read is not null.
              _self = (global::LcOaPathLinkIt*)(NativeHandleImpl.GetHandle(this));
              if (_self != null)
                NativeFunctions.tdb(_self, 1u);
            }
          }
          else if ( NativeHandleOwnership.eWEAK_REFERENCE == myOwnership )
          {
            if ( queue )
            {
              global::LcUWeakReferenceHandle* weakRef = (global::LcUWeakReferenceHandle*)NativeHandleImpl.GetWeakRef( this );
              if ( null != weakRef )
              {
                // The weak-reference slot is zeroed before the pointer goes to ssz, leaving the
                // wrapper without it.
                NativeHandleImpl.SetWeakRef( this, 0 );

                NativeFunctions.ssz( weakRef );
              }
            }
            else
            {
              NativeHandleImpl.CleanupAnyWeakRef( this );
            }
          }
        }

        // The handle is cleared for every ownership kind, so after cleanup GetNativePtr returns
        // null and another cleanup makes no native call.
        NativeHandleImpl.SetHandle( this, new IntPtr( null ) );
        GC.KeepAlive(this);
      }
    }


    [SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )]
    [EditorBrowsable( EditorBrowsableState.Never )]
    protected LcOaPathLinkIt( ref NativeHandleInit init ) : base( ref init ) {}

    [SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )] [EditorBrowsable( EditorBrowsableState.Never )]
    public static NativeHandle InternalFactory( ref NativeHandleInit reserved )
    {
      LcOaPathLinkIt si = new LcOaPathLinkIt( ref reserved );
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
    public static unsafe LcOaPathLinkIt InternalCreator( IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent )
    {
      global::LcOaPathLinkIt* _handle = (global::LcOaPathLinkIt*)handleIn.ToPointer();

      // A null pointer produces a null result rather than a wrapper, so callers must check for
      // null.
      if ( null == _handle )
        return null;

      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit _init;

      _init.NativePtr = _handle;
      _init.Ownership = ownership;
      _init.Source = parent;

      LcOaPathLinkIt si = new LcOaPathLinkIt( ref _init );
      NativeHandleImpl.GetOwnership( si );
      return si;
    }
    #endregion
    #region Internal ObjectPtr() methods

    internal unsafe global::LcOaPathLinkIt* GetNativePtr()
    {
      global::LcOaPathLinkIt* result = (global::LcOaPathLinkIt*)NativeHandleImpl.GetHandle( this );
      GC.KeepAlive(this);
      return result;
    }
    #endregion
    #region Additional Members

    // attribute
    public unsafe ModelItem Current()
    {
      NativeHandleImpl.RuntimeChecks( this );

      unsafe
      {
        global::LcOaPathLinkIt* _this = (global::LcOaPathLinkIt*)NativeHandleImpl.GetHandle( this );
        GC.KeepAlive(this);

        ModelItem temp;
        // Reads the native object's first 8 bytes as a long, passes that value to
        // NativeFunctions.tdj and wraps the returned pointer in a ModelItem together with this
        // iterator. There is no IsValid check, so after Invalidate the value passed is 0.
        temp = ModelItem.InternalCustomCreator( new IntPtr(NativeFunctions.tdj( *(long*)_this )), this );
        return temp;
      }
    }

    // void
    public unsafe void Next()
    {
      // The members that change the iterator (Next, NextSibling and Invalidate) pass false to
      // RuntimeChecks. The read-only members use the one-argument form.
      NativeHandleImpl.RuntimeChecks( this, false );

      unsafe
      {
        global::LcOaPathLinkIt* _this = (global::LcOaPathLinkIt*)NativeHandleImpl.GetHandle( this );
        GC.KeepAlive(this);

        NativeFunctions.tcy( _this );
        GC.KeepAlive(this);
      }

    }

    // void
    public unsafe void NextSibling()
    {
      // This differs from Next only in calling tcx instead of tcy. The resulting position is seen
      // through IsValid and Current.
      NativeHandleImpl.RuntimeChecks( this, false );

      unsafe
      {
        global::LcOaPathLinkIt* _this = (global::LcOaPathLinkIt*)NativeHandleImpl.GetHandle( this );
        GC.KeepAlive(this);

        NativeFunctions.tcx( _this );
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
        global::LcOaPathLinkIt* _this = (global::LcOaPathLinkIt*)NativeHandleImpl.GetHandle( this );
        GC.KeepAlive(this);

        bool temp;
        // The iterator is valid when the first 64-bit field is not 0, so a freshly invalidated
        // iterator reports false.
        temp = *(long*)_this != 0;
        GC.KeepAlive(this);
        return temp;
      }
    }

    // bool
    [return: MarshalAs( UnmanagedType.U1 )]
    public unsafe bool Equal( LcOaPathLinkIt p )
    {
      NativeHandleImpl.RuntimeChecks( this );

      unsafe
      {
        global::LcOaPathLinkIt* _this = (global::LcOaPathLinkIt*)NativeHandleImpl.GetHandle( this );
        GC.KeepAlive(this);

        if ( (NativeHandle)null == (NativeHandle)p )
        {
          throw new System.ArgumentNullException( "p", "Argument 'p' is null" );
        }

        if ( null != p && p.IsDisposed )
        {
          throw new System.ArgumentException( "Argument 'p' has been Disposed", "p" );
        }

        global::LcOaPathLinkIt* pPtr = (global::LcOaPathLinkIt*)NativeHandleImpl.GetHandle( p );
        bool temp;
        // Compares only the first 64-bit field of each native object. Two distinct iterators
        // holding the same value are equal, and so are two invalidated ones, which both hold 0.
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
        // Only the first 64-bit field is set to 0. The native object stays allocated and is
        // released by cleanup in the normal way.
        global::LcOaPathLinkIt* _this = (global::LcOaPathLinkIt*)NativeHandleImpl.GetHandle( this );
        GC.KeepAlive(this);

        *(long*)_this = 0 ;
        GC.KeepAlive(this);
      }

    }
    #endregion
  }
}
