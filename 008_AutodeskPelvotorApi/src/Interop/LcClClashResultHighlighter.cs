/*
 * Wraps a native LcClClashResultHighlighter pointer in a managed NativeHandle so .NET callers can
 * reach its functions through Module1. Every instance method follows one pattern: run
 * NativeHandleImpl.RuntimeChecks, get the native pointer from GetNativePtr, turn each SavedItem or
 * ClashTest argument into its native pointer, call one Module1 entry point, then GC.KeepAlive the
 * wrappers. A null argument becomes a null pointer, and a disposed one throws ArgumentException.
 * Overloads fill omitted flags with false and end in the same native call. CODE_ANALYSIS is
 * defined so the SuppressMessage attributes below are kept in the compiled metadata.
 */
#define CODE_ANALYSIS
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Clash;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using System;
using System.Runtime.InteropServices;

namespace Autodesk.Pelvotor.Api.Interop
{
  public unsafe partial class LcClClashResultHighlighter : NativeHandle
  {
    /// <summary>
    /// The constructor only passes init to the base NativeHandle; InternalFactory below is the path
    /// in this file that calls it.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcClClashResultHighlighter(ref NativeHandleInit init) : base(ref init) { } 

#pragma warning disable CS1591
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      // The wrapper is handed to NativeHandleImpl.GetOwnership before it is returned; the static
      // new modifier hides the base factory so that this type is the one built.
      LcClClashResultHighlighter result = new LcClClashResultHighlighter(ref reserved);
      NativeHandleImpl.GetOwnership(result);
      return result;
    }


    /// <summary>
    /// This getter always returns false, so this wrapper never reports itself as read-only.
    /// </summary>
    public override bool IsReadOnly
    {
      [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
      get
      {
        return false;
      }
    }
    internal unsafe global::LcClClashResultHighlighter* GetNativePtr()
    {
      // The KeepAlive here only covers reading the handle, so each caller still keeps itself alive
      // after using the returned pointer.
      void* result = (void*)NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      return (global::LcClClashResultHighlighter*)result;
    }
#pragma warning restore CS1591

    /// <summary>
    /// This is static and uses no instance, so it runs no RuntimeChecks and does no pointer lookup;
    /// Terminate and IsInitialised work the same way.
    /// </summary>
    public static void Initialise()
    {
      Module1.bpp();
    }
    public static void Terminate()
    {
      Module1.bpo();
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public static bool IsInitialised()
    {
      return Module1.bpn();
    }

    private LcClClashDisplaySettings GetDisplaySettings()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      // Each read of DisplaySettings comes here and nothing is cached, so every access makes a new
      // native call and goes through InternalCreator with this highlighter as parent.
      return LcClClashDisplaySettings.InternalCreator((IntPtr)(void*)Module1.bnx(GetNativePtr()), (NativeHandleOwnership)1, this);
    }
    public LcClClashDisplaySettings DisplaySettings
    {
      get
      {
        return GetDisplaySettings();
      }
    }

    public void BeginResultHighlighting(ClashTest test)
    {
      // The other instance methods pass false here, while the status queries IsResultHighlighting,
      // IsAnimating and ViewChangedSinceLoaded pass true.
      NativeHandleImpl.RuntimeChecks(this, false);
      global::LcClClashResultHighlighter* thisPtr = GetNativePtr();
      // A null test is accepted and sent as a null native pointer; only a disposed one is refused.
      if ((object)test != null && test.IsDisposed)
      {
        throw new ArgumentException("Argument 'test' has been Disposed", "test");
      }
      global::LcOclClashTest* testPtr = default(global::LcOclClashTest*);
      if (test != null)
      {
        testPtr = (global::LcOclClashTest*)(void*)NativeHandleImpl.GetHandle(test);
      }

      Module1.bpj(thisPtr, testPtr);
      // KeepAlive after the call keeps test and this reachable until bpj returns, so neither
      // wrapper can be collected while native code still holds its pointer.
      GC.KeepAlive(test);
      GC.KeepAlive(this);
    }

    public void EndResultHighlighting()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      Module1.bpi(GetNativePtr());
      GC.KeepAlive(this);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public bool IsResultHighlighting()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      bool result = Module1.bny(GetNativePtr());
      GC.KeepAlive(this);
      return result;
    }

    public void HighlightResult(SavedItem item, ClashTest test)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      global::LcClClashResultHighlighter* thisPtr = GetNativePtr();
      // The item argument is checked before test, so when both are disposed the exception names
      // item.
      if ((object)item != null && item.IsDisposed)
      {
        throw new ArgumentException("Argument 'item' has been Disposed", "item");
      }
      if ((object)test != null && test.IsDisposed)
      {
        throw new ArgumentException("Argument 'test' has been Disposed", "test");
      }
      global::LcOpSavedItem* itemPtr = default(global::LcOpSavedItem*);
      if (item != null)
      {
        itemPtr = (global::LcOpSavedItem*)(void*)NativeHandleImpl.GetHandle(item);
      }
      global::LcOclClashTest* testPtr = default(global::LcOclClashTest*);
      if (test != null)
      {
        testPtr = (global::LcOclClashTest*)(void*)NativeHandleImpl.GetHandle(test);
      }

      Module1.bph(thisPtr, itemPtr, testPtr);
      GC.KeepAlive(item);
      GC.KeepAlive(test);
      GC.KeepAlive(this);
    }

    public void OnVICButtonDown()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      Module1.bpg(GetNativePtr());
      GC.KeepAlive(this);
    }

    public void OnVICButtonUp()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      Module1.bpf(GetNativePtr());
      GC.KeepAlive(this);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public bool IssueFilteredOut(SavedItem item)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      global::LcClClashResultHighlighter* thisPtr = GetNativePtr();
      if ((object)item != null && item.IsDisposed)
      {
        throw new ArgumentException("Argument 'item' has been Disposed", "item");
      }
      global::LcOpSavedItem* itemPtr = default(global::LcOpSavedItem*);
      if (item != null)
      {
        itemPtr = (global::LcOpSavedItem*)(void*)NativeHandleImpl.GetHandle(item);
      }
      // The native result is returned unchanged; a null item reaches bpe as a null pointer.
      bool result = Module1.bpe(thisPtr, itemPtr);
      GC.KeepAlive(item);
      GC.KeepAlive(this);
      return result;
    }

    public void ResetCurrentResultSavedViewpoint()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      Module1.bpd(GetNativePtr());
      GC.KeepAlive(this);
    }


    /// <summary>
    /// This overload is the same as SaveCurrentResultView(false, false); the one-flag overload
    /// fills only the second flag, so SaveCurrentResultView(true) becomes bpc(ptr, true, false).
    /// </summary>
    public void SaveCurrentResultView()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      Module1.bpc(GetNativePtr(), false, false);
      GC.KeepAlive(this);
    }
    public void SaveCurrentResultView([MarshalAs(UnmanagedType.U1)]bool force_wipe_redlines)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      Module1.bpc(GetNativePtr(), force_wipe_redlines, false);
      GC.KeepAlive(force_wipe_redlines);
      GC.KeepAlive(this);
    }
    public void SaveCurrentResultView([MarshalAs(UnmanagedType.U1)]bool force_wipe_redlines, [MarshalAs(UnmanagedType.U1)]bool not_auto_save)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      Module1.bpc(GetNativePtr(), force_wipe_redlines, not_auto_save);
      GC.KeepAlive(force_wipe_redlines);
      GC.KeepAlive(not_auto_save);
      GC.KeepAlive(this);
    }


    [return: MarshalAs(UnmanagedType.U1)]
    public bool LoadCurrentResultView()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      bool result = Module1.bpb(GetNativePtr());
      GC.KeepAlive(this);
      return result;
    }


    public void DeleteCurrentResultView()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      Module1.bnz(GetNativePtr());
      GC.KeepAlive(this);
    }
    public void DeleteResultView()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      // This makes the same native call as DeleteResultView(null) or DeleteResultView(null,
      // false): a null item pointer with force_delete false.
      Module1.bui(GetNativePtr(), default(global::LcOpSavedItem*), false);
      GC.KeepAlive(this);
    }
    public void DeleteResultView(SavedItem item)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      global::LcClClashResultHighlighter* thisPtr = GetNativePtr();
      if ((object)item != null && item.IsDisposed)
      {
        throw new ArgumentException("Argument 'item' has been Disposed", "item");
      }
      global::LcOpSavedItem* itemPtr = default(global::LcOpSavedItem*);
      if (item != null)
      {
        itemPtr = (global::LcOpSavedItem*)(void*)NativeHandleImpl.GetHandle(item);
      }

      // Without a force flag this overload always passes false, which matches the two-argument
      // overload called with force_delete false.
      Module1.bui(thisPtr, itemPtr, false);
      GC.KeepAlive(item);
      GC.KeepAlive(this);
    }
    public void DeleteResultView(SavedItem item, [MarshalAs(UnmanagedType.U1)]bool force_delete)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      global::LcClClashResultHighlighter* thisPtr = GetNativePtr();
      if ((object)item != null && item.IsDisposed)
      {
        throw new ArgumentException("Argument 'item' has been Disposed", "item");
      }
      global::LcOpSavedItem* itemPtr = default(global::LcOpSavedItem*);
      if (item != null)
      {
        itemPtr = (global::LcOpSavedItem*)(void*)NativeHandleImpl.GetHandle(item);
      }

      Module1.bui(thisPtr, itemPtr, force_delete);
      GC.KeepAlive(item);
      GC.KeepAlive(force_delete);
      GC.KeepAlive(this);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public bool IsAnimating()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      bool result = Module1.bpa(GetNativePtr());
      GC.KeepAlive(this);
      return result;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public bool ViewChangedSinceLoaded()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      bool result = Module1.boz(GetNativePtr());
      GC.KeepAlive(this);
      return result;
    }
  }
}
