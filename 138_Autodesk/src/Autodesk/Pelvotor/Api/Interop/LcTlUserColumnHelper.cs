/*
 * Gives managed code a single native helper object and lets callers register and unregister
 * callback wrappers with it. Instance does no caching: each read calls GetInstance, which gets a
 * native pointer from global::Module1.act and wraps it with ThirdParty ownership and no parent.
 * RegisterDelegate and UnRegisterDelegate follow the same pattern. They run runtime checks on
 * this, reject a disposed callback, convert the callback to its native pointer (null when none),
 * pass both pointers to the native module, and then keep both wrappers alive. Terminate ends the
 * native singleton.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.ComponentModel;
    using Autodesk.Pelvotor.Internal.ApiImplementation;

    /// <summary>
    /// Singleton helper for registering user column callbacks.
    /// </summary>
    public partial class LcTlUserColumnHelper: LcOpStateWatcher
    {

      [EditorBrowsable(EditorBrowsableState.Never)]
      [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = "Used in interop methods")]
      protected LcTlUserColumnHelper(ref NativeHandleInit init)
         : base(ref init)
        { }

      [EditorBrowsable(EditorBrowsableState.Never)]
      [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = "Interop method")]
      public static Autodesk.Pelvotor.Api.NativeHandle
         InternalFactory(ref NativeHandleInit reserved)
      {
         // Same construction path as the other wrappers: construct first, then pass the finished
         // wrapper to GetOwnership.
         var wrapper = new LcTlUserColumnHelper(ref reserved);
         NativeHandleImpl.GetOwnership(wrapper);
         return wrapper;
      }



      public override bool IsReadOnly
      {
        get { return false; }
      }

      internal unsafe global::LcTlUserColumnHelper* GetNativePtr()
      {
         var ptr = NativeHandleImpl.GetHandle(this).ToPointer();
         // Keeps this wrapper reachable until its handle has been read into the returned pointer.
         GC.KeepAlive(this);
         return (global::LcTlUserColumnHelper*) ptr;
      }

    /// <summary>
    /// Performs termination of the singleton class, to make sure it is safely destructed before the module unloads.
    /// </summary>
    public static void Terminate()
    {
        global::Module1.adt();
    }

    private static unsafe LcTlUserColumnHelper GetInstance()
    {
        // ThirdParty ownership and a null parent are passed, so the resulting wrapper has no
        // parent handle.
        return InternalCreator((System.IntPtr)global::Module1.act(), NativeHandleOwnership.ThirdParty, null);
    }

      /// <summary>
      /// Singleton instance accessor.
      /// </summary>
      public static LcTlUserColumnHelper Instance
      {
          get
          {
              // Each read goes back to native code for the pointer and wraps it again, rather than
              // returning a stored field.
              return GetInstance();
          }
      }
    /// <summary>
    /// Registers an instance of adapter class to be triggered back to user code.
    /// </summary>
    /// <param name="pDelegate">Callback proxy object wrapping the user class</param>
    public unsafe void RegisterDelegate(LcTlUserColumnHelperCallback pDelegate)
    {
        NativeHandleImpl.RuntimeChecks(this, false);
        var self = GetNativePtr();
        // A null pDelegate is allowed and reaches native code as a null pointer; only a non-null
        // wrapper that is already disposed is rejected, with an ArgumentException.
        if (pDelegate != null) 
        {
          if (pDelegate.IsDisposed) 
          { 
            throw new System.ArgumentException("Argument 'pDelegate' has been Disposed", "pDelegate"); 
          }
        }
        var pCallback = default(global::LcTlUserColumnHelperCallback*);
        // The native pointer is taken from the callback wrapper's handle, so native code receives
        // that pointer, not the managed object.
        if (pDelegate != null) { pCallback = (global::LcTlUserColumnHelperCallback*) NativeHandleImpl.GetHandle(pDelegate).ToPointer(); }
        global::Module1.ads(self, pCallback);
        // Both wrappers are kept reachable until after the native call, so neither can be
        // collected while native code is still using their pointers.
        GC.KeepAlive(pDelegate);
        GC.KeepAlive(this);
    }

    /// <summary>
    /// Unregisters the previously registered callback.
    /// </summary>
    /// <param name="pDelegate">Delegate to be unregistered.</param>
    public unsafe void UnRegisterDelegate(LcTlUserColumnHelperCallback pDelegate)
    {
        // Mirrors RegisterDelegate step for step, including the disposed check and null handling,
        // but passes the pair to global::Module1.adr.
        NativeHandleImpl.RuntimeChecks(this, false);
        var self = GetNativePtr();
        if (pDelegate != null) 
        {
          if (pDelegate.IsDisposed) 
          { 
            throw new System.ArgumentException("Argument 'pDelegate' has been Disposed", "pDelegate"); 
          }
        }
        var pCallback = default(global::LcTlUserColumnHelperCallback*);
        if (pDelegate != null) { pCallback = (global::LcTlUserColumnHelperCallback*) NativeHandleImpl.GetHandle(pDelegate).ToPointer(); }
        global::Module1.adr(self, pCallback);
        GC.KeepAlive(pDelegate);
        GC.KeepAlive(this);
    }

    }
}
