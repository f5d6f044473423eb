using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Internal;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
  /// <summary>
  /// A managed handle over a native validator object. It is never read-only and only exposes its
  /// native pointer.
  /// </summary>
  public partial class LcTlValidator : NativeHandle
  {
    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )]
    protected LcTlValidator (ref NativeHandleInit init) : base(ref init){}

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public new static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      var ret = new LcTlValidator(ref reserved);
      NativeHandleImpl.GetOwnership(ret);
      return ret;
    }

    #pragma warning disable 
    ///<summary>
    /// Checks whether or not the native handle is read-only.
    /// <para>
    /// Read-only or partially-listed selection sets ?rarely used, are applicable to a select few listings only, and are not supported unless
    /// expressly mentioned. For all others this property returns true if the object is either constant (eg client-supplied) or can only be
    /// changed using acommand.
    /// </para>
    /// </summary>
    public override bool IsReadOnly
    {
      // IsReadOnly always returns false, whatever the ownership of the handle.
      [return: MarshalAs(UnmanagedType.U1)]
      get{ return false;} 
    }
    #pragma warning restore 

    /// <summary>
    /// The global qualifier is needed because this managed class has the same name as the native
    /// type it points to.
    /// </summary>
    internal unsafe global::LcTlValidator* GetNativePtr()
    {
      var ret = (global::LcTlValidator*)(void*)(IntPtr) NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this); return ret;
    }
  } // LcTlValidator

}
