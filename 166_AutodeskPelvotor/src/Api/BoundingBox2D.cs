/*
 * Wraps a native 2D box (LcLBox2f) in a managed NativeHandle so callers can query its corners,
 * emptiness, area, containment and intersection. InternalCreator turns a raw pointer into an
 * instance through InternalFactory. For externally owned pointers, InternalFactory builds a
 * separate native box that this object then owns. InternalCleanup later releases native memory
 * according to the recorded ownership and zeroes the handle. Each query reads the handle, calls
 * into NativeMethods, then calls GC.KeepAlive so the managed object cannot be finalized while the
 * native call is still running.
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
  public partial class BoundingBox2D : NativeHandle {
    /// <summary>
    /// Returns "Disposed" instead of reading a freed handle. Otherwise it formats both corners with
    /// the current thread culture, so number formatting follows the caller's locale.
    /// </summary>
    public override string ToString() {
      if (IsDisposed)
        return "Disposed";
      string text = string.Format(Thread.CurrentThread.CurrentCulture, "Min({0}), Max({1})", GetMin().ToString(), GetMax().ToString());
      GC.KeepAlive(this);
      return text;
    }
    /// <summary>
    /// A disposed box always hashes to 0. Otherwise the two corner hashes are combined by XOR; for
    /// example, a min hash of 5 and a max hash of 3 give 5 ^ 3 = 6.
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
    /// Releases native memory according to the ownership recorded for this handle. queue chooses
    /// deferred release through QueueDelete over immediate deletion, and a queued request on an
    /// eEXTERNAL handle is refused with InvalidOperationException.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    unsafe protected override void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue) {
      if (queue && NativeHandleOwnership.eEXTERNAL == Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this))
        throw new System.InvalidOperationException("Internal error: !Api::BoundingBox2D should be supressed for eEXTERNAL");
      void *ptr = Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer();
      GC.KeepAlive(this);
      // A null handle, such as one left by an earlier cleanup, which zeroes it at the end, frees
      // nothing; only the final reset runs.
      if (null != ptr) {
        NativeHandleOwnership own = Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this);
        switch (own) {
        // Owned and wrapper boxes are deleted: deferred when queue is set, otherwise at once, and
        // only if the pointer is non-null.
        case NativeHandleOwnership.eREF_COUNTED:
        case NativeHandleOwnership.eWRAPPER:
          if (queue) {
            LcLBox2f *native = GetNativePtr();
            NativeMethods.LcLBox2f_QueueDelete(native);
          } else {
            LcLBox2f *native = GetNativePtr();
            if (null != native)
              NativeMethods.LcLBox2f_Delete(native, 1u);
          }
          break;
        // On the queued path the weak-reference slot is cleared before its handle is deleted, so a
        // later cleanup reads 0 and does not delete it twice.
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
        // Any other ownership, including eEXTERNAL on the immediate path, frees nothing here.
        default:
          break;
        }
      }
      // The handle is zeroed in every case, so GetNativePtr returns null afterwards and a repeated
      // cleanup skips the switch.
      Internal.ApiImplementation.NativeHandleImpl.SetHandle(this, new IntPtr(0));
      GC.KeepAlive(this);
    }
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected BoundingBox2D(ref Internal.ApiImplementation.NativeHandleInit init) : base(ref init) {
    }
    /// <summary>
    /// An eEXTERNAL pointer is not stored as is. The factory allocates its own box, builds it from
    /// the external one via LcLBox2f_New_2, and records eWRAPPER, so InternalCleanup deletes only
    /// the box it allocated. The same byte count is passed to New and Delete, and the two must stay
    /// in step.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    unsafe public static NativeHandle InternalFactory(ref Internal.ApiImplementation.NativeHandleInit reserved) {
      if (NativeHandleOwnership.eEXTERNAL == reserved.Ownership) {
        LcLBox2f *reservedNativePtr = (LcLBox2f*) reserved.NativePtr;
        LcLBox2f *wrapper = (LcLBox2f*)NativeMethods.New(32ul);
        bool allocSucceeded = false;
        try {
          if (null != wrapper) {
            wrapper = NativeMethods.LcLBox2f_New_2(wrapper, reservedNativePtr);
          }
          allocSucceeded = true;
        } finally {
          // If LcLBox2f_New_2 throws, allocSucceeded is still false and the raw allocation is
          // released here. If New returned null, construction is skipped and a null pointer is
          // passed on.
          if(!allocSucceeded)
          {
            NativeMethods.Delete(wrapper, 32ul);
          }
        }
        reserved.NativePtr = wrapper;
        reserved.Ownership = NativeHandleOwnership.eWRAPPER;
      }
      NativeHandle ret = new BoundingBox2D(ref reserved);
      Internal.ApiImplementation.NativeHandleOwnership ownership = Internal.ApiImplementation.NativeHandleImpl.GetOwnership(ret);
      return ret;
    }
    /// <summary>
    /// Always true: every member shown reads the box and none changes it.
    /// </summary>
    public override bool IsReadOnly {
      [return: MarshalAs(UnmanagedType.U1)]
      get {
        return true;
      }
    }
    /// <summary>
    /// Returns null for a null pointer instead of wrapping it. Otherwise it packs pointer,
    /// ownership and parent into a NativeHandleInit and goes through InternalFactory, so eEXTERNAL
    /// input is also rewrapped as eWRAPPER.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    unsafe public static BoundingBox2D InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent) {
      LcLBox2f *ptr = (LcLBox2f*)handleIn.ToPointer();
      if (null == ptr)
        return null;
      Internal.ApiImplementation.NativeHandleInit init;
      init.NativePtr        = ptr;
      init.Ownership        = ownership;
      init.Source           = parent;
      return (BoundingBox2D) InternalFactory(ref init);
    }
    /// <summary>
    /// The checks run in this order. Null or another type gives false. Either side being disposed
    /// gives false, so a disposed box is not even equal to itself. The same object or the same
    /// native pointer gives true, and only then does LcLBox2f_Equal compare the two native boxes.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    unsafe public override bool Equals(object obj) {
      if (null == obj)
        return false;
      BoundingBox2D that = obj as BoundingBox2D;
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
      LcLBox2f *thatNativeHandle = (LcLBox2f*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(that).ToPointer();
      if ((IntPtr)GetNativePtr() == (IntPtr)thatNativeHandle)
        return true;
      bool response = NativeMethods.LcLBox2f_Equal(GetNativePtr(), thatNativeHandle);
      GC.KeepAlive(that);
      GC.KeepAlive(this);
      return response;
    }
    /// <summary>
    /// Performs no disposal check and returns the raw handle, which is null after InternalCleanup.
    /// </summary>
    internal unsafe LcLBox2f * GetNativePtr() {
      void *ptr = Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer();
      GC.KeepAlive(this);
      return (LcLBox2f*)ptr;
    }
    unsafe Point2D GetMin() {
      Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      void * val = Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer();
      GC.KeepAlive(this);
      return Point2D.InternalCreator((IntPtr)val, NativeHandleOwnership.eEXTERNAL, this);
    }
    public Point2D Min {
      get {
        return GetMin();
      }
    }
    public Point2D Max {
      get {
        return GetMax();
      }
    }
    /// <summary>
    /// Runs RuntimeChecks before the handle is read, then returns the native answer unchanged;
    /// GetHasArea and GetArea follow the same steps.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    unsafe bool GetIsEmpty() {
      Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      LcLBox2f *val = (LcLBox2f*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer();
      bool response = NativeMethods.LcLBox2f_isEmpty(val);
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
    unsafe bool GetHasArea() {
      Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      LcLBox2f *val = (LcLBox2f*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer();
      bool response = NativeMethods.LcLBox2f_hasArea(val);
      GC.KeepAlive(this);
      return response;
    }
    public bool HasArea {
      [return: MarshalAs(UnmanagedType.U1)]
      get {
        return GetHasArea();
      }
    }
    public Point2D Center {
      get {
        return GetCenter();
      }
    }
    public Vector2D Size {
      get {
        return GetSize();
      }
    }
    unsafe double GetArea() {
      Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      LcLBox2f *val = (LcLBox2f*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer();
      double response = NativeMethods.LcLBox2f_getArea(val);
      GC.KeepAlive(this);
      return response;
    }
    public double Area {
      get {
        return GetArea();
      }
    }
    /// <summary>
    /// The receiver's handle is read before the argument is checked. A null box raises
    /// ArgumentNullException and a disposed one raises ArgumentException, both before any native
    /// call.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    unsafe public bool Contains(BoundingBox2D box) {
      Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      LcLBox2f *val = (LcLBox2f*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer();
      if (null == box)
        throw new ArgumentNullException("box", "Argument 'box' is null");
      if (null != box && box.IsDisposed)
        throw new ArgumentException("Argument 'box' has been Disposed", "box");
      bool response;
      LcLBox2f *box_native_box = (LcLBox2f*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(box).ToPointer();
      response = NativeMethods.LcLBox2f_contains(val, box_native_box);
      GC.KeepAlive(box);
      GC.KeepAlive(this);
      return response;
    }
    /// <summary>
    /// The checks are as for the box overload: a null point throws ArgumentNullException and a
    /// disposed point throws ArgumentException before the native test runs.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    unsafe public bool Contains(Point2D point) {
      Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      LcLBox2f *val = (LcLBox2f*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer();
      if (null == point)
        throw new ArgumentNullException("point", "Argument 'point' is null");
      if (null != point && point.IsDisposed)
        throw new ArgumentException("Argument 'point' has been Disposed", "point");
      bool response;
      LcLPos2f *point_native_pos = (LcLPos2f*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(point).ToPointer();
      response = NativeMethods.LcLBox2f_contains(val, point_native_pos);
      GC.KeepAlive(point);
      GC.KeepAlive(this);
      return response;
    }
    /// <summary>
    /// The argument is checked in the same order as in Contains, then the answer comes from
    /// LcLBox2f_intersects with both native handles.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    unsafe public bool Intersects(BoundingBox2D box) {
      Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      LcLBox2f *val = (LcLBox2f*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer();
      if (null == box)
        throw new ArgumentNullException("box", "Argument 'box' is null");
      if (null != box && box.IsDisposed)
        throw new ArgumentException("Argument 'box' has been Disposed", "box");
      bool response;
      LcLBox2f *box_native_box = (LcLBox2f*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(box).ToPointer();
      response = NativeMethods.LcLBox2f_intersects(val, box_native_box);
      GC.KeepAlive(box);
      GC.KeepAlive(this);
      return response;
    }
    /// <summary>
    /// A null or disposed point is rejected with the same exceptions before any native call is
    /// made.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    unsafe public bool Intersects(Point2D point) {
      Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      LcLBox2f *val = (LcLBox2f*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer();
      if (null == point)
        throw new ArgumentNullException("point", "Argument 'point' is null");
      if (null != point && point.IsDisposed)
        throw new ArgumentException("Argument 'point' has been Disposed", "point");
      bool response;
      LcLPos2f *point_native_point = (LcLPos2f*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(point).ToPointer();
      response = NativeMethods.LcLBox2f_contains(val, point_native_point);
      GC.KeepAlive(point);
      GC.KeepAlive(this);
      return response;
    }
  }
}
