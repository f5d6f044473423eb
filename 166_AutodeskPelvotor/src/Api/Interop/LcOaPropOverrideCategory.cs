/*
 * Wraps a native property-override category pointer in a managed NativeHandle. InternalCreator and
 * InternalFactory build the wrapper from a raw pointer, an ownership mode and an optional parent.
 * Instance calls read the stored handle through NativeHandleImpl and pass it to the native
 * functions. InternalCleanup later releases the native side according to that ownership and then
 * zeroes the handle. Each handle read is followed by GC.KeepAlive, so the wrapper stays reachable
 * at least until its pointer has been read.
 */
#define CODE_ANALYSIS
using System;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api;

namespace Autodesk.Pelvotor.Api.Interop
{
	public partial class LcOaPropOverrideCategory : NativeHandle
	{
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected unsafe override void InternalCleanup([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool queue)
		{
			// A queued cleanup of an eEXTERNAL handle is rejected outright: such a wrapper owns
			// nothing and must not reach this path with queue set.
			if (queue && Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL == Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this))
			{
				throw new System.InvalidOperationException("Internal error: !Api::Interop::LcOaPropOverrideCategory should be supressed for eEXTERNAL");
			}
			IntPtr handleValue = (IntPtr)((void*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this));
			System.GC.KeepAlive(this);
			// A zero handle means nothing native remains, so only the final reset below runs.
			if ((void*)handleValue != null)
			{
				Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this);
				if (ownership == Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eWRAPPER || ownership == Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eREF_COUNTED)
				{
					// With queue set the native reference is dropped through Unref; otherwise
					// Nullify is called on the same pointer instead.
					if (queue)
					{
						void* handle = (void*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
						System.GC.KeepAlive(this);
						LcOaPropOverrideCategory.LcOaPropOverrideCategory_Unref((global::LcOaPropOverrideCategory*)handle);
					}
					else
					{
						global::LcOaPropOverrideCategory* ptr = (global::LcOaPropOverrideCategory*)((void*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this));
						System.GC.KeepAlive(this);
						if (null != ptr)
						{
							LcOaPropOverrideCategory.LcOaPropOverrideCategory_Nullify(ptr, 1u);
						}
					}
				}
				else if (ownership == Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eWEAK_REFERENCE)
				{
					if (queue)
					{
						LcUWeakReferenceHandle* weakRef = (LcUWeakReferenceHandle*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetWeakRef(this);
						if (null != weakRef)
						{
							// The stored weak reference is cleared before it is destructed, so a
							// later cleanup finds zero and cannot destruct it twice.
							Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.SetWeakRef(this, 0L);
							LcOaPropOverrideCategory.LcOaPropOverrideCategory_DestructWeakRef(weakRef);
						}
					}
					else
					{
						Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.CleanupAnyWeakRef(this);
					}
				}
			}
			// Zeroing the handle lets later GetHandle calls return null, so repeated cleanup skips
			// every release branch.
			IntPtr value = (IntPtr)0;
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.SetHandle(this, value);
			System.GC.KeepAlive(this);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		protected unsafe LcOaPropOverrideCategory(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init) : base(ref init)
		{
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		public unsafe static new NativeHandle InternalFactory(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
		{
			LcOaPropOverrideCategory lcOaPropOverrideCategory = new LcOaPropOverrideCategory(ref reserved);
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(lcOaPropOverrideCategory);
			return lcOaPropOverrideCategory;
		}

		/// <summary>
		/// Always false: this wrapper never reports itself as read-only.
		/// </summary>
		public override bool IsReadOnly
		{
			[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
			get
			{
				return false;
			}
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public unsafe static LcOaPropOverrideCategory InternalCreator(System.IntPtr handleIn, Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership, Autodesk.Pelvotor.Api.NativeHandle parent)
		{
			global::LcOaPropOverrideCategory* ptr = (global::LcOaPropOverrideCategory*)((void*)handleIn);
			// A null native pointer yields a null wrapper rather than an empty one, so callers
			// must check the result.
			if (null == ptr)
			{
				return null;
			}
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init = default(Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit);
			init.NativePtr = (void*)ptr;
			init.Ownership = ownership;
			// The parent is stored as Source with the wrapper, along with the pointer and
			// ownership.
			init.Source = parent;
			LcOaPropOverrideCategory lcOaPropOverrideCategory = new LcOaPropOverrideCategory(ref init);
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(lcOaPropOverrideCategory);
			return lcOaPropOverrideCategory;
		}

		internal unsafe global::LcOaPropOverrideCategory* GetNativePtr()
		{
			void* handle = (void*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
			System.GC.KeepAlive(this);
			return (global::LcOaPropOverrideCategory*)handle;
		}

		public unsafe NamedConstant GetName()
		{
			// Passes true, as the getter calls in these files do; the setters pass false.
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
			void* handle = (void*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
			System.GC.KeepAlive(this);
			// The native call returns the address of a slot, which is read as a 64-bit value to
			// obtain the NamedConstant pointer. It is wrapped as eEXTERNAL with this object as
			// parent, so disposing the result releases nothing on the native side.
			return NamedConstant.InternalCreator((IntPtr)(*(long*)(void*)LcOaPropOverrideCategory.LcOaPropOverrideCategory_GetName((global::LcOaPropOverrideCategory*)handle)), Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL, this);
		}

		public unsafe void SetProperties(Api.DataPropertyCollection props)
		{
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
			void* handle = (void*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
			System.GC.KeepAlive(this);
			// Both argument checks run before any native call, so a null or disposed collection
			// leaves the category unchanged.
			if (null == props)
			{
				throw new global::System.ArgumentNullException("props", "Argument 'props' is null");
			}
			if (null != props && props.IsDisposed)
			{
				throw new global::System.ArgumentException("Argument 'props' has been Disposed", "props");
			}
			LcOaPropertyVector* nativeProps = (LcOaPropertyVector*)(void*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(props);
			LcOaPropOverrideCategory.LcOaPropOverrideCategory_SetProperties((global::LcOaPropOverrideCategory*)handle, nativeProps);
			// Keeping props alive until after the native call stops its native vector being
			// released while it is in use.
			System.GC.KeepAlive(props);
			System.GC.KeepAlive(this);
		}

		public unsafe static string GetInternalCatName()
		{
			// Static: no instance or handle is needed, and the native ASCII string is copied into
			// a managed string.
			return Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.MarshalFromAscii(LcOaPropOverrideCategory.LcOaPropOverrideCategory_sInternalCatNameGet());
		}

		public unsafe static string GetInternalPropName()
		{
			return Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.MarshalFromAscii(LcOaPropOverrideCategory.LcOaPropOverrideCategory_sInternalPropNameGet());
		}
	}
}
