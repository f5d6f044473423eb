/*
 * Wraps a native matrix object behind a NativeHandle so managed code can set, combine, compare and
 * factor it. Every public operation takes the same path: run NativeHandleImpl.RuntimeChecks, read
 * the raw native pointer for this wrapper, check wrapper arguments for null and disposal, unwrap
 * them to native pointers, make one or two NativeMethods calls, then call GC.KeepAlive on every
 * wrapper involved. Instances come from InternalCreator or InternalFactory, which pass a
 * NativeHandleInit carrying the pointer, ownership mode and source. InternalCleanup releases or
 * detaches the native object according to that ownership mode and then zeroes the stored handle.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
	/// <summary>
	/// Declares no fields of its own. All of its state is the handle, ownership mode and weak
	/// reference held by NativeHandle, and these are read and written only through
	/// NativeHandleImpl.
	/// </summary>
	public class LcLMatrix4f : NativeHandle
	{
		/// <summary>
		/// Releases or detaches the native object. When queue is true, deletion and weak-reference
		/// release go through queued native calls; when false, they happen at once. External
		/// ownership may not be cleaned up through the queue and throws InvalidOperationException.
		/// After any branch that returns normally, the handle is set to zero, so a second call sees
		/// a null pointer and releases nothing.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected unsafe override void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
		{
			if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
			{
				throw new InvalidOperationException("Internal error: !Api::Interop::LcLMatrix4f should be supressed for eEXTERNAL");
			}
			void* current = (void*)NativeHandleImpl.GetHandle(this);
			// GC.KeepAlive after each handle read keeps this wrapper reachable until the raw
			// pointer has been taken, so finalization cannot release the native object partway
			// through the call. The same pattern repeats in every method below.
			GC.KeepAlive(this);
			if (null != current)
			{
				NativeHandleOwnership ownership = NativeHandleImpl.GetOwnership(this);
				// Wrapper-owned and reference-counted objects are deleted here. A queued cleanup
				// hands the typed pointer to QueueDeleteMatrix4f; a direct one passes the untyped
				// pointer to the size-taking delete.
				if (NativeHandleOwnership.eWRAPPER == ownership || NativeHandleOwnership.eREF_COUNTED == ownership)
				{
					if (queue)
					{
						global::LcLMatrix4f* handle = (global::LcLMatrix4f*)NativeHandleImpl.GetHandle(this);
						GC.KeepAlive(this);
						NativeMethods.QueueDeleteMatrix4f(handle);
					}
					else
					{
						void* handle2 = (void*)NativeHandleImpl.GetHandle(this);
						GC.KeepAlive(this);
						NativeMethods.@delete(handle2, 128uL);
					}
				}
				else if (NativeHandleOwnership.eWEAK_REFERENCE == ownership)
				{
					if (queue)
					{
						// The weak reference is read, and the stored copy is cleared before
						// ReleaseWeakReference runs. The wrapper therefore never keeps a pointer
						// that has already been released, and a repeated queued cleanup finds null
						// and skips the release.
						LcUWeakReferenceHandle* ptr = (LcUWeakReferenceHandle*)NativeHandleImpl.GetWeakRef(this);
						if (null != ptr)
						{
							NativeHandleImpl.SetWeakRef(this, 0L);
							NativeMethods.ReleaseWeakReference(ptr);
						}
					}
					else
					{
						// Direct cleanup hands the weak reference to CleanupAnyWeakRef instead of
						// releasing it here.
						NativeHandleImpl.CleanupAnyWeakRef(this);
					}
				}
			}
			// Reached by every mode that did not throw, including one that matches neither branch,
			// such as eEXTERNAL with queue false. In that case the wrapper only forgets the
			// pointer.
			nint num = default(nint);
			NativeHandleImpl.SetHandle(this, num);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Only forwards the init block to NativeHandle. Callers fill in NativeHandleInit with the
		/// pointer, ownership and source before this runs.
		/// </summary>
		[SuppressMessage(category: "Microsoft.Design", checkId: "CA1045:DoNotPassTypesByReference")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected LcLMatrix4f(ref NativeHandleInit init)
			: base(ref init)
		{
		}

		/// <summary>
		/// Hides the base InternalFactory with new and builds an LcLMatrix4f from the caller's init
		/// block. The result is returned typed as NativeHandle.
		/// </summary>
		[SuppressMessage(category: "Microsoft.Design", checkId: "CA1045:DoNotPassTypesByReference")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new static NativeHandle InternalFactory(ref NativeHandleInit reserved)
		{
			LcLMatrix4f result = new LcLMatrix4f(ref reserved);
			NativeHandleImpl.GetOwnership(result);
			return result;
		}

		/// <summary>
		/// Always false, so this wrapper reports itself as writable whatever its ownership mode.
		/// </summary>
		public override bool IsReadOnly
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Turns a raw pointer into a wrapper. A null pointer yields null rather than an empty
		/// wrapper. Otherwise the init block records the pointer, the ownership mode that
		/// InternalCleanup later branches on, and parent as Source.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public unsafe static LcLMatrix4f InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
		{
			global::LcLMatrix4f* ptr = (global::LcLMatrix4f*)handleIn.ToPointer();
			if (null == ptr)
			{
				return null;
			}
			NativeHandleInit init = default(NativeHandleInit);
			init.NativePtr = ptr;
			init.Ownership = ownership;
			init.Source = parent;
			LcLMatrix4f result = new LcLMatrix4f(ref init);
			NativeHandleImpl.GetOwnership(result);
			return result;
		}

		/// <summary>
		/// Skips RuntimeChecks and the disposal test, and gives internal callers whatever handle is
		/// stored. InternalCleanup sets that handle to zero.
		/// </summary>
		internal unsafe global::LcLMatrix4f* GetNativePtr()
		{
			global::LcLMatrix4f* result = (global::LcLMatrix4f*)NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			return result;
		}

		/// <summary>
		/// Checks m before any native call. A null m throws ArgumentNullException and a disposed
		/// one throws ArgumentException, in that order, so a null argument is never reported as
		/// disposed. This matrix's handle is read before the checks, but nothing changes until
		/// Matrix4fMultLeft runs.
		/// </summary>
		public unsafe void MultLeft(Matrix3 m)
		{
			// locked is false here and in every method whose native call is a Make, Set, Mult,
			// Scale or Translate operation. The query methods (GetLinear, Equals, IsIdentity,
			// IsZero, HasNaN, Factor) pass true.
			NativeHandleImpl.RuntimeChecks(this, locked: false);
			global::LcLMatrix4f* handle = (global::LcLMatrix4f*)NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			// The null test goes through the NativeHandle cast, while the disposal test below uses
			// a plain object reference check.
			if (null == (NativeHandle)m)
			{
				throw new ArgumentNullException("m", "Argument 'm' is null");
			}
			if ((object)m != null && m.IsDisposed)
			{
				throw new ArgumentException("Argument 'm' has been Disposed", "m");
			}
			LcLMatrix3f* m2 = (LcLMatrix3f*)NativeHandleImpl.GetHandle(m);
			NativeMethods.Matrix4fMultLeft(handle, m2);
			// Both wrappers stay alive past the native call, so neither native pointer can be
			// released while Matrix4fMultLeft uses it.
			GC.KeepAlive(m);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Same validation as MultLeft, applied to the vector s, whose native pointer goes to
		/// Matrix4fScaleLeft.
		/// </summary>
		public unsafe void ScaleLeft(Vector3D s)
		{
			NativeHandleImpl.RuntimeChecks(this, locked: false);
			global::LcLMatrix4f* handle = (global::LcLMatrix4f*)NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			if (null == (NativeHandle)s)
			{
				throw new ArgumentNullException("s", "Argument 's' is null");
			}
			if ((object)s != null && s.IsDisposed)
			{
				throw new ArgumentException("Argument 's' has been Disposed", "s");
			}
			LcLVec3f* s2 = (LcLVec3f*)NativeHandleImpl.GetHandle(s);
			NativeMethods.Matrix4fScaleLeft(handle, s2);
			GC.KeepAlive(s);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Same shape as ScaleLeft, but the native call is Matrix4fTranslateLeft.
		/// </summary>
		public unsafe void TranslateLeft(Vector3D s)
		{
			NativeHandleImpl.RuntimeChecks(this, locked: false);
			global::LcLMatrix4f* handle = (global::LcLMatrix4f*)NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			if (null == (NativeHandle)s)
			{
				throw new ArgumentNullException("s", "Argument 's' is null");
			}
			if ((object)s != null && s.IsDisposed)
			{
				throw new ArgumentException("Argument 's' has been Disposed", "s");
			}
			LcLVec3f* s2 = (LcLVec3f*)NativeHandleImpl.GetHandle(s);
			NativeMethods.Matrix4fTranslateLeft(handle, s2);
			GC.KeepAlive(s);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Mirror of MultLeft that calls Matrix4fMultRight. The checks and their order are
		/// identical.
		/// </summary>
		public unsafe void MultRight(Matrix3 m)
		{
			NativeHandleImpl.RuntimeChecks(this, locked: false);
			global::LcLMatrix4f* handle = (global::LcLMatrix4f*)NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			if (null == (NativeHandle)m)
			{
				throw new ArgumentNullException("m", "Argument 'm' is null");
			}
			if ((object)m != null && m.IsDisposed)
			{
				throw new ArgumentException("Argument 'm' has been Disposed", "m");
			}
			LcLMatrix3f* m2 = (LcLMatrix3f*)NativeHandleImpl.GetHandle(m);
			NativeMethods.Matrix4fMultRight(handle, m2);
			GC.KeepAlive(m);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Mirror of ScaleLeft that calls Matrix4fScaleRight.
		/// </summary>
		public unsafe void ScaleRight(Vector3D s)
		{
			NativeHandleImpl.RuntimeChecks(this, locked: false);
			global::LcLMatrix4f* handle = (global::LcLMatrix4f*)NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			if (null == (NativeHandle)s)
			{
				throw new ArgumentNullException("s", "Argument 's' is null");
			}
			if ((object)s != null && s.IsDisposed)
			{
				throw new ArgumentException("Argument 's' has been Disposed", "s");
			}
			LcLVec3f* s2 = (LcLVec3f*)NativeHandleImpl.GetHandle(s);
			NativeMethods.Matrix4fScaleRight(handle, s2);
			GC.KeepAlive(s);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Mirror of TranslateLeft that calls Matrix4fTranslateRight.
		/// </summary>
		public unsafe void TranslateRight(Vector3D s)
		{
			NativeHandleImpl.RuntimeChecks(this, locked: false);
			global::LcLMatrix4f* handle = (global::LcLMatrix4f*)NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			if (null == (NativeHandle)s)
			{
				throw new ArgumentNullException("s", "Argument 's' is null");
			}
			if ((object)s != null && s.IsDisposed)
			{
				throw new ArgumentException("Argument 's' has been Disposed", "s");
			}
			LcLVec3f* s2 = (LcLVec3f*)NativeHandleImpl.GetHandle(s);
			NativeMethods.Matrix4fTranslateRight(handle, s2);
			GC.KeepAlive(s);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Unlike most methods here, this one accepts a null m. No ArgumentNullException is thrown,
		/// and a null LcLMatrix3f pointer reaches Matrix4fGetLinear. A disposed m still throws.
		/// </summary>
		public unsafe void GetLinear(Matrix3 m)
		{
			NativeHandleImpl.RuntimeChecks(this, locked: true);
			global::LcLMatrix4f* handle = (global::LcLMatrix4f*)NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			if ((object)m != null && m.IsDisposed)
			{
				throw new ArgumentException("Argument 'm' has been Disposed", "m");
			}
			LcLMatrix3f* m2 = null;
			if (null != (NativeHandle)m)
			{
				m2 = (LcLMatrix3f*)NativeHandleImpl.GetHandle(m);
			}
			NativeMethods.Matrix4fGetLinear(handle, m2);
			GC.KeepAlive(m);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Compares using the tolerance from NativeMethods.DefaultTolerance, fetched on each call.
		/// Use the two-argument overload to supply a specific tolerance.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool Equals(LcLMatrix4f m)
		{
			NativeHandleImpl.RuntimeChecks(this, locked: true);
			global::LcLMatrix4f* handle = (global::LcLMatrix4f*)NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			if (null == (NativeHandle)m)
			{
				throw new ArgumentNullException("m", "Argument 'm' is null");
			}
			if ((object)m != null && m.IsDisposed)
			{
				throw new ArgumentException("Argument 'm' has been Disposed", "m");
			}
			global::LcLMatrix4f* p = (global::LcLMatrix4f*)NativeHandleImpl.GetHandle(m);
			bool result = NativeMethods.Matrix4fEquals(handle, p, NativeMethods.DefaultTolerance());
			GC.KeepAlive(m);
			GC.KeepAlive(this);
			return result;
		}

		/// <summary>
		/// Runs the same checks as the one-argument overload, but tol goes to Matrix4fEquals
		/// unchanged. Only m is checked here, so zero or negative values reach native code exactly
		/// as given.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool Equals(LcLMatrix4f m, double tol)
		{
			NativeHandleImpl.RuntimeChecks(this, locked: true);
			global::LcLMatrix4f* handle = (global::LcLMatrix4f*)NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			if (null == (NativeHandle)m)
			{
				throw new ArgumentNullException("m", "Argument 'm' is null");
			}
			if ((object)m != null && m.IsDisposed)
			{
				throw new ArgumentException("Argument 'm' has been Disposed", "m");
			}
			global::LcLMatrix4f* p = (global::LcLMatrix4f*)NativeHandleImpl.GetHandle(m);
			bool result = NativeMethods.Matrix4fEquals(handle, p, tol);
			GC.KeepAlive(m);
			GC.KeepAlive(tol);
			GC.KeepAlive(this);
			return result;
		}

		/// <summary>
		/// Takes no arguments, so the only steps around the native query are RuntimeChecks and the
		/// KeepAlive calls. IsZero and HasNaN below follow the same shape.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool IsIdentity()
		{
			NativeHandleImpl.RuntimeChecks(this, locked: true);
			global::LcLMatrix4f* handle = (global::LcLMatrix4f*)NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			bool result = NativeMethods.Matrix4fIsIdentity(handle);
			GC.KeepAlive(this);
			return result;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool IsZero()
		{
			NativeHandleImpl.RuntimeChecks(this, locked: true);
			global::LcLMatrix4f* handle = (global::LcLMatrix4f*)NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			bool result = NativeMethods.Matrix4fIsZero(handle);
			GC.KeepAlive(this);
			return result;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool HasNaN()
		{
			NativeHandleImpl.RuntimeChecks(this, locked: true);
			global::LcLMatrix4f* handle = (global::LcLMatrix4f*)NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			bool result = NativeMethods.Matrix4fHasNaN(handle);
			GC.KeepAlive(this);
			return result;
		}

		/// <summary>
		/// Checks v for null, then for disposal, and passes its vector pointer to
		/// Matrix4fMakeScale.
		/// </summary>
		public unsafe void MakeScale(Vector3D v)
		{
			NativeHandleImpl.RuntimeChecks(this, locked: false);
			global::LcLMatrix4f* handle = (global::LcLMatrix4f*)NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			if (null == (NativeHandle)v)
			{
				throw new ArgumentNullException("v", "Argument 'v' is null");
			}
			if ((object)v != null && v.IsDisposed)
			{
				throw new ArgumentException("Argument 'v' has been Disposed", "v");
			}
			LcLVec3f* v2 = (LcLVec3f*)NativeHandleImpl.GetHandle(v);
			NativeMethods.Matrix4fMakeScale(handle, v2);
			GC.KeepAlive(v);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Same as MakeScale, with Matrix4fMakeTranslation.
		/// </summary>
		public unsafe void MakeTranslation(Vector3D t)
		{
			NativeHandleImpl.RuntimeChecks(this, locked: false);
			global::LcLMatrix4f* handle = (global::LcLMatrix4f*)NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			if (null == (NativeHandle)t)
			{
				throw new ArgumentNullException("t", "Argument 't' is null");
			}
			if ((object)t != null && t.IsDisposed)
			{
				throw new ArgumentException("Argument 't' has been Disposed", "t");
			}
			LcLVec3f* v = (LcLVec3f*)NativeHandleImpl.GetHandle(t);
			NativeMethods.Matrix4fMakeTranslation(handle, v);
			GC.KeepAlive(t);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Calls the same Matrix4fSetValue overload as MakeRotation, so both methods give the same
		/// result for the same r.
		/// </summary>
		public unsafe void SetValue(Rotation3D r)
		{
			NativeHandleImpl.RuntimeChecks(this, locked: false);
			global::LcLMatrix4f* handle = (global::LcLMatrix4f*)NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			if (null == (NativeHandle)r)
			{
				throw new ArgumentNullException("r", "Argument 'r' is null");
			}
			if ((object)r != null && r.IsDisposed)
			{
				throw new ArgumentException("Argument 'r' has been Disposed", "r");
			}
			LcLRotation3f* v = (LcLRotation3f*)NativeHandleImpl.GetHandle(r);
			NativeMethods.Matrix4fSetValue(handle, v);
			GC.KeepAlive(r);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// The native pointer is cast to Matrix4Base* to select that Matrix4fSetValue overload. The
		/// checks allow a to be this matrix, in which case the source and destination are the same
		/// pointer.
		/// </summary>
		public unsafe void SetValue(LcLMatrix4f a)
		{
			NativeHandleImpl.RuntimeChecks(this, locked: false);
			global::LcLMatrix4f* handle = (global::LcLMatrix4f*)NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			if (null == (NativeHandle)a)
			{
				throw new ArgumentNullException("a", "Argument 'a' is null");
			}
			if ((object)a != null && a.IsDisposed)
			{
				throw new ArgumentException("Argument 'a' has been Disposed", "a");
			}
			global::LcLMatrix4f* p = (global::LcLMatrix4f*)NativeHandleImpl.GetHandle(a);
			NativeMethods.Matrix4fSetValue(handle, (Matrix4Base*)p);
			GC.KeepAlive(a);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Calls the same native overload as MakeAffine(LcLAffine3f), with identical checks.
		/// </summary>
		public unsafe void SetValue(LcLAffine3f affine)
		{
			NativeHandleImpl.RuntimeChecks(this, locked: false);
			global::LcLMatrix4f* handle = (global::LcLMatrix4f*)NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			if (null == (NativeHandle)affine)
			{
				throw new ArgumentNullException("affine", "Argument 'affine' is null");
			}
			if ((object)affine != null && affine.IsDisposed)
			{
				throw new ArgumentException("Argument 'affine' has been Disposed", "affine");
			}
			global::LcLAffine3f* p = (global::LcLAffine3f*)NativeHandleImpl.GetHandle(affine);
			NativeMethods.Matrix4fSetValue(handle, p);
			GC.KeepAlive(affine);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Checks linear fully before trans, with each null test ahead of its disposal test, so
		/// when both are null the exception names linear. Behaves the same as MakeAffine(Matrix3,
		/// Vector3D).
		/// </summary>
		public unsafe void SetValue(Matrix3 linear, Vector3D trans)
		{
			NativeHandleImpl.RuntimeChecks(this, locked: false);
			global::LcLMatrix4f* handle = (global::LcLMatrix4f*)NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			if (null == (NativeHandle)linear)
			{
				throw new ArgumentNullException("linear", "Argument 'linear' is null");
			}
			if ((object)linear != null && linear.IsDisposed)
			{
				throw new ArgumentException("Argument 'linear' has been Disposed", "linear");
			}
			if (null == (NativeHandle)trans)
			{
				throw new ArgumentNullException("trans", "Argument 'trans' is null");
			}
			if ((object)trans != null && trans.IsDisposed)
			{
				throw new ArgumentException("Argument 'trans' has been Disposed", "trans");
			}
			LcLMatrix3f* v = (LcLMatrix3f*)NativeHandleImpl.GetHandle(linear);
			LcLVec3f* v2 = (LcLVec3f*)NativeHandleImpl.GetHandle(trans);
			NativeMethods.Matrix4fSetValue(handle, v, v2);
			GC.KeepAlive(linear);
			GC.KeepAlive(trans);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Same native call and checks as SetValue(LcLAffine3f).
		/// </summary>
		public unsafe void MakeAffine(LcLAffine3f affine)
		{
			NativeHandleImpl.RuntimeChecks(this, locked: false);
			global::LcLMatrix4f* handle = (global::LcLMatrix4f*)NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			if (null == (NativeHandle)affine)
			{
				throw new ArgumentNullException("affine", "Argument 'affine' is null");
			}
			if ((object)affine != null && affine.IsDisposed)
			{
				throw new ArgumentException("Argument 'affine' has been Disposed", "affine");
			}
			global::LcLAffine3f* v = (global::LcLAffine3f*)NativeHandleImpl.GetHandle(affine);
			NativeMethods.Matrix4fSetValue(handle, v);
			GC.KeepAlive(affine);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Same native call, checks and order as SetValue(Matrix3, Vector3D).
		/// </summary>
		public unsafe void MakeAffine(Matrix3 linear, Vector3D trans)
		{
			NativeHandleImpl.RuntimeChecks(this, locked: false);
			global::LcLMatrix4f* handle = (global::LcLMatrix4f*)NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			if (null == (NativeHandle)linear)
			{
				throw new ArgumentNullException("linear", "Argument 'linear' is null");
			}
			if ((object)linear != null && linear.IsDisposed)
			{
				throw new ArgumentException("Argument 'linear' has been Disposed", "linear");
			}
			if (null == (NativeHandle)trans)
			{
				throw new ArgumentNullException("trans", "Argument 'trans' is null");
			}
			if ((object)trans != null && trans.IsDisposed)
			{
				throw new ArgumentException("Argument 'trans' has been Disposed", "trans");
			}
			LcLMatrix3f* v = (LcLMatrix3f*)NativeHandleImpl.GetHandle(linear);
			LcLVec3f* v2 = (LcLVec3f*)NativeHandleImpl.GetHandle(trans);
			NativeMethods.Matrix4fSetValue(handle, v, v2);
			GC.KeepAlive(linear);
			GC.KeepAlive(trans);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Has no arguments, so nothing beyond RuntimeChecks can throw before Matrix4fMakeIdentity.
		/// </summary>
		public unsafe void MakeIdentity()
		{
			NativeHandleImpl.RuntimeChecks(this, locked: false);
			global::LcLMatrix4f* handle = (global::LcLMatrix4f*)NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			NativeMethods.Matrix4fMakeIdentity(handle);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Same native call and checks as SetValue(Rotation3D).
		/// </summary>
		public unsafe void MakeRotation(Rotation3D r)
		{
			NativeHandleImpl.RuntimeChecks(this, locked: false);
			global::LcLMatrix4f* handle = (global::LcLMatrix4f*)NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			if (null == (NativeHandle)r)
			{
				throw new ArgumentNullException("r", "Argument 'r' is null");
			}
			if ((object)r != null && r.IsDisposed)
			{
				throw new ArgumentException("Argument 'r' has been Disposed", "r");
			}
			LcLRotation3f* v = (LcLRotation3f*)NativeHandleImpl.GetHandle(r);
			NativeMethods.Matrix4fSetValue(handle, v);
			GC.KeepAlive(r);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Every wrapper argument is optional. Only disposal is checked, and each null wrapper
		/// becomes a null pointer for Matrix4fFactor, so a caller can pass, for example, only r and
		/// leave s, so and t null. All four disposal checks run before any pointer is read, so one
		/// disposed argument stops the call before native code runs.
		/// </summary>
		public unsafe void Factor(Vector3D s, Rotation3D so, Rotation3D r, Vector3D t)
		{
			NativeHandleImpl.RuntimeChecks(this, locked: true);
			global::LcLMatrix4f* handle = (global::LcLMatrix4f*)NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			if ((object)s != null && s.IsDisposed)
			{
				throw new ArgumentException("Argument 's' has been Disposed", "s");
			}
			if ((object)so != null && so.IsDisposed)
			{
				throw new ArgumentException("Argument 'so' has been Disposed", "so");
			}
			if ((object)r != null && r.IsDisposed)
			{
				throw new ArgumentException("Argument 'r' has been Disposed", "r");
			}
			if ((object)t != null && t.IsDisposed)
			{
				throw new ArgumentException("Argument 't' has been Disposed", "t");
			}
			// Each pointer starts as null and is set only when its wrapper is present. This keeps
			// positions fixed, so p always goes with s and p4 always goes with t.
			LcLVec3f* p = null;
			if (null != (NativeHandle)s)
			{
				p = (LcLVec3f*)NativeHandleImpl.GetHandle(s);
			}
			LcLRotation3f* p2 = null;
			if (null != (NativeHandle)so)
			{
				p2 = (LcLRotation3f*)NativeHandleImpl.GetHandle(so);
			}
			LcLRotation3f* p3 = null;
			if (null != (NativeHandle)r)
			{
				p3 = (LcLRotation3f*)NativeHandleImpl.GetHandle(r);
			}
			LcLVec3f* p4 = null;
			if (null != (NativeHandle)t)
			{
				p4 = (LcLVec3f*)NativeHandleImpl.GetHandle(t);
			}
			NativeMethods.Matrix4fFactor(handle, p, p2, p3, p4);
			GC.KeepAlive(s);
			GC.KeepAlive(so);
			GC.KeepAlive(r);
			GC.KeepAlive(t);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Same as the Rotation3D overload, but so and r are Matrix3, which selects the
		/// Matrix4fFactor overload taking LcLMatrix3f pointers.
		/// </summary>
		public unsafe void Factor(Vector3D s, Matrix3 so, Matrix3 r, Vector3D t)
		{
			NativeHandleImpl.RuntimeChecks(this, locked: true);
			global::LcLMatrix4f* handle = (global::LcLMatrix4f*)NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			if ((object)s != null && s.IsDisposed)
			{
				throw new ArgumentException("Argument 's' has been Disposed", "s");
			}
			if ((object)so != null && so.IsDisposed)
			{
				throw new ArgumentException("Argument 'so' has been Disposed", "so");
			}
			if ((object)r != null && r.IsDisposed)
			{
				throw new ArgumentException("Argument 'r' has been Disposed", "r");
			}
			if ((object)t != null && t.IsDisposed)
			{
				throw new ArgumentException("Argument 't' has been Disposed", "t");
			}
			LcLVec3f* p = null;
			if (null != (NativeHandle)s)
			{
				p = (LcLVec3f*)NativeHandleImpl.GetHandle(s);
			}
			LcLMatrix3f* p2 = null;
			if (null != (NativeHandle)so)
			{
				p2 = (LcLMatrix3f*)NativeHandleImpl.GetHandle(so);
			}
			LcLMatrix3f* p3 = null;
			if (null != (NativeHandle)r)
			{
				p3 = (LcLMatrix3f*)NativeHandleImpl.GetHandle(r);
			}
			LcLVec3f* p4 = null;
			if (null != (NativeHandle)t)
			{
				p4 = (LcLVec3f*)NativeHandleImpl.GetHandle(t);
			}
			NativeMethods.Matrix4fFactor(handle, p, p2, p3, p4);
			GC.KeepAlive(s);
			GC.KeepAlive(so);
			GC.KeepAlive(r);
			GC.KeepAlive(t);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Adds the optional p. Matrix4fFactorProjection runs first, then Matrix4fFactor, both on
		/// this matrix's handle. A null p does not skip the projection call; it passes a null
		/// pointer instead.
		/// </summary>
		public unsafe void Factor(Vector3D s, Rotation3D so, Rotation3D r, Vector3D t, LcLMatrix4f p)
		{
			NativeHandleImpl.RuntimeChecks(this, locked: true);
			global::LcLMatrix4f* handle = (global::LcLMatrix4f*)NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			if ((object)s != null && s.IsDisposed)
			{
				throw new ArgumentException("Argument 's' has been Disposed", "s");
			}
			if ((object)so != null && so.IsDisposed)
			{
				throw new ArgumentException("Argument 'so' has been Disposed", "so");
			}
			if ((object)r != null && r.IsDisposed)
			{
				throw new ArgumentException("Argument 'r' has been Disposed", "r");
			}
			if ((object)t != null && t.IsDisposed)
			{
				throw new ArgumentException("Argument 't' has been Disposed", "t");
			}
			if ((object)p != null && p.IsDisposed)
			{
				throw new ArgumentException("Argument 'p' has been Disposed", "p");
			}
			// The numbering is shifted because p is a parameter name: p2 to p5 carry s, so, r and
			// t, and p6 carries the wrapper p.
			LcLVec3f* p2 = null;
			if (null != (NativeHandle)s)
			{
				p2 = (LcLVec3f*)NativeHandleImpl.GetHandle(s);
			}
			LcLRotation3f* p3 = null;
			if (null != (NativeHandle)so)
			{
				p3 = (LcLRotation3f*)NativeHandleImpl.GetHandle(so);
			}
			LcLRotation3f* p4 = null;
			if (null != (NativeHandle)r)
			{
				p4 = (LcLRotation3f*)NativeHandleImpl.GetHandle(r);
			}
			LcLVec3f* p5 = null;
			if (null != (NativeHandle)t)
			{
				p5 = (LcLVec3f*)NativeHandleImpl.GetHandle(t);
			}
			global::LcLMatrix4f* p6 = null;
			if (null != (NativeHandle)p)
			{
				p6 = (global::LcLMatrix4f*)NativeHandleImpl.GetHandle(p);
			}
			NativeMethods.Matrix4fFactorProjection(handle, p6);
			NativeMethods.Matrix4fFactor(handle, p2, p3, p4, p5);
			GC.KeepAlive(s);
			GC.KeepAlive(so);
			GC.KeepAlive(r);
			GC.KeepAlive(t);
			GC.KeepAlive(p);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Matrix3 counterpart of the previous overload, with the same order of checks and the same
		/// projection-then-factor sequence.
		/// </summary>
		public unsafe void Factor(Vector3D s, Matrix3 so, Matrix3 r, Vector3D t, LcLMatrix4f p)
		{
			NativeHandleImpl.RuntimeChecks(this, locked: true);
			global::LcLMatrix4f* handle = (global::LcLMatrix4f*)NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			if ((object)s != null && s.IsDisposed)
			{
				throw new ArgumentException("Argument 's' has been Disposed", "s");
			}
			if ((object)so != null && so.IsDisposed)
			{
				throw new ArgumentException("Argument 'so' has been Disposed", "so");
			}
			if ((object)r != null && r.IsDisposed)
			{
				throw new ArgumentException("Argument 'r' has been Disposed", "r");
			}
			if ((object)t != null && t.IsDisposed)
			{
				throw new ArgumentException("Argument 't' has been Disposed", "t");
			}
			if ((object)p != null && p.IsDisposed)
			{
				throw new ArgumentException("Argument 'p' has been Disposed", "p");
			}
			LcLVec3f* p2 = null;
			if (null != (NativeHandle)s)
			{
				p2 = (LcLVec3f*)NativeHandleImpl.GetHandle(s);
			}
			LcLMatrix3f* p3 = null;
			if (null != (NativeHandle)so)
			{
				p3 = (LcLMatrix3f*)NativeHandleImpl.GetHandle(so);
			}
			LcLMatrix3f* p4 = null;
			if (null != (NativeHandle)r)
			{
				p4 = (LcLMatrix3f*)NativeHandleImpl.GetHandle(r);
			}
			LcLVec3f* p5 = null;
			if (null != (NativeHandle)t)
			{
				p5 = (LcLVec3f*)NativeHandleImpl.GetHandle(t);
			}
			global::LcLMatrix4f* p6 = null;
			if (null != (NativeHandle)p)
			{
				p6 = (global::LcLMatrix4f*)NativeHandleImpl.GetHandle(p);
			}
			// The projection call comes before the factor call, as in the Rotation3D overload;
			// reordering the two would change which native call sees this matrix first.
			NativeMethods.Matrix4fFactorProjection(handle, p6);
			NativeMethods.Matrix4fFactor(handle, p2, p3, p4, p5);
			GC.KeepAlive(s);
			GC.KeepAlive(so);
			GC.KeepAlive(r);
			GC.KeepAlive(t);
			GC.KeepAlive(p);
			GC.KeepAlive(this);
		}
	}
}
