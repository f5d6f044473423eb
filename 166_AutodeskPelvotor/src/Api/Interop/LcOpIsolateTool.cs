/*
 * Wraps a native isolate tool and manages the native object's lifetime according to the ownership
 * kind recorded for the wrapper. InternalCreator turns a raw pointer into a wrapper, or into null.
 * InternalCleanup releases the native side: wrapper-owned and ref-counted objects go to tmt or
 * tms, weak references are dropped, and externally owned objects are not freed. Each public method
 * runs RuntimeChecks, unwraps this and any argument wrappers into native pointers, calls one
 * NativeFunctions entry, and then keeps every wrapper alive past that call.
 */
using System;
using System.Runtime.InteropServices;

namespace Autodesk.Pelvotor.Api.Interop
{
	#pragma warning disable 1591 // ignore missing documentation warnings
#pragma warning restore 0419

	public class LcOpIsolateTool : NativeHandle
	{
		/// <summary>
		/// queue chooses between two release routes for each ownership kind. Example: an
		/// eREF_COUNTED wrapper cleaned with queue true calls tmt, and with queue false it calls
		/// tms with 1. Either way the handle ends as zero.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override unsafe void InternalCleanup([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]bool queue)
		{
			// Only the queued route rejects eEXTERNAL up front. With queue false, an eEXTERNAL
			// handle reaches the assert case below, which fails in debug builds and otherwise
			// frees nothing.
			if (queue && Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL == Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this))
				throw new InvalidOperationException("Internal error: !Api::Interop::LcOpIsolateTool should be supressed for eEXTERNAL");

			unsafe
			{
				global::LcOpIsolateTool* __nativePointer = (global::LcOpIsolateTool*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
				global::System.GC.KeepAlive(this);
				// A zero handle means cleanup already ran or no object was ever attached, so the
				// release switch is skipped.
				if (__nativePointer != null)
				{
					Internal.ApiImplementation.NativeHandleOwnership ownership = Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this);
					switch (ownership)
					{
						case Internal.ApiImplementation.NativeHandleOwnership.eWRAPPER:
						case Internal.ApiImplementation.NativeHandleOwnership.eREF_COUNTED:
							if (queue)
							{
								global::LcOpIsolateTool* __npValue = (global::LcOpIsolateTool*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
								global::System.GC.KeepAlive(this);
								NativeFunctions.tmt(__npValue);
							}
							else
							{
								// The non-queued route releases through tms, passing 1, instead of
								// through tmt.
								global::LcOpIsolateTool* __npValue = (global::LcOpIsolateTool*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
								global::System.GC.KeepAlive(this);
								if (__npValue != null) {
									NativeFunctions.tms(__npValue, 1);
								}
							}

							break;

						case Internal.ApiImplementation.NativeHandleOwnership.eWEAK_REFERENCE:
							if (queue)
							{
								LcUWeakReferenceHandle* __lcWeakHandle = (LcUWeakReferenceHandle*)Internal.ApiImplementation.NativeHandleImpl.GetWeakRef(this);

								// The stored weak handle is cleared in the wrapper before ssz
								// releases it, so a later cleanup finds null and does not release
								// it a second time.
								if (__lcWeakHandle != null)
								{
									Internal.ApiImplementation.NativeHandleImpl.SetWeakRef(this, 0);
									NativeFunctions.ssz(__lcWeakHandle);
								}
							}
							else
							{
								// Without queueing, CleanupAnyWeakRef handles any weak handle the
								// wrapper holds.
								Internal.ApiImplementation.NativeHandleImpl.CleanupAnyWeakRef(this);
							}

							break;
						case Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL:
							// NB: this case should be excluded at the start of the method.
							// This does no damage but we should never get to here
							//
							System.Diagnostics.Debug.Assert(false);
							break;
					}
				}
				// Zeroing runs for every ownership kind and for a null pointer as well, which
				// makes a repeated cleanup a no-op through the null test above.
				IntPtr value = IntPtr.Zero;

				Internal.ApiImplementation.NativeHandleImpl.SetHandle(this, value);
				global::System.GC.KeepAlive(this);
			}
		}

		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		protected LcOpIsolateTool(ref Internal.ApiImplementation.NativeHandleInit init) : base(ref init)
			{}


		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		public static NativeHandle InternalFactory(ref Internal.ApiImplementation.NativeHandleInit reserved)
		{
			LcOpIsolateTool t = new LcOpIsolateTool(ref reserved);
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership o = Internal.ApiImplementation.NativeHandleImpl.GetOwnership(t); // NB: set the wrapper type
			return t;
		}

		/// Self-describing IsReadOnly
		public override bool IsReadOnly
		{
			 // NB: no setter generated because we are EXTERNAL
			[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
			get { return false; }
		}

		/// <summary>
		/// A null pointer yields null rather than an empty wrapper. Otherwise the pointer, the
		/// ownership and the parent (as Source) go into the init block, and that ownership later
		/// decides which InternalCleanup branch runs.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public static unsafe LcOpIsolateTool InternalCreator(IntPtr handleIn, Internal.ApiImplementation.NativeHandleOwnership ownership, NativeHandle parent)
		{
			unsafe
			{
				global::LcOpIsolateTool* __nativePointer = (global::LcOpIsolateTool*)(handleIn.ToPointer());

				if (__nativePointer == null)
					return null;

				Internal.ApiImplementation.NativeHandleInit init;
				init.NativePtr = __nativePointer;
				init.Ownership = ownership;
				init.Source = parent;
				LcOpIsolateTool t = new LcOpIsolateTool(ref init);
				Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership o = Internal.ApiImplementation.NativeHandleImpl.GetOwnership(t); // NB: set the wrapper type
				return t;
			}
		}

		internal unsafe global::LcOpIsolateTool* GetNativePtr()
		{
			void* __npValue = (void*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
			global::System.GC.KeepAlive(this);
			return (global::LcOpIsolateTool*)__npValue;
		}

		public unsafe void ClearSelections()
		{
			#pragma warning disable 0162 // block is conditionally reachable
			// Methods that change the tool pass false as the second argument, while the query
			// IsInIsolateMode passes true.
			Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
			#pragma warning restore 0162

			NativeFunctions.tmq((global::LcOpIsolateTool*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this));
			global::System.GC.KeepAlive(this);
		}

		public unsafe void AddSelection(ModelItemCollection selection, Color colour)
		{
			#pragma warning disable 0162 // block is conditionally reachable
			Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
			#pragma warning restore 0162

			// selection is optional: null sends a null selection pointer to tmp, and only a
			// disposed selection is rejected.
			if (selection != null && selection.IsDisposed) {
				throw new System.ArgumentException("Argument 'selection' has been Disposed", "selection");
			}
			// colour, unlike selection, is required, so a null or disposed Color throws before any
			// native call.
			if (null == colour) {
				throw new System.ArgumentNullException("colour", "Argument 'colour' is null");
			}
			if (colour != null && colour.IsDisposed) {
				throw new System.ArgumentException("Argument 'colour' has been Disposed", "colour");
			}
			global::LcOpSelection* selectionPtr = null;
			if (null != selection) {
				selectionPtr = (global::LcOpSelection*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(selection);
			}
			global::LcLColor3f* colourPtr = (global::LcLColor3f*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(colour);
			NativeFunctions.tmp((global::LcOpIsolateTool*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this), selectionPtr, colourPtr);
			// These KeepAlive calls come after tmp so that all three wrappers stay reachable while
			// native code uses their pointers and none can be finalized mid-call.
			global::System.GC.KeepAlive(selection);
			global::System.GC.KeepAlive(colour);
			global::System.GC.KeepAlive(this);
		}

		public unsafe void ClearDefaultAppearance()
		{
			#pragma warning disable 0162 // block is conditionally reachable
			Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
			#pragma warning restore 0162

			NativeFunctions.tmo((global::LcOpIsolateTool*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this));
			global::System.GC.KeepAlive(this);
		}

		public unsafe void SetDefaultAppearance(
		[global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]bool hide, 
		Color colour, 
		double transparency, 
		[global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]bool wireframe)
		{
			#pragma warning disable 0162 // block is conditionally reachable
			Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
			#pragma warning restore 0162

			// As in AddSelection, colour must be present and undisposed, but the other arguments
			// are not checked.
			if (null == colour) {
				throw new System.ArgumentNullException("colour", "Argument 'colour' is null");
			}
			if (colour != null && colour.IsDisposed) {
				throw new System.ArgumentException("Argument 'colour' has been Disposed", "colour");
			}
			global::LcLColor3f* colourPtr = (global::LcLColor3f*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(colour);
			// transparency and both flags reach tmn unchanged, and no range check on transparency
			// happens in managed code.
			NativeFunctions.tmn((global::LcOpIsolateTool*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this), hide, colourPtr, transparency, wireframe);
			global::System.GC.KeepAlive(hide);
			global::System.GC.KeepAlive(colour);
			global::System.GC.KeepAlive(transparency);
			global::System.GC.KeepAlive(wireframe);
			global::System.GC.KeepAlive(this);
		}

		public unsafe void BeginIsolate(
		LcOpKernelViewer viewer, 
		[global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]bool apply_clip_volume, 
		[global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]bool fit_to_view, 
		[global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]bool clear_selection, 
		[global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]bool freeze_unselected)
		{
			#pragma warning disable 0162 // block is conditionally reachable
			Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
			#pragma warning restore 0162

			// viewer is optional: null passes a null viewer pointer to tmm, and a disposed viewer
			// throws.
			if (viewer != null && viewer.IsDisposed) {
				throw new System.ArgumentException("Argument 'viewer' has been Disposed", "viewer");
			}
			global::LcOpKernelViewer* viewerPtr = null;
			if (null != viewer) {
				viewerPtr = (global::LcOpKernelViewer*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(viewer);
			}
			// The four bool flags go to tmm in declaration order, so reordering them here would
			// still compile while changing which option each value sets.
			NativeFunctions.tmm((global::LcOpIsolateTool*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this), viewerPtr, apply_clip_volume, fit_to_view, clear_selection, freeze_unselected);
			global::System.GC.KeepAlive(viewer);
			global::System.GC.KeepAlive(apply_clip_volume);
			global::System.GC.KeepAlive(fit_to_view);
			global::System.GC.KeepAlive(clear_selection);
			global::System.GC.KeepAlive(freeze_unselected);
			global::System.GC.KeepAlive(this);
		}

		public unsafe void EndIsolate()
		{
			#pragma warning disable 0162 // block is conditionally reachable
			Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
			#pragma warning restore 0162

			// No isolation state is tracked on the managed side, so native code alone decides what
			// an unmatched or repeated EndIsolate does.
			NativeFunctions.tml((global::LcOpIsolateTool*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this));
			global::System.GC.KeepAlive(this);
		}

		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
		public unsafe bool IsInIsolateMode()
		{
			#pragma warning disable 0162 // block is conditionally reachable
			Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
			#pragma warning restore 0162

			// Nothing is cached: each call asks tmk afresh and returns its answer as-is.
			bool result = NativeFunctions.tmk((global::LcOpIsolateTool*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this));
			global::System.GC.KeepAlive(this);
			return result;
		}
	}
	#pragma warning restore 1591 // resume missing documentation warnings
}
