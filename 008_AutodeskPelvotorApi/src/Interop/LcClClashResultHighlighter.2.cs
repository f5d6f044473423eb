namespace Autodesk.Pelvotor.Api.Interop
{
  using System;
  using System.ComponentModel;
  using System.Diagnostics.CodeAnalysis;
  using System.Runtime.ConstrainedExecution;
  using System.Runtime.InteropServices;
  using System.Security;
  using System.Security.Permissions;
  using Autodesk.Pelvotor.Internal.ApiImplementation;

  // Represents a LcClClashResultHighlighter
  public unsafe class LcClClashResultHighlighter
    : NativeHandle
  {
    /// <summary>
    /// Only the factory and derived types construct this wrapper, from a prepared init block.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcClClashResultHighlighter(ref NativeHandleInit init)
      : base(ref init)
    { }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      var instance = new LcClClashResultHighlighter(ref reserved);
      // The factory takes ownership of the native object for the new wrapper, so the wrapper's
      // lifetime governs the native object from here on.
      NativeHandleImpl.GetOwnership(instance);
      return instance;
    }

    // Specify whether the handle is read-only
    public override bool IsReadOnly
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return false;
      }
    }

    // Gets a typed reference to the native handle
    internal global::LcClClashResultHighlighter* GetNativePtr()
    {
      // The handle is cast straight to the native type; callers run RuntimeChecks first so a stale
      // handle is caught before it is used.
      return (global::LcClClashResultHighlighter*)(void*)(IntPtr)NativeHandleImpl.GetHandle(this);
    }

    // Initialise the Clash Result Highlighter
    public static void Initialise()
    {
      Module1.axt();
    }

    // Terminate the Clash Result Highlighter
    public static void Terminate()
    {
      Module1.axs();
    }

    // Checks if the Clash Result Highlighter is initialised
    [return: MarshalAs(UnmanagedType.U1)]
    public static bool IsInitialised()
    {
      return Module1.axr() != 0;
    }

    // Gets the display settings for the native class
    private LcClClashDisplaySettings GetDisplaySettings()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      // The settings wrapper is created with no ownership and this highlighter as its parent, so
      // disposing it leaves the native settings alone; they belong to the highlighter.
      return LcClClashDisplaySettings.InternalCreator((IntPtr)(void*)Module1.awe(this.GetNativePtr()), NativeHandleOwnership.None, this);
    }

    // Display settings
    public LcClClashDisplaySettings DisplaySettings
    {
      get
      {
        return this.GetDisplaySettings();
      }
    }

    // Begins highlighting results - called at the start of interactive result mode
    public void BeginResultHighlighting(Autodesk.Pelvotor.Api.Clash.ClashTest test)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      global::LcClClashResultHighlighter* ptr0 = this.GetNativePtr();
      // A disposed test is rejected before any native call, while a null test is passed through as
      // a null native pointer.
      bool disposed1 = test != null && test.IsDisposed;
      if (disposed1)
      {
        throw new System.ArgumentException("Argument 'test' has been Disposed", "test");
      }
      global::LcOclClashTest* ptr1 = default(global::LcOclClashTest*);
      if (test != null)
      {
        ptr1 = (global::LcOclClashTest*)(void*)(IntPtr)NativeHandleImpl.GetHandle(test);
      }
      // Both arguments are kept alive until the native call has returned, so the collector cannot
      // finalise either wrapper and release its handle while native code still uses the pointer.
      Module1.axn(ptr0, ptr1);
      GC.KeepAlive(test);
      GC.KeepAlive(this);
    }

    // Ends highlighting results - called at the end of interactive result mode
    public void EndResultHighlighting()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      Module1.axm(this.GetNativePtr());
      GC.KeepAlive(this);
    }

    // Checks if the Clash Result Highlighter is currently in results mode
    [return: MarshalAs(UnmanagedType.U1)]
    public bool IsResultHighlighting()
    {
      // Unlike the mutating members, this query passes true to RuntimeChecks, as do IsAnimating
      // and ViewChangedSinceLoaded.
      NativeHandleImpl.RuntimeChecks(this, true);
      return Module1.awf(this.GetNativePtr());
    }

    // Highlight an individual clash result's test volume
    public void HighlightResult(Autodesk.Pelvotor.Api.SavedItem item, Autodesk.Pelvotor.Api.Clash.ClashTest test)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      global::LcClClashResultHighlighter* ptr0 = this.GetNativePtr();
      // Both arguments are checked for disposal before either handle is read, so a failure on
      // either throws before native code sees a partial pair.
      bool disposed0 = item != null && item.IsDisposed;
      if (disposed0)
      {
        throw new System.ArgumentException("Argument 'item' has been Disposed", "item");
      }
      bool disposed1 = test != null && test.IsDisposed;
      if (disposed1)
      {
        throw new System.ArgumentException("Argument 'test' has been Disposed", "test");
      }
      global::LcOpSavedItem* ptr1 = default(global::LcOpSavedItem*);
      if (item != null)
      {
        ptr1 = (global::LcOpSavedItem*)(void*)(IntPtr)NativeHandleImpl.GetHandle(item);
      }
      global::LcOclClashTest* ptr2 = default(global::LcOclClashTest*);
      if (test != null)
      {
        ptr2 = (global::LcOclClashTest*)(void*)(IntPtr)NativeHandleImpl.GetHandle(test);
      }
      Module1.axl(ptr0, ptr1, ptr2);
      GC.KeepAlive(item);
      GC.KeepAlive(test);
      GC.KeepAlive(this);
    }

    // Handle the VIC Button being held down
    public void OnVICButtonDown()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      Module1.axk(this.GetNativePtr());
      GC.KeepAlive(this);
    }

    // Handle the VIC Button being released
    public void OnVICButtonUp()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      Module1.axj(this.GetNativePtr());
      GC.KeepAlive(this);
    }

    // Check if an issue has been filtered out
    [return: MarshalAs(UnmanagedType.U1)]
    public bool IssueFilteredOut(Autodesk.Pelvotor.Api.SavedItem item)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      global::LcClClashResultHighlighter* ptr0 = this.GetNativePtr();
      bool disposed0 = item != null && item.IsDisposed;
      if (disposed0)
      {
        throw new System.ArgumentException("Argument 'item' has been Disposed", "item");
      }
      global::LcOpSavedItem* ptr1 = default(global::LcOpSavedItem*);
      if (item != null)
      {
        ptr1 = (global::LcOpSavedItem*)(void*)(IntPtr)NativeHandleImpl.GetHandle(item);
      }
      // The item and this wrapper are kept alive here; the native result is a byte converted to
      // bool by the U1 marshalling on the return.
      var ret = Module1.axi(ptr0, ptr1);
      GC.KeepAlive(item);
      GC.KeepAlive(this);
      return ret;
    }

    // Reset the current result saved viewpoint
    public void ResetCurrentResultSavedViewpoint()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      Module1.axh(this.GetNativePtr());
      GC.KeepAlive(this);
    }

    // Save current result view
    public void SaveCurrentResultView()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      // Both flags default to 0, so this matches SaveCurrentResultView(false, false).
      Module1.axg(this.GetNativePtr(), 0, 0);
      GC.KeepAlive(this);
    }

    // Save current result view
    public void SaveCurrentResultView([MarshalAs(UnmanagedType.U1)]bool force_wipe_redlines)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      Module1.axg(this.GetNativePtr(), force_wipe_redlines ? 1 : 0, 0);
      GC.KeepAlive(force_wipe_redlines);
      GC.KeepAlive(this);
    }

    // Save current result view
    public void SaveCurrentResultView([MarshalAs(UnmanagedType.U1)]bool force_wipe_redlines, [MarshalAs(UnmanagedType.U1)]bool not_auto_save)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      // Each bool is converted to 0 or 1 for the native call; force_wipe_redlines is the second
      // argument and not_auto_save the third, so swapping them changes behaviour silently.
      Module1.axg(this.GetNativePtr(), force_wipe_redlines ? 1 : 0, not_auto_save ? 1 : 0);
      GC.KeepAlive(force_wipe_redlines);
      GC.KeepAlive(not_auto_save);
      GC.KeepAlive(this);
    }

    // Apply stored result issue viewpoint to the current result
    [return: MarshalAs(UnmanagedType.U1)]
    public bool LoadCurrentResultView()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      // The native result is treated as success when non-zero, so any non-zero code maps to true.
      return Module1.axf(this.GetNativePtr()) != 0;
    }

    // Delete custom result issue viewpoint
    public void DeleteCurrentResultView()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      // This deletes through a separate native entry point from the DeleteResultView overloads.
      Module1.awg(this.GetNativePtr());
      GC.KeepAlive(this);
    }

    // Delete custom result issue viewpoint, with force_delete set to false
    public void DeleteResultView()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      // A null item and force_delete of 0 are passed, the same call DeleteResultView(null, false)
      // makes.
      Module1.bcm(this.GetNativePtr(), null, 0);
      GC.KeepAlive(this);
    }

    // Delete custom result issue viewpoint, with force_delete set to false
    public void DeleteResultView(Autodesk.Pelvotor.Api.SavedItem item)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      global::LcClClashResultHighlighter* ptr0 = this.GetNativePtr();
      bool disposed0 = item != null && item.IsDisposed;
      if (disposed0)
      {
        throw new System.ArgumentException("Argument 'item' has been Disposed", "item");
      }
      global::LcOpSavedItem* ptr1 = default(global::LcOpSavedItem*);
      if (item != null)
      {
        ptr1 = (global::LcOpSavedItem*)(void*)(IntPtr)NativeHandleImpl.GetHandle(item);
      }
      // force_delete is passed as 0 here, so this overload behaves like DeleteResultView(item,
      // false).
      Module1.bcm(ptr0, ptr1, 0);
      GC.KeepAlive(item);
      GC.KeepAlive(this);
    }

    // Delete custom result issue viewpoint
    public void DeleteResultView(Autodesk.Pelvotor.Api.SavedItem item, [MarshalAs(UnmanagedType.U1)]bool force_delete)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      global::LcClClashResultHighlighter* ptr0 = this.GetNativePtr();
      bool disposed0 = item != null && item.IsDisposed;
      if (disposed0)
      {
        throw new System.ArgumentException("Argument 'item' has been Disposed", "item");
      }
      global::LcOpSavedItem* ptr1 = default(global::LcOpSavedItem*);
      if (item != null)
      {
        ptr1 = (global::LcOpSavedItem*)(void*)(IntPtr)NativeHandleImpl.GetHandle(item);
      }
      Module1.bcm(ptr0, ptr1, force_delete ? 1 : 0);
      GC.KeepAlive(item);
      GC.KeepAlive(force_delete);
      GC.KeepAlive(this);
    }

    // Check if the result view is animating
    [return: MarshalAs(UnmanagedType.U1)]
    public bool IsAnimating()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      return Module1.axe(this.GetNativePtr());
    }

    // Check if the view has been changed by the user since it was loaded
    [return: MarshalAs(UnmanagedType.U1)]
    public bool ViewChangedSinceLoaded()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      return Module1.axd(this.GetNativePtr());
    }
  } // LcClClashResultHighlighter
} // Autodesk.Navisworks.Api.Interop
