/*
 * Wraps a native 3D box (LcLBox3f) in a managed NativeHandle and exposes its corners, emptiness,
 * volume, surface area, containment and intersection tests. Instances come from InternalCreator,
 * which hands a NativeHandleInit to InternalFactory. That factory replaces externally owned
 * pointers with a box it allocates and marks eWRAPPER. InternalCleanup frees native memory by
 * ownership kind and then zeroes the handle, which later reads see as null. Each query keeps this
 * object, and any argument, reachable with GC.KeepAlive until its native call has returned.
 */
#define CODE_ANALYSIS
namespace Autodesk.Pelvotor.Api {
  using System;
  using System.ComponentModel;
  using System.Diagnostics.CodeAnalysis;
  using System.Reflection.Emit;
  using System.Runtime.InteropServices;
  using System.Threading;
  using Autodesk.Pelvotor.Internal.ApiImplementation;
  public partial class BoundingBox3D : NativeHandle {
    /// <summary>
    /// A disposed box prints "Disposed". A live box prints both corners using the current thread
    /// culture for number formatting.
    /// </summary>
    public override string ToString() {
      if (IsDisposed)
        return "Disposed";
      string text = string.Format(Thread.CurrentThread.CurrentCulture, "Min({0}), Max({1})", GetMin().ToString(), GetMax().ToString());
      GC.KeepAlive(this);
      return text;
    }
    /// <summary>
    /// Disposed boxes hash to 0. Live boxes XOR the corner hashes, so a min hash of 12 and a max
    /// hash of 10 yield 12 ^ 10 = 6.
    /// </summary>
    public override int GetHashCode() {
      if (IsDisposed)
        return 0;
      int minHash = GetMin().GetHashCode();
      int ret = GetMax().GetHashCode() ^ minHash;
      GC.KeepAlive(this);
      return ret;
    }
    /// <summary>
    /// queue chooses deferred release (QueueDelete) over immediate deletion, and requesting a
    /// queued release for an eEXTERNAL handle throws InvalidOperationException before anything is
    /// freed.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    unsafe protected override void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue) {
      if (queue && NativeHandleOwnership.eEXTERNAL == Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this))
        throw new System.InvalidOperationException("Internal error: !Api::BoundingBox3D should be supressed for eEXTERNAL");
      void *ptr = Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer();
      GC.KeepAlive(this);
      // Nothing is freed when the handle is already null, for instance after a previous cleanup
      // zeroed it.
      if (null != ptr) {
        NativeHandleOwnership own = Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this);
        switch (own) {
        // Reference-counted and wrapper boxes are released: queued when requested, otherwise
        // deleted directly if the pointer is non-null.
        case NativeHandleOwnership.eREF_COUNTED:
        case NativeHandleOwnership.eWRAPPER:
          if (queue) {
            LcLBox3f *native = GetNativePtr();
            NativeMethods.LcLBox3f_QueueDelete(native);
          } else {
            LcLBox3f *native = GetNativePtr();
            if (null != native)
              NativeMethods.LcLBox3f_Delete(native, 1u);
          }
          break;
        // The slot is set to 0 before the weak-reference handle is deleted, so a second queued
        // cleanup finds null and skips the delete.
        case NativeHandleOwnership.eWEAK_REFERENCE:
          if (queue) {
            LcUWeakReferenceHandle *wr = (LcUWeakReferenceHandle*) Internal.ApiImplementation.NativeHandleImpl.GetWeakRef(this);
            if (null != wr) {
              Internal.ApiImplementation.NativeHandleImpl.SetWeakRef(this, 0);
              NativeMethods.LcUWeakReferenceHandle_Delete(wr);
            }
          } else {
            Internal.ApiImplementation.NativeHandleImpl.CleanupAnyWeakRef(this);
          }
          break;
        // Other ownership kinds, eEXTERNAL on the immediate path among them, release nothing.
        default:
          break;
        }
      }
      // The handle is reset whatever the ownership was, so any later cleanup becomes a no-op.
      Internal.ApiImplementation.NativeHandleImpl.SetHandle(this, new IntPtr(0));
      GC.KeepAlive(this);
    }
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected BoundingBox3D(ref Internal.ApiImplementation.NativeHandleInit init) : base(ref init) {
    }
    /// <summary>
    /// eEXTERNAL input is rewrapped: a fresh box is allocated, initialised from the external
    /// pointer by LcLBox3f_New_2, and recorded as eWRAPPER, so cleanup frees only that allocation.
    /// Allocation and release use the same byte count and must stay matched.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    unsafe public static NativeHandle InternalFactory(ref Internal.ApiImplementation.NativeHandleInit reserved) {
      if (NativeHandleOwnership.eEXTERNAL == reserved.Ownership) {
        LcLBox3f *reservedNativePtr = (LcLBox3f*) reserved.NativePtr;
        LcLBox3f *wrapper = (LcLBox3f*)NativeMethods.New(48ul);
        bool allocSucceeded = false;
        try {
          if (null != wrapper) {
            wrapper = NativeMethods.LcLBox3f_New_2(wrapper, reservedNativePtr);
          }
          allocSucceeded = true;
        } finally {
          // When construction throws, allocSucceeded is still false and the raw memory is freed
          // here. A null allocation skips construction and leaves NativePtr null.
          if(!allocSucceeded)
          {
            NativeMethods.Delete(wrapper, 48ul);
          }
        }
        reserved.NativePtr = wrapper;
        reserved.Ownership = NativeHandleOwnership.eWRAPPER;
      }
      NativeHandle ret = new BoundingBox3D(ref reserved);
      Internal.ApiImplementation.NativeHandleOwnership ownership = Internal.ApiImplementation.NativeHandleImpl.GetOwnership(ret);
      return ret;
    }
    /// <summary>
    /// Fixed at true, because no member here changes the box.
    /// </summary>
    public override bool IsReadOnly {
      [return: MarshalAs(UnmanagedType.U1)]
      get {
        return true;
      }
    }
    /// <summary>
    /// A null pointer yields null rather than an empty wrapper. Any other pointer is passed with
    /// its ownership and parent to InternalFactory, which may rewrap it.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    unsafe public static BoundingBox3D InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent) {
      LcLBox3f *ptr = (LcLBox3f*)handleIn.ToPointer();
      if (null == ptr)
        return null;
      Internal.ApiImplementation.NativeHandleInit init;
      init.NativePtr        = ptr;
      init.Ownership        = ownership;
      init.Source           = parent;
      return (BoundingBox3D) InternalFactory(ref init);
    }
    /// <summary>
    /// Order of checks: null or a non-box gives false, and a disposed box on either side gives
    /// false, even when compared with itself. The same reference or an identical native pointer
    /// gives true; otherwise LcLBox3f_Equal decides.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    unsafe public override bool Equals(object obj) {
      if (null == obj)
        return false;
      BoundingBox3D that = obj as BoundingBox3D;
      if ((object)that == null)
        return false;
      if (IsDisposed)
        return false;
      if (that.IsDisposed) {
        GC.KeepAlive(this);
        return false;
      }
      if (ReferenceEquals(this, that))
        return true;
      LcLBox3f *thatNativeHandle = (LcLBox3f*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(that).ToPointer();
      if ((IntPtr)GetNativePtr() == (IntPtr)thatNativeHandle)
        return true;
      bool response = NativeMethods.LcLBox3f_Equal(GetNativePtr(), thatNativeHandle);
      GC.KeepAlive(that);
      GC.KeepAlive(this);
      return response;
    }
    /// <summary>
    /// Skips any disposal check; after InternalCleanup the pointer returned is null.
    /// </summary>
    internal unsafe LcLBox3f * GetNativePtr() {
      void *ptr = Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer();
      GC.KeepAlive(this);
      return (LcLBox3f*)ptr;
    }
    unsafe Point3D GetMin() {
      Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      void * val = Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer();
      GC.KeepAlive(this);
      return Point3D.InternalCreator((IntPtr)val, NativeHandleOwnership.eEXTERNAL, this);
    }
    public Point3D Min {
      get {
        return GetMin();
      }
    }
    public Point3D Max {
      get {
        return GetMax();
      }
    }
    /// <summary>
    /// RuntimeChecks runs first and the native result is returned as is; the volume and area
    /// getters below follow the same pattern.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    unsafe bool GetIsEmpty() {
      Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      LcLBox3f *val = (LcLBox3f*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer();
      bool response = NativeMethods.LcLBox3f_isEmpty(val);
      GC.KeepAlive(this);
      return response;
    }
    public bool IsEmpty {
      [return: MarshalAs(UnmanagedType.U1)]
      get {
        return GetIsEmpty();
      }
    }
    [return: MarshalAs(UnmanagedType.U1)]
    unsafe bool GetHasVolume() {
      Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      LcLBox3f *val = (LcLBox3f*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer();
      bool response = NativeMethods.LcLBox3f_hasVolume(val);
      GC.KeepAlive(this);
      return response;
    }
    public bool HasVolume {
      [return: MarshalAs(UnmanagedType.U1)]
      get {
        return GetHasVolume();
      }
    }
    [return: MarshalAs(UnmanagedType.U1)]
    unsafe bool GetHasSurfaceArea() {
      Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      LcLBox3f *val = (LcLBox3f*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer();
      // Derived from the surface-area value rather than a separate native test: 0.0 gives false
      // and 6.0 gives true, and NaN, being unequal to 0.0, also gives true.
      bool response = NativeMethods.LcLBox3f_getSurfaceArea(val) != 0.0;
      GC.KeepAlive(this);
      return response;
    }
    public bool HasSurfaceArea {
      [return: MarshalAs(UnmanagedType.U1)]
      get {
        return GetHasSurfaceArea();
      }
    }
    public Point3D Center {
      get {
        return GetCenter();
      }
    }
    public Vector3D Size {
      get {
        return GetSize();
      }
    }
    unsafe double GetVolume() {
      Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      LcLBox3f *val = (LcLBox3f*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer();
      double response = NativeMethods.LcLBox3f_getVolume(val);
      GC.KeepAlive(this);
      return response;
    }
    public double Volume {
      get {
        return GetVolume();
      }
    }
    unsafe double GetSurfaceArea() {
      Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      LcLBox3f *val = (LcLBox3f*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer();
      double response = NativeMethods.LcLBox3f_getSurfaceArea(val);
      GC.KeepAlive(this);
      return response;
    }
    public double SurfaceArea {
      get {
        return GetSurfaceArea();
      }
    }
    /// <summary>
    /// The receiver's handle is read first. The argument is then rejected with
    /// ArgumentNullException if null, or ArgumentException if disposed, before LcLBox3f_contains is
    /// called.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    unsafe public bool Contains(BoundingBox3D box) {
      Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      LcLBox3f *val = (LcLBox3f*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer();
      if (null == box)
        throw new ArgumentNullException("box", "Argument 'box' is null");
      if (null != box && box.IsDisposed)
        throw new ArgumentException("Argument 'box' has been Disposed", "box");
      bool response;
      LcLBox3f *box_native_box = (LcLBox3f*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(box).ToPointer();
      response = NativeMethods.LcLBox3f_contains(val, box_native_box);
      GC.KeepAlive(box);
      GC.KeepAlive(this);
      return response;
    }
    /// <summary>
    /// A point argument goes through the same null and disposal checks before the native test.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    unsafe public bool Contains(Point3D point) {
      Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      LcLBox3f *val = (LcLBox3f*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer();
      if (null == point)
        throw new ArgumentNullException("point", "Argument 'point' is null");
      if (null != point && point.IsDisposed)
        throw new ArgumentException("Argument 'point' has been Disposed", "point");
      bool response;
      LcLPos3f *point_native_pos = (LcLPos3f*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(point).ToPointer();
      response = NativeMethods.LcLBox3f_contains(val, point_native_pos);
      GC.KeepAlive(point);
      GC.KeepAlive(this);
      return response;
    }
    /// <summary>
    /// After the same argument checks as Contains, the result comes from LcLBox3f_intersects on the
    /// two native boxes.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    unsafe public bool Intersects(BoundingBox3D box) {
      Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      LcLBox3f *val = (LcLBox3f*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer();
      if (null == box)
        throw new ArgumentNullException("box", "Argument 'box' is null");
      if (null != box && box.IsDisposed)
        throw new ArgumentException("Argument 'box' has been Disposed", "box");
      bool response;
      LcLBox3f *box_native_box = (LcLBox3f*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(box).ToPointer();
      response = NativeMethods.LcLBox3f_intersects(val, box_native_box);
      GC.KeepAlive(box);
      GC.KeepAlive(this);
      return response;
    }
    /// <summary>
    /// A null or disposed point throws before any native call, matching the other overloads.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    unsafe public bool Intersects(Point3D point) {
      Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      LcLBox3f *val = (LcLBox3f*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer();
      if (null == point)
        throw new ArgumentNullException("point", "Argument 'point' is null");
      if (null != point && point.IsDisposed)
        throw new ArgumentException("Argument 'point' has been Disposed", "point");
      bool response;
      LcLPos3f *point_native_point = (LcLPos3f*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(point).ToPointer();
      response = NativeMethods.LcLBox3f_contains(val, point_native_point);
      GC.KeepAlive(point);
      GC.KeepAlive(this);
      return response;
    }
    /// <summary>
    /// Calls CreateEmpty on each read instead of caching a result.
    /// </summary>
    public static BoundingBox3D Empty {
      get {
        return CreateEmpty();
      }
    }
  }
}
