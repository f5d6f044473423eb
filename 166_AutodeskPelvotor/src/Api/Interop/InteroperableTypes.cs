/*
 * Wraps native affine-transform objects in managed `NativeHandle` subclasses and decides, from
 * each wrapper's ownership value, whether and how the native memory is released. Wrappers are
 * built from a `NativeHandleInit` that carries the native pointer, the ownership and the parent
 * `Source`. `InternalCreator` fills that record from a raw handle, and `InternalFactory` or the
 * constructor turns it into a wrapper. Every member that touches native memory reads the pointer
 * through `NativeHandleImpl.GetHandle` and ends with `GC.KeepAlive(this)`, so the wrapper stays
 * reachable until the native call has finished. `Transform3D` also adds value equality, hashing
 * and shape queries that read the native object directly.
 */
#define CODE_ANALYSIS
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Internal.ApiImplementation;
namespace Autodesk.Pelvotor.Api.Interop {
	/// <summary>
	/// Writable wrapper (`IsReadOnly` is false) whose factory and creator wrap the given pointer as
	/// is, without copying it.
	/// </summary>
	public class LcLAffine3f : NativeHandle {
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected override unsafe void InternalCleanup([System.Runtime.InteropServices.MarshalAs(UnmanagedType.U1)] bool queue) {
			// This check runs before the null-handle test, so a queued cleanup of an `eEXTERNAL`
			// wrapper throws even after the handle has already been cleared.
			if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this)) {
				throw new System.InvalidOperationException("Internal error: !Api::Interop::LcLAffine3f should be supressed for eEXTERNAL");
			}
			if (null != (void*)NativeHandleImpl.GetHandle(this)) {
				NativeHandleOwnership ownership = NativeHandleImpl.GetOwnership(this);
				// Only `eWRAPPER` and `eREF_COUNTED` wrappers release the native object. Every
				// other ownership leaves it alone, and of those only `eWEAK_REFERENCE` does any
				// work, which is dropping its weak reference.
				if (NativeHandleOwnership.eWRAPPER != ownership && NativeHandleOwnership.eREF_COUNTED != ownership) {
					if (NativeHandleOwnership.eWEAK_REFERENCE == ownership) {
						if (queue) {
							LcUWeakReferenceHandle* weakRefPtr = (LcUWeakReferenceHandle*)NativeHandleImpl.GetWeakRef(this);
							if (null != weakRefPtr) {
								// The stored weak reference is cleared before it is released, so
								// the wrapper never keeps a pointer to an already released handle.
								NativeHandleImpl.SetWeakRef(this, 0L);
								LcUWeakReferenceHandle.Release(weakRefPtr);
							}
						} else {
							NativeHandleImpl.CleanupAnyWeakRef(this);
						}
					}
				} else if (queue) {
					// With `queue` set, release goes through `QueueRelease` instead of deleting
					// the object on this call.
					global::LcLAffine3f* thisPtr = (global::LcLAffine3f*)NativeHandleImpl.GetHandle(this);
					global::LcLAffine3f.QueueRelease(thisPtr);
				} else {
					global::LcLAffine3f* thisPtr = (global::LcLAffine3f*)NativeHandleImpl.GetHandle(this);
					if (null != thisPtr) {
						global::LcLAffine3f.DeleteInstance(thisPtr, (uint)1);
					}
				}
			}
			// The handle is zeroed on every path that reaches here. A second call therefore skips
			// the release block and only zeroes the handle again.
			NativeHandleImpl.SetHandle(this, (IntPtr)0);
			GC.KeepAlive(this);
		}
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected LcLAffine3f(ref NativeHandleInit init) : base(ref init) { }
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static NativeHandle InternalFactory(ref NativeHandleInit reserved) {
			NativeHandleOwnership ownership3;
			LcLAffine3f wrapper = new LcLAffine3f (ref reserved);
			ownership3 = NativeHandleImpl.GetOwnership(wrapper);
			return wrapper;
		}
		public override bool IsReadOnly {
			[return: MarshalAs(UnmanagedType.U1)]
			get { return false; }
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static unsafe LcLAffine3f InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, Autodesk.Pelvotor.Api.NativeHandle parent) {
			NativeHandleOwnership ownership3;
			LcLAffine3f wrapper;
			global::LcLAffine3f* nativePtr = (global::LcLAffine3f*)handleIn.ToPointer();
			if (null == (void*)nativePtr) {
				return null;
			}
			NativeHandleInit local_init;
			local_init.NativePtr = (void* )nativePtr;
			local_init.Ownership = ownership;
			local_init.Source = parent;
			NativeHandleInit ref2 = local_init;
			wrapper = new LcLAffine3f (ref ref2);
			ownership3 = NativeHandleImpl.GetOwnership(wrapper);
			return wrapper;
		}
		/// <summary>
		/// Returns the current raw pointer, which is null once cleanup has run. The wrapper is kept
		/// alive only until this method returns, not while the caller goes on using the pointer.
		/// </summary>
		internal unsafe global::LcLAffine3f* GetNativePtr() {
			global::LcLAffine3f* thisPtr = (global::LcLAffine3f*)NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			return thisPtr;
		}
	}}
namespace Autodesk.Pelvotor.Api {
	public partial class Transform3D : NativeHandle {
		/// <summary>
		/// A disposed instance prints "Disposed" and never reaches the native formatting.
		/// </summary>
		public override string ToString() {
			if (base.IsDisposed) {
				return "Disposed";
			} else {
				return this.ToStringImpl();
			}
		}
		/// <summary>
		/// Disposed instances hash to 0. Otherwise the native `uint` hash is reinterpreted as an
		/// `int`, so 0xFFFFFFFF becomes -1.
		/// </summary>
		public override int GetHashCode() {
			if (base.IsDisposed) {
				return 0;
			} else {
				return unchecked((int )this.CalcHashCode());
			}
		}
		/// <summary>
		/// Same release rules as `LcLAffine3f`, except that immediate deletion calls `Delete` with
		/// the count 136, the same count `InternalFactory` passes to `Allocate` for its copies.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected override unsafe void InternalCleanup([System.Runtime.InteropServices.MarshalAs(UnmanagedType.U1)] bool queue) {
			if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this)) {
				throw new System.InvalidOperationException("Internal error: !Api::Transform3D should be supressed for eEXTERNAL");
			}
			if (null != (void*)NativeHandleImpl.GetHandle(this)) {
				NativeHandleOwnership ownership = NativeHandleImpl.GetOwnership(this);
				if (NativeHandleOwnership.eWRAPPER != ownership && NativeHandleOwnership.eREF_COUNTED != ownership) {
					if (NativeHandleOwnership.eWEAK_REFERENCE == ownership) {
						if (queue) {
							LcUWeakReferenceHandle* weakRefPtr = (LcUWeakReferenceHandle*)NativeHandleImpl.GetWeakRef(this);
							if (null != weakRefPtr) {
								NativeHandleImpl.SetWeakRef(this, 0L);
								LcUWeakReferenceHandle.Release(weakRefPtr);
							}
						} else {
							NativeHandleImpl.CleanupAnyWeakRef(this);
						}
					}
				} else if (queue) {
					LcLTransform3f* thisPtr = (LcLTransform3f*)NativeHandleImpl.GetHandle(this);
					LcLTransform3f.QueueRelease(thisPtr);
				} else {
					void* thisPtr = (void*)NativeHandleImpl.GetHandle(this);
					LcLTransform3f.Delete(thisPtr, (ulong)136);
				}
			}
			NativeHandleImpl.SetHandle(this, (IntPtr)0);
			GC.KeepAlive(this);
		}
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected Transform3D(ref NativeHandleInit init) : base(ref init) { }
		/// <summary>
		/// An `eEXTERNAL` pointer is never wrapped directly. The object is copied into a freshly
		/// allocated block, and the wrapper owns that copy as `eWRAPPER`, so it never depends on
		/// the external object's lifetime.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static unsafe NativeHandle InternalFactory(ref NativeHandleInit reserved) {
			if (NativeHandleOwnership.eEXTERNAL == reserved.Ownership) {
				LcLTransform3f* copy = (LcLTransform3f*)LcLTransform3f.Allocate((ulong)136);
				LcLTransform3f* result = null;
				// `committed` becomes true only after the copy step finishes. If `Copy` throws,
				// the finally block deletes the new block and the exception propagates. If
				// `Allocate` returns null, nothing is copied and `result` stays null.
				bool committed = false;
				try {
					if (null != copy) {
						void* sourcePtr = reserved.NativePtr;
						LcLTransform3f.Copy(copy, (LcLTransform3f*)sourcePtr);
						result = copy;
					}
					committed = true;
				} finally {
					if (!committed) {
						LcLTransform3f.Delete((void*)copy, (ulong)136);
					}
				}
				// With a null allocation this stores a null pointer while still marking the
				// ownership `eWRAPPER`.
				reserved.NativePtr = (void*)result;
				reserved.Ownership = NativeHandleOwnership.eWRAPPER;
			}
			NativeHandleOwnership ownership13;
			Transform3D wrapper = new Transform3D (ref reserved);
			ownership13 = NativeHandleImpl.GetOwnership(wrapper);
			return wrapper;
		}
		public override bool IsReadOnly {
			[return: MarshalAs(UnmanagedType.U1)]
			get { return true; }
		}
		/// <summary>
		/// Unlike the other two creators, this one goes through `InternalFactory`, so `eEXTERNAL`
		/// handles are copied here as well.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static unsafe Transform3D InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, Autodesk.Pelvotor.Api.NativeHandle parent) {
			LcLTransform3f* nativePtr = (LcLTransform3f*)handleIn.ToPointer();
			if (null == (void*)nativePtr) {
				return null;
			}
			NativeHandleInit local_init;
			local_init.NativePtr = (void* )nativePtr;
			local_init.Ownership = ownership;
			local_init.Source = parent;
			NativeHandleInit ref2 = local_init;
			return (Transform3D)Transform3D.InternalFactory(ref ref2);
		}
		/// <summary>
		/// Checks run in this order: null, type, this disposed, other disposed, same reference,
		/// same native pointer, and only then the native comparison. A disposed instance therefore
		/// compares unequal even to itself.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public override unsafe bool Equals(object obj) {
			if (null == obj) {
				return false;
			}
			Transform3D other = obj as Transform3D;
			if (null == (object)other) {
				return false;
			}
			if (base.IsDisposed) {
				return false;
			}
			if (other.IsDisposed) {
				GC.KeepAlive(this);
				return false;
			}
			if (object.ReferenceEquals(this, other)) {
				return true;
			}
			LcLTransform3f* otherPtr = (LcLTransform3f*)NativeHandleImpl.GetHandle(other);
			// Two wrappers that share one native pointer are equal without calling `OpEquals`.
			if (this.GetNativePtr() == otherPtr) {
				return true;
			}
			bool isEqual = LcLTransform3f.OpEquals(this.GetNativePtr(), otherPtr);
			GC.KeepAlive(this);
			return isEqual;
		}
		/// <summary>
		/// Returns the raw native pointer, or null after cleanup. Callers such as `Equals` use it
		/// without repeating the disposed checks.
		/// </summary>
		internal unsafe LcLTransform3f* GetNativePtr() {
			LcLTransform3f* thisPtr = (LcLTransform3f*)NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			return thisPtr;
		}
		/// <summary>
		/// Reads the first 32-bit integer stored at the native address and tests it for exactly 0.
		/// The runtime check runs before that dereference.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool IsIdentity() {
			NativeHandleImpl.RuntimeChecks(this, true);
			bool isIdentity = *(int*)NativeHandleImpl.GetHandle(this) == 0;
			GC.KeepAlive(this);
			return isIdentity;
		}
		/// <summary>
		/// Same read as `IsIdentity`, testing for exactly 16. A value with any other bits set
		/// fails.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool IsTranslation() {
			NativeHandleImpl.RuntimeChecks(this, true);
			bool isTranslation = *(int*)NativeHandleImpl.GetHandle(this) == 16;
			GC.KeepAlive(this);
			return isTranslation;
		}
		/// <summary>
		/// Same first-integer read, testing for exactly 1.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool IsRotation() {
			NativeHandleImpl.RuntimeChecks(this, true);
			bool isRotation = *(int*)NativeHandleImpl.GetHandle(this) == 1;
			GC.KeepAlive(this);
			return isRotation;
		}
		/// <summary>
		/// Same first-integer read, testing for exactly 2. The exact-match queries are mutually
		/// exclusive.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool IsUniformScale() {
			NativeHandleImpl.RuntimeChecks(this, true);
			bool isUniformScale = *(int*)NativeHandleImpl.GetHandle(this) == 2;
			GC.KeepAlive(this);
			return isUniformScale;
		}
		/// <summary>
		/// The mask `0xfffffff8` clears the low three bits, so this is true for the values 0 to 7.
		/// For example, 2 gives true, while 16 keeps 16 after masking and gives false.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool IsLinear() {
			NativeHandleImpl.RuntimeChecks(this, true);
			bool isLinear = (*(int*)NativeHandleImpl.GetHandle(this) & unchecked ((int )(uint )0xfffffff8)) == 0;
			GC.KeepAlive(this);
			return isLinear;
		}
		/// <summary>
		/// The mask `0xffffffe8` clears bits 0, 1, 2 and 4. So 16 gives 0 and true, 19 gives true,
		/// and 8 keeps 8 and gives false. Every value that passes `IsLinear` also passes here.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool IsAffine() {
			NativeHandleImpl.RuntimeChecks(this, true);
			bool isAffine = (*(int*)NativeHandleImpl.GetHandle(this) & unchecked ((int )(uint )0xffffffe8)) == 0;
			GC.KeepAlive(this);
			return isAffine;
		}
		public Matrix3 Linear {
			get {
				return this.GetLinear();
			}
		}
		public Vector3D Translation {
			get {
				return this.GetTranslation();
			}
		}
		/// <summary>
		/// Tolerance comparison that takes its tolerance from `LcMath.EpsilonMultiplier()`. A null
		/// argument throws `ArgumentNullException` and a disposed one throws `ArgumentException`,
		/// both before any native call.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool TolerantEquals(Autodesk.Pelvotor.Api.Transform3D transform) {
			NativeHandleImpl.RuntimeChecks(this, true);
			if (null == (NativeHandle)transform) {
				throw new System.ArgumentNullException("transform", "Argument 'transform' is null");
			}
			if (null != (object)transform && transform.IsDisposed) {
				throw new System.ArgumentException("Argument 'transform' has been Disposed", "transform");
			}
			bool isEqual = LcLTransform3f.TolerantEquals((LcLTransform3f*)NativeHandleImpl.GetHandle(this), (LcLTransform3f*)NativeHandleImpl.GetHandle(transform), LcMath.EpsilonMultiplier());
			GC.KeepAlive(transform);
			GC.KeepAlive(this);
			return isEqual;
		}
		/// <summary>
		/// Same checks as the overload above, but the tolerance is passed straight through to the
		/// native comparison.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool TolerantEquals(Autodesk.Pelvotor.Api.Transform3D transform,double tolerance) {
			NativeHandleImpl.RuntimeChecks(this, true);
			if (null == (NativeHandle)transform) {
				throw new System.ArgumentNullException("transform", "Argument 'transform' is null");
			}
			if (null != (object)transform && transform.IsDisposed) {
				throw new System.ArgumentException("Argument 'transform' has been Disposed", "transform");
			}
			bool isEqual = LcLTransform3f.TolerantEquals((LcLTransform3f*)NativeHandleImpl.GetHandle(this), (LcLTransform3f*)NativeHandleImpl.GetHandle(transform), tolerance);
			GC.KeepAlive(transform);
			GC.KeepAlive(tolerance);
			GC.KeepAlive(this);
			return isEqual;
		}
		/// <summary>
		/// Supplies the native hash that `GetHashCode` casts. It is only reached on non-disposed
		/// instances.
		/// </summary>
		internal unsafe uint CalcHashCode() {
			NativeHandleImpl.RuntimeChecks(this, true);
			uint hashCode = LcLTransform3f.MakeHash((LcLTransform3f*)NativeHandleImpl.GetHandle(this));
			GC.KeepAlive(this);
			return hashCode;
		}
	}}
namespace Autodesk.Pelvotor.Api {
	public partial class Transform3DComponents : NativeHandle {
		/// <summary>
		/// Disposed instances print "Disposed"; otherwise the string comes from `ToStringImpl`.
		/// </summary>
		public override string ToString() {
			if (base.IsDisposed) {
				return "Disposed";
			} else {
				return this.ToStringImpl();
			}
		}
		/// <summary>
		/// Disposed instances hash to 0; otherwise the native `uint` hash is reinterpreted as an
		/// `int`.
		/// </summary>
		public override int GetHashCode() {
			if (base.IsDisposed) {
				return 0;
			} else {
				return unchecked((int )this.CalcHashCode());
			}
		}
		/// <summary>
		/// Attribute line for cleanup: it follows the same ownership and queue rules as
		/// `LcLAffine3f`, with owned objects released through `DeleteInstance` after a null check.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected override unsafe void InternalCleanup([System.Runtime.InteropServices.MarshalAs(UnmanagedType.U1)] bool queue) {
			if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this)) {
				throw new System.InvalidOperationException("Internal error: !Api::Transform3DComponents should be supressed for eEXTERNAL");
			}
			if (null != (void*)NativeHandleImpl.GetHandle(this)) {
				NativeHandleOwnership ownership = NativeHandleImpl.GetOwnership(this);
				if (NativeHandleOwnership.eWRAPPER != ownership && NativeHandleOwnership.eREF_COUNTED != ownership) {
					if (NativeHandleOwnership.eWEAK_REFERENCE == ownership) {
						if (queue) {
							LcUWeakReferenceHandle* weakRefPtr = (LcUWeakReferenceHandle*)NativeHandleImpl.GetWeakRef(this);
							if (null != weakRefPtr) {
								NativeHandleImpl.SetWeakRef(this, 0L);
								LcUWeakReferenceHandle.Release(weakRefPtr);
							}
						} else {
							NativeHandleImpl.CleanupAnyWeakRef(this);
						}
					}
				} else if (queue) {
					global::LcLComponentAffine3f* thisPtr = (global::LcLComponentAffine3f*)NativeHandleImpl.GetHandle(this);
					global::LcLComponentAffine3f.QueueRelease(thisPtr);
				} else {
					global::LcLComponentAffine3f* thisPtr = (global::LcLComponentAffine3f*)NativeHandleImpl.GetHandle(this);
					if (null != thisPtr) {
						global::LcLComponentAffine3f.DeleteInstance(thisPtr, (uint)1);
					}
				}
			}
			NativeHandleImpl.SetHandle(this, (IntPtr)0);
			GC.KeepAlive(this);
		}
		/// <summary>
		/// Creates a native weak reference to this object and returns it as an untyped pointer. The
		/// weak-reference slot is what the `eWEAK_REFERENCE` cleanup path clears and releases.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected override unsafe void* InternalWR() {
			LcUWeakReferenceHandle* weakRefPtr = LcLWeakTransform3DComponents.makeWeakRef((LcUWeakReferenceTarget*)this.GetNativePtr());
			GC.KeepAlive(this);
			return (void* )weakRefPtr;
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		protected Transform3DComponents(ref NativeHandleInit init) : base(ref init) { }
		/// <summary>
		/// Like `LcLAffine3f`, this wraps the record directly, so an `eEXTERNAL` pointer stays
		/// shared with its owner.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		public static NativeHandle InternalFactory(ref NativeHandleInit reserved) {
			NativeHandleOwnership ownership3;
			Transform3DComponents wrapper = new Transform3DComponents (ref reserved);
			ownership3 = NativeHandleImpl.GetOwnership(wrapper);
			return wrapper;
		}
		/// <summary>
		/// Read-only status is decided by `InternalIsReadOnlyByOwnership` from the wrapper's
		/// ownership value, not fixed as in the other two classes.
		/// </summary>
		public override bool IsReadOnly {
			[return: MarshalAs(UnmanagedType.U1)]
			get { return this.InternalIsReadOnlyByOwnership(); }
		}
		/// <summary>
		/// A null handle gives a null wrapper. Otherwise the given ownership and parent are stored
		/// without copying the native object.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static unsafe Transform3DComponents InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, Autodesk.Pelvotor.Api.NativeHandle parent) {
			NativeHandleOwnership ownership3;
			Transform3DComponents wrapper;
			global::LcLComponentAffine3f* nativePtr = (global::LcLComponentAffine3f*)handleIn.ToPointer();
			if (null == (void*)nativePtr) {
				return null;
			}
			NativeHandleInit local_init;
			local_init.NativePtr = (void* )nativePtr;
			local_init.Ownership = ownership;
			local_init.Source = parent;
			NativeHandleInit ref2 = local_init;
			wrapper = new Transform3DComponents (ref ref2);
			ownership3 = NativeHandleImpl.GetOwnership(wrapper);
			return wrapper;
		}
		internal unsafe global::LcLComponentAffine3f* GetNativePtr() {
			global::LcLComponentAffine3f* thisPtr = (global::LcLComponentAffine3f*)NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			return thisPtr;
		}
		/// <summary>
		/// Each of the four component properties forwards both directions to its paired `Get`/`Set`
		/// method.
		/// </summary>
		public Vector3D Scale {
			get {
				return this.GetScale();
			}
			set {
				this.SetScale(value);
			}
		}
		public Rotation3D ScaleOrientation {
			get {
				return this.GetScaleOrientation();
			}
			set {
				this.SetScaleOrientation(value);
			}
		}
		public Rotation3D Rotation {
			get {
				return this.GetRotation();
			}
			set {
				this.SetRotation(value);
			}
		}
		public Vector3D Translation {
			get {
				return this.GetTranslation();
			}
			set {
				this.SetTranslation(value);
			}
		}
		/// <summary>
		/// Native hash for `GetHashCode`, computed only after the runtime check on the handle.
		/// </summary>
		internal unsafe uint CalcHashCode() {
			NativeHandleImpl.RuntimeChecks(this, true);
			uint hashCode = global::LcLComponentAffine3f.MakeHash((global::LcLComponentAffine3f*)NativeHandleImpl.GetHandle(this));
			GC.KeepAlive(this);
			return hashCode;
		}
	}}
