/*
 * Managed wrapper for a native callback object; RegisterDelegate and UnRegisterDelegate hand it to
 * native code as the raw pointer read from its handle. It adds no state beyond the NativeHandle
 * base. InternalFactory builds it from a NativeHandleInit and passes it to
 * NativeHandleImpl.GetOwnership, and GetNativePtr returns the typed native pointer.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.ComponentModel;
    using Autodesk.Pelvotor.Internal.ApiImplementation;


    /// <summary>
    /// A delegate class wrapping the user delegate.
    /// Make sure the user delegate is not garbage collected!
    /// </summary>
    public class LcTlUserColumnHelperCallback: Autodesk.Pelvotor.Api.NativeHandle
    {
      
      [EditorBrowsable(EditorBrowsableState.Never)]
      [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = "Used in interop methods")]
      protected LcTlUserColumnHelperCallback(ref NativeHandleInit init)
         : base(ref init)
        { }

      [EditorBrowsable(EditorBrowsableState.Never)]
      [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = "Interop method")]
      public static Autodesk.Pelvotor.Api.NativeHandle
         InternalFactory(ref NativeHandleInit reserved)
      {
         var wrapper = new LcTlUserColumnHelperCallback(ref reserved);
         NativeHandleImpl.GetOwnership(wrapper);
         return wrapper;
      }



      public override bool IsReadOnly
      {
        get { return false; }
      }

      internal unsafe global::LcTlUserColumnHelperCallback* GetNativePtr()
      {
         var ptr = NativeHandleImpl.GetHandle(this).ToPointer();
         // Keeps this wrapper reachable until its handle has been read, since the returned pointer
         // does not hold the managed object.
         GC.KeepAlive(this);
         return (global::LcTlUserColumnHelperCallback*) ptr;
      }

    }
}
