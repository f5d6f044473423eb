/*
 * Wraps native option objects (a lock, a static entry point, option data, option sets and
 * validators) in managed NativeHandle subclasses that store a raw pointer and an ownership mode
 * through NativeHandleImpl. InternalCreator or InternalFactory builds a wrapper from a pointer,
 * GetNativePtr reads the pointer back, and the InternalCleanup overrides release or detach the
 * native object according to its ownership before zeroing the handle. Public methods reject null
 * or disposed managed arguments, take the native pointers out of the handles and call
 * NativeFunctions. Each then calls GC.KeepAlive so no wrapper is collected while native code still
 * uses its pointer. LcUOption's static root accessors need a live LcUOptionLock and return the
 * roots as eEXTERNAL LcUOptionSet wrappers.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
  using Autodesk.Pelvotor.Internal.ApiImplementation;
  using System;
  using System.ComponentModel;
  using System.Diagnostics.CodeAnalysis;
  using System.Runtime.InteropServices;

  /// <summary>
  /// Managed handle for a native LcUOptionLock; LcUOption.GetRoot and GetDefaultsRoot take it as
  /// their required argument.
  /// </summary>
  public class LcUOptionLock : Autodesk.Pelvotor.Api.NativeHandle
  {
    /// <summary>
    /// Releases the native lock according to the stored ownership and then zeroes the handle.
    /// Calling it with queue set on an eEXTERNAL handle throws, so externally owned locks must be
    /// kept out of the queued path.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
    protected override unsafe void InternalCleanup([MarshalAsAttribute(UnmanagedType.U1)] bool queue)
    {
      // check environment/ownership
      if (queue && (NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this)))
        throw new InvalidOperationException("Internal error: !Api::Interop::LcUOptionLock should be supressed for eEXTERNAL");

      // temporary pointers
      LcUWeakReferenceHandle* _weak = null;

      // A null handle means there is nothing to release (never set, or already cleaned), so the
      // switch is skipped but the handle is still zeroed below.
      global::LcUOptionLock* thisPtr = (global::LcUOptionLock*)NativeHandleImpl.GetHandle(this);
      // Keeps this wrapper reachable until the pointer has been read, so it cannot be collected
      // mid-call.
      GC.KeepAlive(this);

      if (null != thisPtr)
      {
        // Ownership modes without a case here, eEXTERNAL among them, release nothing and only have
        // their handle zeroed.
        switch (NativeHandleImpl.GetOwnership(this))
        {
          // Wrapper-owned and ref-counted locks go through the same release path.
          case NativeHandleOwnership.eWRAPPER:
          case NativeHandleOwnership.eREF_COUNTED:
            // The queued path hands the pointer to NativeFunctions.vnl; the direct path calls
            // NativeFunctions.vnk with 1U.
            if (queue)
            {
              global::LcUOptionLock* unsafePtr = (global::LcUOptionLock*)NativeHandleImpl.GetHandle(this);
              GC.KeepAlive(this);
              NativeFunctions.vnl(unsafePtr);
            }
            else
            {
              // Re-reads the handle and checks it again for null before the direct native call.
              thisPtr = (global::LcUOptionLock*)(IntPtr)NativeHandleImpl.GetHandle(this);
              GC.KeepAlive(this);
                if (thisPtr != null) NativeFunctions.vnk(thisPtr, 1U);
            }
            break;
          // A weak reference releases only the weak-reference handle, never the lock itself.
          case NativeHandleOwnership.eWEAK_REFERENCE:
            if (queue)
            {
              // The stored weak reference is set to 0 before ssz is called, so a repeat cleanup
              // finds null and does not pass the same handle twice.
              _weak = (LcUWeakReferenceHandle*)NativeHandleImpl.GetWeakRef(this);
              if (null != _weak)
              {
                NativeHandleImpl.SetWeakRef(this, 0L);
                NativeFunctions.ssz(_weak);
              }
            }
            else NativeHandleImpl.CleanupAnyWeakRef(this);
            break;
        }
      }
      // Every path ends here, so after cleanup GetHandle yields null and a second call skips the
      // switch.
      IntPtr ptr = IntPtr.Zero;
      NativeHandleImpl.SetHandle(this, ptr);
      GC.KeepAlive(this);
    }

    /// <summary>
    /// Passes the init block by reference to NativeHandle, which takes the pointer, ownership and
    /// source from it.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
    protected LcUOptionLock([In][Out] ref NativeHandleInit init) : base(ref init)
    {	
    }

    /// <summary>
    /// Builds a wrapper from an already filled NativeHandleInit and returns it as the base
    /// NativeHandle type.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static Autodesk.Pelvotor.Api.NativeHandle InternalFactory([In][Out] ref NativeHandleInit reserved)
    {
      LcUOptionLock native = new LcUOptionLock(ref reserved);
      NativeHandleOwnership v = NativeHandleImpl.GetOwnership(native);

      return native;
    }

    /// <summary>
    /// Always false, so the wrapper never reports itself as read-only.
    /// </summary>
    public override bool IsReadOnly
    {
      [return: MarshalAsAttribute(UnmanagedType.U1)]
      get
      {
        return false;
      }
    }
    /// <summary>
    /// A zero handleIn returns null instead of an empty wrapper. Otherwise the pointer, ownership
    /// and parent are packed into a NativeHandleInit and passed to the protected constructor.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
    public static unsafe LcUOptionLock InternalCreator(System.IntPtr handleIn, NativeHandleOwnership ownership, Autodesk.Pelvotor.Api.NativeHandle parent)
    {
      global::LcUOptionLock* unsafePtrIn = (global::LcUOptionLock*)handleIn.ToPointer();
      if (null == unsafePtrIn)
        return null;

      NativeHandleInit reserved = new NativeHandleInit();
      reserved.NativePtr = unsafePtrIn;
      reserved.Ownership = ownership;
      reserved.Source = parent;

      LcUOptionLock native = new LcUOptionLock(ref reserved);
      NativeHandleOwnership v = NativeHandleImpl.GetOwnership(native);

      return native;
    }
    /// <summary>
    /// The KeepAlive here covers only this method, so a caller that uses the returned pointer must
    /// keep the wrapper alive until its own native call finishes.
    /// </summary>
    internal unsafe global::LcUOptionLock* GetNativePtr()
    {
      global::LcUOptionLock* nativePtr = (global::LcUOptionLock*)(IntPtr)NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      return nativePtr;
    }
  }

  /// <summary>
  /// Managed handle for a native LcUOption and host of static calls into the option system; its
  /// cleanup differs from the lock's only in the native release calls.
  /// </summary>
  public class LcUOption : Autodesk.Pelvotor.Api.NativeHandle
  {
    /// <summary>
    /// With queue set, an eEXTERNAL handle throws. Otherwise the native object is released by
    /// ownership and the handle zeroed, just as LcUOptionLock does.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
    protected override unsafe void InternalCleanup([MarshalAsAttribute(UnmanagedType.U1)] bool queue)
    {
      // check environment/ownership
      if (queue && (NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this)))
        throw new InvalidOperationException("Internal error: !Api::Interop::LcUOption should be supressed for eEXTERNAL");

      // temporary pointers
      LcUWeakReferenceHandle* _weak = null;

      // A null pointer skips the switch but still reaches the zeroing at the end.
      global::LcUOption* thisPtr = (global::LcUOption*)NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);

      if (null != thisPtr)
      {
        // Only wrapper, ref-counted and weak-reference modes touch native memory here.
        switch (NativeHandleImpl.GetOwnership(this))
        {
          case NativeHandleOwnership.eWRAPPER:
          case NativeHandleOwnership.eREF_COUNTED:
            // The queued path passes the pointer to NativeFunctions.vni.
            if (queue)
            {
              global::LcUOption* unsafePtr = (global::LcUOption*)NativeHandleImpl.GetHandle(this);
              GC.KeepAlive(this);
              NativeFunctions.vni(unsafePtr);
            }
            else
            {
                // The direct path frees the native object at once through Module1.delete with 1UL.
                // thisPtr was already checked for null above, so no second check is made here.
                global::LcUOption* unsafePtr = (global::LcUOption*)NativeHandleImpl.GetHandle(this);
              GC.KeepAlive(this);
                Module1.delete(unsafePtr, 1UL);
            }
            break;
          // For a weak reference, queued cleanup takes the stored weak handle, sets it to 0 first,
          // and then passes it to ssz.
          case NativeHandleOwnership.eWEAK_REFERENCE:
            if (queue)
            {
              _weak = (LcUWeakReferenceHandle*)NativeHandleImpl.GetWeakRef(this);
              if (null != _weak)
              {
                NativeHandleImpl.SetWeakRef(this, 0L);
                NativeFunctions.ssz(_weak);
              }
            }
            else NativeHandleImpl.CleanupAnyWeakRef(this);
            break;
        }
      }
      // Zeroing the handle makes IsDisposed-style checks and repeat cleanups see an empty wrapper.
      IntPtr ptr = IntPtr.Zero;
      NativeHandleImpl.SetHandle(this, ptr);
      GC.KeepAlive(this);
    }

    /// <summary>
    /// Forwards the init block unchanged to the base constructor.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
    protected LcUOption([In][Out] ref NativeHandleInit init) : base(ref init)
    {	
    }

    /// <summary>
    /// Generic factory entry that returns the new wrapper typed as NativeHandle.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static Autodesk.Pelvotor.Api.NativeHandle InternalFactory([In][Out] ref NativeHandleInit reserved)
    {
      LcUOption native = new LcUOption(ref reserved);
      NativeHandleOwnership v = NativeHandleImpl.GetOwnership(native);

      return native;
    }

    /// <summary>
    /// Always false for this wrapper.
    /// </summary>
    public override bool IsReadOnly
    {
      [return: MarshalAsAttribute(UnmanagedType.U1)]
      get
      {
        return false;
      }
    }
    /// <summary>
    /// Returns null for a zero pointer. Otherwise it wraps the pointer with the given ownership and
    /// parent.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
    public static unsafe LcUOption InternalCreator(System.IntPtr handleIn, NativeHandleOwnership ownership, Autodesk.Pelvotor.Api.NativeHandle parent)
    {
      global::LcUOption* unsafePtrIn = (global::LcUOption*)handleIn.ToPointer();
      if (null == unsafePtrIn)
        return null;

      NativeHandleInit reserved = new NativeHandleInit();
      reserved.NativePtr = unsafePtrIn;
      reserved.Ownership = ownership;
      reserved.Source = parent;

      LcUOption native = new LcUOption(ref reserved);
      NativeHandleOwnership v = NativeHandleImpl.GetOwnership(native);

      return native;
    }
    /// <summary>
    /// Raw pointer accessor; the caller must keep this wrapper reachable while using the result.
    /// </summary>
    internal unsafe global::LcUOption* GetNativePtr()
    {
      global::LcUOption* nativePtr = (global::LcUOption*)(IntPtr)NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      return nativePtr;
    }
    /// <summary>
    /// Fetches the option root through NativeFunctions.vlp using the lock's native pointer. A null
    /// lock throws ArgumentNullException and a disposed one throws ArgumentException. The result is
    /// wrapped as eEXTERNAL with no parent, so this wrapper does not take ownership of the root.
    /// </summary>
    public static LcUOptionSet GetRoot([In] LcUOptionLock @lock)
    {
      if (null == (Autodesk.Pelvotor.Api.NativeHandle)@lock)
        throw new ArgumentNullException("lock", "Argument 'lock' is null");
      if (null != @lock && @lock.IsDisposed)
        throw new ArgumentException("Argument 'lock' has been Disposed", "lock");
      unsafe
      {
        global::LcUOptionSet* root = NativeFunctions.vlp((global::LcUOptionLock*)(IntPtr)NativeHandleImpl.GetHandle(@lock));
        // Keeps the lock wrapper alive until vlp has returned, since only its raw pointer was
        // passed.
        GC.KeepAlive(@lock);
        return LcUOptionSet.InternalCreator((IntPtr)root, NativeHandleOwnership.eEXTERNAL, null);
      }
    }
    /// <summary>
    /// Same checks and wrapping as GetRoot, but the root comes from NativeFunctions.vlm.
    /// </summary>
    public static LcUOptionSet GetDefaultsRoot([In] LcUOptionLock @lock)
    {
      if (null == (Autodesk.Pelvotor.Api.NativeHandle)@lock)
        throw new ArgumentNullException("lock", "Argument 'lock' is null");
      if (null != @lock && @lock.IsDisposed)
        throw new ArgumentException("Argument 'lock' has been Disposed", "lock");
      unsafe
      {
        global::LcUOptionSet* root = NativeFunctions.vlm((global::LcUOptionLock*)(IntPtr)NativeHandleImpl.GetHandle(@lock));
        GC.KeepAlive(@lock);
        return LcUOptionSet.InternalCreator((IntPtr)root, NativeHandleOwnership.eEXTERNAL, null);
      }
    }

    /// <summary>
    /// Calls NativeFunctions.vlg with no arguments; no managed state is read or changed.
    /// </summary>
    public static void ReapplyNameOverrides()
    {
      NativeFunctions.vlg();
    }

    /// <summary>
    /// Passes the flag straight to NativeFunctions.vle.
    /// </summary>
    public static void DisableComputedOptions([In][MarshalAsAttribute(UnmanagedType.U1)] bool b)
    {
      NativeFunctions.vle(b);
      GC.KeepAlive(b);
    }

    /// <summary>
    /// Returns the bool from NativeFunctions.vld, marshalled as a single byte.
    /// </summary>
    [return: MarshalAsAttribute(UnmanagedType.U1)]
    public static bool AreComputedOptionsDisabled()
    {
      return NativeFunctions.vld();
    }
  }

  /// <summary>
  /// Managed handle for a native LcUOptionData entry, with a name getter and setters for its
  /// validator, sub-options and data.
  /// </summary>
  public class LcUOptionData : Autodesk.Pelvotor.Api.NativeHandle
  {
    /// <summary>
    /// Releases by ownership, then zeroes the handle. A queued call on an eEXTERNAL handle throws.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
    protected override unsafe void InternalCleanup([MarshalAsAttribute(UnmanagedType.U1)] bool queue)
    {
      // check environment/ownership
      if (queue && (NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this)))
        throw new InvalidOperationException("Internal error: !Api::Interop::LcUOptionData should be supressed for eEXTERNAL");

      // temporary pointers
      LcUWeakReferenceHandle* _weak = null;

      global::LcUOptionData* thisPtr = (global::LcUOptionData*)NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);

      if (null != thisPtr)
      {
        switch (NativeHandleImpl.GetOwnership(this))
        {
          case NativeHandleOwnership.eWRAPPER:
          case NativeHandleOwnership.eREF_COUNTED:
            // The queued path calls NativeFunctions.vlc; the direct path re-reads the handle,
            // checks it for null and calls ueh with 1U.
            if (queue)
            {
              global::LcUOptionData* unsafePtr = (global::LcUOptionData*)NativeHandleImpl.GetHandle(this);
              GC.KeepAlive(this);
              NativeFunctions.vlc(unsafePtr);
            }
            else
            {
              thisPtr = (global::LcUOptionData*)(IntPtr)NativeHandleImpl.GetHandle(this);
              GC.KeepAlive(this);
                if (thisPtr != null) NativeFunctions.ueh(thisPtr, 1U);
            }
            break;
          // A weak reference clears and releases only its weak handle when queued; otherwise
          // CleanupAnyWeakRef handles it.
          case NativeHandleOwnership.eWEAK_REFERENCE:
            if (queue)
            {
              _weak = (LcUWeakReferenceHandle*)NativeHandleImpl.GetWeakRef(this);
              if (null != _weak)
              {
                NativeHandleImpl.SetWeakRef(this, 0L);
                NativeFunctions.ssz(_weak);
              }
            }
            else NativeHandleImpl.CleanupAnyWeakRef(this);
            break;
        }
      }
      // Ends every path by zeroing the handle.
      IntPtr ptr = IntPtr.Zero;
      NativeHandleImpl.SetHandle(this, ptr);
      GC.KeepAlive(this);
    }

    /// <summary>
    /// Hands the init block to the base constructor.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcUOptionData([In][Out] ref NativeHandleInit init) : base(ref init)
    {	
    }

    /// <summary>
    /// Factory entry returning the new data wrapper as NativeHandle.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static Autodesk.Pelvotor.Api.NativeHandle InternalFactory([In][Out] ref NativeHandleInit reserved)
    {
      LcUOptionData native = new LcUOptionData(ref reserved);
      NativeHandleOwnership v = NativeHandleImpl.GetOwnership(native);

      return native;
    }

    /// <summary>
    /// Always false.
    /// </summary>
    public override bool IsReadOnly
    {
      [return: MarshalAsAttribute(UnmanagedType.U1)]
      get
      {
        return false;
      }
    }
    /// <summary>
    /// Null pointer in, null out; otherwise a wrapper with the given ownership and parent.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
    public static unsafe LcUOptionData InternalCreator(System.IntPtr handleIn, NativeHandleOwnership ownership, Autodesk.Pelvotor.Api.NativeHandle parent)
    {
      global::LcUOptionData* unsafePtrIn = (global::LcUOptionData*)handleIn.ToPointer();
      if (null == unsafePtrIn)
        return null;

      NativeHandleInit reserved = new NativeHandleInit();
      reserved.NativePtr = unsafePtrIn;
      reserved.Ownership = ownership;
      reserved.Source = parent;

      LcUOptionData native = new LcUOptionData(ref reserved);
      NativeHandleOwnership v = NativeHandleImpl.GetOwnership(native);

      return native;
    }
    /// <summary>
    /// Returns the raw pointer without keeping the wrapper alive past this call.
    /// </summary>
    internal unsafe global::LcUOptionData* GetNativePtr()
    {
      global::LcUOptionData* nativePtr = (global::LcUOptionData*)(IntPtr)NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      return nativePtr;
    }
    /// <summary>
    /// RuntimeChecks runs first with true, while the setters below pass false. The name comes from
    /// the 64-bit value stored at the very start of the native object, which is handed to
    /// MarshalFromUtf8 as a UTF-8 string pointer.
    /// </summary>
    public unsafe string GetName()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      System.String VarReturn;
      VarReturn = NativeHandleImpl.MarshalFromUtf8(*(Int64*)NativeHandleImpl.GetHandle(this));
      GC.KeepAlive(this);
      return VarReturn;
    }
    /// <summary>
    /// A null validator is allowed and is passed to vlb as a null pointer. A disposed one is
    /// rejected before its handle is read.
    /// </summary>
    public unsafe void SetValidator([In] LcUOptionValidator validator)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      if (null != validator && validator.IsDisposed)
        throw new ArgumentException("Argument 'validator' has been Disposed", "validator");
      global::LcUOptionValidator* _p_validator = null;
      if (null != (Autodesk.Pelvotor.Api.NativeHandle)validator)
        _p_validator = (global::LcUOptionValidator*)(IntPtr)NativeHandleImpl.GetHandle(validator);
      // Both wrappers are kept alive after vlb, because only their raw pointers crossed into
      // native code.
      NativeFunctions.vlb((global::LcUOptionData*)NativeHandleImpl.GetHandle(this), _p_validator);
      GC.KeepAlive(validator);
      GC.KeepAlive(this);
    }
    /// <summary>
    /// A null sub_options is allowed and is passed to vla as a null pointer. A disposed set throws
    /// ArgumentException.
    /// </summary>
    public unsafe void SetSubOptions([In] LcUOptionSet sub_options)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      if (null != sub_options && sub_options.IsDisposed)
        throw new ArgumentException("Argument 'sub_options' has been Disposed", "sub_options");
      global::LcUOptionSet* _p_sub_options = null;
      if (null != (Autodesk.Pelvotor.Api.NativeHandle)sub_options)
        _p_sub_options = (global::LcUOptionSet*)(IntPtr)NativeHandleImpl.GetHandle(sub_options);
      NativeFunctions.vla((global::LcUOptionData*)NativeHandleImpl.GetHandle(this), _p_sub_options);
      GC.KeepAlive(sub_options);
      GC.KeepAlive(this);
    }
    /// <summary>
    /// Unlike the validator and sub-options setters, data is required, so null throws
    /// ArgumentNullException. The VariantData handle is passed to vkz as an LcUData pointer.
    /// </summary>
    public unsafe void SetData([In] VariantData data)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      if (null == (Autodesk.Pelvotor.Api.NativeHandle)data)
        throw new ArgumentNullException("data", "Argument 'data' is null");
      if (null != data && data.IsDisposed)
        throw new ArgumentException("Argument 'data' has been Disposed", "data");
      LcUData* _p_data = (LcUData*)NativeHandleImpl.GetHandle(data);
      NativeFunctions.vkz((global::LcUOptionData*)NativeHandleImpl.GetHandle(this), _p_data);
      GC.KeepAlive(data);
      GC.KeepAlive(this);
    }
  }

  public partial class LcUExOptionSet : LcUOptionSet
  {
    /// <summary>
    /// Extends LcUOptionSet with index-based add, insert and remove calls. It has no cleanup
    /// override, so LcUOptionSet's release rules apply.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
    protected LcUExOptionSet([In][Out] ref NativeHandleInit init) : base(ref init)
    {	
    }

    /// <summary>
    /// Factory entry that builds the extended set and returns it as NativeHandle.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static Autodesk.Pelvotor.Api.NativeHandle InternalFactory([In][Out] ref NativeHandleInit reserved)
    {
      LcUExOptionSet native = new LcUExOptionSet(ref reserved);
      NativeHandleOwnership v = NativeHandleImpl.GetOwnership(native);

      return native;
    }

    /// <summary>
    /// Always false, so the set is reported as modifiable.
    /// </summary>
    public override bool IsReadOnly
    {
      [return: MarshalAsAttribute(UnmanagedType.U1)]
      get
      {
        return false;
      }
    }
    /// <summary>
    /// Raw pointer accessor; the pointer stays valid only while the wrapper is alive and not
    /// cleaned up.
    /// </summary>
    internal unsafe global::LcUExOptionSet* GetNativePtr()
    {
      global::LcUExOptionSet* nativePtr = (global::LcUExOptionSet*)(IntPtr)NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      return nativePtr;
    }
    /// <summary>
    /// Requires a live data wrapper: null throws ArgumentNullException and disposed throws
    /// ArgumentException. It then passes both native pointers to NativeFunctions.rkd.
    /// </summary>
    public unsafe void AddOptionCopy([In] LcUOptionData data)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      if (null == (Autodesk.Pelvotor.Api.NativeHandle)data)
        throw new ArgumentNullException("data", "Argument 'data' is null");
      if (null != data && data.IsDisposed)
        throw new ArgumentException("Argument 'data' has been Disposed", "data");
      global::LcUOptionData* _p_data = (global::LcUOptionData*)NativeHandleImpl.GetHandle(data);
      NativeFunctions.rkd((global::LcUExOptionSet*)NativeHandleImpl.GetHandle(this), _p_data);
      GC.KeepAlive(data);
      GC.KeepAlive(this);
    }
    /// <summary>
    /// Same argument checks as AddOptionCopy. index goes to rkc without any managed range check, so
    /// a negative or too-large index reaches native code unchanged.
    /// </summary>
    public unsafe void InsertOptionCopy(System.Int32 index, [In] LcUOptionData data)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      if (null == (Autodesk.Pelvotor.Api.NativeHandle)data)
        throw new ArgumentNullException("data", "Argument 'data' is null");
      if (null != data && data.IsDisposed)
        throw new ArgumentException("Argument 'data' has been Disposed", "data");
      global::LcUOptionData* _p_data = (global::LcUOptionData*)NativeHandleImpl.GetHandle(data);
      NativeFunctions.rkc((global::LcUExOptionSet*)NativeHandleImpl.GetHandle(this), index, _p_data);
      GC.KeepAlive(index);
      GC.KeepAlive(data);
      GC.KeepAlive(this);
    }
    /// <summary>
    /// Passes index to vku with no managed bounds check; only RuntimeChecks on this set runs first.
    /// </summary>
    public unsafe void RemoveOption(System.Int32 index)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      NativeFunctions.vku((global::LcUExOptionSet*)NativeHandleImpl.GetHandle(this), index);
      GC.KeepAlive(index);
      GC.KeepAlive(this);
    }
  }

  /// <summary>
  /// Subclass of LcUOptionSet that adds only construction and pointer access, inheriting everything
  /// else from LcUOptionSet.
  /// </summary>
  public class LcUSwigOptionSet : LcUOptionSet
  {
    [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcUSwigOptionSet([In][Out] ref NativeHandleInit init) : base(ref init)
    {	
    }

    /// <summary>
    /// Factory entry that builds the subclass and returns it as NativeHandle.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static Autodesk.Pelvotor.Api.NativeHandle InternalFactory([In][Out] ref NativeHandleInit reserved)
    {
      LcUSwigOptionSet native = new LcUSwigOptionSet(ref reserved);
      NativeHandleOwnership v = NativeHandleImpl.GetOwnership(native);

      return native;
    }

    /// <summary>
    /// Always false.
    /// </summary>
    public override bool IsReadOnly
    {
      [return: MarshalAsAttribute(UnmanagedType.U1)]
      get
      {
        return false;
      }
    }
    /// <summary>
    /// Raw pointer accessor typed as LcUSwigOptionSet.
    /// </summary>
    internal unsafe global::LcUSwigOptionSet* GetNativePtr()
    {
      global::LcUSwigOptionSet* nativePtr = (global::LcUSwigOptionSet*)(IntPtr)NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      return nativePtr;
    }
  }

  /// <summary>
  /// Validator wrapper with no members of its own beyond construction and pointer access; an
  /// instance can be passed to LcUOptionData.SetValidator.
  /// </summary>
  public class LcUOptFloatRangeValidator : LcUOptionValidator
  {
    [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcUOptFloatRangeValidator([In][Out] ref NativeHandleInit init) : base(ref init)
    {	
    }

    /// <summary>
    /// Factory entry returning the float range validator as NativeHandle.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static Autodesk.Pelvotor.Api.NativeHandle InternalFactory([In][Out] ref NativeHandleInit reserved)
    {
      LcUOptFloatRangeValidator native = new LcUOptFloatRangeValidator(ref reserved);
      NativeHandleOwnership v = NativeHandleImpl.GetOwnership(native);

      return native;
    }

    /// <summary>
    /// Always false.
    /// </summary>
    public override bool IsReadOnly
    {
      [return: MarshalAsAttribute(UnmanagedType.U1)]
      get
      {
        return false;
      }
    }
    /// <summary>
    /// Raw pointer accessor; keep the wrapper alive while the pointer is in use.
    /// </summary>
    internal unsafe global::LcUOptFloatRangeValidator* GetNativePtr()
    {
      global::LcUOptFloatRangeValidator* nativePtr = (global::LcUOptFloatRangeValidator*)(IntPtr)NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      return nativePtr;
    }
  }

  /// <summary>
  /// Validator wrapper that adds only construction and pointer access to LcUOptionValidator.
  /// </summary>
  public class LcUOptInt32RangeValidator : LcUOptionValidator
  {
    [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcUOptInt32RangeValidator([In][Out] ref NativeHandleInit init) : base(ref init)
    {	
    }

    /// <summary>
    /// Factory entry returning the Int32 range validator as NativeHandle.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static Autodesk.Pelvotor.Api.NativeHandle InternalFactory([In][Out] ref NativeHandleInit reserved)
    {
      LcUOptInt32RangeValidator native = new LcUOptInt32RangeValidator(ref reserved);
      NativeHandleOwnership v = NativeHandleImpl.GetOwnership(native);

      return native;
    }

    /// <summary>
    /// Always false.
    /// </summary>
    public override bool IsReadOnly
    {
      [return: MarshalAsAttribute(UnmanagedType.U1)]
      get
      {
        return false;
      }
    }
    /// <summary>
    /// Raw pointer accessor typed as LcUOptInt32RangeValidator.
    /// </summary>
    internal unsafe global::LcUOptInt32RangeValidator* GetNativePtr()
    {
      global::LcUOptInt32RangeValidator* nativePtr = (global::LcUOptInt32RangeValidator*)(IntPtr)NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      return nativePtr;
    }
  }

  /// <summary>
  /// Validator wrapper with the same construction and pointer access as the other validators in
  /// this file.
  /// </summary>
  public class LcUOptInt32MinValidator : LcUOptionValidator
  {
    [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcUOptInt32MinValidator([In][Out] ref NativeHandleInit init) : base(ref init)
    {	
    }

    /// <summary>
    /// Factory entry returning the Int32 minimum validator as NativeHandle.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static Autodesk.Pelvotor.Api.NativeHandle InternalFactory([In][Out] ref NativeHandleInit reserved)
    {
      LcUOptInt32MinValidator native = new LcUOptInt32MinValidator(ref reserved);
      NativeHandleOwnership v = NativeHandleImpl.GetOwnership(native);

      return native;
    }

    /// <summary>
    /// Always false.
    /// </summary>
    public override bool IsReadOnly
    {
      [return: MarshalAsAttribute(UnmanagedType.U1)]
      get
      {
        return false;
      }
    }
    /// <summary>
    /// Raw pointer accessor; the KeepAlive covers only this method, so callers must keep the
    /// wrapper alive while using the pointer.
    /// </summary>
    internal unsafe global::LcUOptInt32MinValidator* GetNativePtr()
    {
      global::LcUOptInt32MinValidator* nativePtr = (global::LcUOptInt32MinValidator*)(IntPtr)NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      return nativePtr;
    }
  }
}
