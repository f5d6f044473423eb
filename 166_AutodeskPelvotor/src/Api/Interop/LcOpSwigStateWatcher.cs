/*
 * Managed wrapper for a native watcher type derived from LcOpStateWatcher. It adds only
 * construction through InternalFactory and a typed native pointer getter. Every watch and write
 * call is therefore inherited unchanged and works on the same stored handle.
 */
using System;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using Autodesk.Pelvotor.Internal.ApiImplementation;
namespace Autodesk.Pelvotor.Api.Interop
{
  public partial class LcOpSwigStateWatcher : LcOpStateWatcher
    {
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcOpSwigStateWatcher(ref NativeHandleInit init)
      : base(ref init)
    {
    }

    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      var result = new LcOpSwigStateWatcher(ref reserved);
      NativeHandleImpl.GetOwnership(result);
      return result;
    }
    public override Boolean IsReadOnly
    {
      [return: System.Runtime.InteropServices.MarshalAsAttribute(UnmanagedType.U1)]
      get
      {
        return false;
      }
    }
    /// <summary>
    /// Reinterprets the same stored handle the base class uses, typed as the derived native
    /// watcher.
    /// </summary>
    internal unsafe global::LcOpSwigStateWatcher* GetNativePtr()
    {
      void* pInt = (void*)(IntPtr)NativeHandleImpl.GetHandle( this);
      GC.KeepAlive(this);
      return (global::LcOpSwigStateWatcher*)pInt;
    }
  } //LcOpSwigStateWatcher
} //Autodesk.Pelvotor.Api.Interop
