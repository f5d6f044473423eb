// Stands in for the 3D-model host's native kernel (LcOpKernel) and kernel viewer: no model is loaded, so the
// kernel is empty and unmodified and has nothing to undo or redo; its undo/redo lock and its comment-id
// counter are kept per kernel.
using System;
using System.Collections.Generic;

public static unsafe partial class NativeMethods
{
  static readonly Dictionary<IntPtr, int> s_undoLocks = new Dictionary<IntPtr, int>();
  static readonly Dictionary<IntPtr, ulong> s_commentIds = new Dictionary<IntPtr, ulong>();

  public static bool MarshalLcOpKernel_Undo(LcOpKernel* kernel) { return false; }
  public static bool MarshalLcOpKernel_Rollback(LcOpKernel* kernel) { return false; }
  public static bool MarshalLcOpKernel_Redo(LcOpKernel* kernel) { return false; }

  public static void MarshalLcOpKernel_AcquireLockUndoRedo(LcOpKernel* kernel)
  {
    s_undoLocks.TryGetValue((IntPtr)kernel, out var n);
    s_undoLocks[(IntPtr)kernel] = n + 1;
  }

  public static void MarshalLcOpKernel_ReleaseLockUndoRedo(LcOpKernel* kernel)
  {
    s_undoLocks.TryGetValue((IntPtr)kernel, out var n);
    s_undoLocks[(IntPtr)kernel] = Math.Max(0, n - 1);
  }

  public static bool MarshalLcOpKernel_UndoRedoLocked(LcOpKernel* kernel)
  {
    return s_undoLocks.TryGetValue((IntPtr)kernel, out var n) && n > 0;
  }

  public static bool MarshalLcOpKernel_IsEmpty(LcOpKernel* kernel) { return true; }
  public static bool MarshalLcOpKernel_IsRevokeOk(LcOpKernel* kernel) { return true; }
  public static bool MarshalLcOpKernel_IsModified(LcOpKernel* kernel) { return false; }
  public static bool MarshalLcOpKernel_CloseFileHandles(LcOpKernel* kernel, LcOpProgress* progress) { return true; }

  public static ulong MarshalLcOpKernel_GetNextCommentId(LcOpKernel* kernel, bool increment)
  {
    s_commentIds.TryGetValue((IntPtr)kernel, out var id);
    id++;
    if (increment)
    {
      s_commentIds[(IntPtr)kernel] = id;
    }
    return id;
  }

  public static LcOaPathLink* MarshalLcOpKernel_ResolveIndexPath(LcOpKernel* kernel, LcUInt32Vector* indexPath) { return null; }
  public static void* MarshalLcOaPathLink_P_Get(LcOaPathLink* link) { return null; }

  public static void LcOpKernelViewerUpdateFromAnonView(LcOpKernelViewer* viewer, LcOpAnonView* view, bool navigating) { }
}
