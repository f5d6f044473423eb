/*
 * Holds a native enumerator object behind a managed NativeHandle and exposes a static string
 * property. Creation goes through InternalFactory or InternalCreator, which pass pointer,
 * ownership and parent to the base constructor. InternalCleanup releases the native object by
 * ownership kind and, whenever it does not throw, resets the handle to zero. BuiltInFormatString
 * needs no instance.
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
  public partial class LcOmWin32DataObjectEnum : NativeHandle
  {
    [EditorBrowsable( EditorBrowsableState.Never )]
    [SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )]
    protected LcOmWin32DataObjectEnum( ref NativeHandleInit init ) : base( ref init )
    {
    }
      
    [EditorBrowsable( EditorBrowsableState.Never )]
    [SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )]
    public static new NativeHandle InternalFactory( ref NativeHandleInit reserved ) 
    {
      NativeHandle thisout = new LcOmWin32DataObjectEnum( ref reserved ); 
      NativeHandleImpl.GetOwnership(thisout);
      return thisout;
    }

    /// <summary>
    /// For eWRAPPER or eREF_COUNTED ownership, queue true defers release through UnProtectQueued,
    /// while queue false frees the object at once through NativeMethods.delete. eWEAK_REFERENCE
    /// only drops the weak reference, and other ownerships free nothing.
    /// </summary>
    [EditorBrowsable( EditorBrowsableState.Never )]
    protected override unsafe void InternalCleanup( [MarshalAs( UnmanagedType.U1 )] bool queue )
    {
      // Queued cleanup is not allowed for eEXTERNAL ownership and throws before the handle is
      // touched.
      if( queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this) )
        throw new InvalidOperationException( "Internal error: !Api::Interop::LcOmWin32DataObjectEnum should be supressed for eEXTERNAL" );

      
      void* thisptr = (void*)NativeHandleImpl.GetHandle(this); GC.KeepAlive((object)this);
      if( null != thisptr )
      {
        NativeHandleOwnership ownership = NativeHandleImpl.GetOwnership(this);
        if( ownership == NativeHandleOwnership.eWRAPPER || ownership == NativeHandleOwnership.eREF_COUNTED )
        {
          if( queue )
          {
            
            void* p = (void*)NativeHandleImpl.GetHandle(this); GC.KeepAlive((object)this);
            NativeMethods.LcOmWin32DataObjectEnum_UnProtectQueued( (global::LcOmWin32DataObjectEnum*)p );
          }
          else
          {
            
            // No second null test is done here because thisptr was already checked non-null at the
            // top, and nothing in this method changes the handle before this point.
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
                // The stored weak reference is cleared first, so a repeat cleanup finds null and
                // skips the queued release.
                NativeHandleImpl.SetWeakRef(this, 0);
                NativeMethods.ReleaseWeakReferenceQueued( pp );
              }
            }
            else
              NativeHandleImpl.CleanupAnyWeakRef(this);
          }
        }
      }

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
    /// A zero handleIn yields null, so callers never get a wrapper around a missing object.
    /// </summary>
    [EditorBrowsable( EditorBrowsableState.Never )]
    public static unsafe LcOmWin32DataObjectEnum InternalCreator( IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent )
    {
      LcOmWin32DataObjectEnum thisout;
      global::LcOmWin32DataObjectEnum* temphandle = (global::LcOmWin32DataObjectEnum*)handleIn.ToPointer();
      if( temphandle == null )
        return null;
      NativeHandleInit init; init.NativePtr = (void*)temphandle; init.Ownership = ownership; init.Source = parent;
      thisout = new LcOmWin32DataObjectEnum( ref init );
      NativeHandleImpl.GetOwnership(thisout);
      return thisout;
    }

    internal unsafe global::LcOmWin32DataObjectEnum* GetNativePtr()
    {
      void* thisptr = (void*)NativeHandleImpl.GetHandle(this); GC.KeepAlive((object)this);
      return (global::LcOmWin32DataObjectEnum*)thisptr;
    }
    /// <summary>
    /// Each read calls GetBuiltInFormatString again and returns the string it writes through its
    /// out parameter; nothing is cached.
    /// </summary>
    public static string BuiltInFormatString
    {
      get
      {
        string tmp;
        GetBuiltInFormatString(out tmp);
        return tmp;

      }
    }
  } // LcOmWin32DataObjectEnum
}  // Autodesk.Pelvotor.Api.Interop
