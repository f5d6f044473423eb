/*
 * Wraps a native selection tree control in a managed handle object and forwards each public call
 * to the native overload of the same name, passing the pointer the handle holds. Each method
 * follows the same steps: run the handle's runtime checks, read the native pointer, turn managed
 * arguments into native pointers, make the call, then keep the wrapper and any handle argument
 * alive until the native call has returned.
 */
#define CODE_ANALYSIS

namespace Autodesk.Pelvotor.Api.Interop
{
#pragma warning disable 1591

  using SelectionTreeControl = global::LcOwSelectionTreeControl;

  public partial class LcOwSelectionTreeControl : Autodesk.Pelvotor.Api.NativeHandle
  {
    /// <summary>
    /// Only reachable through InternalFactory or a derived class; the init record is handed
    /// straight to the NativeHandle base, which stores the native pointer and ownership.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcOwSelectionTreeControl(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init) : base(ref init)
    {
    }

    /// <summary>
    /// Builds a wrapper from a prepared init record and returns it typed as the NativeHandle base,
    /// so generic handle code can create this type without knowing it.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static Autodesk.Pelvotor.Api.NativeHandle InternalFactory(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
    {
      var ret = new LcOwSelectionTreeControl(ref reserved);
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(ret);

      return ret;
    }

    /// <summary>
    /// Always reports writable, whatever ownership the handle has.
    /// </summary>
    public override bool IsReadOnly
    {
      [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.I1)]
      get
      {
 return false;
      }
    }

    /// <summary>
    /// Reinterprets the stored handle as the native control type; it is null once the handle has
    /// been cleared.
    /// </summary>
    internal unsafe SelectionTreeControl * GetNativePtr()
    {
      return (SelectionTreeControl *) Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
    }

#region Methods

/// <exception cref="T:System.ObjectDisposedException"><para>Object has been Disposed</para></exception>
public unsafe void SetState (Autodesk.Pelvotor.Api.Interop.LcOpState state)
{
  // Runs before the pointer is read, so a disposed wrapper raises ObjectDisposedException, as the
  // doc tag states, instead of passing a stale pointer to native code.
  Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);

  SelectionTreeControl* __this = (SelectionTreeControl*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
  // A null state is allowed and reaches native code as a null pointer; only a state that exists
  // but has been disposed is rejected.
  if (null != (object)(state)) {
    if ((object)state != null && state.IsDisposed) {
      throw new System.ArgumentException("Argument 'state' has been Disposed", "state");
    }
  }
  global::LcOpState* __arg0 = ((NativeHandle)state != (NativeHandle)null) ? (global::LcOpState*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(state) : null;
  SetState(__this, __arg0);

  // Keeps both managed wrappers reachable until after the native call, so neither can be finalized
  // and release its native object while native code still uses the pointer.
  global::System.GC.KeepAlive(state);
  global::System.GC.KeepAlive(this);
}

/// <exception cref="T:System.ObjectDisposedException"><para>Object has been Disposed</para></exception>
public unsafe void Attach(System.IntPtr hwnd)
{
  Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);

  SelectionTreeControl* __this = (SelectionTreeControl*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
  // The window handle value is reinterpreted directly as a native window pointer, with no check
  // that it refers to a live window.
  global::HWND__* __arg0 = (global::HWND__*)hwnd;
  Attach(__this, __arg0);

  global::System.GC.KeepAlive(hwnd);
  global::System.GC.KeepAlive(this);
}

/// <exception cref="T:System.ObjectDisposedException"><para>Object has been Disposed</para></exception>
public unsafe void DoMyOnSize ()
{
  Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);

  SelectionTreeControl* __this = (SelectionTreeControl*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
  DoMyOnSize(__this);

  global::System.GC.KeepAlive(this);
}

/// <exception cref="T:System.ObjectDisposedException"><para>Object has been Disposed</para></exception>
[return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.I1)]
public unsafe bool LoadImageList ()
{
  Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);

  SelectionTreeControl* __this = (SelectionTreeControl*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
  // The native result is marshalled as a one-byte boolean, as the return attribute declares.
  bool ret = LoadImageList(__this);

  global::System.GC.KeepAlive(this);
  return ret;
}
#endregion

#pragma warning restore 1591
  }
}
