/*
 * Wraps native boolean-expression objects (an evaluation context, a syntax-tree node pointer, tree
 * nodes and conditions, line items, and line item sets) as managed NativeHandle subclasses. Each
 * wrapper is built from a NativeHandleInit record through a protected constructor, reached either
 * by InternalFactory or, for the pointer, line item and set types, by InternalCreator, which packs
 * a raw pointer, an ownership kind and a parent into that record. Every member reads the stored
 * handle through NativeHandleImpl.GetHandle, casts it to the native type, calls a static Api
 * function, and then calls GC.KeepAlive so the wrapper stays reachable until the native call has
 * finished. Cleanup chooses between releasing, dropping a weak reference, or doing nothing, based
 * on the ownership kind, and then always zeroes the handle. The CODE_ANALYSIS symbol is defined
 * because SuppressMessageAttribute is conditional on it, so without the define the suppressions
 * below would not be emitted.
 */
#define CODE_ANALYSIS
namespace Autodesk.Pelvotor.Api.Interop
{

  /// <summary>
  /// Read-write wrapper for the evaluation context; it does not override InternalCleanup, so
  /// releasing its native object is left entirely to whatever NativeHandle does.
  /// </summary>
  public class LcOpBoolEvalContext : Autodesk.Pelvotor.Api.NativeHandle
  {
    /// <summary>
    /// Protected, so instances come only from InternalFactory or a derived class; the init record
    /// is passed by reference and forwarded unchanged to the base constructor.
    /// </summary>
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcOpBoolEvalContext(ref global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init) : base(ref init)
    {
    }

    /// <summary>
    /// Builds the wrapper from an init record that the caller has already filled; the new modifier
    /// hides the base static of the same name, so the call resolves to the type written at the call
    /// site.
    /// </summary>
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static new global::Autodesk.Pelvotor.Api.NativeHandle InternalFactory(ref global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
    {
      LcOpBoolEvalContext ret = new LcOpBoolEvalContext(ref reserved);
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(ret);
      return ret;
    }

    /// <summary>
    /// Always false, so callers never see this wrapper as read-only; the same holds for every class
    /// in this file.
    /// </summary>
    public override bool IsReadOnly
    {
      [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
      get
      {
        return false;
      }
    }

    /// <summary>
    /// Returns the stored handle cast to the native context type, without any RuntimeChecks call;
    /// if the stored handle is zero the result is a null pointer, and the caller must test for
    /// that.
    /// </summary>
    internal unsafe global::LcOpBoolEvalContext* GetNativePtr()
    {
      unsafe
      {
        void* ptr = ((global::System.IntPtr) global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)).ToPointer();
        // Keeps the wrapper reachable until after the handle has been read, so a finalizer cannot
        // run cleanup and zero the handle in between.
        global::System.GC.KeepAlive(this);
        return (global::LcOpBoolEvalContext*) ptr;
      }
    }
  }

  /// <summary>
  /// Wraps a native syntax-tree node pointer and, unlike the context wrapper, defines its own
  /// cleanup that frees or releases the native side according to ownership.
  /// </summary>
  public class LcOpBoolASTNodePtr : Autodesk.Pelvotor.Api.NativeHandle
  {
    /// <summary>
    /// Cleanup runs in three phases: reject queued cleanup of externally owned objects, release the
    /// native object according to ownership, then zero the handle so a second call finds a null
    /// handle and skips straight to the zeroing.
    /// </summary>
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    protected override unsafe void InternalCleanup([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool queue)
    {
      // An eEXTERNAL wrapper does not own its pointer, so reaching queued cleanup for it throws;
      // with queue false the same wrapper falls through the switch untouched and only has its
      // handle zeroed.
      if (queue && global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL == global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this))
      {
        throw new global::System.InvalidOperationException("Internal error: !Api::Interop::LcOpBoolASTNodePtr should be supressed for eEXTERNAL");
      }

      unsafe
      {
        // A null handle means there is nothing native left to release, either because cleanup
        // already ran or because no pointer was ever stored.
        void* thisHandle = ((global::System.IntPtr) global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)).ToPointer();
        global::System.GC.KeepAlive(this);
        if (thisHandle != null)
        {
          global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership thisOwnership = global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this);
          // Only eWRAPPER, eREF_COUNTED and eWEAK_REFERENCE get native work; any other ownership
          // kind matches no case and goes straight to the handle reset below.
          switch (thisOwnership)
          {
            case global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eWRAPPER:
            case global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eREF_COUNTED:
              {
                // With queue true the pointer goes to the type's DisposeWrapper helper; with queue
                // false one reference is dropped on the spot through ApiRelease(1U), releasing
                // exactly one count per wrapper.
                if (queue)
                {
                  void* handle = ((global::System.IntPtr) global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)).ToPointer();
                  global::System.GC.KeepAlive(this);
                  global::Autodesk.Pelvotor.LcOpBoolASTNodePtrDisposeHelper.DisposeWrapper(unchecked((NativeASTNodePtr*)handle));
                }
                else
                {
                  // The handle is read again rather than reusing thisHandle, with the same
                  // KeepAlive pairing as every other read in this file.
                  NativeASTNodePtr* structTemp = unchecked((NativeASTNodePtr*)((global::System.IntPtr) global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)).ToPointer());
                  global::System.GC.KeepAlive(this);
                  if (structTemp != null)
                    structTemp->ApiRelease(1U);
                }

                break;

              }
            // Weak-reference wrappers never release the target object itself; they only dispose
            // the weak handle they hold.
            case global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eWEAK_REFERENCE:
              {
                // weak pointer should also be deleted, regardless of queue being false or true
                if (queue)
                {
                  // The stored weak reference slot is read as a native handle pointer; a null
                  // pointer means there is nothing to dispose.
                  LcUWeakReferenceHandle* weakRef = ((LcUWeakReferenceHandle*) global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetWeakRef(this));
                  if (weakRef != null)
                  {
                    // The slot is cleared before the handle is killed, so nothing reading the
                    // wrapper afterwards can pick up a pointer to a disposed weak handle.
                    global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.SetWeakRef(this, 0L);
                    global::Autodesk.Pelvotor.LcUWeakRefCountDispose_LcUWeakReferenceHandle.UWeakReferenceHandleKiller(weakRef);
                  }
                }
                else
                {
                  // Without queueing, the weak reference is left to CleanupAnyWeakRef rather than
                  // killed through UWeakReferenceHandleKiller here.
                  global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.CleanupAnyWeakRef(this);
                }

                break;

              }
          }
        }

        // Zeroing runs for every ownership kind and even when the handle was already null, which
        // makes cleanup idempotent: a second call reads null and does nothing native.
        global::System.IntPtr wrapperPtr = (nint) 0L;
        global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.SetHandle(this, wrapperPtr);
        global::System.GC.KeepAlive(this);
      }
    }

    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcOpBoolASTNodePtr(ref global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init) : base(ref init)
    {
    }

    /// <summary>
    /// Same pattern as the context factory: construct from the caller's record and return it typed
    /// as the NativeHandle base.
    /// </summary>
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static new global::Autodesk.Pelvotor.Api.NativeHandle InternalFactory(ref global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
    {
      LcOpBoolASTNodePtr ret = new LcOpBoolASTNodePtr(ref reserved);
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(ret);
      return ret;
    }

    public override bool IsReadOnly
    {
      [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
      get
      {
        return false;
      }
    }

    /// <summary>
    /// Turns a raw pointer into a wrapper: a zero pointer yields null instead of a wrapper, so
    /// callers receive null for a missing native object. The parent is stored as the record's
    /// Source, tying the new wrapper to the object it came from.
    /// </summary>
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    public static unsafe new global::Autodesk.Pelvotor.Api.Interop.LcOpBoolASTNodePtr InternalCreator(global::System.IntPtr handleIn, global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership, global::Autodesk.Pelvotor.Api.NativeHandle parent)
    {
      void* handle = handleIn.ToPointer();
      if (handle == null)
      {
        return null;
      }

      // The record is a local struct whose three fields are each set before use, so it is fully
      // assigned when passed by reference.
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved;
      reserved.NativePtr = handle;
      reserved.Ownership = ownership;
      reserved.Source = parent;
      LcOpBoolASTNodePtr ret = new LcOpBoolASTNodePtr(ref reserved);
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(ret);
      return ret;
    }

    /// <summary>
    /// Same as the context's GetNativePtr, but typed as the native tree node pointer that cleanup
    /// passes to DisposeWrapper and ApiRelease.
    /// </summary>
    internal unsafe NativeASTNodePtr* GetNativePtr()
    {
      unsafe
      {
        void* ptr = ((global::System.IntPtr) global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)).ToPointer();
        global::System.GC.KeepAlive(this);
        return (NativeASTNodePtr*) ptr;
      }
    }
  }

  /// <summary>
  /// Tree node wrapper derived from the reference-counted base; it adds no cleanup of its own, so
  /// release follows the base chain.
  /// </summary>
  public class LcOpBoolASTNode : Autodesk.Pelvotor.Api.Interop.LcOpBoolRefCountedBase
  {
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcOpBoolASTNode(ref global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init) : base(ref init)
    {
    }

    /// <summary>
    /// Returns a node wrapper; callers needing a more specific node type, such as a condition, use
    /// that type's own factory.
    /// </summary>
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static new global::Autodesk.Pelvotor.Api.NativeHandle InternalFactory(ref global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
    {
      LcOpBoolASTNode ret = new LcOpBoolASTNode(ref reserved);
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(ret);
      return ret;
    }

    public override bool IsReadOnly
    {
      [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
      get
      {
        return false;
      }
    }

    /// <summary>
    /// Hides the inherited accessor with one typed as the native tree node; the handle read and the
    /// KeepAlive pairing are unchanged.
    /// </summary>
    internal unsafe global::LcOpBoolASTNode* GetNativePtr()
    {
      unsafe
      {
        void* ptr = ((global::System.IntPtr) global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)).ToPointer();
        global::System.GC.KeepAlive(this);
        return (global::LcOpBoolASTNode*) ptr;
      }
    }
  }

  /// <summary>
  /// A condition is a kind of tree node, so it inherits the node's reference-counted base and can
  /// be passed wherever a node wrapper is expected.
  /// </summary>
  public class LcOpBoolASTCondition : Autodesk.Pelvotor.Api.Interop.LcOpBoolASTNode
  {
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcOpBoolASTCondition(ref global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init) : base(ref init)
    {
    }

    /// <summary>
    /// Builds a condition wrapper from the caller's init record, exactly as the node factory does
    /// for nodes.
    /// </summary>
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static new global::Autodesk.Pelvotor.Api.NativeHandle InternalFactory(ref global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
    {
      LcOpBoolASTCondition ret = new LcOpBoolASTCondition(ref reserved);
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(ret);
      return ret;
    }

    public override bool IsReadOnly
    {
      [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
      get
      {
        return false;
      }
    }

    /// <summary>
    /// Returns the same stored handle typed as the native condition.
    /// </summary>
    internal unsafe global::LcOpBoolASTCondition* GetNativePtr()
    {
      unsafe
      {
        void* ptr = ((global::System.IntPtr) global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)).ToPointer();
        global::System.GC.KeepAlive(this);
        return (global::LcOpBoolASTCondition*) ptr;
      }
    }
  }

  /// <summary>
  /// One line of a boolean expression list: it carries a negation flag, open and closed bracket
  /// flags, and an optional operator, each read and written straight on the native object.
  /// </summary>
  public class LcOpBoolLineItem : Autodesk.Pelvotor.Api.NativeHandle
  {
    /// <summary>
    /// Identical in shape to the tree-pointer cleanup, but it dispatches to the line item's own
    /// DisposeWrapper helper and ApiRelease, so release follows the same three ownership branches.
    /// </summary>
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    protected override unsafe void InternalCleanup([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool queue)
    {
      // Items handed out by LcOpBoolLineItemSet.GetItem are wrapped as eEXTERNAL, so queued
      // cleanup of such a wrapper throws here instead of freeing an item the set still holds.
      if (queue && global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL == global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this))
      {
        throw new global::System.InvalidOperationException("Internal error: !Api::Interop::LcOpBoolLineItem should be supressed for eEXTERNAL");
      }

      unsafe
      {
        void* thisHandle = ((global::System.IntPtr) global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)).ToPointer();
        global::System.GC.KeepAlive(this);
        if (thisHandle != null)
        {
          global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership thisOwnership = global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this);
          switch (thisOwnership)
          {
            case global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eWRAPPER:
            case global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eREF_COUNTED:
              {
                // Queued cleanup defers to the helper; direct cleanup drops a single native
                // reference.
                if (queue)
                {
                  void* handle = ((global::System.IntPtr) global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)).ToPointer();
                  global::System.GC.KeepAlive(this);
                  global::Autodesk.Pelvotor.LcOpBoolLineItemDisposeHelper.DisposeWrapper(unchecked((global::LcOpBoolLineItem*)handle));
                }
                else
                {
                  global::LcOpBoolLineItem* structTemp = unchecked((global::LcOpBoolLineItem*)((global::System.IntPtr) global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)).ToPointer());
                  global::System.GC.KeepAlive(this);
                  if (structTemp != null)
                    structTemp->ApiRelease(1U);
                }

                break;

              }
            // As above, only the weak handle is disposed, never the target line item.
            case global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eWEAK_REFERENCE:
              {
                // weak pointer should also be deleted, regardless of queue being false or true
                if (queue)
                {
                  LcUWeakReferenceHandle* weakRef = ((LcUWeakReferenceHandle*) global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetWeakRef(this));
                  if (weakRef != null)
                  {
                    // Cleared before the kill so the slot never points at a disposed weak handle.
                    global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.SetWeakRef(this, 0L);
                    global::Autodesk.Pelvotor.LcUWeakRefCountDispose_LcUWeakReferenceHandle.UWeakReferenceHandleKiller(weakRef);
                  }
                }
                else
                {
                  global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.CleanupAnyWeakRef(this);
                }

                break;

              }
          }
        }

        // Reset for every ownership kind, so later member calls on this wrapper read a zero
        // handle.
        global::System.IntPtr wrapperPtr = (nint) 0L;
        global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.SetHandle(this, wrapperPtr);
        global::System.GC.KeepAlive(this);
      }
    }

    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcOpBoolLineItem(ref global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init) : base(ref init)
    {
    }

    /// <summary>
    /// Factory counterpart of the protected constructor; the caller supplies a fully prepared
    /// record.
    /// </summary>
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static new global::Autodesk.Pelvotor.Api.NativeHandle InternalFactory(ref global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
    {
      LcOpBoolLineItem ret = new LcOpBoolLineItem(ref reserved);
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(ret);
      return ret;
    }

    public override bool IsReadOnly
    {
      [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
      get
      {
        return false;
      }
    }

    /// <summary>
    /// Zero pointers give null; otherwise the wrapper records the pointer, ownership and parent.
    /// Clone passes eWRAPPER and GetItem passes eEXTERNAL, which decides whether cleanup later
    /// releases the native object or refuses queued cleanup.
    /// </summary>
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    public static unsafe new global::Autodesk.Pelvotor.Api.Interop.LcOpBoolLineItem InternalCreator(global::System.IntPtr handleIn, global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership, global::Autodesk.Pelvotor.Api.NativeHandle parent)
    {
      void* handle = handleIn.ToPointer();
      if (handle == null)
      {
        return null;
      }

      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved;
      reserved.NativePtr = handle;
      reserved.Ownership = ownership;
      reserved.Source = parent;
      LcOpBoolLineItem ret = new LcOpBoolLineItem(ref reserved);
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(ret);
      return ret;
    }

    /// <summary>
    /// Typed accessor for the native line item; unlike the public methods, it does not call
    /// RuntimeChecks first.
    /// </summary>
    internal unsafe global::LcOpBoolLineItem* GetNativePtr()
    {
      unsafe
      {
        void* ptr = ((global::System.IntPtr) global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)).ToPointer();
        global::System.GC.KeepAlive(this);
        return (global::LcOpBoolLineItem*) ptr;
      }
    }

    /// <summary>
    /// Static passthrough to the native initialiser; no managed state is kept here, so whether
    /// initialisation happened is known only through IsInitialised.
    /// </summary>
    public static void Initialise()
    {
      global::Autodesk.Pelvotor.LcOpBoolLineItem.ApiInitialise();
    }

    /// <summary>
    /// Static passthrough to the native terminator, the counterpart of Initialise.
    /// </summary>
    public static void Terminate()
    {
      global::Autodesk.Pelvotor.LcOpBoolLineItem.ApiTerminate();
    }

    /// <summary>
    /// Reports the native initialisation state directly, marshalled as a one-byte boolean.
    /// </summary>
    [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
    public static bool IsInitialised()
    {
      return global::Autodesk.Pelvotor.LcOpBoolLineItem.ApiIsInitialised();
    }

    /// <summary>
    /// The clone is wrapped as eWRAPPER, with this line as its source, so cleanup of the clone
    /// releases the native copy.
    /// </summary>
    public unsafe Autodesk.Pelvotor.Api.Interop.LcOpBoolLineItem Clone()
    {
      // Checks run before the handle is read; getters and Clone pass true, while every setter and
      // ClearOperator pass false.
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      unsafe
      {
        void* cppthis = ((global::System.IntPtr) global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)).ToPointer();
        global::System.GC.KeepAlive(this);
        // If ApiClone returns a null pointer, InternalCreator returns null, so Clone can return
        // null rather than throwing.
        return InternalCreator(((global::System.IntPtr) global::Autodesk.Pelvotor.LcOpBoolLineItem.ApiClone((global::LcOpBoolLineItem*) cppthis)), global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eWRAPPER, this);
      }

    }

    /// <summary>
    /// Reads the negation flag straight from the native item; nothing is cached on the managed
    /// side, so each call crosses into native code.
    /// </summary>
    [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
    public unsafe bool IsNegated()
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      unsafe
      {
        void* cppthis = ((global::System.IntPtr) global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)).ToPointer();
        global::System.GC.KeepAlive(this);
        // The second KeepAlive keeps the wrapper reachable until the native call returns, not just
        // until the handle has been read.
        bool tmpResult = global::Autodesk.Pelvotor.LcOpBoolLineItem.ApiIsNegated((global::LcOpBoolLineItem*) cppthis);
        global::System.GC.KeepAlive(this);
        return tmpResult;
      }
    }

    /// <summary>
    /// Reports whether this line opens a bracket; paired with SetOpenBracket.
    /// </summary>
    [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
    public unsafe bool HasOpenBracket()
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      unsafe
      {
        void* cppthis = ((global::System.IntPtr) global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)).ToPointer();
        global::System.GC.KeepAlive(this);
        bool tmpResult = global::Autodesk.Pelvotor.LcOpBoolLineItem.ApiHasOpenBracket((global::LcOpBoolLineItem*) cppthis);
        global::System.GC.KeepAlive(this);
        return tmpResult;
      }
    }

    /// <summary>
    /// Reports whether this line closes a bracket; paired with SetClosedBracket.
    /// </summary>
    [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
    public unsafe bool HasClosedBracket()
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      unsafe
      {
        void* cppthis = ((global::System.IntPtr) global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)).ToPointer();
        global::System.GC.KeepAlive(this);
        bool tmpResult = global::Autodesk.Pelvotor.LcOpBoolLineItem.ApiHasClosedBracket((global::LcOpBoolLineItem*) cppthis);
        global::System.GC.KeepAlive(this);
        return tmpResult;
      }
    }

    /// <summary>
    /// Reports whether an operator is set on this line; SetOperator and ClearOperator are the calls
    /// that change it on the native side.
    /// </summary>
    [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
    public unsafe bool HasOperator()
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      unsafe
      {
        void* cppthis = ((global::System.IntPtr) global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)).ToPointer();
        global::System.GC.KeepAlive(this);
        bool tmpResult = global::Autodesk.Pelvotor.LcOpBoolLineItem.ApiHasOperator((global::LcOpBoolLineItem*) cppthis);
        global::System.GC.KeepAlive(this);
        return tmpResult;
      }
    }

    /// <summary>
    /// Writes the negation flag; the false passed to RuntimeChecks marks this as a modifying call.
    /// </summary>
    public unsafe void SetNegated([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool b)
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      unsafe
      {
        void* cppthis = ((global::System.IntPtr) global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)).ToPointer();
        global::System.GC.KeepAlive(this);
        global::Autodesk.Pelvotor.LcOpBoolLineItem.ApiSetNegated((global::LcOpBoolLineItem*) cppthis, b);
        global::System.GC.KeepAlive(b);
        global::System.GC.KeepAlive(this);
      }
    }

    /// <summary>
    /// Sets or clears the opening bracket flag; a line may carry both bracket flags, because each
    /// setter writes its own flag independently.
    /// </summary>
    public unsafe void SetOpenBracket([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool b)
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      unsafe
      {
        void* cppthis = ((global::System.IntPtr) global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)).ToPointer();
        global::System.GC.KeepAlive(this);
        global::Autodesk.Pelvotor.LcOpBoolLineItem.ApiSetOpenBracket((global::LcOpBoolLineItem*) cppthis, b);
        global::System.GC.KeepAlive(b);
        global::System.GC.KeepAlive(this);
      }
    }

    /// <summary>
    /// Sets or clears the closing bracket flag, with the same modifying-call check as the other
    /// setters.
    /// </summary>
    public unsafe void SetClosedBracket([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool b)
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      unsafe
      {
        void* cppthis = ((global::System.IntPtr) global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)).ToPointer();
        global::System.GC.KeepAlive(this);
        global::Autodesk.Pelvotor.LcOpBoolLineItem.ApiSetClosedBracket((global::LcOpBoolLineItem*) cppthis, b);
        global::System.GC.KeepAlive(b);
        global::System.GC.KeepAlive(this);
      }
    }

    /// <summary>
    /// The managed enum is cast to the native OpType by its underlying value, so the two enums must
    /// keep identical numeric values; the cast maps a value like 2 to whichever native member is 2.
    /// </summary>
    public unsafe void SetOperator(Autodesk.Pelvotor.Api.Interop.LcOpBoolEvalOpType op)
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      unsafe
      {
        void* cppthis = ((global::System.IntPtr) global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)).ToPointer();
        global::System.GC.KeepAlive(this);
        global::Autodesk.Pelvotor.LcOpBoolLineItem.ApiSetOperator((global::LcOpBoolLineItem*) cppthis, (global::LcOpBoolEval.OpType) op);
        global::System.GC.KeepAlive(op);
        global::System.GC.KeepAlive(this);
      }
    }

    /// <summary>
    /// Reverse of SetOperator's cast: the native OpType value becomes the managed enum member with
    /// the same number.
    /// </summary>
    public unsafe Autodesk.Pelvotor.Api.Interop.LcOpBoolEvalOpType GetOperator()
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      unsafe
      {
        void* cppthis = ((global::System.IntPtr) global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)).ToPointer();
        global::System.GC.KeepAlive(this);
        global::LcOpBoolEval.OpType tmpResult = global::Autodesk.Pelvotor.LcOpBoolLineItem.ApiGetOperator((global::LcOpBoolLineItem*) cppthis);
        global::System.GC.KeepAlive(this);
        return (Autodesk.Pelvotor.Api.Interop.LcOpBoolEvalOpType) tmpResult;
      }
    }

    /// <summary>
    /// Removes the operator on the native side; HasOperator is the way to tell whether an operator
    /// is currently set.
    /// </summary>
    public unsafe void ClearOperator()
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      unsafe
      {
        void* cppthis = ((global::System.IntPtr) global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)).ToPointer();
        global::System.GC.KeepAlive(this);
        global::Autodesk.Pelvotor.LcOpBoolLineItem.ApiClearOperator((global::LcOpBoolLineItem*) cppthis);
        global::System.GC.KeepAlive(this);
      }
    }
  }

  /// <summary>
  /// Ordered collection of line items held natively; items go in through Add and come out by index
  /// through GetItem as borrowed wrappers.
  /// </summary>
  public class LcOpBoolLineItemSet : Autodesk.Pelvotor.Api.NativeHandle
  {
    /// <summary>
    /// Same ownership dispatch as the other cleanups, using the set's own DisposeWrapper helper and
    /// ApiRelease.
    /// </summary>
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    protected override unsafe void InternalCleanup([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool queue)
    {
      // Throws only for queued cleanup of an eEXTERNAL set; direct cleanup of such a set just
      // zeroes its handle.
      if (queue && global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL == global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this))
      {
        throw new global::System.InvalidOperationException("Internal error: !Api::Interop::LcOpBoolLineItemSet should be supressed for eEXTERNAL");
      }

      unsafe
      {
        void* thisHandle = ((global::System.IntPtr) global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)).ToPointer();
        global::System.GC.KeepAlive(this);
        if (thisHandle != null)
        {
          global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership thisOwnership = global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this);
          switch (thisOwnership)
          {
            case global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eWRAPPER:
            case global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eREF_COUNTED:
              {
                // Queued release goes through the set's helper, and direct release drops one
                // native reference.
                if (queue)
                {
                  void* handle = ((global::System.IntPtr) global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)).ToPointer();
                  global::System.GC.KeepAlive(this);
                  global::Autodesk.Pelvotor.LcOpBoolLineItemSetDisposeHelper.DisposeWrapper(unchecked((global::LcOpBoolLineItemSet*)handle));
                }
                else
                {
                  global::LcOpBoolLineItemSet* structTemp = unchecked((global::LcOpBoolLineItemSet*)((global::System.IntPtr) global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)).ToPointer());
                  global::System.GC.KeepAlive(this);
                  if (structTemp != null)
                    structTemp->ApiRelease(1U);
                }

                break;

              }
            // Weak-reference sets only dispose their weak handle, leaving the native set itself
            // alone.
            case global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eWEAK_REFERENCE:
              {
                // weak pointer should also be deleted, regardless of queue being false or true
                if (queue)
                {
                  LcUWeakReferenceHandle* weakRef = ((LcUWeakReferenceHandle*) global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetWeakRef(this));
                  if (weakRef != null)
                  {
                    global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.SetWeakRef(this, 0L);
                    global::Autodesk.Pelvotor.LcUWeakRefCountDispose_LcUWeakReferenceHandle.UWeakReferenceHandleKiller(weakRef);
                  }
                }
                else
                {
                  global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.CleanupAnyWeakRef(this);
                }

                break;

              }
          }
        }

        // The handle is zeroed in every case, so a repeated cleanup skips all native calls.
        global::System.IntPtr wrapperPtr = (nint) 0L;
        global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.SetHandle(this, wrapperPtr);
        global::System.GC.KeepAlive(this);
      }
    }

    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcOpBoolLineItemSet(ref global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init) : base(ref init)
    {
    }

    /// <summary>
    /// Factory for sets built from a prepared init record.
    /// </summary>
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static new global::Autodesk.Pelvotor.Api.NativeHandle InternalFactory(ref global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
    {
      LcOpBoolLineItemSet ret = new LcOpBoolLineItemSet(ref reserved);
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(ret);
      return ret;
    }

    public override bool IsReadOnly
    {
      [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
      get
      {
        return false;
      }
    }

    /// <summary>
    /// Null pointers give null; otherwise the set wrapper records pointer, ownership and parent,
    /// like the line item creator.
    /// </summary>
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    public static unsafe new global::Autodesk.Pelvotor.Api.Interop.LcOpBoolLineItemSet InternalCreator(global::System.IntPtr handleIn, global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership, global::Autodesk.Pelvotor.Api.NativeHandle parent)
    {
      void* handle = handleIn.ToPointer();
      if (handle == null)
      {
        return null;
      }

      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved;
      reserved.NativePtr = handle;
      reserved.Ownership = ownership;
      reserved.Source = parent;
      LcOpBoolLineItemSet ret = new LcOpBoolLineItemSet(ref reserved);
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(ret);
      return ret;
    }

    /// <summary>
    /// Typed accessor for the native set; it does not run RuntimeChecks.
    /// </summary>
    internal unsafe global::LcOpBoolLineItemSet* GetNativePtr()
    {
      unsafe
      {
        void* ptr = ((global::System.IntPtr) global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)).ToPointer();
        global::System.GC.KeepAlive(this);
        return (global::LcOpBoolLineItemSet*) ptr;
      }
    }

    /// <summary>
    /// Returns the native count as an int; valid GetItem indices follow from it.
    /// </summary>
    public unsafe int Size()
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      unsafe
      {
        void* cppthis = ((global::System.IntPtr) global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)).ToPointer();
        global::System.GC.KeepAlive(this);
        int tmpResult = global::Autodesk.Pelvotor.LcOpBoolLineItemSet.ApiSize((global::LcOpBoolLineItemSet*) cppthis);
        global::System.GC.KeepAlive(this);
        return tmpResult;
      }
    }

    /// <summary>
    /// The index is passed to native code unchecked, so range handling depends on ApiGetItem. The
    /// returned wrapper is eEXTERNAL with this set as its parent, so it borrows the item: queued
    /// cleanup of it throws, and direct cleanup only zeroes the wrapper's handle. A null native
    /// result gives null.
    /// </summary>
    public unsafe Autodesk.Pelvotor.Api.Interop.LcOpBoolLineItem GetItem(int index)
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      unsafe
      {
        void* cppthis = ((global::System.IntPtr) global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)).ToPointer();
        global::System.GC.KeepAlive(this);
        global::LcOpBoolLineItem* __ret = global::Autodesk.Pelvotor.LcOpBoolLineItemSet.ApiGetItem((global::LcOpBoolLineItemSet*) cppthis, index);
        global::System.GC.KeepAlive(index);
        return Autodesk.Pelvotor.Api.Interop.LcOpBoolLineItem.InternalCreator(((global::System.IntPtr) __ret), global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL, this);
      }
    }

    /// <summary>
    /// Appends an item; a disposed item is rejected before anything native is touched, while a null
    /// item is passed on as a null pointer to ApiAdd.
    /// </summary>
    public unsafe void Add(Autodesk.Pelvotor.Api.Interop.LcOpBoolLineItem item)
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      unsafe
      {
        void* cppthis = ((global::System.IntPtr) global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)).ToPointer();
        global::System.GC.KeepAlive(this);
        // The cast to object keeps this a plain reference test, so no equality operator defined on
        // the wrapper types is involved.
        if ((object)item != null && item.IsDisposed)
        {
          throw new global::System.ArgumentException("Argument 'item' has been Disposed", "item");
        }

        // Starts null so that a null item reaches the native call as a null pointer instead of
        // failing on GetHandle.
        global::LcOpBoolLineItem* tmpvarItem = null;
        if ((item) != ((Autodesk.Pelvotor.Api.NativeHandle) null))
        {
          tmpvarItem = (global::LcOpBoolLineItem*)((global::System.IntPtr) global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(item)).ToPointer();
        }

        global::Autodesk.Pelvotor.LcOpBoolLineItemSet.ApiAdd((global::LcOpBoolLineItemSet*) cppthis, tmpvarItem);
        // The item wrapper is kept alive until after ApiAdd, so its finalizer cannot run cleanup
        // and release the native item while the set is still taking it.
        global::System.GC.KeepAlive(item);
        global::System.GC.KeepAlive(this);
      }
    }
  }
}
