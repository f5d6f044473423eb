/*
 * Drives a native thumbnail generator from managed code. A caller sets a view, asks for an image
 * with GenerateDIB or GenerateRRT, then reads the image back with GetDIB. Each instance method
 * first runs NativeHandleImpl.RuntimeChecks on this wrapper and then reads the native pointer.
 * GC.KeepAlive keeps arguments and wrapper alive until the native call returns. None of these
 * methods enforces a call order.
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
  public class LcOwThumbnailGenerator : NativeHandle
  {
    [EditorBrowsable( EditorBrowsableState.Never )]
    [SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )]
    protected LcOwThumbnailGenerator( ref NativeHandleInit init ) : base( ref init )
    {
    }
      
    [EditorBrowsable( EditorBrowsableState.Never )]
    [SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )]
    public static new NativeHandle InternalFactory( ref NativeHandleInit reserved ) 
    {
      NativeHandle thisout = new LcOwThumbnailGenerator( ref reserved ); 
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

    internal unsafe global::LcOwThumbnailGenerator* GetNativePtr()
    {
      void* thisptr = (void*)NativeHandleImpl.GetHandle(this); GC.KeepAlive((object)this);
      return (global::LcOwThumbnailGenerator*)thisptr;
    }
    /// <summary>
    /// view must be non-null and not disposed. Both checks throw before any native call, so a bad
    /// argument leaves the generator unchanged.
    /// </summary>
    public unsafe void SetView( SavedViewpoint view )
    {
      NativeHandleImpl.RuntimeChecks( (NativeHandle)this, false );
      
      void* thisptr = (void*)NativeHandleImpl.GetHandle(this); GC.KeepAlive((object)this);
      
      if( null == (NativeHandle)view ) throw new ArgumentNullException( "view", "Argument 'view' is null" );
      if( (object)view != null && view.IsDisposed ) throw new ArgumentException( "Argument 'view' has been Disposed", "view" );
      global::LcOpView* cpp_view = (global::LcOpView*)(void*)NativeHandleImpl.GetHandle(view);NativeMethods.LcOwThumbnailGenerator_SetView((global::LcOwThumbnailGenerator*)thisptr, cpp_view);
GC.KeepAlive((object)view);
      
      GC.KeepAlive((object)this);
    }

    /// <summary>
    /// Unlike the SavedViewpoint overload, a null viewer is accepted and passed on as a null native
    /// pointer; only a disposed viewer throws.
    /// </summary>
    public unsafe void SetView( LcOaViewer viewer )
    {
      NativeHandleImpl.RuntimeChecks( (NativeHandle)this, false );
      
      void* thisptr = (void*)NativeHandleImpl.GetHandle(this); GC.KeepAlive((object)this);
      
      if( (object)viewer != null && viewer.IsDisposed ) throw new ArgumentException( "Argument 'viewer' has been Disposed", "viewer" );
      global::LcOaViewer* cpp_viewer = null;
      // The native call shares a line with the assignment, but only the assignment belongs to the
      // if, so SetView runs whether or not viewer is null.
      if( (NativeHandle)viewer != null )
      cpp_viewer = (global::LcOaViewer*)(void*)NativeHandleImpl.GetHandle(viewer);NativeMethods.LcOwThumbnailGenerator_SetView((global::LcOwThumbnailGenerator*)thisptr, cpp_viewer);
GC.KeepAlive((object)viewer);
      
      GC.KeepAlive((object)this);
    }

    /// <summary>
    /// Behaves as GenerateDIB(0, null), passing a zero time hint and a null redline list.
    /// </summary>
    [return: MarshalAs ( UnmanagedType.U1 )]
    public unsafe bool GenerateDIB()
    {
      NativeHandleImpl.RuntimeChecks( (NativeHandle)this, false );
      
      void* thisptr = (void*)NativeHandleImpl.GetHandle(this); GC.KeepAlive((object)this);
      bool __marshal__ret = NativeMethods.LcOwThumbnailGenerator_GenerateDIB((global::LcOwThumbnailGenerator*)thisptr, (double)0, (global::LcOpRedlineList*)(void*)(IntPtr)0);
GC.KeepAlive((object)this);
      return __marshal__ret;
    }

    /// <summary>
    /// Passes the given time hint with a null redline list. The hint is not checked, so zero or
    /// negative values reach native code as they are.
    /// </summary>
    [return: MarshalAs ( UnmanagedType.U1 )]
    public unsafe bool GenerateDIB( double max_time_hint_secs )
    {
      NativeHandleImpl.RuntimeChecks( (NativeHandle)this, false );
      
      void* thisptr = (void*)NativeHandleImpl.GetHandle(this); GC.KeepAlive((object)this);
      bool __marshal__ret = NativeMethods.LcOwThumbnailGenerator_GenerateDIB((global::LcOwThumbnailGenerator*)thisptr, (double)max_time_hint_secs, (global::LcOpRedlineList*)(void*)(IntPtr)0);
GC.KeepAlive((object)max_time_hint_secs);
      
      GC.KeepAlive((object)this);
      return __marshal__ret;
    }

    /// <summary>
    /// redlines may be null, in which case it goes through as a null pointer. A disposed list
    /// throws ArgumentException before the native call.
    /// </summary>
    [return: MarshalAs ( UnmanagedType.U1 )]
    public unsafe bool GenerateDIB( double max_time_hint_secs, LcOpRedlineList redlines )
    {
      NativeHandleImpl.RuntimeChecks( (NativeHandle)this, false );
      void* thisptr = (void*)NativeHandleImpl.GetHandle(this); GC.KeepAlive((object)this);
      if( (object)redlines != null && redlines.IsDisposed ) throw new ArgumentException( "Argument 'redlines' has been Disposed", "redlines" );
      global::LcOpRedlineList* cpp_redlines = null;
      if( (NativeHandle)redlines != null )
        cpp_redlines = (global::LcOpRedlineList*)(void*)NativeHandleImpl.GetHandle(redlines);
      bool __marshal__ret = NativeMethods.LcOwThumbnailGenerator_GenerateDIB((global::LcOwThumbnailGenerator*)thisptr, (double)max_time_hint_secs, (global::LcOpRedlineList*)cpp_redlines);
GC.KeepAlive( (object)max_time_hint_secs );
GC.KeepAlive((object)redlines);;
      
      GC.KeepAlive((object)this);
      return __marshal__ret;
    }

    [return: MarshalAs ( UnmanagedType.U1 )]
    public unsafe bool GenerateRRT()
    {
      NativeHandleImpl.RuntimeChecks( (NativeHandle)this, false );
      
      void* thisptr = (void*)NativeHandleImpl.GetHandle(this); GC.KeepAlive((object)this);
      bool __marshal__ret = NativeMethods.LcOwThumbnailGenerator_GenerateRRT((global::LcOwThumbnailGenerator*)thisptr);
GC.KeepAlive((object)this);
      return __marshal__ret;
    }

    /// <summary>
    /// RuntimeChecks is passed true here, unlike in the other methods. The native result is wrapped
    /// through LcOwDIB.InternalCreator with eEXTERNAL ownership and this generator as parent
    /// source.
    /// </summary>
    public unsafe LcOwDIB GetDIB()
    {
      NativeHandleImpl.RuntimeChecks( (NativeHandle)this, true );
      
      void* thisptr = (void*)NativeHandleImpl.GetHandle(this); GC.KeepAlive((object)this);
        return LcOwDIB.InternalCreator( (IntPtr) (void*)NativeMethods.LcOwThumbnailGenerator_GetDIB((global::LcOwThumbnailGenerator*)thisptr), NativeHandleOwnership.eEXTERNAL, this);
    }
  } // LcOwThumbnailGenerator
}  // Autodesk.Pelvotor.Api.Interop
