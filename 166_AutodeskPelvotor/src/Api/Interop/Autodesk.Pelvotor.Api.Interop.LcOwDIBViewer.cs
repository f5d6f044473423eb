/*
 * Gives managed code a typed handle on a native viewer object by extending LcOpKernelExViewer.
 * Instances come from InternalFactory, which passes the NativeHandleInit to the base constructor.
 * This class declares no cleanup override of its own. GetNativePtr returns the stored handle cast
 * to the native viewer type.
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
  public class LcOwDIBViewer : LcOpKernelExViewer
  {
    [EditorBrowsable( EditorBrowsableState.Never )]
    [SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )]
    protected LcOwDIBViewer( ref NativeHandleInit init ) : base( ref init )
    {
    }
      
    [EditorBrowsable( EditorBrowsableState.Never )]
    [SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )]
    public static new NativeHandle InternalFactory( ref NativeHandleInit reserved ) 
    {
      NativeHandle thisout = new LcOwDIBViewer( ref reserved ); 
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
    /// The cast does not check the pointer, so a zero handle comes back as null.
    /// </summary>
    internal unsafe global::LcOwDIBViewer* GetNativePtr()
    {
      void* thisptr = (void*)NativeHandleImpl.GetHandle(this); GC.KeepAlive((object)this);
      return (global::LcOwDIBViewer*)thisptr;
    }
  } // LcOwDIBViewer
}  // Autodesk.Pelvotor.Api.Interop
