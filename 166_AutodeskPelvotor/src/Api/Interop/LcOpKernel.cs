/*
 * Exposes a native operation kernel to managed code. It offers undo, redo and rollback, a lock and
 * unlock pair for undo/redo, state queries, closing of file handles, comment id allocation and
 * index-path resolution. Every method follows one pattern: run RuntimeChecks, read the handle,
 * call the matching NativeMethods function with the typed pointer, then GC.KeepAlive the wrapper
 * and any handle arguments so they outlive the native call. RuntimeChecks gets true in
 * UndoRedoLocked, IsEmpty, IsRevokeOk, IsModified and ResolveIndexPath, and false in all other
 * methods. AcquireLockUndoRedo and ReleaseLockUndoRedo are separate calls, so the caller must pair
 * them.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Autodesk.Pelvotor.Internal.Mfc;

namespace Autodesk.Pelvotor.Api.Interop
{
  public class LcOpKernel
    : LcOpState
  {
#pragma warning disable 1591 // disable warning info for undocumented API

    [SuppressMessage("Microsoft.Design","CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected LcOpKernel(ref NativeHandleInit init)
    : base(ref init)
    {
    }

    [SuppressMessage("Microsoft.Design","CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static NativeHandle InternalFactory(ref NativeHandleInit reserved) 
    {
      LcOpKernel instance = new LcOpKernel(ref reserved);
      instance.GetOwnership();
      return (NativeHandle)instance;
    }

    public override bool IsReadOnly 
    { get { return false;
      
    } }

    internal unsafe global::LcOpKernel* GetNativePtr()
    {
        IntPtr hdl = this.GetHandle();
        GC.KeepAlive(this);
        return (global::LcOpKernel*)hdl.ToPointer();
    }
#pragma warning restore 1591

    /// <summary>
    /// Returns the native result unchanged; the wrapper adds only the runtime check and
    /// keep-alives.
    /// </summary>
    public unsafe bool Undo() 
    {
      this.RuntimeChecks(false);
      IntPtr handle = this.GetHandle();
      GC.KeepAlive(this);
      bool result = NativeMethods.MarshalLcOpKernel_Undo((global::LcOpKernel*)handle.ToPointer());
      GC.KeepAlive(this);
      return result;
    }

    /// <summary>
    /// Same pattern as Undo, calling the native Rollback.
    /// </summary>
    public unsafe bool Rollback() 
    {
      this.RuntimeChecks(false);
      IntPtr handle = this.GetHandle();
      GC.KeepAlive(this);
      bool result = NativeMethods.MarshalLcOpKernel_Rollback((global::LcOpKernel*)handle.ToPointer());
      GC.KeepAlive(this);
      return result;
    }

    /// <summary>
    /// Same pattern as Undo, calling the native Redo.
    /// </summary>
    public unsafe bool Redo() 
    {
      this.RuntimeChecks(false);
      IntPtr handle = this.GetHandle();
      GC.KeepAlive(this);
      bool result = NativeMethods.MarshalLcOpKernel_Redo((global::LcOpKernel*)handle.ToPointer());
      GC.KeepAlive(this);
      return result;
    }

    /// <summary>
    /// Takes the undo/redo lock on the native side; the caller releases it with
    /// ReleaseLockUndoRedo, and UndoRedoLocked reports the current state.
    /// </summary>
    public unsafe void AcquireLockUndoRedo() 
    {
      this.RuntimeChecks(false);
      IntPtr handle = this.GetHandle();
      GC.KeepAlive(this);
      NativeMethods.MarshalLcOpKernel_AcquireLockUndoRedo((global::LcOpKernel*)handle.ToPointer());
      GC.KeepAlive(this);
    }

    public unsafe void ReleaseLockUndoRedo() 
    {
      this.RuntimeChecks(false);
      IntPtr handle = this.GetHandle();
      GC.KeepAlive(this);
      NativeMethods.MarshalLcOpKernel_ReleaseLockUndoRedo((global::LcOpKernel*)handle.ToPointer());
      GC.KeepAlive(this);
    }

    /// <summary>
    /// Reports the lock state set by AcquireLockUndoRedo and ReleaseLockUndoRedo.
    /// </summary>
    public unsafe bool UndoRedoLocked() 
    {
      this.RuntimeChecks(true);
      IntPtr handle = this.GetHandle();
      GC.KeepAlive(this);
      bool result = NativeMethods.MarshalLcOpKernel_UndoRedoLocked((global::LcOpKernel*)handle.ToPointer());
      GC.KeepAlive(this);
      return result;
    }

    public unsafe bool IsEmpty() 
    {
      this.RuntimeChecks(true);
      IntPtr handle = this.GetHandle();
      GC.KeepAlive(this);
      bool result = NativeMethods.MarshalLcOpKernel_IsEmpty((global::LcOpKernel*)handle.ToPointer());
      GC.KeepAlive(this);
      return result;
    }

    public unsafe bool IsRevokeOk() 
    {
      this.RuntimeChecks(true);
      IntPtr handle = this.GetHandle();
      GC.KeepAlive(this);
      bool result = NativeMethods.MarshalLcOpKernel_IsRevokeOk((global::LcOpKernel*)handle.ToPointer());
      GC.KeepAlive(this);
      return result;
    }

    public unsafe bool IsModified() 
    {
      this.RuntimeChecks(true);
      IntPtr handle = this.GetHandle();
      GC.KeepAlive(this);
      bool result = NativeMethods.MarshalLcOpKernel_IsModified((global::LcOpKernel*)handle.ToPointer());
      GC.KeepAlive(this);
      return result;
    }

    /// <summary>
    /// Passes a null progress pointer, which is the same as calling the overload below with a null
    /// progress.
    /// </summary>
    public unsafe bool CloseFileHandles() 
    {
      this.RuntimeChecks(false);
      IntPtr handle = this.GetHandle();
      GC.KeepAlive(this);
      bool result = NativeMethods.MarshalLcOpKernel_CloseFileHandles((global::LcOpKernel*)handle.ToPointer(), null);
      GC.KeepAlive(this);
      return result;
    }

    public unsafe bool CloseFileHandles( Api.Progress progress) 
    {
      this.RuntimeChecks(false);
      IntPtr handle = this.GetHandle();
      GC.KeepAlive(this);
      // A disposed Progress is rejected before its handle is read, while null is allowed and
      // becomes a null pointer.
      if (progress != null && progress.IsDisposed)
      {
        throw new ArgumentException("Argument 'progress' has been Disposed", "progress");
      }
      LcOpProgress* progressPtr = null;
      if (progress!=null)
      {
        progressPtr = (LcOpProgress*)((IntPtr)(progress.GetHandle())).ToPointer();
      }
      bool result = NativeMethods.MarshalLcOpKernel_CloseFileHandles((global::LcOpKernel*)handle.ToPointer(),progressPtr);
      // Only the raw pointer of progress reached native code, so the managed object is kept alive
      // until the call returns.
      GC.KeepAlive(progress);
      GC.KeepAlive(this);
      return result;
    }

    /// <summary>
    /// The increment flag goes to the native call unchanged, and the native id comes back as a
    /// ulong.
    /// </summary>
    public unsafe ulong GetNextCommentId( bool increment) 
    {
      this.RuntimeChecks(false);
      IntPtr handle = this.GetHandle();
      GC.KeepAlive(this);
      ulong result = NativeMethods.MarshalLcOpKernel_GetNextCommentId((global::LcOpKernel*)handle.ToPointer(),increment);
      GC.KeepAlive(increment);
      GC.KeepAlive(this);
      return result;
    }

    /// <summary>
    /// A null index_path is passed as a null pointer, and a disposed one is rejected. The native
    /// result is a path link. The pointer that MarshalLcOaPathLink_P_Get reads from it is wrapped
    /// by ModelItem.InternalCustomCreator, with this kernel as parent.
    /// </summary>
    public unsafe ModelItem ResolveIndexPath( LcUInt32Vector index_path) 
    {
      this.RuntimeChecks(true);
      IntPtr handle = this.GetHandle();
      GC.KeepAlive(this);
      if (index_path != null && index_path.IsDisposed)
      {
        throw new ArgumentException("Argument 'index_path' has been Disposed", "index_path");
      }
      global::LcUInt32Vector* indexPathPtr = null;
      if (index_path!=null)
      {
        indexPathPtr = (global::LcUInt32Vector*)((IntPtr)(index_path.GetHandle())).ToPointer();
      }
      LcOaPathLink* res = NativeMethods.MarshalLcOpKernel_ResolveIndexPath((global::LcOpKernel*)handle.ToPointer(),indexPathPtr);
      GC.KeepAlive(index_path);
      return ModelItem.InternalCustomCreator((IntPtr)(NativeMethods.MarshalLcOaPathLink_P_Get(res)), (NativeHandle)this);
    }
  }
}
