/*
 * Wraps a native bitmap registry in a managed NativeHandle and offers two static calls that pass a
 * bitmap handle or an integer index straight to native code. InternalFactory or InternalCreator
 * set the pointer, ownership and parent. InternalCleanup frees the native side by ownership and
 * then zeroes the handle. The static calls never use an instance or its handle.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
  public class LcOwBitmapRegistry : NativeHandle
  {
    [EditorBrowsable( EditorBrowsableState.Never )]
    [SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )]
    protected LcOwBitmapRegistry( ref NativeHandleInit init ) : base( ref init )
    {
    }
      
    [EditorBrowsable( EditorBrowsableState.Never )]
    [SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )]
    public static new NativeHandle InternalFactory( ref NativeHandleInit reserved ) 
    {
      NativeHandle thisout = new LcOwBitmapRegistry( ref reserved ); 
      NativeHandleImpl.GetOwnership(thisout);
      return thisout;
    }

    /// <summary>
    /// queue selects deferred release (UnProtectQueued, or a queued weak-reference release) over
    /// immediate release (NativeMethods.delete, or CleanupAnyWeakRef). Ownership kinds other than
    /// eWRAPPER, eREF_COUNTED and eWEAK_REFERENCE release nothing native.
    /// </summary>
    [EditorBrowsable( EditorBrowsableState.Never )]
    protected override unsafe void InternalCleanup( [MarshalAs( UnmanagedType.U1 )] bool queue )
    {
      // Queued cleanup of an eEXTERNAL handle is rejected with an exception, leaving the handle as
      // it was.
      if( queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this) )
        throw new InvalidOperationException( "Internal error: !Api::Interop::LcOwBitmapRegistry should be supressed for eEXTERNAL" );

      
      void* thisptr = (void*)NativeHandleImpl.GetHandle(this); GC.KeepAlive((object)this);
      if( null != thisptr )
      {
        NativeHandleOwnership ownership = NativeHandleImpl.GetOwnership(this);
        if( ownership == NativeHandleOwnership.eWRAPPER || ownership == NativeHandleOwnership.eREF_COUNTED )
        {
          if( queue )
          {
            
            void* p = (void*)NativeHandleImpl.GetHandle(this); GC.KeepAlive((object)this);
            NativeMethods.LcOwBitmapRegistry_UnProtectQueued( (global::LcOwBitmapRegistry*)p );
          }
          else
          {
            
            void* p = (void*)NativeHandleImpl.GetHandle(this); GC.KeepAlive((object)this);
            NativeMethods.delete( p, 1 );
          }
        }
        else
        {
          if( ownership == NativeHandleOwnership.eWEAK_REFERENCE )
          {
            if( queue )
            {
              var pp = (LcUWeakReferenceHandle*)NativeHandleImpl.GetWeakRef(this);
              if( null != pp )
              {
                NativeHandleImpl.SetWeakRef(this, 0);
                NativeMethods.ReleaseWeakReferenceQueued( pp );
              }
            }
            else
              NativeHandleImpl.CleanupAnyWeakRef(this);
          }
        }
      }

      // Every non-throwing path reaches this line, so after cleanup the wrapper holds zero and a
      // later call does nothing native.
      nint val = IntPtr.Zero;
      NativeHandleImpl.SetHandle(this, val); GC.KeepAlive((object)this);
    }

    public override bool IsReadOnly
    {
      [return: MarshalAs ( UnmanagedType.U1 )]
      get
      {
        
        return false;
      }
    }

    /// <summary>
    /// Returns null when handleIn is zero. Otherwise it builds a wrapper whose ownership decides
    /// what InternalCleanup later frees.
    /// </summary>
    [EditorBrowsable( EditorBrowsableState.Never )]
    public static unsafe LcOwBitmapRegistry InternalCreator( IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent )
    {
      LcOwBitmapRegistry thisout;
      global::LcOwBitmapRegistry* temphandle = (global::LcOwBitmapRegistry*)handleIn.ToPointer();
      if( temphandle == null )
        return null;
      NativeHandleInit init; init.NativePtr = (void*)temphandle; init.Ownership = ownership; init.Source = parent;
      thisout = new LcOwBitmapRegistry( ref init );
      NativeHandleImpl.GetOwnership(thisout);
      return thisout;
    }

    internal unsafe global::LcOwBitmapRegistry* GetNativePtr()
    {
      void* thisptr = (void*)NativeHandleImpl.GetHandle(this); GC.KeepAlive((object)this);
      return (global::LcOwBitmapRegistry*)thisptr;
    }
    /// <summary>
    /// Passes the IntPtr on as a raw pointer and returns the native int result unchanged; hBitmap
    /// is not checked here.
    /// </summary>
    public static unsafe int RegisterBitmap( IntPtr hBitmap )
    {
      
      int __marshal__ret = NativeMethods.LcOwBitmapRegistry_RegisterBitmap( (void*)hBitmap);
GC.KeepAlive( (object)hBitmap );
      
      return __marshal__ret;
    }
    /// <summary>
    /// The bool result is marshalled as a one-byte value, and the index goes to native code as
    /// given, with no range check here.
    /// </summary>
    [return: MarshalAs ( UnmanagedType.U1 )]
    public static unsafe bool UnregisterBitmap( int index )
    {
      
      bool __marshal__ret = NativeMethods.LcOwBitmapRegistry_UnregisterBitmap( (int)index);
GC.KeepAlive( (object)index );
      
      return __marshal__ret;
    }
  } // LcOwBitmapRegistry
}  // Autodesk.Pelvotor.Api.Interop
