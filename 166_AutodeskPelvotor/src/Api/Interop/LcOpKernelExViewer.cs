namespace Autodesk.Pelvotor.Api.Interop
{
  using System;
  using Autodesk.Pelvotor.Internal.ApiImplementation;
  using System.Runtime.InteropServices;
  using System.ComponentModel;
  using System.Diagnostics.CodeAnalysis;

  /// <summary>
  /// Provides viewer operations such as looking at the model from a predefined
  /// direction and focusing on the current selection.
  /// </summary>
  public class LcOpKernelExViewer : LcOpKernelToolViewer
  {
    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="init">
    /// The <see cref="Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit"/>  object containing the information to initialize this object.
    /// </param>
    [EditorBrowsable( EditorBrowsableState.Never )]
    [SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )]
    protected LcOpKernelExViewer(ref NativeHandleInit init) : base(ref init) { }

    /// <summary>
    /// Creates a new wrapper.
    /// </summary>
    /// <param name="reserved">Initialization data.</param>
    /// <returns>The new wrapper</returns>
    [EditorBrowsable( EditorBrowsableState.Never )]
    [SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )]
    new public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
        var retVal = new LcOpKernelExViewer(ref reserved);
        NativeHandleImpl.GetOwnership(retVal);
        return  retVal;
    }

    /// <summary>
    /// Check if the object is read-only.
    /// </summary>
    /// <returns>
    /// <c>true</c> if the object is read-only.
    /// </returns>
    public override bool IsReadOnly
    {
        [return: MarshalAs( UnmanagedType.U1 )]
        get
        { return false; }
    }

    internal unsafe global::LcOpKernelExViewer* GetNativePtr()
    {
        void* retVal = (void*)(IntPtr)NativeHandleImpl.GetHandle(this);
        GC.KeepAlive(this);
        return  (global::LcOpKernelExViewer*)retVal;
    }

    /// <summary>
    /// Positions the viewpoint so that it looks at the model from
    /// a predefined direction.
    /// </summary>
    /// <param name="from">The direction from which the model is viewed.</param>
    public unsafe void LookFrom(LcOaPartitionViewDirection from)
    {
        // Passing false asks for the checks that allow a modifying call; the saved item's
        // read-only getters pass true.
        NativeHandleImpl.RuntimeChecks(this, false);
        var nativeThis = (global::LcOpKernelExViewer*)(void*)(IntPtr)NativeHandleImpl.GetHandle(this);
        GC.KeepAlive(this);
        // The managed enum is cast straight to the native enum, so the two must keep the same
        // underlying values.
        NativeFunctions.uol(nativeThis, (global::LcOaPartition.ViewDirection)from);
        // KeepAlive on the enum value has no effect on its lifetime; the KeepAlive on this is the
        // one that holds the wrapper, and with it the native viewer, until the native call
        // returns.
        GC.KeepAlive(from);
        GC.KeepAlive(this);
    }

    /// <summary>
    /// Focuses the view on the current selection.
    /// </summary>
    public unsafe void DoFocusOnCurrentSelection()
    {
        NativeHandleImpl.RuntimeChecks(this, false);
        var nativeThis = (global::LcOpKernelExViewer*)(void*)(IntPtr)NativeHandleImpl.GetHandle(this);
        GC.KeepAlive(this);
        NativeFunctions.uok(nativeThis);
        GC.KeepAlive(this);
    }

    /// <summary>
    /// Returns whatever pointer the native viewer holds as its managed view; the wrapper neither
    /// takes nor releases ownership of it.
    /// </summary>
    public unsafe IntPtr GetManagedView()
    {
        NativeHandleImpl.RuntimeChecks(this, false);
        var nativeThis = (global::LcOpKernelExViewer*)(void*)(IntPtr)NativeHandleImpl.GetHandle(this);
        GC.KeepAlive(this);
        var retVal = (IntPtr)NativeFunctions.snh(nativeThis);
        GC.KeepAlive(this);
        return retVal;
    }

    /// <summary>
    /// The handle is passed to the native side unchanged; nothing here checks that it is valid or
    /// nonzero.
    /// </summary>
    public unsafe void SetManagedView(IntPtr handle)
    {
        NativeHandleImpl.RuntimeChecks(this, false);
        var nativeThis = (global::LcOpKernelExViewer*)(void*)(IntPtr)NativeHandleImpl.GetHandle(this);
        GC.KeepAlive(this);
        void* handle_ = (void*)(IntPtr)handle;
        NativeFunctions.uoj(nativeThis, handle_);
        GC.KeepAlive(handle);
        GC.KeepAlive(this);
    }

  }	// class LcOpKernelExViewer

}	// namespace Autodesk.Pelvotor.Api.Interop
