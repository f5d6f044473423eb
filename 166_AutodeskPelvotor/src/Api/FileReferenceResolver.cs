/*
 * Wraps a native file-resolver object so that managed code can resolve file references and then
 * release the native object. Both Resolve overloads pass ResolveImpl through
 * AbortOnException.CallFunc. ResolveImpl sets the download flag, calls ResolveSwig, and packs its
 * response and two out strings into a FileReferenceResolveResult. InternalCreator and
 * InternalFactory build wrappers from a NativeHandleInit. InternalCleanup frees, unrefs or drops
 * the native object according to its ownership, then zeroes the handle. After each raw-pointer
 * use, GC.KeepAlive keeps the wrapper reachable, so the collector cannot reclaim it while native
 * code still holds the pointer.
 */
#define CODE_ANALYSIS

namespace Autodesk.Pelvotor.Api
{
  public partial class FileReferenceResolver : NativeHandle
  {
    /// <summary>
    /// Runs ResolveImpl through AbortOnException.CallFunc, passing both arguments unchanged, and
    /// returns whatever result that call yields.
    /// </summary>
    public global::Autodesk.Pelvotor.Api.FileReferenceResolveResult
    Resolve (string fileReference, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] global::System.Boolean resolveToOpen) {
      global::Autodesk.Pelvotor.Api.FileReferenceResolveResult ret = global::Autodesk.Pelvotor.Api.Interop.
      AbortOnException.CallFunc<System.String, System.Boolean, global::Autodesk.Pelvotor.Api.
      FileReferenceResolveResult>((global::Autodesk.Pelvotor.Api.Interop.AbortOnException.Func2<
      System.String, System.Boolean, global::Autodesk.Pelvotor.Api.FileReferenceResolveResult>)ResolveImpl, fileReference, resolveToOpen);

      // Keeps this wrapper reachable until the native resolve has returned, so its handle cannot
      // be collected while the call runs.
      global::System.GC.KeepAlive((object)(this));
      
      return ret;
    }

    /// <summary>
    /// Always resolves with resolveToOpen true. SetDownloadFile(true) runs here and again inside
    /// ResolveImpl, so Resolve("x") does the same work as Resolve("x", true) plus one extra flag
    /// set beforehand.
    /// </summary>
    public global::Autodesk.Pelvotor.Api.FileReferenceResolveResult
    Resolve (string fileReference) {
      this.SetDownloadFile((global::System.Boolean)true);
      global::Autodesk.Pelvotor.Api.FileReferenceResolveResult ret = global::Autodesk.Pelvotor.
      Api.Interop.AbortOnException.CallFunc<System.String, System.Boolean, global::Autodesk.
      Pelvotor.Api.FileReferenceResolveResult>((global::Autodesk.Pelvotor.Api.Interop.AbortOnException.
      Func2<System.String, System.Boolean, global::Autodesk.Pelvotor.Api.FileReferenceResolveResult>)ResolveImpl, fileReference, (global::System.Boolean)true);
      global::System.GC.KeepAlive((object)(this));
      return ret;
    }

    /// <summary>
    /// Does the real work behind both Resolve overloads. It sets the download flag, calls
    /// ResolveSwig with a fixed true fourth argument, and copies the two out strings into the
    /// result next to the response. For example, Resolve("a", false) sets the flag false and calls
    /// ResolveSwig("a", false, out …, true, out …).
    /// </summary>
    private global::Autodesk.Pelvotor.Api.FileReferenceResolveResult
    ResolveImpl (string fileReference, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] global::System.Boolean resolveToOpen) {
      global::Autodesk.Pelvotor.Api.FileReferenceResolveResult ret;
      string fileNameToOpen, resolvedFileReference;
      fileNameToOpen = (string)null;
      resolvedFileReference = (string)null;
      // Set before ResolveSwig runs, so the native resolve sees a download flag that matches
      // resolveToOpen.
      SetDownloadFile(resolveToOpen);
      ret = new global::Autodesk.Pelvotor.Api.FileReferenceResolveResult();
      {
        fileNameToOpen = null;
        resolvedFileReference = null;
        ret.Response = this.ResolveSwig (fileReference, resolveToOpen, out fileNameToOpen, (global::
        System.Boolean)true, out resolvedFileReference
        );
      }

      // Both strings come straight from ResolveSwig's out parameters, so the result mirrors
      // exactly what the native call reported.
      ret.FileNameToOpen = fileNameToOpen;
      ret.ResolvedFileReference = resolvedFileReference;
      global::System.GC.KeepAlive((object)(this));
      return ret;
    }

    /// <summary>
    /// Releases the native object according to how the handle is owned. eWRAPPER deletes it, and
    /// eREF_COUNTED drops one reference. eWEAK_REFERENCE frees the weak reference when queued, or
    /// else hands it to CleanupAnyWeakRef. Any other ownership releases nothing. In every case that
    /// does not throw, the handle ends up zeroed.
    /// </summary>
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    protected override unsafe
    void InternalCleanup (
    [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
    global::System.Boolean queue) {
      // A queued cleanup on an eEXTERNAL handle is rejected before anything is read or released.
      if (queue && Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL == Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this))
      {
        throw new System.InvalidOperationException("Internal error: !Api::FileReferenceResolver should be supressed for eEXTERNAL");
      }

      void* ptr
      =
      (void*)(global::System.IntPtr)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this
      );
      global::System.GC.KeepAlive((object)(this));
      global::LcOpFileResolver* persistentPointer;
      global::LcUWeakReferenceHandle *pWeakRef;
      // A zero handle means there is nothing to release, so the method skips straight to clearing
      // the handle. This also makes a second cleanup a no-op.
      if (ptr != (void*)global::System.IntPtr.Zero) {
        global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership
        =
        global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this)
        ;
        if (ownership == global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eWRAPPER || ownership == global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eREF_COUNTED) {
          if (ownership == global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eWRAPPER) {
            void* deletePtr
            =
            (void*)(global::System.IntPtr)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this
            );
            global::System.GC.KeepAlive((object)(this));
            // Only eWRAPPER ownership destroys the native object outright.
            NativeFunctions.LcOpFileResolver_Delete(
            (global::LcOpFileResolver *)deletePtr);
          }
          else {
            persistentPointer = (global::LcOpFileResolver *)(void *)(global::System.IntPtr)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
            global::System.GC.KeepAlive(this);
            {
              if (persistentPointer != null)
              {
                // Drops exactly one reference. The native object survives if other references
                // remain.
                NativeFunctions.LcOpFileResolver_Unref(persistentPointer, (uint)1);
              }
            }

          }
        }
        else if (ownership == global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eWEAK_REFERENCE) {
          if (queue) {
            pWeakRef
            =
            (global::LcUWeakReferenceHandle *)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetWeakRef(this);
            if (pWeakRef != (global::LcUWeakReferenceHandle *)global::System.IntPtr.Zero) {
              // The stored weak reference is cleared before it is freed, so the wrapper never
              // holds a pointer to freed memory.
              global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.SetWeakRef(this, 0)
              ;
              Module1.
              LcOpFileResolver_DereferenceAndFree(pWeakRef);
            }
          }
          else {
            global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.
            CleanupAnyWeakRef(this);
          }
        }
      }

      global::System.IntPtr emptyHandle
      =
      (global::System.IntPtr)0;
      // Zeroing the handle makes later GetNativePtr calls return null and turns any further
      // cleanup into a no-op.
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.SetHandle(this, emptyHandle);
      global::System.GC.KeepAlive((object)(this));
      return;
    }

    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected
    FileReferenceResolver (ref global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init) : base (ref init) {
    }

    /// <summary>
    /// Creates the wrapper from the supplied init. The ownership value read afterwards is not used.
    /// </summary>
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static global::Autodesk.Pelvotor.Api.NativeHandle
    InternalFactory (ref global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved) {
      FileReferenceResolver ret = new FileReferenceResolver(ref reserved);
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(ret)
      ;
      return (global::Autodesk.Pelvotor.Api.NativeHandle)ret;
    }

    public override unsafe bool
    IsReadOnly {
      [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
      get {
        // The read-only state depends on the handle's ownership rather than on any native call.
        return (bool)InternalIsReadOnlyByOwnership();
      }
    }

    /// <summary>
    /// Wraps an existing native pointer. A zero pointer yields null rather than an empty wrapper.
    /// Otherwise the pointer, the ownership and the parent (stored as Source) go into the
    /// NativeHandleInit passed to the constructor.
    /// </summary>
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    public static unsafe
    global::Autodesk.Pelvotor.Api.FileReferenceResolver
    InternalCreator (global::System.IntPtr handleIn, global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership, global::Autodesk.Pelvotor.Api.NativeHandle parent) {
      void *nativePtr
      =
      (void *)handleIn
      .ToPointer(
      );
      global::Autodesk.Pelvotor.Api.FileReferenceResolver ret;
      global::LcOpFileResolver* nativeResolver
      =
      (global::LcOpFileResolver*)nativePtr
      ;
      if (nativeResolver == (global::LcOpFileResolver*)0) {
        return null;
      }

      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init;
      init
      .
      NativePtr
      =
      (void *)nativeResolver
      ;
      init
      .
      Ownership
      =
      ownership
      ;
      init
      .
      Source
      =
      parent
      ;
      ret
      =
      new global::Autodesk.Pelvotor.Api.FileReferenceResolver(
      ref init);
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(ret)
      ;
      return ret;
    }

    /// <summary>
    /// Returns the raw handle cast to the native type. The result is null after InternalCleanup has
    /// zeroed the handle.
    /// </summary>
    internal unsafe
    global::LcOpFileResolver *
    GetNativePtr(
    ) {
      void* ptr = (void*)(global::System.IntPtr)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      global::System.GC.KeepAlive((object)(this));
      return(global::LcOpFileResolver *)ptr;
    }

    /// <summary>
    /// These three properties hold no state of their own. Each get and set forwards to its matching
    /// Get/Set pair.
    /// </summary>
    public string ReferringFileName {
      get {
        return GetReferFilename();
      }
      set {
        SetReferFilename(value);
      }
    }

    public string ReferringFileNameAsSaved {
      get {
        return GetReferFilenameAsSaved();
      }
      set {
        SetReferFilenameAsSaved(value);
      }
    }

    public string InteractiveDisplayString {
      get {
        return GetInteractivePrompt();
      }
      set {
        SetInteractivePrompt(value);
      }
    }

    /// <summary>
    /// Static, so it acts on a cache shared by all resolvers rather than on any one instance.
    /// </summary>
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    public static
    void
    InternalClearGlobalCache() {
      NativeFunctions.LcOpFileResolver_ClearStaticCache();
    }

    /// <summary>
    /// Reads the first 32 bits at the native object's address as the flags. The signed int is
    /// reinterpreted as uint, so a stored -1 comes back as 4294967295.
    /// </summary>
    internal unsafe uint GetFlags ()
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      void* ptr = (void*)(global::System.IntPtr)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      global::System.GC.KeepAlive(this);
      int ret = *(int*)ptr;
      global::System.GC.KeepAlive(this);
      return (uint)ret;
    }

    /// <summary>
    /// Writes the flags into the same first 32 bits that GetFlags reads. The uint-to-int cast keeps
    /// the bit pattern, so 0x80000000 is stored as int.MinValue and reads back as 0x80000000.
    /// </summary>
    internal unsafe void SetFlags(uint flags)
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      void* ptr = (void*)(global::System.IntPtr)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      global::System.GC.KeepAlive(this);
      *(global::System.Int32*)ptr = (int)flags;
      global::System.GC.KeepAlive(flags);
      global::System.GC.KeepAlive(this);
    }

  }
}
