/*
 * Wraps a native format object in a managed NativeHandle and offers two static queries that return
 * its name and numeric id. InternalFactory and InternalCreator both hand a NativeHandleInit to the
 * base constructor. That init carries the native pointer, an ownership kind and a parent source.
 * InternalCleanup later releases the native side according to that ownership and then zeroes the
 * stored handle. GetName and GetId need no instance and never read a handle.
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
  public class LcOmWin32BuiltinDataObjectFormat : NativeHandle
  {
    [EditorBrowsable( EditorBrowsableState.Never )]
    [SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )]
    protected LcOmWin32BuiltinDataObjectFormat( ref NativeHandleInit init ) : base( ref init )
    {
    }
      
    [EditorBrowsable( EditorBrowsableState.Never )]
    [SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )]
    public static new NativeHandle InternalFactory( ref NativeHandleInit reserved ) 
    {
      NativeHandle thisout = new LcOmWin32BuiltinDataObjectFormat( ref reserved ); 
      NativeHandleImpl.GetOwnership(thisout);
      return thisout;
    }

    /// <summary>
    /// queue true asks for deferred release and false for immediate release. For eWRAPPER or
    /// eREF_COUNTED, queue true calls UnProtectQueued and queue false runs the deleting destructor.
    /// For eWEAK_REFERENCE, only the weak reference is released or cleaned. Any other ownership
    /// frees nothing native.
    /// </summary>
    [EditorBrowsable( EditorBrowsableState.Never )]
    protected override unsafe void InternalCleanup( [MarshalAs( UnmanagedType.U1 )] bool queue )
    {
      // Queued cleanup of an eEXTERNAL handle is refused with an exception before any state
      // changes.
      if( queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this) )
        throw new InvalidOperationException( "Internal error: !Api::Interop::LcOmWin32BuiltinDataObjectFormat should be supressed for eEXTERNAL" );

      
      // GC.KeepAlive keeps this wrapper reachable until the raw pointer has been read, so its
      // finalizer cannot release the native object in between.
      void* thisptr = (void*)NativeHandleImpl.GetHandle(this); GC.KeepAlive((object)this);
      if( null != thisptr )
      {
        NativeHandleOwnership ownership = NativeHandleImpl.GetOwnership(this);
        if( ownership == NativeHandleOwnership.eWRAPPER || ownership == NativeHandleOwnership.eREF_COUNTED )
        {
          if( queue )
          {
            
            void* p = (void*)NativeHandleImpl.GetHandle(this); GC.KeepAlive((object)this);
            NativeMethods.LcOmWin32BuiltinDataObjectFormat_UnProtectQueued( (global::LcOmWin32BuiltinDataObjectFormat*)p );
          }
          else
          {
            
            global::LcOmWin32BuiltinDataObjectFormat* p = (global::LcOmWin32BuiltinDataObjectFormat*)(void*)NativeHandleImpl.GetHandle(this); GC.KeepAlive((object)this);
            if( p != null )
              NativeMethods.LcOmWin32BuiltinDataObjectFormat_DeletingDestructor( p, 1 );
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
                // The weak reference slot is zeroed before the queued release, so a repeated
                // cleanup finds null and does not release it twice.
                NativeHandleImpl.SetWeakRef(this, 0);
                NativeMethods.ReleaseWeakReferenceQueued( pp );
              }
            }
            else
              NativeHandleImpl.CleanupAnyWeakRef(this);
          }
        }
      }

      // Every path that does not throw ends here with a zero handle, so a second call stops at the
      // null check and frees nothing.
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
    /// A zero handleIn returns null instead of a wrapper. Otherwise the new wrapper records the
    /// ownership and parent that InternalCleanup later acts on.
    /// </summary>
    [EditorBrowsable( EditorBrowsableState.Never )]
    public static unsafe LcOmWin32BuiltinDataObjectFormat InternalCreator( IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent )
    {
      LcOmWin32BuiltinDataObjectFormat thisout;
      global::LcOmWin32BuiltinDataObjectFormat* temphandle = (global::LcOmWin32BuiltinDataObjectFormat*)handleIn.ToPointer();
      if( temphandle == null )
        return null;
      NativeHandleInit init; init.NativePtr = (void*)temphandle; init.Ownership = ownership; init.Source = parent;
      thisout = new LcOmWin32BuiltinDataObjectFormat( ref init );
      NativeHandleImpl.GetOwnership(thisout);
      return thisout;
    }

    internal unsafe global::LcOmWin32BuiltinDataObjectFormat* GetNativePtr()
    {
      void* thisptr = (void*)NativeHandleImpl.GetHandle(this); GC.KeepAlive((object)this);
      return (global::LcOmWin32BuiltinDataObjectFormat*)thisptr;
    }
    public static unsafe string GetName()
    {
      
      
    
      return new string(NativeMethods.LcOmWin32BuiltinDataObjectFormat_GetName());
    }
    public static unsafe uint GetId()
    {
      
      
    
      return
          NativeMethods.LcOmWin32BuiltinDataObjectFormat_GetId();
    }
  } // LcOmWin32BuiltinDataObjectFormat
}  // Autodesk.Pelvotor.Api.Interop
