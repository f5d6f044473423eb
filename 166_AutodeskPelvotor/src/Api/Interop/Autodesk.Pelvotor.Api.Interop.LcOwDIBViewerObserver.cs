/*
 * Wraps a native observer object as a managed NativeHandle with no operations beyond creation and
 * pointer access. InternalFactory builds it from a NativeHandleInit, IsReadOnly reports false, and
 * GetNativePtr casts the stored handle to the native observer type.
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
  public class LcOwDIBViewerObserver : NativeHandle
  {
    [EditorBrowsable( EditorBrowsableState.Never )]
    [SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )]
    protected LcOwDIBViewerObserver( ref NativeHandleInit init ) : base( ref init )
    {
    }
      
    [EditorBrowsable( EditorBrowsableState.Never )]
    [SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )]
    public static new NativeHandle InternalFactory( ref NativeHandleInit reserved ) 
    {
      NativeHandle thisout = new LcOwDIBViewerObserver( ref reserved ); 
      NativeHandleImpl.GetOwnership(thisout);
      return thisout;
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
    /// GC.KeepAlive keeps the wrapper reachable until the handle has been read, so its finalizer
    /// cannot run during the read; a zero handle returns as null.
    /// </summary>
    internal unsafe global::LcOwDIBViewerObserver* GetNativePtr()
    {
      void* thisptr = (void*)NativeHandleImpl.GetHandle(this); GC.KeepAlive((object)this);
      return (global::LcOwDIBViewerObserver*)thisptr;
    }
  } // LcOwDIBViewerObserver
}  // Autodesk.Pelvotor.Api.Interop
